using System.Windows;
using GalaSoft.MvvmLight;

namespace Dorvodor.Hds.Shell.Models
{
    /// <summary>
    /// One identifier of a module on the summary (software id, calibration id, CVN), hidden while it has no value.
    /// </summary>
    public class CalibrationDatapointModel : ObservableObject
    {
        private string value;

        public CalibrationDatapointModel(Visibility visibility, int index, string name, string value, string moduleName)
        {
            Visibility = visibility;
            Index = index;
            Name = name;
            this.value = value;
            ModuleName = moduleName;
        }

        public Visibility Visibility { get; }

        public int Index { get; }

        public string Name { get; }

        public string ModuleName { get; }

        public string Value
        {
            get { return value; }
            set { Set(ref this.value, value); }
        }
    }
}
