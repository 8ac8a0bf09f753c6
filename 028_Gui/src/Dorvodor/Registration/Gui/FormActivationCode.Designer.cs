using System.Windows.Forms;

namespace Dorvodor.Registration.Gui
{
    partial class FormActivationCode
    {
        private System.ComponentModel.IContainer components;
        private Button _button1;
        private Label _label1;
        private TextBox _textBox1;
        private BackArrow _backArrow;
        private Button _button2;
        private Label _label2;
        private Label _label3;
        private TextBox _textBox2;
        private TableLayoutPanel _tableLayoutPanel1;
    }
}
