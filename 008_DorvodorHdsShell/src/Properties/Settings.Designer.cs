using System;
using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Dorvodor.Hds.Shell.Properties
{
	[CompilerGenerated]
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.11.0.0")]
	internal sealed class Settings : ApplicationSettingsBase
	{
		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("False")]
		[UserScopedSetting]
		public bool UseMetricUnits
		{
			get
			{
				return (bool)this[nameof(UseMetricUnits)];
			}
			set
			{
				this[nameof(UseMetricUnits)] = value;
			}
		}

		[DefaultSettingValue("60")]
		[DebuggerNonUserCode]
		[ApplicationScopedSetting]
		public int MaxDaysToKeepVehicleSummaryReports
		{
			get
			{
				return (int)this[nameof(MaxDaysToKeepVehicleSummaryReports)];
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("")]
		public string LastLmtVehicleSelected
		{
			get
			{
				return (string)this[nameof(LastLmtVehicleSelected)];
			}
			set
			{
				this[nameof(LastLmtVehicleSelected)] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("False")]
		public bool SettingsUpgraded
		{
			get
			{
				return (bool)this[nameof(SettingsUpgraded)];
			}
			set
			{
				this[nameof(SettingsUpgraded)] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("True")]
		[ApplicationScopedSetting]
		public bool CollectOemReportData
		{
			get
			{
				return (bool)this[nameof(CollectOemReportData)];
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public DateTime LastReportedInstalledOemApps
		{
			get
			{
				return (DateTime)this[nameof(LastReportedInstalledOemApps)];
			}
			set
			{
				this[nameof(LastReportedInstalledOemApps)] = value;
			}
		}

		[DebuggerNonUserCode]
		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string SharingOption
		{
			get
			{
				return (string)this[nameof(SharingOption)];
			}
			set
			{
				this[nameof(SharingOption)] = value;
			}
		}

		[DebuggerNonUserCode]
		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string UserGuid
		{
			get
			{
				return (string)this[nameof(UserGuid)];
			}
			set
			{
				this[nameof(UserGuid)] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("False")]
		[DebuggerNonUserCode]
		public bool UploadToOnCommand
		{
			get
			{
				return (bool)this[nameof(UploadToOnCommand)];
			}
			set
			{
				this[nameof(UploadToOnCommand)] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("")]
		[UserScopedSetting]
		public string DomainGuid
		{
			get
			{
				return (string)this[nameof(DomainGuid)];
			}
			set
			{
				this[nameof(DomainGuid)] = value;
			}
		}

		[DefaultSettingValue("False")]
		[UserScopedSetting]
		[DebuggerNonUserCode]
		public bool UnitNumberCollectionEnabled
		{
			get
			{
				return (bool)this[nameof(UnitNumberCollectionEnabled)];
			}
			set
			{
				this[nameof(UnitNumberCollectionEnabled)] = value;
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("https://auth.renrizo.com")]
		[DebuggerNonUserCode]
		public string M1AuthServiceUrl
		{
			get
			{
				return (string)this[nameof(M1AuthServiceUrl)];
			}
		}

		[DefaultSettingValue("https://authlink.renrizo.com")]
		[ApplicationScopedSetting]
		[DebuggerNonUserCode]
		public string M1AuthLinkServiceUrl
		{
			get
			{
				return (string)this[nameof(M1AuthLinkServiceUrl)];
			}
		}

		[DefaultSettingValue("https://data.renrizo.com")]
		[DebuggerNonUserCode]
		[ApplicationScopedSetting]
		public string M1DataServiceUrl
		{
			get
			{
				return (string)this[nameof(M1DataServiceUrl)];
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("https://news.vendor.example/")]
		[DebuggerNonUserCode]
		public string TechKnowNewsUrl
		{
			get
			{
				return (string)this[nameof(TechKnowNewsUrl)];
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("https://www.vendor.example/Distributor/")]
		[DebuggerNonUserCode]
		public string DistributorUrl
		{
			get
			{
				return (string)this[nameof(DistributorUrl)];
			}
		}

		[DefaultSettingValue("https://registration.vendor.example/")]
		[DebuggerNonUserCode]
		[ApplicationScopedSetting]
		public string RegistrationUrl
		{
			get
			{
				return (string)this[nameof(RegistrationUrl)];
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("40")]
		[DebuggerNonUserCode]
		public uint NumberOfDaysUntilExpiration
		{
			get
			{
				return (uint)this[nameof(NumberOfDaysUntilExpiration)];
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("https://www.vendor.example/")]
		[DebuggerNonUserCode]
		public string DorvodorUrl
		{
			get
			{
				return (string)this[nameof(DorvodorUrl)];
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("api/Engineering/FaultCode")]
		[DebuggerNonUserCode]
		public string FaultCodeRelativeUrl
		{
			get
			{
				return (string)this[nameof(FaultCodeRelativeUrl)];
			}
		}

		[DefaultSettingValue("https://engineering.vendor.example/")]
		[UserScopedSetting]
		[DebuggerNonUserCode]
		public string EngineeringDorvodorUrl
		{
			get
			{
				return (string)this[nameof(EngineeringDorvodorUrl)];
			}
			set
			{
				this[nameof(EngineeringDorvodorUrl)] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("api/Engineering/Fallback")]
		public string FallbackRelativeUrl
		{
			get
			{
				return (string)this[nameof(FallbackRelativeUrl)];
			}
			set
			{
				this[nameof(FallbackRelativeUrl)] = value;
			}
		}

		[DefaultSettingValue("api/Engineering/Variant")]
		[UserScopedSetting]
		[DebuggerNonUserCode]
		public string VariantRelativeUrl
		{
			get
			{
				return (string)this[nameof(VariantRelativeUrl)];
			}
			set
			{
				this[nameof(VariantRelativeUrl)] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("api/Engineering/ProductFile")]
		[DebuggerNonUserCode]
		public string DorvodorStorageRelativeUrl
		{
			get
			{
				return (string)this[nameof(DorvodorStorageRelativeUrl)];
			}
			set
			{
				this[nameof(DorvodorStorageRelativeUrl)] = value;
			}
		}

		[DefaultSettingValue("True")]
		[DebuggerNonUserCode]
		[ApplicationScopedSetting]
		public bool ForceUpdateEnabled
		{
			get
			{
				return (bool)this[nameof(ForceUpdateEnabled)];
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public DateTime UpdateDeferralDate
		{
			get
			{
				return (DateTime)this[nameof(UpdateDeferralDate)];
			}
			set
			{
				this[nameof(UpdateDeferralDate)] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("0")]
		public int UpdateDeferralCount
		{
			get
			{
				return (int)this[nameof(UpdateDeferralCount)];
			}
			set
			{
				this[nameof(UpdateDeferralCount)] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("")]
		[DebuggerNonUserCode]
		public string DeferredUpdateVersion
		{
			get
			{
				return (string)this[nameof(DeferredUpdateVersion)];
			}
			set
			{
				this[nameof(DeferredUpdateVersion)] = value;
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("0")]
		[DebuggerNonUserCode]
		public int DorvodorFleetVerificationGracePeriod
		{
			get
			{
				return (int)this[nameof(DorvodorFleetVerificationGracePeriod)];
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("0")]
		[DebuggerNonUserCode]
		public int TelnezoFleetVerificationGracePeriod
		{
			get
			{
				return (int)this[nameof(TelnezoFleetVerificationGracePeriod)];
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("https://cylato.vendor.example/etechws/service.asmx")]
		[DebuggerNonUserCode]
		public string CylatoWebServiceUrl
		{
			get
			{
				return (string)this[nameof(CylatoWebServiceUrl)];
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("https://mirabex.vendor.example/wabcows/service.asmx")]
		[DebuggerNonUserCode]
		public string MirabexWebServiceUrl
		{
			get
			{
				return (string)this[nameof(MirabexWebServiceUrl)];
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("https://update.vendor.example/Software.asmx")]
		public string SoftwareUpdateServiceUrl => (string)this[nameof(SoftwareUpdateServiceUrl)];

		[ApplicationScopedSetting]
		[DefaultSettingValue("1")]
		public int RegistrationApplicationId => (int)this[nameof(RegistrationApplicationId)];

		[ApplicationScopedSetting]
		[DefaultSettingValue("")]
		[DebuggerNonUserCode]
		public string M1NativeAccessId
		{
			get
			{
				return (string)this[nameof(M1NativeAccessId)];
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("")]
		[DebuggerNonUserCode]
		public string M1NativeAccessSecret
		{
			get
			{
				return (string)this[nameof(M1NativeAccessSecret)];
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("https://repairconnect.renrizo.com/")]
		[DebuggerNonUserCode]
		public string RepairConnectServiceUrl
		{
			get
			{
				return (string)this[nameof(RepairConnectServiceUrl)];
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("https://vehiclehistory.vendor.example")]
		[DebuggerNonUserCode]
		public string VehicleHistoryApiUrl
		{
			get
			{
				return (string)this[nameof(VehicleHistoryApiUrl)];
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("Certificates\\")]
		[DebuggerNonUserCode]
		public string SessionSharingSSLCertificatePath
		{
			get
			{
				return (string)this[nameof(SessionSharingSSLCertificatePath)];
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("https://vehiclesummary.vendor.example/VehicleSummary.svc")]
		public string VehicleSummaryServiceUrl => (string)this[nameof(VehicleSummaryServiceUrl)];

		[ApplicationScopedSetting]
		[DefaultSettingValue("https://occ-service.example/OCCAPI/SOAP/OCCDorvodor.asmx")]
		public string OccServiceUrl => (string)this[nameof(OccServiceUrl)];

		[ApplicationScopedSetting]
		[DefaultSettingValue("https://analytics.example/")]
		public string CountlyServerUrl => (string)this[nameof(CountlyServerUrl)];

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("")]
		public string RequireVehInfoUponConnect
		{
			get
			{
				return (string)this[nameof(RequireVehInfoUponConnect)];
			}
			set
			{
				this[nameof(RequireVehInfoUponConnect)] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("False")]
		public bool HardReset
		{
			get
			{
				return (bool)this[nameof(HardReset)];
			}
			set
			{
				this[nameof(HardReset)] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("False")]
		public bool AlwaysShowSkipButton
		{
			get
			{
				return (bool)this[nameof(AlwaysShowSkipButton)];
			}
			set
			{
				this[nameof(AlwaysShowSkipButton)] = value;
			}
		}

		private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());
	}
}
