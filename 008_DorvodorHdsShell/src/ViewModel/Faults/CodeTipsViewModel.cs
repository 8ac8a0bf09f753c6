namespace Dorvodor.Hds.Shell.ViewModel.Faults
{
    public partial class CodeTipsViewModel : FaultBaseViewModel
    {
        /// <summary>
        /// The repair service has no code tips of its own; the page shows the fault's details as the engine reports them.
        /// </summary>
        public override string GetDescription(Renrizo.RepairConnect.Sdk.ServiceProxy.Models.Component component) => null;

        public override string GetCustomDescription() => FaultService.FaultDetails;

        /// <summary>
        /// Page-specific text shown when no instructions are available.
        /// </summary>
        public override string ViewSpecificInstructionsNotAvailableMessage { get; }
    }
}
