/*
 * A WPF button that carries an image, a text, a stack flag and a stack brush as dependency
 * properties, so its markup can bind to them and callers can set them from code, bindings or
 * styles. It adds no behaviour beyond registering them.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dorvodor.Hds.Shell.UserControls
{
    public partial class OemAppButton : Button
    {
        /// <summary>
        /// Registered without metadata, so each property starts at its type's default (null for
        /// Image, Text and StackBrush, false for IsStackButton) and a change runs no callback.
        /// </summary>
        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register("Image", typeof(ImageSource), typeof(OemAppButton));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(OemAppButton));

        public static readonly DependencyProperty IsStackButtonProperty =
            DependencyProperty.Register("IsStackButton", typeof(bool), typeof(OemAppButton));

        public static readonly DependencyProperty StackBrushProperty =
            DependencyProperty.Register("StackBrush", typeof(Brush), typeof(OemAppButton));

        public OemAppButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Category and Description only feed the designer's property grid and change nothing at
        /// run time.
        /// </summary>
        [Category("Common Properties")]
        [Description("The image displayed by the button")]
        public ImageSource Image
        {
            // Bindings and styles write the dependency property directly and skip these wrappers,
            // so logic added here would not run for them.
            get { return (ImageSource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        [Category("Common Properties")]
        [Description("The text displayed by the button")]
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool IsStackButton
        {
            get { return (bool)GetValue(IsStackButtonProperty); }
            set { SetValue(IsStackButtonProperty, value); }
        }

        public Brush StackBrush
        {
            get { return (Brush)GetValue(StackBrushProperty); }
            set { SetValue(StackBrushProperty, value); }
        }
    }
}
