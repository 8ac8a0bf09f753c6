using System;
using System.Collections.ObjectModel;
using System.Linq;

using GalaSoft.MvvmLight;

using Dorvodor.Hds.Shell.Entities;

namespace Dorvodor.Hds.Shell.Models
{
    /// <summary>
    /// One selectable list of LMT config items with a description and a flag for the current
    /// config.
    /// </summary>
    public class LmtSelectionListModel : ObservableObject
    {
        /// <summary>
        /// Index of the selected item in the first list.
        /// </summary>
        private int selectedItemIndex;

        /// <summary>
        /// Selected item in the first list. If the subitem list was populated by the first, 
        /// the selected item in the sublist will be this object's subitem. Otherwise, is null.
        /// </summary>
        private ILmtConfigItem selectedItem;

        #region Public Properties

        /// <summary>
        /// Called when the selected item of the subitem list changes.
        /// </summary>
        public event EventHandler<int> SubItemSelected;

        /// <summary>
        /// Gets the description of this list.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets or sets whether this list is the current config for the vehicle/tech.
        /// </summary>
        public bool IsCurrent { get; set; }

        /// <summary>
        /// The items to display in the list.
        /// </summary>
        public ObservableCollection<ILmtConfigItem> Items { get; private set; }

        /// <summary>
        /// Gets or sets the item selected from the combo box.
        /// </summary>
        public ILmtConfigItem SelectedItem
        {
            // Setting the item raises neither SubItemSelected nor PropertyChanged.
            get { return this.selectedItem; }
            set { this.selectedItem = value; }
        }

        #endregion

        #region Local Methods      
        #endregion
    }
}
