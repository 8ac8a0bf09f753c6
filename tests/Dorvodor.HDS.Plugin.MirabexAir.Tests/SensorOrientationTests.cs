using Dorvodor.Hds.Plugin.MirabexAir.Entities;
using Dorvodor.Hds.Plugin.MirabexAir.Model;
using Dorvodor.Hds.Plugin.MirabexAir.Properties;
using Xunit;

namespace Dorvodor.HDS.Plugin.MirabexAir.Tests
{
    // The sensor orientation view model turns Start off on the start message, which the base view model announces
    // to WPF's CommandManager (not under Mono): the wheels it drives are checked here.
    public class SensorOrientationTests
    {
        [Fact]
        public void Each_wheel_shows_its_sensor_port_and_whether_the_right_wheel_was_spun()
        {
            var wheel = new SensorModel();

            wheel.WheelSensorPort = SensorPort.Bu1;
            wheel.WheelStatus = WheelStatus.WheelIsSpinning;
            Assert.Equal((Resources.SensorBU1, SensorState.Blue), (wheel.SensorText, wheel.SensorState));
            Assert.EndsWith("TruckTire2_green.png", wheel.WheelImage);

            wheel.WheelSensorPort = SensorPort.Default;
            wheel.WheelStatus = WheelStatus.WrongWheelIsSpinning;
            Assert.Equal((Resources.NA, SensorState.Red), (wheel.SensorText, wheel.SensorState));
            Assert.EndsWith("TruckTire2_red.png", wheel.WheelImage);

            wheel.WheelSensorPort = SensorPort.None;
            wheel.WheelStatus = WheelStatus.Normal;
            Assert.Equal((string.Empty, SensorState.Red), (wheel.SensorText, wheel.SensorState));
            Assert.EndsWith("TruckTire2_black.png", wheel.WheelImage);
        }
    }
}
