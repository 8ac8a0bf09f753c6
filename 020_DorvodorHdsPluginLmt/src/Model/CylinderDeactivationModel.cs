using Dorvodor.Xvds;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dorvodor.Hds.Plugin.Lmt.Model
{
    public class CylinderDeactivationModel : ObservableObject
    {
        /// <summary>
        /// Datapoint that represents the Cylinder Deactivation Enable feature within the ECM
        /// </summary>
        public IXvdsDatapoint Datapoint { get; set; }
        
        /// <summary>
        /// Cylinder ID
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Cylinder Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Text to display as the button's content
        /// </summary>
        private string text;
        public string Text 
        {
            get { return text; }
            set
            {
                if (Set(ref text, value))
                {
                    Button.Content = text;
                }
            }
        }

        /// <summary>
        /// Button container that we can use to display our text on
        /// </summary>
        public Button Button { get; set; }

        /// <summary>
        /// Button's enabled state
        /// </summary>
        private bool enabled;
        public bool Enabled 
        {
            get { return enabled; }
            set
            {
                if (Set(ref enabled, value))
                {
                    Button.IsEnabled = value;
                }
            }
        }
        
        /// <summary>
        /// Button's Selected State
        /// </summary>
        private bool selected;
        public bool Selected
        {
            get { return selected; }
            set { Set(ref selected, value); }
        }

        /// <summary>
        /// Raised when the button is clicked, passing the cylinder ID
        /// </summary>
        public event EventHandler<int> Clicked;
        
        public ICommand Command
        {
            get { return new RelayCommand(() => { Clicked?.Invoke(this, Index); });}
        }
    }
}
