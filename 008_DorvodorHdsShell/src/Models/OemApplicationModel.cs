/*
 * Wraps one launcher configuration application for display and launching. The constructor fixes
 * the display name, builds an Execution from the configured path and arguments, and creates a
 * command that only raises ExecuteApplication. Whoever handles that event decides what follows,
 * while Launch actually starts the process. Launch picks the host by file extension: cmd.exe for
 * batch files, wscript.exe for scripts, and the path itself otherwise.
 */
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;

namespace Dorvodor.Hds.Shell.Models
{
    public class OemApplicationModel
    {
        #region Fields

        /// <summary>
        /// OEMLauncherConfigurationApplication element from data layer
        /// </summary>
        private readonly OEMLauncherConfigurationApplication application;

        private RelayCommand executeAppCommand;
        /// <summary>
        /// This is the list object passed to the constructor, not a copy, so the caller's later
        /// changes show here.
        /// </summary>
        private readonly List<OemManufacturerModel> manufacturers;
        /// <summary>
        /// The icon (an ImageSource), held as an object so the model loads where WPF does not.
        /// </summary>
        private readonly object icon;
        private readonly string name;
        private bool appliesToConnectedVehicle;
        private readonly Execution executable;

        #endregion Fields

        #region Events

        public event EventHandler ExecuteApplication;

        #endregion Events

        #region Properties

        public ushort ApplicationId => application.ApplicationId;

        public List<OemManufacturerModel> Manufacturers => manufacturers;

        /// <summary>
        /// The constructor only accepts an ImageSource, so the cast holds; a null icon gives null.
        /// </summary>
        public ImageSource Icon => (ImageSource)icon;

        public bool DisconnectOnLaunch => application.DisconnectOnLaunch;
        public string ExePath => application.ExePath;

        public bool IsInstalled => application.IsInstalled;

        public ushort GroupId => application.GroupId;

        public string SubGroup => application.SubGroup;

        public string Name => name;

        /// <summary>
        /// Set by callers; nothing in this class derives the value.
        /// </summary>
        public bool AppliesToConnectedVehicle
        {
            get
            {
                return appliesToConnectedVehicle;
            }
            set
            {
                appliesToConnectedVehicle = value;
            }
        }

        public Execution Executable => executable;

        public RelayCommand ExecuteAppCommand => executeAppCommand;

        #endregion Properties

        public OemApplicationModel(OEMLauncherConfigurationApplication application, ImageSource icon, List<OemManufacturerModel> manufacturers)
        {
            this.application = application;
            this.icon = icon;
            this.manufacturers = manufacturers;
            // Falls back to the executable's file name without its extension, so C:\Tools\Scan.exe
            // gives Scan; with neither a name nor a path, the name is empty.
            name = application.Name ?? Path.GetFileNameWithoutExtension(application.ExePath ?? string.Empty);
            executable = new Execution(application.ExePath, application.Arguments);
            // The command raises the event with this model as the sender, which OemGroupModel
            // casts back to OemApplicationModel.
            executeAppCommand = new RelayCommand(() => ExecuteApplication?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>
        /// Starts the application: batch files through the command processor, scripts through the script host.
        /// </summary>
        public System.Diagnostics.Process Launch()
        {
            // Returns null instead of throwing when the path does not name an existing file.
            if (!executable.IsExecutable)
            {
                return null;
            }
            // For example, C:\a\run.bat with argument -x becomes cmd.exe /c "C:\a\run.bat" -x. A
            // null argument adds nothing, because concatenating null yields an empty string.
            var start = executable.IsBatch ? new System.Diagnostics.ProcessStartInfo("cmd.exe", "/c \"" + executable.ExePath + "\" " + executable.Argument)
                : executable.IsScript ? new System.Diagnostics.ProcessStartInfo("wscript.exe", "\"" + executable.ExePath + "\" " + executable.Argument)
                : new System.Diagnostics.ProcessStartInfo(executable.ExePath, executable.Argument ?? string.Empty);
            // Runs from the executable's own folder, so relative paths it uses resolve there.
            start.WorkingDirectory = Path.GetDirectoryName(executable.ExePath);
            return System.Diagnostics.Process.Start(start);
        }

        #region Public Types

        #region Execution Class

        /// <summary>
        /// Classifies the configured path by its extension and checks that the path exists.
        /// </summary>
        public class Execution
        {
            #region Fields

            /// <summary>
            /// Extension checks are case-insensitive suffix matches, so RUN.BAT counts as a batch
            /// file.
            /// </summary>
            readonly string[] batchExtensions = { ".bat", ".cmd" };
            readonly string[] scriptExtensions = { ".vbs", ".js" };
            private string validBatchFilePath = null;
            /// <summary>
            /// Fixed to true, so IsExecutable checks File.Exists.
            /// </summary>
            readonly bool validateLocal = true;

            #endregion Fields

            #region Properties

            public string ExePath
            {
                get
                {
                    // A null configured path reads as empty, so the extension tests and
                    // File.Exists get an empty string, which File.Exists reports as false.
                    return validBatchFilePath ?? string.Empty;
                }
            }

            public bool IsBatch { get { return batchExtensions.Any(extension => ExePath.EndsWith(extension, StringComparison.OrdinalIgnoreCase)); } }

            public bool IsExecutable { get { return validateLocal ? File.Exists(ExePath) : ExePath.Contains(":"); } }
            public bool IsScript { get { return scriptExtensions.Any(extension => ExePath.EndsWith(extension, StringComparison.OrdinalIgnoreCase)); } }

            public string Argument { get; }

            public bool ValidateLocal { get { return validateLocal; } }

            #endregion Properties

            public Execution(string exePath, string argument)
            {
                validBatchFilePath = exePath;
                Argument = argument;
            }
        }

        #endregion Execution Class

        #endregion Public Types
    }
}
