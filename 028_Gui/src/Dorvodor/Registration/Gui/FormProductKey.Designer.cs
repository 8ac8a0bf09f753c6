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

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The three sections of the product key, the Next button (_button1), the prompt (_label1) and the answer (_label3).
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._label1 = new Label { Text = "Enter the product key:", AutoSize = true, Location = new System.Drawing.Point(12, 12) };
            this._productKeyTextBox1 = new TextBox { Location = new System.Drawing.Point(12, 40), Width = 80 };
            this._productKeyTextBox2 = new TextBox { Location = new System.Drawing.Point(108, 40), Width = 80 };
            this._productKeyTextBox3 = new TextBox { Location = new System.Drawing.Point(204, 40), Width = 80 };
            this._label3 = new Label { Location = new System.Drawing.Point(12, 72), Size = new System.Drawing.Size(360, 40) };
            this._button1 = new Button { Text = "Next", Location = new System.Drawing.Point(292, 120), Enabled = false };
            this._backArrow = new BackArrow { Location = new System.Drawing.Point(12, 120) };
            foreach (TextBox box in new[] { this._productKeyTextBox1, this._productKeyTextBox2, this._productKeyTextBox3 })
            {
                box.CharacterCasing = CharacterCasing.Upper;
                box.TextChanged += this.ProductKeyTextBox_TextChanged;
            }
            this._button1.Click += this.Button1_Click;
            this._backArrow.Click += (s, e) => this.DialogResult = DialogResult.Retry;
            this.Controls.AddRange(new Control[] { this._label1, this._productKeyTextBox1, this._productKeyTextBox2, this._productKeyTextBox3, this._label3, this._button1, this._backArrow });
            this.ClientSize = new System.Drawing.Size(384, 160);
            this.Text = "Product Key";
        }
    }
}
