namespace Dorvodor.Hds.Shell.ViewModel
{
    public class ComponentTestViewModel : FaultBaseViewModel
    {
        #region Getters/Setters
        public override string ViewSpecificInstructionsNotAvailableMessage
        {
            get { return "No additional instructions for Component Test"; }
        }
        #endregion
    }
}
