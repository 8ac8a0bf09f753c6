/*
 * Plots live values for a set of datapoints on scrolling charts. Activating the view builds one
 * channel per datapoint, primes each channel with its current value, subscribes to the module's
 * updates and starts a 50 ms timer. Deactivating removes the subscription and disposes the timer,
 * so activation must come first. Incoming values and timer ticks both append points stamped with
 * Environment.TickCount, and each tick repeats the last Y value at the current time and slides the
 * visible window, so lines keep moving even when values don't change. DataSeries and Module must
 * be set before activation.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;

using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Model.DataSeries;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;

using Dorvodor.Xvds;

using Dorvodor.Hds.Common.Models;

#endregion

namespace Dorvodor.Hds.Plugins.Lmt.ViewModel
{
    public class PluginLiveGraphViewModel : ViewModelBase
    {
        #region - Local Members -

        private List<DatapointModel> dataSeries;

        #endregion

        #region - Constants -

        /// <summary>
        /// Width of the visible window in TickCount milliseconds, i.e. 20 seconds; at one timer
        /// point every 50 ms that is 400 points, well under the channel capacity of Size.
        /// </summary>
        private const Int32 XAxisRange = 20000;

        private const Int32 Size = 3000;
        #endregion

        #region View Events

        private RelayCommand viewActivatedCommand;
        private RelayCommand viewDeactivatedCommand;

        #endregion

        public IXvdsModule Module { get; set; }

        public List<DatapointModel> DataSeries
        {
            get
            {
                return dataSeries;
            }

            set
            {
                // Stores a copy, so later changes to the caller's list don't alter what is
                // plotted.
                dataSeries = value.ToList();
                RaisePropertyChanged("DataSeries");
            }
        }

        public RelayCommand ViewActivatedCommand
        {
            get
            {
                // Created on the first read and reused afterwards.
                return viewActivatedCommand ??
                       (viewActivatedCommand =
                        new RelayCommand(OnViewActivated));
            }
        }

        public RelayCommand ViewDeactivatedCommand
        {
            get
            {
                return viewDeactivatedCommand ??
                       (viewDeactivatedCommand =
                        new RelayCommand(OnViewDeactivated));
            }
        }

        private uint timerInterval = 50;

        private Timer timer;

        #region Public Members

        private ObservableCollection<ViewModel.PluginLiveDataChannelViewModel> channelViewModels;

        public ObservableCollection<ViewModel.PluginLiveDataChannelViewModel> ChannelViewModels
        {
            get
            {
                return this.channelViewModels;
            }

            set
            {
                channelViewModels = value;
                RaisePropertyChanged("ChannelViewModels");
            }
        }

        #endregion
        /// <summary>
        /// Because otherwise graphs could be displayed that have "holes" when they are blank.
        /// Also, just initializes everything.
        /// </summary>
        private void PrimeDataSeriesValues()
        {
            var now = Environment.TickCount;

            foreach (var datapointModel in DataSeries)
            {
                // Single expects exactly one channel per datapoint, so a datapoint listed twice
                // throws here.
                var channel = ChannelViewModels.Single(o => o.Datapoint == datapointModel.Datapoint);
                datapointModel.Datapoint.UpdateAttributes(Dorvodor.Xvds.DatapointAttributes.Descriptions);
                // All series get the same timestamp, the moment when priming began.
                AppendDataSeriesValue(now, datapointModel.Datapoint, channel.ChannelDataSeries);
            }
        }

        #region - Local Members Methods -

        #region Start and Stop

        private void Start()
        {

            // Primes up the data series by sucking in the first values.
            // This is important because the data series won't have zero samples in it
            // then (which would show a blank graph).
            PrimeDataSeriesValues();

            // Subscribes for values.
            Module.DatapointReceived += Module_DatapointReceived;
            // Both datapoint lists come from DataSeries, so this subscribe and the unsubscribe in
            // Stop cover the same datapoints.
            Module.SubscribeDatapoints(DataSeries.Select(series => series.Datapoint).ToList(), true);

            // Starts the timer which ticks every ~50ms.
            // On each tick, every data series gets its last value appended again
            // at the current time, and its visible range is moved along.
            timer = new Timer(timerInterval);
            timer.Elapsed += OnTick;
            timer.AutoReset = true;
            timer.Start();
        }

        /// <summary>
        /// Requires a preceding Start, because it uses the timer that Start creates.
        /// </summary>
        private void Stop()
        {
            // Unsubscribe from values.
            Module.DatapointReceived -= Module_DatapointReceived;
            Module.UnsubscribeDatapoints(DataSeries.Select(series => series.Datapoint).ToList());

            timer.Stop();
            timer.Dispose();
            timer = null;

        }

        #endregion

        #region Timer

        private void OnTick(object sender, EventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the update runs
            // synchronously on the UI dispatcher, where the bound series and ranges are used.
            DispatcherHelper.UIDispatcher.Invoke(() =>
            {
                // Current TickCount, all subseries will use this.
                var now = Environment.TickCount;

                // For each attached series, update it.
                for (Int32 i = 0; i < channelViewModels.Count; i++)
                {
                    // The visible range is updated to [now - XAxisRange] and [now],
                    // which keeps the X axis moving.
                    PluginLiveDataChannelViewModel channelViewModel = channelViewModels[i];
                    // Gets the current data series XYValues

                    IXyDataSeries<double, double> attachedDataSeries = channelViewModel.ChannelDataSeries;

                    // Get the last value, as added - we will stall at the last value. 
                    double lastYValue = attachedDataSeries.YValues.LastOrDefault();

                    // LastOrDefault gives 0 for an empty series. Appending the last value again at
                    // now extends a level line up to the present, e.g. a last value of 42 is
                    // plotted again at now.
                    attachedDataSeries.Append(now, lastYValue);

                    // Sets the range.
                    Double end = now - XAxisRange;
                    // At now = 100000 the window runs from 80000 to 100000.
                    channelViewModel.XVisibleRange = new DoubleRange(end, now);
                }
            });
        }

        #endregion

        #endregion

        #region Event Handling

        private void OnViewActivated()
        {
            ChannelViewModels = new ObservableCollection<PluginLiveDataChannelViewModel>();

            // Creates a ChannelViewModel for each data series - a list of rows.
            for (int i = 0; i < DataSeries.Count; i++)
            {
                IXvdsDatapoint datapoint = DataSeries[i].Datapoint;
                // Colors are taken by position, so the i-th datapoint always gets the i-th color;
                // the channel name is the datapoint's long description.
                PluginLiveDataChannelViewModel channel = new PluginLiveDataChannelViewModel(
                    Size,
                    Helper.PluginGraphColors.ColorList[i])
                {
                    ChannelName = datapoint.LongDescription,
                    Datapoint = datapoint
                };

                ChannelViewModels.Add(channel);
            }

            // Channels must exist before Start, which looks them up both for priming and for
            // incoming values.
            Start();
        }

        private void OnViewDeactivated()
        {
            Stop();
        }

        #endregion

        #region Subscription Handling

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            DispatcherHelper.UIDispatcher.Invoke(() =>
            {
                // Matches the channel by comparing datapoint objects by reference, so only updates
                // that carry the same object given to a channel are plotted; others are dropped.
                var viewModel = ChannelViewModels.SingleOrDefault(o => o.Datapoint == e.Datapoint);

                if (viewModel != null)
                {
                    // X is the arrival time, so received values fall between the timer's repeat
                    // points.
                    AppendDataSeriesValue(Environment.TickCount, e.Datapoint, viewModel.ChannelDataSeries);
                }
            });
        }

        #endregion

        /// <summary>
        /// Plots a datapoint's displayed value. For enumerated datapoints the text is mapped to the
        /// matching enumeration's numeric Value, e.g. text On with an enumeration On = 1 plots 1;
        /// other datapoints parse the text as a double, e.g. 12.5. Text that matches no enumeration
        /// or doesn't parse appends nothing, and two enumerations sharing a description make
        /// SingleOrDefault throw.
        /// </summary>
        private void AppendDataSeriesValue(Double xValue, IXvdsDatapoint datapoint, IXyDataSeries<double, double> dataseries)
        {
            if (datapoint.Enumerations.Count > 0)
            {
                Dorvodor.Xvds.DatapointEnum enumeration = datapoint.Enumerations.SingleOrDefault(o => o.Description == datapoint.Value);

                if (enumeration != null)
                {
                    dataseries.Append(xValue, enumeration.Value);
                }
            }
            else
            {
                if (Double.TryParse(datapoint.Value, out Double yValue))
                {
                    dataseries.Append(xValue, yValue);
                }
            }
        }
    }
}
