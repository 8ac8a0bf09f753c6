using System.Windows;
using System.Windows.Controls;

namespace Dorvodor.Hds.Common.Helper
{
    public static partial class PasswordBoxAssistant
    {

        /// <summary>
        /// Holds the password text so it can be bound, because PasswordBox.Password is not a
        /// dependency property.
        /// </summary>
        public static readonly DependencyProperty BoundPassword = DependencyProperty.RegisterAttached(
            "BoundPassword", typeof (string), typeof (PasswordBoxAssistant), new PropertyMetadata(default(string)));

        /// <summary>
        /// Setting this to true wires the box up through OnBindPasswordChanged; the default is
        /// false.
        /// </summary>
        public static readonly DependencyProperty BindPassword = DependencyProperty.RegisterAttached(
            "BindPassword", typeof (bool), typeof (PasswordBoxAssistant), new PropertyMetadata(false, OnBindPasswordChanged));

        /// <summary>
        /// Private flag that guards against feedback loops between the box and the bound value.
        /// </summary>
        private static readonly DependencyProperty IsUpdating = DependencyProperty.RegisterAttached("IsUpdating", typeof (bool), typeof (PasswordBoxAssistant));
    }
}
