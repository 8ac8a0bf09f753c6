/*
 * Turns a vehicle identification string into a model and engine description by matching
 * two-character codes against two static lookup tables. GetVehicleData first rejects null, short
 * or foreign identifiers, relying on IsRalvomexVin for the manufacturer prefix test. It then reads
 * the model code from the fifth and sixth characters and the engine code from the seventh and
 * eighth characters. Each code is looked up on its own, so either result can be missing. The two
 * results are wrapped in a new RalvomexVehicle. Both tables are built once per process and are
 * only read afterwards.
 */
using System;
using System.Collections.Generic;

/*
 * RALVOMEX VIN
 * Character 1 - 3 WMI (World Manufacturer Identifier)
 * Character 4 - 6 VDS (Vehicle Type Identifier)
 * Character 7,8 - Drive Line (2 character specifier)
 * Character 9 - 17 VIS (Vehicle Identification Section)
 */

namespace Dorvodor.Vehicle.RALVOMEX
{
    /// <summary>
    /// Holds no instance state, so every member is static and can be called without creating an
    /// object. The tables are filled when the type is first used, and every call reads the same
    /// shared dictionaries.
    /// </summary>
    public class RalvomexVin
    {
        /// <summary>
        /// Maps the two-character model code, taken from zero-based positions 4 and 5 of the
        /// identifier, to a model name and a variant. Several codes point to equal data, for
        /// example GA and GB both give Cascadia with "113 Day Cab", but each entry is its own
        /// object. An empty variant string, as for HC, is a legal value here. A collection
        /// initializer calls Add, so a repeated key throws while the type initializes, and the
        /// class can then no longer be used at all. Keys are matched case-sensitively by the
        /// default string comparer.
        /// </summary>
        private static readonly Dictionary<String, RalvomexModel> ModelData = new Dictionary<String, RalvomexModel>
        {
            {"A5", new RalvomexModel("Columbia","120")},
            {"A6", new RalvomexModel("Columbia","120")},
            {"CR", new RalvomexModel("Coronado","CC132")},
            {"F4", new RalvomexModel("Coronado","CC132")},
            {"GA", new RalvomexModel("Cascadia","113 Day Cab")},
            {"GB", new RalvomexModel("Cascadia","113 Day Cab")},
            {"GC", new RalvomexModel("Cascadia","113 Sleeper Cab")},
            {"GD", new RalvomexModel("Cascadia","125 Day Cab")},
            {"GE", new RalvomexModel("Cascadia","125 Day Cab")},
            {"GF", new RalvomexModel("Cascadia","125 Sleeper Cab")},
            {"GG", new RalvomexModel("Cascadia","113 Sleeper Cab")},
            {"GH", new RalvomexModel("Cascadia","113 Sleeper Cab")},
            {"GJ", new RalvomexModel("Cascadia","132")},
            {"GK", new RalvomexModel("Cascadia","125 Sleeper Cab")},
            {"GL", new RalvomexModel("Cascadia","125 Sleeper Cab")},
            {"GM", new RalvomexModel("Coronado","132")},
            {"GN", new RalvomexModel("Coronado","SD 122")},
            {"GP", new RalvomexModel("Coronado","122")},
            {"GR", new RalvomexModel("Coronado","122")},
            {"GS", new RalvomexModel("Coronado","SD 122 Glider")},
            {"GT", new RalvomexModel("Coronado","132")},
            {"GV", new RalvomexModel("Coronado","122 RHD")},
            {"GW", new RalvomexModel("Coronado","122 RHD Glider")},
            {"GX", new RalvomexModel("Coronado","132")},
            {"GZ", new RalvomexModel("Coronado","122")},
            {"G7", new RalvomexModel("Coronado","114 RHD")},
            {"G8", new RalvomexModel("Coronado","114 RHD")},
            {"HA", new RalvomexModel("Cascadia","113 Day Cab")},
            {"HB", new RalvomexModel("Cascadia","125 Day Cab")},
            {"HC", new RalvomexModel("108SD","")},
            {"HD", new RalvomexModel("M2","100")},
            {"HE", new RalvomexModel("M2","112V Glider")},
            {"HF", new RalvomexModel("M2","112 Medium Duty")},
            {"HG", new RalvomexModel("New Cascadia","126\" Sleepercab")},
            {"HH", new RalvomexModel("New Cascadia","126\" Sleepercab")},
            {"HJ", new RalvomexModel("New Cascadia","126\" Sleepercab")},
            {"HK", new RalvomexModel("New Cascadia","126\" Day cab")},
            {"HL", new RalvomexModel("New Cascadia","126\" Day cab")},
            {"HM", new RalvomexModel("New Cascadia","126\" Day cab")},
            {"HN", new RalvomexModel("New Cascadia","116\" Sleepercab")},
            {"HP", new RalvomexModel("New Cascadia","116\" Sleepercab")},
            {"HR", new RalvomexModel("New Cascadia","116\" Sleepercab")},
            {"HS", new RalvomexModel("New Cascadia","116\" Day cab")},
            {"HT", new RalvomexModel("New Cascadia","116\" Day cab")},
            {"HU", new RalvomexModel("New Cascadia","116\" Day cab")}

        };

        /// <summary>
        /// Maps the two-character engine code, taken from zero-based positions 6 and 7 of the
        /// identifier, to manufacturer, engine name, fuel type, displacement text, cylinder layout
        /// and brake type. Older codes come in groups of three that differ only in brake type (Air,
        /// Hydraulic, AirHydraulic). Later codes come in pairs or stand alone. The key space is
        /// separate from ModelData, so a key such as A5 or CR means different things in the two
        /// tables. As in ModelData, a duplicate key throws when the type initializes, and lookups
        /// are case-sensitive.
        /// </summary>
        private static readonly Dictionary<String, RalvomexEngine> EngineData = new Dictionary<String, RalvomexEngine>
        {
            {"AA", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "3176", RalvomexFuelType.Diesel, "10.3 Liter", "I-6", RalvomexBrakeType.Air)},
            {"AB", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "3176", RalvomexFuelType.Diesel, "10.3 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"AC", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "3176", RalvomexFuelType.Diesel, "10.3 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"AD", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "3406", RalvomexFuelType.Diesel, "14.6 Liter", "I-6", RalvomexBrakeType.Air)},
            {"AE", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "3406", RalvomexFuelType.Diesel, "14.6 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"AF", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "3406", RalvomexFuelType.Diesel, "14.6 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"AG", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "3406 E", RalvomexFuelType.Diesel, "15.8 Liter", "I-6", RalvomexBrakeType.Air)},
            {"AH", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "3406 E", RalvomexFuelType.Diesel, "15.8 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"AJ", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "3406 E", RalvomexFuelType.Diesel, "15.8 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"AK", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "3126/CFE", RalvomexFuelType.Diesel, "7.2 Liter", "I-6", RalvomexBrakeType.Air)},
            {"AL", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "3126/CFE", RalvomexFuelType.Diesel, "7.2 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"AM", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "3126/CFE", RalvomexFuelType.Diesel, "7.2 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"AN", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "C10", RalvomexFuelType.Diesel, "10.3 Liter", "I-6", RalvomexBrakeType.Air)},
            {"AP", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "C10", RalvomexFuelType.Diesel, "10.3 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"AR", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "C10", RalvomexFuelType.Diesel, "10.3 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"AS", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "C12", RalvomexFuelType.Diesel, "12.0 Liter", "I-6", RalvomexBrakeType.Air)},
            {"AT", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "C12", RalvomexFuelType.Diesel, "12.0 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"AU", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "C12", RalvomexFuelType.Diesel, "12.0 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"AV", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "C15", RalvomexFuelType.Diesel, "14.6 Liter pre 2008/15.2 Liter", "I-6", RalvomexBrakeType.Air)},
            {"AW", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "C15", RalvomexFuelType.Diesel, "14.6 Liter pre 2008/15.2 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"AX", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "C15", RalvomexFuelType.Diesel, "14.6 Liter pre 2008/15.2 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"AY", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "C16", RalvomexFuelType.Diesel, "15.8 Liter", "I-6", RalvomexBrakeType.Air)},
            {"AZ", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "C16", RalvomexFuelType.Diesel, "15.8 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"A1", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar, "C16", RalvomexFuelType.Diesel, "15.8 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"A2", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "L10", RalvomexFuelType.Diesel, "10.8 Liter", "I-6", RalvomexBrakeType.Air)},
            {"A3", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "L10", RalvomexFuelType.Diesel, "10.8 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"A4", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "L10", RalvomexFuelType.Diesel, "10.8 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"A5", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "M11", RalvomexFuelType.Diesel, "10.8 Liter", "I-6", RalvomexBrakeType.Air)},
            {"A6", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "M11", RalvomexFuelType.Diesel, "10.8 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"A7", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "M11", RalvomexFuelType.Diesel, "10.8 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"A8", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISM", RalvomexFuelType.Diesel, "10.8 Liter", "I-6", RalvomexBrakeType.Air)},
            {"A9", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISM", RalvomexFuelType.Diesel, "10.8 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"A0", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISM", RalvomexFuelType.Diesel, "10.8 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"BA", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "NTC", RalvomexFuelType.Diesel, "14 Liter", "I-6", RalvomexBrakeType.Air)},
            {"BB", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "NTC", RalvomexFuelType.Diesel, "14 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"BC", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "NTC", RalvomexFuelType.Diesel, "14 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"BD", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "N14", RalvomexFuelType.Diesel, "14 Liter", "I-6", RalvomexBrakeType.Air)},
            {"BE", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "N14", RalvomexFuelType.Diesel, "14 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"BF", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "N14", RalvomexFuelType.Diesel, "14 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"BG", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISX", RalvomexFuelType.Diesel, "14.9 Liter", "I-6", RalvomexBrakeType.Air)},
            {"BH", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISX", RalvomexFuelType.Diesel, "14.9 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"BJ", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISX", RalvomexFuelType.Diesel, "14.9 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"BK", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "C 8.3", RalvomexFuelType.Diesel, "8.3 Liter", "I-6", RalvomexBrakeType.Air)},
            {"BL", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "C 8.3", RalvomexFuelType.Diesel, "8.3 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"BM", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "C 8.3", RalvomexFuelType.Diesel, "8.3 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"BN", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "B5.9", RalvomexFuelType.Diesel, "5.9 Liter", "I-6", RalvomexBrakeType.Air)},
            {"BP", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "B5.9", RalvomexFuelType.Diesel, "5.9 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"BR", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "B5.9", RalvomexFuelType.Diesel, "5.9 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"BS", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISC", RalvomexFuelType.Diesel, "8.3 Liter", "I-6", RalvomexBrakeType.Air)},
            {"BT", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISC", RalvomexFuelType.Diesel, "8.3 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"BU", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISC", RalvomexFuelType.Diesel, "8.3 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"BV", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISB", RalvomexFuelType.Diesel, "5.9 Liter", "I-6", RalvomexBrakeType.Air)},
            {"BW", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISB", RalvomexFuelType.Diesel, "5.9 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"BX", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISB", RalvomexFuelType.Diesel, "5.9 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"BY", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "B5.9", RalvomexFuelType.Propane, "5.9 Liter", "I-6", RalvomexBrakeType.Air)},
            {"BZ", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "B5.9", RalvomexFuelType.Propane, "5.9 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"B1", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "B5.9", RalvomexFuelType.Propane, "5.9 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"B2", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "B5.9", RalvomexFuelType.NaturalGas, "5.9 Liter", "I-6", RalvomexBrakeType.Air)},
            {"B3", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "B5.9", RalvomexFuelType.NaturalGas, "5.9 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"B4", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "B5.9", RalvomexFuelType.NaturalGas, "5.9 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"B5", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "C8.3", RalvomexFuelType.NaturalGas, "8.3 Liter", "I-6", RalvomexBrakeType.Air)},
            {"B6", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "C8.3", RalvomexFuelType.NaturalGas, "8.3 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"B7", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "C8.3", RalvomexFuelType.NaturalGas, "8.3 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"B8", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "Series 50", RalvomexFuelType.Diesel, "8.5 Liter", "I-4", RalvomexBrakeType.Air)},
            {"B9", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "Series 50", RalvomexFuelType.Diesel, "8.5 Liter", "I-4", RalvomexBrakeType.Hydraulic)},
            {"B0", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "Series 50", RalvomexFuelType.Diesel, "8.5 Liter", "I-4", RalvomexBrakeType.AirHydraulic)},
            {"CA", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "Series 55", RalvomexFuelType.Diesel, "12.Liter", "I-6", RalvomexBrakeType.Air)},
            {"CB", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "Series 55", RalvomexFuelType.Diesel, "12.Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"CC", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "Series 55", RalvomexFuelType.Diesel, "12.Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"CD", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "Series 60", RalvomexFuelType.Diesel, "11.1 Liter", "I-6", RalvomexBrakeType.Air)},
            {"CE", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "Series 60", RalvomexFuelType.Diesel, "11.1 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"CF", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "Series 60", RalvomexFuelType.Diesel, "11.1 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"CG", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "Series 60", RalvomexFuelType.Diesel, "12.7 Liter", "I-6", RalvomexBrakeType.Air)},
            {"CH", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "Series 60", RalvomexFuelType.Diesel, "12.7 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"CJ", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "Series 60", RalvomexFuelType.Diesel, "12.7 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"CK", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "Series 60", RalvomexFuelType.Diesel, "14.0 Liter", "I-6", RalvomexBrakeType.Air)},
            {"CL", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "Series 60", RalvomexFuelType.Diesel, "14.0 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"CN", new RalvomexEngine(RalvomexEngineManufacturer.MercedesBenz,   "MBE-900", RalvomexFuelType.Diesel, "4.3 Liter", "I-4", RalvomexBrakeType.Air)},
            {"CP", new RalvomexEngine(RalvomexEngineManufacturer.MercedesBenz,   "MBE-900", RalvomexFuelType.Diesel, "4.3 Liter", "I-4", RalvomexBrakeType.Hydraulic)},
            {"CR", new RalvomexEngine(RalvomexEngineManufacturer.MercedesBenz,   "MBE-900", RalvomexFuelType.Diesel, "4.3 Liter", "I-4", RalvomexBrakeType.AirHydraulic)},
            {"CS", new RalvomexEngine(RalvomexEngineManufacturer.MercedesBenz,   "MBE-900", RalvomexFuelType.Diesel, "6.4 Liter", "I-6", RalvomexBrakeType.Air)},
            {"CT", new RalvomexEngine(RalvomexEngineManufacturer.MercedesBenz,   "MBE-900", RalvomexFuelType.Diesel, "6.4 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"CU", new RalvomexEngine(RalvomexEngineManufacturer.MercedesBenz,   "MBE-900", RalvomexFuelType.Diesel, "6.4 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"CV", new RalvomexEngine(RalvomexEngineManufacturer.MercedesBenz,   "MBE4000", RalvomexFuelType.Diesel, "12.8 Liter", "I-6", RalvomexBrakeType.Air)},
            {"CW", new RalvomexEngine(RalvomexEngineManufacturer.MercedesBenz,   "MBE4000", RalvomexFuelType.Diesel, "12.8 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"CX", new RalvomexEngine(RalvomexEngineManufacturer.MercedesBenz,   "MBE4000", RalvomexFuelType.Diesel, "12.8 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"CY", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISL", RalvomexFuelType.Diesel, "8.9 Liter", "I-6", RalvomexBrakeType.Air)},
            {"CZ", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISL", RalvomexFuelType.Diesel, "8.9 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"C1", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISL", RalvomexFuelType.Diesel, "8.9 Liter", "I-6", RalvomexBrakeType.AirHydraulic)},
            {"C2", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "B 3.9", RalvomexFuelType.Diesel, "3.9 Liter", "I-4", RalvomexBrakeType.Air)},
            {"C3", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "B 3.9", RalvomexFuelType.Diesel, "3.9 Liter", "I-4", RalvomexBrakeType.Hydraulic)},
            {"C4", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "B 3.9", RalvomexFuelType.Diesel, "3.9 Liter", "I-4", RalvomexBrakeType.AirHydraulic)},
            {"C5", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISB 3.9", RalvomexFuelType.Diesel, "3.9 Liter", "I-4", RalvomexBrakeType.Air)},
            {"C6", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISB 3.9", RalvomexFuelType.Diesel, "3.9 Liter", "I-4", RalvomexBrakeType.Hydraulic)},
            {"C7", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISB 3.9", RalvomexFuelType.Diesel, "3.9 Liter", "I-4", RalvomexBrakeType.AirHydraulic)},
            {"C8", new RalvomexEngine(RalvomexEngineManufacturer.JohnDeere,      "6081H", RalvomexFuelType.Cng, "8.1 Liter", "I-6", RalvomexBrakeType.Air)},
            {"C9", new RalvomexEngine(RalvomexEngineManufacturer.JohnDeere,      "6081H", RalvomexFuelType.Cng, "8.1 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"DA", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar,    "C9", RalvomexFuelType.Diesel, "8.8 Liter", "I-6", RalvomexBrakeType.Air)},
            {"DB", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar,    "C9", RalvomexFuelType.Diesel, "8.8 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"DC", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar,    "C7", RalvomexFuelType.Diesel, "7.2 Liter", "I-6", RalvomexBrakeType.Air)},
            {"DD", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar,    "C7", RalvomexFuelType.Diesel, "7.2 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"DE", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar,    "C13", RalvomexFuelType.Diesel, "12.5 Liter", "I-6", RalvomexBrakeType.Air)},
            {"DF", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar,    "C13", RalvomexFuelType.Diesel, "12.5 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"DG", new RalvomexEngine(RalvomexEngineManufacturer.MercedesBenz,   "MBE-900", RalvomexFuelType.Diesel, "4.8 Liter", "I-4", RalvomexBrakeType.Air)},
            {"DH", new RalvomexEngine(RalvomexEngineManufacturer.MercedesBenz,   "MBE-900", RalvomexFuelType.Diesel, "4.8 Liter", "I-4", RalvomexBrakeType.Hydraulic)},
            {"DJ", new RalvomexEngine(RalvomexEngineManufacturer.MercedesBenz,   "MBE-900", RalvomexFuelType.Diesel, "7.2 Liter", "I-6", RalvomexBrakeType.Air)},
            {"DK", new RalvomexEngine(RalvomexEngineManufacturer.MercedesBenz,   "MBE-900", RalvomexFuelType.Diesel, "7.2 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"DL", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar,    "C11", RalvomexFuelType.Diesel, "11.1 Liter", "I-6", RalvomexBrakeType.Air)},
            {"DM", new RalvomexEngine(RalvomexEngineManufacturer.Caterpillar,    "C11", RalvomexFuelType.Diesel, "11.1 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"DN", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "L Gas Plus", RalvomexFuelType.NaturalGas, "8.9 Liter", "I-6", RalvomexBrakeType.Air)},
            {"DP", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "L Gas Plus", RalvomexFuelType.NaturalGas, "8.9 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"DR", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "DD15", RalvomexFuelType.Diesel, "14.8 Liter", "I-6", RalvomexBrakeType.Air)},
            {"DS", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "DD15", RalvomexFuelType.Diesel, "14.8 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"DT", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISB", RalvomexFuelType.Diesel, "6.7 Liter", "I-6", RalvomexBrakeType.Air)},
            {"DU", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISB", RalvomexFuelType.Diesel, "6.7 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"DV", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "DD13", RalvomexFuelType.Diesel, "12.8 Liter", "I-6", RalvomexBrakeType.Air)},
            {"DW", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "DD13", RalvomexFuelType.Diesel, "12.8 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"DX", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISL G", RalvomexFuelType.NaturalGas, "8.9 Liter", "I-6", RalvomexBrakeType.Air)},
            {"DY", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISL G", RalvomexFuelType.NaturalGas, "8.9 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"D1", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "DD16", RalvomexFuelType.Diesel, "15.6 Liter", "I-6", RalvomexBrakeType.Air)},
            {"D2", new RalvomexEngine(RalvomexEngineManufacturer.Mdeg,        "7.7", RalvomexFuelType.Diesel, "7.7 Liter", "I-6", RalvomexBrakeType.Air)},
            {"D3", new RalvomexEngine(RalvomexEngineManufacturer.Mdeg,        "7.7", RalvomexFuelType.Diesel, "7.7 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"D4", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISX12", RalvomexFuelType.Diesel, "11.9 Liter", "I-6", RalvomexBrakeType.Air)},
            {"D5", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "DD15 EV", RalvomexFuelType.Diesel, "14.8 Liter", "I-6", RalvomexBrakeType.Air)},
            {"D6", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "DD15 STD", RalvomexFuelType.Diesel, "14.8 Liter", "I-6", RalvomexBrakeType.Air)},
            {"D7", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "DD15 EV", RalvomexFuelType.Diesel, "14.8 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"D8", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "DD15 STD", RalvomexFuelType.Diesel, "14.8 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"D9", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "ISX12", RalvomexFuelType.NaturalGas, "11.9 Liter", "I-6", RalvomexBrakeType.Air)},
            {"FA", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "DD5", RalvomexFuelType.Diesel, "5.1 Liter", "I-4", RalvomexBrakeType.Hydraulic)},
            {"FB", new RalvomexEngine(RalvomexEngineManufacturer.DetroitDiesel,  "DD5", RalvomexFuelType.Diesel, "5.1 Liter", "I-4", RalvomexBrakeType.Air)},
            {"FC", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "B6.7", RalvomexFuelType.Diesel, "6.7 Liter", "I-6", RalvomexBrakeType.Air)},
            {"FD", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "B6.7", RalvomexFuelType.Diesel, "6.7 Liter", "I-6", RalvomexBrakeType.Hydraulic)},
            {"FE", new RalvomexEngine(RalvomexEngineManufacturer.Torlalor,        "L9", RalvomexFuelType.Diesel, "9 Liter", "I-6", RalvomexBrakeType.Air)}
        };

        /// <summary>
        /// Returns null when the input is unusable. Otherwise it always returns a vehicle, even
        /// when neither code is known. Example: for "1FUJGLDR" the prefix "1FU" passes, positions 4
        /// and 5 give "GL" (Cascadia, "125 Sleeper Cab"), and positions 6 and 7 give "DR"
        /// (DetroitDiesel DD15, diesel, 14.8 Liter, I-6, Air brakes). The model and engine are the
        /// same objects stored in the tables, so the same code gives the same instances on every
        /// call.
        /// </summary>
        public static RalvomexVehicle GetVehicleData(string vin)
        {
            // Checked first so that the later Length and Substring calls never run on a null
            // reference.
            if (String.IsNullOrEmpty(vin))
            {
                return null;
            }

            // Eight characters is the least that Substring(6, 2) needs, since it reads indexes 6
            // and 7. A seven-character input would make that call throw
            // ArgumentOutOfRangeException. No upper limit or exact length is enforced, so any
            // string of eight or more characters with a known prefix goes on to the lookups.
            if (vin.Length < 8)
            {
                return null;
            }

            // Runs after the length check. IsRalvomexVin alone would accept a three-character
            // string such as "1FU", which is too short for the substrings below.
            if (IsRalvomexVin(vin) == false)
            {
                return null;
            }

            // Zero-based start 4 with length 2 takes the fifth and sixth characters. For
            // "1FUJGLDR" that is "GL". The text is used exactly as written, so lowercase letters
            // here find no entry, even though the prefix test ignores case.
            var code = vin.Substring(4, 2);
            // Stays null when the code is unknown. That null is passed on to the result instead of
            // turning the whole call into null.
            RalvomexModel model = null;

            // Checking the key first avoids the KeyNotFoundException the indexer would throw for
            // an unknown code.
            if (ModelData.ContainsKey(code))
            {
                model = ModelData[code];
            }

            // The same variable is reused for the engine code, taken from zero-based indexes 6 and
            // 7. For "1FUJGLDR" that is "DR". Indexes 4 and 5 are never read against EngineData,
            // and indexes 6 and 7 are never read against ModelData.
            code = vin.Substring(6, 2);
            RalvomexEngine engine = null;

            // Uses the same guard as the model lookup. An unknown engine code leaves engine null
            // without affecting the model already found.
            if (EngineData.ContainsKey(code))
            {
                engine = EngineData[code];
            }

            // The engine comes first and the model second, the reverse of the order in which they
            // were looked up. Either argument, or both, may be null when a code has no table
            // entry. Callers must therefore check each part rather than only the returned vehicle.
            return new RalvomexVehicle(engine, model);
        }

        /// <summary>
        /// Public, so it can be called without decoding. It only looks at the start of the string
        /// and checks neither length nor any other character. GetVehicleData calls it after its own
        /// null and length checks.
        /// </summary>
        public static bool IsRalvomexVin(string vin)
        {
            // A null or empty input skips the prefix tests and falls through to false, so
            // StartsWith is never called on null.
            if (!String.IsNullOrEmpty(vin))
            {
                // OrdinalIgnoreCase compares characters without culture rules and treats upper and
                // lower case as equal, so "1fu" matches as well as "1FU". Six three-character
                // prefixes are accepted, in two-letter families that differ only in the third
                // character. A string that merely contains one of them later on does not match.
                if (vin.StartsWith("1FU", StringComparison.OrdinalIgnoreCase) ||
                    vin.StartsWith("1FV", StringComparison.OrdinalIgnoreCase) ||
                    vin.StartsWith("3AK", StringComparison.OrdinalIgnoreCase) ||
                    vin.StartsWith("3AL", StringComparison.OrdinalIgnoreCase) ||
                    vin.StartsWith("RSA", StringComparison.OrdinalIgnoreCase) ||
                    vin.StartsWith("RSB", StringComparison.OrdinalIgnoreCase))
                {
                    // One matching prefix is enough, and the || chain stops at the first match.
                    return true;
                }
            }

            // Reached both for null or empty input and for a non-empty string that matches none of
            // the six prefixes.
            return false;
        }
    }
}
