/*
 * Provides a base view model for test plugins. It holds the module a plugin talks to and drives
 * start, pause and quit commands that send numeric command codes to that module. It also manages
 * datapoint subscriptions for a parameter list. Whether a command can run depends on
 * TestAcceptingInput plus a per-command enabled flag, and each change to those flags re-queries
 * the WPF commands on the UI thread. Derived classes fill DatapointsSubscribed, activation
 * re-subscribes them, and Cleanup unsubscribes them and sends a quit unless one was already sent
 * since the last activation.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Common.Services;
using CommonServiceLocator;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugin.Base.ViewModel
{
    public abstract class PluginViewModelBase : ViewModelBase
    {
        #region Private Vars

        bool testAcceptingInput;

        bool startTestEnabled;

        bool quitTestEnabled;

        /// <summary>
        /// Static, so shared by every instance of every derived class: OnQuit sets it,
        /// OnViewActivated clears it, and Cleanup checks it so a quit is not sent twice.
        /// </summary>
        static bool quitCommandSent;

        string progressText;

        string startText;

        string quitText;

        bool stopTestVisible;

        bool startTestVisible;

        bool printVisible;

        bool printEnabled;

        RelayCommand printCommand;

        RelayCommand quitTestCommand;

        RelayCommand startTestCommand;

        RelayCommand stopTestCommand;

        RelayCommand viewActivatedCommand;

        IXvdsModule module;
        #endregion Private Vars

        #region Constructors
        /// <summary>
        /// Starts with input accepted and the start and quit commands enabled, so they can execute
        /// before any test message arrives; the stop and print flags keep their default of false.
        /// </summary>
        public PluginViewModelBase()
        {
            this.DatapointsSubscribed = new List<IXvdsDatapoint>();
            this.ParameterList = new ParameterListViewModel();

            this.testAcceptingInput = true;

            this.startTestVisible = true;
            this.startTestEnabled = true;
            this.startText = String.Empty;

            this.quitTestEnabled = true;
            this.quitText = String.Empty;

            this.progressText = String.Empty;
        }
        #endregion Constructors

        #region Events
        public event EventHandler HidePreconditions;
        #endregion Events

        #region Properties

        public ParameterListViewModel ParameterList { get; private set; }

        public List<IXvdsDatapoint> DatapointsSubscribed { get; protected set; }

        /// <summary>
        /// Setting Module also hands it to ParameterList so both work against the same module; no
        /// change notification is raised.
        /// </summary>
        public virtual IXvdsModule Module 
        { 
            get { return this.module; }
            set
            {
                this.module = value;
                this.ParameterList.Module = value;
            }
        }

        public IXvdsDatapoint Datapoint { get; set; }

        /// <summary>
        /// Start and stop visibility become mutually exclusive only when one turns true: showing
        /// stop hides start, and the reverse. Set returns false for an unchanged value, so the
        /// cross assignment does not recurse. Setting either one to false leaves the other alone,
        /// so both can be hidden.
        /// </summary>
        public virtual bool StopTestVisible
        {
            get { return this.stopTestVisible; }

            set
            {
                if (Set(ref this.stopTestVisible, value))
                {
                    if (value)
                    {
                        this.StartTestVisible = false;
                    }
                }
            }
        }

        public virtual bool StartTestVisible
        {
            get { return this.startTestVisible; }

            set
            {
                if (Set(ref this.startTestVisible, value))
                {
                    if (value)
                    {
                        this.StopTestVisible = false;

                        // CheckBeginInvokeOnUI runs the requery directly when on the UI thread and
                        // queues it there from any other thread.
                        GalaSoft.MvvmLight.Threading.DispatcherHelper.CheckBeginInvokeOnUI(
                            new Action(() => CommandManager.InvalidateRequerySuggested()));
                    }
                }
            }
        }
        #endregion Properties

        #region Public Properties
        /// <summary>
        /// Gate shared by the start, stop and quit commands: OnStart and OnStop clear it and OnQuit
        /// sets it. The CommandWpf RelayCommand depends on CommandManager requery, so each real
        /// change calls InvalidateRequerySuggested to make WPF re-evaluate CanExecute.
        /// </summary>
        public bool TestAcceptingInput
        {
            get { return this.testAcceptingInput; }

            set
            {
                if (Set(ref this.testAcceptingInput, value))
                {
                    GalaSoft.MvvmLight.Threading.DispatcherHelper.CheckBeginInvokeOnUI(
                        new Action(() => CommandManager.InvalidateRequerySuggested()));
                }
            }
        }

        public bool StartTestEnabled
        {
            get { return this.startTestEnabled; }

            set
            {
                if (Set(ref this.startTestEnabled, value))
                {
                    GalaSoft.MvvmLight.Threading.DispatcherHelper.CheckBeginInvokeOnUI(
                        new Action(() => CommandManager.InvalidateRequerySuggested()));
                }
            }
        }

        public bool QuitTestEnabled
        {
            get { return this.quitTestEnabled; }

            set
            {
                if (Set(ref this.quitTestEnabled, value))
                {
                    GalaSoft.MvvmLight.Threading.DispatcherHelper.CheckBeginInvokeOnUI(
                        new Action(() => CommandManager.InvalidateRequerySuggested()));
                }
            }
        }

        /// <summary>
        /// Created lazily on first access and cached; quit can execute only while both
        /// TestAcceptingInput and QuitTestEnabled are true.
        /// </summary>
        public virtual ICommand QuitTestCommand
        {
            get
            {
                return this.quitTestCommand ?? (this.quitTestCommand = new RelayCommand(
                    this.OnQuit, () => this.TestAcceptingInput && this.QuitTestEnabled, false));
            }
        }

        public virtual ICommand StartTestCommand
        {
            get
            {
                return this.startTestCommand ?? (this.startTestCommand = new RelayCommand(
                    this.OnStart, () => this.TestAcceptingInput && this.StartTestEnabled, false));
            }
        }

        /// <summary>
        /// Stop uses StartTestEnabled in its CanExecute, so disabling start also disables stop.
        /// </summary>
        public virtual ICommand StopTestCommand
        {
            get
            {
                return this.stopTestCommand ?? (this.stopTestCommand = new RelayCommand(
                    this.OnStop, () => this.TestAcceptingInput && this.StartTestEnabled, false));
            }
        }

        /// <summary>
        /// No CanExecute is given, so activation can always execute.
        /// </summary>
        public ICommand ViewActivatedCommand
        {
            get
            {
                return this.viewActivatedCommand ?? (this.viewActivatedCommand = new RelayCommand(
                    this.OnViewActivated, false));
            }
        }

        public string StartText
        {
            get { return this.startText; }

            set { Set(ref this.startText, value); }
        }

        public string QuitText
        {
            get { return this.quitText; }

            set { Set(ref this.quitText, value); }
        }

        public string ProgressText
        {
            get { return this.progressText; }
            set { Set(ref this.progressText, value); }
        }

        public bool PrintVisible
        {
            get { return this.printVisible; }
            set { Set(ref this.printVisible, value); }
        }

        public bool PrintEnabled
        {
            get { return this.printEnabled; }
            set { Set(ref this.printEnabled, value); }
        }

        public virtual ICommand PrintCommand
        {
            get
            {
                return this.printCommand ?? (this.printCommand = new RelayCommand(
                    this.OnPrint, false));
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Broadcasts through the view model's messenger; receivers recognise the message only by
        /// its exact notification text, which HideBusyMessage mirrors with its own text.
        /// </summary>
        public void ShowBusyMessage(string message)
        {
            this.MessengerInstance.Send(new NotificationMessage<string>(
                message, "Show Busy Message"));
        }

        public void HideBusyMessage()
        {
            this.MessengerInstance.Send(new NotificationMessage(
                "Hide Busy Message"));
        }

        public abstract void ParseMessage(string[] fields);

        #endregion Public Methods

        #region Protected Methods

        protected void OnHidePreconditions()
        {
            if (this.HidePreconditions != null)
            {
                this.HidePreconditions(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Re-enables input, sends the quit code through the overridable OnSendQuitMessage, then
        /// records the quit in the shared flag. The flag is set even when an override suppresses
        /// the send.
        /// </summary>
        protected virtual void OnQuit()
        {
            this.TestAcceptingInput = true;
            this.OnSendQuitMessage();
            PluginViewModelBase.quitCommandSent = true;
        }

        protected virtual void OnSendQuitMessage()
        {
            // The d format writes the enum member as its integer value, so the module receives the
            // command code as numeric text; all three command methods pass 0 as the first
            // argument.
            this.Module.SendMessageResponse(0, string.Format("{0:d}", TestCommand.TestQuit));
        }

        protected virtual void OnStart()
        {
            // Blocks further command input until something sets TestAcceptingInput back, such as
            // OnQuit; OnStop does the same with the pause code.
            this.TestAcceptingInput = false;
            this.Module.SendMessageResponse(0, string.Format("{0:d}", TestCommand.TestStart));
        }

        protected virtual void OnStop()
        {
            this.TestAcceptingInput = false;
            this.Module.SendMessageResponse(0, string.Format("{0:d}", TestCommand.TestPause));
        }

        /// <summary>
        /// Re-subscribes the collected datapoints through the datapoint service, skipping this when
        /// none are collected or no module is set. It also clears the shared quit flag so a later
        /// Cleanup sends a quit again.
        /// </summary>
        protected virtual void OnViewActivated()
        {
            if (this.DatapointsSubscribed.Count > 0 && this.Module != null)
            {
                ServiceLocator.Current.GetInstance<IDatapointService>().SubscribeDatapoints(
                    this.Module, this.DatapointsSubscribed);
            }

            PluginViewModelBase.quitCommandSent = false;
        }

        /// <summary>
        /// Empty by default; derived classes override it to give printing an effect.
        /// </summary>
        protected virtual void OnPrint()
        {
        }

        protected virtual void PopulateAssociatedParameters(int associatedCategoryId)
        {
            this.PopulateAssociatedParameters(associatedCategoryId, true);
        }

        /// <summary>
        /// Collects quick-list datapoints belonging to this module, then adds the category's
        /// datapoints that are not already present. For example, quick list A, B and category B, C
        /// give A, B, C. A category id of 0 skips the category lookup, and an unknown id adds
        /// nothing. Results are appended to DatapointsSubscribed without removing earlier entries,
        /// and they replace ParameterList.Datapoints.
        /// </summary>
        protected virtual void PopulateAssociatedParameters(int associatedCategoryId, bool withQuickListData)
        {
            List<IXvdsDatapoint> associatedParams = new List<IXvdsDatapoint>();

            // Get Associated Parameters from quicklist.
            if (withQuickListData)
            {
                IQuickListService quickListService = ServiceLocator.Current.GetInstance<IQuickListService>();

                if (quickListService.QuickList != null)
                {
                    associatedParams.AddRange(quickListService.QuickList.Where(dp => dp.Module == this.Module));
                }
            }

            // Get Associated Category Parameters
            if (associatedCategoryId != 0)
            {
                // Requires Module to be set whenever the id is non-zero.
                IXvdsCategory associatedCategory = this.Module.GetCategoryById(associatedCategoryId);

                IList<IXvdsDatapoint> associatedCategoryParams = associatedCategory?.GetDatapoints(
                    DatapointAttributes.AccessLevels | DatapointAttributes.ValueWithUnits, true, true);

                if (associatedCategoryParams != null && associatedCategoryParams.Count > 0)
                {
                    // Except drops entries already collected and also repeats within the category
                    // list, since it yields distinct items by default equality.
                    associatedParams.AddRange(associatedCategoryParams.Except(associatedParams));
                }
            }

            // Get new Descriptions for any added parameters
            foreach (IXvdsDatapoint param in associatedParams)
            {
                // Descriptions and access-level attributes are refreshed before the models are
                // built, so the displayed text and visibility match current data.
                param.UpdateDescriptions();

                // Ensure that visibility flag is set
                param.UpdateAttributes(DatapointAttributes.AccessLevels);
            }

            this.DatapointsSubscribed.AddRange(associatedParams);
            
            this.ParameterList.Datapoints = new ObservableCollection<DatapointModel>(associatedParams.Select(
                dp => new DatapointModel(dp)));
        }

        /// <summary>
        /// Wraps the category's datapoints as models without touching subscriptions or
        /// ParameterList. An id of 0, an unknown category or a null datapoint list each return an
        /// empty list rather than null.
        /// </summary>
        protected List<DatapointModel> GetAssociatedCategoryDatapoints(int associatedCategoryId)
        {
            List<DatapointModel> associatedCategoryParams = new List<DatapointModel>();
            
            if (associatedCategoryId == 0)
            {
                return associatedCategoryParams;
            }

            IXvdsCategory associatedCategory = this.Module.GetCategoryById(associatedCategoryId);
            
            if (associatedCategory == null)
            {
                return associatedCategoryParams;
            }

            IList<IXvdsDatapoint> xvdsCategoryParams = associatedCategory.GetDatapoints(
                DatapointAttributes.AccessLevels | DatapointAttributes.ValueWithUnits, true, true);
            
            if (xvdsCategoryParams == null)
            {
                return associatedCategoryParams;
            }

            return new List<DatapointModel>(xvdsCategoryParams.Select(dp => new DatapointModel(dp)));
        }

        #endregion Protected Methods

        /// <summary>
        /// Cleans the parameter list, unsubscribes from the service, sends a quit if none was sent
        /// since the last activation, then lets MVVM Light's base cleanup unregister the messenger.
        /// </summary>
        public override void Cleanup()
        {
            this.ParameterList.Cleanup();
            
            ServiceLocator.Current.GetInstance<IDatapointService>().UnsubscribeDatapoints(
                    this.Module, this.DatapointsSubscribed);
            
            if (!PluginViewModelBase.quitCommandSent)
            {
                this.OnQuit();
            }
            
            base.Cleanup();
        }
    }
}
