/*
 * Holds the single diagram a locator view shows, and notifies bindings when a different diagram is
 * assigned.
 */
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Shell.Models;

namespace Dorvodor.Hds.Shell.ViewModel.Faults
{
    public sealed class LocatorViewModel : ViewModelBase
    {
        private DiagramModel diagramModel;

        /// <summary>
        /// Gets or sets the displayed diagram.
        /// </summary>
        public DiagramModel DiagramModel
        {
            get { return this.diagramModel; }
            set
            {
                // Reassigning the object already held raises no notification.
                if (this.diagramModel != value)
                {
                    this.diagramModel = value;
                    this.RaisePropertyChanged();
                }
            }
        }
    }
}
