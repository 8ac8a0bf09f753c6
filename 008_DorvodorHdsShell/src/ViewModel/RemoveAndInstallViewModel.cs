/*
 * Remove-and-install page of a fault: it asks the repair service for the procedure by the selected
 * component's name, and shows a fixed message when there is none.
 */
using Renrizo.RepairConnect.Sdk.ServiceProxy;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public partial class RemoveAndInstallViewModel : FaultBaseViewModel
    {
        private IRepairConnectService _repairConnectService;

        /// <summary>
        /// A null component gives null, so the base class shows the fixed message.
        /// </summary>
        public override string GetDescription(Renrizo.RepairConnect.Sdk.ServiceProxy.Models.Component component) => component == null ? null : RepairConnectService.GetRemoveAndInstall(component.Name);

        public override string GetCustomDescription() => ViewSpecificInstructionsNotAvailableMessage;

        public override string ViewSpecificInstructionsNotAvailableMessage
        {
            get { return Strings.Remove_And_Install_Window_Invalid_RepairConnect_Message; }
        }
    }
}
