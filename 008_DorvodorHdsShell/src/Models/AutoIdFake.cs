using System;
using System.Collections.Generic;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Models
{
	/// <summary>
	/// This class replaces the Xvd.AutoId instance when a VCI is not connected (when linking or scanning for a VCI
	/// </summary>
	public sealed partial class AutoIdFake : IAutoId, IDisposable
	{
		private List<AutoIdItem> _autoIdItems;
		private AutoIdScanMode scanMode;
		private string language;
		private bool registered;
		private bool UT8RawDataFormat;
		private short device_id;
		private string rp1210DiscoveryString;
		private string rp1210DiscoveryInfo;
		private Protocol protocol;

		#region IAutoId Methods

		#region Public Methods

		/// <summary>
		/// Exposes the backing list itself, so callers that add or remove items change this
		/// instance's state.
		/// </summary>
		public IList<AutoIdItem> AutoIdItems => _autoIdItems;

		public string Language
		{
			get { return this.language; }
			set { this.language = value; }
		}

		/// <summary>
		/// Sets and returns whether RP1210A is registered or not
		/// </summary>
		public bool Registered
		{
			get { return this.registered; }
			// Only this class can change the registration flag.
			private set { this.registered = value; }
		}


		public bool UseUT8RawDataFormat
		{
			get { return this.UT8RawDataFormat; }
			set { this.UT8RawDataFormat = value; }
		}



		public short Rp1210DeviceId
		{
			get { return this.device_id; }
			set { this.device_id = value; }
		}

		/// <summary>
		/// Rp1210DiscoveryString
		/// </summary>
		public string Rp1210DiscoveryString
		{
			get { return this.rp1210DiscoveryString; }
			set { this.rp1210DiscoveryString = value; }
		}

		/// <summary>
		/// Sets and returns the selected RP1210A vendor
		/// </summary>
		public string Rp1210Name
		{
			get { return this.rp1210DiscoveryInfo; }
			// The setter ignores its value, so the name always comes from rp1210DiscoveryInfo.
			set { }
		}

		public AutoIdScanMode ScanMode
		{
			get { return this.scanMode; }
			// The setter ignores its value, so the scan mode always stays at its field value.
			set { }
		}

		public Protocol Protocol
		{
			get { return this.protocol; }
			set { this.protocol = value; }
		}
		#endregion
		#endregion
	}
}
