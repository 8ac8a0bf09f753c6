/*
 * Drives a lamp test screen from '§'-delimited text messages. A start message (201) lists up to
 * six lamps, each with an ECU datapoint id, a status datapoint id and id/text enum pairs, and
 * ParseMessage builds Lamps from it along with their on/off images and each lamp's starting
 * status. Clicking a lamp sends a request naming that lamp's ECU datapoint and the enum id to
 * switch to; a later 206 message re-reads that lamp's status and appends it to the result text.
 * Status values pushed through Module.DatapointReceived update each lamp's text and image. The
 * first click creates a vehicle history result, and Cleanup stores it before detaching the event
 * handler.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Generic.Entities;
using Dorvodor.Hds.Plugin.Generic.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    public class LampTestViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Created lazily by the LampSelectedCommand getter and reused on later reads.
        /// </summary>
        private RelayCommand<Lamp> lampSelectedCommand;
        private int testId;
        /// <summary>
        /// Count of lamps actually built from the last start message, capped at six; the index
        /// checks in SetLampDescription and SetLampStatusAndLampImage use it as their upper bound.
        /// </summary>
        private int numberOfLamp;
        /// <summary>
        /// Collects status datapoints for live updates. The start handler never clears it, so
        /// datapoints from earlier start messages stay in it.
        /// </summary>
        private IList<IXvdsDatapoint> statusDatapoints = new List<IXvdsDatapoint>();
        /// <summary>
        /// Index of the lamp last clicked, which the 206 handler re-reads; it is 0 before any
        /// click.
        /// </summary>
        private int indexLampUnderTest;
        /// <summary>
        /// Status text each lamp had when the start message was handled, in Lamps order;
        /// IsBackToDefault compares against it.
        /// </summary>
        private List<string> lampsDefaultStatus = new List<string>();
        private bool progressTextVisible;
        private bool isPopulated;
        /// <summary>
        /// lampsOn and lampsOff hold one image path per lamp in Lamps order; an entry stays empty
        /// if no image name was found for that lamp.
        /// </summary>
        private List<string> lampsOn = new List<string>();
        private List<string> lampsOff = new List<string>();
        /// <summary>
        /// Gets one "description: status" line per successful update and becomes the result
        /// description when it is stored.
        /// </summary>
        private string testResultsDescription;
        /// <summary>
        /// Null until the first lamp click; Cleanup stores it only if it was set.
        /// </summary>
        private VehicleHistoryTestResult testResult;

        /// <summary>
        /// Constructor
        /// </summary>
        public LampTestViewModel() : base()
        {            
            this.StartTestVisible = false;
            this.Lamps = new ObservableCollection<Lamp>();
            // At design time three sample lamps give the view something to render; at run time
            // Lamps stays empty until a start message arrives.
            if (GalaSoft.MvvmLight.ViewModelBase.IsInDesignModeStatic)
            {
                // Create design time view models
                this.Lamps.Add(new Lamp(0)
                {
                    LampImage = "/Dorvodor.Hds.Plugin.Generic;component/Images/ABS_Lamp_On.png",
                    VdsidECU = 111,
                    VdsidStatus = 112,
                    LampEnum = new List<EnumItem>()
                    {
                        new EnumItem("0", "113"),
                        new EnumItem("1", "114"),
                    },
                    Description = "long long description",
                    Status = "status"
                });
                this.Lamps.Add(new Lamp(1)
                {
                    LampImage = "/Dorvodor.Hds.Plugin.Generic;component/Images/ABS_Lamp_On.png",
                    VdsidECU = 211,
                    VdsidStatus = 212,
                    LampEnum = new List<EnumItem>()
                    {
                        new EnumItem("0", "213"),
                        new EnumItem("1", "214"),
                    },
                    Description = "description long long",
                    Status = "status"
                });
                this.Lamps.Add(new Lamp(2)
                {
                    LampImage = "/Dorvodor.Hds.Plugin.Generic;component/Images/ABS_Lamp_On.png",
                    VdsidECU = 311,
                    VdsidStatus = 312,
                    LampEnum = new List<EnumItem>()
                    {
                        new EnumItem("0", "313"),
                        new EnumItem("1", "314"),
                    },
                    Description = "description long long",
                    Status = "status"
                });
            }
        }

        /// <summary>
        /// Gets the list of lamps.
        /// </summary>
        public ObservableCollection<Lamp> Lamps { get; private set; }

        /// <summary>
        /// Sets and gets the ProgressTextVisible property.  
        /// </summary>
        public bool ProgressTextVisible
        {
            get
            {
                return this.progressTextVisible;
            }

            set
            {
                Set(ref this.progressTextVisible, value);
            }
        }

        /// <summary>
        /// Sets and gets the IsPopulated property.  
        /// </summary>
        public bool IsPopulated
        {
            get
            {
                return this.isPopulated;
            }

            set
            {
                Set(ref this.isPopulated, value);
            }
        }

        /// <summary>
        /// Gets the LampSelectedCommand.
        /// </summary>
        public RelayCommand<Lamp> LampSelectedCommand
        {
            get
            {
                return lampSelectedCommand ?? (lampSelectedCommand = new RelayCommand<Lamp>(
                    (Lamp lamp) =>
                    {
                        // Remembered so that the 206 handler knows which lamp's status to re-read.
                        this.indexLampUnderTest = lamp.Index;
                        string result = string.Empty;
                        // True when the lamp's current status text differs from the text captured
                        // at start.
                        bool isBackToDefault = IsBackToDefault(lamp);
                        var vdsIDstatus = this.Module.CreateDatapoint(lamp.VdsidStatus);
                        vdsIDstatus.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                        string currentStatus = vdsIDstatus.ValueWithUnit;
                        // Sets result to the Id of the last enum item whose text is not a
                        // case-insensitive prefix of the current status. With items (0,"Off") and
                        // (1,"On"), status "Off" gives "1" and status "On" gives "0". If every
                        // item matches, result stays empty.
                        foreach (EnumItem item in lamp.LampEnum)
                        {
                            if (!currentStatus.ToUpper().StartsWith(item.Value.ToUpper()))
                            {
                                result = item.Id.ToString();
                            }
                        }

                        // Builds four '§'-terminated fields: the command, the lamp's ECU datapoint
                        // id, the chosen enum id and the IsBackToDefault flag.
                        string response = string.Format(
                            "{0:d}§{1:d}§{2:s}§{3:d}§",
                            TestCommand.StartTestButtonClicked, // Command
                            lamp.VdsidECU,                  // VDS id
                            result,                         // New value
                            isBackToDefault);               // Back to the original value

                        this.Module.SendMessageResponse(0, response);

                        // Only the first click creates the result, named from the datapoint set by
                        // the start message; later updates add lines to it through
                        // testResultsDescription.
                        if (testResult == null)
                        {
                            testResult = new VehicleHistoryTestResult(base.Datapoint.LongDescription, null);
                        }
                    },
                    false));
            }
        }

        /// <summary>
        /// Checks whether the lamp status differs from its default status. 
        /// </summary>        
        /// <param name="lamp">The clicked Lamp</param>  
        private bool IsBackToDefault(Lamp lamp)
        {
            // Re-reads the status datapoint and compares its text exactly, case included, with the
            // default at lamp.Index: equal gives false, different gives true. lamp.Index must be
            // below the number of stored defaults, which is true for lamps built by the start
            // handler.
            var vdsIDstatus = this.Module.CreateDatapoint(lamp.VdsidStatus);
            vdsIDstatus.UpdateAttributes(DatapointAttributes.ValueWithUnits);
            if (vdsIDstatus.ValueWithUnit == this.lampsDefaultStatus[lamp.Index])
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Handles the message.
        /// </summary>
        /// <param name="fields">The fields.</param>
        public override void ParseMessage(string[] fields)
        {
            int fieldCtr = 0;

            // Each pass reads one field as a command number. A field that is not an integer is
            // skipped along with the field after it.
            while (fieldCtr < fields.Length)
            {
                if (!int.TryParse(fields[fieldCtr++], out int command))
                {
                    fieldCtr++;
                }
                else
                {
                    switch (command)
                    {
                        // Each handler returns an absolute index worked out as if the command were
                        // at fields[0], and the loop goes on from there.
                        case 201: // Start Special Test
                            fieldCtr = this.HandleStartSpecialTestMessage(fields);
                            break;
                        // HandleUpdateSuccessMessage always returns 2 and
                        // HandleUpdateFailureMessage always returns 1.
                        case 206: // Update Successful
                            fieldCtr = this.HandleUpdateSuccessMessage();
                            break;
                        case 217: // Update Failed
                            fieldCtr = this.HandleUpdateFailureMessage();
                            break;
                        case 103: // Progress Text
                        case 208: // Test Instructions
                            base.ProgressText = fields[fieldCtr++];
                            ProgressTextVisible = true;
                            // True only while the associated parameter list is not yet populated.
                            IsPopulated = ProgressTextVisible && !base.ParameterList.ListPopulated;
                            break;
                        default:
                            break;

                    }
                }
            }
        }

        /// <summary>
        /// Reads fixed positions: fields[2] is the test datapoint id, fields[3] the associated
        /// parameter count, fields[4] the test id and fields[5] the lamp count. Then come, per
        /// lamp, an ECU id, a status id, an enum count and that many id/text pairs. For
        /// ["201","x","5000","0","7","1","10","11","2","0","Off","1","On"] it builds one lamp with
        /// ECU 10, status 11 and two enums, ends with fieldCtr 12 and returns 13, the array length.
        /// </summary>
        private int HandleStartSpecialTestMessage(string[] fields)
        {
            int fieldCtr = 1;

            this.Datapoint = this.Module.CreateDatapoint(UInt32.Parse(fields[++fieldCtr]));
            this.Datapoint.UpdateDescriptions();

            var parameters = Int32.Parse(fields[++fieldCtr]);
            base.PopulateAssociatedParameters(parameters);

            this.testId = Int32.Parse(fields[++fieldCtr]);

            // All per-lamp lists are cleared together so that they stay index-aligned with Lamps.
            this.Lamps.Clear();
            this.lampsOn.Clear();
            this.lampsOff.Clear();
            this.lampsDefaultStatus.Clear();

            this.numberOfLamp = Int32.Parse(fields[++fieldCtr]);
            int announcedLamps = this.numberOfLamp;
            // With a count below one, nothing is built or subscribed. The returned index is that
            // of the count field, so ParseMessage next reads it as a command.
            if (this.numberOfLamp < 1)
            {
                return fieldCtr;
            }

            // At most six lamps are built. If more are announced, their fields are read past
            // without building lamps.
            if (this.numberOfLamp > 6)
            {
                this.numberOfLamp = 6;
            }

            for (int i = 0; i < this.numberOfLamp; i++)
            {
                var newLamp = new Lamp(i)
                {
                    VdsidECU = UInt32.Parse(fields[++fieldCtr]),
                    VdsidStatus = UInt32.Parse(fields[++fieldCtr]),
                };
                var number = Int32.Parse(fields[++fieldCtr]);
                for (int j = 0; j < number; j++)
                {
                    // The id is parsed and turned back into text, so "07" becomes "7"; a
                    // non-numeric id throws FormatException.
                    var enumId = Int32.Parse(fields[++fieldCtr]).ToString();
                    var enumText = fields[++fieldCtr];
                    newLamp.LampEnum.Add(new EnumItem(enumId, enumText));
                }
                this.Lamps.Add(newLamp);
                // Placeholders are added first because AssignImageForButton writes into lampsOn
                // and lampsOff at index i.
                lampsOn.Add(string.Empty);
                lampsOff.Add(string.Empty);
                this.AssignImageForButton(this.GetImageAttribute(newLamp.VdsidECU, i), i);
                var description = this.Module.CreateDatapoint(newLamp.VdsidECU);
                description.UpdateDescriptions();
                newLamp.Description = description.LongDescription;
                var status = this.Module.CreateDatapoint(newLamp.VdsidStatus);
                status.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                // The status read here becomes the lamp's default for IsBackToDefault.
                lampsDefaultStatus.Add(status.ValueWithUnit);
                // Contains uses the datapoints' equality, so a datapoint equal to one already
                // collected is not added again.
                if (!this.statusDatapoints.Contains(status))
                {
                    this.statusDatapoints.Add(status);
                }

                // numberOfLamp is already set, so the index check inside passes and the initial
                // text and image are shown.
                this.SetLampStatusAndLampImage(i, status.ValueWithUnit);
            }

            // Each lamp beyond six uses up its two ids, its enum count and two fields per enum. A
            // skipped lamp with three enums moves fieldCtr by 2 + 1 + 6 = 9.
            for (int i = this.numberOfLamp; i < announcedLamps; i++)
            {
                fieldCtr += 2;
                var skippedEnums = Int32.Parse(fields[++fieldCtr]);
                fieldCtr += 2 * skippedEnums;
            }

            // The handler is removed before it is added, so only one subscription is kept.
            this.Module.DatapointReceived -= Module_DatapointReceived;
            this.Module.DatapointReceived += Module_DatapointReceived;
            // Every start message adds the whole statusDatapoints list to DatapointsSubscribed.
            this.DatapointsSubscribed.AddRange(statusDatapoints);
            // fieldCtr points at the last field read, so +1 is the first unread field.
            return fieldCtr + 1;
        }

        /// <summary>
        /// Re-reads the status of the lamp last clicked, refreshes its text and image, and appends
        /// its description and status as one line of the result text.
        /// </summary>
        private int HandleUpdateSuccessMessage()
        {
            int fieldCtr = 1;

            var status = this.Module.CreateDatapoint(Lamps.ElementAt(indexLampUnderTest).VdsidStatus);
            status.UpdateAttributes(DatapointAttributes.ValueWithUnits);
            this.SetLampStatusAndLampImage(this.indexLampUnderTest, status.ValueWithUnit);
            testResultsDescription += Lamps.ElementAt(indexLampUnderTest).Description + ": " + status.ValueWithUnit + Environment.NewLine;
            return fieldCtr + 1;
        }

        /// <summary>
        /// Nothing changes on failure; it returns 1, the index just after a command at fields[0].
        /// </summary>
        private int HandleUpdateFailureMessage()
        {
            return 1;
        }

        /// <summary>
        /// Reads the ECU datapoint's ReferenceUrl as '§'-separated name=value entries and returns
        /// the value of the first entry whose name equals Resources.Image. If N equals
        /// Resources.Image, "A=1§N=Gauge§" gives "Gauge". Without a match it returns
        /// DefaultPlainImage, and it returns an empty string only when CreateDatapoint returns
        /// null.
        /// </summary>
        private string GetImageAttribute(uint vdsidECU, int indexLamp)
        {
            var ecu = this.Module.CreateDatapoint(vdsidECU);
            if (ecu == null)
            {
                return string.Empty;
            }
            ecu.UpdateAttributes(DatapointAttributes.ReferenceUrl);
            string[] URLList = ecu.ReferenceUrl.Split(new char[] { '§' });
            foreach (string nextURL in URLList)
            {
                if (!string.IsNullOrEmpty(nextURL))
                {
                    string[] nameValue = nextURL.Split(new char[] { '=' });
                    string name = nameValue[0];
                    string value = nameValue[1];
                    if (name == Resources.Image)
                    {
                        return value;
                    }
                }
            }
            return Resources.DefaultPlainImage;
        }

        /// <summary>
        /// Assigns the image string of the button
        /// </summary>
        /// <param name="imageString">The image we are going to assign to the button</param>
        /// <param name="indexLamp">The button to which we are going to assgin the image</param>
        public bool AssignImageForButton(string imageString, int indexLamp)
        {
            // Builds resource paths into this assembly's Images folder: "Gauge" gives
            // "/<assembly>;component/Images/Gauge_On.png" and the matching "_Off.png". An empty
            // name leaves both entries unchanged and returns false. lampsOn and lampsOff must
            // already have an entry at indexLamp.
            if (imageString.Length > 0)
            {
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                this.lampsOn[indexLamp] = "/" + assemblyName + ";component/Images/" + imageString + "_On.png";
                this.lampsOff[indexLamp] = "/" + assemblyName + ";component/Images/" + imageString + "_Off.png";
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the button text
        /// </summary>
        /// <param name="indexLamp">The button to which we are going to assign the text</param>
        /// <param name="receivedLampDescription">The new string that we are going to assign to the text</param>
        public void SetLampDescription(int indexLamp, string receivedLampDescription)
        {
            // Indices outside 0 to numberOfLamp - 1 are ignored.
            if (indexLamp < this.numberOfLamp && indexLamp >= 0)
            {
                this.Lamps.ElementAt(indexLamp).Description = receivedLampDescription;
            }
        }

        /// <summary>
        /// Sets the button text and the button image.
        /// </summary>
        /// <param name="indexLamp">The index of lamp to which we are going to assign the text and image</param>
        /// <param name="receivedLampStatus">The new string that we are going to assign to the text</param>
        public void SetLampStatusAndLampImage(int indexLamp, string receivedLampStatus)
        {
            // Out-of-range indices are ignored, which also keeps SetButtonImage inside the
            // per-lamp lists.
            if (indexLamp >= 0 && indexLamp < this.numberOfLamp)
            {
                this.Lamps.ElementAt(indexLamp).Status = receivedLampStatus;
                this.SetButtonImage(indexLamp, receivedLampStatus);
            }
        }

        /// <summary>
        /// Sets the button image.
        /// </summary>
        /// <param name="indexLamp">The button to which we are going to assign the image</param>
        /// <param name="receivedLampStatus">The new status that shows which image we are going to assign</param>
        private void SetButtonImage(int indexLamp, string receivedLampStatus)
        {
            var lamp = this.Lamps.ElementAt(indexLamp);
            // Uses the on or off path stored for this lamp; that path is empty if no image name
            // was found.
            if (this.UseOnImage(receivedLampStatus))
            {
                lamp.LampImage = this.lampsOn[indexLamp];
            }
            else
            {
                lamp.LampImage = this.lampsOff[indexLamp];
            }
        }

        /// <summary>
        /// Gets which image we should use for the button.
        /// </summary>
        /// <param name="receivedLampStatus">The new status that determines which image we are going to assign</param>
        private bool UseOnImage(string receivedLampStatus)
        {
            // A null or empty status shows the off image.
            if (string.IsNullOrEmpty(receivedLampStatus))
            {
                return false;
            }
            // The trimmed upper-case status must equal the on, active or closed resource string,
            // or start with the EnUpperCase string; anything else counts as off.
            string uppderStatus = receivedLampStatus.ToUpper().Trim();
            if (uppderStatus.Equals(Resources.OnUpperCase) ||
                uppderStatus.StartsWith(Resources.EnUpperCase) ||
                uppderStatus.Equals(Resources.ActiveUpperCase) ||
                uppderStatus.Equals(Base.Properties.Resources.ClosedUpperCase))
            {
                return true;
            }
            return false;
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Every lamp whose status id equals the received datapoint's id is updated, so lamps
            // that share a status datapoint change together.
            e.Datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
            if (this.Lamps.Count > 0)
            {
                foreach (var lamp in this.Lamps)
                {
                    if (e.Datapoint.Id == lamp.VdsidStatus)
                    {
                        this.SetLampStatusAndLampImage(lamp.Index, e.Datapoint.ValueWithUnit);
                    }
                }
            }
        }

        public override void Cleanup()
        {
            // The result exists only if a lamp was clicked, and it is stored here with all lines
            // gathered from successful updates.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultsDescription;

                ServiceLocator.Current
                    .GetInstance<IVehicleHistoryStorage>()
                    .AddTestResult(testResult);

            }

            // Detaching the handler stops live status updates for this screen.
            this.Module.DatapointReceived -= Module_DatapointReceived;
            base.Cleanup();
        }
    }
}
