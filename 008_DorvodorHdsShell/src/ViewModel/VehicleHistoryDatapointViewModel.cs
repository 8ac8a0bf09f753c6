using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.Hds.Shell.Services;
using System.Collections.ObjectModel;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// View model for one vehicle history entry's component data.
    /// </summary>
    public class VehicleHistoryDatapointViewModel : ViewModelBase
    {
        private readonly ISettingsService settings;

        #region Private fields
        private RelayCommand viewActivatedCommand;

        /// <summary>
        /// Readonly and exposed as is, so the view binds to this same collection.
        /// </summary>
        private readonly ObservableCollection<VehicleHistoryComponentModel> componentViewModels;
        private string headerText;
        #endregion

        #region Commands
        /// <summary>
        /// Gets ViewActivatedCommand
        /// </summary>
        public RelayCommand ViewActivatedCommand { get; }
        #endregion

        #region Public Properties
        public ObservableCollection<VehicleHistoryComponentModel> ComponentModels => this.componentViewModels;

        /// <summary>
        /// Gets or sets the page header text
        /// </summary>
        public string HeaderText
        {
            get { return this.headerText; }
            set { this.headerText = value; }
        }
        #endregion
    }
}
