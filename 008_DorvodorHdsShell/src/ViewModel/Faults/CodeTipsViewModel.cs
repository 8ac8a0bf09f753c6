namespace Dorvodor.Hds.Shell.ViewModel.Faults
{
    public partial class CodeTipsViewModel : FaultBaseViewModel
    {
        /// <summary>
        /// Page-specific text shown when no instructions are available.
        /// </summary>
        public override string ViewSpecificInstructionsNotAvailableMessage { get; }
    }
}
