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

        public System.Uri MarketingUri { set; get; }
    }
}
