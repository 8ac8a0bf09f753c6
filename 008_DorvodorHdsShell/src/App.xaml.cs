using System.Windows;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.View;
using Dorvodor.Hds.Shell.View.Dialogs;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell
{
    /// <summary>
    /// The shell's start: the one container with every service, the dialogs, then the main window on the landing screen.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The shell's one container.
        /// </summary>
        public static SimpleIoc SimpleIoc => SimpleIoc.Default;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            DispatcherHelper.Initialize();
            ServiceLocator.RegisterServices();
            SimpleIoc.GetInstance<IDorvodorRegistrationService>().Initialize(Shell.Properties.Settings.Default.RegistrationApplicationId, typeof(App).Assembly.GetName().Version);
            Services.Countly.CountlyService.Initialize(Shell.Properties.Settings.Default.CountlyServerUrl);
            DialogService.Register(nameof(Caution), () => new Caution());
            DialogService.Register(nameof(OkCancelDialog), () => new OkCancelDialog());
            DialogService.Register(nameof(HyperlinkMessageView), () => new HyperlinkMessageView());
            DialogService.Register(nameof(HtmlMessageBoxView), () => new HtmlMessageBoxView());
            DialogService.Register(nameof(GenericDataInputMessageView), () => new GenericDataInputMessageView());
            DialogService.Register(nameof(View.OemAppGroupView), () => new View.OemAppGroupView());
            DialogService.Register(nameof(View.RalvomexOemAppsView), () => new View.RalvomexOemAppsView());
            DialogService.Register(nameof(View.Ralvomex.RalvomexSerialNumberView), () => new View.Ralvomex.RalvomexSerialNumberView());
            DialogService.Register(nameof(View.Ralvomex.RalvomexProductKeySelectView), () => new View.Ralvomex.RalvomexProductKeySelectView());
            DialogService.Register(nameof(View.Ralvomex.RalvomexSsoAuthorizationView), () => new View.Ralvomex.RalvomexSsoAuthorizationView());
            var oemLauncherConfiguration = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "OEMLauncherConfiguration.xml");
            if (System.IO.File.Exists(oemLauncherConfiguration)) SimpleIoc.GetInstance<IOemApplicationService>().LoadApplicationConfiguration(oemLauncherConfiguration);
            DialogService.Register(nameof(VehicleHistorySharingOptionsView), () => new VehicleHistorySharingOptionsView());
            DialogService.Register(nameof(View.EnterCategoryNameView), () => new View.EnterCategoryNameView());
            DialogService.Register("PrintPreview", () => new PrintPreviewView());
            DialogService.Register("FaultDetails", () => new Window { Title = Dorvodor.Hds.Shell.Strings.Faults, Content = new FaultSubMenuViewModel(), SizeToContent = SizeToContent.WidthAndHeight });
            SimpleIoc.GetInstance<IActivityLogService>().Initialize();
            var settings = SimpleIoc.GetInstance<ISettingsService>();
            System.EventHandler shareVehicleHistory = (s, a) => SimpleIoc.GetInstance<VehicleHistoryApi.Client.IVehicleHistoryHttpClient>()
                .SetRequestMetadata(new VehicleHistoryApi.Client.RequestMetadata(null, (int)settings.SharingOption, settings.DomainGuid));
            settings.Saved += shareVehicleHistory;
            shareVehicleHistory(settings, System.EventArgs.Empty);

            var mainWindow = new MainWindow();
            MainWindow = mainWindow;
            mainWindow.Show();
            mainWindow.Vm.ShowHome();
            VehicleHistorySync.VehicleHistorySyncService.Instance.Start();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            SimpleIoc.GetInstance<IGuiExtensionService>().Dispose();
            base.OnExit(e);
        }

        /// <summary>
        /// Writes tagged lines to the shell's log.
        /// </summary>
        public class LogWriter
        {
            public const string RPT_TAG = "RPT";

            private static readonly LogWriter Instance = new LogWriter();

            public static LogWriter GetInstance()
            {
                return Instance;
            }

            public void Write(string message, string tag)
            {
                ServiceLocator.GetService<ILogService>().WriteLine("{0}: {1}", tag, message);
            }
        }
    }
}
