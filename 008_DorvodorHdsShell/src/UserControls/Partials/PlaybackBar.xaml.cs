/*
 * Draws a playback slider over a recording's time range. Each snapshot gets a mark placed at its
 * timestamp, and the total length is shown as hh:mm:ss. The host sets Minimum, Maximum and
 * SliderPosition and supplies its handlers through bindable properties. The control reports user
 * moves back as the difference between the slider's value and the last SliderPosition it was
 * given. An isSliderDragging flag, set from drag start to drag end, keeps incoming positions from
 * moving the thumb and stops click reports during a drag.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.IQ.Snapshot;

namespace Dorvodor.Hds.Shell.UserControls.Partials
{
	public partial class PlaybackBar : UserControl
	{
		/// <summary>
		/// Minimum and Maximum bound the range in the units of the snapshot timestamps; the
		/// total-time text reads their difference as milliseconds.
		/// </summary>
		public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(PlaybackBar), new PropertyMetadata(0.0));

		public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(PlaybackBar), new PropertyMetadata(1.0));

		/// <summary>
		/// New values reach the slider through OnSliderPositionChanged rather than a direct
		/// binding, so a drag in progress can ignore them.
		/// </summary>
		public static readonly DependencyProperty SliderPositionProperty = DependencyProperty.Register(nameof(SliderPosition), typeof(double), typeof(PlaybackBar), new PropertyMetadata(0.0, OnSliderPositionChanged));

		public static readonly DependencyProperty SnapshotDataProperty = DependencyProperty.Register("SnapshotData", typeof(ObservableCollection<ISnapshotData>), typeof(PlaybackBar), new FrameworkPropertyMetadata(null, OnSnapshotDataChanged));

		/// <summary>
		/// Handlers are passed in as property values rather than CLR events so they can be bound;
		/// each is invoked with ?. so an unset handler is simply skipped.
		/// </summary>
		public static readonly DependencyProperty PlaybackBarDragStartedProperty = DependencyProperty.Register(nameof(PlaybackBarDragStarted), typeof(EventHandler<DragStartedEventArgs>), typeof(PlaybackBar), new PropertyMetadata(null));

		public static readonly DependencyProperty PlaybackBarDragCompletedProperty = DependencyProperty.Register(nameof(PlaybackBarDragCompleted), typeof(EventHandler<PlaybackBar.PlaybackBarChangedEventArgs>), typeof(PlaybackBar), new PropertyMetadata(null));

		public static readonly DependencyProperty PlaybackBarLeftButtonDownProperty = DependencyProperty.Register(nameof(PlaybackBarLeftButtonDown), typeof(EventHandler<PlaybackBar.PlaybackBarChangedEventArgs>), typeof(PlaybackBar), new PropertyMetadata(null));

		private bool isSliderDragging;

		private ObservableCollection<SnapshotDataViewModel> snapshotViewModels;

		private ObservableCollection<ISnapshotData> snapshotData;

		public PlaybackBar()
		{
			InitializeComponent();
			// Passing true makes these handlers run even after the slider's own parts have marked
			// the mouse event handled.
			SliderControl.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(ProgressSliderChanged_LeftClick), true);
			SliderControl.AddHandler(PreviewMouseRightButtonDownEvent, new MouseButtonEventHandler(ProgressSliderChanged_RightClick), true);
		}

		public double Minimum
		{
			get
			{
				return (double)GetValue(MinimumProperty);
			}
			set
			{
				SetValue(MinimumProperty, value);
			}
		}

		public double Maximum
		{
			get
			{
				return (double)GetValue(MaximumProperty);
			}
			set
			{
				SetValue(MaximumProperty, value);
			}
		}

		public double SliderPosition
		{
			// The getter is private: outside code only pushes positions in, and the value read
			// here is the base for the change that drags and clicks report.
			private get
			{
				return (double)GetValue(SliderPositionProperty);
			}
			set
			{
				SetValue(SliderPositionProperty, value);
			}
		}

		public ObservableCollection<ISnapshotData> SnapshotData
		{
			set
			{
				SetValue(SnapshotDataProperty, value);
			}
		}

		public EventHandler<DragStartedEventArgs> PlaybackBarDragStarted
		{
			private get
			{
				return (EventHandler<DragStartedEventArgs>)GetValue(PlaybackBarDragStartedProperty);
			}
			set
			{
				SetValue(PlaybackBarDragStartedProperty, value);
			}
		}

		public EventHandler<PlaybackBar.PlaybackBarChangedEventArgs> PlaybackBarDragCompleted
		{
			private get
			{
				return (EventHandler<PlaybackBar.PlaybackBarChangedEventArgs>)GetValue(PlaybackBarDragCompletedProperty);
			}
			set
			{
				SetValue(PlaybackBarDragCompletedProperty, value);
			}
		}

		public EventHandler<PlaybackBar.PlaybackBarChangedEventArgs> PlaybackBarLeftButtonDown
		{
			private get
			{
				return (EventHandler<PlaybackBar.PlaybackBarChangedEventArgs>)GetValue(PlaybackBarLeftButtonDownProperty);
			}
			set
			{
				SetValue(PlaybackBarLeftButtonDownProperty, value);
			}
		}

		public double ThumbWidth
		{
			get
			{
				// Zero until the slider's template is applied and holds a thumb, so marks placed
				// before then lack the half-thumb offset.
				return SliderThumb?.ActualWidth ?? 0.0;
			}
		}

		public double ImageSize
		{
			get
			{
				return SnapshotItems.ActualHeight;
			}
		}

		private ObservableCollection<SnapshotDataViewModel> SnapshotViewModels
		{
			get
			{
				return snapshotViewModels;
			}
			set
			{
				snapshotViewModels = value;
			}
		}

		private Thumb SliderThumb
		{
			get
			{
				// Looks up the PART_Track part in the slider's current template; null when there
				// is no template or no such part.
				Track track = SliderControl.Template?.FindName("PART_Track", SliderControl) as Track;
				return track?.Thumb;
			}
		}

		private double TrackLength
		{
			get
			{
				// The distance the thumb's centre can travel, clamped at 0 so an unmeasured or
				// narrow slider never gives a negative scale.
				return Math.Max(0.0, SliderControl.ActualWidth - ThumbWidth);
			}
		}

		private static void OnSliderPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PlaybackBar bar = (PlaybackBar)d;
			// While the user drags, incoming positions are dropped so they do not pull the thumb
			// away from under the pointer.
			if (!bar.isSliderDragging)
			{
				bar.SliderControl.Value = (double)e.NewValue;
			}
		}

		private static void OnSnapshotDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PlaybackBar bar = (PlaybackBar)d;
			bar.snapshotData = e.NewValue as ObservableCollection<ISnapshotData>;
			bar.UpdateSnapshotViewModels();
		}

		private void LayoutGridSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// TrackLength and ImageSize depend on the rendered size, so the marks are recomputed
			// after each resize.
			UpdateSnapshotViewModels();
		}

		/// <summary>
		/// Places a mark for each snapshot data at its time along the track and shows the recording's length.
		/// </summary>
		private void UpdateSnapshotViewModels()
		{
			double length = Maximum - Minimum;
			// A mark's x offset is half the thumb plus the timestamp's fraction of the range times
			// TrackLength. Example: Minimum 0, Maximum 60000, slider 420 wide, thumb 20 gives
			// TrackLength 400, so a snapshot at 15000 sits at 10 + 0.25 × 400 = 110. With an empty
			// or reversed range every mark sits at ThumbWidth / 2; a null collection gives no
			// marks.
			SnapshotViewModels = new ObservableCollection<SnapshotDataViewModel>((snapshotData ?? new ObservableCollection<ISnapshotData>())
				.Select(d => new SnapshotDataViewModel(d, ThumbWidth / 2 + (length > 0 ? (d.Timestamp - Minimum) / length * TrackLength : 0), ImageSize)));
			SnapshotItems.ItemsSource = SnapshotViewModels;
			// A negative range is shown as zero; a length of 60000 shows as 00:01:00.
			TextBlockTotalTime.Text = TimeSpan.FromMilliseconds(Math.Max(0, length)).ToString(@"hh\:mm\:ss");
		}

		private void SliderDragStarted(object sender, DragStartedEventArgs e)
		{
			isSliderDragging = true;
			PlaybackBarDragStarted?.Invoke(this, e);
		}

		private void SliderDragCompleted(object sender, DragCompletedEventArgs e)
		{
			isSliderDragging = false;
			// Reports the drag as a delta from the last pushed position: SliderPosition 5000 and a
			// drop at 8000 give +3000.
			PlaybackBarDragCompleted?.Invoke(this, new PlaybackBarChangedEventArgs(SliderControl.Value - SliderPosition));
		}

		/// <summary>
		/// A click on the track moves the playback by the distance from the current position.
		/// </summary>
		private void ProgressSliderChanged_LeftClick(object sender, MouseButtonEventArgs e)
		{
			if (!isSliderDragging)
			{
				PlaybackBarLeftButtonDown?.Invoke(this, new PlaybackBarChangedEventArgs(SliderControl.Value - SliderPosition));
			}
		}

		private void ProgressSliderChanged_RightClick(object sender, MouseButtonEventArgs e)
		{
			// Marking the preview event handled keeps right-button presses from reaching the
			// slider.
			e.Handled = true;
		}

		/// <summary>
		/// Carries the signed change in slider value that the host should apply.
		/// </summary>
		public class PlaybackBarChangedEventArgs : EventArgs
		{
			public PlaybackBarChangedEventArgs(double timestampChange)
			{
				this.timestampChange = timestampChange;
			}

			public double TimestampChange
			{
				get
				{
					return timestampChange;
				}
			}

			private readonly double timestampChange;
		}
	}
}
