using System;
using System.IO;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.Hds.Shell.ViewModel.Settings;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>The shell's start: its one container and navigation, as App sets them up.</summary>
    [Collection("Shell")]
    public class StartTests
    {
        static StartTests()
        {
            TestContainer.Setup();
        }

        [Theory]
        [InlineData(typeof(IXvdsClient))]
        [InlineData(typeof(ILogService))]
        [InlineData(typeof(IFaultService))]
        [InlineData(typeof(INavigationService))]
        [InlineData(typeof(IScanVehicleService))]
        [InlineData(typeof(IConnectionService))]
        [InlineData(typeof(IRecordingService))]
        [InlineData(typeof(IPlaybackService))]
        [InlineData(typeof(IRp1210Service))]
        [InlineData(typeof(IVehicleHistoryStorageService))]
        [InlineData(typeof(IVehicleSummaryReportUploadService))] // MainViewModel's constructor resolves it
        [InlineData(typeof(VehicleHistory.Data.IVehicleHistoryStorage))] // the plugins store their results in it
        public void ContainerResolvesEveryServiceTheScreensUse(Type service)
        {
            Assert.IsAssignableFrom(service, ServiceLocator.Current.GetInstance(service));
        }

        [Fact]
        public void NavigationActivatesScreensAndGoesBack()
        {
            var navigation = ServiceLocator.GetService<INavigationService>();
            ViewModelBase shown = null;
            Messenger.Default.Register<ViewModelBase>(this, "Screen Changed", vm => shown = vm);
            LogSettings.Instance.LogDatapointPayload = true;

            var troubleshoot = navigation.NavigateTo<TroubleshootSettingsViewModel>();
            Assert.True(troubleshoot.IsScanVehicleLoggingEnabled); // its ViewActivatedCommand ran
            navigation.ClearNavigationHistory(); // screens other tests left behind
            navigation.NavigateTo<HtmlMessageBoxViewModel>();
            Assert.True(navigation.IsBackButtonVisible);
            Assert.Same(troubleshoot, navigation.PreviouslyDisplayedScreen);

            Assert.Same(troubleshoot, navigation.GetPreviousScreen());
            Assert.Same(troubleshoot, shown);
            Assert.False(navigation.IsBackButtonVisible);
            Assert.Null(navigation.GetPreviousScreen());
            Messenger.Default.Unregister(this);
        }

    }

    /// <summary>The plugin loader and the screens whose logic runs without WPF.</summary>
    public class ScreenTests
    {
        [Fact]
        public void PluginLoaderMapsTheFormsOfAPluginInTheFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.Copy(typeof(FakePlugin).Assembly.Location, Path.Combine(folder, "Dorvodor.Hds.Plugin.Fake.dll"));
            File.WriteAllText(Path.Combine(folder, "native.dll"), "not an assembly");

            GuiExtensionService.GuiExtensionPluginProvider.Load(folder);

            Assert.Equal(typeof(FakePlugin).FullName, GuiExtensionService.GuiExtensionPluginProvider.GetPluginType(4711).FullName);
            Assert.Null(GuiExtensionService.GuiExtensionPluginProvider.GetPluginType(4712));
        }

        [Fact]
        public void TroubleshootTogglesVehicleScanLogging()
        {
            var troubleshoot = new TroubleshootSettingsViewModel();
            LogSettings.Instance.LogDatapointPayload = false;
            troubleshoot.ToggleVehicleScanLoggingCommand.Execute(null);
            Assert.True(troubleshoot.IsScanVehicleLoggingEnabled);
            Assert.True(LogSettings.Instance.LogDatapointPayload && LogSettings.Instance.LogFaultCodePayload);
            Assert.Equal(Dorvodor.Hds.Common.Paths.CommonApplicationData, LogSettings.Instance.LogPath); // where the .tab logs go
            troubleshoot.ToggleVehicleScanLoggingCommand.Execute(null);
            Assert.False(LogSettings.Instance.LogDatapointPayload || LogSettings.Instance.LogFaultCodePayload);
        }

        [Fact]
        public void DataInputAnswersWithinTheBufferOrCancels()
        {
            var text = new GenericDataInputMessageViewModel(new GenericDataInputMessageReceivedEventArgs("Name?", 1, 0, 0, "", 4, '\0')) { ResponseMessage = "Technician" };
            text.OkCommand.Execute(null);
            Assert.Equal("Tech", text.ResponseMessage);
            Assert.Equal(1, text.Result);
            Assert.True(text.IsCloseWindow);

            var password = new GenericDataInputMessageViewModel(new GenericDataInputMessageReceivedEventArgs("Password?", 1, 0, 0, "", 16, '*')) { Password = "secret" };
            Assert.True(password.ShowPassword);
            password.OkCommand.Execute(null);
            Assert.Equal("secret", password.ResponseMessage);

            var cancelled = new GenericDataInputMessageViewModel(new GenericDataInputMessageReceivedEventArgs("Name?", 1, 0, 0, "", 4, '\0'));
            cancelled.CancelCommand.Execute(null);
            Assert.Equal(2, cancelled.Result);
            Assert.False(cancelled.IsCloseWindow);
        }
    }
}
