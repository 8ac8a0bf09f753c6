/*
 * A configuration item that holds child items, so items form a tree.
 */
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Entities
{
	public interface ILmtConfigCategory : ILmtConfigItem
	{
		string ChildNodeName { get; }

		IList<ILmtConfigItem> Items { get; }
	}
}
