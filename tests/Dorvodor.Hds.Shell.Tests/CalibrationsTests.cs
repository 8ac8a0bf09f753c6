using System;
using System.Linq;
using System.Threading;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.Xvds;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>The calibrations screen over the real services on the engine stand-in (stubs/GuiApi).</summary>
    [Collection("Shell")]
    public class CalibrationsTests : EngineTests
    {
        [Fact]
        public void ModuleCalibrationsAreListedOpenedAndProgrammed()
        {
            IXvdsModule engine = ConnectEngine();

            var calibrations = ServiceLocator.GetService<INavigationService>().NavigateTo<CalibrationsViewModel>();
            calibrations.ViewActivatedCommand.Execute(null);
            var idle = calibrations.ModuleModels.Single(m => m.Module == engine).Tests.Single();
            Assert.Equal("Low Idle Speed", idle.Description);
            Assert.True(idle.IsSelectable);
            Assert.False(calibrations.ProgrammingRequired);

            // CalibrationSelectedCommand's caution dialog (WPF) does not load under Mono: its mark is set here and the page shown again.
            idle.State = Constants.CalibrationStates.Pending;
            calibrations.ViewActivatedCommand.Execute(null);
            Assert.True(calibrations.ProgrammingRequired);
            var editor = new NumericCalibrationViewModel { Module = engine };
            editor.ParseMessage("201§3§" + idle.DatapointModel.Id);
            Assert.Equal("600 rpm", editor.MinimumValueWithUnits);

            var prompted = new ManualResetEventSlim();
            DataInputMessageReceivedEventHandler handler = (s, e) => prompted.Set();
            engine.DataInputMessageReceived += handler;
            // ProgramCommand's CanExecute reads the main toolbar view model, which does not load under Mono: its action runs here.
            typeof(CalibrationsViewModel).GetMethod("DoProgrammingSequence", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(calibrations, null);
            Assert.True(prompted.Wait(5000));
            engine.DataInputMessageReceived -= handler;
            editor.Value = "800";
            editor.UpdateCommand.Execute(null);
            WaitFor(() => idle.State == Constants.CalibrationStates.Complete);
            Assert.False(calibrations.ProgrammingRequired);
            editor.ParseMessage("201§3§" + idle.DatapointModel.Id);
            Assert.Equal("800.0", editor.DatapointValue);
        }
    }
}
