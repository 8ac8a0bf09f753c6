/*
 * Pairs a header with a collection of datapoint models. Neither property raises change
 * notification.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Common.Models;

namespace Dorvodor.Hds.Plugin.Cynono.Entities
{
    public class IOFunctionModel : ObservableObject
    {
        public string Header { get; set; }

        public ObservableCollection<DatapointModel> DatapointModels { get; set; }
    }
}
