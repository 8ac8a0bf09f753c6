/*
 * Numbers extended test commands; its only member is fixed at 105.
 */
namespace Dorvodor.Hds.Plugins.Lmt.Entities
{
    public enum LmtExtendedTestCommands
    {
        StartLabelSet = 105
    }
}
