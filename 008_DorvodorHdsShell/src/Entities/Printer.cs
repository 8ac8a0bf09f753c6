using System.Collections.Generic;
using System.Printing;

namespace Dorvodor.Hds.Shell.Entities
{
	/// <summary>
	/// Stores information about a printer
	/// </summary>
	public class Printer
	{
		/// <summary>
		/// Plain backing fields. Strings start null, flags start false, the copy count starts at 0
		/// and the color list starts null until set.
		/// </summary>
		private string _Name;
		private string _ServerName;
		private string _ShareName;
		private bool _IsDefault;
		private bool _IsLocal;
		private bool _IsNetwork;
		private bool _IsShared;
		/// <summary>
		/// 0 until assigned; the setter accepts any int, including zero or negative values.
		/// </summary>
		private int _MaxCopyCount;
		/// <summary>
		/// OutputColor is the System.Printing enum, so each entry is one color mode the printer
		/// reports.
		/// </summary>
		private List<OutputColor> _OutputColors;

		/// <summary>
		/// Gets or sets the printers name
		/// </summary>
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		/// <summary>
		/// Gets or sets the printer hosting server
		/// </summary>
		public string ServerName
		{
			get { return _ServerName; }
			set { _ServerName = value; }
		}

		/// <summary>
		/// Gets or sets the shared device name
		/// </summary>
		public string ShareName
		{
			get { return _ShareName; }
			set { _ShareName = value; }
		}

		/// <summary>
		/// Gets or sets if this printer is the default printer
		/// </summary>
		public bool IsDefault
		{
			// Nothing here keeps only one Printer marked as default; callers must keep that
			// consistent.
			get { return _IsDefault; }
			set { _IsDefault = value; }
		}

		/// <summary>
		/// Gets or sets if this printer is locally connected
		/// </summary>
		public bool IsLocal
		{
			get { return _IsLocal; }
			set { _IsLocal = value; }
		}

		/// <summary>
		/// Gets or sets if this printer is a network printer
		/// </summary>
		public bool IsNetwork
		{
			// IsLocal and IsNetwork are set independently, so both or neither can be true.
			get { return _IsNetwork; }
			set { _IsNetwork = value; }
		}

		/// <summary>
		/// Gets or sets if this printer is shared
		/// </summary>
		public bool IsShared
		{
			get { return _IsShared; }
			set { _IsShared = value; }
		}

		/// <summary>
		/// Gets or sets the maximum number of copies this printer can print
		/// </summary>
		public int MaxCopyCount
		{
			get { return _MaxCopyCount; }
			set { _MaxCopyCount = value; }
		}

		/// <summary>
		/// Gets or sets the printers available color modes
		/// </summary>
		public List<OutputColor> OutputColors
		{
			// Returns the stored list itself, so changes made through the getter affect this
			// printer. It is null until a list is assigned.
			get { return _OutputColors; }
			set { _OutputColors = value; }
		}
	}
}
