namespace Dorvodor.Xvds.Constants
{
    /// <summary>
    /// The vehicle protocols by the names the engine gives them (IXvdsVehicleProtocol.Name).
    /// </summary>
    public static class Protocols
    {
        public static readonly string J1708 = XvdsClient.GetStringFromProtocol(Protocol.J1708);

        public static readonly string J1939 = XvdsClient.GetStringFromProtocol(Protocol.J1939);
    }

    /// <summary>
    /// What a datapoint of the connected vehicle protocol stands for: a module's parameter or one of its fault codes.
    /// </summary>
    public enum DataPointType
    {
        Parameter,
        Fault
    }
}
