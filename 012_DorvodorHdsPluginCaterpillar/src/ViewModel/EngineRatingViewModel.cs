using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.Hds.Plugin.Caterpillar.Entities;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Dorvodor.Hds.Plugin.Base;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;

namespace Dorvodor.Hds.Plugin.Caterpillar.ViewModel
{
    /// <summary>
    /// This class allows you to define roughly what the *engine rating* test for CAT will look like
    /// </summary>
    internal class EngineRatingViewModel : PluginViewModelBase
    {
        /// <summary>
        /// The total number of datapoints that get displayed on the view
        /// </summary>
        private const int NumberOfComponents = 10;

        /// <summary>
        /// The ID of the IXvdsDataPoint that represents the currently used rating map number
        /// </summary>
        private const int RatingMapNumber = 9;

        /// <summary>
        /// The string that represents the total number of rating maps the ECM has available
        /// </summary>
        private string totalRatingNumber;

        /// <summary>
        /// Whether or not the total number of rating maps the ECM has is visible in the UI
        /// </summary>
        private bool totalNumberVisible;

        /// <summary>
        /// The "of" string between the current rating map and total rating maps in the UI
        /// </summary>
        private string slashText;

        /// <summary>
        /// Whether or not the "of" string in the UI is shown
        /// </summary>
        private bool slashVisible;

        /// <summary>
        /// Whether or not the entire rating map component is visible
        /// </summary>
        private bool ratingsVisible;

        /// <summary>
        /// Whether or not the entire rating map component in the UI is enabled
        /// </summary>
        private bool ratingsEnabled;

        /// <summary>
        /// The total number of rating maps the ECM has
        /// </summary>
        private int totalNumMaps;

        /// <summary>
        /// The XvdsDataPoint that represents the currently set rating map
        /// </summary>
        private EnumItem selectedMap;

        /// <summary>
        /// The integer value of the currently set rating map
        /// </summary>
        private int setMap;

        /// <summary>
        /// The datapoints that get displayed on the view
        /// </summary>
        private IList<IXvdsDatapoint> displayedDatapoints;

        /// <summary>
        /// The XvdsDataPoint that holds the currently set rating map; it is not displayed ont the view
        /// </summary>
        private IXvdsDatapoint notDisplayedRatingNumberDP;

        /// <summary>
        /// The string that stores the results of the engine rating test
        /// </summary>
        private string testResultsDescription;

        /// <summary>
        /// The Vehicle History Test Result of the engine rating test
        /// </summary>
        private VehicleHistoryTestResult testResult;

        /// <summary>
        /// Initializes a new EngineRatingViewModel
        /// </summary>
        /// <remarks>
        /// Yes, this can do things outside of property setters and getters. It is necessary
        /// in order to match the design that was developed for other CAT tests
        /// </remarks>
        public EngineRatingViewModel()
        {
            this.RatingsVisible = true;
            this.RatingsEnabled = true;
            this.StartTestVisible = true;
            this.SlashVisible = true;
            this.TotalNumberVisible = true;
            this.displayedDatapoints = new List<IXvdsDatapoint>();
          
            this.Maps = new ObservableCollection<EnumItem>();

            if (this.IsInDesignMode)
            {
                this.SlashText = "of";
                this.TotalRatingNumber = "3";
                this.StartText = "Update";
                this.QuitText = "Cancel";
                this.Maps = new ObservableCollection<EnumItem> { new EnumItem("1", "1"), new EnumItem("2", "2"), new EnumItem("3", "3") };
            }
        }

        /// <summary>
        /// Gets or sets a collection of EnumItems that depicts the rating maps the ECM has available
        /// </summary>
        public ObservableCollection<EnumItem> Maps { get; set; }

        /// <summary>
        /// Gets or sets the EnumItem that depicts a map chosen by the user
        /// </summary>
        /// <remarks> 
        /// This is set by a user action, if a datapoint updates while the user has not interacted with the ECM, this EnumItem will not update
        /// to show the ECMs change
        /// </remarks>
        public EnumItem SelectedMap
        {
            get
            {
                return this.selectedMap;
            }

            set
            {
                if (this.Set(ref this.selectedMap, value, "SelectedMap"))
                {
                    // If the user selects something, send a message response
                    string msg = string.Format(
                  "{0:d}\u00A7{1}\u00A7{2}\u00A7",
                  CaterpillarCommandId.MessageResponseUpdate,
                  this.Datapoint.Id,
                  value.Value);
                    this.Module.SendMessageResponse(0, msg);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether or not rating maps have been received and should be shown
        /// </summary>
        public bool RatingsVisible
        {
            get
            {
                return this.ratingsVisible;
            }

            set
            {
                this.Set(ref this.ratingsVisible, value, "RatingsVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether or not rating maps have been received and *can be interacted with* 
        /// </summary>
        public bool RatingsEnabled
        {
            get
            {
                return this.ratingsEnabled;
            }

            set
            {
                this.Set(ref this.ratingsEnabled, value, "RatingsEnabled");
            }
        }

        /// <summary>
        /// Gets or sets the string that illustrates the total number of rating maps the ECM has available
        /// </summary>
        public string TotalRatingNumber
        {
            get
            {
                return this.totalRatingNumber;
            }

            set
            {
                this.Set(ref this.totalRatingNumber, value, "TotalRatingNumber");
            }
        }

        /// <summary>
        /// Gets or sets whether or not the string containing the Total Number of Rating Maps should be shown
        /// in the view
        /// </summary>
        public bool TotalNumberVisible
        {
            get
            {
                return this.totalNumberVisible;
            }

            set
            {
                this.Set(ref this.totalNumberVisible, value, "TotalNumberVisible");
            }
        }

        /// <summary>
        /// Gets or sets the string that goes between the current rating map and total rating maps available (this
        /// string might be "of" or something else due to translations)
        /// </summary>
        public string SlashText
        {
            get
            {
                return this.slashText;
            }

            set
            {
                this.Set(ref this.slashText, value, "SlashText");
            }
        }

        /// <summary>
        /// Gets or sets whether or not the string that goes between the current rating map anda total rating available shoul
        /// be visible in the viewmodel
        /// </summary>
        public bool SlashVisible
        {
            get
            {
                return this.slashVisible;
            }

            set
            {
                this.Set(ref this.slashVisible, value, "SlashVisible");
            }
        }

        /// <summary>
        /// Parses a string message read off of the device
        /// </summary>
        /// <param name="fields">The different message fields that will be parsed</param>
        public override void ParseMessage(string[] fields)
        {
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            int curFieldIndex = 0;
            int fieldValue = int.Parse(fields[curFieldIndex++]);

            switch (fieldValue)
            {
                // This message ID is received when the test is set up (field header 201)
                case (int)CaterpillarCommandId.MessageResponseStartTestCommand:
                    this.HandleStartTestCommand(ref curFieldIndex, fields);
                    break;

                // This message will be received when the test completes (field header 206)
                case (int)CaterpillarCommandId.MessageResponseTestCompleted:
                    this.TestAcceptingInput = true;
                    this.QuitTestEnabled = true;
                    this.testResultsDescription += Resources.TestCompleted + Environment.NewLine;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// This method sets everything up for the test if the field value is a command to start the test; it can also detect the command
        /// but we determine that the test should not start, so it asks the user for confirmation
        /// </summary>
        /// <param name="index">The index of the current field we are looking at</param>
        /// <param name="fields">The different message fields that will be parsed</param>
        private void HandleStartTestCommand(ref int index, string[] fields)
        {
            index++;
            this.Datapoint = this.Module.CreateDatapoint(uint.Parse(fields[index++]));
            this.Datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
            this.Datapoint.UpdateDescriptions();
            this.totalNumMaps = int.Parse(fields[index++]);
            this.TotalRatingNumber = this.totalNumMaps.ToString();

            if (this.totalNumMaps <= 1)
            {
                this.totalNumMaps = 1;
            }
            int currentRatingMap = int.Parse(fields[index++]);
            this.setMap = currentRatingMap;

            if (this.totalNumMaps == 1 && currentRatingMap == 1)
            {
                this.StartTestVisible = false;
            }

            // If the current rating map is 0, there are no rating maps available to be chosen, so the datapoints should be unusable
            if (currentRatingMap == 0)
            {
                this.StartTestVisible = false;
                string msg = "" + (int)CaterpillarCommandId.MessageTestStop + "§" + this.Datapoint.Id.ToString() + "§" + (++currentRatingMap).ToString() + "§";
                this.Module.SendMessageResponse(0, msg);
            }

            if (currentRatingMap >= this.totalNumMaps)
            {
                currentRatingMap = this.totalNumMaps;
            }

            for (int i = 0; i < this.totalNumMaps; i++)
            {
                EnumItem ratingMap = new EnumItem($"{i + 1}", $"{i + 1}");
                this.Maps.Add(ratingMap);
            }

            // If there are no rating maps returned (currently set rating map is 0), don't show any rating maps in the UI
            this.SelectedMap = this.Maps[currentRatingMap - 1 < 1 ? 0 : currentRatingMap - 1];
            this.StartText = fields[index++];
            this.SlashText = fields[index++];
            this.QuitText = fields[index++];

            // If the below field is true, we're updating the view with datapoint values. If it isn't true, we display a popup telling the user that something
            // unexpected happened upstream
            if (Convert.ToBoolean(short.Parse(fields[index++])))
            {
                for (int i = 0; i < NumberOfComponents; i++)
                {
                    IXvdsDatapoint displayedDatapoint = this.Module.CreateDatapoint(Convert.ToUInt32(fields[index++]));
                    displayedDatapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                    displayedDatapoint.UpdateDescriptions();
                    this.displayedDatapoints.Add(displayedDatapoint);
                }

                this.notDisplayedRatingNumberDP = this.Module.CreateDatapoint(Convert.ToUInt32(fields[index++]));
                this.notDisplayedRatingNumberDP.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                this.notDisplayedRatingNumberDP.UpdateDescriptions();

                if (int.TryParse(this.notDisplayedRatingNumberDP.Value, out this.setMap))
                {
                    if (this.setMap == currentRatingMap)
                    {
                        this.StartTestVisible = false;
                    }
                    else
                    {
                        this.StartTestVisible = true;
                        this.StartTestEnabled = true;
                    }
                }
            }
            else
            {
                this.StartTestVisible = false;
                this.Maps.Clear();
                this.SlashVisible = false;
                this.TotalNumberVisible = false;
                string message = fields[index++];
                var result = MessageBoxResult.None;
          
                Messenger.Default.Send(
                    new GalaSoft.MvvmLight.Messaging.DialogMessage(
                        message,
                        messageBoxResult =>
                        {
                            result = messageBoxResult;
                        })
                    {
                        Button = MessageBoxButton.YesNo,
                        Icon = MessageBoxImage.Question
                    });

                // If they clicked yes, nothing further is set up
                if (result == MessageBoxResult.Yes)
                {
                    return;
                }
            }
            
            this.QuitTestEnabled = true;
            this.DatapointsSubscribed.AddRange(this.displayedDatapoints);
            this.ParameterList.Datapoints = new ObservableCollection<DatapointModel>(this.displayedDatapoints.Select(dp => new DatapointModel(dp)));
            if (this.notDisplayedRatingNumberDP != null)
            {
                this.displayedDatapoints.Add(this.notDisplayedRatingNumberDP);
            }

            this.Module.DatapointReceived += this.Module_DatapointReceived;
            this.Module.SubscribeDatapoints(this.displayedDatapoints);

        }

        /// <summary>
        /// An event handler for when we receive datapoints we are subscribed to
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event arguments</param>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            IXvdsDatapoint dp = e.Datapoint;
            dp.UpdateAttributes(DatapointAttributes.ValueWithUnits);
            foreach (var datapoint in this.displayedDatapoints)
            {
                if (datapoint.Id == e.Datapoint.Id)
                {
                    switch (this.displayedDatapoints.IndexOf(datapoint))
                    {
                        // In this case, the datapoint we received is the current rating map the ECM is using
                        case RatingMapNumber:
                            if (int.TryParse(e.Datapoint.Value, out int item) && item >= 1 && item <= this.Maps.Count)
                            {
                                this.selectedMap = this.Maps[item - 1];
                                this.RaisePropertyChanged("SelectedMap");
                            }

                            break;

                        // In this case, the datapoint we received is the currently set rating map (it shares a data identifier with the datapoint above by default, but
                        // if they are different, we will know)
                        case NumberOfComponents:
                            if (int.TryParse(dp.Value, out int result))
                            {
                                this.setMap = result;
                            }

                            break;
                        default:
                            break;
                    }
                }
            }

            // If the currently set rating map and currently used rating map are the same then the
            // test is in a state where it can either be refreshed or stopped (the start button is for refresh, in this case)
            if (this.setMap.ToString() == this.SelectedMap.Value)
            {
                this.StartTestVisible = false;
                this.StartTestEnabled = false;
            }

            // If the set map and the used map are not the same, a user has indicated they wish to set the map; the ECM may or may not be able
            // to change maps at this time, however 
            else
            {
                this.StartTestVisible = true;
                this.StartTestEnabled = true;
            }
        }

        /// <summary>
        /// This method handles the button that will start the test
        /// </summary>
        protected override void OnStart()
        {
            this.TestAcceptingInput = false;
            string msg = string.Format(
                "{0:d}\u00A7{1}\u00A7{2}\u00A7",
                TestCommand.SetTestCommandResults,
                this.Datapoint.Id,
                this.SelectedMap.Value);

            this.Module.SendMessageResponse(0, msg);
            if (this.testResult == null)
            {
                this.testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
            }

            this.testResultsDescription += Properties.Resources.StartTestRating + this.SelectedMap.Value;
        }

        /// <summary>
        /// This method unsubscribes this view from all datapoints and other various cleanup tasks
        /// </summary>
        public override void Cleanup()
        {
            this.Module.DatapointReceived -= this.Module_DatapointReceived;
            this.Module.UnsubscribeDatapoints(this.displayedDatapoints);
            if (this.testResult != null)
            {
                testResult.ResultDescription = testResultsDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
            }


            base.Cleanup();
        }
    }
}
