using System.Linq;
using System.Threading;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel.Faults;
using Renrizo.Sdk.DataServices.RepairConnect.Models;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>The diagram window's pages (SvgView) as the diagrams page gives them, over the repair-information stand-in.</summary>
    [Collection("Shell")]
    public class DiagramWindowTests
    {
        [Fact]
        public void DiagramWindowPagesBeginAtTheChosenDiagramWithTheirPicturesAndPageNames()
        {
            var rc = RepairInfoStandIn.RepairConnectWithVehicle();
            rc.RepairConnectFault = RepairConnectFault.GetJ1939Fault(0, 190, 2);
            ServiceLocator.GetService<IFaultService>().RepairConnectComponents = rc.GetComponents(rc.RepairConnectFault).ToList();
            var diagrams = new DiagramsViewModel();
            diagrams.LoadDescription();
            for (int i = 0; i < 100 && diagrams.LoadingLocators; i++) Thread.Sleep(50);
            var other = new DiagramModel { DiagramName = "Sheet 2", ImageEntry = diagrams.LocatorModels[0].ImageEntry };
            diagrams.LocatorModels.Add(other);

            var pages = diagrams.GetDiagramPages(other);

            Assert.Equal(new[] { "Sheet 2", "Engine Speed Sensor" }, pages.Select(p => p.DiagramName));
            Assert.All(pages, p => Assert.Equal(new[] { "Sheet 2", "Engine Speed Sensor" }, p.LinkNames));
            Assert.All(pages, p => Assert.True(p.IsImageLoaded));
        }
    }
}
