/*
 * Ties this control's lifetime to its view model: each time it is loaded or unloaded, it runs the
 * activation or deactivation command on whatever LiveDataViewModel is its DataContext at that
 * moment. It also declares events for scrolling starting and stopping and for categories moving
 * into or out of view.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Threading;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// Interaction logic for LiveDataView.xaml
    /// </summary>
    public partial class LiveDataView : UserControl
    {
        public LiveDataView()
        {
            InitializeComponent();
            // The view model is looked up when the event fires, not when the control is built, so
            // a DataContext set after construction is used; when it is not a LiveDataViewModel,
            // nothing runs.
            Loaded += (s, e) => ViewModel?.ViewActivatedCommand.Execute(null);
            Unloaded += (s, e) => ViewModel?.ViewDeactivatedCommand.Execute(null);
        }

        #region Fields

        private readonly DispatcherTimer _scrollcheckTimer;
        private readonly List<CategoryModel> _visibleCategoryList;
        private bool _changeMaximized;
        private List<CategoryModel> _linkingList;
        private bool _pauseIsPressed;
        private bool _preventItemVisiableEvent;
        private EventHandler<CategoryModelEventArgs> _scrollMouseDown;
        private EventHandler<CategoryModelEventArgs> _scrollMouseUp;
        private EventHandler scrollingStarted;

        private EventHandler scrollingStopped;

        #endregion

        #region Events

        public event EventHandler<CategoryModelEventArgs> CategoryInView;
        public event EventHandler<CategoryModelEventArgs> CategoryOutOfView;
        public event EventHandler ScrollStarted;
        public event EventHandler ScrollStopped;

        #endregion

        #region Properties

        /// <summary>
        /// The "as" cast gives null for a missing or different DataContext, which the handlers
        /// above skip through "?.".
        /// </summary>
        private LiveDataViewModel ViewModel => DataContext as LiveDataViewModel;

        #endregion

      
    }
}
