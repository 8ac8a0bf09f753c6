/*
 * Holds the fields parsed from a Deere VIN. Setters are internal, so code outside this assembly
 * can only read them. Fields that a VIN's length does not fill stay at their defaults: null
 * strings or '\0' characters.
 */
namespace Dorvodor.Vehicle.Deere
{
    public class DeereVinData
    {
        public string FactoryCode { get; internal set; }
        public string ModelNumber { get; internal set; }
        public char SecurityCode { get; internal set; }
        public char CalendarYearCode { get; internal set; }
        public char TransmissionCode { get; internal set; }
        public char WheelDesignation { get; internal set; }
        public string SerialNumber { get; internal set; }
        public char EmissionsLevel { get; internal set; }
        public string Series { get; internal set; }
    }
}
