namespace Renrizo.Sdk.DataServices
{
	/// <summary>
	/// Represents a truck diagnostics relationship.
	/// </summary>
	public enum TruckDiagnosticsRelationships
	{
		/// <summary>
		/// Primary actionable component.
		/// </summary>
		primaryActionableComponent,

		/// <summary>
		/// Secondary actionable component.
		/// </summary>
		secondaryActionableComponent
	}
}
