/*
 * Opening wizard page. Next returns OK, and Exit returns Cancel.
 */
using System.Windows.Forms;
using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    internal partial class FormWelcome : WizardView
    {
        public FormWelcome()
        {
            InitializeComponent();
        }
    }
}
