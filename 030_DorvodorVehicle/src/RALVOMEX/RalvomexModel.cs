/*
 * Pairs a model name with a sub-model name. Both are set once in the constructor, without checks,
 * and are read-only from outside.
 */
namespace Dorvodor.Vehicle.RALVOMEX
{
    public class RalvomexModel
    {
        public RalvomexModel(string model, string subModel)
        {
            Model = model;
            SubModel = subModel;
        }

        public string Model { get; private set; }
        public string SubModel { get; private set; }
    }
}
