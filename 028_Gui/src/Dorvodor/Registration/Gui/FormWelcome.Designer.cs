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

        /// <summary>
        /// The introduction, Next (leads on) and Exit (leaves the wizard); the first page has no way back.
        /// </summary>
        private void InitializeComponent()
        {
            this._introLabel = new Label { Text = "Welcome to the registration of " + Application.ProductName + ".", Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(360, 40) };
            this._line1Label = new Label { Text = "Register the product to use it on this computer.", Location = new System.Drawing.Point(12, 56), Size = new System.Drawing.Size(360, 40) };
            this._backArrow = new BackArrow { Location = new System.Drawing.Point(12, 120), Enabled = false };
            this._nextArrow = new NextArrow { Location = new System.Drawing.Point(348, 120) };
            this._exitButton = new Button { Text = "Exit", Location = new System.Drawing.Point(256, 120) };
            this._nextArrow.Click += (s, e) => this.DialogResult = DialogResult.OK;
            this._exitButton.Click += (s, e) => this.DialogResult = DialogResult.Cancel;
            this.Controls.AddRange(new Control[] { this._introLabel, this._line1Label, this._backArrow, this._nextArrow, this._exitButton });
            this.ClientSize = new System.Drawing.Size(384, 160);
            this.Text = "Welcome";
        }
    }
}
