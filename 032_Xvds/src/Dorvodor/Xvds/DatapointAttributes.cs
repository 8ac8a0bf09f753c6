/*
 * Bit flags choosing which datapoint attributes to handle; ValueWithUnits and AccessLevels are
 * preset pairs of single bits.
 */
using System;

namespace Dorvodor.Xvds
{
    [Flags]
    public enum DatapointAttributes
    {
        None = 0,
        Value = 1,
        Units = 2,
        MinEnglishValue = 4,
        MaxEnglishValue = 8,
        MinMetricValue = 16,
        MaxMetricValue = 32,
        ReadAccessLevel = 64,
        WriteAccessLevel = 128,
        ReferenceUrl = 256,
        EnglishUnits = 512,
        MetricUnits = 1024,
        AlternateUnits = 2048,
        EnglishValue = 4096,
        MetricValue = 8192,
        AlternateValue = 16384,
        ReadOnly = 32768,
        OemTag = 65536,
        Udi = 131072,
        ValueWithUnits = Value | Units,
        AccessLevels = ReadAccessLevel | WriteAccessLevel,
        Description = 262144,
        /// <summary>
        /// All is 524287, or 2^19 - 1, so it sets bits 0 through 18, every single-bit member up to
        /// Description (262144).
        /// </summary>
        All = 524287,
    }
}
