/*
 * Holds one after-treatment maintenance entry as three replaceable datapoints (run time, real time
 * and the component), each raising a change notification through ObservableObject.
 */
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Common.Models;

namespace Dorvodor.Hds.Plugin.Generic.Model
{
    public class AftMaintenanceRecordModel : ObservableObject
    {
        DatapointModel ecmRunTime;
        DatapointModel ecmRealTime;
        DatapointModel aftMaintComponent;

        public DatapointModel EcmRunTime
        {
            get { return ecmRunTime; }
            // MVVM Light's Set stores the value and raises PropertyChanged only when the new value
            // differs from the stored one.
            set { Set(nameof(EcmRunTime), ref ecmRunTime, value); }
        }
        public DatapointModel EcmRealTime
        {
            get { return ecmRealTime; }
            set { Set(nameof(EcmRealTime), ref ecmRealTime, value); }
        }

        public DatapointModel AftMaintenanceComponent
        {
            get { return aftMaintComponent; }
            set { Set(nameof(AftMaintenanceComponent), ref aftMaintComponent, value); }
        }
    }
}
