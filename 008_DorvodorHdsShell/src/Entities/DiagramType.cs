/*
 * Names four kinds of diagram the shell tells apart.
 */
namespace Dorvodor.Hds.Shell.Entities
{
	public enum DiagramType
	{
		Locator,
		Connector,
		Subcircuit,
		System
	}
}
