// Stand-in for MVVM Light's DialogMessage (GalaSoft.MvvmLight.Messaging), which MvvmLightLibs 5.4.1.1
// ships for .NET 3.5/4.0 only, not in the .NET 4.5 assemblies a net48 project gets: a message asking
// the receiver to show a message box and hand the user's answer to the callback.
using System;
using System.Windows;

namespace GalaSoft.MvvmLight.Messaging
{
    public class DialogMessage : GenericMessage<string>
    {
        public DialogMessage(string content, Action<MessageBoxResult> callback)
            : base(content)
        {
            Callback = callback;
        }

        public DialogMessage(object sender, string content, Action<MessageBoxResult> callback)
            : base(sender, content)
        {
            Callback = callback;
        }

        public MessageBoxButton Button { get; set; }

        public Action<MessageBoxResult> Callback { get; private set; }

        public string Caption { get; set; }

        public MessageBoxResult DefaultResult { get; set; }

        public MessageBoxImage Icon { get; set; }

        public MessageBoxOptions Options { get; set; }

        /// <summary>
        /// Hands the user's answer to the callback, when there is one.
        /// </summary>
        public void ProcessCallback(MessageBoxResult result)
        {
            Callback?.Invoke(result);
        }
    }
}
