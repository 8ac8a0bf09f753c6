using Dorvodor.Registration.API;

namespace Dorvodor.Registration.Gui
{
    internal interface IWizardView
    {
        IWizardView GetParentView();

    }
}
