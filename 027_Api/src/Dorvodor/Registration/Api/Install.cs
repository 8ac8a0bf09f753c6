namespace Dorvodor.Registration.Api
{
    /// <summary>
    /// Class used to install software.
    /// </summary>
    internal static class Install
    {
        private const string ZIP = ".zip";
    }
}
