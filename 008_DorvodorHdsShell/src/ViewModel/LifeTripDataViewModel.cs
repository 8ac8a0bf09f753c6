using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// View model for the lifetime trip data view, which lists connected modules and their
    /// datapoint categories.
    /// </summary>
    public class LifeTripDataViewModel : ViewModelBase
    {
        #region Private Fields
        private readonly IXvdsClient xvdsService;
        private readonly IModuleService moduleService;
        private readonly IConnectionService connectionService;
        private readonly IDatapointService datapointService;
        private readonly ILogService logService;
        private readonly IAccessLevelService accessLevelService;
        /// <summary>
        /// Categories of the current module; the in-view and out-of-view commands report which
        /// categories are on screen while scrolling.
        /// </summary>
        private readonly List<Models.CategoryModel> categoryModels;
        private readonly ObservableCollection<Models.ModuleModel> modules;

        private RelayCommand viewActivatedCommand;
        private RelayCommand viewDeactivatedCommand;
        private RelayCommand<Entities.CategoryModelEventArgs> categoryInViewCommand;
        private RelayCommand<Entities.CategoryModelEventArgs> categoryOutOfViewCommand;
        private RelayCommand scrollStartedCommand;
        private RelayCommand scrollStoppedCommand;
        /// <summary>
        /// Scroll position of the list, kept as a double as WPF scroll offsets are.
        /// </summary>
        private double scrollOffset;
        /// <summary>
        /// Key of the module whose data is shown; Guid.Empty when none has been chosen.
        /// </summary>
        private Guid moduleKey;
        #endregion

        #region Public Properties
        /// <summary>
        /// Exposes the same collection instance, so the view sees items added or removed without
        /// the property being set again.
        /// </summary>
        public ObservableCollection<Models.ModuleModel> Modules => this.modules;
        #endregion

        #region Commands
        public RelayCommand ViewActivatedCommand { get; }

        public RelayCommand ViewDeactivatedCommand { get; }

        public RelayCommand<Entities.CategoryModelEventArgs> CategoryInViewCommand { get; }

        public RelayCommand<Entities.CategoryModelEventArgs> CategoryOutOfViewCommand { get; }

        public RelayCommand ScrollStartedCommand { get; }

        public RelayCommand ScrollStoppedCommand { get; }
        #endregion
    }
}
