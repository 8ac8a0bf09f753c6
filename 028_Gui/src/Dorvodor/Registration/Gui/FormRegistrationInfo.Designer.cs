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

        /// <summary>
        /// The information (_textBox1), Print (_button1), Copy (_button2) and Close (_button3).
        /// </summary>
        private void InitializeComponent()
        {
            this._logoPictureBox = new PictureBox { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(60, 50), SizeMode = PictureBoxSizeMode.Zoom };
            this._textBox1 = new TextBox { Location = new System.Drawing.Point(84, 12), Size = new System.Drawing.Size(288, 100), Multiline = true, ReadOnly = true };
            this._printDialog1 = new PrintDialog { Document = this._printDocument, UseEXDialog = true };
            this._button1 = new Button { Text = "Print", Location = new System.Drawing.Point(130, 124) };
            this._button2 = new Button { Text = "Copy", Location = new System.Drawing.Point(211, 124) };
            this._button3 = new Button { Text = "Close", Location = new System.Drawing.Point(292, 124), DialogResult = DialogResult.Cancel };
            this._button1.Click += (s, e) => this.PrintActivationCode();
            this._button2.Click += (s, e) => Clipboard.SetText(this._textBox1.Text);
            this.Controls.AddRange(new Control[] { this._logoPictureBox, this._textBox1, this._button1, this._button2, this._button3 });
            this.ClientSize = new System.Drawing.Size(384, 160);
            this.Text = "Registration Information";
        }
    }
}
