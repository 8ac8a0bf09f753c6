using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class CautionScreenViewModel : ViewModelBase
    {
        System.Uri uri;
        string title;
        bool shouldContinue;


        public bool ShouldContinue
        {
            get { return this.shouldContinue; }
            set { this.shouldContinue = value; }
        }

        public System.Uri Uri
        {
            get { return this.uri; }
            set { this.uri = value; }
        }

        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        public System.Windows.Input.ICommand OkCommand
        {
            get;
        }

        public System.Windows.Input.ICommand CancelCommand
        {
            get;
        }
    }
}
