/*
 * Carries a VIN whose setter is private to this class.
 */
namespace Dorvodor.Hds.Shell.Entities
{
    public class ShowVehicleHistorySessionsForVin
    {
        private string vin;

        public string Vin { get { return this.vin; } private set { this.vin = value; } }
    }
}
