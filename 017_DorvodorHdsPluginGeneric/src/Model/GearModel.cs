/*
 * Represents one gear button. Selecting it switches its background between green and black, and
 * clicking it raises Clicked with the gear's index while the test accepts input.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows.Input;
using System.Windows.Media;

namespace Dorvodor.Hds.Plugin.Generic.Model
{
    public class GearModel : ObservableObject
    {
        public int Index { get; set; }
        private bool isGearSelected;
        public event EventHandler<int>? Clicked;
        /// <summary>
        /// This must be assigned before the command's CanExecute is queried, because it is invoked
        /// without a null check.
        /// </summary>
        public Func<bool>? GetTestAcceptingInput;

        public bool IsGearSelected
        {
            get => isGearSelected;
            set
            {
                // BackColor is computed from the flag, so it is announced again only when the
                // selection actually changes.
                if (Set(ref isGearSelected, value))
                {
                    RaisePropertyChanged(() => BackColor);
                }
            }
        }

        public ICommand Command
        {
            get
            {
                // A new RelayCommand is built every time this property is read.
                return new RelayCommand(() =>
                {
                    Clicked?.Invoke(this, Index);
                },
                () =>
                {
                    return GetTestAcceptingInput!();
                });
            }
        }

        public Brush BackColor
        {
            get => isGearSelected ? Brushes.Green : Brushes.Black;
        }
    }
}
