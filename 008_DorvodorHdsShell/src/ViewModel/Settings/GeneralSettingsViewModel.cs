/*
 * Backs the General settings page. Activation copies unit-number collection and metric units from
 * the settings service, and checks the current user's Run registry key for the startup entry.
 * Deactivation writes the three choices back, saves the settings, and adds or removes that entry.
 * Edits in between stay in this view model until the view deactivates.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.ViewModel.Settings
{
    public class GeneralSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// The per-user Run key; Windows starts the command in each of its values at sign-in.
        /// </summary>
        private const string StartupKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string StartupEntryName = "Dorvodor eTechnician";

        private readonly ISettingsService settingsService;

        private bool unitNumberCollectionEnabled;

        public bool UnitNumberCollectionEnabled
        {
            get { return this.unitNumberCollectionEnabled; }
            set
            {
                if (this.unitNumberCollectionEnabled != value)
                {
                    this.unitNumberCollectionEnabled = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        private bool startWithWindows;

        public bool StartWithWindows
        {
            get { return this.startWithWindows; }
            set
            {
                if (this.startWithWindows != value)
                {
                    this.startWithWindows = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Both fixed at true for this class.
        /// </summary>
        public bool SupportsChangingStartup { get; } = true;

        public bool SupportsToggleUnitNumberCollection { get; } = true;

        private RelayCommand viewActivatedCommand;

        /// <summary>
        /// Gets the command to execute when the view is activated.
        /// </summary>
        public RelayCommand ViewActivatedCommand
        {
            get
            {
                return viewActivatedCommand ?? (viewActivatedCommand = new RelayCommand(ViewActivated));
            }
        }

        /// <summary>
        /// Handles the ViewActivatedCommand on our view model.
        /// </summary>
        private void ViewActivated()
        {
            this.UnitNumberCollectionEnabled = this.settingsService.UnitNumberCollectionEnabled;
            // Metric when the service says so, otherwise English.
            this.UnitsOfMeasurement = this.settingsService.UseMetricUnits ? UnitType.Metric : UnitType.English;
            // OpenSubKey returns null when the key is absent, hence the null-conditional below.
            using (var key = Registry.CurrentUser.OpenSubKey(StartupKey))
            {
                // Only whether the value exists counts, not what it holds; with no key at all the
                // result is false.
                this.StartWithWindows = key?.GetValue(StartupEntryName) != null;
            }
        }

        private RelayCommand viewDeactivatedCommand;

        /// <summary>
        /// Gets the command to execute when the view is deactivated.
        /// </summary>
        public RelayCommand ViewDeactivatedCommand
        {
            get
            {
                return viewDeactivatedCommand ?? (viewDeactivatedCommand = new RelayCommand(ViewDeactivated));
            }
        }

        /// <summary>
        /// Handles the ViewDeactivatedCommand on our view model.
        /// </summary>
        private void ViewDeactivated()
        {
            this.settingsService.UnitNumberCollectionEnabled = this.UnitNumberCollectionEnabled;
            // Any unit type other than Metric is saved as non-metric.
            this.settingsService.UseMetricUnits = this.UnitsOfMeasurement == UnitType.Metric;
            // The settings are saved before the registry is touched, so a registry failure does
            // not undo them.
            this.settingsService.Save();
            // Opens the key writable, or creates it if it does not exist.
            using (var key = Registry.CurrentUser.CreateSubKey(StartupKey))
            {
                if (this.StartWithWindows)
                {
                    // The entry path is wrapped in quotes so a path with spaces is read as a
                    // single command.
                    key.SetValue(StartupEntryName, "\"" + System.Reflection.Assembly.GetEntryAssembly().Location + "\"");
                }
                else
                {
                    // Passing false means no exception is thrown when the value is already absent.
                    key.DeleteValue(StartupEntryName, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the unit type.
        /// </summary>
        public UnitType UnitsOfMeasurement { get; set; }

        public GeneralSettingsViewModel()
        {
            // Taken once from the service locator and used by both the activation and deactivation
            // handlers.
            this.settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();
        }
    }
}
