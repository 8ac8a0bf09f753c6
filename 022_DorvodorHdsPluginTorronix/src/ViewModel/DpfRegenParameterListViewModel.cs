/*
 * Keeps a DPF regeneration parameter list current by indexing the models by datapoint Id and
 * updating the matching one on each DatapointReceived event. Module must be set before Parameters,
 * because the event is attached only when Parameters is first assigned.
 */
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Plugin.Torronix.Model;
using Dorvodor.Xvds;
using System.Collections.Generic;
using System.Linq;

namespace Dorvodor.Hds.Plugin.Torronix.ViewModel
{
    public class DpfRegenParameterListViewModel : ViewModelBase
    {
        private IList<DpfRegenDatapointModel> parameters;

        /// <summary>
        /// Models with Id 0 are left out; duplicate Ids make ToDictionary throw.
        /// </summary>
        private Dictionary<uint, DpfRegenDatapointModel> parametersById = new Dictionary<uint, DpfRegenDatapointModel>();

        public IList<DpfRegenDatapointModel> Parameters
        {
            get { return parameters; }
            set
            {
                // Only the first assignment is accepted; later ones are ignored silently.
                if (parameters == null)
                {
                    Set(ref parameters, value);
                    parametersById = value.Where(datamodel => datamodel.Id != 0).ToDictionary(datamodel => datamodel.Id);
                    if (Module != null)
                    {
                        Module.DatapointReceived += Module_DatapointReceived;
                    }
                }
            }
        }

        public IXvdsModule Module { get; set; }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            DpfRegenDatapointModel model;
            // Datapoints whose Id is not in the list are ignored.
            if (parametersById.TryGetValue(e.Datapoint.Id, out model))
            {
                model.UpdateDatapoint(e.Datapoint);
            }
        }

        public override void Cleanup()
        {
            if (Module != null)
            {
                Module.DatapointReceived -= Module_DatapointReceived;
            }
            base.Cleanup();
        }
    }
}
