/*
 * Describes one datapoint of a module category: its descriptions, its current value in raw,
 * English, metric and alternate forms with units and limits, its access levels and its
 * subscription state. Most members are read-only, and the methods subscribe to the datapoint or
 * refresh its data.
 */
using System.Collections.Generic;

namespace Dorvodor.Xvds
{
    public interface IXvdsDatapoint
    {
        string AlternateDescription { get; }
        string AlternateUnits { get; }
        string AlternateUnitsNative { get; }
        string AlternateValue { get; }
        IXvdsCategory Category { get; }
        string EnglishUnits { get; }
        string EnglishUnitsNative { get; }
        string EnglishValue { get; }
        string EnglishValueMaximum { get; }
        string EnglishValueMinimum { get; }
        /// <summary>
        /// Enumerations and IsReadOnly are the only members a caller can set.
        /// </summary>
        List<DatapointEnum> Enumerations { get; set; }
        uint Id { get; }
        bool IsReadOnly { get; set; }
        bool IsValidValue { get; }
        string LongDescription { get; }
        string MaximumValue { get; }
        string MetricUnits { get; }
        string MetricUnitsNative { get; }
        string MetricValue { get; }
        string MetricValueMaximum { get; }
        string MetricValueMinimum { get; }
        string MinimumValue { get; }
        IXvdsModule Module { get; }
        string Name { get; }
        string OemTag { get; }
        string RawValue { get; }
        int ReadAccessLevel { get; }
        string ReferenceUrl { get; }
        string ShortDescription { get; }
        bool Subscribed { get; }
        uint Timestamp { get; }
        int Udi { get; }
        string Units { get; }
        string Value { get; }
        /// <summary>
        /// ValueType uses the same NotificationType enum as the reasonCode argument of
        /// IXvdsCallbacks.OnDatapointCallback.
        /// </summary>
        NotificationType ValueType { get; }
        string ValueWithUnit { get; }
        int WriteAccessLevel { get; }

        IList<IXvdsCategory> GetContainerCategories(XvdsCategoryType categoryType);
        bool Subscribe();
        bool Unsubscribe();
        /// <summary>
        /// The second overload also takes a UnitType, which the first does not let the caller
        /// choose.
        /// </summary>
        void UpdateAttributes(DatapointAttributes attributes);
        void UpdateAttributes(DatapointAttributes attributes, UnitType unitType);
        void UpdateDescriptions();
        void UpdateEnumerations();
    }
}
