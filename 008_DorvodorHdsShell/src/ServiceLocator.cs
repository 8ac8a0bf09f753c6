using CommonServiceLocator;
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
            ioc.Register<IXvdsClient, XvdsClient>();
            ioc.Register<ILogService, LogService>();
            ioc.Register<ISettingsService, FileSettings>();
            ioc.Register<IAppConfigReaderWriter, AppConfigReaderWriter>();
            ioc.Register<INavigationService, NavigationService>();
            ioc.Register<IGuiExtensionService, GuiExtensionService>();
            ioc.Register<IConnectionService, ConnectionService>();
            ioc.Register<IScanVehicleService, ScanVehicleService>();
            ioc.Register<IModuleService, ModuleService>();
            ioc.Register<IFaultService, FaultService>();
            ioc.Register<IDatapointService, DatapointService>();
            ioc.Register<IRecordingService, RecordingService>();
            ioc.Register<IPlaybackService, PlaybackService>();
            ioc.Register<ICustomCategoryService, CustomCategoryService>();
            ioc.Register<ILmtConfigService, LmtConfigService>();
            ioc.Register<IRepairConnectService, RepairConnectService>();
            ioc.Register<IActivityLogService, ActivityLogService>();
            ioc.Register<IPrintReportService, PrintReportService>();
            ioc.Register<IOemReportService, OemReportService>();
            ioc.Register<IOemApplicationService, OemApplicationService>();
            ioc.Register<ILaunchAppOnDisconnectService, LaunchAppOnDisconnectService>();
            ioc.Register<IVehicleSummaryReportService, VehicleSummaryReportService>();
            ioc.Register<IVehicleSummaryReportUploadService, VehicleSummaryReportUploadService>();
            ioc.Register<IHealthReportGenerator, GenerateHealthReportPdfService>();
            ioc.Register<IDorvodorRegistrationService, DorvodorRegistrationService>();
            ioc.Register<IDraveVia, DraveVia>();
            ioc.Register<IFleetService, DorvodorFleetService>();
            ioc.Register<IUnitNumberService, TelnezoUnitNumberService>();
            ioc.Register<ICylatoWebService, CylatoWebService>();
            ioc.Register<ISoftwareWebService, SoftwareWebService>();
            ioc.Register<IRalvomexOemAppUpdateService, RalvomexOemAppUpdateService>();
            ioc.Register<ICountlyModuleTrackingService, CountlyModuleTrackingService>();
            ioc.Register<ICountlyFordSecurityService, CountlyFordSecurityService>();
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
