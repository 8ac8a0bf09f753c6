/*
 * Drives the wheel-sensor orientation spin test as a WPF view model. A start message from the
 * module, handled by ParseMessage and HandleStartTest, supplies the wheel speed datapoints and
 * sensor count, identifies the ECU family and picks the layout, images and lift-axle options. The
 * technician's ECU direction and lift-axle choices, made through the two relay commands and
 * SelectedLiftAxleOption, run SetupWheelValues. That method gives each of the six SensorModel
 * wheels a sensor port, a spin order and the datapoint behind that port. OnStart then subscribes
 * the datapoints, and Module_DatapointReceived walks a WaitingForSpeed/WaitingForZero state
 * machine one spin order per correct wheel until Successful or Error. The text gathered in
 * testResultsDescription is written to vehicle history in Cleanup, and the start message,
 * direction choice and OnStart must come in that order.
 */
namespace Dorvodor.Hds.Plugin.MirabexAir.ViewModel
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using CommonServiceLocator;
  using GalaSoft.MvvmLight;
  using GalaSoft.MvvmLight.Command;
  using GalaSoft.MvvmLight.Threading;
  using Dorvodor.Hds.Common.Entities;
  using Dorvodor.Hds.Plugin.Base.ViewModel;
  using Dorvodor.Hds.Plugin.MirabexAir.Entities;
  using Dorvodor.Hds.Plugin.MirabexAir.Model;
  using Dorvodor.Hds.Plugin.MirabexAir.Properties;
  using Dorvodor.VehicleHistory.Data;
  using Dorvodor.Xvds;

  /// <summary>
  /// Sensor orientation view model.
  /// This view model class basically manages the orientation part of the spin test for the MIRABEX plugins.
  /// </summary>
  public class SensorOrientationViewModel : PluginViewModelBase
  {
    /// <summary>
    /// The command id that starts the test.
    /// </summary>
    private const int StartTestCommand = 201;

    /// <summary>
    /// The command id sent back when the test is started.
    /// </summary>
    private const int ResponseCommand = 207;

    /// <summary>
    /// The UDI of the datapoint that identifies the ECU type.
    /// </summary>
    private const uint IdentificationUdi = 1;

    /// <summary>
    /// The black wheel resource path.
    /// </summary>
    private const string PathWheelBlack = "pack://application:,,,/Dorvodor.HDS.Plugin.MirabexAir;component/Images/TruckTire2_black.png";

    /// <summary>
    /// The ECU image resource path of the rear facing cable when in 4 sensor configuration.
    /// </summary>
    private const string PathEcuRearFacing4S = "pack://application:,,,/Dorvodor.HDS.Plugin.MirabexAir;component/Images/EcuRearFacing4S.png";

    /// <summary>
    /// The ECU image resource path of the rear facing cable when in 2 sensor configuration.
    /// </summary>
    private const string PathEcuRearFacing2S = "pack://application:,,,/Dorvodor.HDS.Plugin.MirabexAir;component/Images/EcuRearFacing2S.png";

    /// <summary>
    /// The ECU image resource path of the front facing cable when in 4 sensor configuration.
    /// </summary>
    private const string PathEcuFrontFacing4S = "pack://application:,,,/Dorvodor.HDS.Plugin.MirabexAir;component/Images/EcuFrontFacing4S.png";

    /// <summary>
    /// The ECU image resource path of the front facing cable when in 2 sensor configuration.
    /// </summary>
    private const string PathEcuFrontFacing2S = "pack://application:,,,/Dorvodor.HDS.Plugin.MirabexAir;component/Images/EcuFrontFacing2S.png";

    /// <summary>
    /// The ECU image resource path of the front facing cable when in TcsIII with front lift axle and no axle up.
    /// </summary>
    private const string PathEcuTcsIIINoneFront4S = "pack://application:,,,/Dorvodor.HDS.Plugin.MirabexAir;component/Images/TcsIIINoneFront4S.png";

    /// <summary>
    /// The ECU image resource path of the front facing cable when in TcsIII with front lift axle and front axle up.
    /// </summary>
    private const string PathEcuTcsIIIFrontFront4S = "pack://application:,,,/Dorvodor.HDS.Plugin.MirabexAir;component/Images/TcsIIIFrontFront4S.png";

    /// <summary>
    /// The ECU image resource path of the front facing cable when in TcsIII with front lift axle and rear axle up.
    /// </summary>
    private const string PathEcuTcsIIIRearFront4S = "pack://application:,,,/Dorvodor.HDS.Plugin.MirabexAir;component/Images/TcsIIIRearFront4S.png";

    /// <summary>
    /// The ECU image resource path of the rear facing cable when in TcsIII with rear lift axle and no axle up.
    /// </summary>
    private const string PathEcuTcsIIINoneRear4S = "pack://application:,,,/Dorvodor.HDS.Plugin.MirabexAir;component/Images/TcsIIINoneRear4S.png";

    /// <summary>
    /// The ECU image resource path of the rear facing cable when in TcsIII with rear lift axle and front axle up.
    /// </summary>
    private const string PathEcuTcsIIIFrontRear4S = "pack://application:,,,/Dorvodor.HDS.Plugin.MirabexAir;component/Images/TcsIIIFrontRear4S.png";

    /// <summary>
    /// The ECU image resource path of the rear facing cable when in TcsIII with rear lift axle and rear axle up.
    /// </summary>
    private const string PathEcuTcsIIIRearRear4S = "pack://application:,,,/Dorvodor.HDS.Plugin.MirabexAir;component/Images/TcsIIIRearRear4S.png";

    /// <summary>
    /// The ECU image resource path of the front facing cable when in TcsIII 2 Sensor Config.
    /// </summary>
    private const string PathEcuTcsIIIFront2S = "pack://application:,,,/Dorvodor.HDS.Plugin.MirabexAir;component/Images/TcsIIIFront2S.png";

    /// <summary>
    /// The ECU image resource path of the rear facing cable when in TcsIII 2 Sensor Config.
    /// </summary>
    private const string PathEcuTcsIIIRear2S = "pack://application:,,,/Dorvodor.HDS.Plugin.MirabexAir;component/Images/TcsIIIRear2S.png";
    #region BackingFields
    /// <summary>
    /// The backing variable for the command to indicate front facing ecu was selected.
    /// </summary>
    private RelayCommand frontEcuSelectedCommand;

    /// <summary>
    /// The backing variable for the command to indicate rear facing ecu was selected.
    /// </summary>
    private RelayCommand rearEcuSelectedCommand;

    /// <summary>
    /// The backing variable enabling and disabling the ui for front facing ecu.
    /// </summary>
    private bool frontFacingEcuEnabled;

    /// <summary>
    /// The backing variable to manage visibility of the ui for the front facing ecu.
    /// </summary>
    private bool frontFacingEcuVisible;

    /// <summary>
    /// The backing variable enabling and disabling the ui for rear facing ecu.
    /// </summary>
    private bool rearFacingEcuEnabled;

    /// <summary>
    /// The backing variable to manage visibility of the ui for the rear facing ecu.
    /// </summary>
    private bool rearFacingEcuVisible;

    /// <summary>
    /// The backing variable to control whether the lift axle visible or not.
    /// </summary>
    private bool liftAxleVisible;

    /// <summary>
    /// The backing variabe for the 4s sensor color or 2s sensor color image.
    /// </summary>
    private string frontEcuImage;

    /// <summary>
    /// The backing variabe for the 4s sensor color or 2s sensor color image.
    /// </summary>
    private string rearEcuImage;

    /// <summary>
    /// The backing variable for the test result description.
    /// </summary>
    private string testResultsDescription;

    /// <summary>
    /// Backing variable for the Test running on the currently selected truck.
    /// </summary>
    private int testId;

    /// <summary>
    /// Backing variable for the number of sensors on the currenly selected truck.
    /// </summary>
    private int numberOfSensors;

    /// <summary>
    /// List of datapoints for the wheels to be spun with sensors.
    /// </summary>
    private List<IXvdsDatapoint> wheelDatapoints;

    /// <summary>
    /// Variable to hold the current state of the test.
    /// </summary>
    private TestState currentTestState;

    /// <summary>
    /// The current step of the spin wheel test that is running.
    /// </summary>
    private int currentStep;

    /// <summary>
    /// The datapoint for the wheel that should be spun during this test step.
    /// </summary>
    private IXvdsDatapoint datapointOfWheelToSpin;

    /// <summary>
    /// Whether the lift axle has been selected as Front or not.
    /// </summary>
    private string selectedLiftAxle;

    /// <summary>
    /// Cache check needed later to reset the view.
    /// </summary>
    private bool liftAxleSelectionEnabled;

    /// <summary>
    /// Cache to whether extended axle info is valid or not
    /// </summary>
    private bool liftAxleVisibleTcsIII;
    #endregion

    /// <summary>
    /// Whether TCS3
    /// </summary>
    private bool isTcsIII;

    /// <summary>
    /// Refernece to the test result so the saved state can be updated during the rest.
    /// </summary>
    private VehicleHistoryTestResult testResult;

    /// <summary>
    /// Whether each wheel datapoint, by id, currently reads as not spinning.
    /// </summary>
    private Dictionary<uint, bool> wheelsZeroed = new Dictionary<uint, bool>();

    /// <summary>
    /// The wheel datapoints by the sensor port they are connected to.
    /// </summary>
    private SortedList<SensorPort, IXvdsDatapoint> wheelPortDatapoints = new SortedList<SensorPort, IXvdsDatapoint>();

    /// <summary>
    /// Initializes a new instance of the <see cref="SensorOrientationViewModel"/> class.
    /// </summary>
    public SensorOrientationViewModel()
    {
      // The lists must exist before InitializeWheels runs, because it adds the six wheel models to
      // Wheels.
      this.wheelDatapoints = new List<IXvdsDatapoint>();
      this.Wheels = new ObservableCollection<SensorModel>();
      this.LiftAxleSelectionOptions = new ObservableCollection<string>();

      this.InitializeWheels();

      // Until a start message arrives, both ECU options show the 4-sensor images and the lift-axle
      // selector is shown and enabled; HandleStartTest replaces these once it knows the sensor
      // count and ECU family.
      this.FrontFacingEcuVisible = true;
      this.RearFacingEcuVisible = true;
      this.RearEcuImage = PathEcuRearFacing4S;
      this.FrontEcuImage = PathEcuFrontFacing4S;
      this.LiftAxleVisible = true;
      this.LiftAxleSelectionEnabled = true;

      this.ProgressText = Resources.SelectEcuDirection;

      // In the designer no module sends a start message, so the dispatcher helper is set up here
      // and sample lift-axle options, images and text are filled in for the layout preview.
      if (ViewModelBase.IsInDesignModeStatic)
      {
        DispatcherHelper.Initialize();

        this.LiftAxleSelectionOptions = new ObservableCollection<string> { Resources.FrontLiftAxle, Resources.RearLiftAxle };
        this.SelectedLiftAxleOption = Resources.RearLiftAxle;
        this.FrontFacingEcuVisible = true;
        this.RearFacingEcuVisible = true;
        this.RearEcuImage = PathEcuRearFacing2S;
        this.FrontEcuImage = PathEcuFrontFacing4S;
        this.LiftAxleVisible = true;

        this.ProgressText = "Just to show something";
      }
    }

    #region Properties
    /// <summary>
    /// Gets or sets the sensor for the drop axle right wheel.
    /// </summary>
    /// <value>The sensor for the drop axle right wheel.</value>
    public SensorModel DropAxleRightSensor { get; set; }

    /// <summary>
    /// Gets or sets the sensor for the drop axle left wheel.
    /// </summary>
    /// <value>The sensor for the drop axle left wheel.</value>
    public SensorModel DropAxleLeftSensor { get; set; }

    /// <summary>
    /// Gets or sets the sensor for the front axle right wheel.
    /// </summary>
    /// <value>The sensor for the front axle right wheel.</value>
    public SensorModel FrontAxleRightSensor { get; set; }

    /// <summary>
    /// Gets or sets the sensor for the front axle left wheel.
    /// </summary>
    /// <value>The sensor for the front axle left wheel.</value>
    public SensorModel FrontAxleLeftSensor { get; set; }

    /// <summary>
    /// Gets or sets the sensor for the rear axle right wheel.
    /// </summary>
    /// <value>The sensor for the rear axle right wheel.</value>
    public SensorModel RearAxleRightSensor { get; set; }

    /// <summary>
    /// Gets or sets the sensor for the rear axle left wheel.
    /// </summary>
    /// <value>The sensor for the rear axle left wheel.</value>
    public SensorModel RearAxleLeftSensor { get; set; }

    /// <summary>
    /// Gets or sets the wheels as an observable list so as to be accesses by ListView component.
    /// </summary>
    public ObservableCollection<SensorModel> Wheels { get; set; }

    /// <summary>
    ///  Gets/sets the possible options to select front axle or rear axle as lift axle.
    /// </summary>
    public ObservableCollection<string> LiftAxleSelectionOptions { get; set; }

    /// <summary>
    ///  Gets/sets whether front axle or rear axle has been selected as lift axle.
    /// </summary>
    public string SelectedLiftAxleOption
    {
      get { return this.selectedLiftAxle; }
      set
      {
        // The wheel statuses are cleared and the layout rebuilt on every assignment, even one that
        // keeps the same value, since Set only decides whether a change notification is raised.
        // UpdateScreenLayout reruns SetupWheelValues, so changing the lift axle remaps which
        // wheels are spun and in which order.
        this.Set(ref this.selectedLiftAxle, value);
        this.ResetWheelStatuses();
        this.UpdateScreenLayout();
      }
    }

    /// <summary>
    /// Indicates whether or not lift axle visible for TCS III configuration.
    /// </summary>
    public bool LiftAxleVisibleTcsIII
    {
      get { return this.liftAxleVisibleTcsIII; }
      set { this.Set(ref this.liftAxleVisibleTcsIII, value); }
    }

    /// <summary>
    /// Indicates whether or not the Lift Axle ability is enabled within the interface.
    /// </summary>
    public bool LiftAxleSelectionEnabled
    {
      get { return this.liftAxleSelectionEnabled; }
      set { this.Set(ref this.liftAxleSelectionEnabled, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether there are 4 sensor config or not.
    /// </summary>
    public bool FourSensorConfig { get; set; }

    /// <summary>
    /// Indicates whether or not the front facing ecu option is enabled
    /// </summary>
    public bool FrontFacingEcuEnabled
    {
      get { return this.frontFacingEcuEnabled; }
      set { this.Set(ref this.frontFacingEcuEnabled, value); }
    }

    /// <summary>
    /// Indicates whether or not the front facing ecu option is visible
    /// </summary>
    public bool FrontFacingEcuVisible
    {
      get { return this.frontFacingEcuVisible; }
      set { this.Set(ref this.frontFacingEcuVisible, value); }
    }

    /// <summary>
    ///  Gets/sets whether rear facing ecu option is enabled
    /// </summary>
    public bool RearFacingEcuEnabled
    {
      get { return this.rearFacingEcuEnabled; }
      set { this.Set(ref this.rearFacingEcuEnabled, value); }
    }

    /// <summary>
    ///  Gets/sets whether rear facing ecu option is visible
    /// </summary>
    public bool RearFacingEcuVisible
    {
      get { return this.rearFacingEcuVisible; }
      set { this.Set(ref this.rearFacingEcuVisible, value); }
    }

    /// <summary>
    /// Gets/sets whether lift axle is visible or not.
    /// </summary>
    public bool LiftAxleVisible
    {
      get { return this.liftAxleVisible; }
      set { this.Set(ref this.liftAxleVisible, value); }
    }

    /// <summary>
    /// Indicates whether the test runs with a lift axle in 4 sensor config.
    /// </summary>
    private bool isLiftAxle;

    /// <summary>
    /// Indicates whether the front or rear facing ecu has been selected.
    /// </summary>
    private bool frontFacing;

    /// <summary>
    /// Indicates whether a selection has been made yet.
    /// </summary>
    private bool sensorDirectionSelected;

    /// <summary>
    /// Gets or sets the image for the front facing ecu.
    /// </summary>
    /// <value>The front ecu image.</value>
    public string FrontEcuImage
    {
      get { return this.frontEcuImage; }
      set { this.Set(ref this.frontEcuImage, value); }
    }

    /// <summary>
    /// Gets or sets the image for the Rear facing ecu.
    /// </summary>
    /// <value>The Rear ecu image.</value>
    public string RearEcuImage
    {
      get { return this.rearEcuImage; }
      set { this.Set(ref this.rearEcuImage, value); }
    }

    /// <summary>
    /// Gets the command that triggers the condition where front facing ecu
    /// from the 4 sensor config or 2 sensor config was selected.
    /// </summary>
    /// <value>The command.</value>
    public RelayCommand FrontEcuSelectedCommand
    {
      get
      {
        // Created on first access and then cached, so the view binds to one command instance for
        // the life of the view model.
        return this.frontEcuSelectedCommand
               ?? (this.frontEcuSelectedCommand =
                   new RelayCommand(this.OnFrontEcuSelected, false));
      }
    }

    /// <summary>
    /// Gets the command that triggers the condition where rear facing ecu
    /// from the 4 sensor config or 2 sensor config was selected.
    /// </summary>
    /// <value>The command.</value>
    public RelayCommand RearEcuSelectedCommand
    {
      get
      {
        return this.rearEcuSelectedCommand
               ?? (this.rearEcuSelectedCommand =
                   new RelayCommand(this.OnRearEcuSelected, false));
      }
    }
    #endregion

    #region Command Invocation Handlers
    /// <summary>
    /// Invoked when the front facing ecu option has been selected.
    /// </summary>
    private void OnFrontEcuSelected()
    {
      // The text is rebuilt from empty. The lift-axle line appears only for the configurations
      // that offer a lift-axle choice: a TcsIII ECU with four sensors, or another ECU running the
      // lift-axle test.
      this.ProgressText = string.Empty;
      if ((isTcsIII && FourSensorConfig) || (!isTcsIII && isLiftAxle))
      {
        this.ProgressText = string.Format(Resources.LiftAxlePositionIs, this.selectedLiftAxle) + Environment.NewLine;
      }
      this.ProgressText += Resources.FrontFacingSelected;
      // frontFacing decides every port assignment in the SetupWheelFor methods, so it is set
      // before SetupWheelValues remaps the wheels.
      this.frontFacing = true;

      this.sensorDirectionSelected = true;
      // Choosing a direction is what enables Start; HandleStartTest leaves it disabled until then.
      this.StartTestEnabled = true;
      this.SetupWheelValues();

      // After a finished run the wheels still show the last run's colours and speeds, so they are
      // cleared here and a new direction starts from a plain picture. The state itself stays Error
      // or Successful until OnStart.
      if (this.currentTestState == TestState.Error || this.currentTestState == TestState.Successful)
      {
        this.ResetWheelStatuses();
      }
    }

    /// <summary>
    /// Invoked when the rear facing ecu option has been selected.
    /// </summary>
    private void OnRearEcuSelected()
    {
      this.ProgressText = string.Empty;
      if ((isTcsIII && FourSensorConfig) || (!isTcsIII && isLiftAxle))
      {
        this.ProgressText = string.Format(Resources.LiftAxlePositionIs, this.selectedLiftAxle) + Environment.NewLine;
      }
      this.ProgressText += Resources.RearFacingSelected;
      // Same as the front handler but with frontFacing false, which swaps the left and right port
      // pairs in the SetupWheelFor methods.
      this.frontFacing = false;

      this.sensorDirectionSelected = true;
      this.StartTestEnabled = true;
      this.SetupWheelValues();

      if (this.currentTestState == TestState.Error || this.currentTestState == TestState.Successful)
      {
        this.ResetWheelStatuses();
      }
   }
    #endregion

    #region Wheel Modelling
    /// <summary>
    /// Initializes the wheels.
    /// </summary>
    private void InitializeWheels()
    {
      // All six positions are created up front with no port and no spin order; SetupWheelValues
      // later decides which of them take part. SetLiftAxleVisible hides the drop-axle pair when no
      // lift axle is tested. Right-hand wheels are built with TopText true and left-hand ones with
      // false.
      this.DropAxleRightSensor = new SensorModel
      {
        SpeedText = Resources.Less7RPM,
        WheelImage = PathWheelBlack,
        SensorState = SensorState.Normal,
        WheelSensorPort = SensorPort.None,
        IsPresent = true,
        WheelPositioning = WheelPosition.DropAxleRight,
        TopText = true
      };
      this.Wheels.Add(this.DropAxleRightSensor);

      this.DropAxleLeftSensor = new SensorModel
      {
        SpeedText = Resources.Less7RPM,
        WheelImage = PathWheelBlack,
        SensorState = SensorState.Normal,
        WheelSensorPort = SensorPort.None,
        IsPresent = true,
        WheelPositioning = WheelPosition.DropAxleLeft,
        TopText = false
      };
      this.Wheels.Add(this.DropAxleLeftSensor);

      this.FrontAxleRightSensor = new SensorModel
      {
        SpeedText = Resources.Less7RPM,
        WheelImage = PathWheelBlack,
        SensorState = SensorState.Normal,
        WheelSensorPort = SensorPort.None,
        IsPresent = true,
        WheelPositioning = WheelPosition.FrontAxleRight,
        TopText = true
      };
      this.Wheels.Add(this.FrontAxleRightSensor);

      this.FrontAxleLeftSensor = new SensorModel
      {
        SpeedText = Resources.Less7RPM,
        WheelImage = PathWheelBlack,
        SensorState = SensorState.Normal,
        WheelSensorPort = SensorPort.None,
        IsPresent = true,
        WheelPositioning = WheelPosition.FrontAxleLeft,
        TopText = false
      };
      this.Wheels.Add(this.FrontAxleLeftSensor);

      this.RearAxleRightSensor = new SensorModel
      {
        SpeedText = Resources.Less7RPM,
        WheelImage = PathWheelBlack,
        SensorState = SensorState.Normal,
        WheelSensorPort = SensorPort.None,
        IsPresent = true,
        WheelPositioning = WheelPosition.RearAxleRight,
        TopText = true
      };
      this.Wheels.Add(this.RearAxleRightSensor);

      this.RearAxleLeftSensor = new SensorModel
      {
        SpeedText = Resources.Less7RPM,
        WheelImage = PathWheelBlack,
        SensorState = SensorState.Normal,
        WheelSensorPort = SensorPort.None,
        IsPresent = true,
        WheelPositioning = WheelPosition.RearAxleLeft,
        TopText = false
      };
      this.Wheels.Add(this.RearAxleLeftSensor);
    }
    #endregion

    #region Message/DataPoint Handling
    /// <summary>
    /// Create a datapoint based on the passed commands
    /// </summary>
    /// <param name="fields"></param>
    public override void ParseMessage(string[] fields)
    {
      // datasize is filled in by HandleStartTest but is not used further here.
      int datasize = 0;
      // An empty message, or one whose first field is empty, is ignored before any number is
      // parsed.
      if (fields.Length == 0 || String.IsNullOrEmpty(fields[0]))
        return;

      // i is a cursor over the fields, and each handler moves it past the fields it used, so
      // several commands can follow one another in one message.
      int i = 0;
      while (i < fields.Length)
      {
        // Every command position must hold an integer; int.Parse throws on anything else.
        int currentCommand = int.Parse(fields[i]);
        if (currentCommand == StartTestCommand)
        {
          // HandleStartTest advances i through the start-test fields itself, by reference.
          HandleStartTest(ref datasize, ref i, fields);
        }
        else
        {
          // Any other command consumes its own field plus the count returned by ProcessWorkItem,
          // which gets a copy of the remaining fields. Because that count is always 1, such a
          // command skips exactly one field. For fields {"5","x","201",...} the loop reads 5,
          // skips x and handles 201 at index 2.
          if (i < fields.Length)
          {
            ++i;
            String[] afterCommand = new String[fields.Length - i];
            Array.Copy(fields, i, afterCommand, 0, fields.Length - i);
            int indexInc = this.ProcessWorkItem((short)currentCommand, afterCommand);
            i += indexInc;
          }
        }
      }
    }

    /// <summary>
    /// Handle a test start message
    /// </summary>
    /// <param name="datasize"></param>
    /// <param name="index"></param>
    /// <param name="fields"></param>
    void HandleStartTest(ref int datasize, ref int index, string[] fields)
    {
      // Field layout, counted from the command at index k: k+1 is skipped, k+2 holds the UDI of
      // the test datapoint, k+3 the test id and k+4 the sensor count n, followed by n
      // wheel-datapoint UDIs. For a start at k=0 with n=4, the wheel UDIs sit at 5 to 8 and the
      // cursor ends at 9, the next command.
      index = index + 1;

      Datapoint = Module.CreateDatapoint(uint.Parse(fields[++index]));
      Datapoint.UpdateDescriptions();
      this.testId = int.Parse(fields[++index]);
      this.numberOfSensors = int.Parse(fields[++index]);

      // Only a count of exactly 4 is the four-sensor configuration, and test id 8 combined with
      // four sensors is what marks the lift-axle test.
      this.FourSensorConfig = numberOfSensors == 4;
      this.isLiftAxle = (this.testId == 8 && this.FourSensorConfig);

      // Setting false before the real value makes sure a change notification is raised even when
      // the value ends up the same as before.
      this.LiftAxleVisible = false;
      this.LiftAxleVisible = this.isLiftAxle;
      // Without a lift axle, the two drop-axle wheels are marked as not present.
      if (!isLiftAxle)
      {
        this.SetLiftAxleVisible(false);
      }

      // Each wheel UDI becomes a datapoint read both synchronously and asynchronously, and every
      // wheel starts out recorded as stopped in wheelsZeroed.
      this.wheelDatapoints.Clear();
      this.wheelsZeroed.Clear();
      this.wheelPortDatapoints.Clear();
      for (var i = 0; i < this.numberOfSensors; i++)
      {
        IXvdsDatapoint dataPoint = Module.CreateDatapoint(uint.Parse(fields[++index]));
        dataPoint.UpdateDescriptions();

        dataPoint.UpdateAttributes((DatapointAttributes.Value | DatapointAttributes.Units));
        this.wheelDatapoints.Add(dataPoint);
        this.wheelsZeroed.Add(dataPoint.Id, true);
      }

      // The identification datapoint is read synchronously, and a value equal to Resources.IABS
      // marks the TcsIII ECU. This must happen before AppointWheelDatapoints, which picks the C to
      // F ports for TcsIII and the Ye/Bu ports otherwise. If the datapoint is missing, isTcsIII
      // keeps its earlier value.
      var vinDP = Module.GetDatapoint((Udi)IdentificationUdi);
      if (vinDP != null)
      {
        vinDP.UpdateAttributes(DatapointAttributes.Value);
        if (vinDP.Value == Resources.IABS)
        {
          this.isTcsIII = true;
        }
      }

      if (isTcsIII)
      {
        // Only the four-sensor TcsIII setup offers a lift-axle choice. Setting
        // SelectedLiftAxleOption runs UpdateScreenLayout, and the lines after this block set the
        // images and prompt again for the rear-lift-axle default. LiftAxleSelectionOptions has no
        // notifying setter, so its change is announced by hand.
        this.LiftAxleVisibleTcsIII = this.FourSensorConfig;
        if (this.LiftAxleVisibleTcsIII)
        {
          this.LiftAxleSelectionOptions = new ObservableCollection<string> { Resources.FrontLiftAxle, Resources.RearLiftAxle };
          this.SelectedLiftAxleOption = Resources.RearLiftAxle; 
          RaisePropertyChanged("LiftAxleSelectionOptions");
          RaisePropertyChanged("SelectedLiftAxleOption");
        }

        // With two sensors the TcsIII images do not depend on a lift axle; with four they match
        // the default rear lift axle.
        this.RearEcuImage = this.FourSensorConfig ? PathEcuTcsIIIRearRear4S : PathEcuTcsIIIRear2S;
        this.FrontEcuImage = this.FourSensorConfig ? PathEcuTcsIIIRearFront4S : PathEcuTcsIIIFront2S;
        this.ProgressText = this.FourSensorConfig ? Resources.TcsIIISelectEcuDirection : Resources.TcsIII2SSelectionMsg;

        // In this layout the drop-axle wheels start with no speed text.
        var wheel = Wheels.First(w => w.WheelPositioning == WheelPosition.DropAxleLeft);
        if (wheel != null)
        {
          wheel.SpeedText = string.Empty;
        }
        wheel = Wheels.First(w => w.WheelPositioning == WheelPosition.DropAxleRight);
        if (wheel != null)
        {
          wheel.SpeedText = string.Empty;
        }

      }
      else if (!isTcsIII && isLiftAxle)
      {
        // isLiftAxle already implies four sensors, so the selector is shown here and, as in the
        // TcsIII branch, defaults to the rear lift axle.
        this.LiftAxleVisible = this.FourSensorConfig;
        if (this.LiftAxleVisible)
        {
          this.LiftAxleSelectionOptions = new ObservableCollection<string> { Resources.FrontLiftAxle, Resources.RearLiftAxle };
          this.SelectedLiftAxleOption = Resources.RearLiftAxle;
          RaisePropertyChanged("LiftAxleSelectionOptions");
          RaisePropertyChanged("SelectedLiftAxleOption");
        }

        var wheel = Wheels.First(w => w.WheelPositioning == WheelPosition.DropAxleLeft);
        if (wheel != null)
        {
          wheel.SpeedText = string.Empty;
        }
        wheel = Wheels.First(w => w.WheelPositioning == WheelPosition.DropAxleRight);
        if (wheel != null)
        {
          wheel.SpeedText = string.Empty;
        }
      }
      else if (this.numberOfSensors == 2)
      {
        // A two-sensor ECU other than TcsIII uses the plain 2-sensor images; any other count keeps
        // the 4-sensor images set in the constructor.
        this.RearEcuImage = PathEcuRearFacing2S;
        this.FrontEcuImage = PathEcuFrontFacing2S;
      }

      // Both directions become selectable, but Start stays off until one of them is chosen.
      this.FrontFacingEcuEnabled = this.RearFacingEcuEnabled = true;

      // Ports are appointed only now, after isTcsIII is known. On the first start message the port
      // map is still empty when SelectedLiftAxleOption above runs SetupWheelValues, so every wheel
      // ends with no datapoint. Ports and spin orders are given again when a direction is chosen.
      this.AppointWheelDatapoints(this.wheelDatapoints);
      this.ResetWheelStatuses();

      this.StartTestEnabled = false;

      // From here on, every datapoint the module reports is passed to Module_DatapointReceived;
      // Cleanup removes this handler.
      Module.DatapointReceived -= Module_DatapointReceived;
      Module.DatapointReceived += Module_DatapointReceived;

      // Moves the cursor one past the last wheel UDI, onto the next command.
      datasize = 1;
      index += datasize;
    }

    private void UpdateScreenLayout()
    {
      // For TcsIII the ECU images show which axle is lifted; a value that matches neither option
      // leaves the images unchanged. In this branch the prompt always adds a direction line taken
      // from frontFacing.
      if (this.isTcsIII)
      {
        if (this.selectedLiftAxle == Resources.FrontLiftAxle)
        {
          this.RearEcuImage = PathEcuTcsIIIFrontRear4S;
          this.FrontEcuImage = PathEcuTcsIIIFrontFront4S;
        }
        else if (this.selectedLiftAxle == Resources.RearLiftAxle)
        {
          this.RearEcuImage = PathEcuTcsIIIRearRear4S;
          this.FrontEcuImage = PathEcuTcsIIIRearFront4S;
        }

        this.ProgressText = string.Format(Resources.LiftAxlePositionIs, this.selectedLiftAxle);
        if (this.frontFacing)
        {
          this.ProgressText += Environment.NewLine + Resources.FrontFacingSelected;
        }
        else
        {
          this.ProgressText += Environment.NewLine + Resources.RearFacingSelected;
        }

        SetupWheelValues();
      }
      else
      {
        // Other ECUs add the chosen direction only once one has been selected, and otherwise ask
        // for it.
        this.ProgressText = string.Format(Resources.LiftAxlePositionIs, this.selectedLiftAxle);
        if (this.sensorDirectionSelected)
        {
          if (this.frontFacing)
          {
            this.ProgressText += Environment.NewLine + Resources.FrontFacingSelected;
          }
          else
          {
            this.ProgressText += Environment.NewLine + Resources.RearFacingSelected;
          }
        }
        else
        {
          this.ProgressText += Environment.NewLine + Resources.SelectEcuDirection;
        }

        SetupWheelValues();
      }
    }

    private void SetLiftAxleVisible(bool visible)
    {
      // Only the drop-axle pair is affected; the other four wheels keep their IsPresent value.
      foreach (SensorModel sensor in Wheels)
      {
        if (sensor.WheelPositioning == WheelPosition.DropAxleLeft
            || sensor.WheelPositioning == WheelPosition.DropAxleRight)
        {
          sensor.IsPresent = visible;
        }
      }
    }

    /// <summary>
    /// Setup values for the wheels (sensors) in various places
    /// based on the Sensor Configuration.
    /// </summary>
    private void SetupWheelValues()
    {
      // Each wheel first gets a port and spin order from the layout that fits the sensor count,
      // ECU family and lift-axle test, and that port is then looked up in wheelPortDatapoints. A
      // wheel whose port has no datapoint drops out: its port becomes None and its spin order 0.
      // GetDatapointOfSpinWheel searches from step 1, so it never picks such a wheel.
      foreach (SensorModel wheel in Wheels)
      {
        // Six sensors, the lift-axle test or a four-sensor TcsIII ECU use the drop-axle layouts.
        // For TcsIII only the four-sensor case does, and any other count falls back to the two-wheel layout.
        if (this.numberOfSensors == 6 || isLiftAxle || (this.isTcsIII && FourSensorConfig))
        {
          if (this.isTcsIII)
          {
            if (FourSensorConfig)
            {
              this.SetupWheelForDropAxleTcsIII(wheel);
            }
            else
            {
              this.SetupWheelFor2Wheels(wheel);
            }
          }
          else
          {
            this.SetupWheelForDropAxle(wheel);
          }
        }
        else if (this.numberOfSensors == 4)
        {
          // A count other than 2, 4 or 6 without a lift axle matches no layout, so the wheels keep
          // their previous ports.
          this.SetupWheelFor4Wheels(wheel);
        }
        else if (this.numberOfSensors == 2)
        {
          this.SetupWheelFor2Wheels(wheel);
        }

        if (wheel.WheelSensorPort != SensorPort.None)
        {
          // Example: two sensors, not TcsIII, front facing. FrontAxleRight gets Ye2 and
          // FrontAxleLeft gets Ye1, and with wheel UDIs 59 and 60 appointed to Ye1 and Ye2, both
          // wheels get a datapoint.
          wheel.DatapointToMonitor = this.wheelPortDatapoints.ContainsKey(wheel.WheelSensorPort)
            ? this.wheelPortDatapoints[wheel.WheelSensorPort] : null;

          if (wheel.DatapointToMonitor == null)
          {
            wheel.WheelSensorPort = SensorPort.None;
            wheel.SpinOrder = 0;
          }
        }
        else
        {
          wheel.DatapointToMonitor = null;
        }
      }
    }

    private void AppointWheelDatapoints(List<IXvdsDatapoint> datapoints)
    {
      // Each wheel datapoint is matched to a sensor port by its UDI, using C, D, E and F for
      // TcsIII and Ye1, Ye2, Bu1 and Bu2 for other ECUs. UDI 62 maps to the third port of each set
      // and 61 to the fourth. A UDI outside 59 to 62 gets no port, so no wheel ever monitors it.
      foreach (IXvdsDatapoint dp in datapoints)
      {
        dp.UpdateAttributes(DatapointAttributes.Udi);
        if (dp.Udi == 59)
        {
          if (this.isTcsIII)
          {
            this.wheelPortDatapoints.Add(SensorPort.C, dp);
          }
          else
          {
            this.wheelPortDatapoints.Add(SensorPort.Ye1, dp);
          }
        }
        else if (dp.Udi == 60)
        {
          if (this.isTcsIII)
          {
            this.wheelPortDatapoints.Add(SensorPort.D, dp);
          }
          else
          {
            this.wheelPortDatapoints.Add(SensorPort.Ye2, dp);
          }
        }
        else if (dp.Udi == 62)
        {
          if (this.isTcsIII)
          {
            this.wheelPortDatapoints.Add(SensorPort.E, dp);
          }
          else
          {
            this.wheelPortDatapoints.Add(SensorPort.Bu1, dp);
          }
        }
        else if (dp.Udi == 61)
        {
          if (this.isTcsIII)
          {
            this.wheelPortDatapoints.Add(SensorPort.F, dp);
          }
          else
          {
            this.wheelPortDatapoints.Add(SensorPort.Bu2, dp);
          }
        }
      }
    }

    private void SetupWheelForDropAxleTcsIII(SensorModel wheel)
    {
      // Front lift axle: the drop-axle wheels are not tested, and the order is front right, rear
      // right, rear left, front left. The ternaries on SpinOrder give the same number for either
      // direction; only the port follows frontFacing, with left and right ports swapped between
      // directions.
      if (this.selectedLiftAxle == Resources.FrontLiftAxle)
      {
        if (wheel.WheelPositioning == WheelPosition.DropAxleLeft)
        {
          wheel.WheelSensorPort = SensorPort.None;
          wheel.SpinOrder = 0;
          wheel.SpeedText = string.Empty;
        }
        else if (wheel.WheelPositioning == WheelPosition.DropAxleRight)
        {
          wheel.WheelSensorPort = SensorPort.None;
          wheel.SpinOrder = 0;
          wheel.SpeedText = string.Empty;
        }
        else if (wheel.WheelPositioning == WheelPosition.FrontAxleRight)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.F : SensorPort.E;
          wheel.SpinOrder = this.frontFacing ? 1 : 1;
        }
        else if (wheel.WheelPositioning == WheelPosition.RearAxleRight)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.D : SensorPort.C;
          wheel.SpinOrder = this.frontFacing ? 2 : 2;
        }
        else if (wheel.WheelPositioning == WheelPosition.RearAxleLeft)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.C : SensorPort.D;
          wheel.SpinOrder = this.frontFacing ? 3 : 3;
        }
        else if (wheel.WheelPositioning == WheelPosition.FrontAxleLeft)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.E : SensorPort.F;
          wheel.SpinOrder = this.frontFacing ? 4 : 4;
        }
      }
      // Rear lift axle: the rear axle is not tested, and the drop axle takes its place in the
      // order drop right, front right, front left, drop left. The two blocks are separate if
      // statements, so a selection matching neither leaves the wheel unchanged.
      if (this.selectedLiftAxle == Resources.RearLiftAxle)
      {
        if (wheel.WheelPositioning == WheelPosition.DropAxleLeft)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.C : SensorPort.D;
          wheel.SpinOrder = this.frontFacing ? 4 : 4;
        }
        else if (wheel.WheelPositioning == WheelPosition.DropAxleRight)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.D : SensorPort.C;
          wheel.SpinOrder = this.frontFacing ? 1 : 1;
        }
        else if (wheel.WheelPositioning == WheelPosition.FrontAxleRight)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.F : SensorPort.E;
          wheel.SpinOrder = this.frontFacing ? 2 : 2;
        }
        else if (wheel.WheelPositioning == WheelPosition.RearAxleRight)
        {
          wheel.WheelSensorPort = SensorPort.None;
          wheel.SpinOrder = 0;
          wheel.SpeedText = string.Empty;
        }
        else if (wheel.WheelPositioning == WheelPosition.RearAxleLeft)
        {
          wheel.WheelSensorPort = SensorPort.None;
          wheel.SpinOrder = 0;
          wheel.SpeedText = string.Empty;
        }
        else if (wheel.WheelPositioning == WheelPosition.FrontAxleLeft)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.E : SensorPort.F;
          wheel.SpinOrder = this.frontFacing ? 3 : 3;
        }
      }
    }

    private void SetupWheelForDropAxle(SensorModel wheel)
    {
      // Uses the same spin orders as the TcsIII drop-axle layout but with the Ye/Bu ports. The
      // wheels that take part also get their speed text reset, which the TcsIII version leaves
      // alone.
      if (this.selectedLiftAxle == Resources.FrontLiftAxle)
      {
        if (wheel.WheelPositioning == WheelPosition.DropAxleLeft)
        {
          wheel.WheelSensorPort = SensorPort.None;
          wheel.SpinOrder = 0;
          wheel.SpeedText = string.Empty;
        }
        else if (wheel.WheelPositioning == WheelPosition.DropAxleRight)
        {
          wheel.WheelSensorPort = SensorPort.None;
          wheel.SpinOrder = 0;
          wheel.SpeedText = string.Empty;
        }
        else if (wheel.WheelPositioning == WheelPosition.FrontAxleRight)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.Ye2 : SensorPort.Bu2;
          wheel.SpinOrder = 1;
          wheel.SpeedText = Resources.Less7RPM;
        }
        else if (wheel.WheelPositioning == WheelPosition.RearAxleRight)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.Ye1 : SensorPort.Bu1;
          wheel.SpinOrder = 2;
          wheel.SpeedText = Resources.Less7RPM;
        }
        else if (wheel.WheelPositioning == WheelPosition.RearAxleLeft)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.Bu1 : SensorPort.Ye1;
          wheel.SpinOrder = 3;
          wheel.SpeedText = Resources.Less7RPM;
        }
        else if (wheel.WheelPositioning == WheelPosition.FrontAxleLeft)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.Bu2 : SensorPort.Ye2;
          wheel.SpinOrder = 4;
          wheel.SpeedText = Resources.Less7RPM;
        }
      }
      if (this.selectedLiftAxle == Resources.RearLiftAxle)
      {
        if (wheel.WheelPositioning == WheelPosition.DropAxleLeft)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.Bu1 : SensorPort.Ye1;
          wheel.SpinOrder = 4;
          wheel.SpeedText = Resources.Less7RPM;
        }
        else if (wheel.WheelPositioning == WheelPosition.DropAxleRight)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.Ye1 : SensorPort.Bu1;
          wheel.SpinOrder = 1;
          wheel.SpeedText = Resources.Less7RPM;
        }
        else if (wheel.WheelPositioning == WheelPosition.FrontAxleRight)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.Ye2 : SensorPort.Bu2;
          wheel.SpinOrder = this.frontFacing ? 2 : 2;
          wheel.SpeedText = Resources.Less7RPM;
        }
        else if (wheel.WheelPositioning == WheelPosition.RearAxleRight)
        {
          wheel.WheelSensorPort = SensorPort.None;
          wheel.SpinOrder = 0;
          wheel.SpeedText = string.Empty;
        }
        else if (wheel.WheelPositioning == WheelPosition.RearAxleLeft)
        {
          wheel.WheelSensorPort = SensorPort.None;
          wheel.SpinOrder = 0;
          wheel.SpeedText = string.Empty;
        }
        else if (wheel.WheelPositioning == WheelPosition.FrontAxleLeft)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.Bu2 : SensorPort.Ye2;
          wheel.SpinOrder = this.frontFacing ? 3 : 3;
          wheel.SpeedText = Resources.Less7RPM;
        }
      }
    }

    private void SetupWheelFor4Wheels(SensorModel wheel)
    {
      // Four sensors without a lift axle run in the order front right 1, rear right 2, rear left
      // 3, front left 4. Front facing puts the right side on Ye1/Ye2 and the left on Bu1/Bu2, and
      // rear facing swaps them. The drop-axle wheels fall into the last branch and are left out.
      if (wheel.WheelPositioning == WheelPosition.FrontAxleLeft)
      {
        wheel.WheelSensorPort = this.frontFacing ? SensorPort.Bu1 : SensorPort.Ye1;
        wheel.SpinOrder = 4;
        wheel.SpeedText = Resources.Less7RPM;
      }
      else if (wheel.WheelPositioning == WheelPosition.FrontAxleRight)
      {
        wheel.WheelSensorPort = this.frontFacing ? SensorPort.Ye1 : SensorPort.Bu1;
        wheel.SpinOrder = this.frontFacing ? 1 : 1;
        wheel.SpeedText = Resources.Less7RPM;
      }
      else if (wheel.WheelPositioning == WheelPosition.RearAxleLeft)
      {
        wheel.WheelSensorPort = this.frontFacing ? SensorPort.Bu2 : SensorPort.Ye2;
        wheel.SpinOrder = this.frontFacing ? 3 : 3;
        wheel.SpeedText = Resources.Less7RPM;
      }
      else if (wheel.WheelPositioning == WheelPosition.RearAxleRight)
      {
        wheel.WheelSensorPort = this.frontFacing ? SensorPort.Ye2 : SensorPort.Bu2;
        wheel.SpinOrder = this.frontFacing ? 2 : 2;
        wheel.SpeedText = Resources.Less7RPM;
      }
      else
      {
        wheel.WheelSensorPort = SensorPort.None;
        wheel.SpinOrder = 0;
        wheel.SpeedText = string.Empty;
      }
    }

    private void SetupWheelFor2Wheels(SensorModel wheel)
    {
      // For TcsIII the tested axle depends on the direction. Front facing tests the rear axle,
      // rear right on D first and then rear left on C, and marks the front axle not present. Rear
      // facing does the reverse, with front right on C and front left on D. The drop-axle wheels
      // are not touched in this branch.
      if (this.isTcsIII)
      {
        if (wheel.WheelPositioning == WheelPosition.FrontAxleRight)
        {
          wheel.IsPresent = !this.frontFacing;
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.None : SensorPort.C;
          wheel.SpinOrder = this.frontFacing ? 0 : 1;
        }
        else if (wheel.WheelPositioning == WheelPosition.FrontAxleLeft)
        {
          wheel.IsPresent = !this.frontFacing;

          wheel.WheelSensorPort = this.frontFacing ? SensorPort.None : SensorPort.D;
          wheel.SpinOrder = this.frontFacing ? 0 : 2;
        }
        else if (wheel.WheelPositioning == WheelPosition.RearAxleRight)
        {
          wheel.IsPresent = this.frontFacing;

          wheel.WheelSensorPort = this.frontFacing ? SensorPort.D : SensorPort.None;
          wheel.SpinOrder = this.frontFacing ? 1 : 0;
        }
        else if (wheel.WheelPositioning == WheelPosition.RearAxleLeft)
        {
          wheel.IsPresent = this.frontFacing;
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.C : SensorPort.None;
          wheel.SpinOrder = this.frontFacing ? 2 : 0;
        }
      }
      else
      {
        // Other ECUs always test the front axle, front right and then front left, with Ye1 and Ye2
        // swapped by direction; every other wheel is left out.
        if (wheel.WheelPositioning == WheelPosition.FrontAxleRight)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.Ye2 : SensorPort.Ye1;
          wheel.SpinOrder = 1;
          wheel.SpeedText = Resources.Less7RPM;
        }
        else if (wheel.WheelPositioning == WheelPosition.FrontAxleLeft)
        {
          wheel.WheelSensorPort = this.frontFacing ? SensorPort.Ye1 : SensorPort.Ye2;
          wheel.SpinOrder = 2;
          wheel.SpeedText = Resources.Less7RPM;
        }
        else
        {
          wheel.WheelSensorPort = SensorPort.None;
          wheel.SpinOrder = 0;
          wheel.SpeedText = string.Empty;
        }
      }
    }
    #endregion

    #region MonitorDataPointChanges
    private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
    {
      // Reports are ignored once OnQuit has run or while no start message has supplied wheel
      // datapoints. In the Started, Successful and Error states a report still passes this check
      // but changes nothing, since the view update and CheckIfAllWheelsAreZero only act in the two
      // waiting states.
      if (this.currentTestState == TestState.NotRunning || this.wheelDatapoints.Count == 0)
      {
        return;
      }

      foreach (IXvdsDatapoint datapoint in this.wheelDatapoints)
      {
        // Only reports for the test's own wheel datapoints are used, and the spinning check, the
        // view update and the stopped flag all rely on the same reading.
        if (datapoint.Id == e.Datapoint.Id)
        {
          bool wheelSpinning = UpdateDatapoint(e);
          this.HandleDatapointViewUpdate(e, datapoint, wheelSpinning);
          if (this.wheelsZeroed.ContainsKey(datapoint.Id))
          {
            this.wheelsZeroed[datapoint.Id] = !wheelSpinning;
          }
        }
      }

      // Runs on every report, so the move out of WaitingForZero can be triggered by a report from
      // any wheel.
      CheckIfAllWheelsAreZero();
    }

    private void CheckIfAllWheelsAreZero()
    {
      // The flags are scanned before the state check but only matter in WaitingForZero. Once every
      // wheel reads as stopped, the test returns to WaitingForSpeed and picks the wheel for
      // currentStep, which also shows its spin prompt. Example: after the first wheel is spun
      // correctly currentStep is 2, and the prompt for spin order 2 appears only when all wheels
      // are at or below their threshold.
      bool wheelStillSpinning = false;
      foreach (KeyValuePair<uint, bool> zeroedPair in this.wheelsZeroed)
      {
        if (!zeroedPair.Value)
        {
          wheelStillSpinning = true;
          break;
        }
      }

      if (this.currentTestState != TestState.WaitingForZero)
      {
        return;
      }
      this.currentTestState = wheelStillSpinning ? TestState.WaitingForZero : TestState.WaitingForSpeed;

      if (!wheelStillSpinning)
      {
        this.datapointOfWheelToSpin = this.GetDatapointOfSpinWheel(this.currentStep);
      }
    }

    private bool UpdateDatapoint(DatapointReceivedEventArgs e)
    {
      // A wheel counts as spinning when its reading is above 28 in RPM units, or above 5 in MPH or
      // KPH units; any other unit never counts as spinning. Example: 30 RPM is spinning, while 28
      // RPM is not.
      const double RpmThreshold = 28;
      bool result = false;
      // Attributes and descriptions are refreshed so that Units and EnglishValue reflect this
      // report before they are compared.
      e.Datapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units | (DatapointAttributes)0x1000);
      e.Datapoint.UpdateDescriptions();
      if (e.Datapoint.Units.ToUpper() == Resources.RpmUpperCase)
      {
        double speed;
        // A value that does not parse leaves speed at 0, so it reads as not spinning.
        double.TryParse(e.Datapoint.EnglishValue, out speed);
        if (speed > RpmThreshold)
        {
          result = true;
        }
      }
      else if (e.Datapoint.Units.ToUpper() == Resources.MphUpperCase || e.Datapoint.Units.ToUpper() == Resources.KphUpperCase)
      {
        double speed;
        double.TryParse(e.Datapoint.EnglishValue, out speed);
        if (speed > 5)
        {
          result = true;
        }
      }

      return result;
    }

    private void HandleDatapointViewUpdate(DatapointReceivedEventArgs e, IXvdsDatapoint datapoint, bool wheelSpinning)
    {
      // While waiting for the wheels to stop, any report only repeats the stop prompt.
      if (this.currentTestState == TestState.WaitingForZero)
      {
        this.ProgressText = Resources.WaitingForWheelsToStop;
      }
      else if (this.currentTestState == TestState.WaitingForSpeed)
      {
        this.HandleWaitingForSpeedTestStep(e, datapoint, wheelSpinning);
      }
    }

    private void HandleWaitingForSpeedTestStep(DatapointReceivedEventArgs e, IXvdsDatapoint datapoint, bool wheelSpinning)
    {
      // spinningAccurately is true when the expected wheel spins, false when any other wheel
      // spins, and null when the reporting wheel is below threshold; in the null case only its
      // speed text changes. The expected datapoint is compared by reference, which works because
      // each wheel's monitored datapoint is one of the objects stored in wheelDatapoints.
      bool? spinningAccurately = null;
      if (datapoint == this.datapointOfWheelToSpin && wheelSpinning)
      {
        spinningAccurately = true;
        // The state is set to WaitingForZero before UpdateDataForCorrectWheel, which may change it
        // to Successful on the last step.
        this.currentTestState = TestState.WaitingForZero;
        this.UpdateDataForCorrectWheel();
      }
      else if (wheelSpinning)
      {
        spinningAccurately = false;
      }

      this.UpdateWheelData(e.Datapoint, spinningAccurately);

      // A wrong wheel ends the run as Error. The message names the expected and the actual sensor,
      // using the wheel sensor text for TcsIII and the datapoint short descriptions otherwise, and
      // it is added to the result description.
      if (spinningAccurately != null && spinningAccurately == false && this.currentTestState == TestState.WaitingForSpeed)
      {
        this.currentTestState = TestState.Error;
        this.ProgressText = this.isTcsIII ?
                          string.Format(Resources.TestErrorWithSensorArguments, this.GetSensorTextForWheel(this.datapointOfWheelToSpin), GetSensorTextForWheel(datapoint))
                          : string.Format(Resources.TestErrorWithSensorArguments, this.datapointOfWheelToSpin.ShortDescription, datapoint.ShortDescription);
        this.testResultsDescription += this.ProgressText + Environment.NewLine;
        this.ResetScreenLayout();
      }
      else if (this.currentTestState == TestState.WaitingForZero)
      {
        // Reached after a correct spin that was not the final one; after the final spin the state
        // is Successful and the success text is kept.
        this.ProgressText = Resources.WaitingForWheelsToStop;
      }
    }

    private void UpdateDataForCorrectWheel()
    {
      // currentStep counts from 1, so a correct spin at step numberOfSensors finishes the test.
      // Example with four sensors: steps 1, 2 and 3 advance to the next wheel, and the correct
      // spin at step 4 sets Successful.
      if (this.currentStep >= this.numberOfSensors)
      {
        this.currentTestState = TestState.Successful;
        this.ProgressText = Resources.TestCompletedSuccessfully;
        this.testResultsDescription += this.ProgressText + Environment.NewLine;
        this.ResetScreenLayout();
      }
      else
      {
        this.currentStep++;
      }
    }

    private void ResetScreenLayout()
    {
      // After success or error, Start, both ECU options and the lift-axle selector become usable
      // again, so the test can be rerun.
      this.StartTestEnabled = true;
      this.RearFacingEcuEnabled = this.FrontFacingEcuEnabled = true;
      this.FrontFacingEcuVisible = true;
      this.RearFacingEcuVisible = true;
      this.LiftAxleSelectionEnabled = true;
    }

    private void UpdateWheelData(IXvdsDatapoint dp, bool? expectedWheel)
    {
      foreach (SensorModel wheel in Wheels)
      {
        // Updates the wheels that monitor this datapoint. The status only changes once
        // HandleWaitingForSpeedTestStep has decided whether it was the right wheel.
        if (wheel.DatapointToMonitor != null && wheel.DatapointToMonitor.Id == dp.Id)
        {
          UpdateDatapointValue(dp);

          if (expectedWheel != null && expectedWheel.HasValue)
          {
            wheel.WheelStatus = expectedWheel.Value ? WheelStatus.WheelIsSpinning : WheelStatus.WrongWheelIsSpinning;
          }
        }
      }
    }

    private void UpdateDatapointValue(IXvdsDatapoint dp)
    {
      // Only the first wheel monitoring the datapoint gets its value with unit as speed text.
      foreach (SensorModel wheel in Wheels)
      {
        if (wheel.DatapointToMonitor != null && dp.Id == wheel.DatapointToMonitor.Id)
        {
          wheel.SpeedText = dp.ValueWithUnit;
          break;
        }
      }
    }
    #endregion

    #region Test Specific Methods
    /// <summary>
    /// Process data received from the server.
    /// </summary>
    /// <param name="cmd">The cmd.</param>
    /// <param name="data">The data.</param>
    /// <returns>The number of items processed</returns>
    private int ProcessWorkItem(int cmd, string[] data)
    {
      // Always reports one field used, so ParseMessage steps over exactly one field after each
      // command other than the start command.
      return 1;
    }

    /// <summary>
    /// Method that gets executed when user selects the start button to start the spin at speed test.
    /// </summary>
    protected override void OnStart()
    {
      // The state is set to Started before subscribing. Reports that arrive before WaitingForSpeed
      // is set are then ignored, because the handlers only act in the waiting states.
      this.StartTestEnabled = false;

      this.currentTestState = TestState.Started;

      this.Module.SubscribeDatapoints(this.wheelDatapoints);

      // Command 207, formatted as a decimal number and followed by §, is sent back to the module.
      var packet = String.Format("{0:d}§", ResponseCommand);

      this.Module.SendMessageResponse(0, packet);

      // Each run starts again at spin order 1 with cleared wheel statuses. The direction and
      // lift-axle choices are locked, and only the chosen ECU image stays visible.
      this.currentStep = 1;
      this.ResetWheelStatuses();
      this.LiftAxleSelectionEnabled = false;
      this.FrontFacingEcuEnabled = this.RearFacingEcuEnabled = false;
      this.FrontFacingEcuVisible = this.frontFacing;
      this.RearFacingEcuVisible = !this.frontFacing;
      this.currentTestState = TestState.WaitingForSpeed;
      // Shows the prompt to spin the first wheel and records which datapoint must respond.
      this.datapointOfWheelToSpin = this.GetDatapointOfSpinWheel(this.currentStep);

      // The result is created on the first run only, so later runs in the same view add their
      // lines to the same description.
      if (this.testResult == null)
      {
        this.testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
      }

      this.testResultsDescription += Base.Properties.Resources.TestStarted + Environment.NewLine;
    }

    protected override void OnQuit()
    {
      // Stops Module_DatapointReceived from acting on any further reports.
      this.currentTestState = TestState.NotRunning;

      base.OnQuit();
    }

    private void ResetWheelStatuses()
    {
      // Clears the colouring and the speed text of every wheel, including speed text set by the
      // SetupWheelFor methods.
      foreach (SensorModel wheel in Wheels)
      {
        wheel.WheelStatus = WheelStatus.Normal;
        wheel.SpeedText = string.Empty;
      }
    }

    private IXvdsDatapoint GetDatapointOfSpinWheel(int step)
    {
      // Returns the datapoint of the first wheel with this spin order and, as a side effect, shows
      // the prompt to spin it. Unused wheels have spin order 0, so a step of 1 or more never
      // matches them. Null is returned when no wheel has the order.
      foreach (SensorModel wheel in Wheels)
      {
        if (wheel.SpinOrder == step)
        {
          this.ProgressText = string.Format(Resources.SpinWheelWithArgument, wheel.SensorText);
          return wheel.DatapointToMonitor;
        }
      }

      return null;
    }

    private string GetSensorTextForWheel(IXvdsDatapoint datapoint)
    {
      // Returns an empty string when no wheel monitors the datapoint.
      foreach (SensorModel wheel in Wheels)
      {
        if (wheel.DatapointToMonitor != null && wheel.DatapointToMonitor.Id == datapoint.Id)
        {
          return wheel.SensorText;
        }
      }

      return string.Empty;
    }

    public override void Cleanup()
    {
      // The handler and subscriptions are removed before the result is saved, so no late report
      // can add to the description being written.
      this.Module.DatapointReceived -= Module_DatapointReceived;

      this.Module.UnsubscribeDatapoints(this.wheelDatapoints);

      // A result exists only if OnStart ran. It receives all lines gathered over every run and is
      // stored through the vehicle history storage obtained from the service locator.
      if (this.testResult != null)
      {
        this.testResult.ResultDescription = this.testResultsDescription;

        var historyStorage = ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
        historyStorage.AddTestResult(this.testResult);
      }

      base.Cleanup();
    }
    #endregion
  }
}
