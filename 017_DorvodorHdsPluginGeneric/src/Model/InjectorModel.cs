/*
 * Represents one injector row. It holds a cut flag that is shown as On or Off, and a command that
 * raises InjectorCutRequested with this injector's index. The command's enabled state comes from a
 * function supplied by the owner. The command never sets InjectorCut itself, so the event
 * subscriber must update the flag.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Plugin.Base.Entities;
using System;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugin.Generic.Model
{
    public class InjectorModel : ObservableObject
    {
        public event EventHandler<int>? InjectorCutRequested;

        /// <summary>
        /// This enable rule comes from the owner and serves as the command's CanExecute.
        /// </summary>
        private Func<bool> buttonEnabledFunc;
        private string? description;
        private bool injectorCut;
        private int injectorIndex = -1;

        public InjectorModel(Func<bool> buttonEnabledFunc, int injectorIndex, string? description = null)
        {
            this.buttonEnabledFunc = buttonEnabledFunc;
            this.Description = description;
            this.injectorIndex = injectorIndex;
        }

        public string? Description
        {
            get => description;
            set
            {
                Set(ref description, value);
            }
        }
        public int Index => injectorIndex;

        public bool InjectorCut
        {
            get => injectorCut;
            set
            {
                if (Set(ref injectorCut, value))
                {
                    // The status string is derived from injectorCut, so it is announced again when
                    // the flag changes. False reads On and true reads Off.
                    RaisePropertyChanged(() => InjectorStatusString);
                }
            }
        }

        public string? InjectorStatusString => !injectorCut ? "On" : "Off";

        public ICommand CutInjectorCommand
        {
            get
            {
                // A new RelayCommand is created on each read, and every one shares the same
                // handler and enable rule.
                return new RelayCommand(CutInjectorRequested, buttonEnabledFunc);
            }
        }

        private void CutInjectorRequested()
        {
            InjectorCutRequested?.Invoke(this, injectorIndex);
        }
    }
}
