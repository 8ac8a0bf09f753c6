/*
 * Sends the registration ID, plus the operator, machine, company, partner, template, referrer and
 * manual fields from settings, to a generated WCF software service client in a single call.
 */
using System;
using System.Net.Http;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Dorvodor.Hds.Shell.Services;

class SoftwareWebService : ISoftwareWebService {
    const string RegRep = ",";

    readonly ILogService _log;

    public async Task<bool> InformSoftware(IDorvodorRegistrationService registrationService, ISettingsService settingsService) {
        var client = new Dorvodor.Hds.Shell.SoftwareServiceReference.SoftwareClient();
        try {
        await client.InputParametersAsync(
            registrationService.RegId,
            settingsService.OperatorID,
            settingsService.FirstName,
            settingsService.Lastname,
            settingsService.Username,

            settingsService.IpAddress,

            settingsService.Interface,
            settingsService.ComputerName,
            settingsService.WindowsVersion,
            settingsService.CompanyID,
            settingsService.CompanyName,
            settingsService.PartnerId,
            settingsService.PartnerName,
            settingsService.Template,

            settingsService.ReferrerUrl,

            settingsService.Manual1,
            settingsService.ManualText1,
            settingsService.Manual2,
            settingsService.ManualText2,
            settingsService.Manual3,
            settingsService.ManualText3);
        } catch {
            // A failed call aborts the client instead of closing it, because closing a faulted WCF
            // channel throws. The exception is then rethrown, so a failure never comes back as
            // false.
            client.Abort();
            throw;
        }
        // Closes the client only after the call succeeds; that is the only path that returns true.
        client.Close();
        return true;
    }
}
