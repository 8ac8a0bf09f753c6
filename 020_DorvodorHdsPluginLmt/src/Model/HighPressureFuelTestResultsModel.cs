/*
 * Holds the text shown for a high-pressure fuel test's results: a ready flag, build and drop times
 * and results for steps one to four, and only drop values for step five. Each setter goes through
 * Set, which raises PropertyChanged only when the new value differs, so bindings update field by
 * field.
 */
using GalaSoft.MvvmLight;

namespace Dorvodor.Hds.Plugin.Lmt.Model
{
    public class HighPressureFuelTestResultsModel : ObservableObject
    {
        /// <summary>
        /// Nothing in this class sets the flag or relates it to the step fields, so whoever fills
        /// the results decides when it becomes true.
        /// </summary>
        private bool resultsReady;
        public bool ResultsReady
        {
            get { return resultsReady; }
            set { Set(ref resultsReady, value); }
        }

        /// <summary>
        /// All step values are plain strings stored as given, with no parsing or unit formatting
        /// here, and they stay null until assigned.
        /// </summary>
        private string step1BuildTime;
        public string Step1BuildTime
        {
            get { return step1BuildTime; }
            set { Set(ref step1BuildTime, value); }
        }

        /// <summary>
        /// Build time and build result are separate properties, so setting one leaves the other
        /// untouched, and a caller updating a step sets each in turn.
        /// </summary>
        private string step1BuildResult;
        public string Step1BuildResult
        {
            get { return step1BuildResult; }
            set { Set(ref step1BuildResult, value); }
        }

        private string step1DropTime;
        public string Step1DropTime
        {
            get { return step1DropTime; }
            set { Set(ref step1DropTime, value); }
        }

        private string step1DropResult;
        public string Step1DropResult
        {
            get { return step1DropResult; }
            set { Set(ref step1DropResult, value); }
        }

        /// <summary>
        /// Steps two to four repeat step one's four-property pattern with their own backing fields.
        /// </summary>
        private string step2BuildTime;
        public string Step2BuildTime
        {
            get { return step2BuildTime; }
            set { Set(ref step2BuildTime, value); }
        }

        private string step2BuildResult;
        public string Step2BuildResult
        {
            get { return step2BuildResult; }
            set { Set(ref step2BuildResult, value); }
        }

        private string step2DropTime;
        public string Step2DropTime
        {
            get { return step2DropTime; }
            set { Set(ref step2DropTime, value); }
        }

        private string step2DropResult;
        public string Step2DropResult
        {
            get { return step2DropResult; }
            set { Set(ref step2DropResult, value); }
        }

        /// <summary>
        /// Setting the same string again raises no notification, so a view won't see a repeated
        /// value as a fresh update.
        /// </summary>
        private string step3BuildTime;
        public string Step3BuildTime
        {
            get { return step3BuildTime; }
            set { Set(ref step3BuildTime, value); }
        }

        private string step3BuildResult;
        public string Step3BuildResult
        {
            get { return step3BuildResult; }
            set { Set(ref step3BuildResult, value); }
        }

        private string step3DropTime;
        public string Step3DropTime
        {
            get { return step3DropTime; }
            set { Set(ref step3DropTime, value); }
        }

        private string step3DropResult;
        public string Step3DropResult
        {
            get { return step3DropResult; }
            set { Set(ref step3DropResult, value); }
        }

        private string step4BuildTime;
        public string Step4BuildTime
        {
            get { return step4BuildTime; }
            set { Set(ref step4BuildTime, value); }
        }

        private string step4BuildResult;
        public string Step4BuildResult
        {
            get { return step4BuildResult; }
            set { Set(ref step4BuildResult, value); }
        }

        private string step4DropTime;
        public string Step4DropTime
        {
            get { return step4DropTime; }
            set { Set(ref step4DropTime, value); }
        }

        private string step4DropResult;
        public string Step4DropResult
        {
            get { return step4DropResult; }
            set { Set(ref step4DropResult, value); }
        }

        /// <summary>
        /// Step five has only drop values; unlike steps one to four, it has no build time or build
        /// result properties.
        /// </summary>
        private string step5DropTime;
        public string Step5DropTime
        {
            get { return step5DropTime; }
            set { Set(ref step5DropTime, value); }
        }

        private string step5DropResult;
        public string Step5DropResult
        {
            get { return step5DropResult; }
            set { Set(ref step5DropResult, value); }
        }
    }
}
