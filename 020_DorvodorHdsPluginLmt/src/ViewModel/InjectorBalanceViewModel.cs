/*
 * Runs an injector balance test on eight injectors, driven by numbered messages from a host
 * module. The constructor builds one row per injector, and each row's command raises an event.
 * Choosing a row clears the other selections, enables Start and adds a line to a running text log.
 * OnStart sends the chosen injector's index to the module. ParseMessage routes each reply by the
 * number in its first field to handlers that set the progress text and choose whether Start or
 * Continue is shown. On Cleanup the log is saved to vehicle history, but only once a test has been
 * started.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Lmt.Properties;
using Dorvodor.VehicleHistory.Data;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BaseResources = Dorvodor.Hds.Plugin.Base.Properties.Resources;

namespace Dorvodor.Hds.Plugin.Lmt.ViewModel
{
   public class InjectorBalanceViewModel : PluginViewModelBase
    {
       // Host message numbers this screen switches on.
       private const short TESTINIT = (short)TestCommand.StartTest, UPDATESUCCESS = (short)TestCommand.UpdateSuccess,
           UPDATEFAILURE = (short)TestCommand.UpdateFailure, USERPROMPT = (short)TestCommand.SendMessageError;

       /// <summary>
       /// One injector row; GetTestAcceptingInput is a delegate that lets the row ask the owning
       /// view model whether input is accepted.
       /// </summary>
       public class InjectorBalanceModel : ObservableObject
        {
           private string description;
           private int index;
           private bool injectorSelected;
           private bool injectorTested;
           public Func<bool> GetTestAcceptingInput;

           public event EventHandler<int> InjectorSelected;

           public string Description
           {
               get { return description; }
               set { Set(ref description, value, "Description"); }
           }

           public int Index
           {
               get { return index; }
               set { Set(ref index, value, "Index"); }
           }

           /// <summary>
           /// BackColor is computed from the selection rather than stored, so the Selected setter
           /// raises a change for it whenever the selection changes.
           /// </summary>
           public Brush BackColor
           {
               get { return injectorSelected ? Brushes.Red : Brushes.Black; }
           }

           public bool Selected
           {
               get { return injectorSelected; }
               set { if (Set(ref injectorSelected, value, "Selected"))
                        RaisePropertyChanged(()=>BackColor);
               }
           }

           public bool InjectorTested
           {
               get { return injectorTested; }
               set { Set(ref injectorTested, value, "InjectorTested"); }
           }

           /// <summary>
           /// Builds a new RelayCommand on each read; the command can run only while the owner
           /// accepts input and the injector has not been tested, so a completed injector cannot be
           /// chosen again.
           /// </summary>
           public ICommand InjectorCommand
           {
               get {
                   return new RelayCommand(
                       () => {
                               if (InjectorSelected != null)
                                   InjectorSelected(this, Index);
                           },
                       () => (GetTestAcceptingInput() && !InjectorTested));
               }
           }
       }

       public InjectorBalanceViewModel()
       {
           ProgressText = Resources.SelectInjectorAndStart;
           Injectors = new ObservableCollection<InjectorBalanceModel>();

           // Row indices are zero-based but descriptions use i+1, so index 0 reads as injector 1,
           // cylinder 1.
           for (int i = 0; i < 8; i++)
           {
               var model = new InjectorBalanceModel{ Description = string.Format("{0} {1} ({2} {3})", Resources.Injector, i+1, Resources.Cylinder, i+1),
                   Index = i, GetTestAcceptingInput = () => { return TestAcceptingInput; }
               };
               model.InjectorSelected += InjectorBalanceModel_InjectorSelected;
               Injectors.Add(model);
           }
       }

        private bool continueTestVisible;
        private string testResultsDescription;
        private VehicleHistoryTestResult testResult;
        private ICommand quitTestCommand;

        public ObservableCollection<InjectorBalanceModel> Injectors { get; set; }

        /// <summary>
        /// Start and Continue exclude each other: showing Continue hides Start, and the
        /// StartTestVisible override hides Continue. Set returns false when the value is unchanged,
        /// and both setters act only on true, so the two never loop.
        /// </summary>
        public new bool ContinueTestVisible
        {
            get { return continueTestVisible; }
            set { if (Set(ref continueTestVisible, value)) { if (value) StartTestVisible = false; } }
        }

        public override ICommand QuitTestCommand
        {
            get
            {
                // Created once and cached; Quit is disabled while Continue is shown.
                return quitTestCommand ?? (quitTestCommand =
                    new RelayCommand(OnQuit, () => TestAcceptingInput && !ContinueTestVisible));
            }
        }

        public override bool StartTestVisible
        {
            get { return base.StartTestVisible; }
            set { base.StartTestVisible = value; if (value) ContinueTestVisible = false;  }
        }

        /// <summary>
        /// The event argument is the row's Index, used directly as a list position; this works
        /// because the constructor sets each Index to the row's position.
        /// </summary>
        void InjectorBalanceModel_InjectorSelected(object sender, int e)
        {
            foreach (var injector in Injectors)
            {
                injector.Selected = false;
            }
            Injectors[e].Selected = true;
            StartTestEnabled = true;
            testResultsDescription += Environment.NewLine + Injectors[e].Description + " " + Resources.Selected + "  " + Environment.NewLine;
        }

        /// <summary>
        /// Field 2 holds the step code. Code 0 marks the selected injector as tested and clears the
        /// selection. Code 1 replies OK with "0". Codes 2 and 3 block the calling thread for 2 and
        /// 3 seconds. Any other code leaves the progress text empty.
        /// </summary>
        private void HandleUpdateSuccess(string [] subString)
        {
            int index = 2;
            int message = int.Parse(subString[index++]);

            var progressText = string.Empty;
            switch (message)
            {
                case 0:
                    progressText = BaseResources.TestCompleted;
                    foreach (var injector in Injectors)
                    {
                        if (injector.Selected) injector.InjectorTested = true;
                        injector.Selected = false;
                    }
                    break;
                case 1:
                    progressText = Resources.InjBalString1;
                    Module.SendMessageResponse((short) TestCommand.OK, "0");
                    break;
                case 2:
                    progressText = Resources.InjBalString2;
                    Thread.Sleep(2000);
                    break;
                case 3:
                    progressText = Resources.InjBalString3;
                    Thread.Sleep(3000);
                    break;
            }
            TestAcceptingInput = true;
            ProgressText = progressText;
            // Start is enabled only for codes 2 and 3; for code 1 it stays disabled while Continue
            // is shown.
            StartTestEnabled = message > 1;
            // Code 0 ends the run and shows Start; every other code shows Continue.
            if (message == 0)
            {
                StartTestVisible = true;
            }
            else
            {
                ContinueTestVisible = true;
            }
            testResultsDescription += ProgressText + Environment.NewLine;
        }

        public override void Cleanup()
        {
            // testResult is created only in OnStart, so nothing is saved if no test ever started.
            if (testResult != null)
            {
                AddTestResultToVehicleHistory();
            }

            base.Cleanup();
        }

        protected override void OnStart()
        {
            TestAcceptingInput = false;

            // The first start creates the result; later starts whose button text equals the base
            // Start text add a blank line to separate runs in the log.
            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
            else if (StartText.Equals(BaseResources.Start)) testResultsDescription += Environment.NewLine;

            // The payload is the ExecuteTest number and the selected index, printed as integers
            // and joined by '§'. First throws if no injector is selected, and Start is enabled
            // only after a selection.
            Module.SendMessageResponse((short)TestCommand.OK, string.Format("{0:d}§{1:d}", TestCommand.ExecuteTest,
                                                                                  Injectors.First(inj=>inj.Selected).Index));
        }

        private void HandleUpdateFailure()
        {
            DialogMessage msg = new DialogMessage( BaseResources.TestFailed, null){ Button=MessageBoxButton.OK, Icon=MessageBoxImage.Hand }; 
            Messenger.Default.Send(msg);

            foreach (var injector in Injectors)
            {
                injector.Selected = false;
            }
       
            // After a failure the user must choose an injector again before Start is enabled.
            StartTestEnabled = false;
            ProgressText = Resources.SelectInjectorAndStart;
            TestAcceptingInput = true;
            StartTestVisible = true;
            testResultsDescription += BaseResources.TestFailed + Environment.NewLine;
        }
        

        /// <summary>
        /// Field 0 holds the message number; numbers not listed below are ignored.
        /// </summary>
        public override void ParseMessage(string[] subString)
        {
            short index = short.Parse(subString[0]);

            switch (index)
            {
                case TESTINIT:
                    StartTestEnabled = false;

                    // For a test start, field 2 holds the index of the datapoint the module
                    // creates.
                    uint datapointIndex = uint.Parse(subString[2]);
                    Datapoint = Module.CreateDatapoint(datapointIndex);
                    Datapoint.UpdateDescriptions();
                    break;

                case UPDATESUCCESS:
                    HandleUpdateSuccess(subString);
                    break;

                case UPDATEFAILURE:
                    HandleUpdateFailure();
                    break;

                // Prompt fields: 2 is the caption, 3 the text, 4 the button code, 5 the icon code.
                // Empty text becomes the unknown-error message, and an empty icon becomes Hand.
                case USERPROMPT:
                    int field = 2;
                    string cap = subString[field++];
                    string text = subString[field++];
                    if (string.IsNullOrEmpty(text))
                    {
                        text = BaseResources.TestUnknownErrorMessage;
                    }
                    int buttons = int.Parse(subString[field++]);
                    int icon = string.IsNullOrEmpty(subString[field]) ? (int)MessageBoxImage.Hand  : int.Parse(subString[field]); 

                    DialogMessage msg = new DialogMessage (string.Format("{0} : {1}", cap, text), null) { Button = (MessageBoxButton)buttons, Icon = (MessageBoxImage)icon }; 
                    Messenger.Default.Send(msg);
                    break;
            }
        }

       /// <summary>
       /// Copies the log into the result, stores it, then clears the log; testResult itself is
       /// kept.
       /// </summary>
       private void AddTestResultToVehicleHistory()
       {
           testResult.ResultDescription = testResultsDescription;

           var vehicleHistoryStorage = ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
           vehicleHistoryStorage.AddTestResult(testResult);

           testResultsDescription = string.Empty;
       }
    }
}
