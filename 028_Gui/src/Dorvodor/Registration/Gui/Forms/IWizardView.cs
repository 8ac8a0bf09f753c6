/*
 * A wizard page that can hand back a related view through GetView.
 */
namespace Dorvodor.Registration.Gui.Forms
{
    internal interface IWizardView
    {
        IWizardView GetView();
    }
}
