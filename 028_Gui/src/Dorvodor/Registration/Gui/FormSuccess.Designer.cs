using System.Windows.Forms;

namespace Dorvodor.Registration.Gui
{
    partial class FormSuccess
    {
        private System.ComponentModel.IContainer components;
        private Button _okButton;
        private TextBox _message;
        private TableLayoutPanel _tableLayoutPanel1;

        private void InitializeComponent()
        {
            this._message = new TextBox { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(360, 96), Multiline = true, ReadOnly = true };
            this._okButton = new Button { Text = "OK", Location = new System.Drawing.Point(292, 120), DialogResult = DialogResult.OK };
            this.AcceptButton = this._okButton;
            this.Controls.AddRange(new Control[] { this._message, this._okButton });
            this.ClientSize = new System.Drawing.Size(384, 160);
            this.Text = "Registration Complete";
        }
    }
}
