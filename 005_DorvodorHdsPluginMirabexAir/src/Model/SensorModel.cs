/*
 * Holds what one wheel shows on a test screen: its position, the datapoint it watches, its sensor
 * port label and colour, its speed text and a tyre image path. Assigning WheelStatus picks the
 * tyre image, and assigning WheelSensorPort picks the label text and indicator colour. Both
 * derived values are set only when Set reports a real change, so they stay null until a value
 * other than the current one is assigned. Every property raises change notifications through
 * ObservableObject, so bound views refresh without extra calls.
 */
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Plugin.MirabexAir.Entities;
using Dorvodor.Hds.Plugin.MirabexAir.Properties;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.MirabexAir.Model
{
  public class SensorModel : ObservableObject
  {
    /// <summary>
    /// Pack URIs to tyre images built into the plug-in assembly. UpdateWheelPicture chooses one of
    /// these three by test result.
    /// </summary>
    private const string PathWheelBlack = "pack://application:,,,/Dorvodor.HDS.Plugin.MirabexAir;component/Images/TruckTire2_black.png";
    private const string PathWheelRed = "pack://application:,,,/Dorvodor.HDS.Plugin.MirabexAir;component/Images/TruckTire2_red.png";
    private const string PathWheelGreen = "pack://application:,,,/Dorvodor.HDS.Plugin.MirabexAir;component/Images/TruckTire2_green.png";

    private WheelPosition wheelPositioning;
    private IXvdsDatapoint datapointToMonitor;
    private WheelStatus wheelStatus;
    private SensorPort wheelSensorPort;
    private SensorState sensorState;
    private bool topText;
    private string speedText;
    private string sensorText;
    private string wheelImage;
    private int spinOrder;
    private bool isPresent;

    public WheelPosition WheelPositioning
    {
      get => this.wheelPositioning;
      set => this.Set(ref this.wheelPositioning, value);
    }
    public IXvdsDatapoint DatapointToMonitor
    {
      get => this.datapointToMonitor;
      set => this.Set(ref this.datapointToMonitor, value);
    }

    public WheelStatus WheelStatus
    {
      get => this.wheelStatus;
      set
      {
        // Set returns true only when the value differs. A new model already holds Normal, so
        // assigning Normal leaves WheelImage null until some other status is set.
        if (this.Set(ref this.wheelStatus, value))
          this.UpdateWheelPicture();
      }
    }

    public SensorPort WheelSensorPort
    {
      get => this.wheelSensorPort;
      set
      {
        // Same rule as WheelStatus. A new model holds SensorPort.Default, so assigning Default
        // again leaves SensorText and SensorState untouched.
        if (this.Set(ref this.wheelSensorPort, value))
          this.UpdateSensorPortLabel();
      }
    }

    public bool TopText
    {
      get => this.topText;
      set => this.Set(ref this.topText, value);
    }

    public string SpeedText
    {
      get => this.speedText;
      set => this.Set(ref this.speedText, value);
    }

    public string SensorText
    {
      get => this.sensorText;
      set => this.Set(ref this.sensorText, value);
    }

    public string WheelImage
    {
      get => this.wheelImage;
      set => this.Set(ref this.wheelImage, value);
    }

    public SensorState SensorState
    {
      get => this.sensorState;
      set => this.Set(ref this.sensorState, value);
    }

    public int SpinOrder
    {
      get => this.spinOrder;
      set => this.Set(ref this.spinOrder, value);
    }

    public bool IsPresent
    {
      get => this.isPresent;
      set => this.Set(ref this.isPresent, value);
    }

    private void UpdateSensorPortLabel()
    {
      // None blanks the label and returns before the switch. SensorState therefore keeps whatever
      // colour it had from an earlier port.
      if (this.wheelSensorPort == SensorPort.None)
      {
        this.SensorText = string.Empty;
        return;
      }

      // Ye ports show yellow, Bu ports blue and A to F white, each with its own label text.
      switch (this.wheelSensorPort)
      {
        case SensorPort.Ye1:
          this.SensorState = SensorState.Yellow;
          this.SensorText = Resources.SensorYE1;
          break;
        case SensorPort.Ye2:
          this.SensorState = SensorState.Yellow;
          this.SensorText = Resources.SensorYE2;
          break;
        case SensorPort.Bu1:
          this.SensorState = SensorState.Blue;
          this.SensorText = Resources.SensorBU1;
          break;
        case SensorPort.Bu2:
          this.SensorState = SensorState.Blue;
          this.SensorText = Resources.SensorBU2;
          break;
        case SensorPort.A:
          this.SensorState = SensorState.White;
          this.SensorText = Resources.SensorA;
          break;
        case SensorPort.B:
          this.SensorState = SensorState.White;
          this.SensorText = Resources.SensorB;
          break;
        case SensorPort.C:
          this.SensorState = SensorState.White;
          this.SensorText = Resources.SensorC;
          break;
        case SensorPort.D:
          this.SensorState = SensorState.White;
          this.SensorText = Resources.SensorD;
          break;
        case SensorPort.E:
          this.SensorState = SensorState.White;
          this.SensorText = Resources.SensorE;
          break;
        case SensorPort.F:
          this.SensorState = SensorState.White;
          this.SensorText = Resources.SensorF;
          break;
        // Reached for SensorPort.Default or any value outside the enum, for example a port cast
        // from 12. These show red with the N/A text.
        default:
          this.SensorState = SensorState.Red;
          this.SensorText = Resources.NA;
          break;
      }
    }

    /// <summary>
    /// Passed maps to the green tyre and Failed to the red one. Normal, or any other value, maps to
    /// black.
    /// </summary>
    private void UpdateWheelPicture()
    {
      switch (this.wheelStatus)
      {
        case WheelStatus.Passed:
          this.WheelImage = PathWheelGreen;
          break;
        case WheelStatus.Failed:
          this.WheelImage = PathWheelRed;
          break;
        default:
          this.WheelImage = PathWheelBlack;
          break;
      }
    }
  }
}
