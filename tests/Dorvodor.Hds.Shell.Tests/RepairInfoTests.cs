using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorvodor.Hds.Shell.Properties;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.Hds.Shell.ViewModel.Settings;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.ViewModel.Faults;
using Renrizo.Sdk.DataServices;
using Renrizo.Sdk.DataServices.AuthLink;
using Renrizo.Sdk.DataServices.RepairConnect.Models;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>
    /// Starts the repair-information stand-in (stubs/RepairInfo) once and points the shell's settings at it.
    /// </summary>
    public static class RepairInfoStandIn
    {
        private static readonly Lazy<string> url = new Lazy<string>(() =>
        {
            TestContainer.Setup();
            string root = TestContainer.FreePrefix();
            RepairInfo.RepairInfoServer.Start(root);
            foreach (var name in new[] { "M1AuthServiceUrl", "M1AuthLinkServiceUrl", "M1DataServiceUrl", "RepairConnectServiceUrl" })
                Settings.Default[name] = root;
            Settings.Default["M1NativeAccessId"] = "dvd-app-0001";
            Settings.Default["M1NativeAccessSecret"] = "app-secret-0001";
            var m1 = ServiceLocator.GetService<IM1SettingsService>();
            m1.SecureGatewayUsername = "tech";
            m1.SecureGatewayPassword = "wrench42";
            RepairInfoAccount.SetPaid(true);
            return root;
        });

        public static string Url => url.Value;

        /// <summary>The repair service with the 2019 Kestrel K900 identified through the qualifier cascade.</summary>
        public static IRepairConnectService RepairConnectWithVehicle()
        {
            _ = Url;
            var rc = ServiceLocator.GetService<IRepairConnectService>();
            QualifierModel Pick(System.Collections.Generic.IList<QualifierModel> list, string value) => list.Single(q => q.Value == value);
            var model = Pick(rc.GetModels(Pick(rc.GetMakes(Pick(rc.GetYears(), "2019").M1VehicleId), "Kestrel").M1VehicleId), "K900");
            var vehicle = new IdentifiedM1Vehicle("2019", "Kestrel", "K900", Pick(rc.GetEngines(model.M1VehicleId), "KX13 12.9L"));
            vehicle.SetBrakes(Pick(rc.GetBrakes(vehicle.M1VehicleId), "Haldex ABS"));
            vehicle.SetTransmission(Pick(rc.GetTransmissions(vehicle.M1VehicleId), "Ferro 10-Speed"));
            rc.IdentifiedM1VehicleDetails = vehicle;
            return rc;
        }
    }

    [Collection("Shell")]
    public class RepairInfoServiceTests
    {
        public RepairInfoServiceTests()
        {
            _ = RepairInfoStandIn.Url;
        }

        [Fact]
        public void M1SignInProvisionsTheInstanceOnceAndThenRefreshes()
        {
            var auth = ServiceLocator.GetService<IM1AuthService>();
            Assert.True(auth.AppAuthenticate().Success);
            var first = auth.AccessToken;
            var stored = new M1SettingsService();
            Assert.StartsWith("INS-", stored.InstanceNumber);
            Assert.True(auth.AppAuthenticate().Success);
            Assert.NotEqual(first, auth.AccessToken);
            Assert.Equal(stored.InstanceNumber, new M1SettingsService().InstanceNumber);
        }

        [Fact]
        public void ProvisioningWithAWrongApplicationSecretIsRefusedAndStoresNothing()
        {
            var settings = new M1SettingsService { ActivationId = null, InstanceNumber = null };
            Settings.Default["M1NativeAccessSecret"] = "wrong-secret";
            try
            {
                var auth = new M1AuthService(settings);
                var result = auth.AppAuthenticate();
                Assert.False(result.Success);
                Assert.True(result.Response.IsUnauthorized);
                Assert.Null(auth.AccessToken);
                Assert.Null(settings.InstanceNumber);
            }
            finally
            {
                Settings.Default["M1NativeAccessSecret"] = "app-secret-0001";
            }
        }

        [Fact]
        public void VinDecodesAndFaultPagesComeForTheIdentifiedVehicle()
        {
            var rc = RepairInfoStandIn.RepairConnectWithVehicle();
            Assert.Equal(new[] { "KX13 12.9L", "Corvan C15 14.9L" }, rc.DecodeVin("1KS5K9EX0KA000123").Select(c => c.EngineName));
            Assert.Empty(rc.DecodeVin("1KS5K9EX0KA999999"));
            var fault = RepairConnectFault.GetJ1939Fault(0, 190, 2);
            Assert.Contains("Engine Speed - Data Erratic", rc.GetDescription(fault, out bool noContent));
            Assert.False(noContent);
            Assert.Equal(new[] { "Engine Speed Sensor", "Engine Wiring Harness" }, rc.GetComponents(fault).Select(c => c.Component));
            Assert.Contains("torque to 10 Nm", rc.GetRemoveAndInstall("Engine Speed Sensor"));
            Assert.Null(rc.GetSpecifications("Engine Speed Sensor"));
            Assert.Contains("brake system wiring diagram", rc.GetSystemWiringDiagrams(SystemTypes.Abs));
            Assert.Equal(new[] { "J1939", "J1708", "OBD2", "OEM" }, rc.GetDtcSelectorProtocols(rc.IdentifiedM1VehicleDetails.M1VehicleId).Select(p => p.DisplayableValue));
        }

        [Fact]
        public void OlderLookupsNarrowTheCodesStepByStep()
        {
            _ = RepairInfoStandIn.Url;
            var j1939 = ServiceLocator.GetService<IRepairConnectJ1939>();
            var sa = j1939.GetSourceAddressCodes(1001).Single();
            Assert.Equal(new[] { 110, 190 }, j1939.GetSpnCodes(1001, sa.Id).Select(s => s.Id));
            var j1708 = ServiceLocator.GetService<IRepairConnectJ1708>();
            var sid = j1708.GetSidCodes(1001, j1708.GetMidCodes(1001).Single().Id).Single();
            Assert.Equal(5, j1708.GetFmiCodes(1001, 128, sid.Id, false).Single().Id);
            var obd2 = ServiceLocator.GetService<IRepairConnectObd2>();
            Assert.Equal("P0217", obd2.GetTroubleCodes(1002, obd2.GetSystemIdCodes(1002).Single().Id).Single().Id);
            Assert.Equal("EC-1234", ServiceLocator.GetService<IRepairConnectOem>().GetOemCodes(1001).Single().Id);
        }

        [Fact]
        public void AuthLinkAuthenticatesInitiatesAndSigns()
        {
            var link = (IAuthLinkService)ServiceLocator.Current.GetInstance(typeof(IAuthLinkService));
            var state = new TaskCompletionSource<IssFailureResult>();
            link.RequestAuthState("tech01", "pass01", r => state.SetResult(r));
            Assert.True(state.Task.Result.Success);
            Assert.True(link.IsReady);
            var initiate = new TaskCompletionSource<M1Response<IssInitiateResponse>>();
            link.InitiateAuthLink("tech01", "pass01", "0x1A", "DV123456", r => initiate.SetResult(r));
            var session = initiate.Task.Result.Data.LinkData.LinkResponseContent.SessionId;
            var sign = new TaskCompletionSource<M1Response<IssSignResponse>>();
            link.SignAuthLink("tech01", "pass01", "A1B2C3", r => sign.SetResult(r));
            Assert.Equal(session, sign.Task.Result.Data.LinkData.LinkResponseContent.SessionId);
            Assert.False(string.IsNullOrEmpty(sign.Task.Result.Data.LinkData.LinkResponseContent.ChallengeResponse));
            var noChallenge = new TaskCompletionSource<M1Response<IssSignResponse>>();
            link.SignAuthLink("tech01", "pass01", null, r => noChallenge.SetResult(r));
            Assert.Equal(IssHttpStatusCode.MalformedRequest, noChallenge.Task.Result.Data.LinkData.LinkResponseStatusCode);

            var unknownOem = new TaskCompletionSource<M1Response<IssInitiateResponse>>();
            link.InitiateAuthLink("tech01", "pass01", "0x99", "DV123456", r => unknownOem.SetResult(r));
            Assert.Equal(IssHttpStatusCode.AccessDenied, unknownOem.Task.Result.Data.LinkData.LinkResponseStatusCode);
        }
    }

    /// <summary>
    /// The repair-information screens' view-model logic through the real services on the stand-in.
    /// </summary>
    [Collection("Shell")]
    public class RepairInfoScreenTests
    {
        [Fact]
        public void FaultPagesShowTheRepairContentOrTheirOwnText()
        {
            var rc = RepairInfoStandIn.RepairConnectWithVehicle();
            rc.RepairConnectFault = RepairConnectFault.GetJ1939Fault(0, 190, 2);
            ServiceLocator.GetService<IFaultService>().RepairConnectComponents = rc.GetComponents(rc.RepairConnectFault).ToList();

            var description = new DescriptionViewModel();
            description.LoadDescription();
            Assert.Contains("Engine Speed - Data Erratic", description.Description);
            var removeAndInstall = new RemoveAndInstallViewModel();
            removeAndInstall.LoadDescription();
            Assert.Equal("Engine Speed Sensor", removeAndInstall.SelectedComponent.Name);
            Assert.Contains("torque to 10 Nm", removeAndInstall.Description);
            var specs = new SpecsViewModel();
            specs.LoadDescription();
            Assert.False(specs.IsRepairConnectDescriptionAvailable);
            Assert.Equal(Strings.Specs_Window_Invalid_RepairConnect_Message, specs.Description);
        }

        [Fact]
        public void FaultPagesShowTheirOwnTextWhenTheSubscriptionHasEnded()
        {
            var rc = RepairInfoStandIn.RepairConnectWithVehicle();
            rc.RepairConnectFault = RepairConnectFault.GetJ1939Fault(0, 190, 2);
            RepairInfoAccount.SetPaid(false);
            try
            {
                Assert.Empty(rc.GetComponents(rc.RepairConnectFault));
                ServiceLocator.GetService<IFaultService>().RepairConnectComponents = new List<ComponentModel> { new ComponentModel("Engine Speed Sensor", true) };
                var removeAndInstall = new RemoveAndInstallViewModel();
                removeAndInstall.LoadDescription();
                Assert.False(removeAndInstall.IsRepairConnectDescriptionAvailable);
                Assert.Equal(Strings.Remove_And_Install_Window_Invalid_RepairConnect_Message, removeAndInstall.Description);
                var diagram = new Dorvodor.Hds.Shell.Models.DiagramModel { ImageEntry = new Renrizo.Sdk.DataServices.RepairConnect.Helpers.ImageEntry("G1001", RepairInfoStandIn.Url + "repair/images/G1001") };
                new DiagramsViewModel().ShowImage(diagram);
                Assert.False(diagram.IsImageLoaded);
            }
            finally
            {
                RepairInfoAccount.SetPaid(true);
            }
        }

        [Fact]
        public void DiagramsLoadByKindAndFetchTheirPictures()
        {
            var rc = RepairInfoStandIn.RepairConnectWithVehicle();
            rc.RepairConnectFault = RepairConnectFault.GetJ1939Fault(0, 190, 2);
            ServiceLocator.GetService<IFaultService>().RepairConnectComponents = rc.GetComponents(rc.RepairConnectFault).ToList();
            var diagrams = new DiagramsViewModel();
            diagrams.LoadDescription();
            for (int i = 0; i < 100 && (diagrams.LoadingLocators || diagrams.LoadingConnectors || diagrams.LoadingSubcircuitDiagrams); i++) Thread.Sleep(50);
            var locator = diagrams.LocatorModels.Single();
            Assert.Equal(DiagramType.Locator, locator.DiagramType);
            Assert.Equal("Engine Speed Sensor", locator.DiagramName);
            Assert.True(diagrams.NoConnectorsAvailable);
            diagrams.ShowImage(locator);
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, ((byte[])locator.DiagramImage).Take(2));
            Assert.Null(locator.SvgBytes);
        }

        [Fact]
        public void ProtocolSelectionListsTheVehiclesProtocolsAndKeepsThePick()
        {
            RepairInfoStandIn.RepairConnectWithVehicle();
            var selection = new ProtocolSelectionViewModel();
            selection.LoadProtocols();
            Assert.Equal(new[] { "J1939", "J1708", "OBD2", "OEM" }, selection.Protocols.Select(p => p.DisplayableValue));
            Assert.Null(selection.SelectedProtocol);
            selection.SelectedProtocol = selection.Protocols[1];
            selection.Ok();
            Assert.True(selection.IsCloseWindow);
            selection.LoadProtocols();
            Assert.Equal("J1708", selection.SelectedProtocol.DisplayableValue);
        }

        [Fact]
        public void AuthLinkWindowInitiatesThenSignsAndGoesOn()
        {
            _ = RepairInfoStandIn.Url;
            var completed = new ManualResetEventSlim();
            var window = new AuthLinkViewModel { LinkState = new ModuleConnectionContext(null, new OemConfiguration(null, null, null, null, "0x1A"), completed.Set) };
            window.LoadWindow();
            for (int i = 0; i < 100 && !window.ContinueVisible; i++) Thread.Sleep(50);
            Assert.True(window.ContinueVisible);
            window.Continue();
            Assert.True(completed.Wait(10000));
            Assert.Equal(true, window.CloseWindow);

            var refused = new AuthLinkViewModel { LinkState = new ModuleConnectionContext(null, new OemConfiguration(null, null, null, null, "0x99"), () => { }) };
            refused.LoadWindow();
            for (int i = 0; i < 100 && !refused.TryAgainVisible; i++) Thread.Sleep(50);
            Assert.Equal(Strings.FcaGatewayAuthorizationDenied, refused.Status);
            Assert.False(refused.ContinueVisible);
        }

        [Fact]
        public void SettingsPagesSignInToM1AndTestTheGatewayLogin()
        {
            _ = RepairInfoStandIn.Url;
            var repair = new RepairConnectSettingsViewModel { RepairConnectUsername = "tech", RepairConnectPassword = "wrench42" };
            repair.TestRepairConnectLogin();
            Assert.Equal(string.Empty, repair.TestRepairConnectLoginStatusMessage);

            var gateway = new SecureGatewaySettingsViewModel { SecureGatewayUsername = "tech", SecureGatewayPassword = "wrench42" };
            var done = new ManualResetEventSlim();
            gateway.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(gateway.TestingRenrizoProfileManagerLogin) && !gateway.TestingRenrizoProfileManagerLogin) done.Set(); };
            gateway.TestRenrizoProfileManagerLogin();
            Assert.True(done.Wait(10000));
            Assert.Equal(string.Empty, gateway.TestRenrizoProfileManagerLoginStatusMessage);
            Assert.StartsWith("INS-", gateway.SecureGatewayInstanceNumber);
        }
    }
}
