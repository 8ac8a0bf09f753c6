using System.Windows;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// Previews the view model's document and closes once it was printed.
    /// </summary>
    public partial class PrintPreviewView : Window
    {
        public PrintPreviewView()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                var viewModel = (PrintPreviewViewModel)DataContext;
                Preview.Document = viewModel.Document;
                viewModel.PropertyChanged += (o, p) =>
                {
                    if (p.PropertyName == nameof(PrintPreviewViewModel.IsCloseWindow) && viewModel.IsCloseWindow == true)
                        DialogResult = true;
                };
            };
            Loaded += (s, e) => ((PrintPreviewViewModel)DataContext).LoadWindowCommand.Execute(null);
        }
    }
}
