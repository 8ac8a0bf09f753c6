/*
 * Diagnostics page of a fault: it shows the repair service's testing steps for the selected fault,
 * or a fixed message when there are none.
 */
using Renrizo.RepairConnect.Sdk.ServiceProxy;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public partial class DiagnosticsViewModel : FaultBaseViewModel
    {
        IRepairConnectService _repairConnectService;

        public override string GetDescription(Renrizo.RepairConnect.Sdk.ServiceProxy.Models.Component component)
        {
            // The steps depend only on the selected repair fault, not on the component; the result
            // is null when no fault is selected.
            return RepairConnectService.RepairConnectFault == null ? null : RepairConnectService.GetTestingStepsForFault(RepairConnectService.RepairConnectFault);
        }

        public override string GetCustomDescription() => ViewSpecificInstructionsNotAvailableMessage;

        public override string ViewSpecificInstructionsNotAvailableMessage
        {
            get { return Strings.Diagnostics_Window_Invalid_RepairConnect_Message; }
        }
    }
}
