using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel.Faults;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// The sub-menu of the selected fault: one command per fault information page.
    /// </summary>
    public class FaultSubMenuViewModel : ViewModelBase
    {
        private readonly INavigationService navigationService;

        public FaultSubMenuViewModel()
        {
            navigationService = ServiceLocator.GetService<INavigationService>();
            Commands = new ObservableCollection<CommandViewModel>
            {
                Page<DescriptionViewModel>(Strings.Description),
                Page<DiagnosticsViewModel>(Strings.Diagnostics),
                Page<CodeTipsViewModel>(Strings.CodeTips),
                Page<ComponentTestViewModel>(Strings.ComponentTest),
                Page<RemoveAndInstallViewModel>(Strings.RI),
                Page<SpecsViewModel>(Strings.Specs),
                Page<DiagramsViewModel>(Strings.Diagrams),
                Page<LocatorViewModel>(Strings.LocatorDiagrams),
                Page<FreezeFrameViewModel>(Strings.FreezeFrame),
            };
        }

        public ObservableCollection<CommandViewModel> Commands { get; }

        private CommandViewModel Page<T>(string description) where T : ViewModelBase
        {
            return new CommandViewModel(description, new RelayCommand(() => navigationService.NavigateTo<T>()), typeof(T));
        }
    }
}
