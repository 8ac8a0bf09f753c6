/*
 * Event data for a vehicle connection step: a ConnectVehicleState plus an optional module list,
 * which is null when the caller omits it. Both are set only through the constructor, so handlers
 * cannot replace them.
 */
using Dorvodor.Xvds;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Entities
{
    public class ConnectVehicleEventArgs : System.EventArgs
    {
        private ConnectVehicleState state;
        private IList<IXvdsModule> modules;

        /// <summary>
        /// Gets the connect vehicle state.
        /// </summary>
        public ConnectVehicleEventArgs(ConnectVehicleState state, IList<IXvdsModule> modules = null) { State = state; Modules = modules; }

        public ConnectVehicleState State { get { return this.state; } private set { this.state = value; } }

        /// <summary>
        /// Gets the modules.
        /// </summary>
        public IList<IXvdsModule> Modules { get { return this.modules; } private set { this.modules = value; } }
    }
}
