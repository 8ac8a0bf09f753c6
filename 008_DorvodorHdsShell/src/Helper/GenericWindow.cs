namespace Dorvodor.Hds.Shell.Helper
{
    using GalaSoft.MvvmLight.Messaging;
    using Dorvodor.Hds.Common.Contracts;
    using Dorvodor.Hds.Common.Messages;
    using Dorvodor.Hds.Common.ViewModel;
    using Dorvodor.Hds.Shell.Models;
    using Dorvodor.Hds.Shell.Views;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Threading;

    /// <summary>
    /// Base window carrying a flag for adorner display. Setting it raises no notification.
    /// </summary>
    public abstract class GenericWindow : Window
    {
        private bool showAdorner;
        public bool ShowAdorner
        {
            get => showAdorner;
            set
            {
                showAdorner = value;
            }
        }
    }
}
