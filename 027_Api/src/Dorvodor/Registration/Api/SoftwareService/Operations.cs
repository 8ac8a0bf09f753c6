namespace Dorvodor.Registration.Api.SoftwareService
{
    using System.Web.Services.Protocols;

    public delegate void NotifyInstallCompletedEventHandler(object sender, NotifyInstallCompletedEventArgs e);
    public delegate void GetUpgradeCompletedEventHandler(object sender, GetUpgradeCompletedEventArgs e);
    public delegate void GetUpdateCompletedEventHandler(object sender, GetUpdateCompletedEventArgs e);
    public delegate void GetHelpMenuItemsCompletedEventHandler(object sender, GetHelpMenuItemsCompletedEventArgs e);

    /// <summary>The SoftwareSoap operations: the update check, the help menu and the install report.</summary>
    public partial class Software
    {
        [SoapDocumentMethod("http://www.dorvodor.com/GetUpgrade", RequestNamespace = "http://www.dorvodor.com/", ResponseNamespace = "http://www.dorvodor.com/")]
        public SoftwareUpgrade GetUpgrade(int AppId, int Major) => (SoftwareUpgrade)this.Invoke("GetUpgrade", new object[] { AppId, Major })[0];

        [SoapDocumentMethod("http://www.dorvodor.com/GetUpdate", RequestNamespace = "http://www.dorvodor.com/", ResponseNamespace = "http://www.dorvodor.com/")]
        public SoftwareUpdate GetUpdate(int AppId, int Major) => (SoftwareUpdate)this.Invoke("GetUpdate", new object[] { AppId, Major })[0];

        [SoapDocumentMethod("http://www.dorvodor.com/GetHelpMenuItems", RequestNamespace = "http://www.dorvodor.com/", ResponseNamespace = "http://www.dorvodor.com/")]
        public HelpMenuItem[] GetHelpMenuItems(int AppId) => (HelpMenuItem[])this.Invoke("GetHelpMenuItems", new object[] { AppId })[0];

        /// <summary>Reports an install of the product (key, tool, version) to the server.</summary>
        [SoapDocumentMethod("http://www.dorvodor.com/NotifyInstall", RequestNamespace = "http://www.dorvodor.com/", ResponseNamespace = "http://www.dorvodor.com/")]
        public bool NotifyInstall(string ProductKey, string ToolId, string InstalledVersion) => (bool)this.Invoke("NotifyInstall", new object[] { ProductKey, ToolId, InstalledVersion })[0];
    }
}
