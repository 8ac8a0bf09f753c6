/*
 * Numeric command codes for injector datapoint display (240–241) and code validate, read, write
 * and reset (250–253).
 */
namespace Dorvodor.Hds.Plugin.Ralvomex.Model
{
    public enum InjectorCodeCommand
    {
        ShowIscDatapoints = 240,
        ShowPirDatapoints = 241,
        ValidateInjectorCode = 250,
        ReadCodes = 251,
        WriteCodes = 252,
        ResetLearnedValues = 253,
    }
}
