using Newtonsoft.Json;


namespace Renrizo.Sdk.DataServices
{
    /// <summary>
    /// Specifies the type of message represented by the selector.
    /// </summary>
    public enum DtcSelectorMessageTypes
    {
        /// <summary>
        /// Represents a Parameter ID (PID), as defined in J1979.
        /// </summary>
        PID,

        /// <summary>
        /// Indicates the Service ID (SID).
        /// </summary>
        SID
    }

    /// <summary>
    /// Specifies the protocol that the selector will use.
    /// </summary>
    public enum DtcSelectorProtocols
    {
        /// <summary>
        /// Heavy duty protocol.
        /// </summary>
        J1587,

        /// <summary>
        /// Heavy duty protocol.
        /// </summary>
        J1939,

        /// <summary>
        /// SAE J2012 protocol.
        /// </summary>
        J2012,

        /// <summary>
        /// OEM-specific.
        /// </summary>
        OEM
    }

}
