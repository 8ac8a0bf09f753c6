/*
 * Runs a regeneration test screen for a module. A start-special-test message names the test
 * datapoint. The view model then subscribes to a fixed list of aftertreatment UDIs, wraps each one
 * the module has in a DatapointModel bound to a view property, and picks a diagram from the set it
 * found. After that, module messages arriving through ParseMessage and datapoint updates arriving
 * through Module_DatapointReceived drive ProgressText and the Start, Stop and Quit buttons, while
 * OnStart and OnStop send commands back. When a status datapoint exists, background threads poll
 * it until the routine turns active or inactive, and recording and the vehicle history entry
 * follow those changes. Cleanup gives the shared recording service back its datapoint list and
 * removes the event handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;

using CommonServiceLocator;

using GalaSoft.MvvmLight.Messaging;

using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base;
using Dorvodor.Hds.Plugin.Base.Model;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Generic.Model;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
  public class VisualDpfRegenerationViewModel : PluginViewModelBase
  {
    #region Fields

    /// <summary>
    /// Shared recording service taken from the service locator; HandleStartSpecialTestMessage
    /// replaces its datapoint list with this screen's datapoints and Cleanup puts the saved list
    /// back.
    /// </summary>
    private readonly IRecordingService    recordingService;

    /// <summary>
    /// First subscribed datapoint whose long description contains the status text or whose UDI is
    /// 3503. When it is set, start and stop are confirmed by polling it on a thread, and UpdateView
    /// sets the buttons from its text.
    /// </summary>
    private          IXvdsDatapoint       statusDatapoint;
    /// <summary>
    /// Outcome datapoint: the hydrocarbon switch status when the module has it and it was not
    /// already subscribed, otherwise the suspended regeneration status if subscribed; it can stay
    /// null.
    /// </summary>
    private          IXvdsDatapoint       resultsDatapoint;

    /// <summary>
    /// Each of these models is assigned only in SetupDatapointModels when the module has that UDI,
    /// so a null field means the reading is absent and its view property returns null.
    /// </summary>
    private DatapointModel aftFuelPressure;
    private DatapointModel defPressure;
    private DatapointModel dpfDifferentialPressure;
    private DatapointModel docInletPressure;
    private DatapointModel dpfInletPressure;
    private DatapointModel dpfOutletPressure;
    private DatapointModel defAirPressure;
    private DatapointModel aftFuelInjectorStatus;
    private DatapointModel aftFuelShutoffValveStatus;
    private DatapointModel aftIntakeO2;
    private DatapointModel defDosingValveCommandedPosition;
    private DatapointModel defLineHeater1Status;
    private DatapointModel defLineHeater2Status;
    private DatapointModel defLineHeater3Status;
    private DatapointModel defLineHeater3ToMeteringUnit;
    private DatapointModel defLineHeater4Status;
    private DatapointModel defLineHeater5Status;
    private DatapointModel defQuality;
    private DatapointModel defTankCoolantValveCommandedPosition;
    private DatapointModel defRevertingValvePosition;
    private DatapointModel defDosingUnitState;
    private DatapointModel defTankLevel;
    private DatapointModel exhaustGasTemp;
    private DatapointModel defTankTemperature;
    private DatapointModel docIntakeTemperature;
    private DatapointModel docOutletTemperature;
    private DatapointModel dpfIntakeTemp;
    private DatapointModel dpfOutletTemp;
    private DatapointModel scrIntakeTemp;
    private DatapointModel scrOutletTemp;
    private DatapointModel engineCoolantTemperature;
    private DatapointModel dpfSootLoad;
    private DatapointModel intakeNOx;
    private DatapointModel intakeNOxCorrected;
    private DatapointModel outletNOx;
    private DatapointModel outletNOxCorrected;
    private DatapointModel scrInletNOx;
    private DatapointModel fuelFlowRate;
    private DatapointModel defPump1DutyCycle;
    private DatapointModel adsPumpSpeed;

    /// <summary>
    /// Created only for module 1326; it supplies the start command string, the warning text and the
    /// precondition values.
    /// </summary>
    private DpfRegenTestModel   regenTestModel;
    /// <summary>
    /// Pack URI of the diagram; it starts at the full system image and GetDpfImage replaces it once
    /// the present datapoints are known.
    /// </summary>
    private string imagePath;
    /// <summary>
    /// Set as a side effect of the SCR outlet or DPF outlet getters: the English value minus 200,
    /// as text, so "950" gives "750".
    /// </summary>
    private string tailPipeTemperature;
    /// <summary>
    /// Log text appended by the handlers during a test; AddTestResultToVehicleHistory copies it
    /// into testResult and then clears it.
    /// </summary>
    private string testResultsDescription;
    /// <summary>
    /// UDIs asked of the module, built by SetupDpfUdis; those the module does not have are dropped
    /// by GetDatapointsByUdi.
    /// </summary>
    private int[] dpfUdiList;

    /// <summary>
    /// True while a polling thread runs; UpdateView returns early then, so datapoint updates do not
    /// overwrite the thread's button state.
    /// </summary>
    private bool waitThreadActive;
    /// <summary>
    /// Set once the routine is seen active, or by state 3 with no prompt on module 1475. Without a
    /// status datapoint it keeps Start disabled, and with one it decides whether in-between
    /// statuses are logged.
    /// </summary>
    private bool testStarted;
    /// <summary>
    /// Cleared when a failure message puts its own text in ProgressText, so that later status
    /// updates do not replace it; OnStart sets it again.
    /// </summary>
    private bool updateProgressText;
    /// <summary>
    /// Latched when the hydrocarbon switch reads ON, so that a later OFF stops the test only after
    /// an ON was seen.
    /// </summary>
    private bool monitorDPFSwitch;
    /// <summary>
    /// Set when the module sends an Abort through StartTest; OnStop then only aborts and sends no
    /// stop command.
    /// </summary>
    private bool handleAbortButton;
    private bool showDefSprayImage;

    /// <summary>
    /// Created on the first start and reused by later starts; when it exists, Cleanup stops the
    /// recording so the entry is written.
    /// </summary>
    private VehicleHistoryTestResult testResult;

    /// <summary>
    /// The recording service's datapoints before this screen replaced them; null until the first
    /// start message.
    /// </summary>
    private IList<IXvdsDatapoint> originalRecordingDatapoints;

    #endregion

    #region Constructors

    /// <summary>
    /// The datapoints are unknown until the start message arrives, so only the default image, the
    /// UDI list, an enabled Start button and the services are set here.
    /// </summary>
    public VisualDpfRegenerationViewModel()
    {
        MonitorDatapoints = new ObservableCollection<DatapointModel>();

        ProgressText = Resources.PressStartToBegin;

        imagePath = "pack://application:,,,/Dorvodor.Hds.Plugin.Generic;component/Images/DPF Regen Full System.png";
        SetupDpfUdis();
        StartTestEnabled = true;
        recordingService = ServiceLocator.Current.GetInstance<IRecordingService>();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Each read builds a new BitmapImage from imagePath, decoded at 420 pixels high; DelayCreation
    /// defers decoding until first use, and GetDpfImage raises the change notification after it
    /// changes the path.
    /// </summary>
    public object DpfImageSource
    {
      get
      {
        BitmapImage image = new BitmapImage();
        image.BeginInit();
        image.UriSource = new Uri(imagePath);
        image.DecodePixelHeight = 420;
        image.CacheOption = BitmapCacheOption.Default;
        image.CreateOptions = BitmapCreateOptions.DelayCreation;
        image.EndInit();
        return image;
      }
    }

    /// <summary>
    /// Set by SetupDatapointModels when SCR intake temperature, SCR outlet temperature or DEF tank
    /// temperature exists. The setter raises nothing, so HandleStartSpecialTestMessage notifies the
    /// view when it is true.
    /// </summary>
    public bool ScrSystemSupported { get; private set; }

    /// <summary>
    /// Set when AFT fuel pressure or AFT injector status exists; notified the same way as
    /// ScrSystemSupported.
    /// </summary>
    public bool AftInjectorSupported { get; private set; }

    /// <summary>
    /// True when ADS pump speed exists and false when DEF air pressure exists. Models are made in
    /// dpfUdiList order, so with both present ADS pump speed comes later and the result is true.
    /// </summary>
    public bool ShowLineHeater4 { get; private set; }

    /// <summary>
    /// Holds every model that was created, including those for UDIs with no matching property;
    /// datapoint updates and the recording list are drawn from it.
    /// </summary>
    public ObservableCollection<DatapointModel> MonitorDatapoints { get; private set; }

    /// <summary>
    ///? <para>Access to the ExhaustGasTemp property.</para>
    /// </summary>
    /// <value>The ExhaustGasTemp property.</value>
    public DatapointModel ExhaustGasTemp
    {
      get { return exhaustGasTemp;}
      private set { Set("ExhaustGasTemp", ref exhaustGasTemp, value); }
    }

    /// <summary>
    ///? <para>Access to the DpfIntakeTemp property.</para>
    /// </summary>
    /// <value>The DpfIntakeTemp property.</value>
    public DatapointModel DpfIntakeTemp
    {
      get { return dpfIntakeTemp; }
      private set { Set("DpfIntakeTemp", ref dpfIntakeTemp, value); }
    }

    /// <summary>
    ///? <para>Access to the DpfOutletTemp property.</para>
    /// </summary>
    /// <value>The DpfOutletTemp property.</value>
    public DatapointModel DpfOutletTemp
    {
      get
      {
        // With an SCR system but no SCR outlet model, the tail pipe value comes from the DPF
        // outlet reading. A value that is no integer parses as 0 and gives "-200".
        if(ScrSystemSupported && scrOutletTemp == null && dpfOutletTemp != null && !String.IsNullOrEmpty(dpfOutletTemp.EnglishValue))
        {
          int dpfOutTemp;

          Int32.TryParse(dpfOutletTemp.EnglishValue, out dpfOutTemp);
          // Example: an English value of "900" sets TailPipeTemperature to "700". The update
          // happens each time the view reads this property.
          TailPipeTemperature = (dpfOutTemp - 200).ToString();

        }
        return dpfOutletTemp;
      }
      private set { Set("DpfOutletTemp", ref dpfOutletTemp, value); }
    }

    public DatapointModel AftFuelPressure
    {
      get { return aftFuelPressure; }
      private set { Set("AftFuelPressure", ref aftFuelPressure, value); }
    }

    public DatapointModel AftFuelInjectorStatus
    {
      get { return aftFuelInjectorStatus; }
      private set { Set("AftFuelInjectorStatus", ref aftFuelInjectorStatus, value); }
    }

    public DatapointModel AftFuelShutoffValveStatus
    {
      get { return aftFuelShutoffValveStatus; }
      set { Set("AftFuelShutoffValveStatus", ref aftFuelShutoffValveStatus, value); }
    }

    public DatapointModel AftIntakeO2
    {
      get { return aftIntakeO2; }
      set { Set("AftIntakeO2", ref aftIntakeO2, value); }
    }

    public DatapointModel DpfSootLoad
    {
      get { return dpfSootLoad; }
      private set { Set("DpfSootLoad", ref dpfSootLoad, value); }
    }

    public DatapointModel DpfDifferentialPressure
    {
      get { return dpfDifferentialPressure; }
      private set { Set("DpfDifferentialPressure", ref dpfDifferentialPressure, value); }
    }

    public DatapointModel DocIntakeTemperature
    {
      get { return docIntakeTemperature; }
      private set { Set("DocIntakeTemperature", ref docIntakeTemperature, value); }
    }

    public DatapointModel DocOutletTemperature
    {
      get { return docOutletTemperature; }
      private set { Set("DocOutletTemperature", ref docOutletTemperature, value); }
    }

    public DatapointModel DocInletPressure
    {
      get { return docInletPressure; }
      set { Set("DocInletPressure", ref docInletPressure, value); }
    }

    public DatapointModel DpfInletPressure
    {
      get { return dpfInletPressure; }
      set { Set("DpfInletPressure", ref dpfInletPressure, value); }
    }

    public DatapointModel DpfOutletPressure
    {
      get { return dpfOutletPressure; }
      private set { Set("DpfOutletPressure", ref dpfOutletPressure, value); }
    }

    public DatapointModel DefPressure
    {
      get { return defPressure; }
      private set { Set("DefPressure", ref defPressure, value); }
    }

    public DatapointModel DefAirPressure
    {
      get { return defAirPressure; }
      set { Set("DefAirPressure", ref defAirPressure, value); }
    }

    public DatapointModel DefDosingValveCommandedPosition
    {
      get { return defDosingValveCommandedPosition; }
      private set { Set("DefDosingValveCommandedPosition", ref defDosingValveCommandedPosition, value); }
    }

    public DatapointModel ScrIntakeTemperature
    {
      get { return scrIntakeTemp; }
      private set { Set("ScrIntakeTemperature", ref scrIntakeTemp, value); }
    }

    public DatapointModel ScrOutletTemperature
    {
      get
      {
        // This path needs a non-null SCR outlet model while the DPF path needs a null one, so only
        // one of the two getters ever sets the tail pipe value.
        if(scrOutletTemp != null && !String.IsNullOrEmpty(scrOutletTemp.EnglishValue))
        {
          int scrOutTemp;

          Int32.TryParse(scrOutletTemp.EnglishValue, out scrOutTemp);
          // Example: "1000" sets "800"; as with the DPF getter, the value is refreshed only when
          // the view reads the property.
          TailPipeTemperature = (scrOutTemp - 200).ToString();
        }
        return scrOutletTemp;
      }
      private set { Set("ScrOutletTemperature", ref scrOutletTemp, value); }
    }

    public DatapointModel EngineCoolantTemperature
    {
      get { return engineCoolantTemperature; }
      set { Set("EngineCoolantTemperature", ref engineCoolantTemperature, value); }
    }

    public DatapointModel DefTankLevel
    {
      get { return defTankLevel; }
      private set { Set("DefTankLevel", ref defTankLevel, value); }
    }

    public DatapointModel DefTankTemperature
    {
      get { return defTankTemperature; }
      private set { Set("DefTankTemperature", ref defTankTemperature, value); }
    }

    public DatapointModel DefTankCoolantValveCommandedPosition
    {
      get { return defTankCoolantValveCommandedPosition; }
      private set { Set("DefTankCoolantValveCommandedPosition", ref defTankCoolantValveCommandedPosition, value); }
    }

    public DatapointModel DefRevertingValvePosition
    {
      get { return defRevertingValvePosition; }
      set { Set("DefRevertingValvePosition", ref defRevertingValvePosition, value); }
    }

    public DatapointModel DefDosingUnitState
    {
      get { return defDosingUnitState; }
      set { Set("DefDosingUnitState", ref defDosingUnitState, value); }
    }

    public DatapointModel DefQuality
    {
      get { return defQuality; }
      private set { Set("DefQuality", ref defQuality, value); }
    }

    public DatapointModel DefLineHeater1Status
    {
      get { return defLineHeater1Status; }
      private set { Set("DefLineHeater1Status", ref defLineHeater1Status, value); }
    }

    public DatapointModel DefLineHeater2Status
    {
      get { return defLineHeater2Status; }
      private set { Set("DefLineHeater2Status", ref defLineHeater2Status, value); }
    }

    public DatapointModel DefLineHeater3Status
    {
      get { return defLineHeater3Status; }
      private set { Set("DefLineHeater3Status", ref defLineHeater3Status, value); }
    }

    public DatapointModel DefLineHeater3ToMeteringUnit
    {
      get { return defLineHeater3ToMeteringUnit; }
      set { Set("DefLineHeater3ToMeteringUnit", ref defLineHeater3ToMeteringUnit, value); }
    }

    public DatapointModel DefLineHeater4Status
    {
      get { return defLineHeater4Status; }
      set { Set("DefLineHeater4Status", ref defLineHeater4Status, value); }
    }

    public DatapointModel DefLineHeater5Status
    {
      get { return defLineHeater5Status; }
      set { Set("DefLineHeater5Status", ref defLineHeater5Status, value); }
    }

    public DatapointModel IntakeNOx
    {
      get { return intakeNOx; }
      private set { Set("IntakeNOx", ref intakeNOx, value); }
    }

    public DatapointModel IntakeNOxCorrected
    {
      get { return intakeNOxCorrected; }
      private set { Set("IntakeNOxCorrected", ref intakeNOxCorrected, value); }
    }

    public DatapointModel OutletNOx
    {
      get { return outletNOx; }
      private set { Set("OutletNOx", ref outletNOx, value); }
    }

    public DatapointModel OutletNOxCorrected
    {
      get { return outletNOxCorrected; }
      private set { Set("OutletNOxCorrected", ref outletNOxCorrected, value); }
    }

    public DatapointModel ScrInletNOx
    {
      get { return scrInletNOx; }
      set { Set("ScrInletNOx", ref scrInletNOx, value); }
    }

    public DatapointModel FuelFlowRate
    {
      get { return fuelFlowRate; }
      private set { Set("FuelFlowRate", ref fuelFlowRate, value); }
    }

    public DatapointModel DefPump1DutyCycle
    {
      get { return defPump1DutyCycle; }
      private set { Set("DefPump1DutyCycle", ref defPump1DutyCycle, value); }
    }

    public DatapointModel AdsPumpSpeed
    {
      get { return adsPumpSpeed; }
      set { Set("AdsPumpSpeed", ref adsPumpSpeed, value); }
    }

    public string TailPipeTemperature
    {
      get { return tailPipeTemperature; }
      set { Set("TailPipeTemperature", ref tailPipeTemperature, value); }
    }

    public bool ShowDefSprayImage
    {
      get { return showDefSprayImage; }
      set { Set("ShowDefSprayImage", ref showDefSprayImage, value); }
    }

    #endregion

    #region PluginViewModelBase

    public override void ParseMessage(string[] fields)
    {
      // The first field holds a numeric command code; short.Parse throws on text, and commands not
      // listed here get no response.
      switch ((SrtMessageCommand)short.Parse(fields[0]))
      {
        case SrtMessageCommand.StartSpecialTest:
          HandleStartSpecialTestMessage(fields);
          break;
        case SrtMessageCommand.UpdateSuccess:
          HandleUpdateSuccess(fields);
          break;
        case SrtMessageCommand.UpdateFailure:
          HandleUpdateFailure(fields);
          break;
        case SrtMessageCommand.StartTest:
          // An Abort while Stop is hidden shows Stop and flags the abort, so that the next OnStop
          // calls OnAbort instead of sending a stop command.
          if(fields[1] == Resources.Abort && !StopTestVisible)
          {
            StartTestEnabled = true;
            StopTestVisible = true;
            handleAbortButton = true;
            QuitTestEnabled = false;
          }
          // Every StartTest message is acknowledged, whether or not it was an abort.
          Module.SendMessageResponse((short) TestCommand.OK,String.Empty);
          break;
        case SrtMessageCommand.PauseTest:
          // "1" enables Start; any other value disables it.
          StartTestEnabled = fields[1].Equals("1");
          Module.SendMessageResponse((short) TestCommand.OK, String.Empty);
          break;
        case SrtMessageCommand.SetStatus:
          ProgressText = fields[1];
          Module.SendMessageResponse((short) TestCommand.OK, String.Empty);
          break;
        case SrtMessageCommand.ClearStatus:
        // Neither of these commands changes state or sends a response.
        case SrtMessageCommand.RequestOptions:
          break;
      }
    }

    private void HandleUpdateFailure(string[] fields)
    {
      // With a results datapoint, ProgressText shows that datapoint's value and the log gets
      // either fields[3] or the stopped text. Without one, fields[3] itself becomes ProgressText.
      // Both paths end by stopping the recording.
      TestAcceptingInput = true;
      if(resultsDatapoint != null)
      {
        resultsDatapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
        ProgressText = Resources.RegenerationStatus + resultsDatapoint.Value;
        updateProgressText = false;
        if(fields.Length > 3)
        {
          short testCommandUpdate;

          // fields[2] is the failure type; if it does not parse it stays 0. A fail event logs the
          // stopped text instead of the module's fields[3] text.
          Int16.TryParse(fields[2], out testCommandUpdate);
          if(testCommandUpdate == (short) TestFailureType.FailEvent)
          {
            testResultsDescription += Resources.TestStopped + Environment.NewLine;
          }
          else
          {
            testResultsDescription += fields[3] + Environment.NewLine;
          }
        }
        else
        {
          testResultsDescription += Resources.TestStopped + Environment.NewLine;
        }
      }
      else
      {
        if(fields.Length > 3)
        {
          ProgressText = Resources.RegenerationStatus + fields[3];
          updateProgressText = false;
        }
        else
        {
          // Without detail text updateProgressText stays set, so with no results datapoint a later
          // status update in UpdateView can replace this message.
          ProgressText = Resources.RegenerationStatus + Resources.TestFailed;
        }
        testResultsDescription += ProgressText + Environment.NewLine;
      }
      StopRecording();
    }

    private void HandleUpdateSuccess(string[] fields)
    {
      // Module 1475 uses its own update layout, handled by the Belviria method.
      if(Module.ModuleId == 1475)
      {
        HandleUpdateSuccessForBelviria(fields);
        return;
      }

      // Without a status datapoint, success means the test is complete, so the text is logged and
      // recording stops here.
      if(statusDatapoint == null)
      {
        ProgressText = Datapoint.LongDescription + " " + Resources.TestCompleted;
        QuitTestEnabled = true;
        testResultsDescription += ProgressText + Environment.NewLine;
        StopRecording();
      }
      else if(regenTestModel != null)
      {
        // With both a status datapoint and the regen model, only a special-test echo changes the
        // text; completion comes later from the status datapoint.
        UpdateTestStatus(fields);
        QuitTestEnabled = true;
      }
      else
      {
        // Otherwise fields[1] is shown; recording is not stopped here and ends when the status is
        // seen inactive.
        if(fields.Length > 1)
        {
          ProgressText = Datapoint.LongDescription + " " + fields[1];
          QuitTestEnabled = true;
        }

      }
    }

    private void UpdateTestStatus(string[] fields)
    {
      if(fields.Length > 3)
      {
        int testCommand;

        // fields[3] is compared with the StartSpecialTest command code; if it does not parse it
        // becomes 0 and nothing changes.
        Int32.TryParse(fields[3], out testCommand);
        if(testCommand == (int) SrtMessageCommand.StartSpecialTest)
        {
          ProgressText = Resources.RunningStandardTest;
        }
      }
    }

    private void HandleUpdateSuccessForBelviria(string[] fields)
    {
      // fields[2] is a state code and fields[3] an optional prompt. Example: fields {"c","x","3"}
      // give state 3 and an empty prompt, so testStarted is set, the press-button prompt shows,
      // Stop shows and recording goes on.
      int index = 2;
      int updateState = 0;
      string userPrompt = string.Empty;
      bool stopRecording = true;

      if(index < fields.Length)
      {
        // int.Parse throws when the state field is not an integer; with fewer than three fields
        // the state stays 0 and means completed.
        updateState = int.Parse(fields[index++]);
      }

      // With fewer than four fields the prompt stays empty, and each case below fills in its own
      // default text.
      if(fields.Length >= 4)
      {
        userPrompt = fields[index++];
      }

      switch(updateState)
      {
        case 0:
          // Test Completed
          StartTestVisible = true;
          if(userPrompt.Length == 0)
          {
            userPrompt = Resources.TestCompleted;
          }
          break;

        // State 3 is the only state that keeps recording running and disables Quit.
        case 3:
          if(userPrompt.Length == 0)
          {
            testStarted = true;
            userPrompt = Resources.RegenPressButton;
            StopTestVisible = true;
          }
          stopRecording = false;
          QuitTestEnabled = false;
          break;
        // State 10 shows the received prompt as it is, possibly empty, and leaves Quit unchanged.
        case 10:
          StartTestVisible = true;
          break;
        case 16:
          // State 16 always shows the completed text and ignores any prompt sent with it.
          userPrompt = Resources.TestCompleted;
          StartTestVisible = true;
          QuitTestEnabled = true;
          break;
        default:
          // Quit is enabled only when the module sent no prompt of its own.
          if(string.IsNullOrEmpty(userPrompt))
          {
            userPrompt = Resources.TestCompleted;
            QuitTestEnabled = true;
          }
          break;
      }

      ProgressText = userPrompt;
      // Every state appends the prompt to the log, even when the prompt is empty.
      testResultsDescription += ProgressText + Environment.NewLine;

      if(stopRecording)
      {
        StopRecording();
      }
    }
    protected override void OnStart()
    {
      // Order matters. Preconditions are cleared, a warning may be shown, and the wait thread is
      // started or the in-progress text is set. The result object is created, recording starts
      // only when no status datapoint exists, and the start command is sent last.
      updateProgressText = true;
      if(regenTestModel != null && PluginBase.PreconditionViewModel != null)
      {
        PluginBase.PreconditionViewModel.Preconditions.Clear();
      }

      if(regenTestModel != null && !String.IsNullOrEmpty(regenTestModel.WarningText))
      {
        Messenger.Default.Send(
          new DialogMessage(regenTestModel.WarningText, null)
          {
            Icon = MessageBoxImage.Asterisk,
            Caption = Generic.Properties.Resources.Information,
          });
      }

      if(statusDatapoint != null)
      {
        StartTestEnabled = false;
        ProgressText = Resources.WaitingForTestToStart;
        // The thread starts before the command below is sent and polls for up to about 13 seconds,
        // watching for the active status the command is to bring about.
        Thread waitForActiveThread = new Thread(Thread_WaitForTestActive);
        waitForActiveThread.Start();
      }
      else
      {
        ProgressText = Resources.TestInProgress;
      }

      // The result object survives repeated starts, so a second run adds to the same entry until
      // StopRecording writes it.
      if(testResult == null)
      {
        testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
      }

      // With a status datapoint, logging and recording wait until Thread_WaitForTestActive sees
      // the routine active.
      if(statusDatapoint == null)
      {
        testResultsDescription += Datapoint.LongDescription + " " + Resources.Started + Environment.NewLine;
        StartRecording();
      }

      if(regenTestModel != null)
      {
        Module.SendMessageResponse((short) TestCommand.OK,regenTestModel.StartTestCommand);
      }
      else
      {
        // The default command is the StartTestButtonClicked code as decimal text, formatted by
        // "{0:d}".
        Module.SendMessageResponse((short) TestCommand.OK,
                                   string.Format("{0:d}", (int) TestCommand.StartTestButtonClicked));
      }
    }

    protected override void OnStop()
    {
      // After an abort request only the abort flag is set; no stop command is sent and nothing is
      // logged.
      if(handleAbortButton)
      {
        ProgressText = Resources.RoutineStopping;
        OnAbort();
        return;
      }

      Module.SendMessageResponse((short) TestCommand.OK,
                                 string.Format("{0:d}", (int) TestCommand.StopTest));
      testResultsDescription += Resources.TestStopped + Environment.NewLine;
      // With a status datapoint, the thread stops recording only once it confirms that the routine
      // is inactive.
      if(statusDatapoint != null)
      {
        Thread waitForInactiveThread = new Thread(Thread_WaitForTestInactive);
        waitForInactiveThread.Start();
      }
      else
      {
        testStarted = false;
        StopRecording();
      }
    }

    private void OnAbort()
    {
      // Sets the module's abort flag; Stop stays visible because it was shown when the abort
      // request arrived.
      Module.SetAbortFlag(true);
      StartTestVisible = true;
    }

    private void StartRecording()
    {
      // Records only when the service has datapoints and is not already recording, so a second
      // start leaves a running recording alone.
      if(recordingService.Datapoints?.Count > 0 && !recordingService.IsRecording)
      {
        recordingService.StartRecording(StartRecordingReason.Test);
      }
    }

    private void StopRecording()
    {
      // The history entry is written only when a recording was running; otherwise the log text
      // carries over into the next entry.
      if(recordingService.IsRecording)
      {
        recordingService.StopRecording();
        AddTestResultToVehicleHistory();
      }
    }

    private void AddTestResultToVehicleHistory()
    {
      if(testResult != null)
      {
        // Attaches the recording file and its length only when datapoints were recorded;
        // ElapsedTime is in milliseconds, so 90000 becomes a TimeSpan of 1.5 minutes.
        testResult.ResultDescription = testResultsDescription;
        if(recordingService.Datapoints?.Count > 0)
        {
          testResult.Recording = new VehicleHistoryRecording(recordingService.GetRecordingFileName(),
                                                             TimeSpan.FromMilliseconds(
                                                               recordingService.ElapsedTime));
        }

        ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
        // The log is cleared once the entry is stored, so the next run starts a fresh description
        // on the same result object.
        testResultsDescription = String.Empty;
      }
    }

    private void HandleStartSpecialTestMessage(string[] fields)
    {
      short fieldIndex = 2;
      // fields[2] holds the UDI of the test datapoint, and uint.Parse throws if it is not numeric.
      uint udi = uint.Parse(fields[fieldIndex++]);

      Datapoint = Module.CreateDatapoint(udi);
      Datapoint.UpdateDescriptions();
      // fields[3] must be an integer, or int.Parse throws; the index moves on past it.
      int.Parse(fields[fieldIndex++]);
      
      if(Module.ModuleId == 1326)
      {
        regenTestModel = new DpfRegenTestModel();
        regenTestModel.ParseFromStartMessage(Module,fields);
      }

      // The models must exist before the status, results and line heater checks below, which read
      // the properties they fill.
      DatapointsSubscribed = GetDatapointsByUdi();
      SetupDatapointModels();
      // Takes the first match in dpfUdiList order; the status text is compared in lower case.
      statusDatapoint = DatapointsSubscribed.FirstOrDefault(d =>
                                                              d.LongDescription.ToLower()
                                                                .Contains(Resources.StatusLowerCase) ||
                                                              d.Udi == 3503);
      if(statusDatapoint != null)
      {
        statusDatapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
        // "N/A" means no reading yet, so the prompt to press Start is shown instead of a status.
        ProgressText = statusDatapoint.Value != "N/A"
                         ? Resources.RegenerationStatus + statusDatapoint.Value
                         : Resources.PressStartToBegin;
      }

      GetResultsDatapoint();

      // The flags default to false and their setters raise nothing, so the view is told only when
      // they are true.
      if(AftInjectorSupported)
      {
        RaisePropertyChanged(() => AftInjectorSupported);
      }

      if(ScrSystemSupported)
      {
        RaisePropertyChanged(() => ScrSystemSupported);
      }

      if(ShowLineHeater4)
      {
        RaisePropertyChanged(() => ShowLineHeater4);
      }
      else if(DefLineHeater4Status != null)
      {
        // Without line heater 4 support the property is cleared so the view hides it, but its
        // model stays in MonitorDatapoints and keeps updating.
        DefLineHeater4Status = null;
      }

      if(AftFuelInjectorStatus != null && FuelFlowRate != null)
      {
        // When the injector status exists, the fuel flow property is cleared so only one of the
        // two is shown.
        FuelFlowRate = null;
      }

      if(DefDosingValveCommandedPosition != null && DefPump1DutyCycle != null)
      {
        // Likewise, the dosing valve position takes the place of the pump duty cycle.
        DefPump1DutyCycle = null;
      }

      if(DefAirPressure != null)
      {
        // With DEF air pressure present, heater 3 moves to the to-metering-unit slot, and heaters
        // 1 and 2 trade places only when both exist.
        DefLineHeater3ToMeteringUnit = DefLineHeater3Status;
        DefLineHeater3Status = null;
        DatapointModel swap = null;
        if(DefLineHeater1Status != null && DefLineHeater2Status != null)
        {
          swap = DefLineHeater1Status;
          DefLineHeater1Status = DefLineHeater2Status;
          DefLineHeater2Status = swap;
          swap = null;
        }
      }

      ServiceLocator.Current.GetInstance<IDatapointService>()
                    .SubscribeDatapoints(Module, DatapointsSubscribed);

      // Each update from the module runs through Module_DatapointReceived until Cleanup removes
      // the handler.
      Module.DatapointReceived += Module_DatapointReceived;

      GetDpfImage();
      UpdateView();

      // The soot check runs after UpdateView has set Start, so a No answer there leaves Start
      // disabled.
      if(Module.ModuleId == 1475)
      {
        CheckSootLoadValueForBelviriaEngines();
      }
      // On module 1326 regenTestModel was created above, so its precondition list can be read
      // here.
      if(Module.ModuleId == 1326 && regenTestModel.PreconditionValues.Count > 0 && PluginBase.PreconditionViewModel != null)
      {
        PluginBase.PreconditionViewModel.Preconditions = new ObservableCollection<ConditionalValueModel>(regenTestModel.PreconditionValues);
      }
      // The recording service is shared. The datapoints it had are kept here so that Cleanup can
      // put them back, and this screen's datapoints are recorded in the meantime. A later start
      // message keeps the list saved by the first.
      if(originalRecordingDatapoints == null)
      {
        originalRecordingDatapoints = recordingService.Datapoints;
      }
      // The recording now covers every monitored datapoint, including those with no matching view
      // property.
      recordingService.Datapoints = MonitorDatapoints.Select(o => o.Datapoint).ToList();
    }

    private void GetResultsDatapoint()
    {
      // When the module has the switch status but it is already subscribed, resultsDatapoint is
      // left as it was, which is null on the first start.
      IXvdsDatapoint dpfSwitchStatusDp = Module.GetDatapoint(Udi.DpfHydrocarbonSwitchStatus);
      if(dpfSwitchStatusDp != null)
      {
        if(DatapointsSubscribed.Find(d => d.Id == dpfSwitchStatusDp.Id) == null)
        {
          resultsDatapoint = dpfSwitchStatusDp;
          ServiceLocator.Current.GetInstance<IDatapointService>().SubscribeDatapoint(resultsDatapoint);
          DatapointsSubscribed.Add(resultsDatapoint);
        }
      }
      else
      {
        // Without the switch, the suspended regeneration status is used if it was among the
        // subscribed datapoints.
        resultsDatapoint = DatapointsSubscribed.FirstOrDefault(d => d.Udi == (int) Udi.SuspendedRegenerationStatus);
      }
    }

    private void CheckSootLoadValueForBelviriaEngines()
    {
      // A soot load at or below 0.5 asks the user to confirm the regeneration, and a No disables
      // Start. A value that is no number skips the question.
      if(DpfSootLoad != null)
      {
        DpfSootLoad.Datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
        float dpfSootLoadValue;
        if(float.TryParse(DpfSootLoad.Datapoint.Value, out dpfSootLoadValue))
        {
          if(dpfSootLoadValue <= 0.5)
          {
            MessageBoxResult result = MessageBoxResult.None;
            Messenger.Default.Send(
              new DialogMessage(Resources.BelviriaDPFRegenConfirmation, messageBoxResult => result = messageBoxResult)
              {
                Button = MessageBoxButton.YesNo,
                Caption = Generic.Properties.Resources.Question,
                Icon = MessageBoxImage.Question
              });
            // The result is read right after Send, so it holds the answer only if the receiver
            // calls the callback before Send returns; otherwise it stays None and Start stays
            // enabled.
            if(result == MessageBoxResult.No)
            {
              StartTestEnabled = false;
            }
          }
        }
      }
    }

    private List<IXvdsDatapoint> GetDatapointsByUdi()
    {
      // Keeps dpfUdiList order and drops UDIs for which the module returns null.
      return dpfUdiList.Select(udi => Module.GetDatapoint(udi)).Where(dp => dp != null).ToList();
    }

    private void SetupDatapointModels()
    {
      // Each subscribed datapoint gets a model in MonitorDatapoints, including UDIs with no case
      // below such as DpfSwitchSuspend and DefConcentration. The support flags are only ever set
      // here, never cleared.
      foreach(IXvdsDatapoint dp in DatapointsSubscribed)
      {
        dp.UpdateAttributes(DatapointAttributes.ValueWithUnits | DatapointAttributes.EnglishValue);
        dp.UpdateDescriptions();

        DatapointModel model = new DatapointModel(dp);
        switch((Udi) dp.Udi)
        {
          case Udi.ExhaustGasTemp:
            ExhaustGasTemp = model;
            break;
          case Udi.Aftertreatment1DpfIntakeTemperature:
            DpfIntakeTemp = model;
            break;
          case Udi.DpfOutletTemp:
            DpfOutletTemp = model;
            break;
          case Udi.DpfSootLoad:
            DpfSootLoad = model;
            break;
          case Udi.DocIntakeTemp:
            DocIntakeTemperature = model;
            break;
          case Udi.DocOutletTemp:
            DocOutletTemperature = model;
            break;
          case Udi.ScrIntakeTemp:
            ScrIntakeTemperature = model;
            ScrSystemSupported = true;
            break;
          case Udi.ScrOutletTemp:
            // The SCR outlet reading also needs its value and units, and the model is
            // refreshed at once so the first value shown includes them.
            dp.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
                    model.UpdateDatapointValue(dp);
            ScrOutletTemperature = model;
            ScrSystemSupported = true;
            break;
          case Udi.Aftertreatment1DpfDifferentialPressure:
            DpfDifferentialPressure = model;
            break;
          case Udi.DpfOutletPressure:
            DpfOutletPressure = model;
            break;
          case Udi.DefTankLevel:
            DefTankLevel = model;
            break;
          case Udi.DefTankTemp:
            DefTankTemperature = model;
            ScrSystemSupported = true;
            break;
          case Udi.DefQuality:
            DefQuality = model;
            break;
          case Udi.DefLineHeater1Status:
            DefLineHeater1Status = model;
            break;
          case Udi.DefLineHeater2Status:
            DefLineHeater2Status = model;
            break;
          case Udi.DefLineHeater3Status:
            DefLineHeater3Status = model;
            break;
          case Udi.DefLineHeater4Status:
            DefLineHeater4Status = model;
            break;
          case Udi.DefLineHeater5Status:
            DefLineHeater5Status = model;
            break;
          case Udi.DefTankCoolantValveCommandedPosition:
            DefTankCoolantValveCommandedPosition = model;
            break;
          case Udi.DefPressure:
            DefPressure = model;
            break;
          case Udi.IntakeNox:
            OutletNOx = model;
            break;
          case Udi.OutletNox:
            IntakeNOx = model;
            break;
          case Udi.AftFuelPressure:
            AftFuelPressure = model;
            AftInjectorSupported = true;
            break;
          case Udi.AftInjectorStatus:
            AftFuelInjectorStatus = model;
            AftInjectorSupported = true;
            break;
          case Udi.DefDosingValveCommandedPosition:
            DefDosingValveCommandedPosition = model;
            break;
          case Udi.DefRevertingValvePosition:
            DefRevertingValvePosition = model;
            break;
          case Udi.AftFuelShutoffValveStatus:
            AftFuelShutoffValveStatus = model;
            break;
          case Udi.DefDosingUnitState:
            DefDosingUnitState = model;
            break;
          case Udi.EngineCoolantTemperature:
            EngineCoolantTemperature = model;
            break;
          case Udi.FuelRate:
            FuelFlowRate = model;
            break;
          case Udi.DefPump1DutyCycle:
            DefPump1DutyCycle = model;
            break;
          case Udi.DocInletPressure:
            DocInletPressure = model;
            break;
          case Udi.DpfInletPressure:
            DpfInletPressure = model;
            break;
          case Udi.DefAirPressure:
            DefAirPressure = model;
            ShowLineHeater4 = false;
            break;
          case Udi.ScrInletNox:
            ScrInletNOx = model;
            break;
          case Udi.AdsPumpSpeed:
            AdsPumpSpeed = model;
            ShowLineHeater4 = true;
            break;
        }

        // The model is added after its property is set, and UpdateDatapoint loads the current
        // value into it.
        MonitorDatapoints.Add(model);
        model.UpdateDatapoint(dp);
      }
    }

    private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
    {
      // Updates are ignored while the vehicle is disconnected.
      if(Module.ConnectionStatus == ConnectionStatus.VehicleDisconnected)
      {
        return;
      }

      // The status datapoint is matched by reference; it updates the progress text and the buttons
      // but no model.
      if(e.Datapoint == statusDatapoint)
      {
        statusDatapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
        ProgressText = Resources.RegenerationStatus + e.Datapoint.Value;
        UpdateView();
      }
      else
      {
        DatapointModel existingDatapoint =
          MonitorDatapoints.FirstOrDefault(d => d.Datapoint.Id == e.Datapoint.Id);
        if(existingDatapoint != null)
        {
          existingDatapoint.UpdateDatapoint(e.Datapoint);
          // Only the four DEF signals that the spray check reads cause a new check.
          if(existingDatapoint.Udi == (int) Udi.DefPump1DutyCycle ||
             existingDatapoint.Udi == (int) Udi.DefDosingUnitState ||
             existingDatapoint.Udi == (int) Udi.DefPressure ||
             existingDatapoint.Udi == (int) Udi.DefDosingValveCommandedPosition)
          {
            CheckIfDefSprayCanBeDisplayed(existingDatapoint);
          }
        }

        // Runs on every non-status update; CheckIfRegenerationIsCompleteBySwitch ignores all
        // datapoints except the results one.
        if(resultsDatapoint != null && resultsDatapoint.Udi == (int) Udi.DpfHydrocarbonSwitchStatus)
        {
          CheckIfRegenerationIsCompleteBySwitch(e.Datapoint);
        }
      }
    }

    private void CheckIfRegenerationIsCompleteBySwitch(IXvdsDatapoint datapoint)
    {
      if(datapoint.Id != resultsDatapoint.Id)
      {
        return;
      }
        
      // The comparison is case-insensitive through ToUpper. Example: OFF, then ON, then OFF stops
      // the test once, on the third update; an OFF with no ON before it does nothing.
      if(datapoint.Value.ToUpper().Equals(Generic.Properties.Resources.OnUpperCase))
      {
        monitorDPFSwitch = true;
        ProgressText = Resources.TestInProgress;
      }

      if(monitorDPFSwitch && datapoint.Value.ToUpper().Equals(Generic.Properties.Resources.OffUpperCase))
      {
        monitorDPFSwitch = false;
        // The latch is cleared before OnStop, so repeated OFF readings call it only once.
        OnStop();
      }
    }

    private void UpdateView()
    {
      if(statusDatapoint != null)
      {
        // While a polling thread runs it owns the buttons, and it calls UpdateView itself when it
        // ends.
        if(waitThreadActive)
        {
          return;
        }

        statusDatapoint.UpdateAttributes(DatapointAttributes.Value);

        // An active routine shows Stop and disables Quit, so the screen cannot be left mid-test.
        if(IsActive())
        {
          StopTestVisible = true;
          if(!StartTestEnabled)
          {
            StartTestEnabled = true;
          }
          QuitTestEnabled = false;
        }
        else if(IsInactive())
        {
          // Test has completed
          testStarted = false;
          StartTestVisible = true;
          StartTestEnabled = true;
          QuitTestEnabled = true;
        }
        else
        {
          // A status that is neither active nor inactive disables Start and enables Quit.
          StartTestVisible = true;
          StartTestEnabled = false;
          QuitTestEnabled = true;
          // While testStarted is set, each such update appends a line, so one status can be logged
          // many times.
          if(testStarted && statusDatapoint.Value != "N/A")
          {
            testResultsDescription += Resources.RegenerationStatus + statusDatapoint.Value + Environment.NewLine;
          }
        }

        // update the regeneration status
        if(statusDatapoint.Value != "N/A" && resultsDatapoint == null && updateProgressText)
        {
          ProgressText = Resources.RegenerationStatus + statusDatapoint.Value;
        }
      }
      else
      {
        // Without a status datapoint, only testStarted decides Start; it is never set on this
        // path, so Start stays enabled.
        StartTestEnabled = !testStarted;
        StartTestVisible = true;
        QuitTestEnabled = true;
      }
    }

    private void GetDpfImage()
    {
      // The first matching branch wins: DEF air pressure takes precedence over ADS pump speed. The
      // last four branches cover every injector and SCR combination, so a path is always chosen.
      if(ScrSystemSupported && DefAirPressure != null)
      {
        imagePath = "pack://application:,,,/Dorvodor.Hds.Plugin.Generic;component/Images/DDEC10 - DPF Regen Full System.png";
      }
      else if(ScrSystemSupported && AdsPumpSpeed != null)
      {
        imagePath = "pack://application:,,,/Dorvodor.Hds.Plugin.Generic;component/Images/DDEC13 - DPF Regen Full System.png";
      }
      else if(AftInjectorSupported && ScrSystemSupported)
      {
        imagePath = "pack://application:,,,/Dorvodor.Hds.Plugin.Generic;component/Images/DPF Regen Full System.png";
      }
      else if(!AftInjectorSupported && !ScrSystemSupported)
      {
        imagePath = "pack://application:,,,/Dorvodor.Hds.Plugin.Generic;component/Images/DOC-DPF without Injector.png";
      }
      else if(!AftInjectorSupported && ScrSystemSupported)
      {
        imagePath = "pack://application:,,,/Dorvodor.Hds.Plugin.Generic;component/Images/DPF Regen Full System - No Hydocarbon.png";
      }
      else if (AftInjectorSupported && !ScrSystemSupported)
      {
        imagePath = "pack://application:,,,/Dorvodor.Hds.Plugin.Generic;component/Images/DOC-DPF with Injector.png";
      }

      RaisePropertyChanged(() => DpfImageSource);
    }

    private void SetupDpfUdis()
    {
      // Order matters: GetDatapointsByUdi keeps it, so it decides which datapoint becomes the
      // status datapoint and the order in which models and flags are set.
      dpfUdiList = new[]
                         {
                           (int) Udi.DpfSwitchSuspend, (int) Udi.ExhaustGasTemp, (int) Udi.Aftertreatment1DpfIntakeTemperature,
                           (int) Udi.DpfOutletTemp, (int) Udi.DocIntakeTemp, (int) Udi.ScrIntakeTemp,
                           (int) Udi.ScrOutletTemp, (int) Udi.DocOutletTemp,
                           (int) Udi.DpfSootLoad, (int) Udi.Aftertreatment1DpfDifferentialPressure, (int) Udi.DpfOutletPressure,
                           (int) Udi.DefTankLevel, (int) Udi.DefTankTemp, (int) Udi.DefQuality,
                           (int) Udi.DefLineHeater1Status, (int) Udi.DefLineHeater2Status, (int) Udi.DefLineHeater3Status,
                           (int) Udi.DefTankCoolantValveCommandedPosition, (int) Udi.AftInjectorStatus,
                           (int) Udi.DefDosingValveCommandedPosition, (int) Udi.DefPressure, (int) Udi.IntakeNox,
                           (int) Udi.OutletNox, (int) Udi.NetDiscreteInlet1, (int) Udi.NetDiscreteInlet2, (int) Udi.AftFuelPressure,
                           (int) Udi.DefRevertingValvePosition, (int) Udi.AftFuelShutoffValveStatus, (int) Udi.DefConcentration,
                           (int) Udi.DefDosingUnitState,
                           (int) Udi.EngineCoolantTemperature, (int) Udi.SuspendedRegenerationStatus, (int) Udi.FuelRate,
                           (int) Udi.DefPump1DutyCycle,
                           (int) Udi.DefLineHeater4Status, (int) Udi.DefLineHeater5Status, (int) Udi.DocInletPressure,
                           (int) Udi.DpfInletPressure, (int) Udi.DefAirPressure, (int) Udi.ScrInletNox,
                           (int) Udi.AdsPumpSpeed
                         };
    }

    /// <summary>
    /// Placeholder "--" values are skipped so the current image state stays as it is. The spray
    /// shows only when every DEF signal that is present indicates dosing, and a signal that is
    /// missing counts as satisfied; another signal still holding "--" counts as not dosing.
    /// </summary>
    private void CheckIfDefSprayCanBeDisplayed(DatapointModel datapoint)
    {
      if(datapoint.Datapoint.Value == "--")
      {
        return;
      }

      // The && operators stop at the first failing check. Example: a duty cycle of 0 hides the
      // spray without reading the other signals.
      ShowDefSprayImage = DefPump1DutyCycleValueInRange() &&
                          DefDosingStateValueInRange() &&
                          DefPressureValueInRange() &&
                          DefDosingValveCommandedPositionValueInRange();
    }

    private bool DefDosingValveCommandedPositionValueInRange()
    {
      if(DefDosingValveCommandedPosition == null)
      {
        return true;
      }

      // A percent unit, or a value with a unit after a space, is treated as a number, and any
      // value above 0 counts as open; text that is no number there (a two-word state) is not
      // open. Otherwise the text has to be OPEN or ON.
      if(DefDosingValveCommandedPosition.Datapoint.Units == "%" || DefDosingValveCommandedPosition.ValueWithUnit.Contains(" "))
      {
        // Example: a value of "25" with unit "%" counts as open, and "0" counts as closed.
        return DefDosingValveCommandedPosition.ValueWithUnit != "N/A" &&
               double.TryParse(DefDosingValveCommandedPosition.Datapoint.Value, out double position) && position > 0;
      }

      return DefDosingValveCommandedPosition.ValueWithUnit.ToUpper() == Generic.Properties.Resources.OpenUpperCase ||
             DefDosingValveCommandedPosition.ValueWithUnit.ToUpper() == Generic.Properties.Resources.OnUpperCase;
    }

    private bool DefPressureValueInRange()
    {
      if(DefPressure == null)
      {
        return true;
      }

      // The 45 limit is compared against the English-unit value, so it does not depend on which
      // units the user has chosen. A value that is no number yet ("--") is not in range.
      if(DefPressure != null && DefPressure.Datapoint.Value != "N/A" && double.TryParse(DefPressure.Datapoint.EnglishValue, out double pressure) && pressure > 45.0)
      {
        return true;
      }

      return false;
    }

    private bool DefDosingStateValueInRange()
    {
      if(DefDosingUnitState == null)
      {
        return true;
      }

      // With a percent unit, "N/A" counts as dosing and a number counts only when above 0.
      // Otherwise the lower-cased text must equal the dosing text.
      if(DefDosingUnitState.Datapoint?.Units == "%")
      {
        return DefDosingUnitState.Datapoint.Value == "N/A" ||
               double.TryParse(DefDosingUnitState.Datapoint.Value, out double state) && state > 0;
      }

      return DefDosingUnitState.ValueWithUnit.ToLower() == Generic.Properties.Resources.DosingLowerCase;
    }

    private bool DefPump1DutyCycleValueInRange()
    {
      if(DefPump1DutyCycle == null)
      {
        return true;
      }

      // Only a positive number counts; "N/A", "--" and "0" all leave the spray hidden.
      if(DefPump1DutyCycle != null && DefPump1DutyCycle.Datapoint.Value != "N/A" && double.TryParse(DefPump1DutyCycle.Datapoint.Value, out double dutyCycle) && dutyCycle > 0.0)
      {
        return true;
      }

      return false;
    }

    private bool IsActive()
    {
      // Equality with the active text, or containing the in-progress text, both in lower case;
      // false when no status datapoint exists.
      return statusDatapoint != null &&
             (statusDatapoint.Value.ToLower().Equals(Generic.Properties.Resources.ActiveLowerCase) ||
              statusDatapoint.Value.ToLower().Contains(Generic.Properties.Resources.InProgressLowerCase));
    }

    private bool IsInactive()
    {
      if(statusDatapoint != null)
      {
        // Compared after trim and lower case against three fixed English strings only.
        string textStatus = statusDatapoint.Value.Trim().ToLower();
        if(textStatus == "inactive" || textStatus == "not active" || textStatus == "test completed")
        {
          return true;
        }
      }

      return false;
    }

    private void Thread_WaitForTestActive()
    {
      // Both flags are set before polling, so UpdateView stays out and the screen cannot be left
      // while the thread waits.
      waitThreadActive = true;
      QuitTestEnabled = false;

      int testStatusCheck = 0;
      // Polls every 200 ms. The post-increment test allows 66 reads, so the wait lasts about 13.2
      // seconds when the routine never turns active.
      do
      {
        statusDatapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
        if(IsActive())
        {
          testStarted = true;
          break;
        }

        Thread.Sleep(200);
      } while(testStatusCheck++ < 65);

      // A last read after the loop decides the outcome, so an active status reached on the final
      // sleep still counts.
      statusDatapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);

      if(!IsActive())
      {
        if(resultsDatapoint == null && updateProgressText)
        {
          ProgressText = Resources.RoutineFailedStart;
        }

        // The pause keeps the failure text in view before UpdateView resets the buttons.
        Thread.Sleep(1500);
      }
      else
      {
        // The start is logged and recording begins only once the active status is confirmed.
        testResultsDescription += Datapoint.LongDescription + " " + Resources.Started + Environment.NewLine;
        StartRecording();
      }

      // Both flags are cleared before UpdateView, which would otherwise return at once.
      QuitTestEnabled = true;
      waitThreadActive = false;
      UpdateView();
    }

    private void Thread_WaitForTestInactive()
    {
      waitThreadActive = true;
      QuitTestEnabled = false;
      // The same polling pattern as the start thread, waiting up to about 13.2 seconds for an
      // inactive status.
      ProgressText = Resources.RoutineStopping;

      int testStatusCheck = 0;
      do
      {
        statusDatapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
        if(IsInactive())
        {
          break;
        }

        Thread.Sleep(200);
      } while(testStatusCheck++ < 65);

      statusDatapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);

      if(!IsInactive())
      {
        ProgressText = Resources.RoutineFailedStop;

        Thread.Sleep(1500);
      }
      else
      {
        StopRecording();
        // Start is disabled around the warning message and enabled again once Send returns.
        StartTestEnabled = false;
        Messenger.Default.Send(
          new DialogMessage(Resources.RegenStoppedWarning, null)
          {
            Icon = MessageBoxImage.Exclamation,
            Caption = Generic.Properties.Resources.Warning,
          });
        StartTestEnabled = true;
      }

      waitThreadActive = false;
      QuitTestEnabled = true;
      UpdateView();
    }

    public override void Cleanup()
    {
      // A test object that exists means a test was started, so a recording still running is
      // stopped and its history entry written.
      if(testResult != null)
      {
        StopRecording();
      }

      // Before a start message nothing was replaced and the service's list is left as it is.
      if(originalRecordingDatapoints != null)
      {
        recordingService.Datapoints = originalRecordingDatapoints;
      }
      // Removes the handler added by HandleStartSpecialTestMessage, so updates no longer reach
      // this screen.
      Module.DatapointReceived -= Module_DatapointReceived;
      base.Cleanup();
    }
    #endregion
  }
}
