using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Dalnemex.Entities;
using Dorvodor.Hds.Plugin.Dalnemex.Model;
using Dorvodor.Hds.Plugin.Tests;
using Xunit;
using Resources = Dorvodor.Hds.Plugin.Dalnemex.Properties.Resources;

namespace Dorvodor.Hds.Plugin.Dalnemex.Tests
{
    // Not under Mono: the selection view model's constructor sets DelayValue "0", which disables Start, and Start of the
    // guided test disables it too: PluginViewModelBase.StartTestEnabled runs DispatcherHelper.CheckBeginInvokeOnUI(() =>
    // CommandManager.InvalidateRequerySuggested()) - off the UI thread Mono's Dispatcher.BeginInvoke throws
    // NotImplementedException, on it CommandManager's PresentationCore is missing. The guided test's step updates read
    // PluginBase.PreconditionViewModel, and Mono can't load PluginBase (its field testView is a PresentationFramework UserControl).
    // The relative compression view's DataContext is the guided test's SimpleTestViewModel: the guided test covers it.
    public class DalnemexTests
    {
        public DalnemexTests() => Services.Start();

        static string[] Message(string text) => text.Split('§');

        // A two-step test with a 1:30 countdown and a 0-15 s delay, its selections from category 7.
        static DalnemexTestModel CountdownTest(CategoryModule module)
        {
            var model = new DalnemexTestModel();
            model.ParseFromStartMessage(module, Message(
                "201§254§100§2§110§1§120§1§50§1§111§1§112§0§0§2§Manual end: hold the button§2§1§9§True§1§30§True§0§15§5§Delay§Wait§Seconds§7"));
            return model;
        }

        [Fact]
        public void Test_model_reads_steps_warnings_timing_and_selections_from_the_start_message_and_walks_the_steps()
        {
            var module = new CategoryModule { Categories = { [7] = new uint[] { 130, 131 } } };
            var model = CountdownTest(module);

            Assert.Equal(254, model.ScreenId);
            Assert.Equal(120u, model.Step.PreconditionValues.Single().Datapoint.Id);
            Assert.Equal(new uint[] { 111 }, model.Step.SupportDatapoints.Select(dp => dp.Id));
            Assert.Equal(DisplayType.List, model.Step.DisplayType);
            Assert.Equal(new[] { Resources.MafCalibrationCaution }, model.HtmlStreams);
            Assert.Equal(TimeSpan.FromSeconds(90), model.CountDownTime);
            Assert.Equal((0, 15, 5, Resources.DelayColon, "Seconds"), (model.DelaySetup.Minimum, model.DelaySetup.Maximum,
                model.DelaySetup.Default, model.DelaySetup.Label, model.DelaySetup.Units));
            Assert.Equal(new uint[] { 130, 131 }, model.Selections.Select(dp => dp.Id));

            model.SelectionData = 40;
            Assert.Equal("207§1§110§0§130§40§", model.StartTestCommand);
            Assert.Equal(StepStatus.Pending, model.Step.Status);
            module.Receive(110, "1");
            model.Step.Update();
            Assert.Equal(StepStatus.Running, model.Step.Status);

            Assert.True(model.MoveToNextStep());
            Assert.Equal(DisplayType.Graph, model.Step.DisplayType);
            Assert.False(model.MoreStepsLeft || model.MoveToNextStep());
            Assert.Equal(112u, model.Step.Datapoint.Id);
        }

        [Fact]
        public void Guided_test_offers_the_delay_and_the_skip_of_its_first_step_and_subscribes_that_step()
        {
            var module = new FakeModule();
            var vm = (PluginViewModelBase)Activator.CreateInstance(   // internal to the plugin, as its views create it
                typeof(Resources).Assembly.GetType("Dorvodor.Hds.Plugin.Dalnemex.ViewModel.SimpleTestViewModel"), true);
            vm.Module = module;
            vm.ParseMessage(Message("201§254§100§2§110§0§1§111§0§112§0§0§0§§0§False§0§0§True§0§15§5§Delay§Wait§Seconds§0"));

            Assert.Equal($" {Resources.SelectDelayNotes} {Resources.SkipStandardTestNote}", vm.ProgressText);
            Assert.Equal("0 - 15 Seconds", vm.GetType().GetProperty("NumericRange").GetValue(vm));
            Assert.Equal("5", vm.GetType().GetProperty("NumericValue").GetValue(vm));
            Assert.Equal(new uint[] { 111 }, vm.ParameterList.Datapoints.Select(dp => dp.Datapoint.Id));
            Assert.Equal(new uint[] { 111, 110 }, module.Subscribed.Select(dp => dp.Id));
        }

        [Fact]
        public void Countdown_that_runs_out_stops_the_actuator_and_lets_the_next_press_start_again()
        {
            var module = new CategoryModule { Categories = { [7] = new uint[] { 130, 131 } } };
            var model = CountdownTest(module);
            // Its constructor can't run under Mono (above): the screen is taken as Start left it, the 90 s countdown running.
            var type = typeof(Resources).Assembly.GetType("Dorvodor.Hds.Plugin.Dalnemex.ViewModel.SelectionViewModel");
            var vm = (PluginViewModelBase)FormatterServices.GetUninitializedObject(type);
            void Set(Type owner, string field, object value) => owner.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, value);
            Set(typeof(PluginViewModelBase), "module", module);
            Set(typeof(PluginViewModelBase), "quitTestEnabled", true);
            Set(type, "dalnemexTestData", model);
            Set(type, "runningTest", true);
            Set(type, "testStatus", Enum.Parse(type.GetField("testStatus", BindingFlags.NonPublic | BindingFlags.Instance).FieldType, "Standard"));
            Set(type, "testStartTime", DateTime.Now.AddSeconds(-91));
            vm.StartText = Base.Properties.Resources.Stop;

            type.GetMethod("UpdateTestTimer", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, new object[] { null });

            Assert.Equal("215§", module.Replies.Single());
            Assert.Equal(Base.Properties.Resources.Start, vm.StartText);
        }
    }
}
