/*
 * Lets a PasswordBox's typed text reach a bindable attached property. Setting BindPassword to true
 * on a box subscribes HandlePasswordChanged to its PasswordChanged event, and each change then
 * writes box.Password into BoundPassword, which other code can bind to. BoundPassword registers no
 * change callback, so a value written into it is not pushed back into the box.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorvodor.Hds.Common.Helper
{
    public static partial class PasswordBoxAssistant
    {

        /// <summary>
        /// Stays null until the first PasswordChanged on a box with BindPassword set.
        /// </summary>
        public static readonly DependencyProperty BoundPassword = DependencyProperty.RegisterAttached(
            "BoundPassword", typeof (string), typeof (PasswordBoxAssistant), new PropertyMetadata(default(string)));

        public static readonly DependencyProperty BindPassword = DependencyProperty.RegisterAttached(
            "BindPassword", typeof (bool), typeof (PasswordBoxAssistant), new PropertyMetadata(false, OnBindPasswordChanged));

        private static readonly DependencyProperty IsUpdating = DependencyProperty.RegisterAttached("IsUpdating", typeof (bool), typeof (PasswordBoxAssistant));

        public static string GetBoundPassword(DependencyObject d) => (string)d.GetValue(BoundPassword);

        public static void SetBoundPassword(DependencyObject d, string value) => d.SetValue(BoundPassword, value);

        public static bool GetBindPassword(DependencyObject d) => (bool)d.GetValue(BindPassword);

        public static void SetBindPassword(DependencyObject d, bool value) => d.SetValue(BindPassword, value);

        /// <summary>
        /// Follows the box's PasswordChanged event while BindPassword is true.
        /// </summary>
        private static void OnBindPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Other element types can hold the property but get no subscription.
            if (d is PasswordBox box)
            {
                // Detaching first keeps at most one handler per box when BindPassword is set to
                // true repeatedly, and a false value leaves it detached.
                box.PasswordChanged -= HandlePasswordChanged;
                if ((bool)e.NewValue)
                {
                    box.PasswordChanged += HandlePasswordChanged;
                }
            }
        }

        /// <summary>
        /// Copies the typed password into BoundPassword; IsUpdating keeps the write from echoing back.
        /// </summary>
        private static void HandlePasswordChanged(object sender, RoutedEventArgs e)
        {
            var box = (PasswordBox)sender;
            box.SetValue(IsUpdating, true);
            SetBoundPassword(box, box.Password);
            box.SetValue(IsUpdating, false);
        }
    }
}
