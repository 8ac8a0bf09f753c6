namespace Dorvodor.Hds.Plugin.Torlalor.Model
{
    using System.Collections.ObjectModel;
    using GalaSoft.MvvmLight;
    using Dorvodor.Hds.Common.Models;

    /// <summary>
    /// One injector's performance row; DatapointModels is not created here and starts as null.
    /// </summary>
    public class FuelInjectorPerformanceRecordModel : ObservableObject
    {
        private string header;

        /// <summary>
        /// Gets or sets the header.
        /// </summary>
        public string Header { get => header; set => Set(ref header, value); }

        /// <summary>
        /// Gets or sets the datapoint model.
        /// </summary>
        public ObservableCollection<DatapointModel> DatapointModels { get; set; }
    }
}
