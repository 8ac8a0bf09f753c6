using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.Services;
using System.Windows.Input;
using Dorvodor.Hds.Shell.Models;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class EnterCategoryNameViewModel : ViewModelBase
    {
        private readonly ICustomCategoryService _customCategoryService;

        ICommand cancelCommand;
        ICommand saveCommand;
        string categoryName;
        bool? isCloseWindow;

        public ICommand CancelCommand
        {
            get { return cancelCommand; }
        }

        public ICommand SaveCommand
        {
            get { return saveCommand; }
        }

        public string CategoryName
        {
            get { return this.categoryName; }
            set { this.categoryName = value; }
        }

        public bool? IsCloseWindow
        {
            get { return this.isCloseWindow; }
            set
            {
                if (value != this.isCloseWindow)
                {
                    this.isCloseWindow = value;
                    RaisePropertyChanged("IsCloseWindow");
                }
            }
        }
    }
}
