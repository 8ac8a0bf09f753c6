namespace Dorvodor.Hds.Shell.Services {
    using Dorvodor.Hds.Shell.Repositories;

    public class TelnezoUnitNumberService : IUnitNumberService {
        readonly ILogService _log;
        readonly IUnitNumberRepository _repository;

        /// <summary>
        /// Get-only with no initializer shown; both are 0 unless a constructor assigns them.
        /// </summary>
        public int MinimumLength { get; }

        public int MaximumLength { get; }
    }
}
