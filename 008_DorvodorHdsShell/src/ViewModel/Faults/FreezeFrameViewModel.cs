/*
 * Shows a fault's freeze frame. Each datapoint the module stored with the fault is listed beside
 * the present value read through a newly created datapoint with the same id. Total engine hours is
 * the exception and goes to the header instead. The same rows build CSV text, which the save
 * command writes to a file the user picks. The constructor loads the fault selected in the fault
 * service. GetDescription and GetCustomDescription both return that fault code's description.
 */
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Controls;
using System.Windows.Input;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.CommandWpf;

namespace Dorvodor.Hds.Shell.ViewModel.Faults
{
    public partial class FreezeFrameViewModel : FaultBaseViewModel
    {
        /// <summary>
        /// Reused across loads; LoadFreezeFrame clears it and writes the header before any row.
        /// </summary>
        private readonly StringBuilder csvBuilder;
        private readonly WebBrowser printBrowser;
        /// <summary>
        /// Taken once from the service locator in the constructor.
        /// </summary>
        private readonly IXvdsClient xvdsClient;
        /// <summary>
        /// Set at the start of each load; the description methods read it.
        /// </summary>
        private IXvdsFaultCode faultCode;
        private IXvdsDatapoint ecmTimeDatapoint;
        private IXvdsDatapoint engineRunTimeDatapoint;
        private bool gettingData;
        private bool isDataAvailable;
        private bool showLastValue;
        private bool csvModeOn;
        private string currentEcmTimeWithUnits;
        private string currentEngineRunTimeWithUnits;
        private string currentEngineRunTimeDescription;
        private string currentEcmTimeDescription;
        /// <summary>
        /// Kept in a field and replaced by a new dialog on every save.
        /// </summary>
        private Microsoft.Win32.SaveFileDialog saveFileDialog;
        private mshtml.IHTMLDocument2 printDocument;
        /// <summary>
        /// Created once and never replaced, so bindings to Datapoints stay attached while loads
        /// clear and refill it.
        /// </summary>
        private readonly ObservableCollection<FreezeFrameDatapointModel> datapoints = new ObservableCollection<FreezeFrameDatapointModel>();

        /// <summary>
        /// Gets the freeze frame datapoints.
        /// </summary>
        public ObservableCollection<FreezeFrameDatapointModel> Datapoints
        {
            get { return this.datapoints; }
        }

        public ICommand SaveAsCsvCommand { get; }

        public ICommand PrintCommand { get; }

        public ICommand KeyDownCommand { get; }

        /// <summary>
        /// True for the length of LoadFreezeFrame, which runs on the calling thread.
        /// </summary>
        public bool GettingData
        {
            get { return this.gettingData; }
            set
            {
                if (this.gettingData != value)
                {
                    this.gettingData = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Set at the end of a load; it also gates the save command.
        /// </summary>
        public bool IsDataAvailable
        {
            get { return this.isDataAvailable; }
            set
            {
                if (this.isDataAvailable != value)
                {
                    this.isDataAvailable = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public bool ShowLastValue
        {
            get { return this.showLastValue; }
            set
            {
                if (this.showLastValue != value)
                {
                    this.showLastValue = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public bool CsvModeOn
        {
            get { return this.csvModeOn; }
            set
            {
                if (this.csvModeOn != value)
                {
                    this.csvModeOn = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public string CurrentEcmTimeWithUnits
        {
            get { return this.currentEcmTimeWithUnits; }
            private set
            {
                if (this.currentEcmTimeWithUnits != value)
                {
                    this.currentEcmTimeWithUnits = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public string CurrentEngineRunTimeWithUnits
        {
            get { return this.currentEngineRunTimeWithUnits; }
            private set
            {
                if (this.currentEngineRunTimeWithUnits != value)
                {
                    this.currentEngineRunTimeWithUnits = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public string CurrentEngineRunTimeDescription
        {
            get { return this.currentEngineRunTimeDescription; }
            private set
            {
                if (this.currentEngineRunTimeDescription != value)
                {
                    this.currentEngineRunTimeDescription = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public string CurrentEcmTimeDescription
        {
            get { return this.currentEcmTimeDescription; }
            private set
            {
                if (this.currentEcmTimeDescription != value)
                {
                    this.currentEcmTimeDescription = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public override string ViewSpecificInstructionsNotAvailableMessage { get; }
            /// <summary>
        /// Shows the freeze frame of the fault selected in the fault service.
        /// </summary>
        public FreezeFrameViewModel()
        {
            xvdsClient = ServiceLocator.GetService<IXvdsClient>();
            csvBuilder = new StringBuilder();
            // Saving is enabled only while rows exist; this predicate is checked again whenever
            // the command's state is requeried.
            SaveAsCsvCommand = new RelayCommand(SaveAsCsv, () => IsDataAvailable);
            // The null-conditional chain means a missing fault service, selection or fault code
            // leaves the page empty, with no load.
            var selected = ServiceLocator.GetService<IFaultService>()?.SelectedFaultModel;
            if (selected?.FaultCode != null)
            {
                LoadFreezeFrame(selected.FaultCode);
            }
        }

        /// <summary>
        /// Reads the datapoints the module stored with the fault (first values) beside their present values (last
        /// values); engine hours go to the header. The CSV text holds the same rows.
        /// </summary>
        internal void LoadFreezeFrame(IXvdsFaultCode code)
        {
            faultCode = code;
            // Set before the old rows are cleared and reset only after the last row is added.
            GettingData = true;
            datapoints.Clear();
            // Clear returns the same builder, so each load starts from a single header line.
            csvBuilder.Clear().AppendLine("Description,First Value,Last Value,Units");
            // When the code reports no associated datapoints the loop is skipped, leaving only the
            // CSV header and IsDataAvailable false.
            if (code.GetAssociatedDatapoints())
            {
                foreach (IXvdsDatapoint datapoint in code.AssociatedDatapoints)
                {
                    // All attributes are refreshed first, so the description, value and units read
                    // below are current.
                    datapoint.UpdateAttributes(DatapointAttributes.All);
                    // A new datapoint for the same id on the fault's module supplies the present
                    // value, which fills the last-value column.
                    IXvdsDatapoint present = code.Module.CreateDatapoint(datapoint.Id);
                    present.UpdateAttributes(DatapointAttributes.All);
                    // Engine hours fills only the header, so the grid and the CSV hold the same
                    // rows without it.
                    if (datapoint.Udi == (int)Udi.TotalEngineHours)
                    {
                        engineRunTimeDatapoint = datapoint;
                        CurrentEngineRunTimeDescription = datapoint.ShortDescription;
                        CurrentEngineRunTimeWithUnits = datapoint.ValueWithUnit;
                        continue;
                    }

                    datapoints.Add(new FreezeFrameDatapointModel(datapoint.LongDescription, datapoint.Value, present.Value, datapoint.Units));
                    // A datapoint "Speed" stored as 40, now 0, in "km/h" gives the line
                    // "Speed,40,0,km/h".
                    csvBuilder.AppendLine(string.Join(",", datapoint.LongDescription, datapoint.Value, present.Value, datapoint.Units));
                }
            }

            // Zero rows, even after a successful read, leaves no data available and saving
            // disabled.
            IsDataAvailable = datapoints.Count > 0;
            GettingData = false;
        }

        /// <summary>
        /// Built on each read from the builder's current contents.
        /// </summary>
        public string CsvText => csvBuilder.ToString();

        private void SaveAsCsv()
        {
            // The filter limits the dialog to .csv files, and "FreezeFrame.csv" is the suggested
            // name.
            saveFileDialog = new Microsoft.Win32.SaveFileDialog { Filter = "CSV (*.csv)|*.csv", FileName = "FreezeFrame.csv" };
            // ShowDialog returns a nullable bool, and only true (the user confirmed) writes
            // anything.
            if (saveFileDialog.ShowDialog() == true)
            {
                // Creates the file, or overwrites it if it already exists.
                System.IO.File.WriteAllText(saveFileDialog.FileName, CsvText);
            }
        }

        public override string GetDescription(Renrizo.RepairConnect.Sdk.ServiceProxy.Models.Component component)
        {
            // Null until a fault code has been loaded.
            return faultCode?.Description;
        }

        public override string GetCustomDescription()
        {
            // Returns the same text as GetDescription.
            return faultCode?.Description;
        }
    }
}
