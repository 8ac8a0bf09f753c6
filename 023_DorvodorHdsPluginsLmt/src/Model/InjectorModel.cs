/*
 * Holds one injector's minimum, average and maximum readings and its on/off state for data
 * binding. It turns a button press into an event that carries the injector's index. Readings are
 * plain strings set by the owner. The owner also supplies the function that decides whether the
 * cut button is enabled. Running the command does not change InjectorCut itself: the owner handles
 * InjectorCutRequested and sets InjectorCut, which then refreshes the status text.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugins.Lmt.Model
{
    public class InjectorModel: ObservableObject
    {
        #region Members

        private string minimum;
        private string average;
        private string maximum;
        private string description;
        private bool injectorCut;
        private Func<bool> buttonEnabledFunc;
        /// <summary>
        /// The constructor always overwrites this, so the -1 default is never seen from outside.
        /// </summary>
        private int injectorIndex = -1;

        #endregion

        #region Events

        public event EventHandler<int> InjectorCutRequested;

        #endregion

        #region Constructor

        public InjectorModel(Func<bool> buttonEnabledFunc, int injectorIndex, string description = null)
        {
            this.buttonEnabledFunc = buttonEnabledFunc;
            Description = description;
            this.injectorIndex = injectorIndex;
        }

        #endregion

        #region Properties
        public string Description
        {
            get { return description; }
            set { Set(ref description, value); }
        }

        public int Index
        {
            get { return injectorIndex; }
        }

        public string Minimum
        {
            get { return minimum; }
            set { Set(ref minimum, value); }
        }

        public string Average
        {
            get { return average; }
            set { Set(ref average, value); }
        }

        public string Maximum
        {
            get { return maximum; }
            set { Set(ref maximum, value); }
        }

        public bool InjectorCut
        {
            get 
            { 
                return injectorCut;
            }
            set
            {
                // Set returns true only when the new value differs, so setting the same state
                // twice raises no notifications.
                var changed = Set(ref injectorCut, value);

                if (changed)
                {
                    // InjectorStatusString has no field of its own, so without this explicit
                    // notification the bound "On"/"Off" text would keep its old value.
                    RaisePropertyChanged(() => InjectorStatusString);
                }
            }
        }

        public string InjectorStatusString
        {
            get
            {
                if (injectorCut)
                {
                    return "Off";
                }
                else
                {
                    return "On";
                }
            }
        }

        #endregion

        #region Commands

        public ICommand CutInjectorCommand
        {
            get
            {
                // A new RelayCommand is built on every read, with buttonEnabledFunc as its
                // CanExecute, so the owner controls enablement.
                return new RelayCommand(CutInjectorRequested, buttonEnabledFunc);
            }
        }
        #endregion
        #region Methods
        private void CutInjectorRequested()
        {
            // The null-conditional call means a press with no subscribers does nothing.
            InjectorCutRequested?.Invoke(this, injectorIndex);
        }

        #endregion
    }
}
