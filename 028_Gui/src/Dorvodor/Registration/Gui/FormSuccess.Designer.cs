using System.Windows.Forms;

namespace Dorvodor.Registration.Gui
{
    partial class FormSuccess
    {
        private System.ComponentModel.IContainer components;
        private Button _okButton;
        private TextBox _message;
        private TableLayoutPanel _tableLayoutPanel1;
    }
}
