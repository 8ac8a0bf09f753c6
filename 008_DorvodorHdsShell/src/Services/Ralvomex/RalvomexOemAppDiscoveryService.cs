using System;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Dorvodor.Hds.Shell.Entities.Ralvomex;
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Hds.Shell.Models.Ralvomex;
using Dorvodor.Hds.Shell.RalvomexCylatoServiceReference;

namespace Dorvodor.Hds.Shell.Services.Ralvomex
{
    /// <summary>
    /// Asks the TSS service which Ralvomex applications the organization has: registers this computer with its serial number
    /// and suite, lists the organization's applications not yet installed here, and reports those installed.
    /// </summary>
    public class RalvomexOemAppDiscoveryService : IRalvomexOemAppDiscoveryService
    {
        public const string TssUrl = "https://tss.vendor.example/TSS.svc";

        private readonly IRalvomexConfigurationService ralvomexConfigurationService;
        private readonly IRalvomexOemAppUpdateService ralvomexOemAppUpdateService;
        private readonly ILogService logService;
        private readonly string url;
        private readonly Func<string> computerId;

        public RalvomexOemAppDiscoveryService(IRalvomexConfigurationService ralvomexConfigurationService, IRalvomexOemAppUpdateService ralvomexOemAppUpdateService, ILogService logService)
            : this(ralvomexConfigurationService, ralvomexOemAppUpdateService, logService, TssUrl, MachineId.GetMachineId)
        {
        }

        internal RalvomexOemAppDiscoveryService(IRalvomexConfigurationService ralvomexConfigurationService, IRalvomexOemAppUpdateService ralvomexOemAppUpdateService, ILogService logService, string url, Func<string> computerId)
        {
            this.ralvomexConfigurationService = ralvomexConfigurationService;
            this.ralvomexOemAppUpdateService = ralvomexOemAppUpdateService;
            this.logService = logService;
            this.url = url;
            this.computerId = computerId;
        }

        public Task DiscoverAsync()
        {
            return Task.Run(() => Discover());
        }

        private void Discover()
        {
            var config = ralvomexConfigurationService.Config;
            if (!ralvomexConfigurationService.IsRalvomexConfig())
            {
                return;
            }
            var factory = new ChannelFactory<ITSS>(new BasicHttpBinding(url.StartsWith("https") ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None), new EndpointAddress(url));
            try
            {
                var tss = factory.CreateChannel();
                var computer = computerId();
                tss.SetComputerId(computer, config.UserEnteredSerialNumber ?? config.MachineSerialNumber, config.SuiteId);
                var response = tss.GetTSSApps(new GetTSSAppsRequest { OrgId = config.OrgId, SupportLevel = 0 });
                var apps = ralvomexOemAppUpdateService.AvailableApps;
                lock (ralvomexOemAppUpdateService)
                {
                    foreach (var item in (response.TSSApps ?? new TSSAppItem[0]).Where(i => apps.All(a => a.Id != i.ProductNumber)))
                    {
                        var license = config.Licenses?.FirstOrDefault(l => l.ProductNumber == item.ProductNumber);
                        apps.Add(new RalvomexApplicationModel
                        {
                            Id = item.ProductNumber, Name = item.AppName, Version = item.AppVersion, DisplayVersion = item.DisplayVersion,
                            RegistrationRequired = item.RegRequired, Status = RalvomexApplicationStatus.None,
                            RegistrationKey = license?.ProductKey, RegistrationKey2 = license?.ProductKey2, OrderNumber = license?.OrderNumber,
                            LicenseExpirationDate = license?.ExpirationDate ?? default(DateTime), RegistrationWindowText = license?.RegistrationWindowText,
                            ParentApp = apps.FirstOrDefault(a => a.Id == item.ParentProductNumber)
                        });
                    }
                }
                tss.SetInstalledTSSApps(config.OrgId, computer, apps.Where(a => a.IsInstalled).Select(a => new TSSInstalledApp { AppId = a.Id, AppVersion = a.Version }).ToArray());
                factory.Close();
            }
            catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException)
            {
                logService.WriteError("Ralvomex application discovery failed", ex);
                factory.Abort();
            }
        }
    }
}
