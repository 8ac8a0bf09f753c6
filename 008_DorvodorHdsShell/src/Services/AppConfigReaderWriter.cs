namespace Dorvodor.Hds.Shell.Services
{
    class AppConfigReaderWriter : IAppConfigReaderWriter
    {
        public string FileName {get;}
    }
}
