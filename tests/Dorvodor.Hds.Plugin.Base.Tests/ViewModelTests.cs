using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.Model;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Xunit;

namespace Dorvodor.Hds.Plugin.Base.Tests
{
    public class ViewModelTests
    {
        [Fact]
        public void Quit_is_sent_once_though_cleanup_follows()
        {
            var module = new FakeModule();
            var vm = new TestViewModel { Module = module };
            vm.ViewActivatedCommand.Execute(null);

            vm.QuitTestCommand.Execute(null);
            vm.Cleanup();

            Assert.Equal(new[] { "204" }, module.Replies);
        }

        [Fact]
        public void Cleanup_without_quit_sends_quit_and_drops_subscriptions()
        {
            var module = new FakeModule();
            var vm = new TestViewModel { Module = module };
            vm.DatapointsSubscribed.Add(module.Add(1));
            vm.ViewActivatedCommand.Execute(null);
            Assert.Single(module.Subscribed);

            vm.Cleanup();

            Assert.Equal(new[] { "204" }, module.Replies);
            Assert.Empty(module.Subscribed);
        }

        [Fact]
        public void Associated_parameters_take_this_modules_quick_list_and_follow_its_readings()
        {
            var module = new FakeModule();
            var other = new FakeModule();
            Host.QuickList.Items = new List<Dorvodor.Xvds.IXvdsDatapoint> { module.Add(1, "5", "V"), other.Add(2) };
            var vm = new TestViewModel { Module = module };

            vm.Populate(0);
            module.Receive(1, "12");

            var row = Assert.Single(vm.ParameterList.DisplayedDatapoints);
            Assert.Equal("12 V", row.ValueWithUnit);
            Assert.True(vm.ParameterList.ListPopulated);
            Assert.Equal(new uint[] { 1 }, vm.DatapointsSubscribed.Select(dp => dp.Id));
        }

        [Fact]
        public void Preconditions_report_when_readings_come_into_range()
        {
            var module = new FakeModule();
            var rpm = module.Add(1, "800");
            var speed = module.Add(2, "0");
            var vm = new PreconditionViewModel { Module = module };
            var changes = new List<bool>();
            vm.PreconditionsOutOfRangeChanged += (s, inRange) => changes.Add(inRange);

            vm.Preconditions = new ObservableCollection<ConditionalValueModel>
            {
                new ConditionalValueModel(rpm, TriggerType.Maximum, "400"),
                new ConditionalValueModel(speed, TriggerType.Equal, "0")
            };
            Assert.Same(rpm, Assert.Single(vm.UnmatchedPreconditions).Datapoint);
            Assert.Equal(2, module.Subscribed.Count);

            module.Receive(1, "0");

            Assert.True(vm.PreconditionsInRange);
            Assert.Empty(vm.UnmatchedPreconditions);
            Assert.Equal(new[] { false, true }, changes);
        }

        [Fact]
        public void Preconditions_replaced_for_a_new_step_are_all_released_at_cleanup()
        {
            new TestViewModel(); // registers the shell's datapoint service, which cleanup goes through
            var module = new FakeModule();
            var rpm = module.Add(1, "800");
            var speed = module.Add(2, "5");
            var vm = new PreconditionViewModel { Module = module };
            var changes = new List<bool>();
            vm.PreconditionsOutOfRangeChanged += (s, inRange) => changes.Add(inRange);

            vm.Preconditions = new ObservableCollection<ConditionalValueModel> { new ConditionalValueModel(rpm, TriggerType.Maximum, "400") };
            vm.Preconditions = new ObservableCollection<ConditionalValueModel> { new ConditionalValueModel(speed, TriggerType.Equal, "0") };
            vm.Cleanup();
            module.Receive(2, "0");

            Assert.Equal(new[] { false }, changes);
            Assert.Empty(module.Subscribed);
        }
    }
}
