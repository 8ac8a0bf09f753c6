// The tests' own way to make the repair-information stand-in's account paid (stubs/RepairInfo itself has only
// ended subscriptions), linked into each test project that needs repair content.
using System;
using System.Collections.Generic;

internal static class RepairInfoAccount
{
    private static readonly Dictionary<string, DateTime> SubscriptionEnds = (Dictionary<string, DateTime>)typeof(RepairInfo.RepairInfoServer).Assembly.GetType("RepairInfo.RestData").GetField("SubscriptionEnds").GetValue(null);
    private static readonly DateTime Ended = SubscriptionEnds["ACC-1001"];

    /// <summary>Makes the stand-in's account paid, or ended again.</summary>
    public static void SetPaid(bool paid) => SubscriptionEnds["ACC-1001"] = paid ? DateTime.UtcNow.AddYears(1) : Ended;
}
