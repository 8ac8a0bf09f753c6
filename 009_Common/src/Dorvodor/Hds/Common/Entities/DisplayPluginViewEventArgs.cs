using System;
using System.Windows;
using System.Windows.Controls;


namespace Dorvodor.Hds.Common.Entities
{
	using System;
	using System.Windows.Controls;

	public class DisplayPluginViewEventArgs : EventArgs
	{
		public DisplayPluginViewEventArgs(UserControl view)
		{
			View = view;
		}

		public UserControl View { get; private set; }
	}
}
