/*
 * Declares unit-number lookup and storage keyed by VIN; the partial class keeps them in a
 * dictionary, together with a file name and a one-byte separator.
 */
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.UnitNumber
{
    public interface IUnitNumberRepository
    {
        string GetUnitNumber(string vin);

        void SetUnitNumber(string vin, string unitNumber);
    }

    public partial class UnitNumberRepository : IUnitNumberRepository
    {
        private readonly byte[] SEPARATOR = { 0xA9 };
        private Dictionary<string, string> unitNumbers;
        private string filename;
    }
}
