using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Base.Helper;
using Dorvodor.Xvds;
using SciChart.Data.Model;
using SciChart.Charting.Model.DataSeries;

namespace Dorvodor.Hds.Plugin.Base.ViewModel
{
    /// <summary>
    /// The ViewModel for a live data graph.
    /// </summary>
    public class PluginLiveGraphViewModel : ViewModelBase
    {
        /// <summary>
        /// The interval at which the graph's timer ticks and updates the data.
        /// </summary>
        private uint timerInterval = 50;

        /// <summary>
        /// Total graph width.
        /// </summary>
        private const int XAxisRange = 20000;

        /// <summary>
        /// This sets how many data points to keep on the graph.
        /// </summary>
        private const int Size = 3000;

        /// <summary>
        /// Backing fields for the DataSeries property.
        /// </summary>
        private List<DatapointModel> dataSeries;

        /// <summary>
        /// Backing fields for the DataSeriesRanges property.
        /// </summary>
        private List<DoubleRange> dataSeriesRanges;

        /// <summary>
        /// Backing fields for the ViewActivatedCommand property.
        /// </summary>
        private RelayCommand viewActivatedCommand;

        /// <summary>
        /// Backing fields for the ViewDeactivatedCommand property.
        /// </summary>
        private RelayCommand viewDeactivatedCommand;

        /// <summary>
        /// The timer that advances the graph.
        /// </summary>
        private System.Timers.Timer timer;

        /// <summary>
        /// Backing field for the ChannelViewModels property.
        /// </summary>
        private ObservableCollection<PluginLiveDataChannelViewModel> channelViewModels;

        /// <summary>
        /// Tracks if the user paused the graph.
        /// </summary>
        private bool userPausedGraph;

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginLiveGraphViewModel" /> class.
        /// </summary>
        public PluginLiveGraphViewModel()
        {
        }

        /// <summary>
        /// Gets or sets the live module from xvdss service
        /// </summary>
        public IXvdsModule Module { get; set; }

        /// <summary>
        /// Gets or sets the data series of datapoints to graph.
        /// </summary>
        public List<DatapointModel> DataSeries
        {
            get
            {
                return this.dataSeries;
            }

            set
            {
                this.Set(ref this.dataSeries, value.ToList());
            }
        }

        /// <summary>
        /// Gets or sets the data series of range min/max data points
        /// </summary>
        /// <value>
        /// The data series ranges.
        /// </value>
        public List<DoubleRange> DataSeriesRanges
        {
            get
            {
                return this.dataSeriesRanges;
            }

            set
            {
                this.Set(ref this.dataSeriesRanges, value.ToList());
            }
        }

        /// <summary>
        /// Gets the view activated command.
        /// </summary>
        public RelayCommand ViewActivatedCommand
        {
            get
            {
                return this.viewActivatedCommand
                    ?? (this.viewActivatedCommand = new RelayCommand(OnViewActivated));
            }
        }

        /// <summary>
        /// Gets the view deactivated command.
        /// </summary>
        public RelayCommand ViewDeactivatedCommand
        {
            get
            {
                return this.viewDeactivatedCommand
                    ?? (this.viewDeactivatedCommand = new RelayCommand(OnViewDeactivated));
            }
        }

        /// <summary>
        /// Gets or sets the observable collection of channel view models
        /// </summary>
        public ObservableCollection<PluginLiveDataChannelViewModel> ChannelViewModels
        {
            get
            {
                return this.channelViewModels;
            }

            set
            {
                this.Set(ref this.channelViewModels, value);
            }
        }

        /// <summary>
        /// Restarts the live data graph.
        /// </summary>
        public void Restart()
        {
            this.userPausedGraph = false;

            // unsubscribe to the value changed event
            this.Stop();

            // Restart the graph.
            foreach (PluginLiveDataChannelViewModel series in this.channelViewModels)
            {
                series.ChannelDataSeries.Clear();
            }

            this.Start();
        }

        /// <summary>
        /// Pauses the live data graph.
        /// </summary>
        public void Pause()
        {
            this.userPausedGraph = true;

            this.Stop();
        }

        /// <summary>
        /// Resumes the live data graph.
        /// </summary>
        public void Resume()
        {
            this.userPausedGraph = false;

            this.Start();
        }

        /// <summary>
        /// Primes the data series values.
        /// </summary>
        private void PrimeDataSeriesValues()
        {
            int tickCount = Environment.TickCount;
            foreach (DatapointModel dp in DataSeries)
            {
                PluginLiveDataChannelViewModel pluginLiveDataChannelViewModel =
                    ChannelViewModels.Single(o => o.Datapoint == dp.Datapoint);

                // request update.
                // invoked only once so there shouldnt be any performance issues
                dp.Datapoint.UpdateAttributes(DatapointAttributes.Value);

                this.AppendDataSeriesValue(tickCount, dp.Datapoint, pluginLiveDataChannelViewModel.ChannelDataSeries);
            }
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        private void Start()
        {
            // Add to the chart dataseries.
            this.PrimeDataSeriesValues();

            // Sign up for module updates.
            this.Module.DatapointReceived += Module_DatapointReceived;
            this.Module.SubscribeDatapoints(DataSeries.Select(series => series.Datapoint).ToList(), true);

            // Create the timer.
            this.timer = new System.Timers.Timer(this.timerInterval);
            this.timer.Elapsed += this.OnTick;
            this.timer.AutoReset = true;

            // Start the timer
            this.timer.Start();
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        private void Stop()
        {
            // Unsubscribe.
            this.Module.DatapointReceived -= Module_DatapointReceived;
            this.Module.UnsubscribeDatapoints(DataSeries.Select(series => series.Datapoint).ToList());

            // Stop the timer.
            this.timer?.Stop();
            this.timer?.Dispose();
            this.timer = null;
        }

        /// <summary>
        /// Called when the timer event occurs.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnTick(object sender, EventArgs e)
        {
            DispatcherHelper.UIDispatcher.Invoke(
                () =>
                {
                    int tickCount = Environment.TickCount;

                    for (int i = 0; i < this.channelViewModels.Count; i++)
                    {
                        var channelViewModel = this.channelViewModels[i];
                        var series = channelViewModel.ChannelDataSeries;
                        // don't create a new data point. take the last one and add the current time.
                        double lastValue = series.YValues.LastOrDefault();
                        series.Append(tickCount, lastValue);

                        double xLastValue = tickCount - XAxisRange;
                        channelViewModel.XVisibleRange = new DoubleRange(xLastValue, tickCount);
                    }
                });
        }

        /// <summary>
        /// Called when the view is activated.
        /// </summary>
        private void OnViewActivated()
        {
            // Don't restart the graph if user paused it.
            if (!this.userPausedGraph)
            {
                this.ChannelViewModels = new ObservableCollection<PluginLiveDataChannelViewModel>();

                // Fill in the chart data.
                for (int i = 0; i < DataSeries.Count; i++)
                {
                    IXvdsDatapoint dp = DataSeries[i].Datapoint;
                    var newChannelViewModel = new PluginLiveDataChannelViewModel(Size, PluginGraphColors.ColorList[i])
                    {
                        ChannelName = dp.LongDescription,
                        Datapoint = dp
                    };

                    if (this.dataSeriesRanges != null)
                    {
                        if (dataSeriesRanges.Count > i)
                        {
                            if (this.dataSeriesRanges[i] != null)
                            {
                                newChannelViewModel.YVisibleRange = this.dataSeriesRanges[i];
                            }
                        }
                    }

                    this.ChannelViewModels.Add(newChannelViewModel);
                }

                this.Start();
            }
        }

        /// <summary>
        /// Called when the view is deactivated.
        /// </summary>
        private void OnViewDeactivated()
        {
            // Don't stop the graph if user paused it.
            if (!this.userPausedGraph)
            {
                this.Stop();
            }
        }

        /// <summary>
        /// Handles the DatapointReceived event of the Module control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DatapointReceivedEventArgs"/> instance containing the event data.</param>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            DispatcherHelper.UIDispatcher.Invoke(
                () =>
                {
                    var viewModel = ChannelViewModels.SingleOrDefault(o => o.Datapoint.Equals(e.Datapoint));

                    if (viewModel != null)
                    {
                        AppendDataSeriesValue(Environment.TickCount, e.Datapoint, viewModel.ChannelDataSeries);
                    }
                });
        }

        /// <summary>
        /// Appends the data series value.
        /// </summary>
        /// <param name="xValue">The x value.</param>
        /// <param name="datapoint">The datapoint.</param>
        /// <param name="dataseries">The dataseries.</param>
        private void AppendDataSeriesValue(double xValue, IXvdsDatapoint datapoint, IXyDataSeries<double, double> dataseries)
        {
            if (datapoint.Enumerations.Count > 0)
            {
                datapoint.UpdateAttributes(DatapointAttributes.Value, UnitType.Raw);
                if (int.TryParse(datapoint.RawValue?.Replace(",", string.Empty), System.Globalization.NumberStyles.HexNumber, null, out int rawValue))
                {
                    var enumeration = datapoint.Enumerations.SingleOrDefault(o => o.Value == rawValue);

                    if (enumeration != null)
                    {
                        dataseries.Append(xValue, enumeration.Value);
                    }
                }
            }
            else
            {
                if (double.TryParse(datapoint.Value, out double doubleValue))
                {
                    dataseries.Append(xValue, doubleValue);
                }
            }
        }
    }
}
