using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;
using System;
using System.Collections.Generic;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.Hds.Shell.Views;
using Dorvodor.Xvds;
using Dorvodor.Hds.Shell.Properties;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.DataLog;
using Dorvodor.Hds.Common;
using System.Windows;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Service for fault handling
    /// </summary>
    internal class FaultService : IFaultService
    {
        /// <summary>
        /// RepairConnect Service
        /// </summary>
        private readonly IRepairConnectService _repairConnectService;

        /// <summary>
        /// Object for the selected fault model
        /// </summary>
        private FaultModel _selectedFaultModel;

        /// <summary>
        /// Event for the RepairConnect Components
        /// </summary>
        private EventHandler _onRepairConnectComponentsChanged;

        /// <summary>
        /// Event for the RepairConnect selected component changed
        /// </summary>
        private EventHandler _onRepairConnectSelectedComponentChanged;

        /// <summary>
        /// List of RepairConnect components
        /// </summary>
        private List<Component> _components;

        /// <summary>
        /// IFaultService event handler for RepairConnect components
        /// </summary>
        public event EventHandler RepairConnectComponentsChanged;

        /// <summary>
        /// IFaultService event handler for selected RepairConnect component
        /// </summary>
        public event EventHandler RepairConnectSelectedComponentChanged;

        /// <summary>
        /// Defines the RepairConnect list of components
        /// </summary>
        public List<Component> RepairConnectComponents { get; set; }

        /// <summary>
        /// Defines the fault model for the selected item
        /// </summary>
        public FaultModel SelectedFaultModel { get; set; }
    }
}
