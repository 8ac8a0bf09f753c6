/*
 * Keeps the shell's adapter choices in an ini file, by default AppConfig.ini beside the program.
 * Every getter and setter reads the whole file again through Rp1210Service.ReadIni, so each call
 * sees its current contents. Setters change one section in memory and then write the whole file
 * back, returning false instead of throwing when that write meets an IO or access error. A missing
 * section or key reads as an empty string, which the getters turn into an empty array or a device
 * id of -1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorvodor.Rp1210Api;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// The shell's RP1210 choices in an ini file: [RP1210] lists the implementations and the default one,
    /// each implementation's own section holds its path and one device id per protocol.
    /// </summary>
    class AppConfigReaderWriter : IAppConfigReaderWriter
    {
        private const string Rp1210Section = "RP1210";

        /// <summary>
        /// The public constructor uses AppConfig.ini in the program's base directory; the internal
        /// one accepts any path.
        /// </summary>
        public AppConfigReaderWriter() : this(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppConfig.ini"))
        {
        }

        internal AppConfigReaderWriter(string fileName)
        {
            FileName = fileName;
        }

        public string FileName {get;}

        /// <summary>
        /// The implementations are stored as one comma-separated value and empty entries are
        /// dropped, so "A,,B" gives two names and a missing key gives an empty array.
        /// </summary>
        public string[] GetImplementations() => Read(Rp1210Section, "Implementations").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

        public bool SetImplementations(string[] implementations) => Write(Rp1210Section, "Implementations", string.Join(",", implementations));

        public string GetDefaultImplementation() => Read(Rp1210Section, "Default");

        public bool SetDefaultImplementation(string value) => Write(Rp1210Section, "Default", value);

        public string GetImplementationPath(string implementation) => Read(implementation, "Path");

        public bool SetImplementationPath(string implementation, string path) => Write(implementation, "Path", path);

        public bool DeleteSection(string section)
        {
            var ini = Rp1210Service.ReadIni(FileName);
            // Remove runs first and && short-circuits, so removing a section that is not there
            // returns false without rewriting the file.
            return ini.Remove(section) && WriteIni(ini);
        }

        /// <summary>
        /// A null implementation is looked up as the empty section name; a missing value, a
        /// non-numeric one or one outside the short range all give -1.
        /// </summary>
        public short GetDeviceId(string implementation, string protocol) => short.TryParse(Read(implementation ?? string.Empty, protocol), out var id) ? id : (short)-1;

        public bool SetDeviceIds(string implementation, IProtocolInfo[] protocols, IDeviceInfo device)
        {
            var ini = Rp1210Service.ReadIni(FileName);
            var section = Section(ini, implementation);
            foreach (var protocol in protocols)
            {
                // Every listed protocol gets the same device's id under its own name, replacing
                // any earlier id for that protocol; the section's other keys stay as they were.
                section[protocol.Name] = device.DeviceId.ToString();
            }
            return WriteIni(ini);
        }

        /// <summary>
        /// Both the section and the key must exist, otherwise the result is an empty string, never
        /// null.
        /// </summary>
        private string Read(string section, string key) => Rp1210Service.ReadIni(FileName).TryGetValue(section, out var keys) && keys.TryGetValue(key, out var value) ? value : string.Empty;

        private bool Write(string section, string key, string value)
        {
            var ini = Rp1210Service.ReadIni(FileName);
            Section(ini, section)[key] = value;
            return WriteIni(ini);
        }

        private static Dictionary<string, string> Section(Dictionary<string, Dictionary<string, string>> ini, string name)
        {
            if (!ini.TryGetValue(name, out var section))
            {
                // A section created here compares its keys ignoring case, so "Path" and "path" are
                // the same key in it.
                ini[name] = section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }
            return section;
        }

        private bool WriteIni(Dictionary<string, Dictionary<string, string>> ini)
        {
            try
            {
                // Each section becomes a "[name]" line followed by its key=value lines, and the
                // file holds only what the dictionary holds.
                File.WriteAllLines(FileName, ini.SelectMany(s => new[] { "[" + s.Key + "]" }.Concat(s.Value.Select(k => k.Key + "=" + k.Value))));
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // Only IO and access errors become false; any other exception reaches the caller.
                return false;
            }
        }
    }
}
