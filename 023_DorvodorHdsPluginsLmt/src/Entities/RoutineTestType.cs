/*
 * Names the three kinds of routine test, with Procedural as the default zero value.
 */
namespace Dorvodor.Hds.Plugins.Lmt.Entities
{
    public enum RoutineTestType
    {
        Procedural,
        Enumeration,
        Numeric
    }
}
