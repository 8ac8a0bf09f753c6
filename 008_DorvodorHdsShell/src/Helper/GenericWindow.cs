/*
 * Base window for the shell that can carry an optional help topic and a ShowAdorner flag. The help
 * topic is set only through the constructor.
 */
namespace Dorvodor.Hds.Shell.Helper
{
    using GalaSoft.MvvmLight.Messaging;
    using Dorvodor.Hds.Shell.Models;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Threading;

    public abstract class GenericWindow : Window
    {
        protected GenericWindow()
        {
        }

        /// <summary>
        /// A window with its own help topic.
        /// </summary>
        protected GenericWindow(Technician.User.Notifier.GenericWindow.HelpEVIT helpTopic)
        {
            HelpTopic = helpTopic;
        }

        /// <summary>
        /// Null when the window is built with the parameterless constructor.
        /// </summary>
        public Technician.User.Notifier.GenericWindow.HelpEVIT? HelpTopic { get; }

        private bool showAdorner;
        /// <summary>
        /// Only stores the value; setting it raises no change notification.
        /// </summary>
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
