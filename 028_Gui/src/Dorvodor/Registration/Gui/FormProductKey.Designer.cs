using System.Windows.Forms;
using Dorvodor.Registration.Api;


namespace Dorvodor.Registration.Gui
{
    partial class FormProductKey
    {
        private System.ComponentModel.IContainer components;
        private Button _button1;
        private Label _label1;
        private TextBox _productKeyTextBox1;
        private TextBox _productKeyTextBox2;
        private TextBox _productKeyTextBox3;
        private Label _label2;
        private Label _label3;
        private ControlBusyAnimation _busyAnimation;
        private BackArrow _backArrow;
        private TextBox _textBox1;
        private Button _button2;
        private WebBrowser _webBrowser;
        private TableLayoutPanel _tableLayoutPanel1;
        private FlowLayoutPanel _flowLayoutPanel1;
        private FlowLayoutPanel _flowLayoutPanel2;
        private FlowLayoutPanel _flowLayoutPanel3;
    }
}
