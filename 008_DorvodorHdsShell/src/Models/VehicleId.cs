/*
 * Holds a unit number and a VIN, both starting as empty strings rather than null, with private
 * setters.
 */
using System;

namespace Dorvodor.Hds.Shell.Models
{
    public class VehicleId
    {
        private String _unitnum = "";
        private String _vin = "";

        public String UnitNumber
        {
            get { return _unitnum; }
            private set { _unitnum = value; }
        }

        public String Vin
        {
            get { return _vin; }
            private set { _vin = value; }
        }
    }
}
