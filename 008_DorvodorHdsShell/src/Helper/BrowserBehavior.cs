using System.Windows;

namespace Dorvodor.Hds.Shell.Helper
{
	/// <summary>
	/// Attached properties for pushing HTML text or a URI into a browser control.
	/// </summary>
	public class BrowserBehavior
	{
		public static readonly DependencyProperty HtmlProperty;

		public static readonly DependencyProperty UriProperty;
	}
}
