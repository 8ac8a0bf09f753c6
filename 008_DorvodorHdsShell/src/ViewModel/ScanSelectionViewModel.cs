using GalaSoft.MvvmLight;
using Dorvodor.Hds.Shell.Services;
using GalaSoft.MvvmLight.CommandWpf;
using System.Windows.Input;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// The view model of the ScanSelection view.
    /// </summary>
    public class ScanSelectionViewModel : ViewModelBase
    {
        #region Private Fields
        /// <summary>
        /// Used to go to the HD or LMT scan selections.
        /// </summary>
        private readonly INavigationService navigationService;
        private readonly ISettingsService settings;

        private ICommand showHdSelectionsCommand;
        private ICommand showLmtSelectionsCommand;

        #endregion
        #region Command Properties

        /// <summary>
        /// Gets the ShowHdSelectionsCommand
        /// </summary>
        public ICommand ShowHdSelectionsCommand => showHdSelectionsCommand ?? (showHdSelectionsCommand = new RelayCommand(() => ShowSelections(false)));

        /// <summary>
        /// Gets the ShowLmtSelectionsCommand
        /// </summary>
        public ICommand ShowLmtSelectionsCommand => showLmtSelectionsCommand ?? (showLmtSelectionsCommand = new RelayCommand(() => ShowSelections(true)));

        /// <summary>
        /// Gets whether owner information is valid.
        /// </summary>
        public bool OwnerInfoValid => settings.OwnerInfoValid;
        #endregion

        public ScanSelectionViewModel()
        {
            navigationService = ServiceLocator.GetService<INavigationService>();
            settings = ServiceLocator.GetService<ISettingsService>();
        }

        /// <summary>
        /// Goes to the landing screen with the heavy-duty or the light/medium (LMT) selections.
        /// </summary>
        private void ShowSelections(bool lmt)
        {
            var landing = navigationService.NavigateTo<LandingViewModel>();
            landing.ShowLmtSelections = lmt;
            landing.ShowHdSelections = !lmt;
        }
    }
}
