/*
 * Shows a vehicle's components with their trip datapoints under a header holding the VIN, and
 * formats each value with its unit. Show replaces the component list and formats it right away.
 * Activating the view formats again, so a change to the metric setting is picked up on return.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.Hds.Shell.Services;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class VehicleHistoryDatapointViewModel : ViewModelBase
    {
        private readonly ISettingsService settings;

        #region Private fields
        private RelayCommand viewActivatedCommand;

        private readonly ObservableCollection<VehicleHistoryComponentModel> componentViewModels;
        private string headerText;
        #endregion

        public VehicleHistoryDatapointViewModel()
        {
            settings = ServiceLocator.GetService<ISettingsService>();
            componentViewModels = new ObservableCollection<VehicleHistoryComponentModel>();
            ViewActivatedCommand = viewActivatedCommand = new RelayCommand(ShowUnits);
        }

        /// <summary>
        /// The life and trip data of a vehicle's components.
        /// </summary>
        public void Show(string vin, List<VehicleHistoryComponentModel> components)
        {
            HeaderText = vin;
            componentViewModels.Clear();
            // Copies the entries one by one into the observable collection that the view binds to.
            // The caller's list stays a separate object.
            components.ForEach(componentViewModels.Add);
            ShowUnits();
        }

        /// <summary>
        /// Each value with its unit, metric when the settings say so.
        /// </summary>
        private void ShowUnits()
        {
            // English units are used when settings is null or UseMetricUnits is not true.
            var metric = settings?.UseMetricUnits == true;
            // Example: MetricValue "12" with MetricUnits "km" gives "12 km". Empty units give
            // "12", because Trim drops the trailing space, and an empty value and unit give an
            // empty string.
            foreach (var datapoint in componentViewModels.SelectMany(c => c.TripData))
                datapoint.ValueWithUnit = ((metric ? datapoint.MetricValue : datapoint.EnglishValue) + " " + (metric ? datapoint.MetricUnits : datapoint.EnglishUnits)).Trim();
        }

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
