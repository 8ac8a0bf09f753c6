namespace Dorvodor.Xvds
{
    /// <summary>
    /// Indicates the J1939 or vehicle diagnostics protocol supported by an <see cref="IXvdsModule"/>.
    /// </summary>
    public enum Protocol : short
    {
        /// <summary>
        /// None is -1 so that J1708 can keep the value 0; the values are a fixed numbering and must
        /// not be shifted.
        /// </summary>
        None = -1,
        J1708 = 0,
        OBDII = 1,
        J1939 = 2,
        /// <summary>
        /// The leading underscore is needed because a C# identifier cannot begin with a digit.
        /// </summary>
        _160BAUD = 3,
        J1850PWM = 4,
        J1850VPW = 5,
        CAN500 = 6,
        ALDL9600 = 7,
        ISO9141 = 8,
        ISO15765 = 9,
        ALDL8192 = 10,
        KW2000 = 11,
        HUMMER_ALDL = 12,
        KWP2000 = 13,
        FT_ISO15765 = 14,
        SW_ISO15765 = 15
    }
}
