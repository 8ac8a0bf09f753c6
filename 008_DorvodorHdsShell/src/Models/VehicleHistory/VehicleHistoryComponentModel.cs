/*
 * Adapts one stored vehicle history component for display. The constructor converts the
 * component's datapoints and faults into view models once, so later changes to those lists are not
 * reflected. ComponentDetails shares the component's own list, and Name and the summary are read
 * live from it.
 */
namespace Dorvodor.Hds.Shell.Models.VehicleHistory
{
    using Dorvodor.VehicleHistory.Data;
    using System.Collections.Generic;
    using System.Linq;

    public class VehicleHistoryComponentModel
    {
        #region Fields

        private readonly VehicleHistoryComponent _vehicleHistoryComponent;
        private readonly List<VehicleHistoryDatapointModel> _tripData;
        private readonly List<VehicleHistoryFaultModel> _faults;

        #endregion Fields

        #region Properties

        public VehicleHistoryComponentSummary ComponentSummaryDetails => _vehicleHistoryComponent.Summary;
        public string Name => _vehicleHistoryComponent.Name;

        public List<VehicleHistoryDatapointModel> TripData => _tripData;

        public List<VehicleHistoryFaultModel> Faults => _faults;

        public List<string> ComponentDetails { get; }

        public VehicleHistoryComponentModel(VehicleHistoryComponent vehicleHistoryComponent)
        {
            _vehicleHistoryComponent = vehicleHistoryComponent;
            // Select throws ArgumentNullException if the component's Datapoints or Faults is null.
            _tripData = vehicleHistoryComponent.Datapoints.Select(d => new VehicleHistoryDatapointModel(d)).ToList();
            _faults = vehicleHistoryComponent.Faults.Select(f => new VehicleHistoryFaultModel(f)).ToList();
            ComponentDetails = vehicleHistoryComponent.ComponentDetails;
        }

        #endregion Properties
    }
}
