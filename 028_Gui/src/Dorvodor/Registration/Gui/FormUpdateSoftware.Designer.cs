using System.Windows.Forms;

namespace Dorvodor.Registration.Gui
{
    internal partial class FormUpdateSoftware: Form
    {
        private System.ComponentModel.IContainer components;
        private Button _button1;
        private ProgressBar _progressBar1;
        private Button _button2;
        private TextBox _textBox1;
        private Button _button3;
        private Button _button4;
    }
}
