/*
 * Entry point: hands a single InstallerService to ServiceBase.Run, which then runs it under the
 * service control manager.
 */
using System.ServiceProcess;

namespace Dorvodor.UpdateService
{
    static class Program
    {
        static void Main()
        {
            ServiceBase.Run(new ServiceBase[]
            {
                new InstallerService()
            });
        }
    }
}
