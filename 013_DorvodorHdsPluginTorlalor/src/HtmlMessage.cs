namespace Dorvodor.Hds.Plugin.Torlalor
{
    /// <summary>
    /// Asks the shell to show HTML under a title in its HTML message box (HtmlMessageBoxViewModel's Html and Title).
    /// </summary>
    public class HtmlMessage
    {
        public string Html { get; set; }

        public string Title { get; set; }
    }
}
