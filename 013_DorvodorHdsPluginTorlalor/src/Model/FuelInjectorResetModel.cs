namespace Dorvodor.Hds.Plugin.Torlalor.Model
{
    using GalaSoft.MvvmLight;

    /// <summary>
    /// One row on the reset screen; Selected and ProgressText notify the view when they change.
    /// </summary>
    public class FuelInjectorResetModel : ObservableObject
    {
        private string header;
        private string progressText;
        private bool isSelected;

        /// <summary>
        /// Gets or sets the header.
        /// </summary>
        public string Header { get => header; set => Set(ref header, value); }

        /// <summary>
        /// Gets or sets the progress text.
        /// </summary>
        public string ProgressText { get => progressText; set => Set(ref progressText, value); }

        /// <summary>
        /// Gets or sets a value indicating whether the injector is selected or not.
        /// </summary>
        public bool Selected { get => isSelected; set => Set(ref isSelected, value); }

        /// <summary>
        /// Gets or sets the injector index.
        /// </summary>
        public int Index { get; set; }
    }
}
