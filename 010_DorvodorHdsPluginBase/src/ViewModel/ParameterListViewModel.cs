using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

using GalaSoft.MvvmLight;

using Dorvodor.Hds.Common.Models;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Base.ViewModel
{
    /// <summary>
    /// A ViewModel to list out datapoints.
    /// </summary>
    public class ParameterListViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for the SelectedIndex property.
        /// </summary>
        private int selectedIndex;

        /// <summary>
        /// Backing field for the Module property.
        /// </summary>
        private IXvdsModule module;

        /// <summary>
        /// Stores the datapoint models from the datapoints list keyed by their IDs.
        /// </summary>
        private Dictionary<uint, DatapointModel> modelsById = new Dictionary<uint, DatapointModel>();

        /// <summary>
        /// Backing field for the Datapoints property.
        /// </summary>
        private ObservableCollection<DatapointModel> datapoints = new ObservableCollection<DatapointModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterListViewModel"/> class.
        /// </summary>
        public ParameterListViewModel()
        {
            SeperatorNeeded = true;
            Datapoints.CollectionChanged += Datapoints_CollectionChanged;

            if (IsInDesignModeStatic)
            {
                Datapoints = new ObservableCollection<DatapointModel>()
                {
                    new DatapointModel { Description = "Crankshaft Position Variation Learn Opposing Cylinder Compensation Factors - Additional Text To Demonstrate Text Wrapping", ValueWithUnit = "No" },
                    new DatapointModel { Description = "Engine Speed", ValueWithUnit = "750.56 RPM" },
                    new DatapointModel { Description = "Engine Load", ValueWithUnit = "11.5 %" }
                };
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the separators are needed.
        /// </summary>
        /// <value>
        /// <c>true</c> if the separators are needed; otherwise, <c>false</c>.
        /// </value>
        public bool SeperatorNeeded { get; set; }

        /// <summary>
        /// Gets the datapoints that are actually being displayed.
        /// </summary>
        public List<DatapointModel> DisplayedDatapoints { get; private set; }

        /// <summary>
        /// Gets or sets the collection of datapoints to be displayed.
        /// </summary>
        public ObservableCollection<DatapointModel> Datapoints
        {
            get
            {
                return this.datapoints;
            }

            set
            {
                // The collection changed event handler has to be removed to prevent this property setter from firing it multiple times,
                // otherwise the debug output window will be filled with a bunch of memory leaked exceptions with a message like this:
                // System.ObjectDisposedException: 'Cannot access a disposed object.
                Datapoints.CollectionChanged -= Datapoints_CollectionChanged;

                List<DatapointModel> models = value == null ? new List<DatapointModel>() : value.Distinct().ToList();

                // Make sure there are no null datapoints in the list since that messes up the View.
                models.RemoveAll(item => item == null);

                this.datapoints = new ObservableCollection<DatapointModel>(models);

                this.DisplayedDatapoints = new List<DatapointModel>(models);
                this.modelsById = this.DisplayedDatapoints.Where(vv => vv.Id != 0).ToDictionary(val => val.Id);

                this.RaisePropertyChanged("DisplayedDatapoints");
                this.RaisePropertyChanged("ListPopulated");

                this.SelectedIndex = 0;

                Datapoints.CollectionChanged += Datapoints_CollectionChanged;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the list has any entries.
        /// </summary>
        public bool ListPopulated
        {
            get
            {
                // Requery every time the model changes
                return DisplayedDatapoints != null && DisplayedDatapoints.Any();
            }
        }

        /// <summary>
        /// Gets or sets the selected index.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }

            set
            {
                this.Set(ref this.selectedIndex, value);
            }
        }

        /// <summary>
        /// Gets or sets the module that is used to subscribe for, and receive updates about, the datapoints in the <see cref="Datapoints"/> collection.
        /// </summary>
        public IXvdsModule Module
        {
            get
            {
                return this.module;
            }

            set
            {
                if (this.module != null)
                {
                    this.module.DatapointReceived -= this.Module_DatapointReceived;
                }

                this.module = value;
                this.module.DatapointReceived += this.Module_DatapointReceived;
            }
        }

        /// <summary>
        /// Standard MVVM cleanup method that is called after this instance is no longer required.
        /// </summary>
        public override void Cleanup()
        {
            if (this.module != null)
            {
                this.module.DatapointReceived -= this.Module_DatapointReceived;
                Datapoints.CollectionChanged -= Datapoints_CollectionChanged;
            }

            base.Cleanup();
        }

        /// <summary>
        /// Handles update events when a datapoint on the attached <see cref="Module"/> has been updated.
        /// </summary>
        /// <param name="sender">The sender of the <see cref="Module"/>.</param>
        /// <param name="e">The <see cref="DatapointReceivedEventArgs"/> instance containing the event data.</param>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            if (this.modelsById.TryGetValue(e.Datapoint.Id, out DatapointModel dataModel))
            {
                dataModel?.UpdateDatapoint(e.Datapoint);
            }
        }

        /// <summary>
        /// Handles collection changed events for the <see cref="Datapoints"/> collection.
        /// </summary>
        /// <param name="sender">The sender of the <see cref="Datapoints"/> collection.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void Datapoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.DisplayedDatapoints = datapoints.Distinct().ToList();

            // Make sure there are no null datapoints in the list since that messes up the View.
            this.DisplayedDatapoints.RemoveAll(item => item == null);
            this.modelsById = this.DisplayedDatapoints.Where(vv => vv.Id != 0).ToDictionary(val => val.Id);

            this.RaisePropertyChanged("DisplayedDatapoints");
            this.RaisePropertyChanged("ListPopulated");

            this.SelectedIndex = 0;
        }
    }
}
