using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Interactivity;
using RadioButton = System.Windows.Controls.RadioButton;
              
namespace Dorvodor.Hds.Shell.UserControls
{
    public partial class NavigationMenuButton : RadioButton
    {
        #region Constants and Fields
        /// <summary>
        /// The set command is used in data bindings to indicate 
        /// that a network error has occurred so that the Shell button 
        /// can show a troubleshooting icon.
        /// </summary>
        public static readonly DependencyProperty ShowWarningProperty = DependencyProperty.Register(
            "ShowWarning", typeof(bool), typeof(NavigationMenuButton), new UIPropertyMetadata(false));

        /// <summary>
        /// Indicates whether the network troubleshooting icon is shown.
        /// </summary>
        private bool isWarning;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether to show the network troubleshooting icon.
        /// </summary>
        public bool ShowWarning
        {
            set
            {
                // warning flag is updated regardless of focus so button shows the right warning when navigated to
                this.isWarning = value;
                this.SetValue(ShowWarningProperty, value);
            }

            get
            {
                return (bool)this.GetValue(ShowWarningProperty);
            }
        }
        #endregion
    }
}
