/*
 * Tracks a vehicle as its engine, brakes and transmission qualifiers are chosen in turn.
 * M1VehicleId always follows the qualifier set last, while EngineM1VehicleId keeps the engine's
 * id. FirstSelectionAfterEngine records whether brakes or transmission was picked first after the
 * engine, and picking that first system again clears the other one's name. SetEngine starts the
 * sequence over, and GetClone copies the current state.
 */
using Renrizo.Sdk.DataServices.RepairConnect.Entities;

namespace Renrizo.Sdk.DataServices.RepairConnect.Models
{
    /// <summary>
    /// Represents an identified M1 Vehicle.
    /// </summary>
    public class IdentifiedM1Vehicle
    {
        /// <summary>
        /// Gets the vehicle identifier.
        /// </summary>
        /// <value>The m1 vehicle id.</value>
        public string M1VehicleId { get; private set; }

        /// <summary>
        /// Gets the year of the vehicle.
        /// </summary>
        /// <value>The year.</value>
        public string Year { get; private set; }

        /// <summary>
        /// Gets the make of the vehicle.
        /// </summary>
        /// <value>The make.</value>
        public string Make { get; private set; }

        /// <summary>
        /// Gets the model of the vehicle.
        /// </summary>
        /// <value>The model.</value>
        public string Model { get; private set; }

        /// <summary>
        /// Gets the name of the engine.
        /// </summary>
        /// <value>The name of the engine.</value>
        public string EngineName { get; private set; }

        /// <summary>
        /// Gets or sets the engine m1 vehicle id.
        /// </summary>
        /// <value>The engine m1 vehicle id.</value>
        public string EngineM1VehicleId { get; set; }

        /// <summary>
        /// Gets the name of the brakes.
        /// </summary>
        /// <value>The name of the brakes.</value>
        public string BrakesName { get; private set; }

        /// <summary>
        /// Gets the name of the transmission.
        /// </summary>
        /// <value>The name of the transmission.</value>
        public string TransmissionName { get; private set; }

        /// <summary>
        /// Gets or sets the first selection after engine.
        /// </summary>
        /// <value>The first selection after engine.</value>
        public SystemTypes? FirstSelectionAfterEngine { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdentifiedM1Vehicle"/> class.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="make">The make.</param>
        /// <param name="model">The model.</param>
        /// <param name="engineQualifier">The engine qualifier.</param>
        public IdentifiedM1Vehicle(string year, string make, string model, QualifierModel engineQualifier)
        {
            // engineQualifier must be non-null. The vehicle starts out identified by the engine's
            // id, with no brakes, transmission or first selection.
            Year = year;
            Make = make;
            Model = model;
            EngineName = engineQualifier.Value;
            EngineM1VehicleId = engineQualifier.M1VehicleId;
            M1VehicleId = EngineM1VehicleId;
        }

        /// <summary>
        /// Sets the brakes qualifier.
        /// </summary>
        /// <param name="brakesQualifier">The brakes qualifier.</param>
        public void SetBrakes(QualifierModel brakesQualifier)
        {
            BrakesName = brakesQualifier.Value;
            // The vehicle id moves to the brakes qualifier's id, while EngineM1VehicleId keeps the
            // engine's id.
            M1VehicleId = brakesQualifier.M1VehicleId;
            // For example, after SetBrakes(B1) FirstSelectionAfterEngine is Abs;
            // SetTransmission(T) then keeps B1 and adds T; a later SetBrakes(B2) clears T, since
            // brakes were chosen first. If transmission was first, the brakes name is simply
            // replaced.
            if (FirstSelectionAfterEngine == null)
            {
                FirstSelectionAfterEngine = SystemTypes.Abs;
            }
            else if(FirstSelectionAfterEngine == SystemTypes.Abs)
            {
                TransmissionName = null;
            }
        }

        /// <summary>
        /// Sets the transmission qualifier.
        /// </summary>
        /// <param name="transmissionQualifier">The transmission qualifier.</param>
        public void SetTransmission(QualifierModel transmissionQualifier)
        {
            TransmissionName = transmissionQualifier.Value;
            M1VehicleId = transmissionQualifier.M1VehicleId;
            // Mirrors SetBrakes: the first call after the engine marks Transmission, and setting
            // the transmission again clears BrakesName when transmission was picked first.
            if (FirstSelectionAfterEngine == null)
            {
                FirstSelectionAfterEngine = SystemTypes.Transmission;
            }
            else if (FirstSelectionAfterEngine == SystemTypes.Transmission)
            {
                BrakesName = null;
            }
        }

        /// <summary>
        /// Sets the engine qualifier.
        /// </summary>
        /// <param name="engineQualifier">The engine qualifier.</param>
        public void SetEngine(QualifierModel engineQualifier)
        {
            EngineName = engineQualifier.Value;
            // Both ids take the new engine's id and all later choices are dropped, so the next
            // brakes or transmission call becomes the first selection again.
            M1VehicleId = engineQualifier.M1VehicleId;
            EngineM1VehicleId = M1VehicleId;
            BrakesName = null;
            TransmissionName = null;
            FirstSelectionAfterEngine = null;
        }

        /// <summary>
        /// Gets the clone.
        /// </summary>
        /// <returns>An IdentifiedM1Vehicle object.</returns>
        public IdentifiedM1Vehicle GetClone()
        {
            // MemberwiseClone makes a shallow copy. Every member is a string or a nullable enum,
            // so setting values on the clone does not change this instance.
            return MemberwiseClone() as IdentifiedM1Vehicle;
        }
    }
}
