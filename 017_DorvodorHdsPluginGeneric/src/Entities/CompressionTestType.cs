/*
 * Lists the compression and cylinder test kinds, numbered in declaration order from zero.
 */
namespace Dorvodor.Hds.Plugin.Generic.Entities
{
    public enum CompressionTestType
    {
        RelativeCompression,
        CylinderContribution,
        CylinderBalancing,
        CylinderCompression,
        PaccarCylinderContribution,
        FordMisfire,
    }
}
