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

        private void InitializeComponent()
        {
            this._label1 = new Label { Text = "Client challenge code:", AutoSize = true, Location = new System.Drawing.Point(12, 12) };
            this._textBox1 = new TextBox { Location = new System.Drawing.Point(12, 32), Width = 260, ReadOnly = true };
            this._button2 = new Button { Text = "Print...", Location = new System.Drawing.Point(292, 30) };
            this._label2 = new Label { Text = "Activation code:", AutoSize = true, Location = new System.Drawing.Point(12, 64) };
            this._textBox2 = new TextBox { Location = new System.Drawing.Point(12, 84), Width = 260 };
            this._label3 = new Label { Location = new System.Drawing.Point(12, 112), Size = new System.Drawing.Size(360, 20) };
            this._backArrow = new BackArrow { Location = new System.Drawing.Point(12, 140) };
            this._button1 = new Button { Text = "Activate", Location = new System.Drawing.Point(292, 140) };
            this._button1.Click += this.Button1_Click;
            this._button2.Click += this.Button2_Click;
            this._backArrow.Click += (s, e) => this.DialogResult = DialogResult.Retry;
            this.Controls.AddRange(new Control[] { this._label1, this._textBox1, this._button2, this._label2, this._textBox2, this._label3, this._backArrow, this._button1 });
            this.ClientSize = new System.Drawing.Size(384, 176);
            this.Text = "Activation Code";
        }
    }
}
