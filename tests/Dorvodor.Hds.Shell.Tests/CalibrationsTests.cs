using System;
using System.Linq;
using System.Threading;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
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

            DataInputMessageReceivedEventArgs prompt = null;
            var prompted = new ManualResetEventSlim();
            DataInputMessageReceivedEventHandler handler = (s, e) => { prompt = e; prompted.Set(); };
            engine.DataInputMessageReceived += handler;
            // ProgramCommand's CanExecute reads the main toolbar view model, which does not load under Mono: its action runs here.
            typeof(CalibrationsViewModel).GetMethod("DoProgrammingSequence", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(calibrations, null);
            Assert.True(prompted.Wait(5000));
            engine.DataInputMessageReceived -= handler;
            WaitFor(() => prompt.Handled); // the screen took the module's prompt
            // The screen hands the calibration plugin the start message of the prompt's calibration; the plugin's
            // editor view (WPF) does not load under Mono, so its view model is opened with that message here.
            string start = CalibrationPlugin.GetStartMessage(new[] { idle.DatapointModel.Datapoint }, prompt);
            Assert.Equal("201§3§" + idle.DatapointModel.Id, start);
            var editor = new NumericCalibrationViewModel { Module = engine };
            editor.ParseMessage(start);
            Assert.Equal("600 rpm", editor.MinimumValueWithUnits);
            editor.Value = "800";
            editor.UpdateCommand.Execute(null);
            WaitFor(() => idle.State == Constants.CalibrationStates.Complete);
            Assert.False(calibrations.ProgrammingRequired);
            calibrations.ViewActivatedCommand.Execute(null);
            Assert.Equal("800.0", idle.DatapointModel.ValueWithUnit); // the value column, read from the module
        }
    }
}
