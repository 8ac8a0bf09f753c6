using System.Windows;
using System.Windows.Input;

namespace Dorvodor.Hds.Shell.Behaviors
{
	public partial class WindowCloseBehavior
	{
		/// <summary>
		/// Attached command bound on a window; setting it runs ClosedChanged, which hooks the
		/// window's Closed notification.
		/// </summary>
		public static readonly DependencyProperty ClosedProperty =
			DependencyProperty.RegisterAttached("Closed", typeof(ICommand), typeof(WindowCloseBehavior), new PropertyMetadata(null, ClosedChanged));

		/// <summary>
		/// Attached command for the closing stage; ClosedChanged's sibling ClosingChanged reacts
		/// when it is set.
		/// </summary>
		public static readonly DependencyProperty ClosingProperty =
			DependencyProperty.RegisterAttached("Closing", typeof(ICommand), typeof(WindowCloseBehavior), new PropertyMetadata(null, ClosingChanged));

		/// <summary>
		/// Plain flag with no change callback, defaulting to false, so it keeps closing allowed
		/// until set.
		/// </summary>
		public static readonly DependencyProperty CancelClosingProperty =
			DependencyProperty.RegisterAttached("CancelClosing", typeof(bool), typeof(WindowCloseBehavior), new PropertyMetadata(false));
	}
}
