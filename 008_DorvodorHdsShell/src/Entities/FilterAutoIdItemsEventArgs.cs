/*
 * Event data with a settable AutoIdItems list that handlers may read or replace; it starts null.
 */
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Entities
{
    public class FilterAutoIdItemsEventArgs : EventArgs
    {
        private List<AutoIdItem> autoIdItems;

        public List<AutoIdItem> AutoIdItems { get { return this.autoIdItems; } set { this.autoIdItems = value; } }
    }
}
