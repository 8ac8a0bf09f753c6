using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Service for switching screens.
    /// </summary>
    internal class NavigationService : INavigationService
    {
        /// <summary>
        /// Messenger token under which the newly shown view model is sent.
        /// </summary>
        public const string ScreenChanged = "Screen Changed";

        public NavigationService(IFaultService faultService)
        {
            _faultService = faultService;
            _forwardStack = new ConcurrentStack<ViewModelBase>();
            _backStack = new ConcurrentStack<FaultModel>();
        }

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

        public bool IsHome => _currentScreen == null || _currentScreen is LandingViewModel;

        public bool IsVehicleLookup => _currentScreen?.GetType().Name == "VehicleLookupViewModel";

        public T NavigateTo<T>() where T : ViewModelBase
        {
            var next = _forwardStack.OfType<T>().FirstOrDefault() ?? (T)Activator.CreateInstance(typeof(T));
            if (next == _currentScreen)
            {
                return next;
            }

            if (_currentScreen != null)
            {
                _forwardStack.Push(_currentScreen);
                if (_currentScreen is FaultBaseViewModel && _faultService.SelectedFaultModel != null)
                {
                    _backStack.Push(_faultService.SelectedFaultModel);
                }
            }

            Show(next);
            return next;
        }

        public ViewModelBase GetPreviousScreen()
        {
            ViewModelBase previous;
            if (!_forwardStack.TryPop(out previous))
            {
                return null;
            }

            FaultModel fault;
            if (previous is FaultBaseViewModel && _backStack.TryPop(out fault))
            {
                _faultService.SelectedFaultModel = fault;
            }

            Show(previous);
            return previous;
        }

        public void ClearNavigationHistory()
        {
            _forwardStack.Clear();
            IsBackButtonVisible = false;
        }

        public void ClearFaultStack()
        {
            _backStack.Clear();
        }

        public void StopNavigation(List<CommandViewModel> mainAndSubMenuCommands)
        {
            foreach (var command in mainAndSubMenuCommands.Concat(mainAndSubMenuCommands.Where(c => c.SubCommands != null).SelectMany(c => c.SubCommands)))
            {
                command.IsCurrentSelection = false;
            }

            Execute(_currentScreen, "ViewDeactivatedCommand");
            _currentScreenHold = _currentScreen;
            _lastScreen = _currentScreen;
            _currentScreen = null;
            ClearNavigationHistory();
            ClearFaultStack();
        }

        /// <summary>
        /// Deactivates the current screen, activates the next and announces it.
        /// </summary>
        private void Show(ViewModelBase next)
        {
            Execute(_currentScreen, "ViewDeactivatedCommand");
            _lastScreen = _currentScreen;
            _currentScreen = next;
            IsBackButtonVisible = !_forwardStack.IsEmpty;
            Execute(next, "ViewActivatedCommand");
            Messenger.Default.Send(next, ScreenChanged);
        }

        internal static void Execute(ViewModelBase viewModel, string commandName)
        {
            var command = viewModel?.GetType().GetProperty(commandName)?.GetValue(viewModel) as ICommand;
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        public event Action<object> ModulesLoadingUpdated;

        /// <summary>
        /// The modules the left module list shows.
        /// </summary>
        public ObservableCollection<ModuleModel> LeftModuleListBoxSource { get; private set; }

        public void GraphDatapointsAvailableModels(List<DatapointsAvailableModel> datapointsAvailableModels)
        {
            Messenger.Default.Send(datapointsAvailableModels, NotificationTokens.SetPlaybackGraphDatapoints);
        }

        public void UpdateLeftModuleListBoxSourceWithModules(ObservableCollection<ModuleModel> modules)
        {
            LeftModuleListBoxSource = modules;
            ModulesLoadingUpdated?.Invoke(modules);
        }
    }
}
