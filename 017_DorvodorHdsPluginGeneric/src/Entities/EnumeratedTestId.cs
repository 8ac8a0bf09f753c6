/*
 * Names two test identifiers by their fixed numeric ids.
 */
namespace Dorvodor.Hds.Plugin.Generic.Entities
{
    public enum EnumeratedTestId
    {
        ScrDefPressureBuild = 14,
        ResetDPFDataGM = 105,
    }
}
