using System.Collections.Concurrent;
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Utilities;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Logger;
using Dorvodor.Hds.Shell.Entities;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Service for switching screens.
    /// </summary>
    internal class NavigationService : INavigationService
    {
        /// <summary>
        /// Fault Service object
        /// </summary>
        private readonly IFaultService _faultService;

        /// <summary>
        /// Concurrent stack to that contains the view models of screens viewed
        /// </summary>
        private ConcurrentStack<ViewModelBase> _forwardStack;

        /// <summary>
        /// Concurrent stack to that contains the selected fault items
        /// </summary>
        private ConcurrentStack<FaultModel> _backStack;

        /// <summary>
        /// View model for the current screen
        /// </summary>
        private ViewModelBase _currentScreen;

        /// <summary>
        /// View model for the last screen
        /// </summary>
        private ViewModelBase _lastScreen;

        /// <summary>
        /// Property to track the visibility of the back button
        /// </summary>
        private bool _isBackButtonVisible;

        /// <summary>
        /// Property to track the visibility of the ShowFaultSubItemVisible
        /// </summary>
        private bool _isFaultSubItemVisible;

        /// <summary>
        /// View model for the current screen hold
        /// </summary>
        private ViewModelBase _currentScreenHold;

        /// <summary>
        /// Gets or sets if the fault subitem is visible.
        /// </summary>
        public bool IsFaultSubItemVisible
        {
            get { return _isFaultSubItemVisible; }
            set
            {
                _isFaultSubItemVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets if the back button is visible.
        /// </summary>
        public bool IsBackButtonVisible
        {
            get { return _isBackButtonVisible; }
            set
            {
                _isBackButtonVisible = value;
            }
        }

        /// <summary>
        /// Gets/Sets the user control that was previously displayed.
        /// </summary>
        public ViewModelBase PreviouslyDisplayedScreen
        {
            get { return _lastScreen; }
            set
            {
                _lastScreen = value;
            }
        }

        /// <summary>
        /// Gets the view model screen that is currently displayed.
        /// </summary>
        public ViewModelBase CurrentlyDisplayedScreen
        {
            get { return _currentScreen; }
        }
    }
}
