/*
 * Export formats as single-bit values 1, 16 and 256, though the enum lacks [Flags].
 */
namespace Dorvodor.Xvds
{
    public enum ExportFormat
    {
        Rp1210 = 1,
        Can = 16,
        Scaled = 256,
    }
}
