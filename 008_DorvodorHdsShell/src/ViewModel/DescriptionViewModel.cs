using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public partial class DescriptionViewModel : FaultBaseViewModel
    {
        private readonly ISettingsService settingsService;

        public bool ShowRepairConnectMarketingMessage
        {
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
