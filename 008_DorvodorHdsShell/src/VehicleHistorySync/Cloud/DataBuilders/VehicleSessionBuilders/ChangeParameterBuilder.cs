/*
 * Fills a cloud session DTO's change-parameter list from the session being synced. Each local
 * change-parameter entry becomes one ChangeParameterEntryDto, carrying its description, old and
 * new values in English and metric form, and both unit labels.
 */
using System.Linq;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.VehicleHistory.Data.Entries;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud.DataBuilders.VehicleSessionBuilders
{
    public class ChangeParameterBuilder : IVehicleSessionItemConstructor
    {
        private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;

        public ChangeParameterBuilder(VehicleHistorySessionSync sync) => _vehicleHistorySessionSync = sync;

        /// <summary>
        /// ToList runs the query at once and replaces any list already on the session. An entry
        /// whose ChangeParameter is null still gives a DTO, with its id and date set and every
        /// value field null.
        /// </summary>
        public void ConstructItemsOn(VehicleSessionDto session) =>
            session.ChangeParameterEntries = _vehicleHistorySessionSync.Entries<VehicleHistoryChangeParameterEntry>().Select(e => new ChangeParameterEntryDto
            {
                ActivityLogEntryId = e.EntryId, CreationDate = e.CreationDate, Description = e.ChangeParameter?.Description,
                EnglishOldValue = e.ChangeParameter?.EnglishOldValue, MetricOldValue = e.ChangeParameter?.MetricOldValue,
                EnglishNewValue = e.ChangeParameter?.EnglishNewValue, MetricNewValue = e.ChangeParameter?.MetricNewValue,
                EnglishUnits = e.ChangeParameter?.EnglishUnits, MetricUnits = e.ChangeParameter?.MetricUnits
            }).ToList();
    }
}
