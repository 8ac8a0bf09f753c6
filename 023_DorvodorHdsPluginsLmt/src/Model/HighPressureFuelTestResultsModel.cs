/*
 * Holds the results of a five-step test as bindable strings for time and result, plus a readiness
 * flag, with every setter going through ObservableObject.Set so bound views get change
 * notifications.
 */
using GalaSoft.MvvmLight;

namespace Dorvodor.Hds.Plugins.Lmt.Model 
{
    public class HighPressureFuelTestResultsModel : ObservableObject
    {
        /// <summary>
        /// Kept apart from the step values, so a view can show results and the flag can change on
        /// its own; nothing in this class ties them together.
        /// </summary>
        private bool resultsReady;
        /// <summary>
        /// Every step value is a string and no parsing or units are applied, so the text is shown
        /// exactly as assigned. Each one is null until it is set.
        /// </summary>
        private string step1BuildTime;
        private string step1BuildResult;
        private string step1DropTime;
        private string step1DropResult;
        private string step2BuildTime;
        private string step2BuildResult;
        private string step2DropTime;
        private string step2DropResult;
        private string step3BuildTime;
        private string step3BuildResult;
        private string step3DropTime;
        private string step3DropResult;
        private string step4BuildTime;
        private string step4BuildResult;
        private string step4DropTime;
        private string step4DropResult;
        /// <summary>
        /// Step 5 has only a drop pair, with no build time or result, so there are nineteen backing
        /// fields in all.
        /// </summary>
        private string step5DropTime;
        private string step5DropResult;

        public bool ResultsReady
        {
            get 
            { 
                return resultsReady; 
            }
            set 
            { 
                // Set only assigns and raises PropertyChanged when the new value differs from the
                // stored one. Assigning the same value again sends no notification.
                Set(ref resultsReady, value); 
            }
        }

        public string Step1BuildTime
        {
            get 
            { 
                return step1BuildTime; 
            }
            set 
            { 
                // Uses the same Set pattern as every other step property, so a value set from
                // another thread raises PropertyChanged on that thread.
                Set(ref step1BuildTime, value); 
            }
        }

        public string Step1BuildResult
        {
            get 
            { 
                return step1BuildResult; 
            }
            set 
            { 
                Set(ref step1BuildResult, value); 
            }
        }

        public string Step1DropTime
        {
            get 
            { 
                return step1DropTime; 
            }
            set 
            { 
                Set(ref step1DropTime, value); 
            }
        }

        public string Step1DropResult
        {
            get 
            { 
                return step1DropResult; 
            }
            set 
            { 
                Set(ref step1DropResult, value); 
            }
        }

        public string Step2BuildTime
        {
            get 
            { 
                return step2BuildTime; 
            }
            set 
            { 
                Set(ref step2BuildTime, value); 
            }
        }

        public string Step2BuildResult
        {
            get 
            { 
                return step2BuildResult; 
            }
            set 
            { 
                Set(ref step2BuildResult, value); 
            }
        }

        public string Step2DropTime
        {
            get 
            { 
                return step2DropTime; 
            }
            set 
            { 
                Set(ref step2DropTime, value); 
            }
        }

        public string Step2DropResult
        {
            get 
            { 
                return step2DropResult; 
            }
            set 
            { 
                Set(ref step2DropResult, value); 
            }
        }

        public string Step3BuildTime
        {
            get 
            { 
                return step3BuildTime; 
            }
            set 
            { 
                Set(ref step3BuildTime, value); 
            }
        }

        public string Step3BuildResult
        {
            get 
            { 
                return step3BuildResult; 
            }
            set 
            { 
                Set(ref step3BuildResult, value); 
            }
        }

        public string Step3DropTime
        {
            get 
            { 
                return step3DropTime; 
            }
            set 
            { 
                Set(ref step3DropTime, value); 
            }
        }

        public string Step3DropResult
        {
            get 
            { 
                return step3DropResult; 
            }
            set 
            { 
                Set(ref step3DropResult, value); 
            }
        }

        public string Step4BuildTime
        {
            get 
            { 
                return step4BuildTime; 
            }
            set 
            { 
                Set(ref step4BuildTime, value); 
            }
        }

        public string Step4BuildResult
        {
            get 
            { 
                return step4BuildResult; 
            }
            set 
            { 
                Set(ref step4BuildResult, value); 
            }
        }

        public string Step4DropTime
        {
            get 
            { 
                return step4DropTime; 
            }
            set 
            { 
                Set(ref step4DropTime, value); 
            }
        }

        public string Step4DropResult
        {
            get 
            { 
                return step4DropResult; 
            }
            set 
            { 
                Set(ref step4DropResult, value); 
            }
        }

        /// <summary>
        /// Step 5 is the only step without Build properties. A view that lays out steps uniformly
        /// must leave its build cells empty.
        /// </summary>
        public string Step5DropTime
        {
            get 
            { 
                return step5DropTime; 
            }
            set 
            { 
                Set(ref step5DropTime, value); 
            }
        }

        public string Step5DropResult
        {
            get 
            { 
                return step5DropResult; 
            }
            set 
            { 
                Set(ref step5DropResult, value); 
            }
        }
    }
}
