/*
 * Runs the injector code screen. On start it sends a command to reset learned values to the
 * vehicle application. A later setup message sizes the grid, subscribes to live datapoints and
 * starts a read of every injector's code. Commands go out through Module.SendMessageResponse as a
 * numeric command id, sometimes followed by '§' and a payload. Replies come back through
 * ParseMessage, which uses lastCommandSentToApp to decide which command an OK or KO reply answers.
 * Edited codes are validated one at a time, writing is allowed only when nothing is running and
 * every row is valid, and Cleanup stores the accumulated outcome text as a vehicle history test
 * result.
 */
using System.Linq;
using System.Threading;
using System.ComponentModel;
using System.Windows.Input;
using System.Reflection;
using System;
using System.Globalization;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Ralvomex.Model;
using Dorvodor.Hds.Plugin.Ralvomex.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;


namespace Dorvodor.Hds.Plugin.Ralvomex.ViewModel
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// </summary>
    public class InjectorCodesViewModel : PluginViewModelBase
    {
        #region Fields
        /// <summary>
        /// The read button.
        /// </summary>
        private ICommand readCommand;
        /// <summary>
        /// The write button.
        /// </summary>
        private ICommand writeCommand;
        /// <summary>
        /// Validate the text entered in a grid's cell
        /// </summary>
        private ICommand textValidateCommand;
        /// <summary>
        /// Loading complete
        /// </summary>
        private bool loadComplete;
        /// <summary>
        /// Vehicle datapoint
        /// </summary>
        private IXvdsDatapoint datapoint;
        /// <summary>
        /// Length for the Injector Code values
        /// </summary>
        private int injectorCodeMaxLength;
        /// <summary>
        /// Last command that was sent.
        /// </summary>
        private InjectorCodeCommand lastCommandSentToApp;
        /// <summary>
        /// Indicates if the test is in progress or not
        /// </summary>
        private bool testInProgress;
        /// <summary>
        /// Isc datapoints
        /// </summary>
        private List<IXvdsDatapoint> iscDatapoints;
        /// <summary>
        /// Pir datapoints
        /// </summary>
        private List<IXvdsDatapoint> pirDatapoints;
        /// <summary>
        /// Indicates whether isc is available
        /// </summary>
        private bool showIsc;
        /// <summary>
        /// Indicates whether pir is available
        /// </summary>
        private bool showPir;
        /// <summary>
        /// Index of injector being validated
        /// </summary>
        private int injectorBeingValidated;
        /// <summary>
        /// Indicates if write button is enbaled
        /// </summary>
        private bool writeEnabled;
        /// <summary>
        /// Instructions for Injector code
        /// </summary>
        private string instructions;
        /// <summary>
        /// Test Result Description
        /// </summary>
        private string testResultDescription;
        /// <summary>
        /// Sucess injectors
        /// </summary>
        private string successInjectors;
        /// <summary>
        /// Failed injectors
        /// </summary>
        private string failedInjectors;
        /// <summary>
        /// Vehicle History Test Result
        /// </summary>
        private VehicleHistoryTestResult testResult;
        #endregion

        #region Constructors
        /// <summary>
        /// The constructor starts with empty datapoint lists and an empty grid, with writing
        /// enabled. Real rows are only created later, by InitializeGridValues, when the setup
        /// message arrives in ParseMessage.
        /// </summary>
        public InjectorCodesViewModel()
        {
            // create collections
            this.iscDatapoints = new List<IXvdsDatapoint>();
            this.pirDatapoints = new List<IXvdsDatapoint>();
            // asssign rest of the fields
            this.WriteEnabled = true;
            // create observable collection
            this.InjectorCodes = new ObservableCollection<InjectorCodeModel>();

            // In design mode the grid is filled with six sample rows so the view can be laid out
            // without a vehicle connection. At runtime this branch is skipped.
            if(GalaSoft.MvvmLight.ViewModelBase.IsInDesignModeStatic)
            {
                this.InjectorCodes = new ObservableCollection<InjectorCodeModel>{
                    new InjectorCodeModel{
                        Module = this.Module,
                        Index = 0,
                        Description = "Injector 1",
                        Status = "Valid",
                        InjectorCode = "1",
                        Isc = "0 %",
                        Pir = "0 %"
                    },
                    new InjectorCodeModel{
                        Module = this.Module,
                        Index = 1,
                        Description = "Injector 2",
                        Status = "Invalid",
                        InjectorCode = "2",
                        Isc = "0 %",
                        Pir = "0 %"
                    },
                    new InjectorCodeModel{
                        Module = this.Module,
                        Index = 2,
                        Description = "Injector 3",
                        Status = "Valid",
                        InjectorCode = "3",
                        Isc = "0 %",
                        Pir = "0 %"
                    },
                    new InjectorCodeModel{
                        Module = this.Module,
                        Index = 3,
                        Description = "Injector 4",
                        Status = "Invalid",
                        InjectorCode = "4",
                        Isc = "0 %",
                        Pir = "0 %"
                    },
                    new InjectorCodeModel{
                        Module = this.Module,
                        Index = 4,
                        Description = "Injector 5",
                        Status = "Valid",
                        InjectorCode = "5",
                        Isc = "0 %",
                        Pir = "0 %"
                    },
                    new InjectorCodeModel{
                        Module = this.Module,
                        Index = 5,
                        Description = "Injector 6",
                        Status = "Valid",
                        InjectorCode = "6",
                        Isc = "0 %",
                        Pir = "0 %"
                    }
                };
                // Both correction columns are shown in design mode. At runtime each becomes
                // visible only when its datapoint category reply arrives in ParseMessage.
                this.ShowIsc = true;
                this.ShowPir = true;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// The grid rows, one per injector, where Index matches the position in the collection.
        /// Every method that indexes this collection relies on that match. The setter is private,
        /// and after construction the collection is only cleared and refilled, so the view's
        /// binding keeps the same instance.
        /// </summary>
        public ObservableCollection<InjectorCodeModel> InjectorCodes
        {
            get;
            private set;
        }

        /// <summary>
        /// This property drives the Write button. Every place that changes state recomputes it with
        /// the same rule: true only when no operation is in progress and every row's Tag is true.
        /// Tag is set only by SetInjectorCodeValid.
        /// </summary>
        public bool WriteEnabled
        {
            get
            {
                return this.writeEnabled;
            }
            set
            {
                this.Set(ref this.writeEnabled, value);
            }
        }

        public bool ShowIsc
        {
            get
            {
                return this.showIsc;
            }
            set
            {
                this.Set(ref this.showIsc, value);
            }
        }
        public bool ShowPir
        {
            get
            {
                return this.showPir;
            }
            set
            {
                this.Set(ref this.showPir, value);
            }
        }
        /// <summary>
        /// Gets the Read button command.
        /// </summary>
        public ICommand ReadCommand
        {
            get
            {
                if (this.readCommand == null)
                {
                    // The command is created on first access and then reused, so the view always
                    // binds to the same instance.
                    this.readCommand = new RelayCommand(this.OnRead);
                }
                return this.readCommand;
            }
        }
        /// <summary>
        /// Gets the Write button command.
        /// </summary>
        public ICommand WriteCommand
        {
            get
            {
                if (this.writeCommand == null)
                {
                    this.writeCommand = new RelayCommand(this.OnWrite);
                }
                return this.writeCommand;
            }
        }

        /// <summary>
        /// Gets the text validate command
        /// </summary>
        public ICommand TextValidateCommand
        {
            get
            {
                if (this.textValidateCommand == null)
                {
                    // The command takes the edited row as its parameter, so the validation handler
                    // knows which injector's code and index to use.
                    this.textValidateCommand = new RelayCommand<InjectorCodeModel>(this.OnTextValidateCommand);
                }
                return this.textValidateCommand;
            }
        }
        /// <summary>
        /// Gets and sets the Instructions.
        /// </summary>
        public string Instructions
        {
            get
            {
                return this.instructions;
            }
            set
            {
                // Set raises a property change only when the value differs. The text is filled in
                // by ParseMessage once the code length is known.
                this.Set(ref this.instructions, value);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Button read handling.
        /// </summary>
        private void OnRead()
        {
            // The read command is the numeric value of ReadCodes alone, with no payload.
            // Remembering it in lastCommandSentToApp makes later OK or KO replies be parsed as
            // per-injector read results. Setting testInProgress first makes WriteEnabled false for
            // the whole read.
            var command = string.Format(CultureInfo.InvariantCulture, "{0:d}", InjectorCodeCommand.ReadCodes);
            this.lastCommandSentToApp = InjectorCodeCommand.ReadCodes;
            this.testInProgress = true;
            this.WriteEnabled = !this.testInProgress && this.InjectorCodes.All(box => box.Tag);
            this.ProgressText = Resources.ReadingDots;

            // The success and failure lists restart with a status prefix followed by " - ".
            // SetInjectorStatus appends each row's description, and ParseReadWriteResponse trims
            // the list and adds it to the result text after the last injector.
            this.successInjectors = Resources.ReadSuccess + " - ";
            this.failedInjectors = Resources.ReadFailed + " - ";
            this.Module.SendMessageResponse(0, command);
        }

        /// <summary>
        /// Button write handling.
        /// </summary>
        private void OnWrite()
        {
            // create command to send based on grid contents
            var command = string.Format(CultureInfo.InvariantCulture, "{0:d}§{1}", InjectorCodeCommand.WriteCodes, string.Join(";", this.InjectorCodes.Select(c => { return c.InjectorCode; })));
            // The command built above is the WriteCodes id, then '§', then every row's code joined
            // with ';' in grid order. For example, codes "A1", "B2" and "C3" give the id followed
            // by "§A1;B2;C3". The receiver therefore gets codes by position, not by injector
            // number.
            this.lastCommandSentToApp = InjectorCodeCommand.WriteCodes;
            this.testInProgress = true;
            this.WriteEnabled = !this.testInProgress && this.InjectorCodes.All(box => box.Tag);

            // The progress text is set before sending, so the user sees the writing state while
            // per-injector replies arrive.
            this.ProgressText = Resources.WritingDots;

            this.successInjectors = Resources.WriteSucceeded + " - ";
            this.failedInjectors = Resources.WriteFailed + " - ";
            this.Module.SendMessageResponse(0, command);
        }

        /// <summary>
        /// Text validate command
        /// </summary>
        private void OnTextValidateCommand(InjectorCodeModel model)
        {
            // Validation is ignored until the first read has finished, which is when loadComplete
            // is set. Edits made while the grid is still being filled therefore send nothing.
            if(this.loadComplete)
            {
                var index = model.Index;
                var value = model.InjectorCode;
                // Only a code of exactly the length reported by the setup message is sent for
                // validation. Shorter or longer text is silently ignored, so that row's Tag keeps
                // its previous value.
                if(value.Length == this.injectorCodeMaxLength)
                {
                    this.testInProgress = true;
                    this.WriteEnabled = !this.testInProgress && this.InjectorCodes.All(box => box.Tag);
                    var command = string.Format(CultureInfo.InvariantCulture, "{0:d}§{1}", InjectorCodeCommand.ValidateInjectorCode, value);
                    this.lastCommandSentToApp = InjectorCodeCommand.ValidateInjectorCode;
                    // The row index is stored because the OK or KO reply carries no index. Only
                    // one validation is tracked, so a second edit sent before the reply overwrites
                    // the first row's index.
                    this.injectorBeingValidated = index;
                    this.Module.SendMessageResponse(0, command);
                }
            }
        }

        /// <summary>
        /// First step of the screen: it asks the vehicle application to reset learned values. The
        /// reply is handled in the ResetLearnedValues branch of ParseMessage, which records the
        /// outcome in the test result text.
        /// </summary>
        protected override void OnStart()
        {
            var command = string.Format(CultureInfo.InvariantCulture, "{0:d}", InjectorCodeCommand.ResetLearnedValues);
            this.lastCommandSentToApp = InjectorCodeCommand.ResetLearnedValues;
            this.ProgressText = Resources.ResettingPirValuesDots;
            this.testInProgress = true;
            this.WriteEnabled = !this.testInProgress && this.InjectorCodes.All(box => box.Tag);
            // This blocks the calling thread for one second before the reset command is sent.
            Thread.Sleep(1000);
            this.Module.SendMessageResponse(0, command);
        }

        /// <summary>
        /// Initializes grid injector values
        /// </summary>
        /// <param name="injectorCount">Injector count to be loaded</param>
        private void InitializeGridValues(short injectorCount)
        {
            // The grid is rebuilt from scratch. For example, a count of 4 creates rows with
            // indexes 0 to 3, described as the blank injector prefix plus 1 to 4. Each row gets
            // the code length reported by the setup message as its MaxLength.
            this.InjectorCodes?.Clear();
            for(var ii = 0; ii < injectorCount; ii++)
            {
                var model = new InjectorCodeModel
                {
                    Module = this.Module,
                    Index = ii,
                    MaxLength = this.injectorCodeMaxLength,
                    Description = Resources.InjectorBlank + (ii + 1).ToString(),
                    InjectorCode = string.Empty,
                    Isc = string.Empty,
                    Pir = string.Empty
                };
                this.InjectorCodes.Add(model);
            }
        }

        //Parse the messages
        public override void ParseMessage(string[] fields)
        {
            // Each field array may hold several messages one after another. Each message starts
            // with a numeric id, and its handler moves parsingIndex past the fields it consumes.
            // An empty array, or one whose first field is empty, is ignored.
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }
            var parsingIndex = 0;
            while (parsingIndex < fields.Length)
            {
                var messageId = 0;
                // When the id field is not a number, the parser skips that field and also the next
                // one, then tries again.
                if(!int.TryParse(fields[parsingIndex++], out messageId))
                {
                    parsingIndex++;
                    continue;
                }

                switch (messageId)
                {
                    // The setup message skips one field, then reads a datapoint id, an injector
                    // count and the code length, in that order. It then builds the grid,
                    // subscribes to datapoint updates, creates the test result named after the
                    // datapoint's long description, and starts a read. Any other message before
                    // this one finds an empty grid.
                    case 201:
                        parsingIndex++;
                        var datapointId = uint.Parse(fields[parsingIndex++]);
                        // now that we have a datapointId, the UpdateDescription can take care of the names (language based->resource)
                        this.datapoint = this.Module.CreateDatapoint(datapointId);
                        this.datapoint.UpdateDescriptions();

                        // Injector count and injector code max length
                        short.TryParse(fields[parsingIndex++], out var injectorCount);
                        if(injectorCount == 0)
                        {
                            injectorCount = 6;
                        }
                        this.injectorCodeMaxLength = int.Parse(fields[parsingIndex++]);
                        this.InitializeGridValues(injectorCount);
                        this.Instructions = string.Format(CultureInfo.InvariantCulture, Resources.InjectorCodeInstructions, this.injectorCodeMaxLength);

                        // Subscribe to Datapoints received by the module, so we can refresh the grid
                        this.Module.DatapointReceived += this.Module_DatapointReceived;

                        this.testResult = new VehicleHistoryTestResult(this.datapoint.LongDescription, (string)null);

                        // Read
                        this.OnRead();
                        break;

                    // Both correction messages carry a category id. The category's datapoints are
                    // matched to grid rows by position, and each one's value with unit is shown in
                    // the Isc or Pir column. The matching list is cleared first, so a repeated
                    // reply replaces the earlier datapoints instead of adding to them.
                    case 240: // Get Isc
                    case 241: // Get Pir
                        var datapointModels = new List<IXvdsDatapoint>();

                        if(messageId == 240)
                        {
                            this.iscDatapoints.Clear();
                        }
                        else
                        {
                            this.pirDatapoints.Clear();
                        }

                        var categoryId = int.Parse(fields[parsingIndex++]);
                        var category = this.Module.GetCategoryById(categoryId);
                        if (category == null)
                        {
                            // Here continue applies to the outer while loop. An unknown category,
                            // or one with no datapoints, leaves the list empty and the column
                            // hidden.
                            continue;
                        }

                        datapointModels = category.GetDatapoints().ToList();
                        if (datapointModels.Count == 0)
                        {
                            continue;
                        }

                        if (messageId == 240) //Isc_Command_Return
                        {
                            this.ShowIsc = true;
                            // Only as many datapoints as there are rows are used. For example, 8
                            // datapoints with 6 injectors fill rows 0 to 5 and ignore the rest.
                            // This cap keeps Module_DatapointReceived within the grid.
                            var ii = 0;
                            foreach (var datapoint in datapointModels)
                            {
                                datapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
                                this.InjectorCodes[ii].Isc = datapoint.ValueWithUnit;
                                this.iscDatapoints.Add(datapoint);
                                ii++;
                                if(ii >= this.InjectorCodes.Count)
                                {
                                    break;
                                }
                            }
                            // Subscribing makes the module raise DatapointReceived for these
                            // datapoints, which refreshes the column live.
                            this.Module.SubscribeDatapoints(this.iscDatapoints);
                        }
                        else // Pir_Command_Return
                        {
                            this.ShowPir = true;
                            var ii = 0;
                            foreach (var datapoint in datapointModels)
                            {
                                datapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
                                this.InjectorCodes[ii].Pir = datapoint.ValueWithUnit;
                                this.pirDatapoints.Add(datapoint);
                                ii++;
                                if(ii >= this.InjectorCodes.Count)
                                {
                                    break;
                                }
                            }
                            this.Module.SubscribeDatapoints(this.pirDatapoints);
                        }
                        break;
                    // An OK or KO reply carries no command of its own. Its meaning comes from
                    // lastCommandSentToApp, so each branch must match the last command sent.
                    case 206: // OK
                    case 217: // KO
                        switch (this.lastCommandSentToApp)
                        {
                            case InjectorCodeCommand.ValidateInjectorCode:
                                this.testInProgress = false;
                                // The reply sets only the validated row's Tag and then relabels
                                // every row as ready for write or invalid. Each relabel passes
                                // through SetInjectorStatus, which also appends every row's
                                // description to the success or failure list.
                                this.SetInjectorCodeValid(this.injectorBeingValidated, messageId == 206, true);
                                break;
                            case InjectorCodeCommand.ReadCodes:
                            case InjectorCodeCommand.WriteCodes:
                                // Read and write replies consume extra fields, such as the
                                // injector index and, on a successful read, the code. The returned
                                // index is passed back to the loop so parsing resumes after them.
                                parsingIndex = this.ParseReadWriteResponse(fields, parsingIndex, messageId);
                                break;

                            case InjectorCodeCommand.ResetLearnedValues:
                                string message = string.Empty;
                                if(messageId == 206)
                                {
                                    message = Resources.OperationCompleted;
                                    // The reset outcome is the first line of the test result text,
                                    // and later read and write lines are appended below it.
                                    this.testResultDescription += $"{Base.Properties.Resources.ResetLearnedValues} {Base.Properties.Resources.Successful}";
                                }
                                else
                                {
                                    message = Resources.OperationFailed;
                                    this.testResultDescription += $"{Base.Properties.Resources.ResetLearnedValues} {Base.Properties.Resources.Failed}";
                                }
                                this.testResultDescription += Environment.NewLine;

                                // The progress text is set on the UI thread through the
                                // dispatcher, because replies may arrive on another thread.
                                GalaSoft.MvvmLight.Threading.DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    this.ProgressText = message;
                                });
                                this.testInProgress = false;
                                this.WriteEnabled = !this.testInProgress && this.InjectorCodes.All(box => box.Tag);
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Handles Datapoints received, updating the grid accordingly (Isc/Pir)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Every received datapoint event refreshes all Isc and Pir cells from the stored
            // lists, not only the datapoint that changed. The position in each list is the row
            // index, so the lists must never be longer than the grid, which ParseMessage ensures.
            var injectorIndex = 0;

            // Isc
            foreach (var da in this.iscDatapoints)
            {
                da.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
                this.InjectorCodes[injectorIndex].Isc = da.ValueWithUnit;
                injectorIndex++;
            }

            // Pir
            injectorIndex = 0;
            foreach(var da in this.pirDatapoints)
            {
                da.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
                this.InjectorCodes[injectorIndex].Pir = da.ValueWithUnit;
                injectorIndex++;
            }
        }


        /// <summary>
        /// Parses Read/Write commands response
        /// </summary>
        /// <param name="fields">Fields</param>
        /// <param name="index">Current index</param>
        /// <param name="command">Current command/message id received</param>
        /// <returns>Final index containing parsing results</returns>
        private int ParseReadWriteResponse(string[] fields, int index, int command)
        {
            // A reply is valid only for message 206. The field after the message id is the
            // injector's row index, and it must be within the grid.
            var valid = command == 206;
            var injectorIndex = int.Parse(fields[index++]);

            // For read command, get the injector code and update it
            if(valid && this.lastCommandSentToApp == InjectorCodeCommand.ReadCodes)
            {
                // A code field is present only on a successful read. A failed read, or any write
                // reply, consumes only the index, so the caller's field position depends on this
                // check.
                this.InjectorCodes[injectorIndex].InjectorCode = fields[index++];
                // A code read successfully is marked valid without being validated again. This
                // lets a write proceed right after a full successful read.
                this.SetInjectorCodeValid(injectorIndex, command == 206, false);
            }

            var injectorCodeStatus = this.GetInjectorStatus(command);
            this.SetInjectorStatus(injectorIndex, injectorCodeStatus);
            // Replies come one injector at a time. Every reply except the one for the last row is
            // acknowledged by sending TestCommand.OK. The last row's reply ends the operation,
            // re-enables writing if every row is valid, and marks loading complete after a read.
            if(injectorIndex == this.InjectorCodes.Count - 1)
            {
                GalaSoft.MvvmLight.Threading.DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    this.ProgressText = Resources.OperationCompleted;
                });
                this.testInProgress = false;
                this.WriteEnabled = !this.testInProgress && this.InjectorCodes.All(box => box.Tag);
                if(this.lastCommandSentToApp == InjectorCodeCommand.ReadCodes)
                {
                    this.loadComplete = true;
                }

                // Each list is trimmed only if at least one description was appended. For example,
                // "prefix - Injector 1, Injector 2, " becomes "prefix - Injector 1, Injector 2". A
                // list holding only the prefix becomes empty and adds no line to the result.
                this.successInjectors = this.successInjectors.Contains(", ") ? this.successInjectors.Trim().TrimEnd(',') : string.Empty;
                this.failedInjectors = this.failedInjectors.Contains(", ") ? this.failedInjectors.Trim().TrimEnd(',') : string.Empty;

                if(!string.IsNullOrEmpty(this.successInjectors))
                {
                    this.testResultDescription += this.successInjectors + Environment.NewLine;
                }
                if(!string.IsNullOrEmpty(this.failedInjectors))
                {
                    this.testResultDescription += this.failedInjectors + Environment.NewLine;
                }

            }
            else
            {
                var command2 = string.Format(CultureInfo.InvariantCulture, "{0:d}", TestCommand.OK);
                this.Module.SendMessageResponse(0, command2);
            }
            return index;
        }

        /// <summary>
        /// Sets injector code validity
        /// </summary>
        /// <param name="index">Item grid index</param>
        /// <param name="valid">Code is valid/invalid</param>
        /// <param name="updateStatus">Indicates whether the status should be updated</param>
        private void SetInjectorCodeValid(int index, bool valid, bool updateStatus)
        {
            // Changing Tag immediately recomputes WriteEnabled. While a test is in progress
            // writing stays disabled, whatever the Tag values are.
            this.InjectorCodes[index].Tag = valid;
            this.WriteEnabled = !this.testInProgress && this.InjectorCodes.All(box => box.Tag);
            if(updateStatus)
            {
                foreach(var model in this.InjectorCodes)
                {
                    this.SetInjectorStatus(model.Index, model.Tag ? InjectorCodeStatus.ReadyForWrite : InjectorCodeStatus.Invalid);
                }
            }
        }

        /// <summary>
        /// Gets the corresponding Injector code status from message PC-App sent us
        /// </summary>
        /// <param name="command">Response from APP to check injector code status</param>
        /// <returns>Injector code status</returns>
        private InjectorCodeStatus GetInjectorStatus(int command)
        {
            // A reply is treated as a write result whenever the last command was not ReadCodes.
            // The first assignment only gives the variable a start value.
            var injectorCodeStatus = InjectorCodeStatus.ReadSuccess;
            if(this.lastCommandSentToApp == InjectorCodeCommand.ReadCodes)
            {
                injectorCodeStatus = command == 206 ? InjectorCodeStatus.ReadSuccess : InjectorCodeStatus.ReadFail;
            }
            else
            {
                injectorCodeStatus = command == 206 ? InjectorCodeStatus.WriteSuccess : InjectorCodeStatus.WriteFail;
            }
            return injectorCodeStatus;
        }

        /// <summary>
        /// Sets injector status value
        /// </summary>
        /// <param name="index">Item grid index</param>
        /// <param name="status">Injector status type</param>
        public void SetInjectorStatus(int index, InjectorCodeStatus status)
        {
            // The row's status text doubles as the success or failure test. A status counts as
            // failed when its lower-case text contains the shared failed-lower-case resource, and
            // every other status, including "Invalid" and "Ready for write", lands in the success
            // list unless its text contains that word.
            var message = this.GetStringForStatus(status);
            this.InjectorCodes[index].Status = message;
            // add it to the sucessInjectors or failedInjectors
            if(message.ToLower().Contains(Base.Properties.Resources.FailedLowerCase))
            {
                // fail
                this.failedInjectors += this.InjectorCodes[index].Description + ", ";
            }
            else
            {
                // success
                this.successInjectors += this.InjectorCodes[index].Description + ", ";
            }
        }

        /// <summary>
        /// Gets appropriate string for injector status
        /// </summary>
        /// <param name="status">Status</param>
        /// <returns>Status description</returns>
        private string GetStringForStatus(InjectorCodeStatus status)
        {
            // Each status maps to its localized text. Any value not listed falls back to the
            // invalid text, so rows never get an empty status.
            switch(status)
            {
                case InjectorCodeStatus.Invalid:
                    return Resources.Invalid;
                case InjectorCodeStatus.ReadFail:
                    return Resources.ReadFailed;
                case InjectorCodeStatus.ReadSuccess:
                    return Resources.ReadSuccess;
                case InjectorCodeStatus.ReadyForWrite:
                    return Resources.ReadyForWrite;
                case InjectorCodeStatus.WriteFail:
                    return Resources.WriteFailed;
                case InjectorCodeStatus.WriteSuccess:
                    return Resources.WriteSucceeded;
                default:
                    return Resources.Invalid;
            }
        }

        /// <summary>
        /// Cleanup, when application exits
        /// </summary>
        public override void Cleanup()
        {
            // The test result exists only if the setup message was received. In that case the
            // accumulated outcome text is attached and stored through the service locator's
            // vehicle history storage when the screen closes. After that the event handler and
            // both datapoint subscriptions are released, so the module stops pushing updates into
            // this view model.
            if(this.testResult != null)
            {
                this.testResult.ResultDescription = this.testResultDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(this.testResult);
            }
            this.Module.DatapointReceived -= this.Module_DatapointReceived;
            this.Module.UnsubscribeDatapoints(this.iscDatapoints);
            this.Module.UnsubscribeDatapoints(this.pirDatapoints);
            base.Cleanup();
        }
        #endregion
    }
}
