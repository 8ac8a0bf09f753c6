using System.Windows;
using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.UserControls
{
    /// <summary>
    /// Interaction logic for BusyIndicatorUC.xaml
    /// </summary>
    public partial class BusyIndicatorUC : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(BusyIndicatorUC));
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(BusyIndicatorUC));
        public static readonly DependencyProperty ShowAnimationProperty = DependencyProperty.Register("ShowAnimation", typeof(bool), typeof(BusyIndicatorUC));
        public static readonly DependencyProperty ShowTextProperty = DependencyProperty.Register("ShowText", typeof(bool), typeof(BusyIndicatorUC));
        public static readonly DependencyProperty ShowAnimationAndTextProperty = DependencyProperty.Register("ShowAnimationAndText", typeof(bool), typeof(BusyIndicatorUC));

        public BusyIndicatorUC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets if the animation is shown
        /// </summary>
        public bool ShowAnimation
        {
            get { return (bool)GetValue(ShowAnimationProperty); }
            set { SetValue(ShowAnimationProperty, value); }
        }

        /// <summary>
        /// Gets or sets if the text is shown
        /// </summary>
        public bool ShowText
        {
            get { return (bool)GetValue(ShowTextProperty); }
            set { SetValue(ShowTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets if both the animation and the text are shown
        /// </summary>
        public bool ShowAnimationAndText
        {
            get { return (bool)GetValue(ShowAnimationAndTextProperty); }
            set { SetValue(ShowAnimationAndTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the status text
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the orientation of the status panel
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }
    }
}
