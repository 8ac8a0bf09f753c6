using Dorvodor.Vehicle;
using Xunit;

namespace Dorvodor.Vehicle.Tests
{
    public class VinTests
    {
        [Fact]
        public void ValidVinPassesCheck()
        {
            Assert.Equal(VinCheckStatus.Valid, Vin.CheckIsValid("1M8GDM9AXKP042788"));
        }
    }
}
