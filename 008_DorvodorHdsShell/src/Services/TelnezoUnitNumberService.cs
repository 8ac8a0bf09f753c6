/*
 * Reads and writes unit numbers per VIN through the repository, and checks candidate unit numbers
 * against fixed bounds of 1 to 20 characters.
 */
namespace Dorvodor.Hds.Shell.Services {
    using Dorvodor.Hds.Shell.Repositories;

    public class TelnezoUnitNumberService : IUnitNumberService {
        readonly ILogService _log;
        readonly IUnitNumberRepository _repository;

        public int MinimumLength { get; }

        public int MaximumLength { get; }

        public TelnezoUnitNumberService(ILogService log, IUnitNumberRepository repository)
        {
            _log = log;
            _repository = repository;
            MinimumLength = 1;
            MaximumLength = 20;
        }

        public string GetUnitNumber(string vin) => _repository.GetUnitNumber(vin);

        public void SetUnitNumber(string vin, string unitNumber) => _repository.SetUnitNumber(vin, unitNumber);

        /// <summary>
        /// Letters, digits, spaces and dashes, between the length bounds.
        /// </summary>
        public Dorvodor.Hds.Shell.Models.UnitNumberStatus GetStatus(string unitNumber)
        {
            // Checks run in order and the first failure wins: null or whitespace-only is Empty,
            // then the length bounds apply, then each character is checked. For example, "TRK
            // 12-A" is Valid, "TRK_12" has InvalidCharacters, and 21 characters is TooLong.
            // char.IsLetterOrDigit also accepts non-ASCII letters and digits.
            if (string.IsNullOrWhiteSpace(unitNumber)) return Dorvodor.Hds.Shell.Models.UnitNumberStatus.Empty;
            if (unitNumber.Length < MinimumLength) return Dorvodor.Hds.Shell.Models.UnitNumberStatus.TooShort;
            if (unitNumber.Length > MaximumLength) return Dorvodor.Hds.Shell.Models.UnitNumberStatus.TooLong;
            foreach (var c in unitNumber)
                if (!char.IsLetterOrDigit(c) && c != ' ' && c != '-') return Dorvodor.Hds.Shell.Models.UnitNumberStatus.InvalidCharacters;
            return Dorvodor.Hds.Shell.Models.UnitNumberStatus.Valid;
        }
    }
}
