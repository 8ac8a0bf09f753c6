/*
 * General test commands, numbered 300 and 301 in declared order.
 */
namespace Dorvodor.Hds.Plugins.Lmt.Entities
{
    public enum LmtTestCommand
    {
        SetTestDatapoint = 300,
        SetTestStoppable
    }
}
