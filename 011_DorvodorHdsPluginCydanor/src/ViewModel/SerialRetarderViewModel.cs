using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Cydanor.Entities;
using Dorvodor.Hds.Plugin.Cydanor.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Dorvodor.VehicleHistory.Data;
using CommonServiceLocator;

namespace Dorvodor.Hds.Plugin.Cydanor.ViewModel
{
    /// <summary>
    /// ViewModel representing the view of the serial retarder.
    /// </summary>
    public class SerialRetarderViewModel : PluginViewModelBase
    {
        #region Private Variables

        private string selectionPanelInstruction;
        private string firstSelectionText;
        private string secondSelectionText;
        private string devicePanelInstruction;
        private EnumItem selectedEnumeration;
        private bool enableSelection;
        private CommunicationLink commLink = CommunicationLink.None;
        private bool displayOnExit;
        private string messageExit;
        private int lifeTimeExit;
        private string testResultDescription;
        private bool testInProgress;
        private VehicleHistoryTestResult testResult;
        #endregion

        #region Constructor

        /// <summary>
        /// Base constructor for the serial retarder test.
        /// </summary>
        public SerialRetarderViewModel() : base()
        {
            testInProgress = false;
            PopulateSelections();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the text for the selection panel instruction text block.
        /// </summary>
        public string SelectionPanelInstruction
        {
            get => selectionPanelInstruction;
            set => Set(ref selectionPanelInstruction, value);
        }

        /// <summary>
        /// Gets or sets the text for the first option selection text.
        /// </summary>
        public string FirstSelectionText
        {
            get => firstSelectionText;
            set => Set(ref firstSelectionText, value);
        }

        /// <summary>
        /// Gets or sets the text for the second option selection text.
        /// </summary>
        public string SecondSelectionText
        {
            get => secondSelectionText;
            set => Set(ref secondSelectionText, value);
        }

        /// <summary>
        /// Gets or sets the text for the device selection panel instruction text block.
        /// </summary>
        public string DevicePanelInstruction
        {
            get => devicePanelInstruction;
            set => Set(ref devicePanelInstruction, value);
        }

        /// <summary>
        /// Gets or sets the currently selected communication link (1922 or 1939) for the test.
        /// </summary>
        public CommunicationLink CommLink
        {
            get => commLink;
            set
            {
                if (Set(ref commLink, value) && SelectedEnumeration != null)
                {
                    ProgressText = Dorvodor.Hds.Plugin.Base.Properties.Resources.StartTestDefaultStatus;
                    StartTestEnabled = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether or not the option to toggle between J1939 and J1922 for testing should be enabled or not.
        /// </summary>
        public bool EnableSelection
        {
            get => enableSelection;
            set => Set(ref enableSelection, value);
        }

        /// <summary>
        /// Gets or sets the list of enumerations for the vehicle system to be tested.
        /// </summary>
        public ObservableCollection<EnumItem> Enumerations { get; set; }

        /// <summary>
        /// Gets or sets the currently selected enumeration for the serial retarder test.
        /// </summary>
        public EnumItem SelectedEnumeration
        {
            get => selectedEnumeration;
            set
            {
                TestAcceptingInput = true;
                StartTestEnabled = false;

                if (Set(ref selectedEnumeration, value) && value != null && CommLink != CommunicationLink.None)
                {
                    ProgressText = Dorvodor.Hds.Plugin.Base.Properties.Resources.StartTestDefaultStatus;
                    StartTestEnabled = true;
                }
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Parses an incoming plugin message for the Cydanor Serial Retarder
        /// </summary>
        /// <param name="fields">Array of the message fields</param>
        public override void ParseMessage(string[] fields)
        {
            // No message to parse, so exit
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            int fieldIndex = 0;

            while (fieldIndex < fields.Length)
            {
                // Get the current command.
                if (int.TryParse(fields[fieldIndex++], out int cmd))
                {
                    switch ((TestCommand)cmd)
                    {
                        // Start Header Read command. This is the only command that should be passed to this plugin on start, as it will make subsequent calls to send commands to the plugin.
                        #region TestCommand.SendStartHeaderRead
                        case TestCommand.StartTest:
                            fieldIndex += 2;
                            uint dataPointNum = uint.Parse(fields[fieldIndex - 1]);
                            Datapoint = Module.CreateDatapoint(dataPointNum);
                            Datapoint.UpdateDescriptions();

                            // Nothing more to set up when the message ends after the header.
                            if (fieldIndex >= fields.Length) break;

                            // There are lists of data after the description. These lists are associated between the three strings within two or three values, depending on if it has been disabled or not. Keep track of where we are in the string so we know when to stop trying to parse them.
                            int internalCount = Convert.ToInt32(fields[fieldIndex++], CultureInfo.InvariantCulture);
                            fieldIndex += 3 * internalCount;
                            ++fieldIndex;

                            SelectionPanelInstruction = Resources.SelectCommLink;
                            FirstSelectionText = Resources.J1922;
                            SecondSelectionText = Resources.J1939;
                            DevicePanelInstruction = Resources.SelectDevice;
                            StartText = Dorvodor.Hds.Plugin.Base.Properties.Resources.Start;
                            QuitText = Dorvodor.Hds.Plugin.Base.Properties.Resources.Quit;

                            EnableSelection = true;
                            TestAcceptingInput = true;
                            StartTestEnabled = false;
                            PopulateAssociatedParameters(0);
                            break;
                        #endregion

                        // Footer Display command
                        #region TestCommand.SendFooterDisplay
                        case TestCommand.ShowExitMessage:
                            if (fieldIndex + 2 >= fields.Length) break;

                            displayOnExit = (int.Parse(fields[fieldIndex++]) == 0) ? false : true;
                            messageExit = fields[fieldIndex++];
                            lifeTimeExit = int.Parse(fields[fieldIndex++]);
                            fieldIndex += 3;
                            break;
                        #endregion

                        //Process a standard command.
                        default:
                            if (fieldIndex < fields.Length)
                            {
                                string[] tmpFields = new string[fields.Length - fieldIndex];
                                Array.Copy(fields, fieldIndex, tmpFields, 0, fields.Length - fieldIndex);
                                int count = ProcessWorkItem(cmd, tmpFields);
                                fieldIndex += count;
                            }
                            break;
                    }
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Processes the work item based on the test command.
        /// </summary>
        /// <param name="cmd">Command to be parsed</param>
        /// <param name="data">associated data for the test command</param>
        /// <returns>Number of data fields used by the command</returns>
        private int ProcessWorkItem(int cmd, string[] data)
        {
            int index = 1;  //used as count of values passed into this function that we ended up using in this function, and thus need to be cleared from more general variables to avoid using them again.
            //We'll always have some variable, even if it's just a command type. If we don't have that then return.
            if (data.Length < index) return index;

            switch ((TestCommand)cmd)
            {
                #region TestCommand.StartTestEnabled
                case TestCommand.StartTestEnabled:
                    StartTestEnabled = int.Parse(data[0]) == 0 ? false : true;
                    if (StartTestEnabled)
                    {
                        TestAcceptingInput = true;
                    }
                    break;
                #endregion
                #region TestCommand.QuitTestEnabled
                case TestCommand.QuitTestEnabled:
                    QuitTestEnabled = (int.Parse(data[0]) == 0) ? false : true;
                    if (QuitTestEnabled)
                    {
                        TestAcceptingInput = true;
                    }
                    break;
                #endregion
                #region TestCommand.SetStartButtonText
                case TestCommand.SetStartButtonText:
                    StartText = data[0];
                    break;
                #endregion
                #region TestCommand.SetCancelButtonText
                case TestCommand.SetCancelButtonText:
                    QuitText = data[0];
                    break;
                #endregion
                #region TestCommand.SetStatusBarMessage & TestCommandCydanor.SetStatusInformation
                case TestCommand.SetStatusBarMessage:
                case (TestCommand)TestCommandCydanor.SetStatusInformation:
                    ProgressText = data[0];

                    if (testInProgress)
                    {
                        if (data[0].ToLower().Contains(Resources.OnToLower) || data[0].ToLower().Contains(Resources.OffToLower))
                        {
                            string link = CommLink == CommunicationLink.J1922 ? "J1922" : "J1939";
                            testResultDescription += link + " - " + selectedEnumeration.Value + " : " + data[0] + Environment.NewLine;
                        }
                    }
                    break;
                #endregion
                #region TestCommandCydanor.EnableSelection
                case (TestCommand)TestCommandCydanor.EnableSelection:
                    EnableSelection = int.Parse(data[0]) != 0;
                    break;
                #endregion
                #region TestCommandCydanor.SetOptionPanel
                case (TestCommand)TestCommandCydanor.SetOptionPanel:
                    if (data.Length >= 3)
                    {
                        SelectionPanelInstruction = data[0];
                        FirstSelectionText = data[1];
                        SecondSelectionText = data[2];
                        index = 3;
                    }
                    break;
                #endregion
                #region TestCommandCydanor.SetDevicePanel
                case (TestCommand)TestCommandCydanor.SetDevicePanel:
                    if (data.Length >= 2)
                    {
                        DevicePanelInstruction = data[0];
                        List<string> dTCs = data[1].Split(';').ToList<string>();
                        Enumerations.Clear();
                        dTCs.ForEach(x => Enumerations.Add(new EnumItem(Enumerations.Count.ToString(), x)));
                        RaisePropertyChanged(() => Enumerations);
                        SelectedEnumeration = null;
                        StartTestEnabled = false;
                        index = 2;
                    }
                    break;
                #endregion
                #region TestCommandCydanor.ResetEverything
                case (TestCommand)TestCommandCydanor.ResetEverything:
                    break;
                    #endregion
            }
            return index;
        }
        /// <summary>
        /// Start the serial retarder test.
        /// </summary>
        protected override void OnStart()
        {
            if(SelectedEnumeration!=null && int.TryParse(SelectedEnumeration.Id, out int selection))
            {
                if (testResult == null)
                {
                    testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
                }
                testInProgress = true;
                string link = (CommLink == CommunicationLink.J1922) ? "0" : "1";
                var field = string.Format("{0:d}§{1}§{2}§", TestCommand.SendStartTest, link, selection);
                Module.SendMessageResponse(0, field);
            }
        }
		/// <summary>
		/// Override method to send a quit message to the JVM.
		/// </summary>
        protected override async void OnQuit()
        {
            testInProgress = false;
            if (displayOnExit)
            {
                MessengerInstance.Send(new NotificationMessage<string>(messageExit, "Show Busy Message"));
                await Task.Delay(lifeTimeExit);
                MessengerInstance.Send(new NotificationMessage("Hide Busy Message"));
            }
            if(testResult != null)
            {
                testResult.ResultDescription = testResultDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
            }
            base.OnQuit();
        }
        /// <summary>
        /// Populate all selections available to be run for the test.
        /// </summary>
        private void PopulateSelections()
        {
            List<string> columnNames = new List<string>();
            columnNames.Add(Resources.Engine);
            columnNames.Add(Resources.Exhaust);
            columnNames.Add(Resources.Driveline);
            columnNames.Add(Resources.Transmission);
            Enumerations = new ObservableCollection<EnumItem>();
            columnNames.ForEach(x => Enumerations.Add(new EnumItem(Enumerations.Count.ToString(), x)));
        }
        #endregion
    }
}
