/*
 * Carries the vehicle qualifier choices and visibility flags passed to the menu view for a lookup.
 * Year, make, model, engine and the quick brake and transmission choices are plain storage. The
 * five Show flags raise QualifiersChanged on each set, and IsAnyModelVisible and
 * AreAllModelsVisible read those flags fresh on every call, so a handler sees the new value at
 * once.
 */
using Renrizo.Sdk.DataServices.RepairConnect.Models;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>
    /// Options to send to menu view when using Vehicle Look up to Diagnostics.
    /// </summary>
    public class VehicleQualifyingOptions
    {
        private string year;

        private string make;

        private string model;

        private List<QualifierModel> multipleEnginesOnVinDecode;

        private QualifierModel selectedEngineQualifier;

        private string selectedBrakesQualif;
        private string selectedTransmissionQualif;
        private bool brakesFaultSelected;
        private bool transmissionFaultSelected;
        private string moduleAppNameKeyword;

        /// <summary>
        /// Gets the model year.
        /// </summary>
        public string Year
        {
            get { return year; }
            set { year = value; }
        }

        /// <summary>
        /// Gets the make.
        /// </summary>
        public string Make
        {
            get { return make; }
            set { make = value; }
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        public string Model
        {
            get { return model; }
            set { model = value; }
        }

        /// <summary>
        /// A list of engine qualifiers, separate from the single selected Engine; it is null until
        /// set.
        /// </summary>
        public List<QualifierModel> MultipleEnginesOnVinDecode
        {
            get { return multipleEnginesOnVinDecode; }
            set { multipleEnginesOnVinDecode = value; }
        }

        /// <summary>
        /// Gets the selected engine qualifier.
        /// </summary>
        public QualifierModel Engine
        {
            get { return selectedEngineQualifier; }
            set { selectedEngineQualifier = value; }
        }

        #region QuickQualifiers

        /// <summary>
        /// Brake and transmission selections are stored as plain strings, unlike Engine, which
        /// keeps a whole QualifierModel.
        /// </summary>
        public string SelectedBrakes
        {
            get { return selectedBrakesQualif; }
            set { selectedBrakesQualif = value; }
        }

        public string SelectedTransmission
        {
            get { return selectedTransmissionQualif; }
            set { selectedTransmissionQualif = value; }
        }

        public bool BrakesFaultSelected
        {
            get { return brakesFaultSelected; }
            set { brakesFaultSelected = value; }
        }

        public bool TransmissionFaultSelected
        {
            get { return transmissionFaultSelected; }
            set { transmissionFaultSelected = value; }
        }

        public string ModuleAppNameKeyword
        {
            get { return moduleAppNameKeyword; }
            set { moduleAppNameKeyword = value; }
        }

        #endregion

        #region Shown qualifiers

        /// <summary>
        /// Visibility flags, all false until set. Only their properties raise QualifiersChanged;
        /// the value properties above do not.
        /// </summary>
        private bool showYears;
        private bool showMakes;
        private bool showModels;
        private bool showEngines;
        private bool showBrakes;

        /// <summary>
        /// Raised when the set of shown qualifiers changes.
        /// </summary>
        public event System.EventHandler QualifiersChanged;

        /// <summary>
        /// The event fires on every assignment, even when the value does not change, and only after
        /// the field is written, so handlers that read the flags see the new value. Setting several
        /// flags in a row raises one event per flag.
        /// </summary>
        public bool ShowYears { get { return showYears; } set { showYears = value; QualifiersChanged?.Invoke(this, System.EventArgs.Empty); } }

        public bool ShowMakes { get { return showMakes; } set { showMakes = value; QualifiersChanged?.Invoke(this, System.EventArgs.Empty); } }

        public bool ShowModels { get { return showModels; } set { showModels = value; QualifiersChanged?.Invoke(this, System.EventArgs.Empty); } }

        public bool ShowEngines { get { return showEngines; } set { showEngines = value; QualifiersChanged?.Invoke(this, System.EventArgs.Empty); } }

        public bool ShowBrakes { get { return showBrakes; } set { showBrakes = value; QualifiersChanged?.Invoke(this, System.EventArgs.Empty); } }

        /// <summary>
        /// True when at least one of the five flags is set; with all five false the result is
        /// false.
        /// </summary>
        public bool IsAnyModelVisible => ShowYears || ShowMakes || ShowModels || ShowEngines || ShowBrakes;

        /// <summary>
        /// True only when all five flags are set; a single false flag, such as ShowBrakes, makes it
        /// false.
        /// </summary>
        public bool AreAllModelsVisible => ShowYears && ShowMakes && ShowModels && ShowEngines && ShowBrakes;

        #endregion
    }
}
