/*
 * Holds a single name for one scanned component detail.
 */
namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public class ScannedComponentDetailDto
    {
        private string name;
        public string Name { get; set; }
    }
}
