/*
 * Fault view model for component tests: a component's description is the repair service's testing
 * steps, looked up by the component's name, and a null component gives null. Custom descriptions
 * are always the fixed no-instructions text.
 */
namespace Dorvodor.Hds.Shell.ViewModel
{
    public class ComponentTestViewModel : FaultBaseViewModel
    {
        public override string GetDescription(Renrizo.RepairConnect.Sdk.ServiceProxy.Models.Component component) => component == null ? null : RepairConnectService.GetTestingStepsForComponent(component.Name);

        public override string GetCustomDescription() => ViewSpecificInstructionsNotAvailableMessage;

        #region Getters/Setters
        public override string ViewSpecificInstructionsNotAvailableMessage
        {
            get { return "No additional instructions for Component Test"; }
        }
        #endregion
    }
}
