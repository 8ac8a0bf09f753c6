using System.Linq;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>The selected fault's sub-menu over the shell's navigation.</summary>
    [Collection("Shell")]
    public class FaultScreenTests
    {
        static FaultScreenTests()
        {
            TestContainer.Setup();
        }

        [Fact]
        public void FaultSubMenuOpensTheChosenFaultPage()
        {
            var menu = new FaultSubMenuViewModel();
            menu.Commands.Single(c => c.CommandType == typeof(DescriptionViewModel)).Command.Execute(null);
            Assert.IsType<DescriptionViewModel>(ServiceLocator.GetService<INavigationService>().CurrentlyDisplayedScreen);
        }
    }
}
