/*
 * Flags for supported fault clearing kinds; AllBatch is 3 and AllIndividual is 12, so test single
 * bits with HasFlag.
 */
using System;

namespace Dorvodor.Xvds
{
    [Flags]
    public enum FaultClearingSupport
    {
        None = 0,
        BatchActive = 1,
        BatchInactive = 2,
        IndividualActive = 4,
        IndividualInactive = 8,
        AllBatch = BatchActive | BatchInactive,
        AllIndividual = IndividualActive | IndividualInactive,
    }
}
