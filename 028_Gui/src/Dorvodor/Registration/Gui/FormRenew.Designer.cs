using System.Windows.Forms;
using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    partial class FormRenew
    {
        private const int DIALOG_TIMEOUT = 3000;
        private System.ComponentModel.IContainer components;
        private ControlBusyAnimation _busyControl;
        private NextArrow _nextArrow;
        private Button _closeButton;
        private WebBrowser _webBrowserControl;
        private Button _updatesButton;
        private TableLayoutPanel _tableLayoutPanel1;
        private Panel _panel2;
    }
}
