/*
 * Holds the title, column headers and datapoint list for a two-column table of measured values,
 * and ignores module messages. Each text setter also marks a matching flag that stays true once
 * set, and only Title raises change notification. In design mode it fills sample rows so the
 * layout shows content.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugin.Torronix.ViewModel
{
    public class TorronixTableViewModel : PluginViewModelBase
    {
        private string title; //For opening table layout title
       
        /// <summary>
        /// Each flag is set by its text setter and never cleared by it, so assigning null or empty
        /// text still marks it as set.
        /// </summary>
        private bool titleIsSet;
        private bool keyIsSet;
        private bool valueIsSet;

        private string keyHeader; //For datagrid bindings
        
        private string measurementValue;
        /// <summary>
        /// Starts as an empty collection, so Datapoints is non-null unless a caller replaces it.
        /// </summary>
        private ObservableCollection<DatapointModel> datapoints = new ObservableCollection<DatapointModel>();

        public TorronixTableViewModel() : base()
        {
            if (ViewModelBase.IsInDesignModeStatic)
            {
                title = "Default Title";
                titleIsSet = true;

                keyHeader = "Parameter";
                measurementValue = "Measurement";

                DatapointList = new ParameterListViewModel()
                {
                    SeperatorNeeded = false,

                    Datapoints = new ObservableCollection<DatapointModel>()
                    {
                        new DatapointModel()
                        {
                            Description = "Engine Hours",
                            ValueWithUnit = "28.4 Hours",
                        },

                        new DatapointModel()
                        {
                            Description = "Engine Distance",
                            ValueWithUnit = "543.2 mi",
                        },

                        new DatapointModel()
                        {
                            Description = "Soot Level",
                            ValueWithUnit = "0 %",
                        },
                    }
                };
            }
        }

        public ParameterListViewModel DatapointList { get; set; }

        public string Key
        {
            get { return keyHeader; }
            set
            {
                // No change notification is raised, so a bound view picks up a new Key or Value
                // only if it reads them after assignment.
                keyHeader = value;
                this.KeyIsSet = true;

            }
        }

        public bool KeyIsSet
        {
            get { return keyIsSet; }
            set { keyIsSet = value; }
        }

        public string Value
        {
            get { return measurementValue; }
            set
            {
                measurementValue = value;

                valueIsSet = true;

            }
        }

        public bool ValueIsSet
        {
            get { return valueIsSet; }
            set { valueIsSet = value; }
        }

        public ObservableCollection<DatapointModel> Datapoints
        {
            get { return datapoints; }
            set { datapoints = value; }
        }

        public string Title
        {
            get { return title; }
            set
            {
                // Notification fires only when the value changes, but the flag is set on every
                // assignment, including one with the same value.
                if (title != value)
                {
                    title = value;
                    RaisePropertyChanged("Title");
                }
                titleIsSet = true;

            }
        }

        public bool TitleIsSet
        {
            get { return titleIsSet; }
            set { titleIsSet = value; }
        }

        /// <summary>
        /// Messages are ignored; the table's content comes from its properties being set directly.
        /// </summary>
        public override void ParseMessage(string[] fields)
        {
        }
    }
}
