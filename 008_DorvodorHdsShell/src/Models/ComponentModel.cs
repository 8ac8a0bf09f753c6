/*
 * Describes one vehicle component tied to a module, holding its faults, datapoints, trip data,
 * info strings and flags for module initialization and programming need. The module and name are
 * fixed at construction, while the lists and flags can be replaced freely. Although it derives
 * from ObservableObject, its setters assign fields directly without calling RaisePropertyChanged,
 * so bound views only pick up replaced values when they re-read them.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Models
{
    public class ComponentModel : ObservableObject
    {
        private readonly IXvdsModule _module;
        private readonly string _name;

        /// <summary>
        /// The lists start empty rather than null, so callers can enumerate them before anything is
        /// assigned; a setter can still store null.
        /// </summary>
        private List<FaultModel> _faults = new List<FaultModel>();
        private List<DatapointModel> _datapoints = new List<DatapointModel>();
        private List<DatapointModel> _tripData = new List<DatapointModel>();
        private IList<string> _infos = new List<string>();
        private bool _moduleInitialized;
        private bool _programmingRequired;

        /// <summary>
        /// Module and name cannot change afterwards, and neither argument is checked for null.
        /// </summary>
        public ComponentModel(IXvdsModule module, string name)
        {
            this._module = module;
            this._name = name;
        }

        public List<FaultModel> Faults
        {
            get => this._faults;
            set { this._faults = value; }
        }

        public List<DatapointModel> Datapoints
        {
            get => this._datapoints;
            set { this._datapoints = value; }
        }

        public List<DatapointModel> TripData
        {
            get => this._tripData;
            set { this._tripData = value; }
        }

        public IXvdsModule Module => this._module;
        public bool ModuleInitialized
        {
            get { return _moduleInitialized; }
            set { _moduleInitialized = value; }
        }

        public string Name => this._name;
        public int InactiveFaultCount => 0;
        public int ActiveFaultCount => 0;
        public int ModuleId => 0;

        public IList<string> InfoList
        {
            get { return this._infos; }
            set { this._infos = value; }
        }

        public bool ProgrammingRequired
        {
            get { return this._programmingRequired; }
            set { this._programmingRequired = value; }
        }
    }
}
