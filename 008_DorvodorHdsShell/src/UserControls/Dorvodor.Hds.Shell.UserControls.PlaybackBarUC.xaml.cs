using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.IQ.Snapshot;

namespace Dorvodor.Hds.Shell.UserControls
{
    /// <summary>
    /// Interaction logic for PlaybackBar.xaml
    /// </summary>
    public partial class PlaybackBarUC : UserControl
    {
        #region Dependency properties

        public static readonly DependencyProperty MinimumProperty;

        public static readonly DependencyProperty MaximumProperty;

        public static readonly DependencyProperty SliderPositionProperty;

        public static readonly DependencyProperty SnapshotDataProperty;

        public static readonly DependencyProperty PlaybackBarDragStartedProperty;

        public static readonly DependencyProperty PlaybackBarDragCompletedProperty;

        public static readonly DependencyProperty PlaybackBarLeftButtonDownProperty;

        private bool isDragging;

        private ObservableCollection<SnapshotDataViewModel> snapshotDataViewModels;

        private ObservableCollection<ISnapshotData> snapshotData;

        public double Minimum { get; set; }

        public double Maximum { get; set; }

        /// <summary>
        /// Slider position used in data bindings to set the playback 
        /// slider to a specific position
        /// </summary>
        public double SliderPosition
        {
            set
            {
                this.SliderControl.Value = value;
            }

            private get
            {
                return this.SliderControl.Value;
            }
        }

        /// <summary>
        /// Snapshot data used in data bindings to associate snapshot data
        /// with the playback bar
        /// </summary>
        public ObservableCollection<ISnapshotData> SnapshotData
        {
            set
            {
                this.snapshotData = value;
            }
        }

        /// <summary>
        /// Playback bar drag started event used in XAML data bindings
        /// </summary>
        public EventHandler<DragStartedEventArgs> PlaybackBarDragStarted { private get; set; }

        /// <summary>
        /// Playback bar drag completed event used in XAML data bindings
        /// </summary>
        public EventHandler<PlaybackBarChangedEventArgs> PlaybackBarDragCompleted { private get; set; }

        /// <summary>
        /// Playback bar left mouse button down event used in XAML data bindings
        /// </summary>
        public EventHandler<PlaybackBarChangedEventArgs> PlaybackBarLeftButtonDown { private get; set; }

        public double ThumbWidth
        {
            get { return this.SliderControl.ActualWidth / 39.5; }
        }

        public double ImageSize
        {
            get { return this.SliderControl.ActualWidth / 75; }
        }

        #endregion

        public class PlaybackBarChangedEventArgs : EventArgs
        {
            //Current timestamp change.
            private readonly double timestampChange;
            /// <summary>
            /// Gets the current timestamp change.
            /// </summary>
            public double TimestampChange
            {
                get { return this.timestampChange; }
            }
        }
    }
}
