// Stands in for the repair-information server's REST data: the small data set Rest looks requests up in
// (application access, devices, users, accounts, vehicles, fault codes, components, images, content references).
using System;
using System.Collections.Generic;
using System.Text;

namespace RepairInfo
{
    static class RestData
    {
        public const string Realm = "auth.vendor.example";

        public class Vehicle
        {
            public string[] Vins;
            public Dictionary<string, string> Q; // year, make, model, engineName, absName, transmissionName
            public string FuelType, Country = "US";
        }

        public class Fault
        {
            public string Term, Protocol, MessageType, Description, System, Primary;
            public string[] Codes, Secondary;
        }

        public class Component
        {
            public string System, Image;
            public Dictionary<string, string> Text;
        }

        // application access id -> secret, and the account it belongs to
        public static readonly Dictionary<string, string> AppSecrets = new Dictionary<string, string> { { "dvd-app-0001", "app-secret-0001" } };
        public static readonly Dictionary<string, string> AppAccounts = new Dictionary<string, string> { { "dvd-app-0001", "ACC-1001" } };
        // device serial number -> account
        public static readonly Dictionary<string, string> Devices = new Dictionary<string, string> { { "DV123456", "ACC-1001" } };
        // user access id -> secret and identity
        public static readonly Dictionary<string, string> UserSecrets = new Dictionary<string, string> { { "tech01", "pass01" } };
        public static readonly Dictionary<string, object> Identities = new Dictionary<string, object>
        {
            { "tech01", new { admin_synch_type_id = "2", admin_synch_id = "ACC-1001-U01", element_type_id = "7", element_type = "technician" } }
        };
        // account -> end of its subscription: the earliest date, which no clock is before, so every account is unpaid
        // whatever the date (this stand-in never reports an active subscription)
        public static readonly Dictionary<string, DateTime> SubscriptionEnds = new Dictionary<string, DateTime> { { "ACC-1001", DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc) } };
        public static readonly HashSet<string> Oems = new HashSet<string> { "0x1A", "0x2B" };

        public static readonly string[] QualifierOrder = { "year", "make", "model", "engineName", "absName", "transmissionName" };

        public static readonly Vehicle[] Vehicles =
        {
            V("2019|Kestrel|K900|KX13 12.9L|Haldex ABS|Ferro 10-Speed", "Diesel", "1KS5K9EX0KA000123"),
            V("2019|Kestrel|K900|Corvan C15 14.9L|Haldex ABS|Tallis 4500 RDS", "Diesel", "1KS5K9EX0KA000123"),
            V("2019|Kestrel|K900|Corvan C15 14.9L|Brenna ABS-E|Tallis 4500 RDS", "Diesel"),
            V("2020|Harrow|H12|Dreyer D13 12.8L|Brenna ABS-E|Dreyer DT12", "Diesel", "3HR2H12X5LA001234"),
        };

        public static readonly Fault[] Faults =
        {
            new Fault { Term = "dtc-j1939|0-190-2", Protocol = "J1939", Codes = new[] { "SPN 190", "FMI 2" }, Description = "Engine Speed - Data Erratic", System = "engine", Primary = "Engine Speed Sensor", Secondary = new[] { "Engine Wiring Harness" } },
            new Fault { Term = "dtc-j1939|0-110-0", Protocol = "J1939", Codes = new[] { "SPN 110", "FMI 0" }, Description = "Engine Coolant Temperature - Above Normal", System = "engine", Primary = "Coolant Temperature Sensor", Secondary = new[] { "Thermostat" } },
            new Fault { Term = "dtc-j1587-pid|128-100-1", Protocol = "J1587", MessageType = "PID", Codes = new[] { "MID 128", "PID 100", "FMI 1" }, Description = "Engine Oil Pressure - Low", System = "engine", Primary = "Oil Pressure Sensor", Secondary = new string[0] },
            new Fault { Term = "dtc-j1587-sid|136-2-5", Protocol = "J1587", MessageType = "SID", Codes = new[] { "MID 136", "SID 2", "FMI 5" }, Description = "ABS Wheel Sensor Right Front - Open Circuit", System = "brake system", Primary = "Wheel Speed Sensor", Secondary = new[] { "ABS Wiring Harness" } },
            new Fault { Term = "dtc-j2012|P0301", Protocol = "J2012", Codes = new[] { "P0301" }, Description = "Cylinder 1 Misfire Detected", System = "engine", Primary = "Fuel Injector", Secondary = new[] { "Engine Wiring Harness" } },
            new Fault { Term = "dtc-oem|TRN-4521", Protocol = "OEM", Codes = new[] { "TRN-4521" }, Description = "Shift Solenoid A - Circuit Fault", System = "transmission system", Primary = "Shift Solenoid", Secondary = new string[0] },
        };

        public static readonly Dictionary<string, Component> Components = new Dictionary<string, Component>
        {
            { "Engine Speed Sensor", C("engine", "G1001", "Testing", "Measure the sensor resistance across pins A and B: 200 to 300 ohms.", "Repair", "Replace the sensor and torque to 10 Nm.", "Location", "Flywheel housing, left side.") },
            { "Coolant Temperature Sensor", C("engine", null, "Testing", "Compare the reading with a reference thermometer at 80 C.", "Repair", "Drain coolant below the sensor port and replace the sensor.") },
            { "Oil Pressure Sensor", C("engine", null, "Testing", "Check the oil pressure with a mechanical gauge: at least 1 bar at idle.", "Repair", "Replace the sensor.") },
            { "Wheel Speed Sensor", C("brake system", "G1001", "Testing", "Measure the resistance: 1.0 to 2.5 kOhm; check the air gap.", "Repair", "Push the sensor fully home against the tone ring.") },
            { "Fuel Injector", C("engine", null, "Testing", "Swap injectors 1 and 2 and check whether the misfire moves.", "Repair", "Replace the injector and its sealing ring.") },
            { "Shift Solenoid", C("transmission system", null, "Testing", "Measure the solenoid resistance: 3 to 6 ohms.", "Repair", "Replace the solenoid valve body.") },
            { "Engine Wiring Harness", C("engine", "G2001", "Testing", "Check continuity of the harness against the wiring diagram.") },
            { "ABS Wiring Harness", C("brake system", "G2001", "Testing", "Check the harness for chafing at the axle clips.") },
            { "Thermostat", C("engine", null, "Repair", "Replace the thermostat and its gasket.") },
        };

        // system -> wiring diagram image
        public static readonly Dictionary<string, string> SystemDiagrams = new Dictionary<string, string> { { "engine", "G2001" }, { "brake system", "G2001" }, { "transmission system", "G2001" } };

        public static readonly Dictionary<string, KeyValuePair<string, byte[]>> Images = new Dictionary<string, KeyValuePair<string, byte[]>>
        {
            // 1x1 grey baseline JPEG
            { "G1001", new KeyValuePair<string, byte[]>("image/jpeg", Convert.FromBase64String("/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDAAEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQH/wAALCAABAAEBAREA/8QAFAABAAAAAAAAAAAAAAAAAAAAAP/EABQQAQAAAAAAAAAAAAAAAAAAAAD/2gAIAQEAAD8AP//Z")) },
            { "G2001", new KeyValuePair<string, byte[]>("image/svg+xml", Encoding.UTF8.GetBytes("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"120\" height=\"40\"><rect x=\"5\" y=\"5\" width=\"30\" height=\"30\"/><line x1=\"35\" y1=\"20\" x2=\"85\" y2=\"20\" stroke=\"black\"/><rect x=\"85\" y=\"5\" width=\"30\" height=\"30\"/></svg>")) },
        };

        public static readonly Dictionary<string, string> ContentReferences = new Dictionary<string, string>
        {
            { "CR-1001", "<p>Service bulletin SB-19-004: recalibrate the engine speed sensor air gap after flywheel housing work.</p>" },
        };

        static Vehicle V(string q, string fuel, params string[] vins)
        {
            var values = q.Split('|');
            var d = new Dictionary<string, string>();
            for (int i = 0; i < values.Length; i++) d[QualifierOrder[i]] = values[i];
            return new Vehicle { Q = d, FuelType = fuel, Vins = vins };
        }

        static Component C(string system, string image, params string[] text)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i + 1 < text.Length; i += 2) d[text[i]] = text[i + 1];
            return new Component { System = system, Image = image, Text = d };
        }
    }
}
