/*
 * Declares IAppConfigReaderWriter's get-only FileName, which can be set only during construction.
 */
using Dorvodor.Hds.Shell.Services;

class AppConfigReaderWriter : IAppConfigReaderWriter
{
    #region Properties

    public string FileName { get; }
    #endregion
}
