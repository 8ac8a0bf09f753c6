/*
 * Holds one entry of a command menu: a description, the ICommand it runs, an optional Type, and
 * its own list of sub-commands, so entries can nest into a tree. The four flags are plain fields
 * behind their properties and raise no PropertyChanged, so a bound view sees a new value only when
 * it reads the property again.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class CommandViewModel : ViewModelBase
    {
        private bool _isCurrentSelection;
        private bool _showSubCommands;
        private bool _isVisible;
        private bool _showWarning;
        private ObservableCollection<CommandViewModel> _subCommands;
        private ICommand _command;
        private string _description;
        private Type _commandType;

        /// <summary>
        /// commandType may be left out, which leaves CommandType null.
        /// </summary>
        public CommandViewModel(string description, ICommand command, Type commandType = null)
        {
            _description = description;
            _command = command;
            _commandType = commandType;
            // Each new entry starts visible, not selected and with its sub-commands and warning
            // hidden.
            _isVisible = true;
            // The private setter is not called anywhere in this class, so SubCommands keeps this
            // instance and callers add entries to it.
            _subCommands = new ObservableCollection<CommandViewModel>();
        }
       
        public ObservableCollection<CommandViewModel> SubCommands
        {
            get => _subCommands;
            private set => _subCommands = value;
        }
        public ICommand Command
        {
            get => _command;
            private set => _command = value;
        }
        public string Description
        {
            get => _description;
            private set => _description = value;
        }
        public Type CommandType
        {
            get => _commandType;
            private set => _commandType = value;
        }
        public bool IsCurrentSelection
        { get { return _isCurrentSelection; } set { _isCurrentSelection = value; } }
        public bool ShowSubCommands
        { get { return _showSubCommands; } set { _showSubCommands = value; } }
        public bool IsVisible
        { get { return _isVisible; } set { _isVisible = value; } }
        public bool ShowWarning
        { get { return _showWarning; } set { _showWarning = value; } }
    }
}
