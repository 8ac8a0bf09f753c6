using Dorvodor.Vehicle;
using Dorvodor.Vehicle.Deere;
using Dorvodor.Vehicle.RALVOMEX;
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

        [Fact]
        public void ConvertVinRepairsCheckDigit()
        {
            Assert.Equal("1M8GDM9AXKP042788", Vin.ConvertVin("1M8GDM9AAKP042788"));
            Assert.True(new Vin("1M8GDM9AAKP042788").IsValid);
        }

        [Fact]
        public void AnotherVinSetOnAVinIsJudgedAnew()
        {
            var vin = new Vin("1M8GDM9AXKP042788") { VinString = "1M8GDM9A1KP042788" };
            Assert.Equal(VinCheckStatus.InvalidCheckDigit, vin.CheckStatus);
            vin.VinString = "1M8GDM9AAKP042788";
            Assert.True(vin.IsValid);
        }

        [Fact]
        public void LowerCaseAndPaddedVinsGetTheRightCheckDigit()
        {
            Assert.Equal("1M8GDM9AXKP042788", Vin.ConvertVin("1m8gdm9aakp042788"));
            Assert.Equal("1M8GDM9AXKP042788", Vin.ConvertVin(" 1M8GDM9AAKP042788 "));
            Assert.True(new Vin("1m8gdm9axkp042788").IsValid);
        }

        [Fact]
        public void DecodesManufacturerCountryAndModelYear()
        {
            var vin = new Vin("1M8GDM9AXKP042788");
            Assert.Equal("MCI", vin.GetManufacturer());
            Assert.Equal("UNITED STATES", vin.GetCountryOfOrigin());
            Assert.Equal("2019", vin.GetModelYear());
        }

        [Theory]
        [InlineData("", VinCheckStatus.Empty)]
        [InlineData("1M8GDM9AXKP04278", VinCheckStatus.TooShort)]
        [InlineData("1M8GDM9AXKP0427881", VinCheckStatus.TooLong)]
        [InlineData("1M8GDM9AXKO042788", VinCheckStatus.InvalidCharacters)]
        [InlineData("1M8GDM9AXKP,42788", VinCheckStatus.InvalidCharacters)]
        [InlineData("1M8GDM9A1KP042788", VinCheckStatus.InvalidCheckDigit)]
        [InlineData("11111111111111111", VinCheckStatus.RepeatingNumber)]
        public void InvalidVinIsReported(string vin, VinCheckStatus status)
        {
            Assert.Equal(status, Vin.CheckIsValid(vin));
            Assert.False(new Vin(vin).IsValid);
        }

        [Fact]
        public void DecodesDeereVins()
        {
            Assert.False(DeereVin.IsValid("1RW8330"));
            var short13 = DeereVin.GetData("RW8330P012345");
            Assert.Equal("RW", short13.FactoryCode);
            Assert.Equal("8330", short13.ModelNumber);
            Assert.Equal('P', short13.EmissionsLevel);
            Assert.Equal("012345", short13.SerialNumber);
            var long17 = DeereVin.GetData("1RW8330RCBD012345");
            Assert.True(DeereVin.IsValid("1RW8330RCBD012345"));
            Assert.Equal("1RW", long17.FactoryCode);
            Assert.Equal('B', long17.CalendarYearCode);
            Assert.Equal("8R", long17.Series);
            Assert.Equal("12345", long17.SerialNumber);
        }

        [Fact]
        public void DecodesRalvomexModelAndEngine()
        {
            var vehicle = RalvomexVin.GetVehicleData("1FUJGLDR0CLBP8834");
            Assert.Equal("Cascadia", vehicle.Model.Model);
            Assert.Equal("125 Sleeper Cab", vehicle.Model.SubModel);
            Assert.Equal(RalvomexEngineManufacturer.DetroitDiesel, vehicle.Engine.Manufacturer);
            Assert.Equal("DD15", vehicle.Engine.Model);
            Assert.Null(RalvomexVin.GetVehicleData("1M8GDM9AXKP042788"));
        }
    }
}
