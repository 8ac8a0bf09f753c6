/*
 * Shows the list of associated parameters and keeps each one's value current. The first assignment
 * of Datapoints subscribes to the module's datapoint event, indexes the models by id and watches
 * the collection so that ListPopulated stays accurate. Incoming values go to the matching model by
 * id. Cleanup removes the subscription only if a list was ever assigned, which matches when it was
 * added.
 */
#region Using

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

using GalaSoft.MvvmLight;

using Dorvodor.Hds.Common.Models;
using Dorvodor.Xvds;

#endregion

namespace Dorvodor.Hds.Plugins.Lmt.ViewModel
{
    public class ParameterListViewModel : ViewModelBase
    {
        #region Fields

        private Dictionary<uint, DatapointModel> modelsById = new Dictionary<uint, DatapointModel>();
        private ObservableCollection<DatapointModel> datapoints;

        #endregion

        #region Properties

        public ObservableCollection<DatapointModel> Datapoints
        {
            get
            {
                return datapoints;
            }

            set
            {
                // Only the first assignment is taken and later ones are ignored. Module must
                // already be set, and the models need distinct ids because ToDictionary throws on
                // a duplicate key.
                if (datapoints == null)
                {
                    Module.DatapointReceived += Module_DatapointReceived;
                    Set(ref datapoints, value);
                    datapoints.CollectionChanged += Datapoints_CollectionChanged;
                    this.modelsById = value.ToDictionary(val => val.Id);
                    RaisePropertyChanged("ListPopulated");
                }
            }
        }

        public bool ListPopulated
        {
            get
            {
                return datapoints != null && datapoints.Any();
            }
        }

        public IXvdsModule Module { get; set; }

        #endregion

        #region Public Methods

        public override void Cleanup()
        {
            if (datapoints != null)
            {
                Module.DatapointReceived -= Module_DatapointReceived;
            }

            base.Cleanup();
        }
        #endregion

        #region Controller Events

        private void Datapoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Adding or removing items can change whether the list is empty, so bindings on
            // ListPopulated are refreshed.
            this.modelsById = datapoints.ToDictionary(val => val.Id);
            RaisePropertyChanged(() => ListPopulated);
        }
        #endregion

        #region Module Event Handlers

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Datapoints with no model in the index are ignored.
            if (this.modelsById.TryGetValue(e.Datapoint.Id, out var model))
            {
                model.UpdateDatapoint(e.Datapoint);
            }
        }

        #endregion
    }
}
