/*
 * Holds the shell's navigation state: whether the back button and the fault sub-item are visible,
 * and which screen is shown now and which was shown before. It keeps two concurrent stacks, one of
 * view models and one of fault models, next to the fault and connection services it is given.
 */
using System.Collections.Concurrent;

using Dorvodor.Hds.Common.Constants;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;

using XvdsConstants = Dorvodor.Xvds.Constants;
using RepairConnectConstants = Dorvodor.Hds.Common.Constants.RepairConnect;
using NavigationConstants = Dorvodor.Hds.Common.Constants.Navigation;
using Dorvodor.Hds.Common.Packages;
using Dorvodor.Hds.Common.Models;

using GalaSoft.MvvmLight;

class NavigationService : INavigationService
{
    private readonly IFaultService faultService;

    private readonly IConnectionService connectionService;

    /// <summary>
    /// ConcurrentStack lets pushes and pops come from several threads without an explicit lock.
    /// </summary>
    private readonly ConcurrentStack<ViewModelBase> viewModelStack;

    private readonly ConcurrentStack<FaultModel> faultModelStack;

    private bool isFaultSubItemVisible;

    private bool isBackButtonVisible;

    private ViewModelBase previouslyDisplayedScreen;

    /// <summary>
    /// Both screen properties have private setters, so only this class can change them, while the
    /// visibility flags are freely settable.
    /// </summary>
    private ViewModelBase currentlyDisplayedScreen;

    #region Properties
    public bool IsFaultSubItemVisible
    {
        get
        {
            return isFaultSubItemVisible;
        }
        set
        {
            isFaultSubItemVisible = value;
        }
    }

    public bool IsBackButtonVisible
    {
        get
        {
            return isBackButtonVisible;
        }
        set
        {
            isBackButtonVisible = value;
        }
    }

    /// <summary>
    /// Gets the previously displayed screen.
    /// </summary>
    public ViewModelBase PreviouslyDisplayedScreen
    {
        get
        {
            return previouslyDisplayedScreen;
        }

        private set
        {
            previouslyDisplayedScreen = value;
        }
    }

    /// <summary>
    /// Gets the currently displayed screen.
    /// </summary>
    public ViewModelBase CurrentlyDisplayedScreen
    {
        get
        {
            return currentlyDisplayedScreen;
        }

        private set
        {
            currentlyDisplayedScreen = value;
        }
    }
    #endregion
}
