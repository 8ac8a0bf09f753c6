/*
 * Pairs a PrintDocument with the number of copies to print for one job.
 */
using System.Drawing.Printing;

internal class PrintSession
{
	public PrintDocument Document { get; set; }

	public int Copies { get; set; }
}
