using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Entities.DdecReports
{
	/// <summary>
	/// DataFilesClass contains structure for deserialization of DataFile.csx.
	/// </summary>
	[System.Serializable]
	[XmlRoot(ElementName="DataFiles")]
	public class DataFiles 
	{
		/// <summary>
		/// Gets or sets the DataFile.csx filepath.
		/// </summary>
		private string filePath;

		/// <summary>
		/// Gets or sets the XML object.
		/// </summary>
		public DataFile XmlObject
		{
			// No Xml attribute renames this member, so the serializer maps it to a child element
			// named XmlObject under the DataFiles root.
			get;
			set;
		}

		/// <summary>
		/// Stores Data File.
		/// </summary>
		public class DataFile 
		{
			/// <summary>
			/// Gets or sets the parameters for trip activity.
			/// </summary>
			[XmlArray("TripActivity")]
			public List<Parameter> TripParameters { get; set; }

			/// <summary>
			/// Gets or sets the parameters for configuration.
			/// </summary>
			[XmlArray("Configuration")]
			public List<Parameter> Configuration { get; set; }

			/// <summary>
			/// Gets or sets Header.
			/// </summary>
			[XmlArray("Header")]
			public List<Parameter> Header { get; set; }

			/// <summary>
			/// Gets or sets Life to Date.
			/// </summary>
			[XmlArray("LifeToDate")]
			public List<Parameter> LifeToDate { get; set; }

			/// <summary>
			/// Gets or sets the monthly activities.
			/// </summary>
			[System.Xml.Serialization.XmlElementAttribute("MonthlyActivity")]
			public List<MonthlyActivityClass> MonthlyActivity { get; set; }

			/// <summary>
			/// Gets or sets the percent of trip time in speed and rpm.
			/// </summary>
			[System.Xml.Serialization.XmlElement("PercentOfTripTimeInSpeedAndRPMTable")]
			public List<EngineRpmRow> PercentOfTripTimeInSpeedAndRpmTable { get; set; }

			/// <summary>
			/// Gets or sets the percent of trip time in load and rpm.
			/// </summary>
			[System.Xml.Serialization.XmlElement("PercentOfTripTimeInLoadAndRPMTable")]
			public List<EngineRpmRow> PercentOfTripTimeInLoadAndRpmTable { get; set; }

			/// <summary>
			/// Gets or sets the percent of trip time in over speed and over rev bands vehicle speed.
			/// </summary>
			[System.Xml.Serialization.XmlArray("PercentOfTripTimeInOverSpeedAndOverRevBandsVehicleSpeed")]
			[System.Xml.Serialization.XmlArrayItemAttribute("Percent")]
			public List<PercentVehicleSpeed> PercentOfTripTimeInOverSpeedAndOverRevBandsVehicleSpeed { get; set; }

			/// <summary>
			/// Gets or sets the Percentage of trip time in over speed and over rev bands engine speed.
			/// </summary>
			[System.Xml.Serialization.XmlArray("PercentOfTripTimeInOverSpeedAndOverRevBandsEngineSpeed")]
			[System.Xml.Serialization.XmlArrayItemAttribute("Percent")]
			public List<PercentVehicleSpeed> PercentOfTripTimeInOverSpeedAndOverRevBandsEngineSpeed { get; set; }

			/// <summary>
			/// Gets or sets the diagnostic records.
			/// </summary>
			[System.Xml.Serialization.XmlArray("DiagnosticRecords")]
			[System.Xml.Serialization.XmlArrayItemAttribute("Record")]
			public List<DiagnosticRecord> DiagnosticRecords { get; set; }

			/// <summary>
			/// Gets or sets the hard brake data.
			/// </summary>
			[System.Xml.Serialization.XmlArray("HardBrake")]
			[System.Xml.Serialization.XmlArrayItemAttribute("Page")]
			public List<DataPage> HardBrake { get; set; }

			/// <summary>
			/// Gets or sets the last stop data.
			/// </summary>
			[System.Xml.Serialization.XmlArray("LastStop")]
			[System.Xml.Serialization.XmlArrayItemAttribute("Page")]
			public List<DataPage> LastStop { get; set; }
		}

		/// <summary>
		/// Holds the Data Record Data.
		/// </summary>
		public class DataPage
		{
			/// <summary>
			/// Gets or sets the DataPage time.
			/// </summary>
			[System.Xml.Serialization.XmlElement("Time")]
			public Parameter Time { get; set; }

			/// <summary>
			/// Gets or sets the DataPage odometer.
			/// </summary>
			[System.Xml.Serialization.XmlElement("Odometer")]
			public Parameter Odometer { get; set; }

			/// <summary>
			/// Gets or sets the Data Page record rows.
			/// </summary>
			[System.Xml.Serialization.XmlElement("Row")]
			public List<DiagnosticRow> Rows { get; set; }
		}

		/// <summary>
		/// Stores the Engine Rpm Data.
		/// </summary>
		public class EngineRpmRow
		{
			/// <summary>
			/// Gets or sets the Engine Rpm Row properties.
			/// </summary>
			[System.Xml.Serialization.XmlElement("Row")]
			public List<PercentRow> Rows { get; set; }
		}

		/// <summary>
		/// Store engine percents.
		/// </summary>
		public class PercentRow
		{
			/// <summary>
			/// Gets or sets the EngineRpmValue.
			/// </summary>
			[System.Xml.Serialization.XmlAttributeAttribute("EngineRPM")]
			public string EngineRpmValue { get; set; }

			/// <summary>
			/// Gets or sets the percent vehicle speed.
			/// </summary>
			[System.Xml.Serialization.XmlElement("Percent")]
			public List<PercentVehicleSpeed> Items { get; set; }

			/// <summary>
			/// Gets or sets the total value.
			/// </summary>
			[System.Xml.Serialization.XmlElement("Total")]
			public string TotalValue { get; set; }
		}

		/// <summary>
		/// Store percent vehicle speed.
		/// </summary>
		public class PercentVehicleSpeed
		{
			/// <summary>
			/// Gets or sets the value.
			/// </summary>
			[System.Xml.Serialization.XmlText]
			public string Value { get; set; }

			/// <summary>
			/// Gets or sets the speed.
			/// </summary>
			[System.Xml.Serialization.XmlAttributeAttribute("VehicleSpeed")]
			public string VehicleSpeed { get; set; }

			/// <summary>
			/// Gets or sets the engine speed.
			/// </summary>
			[System.Xml.Serialization.XmlAttributeAttribute("EngineSpeed")]
			public string EngineSpeed { get; set; }

			/// <summary>
			/// Gets the description.
			/// </summary>
			[XmlIgnore]
			public string Description {
				// Returns the VehicleSpeed attribute when it is present, otherwise EngineSpeed,
				// otherwise an empty string. This lets the same class serve both the vehicle-speed
				// and the engine-speed band lists. Only presence matters, so an empty VehicleSpeed
				// attribute still wins over EngineSpeed.
				get {
				   // A null check rather than an empty-string check, because a missing attribute
				   // leaves the property null after deserialization.
				   if (VehicleSpeed != null) {
				       return VehicleSpeed;
				   } else if (EngineSpeed != null) {
				       // Reached only when VehicleSpeed is absent, so a row that carries both
				       // attributes always reports the vehicle speed.
				       return EngineSpeed;
				   } else { return string.Empty; }
				}
			}
		}

		/// <summary>
		/// Monthliy Activity Type Class.
		/// </summary>
		public class MonthlyActivityClass
		{
			/// <summary>
			/// Gets or sets the monthly activities table.
			/// </summary>
			[System.Xml.Serialization.XmlElement("Parameter")]
			public List<Parameter> Items { get; set; }
		}

		/// <summary>
		/// Data File Parameter class.
		/// </summary>
		public class Parameter
		{
			/// <summary>
			/// Gets or sets the value.
			/// </summary>
			[XmlText]
			public string Value { get; set; }

			/// <summary>
			/// Gets or sets the parameter name.
			/// </summary>
			[XmlAttribute("Name")]
			public string ParameterName { get; set; }

			/// <summary>
			/// Gets or sets the unit.
			/// </summary>
			[XmlAttribute("Unit")]
			public string Unit { get; set; }
		}

		/// <summary>
		/// Store a a diagnostic record.
		/// </summary>
		public class DiagnosticRecord
		{
			/// <summary>
			/// Gets or sets the diagnostic code.
			/// </summary>
			[System.Xml.Serialization.XmlElement("DiagCode")]
			public Parameter DiagCode { get; set; }

			/// <summary>
			/// Gets or sets the spn that the diag code is thrown on.
			/// </summary>
			[System.Xml.Serialization.XmlElement("SPN")]
			public Parameter Spn { get; set; }

			/// <summary>
			/// Gets or sets the failmode identifier..
			/// </summary>
			[System.Xml.Serialization.XmlElement("FMI")]
			public Parameter Fmi { get; set; }

			/// <summary>
			/// Gets or sets the error description.
			/// </summary>
			[System.Xml.Serialization.XmlElement("Description")]
			public Parameter Description { get; set; }

			/// <summary>
			/// Gets or sets the diagnostic timestamp.
			/// </summary>
			[System.Xml.Serialization.XmlElement("DiagTime")]
			public Parameter DiagTime { get; set; }

			/// <summary>
			/// Gets or sets the diagnostic record items.
			/// </summary>
			[System.Xml.Serialization.XmlElement("Row")]
			public List<DiagnosticRow> Items { get; set; }
		}

		/// <summary>
		/// Diagnostic Row Item.
		/// </summary>
		public class DiagnosticRow
		{
			/// <summary>
			/// Backing value for BrakeType.
			/// </summary>
			private ItemChoiceType brakeItem;

			/// <summary>
			/// Backing value for ClutchType.
			/// </summary>
			private ItemChoiceType clutchItem;

			/// <summary>
			/// Gets or sets the Time.
			/// </summary>
			[XmlElement("Time")]
			public Parameter Time { get; set; }

			/// <summary>
			/// Gets or sets the vehicle speed parameters.
			/// </summary>
			[XmlElement("VehicleSpeed")]
			public Parameter VehicleSpeed { get; set; }

			/// <summary>
			/// Gets or sets the engine speed parameters.
			/// </summary>
			[XmlElement("EngineSpeed")]
			public Parameter EngineSpeed { get; set; }

			/// <summary>
			/// Gets or sets the boost pressure parameters.
			/// </summary>
			[XmlElement("BoostPress")]
			public Parameter BoostPress { get; set; }

			/// <summary>
			/// Gets or sets the oil pressure parameters.
			/// </summary>
			[XmlElement("OilPress")]
			public Parameter OilPress { get; set; }

			/// <summary>
			/// Gets or sets the fuel pressure parameters.
			/// </summary>
			[XmlElement("FuelPress")]
			public Parameter FuelPress { get; set; }

			/// <summary>
			/// Gets or sets the coolant temp parameters.
			/// </summary>
			[XmlElement("CoolantTemp")]
			public Parameter CoolantTemp { get; set; }

			/// <summary>
			/// Gets or sets the oil temperature parameters.
			/// </summary>
			[XmlElement("OilTemp")]
			public Parameter OilTemp { get; set; }

			/// <summary>
			/// Gets or sets the fuel temperature parameters.
			/// </summary>
			[XmlElement("FuelTemp")]
			public Parameter FuelTemp { get; set; }

			/// <summary>
			/// Gets or sets the engine load parameters.
			/// </summary>
			[XmlElement("EngineLoad")]
			public Parameter EngineLoad { get; set; }

			/// <summary>
			/// Gets or sets the Throttle parameters.
			/// </summary>
			[XmlElement("Throttle")]
			public Parameter Throttle { get; set; }

			/// <summary>
			/// Gets or sets the engine brake parameters.
			/// </summary>
			[XmlElement("EngBrake")]
			public Parameter EngBrake { get; set; }

			/// <summary>
			/// Gets or sets the cruise activity parameters.
			/// </summary>
			[XmlElement("Cruise")]
			public Parameter Cruise { get; set; }

			/// <summary>
			/// Gets or sets the accelerator pedal position parameters.
			/// </summary>
			[XmlElement("AccelSwitch")]
			public Parameter AccelSwitch { get; set; }

			/// <summary>
			/// Gets or sets the break switch parameters.
			/// </summary>
			[XmlChoiceIdentifier("BrakeItem")]
			[XmlElement("BrakeSwitch")]
			[XmlElement("Brake")]
			public Parameter BrakeSwitch { get; set; }

			/// <summary>
			/// Gets or sets the brake switch item choice type.
			/// </summary>
			[XmlIgnore]
			public ItemChoiceType BrakeItem
			{
				// XmlChoiceIdentifier on BrakeSwitch names this member. On read it records whether
				// the value came from a BrakeSwitch or a Brake element. On write its value picks
				// which of the two element names is emitted. The enum member names must match
				// those element names exactly.
				get { return this.brakeItem; }
				// Defaults to ItemChoiceType.BrakeSwitch (value 0) until the serializer or a
				// caller sets it.
				set { this.brakeItem = value; }
			}

			/// <summary>
			/// Gets or sets the clutch switch parameters.
			/// </summary>
			[XmlChoiceIdentifier("ClutchItem")]
			[XmlElement("ClutchSwitch")]
			[XmlElement("Clutch")]
			public Parameter ClutchSwitch { get; set; }

			/// <summary>
			/// Gets or sets the clutch switch item choice type.
			/// </summary>
			[XmlIgnore]
			public ItemChoiceType ClutchItem
			{
				// Same role as BrakeItem for the ClutchSwitch or Clutch element. Because of the
				// choice identifier, it must hold ClutchSwitch or Clutch whenever ClutchSwitch is
				// written.
				get { return this.clutchItem; }
				// The field starts at enum value 0, which is BrakeSwitch, so a row built in code
				// needs this set explicitly before it is serialized.
				set { this.clutchItem = value; }
			}

			/// <summary>
			/// Gets or sets the DiagCode parameters.
			/// </summary>
			[XmlElement("DiagCode")]
			public Parameter DiagCode { get; set; }
		}

		/// <summary>
		/// Data Types of the Brake and Clutch Switches
		/// </summary>
		[XmlTypeAttribute(IncludeInSchema = false)]
		public enum ItemChoiceType
		{
			/// <summary>
			/// Gets or sets the brake switch.
			/// </summary>
			BrakeSwitch,

			/// <summary>
			/// Gets or sets the brake.
			/// </summary>
			Brake,

			/// <summary>
			/// Gets or sets the clutch switch.
			/// </summary>
			ClutchSwitch,

			/// <summary>
			/// Gets or sets the clutch.
			/// </summary>
			Clutch,
		}
	}
}
