namespace Dorvodor.Hds.Plugin.Caterpillar.Entities
{
    /// <summary>
    /// Solenoid datapoint indexes
    /// </summary>
    public enum SolenoidDatapointIndex
    {
        /// <summary>
        /// Engine speed VDS
        /// </summary>
        EngineSpeedVdsid,

        /// <summary>
        /// Solenoid VDS
        /// </summary>
        SolenoidVdsid,

        /// <summary>
        /// Status VDS
        /// </summary>
        StatusVdsid
    }
}
