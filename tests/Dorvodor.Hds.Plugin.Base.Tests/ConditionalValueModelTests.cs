using System;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.Model;
using Xunit;

namespace Dorvodor.Hds.Plugin.Base.Tests
{
    public class ConditionalValueModelTests
    {
        static bool Check(TriggerType trigger, string desired, string maximum, string reading)
        {
            var model = new ConditionalValueModel(new FakeDatapoint(1), trigger, desired, maximum);
            model.UpdateDatapoint(new FakeDatapoint(1, reading));
            return model.IsInRange;
        }

        [Theory]
        [InlineData(TriggerType.Minimum, "10", null, "10", true)]
        [InlineData(TriggerType.Minimum, "10", null, "9.5", false)]
        [InlineData(TriggerType.Minimum, "10", null, "N/A", false)]
        [InlineData(TriggerType.Maximum, "400", null, "401", false)]
        [InlineData(TriggerType.Equal, "400", null, "400.0", true)]
        [InlineData(TriggerType.Equal, "Released", null, "Applied", false)]
        [InlineData(TriggerType.Equal, "On | Active | True", null, "Active", true)]
        [InlineData(TriggerType.NotEqual, "Applied", null, "Released", true)]
        [InlineData(TriggerType.InRange, "0.0", null, "0.1", false)]
        [InlineData(TriggerType.InRange, "1", "5", "3", true)]
        public void Each_trigger_type_checks_its_range(TriggerType trigger, string desired, string maximum, string reading, bool inRange)
        {
            Assert.Equal(inRange, Check(trigger, desired, maximum, reading));
        }

        [Fact]
        public void An_invalid_reading_passes_only_when_allowed()
        {
            var model = new ConditionalValueModel(new FakeDatapoint(1), TriggerType.Minimum, "0");
            var invalid = new FakeDatapoint(1, "5") { IsValidValue = false };
            model.UpdateDatapoint(invalid);
            Assert.False(model.IsInRange);

            model.IsInvalidValueAcceptable = true;
            model.UpdateDatapoint(invalid);
            Assert.True(model.IsInRange);
        }

        [Fact]
        public void A_minimum_and_a_maximum_on_one_datapoint_merge_into_a_range()
        {
            var dp = new FakeDatapoint(1, "120");
            var model = new ConditionalValueModel(dp, TriggerType.Minimum, "100");

            Assert.False(model.Update(new ConditionalValueModel(new FakeDatapoint(2), TriggerType.Maximum, "110")));
            Assert.True(model.Update(new ConditionalValueModel(dp, TriggerType.Maximum, "110")));

            Assert.False(model.IsInRange);
            Assert.Contains("between 100 and 110", model.Description);
        }

        [Fact]
        public void A_limit_that_is_not_a_number_is_refused()
        {
            Assert.Throws<ArgumentException>(() => new ConditionalValueModel(new FakeDatapoint(1), TriggerType.Maximum, "high"));
        }
    }
}
