/*
 * Runs a numeric output test in which the user picks a value, by typing it or by stepping through
 * a list of ticks, and the module is told to start, restart or stop the test with it. ParseMessage
 * walks every field of a module message and treats each integer as a code. Code 201 sets the
 * tested datapoint, its limits and the ticks; 300 attaches a live current-value datapoint; 301
 * marks the test stoppable; 206 acknowledges a start or stop; 217 reports a failure; and 203
 * reports an error and ends parsing. pendingCommand, set by OnStart and OnStop, tells how to read
 * the next 206. Progress lines collect in testResultsDescription, which Cleanup stores with
 * testResult.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Generic.Helper;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
  public class NumericTestViewModel : PluginViewModelBase
  {
    /// <summary>
    /// The last command the user sent; message 206 uses it to tell a start acknowledgement from a
    /// stop acknowledgement.
    /// </summary>
    private TestCommand pendingCommand = TestCommand.StartTestButtonClicked;
    /// <summary>
    /// Tick values held as display text, rising from the datapoint minimum; the tick commands parse
    /// them back to compare them with EnteredValue.
    /// </summary>
    private List<string> ticks = new List<string>();
    /// <summary>
    /// Index into ticks of the last tick written to EnteredValue.
    /// </summary>
    private int lastSelectedTick;
    /// <summary>
    /// Set only by message 300; while it is null, a 206 acknowledgement shows the entered value as
    /// the current value.
    /// </summary>
    private IXvdsDatapoint currentValueDatapoint;
    private string currentValue;
    private string enteredValue;
    /// <summary>
    /// Grows by one line for each start, each start acknowledgement and each failure, and becomes
    /// the result description in Cleanup.
    /// </summary>
    private string testResultsDescription;
    /// <summary>
    /// Set by message 301; only then does a 206 switch the view between the running and stopped
    /// states.
    /// </summary>
    private bool isTestStoppable;
    private VehicleHistoryTestResult testResult;

    public NumericTestViewModel()
    {
      if (ViewModelBase.IsInDesignModeStatic)
      {
        this.ProgressText = Properties.Resources.EnterValueAndBegin;
        this.EnteredValue = "70000000";
      }
    }

    public string MinimumValue { get; set; }

    public string MaximumValue { get; set; }

    public string Units { get; set; }

    public bool UnitsNotEmpty => !string.IsNullOrEmpty( this.Units );

    public string EnteredValue
    {
      get
      {
        return this.enteredValue;
      }
      set
      {
        if (!this.Set<string>( ref this.enteredValue, value, false, nameof( EnteredValue ) ))
        {
          return;
        }

        // Any change to the entry puts back the enter-and-begin prompt, replacing a completed or
        // failed status.
        this.ProgressText = Properties.Resources.EnterValueAndBegin;
      }
    }

    public string CurrentValue
    {
      get
      {
        return this.currentValue;
      }
      private set
      {
        this.Set<string>( ref this.currentValue, value, false, nameof( CurrentValue ) );
      }
    }

    /// <summary>
    /// Each read builds a new command, and both tick commands can run only while TestAcceptingInput
    /// is true.
    /// </summary>
    public ICommand IncrementTick => (ICommand)new RelayCommand( new System.Action( this.OnIncrementTick ), (Func<bool>)(() => this.TestAcceptingInput), false );

    public ICommand DecrementTick => (ICommand)new RelayCommand( new System.Action( this.OnDecrementTick ), (Func<bool>)(() => this.TestAcceptingInput), false );

    private void Module_DatapointReceived( object sender, DatapointReceivedEventArgs e )
    {
      // Ignores updates until message 300 has set the datapoint, and also ignores updates for
      // other datapoints.
      if (this.currentValueDatapoint == null || e.Datapoint.Id != this.currentValueDatapoint.Id)
        return;
      this.CurrentValue = e.Datapoint.ValueWithUnit;
    }


    public override void ParseMessage( string[] fields )
    {
      int arg = short.MinValue;
      int index = 0;

      while (index < fields.Length)
      {
        // Fields that are not integers are skipped, and the loop moves on to the next field.
        if (int.TryParse( fields[index++], out arg ))
        {
          uint id;

          switch (arg)
          {
            case 201:
              // The handler reads from field 2 onward and returns 5, so parsing continues with any
              // code that follows, such as a 300 in fields[5].
              index = this.HandleStartSpecialTestMessage( fields );
              break;
            case 206:
              this.TestAcceptingInput = true;
              // With no live datapoint, the value just sent is echoed with its units; for example
              // "50" with units "%" gives "50 %".
              if (this.currentValueDatapoint == null && !string.IsNullOrEmpty( this.EnteredValue ))
                this.CurrentValue = this.EnteredValue + " " + this.Units;

              if (this.isTestStoppable)
              {
                // After a start, pendingCommand is still StartTestButtonClicked, so a running
                // stoppable test shows the plus/minus hint and the stop button.
                if (this.pendingCommand == TestCommand.StartTestButtonClicked)
                {
                  this.ProgressText = Properties.Resources.TestIsActiveUsePlusMinus;
                  this.StopTestVisible = true;
                }
                else if (this.pendingCommand == TestCommand.StopTest)
                {
                  this.ProgressText = global::Dorvodor.Hds.Plugin.Base.Properties.Resources.TestCompleted;
                  this.StartTestVisible = true;
                }
              }
              else
                this.ProgressText = global::Dorvodor.Hds.Plugin.Base.Properties.Resources.TestCompleted;

              // Only start acknowledgements add a "completed" line with the entered value and
              // units.
              if (this.pendingCommand != TestCommand.StopTest)
              {
                this.testResultsDescription = this.testResultsDescription + Dorvodor.Hds.Plugin.Base.Properties.Resources.TestCompleted 
                  + " " + Dorvodor.Hds.Plugin.Base.Properties.Resources.CurrentValueColon + " " + this.EnteredValue + " "
                  + this.Units + Environment.NewLine;
              }

              break;
            case 300:
              // The next field is the id of the live datapoint, and index then points past it.
              id = uint.Parse( fields[index++] );
              this.currentValueDatapoint = this.Module.CreateDatapoint( id );
              this.currentValueDatapoint.UpdateDescriptions();
              this.currentValueDatapoint.UpdateAttributes( (DatapointAttributes)3 );
              this.DatapointsSubscribed.Add( this.currentValueDatapoint );
              this.CurrentValue = currentValueDatapoint.ValueWithUnit;
              // The first entry with the same id is removed from the associated parameter list, so
              // the list no longer holds the live datapoint.
              DatapointModel datapointModel = this.ParameterList.Datapoints.FirstOrDefault<DatapointModel>( new Func<DatapointModel, bool>( this.IsCurrentValueDatapoint ) );
              if (datapointModel != null)
              {
                this.ParameterList.Datapoints.Remove( datapointModel );
                break;
              }
              break;
            case 301:
              isTestStoppable = true;
              break;
            case 217:
              // The pre-increment skips the field after the code: for fields ["217", x, "49",
              // text], the return code is fields[2], and fields[3], if not empty, replaces the
              // mapped status with its own text.
              this.ProgressText = this.GetReturnCodeStatus( int.Parse( fields[++index] ) );
              index++;
              if (index < fields.Length && !string.IsNullOrEmpty( fields[index] ))
                this.ProgressText = fields[index];
              this.TestAcceptingInput = true;
              this.StartTestVisible = true;
              // Logs the status with the entered value and offers Start again.
              this.testResultsDescription = this.testResultsDescription + this.ProgressText + " " + Dorvodor.Hds.Plugin.Base.Properties.Resources.EnteredValueWithColon + " " + this.EnteredValue + " " + this.Units + Environment.NewLine;
              break;
            case 203:
              this.HandleSendMessageError( fields );
              // Returning here ends parsing, so no field after an error is read as a code.
              return;
          }
        }
      }
    }

    protected override void OnStop()
    {
      // Set before the stop is sent, so the 206 that answers it is read as a stop acknowledgement.
      this.pendingCommand = TestCommand.StopTest;
      base.OnStop();
    }

    /// <summary>
    /// Called when start button is clicked.
    /// </summary>
    protected override void OnStart()
    {
      this.pendingCommand = TestCommand.StartTestButtonClicked;

      // An entry outside the limits is cleared, which also resets ProgressText through the
      // EnteredValue setter, and nothing is sent.
      if (!ValidateEntry.ValiateAgainstMinMax(this.EnteredValue, this.MinimumValue, this.MaximumValue))
      {
        this.EnteredValue = string.Empty;
      }
      else
      {
        this.TestAcceptingInput = false;
        // The payload is the command as an integer and the entered text, separated by "§".
        this.Module.SendMessageResponse( ( short ) 0, string.Format( "{0:d}§{1}", TestCommand.StartTestButtonClicked, this.EnteredValue ) );
        // One result object is made per view model, and later starts only add lines to the shared
        // description.
        if (this.testResult == null)
          this.testResult = new VehicleHistoryTestResult( this.Datapoint.LongDescription, null);
        this.testResultsDescription = this.testResultsDescription + Dorvodor.Hds.Plugin.Base.Properties.Resources.TestStarted + Environment.NewLine;
      }
    }

    private int HandleStartSpecialTestMessage( string[] subString )
    {
      // Field 2 is the datapoint id and field 3 is the index passed to
      // PopulateAssociatedParameters; field 4 is skipped, so 5 is returned.
      int index = 2;
      uint id = uint.Parse( subString[index++] );
      this.Datapoint = this.Module.CreateDatapoint( id );
      this.Datapoint.UpdateDescriptions();
      int datapointIndex = int.Parse( subString[index++] );
      this.PopulateAssociatedParameters( datapointIndex );
      index++;
      if (this.Datapoint != null)
      {
        this.Datapoint.UpdateAttributes( (DatapointAttributes)62 );

        this.MinimumValue = this.Datapoint.MinimumValue;
        this.MaximumValue = this.Datapoint.MaximumValue;
        this.Units = this.Datapoint.Units;

        // The auto-properties raise no notification of their own, so each one is raised here once
        // the limits and units are copied.
        this.RaisePropertyChanged<string>( () => this.MinimumValue );
        this.RaisePropertyChanged<string>( () => this.MaximumValue );
        this.RaisePropertyChanged<string>( () => this.Units );
        this.RaisePropertyChanged<bool>( () => this.UnitsNotEmpty );
        this.SetupNumericTicks();
      }

      this.Module.DatapointReceived += this.Module_DatapointReceived;
      return index;
    }

    private void SetupNumericTicks()
    {
      // Any exception, for example from limits that do not parse, ends setup silently and keeps
      // the ticks built so far; an empty list makes both tick commands do nothing.
      try
      {
        double minimum = double.Parse( this.Datapoint.MinimumValue );
        double maximum = double.Parse( this.Datapoint.MaximumValue );
        this.ticks.Clear();
        // Ten evenly spaced ticks are the default, and the exact range 0 to 100 gets eleven, so
        // its step is 100 / 10 = 10, giving 0, 10, ..., 100.
        int tickCount = 10;
        if (minimum == 0.0 && maximum == 100.0)
          tickCount = 11;
        double step = (maximum - minimum) / (double) (tickCount - 1);
        bool hasTickStep = false;
        this.Datapoint.UpdateAttributes( DatapointAttributes.ReferenceUrl );
        // ReferenceUrl is read as "§"-separated key=value entries, and a "Tick" entry sets the
        // step; for example "Tick=5;0.5" gives 5, or 0.5 in metric mode because a second value is
        // present.
        foreach (string input in this.Datapoint.ReferenceUrl.Split( '§' ))
        {
          if (!string.IsNullOrEmpty( input ))
          {
            string[] strArray = input.Split( '=' );
            if (strArray.Length >= 2 && strArray[0] == "Tick")
            {
              string[] values = strArray[1].Split( ';' );
              double parsedStep = step;
              if (this.Module.UnitType == UnitType.Metric && values.Length == 2)
                hasTickStep = double.TryParse( values[1], out parsedStep );
              else if (values.Length != 0)
                hasTickStep = double.TryParse( values[0], out parsedStep );
              if (hasTickStep)
                step = parsedStep;
            }
          }
        }

        // With a given step, ticks run upward from the minimum while they stay at or below the
        // maximum, and then the maximum is added; minimum 0, maximum 12 and step 5 give 0, 5, 10,
        // 12.
        if (hasTickStep)
        {
          double tick = minimum;
          while (tick <= maximum)
          {
            // A step of at least 1 is shown as whole numbers; a smaller step keeps one decimal
            // with trailing zeros and the point trimmed, so 1.5 stays "1.5" and 2.0 becomes "2".
            if (step >= 1.0)
              this.ticks.Add( string.Format( "{0:f0}", tick ) );
            else
              this.ticks.Add( string.Format( "{0:f1}", tick ).TrimEnd( '0' ).TrimEnd( '.' ) );
            tick += step;
          }

          if (tick > maximum)
          {
            if (step >= 1.0)
              this.ticks.Add( string.Format( "{0:f0}", maximum ) );
            else
              this.ticks.Add( string.Format( "{0:f1}", maximum ).TrimEnd( '0' ).TrimEnd( '.' ) );
          }
        }
        else
        {
          // Without a given step, exactly tickCount ticks are made, and each is clamped to the
          // maximum.
          int index = 0;
          double tick = minimum;
          for (; index < tickCount; ++index)
          {
            if (tick > maximum)
              tick = maximum;
            if (step >= 1.0)
              this.ticks.Add( string.Format( "{0:f0}", tick ) );
            else
              this.ticks.Add( string.Format( "{0:f1}", tick ).TrimEnd( '0' ).TrimEnd( '.' ) );
            tick += step;
          }
        }

        // With an empty or non-numeric entry this writes the first tick, so the entry starts at
        // the minimum.
        this.OnIncrementTick();
      }
      catch
      {
      }
    }

    private void OnIncrementTick()
    {
      if (this.ticks.Count == 0)
        return;
      double result;
      if (double.TryParse( this.EnteredValue, out result ))
      {
        // Picks the first tick strictly above the entry, or the last tick if there is none; with
        // ticks 0, 10, 20, an entry of 10 gives 20 and an entry of 25 gives 20.
        for (int index = 0; index < this.ticks.Count; ++index)
        {
          if (result < double.Parse( this.ticks[index] ))
          {
            this.lastSelectedTick = index;
            break;
          }

          if (index == this.ticks.Count - 1)
            this.lastSelectedTick = this.ticks.Count - 1;
        }
      }
      else
        this.lastSelectedTick = 0;
      this.EnteredValue = this.ticks[this.lastSelectedTick];

      // While a test is running, each step restarts it with the new value through OnStart.
      if (!this.StopTestVisible)
        return;
      this.OnStart();
    }

    private void OnDecrementTick()
    {
      if (this.ticks.Count == 0)
        return;
      double result;
      if (double.TryParse( this.EnteredValue, out result ))
      {
        // Picks the tick before the first tick that is not below the entry, or the last tick if
        // there is none; with ticks 0, 10, 20, an entry of 20 gives 10, 5 gives 0 and 25 gives 20.
        for (int index = 1; index < this.ticks.Count; ++index)
        {
          if (result <= double.Parse( this.ticks[index] ))
          {
            this.lastSelectedTick = index - 1;
            break;
          }

          if (index == this.ticks.Count - 1)
            this.lastSelectedTick = this.ticks.Count - 1;
        }
      }
      else
        this.lastSelectedTick = 0;
      this.EnteredValue = this.ticks[this.lastSelectedTick];

      if (!this.StopTestVisible)
        return;
      // As with incrementing, a running test is restarted with the lower value.
      this.OnStart();
    }

    /// <summary>
    /// Performs necessary cleanups for this viewmodel, such as disposables subscriptions.
    /// </summary>
    public override void Cleanup()
    {
      // The result exists only after at least one start, and it receives the whole log before it
      // is saved.
      if (this.testResult != null)
      {
        this.testResult.ResultDescription = this.testResultsDescription;

        ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult( this.testResult );
      }

      // Removes the handler added while handling message 201.
      this.Module.DatapointReceived -= this.Module_DatapointReceived;
      base.Cleanup();
    }

    /// <summary>
    /// Handles any error messages that are sent down with send_message_error the result of a 203 test messsage.
    /// </summary>
    private void HandleSendMessageError( string[] subString )
    {
      // Field 2 holds the error code and field 3 its text, and an empty text becomes the generic
      // unknown-error message.
      int index = 2;
      string code = subString[index++];
      string text = subString[index++];
      if (string.IsNullOrEmpty( text ))
        text = Dorvodor.Hds.Plugin.Base.Properties.Resources.TestUnknownErrorMessage;
      this.ProgressText = code + ": " + text;
      this.TestAcceptingInput = true;
    }

    /// <summary>
    /// Gets the corresponding message that pertains to a send_response return value.
    /// </summary>
    /// <param name="status">The send_response return value.</param>
    private string GetReturnCodeStatus( int status )
    {
      // Maps the return code from message 217 to a message, and any code not listed gives
      // TestFailed.
      switch (status)
      {
        case 17:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.ServiceNotSupported;
        case 18:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.SubFunctionNotSupportedInvalidFormat;
        case 34:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.ConditionsNotCorrect;
        case 49:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.RequestOutOfRange;
        case 53:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.InvalidKey;
        case 54:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.ExceededNumberOfAttempts;
        case 55:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.RequiredTimeDelayNotExpired;
        case 120:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.ResponsePending;
        case 129:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.SchedulerFull;
        case 131:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.VoltageOutOfRange;
        case 133:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.ProgrammingFailure;
        case 137:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.DeviceTypeError;
        case 153:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.ReadyForDownload;
        case 227:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.DeviceControlLimitsExceeded;
        case 35:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.RoutineNotComplete;
        case 51:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.SecurityAccessDenied;
        case 126:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.SubFunctionNotSupportedInSession;
        case 19:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.IncorrectMessageLength;
        case 36:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.RequestSequenceError;
        case 65535:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.TestNoResponseFromECU;
        default:
          return Dorvodor.Hds.Plugin.Base.Properties.Resources.TestFailed;
      }
    }
    private bool IsCurrentValueDatapoint( DatapointModel model )
    {
      // Reads currentValueDatapoint, which message 300 sets before it calls this predicate.
      return model.Datapoint.Id == this.currentValueDatapoint.Id;
    }
  }
}
