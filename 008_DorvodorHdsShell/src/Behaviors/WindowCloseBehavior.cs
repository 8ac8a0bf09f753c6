/*
 * Attached properties that bind a window's Closed and Closing events to ICommands, with a
 * CancelClosing flag that can stop closing on its own. The event handler is hooked only when the
 * property moves away from null. It looks up the current command each time the event fires, so
 * rebinding to another command takes effect without subscribing again.
 */
using System.Windows;
using System.Windows.Input;

namespace Dorvodor.Hds.Shell.Behaviors
{
	public partial class WindowCloseBehavior
	{
		public static readonly DependencyProperty ClosedProperty =
			DependencyProperty.RegisterAttached("Closed", typeof(ICommand), typeof(WindowCloseBehavior), new PropertyMetadata(null, ClosedChanged));

		public static readonly DependencyProperty ClosingProperty =
			DependencyProperty.RegisterAttached("Closing", typeof(ICommand), typeof(WindowCloseBehavior), new PropertyMetadata(null, ClosingChanged));

		public static readonly DependencyProperty CancelClosingProperty =
			DependencyProperty.RegisterAttached("CancelClosing", typeof(bool), typeof(WindowCloseBehavior), new PropertyMetadata(false));

		public static ICommand GetClosed(Window window) => (ICommand)window.GetValue(ClosedProperty);

		public static void SetClosed(Window window, ICommand value) => window.SetValue(ClosedProperty, value);

		public static ICommand GetClosing(Window window) => (ICommand)window.GetValue(ClosingProperty);

		public static void SetClosing(Window window, ICommand value) => window.SetValue(ClosingProperty, value);

		public static bool GetCancelClosing(Window window) => (bool)window.GetValue(CancelClosingProperty);

		public static void SetCancelClosing(Window window, bool value) => window.SetValue(CancelClosingProperty, value);

		private static void ClosedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is Window window && e.OldValue == null)
			{
				// The Closed command gets a null parameter, and nothing runs if the property is
				// null when the event fires.
				window.Closed += (s, a) => GetClosed(window)?.Execute(null);
			}
		}

		/// <summary>
		/// Runs the command with the closing arguments, so it can cancel; CancelClosing set on the window cancels too.
		/// </summary>
		private static void ClosingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is Window window && e.OldValue == null)
			{
				window.Closing += (s, a) =>
				{
					var command = GetClosing(window);
					// CanExecute gets the same CancelEventArgs as Execute, so it can inspect the
					// close request before the command runs.
					if (command != null && command.CanExecute(a))
					{
						command.Execute(a);
					}
					// The OR keeps any cancel the command already set, so CancelClosing can add a
					// cancel but never clear one.
					a.Cancel |= GetCancelClosing(window);
				};
			}
		}
	}
}
