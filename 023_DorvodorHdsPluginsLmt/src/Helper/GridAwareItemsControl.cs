/*
 * Makes Grid.Row and Grid.Column bindings written on an item template's root take effect. The
 * ItemsControl wraps each item in a ContentPresenter, and that presenter is the panel's real
 * child. So the row and column bindings are copied onto the presenter.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorvodor.Hds.Plugins.Lmt.Helper
{
    public class GridAwareItemsControl : ItemsControl
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            ContentPresenter presenter = (ContentPresenter)base.GetContainerForItemOverride();

            if (ItemTemplate != null)
            {
                // LoadContent builds a throwaway copy only to read its bindings. The cast throws
                // if the template root is not a FrameworkElement.
                var template = (FrameworkElement)ItemTemplate.LoadContent();

                var rowBinding = template.GetBindingExpression(Grid.RowProperty);
                var columnBinding = template.GetBindingExpression(Grid.ColumnProperty);

                // Only bindings are copied; a literal Grid.Row value on the template root stays
                // ineffective.
                if (rowBinding != null)
                    presenter.SetBinding(Grid.RowProperty, rowBinding.ParentBinding);
                if (columnBinding != null)
                    presenter.SetBinding(Grid.ColumnProperty, columnBinding.ParentBinding);
            }

            return presenter;
        }
    }
}
