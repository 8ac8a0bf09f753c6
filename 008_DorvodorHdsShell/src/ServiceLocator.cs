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
