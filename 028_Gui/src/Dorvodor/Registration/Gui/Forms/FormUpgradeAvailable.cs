/*
 * A fixed dialog that shows a marketing page in a web browser above three buttons: Upgrade now,
 * Remind me later and Don't show again. Set MarketingUri and DoNotShowAgainEnabled before the form
 * is shown, because Load reads them. Load enables the third button from DoNotShowAgainEnabled and
 * navigates the browser once, if a URI is set. Each button records the choice through Answer, then
 * closes the form with DialogResult OK.
 */
namespace Dorvodor.Registration.Gui.Forms
{
    internal class FormUpgradeAvailable : System.Windows.Forms.Form
    {
        private bool _loadComplete;
        private bool _navigated;
        private bool _filtered;
        private System.Uri _marketingUri;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.Button buttonUpgradeNow;
        private System.Windows.Forms.Button buttonRemindMeLater;
        private System.Windows.Forms.Button buttonDoNotShowAgain;

        public bool DoNotShowAgain { get; private set; }

        public bool DoNotShowAgainEnabled { get; set; }

        public bool RemindMeLater { get; private set; }

        public System.Uri MarketingUri { set { _marketingUri = value; } get { return _marketingUri; } }

        public FormUpgradeAvailable()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(560, 300) };
            this.buttonUpgradeNow = new System.Windows.Forms.Button { Text = "Upgrade now", Location = new System.Drawing.Point(212, 324), Size = new System.Drawing.Size(110, 26) };
            this.buttonRemindMeLater = new System.Windows.Forms.Button { Text = "Remind me later", Location = new System.Drawing.Point(332, 324), Size = new System.Drawing.Size(110, 26) };
            this.buttonDoNotShowAgain = new System.Windows.Forms.Button { Text = "Don't show again", Location = new System.Drawing.Point(452, 324), Size = new System.Drawing.Size(120, 26) };
            this.buttonUpgradeNow.Click += (s, e) => this.Answer(false, false);
            this.buttonRemindMeLater.Click += (s, e) => this.Answer(true, false);
            this.buttonDoNotShowAgain.Click += (s, e) => this.Answer(false, true);
            this.webBrowser1.DocumentCompleted += (s, e) => this._loadComplete = true;
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.webBrowser1, this.buttonUpgradeNow, this.buttonRemindMeLater, this.buttonDoNotShowAgain });
            this.ClientSize = new System.Drawing.Size(584, 362);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Upgrade Available";
            this.Load += (s, e) =>
            {
                this.buttonDoNotShowAgain.Enabled = this.DoNotShowAgainEnabled;
                if (this._marketingUri != null && !this._navigated)
                {
                    this._navigated = true;
                    this.webBrowser1.Navigate(this._marketingUri);
                }
            };
        }

        /// <summary>
        /// Upgrade now passes false and false, so callers recognise that choice by both
        /// RemindMeLater and DoNotShowAgain being false.
        /// </summary>
        private void Answer(bool remindMeLater, bool doNotShowAgain)
        {
            this.RemindMeLater = remindMeLater;
            this.DoNotShowAgain = doNotShowAgain;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.components?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
