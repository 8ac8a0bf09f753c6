/*
 * Wraps one bindable button. It keeps a description and a fixed index, and its command, when run,
 * raises CommandRequestedEventHandler with that index so a listener can tell which button fired.
 * Whether the command can run is decided by the function passed in.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Ioc;
using System;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugin.Lmt.Model
{
    public class ButtonItemModel : ObservableObject
    {
        private Func<bool> buttonClickCanExecute;
        /// <summary>
        /// Starts at -1, but the constructor always overwrites it, and Index has no setter, so it
        /// stays fixed after construction.
        /// </summary>
        private int buttonIndex = -1;

        public event EventHandler<int> CommandRequestedEventHandler;

        private string buttonDescription;
        public string Description
        {     
            get { return buttonDescription; }
            set { Set(ref buttonDescription, value); }
        }

        public int Index
        {
            get { return buttonIndex; }
        }

        private bool buttonClicked;
        public bool CommandSent
        {
            get { return buttonClicked; }
            set { Set(ref buttonClicked, value); }
        }

        public ICommand ButtonCommand
        {
            // A new RelayCommand is built on each read.
            get { return new RelayCommand(CommandRequested, buttonClickCanExecute); }
        }

        public ButtonItemModel(Func<bool> buttonClickCanExecute, int index, string description)
        {
            this.buttonClickCanExecute = buttonClickCanExecute;
            this.Description = description;
            this.buttonIndex = index;
        }

        private void CommandRequested()
        {
            CommandRequestedEventHandler?.Invoke(this, buttonIndex);
        }
    }
}
