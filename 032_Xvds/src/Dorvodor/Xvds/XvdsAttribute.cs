namespace Dorvodor.Xvds
{
    /// <summary>
    /// Identifies a specific attribute to be returned by an <see cref="IXvdsDatapoint"/> instance.
    /// </summary>
    /// <remarks>As with other constants specified in the <see cref="XvdsSignals"/> interface, attributes that
    /// end in HIGH, ... LOW typically apply to datapoints that are attached to gauges in the user interface
    /// and have specific gauge attributes embedded in the return value.
    /// </remarks>
    public enum XvdsAttribute
    {
        /// <summary>
        /// The string in the native unit type that is used for the current value.
        /// </summary>
        Unit = 1,
        /// <summary>
        /// The string in English units that is used for the english value.
        /// </summary>
        EnglishUnit = 2,
        /// <summary>
        /// The string in Metric units that is used for the metric value.
        /// </summary>
        MetricUnit = 3,
        /// <summary>
        /// The string in alternative units that is used for the alternative value.
        /// </summary>
        AltUnit = 4,
        /// <summary>
        /// Indicates whether the datapoint may be reprogrammed (<see cref="XvdsResult.Success"/>) 
        /// or not (<see cref="XvdsResult.Failure"/>).
        /// </summary>
        Reprogrammable = 5,
        ///<summary>
        ///Gets or sets the address mode of the ECU.
        ///</summary>
        AddressMode = 6,
        /// <summary>
        /// Gets or sets the numeric identifier associated with a datapoint or module.
        /// </summary>
        NumericIdentifier = 7,
        /// <summary>
        /// Gets or sets a value indicating whether the datapoint or module has been disabled in the current application 
        /// (0 indicates that the datapoint is enabled; 1 indicates that the datapoint is disabled).
        /// </summary>
        Disabled = 8,
        /// <summary>
        /// Gets the native value of the datapoint, as defined by the <see cref="IXvdsDatapoint"/> instance.
        /// </summary>
        Value = 9,
        /// <summary>
        /// Gets the high native value of the datapoint, as defined by the <see cref="IXvdsDatapoint"/> instance.
        /// </summary>
        HighValue = 10,
        /// <summary>
        /// Gets the low native value of the datapoint, as defined by the <see cref="IXvdsDatapoint"/> instance.
        /// </summary>
        LowValue = 11,
        /// <summary>
        /// The name of the datapoint as defined by the <see cref="IXvdsDatapoint"/> instance.
        /// </summary>
        Name = 12,
        /// <summary>
        /// The high gauge value for the datapoint, used to define a reading within the red zone of a gauge.
        /// </summary>
        HighRed = 13,
        /// <summary>
        /// The high gauge value for the datapoint, used to define a reading within the yellow/amber
        /// zone of a gauge.
        /// </summary>
        HighYellow = 14,
        /// <summary>
        /// The high gauge value for the datapoint, used to define a reading within the green
        /// zone of a gauge.
        /// </summary>
        HighGreen = 15,
        /// <summary>
        /// The low gauge value for the datapoint, used to define a reading within the red zone of
        /// a gauge.
        /// </summary>
        LowRed = 16,
        /// <summary>
        /// The low gauge value for the datapoint, used to define a reading within the yellow/amber
        /// zone of a gauge.
        /// </summary>
        LowYellow = 17,
        /// <summary>
        /// The low gauge value for the datapoint, used to define a reading within the green
        /// zone of a gauge.
        /// </summary>
        LowGreen = 18,
        /// <summary>
        /// Returns <see cref="XvdsResult.Failure"/> if the data point may be written to; returns 
        /// <see cref="XvdsResult.Success"/> if the datapoint may not be written to.
        /// </summary>
        ReadOnly = 19,
        /// <summary>
        /// Returns a bit field indicating the state of the software associated with the current 
        /// diagnostic event as enumerated by <see cref="XvdsDataFlags"/>.
        /// </summary>
        DataFlags = 20,
        /// <summary>
        /// Returns <see cref="XvdsResult.Success"/> indicating that the current value of the datapoint 
        /// instance can be enumerated into one of the enumerated values returned by
        /// VDS_ATTR_VALUE, VDS_ATTR_ENGLISH VALUE, VDS_ATTR_METRIC_VALUE or VDS_ATTR_ALT_VALUE.
        /// </summary>
        IsEnum = 21,
        ///<summary>
        /// Indicates that the datapoint is a write-only value that has no current state.
        ///</summary>
        ///<remarks>The send command for the value should never be used with simulation.</remarks>
        WriteOnly = 22,
        /// <summary>
        /// Numbered 23, between WriteOnly and EnglishValue, with no descriptive comment of its own.
        /// </summary>
        SecurityLevel = 23,
        /// <summary>
        /// Obtains the value of the datapoint in English units, as defined by the 
        /// <see cref="IXvdsDatapoint"/> instance.
        /// </summary>
        EnglishValue = 24,
        /// <summary>
        /// Obtains the value of the datapoint in Metric units, as defined by the 
        /// <see cref="IXvdsDatapoint"/> instance.
        /// </summary>
        MetricValue = 25,
        /// <summary>
        /// Obtains the value of the datapoint in alternate units, as defined by the 
        /// <see cref="IXvdsDatapoint"/> instance.
        /// </summary>
        AltValue = 26,
        /// <summary>
        /// Gets the required access level of the current JPromptClient for this datapoint.
        /// </summary>
        ReadAccessLevel = 27,
        /// <summary>
        /// Gets the minimum client level required to write to this datapoint if subscribed.
        /// </summary>
        WriteAccessLevel = 28,
        ///<summary>
        /// Gets a url that defines the location of a reference for the datapoint under consideration.
        ///</summary>
        ReferenceUrl = 29,
        /// <summary>
        /// OemTag and AdditionalDatapointInformation are numbered 30 and 31 and carry no
        /// descriptive comment.
        /// </summary>
        OemTag = 30,
        AdditionalDatapointInformation = 31,
        /// <summary>
        /// Gets the native application value of the <see cref="IXvdsDatapoint"/> instance, including the resaon identifier.
        /// </summary>
        ValueWithReason = 32,
        /// <summary>
        /// Gets an unsigned integer datapoint that corresponds to the VDS identifier of the datapoint.
        /// </summary>
        /// <remarks>As specified by the <see cref="Udi"/> enumeration.</remarks>
        Udi = 33,
        EnglishValueMinimum = 34,
        EnglishValueMaximum = 35,
        MetricValueMinimum = 36,
        MetricValueMaximum = 37 
    }
}
