// Stands in for the DotNetKit AutoCompleteComboBox (DotNetKit.Windows.Controls), the auto-complete
// combo box that the shell's ComboBoxBehavior gives casing and length limits to: only the control.
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DotNetKit.Windows.Controls
{
    /// <summary>
    /// Editable combo box that narrows its items to those whose text contains what was typed.
    /// </summary>
    public class AutoCompleteComboBox : ComboBox
    {
        public AutoCompleteComboBox()
        {
            IsEditable = true;
            IsTextSearchEnabled = false;
            AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnTextChanged));
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var text = Text ?? string.Empty;
            if (SelectedItem != null && GetItemText(SelectedItem) == text)
                return;

            Items.Filter = item => GetItemText(item).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
            IsDropDownOpen = text.Length > 0 && !Items.IsEmpty;
        }

        private string GetItemText(object item)
        {
            var value = string.IsNullOrEmpty(DisplayMemberPath) ? item : item?.GetType().GetProperty(DisplayMemberPath)?.GetValue(item);
            return value?.ToString() ?? string.Empty;
        }
    }
}
