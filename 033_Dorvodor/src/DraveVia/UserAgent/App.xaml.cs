namespace DraveVia.UserAgent
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        public static InstallerClient InstallerClient { get; } = new InstallerClient();
    }
}
