namespace Renrizo.Sdk.DataServices.RepairConnect.Models
{
    /// <summary>
    /// The object models the json object returned when requesting CommericalVehicle Qualifiers.
    /// </summary>
    public class CommercialVehicleQualifiersModel
    {
        #region Public Properties
        /// <summary>
        /// The year of the vehicle.
        /// </summary>
        public string Year { get; set; }


        /// <summary>
        /// THe make of the vehicle.
        /// </summary>
        public string Make { get; set; }

        /// <summary>
        /// The model of the vehicle.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// The name of the engine.
        /// </summary>
        public string EngineName { get; set; }

        /// <summary>
        /// The name of the ABS.
        /// </summary>
        public string AbsName { get; set; }

        /// <summary>
        /// The name of the Transmission.
        /// </summary>
        public string TransmissionName { get; set; }

        #endregion Public Properties
    }
}
