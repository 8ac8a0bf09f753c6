using System.Collections;
using System.Windows.Controls;
using System.Windows.Data;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// The faults screen. Its fault lists change on the screen's worker task, so the lists it binds are
    /// synchronized for the UI thread.
    /// </summary>
    public partial class FaultsView : UserControl
    {
        private static readonly object ListLock = new object();

        static FaultsView()
        {
            BindingOperations.CollectionRegistering += (s, e) =>
            {
                if (e.Collection is IList && e.Collection.GetType().IsGenericType && e.Collection.GetType().GetGenericArguments()[0].Namespace == typeof(Models.FaultModel).Namespace)
                    BindingOperations.EnableCollectionSynchronization(e.Collection, ListLock);
            };
        }

        public FaultsView()
        {
            InitializeComponent();
            Loaded += (s, e) => (DataContext as FaultsViewModel)?.ViewActivatedCommand.Execute(null);
            Unloaded += (s, e) => (DataContext as FaultsViewModel)?.ViewDeactivatedCommand.Execute(null);
        }
    }
}
