using System.Windows.Forms;
using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    partial class FormOwnerInfo
    {
        private System.ComponentModel.IContainer components;
        private Label _label1;
        private Label _label2;
        private Label _label3;
        private Label _label4;
        private Label _label5;
        private TextBox _textBox1;
        private TextBox _textBox2;
        private Label _label6;
        private TextBox _textBox3;
        private Label _label7;
        private Label _label8;
        private TextBox _textBox4;
        private Label _label9;
        private TextBox _textBox5;
        private Label _label10;
        private TextBox _textBox6;
        private Label _label11;
        private TextBox _textBox7;
        private Label _label12;
        private TextBox _textBox8;
        private Label _label13;
        private TextBox _textBox9;
        private Label _label14;
        private Label _label15;
        private Label _label16;
        private Label _label17;
        private Label _label18;
        private Label _label19;
        private Label _label20;
        private Label _label21;
        private Label _label22;
        private Label _label23;
        private Label _label24;
        private TextBox _textBox10;
        private Label _label25;
        private ComboBox _countryComboBox;
        private BindingSource _countryBindingSource;
        private BackArrow _backArrow;
        private NextArrow _nextArrow;
        private TableLayoutPanel _tableLayoutPanel1;
        private FlowLayoutPanel _flowLayoutPanel1;
        private FlowLayoutPanel _flowLayoutPanel2;
        private FlowLayoutPanel _flowLayoutPanel3;
        private FlowLayoutPanel _flowLayoutPanel4;
        private FlowLayoutPanel _flowLayoutPanel5;
        private FlowLayoutPanel _flowLayoutPanel6;
        private FlowLayoutPanel _flowLayoutPanel7;
        private FlowLayoutPanel _flowLayoutPanel8;
        private FlowLayoutPanel _flowLayoutPanel9;
        private FlowLayoutPanel _flowLayoutPanel10;
        private FlowLayoutPanel _flowLayoutPanel11;
        private FlowLayoutPanel _flowLayoutPanel12;
        private FlowLayoutPanel _flowLayoutPanel13;
        private FlowLayoutPanel _flowLayoutPanel14;
    }
}
