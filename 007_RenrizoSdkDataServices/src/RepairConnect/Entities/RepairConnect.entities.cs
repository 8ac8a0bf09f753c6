/*
 * Plain data holders that Newtonsoft.Json fills from and writes to camelCase JSON, with no logic
 * of their own. Vehicle choices nest three deep: VehicleQualifierOptions holds an array of
 * VehicleQualifierOption, each of which may carry VehicleSelections, which holds an array of name
 * and href pairs. VehicleConfigurations wraps an array of VehicleConfiguration records, and
 * TruckDiagnosticsTermsData wraps one terms object under the key "terms". Each JSON key comes from
 * its JsonProperty attribute, so C# property names can change freely but the attribute strings
 * must match the payload exactly.
 */
using Newtonsoft.Json;
namespace Renrizo.Sdk.DataServices.RepairConnect.Entities
{


	public class TruckDiagnosticsTermsData

	{

		private TruckDiagnosticsTerms terms;

		[JsonProperty("terms")]
		public TruckDiagnosticsTerms Terms { get => terms; set => terms = value; }

	}

	public class VehicleConfigurations

	{

		/// <summary>
		/// Null when the payload has no vehicleConfiguration key, while an empty JSON array gives a
		/// zero-length array, so callers must handle both.
		/// </summary>
		private VehicleConfiguration[] vehicleConfiguration;

		/// <summary>
		/// The property is called Configurations but the wire key is vehicleConfiguration, and only
		/// the attribute string decides what is read and written.
		/// </summary>
		[JsonProperty("vehicleConfiguration")]
		public VehicleConfiguration[] Configurations { get => vehicleConfiguration; set => vehicleConfiguration = value; }
	}

	public class VehicleQualifierOption

	{

		private string value;

		private string m1VehicleId;

		private string preferredSelection;

		/// <summary>
		/// Null when the payload gives this option no vehicleSelections object.
		/// </summary>
		private VehicleSelections vehicleSelections;

		/// <summary>
		/// The field is named value, so the setter must write this.value; a bare value = value
		/// would assign the parameter to itself and leave the field null.
		/// </summary>
		[JsonProperty("value")]
		public string Value { get => value; set => this.value = value; }

		[JsonProperty("m1VehicleId")]
		public string M1VehicleId { get => m1VehicleId; set => m1VehicleId = value; }

		[JsonProperty("preferredSelection")]
		public string PreferredSelection { get => preferredSelection; set => preferredSelection = value; }

		[JsonProperty("vehicleSelections")]
		public VehicleSelections VehicleSelections { get => vehicleSelections; set => vehicleSelections = value; }

	}

	public class VehicleQualifierOptions

	{

		/// <summary>
		/// Like the other wrapper arrays here, null when "option" is absent from the JSON.
		/// </summary>
		private VehicleQualifierOption[] option;

		[JsonProperty("option")]
		public VehicleQualifierOption[] Options { get => option; set => option = value; }

	}

	public class VehicleQualifiers

	{

		/// <summary>
		/// Every qualifier, year included, is kept as text and passes through exactly as sent; an
		/// absent key leaves its field null rather than empty.
		/// </summary>
		private string year;

		private string make;

		private string model;

		private string submodel;

		private string engine;

		private string fuelType;

		private string engineCode;

		private string bodyStyle;

		private string driveType;

		private string transferCaseType;

		private string transmissionControlType;

		private string transmissionCode;

		private string engineName;

		private string absName;

		private string transmissionName;

		private string country;

		[JsonProperty("year")]
		public string Year { get => year; set => year = value; }

		[JsonProperty("make")]
		public string Make { get => make; set => make = value; }

		[JsonProperty("model")]
		public string Model { get => model; set => model = value; }

		[JsonProperty("submodel")]
		public string Submodel { get => submodel; set => submodel = value; }

		[JsonProperty("engine")]
		public string Engine { get => engine; set => engine = value; }

		[JsonProperty("fuelType")]
		public string FuelType { get => fuelType; set => fuelType = value; }

		[JsonProperty("engineCode")]
		public string EngineCode { get => engineCode; set => engineCode = value; }

		[JsonProperty("bodyStyle")]
		public string BodyStyle { get => bodyStyle; set => bodyStyle = value; }

		[JsonProperty("driveType")]
		public string DriveType { get => driveType; set => driveType = value; }

		[JsonProperty("transferCaseType")]
		public string TransferCaseType { get => transferCaseType; set => transferCaseType = value; }

		[JsonProperty("transmissionControlType")]
		public string TransmissionControlType { get => transmissionControlType; set => transmissionControlType = value; }

		[JsonProperty("transmissionCode")]
		public string TransmissionCode { get => transmissionCode; set => transmissionCode = value; }

		[JsonProperty("engineName")]
		public string EngineName { get => engineName; set => engineName = value; }

		[JsonProperty("absName")]
		public string AbsName { get => absName; set => absName = value; }

		[JsonProperty("transmissionName")]
		public string TransmissionName { get => transmissionName; set => transmissionName = value; }

		[JsonProperty("country")]
		public string Country { get => country; set => country = value; }

	}

	public class VehicleSelection

	{

		private string name;

		private string href;

		[JsonProperty("name")]
		public string Name { get => name; set => name = value; }

		[JsonProperty("href")]
		public string Href { get => href; set => href = value; }

	}

	public class VehicleSelections

	{

		/// <summary>
		/// Null when the key is missing; each element pairs a name with an href string.
		/// </summary>
		private VehicleSelection[] vehicleSelection;

		[JsonProperty("vehicleSelection")]
		public VehicleSelection[] Selections { get => vehicleSelection; set => vehicleSelection = value; }

	}

	public class VehicleConfiguration

	{

		/// <summary>
		/// Unlike VehicleQualifiers.Year this is an int, so a missing year leaves 0, while a JSON
		/// null or a non-numeric string makes Newtonsoft.Json throw while reading the object.
		/// </summary>
		private int year;

		private string make;

		private string model;

		private string engineName;

		private string fuelType;

		private string country;

		private string m1VehicleId;

		/// <summary>
		/// Kept as the raw string from the payload; nothing here checks or resolves it.
		/// </summary>
		private string href;

		[JsonProperty("year")]
		public int Year { get => year; set => year = value; }

		[JsonProperty("make")]
		public string Make { get => make; set => make = value; }

		[JsonProperty("model")]
		public string Model { get => model; set => model = value; }

		[JsonProperty("engineName")]
		public string EngineName { get => engineName; set => engineName = value; }

		[JsonProperty("fuelType")]
		public string FuelType { get => fuelType; set => fuelType = value; }

		[JsonProperty("country")]
		public string Country { get => country; set => country = value; }

		[JsonProperty("m1VehicleId")]
		public string M1VehicleId { get => m1VehicleId; set => m1VehicleId = value; }

		[JsonProperty("href")]
		public string Href { get => href; set => href = value; }

	}

}
