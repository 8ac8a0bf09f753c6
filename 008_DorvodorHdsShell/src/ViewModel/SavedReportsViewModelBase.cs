/*
 * Base of the saved-report pages. It keeps a date range and a named date filter in step and, on
 * every change, keeps the activity log's session models whose day lies in the range. Picking a
 * named filter sets both dates while isUpdatingFilter stops the date setters from switching the
 * filter. Setting a date by hand switches the filter to the range option. Derived pages override
 * RefreshFilter to narrow and order VehicleHistoryModelItemList further.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.Models;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public partial class SavedReportsViewModelBase : ViewModelBase
    {
        protected readonly IActivityLogService ActivityLogService;

        private readonly ObservableCollection<string> dateFilters;
        private string selectedDateFilter;
        private DateTime startDate;
        private DateTime endDate;

        private List<VehicleHistoryModel> vehicleHistoryModelItemList;

        /// <summary>
        /// MinValue and MaxValue mean no limit; the show-all filter sets them.
        /// </summary>
        protected static readonly DateTime DefaultStartDate = DateTime.MinValue;
        protected static readonly DateTime DefaultEndDate = DateTime.MaxValue;
        /// <summary>
        /// Set while SelectedDateFilter writes the dates, so the date setters do not switch the
        /// filter back to the range option.
        /// </summary>
        private bool isUpdatingFilter;
        private bool isUpdatingDateFilter;

        protected SavedReportsViewModelBase()
        {
            ActivityLogService = ServiceLocator.GetService<IActivityLogService>();
            dateFilters = new ObservableCollection<string> { Strings.Vehicle_History_Window_Filter_Show_All, Strings.Vehicle_History_Window_Filter_Last_30_Days, Strings.Vehicle_History_Window_Filter_Last_90_Days, Strings.Vehicle_History_Window_Filter_Range };
            startDate = DefaultStartDate;
            endDate = DefaultEndDate;
            selectedDateFilter = Strings.Vehicle_History_Window_Filter_Show_All;
            // The handler calls the virtual RefreshFilter, so a derived page's own filter runs on
            // each index change.
            ActivityLogService.ActivityLogIndexFileChanged += (s, e) => RefreshFilter();
        }

        /// <summary>
        /// Takes the saved reports whose day lies between the start and end dates.
        /// </summary>
        protected virtual void RefreshFilter()
        {
            // Compares whole days, so both ends are inclusive. For example, a range from the 1st
            // to the 3rd keeps a session at 23:59 on the 3rd.
            VehicleHistoryModelItemList = (ActivityLogService.VehicleHistoryModels ?? new List<VehicleHistoryModel>())
                .Where(m => m.CreationDate.Date >= StartDate.Date && m.CreationDate.Date <= EndDate.Date).ToList();
        }

        public ObservableCollection<string> DateFilters
        {
            get { return dateFilters; }
        }

        public string SelectedDateFilter
        {
            get
            {
                return selectedDateFilter;
            }
            set
            {
                if (selectedDateFilter == value)
                    return;

                selectedDateFilter = value;
                // Stays on while the dates are written below.
                isUpdatingFilter = true;

                if (selectedDateFilter == Strings.Vehicle_History_Window_Filter_Last_90_Days)
                {
                    StartDate = DateTime.Now.AddDays(-89); // need to subtract 89 since today counts as a day too
                    EndDate = DateTime.Now;
                }
                else if (selectedDateFilter == Strings.Vehicle_History_Window_Filter_Last_30_Days)
                {
                    StartDate = DateTime.Now.AddDays(-29); // need to subtract 29 since today counts as a day too
                    EndDate = DateTime.Now;
                }
                else if (selectedDateFilter == Strings.Vehicle_History_Window_Filter_Range)
                {
                    // The range option keeps dates already chosen; only default dates are
                    // replaced, by yesterday and now.
                    if (StartDate == DefaultStartDate)
                        StartDate = DateTime.Now.AddDays(-1);
                    if (EndDate == DefaultEndDate)
                        EndDate = DateTime.Now;
                }
                else if (selectedDateFilter == Strings.Vehicle_History_Window_Filter_Show_All)
                {
                    StartDate = DefaultStartDate;
                    EndDate = DefaultEndDate;
                }
                isUpdatingFilter = false;

                RaisePropertyChanged("SelectedDateFilter");
                RaisePropertyChanged("ShowStartDate");
                RaisePropertyChanged("ShowEndDate");

                // Each date set above has already refreshed; this last refresh also runs when
                // neither date changed.
                RefreshFilter();
            }
        }

        public bool ShowStartDate
        {
            // Both date pickers show only for the range option.
            get { return selectedDateFilter == Strings.Vehicle_History_Window_Filter_Range; }
        }

        public bool ShowEndDate
        {
            get { return selectedDateFilter == Strings.Vehicle_History_Window_Filter_Range; }
        }

        public DateTime StartDate
        {
            get { return startDate; }
            set
            {
                // Setting the same date does nothing. A non-default date set outside a filter
                // change first switches the filter to the range option. If the old start was the
                // default, that branch sets it to yesterday, and the value given then overwrites
                // it.
                if (startDate == value)
                    return;
                // Set the selected date filter to the Range option so we show both the start and end dates,
                // but only if the date selected is something OTHER than the default start date
                if (value != DefaultStartDate && !isUpdatingFilter)
                {
                    isUpdatingDateFilter = true;
                    SelectedDateFilter = Strings.Vehicle_History_Window_Filter_Range;
                    isUpdatingDateFilter = false;
                }

                // Stored after the filter switch, so the given date wins over any date the range
                // branch set.
                startDate = value;
                RaisePropertyChanged("StartDate");
                RefreshFilter();
            }
        }

        public DateTime EndDate
        {
            get { return endDate; }
            set
            {
                if (endDate == value)
                    return;

                if (value > DefaultEndDate || value < DefaultStartDate)
                    return; // silently prevent setting the wrong date

                // Set the selected date filter to the Range option so we show both the start and end dates,
                // but only if the date selected is something OTHER than the default end date
                if (value != DefaultEndDate && !isUpdatingFilter)
                {
                    isUpdatingDateFilter = true;
                    SelectedDateFilter = Strings.Vehicle_History_Window_Filter_Range;
                    isUpdatingDateFilter = false;
                }

                endDate = value;
                RaisePropertyChanged("EndDate");
                RefreshFilter();
            }
        }

        /// <summary>
        /// Set by RefreshFilter here, and by derived overrides after they narrow it.
        /// </summary>
        protected List<VehicleHistoryModel> VehicleHistoryModelItemList
        {
            get
            {
                return vehicleHistoryModelItemList;
            }
            set
            {
                vehicleHistoryModelItemList = value;
            }
        }
    }
}
