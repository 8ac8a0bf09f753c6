using System.Windows.Forms;

namespace Dorvodor.Registration.Gui
{
    partial class FormWelcome
    {
        private System.ComponentModel.IContainer components;
        private Label _line1Label;
        private BackArrow _backArrow;
        private NextArrow _nextArrow;
        private Button _exitButton;
        private Label _introLabel;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
    }
}
