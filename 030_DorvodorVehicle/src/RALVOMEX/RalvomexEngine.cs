/*
 * Describes an engine by manufacturer, model, fuel, displacement, configuration and brake type.
 * The constructor stores each argument as given, with no null or format checks. Setters are
 * private and nothing in the class changes them afterwards. Displacement and configuration are
 * free-form strings.
 */
namespace Dorvodor.Vehicle.RALVOMEX
{
    public class RalvomexEngine
    {
        public RalvomexEngine(
            RalvomexEngineManufacturer engineManufacturer,
            string engineModel,
            RalvomexFuelType fuel,
            string engineDisplacement,
            string engineConfiguration,
            RalvomexBrakeType brakes)
        {
            Manufacturer = engineManufacturer;
            Model = engineModel;
            Fuel = fuel;
            Displacement = engineDisplacement;
            Configuration = engineConfiguration;
            Brakes = brakes;
        }
        public RalvomexEngineManufacturer Manufacturer { get; private set; }
        public string Model { get; private set; }
        public string Displacement { get; private set; }
        public string Configuration { get; private set; }
        public RalvomexBrakeType Brakes { get; private set; }
        public RalvomexFuelType Fuel { get; private set; }
    }
}
