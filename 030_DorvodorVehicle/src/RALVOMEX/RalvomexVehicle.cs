/*
 * Combines a RalvomexEngine and a RalvomexModel into one vehicle. The constructor keeps the given
 * references as they are, with no null checks.
 */
namespace Dorvodor.Vehicle.RALVOMEX
{
    public class RalvomexVehicle
    {
        public RalvomexVehicle(RalvomexEngine engine, RalvomexModel model)
        {
            Engine = engine;
            Model = model;
        }

        public RalvomexEngine Engine { get; private set; }
        public RalvomexModel Model { get; private set; }
    }
}
