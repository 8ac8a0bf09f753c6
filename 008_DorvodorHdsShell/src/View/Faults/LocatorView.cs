using System;
using System.Windows;
using System.Windows.Controls;
using Cyvivia.Controls;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using Dorvodor.Hds.Shell.Helper;

namespace Dorvodor.Hds.Shell.View.Faults
{
    public partial class LocatorView : Helper.GenericWindow
    {
        /// <summary>
        /// Window that shows where the selected fault is located, with its own help topic passed to
        /// the base window.
        /// </summary>
        public LocatorView() : base(Technician.User.Notifier.GenericWindow.HelpEVIT.PREEmissionsLocator)
        {
            this.InitializeComponent();
            this.Closed += this.LocatorView_Closed;
        }

        private void LocatorView_Closed(object sender, EventArgs e)
        {
            // Sending false on this token tells listeners the locator window has gone, so it can
            // be opened again.
            Messenger.Default.Send(false, Constants.FaultLocatorAddOrRemove);
        }
    }
}
