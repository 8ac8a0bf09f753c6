/*
 * Abstract base for the fault detail pages. Each page supplies its text through GetDescription for
 * a component and through GetCustomDescription, and shares the change-notifying state for the
 * selected component, the description, the loading state and message, the connection result of the
 * last call and the description availability. The services are protected so derived pages can
 * reach them. The commands and the not-connected and instructions-unavailable messages are
 * read-only. ViewSpecificInstructionsNotAvailableMessage is virtual so each page can give its own.
 */
using System.Collections.Generic;
using System.Windows.Navigation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Renrizo.Sdk.DataServices.RepairConnect.Models;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell.ViewModel.Faults
{
    public abstract class FaultBaseViewModel : ViewModelBase
    {
        /// <summary>
        /// Readonly fields can be assigned only while an instance is being constructed; after that
        /// they are shared with the derived pages.
        /// </summary>
        protected readonly IRepairConnectService repairConnectService;
        protected readonly IModuleService moduleService;
        protected readonly IFaultService faultService;
        protected readonly ILogService logService;

        /// <summary>
        /// Readonly fixes only the list reference; its items can still change.
        /// </summary>
        private readonly List<string> navigationHistory;
        private FaultModel fault;
        private string description;
        private string dataLoadingMessage;
        private bool isDataLoading;
        private bool isRepairConnectServiceConnectedInLastCall;
        private bool isRepairConnectDescriptionAvailable;
        private bool isRepairConnectOrCustomDescriptionAvailable;
        private ComponentModel selectedComponent;

        /// <summary>
        /// Gets the description of the given component.
        /// </summary>
        /// <param name="component">Component to describe.</param>
        /// <returns>The description.</returns>
        public abstract string GetDescription(ComponentModel component);

        /// <summary>
        /// Gets the custom description.
        /// </summary>
        /// <returns>The custom description.</returns>
        public abstract string GetCustomDescription();

        /// <summary>
        /// Gets the components of the fault.
        /// </summary>
        public List<ComponentModel> ComponentCollection { get; }

        /// <summary>
        /// Gets or sets the selected component.
        /// </summary>
        public ComponentModel SelectedComponent
        {
            // Like the other setters here, it raises PropertyChanged only when the value actually
            // changes, with the caller's property name.
            get { return this.selectedComponent; }
            set
            {
                if (this.selectedComponent != value)
                {
                    this.selectedComponent = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description
        {
            get { return this.description; }
            set
            {
                // String equality compares contents, so assigning the same text again raises no
                // notification.
                if (this.description != value)
                {
                    this.description = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public bool IsDataLoading
        {
            get { return this.isDataLoading; }
            set
            {
                if (this.isDataLoading != value)
                {
                    this.isDataLoading = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public bool IsRepairConnectServiceConnectedInLastCall
        {
            get { return this.isRepairConnectServiceConnectedInLastCall; }
            set
            {
                if (this.isRepairConnectServiceConnectedInLastCall != value)
                {
                    this.isRepairConnectServiceConnectedInLastCall = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Virtual with a protected setter. A page that overrides it with an auto-property replaces
        /// both accessors, and the value then lives in that page's own field instead of this one.
        /// </summary>
        public virtual string DataLoadingMessage
        {
            get { return this.dataLoadingMessage; }
            protected set
            {
                if (this.dataLoadingMessage != value)
                {
                    this.dataLoadingMessage = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Get-only auto-properties such as this one can be assigned only in a constructor of this
        /// class.
        /// </summary>
        public string RepairConnectServiceNotConnectedMessage { get; }

        public bool IsRepairConnectServiceConnected { get; }

        public bool IsRepairConnectDescriptionAvailable
        {
            get { return this.isRepairConnectDescriptionAvailable; }
            set
            {
                if (this.isRepairConnectDescriptionAvailable != value)
                {
                    this.isRepairConnectDescriptionAvailable = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Kept apart from IsRepairConnectDescriptionAvailable so a page can tell when only its own
        /// text exists.
        /// </summary>
        public bool IsRepairConnectOrCustomDescriptionAvailable
        {
            get { return this.isRepairConnectOrCustomDescriptionAvailable; }
            set
            {
                if (this.isRepairConnectOrCustomDescriptionAvailable != value)
                {
                    this.isRepairConnectOrCustomDescriptionAvailable = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public bool ShowNavigatingBack { get; }

        /// <summary>
        /// These commands are read-only, so the instance assigned at construction is the one every
        /// binding uses.
        /// </summary>
        public RelayCommand ViewActivatedCommand { get; }

        public RelayCommand ViewDeactivatedCommand { get; }

        public RelayCommand<NavigatingCancelEventArgs> OnBrowserNavigatingCommand { get; }

        public RelayCommand OnBrowserNavigatingBackCommand { get; }

        public string InstructionsNotAvailableMessage { get; }

        /// <summary>
        /// Virtual so each derived page can return its own message in place of this one.
        /// </summary>
        public virtual string ViewSpecificInstructionsNotAvailableMessage { get; }
    }
}
