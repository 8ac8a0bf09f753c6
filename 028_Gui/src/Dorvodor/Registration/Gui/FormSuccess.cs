using System.Windows.Forms;

namespace Dorvodor.Registration.Gui
{
    internal partial class FormSuccess : WizardView
    {
    }
}
