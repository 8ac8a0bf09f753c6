using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Entities;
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
using System.Linq;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// The view model for the StatusIndicators view.
    /// </summary>
    public class StatusIndicatorsViewModel : ViewModelBase
    {
        #region Private Fields
        private readonly IAccessLevelService accessLevelService;
        private readonly IConnectionService connectionService;
        private readonly IDatapointService datapointService;
        private readonly IXvdsClient xvdsService;
        private readonly IModuleService moduleService;
        private readonly ILogService logService;

        /// <summary>
        /// Categories the current access level may see, used to filter what is shown.
        /// </summary>
        private readonly List<string> accessLevelCategories;
        private readonly List<Models.CategoryModel> categoryModels;
        /// <summary>
        /// Datapoints that belong to no category, kept apart from the category lists.
        /// </summary>
        private readonly List<IXvdsDatapoint> datapointsWithoutCategory;

        private RelayCommand<CategoryModelEventArgs> categoryInViewCommand;
        private RelayCommand<CategoryModelEventArgs> categoryOutOfViewCommand;
        private RelayCommand scrollStartedCommand;
        private RelayCommand scrollStoppedCommand;
        private Guid moduleKey;
        /// <summary>
        /// Filled from XVDS events; lastDatapointCount lets a repeat with the same count be
        /// spotted.
        /// </summary>
        private List<DatapointModel> enumeratedDatapoints;   // The enumerated datapoints received from XVDS on the DatapointEnumeratedFromModule event.
        private int lastDatapointCount;
        private string categoryHeaderName;
        /// <summary>
        /// Datapoints listed without their default filler values.
        /// </summary>
        private ObservableCollection<StatusIndicatorsDefaultValue> datapointsWithoutDefaultFiller;
        private ObservableCollection<ModuleModel> enumeratedModules;
        /// <summary>
        /// Search mode opens the sensor search dialog; see IsSearchMode.
        /// </summary>
        private bool isSearchMode;
        private RelayCommand findCommand;
        private RelayCommand viewActivatedCommand;
        private RelayCommand viewDeactivatedCommand;
        #endregion
        #region Public Properties
        /// <summary>
        /// Gets or sets the list of enumerated modules.
        /// </summary>
        public ObservableCollection<ModuleModel> EnumeratedModules
        {
            get { return this.enumeratedModules; }
            set { this.enumeratedModules = value; }
        }

        /// <summary>
        /// Gets or sets the filtered list of datapoints.
        /// </summary>
        public ObservableCollection<StatusIndicatorsDefaultValue> DatapointsWithoutDefaultFiller
        {
            get { return this.datapointsWithoutDefaultFiller; }
            set { this.datapointsWithoutDefaultFiller = value; }
        }
        #endregion
        #region Commands
        /// <summary>
        /// Gets the CategoryInViewCommand.
        /// </summary>
        public RelayCommand<CategoryModelEventArgs> CategoryInViewCommand { get; }

        /// <summary>
        /// Gets the CategoryOutOfViewCommand.
        /// </summary>
        public RelayCommand<CategoryModelEventArgs> CategoryOutOfViewCommand { get; }

        /// <summary>
        /// Gets the ScrollStartedCommand.
        /// </summary>
        public RelayCommand ScrollStartedCommand { get; }

        /// <summary>
        /// Gets the ScrollStoppedCommand.
        /// </summary>
        public RelayCommand ScrollStoppedCommand { get; }

        /// <summary>
        /// Gets FindCommand.
        /// </summary>
        public RelayCommand FindCommand { get; }

        /// <summary>
        /// Gets ViewActivatedCommand.
        /// </summary>
        public RelayCommand ViewActivatedCommand { get; }

        /// <summary>
        /// Gets ViewDeactivatedCommand.
        /// </summary>
        public RelayCommand ViewDeactivatedCommand { get; }
        #endregion
        #region Data bindable properties
        /// <summary>
        /// Gets or sets whether search mode is enabled.
        /// </summary>
        public bool IsSearchMode
        {
            get { return this.isSearchMode; }
            set
            {
                // The field is set before the message is sent, so receivers see search mode
                // already on.
                this.isSearchMode = value;
                // When categories are not yet loaded no dialog message is sent, though the flag is
                // still set.
                if (isSearchMode && this.categoryModels != null)
                {
                    // Deferred query; only names of visible categories go to the search dialog, so
                    // hidden categories are never offered.
                    var visible = from cm in this.categoryModels
                                  where cm.IsVisible
                                  select cm.Name;
                    SensorSearchDialogMessage message = new SensorSearchDialogMessage(visible);
                    // Sent through the messenger so the view can open the dialog without this view
                    // model knowing it.
                    MessengerInstance.Send(message);
                }
            }
        }
        #endregion
    }
}
