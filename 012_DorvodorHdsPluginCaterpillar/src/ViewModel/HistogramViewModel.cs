namespace Dorvodor.Hds.Plugin.Caterpillar.ViewModel
{
    using Abt.Controls.SciChart.Model.DataSeries;
    using CommonServiceLocator;
    using GalaSoft.MvvmLight.Threading;
    using Dorvodor.Hds.Plugin.Base.Properties;
    using Dorvodor.Hds.Plugin.Base.ViewModel;
    using Dorvodor.Hds.Plugin.Caterpillar.Entities;
    using Dorvodor.VehicleHistory.Data;
    using Dorvodor.Xvds;
    using System;
    using System.Linq;
    using CaterpillarResources = Dorvodor.Hds.Plugin.Caterpillar.Properties.Resources;

    /// <summary>
    /// MVVM pattern View Model for histogram display
    /// </summary>
    public class HistogramViewModel : PluginViewModelBase
    {
        #region Fields

        private const int DefaultMaximumNumberOfBars = 14;

        private int maximumNumberOfBars = DefaultMaximumNumberOfBars;

        private int numberOfDataPoints;

        private int startValue;

        private int incrementValue;

        private DatapointItem[] dataList;

        private double totalY;

        private int receivedDataPoint;

        private IXyDataSeries<double, double> histogramBars;

        private string xAxisLabel;

        private string yAxisLabel;

        /// <summary>
        /// Gets or sets a value indicating whether the Annotation is hidden or not.
        /// </summary>
        private bool annotationIsHidden;

        private string testResultsDescription;

        private VehicleHistoryTestResult testResult;

        #endregion

        #region Constructor

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public HistogramViewModel()
        {
            this.StartTestEnabled = false;
            this.StartTestVisible = false;
            this.PrintEnabled = false;
            this.HistogramBars = new XyDataSeries<double, double>();
            this.AnnotationIsHidden = true;

            // Generate test data for display in Blend or Visual Studio
            if (IsInDesignModeStatic)
            {
                DispatcherHelper.Initialize();

                this.XAxisLabel = CaterpillarResources.MphUpperCase;
                this.YAxisLabel = CaterpillarResources.PercentSign;

                XyDataSeries<double, double> testDataSeries = new XyDataSeries<double, double>();

                double[] items = new double[] { 0.1, 0.2, 0.4, 0.8, 1.1, 1.5, 2.4, 4.6, 8.1, 11.7, 14.4, 16.0, 13.7, 10.1, 6.4, 3.5, 2.5, 1.4, 0.4, 0.1 };

                for (int i = 0; i < items.Length; i++)
                {
                    testDataSeries.Append(i, items[i]);
                }

                this.HistogramBars = testDataSeries;
            }
        }

        #endregion

        #region Properties
        public IXyDataSeries<double, double> HistogramBars
        {
            get
            {
                return this.histogramBars;
            }

            set
            {
                this.Set(ref this.histogramBars, value);
            }
        }

        public string XAxisLabel
        {
            get
            {
                return this.xAxisLabel;
            }

            set
            {
                this.Set(ref this.xAxisLabel, value);
            }
        }

        public string YAxisLabel
        {
            get
            {
                return this.yAxisLabel;
            }

            set
            {
                this.Set(ref this.yAxisLabel, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Annotation is hidden or not.
        /// </summary>
        public bool AnnotationIsHidden
        {
            get
            {
                return this.annotationIsHidden;
            }

            set
            {
                this.Set(ref this.annotationIsHidden, value);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Parses messages from the Datalink API.
        /// </summary>
        /// <param name="fields">An array of strings that are the fields to parse.</param>
        public override void ParseMessage(string[] fields)
        {
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            int index = 0;
            int command = int.Parse(fields[index++]);

            switch (command)
            {
                case (int)Entities.Command.StartTest:
                    this.HandleStartTestCommand(ref index, fields);
                    break;
                case (int)Entities.Command.Exit:
                    this.Module.SendMessageResponse((short)Entities.Command.AcceptResult, "0");
                    break;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Handles start test commands from the Datalink API.
        /// </summary>
        /// <param name="index">The index of the current field in the message.</param>
        /// <param name="fields">An array of strings that are the fields to parse.</param>
        private void HandleStartTestCommand(ref int index, string[] fields)
        {
            index++; // Intentionally ignoring the first parameter

            uint datapointId = uint.Parse(fields[index++]);

            this.Datapoint = this.Module.CreateDatapoint(datapointId);
            this.Datapoint.UpdateAttributes(DatapointAttributes.All);
            this.Datapoint.UpdateDescriptions();

            // Distinguishes between RPM and MPH displays
            if (this.Datapoint.LongDescription.ToUpper().Contains(CaterpillarResources.MphUpperCase))
            {
                this.XAxisLabel = CaterpillarResources.MphUpperCase;
            }
            else
            {
                this.XAxisLabel = CaterpillarResources.EngineRpm;
            }

            this.YAxisLabel = CaterpillarResources.TimePercent;

            // The number of datapoints to display
            this.numberOfDataPoints = Convert.ToInt32(fields[index++]);

            // The lowest value to display
            this.startValue = Convert.ToInt32(fields[index++]);

            // The value to increment each data point by
            this.incrementValue = Convert.ToInt32(fields[index++]);

            this.dataList = new DatapointItem[this.numberOfDataPoints];
            this.receivedDataPoint = 0;
            this.totalY = 0d;

            for (int i = 0; i < this.numberOfDataPoints; i++)
            {
                this.dataList[i] = new DatapointItem();
            }

            this.maximumNumberOfBars = DefaultMaximumNumberOfBars;

            if (this.numberOfDataPoints < this.maximumNumberOfBars)
            {
                this.maximumNumberOfBars = this.numberOfDataPoints;
            }

            // A semicolon delimted array of data values for the bar graph
            if (fields.Length > 6)
            {
                string[] tempArray = fields[6].Split(';');

                if (tempArray.Length > 1)
                {
                    double[] dataPoints = new double[tempArray.Length];

                    for (int i = 0; i < tempArray.Length; i++)
                    {
                        dataPoints[i] = double.Parse(tempArray[i]);
                    }

                    this.PopulateGraph(dataPoints);
                }
            }
            else
            {
                // show NA message over graph
                this.AnnotationIsHidden = false;
            }

            if (this.testResult == null)
            {
                this.testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
            }
        }

        /// <summary>
        /// Populates the graph with the given data values.
        /// </summary>
        /// <param name="values">The data values to plot.</param>
        private void PopulateGraph(double[] values)
        {
            this.Normalize(ref values);

            foreach (double value in values)
            {
                this.dataList[this.receivedDataPoint].Y = value;

                if (this.receivedDataPoint == 0)
                {
                    this.dataList[this.receivedDataPoint].X = 0;
                }
                else if (this.receivedDataPoint == 1 && this.startValue > 0)
                {
                    this.dataList[this.receivedDataPoint].X = this.startValue;
                    this.dataList[this.receivedDataPoint - 1].Range = this.startValue;
                }
                else
                {
                    this.dataList[this.receivedDataPoint].X = this.dataList[this.receivedDataPoint - 1].X + this.incrementValue;
                }

                this.dataList[receivedDataPoint].Range = incrementValue;

                this.totalY += this.dataList[this.receivedDataPoint].Y;
                this.receivedDataPoint++;
            }

            while (this.numberOfDataPoints > maximumNumberOfBars)
            {
                this.HalfNumberOfDataPoints();
            }

            this.maximumNumberOfBars = this.numberOfDataPoints;

            if (totalY > -0.0005d && totalY < 0.0005d)
            {
                totalY = 1d;
            }

            this.HistogramBars.Clear();

            foreach (DatapointItem item in this.dataList)
            {
                if (item.Range != 0d)
                {
                    this.HistogramBars.Append(item.X, item.Y);
                }
            }

            this.PrintEnabled = true;
        }

        /// <summary>
        /// Normalizes the data to percentages of the total
        /// </summary>
        /// <param name="values">The data values to normalize</param>
        private void Normalize(ref double[] values)
        {
            double sum = values.Sum();

            for (int i = 0; i < values.Length; i++)
            {
                values[i] = (values[i] * 100) / sum;
            }
        }

        /// <summary>
        /// Reduces the number of data points to display
        /// </summary>
        private void HalfNumberOfDataPoints()
        {
            int arrayItems = 0;
            bool oddNumberOfPoints = false;

            if ((this.numberOfDataPoints % 2) == 0)
            {
                arrayItems = this.numberOfDataPoints / 2;
                oddNumberOfPoints = false;
            }
            else
            {
                arrayItems = (this.numberOfDataPoints + 1) / 2;
                oddNumberOfPoints = true;
            }

            DatapointItem[] newData = new DatapointItem[arrayItems];

            for (int i = 0; i < arrayItems; i++)
            {
                newData[i] = new DatapointItem();
            }

            for (int i = 0; i < arrayItems; i++)
            {
                newData[i].X = this.dataList[i * 2].X;

                if ((i == (arrayItems - 1)) & oddNumberOfPoints)
                {
                    newData[i].Y = this.dataList[i * 2].Y;
                    newData[i].Range = this.dataList[i * 2].Range;
                }
                else
                {
                    newData[i].Y = this.dataList[i * 2].Y + this.dataList[(i * 2) + 1].Y;
                    newData[i].Range = this.dataList[i * 2].Range + this.dataList[(i * 2) + 1].Range;
                }
            }

            this.dataList = newData;
            this.numberOfDataPoints = arrayItems;
        }

        /// <summary>
        /// Overridden method to allow a plugin to do additional work when this plugin is started.
        /// </summary>
        protected override void OnStart()
        {
            this.testResultsDescription += Resources.TestCompleted + Environment.NewLine;
        }

        /// <summary>
        /// Called when the UI closes the plugin.
        /// </summary>
        public override void Cleanup()
        {
            if (this.testResult != null)
            {
                this.testResult.ResultDescription = this.testResultsDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(this.testResult);
            }

            base.Cleanup();
        }

        /// <summary>
        /// Overridden method to allow a plugin to do additional work when a user requests print.
        /// </summary>
        protected override void OnPrint()
        {
        }

        #endregion
    }
}
