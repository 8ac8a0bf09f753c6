using System.Collections.Generic;
using Dorvodor.Xvds;
using System;

namespace Dorvodor.Hds.Shell.Design
{
    /// <summary>
    /// This class implements a Design time instance of the XVDS datapoint.  It is NOT
    /// instantiable outside of the design environment as it serves no functional purpose.
    /// </summary>
	public class DesignXvdsDatapoint : IXvdsDatapoint
	{
        #region Private Members

        //================= IXvdsDatapoint Members Start ==============//
        private string alternateDescription;
        /// <summary>
        /// This and the other string fields stay null for the life of the instance, because their
        /// private setters are their only writers.
        /// </summary>
        private string alternateUnits;
        private string alternateUnitsNative;
        private string alternateValue;
        private IXvdsCategory category;
        private string englishUnits;
        private string englishUnitsNative;
        private string englishValue;
        private string englishValueMaximum;
        private string englishValueMinimum;
        /// <summary>
        /// One of only two fields that code outside the class can replace, through the public
        /// Enumerations setter.
        /// </summary>
        private List<DatapointEnum> enumerations;
        /// <summary>
        /// Reads as 0 for every instance, since the private Id setter is never called.
        /// </summary>
        private uint id;
        private bool isReadOnly;
        /// <summary>
        /// Stays false, so any consumer checking IsValidValue treats every design-time value as
        /// invalid.
        /// </summary>
        private bool isValidValue;
        private string longDescription;
        private string maximumValue;
        private string metricUnits;
        private string metricUnitsNative;
        private string metricValue;
        private string metricValueMaximum;
        private string metricValueMinimum;
        private string minimumValue;
        private string name;
        private string oemTag;
        private string rawValue;
        /// <summary>
        /// Both access levels, read and write, stay at the int default of 0.
        /// </summary>
        private int readAccessLevel;
        private string referenceUrl;
        private string shortDescription;
        /// <summary>
        /// Unsigned, so it can never go negative; it stays 0 here.
        /// </summary>
        private uint timestamp;
        private int udi;
        private string units;
        private string value;
        /// <summary>
        /// Holds the zero value of NotificationType, because it is never assigned.
        /// </summary>
        private NotificationType valueType;
        /// <summary>
        /// Stored on its own, not built from value and units, so it stays null even if those fields
        /// were set.
        /// </summary>
        private string valueWithUnit;
        private int writeAccessLevel;
        //================= IXvdsDatapoint Members End ==============//

        #endregion
        #region IXvdsDatapoint Members

        public string AlternateDescription
        {
            get
            {
                return this.alternateDescription;
            }
            // Private, like most setters here, so callers can read AlternateDescription but never
            // change it.
            private set
            {
                this.alternateDescription = value;
            }
        }

        public string AlternateUnits
        {
            get
            {
                return this.alternateUnits;
            }
            private set
            {
                this.alternateUnits = value;
            }
        }

        public string AlternateUnitsNative
        {
            get
            {
                return this.alternateUnitsNative;
            }
            private set
            {
                this.alternateUnitsNative = value;
            }
        }

        public string AlternateValue
        {
            get
            {
                return this.alternateValue;
            }
            private set
            {
                this.alternateValue = value;
            }
        }

        /// <summary>
        /// Returns null unless a category is assigned, and nothing outside the class can assign
        /// one.
        /// </summary>
        public IXvdsCategory Category
        {
            get
            {
                return this.category;
            }
            private set
            {
                this.category = value;
            }
        }

        public string EnglishUnits
        {
            get
            {
                return this.englishUnits;
            }
            private set
            {
                this.englishUnits = value;
            }
        }

        public string EnglishUnitsNative
        {
            get
            {
                return this.englishUnitsNative;
            }
            private set
            {
                this.englishUnitsNative = value;
            }
        }

        public string EnglishValue
        {
            get
            {
                return this.englishValue;
            }
            private set
            {
                this.englishValue = value;
            }
        }

        public string EnglishValueMaximum
        {
            get
            {
                return this.englishValueMaximum;
            }
            private set
            {
                this.englishValueMaximum = value;
            }
        }

        public string EnglishValueMinimum
        {
            get
            {
                return this.englishValueMinimum;
            }
            private set
            {
                this.englishValueMinimum = value;
            }
        }

        /// <summary>
        /// The getter hands back the stored List object itself. Adding or removing items through it
        /// changes this datapoint's list without the setter being called.
        /// </summary>
        public List<DatapointEnum> Enumerations
        {
            get
            {
                return this.enumerations;
            }
            // Takes any value, null included, with no copy or check, and the getter returns the
            // same reference.
            set
            {
                this.enumerations = value;
            }
        }

        public uint Id
        {
            get
            {
                return this.id;
            }
            private set
            {
                this.id = value;
            }
        }

        /// <summary>
        /// A public setter, so consumers can flag the design-time datapoint as read-only or
        /// writable; nothing else in the class reads the flag.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return this.isReadOnly;
            }
            set
            {
                this.isReadOnly = value;
            }
        }

        public bool IsValidValue
        {
            get
            {
                return this.isValidValue;
            }
            private set
            {
                this.isValidValue = value;
            }
        }

        public string LongDescription
        {
            get
            {
                return this.longDescription;
            }
            private set
            {
                this.longDescription = value;
            }
        }

        public string MaximumValue
        {
            get
            {
                return this.maximumValue;
            }
            private set
            {
                this.maximumValue = value;
            }
        }

        public string MetricUnits
        {
            get
            {
                return this.metricUnits;
            }
            private set
            {
                this.metricUnits = value;
            }
        }

        public string MetricUnitsNative
        {
            get
            {
                return this.metricUnitsNative;
            }
            private set
            {
                this.metricUnitsNative = value;
            }
        }

        public string MetricValue
        {
            get
            {
                return this.metricValue;
            }
            private set
            {
                this.metricValue = value;
            }
        }

        public string MetricValueMaximum
        {
            get
            {
                return this.metricValueMaximum;
            }
            private set
            {
                this.metricValueMaximum = value;
            }
        }

        public string MetricValueMinimum
        {
            get
            {
                return this.metricValueMinimum;
            }
            private set
            {
                this.metricValueMinimum = value;
            }
        }

        public string MinimumValue
        {
            get
            {
                return this.minimumValue;
            }
            private set
            {
                this.minimumValue = value;
            }
        }

        /// <summary>
        /// No field backs this property, so it has no setter, and default(IXvdsModule) is null for
        /// an interface type on every call.
        /// </summary>
        public IXvdsModule Module
        {
            get
            {
                return default(IXvdsModule);
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            private set
            {
                this.name = value;
            }
        }

        public string OemTag
        {
            get
            {
                return this.oemTag;
            }
            private set
            {
                this.oemTag = value;
            }
        }

        public string RawValue
        {
            get
            {
                return this.rawValue;
            }
            private set
            {
                this.rawValue = value;
            }
        }

        public int ReadAccessLevel
        {
            get
            {
                return this.readAccessLevel;
            }
            private set
            {
                this.readAccessLevel = value;
            }
        }

        public string ReferenceUrl
        {
            get
            {
                return this.referenceUrl;
            }
            private set
            {
                this.referenceUrl = value;
            }
        }

        public string ShortDescription
        {
            get
            {
                return this.shortDescription;
            }
            private set
            {
                this.shortDescription = value;
            }
        }

        /// <summary>
        /// A getter only, returning default(bool), so the datapoint always reads as not subscribed.
        /// </summary>
        public bool Subscribed
        {
            get
            {
                return default(bool);
            }
        }

        /// <summary>
        /// Unsigned, matching the uint timestamp field; with no caller of the private setter it
        /// stays 0.
        /// </summary>
        public uint Timestamp
        {
            get
            {
                return this.timestamp;
            }
            private set
            {
                this.timestamp = value;
            }
        }

        /// <summary>
        /// Signed int, unlike Id, which is uint.
        /// </summary>
        public int Udi
        {
            get
            {
                return this.udi;
            }
            private set
            {
                this.udi = value;
            }
        }

        /// <summary>
        /// Separate from EnglishUnits, MetricUnits and AlternateUnits. Nothing here copies one into
        /// another, so each must be set on its own.
        /// </summary>
        public string Units
        {
            get
            {
                return this.units;
            }
            private set
            {
                this.units = value;
            }
        }

        public string Value
        {
            get
            {
                return this.value;
            }
            private set
            {
                // The field shares the name of the setter's implicit value parameter. The this.
                // prefix is what makes the line store into the field; without it, the parameter
                // would be assigned to itself and the field would never change.
                this.value = value;
            }
        }

        public NotificationType ValueType
        {
            get
            {
                return this.valueType;
            }
            private set
            {
                this.valueType = value;
            }
        }

        /// <summary>
        /// A plain stored string, so Value and Units are never joined here to produce it.
        /// </summary>
        public string ValueWithUnit
        {
            get
            {
                return this.valueWithUnit;
            }
            private set
            {
                this.valueWithUnit = value;
            }
        }

        /// <summary>
        /// Like ReadAccessLevel, a private setter over an int field, so this always reads 0.
        /// </summary>
        public int WriteAccessLevel
        {
            get
            {
                return this.writeAccessLevel;
            }
            private set
            {
                this.writeAccessLevel = value;
            }
        }

        #endregion
	}
}
