using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.View.Dialogs;
using Dorvodor.Xvds;
using Dorvodor.Hds.Shell.ViewModel.Settings;
using Dorvodor.Hds.Shell.ViewModel.Playback;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// The main window's view model: the toolbar, the navigation menu, the screen shown, the view-first pages of
    /// ShellViewController and the busy message; it receives the dialog and busy messages plugins send and the
    /// message and data input requests of xVDS.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        private readonly INavigationService navigationService;
        private readonly IConnectionService connectionService;
        private readonly List<CommandViewModel> vehicleCommands;
        private readonly List<CommandViewModel> settingsCommands;
        private ViewModelBase currentViewModel;
        private FrameworkElement shellView;
        private bool isBusy;
        private string busyMessage;
        private bool menuEnabled = true;
        private bool navigationEnabled = true;
        private RelayCommand backCommand;

        public MainViewModel()
        {
            navigationService = ServiceLocator.GetService<INavigationService>();
            connectionService = ServiceLocator.GetService<IConnectionService>();
            MainToolbarViewModel = ViewModelLocator.ViewModel<MainToolbarViewModel>();
            vehicleCommands = new List<CommandViewModel>
            {
                Menu<SummaryViewModel>(Strings.Summary),
                Menu<LiveDataViewModel>(Strings.LiveData),
                Menu<FaultsViewModel>(Strings.Faults),
                Menu<LifeTripDataViewModel>(Strings.LifeTripData),
                Menu<StatusIndicatorsViewModel>(Strings.StatusIndicators),
                Menu<TestsViewModel>(Strings.Tests),
                Menu<CalibrationsViewModel>(Strings.Calibrations),
                Menu<ReportViewModel>(Strings.FullReport),
            };
            settingsCommands = new List<CommandViewModel>
            {
                Menu<GeneralSettingsViewModel>(Strings.General),
                Menu<ReportSettingsViewModel>(Strings.Reports),
                Menu<VehicleHistorySettingsViewModel>(Strings.VehicleHistory),
                Menu<RepairConnectSettingsViewModel>(Strings.RepairConnect),
                Menu<SecureGatewaySettingsViewModel>(Strings.SecureGateway),
                Menu<TroubleshootSettingsViewModel>(Strings.Troubleshoot),
                Menu<AboutSettingsViewModel>(Strings.About),
            };
            MenuCommands = new ObservableCollection<CommandViewModel>();

            MessengerInstance.Register<ViewModelBase>(this, NavigationService.ScreenChanged, vm => CurrentViewModel = vm);
            MessengerInstance.Register<DialogMessage>(this, ShowDialogMessage);
            MessengerInstance.Register<NotificationMessage<string>>(this, m =>
            {
                if (m.Notification == NotificationTokens.ShowBusyMessage)
                {
                    BusyMessage = m.Content;
                    IsBusy = true;
                }
            });
            MessengerInstance.Register<NotificationMessage>(this, OnNotification);
            MessengerInstance.Register<NotificationMessage<VehicleLookupOptions>>(this, m =>
            {
                if (m.Notification == NotificationTokens.VehicleLookupDialog)
                    DispatcherHelper.CheckBeginInvokeOnUI(() => ShowVehicleLookup(m.Content));
            });
            MessengerInstance.Register<MenuEnabledMessage>(this, m => MenuEnabled = m.MenuEnabled);
            MessengerInstance.Register<NavigationEnabledMessage>(this, m => NavigationEnabled = m.Enabled);
            MessengerInstance.Register<object>(this, true, m =>
            {
                // A plugin's HtmlMessage (Html, Title), known by name as the shell loads plugins by reflection.
                if (m.GetType().Name != "HtmlMessage") return;
                var html = new HtmlMessageBoxViewModel { Html = (string)m.GetType().GetProperty("Html").GetValue(m), Title = (string)m.GetType().GetProperty("Title").GetValue(m) };
                DispatcherHelper.CheckBeginInvokeOnUI(() => DialogService.Show(html, nameof(HtmlMessageBoxView)));
            });
            connectionService.ConnectVehicleStateChanged += (s, e) => DispatcherHelper.CheckBeginInvokeOnUI(() => OnConnectVehicleStateChanged(e.State));
            var xvdsClient = ServiceLocator.GetService<IXvdsClient>();
            xvdsClient.GenericMessageReceived += (s, e) => DispatcherHelper.UIDispatcher.Invoke(() =>
                e.Result = (int)MessageBox.Show(e.Message, Strings.Information, (MessageBoxButton)e.Buttons, (MessageBoxImage)e.Icon));
            xvdsClient.GenericDataInputMessageReceived += (s, e) => DispatcherHelper.UIDispatcher.Invoke(() =>
            {
                var input = new GenericDataInputMessageViewModel(e);
                DialogService.Show(input, nameof(GenericDataInputMessageView));
                e.Result = input.Result;
                e.ResponseMessage = input.ResponseMessage;
            });
            var vehicleSummaryReportService = ServiceLocator.GetService<IVehicleSummaryReportService>();
            var reportModuleService = ServiceLocator.GetService<IModuleService>();
            connectionService.ConnectVehicleStateChanged += (s, e) => { if (e.State == ConnectVehicleState.RegisteringModules) vehicleSummaryReportService.Initialize(); };
            connectionService.ConnectVehicleStateChanged += (s, e) => { if (e.State == ConnectVehicleState.Success) vehicleSummaryReportService.AllModulesInitialized = true; };
            reportModuleService.VinChanged += (s, e) => vehicleSummaryReportService.VinEntered = !string.IsNullOrEmpty(reportModuleService.Vin);
            vehicleSummaryReportService.HealthReportGenerated += (s, path) => ServiceLocator.GetService<IHealthReportGenerator>().GenerateHealthReportPdf(System.IO.File.ReadAllText(path), System.IO.Path.ChangeExtension(path, ".pdf"), "Vehicle Health Report");
            ServiceLocator.GetService<IVehicleSummaryReportUploadService>().Start();
            ShellViewController.ViewsChanged += (s, e) => ShellView = ShellViewController.GetEntriesOpen().Select(p => p.View).LastOrDefault(v => !(v is Window));
        }

        public MainToolbarViewModel MainToolbarViewModel { get; }

        /// <summary>
        /// The menu of the navigation bar: the vehicle pages while connected, the settings pages in settings.
        /// </summary>
        public ObservableCollection<CommandViewModel> MenuCommands { get; }

        public ViewModelBase CurrentViewModel
        {
            get => currentViewModel;
            set
            {
                if (Set(ref currentViewModel, value))
                {
                    foreach (var command in MenuCommands)
                    {
                        command.IsCurrentSelection = command.CommandType == value?.GetType();
                    }

                    RaisePropertyChanged(nameof(IsBackButtonVisible));
                }
            }
        }

        /// <summary>
        /// The top view of ShellViewController's view-first pages, shown over the screen.
        /// </summary>
        public FrameworkElement ShellView { get => shellView; private set => Set(ref shellView, value); }

        public bool IsBusy { get => isBusy; set => Set(ref isBusy, value); }

        public string BusyMessage { get => busyMessage; set => Set(ref busyMessage, value); }

        public bool MenuEnabled { get => menuEnabled; set => Set(ref menuEnabled, value); }

        public bool NavigationEnabled { get => navigationEnabled; set => Set(ref navigationEnabled, value); }

        public bool IsBackButtonVisible => navigationService.IsBackButtonVisible;

        public RelayCommand BackCommand => backCommand ?? (backCommand = new RelayCommand(() => navigationService.GetPreviousScreen()));

        /// <summary>
        /// Shows the landing screen with the vehicle menu when connected.
        /// </summary>
        public void ShowHome()
        {
            navigationService.ClearNavigationHistory();
            ShowMenu(connectionService.ConnectVehicleState == ConnectVehicleState.Success ? vehicleCommands : new List<CommandViewModel>());
            navigationService.NavigateTo<LandingViewModel>();
        }

        private void OnNotification(NotificationMessage message)
        {
            switch (message.Notification)
            {
                case NotificationTokens.HideBusyMessage:
                    IsBusy = false;
                    break;
                case NotificationTokens.ShowHomeView:
                case NotificationTokens.ShowLandingView:
                    ShowHome();
                    break;
                case NotificationTokens.ShowSettingsView:
                    ShowMenu(settingsCommands);
                    navigationService.NavigateTo<GeneralSettingsViewModel>();
                    break;
                case NotificationTokens.ShowOemAppsView:
                    navigationService.NavigateTo<OemAppsViewModel>();
                    break;
                case NotificationTokens.EnterPlaybackMode:
                    ShowMenu(new List<CommandViewModel> { Menu<PlaybackDataViewModel>(Strings.PlaybackData), Menu<PlaybackFaultsViewModel>(Strings.Faults), Menu<PlaybackGraphViewModel>(Strings.Graph) });
                    navigationService.NavigateTo<PlaybackDataViewModel>();
                    break;
                case NotificationTokens.ShowPreviousView:
                    navigationService.GetPreviousScreen();
                    break;
            }
        }

        /// <summary>
        /// Opens the vehicle lookup window on the vehicle id page, its view model set from the options and its lists
        /// filled once for this opening; the window and the page close together, and the page closes once the lookup
        /// has identified the vehicle or fault.
        /// </summary>
        private static void ShowVehicleLookup(VehicleLookupOptions options)
        {
            var lookup = new VehicleLookupViewModel
            {
                Callback = identified =>
                {
                    if (identified)
                        DispatcherHelper.UIDispatcher.BeginInvoke(new Action(() => ShellViewController.CloseView(PageKey.VehicleId)));
                    options.Callback?.Invoke(identified);
                },
                ShowFaultLookup = options.ShowFaultLookup,
                VehicleQualifyingOptions = options.VehicleQualifyingOptions,
                VehicleHistoryDisconnectedVin = options.VehicleHistoryDisconnectedVin
            };
            lookup.Initialize();
            var window = new View.VehicleId { DataContext = lookup, Owner = Application.Current.MainWindow };
            var closed = false;
            EventHandler pageClosed = null;
            pageClosed = (s, e) =>
            {
                if (ShellViewController.GetEntriesOpen().Any(p => p.Key == PageKey.VehicleId)) return;
                ShellViewController.ViewsChanged -= pageClosed;
                if (!closed) window.Close();
            };
            window.Closed += (s, e) => { closed = true; ShellViewController.CloseView(PageKey.VehicleId); };
            ShellViewController.ShowView(PageKey.VehicleId, window);
            ShellViewController.ViewsChanged += pageClosed;
            window.Show();
        }

        private void OnConnectVehicleStateChanged(ConnectVehicleState state)
        {
            if (state == ConnectVehicleState.Success)
            {
                ShowMenu(vehicleCommands);
                navigationService.NavigateTo<SummaryViewModel>();
            }
            else if (state == ConnectVehicleState.None || state == ConnectVehicleState.Failure)
            {
                navigationService.StopNavigation(vehicleCommands);
                ShowHome();
            }
        }

        private void ShowMenu(IEnumerable<CommandViewModel> commands)
        {
            MenuCommands.Clear();
            foreach (var command in commands)
            {
                MenuCommands.Add(command);
            }
        }

        private CommandViewModel Menu<T>(string description) where T : ViewModelBase
        {
            return new CommandViewModel(description, new RelayCommand(() => navigationService.NavigateTo<T>(), () => NavigationEnabled), typeof(T));
        }

        /// <summary>
        /// Shows a plugin's or view model's dialog message on the UI thread and hands the answer to its callback.
        /// </summary>
        private static void ShowDialogMessage(DialogMessage message)
        {
            DispatcherHelper.UIDispatcher.Invoke(() =>
            {
                var owner = Application.Current?.MainWindow;
                var result = owner != null
                    ? MessageBox.Show(owner, message.Content, message.Caption ?? owner.Title, message.Button, message.Icon, message.DefaultResult, message.Options)
                    : MessageBox.Show(message.Content, message.Caption ?? string.Empty, message.Button, message.Icon, message.DefaultResult, message.Options);
                message.ProcessCallback(result);
            });
        }
    }
}
