/*
 * WPF user control tagged with the PasswordPrompt form id; it only loads its XAML.
 */
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Generic.View
{
	[PluginView( FormId.PasswordPrompt )]
	public partial class EnterPasswordView : UserControl
	{
		public EnterPasswordView()
		{
			this.InitializeComponent();
		}
	}
}
