/*
 * Static holder class with two DependencyProperty fields, CharacterCasingProperty and
 * MaxLengthProperty.
 */
using System.Windows;
using DotNetKit.Windows.Controls;

namespace Dorvodor.Hds.Shell.Helper
{
	public class ComboBoxBehavior
	{
		public static readonly DependencyProperty CharacterCasingProperty;

		public static readonly DependencyProperty MaxLengthProperty;
	}
}
