/*
 * Wraps one AutoIdItem as a selectable list row, showing its description with a selection flag.
 */
using GalaSoft.MvvmLight;
using Dorvodor.IQ.Snapshot;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Models
{
	public class AutoIdItemModel : ObservableObject
	{
		private bool isSelected;
		private AutoIdItem autoIdItem;

		public AutoIdItemModel(AutoIdItem autoIdItem)
		{
			this.autoIdItem = autoIdItem;
			// New rows start selected, so each item counts as chosen until the user clears it.
			this.isSelected = true;
		}

		#region Public Properties

		public AutoIdItem AutoIdItem
		{
			get { return this.autoIdItem; }
			private set { this.autoIdItem = value; }
		}


		/// <summary>
		/// Reads straight through to the wrapped item, so a null item makes this throw.
		/// </summary>
		public string Description => autoIdItem.Description;


		public bool IsSelected
		{
			get { return this.isSelected; }
			set { this.isSelected = value; }
		}

		#endregion      
	}
}
