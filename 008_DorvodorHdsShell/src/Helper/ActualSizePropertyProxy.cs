/*
 * Exposes a bound element's actual height and width as plain properties that raise
 * PropertyChanged. Setting Element runs the changed callback, which moves the SizeChanged
 * subscription from the old element to the new one. For an items control that has not loaded yet,
 * the callback also waits once for its Loaded event. Every notification raises both size
 * properties together, so bindings to either one refresh.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.Helper
{
    public class ActualSizePropertyProxy : FrameworkElement, INotifyPropertyChanged
    {
        /// <summary>
        /// AffectsMeasure makes WPF remeasure the proxy when Element changes, and OnElementChanged
        /// then rewires the event subscriptions.
        /// </summary>
        public static readonly DependencyProperty ElementProperty =
           DependencyProperty.Register("Element", typeof(FrameworkElement),
             typeof(ActualSizePropertyProxy),
             new FrameworkPropertyMetadata(null,
                 FrameworkPropertyMetadataOptions.AffectsMeasure,
                 new PropertyChangedCallback(OnElementChanged)
                 )
            );

        /// <summary>
        /// Holds the element whose SizeChanged is currently subscribed, kept apart from the
        /// property value so the previous element can still be unhooked.
        /// </summary>
        private FrameworkElement _element;
        /// <summary>
        /// The items control waiting for its first Loaded event and the handler attached to it,
        /// kept so the handler can be removed if Element changes before the control loads.
        /// </summary>
        private ItemsControl _loadedItemsControl;
        private RoutedEventHandler _loadedHandler;
        public event PropertyChangedEventHandler PropertyChanged;

        public FrameworkElement Element {
            get { return (FrameworkElement)GetValue(ElementProperty); }
            set { SetValue(ElementProperty, value); }
        }

        public double ActualHeightValue
        {
            get
            {
                // Reports zero if Element is unset.
                return Element?.ActualHeight ?? 0;
            }
        }

        public double ActualWidthValue
        {
            get
            {
                // An items control whose ItemsSource is a collection with zero items reports width
                // 0 even while the control still has a width; other item sources fall through to
                // ActualWidth.
                if (Element is ItemsControl && ((ItemsControl)Element).ItemsSource is ICollection items && items.Count == 0)
                {
                    return 0;
                }

                return Element?.ActualWidth ?? 0;
            }
        }

        private static void OnElementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ActualSizePropertyProxy)d).OnElementChanged(e.NewValue as FrameworkElement);
        }

        private void OnElementChanged(FrameworkElement newElement)
        {
            // Unhooks the old element first so a replaced element no longer notifies through this
            // proxy.
            if (_element != null)
            {
                _element.SizeChanged -= Element_SizeChanged;
            }

            // Drops any Loaded wait still pending on the previous items control.
            if (_loadedItemsControl != null)
            {
                _loadedItemsControl.Loaded -= _loadedHandler;
                _loadedItemsControl = null;
                _loadedHandler = null;
            }

            _element = newElement;

            if (_element != null)
            {
                _element.SizeChanged += Element_SizeChanged;
            }

            // An items control that is not loaded may not have its final size yet, so its Loaded
            // event triggers one more notification.
            if (_element is ItemsControl itemsControl && !itemsControl.IsLoaded)
            {
                // Declared before it is assigned so the lambda can refer to itself when
                // unsubscribing.
                RoutedEventHandler loadedHandler = null;
                loadedHandler = (sender, args) =>
                {
                    // Removes itself after the first Loaded event, so later loads raise no further
                    // notifications.
                    itemsControl.Loaded -= loadedHandler;
                    _loadedItemsControl = null;
                    _loadedHandler = null;
                    NotifySizeChanged();
                };
                _loadedItemsControl = itemsControl;
                _loadedHandler = loadedHandler;
                itemsControl.Loaded += loadedHandler;
            }

            // Notifies at once so bindings read the new element's sizes, or 0 when Element is
            // null.
            NotifySizeChanged();
        }

        private void Element_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            NotifySizeChanged();
        }

        private void NotifySizeChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ActualHeightValue)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ActualWidthValue)));
        }
    }
}
