/*
 * Abstract base whose subclasses supply a Path string.
 */
using System.IO;

namespace Dorvodor.Hds.Shell.Repositories
{
	public abstract class AbstractUndefinedParameterRepository
	{
		public abstract string Path { get; }
	}
}
