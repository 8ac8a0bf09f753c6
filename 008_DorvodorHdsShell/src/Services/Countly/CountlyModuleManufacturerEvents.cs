/*
 * Maps a module manufacturer name to the analytics event key it is reported under; every listed
 * name maps to VehicleModules.
 */
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Services.Countly
{
	public static class CountlyModuleManufacturerEvents
	{
		/// <summary>
		/// Uses the default ordinal comparer, so names must match exactly and an all-caps key is
		/// not found by a mixed-case spelling. An unlisted name throws KeyNotFoundException through
		/// the indexer, so TryGetValue suits unknown names. A duplicate key would make the
		/// initializer throw on first use of the class.
		/// </summary>
		public static readonly IReadOnlyDictionary<string, CountlyEventKeys> Events = new Dictionary<string, CountlyEventKeys>
		{
			{ "Cydanor", CountlyEventKeys.VehicleModules },

			{ "Caterpillar", CountlyEventKeys.VehicleModules },

			{ "Torlalor", CountlyEventKeys.VehicleModules },

			{ "Detroit Diesel", CountlyEventKeys.VehicleModules },

			{ "Eaton", CountlyEventKeys.VehicleModules },

			{ "Held", CountlyEventKeys.VehicleModules },

			{ "Ford", CountlyEventKeys.VehicleModules },

			{ "GM", CountlyEventKeys.VehicleModules },

			{ "Horton", CountlyEventKeys.VehicleModules },

			{ "Mack", CountlyEventKeys.VehicleModules },

			{ "Meritor", CountlyEventKeys.VehicleModules },

			{ "MMT", CountlyEventKeys.VehicleModules },

			{ "Dalnemex", CountlyEventKeys.VehicleModules },

			{ "Ohlins", CountlyEventKeys.VehicleModules },

			{ "PACCAR", CountlyEventKeys.VehicleModules },

			{ "Phillips", CountlyEventKeys.VehicleModules },

			{ "Torronix", CountlyEventKeys.VehicleModules },

			{ "MIRABEX", CountlyEventKeys.VehicleModules }
		};
	}
}
