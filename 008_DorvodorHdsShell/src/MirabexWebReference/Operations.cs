namespace Dorvodor.Hds.Shell.MirabexWebReference
{
    using System.Web.Services.Protocols;

    /// <summary>The MirabexBinding operations the shell calls: a product key's status and its release.</summary>
    public partial class MirabexService
    {
        private const string Ns = "http://www.vendor.example/wabcows";

        [SoapDocumentMethod(Ns + "/getProductKeyStatus", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public status getProductKeyStatus(string productKey) => (status)this.Invoke("getProductKeyStatus", new object[] { productKey })[0];

        [SoapDocumentMethod(Ns + "/releaseProductKey", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool releaseProductKey(string productKey) => (bool)this.Invoke("releaseProductKey", new object[] { productKey })[0];
    }
}
