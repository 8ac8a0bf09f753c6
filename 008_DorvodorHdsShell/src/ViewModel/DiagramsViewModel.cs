/*
 * View model of the diagrams page of a fault. It holds four lists of locator models (locators and
 * connector, circuit and system diagrams), with a flag for each kind saying whether it is empty
 * and another saying whether its service answered. The properties only store and return their
 * fields and raise no change notification, so bound views see new values only when they read them
 * again.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Dorvodor.Hds.Resources.Localization;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Common.Models;
using GalaSoft.MvvmLight.CommandWpf;
using Renrizo.RepairConnect.Sdk.ServiceProxy;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public partial class DiagramsViewModel : FaultBaseViewModel
    {
        /// <summary>
        /// The fault these diagrams belong to, kept apart from the base class's private field of
        /// the same name.
        /// </summary>
        private FaultModel currentFault;
        /// <summary>
        /// One general background worker and one for each diagram kind except locators.
        /// </summary>
        private BackgroundWorker worker;
        private BackgroundWorker connectorDiagramWorker;
        private BackgroundWorker circuitDiagramWorker;
        private BackgroundWorker systemDiagramWorker;

        private RelayCommand<object> showImageCommand;
        private string dataLoadingMessage;
        /// <summary>
        /// One flag per diagram kind, exposed through the No...Available properties.
        /// </summary>
        private bool noConnectorDiagramsAvailable;
        private bool noLocatorDiagramsAvailable;
        private bool noCircuitDiagramsAvailable;
        private bool noSystemDiagramsAvailable;

        private ObservableCollection<LocatorModel> locatorModels;
        private ObservableCollection<LocatorModel> connectorDiagramModels;
        private ObservableCollection<LocatorModel> circuitDiagramModels;
        private ObservableCollection<LocatorModel> systemDiagramModels;

        /// <summary>
        /// One flag per diagram kind for whether its service answered.
        /// </summary>
        private bool isLocatorServiceConnected;
        private bool isConnectorDiagramServiceConnected;
        private bool isCircuitDiagramServiceConnected;
        private bool isSystemDiagramServiceConnected;

        /// <summary>
        /// The setter only stores the value; no PropertyChanged is raised.
        /// </summary>
        public bool IsLocatorServiceConnected
        {
            get
            {
                return isLocatorServiceConnected;
            }
            set
            {
                isLocatorServiceConnected = value;
            }
        }


        public bool IsConnectorDiagramServiceConnected
        {
            get
            {
                return isConnectorDiagramServiceConnected;
            }
            set
            {
                isConnectorDiagramServiceConnected = value;
            }
        }

        public bool IsCircuitDiagramServiceConnected
        {
            get
            {
                return isCircuitDiagramServiceConnected;
            }
            set
            {
                isCircuitDiagramServiceConnected = value;
            }
        }

        public bool IsSystemDiagramServiceConnected
        {
            get
            {
                return isSystemDiagramServiceConnected;
            }
            set
            {
                isSystemDiagramServiceConnected = value;
            }
        }


        /// <summary>
        /// The setter replaces the whole collection without notification, so a bound list keeps the
        /// old collection. Adding to the current collection does notify, because it is observable.
        /// </summary>
        public ObservableCollection<LocatorModel> LocatorModels
        {
            get
            {
                return locatorModels;
            }
            set
            {
                locatorModels = value;
            }
        }
        public ObservableCollection<LocatorModel> ConnectorDiagramModels
        {
            get
            {
                return connectorDiagramModels;
            }
            set
            {
                connectorDiagramModels = value;
            }
        }
        public ObservableCollection<LocatorModel> CircuitDiagramModels
        {
            get
            {
                return circuitDiagramModels;
            }
            set
            {
                circuitDiagramModels = value;
            }
        }
        public ObservableCollection<LocatorModel> SystemDiagramModels
        {
            get
            {
                return systemDiagramModels;
            }
            set
            {
                systemDiagramModels = value;
            }
        }

        public bool NoConnectorDiagramsAvailable
        {
            get
            {
                return noConnectorDiagramsAvailable;
            }
            set
            {
                noConnectorDiagramsAvailable = value;
            }
        }

        public bool NoLocatorDiagramsAvailable
        {
            get
            {
                return noLocatorDiagramsAvailable;
            }
            set
            {
                noLocatorDiagramsAvailable = value;
            }
        }

        public bool NoCircuitDiagramsAvailable
        {
            get
            {
                return noCircuitDiagramsAvailable;
            }
            set
            {
                noCircuitDiagramsAvailable = value;
            }
        }

        public bool NoSystemDiagramsAvailable
        {
            get
            {
                return noSystemDiagramsAvailable;
            }
            set
            {
                noSystemDiagramsAvailable = value;
            }
        }

        /// <summary>
        /// Read-only; it returns whatever showImageCommand holds, which is null until it is set.
        /// </summary>
        public RelayCommand<object> ShowImageCommand
        {
            get
            {
                return showImageCommand;
            }
        }
    }
}
