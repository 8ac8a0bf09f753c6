using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dorvodor.Hds.Plugin.Cydanor.Entities;
using Dorvodor.Hds.Plugin.Cydanor.Model;
using Dorvodor.Hds.Plugin.Cydanor.Properties;
using Dorvodor.Hds.Plugin.Cydanor.ViewModel;
using Dorvodor.Hds.Plugin.Tests;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace Dorvodor.Hds.Plugin.Cydanor.Tests
{
    // Not under Mono (WPF types): choosing an output, a device or a torque turns Start on or off, which the base
    // view model announces to WPF's CommandManager; the battery voltages and the TPMS replies raise message boxes
    // inside their message parsing.
    public class CydanorTests
    {
        public CydanorTests() => Shell.Start();

        static string[] Message(string text) => text.Split('§');

        [Fact]
        public void Outputs_show_the_exit_message_the_vehicle_asked_for_on_quit()
        {
            var module = new FakeModule();
            var vm = new CydanorOutputsViewModel { Module = module };
            var busy = new List<string>();
            Messenger.Default.Register<NotificationMessage<string>>(this, m => busy.Add(m.Content));
            vm.ParseMessage(Message("201§0§100§0§0§210§1§Restoring outputs§5§0§0§0§103§Select an output"));
            vm.QuitTestCommand.Execute(null);
            Messenger.Default.Unregister(this);

            // The quit goes out once the exit message's lifetime has passed, without holding the caller meanwhile.
            Assert.True(SpinWait.SpinUntil(() => module.Replies.Count > 0, 5000));
            Assert.Equal(17, vm.Enumerations.Count);
            Assert.Equal("Select an output", vm.ProgressText);
            Assert.Equal(new[] { "Restoring outputs" }, busy);
            Assert.Equal(new[] { "204" }, module.Replies);
        }

        [Fact]
        public void Load_battery_voltage_shows_the_exit_message_on_quit()
        {
            var module = new FakeModule();
            var vm = new LoadBatteryVoltageViewModel { Module = module };
            var busy = new List<string>();
            Messenger.Default.Register<NotificationMessage<string>>(this, m => busy.Add(m.Content));
            vm.ParseMessage(Message("201§602§100§0§0§210§1§Removing the load§5§0§0§0"));
            vm.QuitTestCommand.Execute(null);
            Messenger.Default.Unregister(this);

            // The quit goes out once the exit message's lifetime has passed, without holding the caller meanwhile.
            Assert.True(SpinWait.SpinUntil(() => module.Replies.Count > 0, 5000));
            Assert.Equal(100u, vm.Datapoint.Id);
            Assert.Equal(new[] { "Removing the load" }, busy);
            Assert.Equal(new[] { "204" }, module.Replies);
        }

        [Fact]
        public void Torque_limit_offers_only_the_retarder_controls_the_vehicle_leaves_visible()
        {
            var vm = new TorqueLimitViewModel { Module = new FakeModule() };
            Assert.Equal(4, vm.Enumerations.Count);

            vm.ParseMessage(Message("490§10§90§480§1"));
            Assert.Equal(new[] { Resources.J1922, Resources.J1939 }, vm.Enumerations.Select(e => e.Value));
            vm.ParseMessage(Message("479§1"));
            Assert.Equal(new[] { Resources.BroadcastEnabled, Resources.BroadcastDisabled }, vm.Enumerations.Select(e => e.Value));
            Assert.False(vm.CommLinkSectionVisible);
            vm.ParseMessage(Message("481§Limit 10 to 90 %"));
            Assert.Equal("Limit 10 to 90 %", vm.TorqueInformation);
        }

        [Fact]
        public void Torque_limit_reads_the_commands_after_an_exit_message()
        {
            var vm = new TorqueLimitViewModel { Module = new FakeModule() };
            vm.ParseMessage(Message("210§1§Restoring the limit§5§0§0§0§481§Limit 10 to 90 %"));

            Assert.Equal("Limit 10 to 90 %", vm.TorqueInformation);
        }

        [Fact]
        public void Serial_retarder_takes_its_link_choice_from_the_vehicle()
        {
            var vm = new SerialRetarderViewModel { Module = new FakeModule() };
            vm.ParseMessage(Message("487§Choose the link§Brake ECU J1922§Retarder ECU J1939§103§Retarder on"));
            vm.CommLink = CommunicationLink.J1939;

            Assert.Equal(("Choose the link", "Brake ECU J1922", "Retarder ECU J1939"), (vm.SelectionPanelInstruction, vm.FirstSelectionText, vm.SecondSelectionText));
            Assert.Equal("Retarder on", vm.ProgressText);
            Assert.Equal(new[] { Resources.Engine, Resources.Exhaust, Resources.Driveline, Resources.Transmission }, vm.Enumerations.Select(e => e.Value));
        }

        [Fact]
        public void Serial_retarder_shows_the_exit_message_on_quit_without_holding_the_caller()
        {
            var module = new FakeModule();
            var vm = new SerialRetarderViewModel { Module = module };
            var busy = new List<string>();
            Messenger.Default.Register<NotificationMessage<string>>(this, m => busy.Add(m.Content));
            // Start turns Start off, which the base view model fails to announce under Mono once the state is set.
            try { vm.ParseMessage(Message("201§0§100§0§0")); } catch (System.NotImplementedException) { }
            vm.ParseMessage(Message("210§1§Leaving the retarder test§1000§0§0§0"));
            vm.QuitTestCommand.Execute(null);
            Messenger.Default.Unregister(this);

            Assert.Empty(module.Replies);
            Assert.True(SpinWait.SpinUntil(() => module.Replies.Count > 0, 5000));
            Assert.Equal(new[] { "Leaving the retarder test" }, busy);
            Assert.Equal(new[] { "204" }, module.Replies);
        }

        [Fact]
        public void Serial_retarder_lets_the_vehicle_turn_the_link_choice_off_and_on()
        {
            var vm = new SerialRetarderViewModel { Module = new FakeModule() };
            vm.ParseMessage(Message("477§0"));
            Assert.False(vm.EnableSelection);
            vm.ParseMessage(Message("477§1"));
            Assert.True(vm.EnableSelection);
        }

        [Fact]
        public void Tpms_axles_check_their_edits_and_are_ready_to_write_only_when_changed_and_valid()
        {
            var vm = new TpmsAxleSetupViewModel { Module = new FakeModule() };
            var axle = new TpmsAxleModel(AxleConfig.Normal, 1, false, 100, new[] { 11, 12 }, new[] { 1, 2 }, new[] { false, false });
            vm.Axles.Add(axle);
            Assert.False(vm.ReadyForWriting);

            axle.LeftInnerSensorId = 21;
            Assert.Equal(PropertyChangedStatus.ChangedValid, axle.LeftInnerSensorIdStatus);
            Assert.True(vm.ReadyForWriting);

            axle.AxlePressure = 180;
            Assert.Equal(PropertyChangedStatus.Invalid, axle.AxlePressureStatus);
            Assert.False(vm.ReadyForWriting);

            axle.AxlePressure = 120;
            Assert.Contains("Left Inner Sensor ID Old Value: 11", axle.ToString());
            axle.ResetAxle();
            Assert.False(vm.ReadyForWriting);
        }
    }
}
