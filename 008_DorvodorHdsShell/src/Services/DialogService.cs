using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Shows the shell's dialogs by name, with the given object as their data context.
    /// </summary>
    public static class DialogService
    {
        private static readonly Dictionary<string, Func<Window>> Dialogs = new Dictionary<string, Func<Window>>();

        public static void Register(string name, Func<Window> create)
        {
            Dialogs[name] = create;
        }

        /// <summary>
        /// Shows the dialog modally over the main window; returns its dialog result.
        /// </summary>
        public static bool? Show(object parameter, string name)
        {
            return Create(parameter, name).ShowDialog();
        }

        internal static Window Create(object parameter, string name)
        {
            Func<Window> create;
            if (!Dialogs.TryGetValue(name, out create))
            {
                throw new ArgumentException("No dialog registered as " + name, nameof(name));
            }

            var window = create();
            window.DataContext = parameter;
            if (Application.Current?.MainWindow != null && Application.Current.MainWindow != window && Application.Current.MainWindow.IsLoaded)
            {
                window.Owner = Application.Current.MainWindow;
            }

            return window;
        }
    }

    /// <summary>
    /// Message windows built on the registered dialogs.
    /// </summary>
    public static class MessageService
    {
        /// <summary>
        /// Shows the message in the named dialog and hands the closed dialog to the callback.
        /// </summary>
        public static bool? ShowWhiteQueryModalWindow(string message, string title, string dialogName, Action<Window> closed)
        {
            var window = DialogService.Create(new CautionScreenViewModel(title, message), dialogName);
            var result = window.ShowDialog();
            closed?.Invoke(window);
            return result;
        }

        /// <summary>
        /// After a fault was cleared: where the protocol reads its faults again (refresh), tells through a dialog
        /// message when the fault (or event) still stands active on its module.
        /// </summary>
        public static void ShowInfoMessage(IOemApplicationService oemApplicationService, Dorvodor.Xvds.IXvdsFaultCode fault, bool activated, bool refresh)
        {
            if (!refresh || fault?.Module == null || !fault.Module.FaultCodes.ToList().Any(f => f.FaultId == fault.FaultId && f.IsActive))
                return;
            ShowClearFailed(fault.IsEvent ? Strings.ClearEventFailed : Strings.ClearFaultFailed);
        }

        private static void ShowClearFailed(string message)
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.DialogMessage(message, null)
            {
                Caption = Strings.ClearFaults, Button = MessageBoxButton.OK, Icon = MessageBoxImage.Information
            });
        }
    }
}
