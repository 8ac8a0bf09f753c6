namespace Dorvodor.Hds.Shell.CylatoWebReference
{
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>The CylatoBinding operations the shell calls: the trial days of this machine and the report upload.</summary>
    public partial class CylatoService
    {
        private const string Ns = "http://www.vendor.example/etechws";

        [SoapDocumentMethod(Ns + "/TrialDaysRemaining", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public int TrialDaysRemaining(string machineId) => (int)this.Invoke("TrialDaysRemaining", new object[] { machineId })[0];

        [SoapDocumentMethod(Ns + "/SaveSummaryReport", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public string SaveSummaryReport(AuthValues auth, string fileName, [XmlElement(DataType = "base64Binary")] byte[] report) =>
            (string)this.Invoke("SaveSummaryReport", new object[] { auth, fileName, report })[0];
    }
}
