using System.Windows.Forms;

namespace Dorvodor.Registration.Gui
{
    partial class FormDeactivate
    {
        private Button _closeButton;
        private Button _deactivateButton;
        private Label _deactivationNumberLabel;
        private TextBox _deactivationNumberTextBox;
        private ControlBusyAnimation _deactivationProcessControlBusyAnimation;
        private TableLayoutPanel _groupTableLayoutPanel;
    }
}
