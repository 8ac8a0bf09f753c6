using System;
using System.Globalization;
using System.Linq;

namespace Dorvodor.UpdateService.Common
{
    /// <summary>
    /// One message on the update service's pipe, with the commands and delimiters of the installer clients:
    /// COMMAND|Name|Url|DownloadPath|Arguments|Status|BytesDownloaded|DownloadSize|ProcessId|Error
    /// §INSTALLSHIELD¦path§UNINSTALLSHIELD¦path§LAUNCHPATHS¦path¦path...
    /// A client sends STATUS (alone), DOWNLOAD or INSTALL; the service answers with STATUS and an installer.
    /// </summary>
    public static class InstallerMessage
    {
        public const string PipeName = "DorvodorUpdateService";
        public const string STATUS = "STATUS";
        public const string DOWNLOAD = "DOWNLOAD";
        public const string INSTALL = "INSTALL";
        private const char PIPE_MESSAGE_DELIMITER = '|';
        private const string INSTALLSHIELD = "INSTALLSHIELD";
        private const string UNINSTALLSHIELD = "UNINSTALLSHIELD";
        private const string LAUNCHPATHS = "LAUNCHPATHS";
        private const char INNER_DELIMITER = '¦';
        private const char OUTER_DELIMITER = '§';

        public static string Format(string command, Installer installer)
        {
            if (installer == null)
            {
                return command;
            }

            object error = (installer.Error as Exception)?.Message ?? installer.Error;
            return string.Join(PIPE_MESSAGE_DELIMITER.ToString(), command, installer.Name, installer.Url, installer.DownloadPath, installer.Arguments,
                    installer.Status, installer.BytesDownloaded, installer.DownloadSize, installer.ProcessId, error)
                + OUTER_DELIMITER + INSTALLSHIELD + INNER_DELIMITER + installer.InstallShieldResponseFilePath
                + OUTER_DELIMITER + UNINSTALLSHIELD + INNER_DELIMITER + installer.UninstallShieldResponseFilePath
                + OUTER_DELIMITER + string.Join(INNER_DELIMITER.ToString(), new[] { LAUNCHPATHS }.Concat(installer.LaunchPaths ?? new string[0]));
        }

        /// <summary>Gives the installer the message carries (null for a command alone) and its command.</summary>
        public static Installer Parse(string message, out string command)
        {
            string[] sections = message.Split(OUTER_DELIMITER);
            string[] fields = sections[0].Split(new[] { PIPE_MESSAGE_DELIMITER }, 10);
            command = fields[0];

            if (fields.Length < 10)
            {
                return null;
            }

            var installer = new Installer(Text(fields[1]), (InstallerStatus)Enum.Parse(typeof(InstallerStatus), fields[5]))
            {
                Url = Text(fields[2]),
                DownloadPath = Text(fields[3]),
                Arguments = Text(fields[4]),
                BytesDownloaded = long.Parse(fields[6], CultureInfo.InvariantCulture),
                DownloadSize = long.Parse(fields[7], CultureInfo.InvariantCulture),
                ProcessId = int.Parse(fields[8], CultureInfo.InvariantCulture),
                Error = Text(fields[9])
            };

            foreach (string[] values in sections.Skip(1).Select(s => s.Split(INNER_DELIMITER)))
            {
                switch (values[0])
                {
                    case INSTALLSHIELD: installer.InstallShieldResponseFilePath = Text(values[1]); break;
                    case UNINSTALLSHIELD: installer.UninstallShieldResponseFilePath = Text(values[1]); break;
                    case LAUNCHPATHS: installer.LaunchPaths = values.Skip(1).ToArray(); break;
                }
            }

            return installer;
        }

        private static string Text(string field) => field.Length == 0 ? null : field;
    }
}
