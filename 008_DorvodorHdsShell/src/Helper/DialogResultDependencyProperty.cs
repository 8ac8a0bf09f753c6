using System.Windows;

namespace Dorvodor.Hds.Shell.Helper
{
	/// <summary>
	/// Attached property letting a view model close a dialog by binding its result.
	/// </summary>
	public static class DialogResultDependencyProperty
	{
		public static readonly DependencyProperty DialogResultProperty;
	}
}
