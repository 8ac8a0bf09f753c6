using System;
using System.Collections.Generic;
using System.IO;
using DetroitDiesel.FleetManagement;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Entities.DdecReports
{
	public sealed partial class DdecReport : IOemReport, IDisposable
	{
		/// <summary>
		/// Backing member for FleetManagementClient
		/// </summary>
		private FleetManagementClient flClient;

		/// <summary>
		/// Backing field for "OutputDirectory"
		/// </summary>
		private string _outputDirectory = string.Empty;

		/// <summary>
		/// Full Ddec report filepath
		/// </summary>
		private string _outputFilePath = string.Empty;

        /// <summary>
        /// Backing field for "DataExtracted"
        /// </summary>
        private bool _dataExtracted;

        /// <summary>
        /// Initializes the folder where the ddec report will be output
        /// </summary>
        public string OutputDirectory
        {
            // The value is stored as given, with no check that the folder exists. It starts as an
            // empty string, not null.
            get { return _outputDirectory; }
            set { _outputDirectory = value; }
        }

        /// <summary>
        /// Gets or sets the name of thd output file.
        /// </summary>
        public string OutputFileName
        {
            // This is kept separately from OutputDirectory; neither setter combines the two.
            get;
            set;
        }

        /// <summary>
        /// Gets the full output filepath.
        /// </summary>
        public string FullOutputPath
        {
            // Read-only. It returns the backing path, which starts as an empty string, and never
            // derives it from OutputDirectory and OutputFileName here.
            get { return _outputFilePath; }
        }

		/// <summary>
		/// Flag to indicate if the data was already extracted from the ECM
		/// </summary>
		public bool DataExtracted
		{
			// Starts false. Setting it only changes the flag and does not start or undo any
			// extraction.
			get { return _dataExtracted; }
			set { _dataExtracted = value; }
		}
	        /// <summary>
        /// The engine controller the report is read from and the values read from it.
        /// </summary>
        private readonly IXvdsModule _module;

        private readonly IList<IXvdsDatapoint> _datapoints;

        public DdecReport(IXvdsModule module, IList<IXvdsDatapoint> datapoints)
        {
            _module = module;
            _datapoints = datapoints;
            OutputFileName = "DataFile.csx";
        }

        /// <summary>
        /// Reads the controller's values through the fleet-management client into OutputDirectory\OutputFileName.
        /// </summary>
        public void ExtractData()
        {
            flClient = flClient ?? new FleetManagementClient();
            flClient.Connect(_module.EcuId);
            flClient.AddParameter("Header", "Module", _module.Name, string.Empty);
            flClient.AddParameter("Header", "Extracted", DateTime.Now.ToString("s"), string.Empty);
            foreach (var datapoint in _datapoints)
            {
                datapoint.UpdateAttributes(DatapointAttributes.All);
                datapoint.UpdateDescriptions();
                flClient.AddParameter("LifeToDate", datapoint.LongDescription, datapoint.Value, datapoint.Units);
            }

            foreach (var fault in _module.FaultCodes)
            {
                flClient.AddDiagnosticRecord(fault.Spn.Value, fault.Fmi.Value, fault.Description);
            }

            _outputFilePath = flClient.ExtractToFile(Path.Combine(OutputDirectory, OutputFileName));
            DataExtracted = true;
        }

        public void Dispose()
        {
            flClient?.Dispose();
            flClient = null;
        }
	}
}
