/*
 * Drives a scrolling live graph. Setting DataSeries builds one channel view model for each
 * datapoint, and each channel starts with a fixed-length series of zeros. Activation registers the
 * modules those datapoints belong to, subscribes to the client's datapoint event and starts a
 * timer that polls every channel. Both sources feed the same handler, which appends the new point
 * and drops the oldest, so every series keeps its length. Deactivation unsubscribes and stops the
 * timer, and the timer callback runs on a thread-pool thread.
 */
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using SciChart.Charting.Model.DataSeries;
using SciChart.Data.Model;
using XvdsConstants = Dorvodor.Xvds.XvdsConstants;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class LiveGraphViewModel : ViewModelBase
    {
        private readonly IXvdsClient _xvdsClient;
        private readonly IDatapointService _datapointService;
        private readonly IModuleService _moduleService;
        private readonly IRecordingService _recordingService;
        private readonly Timer _timer;
        private RelayCommand _viewActivatedCommand;
        private RelayCommand _viewDeactivatedCommand;
        private List<DatapointModel> _dataSeries;
        private ObservableCollection<LiveDataChannelViewModel> _channelVms;

        public LiveGraphViewModel()
        {
            _xvdsClient = ServiceLocator.GetService<IXvdsClient>();
            _datapointService = ServiceLocator.GetService<IDatapointService>();
            _moduleService = ServiceLocator.GetService<IModuleService>();
            _recordingService = ServiceLocator.GetService<IRecordingService>();
            // A System.Threading.Timer built only from a callback has an infinite due time, so
            // nothing is read until StartReading calls Change.
            _timer = new Timer(_ => ReadDatapoints());
            _channelVms = new ObservableCollection<LiveDataChannelViewModel>();
        }

        /// <summary>
        /// The Select overload that passes an index lets CreateChannel pick a colour by position.
        /// The value must not be null, since Select is called on it, and each assignment replaces
        /// all channels with new series of zeros.
        /// </summary>
        public List<DatapointModel> DataSeries
        { get { return _dataSeries; } set { _dataSeries = value; ChannelViewModels = new ObservableCollection<LiveDataChannelViewModel>(value.Select(CreateChannel)); RaisePropertyChanged(nameof(ChannelViewModels)); }}
        public RelayCommand ViewActivatedCommand => _viewActivatedCommand ?? (_viewActivatedCommand = new RelayCommand(
            () =>
            {
                // Any exception from these three steps goes to debug output and is swallowed. If
                // ConnectToModules throws, the handler is never subscribed and the timer never
                // starts.
                try
                {
                    // Connect to appropriate modules
                    ConnectToModules(DataSeries);
                    // Subscribe to an event
                    _xvdsClient.DatapointReceived += XvdsClient_DatapointReceived;
                    // Start getting the datapoints
                    StartReading();
                }
                catch (Exception ex)
                {
                    // Output stack trace to debug
                    Debug.Print($"Error when attempting to setup connection to modules and datapoints. \nMessage: {ex.Message}\nStack Trace: {ex.StackTrace}");
                }
            }));

        public RelayCommand ViewDeactivatedCommand => _viewDeactivatedCommand ?? (_viewDeactivatedCommand = new RelayCommand(
            () =>
            {
                _xvdsClient.DatapointReceived -= XvdsClient_DatapointReceived;
                // Setting both times to Timeout.Infinite stops the timer without disposing it, so
                // StartReading can restart it on the next activation.
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }));

        public ObservableCollection<LiveDataChannelViewModel> ChannelViewModels
        { get { return _channelVms; }set { _channelVms = value; } }

    

        /// <summary>
        /// Several datapoints may name the same module, and the Registered check keeps it from
        /// being registered twice. Datapoints whose module short name matches no client module are
        /// skipped.
        /// </summary>
        private void ConnectToModules(IEnumerable<DatapointModel> datapointModels)
        {
            if (datapointModels == null) return;
           
            foreach (var module in datapointModels.Select(dp=> _xvdsClient.Modules.FirstOrDefault(m => m.ShortName == dp.ModuleShortName)).Where(m => m != null))
            {
                if (!module.Registered) module.Register();
            }
        }

        private void XvdsClient_DatapointReceived(object sender, DatapointReceivedEventArgs args)
        {
            Debug.Print("**** JOHN DOE xvdsClient_DatapointReceived EVENT: Datapoint.Name: {0}, UTC timestamp: {1}", args.Datapoint.Name, args.Datapoint.Timestamp.ToTimestampWithUnits());
            if (_channelVms.IsNullOrEmpty()) return;
            //find correct channel viewmodel for specified datapoint
            var channelVm = _channelVms.FirstOrDefault(c => c.Datapoint!= null && c.Datapoint.Name == args.Datapoint.Name);
            if (channelVm == null)return;

            // The conversion sits inside the try block, so a value that cannot be converted to
            // double is caught by the handler below.
            try
            {
                // The conversion comes first, so a value that fails to convert adds a point to
                // neither series and the X and Y counts stay equal.
                var rawValue = Convert.ToDouble(args.Datapoint.Value);
                DoubleValues dataX = (DoubleValues)((IXyDataSeries<double, double>)channelVm.ChannelDataSeries).XValues;
                DoubleValues dataY = (DoubleValues)((IXyDataSeries<double, double>)channelVm.ChannelDataSeries).YValues;
                // X values are Unix milliseconds taken from the datapoint's timestamp.
                dataX.Add(args.Datapoint.Timestamp.ToUnixTimeMilliseconds());
                dataY.Add(rawValue);
                // Purge the oldest data point
                dataX.RemoveAt(0);
                dataY.RemoveAt(0);
            }
            catch (Exception exc)
            {
                // Last-chance exception handler here to squelch any unhandled exceptions that may cause instability in the application.
                DiagnosticLogger.Log("Error in Xvds Client_DatapointReceived: {0}", exc);
            }
            // This runs outside the try block, so the chart is redrawn even when the new value was
            // rejected.
            channelVm.ChannelDataSeries.InvalidateParentSurface();
        }

        /// <summary>
        /// Number of points each channel shows; every new value pushes the oldest out.
        /// </summary>
        private const int ChannelLength = 100;

        /// <summary>
        /// Colours are given out in turn by channel index, e.g. the sixth channel (index 5) gets
        /// Red again, because 5 % 5 = 0.
        /// </summary>
        private static readonly System.Windows.Media.Color[] SeriesColors =
            { System.Windows.Media.Colors.Red, System.Windows.Media.Colors.Blue, System.Windows.Media.Colors.Green, System.Windows.Media.Colors.Orange, System.Windows.Media.Colors.Purple };

        private LiveDataChannelViewModel CreateChannel(DatapointModel datapoint, int index)
        {
            var series = new XyDataSeries<double, double>();
            // The seed points run from -ChannelLength to -1 read intervals, all with Y = 0. For
            // example i = 0 gives -100 × ReadInterval and i = 99 gives -ReadInterval, so the first
            // real value lands just after the seeded window.
            for (int i = 0; i < ChannelLength; i++)
            {
                series.Append((i - ChannelLength) * XvdsConstants.ReadInterval, 0);
            }
            return new LiveDataChannelViewModel
            {
                ChannelName = datapoint.Description,
                Datapoint = datapoint.Datapoint,
                ChannelDataSeries = series,
                SeriesColor = SeriesColors[index % SeriesColors.Length],
            };
        }

        /// <summary>
        /// Reads each channel's value and adds it as if the engine had sent it.
        /// </summary>
        private void ReadDatapoints()
        {
            // ToList takes a snapshot of the channels. Channels without a datapoint are skipped,
            // and so are values that do not parse as a double, so only numeric readings reach the
            // handler, with this view model as sender.
            foreach (var channel in _channelVms.Where(c => c.Datapoint != null).ToList())
            {
                channel.Datapoint.UpdateAttributes(DatapointAttributes.Value);
                if (!double.TryParse(channel.Datapoint.Value, out _)) continue;
                XvdsClient_DatapointReceived(this, new DatapointReceivedEventArgs(channel.Datapoint));
            }
        }

        private void StartReading()
        {
            // The first poll comes 200 ms after activation and then one every ReadInterval.
            _timer.Change(200, XvdsConstants.ReadInterval);
        }
      
    }
}
