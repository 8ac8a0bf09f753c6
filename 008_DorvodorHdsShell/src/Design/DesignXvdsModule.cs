/*
 * Holds a module's state behind the IXvdsModule contract: seven events and a set of
 * auto-properties, with no methods or logic of its own. Callers read and write the values
 * directly, and no property depends on another.
 */
using System;
using System.Collections.Generic;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Design
{
    public class DesignXvdsModule : IXvdsModule
    {
        private IXvdsClient xvdsClient;

        #region Events

        public event ConnectionStatusReceivedEventHandler ConnectionStatusReceived;
        public event DataInputMessageReceivedEventHandler DataInputMessageReceived;
        public event DatapointReceivedEventHandler DatapointReceived;
        public event FaultCodeReceivedEventHandler FaultCodeReceived;
        public event FaultInformationReceivedEventHandler FaultInformationReceived;
        public event GaugeMessageReceivedEventHandler GaugeMessageReceived;
        public event GeneralMessageReceivedEventHandler GeneralMessageReceived;

        #endregion

        #region Properties

        public AutoIdItem AutoIdItem { get; }
        public String ApplicationName { get; private set; }
        public bool CanClearAllFaults { get; private set; }
        /// <summary>
        /// ConnectionStatus, EcuId, ModuleId, Name, Rp1210Name, ShortName, UnitType and
        /// VehicleCount have public setters, so only these can be assigned by outside code; the
        /// private-set ones change only inside this class.
        /// </summary>
        public ConnectionStatus ConnectionStatus { get; set; }
        public int EcuId { get; set; }
        /// <summary>
        /// The list properties have no initializer, so they are null until assigned and need a null
        /// check before enumerating.
        /// </summary>
        public IList<int> EventGroups { get; private set; }
        public IList<int> ExtendedFaultInfoGroups { get; private set; }
        public FaultClearingSupport FaultClearingSupport { get; private set; }
        public IList<IXvdsFaultCode> FaultCodes { get; private set; }
        public IList<IXvdsModule> Children { get; private set; }
        public int Handle { get; private set; }
        public bool Initialized { get; private set; }
        public string Language { get; private set; }
        public int ModuleId { get; set; }
        public string Name { get; set; }
        public bool NeedsGuiSupport { get; private set; }
        public Protocol Protocol { get; private set; }
        /// <summary>
        /// Registered, RunningIOCommand and AutoIdItem have no setter, so they keep their type
        /// defaults (false or null) for the object's lifetime.
        /// </summary>
        public bool Registered { get; }
        public int RegistrationResult { get; private set; }
        public RegistrationStatus RegistrationStatus { get; private set; }
        public string Rp1210Name { get; set; }
        public bool RunningIOCommand { get; }
        public IXvdsCategory SelectedCategory { get; private set; }
        public string ShortName { get; set; }
        public IList<IXvdsDatapoint> SubscribedDatapoints { get; private set; }
        public UnitType UnitType { get; set; }
        public int VehicleCount { get; set; }

        #endregion
    }
}
