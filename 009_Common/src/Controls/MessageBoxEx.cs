/*
 * Shows a message box over the application's active window (or alone when there is none) and
 * returns the user's answer.
 */
using System.Linq;
using System.Windows;

namespace Dorvodor.Hds.Common.Controls
{
    public static class MessageBoxEx
    {
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button)
        {
            Window owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            return owner == null ? MessageBox.Show(text, caption, button) : MessageBox.Show(owner, text, caption, button);
        }
    }
}
