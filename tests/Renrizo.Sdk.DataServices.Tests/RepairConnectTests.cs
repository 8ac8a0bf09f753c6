using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Renrizo.Sdk.DataServices.RepairConnect;
using Renrizo.Sdk.DataServices.RepairConnect.Helpers;
using Renrizo.Sdk.DataServices.RepairConnect.Models;
using Xunit;
using static Renrizo.Sdk.DataServices.RepairConnect.M1RepairConnectDiscoveryIds;

namespace Renrizo.Sdk.DataServices.Tests
{
    [Collection("RepairInfo")]
    public class RepairConnectTests : IDisposable
    {
        const string Vin = "1KS5K9EX0KA000123";
        readonly RepairInfoFixture f;
        readonly M1RepairConnectHttpClient client = new M1RepairConnectHttpClient();
        readonly List<TruckDiagnosticsTypes> types = new List<TruckDiagnosticsTypes> { TruckDiagnosticsTypes.Testing, TruckDiagnosticsTypes.Location };

        public RepairConnectTests(RepairInfoFixture fixture) { f = fixture; RepairInfoAccount.SetPaid(true); }

        public void Dispose() => RepairInfoAccount.SetPaid(false);

        M1Response<M1VehicleConfigResponse> Decode(string vin) =>
            client.GetVehicleConfigTranslation(f.Endpoints[VehicleConfigTranslator], new M1VehicleConfigRequest(RepairInfoFixture.AccessId, vin, Countries.US, VehicleConfigSources.vin, VehicleConfigTargets.m1), f.Token);

        string VehicleId() => Decode(Vin).Data.VehicleConfigurations.Configurations[0].M1VehicleId;

        [Fact]
        public void VinDecodeGivesOneConfigurationPerEngineAndNotFoundForUnknownVin()
        {
            var configs = Decode(Vin).Data.VehicleConfigurations.Configurations;
            Assert.Equal(new[] { "KX13 12.9L", "Corvan C15 14.9L" }, configs.Select(c => c.EngineName));
            Assert.All(configs, c => Assert.Equal(2019, c.Year));
            var unknown = Decode("1KS5K9EX0KA999999");
            Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
            Assert.Equal("unknown_vin", unknown.ErrorData.Error);
        }

        [Fact]
        public void QualifierCascadeYearMakeModelEngineBrakesTransmission()
        {
            QualifierModel Pick(M1VehicleQualifiersRequest request, string value)
            {
                var option = client.GetVehicleQualifiers(f.Endpoints[VehicleQualifierNavigation], request, f.Token).Data.VehicleQualifierOptions.Options.Single(o => o.Value == value);
                return new QualifierModel(option.Value, option.M1VehicleId);
            }
            var year = Pick(new M1VehicleQualifiersRequest(Countries.US, CommercialVehicleQualifiers.year), "2019");
            var make = Pick(new M1VehicleQualifiersRequest(year.M1VehicleId, CommercialVehicleQualifiers.make), "Kestrel");
            var model = Pick(new M1VehicleQualifiersRequest(make.M1VehicleId, CommercialVehicleQualifiers.model), "K900");
            var vehicle = new IdentifiedM1Vehicle("2019", "Kestrel", "K900", Pick(new M1VehicleQualifiersRequest(model.M1VehicleId, CommercialVehicleQualifiers.engineName), "Corvan C15 14.9L"));
            vehicle.SetBrakes(Pick(new M1VehicleQualifiersRequest(vehicle.M1VehicleId, CommercialVehicleQualifiers.absName), "Brenna ABS-E"));
            vehicle.SetTransmission(Pick(new M1VehicleQualifiersRequest(vehicle.M1VehicleId, CommercialVehicleQualifiers.transmissionName), "Tallis 4500 RDS"));
            Assert.NotEqual(vehicle.EngineM1VehicleId, vehicle.M1VehicleId);

            var byModel = client.GetVehicleQualifiers(f.Endpoints[VehicleQualifierNavigation], new M1VehicleQualifiersRequest(new CommercialVehicleQualifiersModel { Year = "2019", Make = "Kestrel", Model = "K900" }, Countries.US), f.Token).Data;
            Assert.Equal("engineName", byModel.Qualifier);
            Assert.Equal(vehicle.EngineM1VehicleId, byModel.VehicleQualifierOptions.Options.Single(o => o.Value == vehicle.EngineName).M1VehicleId);
        }

        [Fact]
        public void DiagnosticsByTermsAndForSystemCarryArticlesAndImages()
        {
            string id = VehicleId();
            var article = client.GetTruckDiagnosticsByTerms(f.Endpoints[TruckDiagnosticByTerms], new M1TruckDiagnosticsByTermsRequest(RepairConnectFault.GetJ1939Fault(0, 190, 2), types, id), f.Token).Data.Data;
            Assert.Contains("Engine Speed - Data Erratic", article);
            Assert.Contains("200 to 300 ohms", article);
            Assert.EndsWith("/repair/images/G1001", HtmlImageHelper.GetImageEntries(article).Single().Source);
            Assert.Contains("brake system wiring diagram", client.GetTruckDiagnosticsByTermsForSystem(f.Endpoints[TruckDiagnosticByTerms], SystemTypes.Abs, id, f.Token).Data.Data);

            var unknown = client.GetTruckDiagnosticsByTerms(f.Endpoints[TruckDiagnosticByTerms], new M1TruckDiagnosticsByTermsRequest(RepairConnectFault.GetOemFault("XX-0000"), types, id), f.Token);
            Assert.Equal("unknown_term", unknown.ErrorData.Error);
            Assert.Throws<Exception>(() => client.GetTruckDiagnosticsByTerms(f.Endpoints[TruckDiagnosticByTerms], new M1TruckDiagnosticsByTermsRequest("Shift Solenoid", new List<TruckDiagnosticsTypes>(), id), f.Token));
        }

        [Fact]
        public void RelatedTermsListTheActionableComponents()
        {
            var request = new M1TruckDiagnosticsRelatedTermsRequest(RepairConnectFault.GetJ1708Fault(136, 2, false, 5), TruckDiagnosticsRelationships.secondaryActionableComponent, VehicleId());
            var terms = client.GetTruckDiagnosticsRelatedTerms(f.Endpoints[TruckDiagnosticRelatedTerms], request, f.Token).Data.Data.Terms.Terms;
            Assert.Equal("ABS Wiring Harness", terms.Single().Name);
        }

        [Fact]
        public void DtcSelectorListsProtocolsThenMessageTypesAndCodes()
        {
            var protocols = DtcSelectorHelper.GetDisplayableProtocols(client.GetDtcSelectorProtocols(f.Endpoints[DtcSelector], VehicleId(), f.Token).Data);
            Assert.Equal(new[] { "J1939", "J1708", "OBD2", "OEM" }, protocols.Select(p => p.DisplayableValue));
            var j1939 = DtcSelectorHelper.GetDisplayableProtocolDetails(client.GetDtcSelectorProtocolDetails(protocols[0].NavigationUri, f.Token).Data);
            Assert.Contains("SPN 190 - FMI 2 - Engine Speed - Data Erratic", j1939.Select(d => d.DisplayableValue));
            Assert.All(j1939, d => Assert.True(d.IsValid));
            var j1587 = DtcSelectorHelper.GetDisplayableProtocolDetails(client.GetDtcSelectorProtocolDetails(protocols[1].NavigationUri, f.Token).Data);
            Assert.True(DtcSelectorHelper.IsPid(j1587[0].Name));
            Assert.True(DtcSelectorHelper.IsSid(j1587[1].Name));
        }

        [Fact]
        public void ImagesComeAsJpegOrSvg()
        {
            var jpeg = client.GetImage(new Uri(f.Base, "repair/images/G1001"), f.Token);
            Assert.Equal(ImageType.Jpg, jpeg.GraphicType);
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg.GraphicContent.Take(2));
            Assert.Equal(ImageType.Svg, client.GetImage(new Uri(f.Base, "repair/images/G2001"), f.Token).GraphicType);
            Assert.Equal(HttpStatusCode.NotFound, client.GetImage(new Uri(f.Base, "repair/images/G9999"), f.Token).StatusCode);
        }

        [Fact]
        public void ContentReferenceComesOutOfItsXmlEnvelope()
        {
            Assert.StartsWith("<p>Service bulletin SB-19-004", client.GetContentReference(new Uri(f.Base, "repair/content/CR-1001"), f.Token).Content);
            var unknown = client.GetContentReference(new Uri(f.Base, "repair/content/CR-9"), f.Token);
            Assert.Equal(404, unknown.ErrorData.HttpStatusCodeInt);
        }

        [Fact]
        public void UnknownBearerTokenIsUnauthorized()
        {
            var r = client.GetDtcSelectorProtocols(f.Endpoints[DtcSelector], VehicleId(), "not-a-token");
            Assert.True(r.IsUnauthorized);
            Assert.Equal("invalid_token", r.ErrorData.Error);
        }

        [Fact]
        public void ImageEntryIdIsTheImageNameWithoutItsLeadingG()
        {
            var entry = HtmlImageHelper.GetImageEntries("<p><img src=\"http://127.0.0.1/repair/images/G1001\" alt=\"\"></p>").Single();
            Assert.Equal("1001", entry.Id);
        }
    }
}
