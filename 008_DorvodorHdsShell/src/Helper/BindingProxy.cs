/*
 * Holds one object in a bindable Data dependency property, as a Freezable that creates blank
 * copies of itself.
 */
namespace Dorvodor.Hds.Shell.Helper
{
    using System.Windows;

    public class BindingProxy : Freezable
    {
        /// <summary>
        /// Freezable requires this override to create new instances; it returns an empty proxy.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        public static readonly DependencyProperty DataProperty =
               DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
    }
}
