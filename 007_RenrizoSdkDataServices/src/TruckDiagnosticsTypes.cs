namespace Renrizo.Sdk.DataServices
{
	/// <summary>
	/// Represents a truck diagnostics content type.
	/// </summary>
	public enum TruckDiagnosticsTypes
	{
		/// <summary>
		/// After repair content.
		/// </summary>
		AfterRepair,

		/// <summary>
		/// Connector content.
		/// </summary>
		Connector,

		/// <summary>
		/// Diagram content.
		/// </summary>
		Diagrams,

		/// <summary>
		/// Location content.
		/// </summary>
		Location,

		/// <summary>
		/// Operation content.
		/// </summary>
		Operation,

		/// <summary>
		/// Repair content.
		/// </summary>
		Repair,

		/// <summary>
		/// Reset content.
		/// </summary>
		Reset,

		/// <summary>
		/// Specification content.
		/// </summary>
		Specifications,

		/// <summary>
		/// Testing content.
		/// </summary>
		Testing,

		/// <summary>
		/// Subcircuit wiring diagram.
		/// </summary>
		WiringDiagram_subcircuit,

		/// <summary>
		/// System wiring diagram.
		/// </summary>
		WiringDiagram_system
	}
}
