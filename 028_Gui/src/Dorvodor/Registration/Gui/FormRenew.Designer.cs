using System.Windows.Forms;
using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    partial class FormRenew
    {
        private const int DIALOG_TIMEOUT = 3000;
        private System.ComponentModel.IContainer components;
        private ControlBusyAnimation _busyControl;
        protected NextArrow _nextArrow;
        private Button _closeButton;
        private WebBrowser _webBrowserControl;
        private Button _updatesButton;
        private TableLayoutPanel _tableLayoutPanel1;
        private Panel _panel2;

        private void InitializeComponent()
        {
            this._webBrowserControl = new WebBrowser { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(360, 160) };
            this._busyControl = new ControlBusyAnimation { Location = new System.Drawing.Point(12, 184), Size = new System.Drawing.Size(24, 24), Visible = false };
            this._updatesButton = new Button { Text = "Check for updates", Location = new System.Drawing.Point(48, 184), Width = 120 };
            this._closeButton = new Button { Text = "Close", Location = new System.Drawing.Point(256, 184) };
            this._nextArrow = new NextArrow { Location = new System.Drawing.Point(348, 184) };
            this._nextArrow.Click += this.NextArrow_Click;
            this._updatesButton.Click += (s, e) => this.UpdatesButton_Click(s, e);
            this._closeButton.Click += (s, e) => this.DialogResult = DialogResult.Cancel;
            this.Controls.AddRange(new Control[] { this._webBrowserControl, this._busyControl, this._updatesButton, this._closeButton, this._nextArrow });
            this.ClientSize = new System.Drawing.Size(384, 220);
            this.Text = "Renew";
        }
    }
}
