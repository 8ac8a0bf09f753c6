namespace Dorvodor.Registration.Api.SoftwareService
{
    using System.Web.Services.Protocols;

    public delegate void NotifyInstallCompletedEventHandler(object sender, NotifyInstallCompletedEventArgs e);
    public delegate void GetUpgradeCompletedEventHandler(object sender, GetUpgradeCompletedEventArgs e);
    public delegate void GetUpdateCompletedEventHandler(object sender, GetUpdateCompletedEventArgs e);
    public delegate void GetHelpMenuItemsCompletedEventHandler(object sender, GetHelpMenuItemsCompletedEventArgs e);

    /// <summary>The SoftwareSoap operations the update check calls.</summary>
    public partial class Software
    {
        [SoapDocumentMethod("http://www.dorvodor.com/GetUpgrade", RequestNamespace = "http://www.dorvodor.com/", ResponseNamespace = "http://www.dorvodor.com/")]
        public SoftwareUpgrade GetUpgrade(int AppId, int Major) => (SoftwareUpgrade)this.Invoke("GetUpgrade", new object[] { AppId, Major })[0];

        [SoapDocumentMethod("http://www.dorvodor.com/GetUpdate", RequestNamespace = "http://www.dorvodor.com/", ResponseNamespace = "http://www.dorvodor.com/")]
        public SoftwareUpdate GetUpdate(int AppId, int Major) => (SoftwareUpdate)this.Invoke("GetUpdate", new object[] { AppId, Major })[0];
    }
}
