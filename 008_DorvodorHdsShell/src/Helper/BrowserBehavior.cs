/*
 * Attached properties that let bindings drive a WebBrowser: setting Html renders that markup, and
 * setting Uri navigates to that address. Elements other than a WebBrowser store the values and
 * ignore them. The callbacks run only when a value changes, so setting the same Html again does
 * not reload the page.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.Helper
{
	public class BrowserBehavior
	{
		public static readonly DependencyProperty HtmlProperty = DependencyProperty.RegisterAttached("Html", typeof(string), typeof(BrowserBehavior), new FrameworkPropertyMetadata(OnHtmlChanged));

		public static readonly DependencyProperty UriProperty = DependencyProperty.RegisterAttached("Uri", typeof(Uri), typeof(BrowserBehavior), new FrameworkPropertyMetadata(OnUriChanged));

		public static string GetHtml(DependencyObject d) => (string)d.GetValue(HtmlProperty);

		public static void SetHtml(DependencyObject d, string value) => d.SetValue(HtmlProperty, value);

		public static Uri GetUri(DependencyObject d) => (Uri)d.GetValue(UriProperty);

		public static void SetUri(DependencyObject d, Uri value) => d.SetValue(UriProperty, value);

		private static void OnHtmlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// A null or empty Html shows a blank page instead of leaving the previous page on
			// screen.
			if (d is WebBrowser browser)
				browser.NavigateToString(string.IsNullOrEmpty(e.NewValue as string) ? "<html></html>" : (string)e.NewValue);
		}

		private static void OnUriChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// A null Uri is ignored, so clearing the property leaves the current page shown.
			if (d is WebBrowser browser && e.NewValue is Uri uri)
				browser.Navigate(uri);
		}
	}
}
