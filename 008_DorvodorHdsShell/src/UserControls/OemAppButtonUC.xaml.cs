using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dorvodor.Hds.Shell.UserControls
{
    public partial class OemAppButtonUC : Button
    {
        #region Dependency properties
        /// <summary>
        /// Identifies the Image dependency property.
        /// </summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(
            "Image",
            typeof(ImageSource),
            typeof(OemAppButtonUC),
            null);

        /// <summary>
        /// Identifies the Text dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof(String),
            typeof(OemAppButtonUC),
            null);

        /// <summary>
        /// Identifies the IsStackButton dependency property.
        /// </summary>
        public static readonly DependencyProperty IsStackButtonProperty = DependencyProperty.Register(
            "IsStackButton",
            typeof(bool),
            typeof(OemAppButtonUC),
            new PropertyMetadata(false));

        /// <summary>
        /// Identifies the StackBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty StackBrushProperty = DependencyProperty.Register(
            "StackBrush",
            typeof(Brush),
            typeof(OemAppButtonUC),
            null);

        /// <summary>
        /// Gets or sets the image displayed by the button
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        [System.ComponentModel.Description("The image displayed by the button")]
        public ImageSource Image
        {
            set
            {
                SetValue(ImageProperty, value);
            }
            get
            {
                return (ImageSource)GetValue(ImageProperty);
            }
        }

        /// <summary>
        /// Gets or sets the text displayed by the button
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        [System.ComponentModel.Description("The text displayed by the button")]
        public string Text
        {
            set
            {
                SetValue(TextProperty, value);
            }
            get
            {
                return (string)GetValue(TextProperty);
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether a stacking image should be used.
        /// </summary>
        public bool IsStackButton
        {
            set
            {
                SetValue(IsStackButtonProperty, value);
            }
            get
            {
                return (bool) GetValue(IsStackButtonProperty);
            }
        }

        /// <summary>
        /// Gets or sets the brush for the stacking image.
        /// </summary>
        public Brush StackBrush
        {
            set
            {
                SetValue(StackBrushProperty, value);
            }
            get
            {
                return (Brush) GetValue(StackBrushProperty);
            }
        }
        #endregion
    }
}
