using GalaSoft.MvvmLight;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.View;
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
        public ICommand ShowHdSelectionsCommand { get; }

        /// <summary>
        /// Gets the ShowLmtSelectionsCommand
        /// </summary>
        public ICommand ShowLmtSelectionsCommand { get; }

        /// <summary>
        /// Gets whether owner information is valid.
        /// </summary>
        public bool OwnerInfoValid { get; }
        #endregion
    }
}
