using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.IQ.Snapshot;
using AbtChart = Abt.Controls.SciChart;

namespace Dorvodor.Hds.Shell.ViewModel.Playback
{
    public partial class PlaybackGraphViewModel
    {
        private static readonly Color[] SeriesColors = { Colors.Red, Colors.Blue, Colors.Green, Colors.Orange, Colors.Purple, Colors.Brown };

        /// <summary>
        /// Graphs each recorded parameter of the chosen datapoints (all recorded ones when none is chosen), in seconds
        /// from the recording's start, and follows the playback time.
        /// </summary>
        private void ExecuteViewActivatedCommand()
        {
            ChannelViewModels = new ObservableCollection<PlaybackChannelViewModel>();
            bool metric = _svcSettings?.UseMetricUnits ?? false;
            var details = _svcPlayback.Parameters.Select(p => p.ParameterDetail).Distinct()
                .Where(d => Datapoints.Count == 0 || Datapoints.Any(dp => dp.Id == d.Id));
            foreach (SnapshotParameterDetail detail in details)
            {
                var series = new AbtChart.Model.DataSeries.XyDataSeries<double, double>();
                foreach (SnapshotParameter parameter in _svcPlayback.Parameters.Where(p => p.ParameterDetail == detail))
                {
                    if (double.TryParse(metric ? parameter.MetricValue : parameter.EnglishValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                    {
                        series.Append((parameter.Timestamp - _svcPlayback.StartTimestamp) / 1000.0, value);
                    }
                }

                var color = SeriesColors[ChannelViewModels.Count % SeriesColors.Length];
                ChannelViewModels.Add(new PlaybackChannelViewModel
                {
                    ChannelName = detail.Description,
                    SnapshotParameterDetail = detail,
                    SeriesColor = color,
                    ChannelDataSeries = series,
                    YAxisTitle = metric ? detail.MetricUnits : detail.EnglishUnits,
                    XVisibleRange = new AbtChart.DoubleRange(0, (_svcPlayback.EndTimestamp - _svcPlayback.StartTimestamp) / 1000.0),
                    RenderSeries = new AbtChart.Visuals.RenderableSeries.FastLineRenderableSeries { DataSeries = series, Stroke = color }
                });
            }

            ChartSeries = new ObservableCollection<SciChart.Charting.Visuals.RenderableSeries.IRenderableSeries>(ChannelViewModels.Select(c => (SciChart.Charting.Visuals.RenderableSeries.IRenderableSeries)c.RenderSeries));
            _svcPlayback.PlaybackTimerTick += OnPlaybackTimerTick;
            RaisePropertyChanged(string.Empty);
        }

        private void ExecuteViewDeactivatedCommand()
        {
            _svcPlayback.PlaybackTimerTick -= OnPlaybackTimerTick;
        }

        private void OnPlaybackTimerTick(object sender, PlaybackTimerEventArgs e)
        {
            CurrentPositionTime = TimeSpan.FromMilliseconds(Math.Max(0, e.CurrentTime)).ToString(@"hh\:mm\:ss");
            RaisePropertyChanged(nameof(CurrentPositionTime));
        }
    }
}
