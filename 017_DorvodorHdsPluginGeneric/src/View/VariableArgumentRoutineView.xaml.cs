using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Generic.ViewModel;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView(FormId.Variable_Argument_Routine)]
	public partial class VariableArgumentRoutineView : UserControl
	{
		/// <summary>
		/// Shown by the host for FormId.Variable_Argument_Routine; constructor only loads the XAML.
		/// </summary>
		public VariableArgumentRoutineView()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// An argument's choice changed: the view model starts the routines that run on selection.
		/// </summary>
		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			(this.DataContext as VariableArgumentRoutineViewModel)?.SendCommandAfterSelectionChanged();
		}
	}
}
