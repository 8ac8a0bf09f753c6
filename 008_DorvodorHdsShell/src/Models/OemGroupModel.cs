using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Vehicle;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dorvodor.Xvds;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Dorvodor.Hds.Shell.Models
{
    /// <summary>
    /// Groups launcher applications under one menu entry with its own icon, caption and launch
    /// command.
    /// </summary>
    public class OemGroupModel
    {
        #region Fields

        /// <summary>
        /// The icon (an ImageSource), held as an object so a group of faults loads where WPF does not.
        /// </summary>
        private readonly object icon;

        /// <summary>
        /// List of applications for this object
        /// </summary>
        private readonly List<OemApplicationModel> oemApplicationList;

        private RelayCommand<object> executeAppCommand;
        private readonly int groupId;
        private readonly string subGroup;
        private readonly string name;

        #endregion Fields

        #region Events

        public event EventHandler<OemApplicationModel> ExecuteApplication;
        public event EventHandler ShowApplications;

        #endregion Events

        #region Properties

        public ImageSource Icon => (ImageSource)icon;
        public int GroupId => groupId;

        /// <summary>
        /// The caption shows the sub-group text, not the group name.
        /// </summary>
        public string Caption => subGroup;

        public string Name => name;

        /// <summary>
        /// Returns whether/not one app or more is configured at this menu
        /// </summary>
        public bool IsNonEmpty => oemApplicationList.Count > 0;

        /// <summary>
        /// Returns whether this is a single command or menu/single
        /// </summary>
        public bool IsSingleApp => oemApplicationList.Count == 1;

        /// <summary>
        /// Returns a fresh array copy on every read, so callers cannot change the backing list
        /// through it.
        /// </summary>
        public OemApplicationModel[] OemApplicationList => oemApplicationList.ToArray();

        /// <summary>
        /// Execute app command
        /// </summary>
        public RelayCommand<object> ExecuteAppCommand => executeAppCommand;

        #endregion Properties

        /// <summary>
        /// A group of a module's faults (no applications): active, pending, single-occurrence and inactive faults of
        /// one fault code table.
        /// </summary>
        public OemGroupModel()
        {
            oemApplicationList = new List<OemApplicationModel>();
        }

        public ObservableCollection<FaultModel> Faults { get; set; } = new ObservableCollection<FaultModel>();

        public ObservableCollection<FaultModel> PendingFaults { get; set; } = new ObservableCollection<FaultModel>();

        public ObservableCollection<FaultModel> SingleOccurrenceFaults { get; set; } = new ObservableCollection<FaultModel>();

        public ObservableCollection<FaultModel> InactiveFaults { get; set; } = new ObservableCollection<FaultModel>();

        public IXvdsDataSource FaultCodeTable { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Freeze frame data of the group's faults.
        /// </summary>
        public byte[] SnapshotData { get; set; }

        public string Spn { get; set; }

        public string SpnDescription { get; set; }

        /// <summary>
        /// Orders each kind of fault by SPN and FMI.
        /// </summary>
        public void SortFaults()
        {
            Sort(Faults);
            Sort(PendingFaults);
            Sort(SingleOccurrenceFaults);
            Sort(InactiveFaults);
        }

        private static void Sort(ObservableCollection<FaultModel> faults)
        {
            var sorted = faults.OrderBy(f => f.Fault?.Spn ?? 0).ThenBy(f => f.Fault?.Fmi ?? 0).ToList();
            for (var i = 0; i < sorted.Count; i++)
            {
                var index = faults.IndexOf(sorted[i]);
                if (index != i)
                    faults.Move(index, i);
            }
        }

        /// <summary>
        /// A group of one application runs it; a group of several asks to show them.
        /// </summary>
        public OemGroupModel(int groupId, string name, string subGroup, ImageSource icon, IEnumerable<OemApplicationModel> applications)
        {
            this.groupId = groupId;
            this.name = name;
            this.subGroup = subGroup;
            this.icon = icon;
            oemApplicationList = applications.ToList();
            foreach (var application in oemApplicationList)
            {
                application.ExecuteApplication += (s, e) => ExecuteApplication?.Invoke(this, (OemApplicationModel)s);
            }
            executeAppCommand = new RelayCommand<object>(o =>
            {
                if (IsSingleApp)
                {
                    ExecuteApplication?.Invoke(this, oemApplicationList[0]);
                }
                else
                {
                    ShowApplications?.Invoke(this, EventArgs.Empty);
                }
            }, o => IsNonEmpty);
        }
    }

    public static class OemGroupModelExtensions
    {
        public static void SortFaults(this IEnumerable<OemGroupModel> groups)
        {
            foreach (var group in groups.ToList())
                group.SortFaults();
        }
    }
}
