/*
 * Code-behind for the calibration password form, tied to its form id by the PluginView attribute.
 * Each of the seven password boxes clears its matching view-model value as soon as it takes focus,
 * so any earlier entry for that level is discarded and typing starts from an empty value.
 */
using System.Windows;
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Mbe.ViewModel;


namespace Dorvodor.Hds.Plugin.Mbe.View
{
    /// <summary>
    /// Interaction logic for EnterCalibrationPasswordView.xaml
    /// </summary>
    [PluginView( FormId.EnterCalibrationPassword )]
    public partial class EnterCalibrationPasswordView
    {
        #region Constructors

        public EnterCalibrationPasswordView()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Casts DataContext on every read, so it throws InvalidCastException when DataContext
        /// holds another type, and yields null when none is set.
        /// </summary>
        public EnterCalibrationPasswordViewModel ViewModel => (EnterCalibrationPasswordViewModel) DataContext;

        #endregion Properties

        /// <summary>
        /// Needs DataContext to be set; with a null ViewModel this assignment throws
        /// NullReferenceException.
        /// </summary>
        private void Level1PasswordBox_GotFocus( object sender, RoutedEventArgs e )
        {
            ViewModel.Level1PasswordValue = string.Empty;
        }

        private void Level2PasswordBox_GotFocus( object sender, RoutedEventArgs e )
        {
            ViewModel.Level2PasswordValue = string.Empty;
        }

        private void Level3PasswordBox_GotFocus( object sender, RoutedEventArgs e )
        {
            ViewModel.Level3PasswordValue = string.Empty;
        }

        private void Level4PasswordBox_GotFocus( object sender, RoutedEventArgs e )
        {
            ViewModel.Level4PasswordValue = string.Empty;
        }

        private void Level5PasswordBox_GotFocus( object sender, RoutedEventArgs e )
        {
            ViewModel.Level5PasswordValue = string.Empty;
        }

        private void Level6PasswordBox_GotFocus( object sender, RoutedEventArgs e )
        {
            ViewModel.Level6PasswordValue = string.Empty;
        }

        private void Level7PasswordBox_GotFocus( object sender, RoutedEventArgs e )
        {
            ViewModel.Level7PasswordValue = string.Empty;
        }
    }
}
