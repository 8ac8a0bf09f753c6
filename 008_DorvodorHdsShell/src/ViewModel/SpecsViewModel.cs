/*
 * Specifications page of a fault: it asks the repair service for specifications by the selected
 * component's name, and shows a fixed message when there are none.
 */
using Renrizo.RepairConnect.Sdk.ServiceProxy;
using Component = Renrizo.RepairConnect.Sdk.ServiceProxy.Models.Component;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public partial class SpecsViewModel : FaultBaseViewModel
    {
        /// <summary>
        /// A null component gives null, so the fixed message is shown.
        /// </summary>
        public override string GetDescription(Component component) => component == null ? null : RepairConnectService.GetSpecifications(component.Name);

        public override string GetCustomDescription() => ViewSpecificInstructionsNotAvailableMessage;

        public override string ViewSpecificInstructionsNotAvailableMessage
        {
            get { return Strings.Specs_Window_Invalid_RepairConnect_Message; }
        }
    }
}
