/*
 * Fault page view model that only overrides the instructions-unavailable message.
 */
namespace Dorvodor.Hds.Shell.ViewModel.Faults
{
    public sealed partial class RemoveAndInstallViewModel : FaultBaseViewModel
    {
        public override string ViewSpecificInstructionsNotAvailableMessage { get; }
    }
}
