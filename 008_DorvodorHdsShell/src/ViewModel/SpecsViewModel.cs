using Renrizo.RepairConnect.Sdk.ServiceProxy;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public partial class SpecsViewModel : FaultBaseViewModel
    {
        public override string ViewSpecificInstructionsNotAvailableMessage
        {
            get { return Strings.Specs_Window_Invalid_RepairConnect_Message; }
        }
    }
}
