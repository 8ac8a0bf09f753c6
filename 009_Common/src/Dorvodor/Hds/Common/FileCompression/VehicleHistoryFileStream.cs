/*
 * Wraps a single private read-only byte array, _chunk.
 */
namespace Dorvodor.Hds.Common.FileCompression
{
    public class VehicleHistoryFileStream
    {
        private readonly byte[] _chunk;
    }
}
