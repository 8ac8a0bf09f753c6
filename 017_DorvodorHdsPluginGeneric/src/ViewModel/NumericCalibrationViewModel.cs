/*
 * Lets the user enter a new numeric value for one ECU calibration datapoint, check it against
 * minimum and maximum limits, and send it to the module. ParseMessage drives the flow. Message 201
 * creates and subscribes the datapoint, fills in the limits and the hex flag, and records the old
 * values. Message 206 records the new values in vehicle history and quits, and message 217 shows a
 * dialog and re-enables input. In between, OnStart runs CheckValue, which parses Value into
 * valueEcu and checks it with CheckBounds, and sends valueEcu only if both pass.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
  public class NumericCalibrationViewModel : PluginViewModelBase
  {
    /// <summary>
    /// Limit texts are "number units" in decimal mode, for example "200 revs/mi", or "0x"-prefixed
    /// hex once IsHex is on; CheckBounds parses both forms.
    /// </summary>
    private string minimumValue;
    private string maximumValue;
    private string errorMessage;
    private string calibrationName;
    private bool isHex;
    /// <summary>
    /// Written by CheckValue and sent by OnStart; it holds the decimal number even when the user
    /// typed hex.
    /// </summary>
    private double valueEcu;
    private string newValue = string.Empty;
    /// <summary>
    /// Created by message 201 with the old values; message 206 adds the new values and stores it.
    /// </summary>
    private VehicleHistoryChangeParameter changeParameter;

    public NumericCalibrationViewModel()
    {
      if (ViewModelBase.IsInDesignModeStatic)
      {
        MinimumValue = "200 revs/mi";
        MaximumValue = "700 revs/mi";
        Value = "500";
        ErrorMessage = "This is a super long error message to validate whether the TextWrapping configuration is able to handle super long message properly.";
      }
    }

    /// <summary>
    /// Reads and writes the same newValue field as Value, but raises only its own change
    /// notification and does not clear ErrorMessage.
    /// </summary>
    public string DatapointValue
    {
      get
      {
        return newValue;
      }
      set
      {
        this.Set<string>( ref newValue, value, false, "DatapointValue" );
      }
    }

    public string CalibrationName
    {
      get
      {
        return calibrationName;
      }
      set
      {
        this.Set<string>( ref calibrationName, value, false, "CalibrationName" );
      }
    }

    public string Value
    {
      get
      {
        return newValue;
      }
      set
      {
        // Every write clears the error, so a stale message disappears as soon as the entry
        // changes, including when UpdateView refreshes it.
        this.Set<string>( ref newValue, value, false, "Value" );
        ErrorMessage = string.Empty;
      }
    }

    public string MinimumValue
    {
      get
      {
        return minimumValue;
      }
      set
      {
        this.Set<string>( ref minimumValue, value, false, "MinimumValue" );
      }
    }

    public string MaximumValue
    {
      get
      {
        return maximumValue;
      }
      set
      {
        this.Set<string>( ref maximumValue, value, false, "MaximumValue" );
      }
    }

    public string ErrorMessage
    {
      get
      {
        return errorMessage;
      }
      set
      {
        this.Set<string>( ref errorMessage, value, false, "ErrorMessage" );
      }
    }

    public bool IsHex
    {
      get
      {
        return isHex;
      }
      set
      {
        // Set returns false when the flag is unchanged, so the limits are converted only on a real
        // switch and are never converted twice.
        if (!this.Set<bool>( ref isHex, value, false, "IsHex" ))
        {
          return;
        }

        if (value)
        {
          // int.Parse only accepts plain decimal text, so only the number before any units is
          // parsed, and "500" becomes "0x1F4".
          int limit = int.Parse( MaximumValue.Split( ' ' )[0] );
          MaximumValue = $"0x{limit:X}";
          limit = int.Parse( MinimumValue.Split( ' ' )[0] );
          MinimumValue = string.Format( "0x{0:X}", limit );
        }
        else
        {
          // Int32Converter accepts the "0x" prefix, so "0x1F4" becomes 500 and the limit is shown
          // as "500", without units.
          double limit = (double)(int)new Int32Converter().ConvertFromString( MaximumValue );
          MaximumValue = $"{limit}";
          limit = (double)(int)new Int32Converter().ConvertFromString( MinimumValue );
          MinimumValue = $"{limit}";
        }
      }
    }

    public override void ParseMessage( string[] fields )
    {
      // An empty message is ignored rather than reaching int.Parse.
      if (fields.Length == 0 || string.IsNullOrEmpty( fields[0] ))
      {
        return;
      }

      int fieldIndex = 0;

      switch (int.Parse( fields[fieldIndex++] ))
      {
        case 201:
          // Field 1 is skipped and field 2 is the datapoint id; fields 3 and 4 are parsed without
          // keeping the result, so fieldIndex is 5 when the limits are read.
          fieldIndex = 2;
          uint datapointId = uint.Parse( fields[fieldIndex++] );
          Datapoint = Module.CreateDatapoint( datapointId );
          Datapoint.UpdateDescriptions();

          CalibrationName = Datapoint.LongDescription;
          int.Parse( fields[fieldIndex++] );
          int.Parse( fields[fieldIndex++] );
          Datapoint.UpdateAttributes( (DatapointAttributes)13884 );
          // With 6 fields, the limits come from the datapoint and fields[5] is the hex flag; with
          // 7 fields, fields[5] and fields[6] are the limits and there is no flag; with 8 fields,
          // fields[7] is the flag.
          SetMinMaxLimits( Datapoint, ref fields, ref fieldIndex );

          // The flag is applied only after the limits are set, because the IsHex setter rewrites
          // them as hex.
          if (fieldIndex < fields.Length && int.TryParse( fields[fieldIndex], out int result ))
            IsHex = result != 0;

          this.Module.DatapointReceived += this.Module_DatapointReceived;
          this.Module.SubscribeDatapoints( new List<IXvdsDatapoint>()
          {
            Datapoint
          } );
          this.DatapointsSubscribed.Add( Datapoint );
          // Old values are captured here, before any new value is written, so the history entry
          // holds both sides of the change.
          this.changeParameter = new VehicleHistoryChangeParameter()
          {
            Description = Datapoint.LongDescription,
            EnglishOldValue = Datapoint.EnglishValue,
            EnglishUnits = Datapoint.EnglishUnits,
            MetricOldValue = Datapoint.MetricValue,
            MetricUnits = Datapoint.MetricUnits
          };

          DispatcherHelper.CheckBeginInvokeOnUI( () => this.UpdateView() );
          break;
        case 206:

          // Relies on message 201 having set Datapoint and changeParameter; the view is refreshed
          // first so the new values read from the datapoint are current.
          DispatcherHelper.CheckBeginInvokeOnUI( () =>
          {
            UpdateView();
            this.changeParameter.EnglishNewValue = this.Datapoint.EnglishValue;
            this.changeParameter.MetricNewValue = this.Datapoint.MetricValue;
            IVehicleHistoryStorageService vehicleHistoryStorageService = ServiceLocator.Current.GetInstance<IVehicleHistoryStorageService>();
            vehicleHistoryStorageService.AddChangeParameter( this.changeParameter );
            Messenger.Default.Send( new NotificationMessage( "Hide Busy Message" ) );
            OnQuit();
          } );
          break;
        case 217:

          // fieldIndex is 1 here: fields 1 to 3 are the dialog text, button and icon, and the
          // numbers are cast directly to the WPF message box enums.
          DispatcherHelper.CheckBeginInvokeOnUI( () =>
          {
            this.TestAcceptingInput = true;
            Messenger.Default.Send( new NotificationMessage( "Hide Busy Message" ) );
            string text = fields[fieldIndex++];
            int button = Convert.ToInt32( fields[fieldIndex++] );
            int icon = Convert.ToInt32( fields[fieldIndex++] );
            Messenger.Default.Send( new DialogMessage( text, null )
            {
              Button = (System.Windows.MessageBoxButton)button,
              Caption = global::Dorvodor.Hds.Plugin.Base.Properties.Resources.ParameterDetails,
              Icon = (System.Windows.MessageBoxImage)icon
            } );
          } );
          break;
      }
    }

    private void Module_DatapointReceived( object sender, DatapointReceivedEventArgs e )
    {
      // The module raises this event for every subscribed datapoint, so updates for other ids are
      // ignored.
      if (this.Datapoint.Id != e.Datapoint.Id)
      {
        return;
      }

      DispatcherHelper.CheckBeginInvokeOnUI( () => this.UpdateView() );
    }

    /// <summary>
    /// Sets the min and max limits for the parameter.
    /// </summary>
    /// <param name="datapoint">Datapoint for which the limits will be set.</param>
    /// <param name="subString">Message fields received</param>
    /// <param name="index">Last read index</param>
    private void SetMinMaxLimits( IXvdsDatapoint datapoint, ref string[] subString, ref int index )
    {
      string stringMin = string.Empty;
      string stringMax = string.Empty;

      // The field count decides whether the limits come from the datapoint or from the message.
      switch (subString.Length)
      {
        case 5:
        case 6:
          stringMin = datapoint.MinimumValue;
          stringMax = datapoint.MaximumValue;
          break;
        case 7:
        case 8:
          stringMin = subString[index++];
          stringMax = subString[index++];
          break;
      }

      // The invariant culture and the single space give text such as "200 revs/mi", which
      // CheckBounds splits at the first space and parses with the same culture.
      this.MinimumValue = string.Format( CultureInfo.InvariantCulture, "{0} {1}", double.Parse( stringMin ), this.Datapoint.Units );
      this.MaximumValue = string.Format( CultureInfo.InvariantCulture, "{0} {1}", double.Parse( stringMax ), this.Datapoint.Units );
    }

    /// <summary>
    /// Updates the UI for the ECU parameter.
    /// </summary>
    private void UpdateView()
    {
      // Attributes are refreshed before reading, and the module's unit setting chooses between the
      // English and metric value.
      this.Datapoint.UpdateAttributes( DatapointAttributes.MetricValue | DatapointAttributes.EnglishValue );

      if (this.Module.UnitType == global::Dorvodor.Xvds.UnitType.English)
        this.Value = this.Datapoint.EnglishValue;
      else
        this.Value = this.Datapoint.MetricValue;
    }

    private bool CheckBounds( double value )
    {
      // A missing or "N/A" limit means no bound check, so any parsed value passes.
      if (string.IsNullOrEmpty( this.MinimumValue ) || string.IsNullOrEmpty( this.MaximumValue )

        || (string.Compare( this.MinimumValue, "N/A", StringComparison.OrdinalIgnoreCase ) == 0 ||
        string.Compare( this.MaximumValue, "N/A", StringComparison.OrdinalIgnoreCase ) == 0))
        return true;

      double minimum;

      double maximum;

      try
      {
        if (this.IsHex)
        {
          // Hex limits are read after the two-character "0x" prefix, so "0x2BC" gives 700.
          minimum = (double)Convert.ToInt32( this.MinimumValue.Substring( 2, this.MinimumValue.Length - 2 ), 16 );
          maximum = (double)Convert.ToInt32( this.MaximumValue.Substring( 2, this.MaximumValue.Length - 2 ), 16 );
        }
        else
        {
          minimum = double.Parse( this.MinimumValue.Substring( 0, this.MinimumValue.IndexOf( ' ' ) ), NumberStyles.Float, CultureInfo.InvariantCulture );
          maximum = double.Parse( this.MaximumValue.Substring( 0, this.MaximumValue.IndexOf( ' ' ) ), NumberStyles.Float, CultureInfo.InvariantCulture );
        }
      }
      catch (FormatException)
      {
        // A limit that cannot be parsed makes the value count as out of range.
        return false;
      }

      return value >= minimum && value <= maximum;
    }

    /// <summary>
    /// Check if the format and validity of the enterd parameter value is correct.
    /// </summary>
    private bool CheckValue()
    {
      // In hex mode the whole entry must be hex digits, so "1F4" passes while "1G4" or "1F 4"
      // fails with IncorrectFormat.
      if (this.IsHex && !Regex.IsMatch( this.Value, "\\A\\b[0-9a-fA-F]+\\b\\Z" ))
      {
        this.ErrorMessage = global::Dorvodor.Hds.Plugin.Base.Properties.Resources.IncorrectFormat;

        return false;
      }

      if (this.IsHex)
      {
        try
        {
          if (this.Value.Contains( "0x" ))
            this.valueEcu = (double)Convert.ToInt32( this.Value.Substring( 2, this.Value.Length - 2 ), 16 );
          else
            this.valueEcu = (double)Convert.ToInt32( this.Value, 16 );
        }
        catch (OverflowException)
        {
          // Convert.ToInt32 throws OverflowException for more than eight hex digits, for example
          // "123456789", and that is reported as out of range.
          this.ErrorMessage = global::Dorvodor.Hds.Plugin.Base.Properties.Resources.OutOfRange;
          return false;
        }
      }
      else if (!double.TryParse( this.Value, out this.valueEcu ))
      {
        // Decimal entries are parsed with the current culture and stored directly in valueEcu.
        this.ErrorMessage = global::Dorvodor.Hds.Plugin.Base.Properties.Resources.IncorrectFormat;
        return false;
      }

      // With limits "200 revs/mi" and "700 revs/mi", an entry of "650" passes and "750" fails with
      // OutOfRange.
      if (!this.CheckBounds( this.valueEcu ))
      {
        this.ErrorMessage = global::Dorvodor.Hds.Plugin.Base.Properties.Resources.OutOfRange;
        return false;
      }

      this.ErrorMessage = string.Empty;
      return true;
    }

    protected override void OnStart()
    {
      // Nothing is sent unless CheckValue passes; on failure it has already set ErrorMessage.
      if (this.CheckValue())
      {
        // Input stays disabled and the busy message stays up until message 206 or 217 arrives, and
        // each of them hides it.
        this.TestAcceptingInput = false;
        Messenger.Default.Send<NotificationMessage<string>>( new NotificationMessage<string>( global::Dorvodor.Hds.Plugin.Base.Properties.Resources.UpdatingParameterValue, "Show Busy Message" ) );
        // The TestCommand value is written as an integer with "d", followed by valueEcu, and each
        // part ends with "§".
        this.Module.SendMessageResponse( (short)0, string.Format( "{0:d}§{1}§", TestCommand.StartTestButtonClicked, this.valueEcu ) );
      }
    }

    /// <summary>
    /// Performs necessary cleanups for this viewmodel, such as disposables subscriptions.
    /// </summary>
    public override void Cleanup()
    {
      // Removes the handler added by message 201, so the module no longer calls into this view
      // model after it is closed.
      this.Module.DatapointReceived -= this.Module_DatapointReceived;
      base.Cleanup();
    }
  }
}
