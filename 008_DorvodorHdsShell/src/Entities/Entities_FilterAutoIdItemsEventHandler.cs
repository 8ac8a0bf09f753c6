/*
 * Sender-and-arguments handler shape carrying a FilterAutoIdItemsEventArgs.
 */
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Entities
{
	public delegate void FilterAutoIdItemsEventHandler(object sender, FilterAutoIdItemsEventArgs e);
}
