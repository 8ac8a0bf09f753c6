/*
 * Which sections to print: live data, faults, or both.
 */
namespace Dorvodor.Hds.Shell.Entities
{
	public enum PrintReportType
	{
		LiveAndFault,
		Live,
		Fault
	}
}
