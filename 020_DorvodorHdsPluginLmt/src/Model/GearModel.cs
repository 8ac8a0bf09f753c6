/*
 * Represents one selectable gear. Its command reports Index + 1 to Clicked listeners, so Index 0
 * reports 1, and its background turns red while selected.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using System.Windows.Media;
using System;

namespace Dorvodor.Hds.Plugin.Lmt.Model
{
    public class GearModel : ObservableObject
    {
        public string Name { get; set; }
        public int Index { get; set; }

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set { if (Set(ref isSelected, value) == true) { RaisePropertyChanged(() => BackColor); } }
        }

        public event EventHandler<int> Clicked;

        public ICommand Command
        {
            // GetTestAcceptingInput must be assigned before the command's can-execute is queried,
            // since the lambda calls it directly.
            get { return new RelayCommand(() => { Clicked?.Invoke(this, Index + 1); }, () => { return GetTestAcceptingInput(); }); }
        }

        public Func<bool> GetTestAcceptingInput;

        public Brush BackColor
        {
            get { return isSelected ? Brushes.Red : Brushes.Black; }
        }
    }
}
