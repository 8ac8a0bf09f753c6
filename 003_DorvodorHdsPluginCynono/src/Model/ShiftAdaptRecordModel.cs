/*
 * Holds one labelled row of the adaptation table. Its description raises change notification,
 * while its list of datapoint models is assigned when the row is built.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Common.Models;

namespace Dorvodor.Hds.Plugin.Cynono.Model
{
    public class ShiftAdaptRecordModel : ObservableObject
    {
        private string description;

        public string Description
        {
            get { return description; }
            set { Set(ref description, value); }
        }

        public ObservableCollection<DatapointModel> DatapointModels { get; set; }
    }
}
