/*
 * An attached bool? property that lets a binding end a window by setting its DialogResult.
 */
using System.Windows;

namespace Dorvodor.Hds.Shell.Helper
{
	public static class DialogResultDependencyProperty
	{
		public static readonly DependencyProperty DialogResultProperty = DependencyProperty.RegisterAttached(
			"DialogResult", typeof(bool?), typeof(DialogResultDependencyProperty), new PropertyMetadata(null, OnDialogResultChanged));

		public static bool? GetDialogResult(Window target)
		{
			return (bool?)target.GetValue(DialogResultProperty);
		}

		public static void SetDialogResult(Window target, bool? value)
		{
			target.SetValue(DialogResultProperty, value);
		}

		/// <summary>
		/// Closes the window with the view model's result once it is set.
		/// </summary>
		private static void OnDialogResultChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var window = d as Window;
			// Null is skipped, so resetting the property to null never closes the window.
			if (window == null || e.NewValue == null)
			{
				return;
			}

			// Setting DialogResult throws InvalidOperationException when the window was not opened
			// with ShowDialog. In that case the window is just closed and the result is not kept.
			try
			{
				window.DialogResult = (bool?)e.NewValue;
			}
			catch (System.InvalidOperationException)
			{
				window.Close();
			}
		}
	}
}
