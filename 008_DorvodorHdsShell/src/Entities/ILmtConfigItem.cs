/*
 * Base for configuration tree nodes: a description and a category flag.
 */
namespace Dorvodor.Hds.Shell.Entities
{
	public interface ILmtConfigItem
	{
		string Description { get; }

		bool IsCategory { get; }
	}
}
