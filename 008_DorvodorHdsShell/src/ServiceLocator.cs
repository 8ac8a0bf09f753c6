using CommonServiceLocator;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.Services.Countly;
using Dorvodor.Hds.Shell.Services.Ralvomex;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Ioc;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Dorvodor.Hds.Shell.Tests")]

namespace Dorvodor.Hds.Shell
{
    /// <summary>
    /// The shell's one container (SimpleIoc.Default) and the registration of every service the screens resolve.
    /// </summary>
    public static class ServiceLocator
    {
        public static IServiceLocator Current => SimpleIoc.Default;

        public static T GetService<T>() where T : class => SimpleIoc.Default.GetInstance<T>();

        /// <summary>
        /// Registers the real implementation of each service and makes the container the common service locator.
        /// </summary>
        public static void RegisterServices()
        {
            var ioc = SimpleIoc.Default;
            CommonServiceLocator.ServiceLocator.SetLocatorProvider(() => ioc);
            ioc.Register<IXvdsClient>(() => new XvdsClient());
            ioc.Register<ILogService, LogService>();
            ioc.Register<ISettingsService>(() => new FileSettings());
            ioc.Register<IGlobalUserSettings>(() => new GlobalUserSettings());
            ioc.Register<IAutoId>(() => new AutoId());
            ioc.Register<INavigationService, NavigationService>();
            ioc.Register<IGuiExtensionService, GuiExtensionService>();
            ioc.Register<IConnectionService, ConnectionService>();
            ioc.Register<IScanVehicleService, ScanVehicleService>();
            ioc.Register<IModuleService, ModuleService>();
            ioc.Register<IFaultService, FaultService>();
            ioc.Register<IDatapointService, DatapointService>();
            ioc.Register<IRecordingService, RecordingService>();
            ioc.Register<IPlaybackService, PlaybackService>();
            ioc.Register<IRp1210Service, Rp1210Service>();
            ioc.Register<IAccessLevelService, AccessLevelService>();
            ioc.Register<IQuickListService, QuickListService>();
            ioc.Register<IVehicleHistoryStorageService, VehicleHistoryStorageService>();
            ioc.Register<IDorvodorRegistrationService, DorvodorRegistrationService>();
            ioc.Register<IDraveVia, DraveVia>();
            ioc.Register<IActivationCodeManagerService, ActivationCodeManagerService>();
            ioc.Register<IFleetService>(() => new DorvodorFleetService(ioc.GetInstance<ISettingsService>()));
            ioc.Register<ICylatoWebService>(() => new CylatoWebService());
            ioc.Register<IMirabexWebService>(() => new MirabexWebService());
            ioc.Register<IAppConfigReaderWriter, AppConfigReaderWriter>();
            ioc.Register<ILmtConfigService, LmtConfigService>();
            ioc.Register<IOemApplicationService, OemApplicationService>();
            ioc.Register<ILaunchAppOnDisconnectService, LaunchAppOnDisconnectService>();
            ioc.Register<IWindowWatcher, ForegroundWindowWatcher>();
            ioc.Register<ICountlyFordSecurityService, CountlyFordSecurityService>();
            ioc.Register<ICountlyModuleTrackingService, CountlyModuleTrackingService>();
            ioc.Register<IRalvomexConfigurationService, RalvomexConfigurationService>();
            ioc.Register<IRalvomexOemAppUpdateService, RalvomexOemAppUpdateService>();
            ioc.Register<IRalvomexOemAppDiscoveryService, RalvomexOemAppDiscoveryService>();
            ioc.Register<IM1SettingsService, M1SettingsService>();
            ioc.Register<IM1AuthService, M1AuthService>();
            ioc.Register<IRepairConnectService, RepairConnectService>();
            ioc.Register<IAuthLinkService, AuthLinkService>();
            var repairConnectLookups = new System.Lazy<RepairConnectBase>(() => new RepairConnectBase(ioc.GetInstance<IM1SettingsService>()));
            ioc.Register<IRepairConnectJ1708>(() => repairConnectLookups.Value);
            ioc.Register<IRepairConnectJ1939>(() => repairConnectLookups.Value);
            ioc.Register<IRepairConnectObd2>(() => repairConnectLookups.Value);
            ioc.Register<IRepairConnectOem>(() => repairConnectLookups.Value);
            ioc.Register<IActivityLogService, ActivityLogService>();
            ioc.Register<Repositories.IUnitNumberRepository>(() => new Repositories.UnitNumberRepository(System.IO.Path.Combine(Paths.CommonApplicationData, "UnitNumbers.dat"), System.Text.Encoding.UTF8.GetBytes(System.Environment.MachineName)));
            ioc.Register<IUnitNumberService, TelnezoUnitNumberService>();
            ioc.Register<VehicleHistoryApi.Client.IVehicleHistoryHttpClient>(() => new VehicleHistoryApi.Client.VehicleHistoryHttpClient(Properties.Settings.Default.VehicleHistoryApiUrl));
            ioc.Register<VehicleHistorySync.Sharing.ISharingApiCloud>(() => new VehicleHistorySync.Sharing.SharingApiCloud((VehicleHistoryApi.Client.VehicleHistoryHttpClient)ioc.GetInstance<VehicleHistoryApi.Client.IVehicleHistoryHttpClient>()));
            ioc.Register(() => new VehicleHistoryConnectionService(ioc.GetInstance<ISettingsService>(), ioc.GetInstance<VehicleHistoryApi.Client.IVehicleHistoryHttpClient>()));
            ioc.Register<VehicleHistorySync.Cloud.IVehicleHistoryCloud>(() => new VehicleHistorySync.Cloud.VehicleHistoryCloud(ioc.GetInstance<VehicleHistoryApi.Client.IVehicleHistoryHttpClient>()));
            ioc.Register<VehicleHistory.Data.IVehicleHistoryStorage>(() => ((VehicleHistoryStorageService)ioc.GetInstance<IVehicleHistoryStorageService>()).Storage);
            ioc.Register<VehicleHistorySync.LocalStorage.IVehicleHistoryLocalStorage>(() => (VehicleHistoryStorageService)ioc.GetInstance<IVehicleHistoryStorageService>());
            ioc.Register<VehicleHistorySync.LocalStorage.IVehicleHistoryFilesLocalStorage>(() => (VehicleHistoryStorageService)ioc.GetInstance<IVehicleHistoryStorageService>());
            ioc.Register<VehicleHistorySync.ISyncFailuresReportingConfiguration>(() =>
            {
                var writer = new VehicleHistorySync.SyncFailuresFileWriter(System.IO.Path.Combine(Paths.CommonApplicationData, "VehicleHistory", "SyncFailures.log"));
                return new VehicleHistorySync.SyncFailuresReportingConfiguration(new[] { writer }, new[] { writer }, new[] { writer });
            });
            ioc.Register<ICustomCategoryService, CustomCategoryService>();
            ioc.Register<IOemReportService, OemReportService>();
            ioc.Register<IVehicleSummaryReportService, VehicleSummaryReportService>();
            ioc.Register<IHealthReportGenerator, GenerateHealthReportPdfService>();
            ioc.Register<IPrintReportService, PrintReportService>();
            ioc.Register<IVehicleSummaryServiceWrapper>(() => new VehicleSummaryServiceClient(ioc.GetInstance<ILogService>(), Properties.Settings.Default.VehicleSummaryServiceUrl));
            ioc.Register<IDalnemexOccServiceWrapper>(() => new DalnemexOccServiceWrapper(Properties.Settings.Default.OccServiceUrl));
            ioc.Register<VehicleHealthReportUploadLock>();
            ioc.Register(() => new VehicleSummaryReportUploadService(ioc.GetInstance<ICylatoWebService>(), ioc.GetInstance<IVehicleSummaryServiceWrapper>(), ioc.GetInstance<IDalnemexOccServiceWrapper>(),
                ioc.GetInstance<ISettingsService>(), ioc.GetInstance<ILogService>(), ioc.GetInstance<VehicleHealthReportUploadLock>(), VehicleSummaryReportService.ReportsFolder));
            ioc.Register<IVehicleSummaryReportUploadService>(() => ioc.GetInstance<VehicleSummaryReportUploadService>());
            ioc.Register<IVehicleSummaryReportCleanupService>(() => ioc.GetInstance<VehicleSummaryReportUploadService>());
        }
    }
}

namespace Dorvodor.HdsCore
{
    /// <summary>
    /// The older locator name; it resolves from the shell's one container.
    /// </summary>
    public static class ServiceLocator
    {
        public static SimpleIoc SimpleIoc => SimpleIoc.Default;
    }
}
