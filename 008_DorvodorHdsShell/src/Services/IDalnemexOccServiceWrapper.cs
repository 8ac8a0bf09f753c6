/*
 * Submits a VHR given by file path, blocking or as a Task, and returns a string.
 */
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Dorvodor.Hds.Shell.Services
{
	public interface IDalnemexOccServiceWrapper
	{
		string SubmitVhr(string path);

		Task<string> SubmitVhrAsync(string path);
	}
}
