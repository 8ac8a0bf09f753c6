/*
 * Event data for a vehicle scan step, holding a ScanVehicleState and, when given, the modules
 * involved; omitting the list leaves Modules null. Private setters fix both values once the
 * constructor runs.
 */
using Dorvodor.Xvds;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Entities
{
    public class ScanVehicleEventArgs : System.EventArgs
    {
        private ScanVehicleState state;
        private IList<IXvdsModule> modules;

        /// <summary>
        /// Gets the scan vehicle state.
        /// </summary>
        public ScanVehicleEventArgs(ScanVehicleState state, IList<IXvdsModule> modules = null) { State = state; Modules = modules; }

        public ScanVehicleState State { get { return this.state; } private set { this.state = value; } }

        /// <summary>
        /// Gets the modules.
        /// </summary>
        public IList<IXvdsModule> Modules { get { return this.modules; } private set { this.modules = value; } }
    }
}
