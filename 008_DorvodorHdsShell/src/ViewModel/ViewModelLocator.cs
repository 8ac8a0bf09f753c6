/*
 * Gives the views their view models. Most properties construct a new instance on every read, so
 * each caller gets its own object and runs its constructor, while CalibrationsViewModel returns
 * the object PageController holds. ViewModel<T> takes another route, registering T with
 * MvvmLight's SimpleIoc on first request and then handing back the container's instance.
 * GetPanelType asks the navigation service for the screen on display and maps it to an edit panel
 * type.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Shell.ViewModel.Faults;
using Dorvodor.Hds.Shell.ViewModel.Settings;
using Dorvodor.IQ.Snapshot;
using Dorvodor.Vehicle;
using Dorvodor.VehicleHistory.Data;

namespace Dorvodor.Hds.Shell.ViewModel
{
    internal class ViewModelLocator
    {
        #region Private Fields

        /// <summary>
        /// Obtained once through GetInstance when the class's static fields are initialized, and
        /// kept in this static field.
        /// </summary>
        private static readonly VehicleHistoryPaths _vhTemplate = VehicleHistoryPaths.GetInstance();

        #endregion

        #region Methods

        /// <summary>
        /// Gets the one live instance of a view model shared through the container, creating it on first use.
        /// </summary>
        public static T ViewModel<T>() where T : class
        {
            // The registration check keeps Register from being called a second time for a type
            // already in the container.
            if (!GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.IsRegistered<T>())
            {
                GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<T>();
            }

            // SimpleIoc builds T through its constructor on the first call and caches it as the
            // default instance, so later calls for the same T get that object.
            return GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<T>();
        }

        /// <summary>
        /// Gets the editing panel the shown screen is: the calibration panel while calibrations are shown.
        /// </summary>
        public static int GetPanelType()
        {
            var screen = ServiceLocator.GetService<Services.INavigationService>().CurrentlyDisplayedScreen;
            // The match is on the short type name as a string: a null screen gives None, any class
            // named CalibrationsViewModel in any namespace gives CalibrationPanel, and renaming
            // that class would make this return None without an error. The enum value is cast to
            // int for callers.
            return (int)(screen?.GetType().Name == "CalibrationsViewModel" ? Entities.EditPanelType.CalibrationPanel : Entities.EditPanelType.None);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each read of these expression-bodied properties runs the constructor again, so two reads
        /// give two separate objects that share no state.
        /// </summary>
        public static MainViewModel MainViewModel => new MainViewModel();
        public static MainToolbarViewModel MainToolbarViewModel => new MainToolbarViewModel();
        public static LiveDataViewModel LiveDataViewModel => new LiveDataViewModel();
        public static LifeTripDataViewModel LifeTripDataViewModel => new LifeTripDataViewModel();
        public static SummaryViewModel SummaryViewModel => new SummaryViewModel();
        public static FaultsViewModel FaultsViewModel => new FaultsViewModel();
        public static DescriptionViewModel DescriptionViewModel => new DescriptionViewModel();
        #region CodeTips ViewModel
        public static CodeTipsViewModel CodeTipsViewModel => new CodeTipsViewModel();
        #endregion
        public static DiagnosticsViewModel DiagnosticsViewModel => new DiagnosticsViewModel();
        public static DiagramsViewModel DiagramsViewModel => new DiagramsViewModel();
        public static FaultSubMenuViewModel FaultSubMenuViewModel => new FaultSubMenuViewModel();
        public static RemoveAndInstallViewModel RemoveAndInstallViewModel => new RemoveAndInstallViewModel();
        public static SpecsViewModel SpecsViewModel => new SpecsViewModel();
        public static ComponentTestViewModel ComponentTestViewModel => new ComponentTestViewModel();
        public static LandingViewModel LandingViewModel => new LandingViewModel();
        public static ReportViewModel ReportViewModel => new ReportViewModel();
        #region Vehicle ID ViewModel
        /// <summary>
        /// A fresh VehicleIdViewModel is built on every read.
        /// </summary>
        public static VehicleIdViewModel VehicleIdViewModel => new VehicleIdViewModel();
        #endregion
        #region Vehicle Lookup ViewModel
        /// <summary>
        /// A new VehicleLookupViewModel comes back with all selector lists empty and no qualifying
        /// options; Initialize is not called here, so the lists stay empty until the caller runs
        /// it.
        /// </summary>
        public static VehicleLookupViewModel VehicleLookupViewModel => new VehicleLookupViewModel();
        #endregion
        public static VehicleHistoryVehicleViewModel VehicleHistoryVehicleViewModel => new VehicleHistoryVehicleViewModel();
        #region Hyperlink Message ViewModel
        public static HyperlinkMessageViewModel HyperlinkMessageViewModel => new HyperlinkMessageViewModel();
        #endregion
        /// <summary>
        /// The property name differs from the type, so callers ask for FaultLocatorViewModel to get
        /// a LocatorViewModel; NotesLogViewModel and SecureGatewayViewModel differ from their types
        /// in the same way.
        /// </summary>
        public static LocatorViewModel FaultLocatorViewModel => new LocatorViewModel();
        public static FreezeFrameViewModel FreezeFrameViewModel => new FreezeFrameViewModel();
        public static OemAppsViewModel OemAppsViewModel => new OemAppsViewModel();
        public static OemAppGroupViewModel OemAppGroupViewModel => new OemAppGroupViewModel();
        public static VehicleHistoryComponentsViewModel VehicleHistoryComponentsViewModel => new VehicleHistoryComponentsViewModel();
        public static VehicleHistoryFaultsViewModel VehicleHistoryFaultsViewModel => new VehicleHistoryFaultsViewModel();
        public static LogNotesViewModel NotesLogViewModel => new LogNotesViewModel();
        public static VehicleHistorySessionViewModel VehicleHistorySessionViewModel => new VehicleHistorySessionViewModel();
        public static LiveGraphViewModel LiveGraphViewModel => new LiveGraphViewModel();
        public static Playback.PlaybackDataViewModel PlaybackDataViewModel => new Playback.PlaybackDataViewModel();
        /// <summary>
        /// Each read gives a PlaybackGraphViewModel whose ChartSeries is null, so its
        /// IsDataAvailable reads false until series are assigned.
        /// </summary>
        public static Playback.PlaybackGraphViewModel PlaybackGraphViewModel => new Playback.PlaybackGraphViewModel();
        /// <summary>
        /// Starts playback faults with an empty list, never null.
        /// </summary>
        /// <summary>
        /// This is the only entry that returns a shared instance held by PageController rather than
        /// a new object.
        /// </summary>
        public static CalibrationsViewModel CalibrationsViewModel => PageController.CalibrationsViewModel;
        /// <summary>
        /// TestsViewModel and ScanSelectionViewModel are built new on every read.
        /// </summary>
        public static TestsViewModel TestsViewModel => new TestsViewModel();
        public static ScanSelectionViewModel ScanSelectionViewModel => new ScanSelectionViewModel();
        #region VehicleHistory Datapoint Viewer
        public static VehicleHistoryDatapointViewModel VehicleHistoryDatapointViewModel => new VehicleHistoryDatapointViewModel();
        #endregion
        #region VehicleHistory Sharing Options
        public static VehicleHistorySharingOptionsViewModel VehicleHistorySharingOptionsViewModel => new VehicleHistorySharingOptionsViewModel();
        #endregion
        #region Generic Data Input Message ViewModel
        public static GenericDataInputMessageViewModel GenericDataInputMessageViewModel => new GenericDataInputMessageViewModel();
        #endregion
        #region Find Datapoint ViewModel
        public static FindDatapointViewModel FindDatapointViewModel => new FindDatapointViewModel();
        #endregion
        #region Print Preview ViewModel


        #endregion
        #region Settings ViewModels

        public static AboutSettingsViewModel AboutSettingsViewModel => new AboutSettingsViewModel();
        public static GeneralSettingsViewModel GeneralSettingsViewModel => new GeneralSettingsViewModel();
        public static ReportSettingsViewModel ReportSettingsViewModel => new ReportSettingsViewModel();
        public static TroubleshootSettingsViewModel TroubleshootSettingsViewModel => new TroubleshootSettingsViewModel();
        public static VehicleHistorySettingsViewModel VehicleHistorySettingsViewModel => new VehicleHistorySettingsViewModel();
        /// <summary>
        /// SecureGatewayViewModel returns an AuthLinkViewModel, while
        /// SecureGatewaySettingsViewModel returns its own type; the two properties give unrelated
        /// objects.
        /// </summary>
        public static AuthLinkViewModel SecureGatewayViewModel => new AuthLinkViewModel();
        public static SecureGatewaySettingsViewModel SecureGatewaySettingsViewModel => new SecureGatewaySettingsViewModel();

        #endregion
        #region Status Indicators ViewModel

        /// <summary>
        /// Built new on every read.
        /// </summary>
        public static StatusIndicatorsViewModel StatusIndicatorsViewModel => new StatusIndicatorsViewModel();

        #endregion
        #region Protocol Selection ViewModel

        /// <summary>
        /// Built new on every read.
        /// </summary>
        public static ProtocolSelectionViewModel ProtocolSelectionViewModel => new ProtocolSelectionViewModel();

        #endregion

        #endregion
    }
}
