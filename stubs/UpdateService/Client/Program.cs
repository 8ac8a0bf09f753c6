// Stands in, under Mono, for the programs at the client end of the update service's pipe that don't run here:
// - without arguments, the user agent (033, a WPF window, which Mono can't run): it runs the user agent's
//   InstallerClient and prints each status the service sends;
// - with `INSTALL NAME PATH [ARGUMENTS]`, the program being updated: it asks for the install through 027's
//   InstallerClient, prints each status and ends once the install starts (that program is closed for it) or fails.
// Built as DorvodorUpdateAgent.exe, the name the service starts its user agent by; put it beside Dorvodor.UpdateService.exe.
using Dorvodor.UpdateService.Common;
using System;
using System.Threading;

namespace UpdateClient
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var done = new ManualResetEvent(false);
            EventHandler<Installer> print = (sender, e) =>
            {
                Console.WriteLine("{0} {1} {2} of {3} {4}", e.Status, e.Name, e.BytesDownloaded, e.DownloadSize, e.Error);
                if (args.Length > 2 && e.DownloadPath == args[2] && (e.Status == InstallerStatus.Installing || e.Status == InstallerStatus.InstallFailed || e.Status == InstallerStatus.NoUserAgent)) done.Set();
            };

            if (args.Length == 0)
            {
                var userAgent = new DraveVia.UserAgent.InstallerClient();
                userAgent.StatusChanged += print;
                userAgent.Start();
                Thread.Sleep(Timeout.Infinite);
            }

            using (var client = new Dorvodor.Registration.Api.InstallerClient())
            {
                client.StatusChanged += print;
                if (client.Start() == false)
                {
                    Console.WriteLine("The update service is not running.");
                    return 1;
                }

                client.Install(new Installer { Name = args[1], DownloadPath = args[2], Arguments = args.Length > 3 ? args[3] : null });
                done.WaitOne();
                return 0;
            }
        }
    }
}
