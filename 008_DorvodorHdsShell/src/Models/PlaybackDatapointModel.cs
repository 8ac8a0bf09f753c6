using GalaSoft.MvvmLight;

namespace Dorvodor.Hds.Shell.Models
{
    /// <summary>
    /// A recorded datapoint offered for graphing in playback, with its value at the playback time and its mean so far.
    /// </summary>
    public class PlaybackDatapointModel : ObservableObject
    {
        private bool isSelected;
        private bool isDisabled;
        private bool showDeleteIcon;
        private string curFramePosition;
        private double average;

        public int ID { get; set; }

        /// <summary>
        /// Key of the module group the datapoint is listed under, e.g. "Module_ENG".
        /// </summary>
        public string TranslationModule { get; set; }

        public string TranslationModuleDescription { get; set; }

        public string TranslationString { get; set; }

        public string Units { get; set; }

        public bool IsSelected { get { return isSelected; } set { Set(ref isSelected, value); } }

        public bool IsDisabled { get { return isDisabled; } set { Set(ref isDisabled, value); } }

        public bool ShowDeleteIcon { get { return showDeleteIcon; } set { Set(ref showDeleteIcon, value); } }

        public string CurFramePosition { get { return curFramePosition; } set { Set(ref curFramePosition, value); } }

        public double Average { get { return average; } set { Set(ref average, value); } }

        /// <summary>
        /// The datapoint as written in the graph text, e.g. "Module_ENG.Engine Speed".
        /// </summary>
        public string ToSaveString()
        {
            return TranslationModule + "." + TranslationString;
        }
    }
}
