/*
 * Declares OK and Cancel commands for a dialog view to bind.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class OkCancelViewModel : ViewModelBase
    {
        public RelayCommand CancelCommand { get; }
        public RelayCommand OkCommand { get; }
    }
}
