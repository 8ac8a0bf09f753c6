using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// Defines a single datum for a XVDS <see cref="XvdsDevice"/>
    /// </summary>
    public partial class XvdsDatapoint : IXvdsDatapoint, INotifyPropertyChanged
    {
        private readonly IXvdsModule module;
        private readonly IDeviceApi libraryInterface;
        private readonly IXvdsCategory category;

        private readonly uint id;

        private uint timestamp;

        private string rawValue;
        private string englishValue;
        private string metricValue;
        private string alternateValue;

        private string name;
        private string longDescription;
        private string shortDescription;
        private string alternateDescription;

        private string englishUnits;
        private string metricUnits;
        private string alternateUnits;

        private string englishUnitsNative;
        private string metricUnitsNative;
        private string alternateUnitsNative;

        private string englishValueMinimum;
        private string englishValueMaximum;
        private string metricValueMinimum;
        private string metricValueMaximum;

        private string referenceUrl;

        private int readAccessLevel;
        private int writeAccessLevel;

        private bool isReadOnly;

        private List<DatapointEnum> enumerations;

        private NotificationType valueType;

        private string oemTag;

        private int udi;

        /// <summary>
        /// Creates an instance of <see cref="XvdsDatapoint"/> for the given <paramref name="module"/>
        /// and <paramref name="libraryApi"/> (using the given <paramref name="datapointId"/>).
        /// </summary>
        /// <param name="module">The <see cref="IXvdsModule"/> parent for this datapoint.</param>
        /// <param name="libraryApi">The XVDS api.</param>
        /// <param name="datapointId">The datapoint ID for this datapoint.</param>
        internal XvdsDatapoint(IXvdsModule module, IDeviceApi libraryApi, uint datapointId)
        {
            this.module = module;
            this.enumerations = new List<DatapointEnum>();
            // A new datapoint counts as read-only until a ReadOnly attribute update reports
            // otherwise.
            this.isReadOnly = true;
            this.libraryInterface = libraryApi;
            this.id = datapointId;
        }

        /// <summary>
        /// Creates an instance of <see cref="XvdsDatapoint"/> for the given <paramref name="category"/>
        /// and <paramref name="libraryApi"/> (using the given <paramref name="datapointId"/>).
        /// </summary>
        /// <param name="category">The parent <see cref="IXvdsCategory"/> for this datapoint.</param>
        /// <param name="libraryApi">The XVDS api.</param>
        /// <param name="datapointId">The datapoint ID for this datapoint.</param>
        internal XvdsDatapoint(IXvdsCategory category, IDeviceApi libraryApi, uint datapointId)
        {
            // The module is taken from the category, so category must not be null. Module-based
            // equality and hashing then treat this datapoint like one built with that module
            // directly.
            this.module = category.Module;
            this.category = category;
            this.libraryInterface = libraryApi;
            this.enumerations = new List<DatapointEnum>();
            this.isReadOnly = true;
            this.id = datapointId;
        }

        /// <summary>
        /// Retrieves the <see cref="IXvdsModule"/> parent for this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public IXvdsModule Module => this.module;

        /// <summary>
        /// Retrieves the datapoint id uniquely identifying this datapoint within the parent module.
        /// </summary>
        public uint Id => this.id;

        /// <summary>
        /// Retrieves the datapoint name for this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public string Name => this.name;

        /// <summary>
        /// Retrieves the datapoint long description for this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public string LongDescription => this.longDescription;

        /// <summary>
        /// Retrieves the datapoint short description for this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public string ShortDescription => this.shortDescription;

        /// <summary>
        /// Retrieves the datapoint alternate description for this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public string AlternateDescription => this.alternateDescription;

        /// <summary>
        /// Retrieves the datapoint english minimum value for this <see cref="XvdsDatapoint"/> as a <see cref="string"/>.
        /// </summary>
        public string EnglishValueMinimum => this.englishValueMinimum;

        /// <summary>
        /// Retrieves the datapoint english maximum value for this <see cref="XvdsDatapoint"/> as a <see cref="string"/>.
        /// </summary>
        public string EnglishValueMaximum => this.englishValueMaximum;

        /// <summary>
        /// Retrieves the datapoint metric minimum value for this <see cref="XvdsDatapoint"/> as a <see cref="string"/>.
        /// </summary>
        public string MetricValueMinimum => this.metricValueMinimum;

        /// <summary>
        /// Retrieves the datapoint metric maximum value for this <see cref="XvdsDatapoint"/> as a <see cref="string"/>.
        /// </summary>
        public string MetricValueMaximum => this.metricValueMaximum;

        /// <summary>
        /// Retrieves the <see cref="string"/> of the measurement units for this <see cref="XvdsDatapoint"/> based on the current Module's <see cref="UnitType"/>.
        /// </summary>
        public string Units
        {
            get
            {
                var currentUnitType = this.module.UnitType;
                // Raw and unknown unit types have no unit text, so the result is empty for them.
                var currentUnit = currentUnitType switch
                {
                    UnitType.Metric => this.metricUnits,
                    UnitType.English => this.englishUnits,
                    UnitType.Alternate => this.alternateUnits,
                    _ => string.Empty,
                };
                // Null or whitespace-only units become an empty string, so callers never get null.
                // Other text is trimmed.
                if (string.IsNullOrWhiteSpace(currentUnit)) return string.Empty;
                var currentUnitTrimmed = currentUnit.Trim();

                return currentUnitTrimmed;
            }
        }

        /// <summary>
        /// Retrieves the <see cref="string"/> of the measurement units for this <see cref="XvdsDatapoint"/> in english.
        /// </summary>
        public string EnglishUnits
        {
            get => this.englishUnits;

            private set
            {
                if (SetField(ref this.englishUnits, value, nameof(this.EnglishUnits)))
                {
                    // Units is raised only when this system is the one Units currently reads from,
                    // because changes to the other systems' units do not change what Units
                    // returns.
                    if (this.Module.UnitType == UnitType.English)
                    {
                        // Notify listeners that we want to receive the Units property on this Datapoint
                        // since it just changed as a prerequisite of changing the EnglishUnits property
                        this.OnPropertyChanged(nameof(this.Units));
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the <see cref="string"/> of the measurement units in native format for this <see cref="XvdsDatapoint"/> in english.
        /// </summary>
        public string EnglishUnitsNative
        {
            get => this.englishUnitsNative;
            private set => SetField(ref this.englishUnitsNative, value, nameof(this.EnglishUnitsNative));
        }

        /// <summary>
        /// Retrieves the <see cref="string"/> of the measurement units for this <see cref="XvdsDatapoint"/> in metric.
        /// </summary>
        public string MetricUnits
        {
            get => this.metricUnits;

            private set
            {
                if (SetField(ref this.metricUnits, value, nameof(this.MetricUnits)))
                {
                    if (this.Module.UnitType == UnitType.Metric)
                    {
                        // Notify listeners that we want to receive the Units property on this Datapoint
                        // since it just changed as a prerequisite of changing the MetricUnits property
                        this.OnPropertyChanged(nameof(this.Units));
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the <see cref="string"/> of the measurement units in native format for this <see cref="XvdsDatapoint"/> in metric.
        /// </summary>
        public string MetricUnitsNative
        {
            get => this.metricUnitsNative;
            private set => SetField(ref this.metricUnitsNative, value, nameof(this.MetricUnitsNative));
        }

        /// <summary>
        /// Retrieves the <see cref="string"/> of the measurement units for this <see cref="XvdsDatapoint"/> in alternate.
        /// </summary>
        public string AlternateUnits
        {
            get => this.alternateUnits;

            private set
            {
                if (SetField(ref this.alternateUnits, value, nameof(this.AlternateUnits)))
                {
                    if (this.Module.UnitType == UnitType.Alternate)
                    {
                        // Notify listeners that we want to receive the Units property on this Datapoint
                        // since it just changed as a prerequisite of changing the AlternateUnits property
                        this.OnPropertyChanged(nameof(this.Units));
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the <see cref="string"/> of the measurement units in native format for this <see cref="XvdsDatapoint"/> as alternate.
        /// </summary>
        public string AlternateUnitsNative
        {
            get => this.alternateUnitsNative;
            private set => SetField(ref this.alternateUnitsNative, value, nameof(this.AlternateUnitsNative));
        }

        /// <summary>
        /// Retrieves the <see cref="uint"/> of when the datapoint was last updated.
        /// </summary>
        public uint Timestamp
        {
            get => this.timestamp;
            internal set => this.timestamp = value;
        }

        /// <summary>
        /// Retrieves the <see cref="string"/> of the raw value for this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public string RawValue
        {
            get => this.rawValue;

            internal set
            {
                if (SetField(ref this.rawValue, value, nameof(this.RawValue)))
                {
                    // Value and ValueWithUnit are derived from the active unit type, so they are
                    // raised only when this raw slot is the active one. Timestamp changes, by
                    // contrast, raise no event at all.
                    if (this.module.UnitType == UnitType.Raw)
                    {
                        this.OnPropertyChanged(nameof(this.Value));
                        this.OnPropertyChanged(nameof(this.ValueWithUnit));
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the <see cref="string"/> of the english value for this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public string EnglishValue
        {
            get => this.englishValue;

            internal set
            {
                if (SetField(ref this.englishValue, value, nameof(this.EnglishValue)))
                {
                    if (this.Module.UnitType == UnitType.English)
                    {
                        this.OnPropertyChanged(nameof(this.Value));
                        this.OnPropertyChanged(nameof(this.ValueWithUnit));
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the <see cref="string"/> of the metric value for this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public string MetricValue
        {
            get => this.metricValue;

            internal set
            {
                if (SetField(ref this.metricValue, value, nameof(this.MetricValue)))
                {
                    if (this.Module.UnitType == UnitType.Metric)
                    {
                        this.OnPropertyChanged(nameof(this.Value));
                        this.OnPropertyChanged(nameof(this.ValueWithUnit));
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the <see cref="string"/> of the alternate value for this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public string AlternateValue
        {
            get => this.alternateValue;
            internal set
            {
                if (SetField(ref this.alternateValue, value, nameof(this.AlternateValue)))
                {
                    if (this.Module.UnitType == UnitType.Alternate)
                    {
                        this.OnPropertyChanged(nameof(this.Value));
                        this.OnPropertyChanged(nameof(this.ValueWithUnit));
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the <see cref="string"/> of the value for this <see cref="XvdsDatapoint"/>
        /// represented in the current Module's <see cref="UnitType"/>.
        /// </summary>
        public string Value
        {
            get
            {
                var currentUnitType = this.module.UnitType;
                // Picks the stored string for the module's current unit type, read at every call.
                // Changing the module's unit type does not raise Value changes from this object.
                var currentValue = currentUnitType switch
                {
                    UnitType.Metric => this.metricValue,
                    UnitType.English => this.englishValue,
                    UnitType.Alternate => this.alternateValue,
                    UnitType.Raw => this.rawValue,
                    _ => string.Empty,
                };
                // Null or whitespace-only values become an empty string, and other values are
                // trimmed. For example, " 12.5 " becomes "12.5".
                if (string.IsNullOrWhiteSpace(currentValue)) return string.Empty;
                var currentValueTrimmed = currentValue.Trim();

                return currentValueTrimmed;
            }
        }

        /// <summary>
        /// Retrieves the <see cref="string"/> of the value for this <see cref="XvdsDatapoint"/> including the unit.
        /// </summary>
        /// <returns><see cref="string"/></returns>
        public string ValueWithUnit
        {
            get
            {
                var value = this.Value;
                // With a value type of NONE, the bare value is returned without a unit.
                if (this.valueType == NotificationType.NewValue) return value;

                if (this.IsValidValue)
                {
                    // The unit is appended only to valid values. For example, "12.5" with unit
                    // "psi" gives "12.5 psi", and the outer Trim drops the trailing space when the
                    // unit is empty.
                    return $"{value.Trim()} {this.Units}".Trim();
                }

                return value;
            }
        }

        /// <summary>
        /// Retrieves the <see cref="NotificationType"/> of the value for this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public NotificationType ValueType
        {
            get => this.valueType;
            internal set => this.valueType = value;
        }

        /// <summary>
        /// Retrieves the parent <see cref="IXvdsCategory"/> for this <see cref="XvdsDatapoint"/>. If
        /// the <see cref="XvdsDatapoint"/> belongs to a module directly (no container), this returns
        /// null. You should then call GetModuleCategories to get the Category for the datapoint.
        /// </summary>
        public IXvdsCategory Category => this.category;

        /// <summary>
        /// Retrieves the <see cref="string"/> of the maximum value for this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public string MaximumValue
        {
            get
            {
                var currentUnitType = this.module.UnitType;
                // Limits exist only for Metric and English. Alternate, Raw and any other type give
                // an empty string.
                var currentValue = currentUnitType switch
                {
                    UnitType.Metric => this.metricValueMaximum,
                    UnitType.English => this.englishValueMaximum,
                    _ => string.Empty
                };
                if (string.IsNullOrWhiteSpace(currentValue)) return string.Empty;
                var currentValueTrimmed = currentValue.Trim();

                return currentValueTrimmed;
            }
        }

        /// <summary>
        /// Retrieves the <see cref="string"/> of the minimum value for this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public string MinimumValue
        {
            get
            {
                var currentUnitType = this.module.UnitType;
                var currentValue = currentUnitType switch
                {
                    UnitType.Metric => this.metricValueMinimum,
                    UnitType.English => this.englishValueMinimum,
                    _ => string.Empty,
                };
                if (string.IsNullOrWhiteSpace(currentValue)) return string.Empty;
                var currentValueTrimmed = currentValue.Trim();

                return currentValueTrimmed;
            }
        }

        /// <summary>
        /// Retrieves the <see cref="string"/> of the reference URL for this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public string ReferenceUrl => this.referenceUrl;

        /// <summary>
        /// Retrieves an <see cref="int"/> read access level for this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public int ReadAccessLevel => this.readAccessLevel;

        /// <summary>
        /// Retrieves an <see cref="int"/> write access level for this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public int WriteAccessLevel => this.writeAccessLevel;

        /// <summary>
        /// Retrieves an <see cref="bool"/> indicating whether this <see cref="XvdsDatapoint"/> is subscribed.
        /// </summary>
        public bool Subscribed => this.module.SubscribedDatapoints.Contains(this);

        /// <summary>
        /// Retrieves a <see cref="List{DatapointEnum}"/> of enumerated items for this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public List<DatapointEnum> Enumerations
        {
            get => this.enumerations;
            set => this.enumerations = value;
        }

        /// <summary>
        /// Retrieves a <see cref="bool"/> indicating if this <see cref="XvdsDatapoint"/> is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get => this.isReadOnly;
            set => this.isReadOnly = value;
        }

        /// <summary>
        /// Retrieves a <see cref="bool"/> indicating if this <see cref="XvdsDatapoint"/> is a valid value.
        /// </summary>
        public bool IsValidValue
        {
            get
            {
                var currValue = this.Value;
                // Empty values and the exact lowercase strings "unavailable" and "n/a" count as
                // invalid. The comparison is case-sensitive, so "N/A" counts as valid.
                if (string.IsNullOrWhiteSpace(currValue) || currValue == "unavailable") return false;
                if (currValue == "n/a")
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Retrieves or sets a <see cref="string"/> representing the OEM tag.
        /// </summary>
        public string OemTag
        {
            get => this.oemTag;
            internal set => this.oemTag = value;
        }

        /// <summary>
        /// Retrieves or sets an <see cref="int"/> representing the UDI (User Defined Identifier).
        /// </summary>
        public int Udi
        {
            get => this.udi;
            private set => this.udi = value;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">
        /// The object to compare with the current object.
        /// </param>
        /// <filterpriority>2</filterpriority>
        [ExcludeFromCodeCoverage]
        public override bool Equals(object obj)
        {
            // Delegates to the == operator, so this matches Equals(XvdsDatapoint) and GetHashCode:
            // module plus id.
            if (obj is not XvdsDatapoint datapoint) return false;
            return this == datapoint;
        }

        /// <summary>
        /// Determines whether the specified <see cref="XvdsDatapoint"/> is equal to the current <see cref="XvdsDatapoint"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        [ExcludeFromCodeCoverage]
        public bool Equals(XvdsDatapoint datapoint)
        {
            // This == resolves to the user-defined operator, which handles null before any member
            // access.
            if (datapoint == null) return false;
            return this.module == datapoint.module &&
                this.id == datapoint.id;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        [ExcludeFromCodeCoverage]
        public override int GetHashCode()
        {
            // The hash uses the same two inputs as equality, the module's device id and the
            // datapoint id, so equal datapoints always hash alike. For example, device id 2 and id
            // 5 give (2 << 19) ^ 5 = 1048576 ^ 5 = 1048581. The shift is on an int, so high bits
            // of the device id are lost, and a datapoint without a module hashes to its id alone.
            return (this.module == null) ? (int)this.id : (this.module.Handle << 19) ^ (int)this.id;
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents the current <see cref="XvdsDatapoint"/>.
        /// </summary>
        /// <returns><see cref="string"/></returns>
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            // This dereferences the module, so it throws if the module is null, even though
            // GetHashCode allows a null module.
            return $"{this.Timestamp}: {this.module.Name} {this.id}. {this.longDescription}";
        }

        /// <summary>
        /// Retrieves a <see cref="IList{IXvdsCategory}"/> of <see cref="IXvdsCategory"/> containers for this <see cref="XvdsDatapoint"/>.
        /// </summary>
        /// <param name="categoryType">The <see cref="XvdsCategoryType"/> of the categories to return.</param>
        public IList<IXvdsCategory> GetContainerCategories(XvdsCategoryType categoryType)
        {
            var result = new List<IXvdsCategory>();
            // The first call uses a one-element buffer. If the library reports a too-small buffer,
            // count holds the required size and the call is repeated once with that size.
            short count = 1;
            var ids = new int[count];
            var code = this.libraryInterface.GetDatapointContainerIds(this.module.Handle, this.id, ids, ref count);
            if (code == (short)XvdsResult.ErrorBufferSize)
            {
                // Too many categories for the buffer, reallocate with the reported count
                ids = new int[count];
                code = this.libraryInterface.GetDatapointContainerIds(this.module.Handle, this.id, ids, ref count);
            }

            // Any nonzero result from either call, including a second too-small result, yields an
            // empty list rather than an exception.
            if (code != 0)
            {
                return result;
            }

            if (count == 0) return result;

            // Every element of ids is visited, including any slots the library left at 0 when it
            // returned fewer ids than the buffer holds. Ids that do not resolve to a category, or
            // that resolve to a category of another type, are skipped.
            foreach (var containerId in ids)
            {
                var con = this.module.GetCategoryById(containerId);
                if (con != null && con.Type == categoryType)
                {
                    result.Add(con);
                }
            }
            return result;
        }

        /// <summary>
        /// Changes the subscription state for this datapoint to subscribed for the duration of
        /// the parent module's data request loop.
        /// </summary>
        /// <returns>True if the call to the API succeeded, false otherwise.</returns>
        public bool Subscribe()
        {
            // The call goes through the module, wrapped in a one-element array, so the module's
            // batch path and subscription bookkeeping are applied to this datapoint too.
            return this.module.SubscribeDatapoints(new[] { this });
        }

        /// <summary>
        /// Changes the subscription state for this datapoint to unsubscribed for the
        /// duration of the parent bus's data request loop.
        /// </summary>
        /// <returns>True if the call to the API succeeded, false otherwise.</returns>
        public bool Unsubscribe()
        {
            return this.module.UnsubscribeDatapoints(new[] { this });
        }

        /// <summary>
        /// Updates the attributes on this <see cref="XvdsDatapoint"/>.
        /// </summary>
        /// <param name="attributes"><see cref="DatapointAttributes"/> flags specifying what needs updates.</param>
        public void UpdateAttributes(DatapointAttributes attributes)
        {
            this.UpdateAttributes(attributes, this.module.UnitType);
        }

        /// <summary>
        /// Updates the attributes on this <see cref="XvdsDatapoint"/>.
        /// </summary>
        /// <param name="attributes"><see cref="DatapointAttributes"/> flags specifying what needs updates.</param>
        /// <param name="unitType"><see cref="UnitType"/> specifying what <see cref="UnitType"/> data to return.</param>
        public void UpdateAttributes(DatapointAttributes attributes, UnitType unitType)
        {
            // One 128-character buffer is shared by every attribute read in this method. Each read
            // overwrites it, so its text is copied out right after each successful call.
            var dataHolder = new StringBuilder(128);
            var length = 0;

            if ((attributes & DatapointAttributes.Value) == DatapointAttributes.Value)
            {
                // Only Raw asks the library for raw data; every other unit type reads the native
                // form of the value attribute.
                var valueResult = (ReturnType)(unitType == UnitType.Raw ? ReturnType.Raw : ReturnType.Formatted);
                if (this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.Value, valueResult, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
                {
                    var value = dataHolder.ToString();
                    // The value is stored in the slot for the unitType argument, which can differ
                    // from the module's current unit type. In that case no Value or ValueWithUnit
                    // change is raised, because those setters compare against the module's
                    // setting.
                    switch (unitType)
                    {
                        case UnitType.Metric:
                            this.MetricValue = value;
                            break;
                        case UnitType.English:
                            this.EnglishValue = value;
                            break;
                        case UnitType.Alternate:
                            this.AlternateValue = value;
                            break;
                        case UnitType.Raw:
                            this.RawValue = value;
                            break;
                    }
                }
            }

            // Each block below runs only if its flag is set and the library call returns 0. On
            // failure the earlier value is kept, so a failed read never blanks a field.
            if ((attributes & DatapointAttributes.EnglishValue) == DatapointAttributes.EnglishValue &&
                this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.EnglishValue, ReturnType.Formatted, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
            {
                this.EnglishValue = dataHolder.ToString();
            }

            if ((attributes & DatapointAttributes.MetricValue) == DatapointAttributes.MetricValue &&
                this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.MetricValue, ReturnType.Formatted, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
            {
                this.MetricValue = dataHolder.ToString();
            }

            if ((attributes & DatapointAttributes.AlternateValue) == DatapointAttributes.AlternateValue &&
                this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.AltValue, ReturnType.Formatted, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
            {
                this.AlternateValue = dataHolder.ToString();
            }

            if ((attributes & DatapointAttributes.Units) == DatapointAttributes.Units &&
                this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.Unit, ReturnType.Formatted, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
            {
                var unitsStr = dataHolder.ToString();
                var unitsAsParsedBySapi = unitsStr;
                // These two placeholder strings are stored as an empty unit so that Units and
                // ValueWithUnit print no unit text. The native property keeps the text exactly as
                // received.
                if (unitsAsParsedBySapi == "XXXX" || unitsAsParsedBySapi == "----")
                {
                    unitsAsParsedBySapi = string.Empty;
                }

                // Unlike the value block above, this block picks the target from the module's
                // current unit type, not the unitType argument. For Raw or any other type, the
                // units read here are discarded.
                switch (this.module.UnitType)
                {
                    case UnitType.Metric:
                        this.MetricUnits = unitsAsParsedBySapi;
                        this.MetricUnitsNative = unitsStr;
                        break;
                    case UnitType.English:
                        this.EnglishUnits = unitsAsParsedBySapi;
                        this.EnglishUnitsNative = unitsStr;
                        break;
                    case UnitType.Alternate:
                        this.AlternateUnits = unitsAsParsedBySapi;
                        this.AlternateUnitsNative = unitsStr;
                        break;
                }
            }

            // The per-system unit flags below apply the same placeholder rule as the Units block.
            // The native text is set first and the display unit is derived from it.
            if ((attributes & DatapointAttributes.EnglishUnits) == DatapointAttributes.EnglishUnits &&
                this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.EnglishUnit, ReturnType.Formatted, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
            {
                this.EnglishUnitsNative = dataHolder.ToString();
                if (this.EnglishUnitsNative == "XXXX" || this.EnglishUnitsNative == "----")
                {
                    this.EnglishUnits = string.Empty;
                }
                else
                {
                    this.EnglishUnits = this.EnglishUnitsNative;
                }
            }

            if ((attributes & DatapointAttributes.MetricUnits) == DatapointAttributes.MetricUnits &&
                this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.MetricUnit, ReturnType.Formatted, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
            {
                this.MetricUnitsNative = dataHolder.ToString();
                if (this.MetricUnitsNative == "XXXX" || this.MetricUnitsNative == "----")
                {
                    this.MetricUnits = string.Empty;
                }
                else
                {
                    this.MetricUnits = this.MetricUnitsNative;
                }
            }

            if ((attributes & DatapointAttributes.AlternateUnits) == DatapointAttributes.AlternateUnits &&
                this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.AltUnit, ReturnType.Formatted, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
            {
                this.AlternateUnitsNative = dataHolder.ToString();
                if (this.AlternateUnitsNative == "XXXX" || this.AlternateUnitsNative == "----")
                {
                    this.AlternateUnits = string.Empty;
                }
                else
                {
                    this.AlternateUnits = this.AlternateUnitsNative;
                }
            }

            // Limits are written straight to the fields, so no change notification is raised for
            // them or for MinimumValue and MaximumValue.
            if ((attributes & DatapointAttributes.MinEnglishValue) == DatapointAttributes.MinEnglishValue &&
                this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.EnglishValueMinimum, ReturnType.Formatted, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
            {
                this.englishValueMinimum = dataHolder.ToString();
            }

            if ((attributes & DatapointAttributes.MaxEnglishValue) == DatapointAttributes.MaxEnglishValue &&
                this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.EnglishValueMaximum, ReturnType.Formatted, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
            {
                this.englishValueMaximum = dataHolder.ToString();
            }

            if ((attributes & DatapointAttributes.MinMetricValue) == DatapointAttributes.MinMetricValue &&
                this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.MetricValueMinimum, ReturnType.Formatted, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
            {
                this.metricValueMinimum = dataHolder.ToString();
            }

            if ((attributes & DatapointAttributes.MaxMetricValue) == DatapointAttributes.MaxMetricValue &&
                this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.MetricValueMaximum, ReturnType.Formatted, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
            {
                this.metricValueMaximum = dataHolder.ToString();
            }

            if ((attributes & DatapointAttributes.ReadAccessLevel) == DatapointAttributes.ReadAccessLevel &&
                this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.ReadAccessLevel, ReturnType.Formatted, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
            {
                var readAccessLevel = dataHolder.ToString();
                // Text that does not parse as an int leaves the earlier access level in place. All
                // exceptions from parsing are swallowed.
                try
                {
                    this.readAccessLevel = int.Parse(readAccessLevel);
                }
                catch (Exception) { }
            }

            if ((attributes & DatapointAttributes.WriteAccessLevel) == DatapointAttributes.WriteAccessLevel &&
                this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.WriteAccessLevel, ReturnType.Formatted, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
            {
                var writeAccessLevel = dataHolder.ToString();
                try
                {
                    this.writeAccessLevel = int.Parse(writeAccessLevel);
                }
                catch (Exception) { }
            }

            if ((attributes & DatapointAttributes.ReferenceUrl) == DatapointAttributes.ReferenceUrl &&
                this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.ReferenceUrl, ReturnType.Formatted, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
            {
                this.referenceUrl = dataHolder.ToString();
            }

            if ((attributes & DatapointAttributes.ReadOnly) == DatapointAttributes.ReadOnly &&
                this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.ReadOnly, ReturnType.Formatted, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
            {
                var isReadOnly = dataHolder.ToString();
                // Any integer other than 0 means read-only. Only FormatException is caught here,
                // so an out-of-range number such as one past int.MaxValue raises OverflowException
                // to the caller.
                try
                {
                    var isReadOnlyInt = int.Parse(isReadOnly, CultureInfo.InvariantCulture);
                    this.isReadOnly = Convert.ToBoolean(isReadOnlyInt);
                }
                catch (FormatException) { }
            }

            if ((attributes & DatapointAttributes.OemTag) == DatapointAttributes.OemTag &&
                this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.OemTag, ReturnType.Formatted, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
            {
                this.OemTag = dataHolder.ToString();
            }

            if ((attributes & DatapointAttributes.Udi) == DatapointAttributes.Udi &&
                this.libraryInterface.GetValue(this.module.Handle, this.id, XvdsTime.CurrentTime, XvdsAttribute.Udi, ReturnType.Formatted, dataHolder, (short)dataHolder.Capacity, ref length) == 0)
            {
                var strUdi = dataHolder.ToString();
                // TryParse leaves the UDI unchanged when the text is not an int. The field is set
                // directly, so no notification is raised.
                if (int.TryParse(strUdi, out var udi)) this.udi = udi;
            }
        }

        /// <summary>
        /// Updates the descriptions on this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public void UpdateDescriptions()
        {
            // All three description reads share strName, so the name stored is whatever the last
            // call left there. Return codes are ignored: after a failed read, the description
            // becomes the holder's text, which may be empty.
            var length = (short)128;
            string strName = null;
            var longDescriptionHolder = new StringBuilder(128);
            var shortDescriptionHolder = new StringBuilder(128);
            var alternateDescriptionHolder = new StringBuilder(128);

            this.libraryInterface.GetDescription(this.module.Handle, this.id, DescriptionType.Short, shortDescriptionHolder, (short)shortDescriptionHolder.Capacity, ref strName, length);
            this.libraryInterface.GetDescription(this.module.Handle, this.id, DescriptionType.Long, longDescriptionHolder, (short)longDescriptionHolder.Capacity, ref strName, length);
            this.libraryInterface.GetDescription(this.module.Handle, this.id, DescriptionType.Alternate, alternateDescriptionHolder, (short)alternateDescriptionHolder.Capacity, ref strName, length);

            this.name = strName;
            this.shortDescription = shortDescriptionHolder.ToString();
            this.longDescription = longDescriptionHolder.ToString();
            this.alternateDescription = alternateDescriptionHolder.ToString();
        }

        /// <summary>
        /// Updates the enumerations on this <see cref="XvdsDatapoint"/>.
        /// </summary>
        public void UpdateEnumerations()
        {
            var dataHolder = new StringBuilder(128);
            string strValue = null;
            short count = 0;
            short value = 0;
            int enumValue = 0;
            int enumDescValue = 0;
            int enumData = 0;

            // The list is cleared first, so after any failure below it holds only the entries read
            // before that point. It never keeps stale entries from an earlier update.
            this.enumerations.Clear();

            if (this.libraryInterface.GetEnumerationsCount(this.module.Handle, this.id, ref count) != 0)
            {
                return;
            }

            // A count of 0 leaves the list empty.
            if (count == 0) return;

            for (short i = 0; i < count; i++)
            {
                if (this.libraryInterface.GetEnumerationValue(this.module.Handle, this.id, i, ref value) != 0)
                {
                    return;
                }

                // A group with no entries ends the whole update, not just this group, so later
                // groups are not read.
                if (value == 0) return;

                for (short j = 0; j < value; j++)
                {
                    // Each entry needs two successful calls, one for its data and one for its long
                    // description looked up by description id. Either failure stops the update
                    // with the entries gathered so far.
                    if (this.libraryInterface.GetEnumeration(this.module.Handle, this.id, i, j, ref enumValue, ref enumDescValue, ref enumData, ref strValue) != 0)
                    {
                        return;
                    }

                    if (this.libraryInterface.GetDescription(this.module.Handle, enumDescValue, DescriptionType.Long, dataHolder, (short)dataHolder.Capacity) != 0)
                    {
                        return;
                    }

                    // Entries are appended in group order, then in entry order within each group.
                    var datapointEnum = new DatapointEnum(dataHolder.ToString(), enumValue, enumDescValue, enumData);
                    this.enumerations.Add(datapointEnum);
                }
            }
        }

        /// <summary>
        /// Determines whether the the first specified <see cref="XvdsDatapoint"/> matches the second specified <see cref="XvdsDatapoint"/>.
        /// </summary>
        /// <returns>
        /// True if objects are equal; otherwise, false.
        /// </returns>
        /// <param name="datapoint1">
        /// The first <see cref="XvdsDatapoint"/> to compare.
        /// </param>
        /// <param name="datapoint2">
        /// The second <see cref="XvdsDatapoint"/> to compare.
        /// </param>
        /// <filterpriority>3</filterpriority>
        public static bool operator ==(XvdsDatapoint datapoint1, XvdsDatapoint datapoint2)
        {
            // Two null references compare equal and a single null compares unequal, so this
            // operator never dereferences null.
            if (datapoint1 is null && datapoint2 is null) return true;
            else if (datapoint1 is null || datapoint2 is null) return false;
            // Equality means the same module instance by reference plus the same id. Cached
            // strings, values and timestamps play no part.
            return datapoint1.module == datapoint2.module &&
                datapoint1.id == datapoint2.id;
        }

        /// <summary>
        /// Determines whether the the first specified object does not match the second specified <see cref="XvdsDatapoint"/>.
        /// </summary>
        /// <returns>
        /// False if objects are equal; otherwise True.
        /// </returns>
        /// <param name="datapoint1">
        /// The first <see cref="XvdsDatapoint"/> to compare.
        /// </param>
        /// <param name="datapoint2">
        /// The second <see cref="XvdsDatapoint"/> to compare.
        /// </param>
        /// <filterpriority>3</filterpriority>
        public static bool operator !=(XvdsDatapoint datapoint1, XvdsDatapoint datapoint2)
        {
            return !(datapoint1 == datapoint2);
        }

        #region Notify Property Changed Implementation

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies the given <paramref name="propertyName"/> subscribers that the property
        /// has changed.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The event is invoked only when at least one handler is attached; with none attached
            // the call does nothing.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Sets the given <paramref name="field"/> to the new <paramref name="value"/> if the
        /// existing value doesn't equal the new value and then fires off the <see cref="OnPropertyChanged"/>
        /// using the given <paramref name="propertyName"/>.
        /// </summary>
        /// <typeparam name="T">The type of the field.</typeparam>
        /// <param name="field">The field to update.</param>
        /// <param name="value">The new value.</param>
        /// <param name="propertyName">The name of the property to notify.</param>
        /// <returns>True if the value changed; otherwise false.</returns>
        protected bool SetField<T>(ref T field, T value, string propertyName)
        {
            // Uses the default comparer for T; for strings this is ordinal content equality, so
            // setting the same text again raises no event and returns false. Callers use the
            // return value to decide whether to raise the derived Value, ValueWithUnit or Units
            // events.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;

            // The field is assigned before the event is raised, so handlers that read the property
            // back see the new value.
            field = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }

        #endregion
    }
}
