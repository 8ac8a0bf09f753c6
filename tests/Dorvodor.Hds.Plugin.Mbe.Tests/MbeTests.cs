using System;
using System.Linq;
using System.Reflection;
using Dorvodor.Hds.Plugin.Mbe.Properties;
using Dorvodor.Hds.Plugin.Mbe.ViewModel;
using Dorvodor.Hds.Plugin.Tests;
using Xunit;

namespace Dorvodor.Hds.Plugin.Mbe.Tests
{
    // Not under Mono: the injector classification code (702), whose view model's constructor sets StartTestEnabled,
    // which the base view model announces through DispatcherHelper.CheckBeginInvokeOnUI (Dispatcher.BeginInvoke:
    // NotImplementedException in Mono).
    public class MbeTests
    {
        public MbeTests() => Shell.Start();

        static string[] Message(string text) => text.Split('§');

        // Start (OnStart) turns the Start button off, which the base view model announces to WPF's CommandManager:
        // that does not run under Mono, so the test drives the crank from the vehicle's messages on.
        [Fact]
        public void Relative_compression_cranks_the_cylinders_and_ends_abnormally_after_thirty_seconds()
        {
            var module = new FakeModule();
            var vm = new RelativeCompressionViewModel { Module = module };
            vm.ParseMessage(Message("201§700§100§0§0§0§11§12§13§14§15§16§0§Initializing§Cranking§Complete"));
            vm.ParseMessage(Message("206§700"));
            Assert.Equal("Cranking", vm.ProgressText);
            Assert.Equal(new uint[] { 11, 12, 13, 14, 15, 16 }, module.Subscribed.Select(dp => dp.Id));
            Assert.Equal(new[] { "#1", "#6" }, new[] { vm.Injectors[0].Index, vm.Injectors[5].Index });

            var tick = typeof(RelativeCompressionViewModel).GetMethod("Timer_OnTick", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int second = 0; second <= 30; second++) tick.Invoke(vm, new object[] { null });
            vm.QuitTestCommand.Execute(null);

            Assert.Equal(Resources.AbnormalTermination, vm.ProgressText);
            Assert.Empty(module.Subscribed);
            Assert.Equal(new[] { "204" }, module.Replies);
            Assert.Equal(Resources.AbnormalTermination + Environment.NewLine, Shell.LastTestResult.ResultDescription);
        }

        [Fact]
        public void Calibration_passwords_send_the_asked_levels_and_report_the_accepted_ones()
        {
            var module = new FakeModule();
            var vm = new EnterCalibrationPasswordViewModel { Module = module };
            vm.ParseMessage(Message("201§701§100§ASK=2;5;§SET=1;§WRONG=§"));
            Assert.Equal(Resources.PasswordEntered, vm.Level1PasswordValue);
            Assert.True(vm.Level2PasswordEnabled && vm.Level5PasswordEnabled && !vm.Level1PasswordEnabled);

            vm.Level2PasswordValue = "abc";
            vm.StartTestCommand.Execute(null);
            vm.ParseMessage(Message("206§701§ASK=§SET=1;2;§WRONG=5;§"));
            vm.QuitTestCommand.Execute(null);

            Assert.Equal(Resources.PasswordIncorrect, vm.Level5PasswordValue);
            Assert.Equal(new[] { "207§ASK=5;§2=abc§", "204§1;2;§" }, module.Replies);
        }
    }
}
