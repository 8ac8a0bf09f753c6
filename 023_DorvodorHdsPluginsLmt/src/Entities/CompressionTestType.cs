/*
 * Selects the compression test variant, with RelativeCompression as the default zero value.
 */
namespace Dorvodor.Hds.Plugins.Lmt.Entities
{
    public enum CompressionTestType
    {
        RelativeCompression,
        CylinderContribution
    }
}
