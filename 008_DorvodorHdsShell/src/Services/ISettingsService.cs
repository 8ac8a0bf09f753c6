/*
 * Exposes shop identity, unit preference, sharing choice, tracking identifiers and collection
 * switches as properties, with Save and a Saved event for committing changes. Several values are
 * read-only and cannot be assigned by callers.
 */
using Dorvodor.Hds.Shell.VehicleHistorySync.Sharing;
using System;
using System.Windows.Media;

namespace Dorvodor.Hds.Shell.Services
{
	public interface ISettingsService
	{
		event EventHandler Saved;

		ImageSource CompanyLogo { get; set; }

		/// <summary>
		/// Get-only next to the settable CompanyLogo, so the logo is assigned as an ImageSource and
		/// read back as bytes.
		/// </summary>
		Byte[] CompanyLogoBytes { get; }

		string CompanyName { get; set; }

		string CompanyAccountNumber { get; set; }

		string CompanyLocationCode { get; set; }

		string CompanyAddress { get; set; }

		string CompanyCity { get; set; }

		string CompanyState { get; set; }

		string CompanyZip { get; set; }

		string CompanyCountry { get; set; }

		string CompanyPhone { get; set; }

		string CompanyWebsite { get; set; }

		/// <summary>
		/// OwnerInfoValid, IsSharingEnabled, CollectOemReportData and CollectUnitNumber have no
		/// setters; callers can only read them.
		/// </summary>
		bool OwnerInfoValid { get; }

		bool UseMetricUnits { get; set; }

		string LastLmtVehicleSelected { get; set; }

		DateTime FleetVerifiedTimestamp { get; set; }

		SharingOption SharingOption { get; set; }

		string UserGuid { get; set; }

		string DomainGuid { get; set; }

		DateTime LastReportedInstalledOemApps { get; set; }

		bool IsSharingEnabled { get; }

		bool UploadToOnCommand { get; set; }

		bool CollectOemReportData { get; }

		bool UnitNumberCollectionEnabled { get; set; }

		bool CollectUnitNumber { get; }

		void Save();

		/// <summary>
		/// Whether reports can be posted to OnCommand with the connected tool.
		/// </summary>
		bool IsOnCommandSupported();

		/// <summary>
		/// Whether the report settings show the Dalnemex owner information.
		/// </summary>
		bool ShowDalnemexOwnerInformation();

		void DisableVehicleHistorySharing();

		bool RepairConnectMarketingMessageAcknowledged { get; set; }
		/// <summary>
		/// Set while the RP1210 interface is under test: faults and identifiers are read again whenever the link reports.
		/// </summary>
		bool TestingRp1210API { get; set; }
	}
}
