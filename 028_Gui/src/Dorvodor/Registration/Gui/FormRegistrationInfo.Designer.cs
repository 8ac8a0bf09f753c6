using System.Windows.Forms;

namespace Dorvodor.Registration.Gui
{
    partial class FormRegistrationInfo
    {
        private System.ComponentModel.IContainer components;
        private Button _button1;
        private PrintDialog _printDialog1;
        private TextBox _textBox1;
        private Button _button2;
        private Button _button3;
        private PictureBox _logoPictureBox;
        private TextBox _textBox2;
        private Panel _panel1;
        private TableLayoutPanel _tableLayoutPanel1;
    }
}
