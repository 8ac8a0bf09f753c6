/*
 * Dialog logic for naming a custom category: Save checks the name and, if it is accepted, sends it
 * through the MVVM Light messenger as a NotificationMessage with CategoryNameEntered as its
 * notification, then closes the window; Cancel closes without sending.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.Services;
using System.Windows.Input;
using Dorvodor.Hds.Shell.Models;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// Asks the name of a new custom category; a name already saved is refused.
    /// </summary>
    public class EnterCategoryNameViewModel : ViewModelBase
    {
        /// <summary>
        /// The notification that carries the entered name to the live data page.
        /// </summary>
        public const string CategoryNameEntered = "CategoryNameEntered";

        private readonly ICustomCategoryService _customCategoryService;

        ICommand cancelCommand;
        ICommand saveCommand;
        string categoryName;
        bool? isCloseWindow;

        public EnterCategoryNameViewModel()
        {
            _customCategoryService = ServiceLocator.GetService<ICustomCategoryService>();
            cancelCommand = new RelayCommand(() => IsCloseWindow = false);
            saveCommand = new RelayCommand(() =>
            {
                // Empty or whitespace names and names the category service already knows are
                // ignored: nothing is sent, the window stays open and no message is shown. The
                // name is neither trimmed nor checked trimmed, so "Brakes " is looked up and sent
                // with its space.
                if (string.IsNullOrWhiteSpace(categoryName) || _customCategoryService.Exists(categoryName)) return;
                // The message goes out before IsCloseWindow is set, so receivers get the name
                // while the dialog is still open.
                MessengerInstance.Send(new NotificationMessage<string>(categoryName, CategoryNameEntered));
                IsCloseWindow = true;
            });
        }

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
                // Raising only on a real change keeps the close notification from firing twice for
                // the same value.
                if (value != this.isCloseWindow)
                {
                    this.isCloseWindow = value;
                    RaisePropertyChanged("IsCloseWindow");
                }
            }
        }
    }
}
