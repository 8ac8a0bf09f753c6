/*
 * Final wizard page that shows the given message, with an OK button that closes it.
 */
using System.Windows.Forms;

namespace Dorvodor.Registration.Gui
{
    internal partial class FormSuccess : WizardView
    {
        public FormSuccess(string message)
        {
            InitializeComponent();
            _message.Text = message;
        }
    }
}
