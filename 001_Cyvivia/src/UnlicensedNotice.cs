/// <summary>
/// A notice window for an unlicensed library: it sets the title, a message naming dllName, the
/// partner prompt and a site query string.
/// </summary>
internal class UnlicensedNotice : NoticeWindowBase
{
    public UnlicensedNotice(string dllName)
    {
        Title = "Not licensed";
        LicenseText = string.Format("The current application is using an unlicensed version of {0}!", dllName);
        PartnerName = "Please obtain a valid license from";

        WebSite = string.Format("?source={0}_not_licensed", ProductInfo.ProductName);
    }
}
