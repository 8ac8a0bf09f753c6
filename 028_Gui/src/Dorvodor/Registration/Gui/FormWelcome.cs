using System.Windows.Forms;
using Dorvodor.Registration.API;

namespace Dorvodor.Registration.Gui
{
    internal partial class FormWelcome : WizardView
    {
    }
}
