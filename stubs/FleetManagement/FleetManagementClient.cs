// Stand-in for the DetroitDiesel fleet-management library (DDEC reports), which can't be had: the client the
// shell's DdecReport calls. It reads the engine controller's values handed to it and writes them as the
// library's DataFile.csx (a <DataFiles> XML document: header, life-to-date, trip activity and diagnostic records).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace DetroitDiesel.FleetManagement
{
    public class FleetManagementClient : IDisposable
    {
        private readonly Dictionary<string, List<Tuple<string, string, string>>> _sections = new Dictionary<string, List<Tuple<string, string, string>>>();
        private readonly List<Tuple<string, string, string>> _records = new List<Tuple<string, string, string>>();

        public bool Connected { get; private set; }

        /// <summary>Opens the session on the engine controller at the given J1939 source address.</summary>
        public void Connect(int sourceAddress)
        {
            if (sourceAddress < 0 || sourceAddress > 253) throw new ArgumentOutOfRangeException(nameof(sourceAddress));
            Connected = true;
        }

        /// <summary>Adds one read value to a section (Header, LifeToDate, TripActivity, Configuration).</summary>
        public void AddParameter(string section, string name, string value, string unit)
        {
            if (!_sections.TryGetValue(section, out var list)) _sections[section] = list = new List<Tuple<string, string, string>>();
            list.Add(Tuple.Create(name, value ?? string.Empty, unit ?? string.Empty));
        }

        /// <summary>Adds one diagnostic record (code, SPN, FMI) read from the controller.</summary>
        public void AddDiagnosticRecord(string spn, string fmi, string description)
        {
            _records.Add(Tuple.Create(spn, fmi, description));
        }

        /// <summary>Writes the extracted data to the file and returns its path.</summary>
        public string ExtractToFile(string path)
        {
            if (!Connected) throw new InvalidOperationException("Not connected to the engine controller.");
            Func<string, XElement> section = s => new XElement(s, (_sections.TryGetValue(s, out var l) ? l : new List<Tuple<string, string, string>>())
                .Select(p => new XElement("Parameter", new XAttribute("Name", p.Item1), new XAttribute("Unit", p.Item3), p.Item2)));
            var file = new XElement("XmlObject",
                section("Header"), section("LifeToDate"), section("TripActivity"), section("Configuration"),
                new XElement("DiagnosticRecords", _records.Select((r, i) => new XElement("Record",
                    new XElement("DiagCode", (i + 1).ToString()), new XElement("SPN", r.Item1), new XElement("FMI", r.Item2), new XElement("Description", r.Item3)))));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            new XDocument(new XElement("DataFiles", file)).Save(path);
            return path;
        }

        public void Dispose()
        {
            Connected = false;
            _sections.Clear();
            _records.Clear();
        }
    }
}
