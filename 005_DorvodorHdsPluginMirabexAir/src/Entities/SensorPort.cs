/*
 * Enums shared by the wheel tests: sensor ports, test-run states, procedural test identifiers,
 * wheel positions and per-wheel result status. Every member has an explicit number, so stored or
 * transmitted values keep their meaning if members are reordered.
 */
namespace Dorvodor.Hds.Plugin.MirabexAir.Entities
{
  /// <summary>
  /// Sensor Ports used for testing
  /// </summary>
  public enum SensorPort
  {
    /// <summary>
    /// Default state
    /// </summary>
    Default = 0,
    /// <summary>
    /// Ye1 through F each get a label and a colour in SensorModel.UpdateSensorPortLabel. Default is
    /// not matched there and falls to its red N/A case.
    /// </summary>
    Ye1 = 1,
    Ye2 = 2,
    Bu1 = 3,
    Bu2 = 4,
    A = 5,
    B = 6,
    C = 7,
    D = 8,
    E = 9,
    F = 10,
    /// <summary>
    /// None is handled apart from Default. SensorModel blanks the label for None and keeps the
    /// earlier colour, while Default shows red N/A.
    /// </summary>
    None = 11,
  }

  /// <summary>
  /// State of a test run
  /// </summary>
  public enum TestState
  {
    /// <summary>
    /// Test is not running
    /// </summary>
    NotRunning = 0,

    /// <summary>
    /// Test has started running
    /// </summary>
    Started = 1,

    /// <summary>
    /// Waiting for a speed different than zero received
    /// </summary>
    WaitingForSpeed = 2,

    /// <summary>
    /// Waiting for a speed of zero received
    /// </summary>
    WaitingForZero = 3,

    /// <summary>
    /// Error while executing the test
    /// </summary>
    Error = 4,

    /// <summary>
    /// Test was successful
    /// </summary>
    Successful = 5,

    /// <summary>
    /// Test was Complete
    /// </summary>
    Complete = 6,
  }

  /// <summary>
  /// Identifiers of the procedural tests
  /// </summary>
  public enum MirabexProceduralTestIds
  {
    /// <summary>
    /// Identifiers start at 1, so a default-initialised value of 0 matches no named test.
    /// </summary>
    Valves = 1,
    TrailerBrakeValve = 2,
    TrailerBrakeAbsValve = 3,
    WheelSensorSequence = 4,
    SensorOrientation = 5,
    TrailerServiceMilesCalibration = 6,
    TrailerRevsMileCalibration = 7,
    SensorOrientationWithLiftAxle = 8
  }

  /// <summary>
  /// Wheel Positions used for testing
  /// </summary>
  public enum WheelPosition
  {
    /// <summary>
    /// Default state
    /// </summary>
    Unset = 0,

    /// <summary>
    /// Drop Axle Right Wheel Position
    /// </summary>
    DropAxleRight = 1,

    /// <summary>
    /// Drop Axle Left Wheel Position
    /// </summary>
    DropAxleLeft = 2,

    /// <summary>
    /// Front Axle Right Wheel Position
    /// </summary>
    FrontAxleRight = 3,

    /// <summary>
    /// Front Axle Left Wheel Position
    /// </summary>
    FrontAxleLeft = 4,

    /// <summary>
    /// Rear Axle Right Wheel Position
    /// </summary>
    RearAxleRight = 5,

    /// <summary>
    /// Rear Axle Left Wheel Position
    /// </summary>
    RearAxleLeft = 6
  }

  /// <summary>
  /// Test result status for a wheel
  /// </summary>
  public enum WheelStatus
  {
    /// <summary>
    /// No status, default.
    /// </summary>
    Normal = 0,

    /// <summary>
    /// A passing test status for a wheel
    /// </summary>
    Passed = 1,

    /// <summary>
    /// A failing test status for a wheel
    /// </summary>
    Failed = 2,

    /// <summary>
    /// The names the sensor orientation test gives the two results.
    /// </summary>
    WheelIsSpinning = Passed,
    WrongWheelIsSpinning = Failed
  }
}
