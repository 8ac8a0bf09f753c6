using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Models;
using DatapointModel = Dorvodor.Hds.Common.Models.DatapointModel;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dorvodor.Registration.Api;
using System.Windows;
using System.Windows.Threading;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// Shows live data points grouped by module and category, with graphing, recording, search and
    /// scroll-aware tracking of categories in view.
    /// </summary>
    public class LiveDataViewModel : ViewModelBase
    {
        private readonly IXvdsClient xvdsClient;
        private readonly IModuleService moduleService;
        private readonly IConnectionService connectionService;
        private readonly IDatapointService datapointService;
        private readonly IRecordingService recordingService;
        private readonly ILogService logService;
        private readonly IAccessLevelService accessLevelService;
        private readonly IQuickListService quickListService;
        /// <summary>
        /// Readonly references, assigned once at construction and never rebound afterwards.
        /// </summary>
        private readonly ModuleModel fastModule;
        private readonly List<CategoryModel> categories;
        private readonly ObservableCollection<ModuleModel> modules;
        private RelayCommand viewActivatedCommand;
        private RelayCommand viewDeactivatedCommand;
        private RelayCommand findCommand;
        private RelayCommand printCommand;
        private RelayCommand graphCommand;
        private RelayCommand clearAllCommand;
        private RelayCommand<CategoryModelEventArgs> categoryInViewCommand;
        private RelayCommand<CategoryModelEventArgs> categoryOutOfViewCommand;
        private RelayCommand scrollStartedCommand;
        private RelayCommand scrollStoppedCommand;
        private string graphText;
        private string recordText;
        /// <summary>
        /// Scroll tracking state; the started and stopped commands bracket a scroll so work on
        /// categories in view can be held until scrolling ends.
        /// </summary>
        private double scrollOffset;
        /// <summary>
        /// Starts false, so the graph option stays off until data points are selected.
        /// </summary>
        private bool datapointsSelectedForGraphing = false;
        private Guid scrollingTimerTimerKey;
        private List<DatapointModel> registeredDatapoints;
        private int registeredDatapointsIndexer;
        private string scrollMode;
        private bool isSearchMode;

        public ObservableCollection<ModuleModel> Modules { get; }

        /// <summary>
        /// Set raises PropertyChanged only when the value actually changes, so repeated assignments
        /// of the same text do not refresh the binding.
        /// </summary>
        public string GraphText
        {
            get { return graphText; }
            set { Set(ref graphText, value); }
        }

        public string RecordText
        {
            get { return recordText; }
            set { Set(ref recordText, value); }
        }

        public RelayCommand ViewActivatedCommand { get; }

        public RelayCommand ViewDeactivatedCommand { get; }

        public RelayCommand FindCommand { get; }

        public RelayCommand PrintCommand { get; }

        public RelayCommand GraphCommand { get; }

        public RelayCommand ClearAllCommand { get; }

        /// <summary>
        /// These commands receive the category entering or leaving the view, which lets updates be
        /// limited to visible categories.
        /// </summary>
        public RelayCommand<CategoryModelEventArgs> CategoryInViewCommand { get; }

        public RelayCommand<CategoryModelEventArgs> CategoryOutOfViewCommand { get; }

        public RelayCommand ScrollStartedCommand { get; }

        public RelayCommand ScrollStoppedCommand { get; }

        /// <summary>
        /// Private setter: only this class decides whether graphing is possible; the view binds one
        /// way.
        /// </summary>
        public bool DatapointsSelectedForGraphing
        {
            get { return datapointsSelectedForGraphing; }
            private set { Set(ref datapointsSelectedForGraphing, value); }
        }

        public bool IsSearchMode { get; set; }
    }
}
