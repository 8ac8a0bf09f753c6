using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorvodor.Rp1210Api;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// The RP1210 adapters installed, as the RP1210 standard lists them: RP121032.ini in the Windows
    /// folder names each implementation, whose own ini file holds its vendor, devices and protocols.
    /// </summary>
    internal class Rp1210Service : IRp1210Service
    {
        private readonly string folder;

        public Rp1210Service() : this(Environment.GetFolderPath(Environment.SpecialFolder.Windows))
        {
        }

        internal Rp1210Service(string folder)
        {
            this.folder = folder;
        }

        public IVendorInfo[] ReadAllVendorInfo()
        {
            var support = ReadIni(Path.Combine(folder, "RP121032.ini"));
            return Get(support, "RP1210Support", "APIImplementations").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(i => i.Trim()).Where(i => File.Exists(Path.Combine(folder, i + ".ini")))
                .Select(i => (IVendorInfo)ReadVendor(i)).ToArray();
        }

        /// <summary>
        /// An adapter device is usable when its vendor lists it and the vendor's RP1210 library is installed.
        /// </summary>
        public bool GetVciStatus(IVendorInfo vendorInfo, IDeviceInfo deviceInfo)
        {
            return vendorInfo != null && deviceInfo != null && vendorInfo.Devices.Any(d => d.DeviceId == deviceInfo.DeviceId)
                && (File.Exists(Path.Combine(folder, vendorInfo.Implementation + ".dll")) || File.Exists(Path.Combine(folder, "System32", vendorInfo.Implementation + ".dll")));
        }

        private VendorInfo ReadVendor(string implementation)
        {
            var ini = ReadIni(Path.Combine(folder, implementation + ".ini"));
            var devices = Ids(Get(ini, "VendorInformation", "Devices")).Select(n => new DeviceInfo
            {
                DeviceId = short.Parse(Get(ini, "DeviceInformation" + n, "DeviceID", n.ToString())),
                Name = Get(ini, "DeviceInformation" + n, "DeviceName"),
                Description = Get(ini, "DeviceInformation" + n, "DeviceDescription")
            }).ToArray();
            var protocols = Ids(Get(ini, "VendorInformation", "Protocols")).Select(n => new ProtocolInfo
            {
                Name = Get(ini, "ProtocolInformation" + n, "ProtocolString"),
                DeviceIds = Ids(Get(ini, "ProtocolInformation" + n, "Devices")).ToArray()
            }).ToArray();
            return new VendorInfo { Implementation = implementation, Name = Get(ini, "VendorInformation", "Name", implementation), Devices = devices, Protocols = protocols };
        }

        private static IEnumerable<short> Ids(string list)
        {
            return list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => short.Parse(s.Trim()));
        }

        private static string Get(Dictionary<string, Dictionary<string, string>> ini, string section, string key, string defaultValue = "")
        {
            return ini.TryGetValue(section, out var keys) && keys.TryGetValue(key, out var value) ? value : defaultValue;
        }

        internal static Dictionary<string, Dictionary<string, string>> ReadIni(string path)
        {
            var ini = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            var section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(path))
            {
                return ini;
            }

            foreach (var line in File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0 && l[0] != ';'))
            {
                int equals = line.IndexOf('=');
                if (line[0] == '[')
                {
                    ini[line.Trim('[', ']')] = section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                }
                else if (equals > 0)
                {
                    section[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
            }

            return ini;
        }

        private class VendorInfo : IVendorInfo
        {
            public string Implementation { get; set; }
            public string Name { get; set; }
            public IDeviceInfo[] Devices { get; set; }
            public IProtocolInfo[] Protocols { get; set; }
        }

        private class DeviceInfo : IDeviceInfo
        {
            public short DeviceId { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
        }

        private class ProtocolInfo : IProtocolInfo
        {
            public string Name { get; set; }
            public short[] DeviceIds { get; set; }
        }
    }
}
