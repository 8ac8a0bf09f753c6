/*
 * Extends the plugin base to watch a set of precondition datapoints and report whether all of them
 * are in range. Assigning Preconditions hooks the module's datapoint-received event, seeds each
 * condition with its own datapoint and subscribes the datapoints. Each matching datapoint that
 * arrives then updates its condition and rebuilds UnmatchedPreconditions, which drives
 * PreconditionsInRange and its change event. Cleanup detaches the handler before the base cleanup;
 * CleanupSilent does the same but suppresses the quit message.
 */
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Plugin.Base.Model;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dorvodor.Hds.Plugin.Base.ViewModel
{
    public class PreconditionViewModel : PluginViewModelBase
    {
        #region Private Vars

        /// <summary>
        /// Starts true, so PreconditionsOutOfRangeChanged first fires only when some precondition
        /// is found out of range.
        /// </summary>
        bool preconditionsInRange = true;

        /// <summary>
        /// Only CleanupSilent sets this; OnSendQuitMessage checks it.
        /// </summary>
        bool silentCleanup;

        ObservableCollection<ConditionalValueModel> preconditions;

        #endregion Private Vars

        #region Events

        public event EventHandler<bool> PreconditionsOutOfRangeChanged;

        #endregion Events

        #region Public Properties

        public ObservableCollection<ConditionalValueModel> Preconditions
        {
            get { return this.preconditions; }
            // Module must be set before assigning, because the handler and subscriptions go
            // through it. Removing the handler before adding it keeps repeated assignments from
            // attaching it twice.
            set
            {
                if (Set(ref this.preconditions, value))
                {
                    this.Module.DatapointReceived -= this.Module_DatapointReceived;
                    this.Module.DatapointReceived += this.Module_DatapointReceived;

                    this.DatapointsSubscribed.AddRange(preconditions.Select(precon => precon.Datapoint));

                    // Ensure the datapoints have the correct attributes to ensure a valid value is displayed at the start
                    // and then update all the Values to ensure that they are correct at the beginning
                    foreach (ConditionalValueModel precondition in value)
                    {
                        precondition.Datapoint.UpdateAttributes(DatapointAttributes.AccessLevels);
                        // Feeding each condition its own datapoint sets its initial value, so the
                        // range check below works before any datapoint arrives.
                        precondition.UpdateDatapoint(precondition.Datapoint);
                    }

                    this.UpdateUnmatchedPreconditions();

                    // Ensure that the Datapoint is being subscribed
                    this.Module.SubscribeDatapoints(this.DatapointsSubscribed);
                }
            }
        }

        public ObservableCollection<ConditionalValueModel> UnmatchedPreconditions { get; private set; }

        public bool PreconditionsInRange
        {
            get { return this.preconditionsInRange; }
            private set
            {
                if (this.Set(ref this.preconditionsInRange, value))
                {
                    var eh = this.PreconditionsOutOfRangeChanged;
                    
                    if (eh != null)
                    {
                        // The argument is the new in-range flag, where true means every
                        // precondition is now in range.
                        eh(this, this.preconditionsInRange);
                    }
                }
            }
        }

        #endregion Public Properties

        #region Public Methods

        public void DetachEventHandlers()
        {
            this.Module.DatapointReceived -= this.Module_DatapointReceived;
        }

        /// <summary>
        /// Runs the normal cleanup but stops OnSendQuitMessage from sending; OnQuit still sets the
        /// shared quit flag.
        /// </summary>
        public void CleanupSilent()
        {
            this.silentCleanup = true;

            this.Cleanup();
        }

        public override void Cleanup()
        {
            this.DetachEventHandlers();
            
            base.Cleanup();
        }

        public override void ParseMessage(string[] fields)
        {
            throw new NotImplementedException("ParseMessage is unsupported by PreconditionViewModel.");
        }
        #endregion Public Methods

        #region Protected Methods

        protected override void OnSendQuitMessage()
        {
            if (!this.silentCleanup)
            {
                base.OnSendQuitMessage();
            }
        }

        #endregion Protected Methods

        /// <summary>
        /// Matches on datapoint id, not on reference, and iterates over a snapshot of the matching
        /// conditions. The unmatched list is rebuilt after each match.
        /// </summary>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Find Precondition that matches the received datapoint.
            foreach (
                var condition in 
                    this.preconditions.Where(precon => precon.Datapoint.Id == e.Datapoint.Id).ToList())
            {
                if (condition != null)
                {
                    condition.UpdateDatapoint(e.Datapoint);

                    this.UpdateUnmatchedPreconditions();
                }
            }
        }

        private void UpdateUnmatchedPreconditions()
        {
            // Built as a new collection, and the private setter raises no notification, so the
            // change is announced explicitly. For example, three preconditions with one out of
            // range give one unmatched entry and set PreconditionsInRange to false.
            this.UnmatchedPreconditions = new ObservableCollection<ConditionalValueModel>(
                this.Preconditions.Where(precon => !precon.IsInRange));

            this.RaisePropertyChanged(() => this.UnmatchedPreconditions);

            this.PreconditionsInRange = !this.UnmatchedPreconditions.Any();
        }
    }
}
