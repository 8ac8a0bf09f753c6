namespace Dorvodor.Hds.Shell.Services {
    public class LmtConfigService : ILmtConfigService {
        /// <summary>
        /// Get-only auto-property with no initializer shown, so it stays null unless a constructor
        /// sets it.
        /// </summary>
        public string FileName { get; }
    }
}
