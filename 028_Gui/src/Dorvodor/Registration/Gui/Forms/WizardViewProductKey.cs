/*
 * A product key page with three text boxes for one kind of key, two for another and a two-part
 * entry for a third, separated by labels including an Or label. It also has an OK button, a busy
 * animation and two integer sums, and it shares one CodeEntryHelper.
 */
namespace Dorvodor.Registration.Gui.Forms
{
    using Dorvodor.Registration.Api;

    internal class WizardViewProductKey : WizardView
    {
        /// <summary>
        /// Static and read-only, so every instance of this page uses the same helper, created once
        /// with the type.
        /// </summary>
        private static readonly CodeEntryHelper _codeEntryHelper = new CodeEntryHelper();
        private int _productLicenseSum1;
        private int _productLicenseSum2;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lbSerial;
        private System.Windows.Forms.TextBox tbMSK1;
        private System.Windows.Forms.TextBox tbMSK2;
        private System.Windows.Forms.TextBox tbMSK3;
        private System.Windows.Forms.Label lb4;
        private System.Windows.Forms.Label lb2;
        private Controls.ControlBusyAnimation controlBusyAnimationSignup;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label lbOr;
        private System.Windows.Forms.TextBox tbAK1;
        private System.Windows.Forms.TextBox tbAK2;
        private System.Windows.Forms.Label lb5;
        private System.Windows.Forms.Label lb6;
        private System.Windows.Forms.TextBox tbLK7Part1;
        private System.Windows.Forms.TextBox tbLK7Part2;
    }
}
