/*
 * Watches a set of conditional readings and reports whether all of them are in range. Assigning
 * Preconditions hooks the module's datapoint events and refreshes and subscribes each datapoint.
 * Every later reading for a listed datapoint updates its model and recomputes the out-of-range
 * list, and PreconditionsOutOfRangeChanged fires with the new result whenever it changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Dorvodor.Hds.Plugins.Lmt.Entities;
using Dorvodor.Hds.Plugins.Lmt.Model;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugins.Lmt.ViewModel
{
    public class PreconditionViewModel : LmtPluginViewModel
    {
        #region Fields

        /// <summary>
        /// Null until the first evaluation; the getter reports null as false.
        /// </summary>
        private bool? preconditionsInRange;
        private ObservableCollection<ConditionalValueModel> preconditions;

        public event EventHandler<bool> PreconditionsOutOfRangeChanged;

        #endregion Fields

        #region Properties

        public ObservableCollection<ConditionalValueModel> Preconditions
        {
            get
            {
                return preconditions;
            }

            set
            {
                if (Set(ref preconditions, value))
                {
                    // Hooked before subscribing so that readings arriving right after the
                    // subscription are handled.
                    Module.DatapointReceived -= Module_DatapointReceived;
                    Module.DatapointReceived += Module_DatapointReceived;
                    DatapointsSubscribed.AddRange(preconditions.Select(precon => precon.Datapoint));

                    foreach (var precon in value)
                    {
                        precon.Datapoint.UpdateAttributes(DatapointAttributes.READ | DatapointAttributes.UNIT);
                        precon.UpdateDatapoint(precon.Datapoint);
                    }

                    // Evaluates the initial values so PreconditionsInRange is known before any
                    // reading arrives.
                    UpdateUnmatchedPreconditions();
                    Module.SubscribeDatapoints(DatapointsSubscribed);
                }
            }
        }

        public ObservableCollection<ConditionalValueModel> UnmatchedPreconditions { get; private set; }

        public bool PreconditionsInRange
        {
            get
            {
                return preconditionsInRange.HasValue && preconditionsInRange.Value;
            }

            private set
            {
                // Because the field starts null, the first evaluation always raises the event,
                // even when the result is false; after that, only changes do.
                if (Set(ref preconditionsInRange, value) && preconditionsInRange.HasValue)
                {
                    PreconditionsOutOfRangeChanged?.Invoke(this, preconditionsInRange.Value);
                }
            }
        }

        #endregion Properties

        #region Methods

        public void DetachEventHandlers()
        {
            Module.DatapointReceived -= Module_DatapointReceived;
        }

        public override void Cleanup()
        {
            DetachEventHandlers();
            base.Cleanup();
        }

        public override void ParseMessage(string[] fields)
        {
            throw new NotImplementedException($"{nameof(ParseMessage)} is unsupported by {nameof(PreconditionViewModel)}.");
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            var precon = preconditions.FirstOrDefault((ConditionalValueModel md) => md.Datapoint.Id == e.Datapoint.Id);

            if (precon != default(ConditionalValueModel))
            {
                precon.UpdateDatapoint(e.Datapoint);
                UpdateUnmatchedPreconditions();
            }
        }

        private void UpdateUnmatchedPreconditions()
        {
            // Rebuilt as a new collection each time; the private setter raises nothing, so the
            // notification is raised explicitly.
            UnmatchedPreconditions = new ObservableCollection<ConditionalValueModel>(Preconditions.Where((precon) => precon.IsInRange == false));

            RaisePropertyChanged(() => UnmatchedPreconditions);
            // In range exactly when no precondition reports IsInRange as false.
            PreconditionsInRange = !UnmatchedPreconditions.Any();
        }

        #endregion Methods
    }
}
