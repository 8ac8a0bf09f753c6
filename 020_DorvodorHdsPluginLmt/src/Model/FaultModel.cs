/*
 * A fault code reported by the Ford self-test: its id and its description.
 */
namespace Dorvodor.Hds.Plugin.Lmt.Model
{
    public class FaultModel
    {
        public string Id { get; set; }

        public string Description { get; set; }
    }
}
