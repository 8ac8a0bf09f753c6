using Version = System.Version;
using Guid = System.Guid;
using System.IO;
using System.Linq;
using Dorvodor.IQ.Platform.ActivationCodeDecoder;
using Xunit;

public class ActivationCodeManagerTests
{
    private static string NewDataFile() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dat");

    [Fact]
    public void DataFileIsInitialisedForTheDeviceAndDeleted()
    {
        string path = NewDataFile();
        Assert.True(ActivationCodeManager.InitializeDataFile((short)ProductId.DorvodorPocketIq2, path, "Pocket IQ"));
        Assert.True(File.Exists(path));
        Assert.Equal(ProductId.DorvodorPocketIq2, ActivationCodeManager.ProductId);

        Assert.True(ActivationCodeManager.DeleteDataFile());
        Assert.False(File.Exists(path));
        Assert.Equal(ProductId.None, ActivationCodeManager.ProductId);
        Assert.Equal((int)ActivationCodeManagerErrorCode.PATH_NOTINITIALIZED, ActivationCodeManager.LastResult);
    }

    [Fact]
    public void ModuleDefinitionsAreCreatedListedLookedUpAndDeleted()
    {
        string path = NewDataFile();
        Assert.True(ActivationCodeManager.InitializeDataFile(8, path, "Pocket IQ"));
        Assert.True(ActivationCodeManager.CreateModuleDefinition(8, new VehicleApplication(ApplicationId.TorronixMack, (int)ModuleId.Torronix, "Mack engines", new Version(2, 5), RegistrationStatus.Unknown, 0, 0, false, "Mack", "Mack")));
        Assert.True(ActivationCodeManager.CreateModuleDefinition(8, new VehicleApplication(ApplicationId.Paccar, (int)ModuleId.Paccar, "Paccar engines", new Version(1, 0), RegistrationStatus.Unknown, 0, 0, false, "Paccar", "Paccar")));

        // The definitions live in the data file: opening it again lists them.
        Assert.True(ActivationCodeManager.InitializeDataFile(8, path, "Pocket IQ"));
        var installed = ActivationCodeManager.GetInstalledApplications();
        Assert.Equal(new[] { "Mack engines", "Paccar engines" }, installed.Select(a => a.Description));
        Assert.Equal(new Version(2, 5), installed[0].Version);
        Assert.All(installed, a => Assert.False(a.IsRegistered));

        VehicleApplication paccar = ActivationCodeManager.GetInstalledApplicationByMake("Paccar");
        Assert.Equal((int)ModuleId.Paccar, paccar.ModuleId);
        Assert.Null(ActivationCodeManager.GetInstalledApplicationByMake("Pac"));
        Assert.Equal((int)ActivationCodeManagerErrorCode.MODULE_NOT_FOUND, ActivationCodeManager.LastResult);

        Assert.True(ActivationCodeManager.DeleteModuleDefinition((int)ModuleId.Torronix));
        Assert.False(ActivationCodeManager.DeleteModuleDefinition((int)ModuleId.Torronix));
        Assert.Equal((int)ModuleId.Paccar, ActivationCodeManager.GetInstalledApplications().Single().ModuleId);
        ActivationCodeManager.DeleteDataFile();
    }
}
