/*
 * Fault notification support levels as codes 100 to 102; the default 0 matches no member.
 */
namespace Dorvodor.Xvds
{
    public enum FaultNotifySupport
    {
        FullSupport = 100,
        DtcTriggerSupport = 101,
        NoSupport = 102,
    }
}
