// Stands in for the repair-information SOAP services' data: the small data set SoapService looks requests up in
// (users, vehicles of the catalogue, fault codes with descriptions and components, code names, images).
using System;
using System.Collections.Generic;
using System.Text;

namespace RepairInfo
{
    static class SoapData
    {
        public class Vehicle
        {
            public int Id, Year, MakeId, ModelId, EngineId;
            public string Vin, Make, Model, Engine;
        }

        public class Fault
        {
            public int Id, Vehicle;
            public string Type, Description;
            public string[] Keys;
            public int[] Components;
        }

        public static readonly Dictionary<string, string> Users = new Dictionary<string, string> { { "tech", "wrench42" }, { "newtech", "changeme" } };
        public static readonly HashSet<string> MustChangePassword = new HashSet<string> { "newtech" };

        public static readonly Vehicle[] Vehicles =
        {
            new Vehicle { Id = 1001, Vin = "1KS5K9EX0FA000123", Year = 2015, MakeId = 1, Make = "Kestrel", ModelId = 11, Model = "K900", EngineId = 111, Engine = "KX15" },
            new Vehicle { Id = 1003, Vin = "1KS5K9EX2FA000456", Year = 2015, MakeId = 1, Make = "Kestrel", ModelId = 11, Model = "K900", EngineId = 112, Engine = "KX13" },
            new Vehicle { Id = 1002, Vin = "2NH7N7EX5GB000789", Year = 2016, MakeId = 2, Make = "Norhaul", ModelId = 21, Model = "N700", EngineId = 211, Engine = "NH13" },
        };

        public static readonly string[] Types = { "J1587", "J1939", "OBDII", "OEM" };

        public static readonly Fault[] Faults =
        {
            new Fault { Id = 5001, Vehicle = 1001, Type = "J1939", Keys = new[] { "0", "110", "0" }, Description = "Engine Coolant Temperature - Data Valid But Above Normal Operational Range", Components = new[] { 301, 304 } },
            new Fault { Id = 5002, Vehicle = 1001, Type = "J1939", Keys = new[] { "0", "190", "2" }, Description = "Engine Speed - Data Erratic, Intermittent Or Incorrect", Components = new[] { 302 } },
            new Fault { Id = 5101, Vehicle = 1001, Type = "J1587", Keys = new[] { "128", "P110", "0" }, Description = "Engine Coolant Temperature - Data Valid But Above Normal Operational Range", Components = new[] { 301 } },
            new Fault { Id = 5102, Vehicle = 1001, Type = "J1587", Keys = new[] { "128", "S1", "5" }, Description = "Injector Cylinder #1 - Current Below Normal Or Open Circuit", Components = new[] { 303 } },
            new Fault { Id = 5201, Vehicle = 1002, Type = "OBDII", Keys = new[] { "P", "P0217" }, Description = "Engine Coolant Over Temperature Condition", Components = new[] { 301 } },
            new Fault { Id = 5301, Vehicle = 1001, Type = "OEM", Keys = new[] { "EC-1234" }, Description = "Coolant Level Low", Components = new[] { 304 } },
        };

        public static readonly Dictionary<string, string> Names = new Dictionary<string, string>
        {
            { "SA0", "Engine #1" }, { "MID128", "Engine #1" }, { "SYSP", "Powertrain" },
            { "SPN110", "Engine Coolant Temperature" }, { "SPN190", "Engine Speed" }, { "PID110", "Engine Coolant Temperature" }, { "SID1", "Injector Cylinder #1" },
            { "FMI0", "Data Valid But Above Normal Operational Range" }, { "FMI2", "Data Erratic, Intermittent Or Incorrect" }, { "FMI5", "Current Below Normal Or Open Circuit" },
        };

        public static readonly Dictionary<int, string> Components = new Dictionary<int, string>
        {
            { 301, "Engine Coolant Temperature Sensor" }, { 302, "Engine Speed Sensor" }, { 303, "Injector Cylinder 1" }, { 304, "Coolant Level Sensor" },
        };

        // Graphic name (without the leading G) -> type and base64 image data.
        public static readonly Dictionary<string, string[]> Images = new Dictionary<string, string[]>
        {
            { "301", new[] { "PNG", "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC" } },
            { "302", new[] { "SVG", Convert.ToBase64String(Encoding.UTF8.GetBytes("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"8\" height=\"8\"><rect width=\"8\" height=\"8\"/></svg>")) } },
        };
    }
}
