/*
 * Receives a whole batch of session read failures in a single call.
 */
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage
{
    public interface IReadFailuresWriter
    {
        void Write(List<VehicleHistorySessionReadFailure> failures);
    }
}
