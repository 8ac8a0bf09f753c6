/*
 * Base of the fault pages. Each page supplies GetDescription for its repair content and
 * GetCustomDescription for the fallback text. LoadDescription runs when the view is activated or a
 * component is picked. It takes the selected fault and component, asks the page for its content,
 * and logs any failure instead of throwing. It then announces the results through change
 * notifications, because the properties themselves raise none. The three services come from the
 * service locator in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Renrizo.RepairConnect.Sdk.ServiceProxy;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.Models;
using Component = Renrizo.RepairConnect.Sdk.ServiceProxy.Models.Component;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public abstract class FaultBaseViewModel : ViewModelBase
    {
        protected readonly IRepairConnectService RepairConnectService;
        protected readonly IModuleService ModuleService;
        protected readonly IFaultService FaultService;

        /// <summary>
        /// Refreshed from the fault service on each load.
        /// </summary>
        private FaultModel currentFault;
        private string repairConnectServiceNotConnectedMessage;
        /// <summary>
        /// Starts as the loading text; pages may override DataLoadingMessage instead of using it.
        /// </summary>
        private string dataLoadingMessage = Strings.Fault_Window_Loading_Data;

        private RelayCommand viewActivatedCommand;
        private RelayCommand viewDeactivatedCommand;

        private bool isRepairConnectServiceConnected;
        private bool isDataLoading;
        private bool isRepairConnectDescriptionAvailable;

        private Component selectedComponent;

        /// <summary>
        /// Gets the list of available repair connect components for this fault
        /// </summary>
        public List<Component> ComponentCollection
        {
            get
            {
                // Read from the fault service each time, so it follows whichever fault is selected
                // there. It may be null.
                return FaultService.CurrentComponentCollection;
            }
        }

        public Component SelectedComponent
        {
            get
            {
                return selectedComponent;
            }
            set
            {
                selectedComponent = value;
                // Setting null clears the choice without loading; the next LoadDescription then
                // falls back to the first component.
                if (value != null)
                    LoadDescription();
            }
        }

        protected FaultBaseViewModel()
        {
            RepairConnectService = ServiceLocator.GetService<IRepairConnectService>();
            ModuleService = ServiceLocator.GetService<IModuleService>();
            FaultService = ServiceLocator.GetService<IFaultService>();
            repairConnectServiceNotConnectedMessage = Strings.RepairConnectServiceNotConnectedError;
            // Activating the view reloads the content; deactivating only clears the loading flag.
            viewActivatedCommand = new RelayCommand(LoadDescription);
            viewDeactivatedCommand = new RelayCommand(() => IsDataLoading = false);
        }

        /// <summary>
        /// Shows the page's repair content for the selected component (the first one when none is chosen); where the
        /// repair service has none, the page's own text.
        /// </summary>
        public void LoadDescription()
        {
            currentFault = FaultService.SelectedFaultModel;
            // Keeps a component already chosen, otherwise takes the first of the collection. It is
            // null when the collection is null or empty, and then the specs and remove-and-install
            // pages return null.
            selectedComponent = selectedComponent ?? ComponentCollection?.FirstOrDefault();
            IsDataLoading = true;
            string description = null;
            try
            {
                // A failure is logged and treated like no content, so the fallback text is shown.
                description = GetDescription(selectedComponent);
            }
            catch (Exception e)
            {
                ServiceLocator.GetService<ILogService>().WriteError("Repair content could not be loaded", e);
            }
            // Read after the call, so it reflects the connection state that the call left behind.
            IsRepairConnectServiceConnectedInLastCall = RepairConnectService.Connected;
            IsRepairConnectDescriptionAvailable = !string.IsNullOrEmpty(description);
            // An empty string counts as no content, so an empty answer also shows the page's own
            // text.
            Description = IsRepairConnectDescriptionAvailable ? description : GetCustomDescription();
            IsDataLoading = false;
            // The values are plain fields, so changes are announced here, once all of them are
            // set.
            RaisePropertyChanged(nameof(SelectedComponent));
            RaisePropertyChanged(nameof(Description));
            RaisePropertyChanged(nameof(IsRepairConnectDescriptionAvailable));
            RaisePropertyChanged(nameof(IsRepairConnectServiceConnectedInLastCall));
        }

        public abstract string GetDescription(Component component);

        public abstract string GetCustomDescription();

        public string Description
        {
            get;
            set;
        }

        public bool IsDataLoading
        {
            get { return isDataLoading; }
            set { isDataLoading = value; }
        }

        public bool IsRepairConnectServiceConnectedInLastCall
        {
            get { return isRepairConnectServiceConnected; }
            set { isRepairConnectServiceConnected = value; }
        }

        public virtual string DataLoadingMessage
        {
            get { return dataLoadingMessage; }
            private set { dataLoadingMessage = value; }
        }

        public string RepairConnectServiceNotConnectedMessage
        {
            get { return repairConnectServiceNotConnectedMessage; }
        }

        /// <summary>
        /// Reads the service live, unlike IsRepairConnectServiceConnectedInLastCall, which keeps
        /// the value from the last load.
        /// </summary>
        public bool IsRepairConnectServiceConnected
        {
            get { return RepairConnectService.Connected; }
        }

        public bool IsRepairConnectDescriptionAvailable
        {
            get { return isRepairConnectDescriptionAvailable; }
            set { isRepairConnectDescriptionAvailable = value; }
        }

        public RelayCommand ViewActivatedCommand
        {
            get { return viewActivatedCommand; }
        }

        public RelayCommand ViewDeactivatedCommand
        {
            get { return viewDeactivatedCommand; }
        }

        public string InstructionsNotAvailableMessage
        {
            get { return Strings.Fault_Window_Instructions_Not_Available_Message; }
        }

        /// <summary>
        /// Empty by default; pages override it with their own message.
        /// </summary>
        public virtual string ViewSpecificInstructionsNotAvailableMessage
        {
            get { return string.Empty; }
        }
    }
}
