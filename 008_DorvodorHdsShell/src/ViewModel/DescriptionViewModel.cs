/*
 * Description page of a fault: it shows the repair service's description of the selected fault, or
 * the fault service's own description text when there is none.
 */
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public partial class DescriptionViewModel : FaultBaseViewModel
    {
        private readonly ISettingsService settingsService;

        public DescriptionViewModel()
        {
            settingsService = ServiceLocator.GetService<ISettingsService>();
        }

        /// <summary>
        /// The repair service's description of the selected fault; the fault's pages do not depend on the component.
        /// </summary>
        public override string GetDescription(Renrizo.RepairConnect.Sdk.ServiceProxy.Models.Component component)
        {
            // Returns null when no repair fault is selected, which makes the base class show
            // GetCustomDescription. The out value is discarded.
            return RepairConnectService.RepairConnectFault == null ? null : RepairConnectService.GetDescription(RepairConnectService.RepairConnectFault, out _);
        }

        public override string GetCustomDescription() => FaultService.FaultDescription;

        public bool ShowRepairConnectMarketingMessage
        {
            // True until the marketing message has been acknowledged in settings, or when the
            // not-available text is empty.
            get { return !this.settingsService.RepairConnectMarketingMessageAcknowledged || string.IsNullOrEmpty(DataLoadingMessage); }
        }

        public override string DataLoadingMessage
        {
            get
            {
                return Strings.Description_Window_Description_Not_Available_Message;
            }
        }

        public override string ViewSpecificInstructionsNotAvailableMessage
        {
            get
            {
                return Strings.Description_Window_Invalid_RepairConnect_Message;
            }
        }
    }
}
