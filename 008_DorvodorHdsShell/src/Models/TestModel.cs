namespace Dorvodor.Hds.Shell.Models
{
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;
    using Dorvodor.Hds.Common.Models;
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;


    /// <summary>
    /// One test entry with its description, info text, cautions, calibration values and running
    /// state.
    /// </summary>
    public class TestModel : ObservableObject
    {
        #region Events
        public event EventHandler ShowInfoText;
        #endregion Events

        #region Fields
        private RelayCommand _showInfoTextCommand;
        private string _description;
        private string _infoText;
        private string[] _cautionIds;
        private DatapointModel _datapointModel;
        private bool _isRunning;
        private Dictionary<string, string> _calibrationValues;
        #endregion Fields

        public TestModel()
        {
        }

        /// <summary>
        /// A test of a module: its test datapoint.
        /// </summary>
        public TestModel(Dorvodor.Xvds.IXvdsDatapoint test)
        {
            Name = test.Name;
            _description = test.LongDescription;
            _datapointModel = new DatapointModel(test);
        }

        #region Properties

        public string Description => _description;
        /// <summary>
        /// Each calibration value goes on its own line; a null dictionary gives an empty string.
        /// Only the values are shown, not the keys.
        /// </summary>
        public string CalibrationsValueWithUnit => _calibrationValues == null ? string.Empty : string.Join(Environment.NewLine, _calibrationValues.Values);
        /// <summary>
        /// An empty or null info text hides the info option.
        /// </summary>
        public bool InfoTextAvailable => !string.IsNullOrEmpty(InfoText);
        public string InfoText => _infoText;
        public string[] CautionIds => _cautionIds;

        /// <summary>
        /// Neither this nor IsRunning raises change notification, although the class is observable.
        /// </summary>
        public DatapointModel DatapointModel
        {
            get { return _datapointModel; }
            set { _datapointModel = value; }
        }

        public bool IsRunning
        {
            get { return _isRunning; }
            set { _isRunning = value; }
        }

        public ICommand ShowInfoTextCommand => _showInfoTextCommand;

        /// <summary>
        /// Gets or sets the test's name (the test datapoint's name).
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the category of calibrations this test stands for.
        /// </summary>
        public CategoryModel TestCategory { get; set; }

        /// <summary>
        /// Gets or sets whether running the test starts a recording.
        /// </summary>
        public bool CanBeRecorded { get; set; } = true;

        /// <summary>
        /// Gets or sets the VIN the test belongs to; blank for any vehicle.
        /// </summary>
        public string Vin { get; set; }
        #endregion Properties

        /// <summary>
        /// The calibration models by module and datapoint: a calibration keeps its state while the page is left.
        /// </summary>
        private static readonly Dictionary<string, TestModel> CalibrationModels = new Dictionary<string, TestModel>();

        /// <summary>
        /// The one calibration model of a module's calibration datapoint.
        /// </summary>
        public static TestModel GetAsCalibrationModel(Dorvodor.Xvds.IXvdsDatapoint datapoint)
        {
            lock (CalibrationModels)
            {
                string key = datapoint.Module?.Handle + ":" + datapoint.Id;
                if (!CalibrationModels.TryGetValue(key, out var model))
                {
                    CalibrationModels[key] = model = new TestModel(datapoint);
                }

                return model;
            }
        }

        /// <summary>
        /// Gets or sets the calibration's programming state.
        /// </summary>
        public Dorvodor.Hds.Shell.Entities.Constants.CalibrationStates State { get; set; }

        /// <summary>
        /// The level the test's datapoint asks of the tool.
        /// </summary>
        public Dorvodor.Hds.Common.Entities.AccessLevel AccessLevel => _datapointModel?.Datapoint == null ? default(Dorvodor.Hds.Common.Entities.AccessLevel) : new Dorvodor.Hds.Shell.Entities.DatapointAccessLevelChecker(_datapointModel.Datapoint).AccessLevel;

        /// <summary>
        /// The name of the test datapoint's category.
        /// </summary>
        public string Category => _datapointModel?.Datapoint?.Category?.Name;

        public bool IsSelectable { get; private set; }

        /// <summary>
        /// Whether the calibration was changed and waits to be programmed.
        /// </summary>
        public bool DatapointInProgress => State == Dorvodor.Hds.Shell.Entities.Constants.CalibrationStates.Pending;

        public int NumberOfDatapoints { get; set; } = 1;

        public bool IsPartsGroup { get; set; }

        /// <summary>
        /// A calibration can be chosen while its module is connected, it is writable at the tool's level and is not being programmed.
        /// </summary>
        public void RefreshSelectability()
        {
            var datapoint = _datapointModel?.Datapoint;
            datapoint?.UpdateAttributes(Dorvodor.Xvds.DatapointAttributes.ReadOnly | Dorvodor.Xvds.DatapointAttributes.WriteAccessLevel);
            IsSelectable = datapoint != null && !datapoint.IsReadOnly && datapoint.Module.ConnectionStatus == Dorvodor.Xvds.ConnectionStatus.VehicleConnected
                && State != Dorvodor.Hds.Shell.Entities.Constants.CalibrationStates.Programming
                && ServiceLocator.GetService<Dorvodor.Hds.Common.Services.IAccessLevelService>().IsAccessible(datapoint.WriteAccessLevel);
            RaisePropertyChanged(nameof(IsSelectable));
        }
    }
}
