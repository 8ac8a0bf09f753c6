using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.IQ.Platform;
using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View
{
	/// <summary>
	/// Interaction logic for FaultListView.xaml
	/// </summary>
	public partial class FaultListView : GenericWindow
	{
		private bool _dragging;
	}
}
