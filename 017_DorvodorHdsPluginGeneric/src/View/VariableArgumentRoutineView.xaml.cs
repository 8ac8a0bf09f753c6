using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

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
	}
}
