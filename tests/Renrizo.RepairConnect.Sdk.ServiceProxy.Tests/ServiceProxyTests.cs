using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using Renrizo.RepairConnect.Sdk.ServiceProxy.AuthenticationService;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Helpers;
using Renrizo.RepairConnect.Sdk.ServiceProxy.MtcService;
using Renrizo.RepairConnect.Sdk.ServiceProxy.MtFaultCodeService;
using Renrizo.RepairConnect.Sdk.ServiceProxy.MtImageService;
using Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1587Service;
using Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service;
using Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService;
using Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService;
using Xunit;
using J1939 = Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service;
using J1587 = Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1587Service;
using Obdii = Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService;
using Oem = Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Tests
{
    public class ServiceProxyTests
    {
        static readonly string Url;
        static readonly string Ticket;

        static ServiceProxyTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            RepairInfo.RepairInfoServer.Start(Url);
            Ticket = Auth().CreateSession(new CreateSessionRequest { UserName = "tech", Password = "wrench42" }).SessionTicket;
        }

        static EndpointAddress At(string service) => new EndpointAddress(Url + service + ".svc");
        static AuthenticationServiceClient Auth() => new AuthenticationServiceClient(new BasicHttpBinding(), At("AuthenticationService"));
        static MtJ1939ServiceClient J1939Client() => new MtJ1939ServiceClient(new BasicHttpBinding(), At("MtJ1939Service"));

        [Fact]
        public void SessionIsCreatedListedReleasedAndClosed()
        {
            var auth = Auth();
            var created = auth.CreateSessionV2(new CreateSessionRequestV2 { UserName = "tech", Password = "wrench42" });
            Assert.Equal(CreateSessionResponseStatus.Success, created.Status);
            var second = auth.CreateSession(new CreateSessionRequest { UserName = "tech", Password = "wrench42" }).SessionTicket;
            var sessions = auth.ActiveSessions(new ActiveSessionsRequest { UserName = "tech", Password = "wrench42" });
            Assert.Equal(ActiveSessionResponseStatus.Success, sessions.Status);
            Assert.Contains(second, sessions.XmlData);
            Assert.Equal(AuthenticationService.RequestValidationStatus.ValidParameters,
                auth.ReleaseActiveSession(new ReleaseActiveSessionRequest { UserName = "tech", Password = "wrench42", ReleaseSessionTicket = second }).ValidationStatus);
            Assert.Equal(AuthenticationService.RequestValidationStatus.ValidParameters, auth.CloseSession(new CloseSessionRequest { SessionTicket = created.SessionTicket }).ValidationStatus);

            var afterClose = J1939Client().GetSaCodes(new GetSaCodesRequest { SessionTicket = created.SessionTicket, UniqueVehicleId = 1001 });
            Assert.Equal(J1939.RequestValidationStatus.InvalidSession, afterClose.ValidationStatus);
            Assert.Empty(MtJ1939Helper.DeserializeSaCodes(afterClose.XmlData));
        }

        [Fact]
        public void BadCredentialsAndPasswordChangeAreEnforced()
        {
            var auth = Auth();
            var bad = auth.CreateSession(new CreateSessionRequest { UserName = "tech", Password = "guess" });
            Assert.Equal(CreateSessionResponseStatus.RequiresUsernamePasswordLogin, bad.Status);
            Assert.Null(bad.SessionTicket);
            Assert.Equal(CreateSessionResponseStatus.RequiresUsernamePasswordChange,
                auth.CreateSession(new CreateSessionRequest { UserName = "newtech", Password = "changeme" }).Status);

            Assert.Equal(RepositoryUpdateLoginStatus.InvalidOldPassword, auth.UpdateUserNamePassword(new UpdateUserNamePasswordRequest
                { UserName = "newtech", Password = "nope", NewUserName = "newtech", NewPassword = "torque99" }).RepositoryStatus);
            Assert.Equal(RepositoryUpdateLoginStatus.PasswordNotChanged, auth.UpdateUserNamePassword(new UpdateUserNamePasswordRequest
                { UserName = "newtech", Password = "changeme", NewUserName = "newtech", NewPassword = "changeme" }).RepositoryStatus);
            var changed = auth.UpdateUserNamePassword(new UpdateUserNamePasswordRequest
                { UserName = "newtech", Password = "changeme", NewUserName = "newtech", NewPassword = "torque99" });
            Assert.Equal(UpdateLoginResponseStatus.Success, changed.Status);
            Assert.Equal(CreateSessionResponseStatus.Success,
                auth.CreateSession(new CreateSessionRequest { UserName = "newtech", Password = "torque99" }).Status);
        }

        [Fact]
        public void CatalogueCascadesToVehicleAndDecodesVin()
        {
            var mtc = new MtcServiceClient(new BasicHttpBinding(), At("MtcService"));
            Assert.Equal(new[] { "2015", "2016" }, MtcHelper.DeserializeYears(mtc.GetYears(new GetYearsRequest { SessionTicket = Ticket }).XmlData).Select(y => y.Name));
            var make = MtcHelper.DeserializeMakes(mtc.GetMakes(new GetMakesRequest { SessionTicket = Ticket, Year = 2015 }).XmlData).Single();
            Assert.Equal("Kestrel", make.Name);
            var model = MtcHelper.DeserializeModels(mtc.GetModels(new GetModelsRequest { SessionTicket = Ticket, Year = 2015, MakeId = make.Id }).XmlData).Single();
            var engines = MtcHelper.DeserializeEngines(mtc.GetEngines(new GetEnginesRequest { SessionTicket = Ticket, Year = 2015, MakeId = make.Id, ModelId = model.Id }).XmlData);
            Assert.Equal(new[] { "KX15", "KX13" }, engines.Select(e => e.Name));
            var id = mtc.GetUniqueVehicleIdFromMtc(new GetUniqueVehicleIdFromMtcRequest { SessionTicket = Ticket, Year = 2015, MakeId = make.Id, ModelId = model.Id, EngineId = engines[1].Id });
            Assert.Equal(1003, id.UniqueVehicleId);

            var vehicle = MtcHelper.DeserializeVehicles(mtc.DecodeVin(new DecodeVinRequest { SessionTicket = Ticket, Vin = "2NH7N7EX5GB000789" }).XmlData).Single();
            Assert.Equal(1002, vehicle.Id);
            Assert.Equal("2016 Norhaul N700 NH13", vehicle.Name);
            var unknown = mtc.DecodeVin(new DecodeVinRequest { SessionTicket = Ticket, Vin = "1XXXXXXXXXXXXXXXX" });
            Assert.Equal(MtcService.RequestValidationStatus.InValidParameters, unknown.ValidationStatus);
            Assert.Empty(MtcHelper.DeserializeVehicles(unknown.XmlData));
        }

        [Fact]
        public void SupportedFaultCodeTypesFollowTheVehicle()
        {
            var client = new MtFaultCodeServiceClient(new BasicHttpBinding(), At("MtFaultCodeService"));
            var types = MtFaultCodeHelper.DeserializeFaultCodeTypes(client.GetSupportedFaultCodeTypes(new GetSupportedFaultCodeTypesRequest { SessionTicket = Ticket, UniqueVehicleId = 1001 }).XmlData);
            Assert.Equal(new[] { "J1587", "J1939", "OEM" }, types.Select(t => t.Name));
        }

        [Fact]
        public void J1939CodesLeadToComponentLocatorAndItsImage()
        {
            var client = J1939Client();
            var sa = MtJ1939Helper.DeserializeSaCodes(client.GetSaCodes(new GetSaCodesRequest { SessionTicket = Ticket, UniqueVehicleId = 1001 }).XmlData).Single();
            Assert.Equal("Engine #1", sa.Name);
            var spns = MtJ1939Helper.DeserializeSpnCodes(client.GetSpnCodes(new GetSpnCodesRequest { SessionTicket = Ticket, UniqueVehicleId = 1001, SaCode = sa.Id }).XmlData);
            Assert.Equal(new[] { 110, 190 }, spns.Select(s => s.Id));
            var fmi = MtJ1587Helper.DeserializeFmiCodes(client.GetFmiCodes(new GetJ1939FmiCodesRequest { SessionTicket = Ticket, UniqueVehicleId = 1001, SaCode = 0, SpnCode = 110 }).XmlData).Single();
            var detail = MtFaultCodeHelper.DeserializeFaultCodeDetails(client.GetFaultCodeDetails(new GetJ1939FaultCodeDetailsRequest
                { SessionTicket = Ticket, UniqueVehicleId = 1001, SaCode = 0, SpnCode = 110, FmiCode = fmi.Id }).XmlData).Single();
            Assert.Equal(5001, detail.Id);
            Assert.StartsWith("Engine Coolant Temperature", detail.Description);

            var components = MtDiagnosticHelper.DeserializeComponents(client.GetComponents(new J1939.GetComponentsRequest { SessionTicket = Ticket, UniqueVehicleId = 1001, UniqueFaultCodeId = detail.Id }).XmlData);
            Assert.Equal(new[] { "Coolant Level Sensor", "Engine Coolant Temperature Sensor" }, components.Select(c => c.Name));
            var locator = client.GetLocator(new J1939.GetFacetComponentRequest { SessionTicket = Ticket, UniqueVehicleId = 1001, UniqueFaultCodeId = detail.Id, ComponentId = components[1].Id });
            var image = ImageHelper.GetImageItems(locator.XmlData).Single();
            Assert.Equal("PNG", image.Type);
            Assert.Equal("301", image.Id);
            Assert.Equal("Engine Coolant Temperature Sensor", image.Caption);
        }

        [Fact]
        public void J1587CodesSplitIntoPidsAndSids()
        {
            var client = new MtJ1587ServiceClient(new BasicHttpBinding(), At("MtJ1587Service"));
            var mid = MtJ1587Helper.DeserializeMidCodes(client.GetMidCodes(new GetMidCodesRequest { SessionTicket = Ticket, UniqueVehicleId = 1001 }).XmlData).Single();
            Assert.Equal(128, mid.Id);
            Assert.Equal(110, MtJ1587Helper.DeserializePidCodes(client.GetPidCodes(new GetPidCodesRequest { SessionTicket = Ticket, UniqueVehicleId = 1001, MidCode = 128 }).XmlData).Single().Id);
            var sid = MtJ1587Helper.DeserializeSidCodes(client.GetSidCodes(new GetSidCodesRequest { SessionTicket = Ticket, UniqueVehicleId = 1001, MidCode = 128 }).XmlData).Single();
            Assert.Equal("Injector Cylinder #1", sid.Name);
            var fmi = MtJ1587Helper.DeserializeFmiCodes(client.GetFmiCodes(new GetJ1587FmiCodesRequest { SessionTicket = Ticket, UniqueVehicleId = 1001, MidCode = 128, PidSidCode = sid.Id, IsPid = false }).XmlData).Single();
            Assert.Equal(5, fmi.Id);
            Assert.Empty(MtJ1587Helper.DeserializeFmiCodes(client.GetFmiCodes(new GetJ1587FmiCodesRequest { SessionTicket = Ticket, UniqueVehicleId = 1001, MidCode = 128, PidSidCode = sid.Id, IsPid = true }).XmlData));

            var steps = client.GetTestingStepsForFaultCode(new GetJ1587FacetDtcRequest { SessionTicket = Ticket, UniqueVehicleId = 1001, UniqueFaultCodeId = 5102 });
            Assert.Contains("1. Test Injector Cylinder 1.", steps.XmlData);
        }

        [Fact]
        public void ObdiiCodesAndRenderedConnectorWithImage()
        {
            var client = new MtObdiiServiceClient(new BasicHttpBinding(), At("MtObdiiService"));
            var system = MtObd2Helper.DeserializeSystemIdCodes(client.GetSystemIdCodes(new GetSystemIdCodesRequest { SessionTicket = Ticket, UniqueVehicleId = 1002 }).XmlData).Single();
            Assert.Equal("Powertrain", system.Name);
            var code = MtObd2Helper.DeserializeTroubleCodes(client.GetTroubleCodes(new GetTroubleCodesRequest { SessionTicket = Ticket, UniqueVehicleId = 1002, SystemIdCode = system.Id }).XmlData).Single();
            Assert.Equal("P0217", code.Id);
            var detail = MtFaultCodeHelper.DeserializeFaultCodeDetails(client.GetObdiiFromUniqueFaultCodeId(new GetObdiiFromUniqueFaultCodeIdRequest { SessionTicket = Ticket, UniqueVehicleId = 1002, UniqueFaultCodeId = 5201 }).XmlData).Single();
            Assert.Equal("Engine Coolant Over Temperature Condition", detail.Description);

            var html = client.GetConnector(new Obdii.GetFacetComponentRequest { SessionTicket = Ticket, UniqueVehicleId = 1002, UniqueFaultCodeId = 5201, ComponentId = 301, ApplyXslt = true });
            Assert.Equal("301", ImageHelper.GetImageItemsFromHtml(html.XmlData).Single().Id);
        }

        [Fact]
        public void OemCodesAndDescription()
        {
            var client = new MtOemServiceClient(new BasicHttpBinding(), At("MtOemService"));
            var code = MtOemHelper.DeserializeOemCodes(client.GetOemCodes(new GetOemCodesRequest { SessionTicket = Ticket, UniqueVehicleId = 1001 }).XmlData).Single();
            Assert.Equal("EC-1234", code.Id);
            var detail = MtFaultCodeHelper.DeserializeFaultCodeDetails(client.GetFaultCodeDetails(new GetOemFaultCodeDetailsRequest { SessionTicket = Ticket, UniqueVehicleId = 1001, OemCode = code.Id }).XmlData).Single();
            Assert.Contains("Coolant Level Low", client.GetDescription(new Oem.GetFacetDtcRequest { SessionTicket = Ticket, UniqueVehicleId = 1001, UniqueFaultCodeId = detail.Id }).XmlData);
        }

        [Fact]
        public void GraphicsDecodeToBitmapAndSvgData()
        {
            var client = new MtImageServiceClient(new BasicHttpBinding(), At("MtImageService"));
            using (var bitmap = ImageHelper.DecodeImageFromXml(client.GetGraphic(new GetGraphicRequest { SessionTicket = Ticket, GraphicName = "301" }).XmlData))
                Assert.Equal(1, bitmap.Width);
            var svg = client.GetGraphic(new GetGraphicRequest { SessionTicket = Ticket, GraphicName = "G302" });
            Assert.StartsWith("<svg", Encoding.UTF8.GetString(ImageHelper.DecodeSvgImageDataFromXml(svg.XmlData)));
            Assert.Equal(MtImageService.RequestValidationStatus.InValidParameters, client.GetGraphic(new GetGraphicRequest { SessionTicket = Ticket, GraphicName = "G999" }).ValidationStatus);
        }

        [Fact]
        public void UnknownCodesAndForeignComponentsAreRefused()
        {
            var client = J1939Client();
            var unknownSpn = client.GetFmiCodes(new GetJ1939FmiCodesRequest { SessionTicket = Ticket, UniqueVehicleId = 1001, SaCode = 0, SpnCode = 9999 });
            Assert.Equal(J1939.RequestValidationStatus.InValidParameters, unknownSpn.ValidationStatus);
            Assert.Empty(MtJ1587Helper.DeserializeFmiCodes(unknownSpn.XmlData));
            var otherFaultsComponent = client.GetSpecification(new J1939.GetFacetComponentRequest { SessionTicket = Ticket, UniqueVehicleId = 1001, UniqueFaultCodeId = 5002, ComponentId = 301 });
            Assert.Equal(J1939.RequestValidationStatus.InValidParameters, otherFaultsComponent.ValidationStatus);
        }

        [Fact]
        public void MakeNamesKeepTheirCharacterReferencesAndBareAmpersands()
        {
            var xml = "<Makes xmlns=\"http://Renrizo.com/RenrizoService/MakesList.xsd\"><Make ID=\"7\" NM=\"Citro&#235;n & Co\" /></Makes>";
            Assert.Equal("Citro\u00EBn & Co", MtcHelper.DeserializeMakes(xml).Single().Name);
        }

        [Fact]
        public void GraphicXmlWithoutAnImageDecodesToNothing()
        {
            var xml = "<GRAPHICIMAGE xmlns=\"http://Renrizo.com/RenrizoService/GraphicImage.xsd\" />";
            Assert.Null(ImageHelper.DecodeImageFromXml(xml));
            Assert.Null(ImageHelper.DecodeSvgImageFromXml(xml));
            Assert.Null(ImageHelper.DecodeSvgImageDataFromXml(xml));
        }
    }
}
