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

		/// <summary>
		/// The floating fault list: a tool window kept on top that is moved by dragging its content.
		/// </summary>
		public FaultListView()
		{
			InitializeComponent();
			MouseLeftButtonDown += (s, e) =>
			{
				_dragging = true;
				DragMove();
				_dragging = false;
			};
		}
	}
}
