/*
 * Fault page view model overriding the data-loading message and the instructions-unavailable
 * message.
 */
namespace Dorvodor.Hds.Shell.ViewModel.Faults
{
    public partial class DescriptionViewModel : FaultBaseViewModel
    {
        public override string DataLoadingMessage { get; protected set; }

        public override string ViewSpecificInstructionsNotAvailableMessage { get; }
    }
}
