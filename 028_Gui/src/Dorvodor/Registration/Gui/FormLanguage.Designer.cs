using System.Windows.Forms;

using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    partial class FormLanguage
    {
        private System.ComponentModel.IContainer components;
        private Label _languageLabel;
        private Panel _panel1;
        private NextArrow _nextArrow;
        private TableLayoutPanel _tableLayoutPanel1;

        private void InitializeComponent()
        {
            this._languageLabel = new Label { Text = "Choose the language:", AutoSize = true, Location = new System.Drawing.Point(12, 12) };
            this._panel1 = new Panel { Location = new System.Drawing.Point(12, 36), Size = new System.Drawing.Size(360, 96), AutoScroll = true };
            this._nextArrow = new NextArrow { Location = new System.Drawing.Point(348, 140) };
            this._nextArrow.Click += this.NextArrow_Click;
            this.Controls.AddRange(new Control[] { this._languageLabel, this._panel1, this._nextArrow });
            this.ClientSize = new System.Drawing.Size(384, 176);
            this.Text = "Language";
        }
    }
}
