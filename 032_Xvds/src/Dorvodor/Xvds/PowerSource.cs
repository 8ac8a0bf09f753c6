namespace Dorvodor.Xvds
{
    using System.Linq;

    /// <summary>
    /// Indiciates the source of power for a battery powered tool.
    /// </summary>
    public enum PowerSource
    {
        ///<summary>
        ///Indicates that power source is not known.
        ///</summary>
        None = 0,
        ///<summary>
        ///Power is being reviewed directly from the vehicle; the vehicle is connected
        ///and running.
        ///</summary>
        VehiclePower = 1,
        ///<summary>
        ///Power is being supplied by the vehicle's backup battery; the vehicle is either
        ///connected or disconnected (the engine is not running).
        ///</summary>
        Battery = 2,
        ///<summary>
        ///Power is being provided through an AC adapter.
        ///</summary>
        AC_Adapter = 3
    }
}
