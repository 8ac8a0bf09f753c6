/*
 * Splits a Deere VIN string into fixed-position fields and returns them as a DeereVinData. GetData
 * picks a parser by length and returns null for null, empty or any length other than 13 or 17.
 * IsValid applies the same length test, so any string it accepts gets data from GetData. Neither
 * method checks the characters themselves.
 */
namespace Dorvodor.Vehicle.Deere
{
    public static class DeereVin
    {
        public static bool IsValid(string vin)
        {
            return !string.IsNullOrEmpty(vin) && (vin.Length == 13 || vin.Length == 17);
        }

        public static DeereVinData GetData(string vin)
        {
            if (!string.IsNullOrEmpty(vin))
            {
                if (vin.Length == 13) {
                    return Parse13DigitVin (vin);
                }
                else if (vin.Length == 17)
                {
                    return Parse17DigitVin(vin);
                }
            }
            return null;
        }

        private static DeereVinData Parse13DigitVin(string vin)
        {
            var factoryCode = vin.Substring(0, 2);
            var modelNumber = vin.Substring(2, 4);
            // Index 6 is the only character between the model number and the serial; the serial's
            // six characters take indices 7 to 12.
            var emissionsLevel = vin[6];
            var serialNumber = vin.Substring(vin.Length - 6, 6);

            return new DeereVinData
            {
                FactoryCode = factoryCode,
                ModelNumber = modelNumber,
                EmissionsLevel = emissionsLevel,
                SerialNumber = serialNumber
                           };
        }

        private static DeereVinData Parse17DigitVin(string vin)
        {
            var factoryCode = vin.Substring(0, 3);
            var modelNumber = vin.Substring(3, 4);
            // Index 7 is not stored as its own field; it is used only in Series.
            var securityCode = vin[8];
            var calendarYearCode = vin[9];
            var transmissionCode = vin[10];
            // Indices 8 to 11 are each stored as one-character codes.
            var wheelDesignation = vin[11];
            // values of 3 and 7
            var series = string.Format("{0}{1}", vin[3], vin[7]);
            // Takes indices 12 to 16.
            var serialNumber = vin.Substring(vin.Length - 5, 5);

            return new DeereVinData
                       {
                FactoryCode = factoryCode,
                ModelNumber = modelNumber,
                SecurityCode = securityCode,
                CalendarYearCode = calendarYearCode,
                TransmissionCode = transmissionCode,
                WheelDesignation = wheelDesignation,
                SerialNumber = serialNumber,
                Series = series
                           };
        }
    }
}
