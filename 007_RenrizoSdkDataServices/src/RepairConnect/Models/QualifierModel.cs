/*
 * Holds a qualifier value paired with the M1VehicleId it belongs to; the constructor sets both,
 * and both stay writable afterwards.
 */
namespace Renrizo.Sdk.DataServices.RepairConnect.Models
{
    public class QualifierModel
    {
        public QualifierModel(string value, string m1VehicleId)
        {
            Value = value;
            M1VehicleId = m1VehicleId;
        }

        #region Public Properties
        public string Value { get; set; }
        public string M1VehicleId { get; set; }
        #endregion Public Properties
    }
}
