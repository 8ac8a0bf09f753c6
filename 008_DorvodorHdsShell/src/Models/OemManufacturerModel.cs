/*
 * Wraps a launcher configuration manufacturer and passes its names, id and source addresses
 * straight through. It adds two fault flags that raise PropertyChanged through MVVM Light's Set.
 */
using GalaSoft.MvvmLight;

namespace Dorvodor.Hds.Shell.Models
{
    public class OemManufacturerModel : ObservableObject
    {
        #region Fields

        private readonly OEMLauncherConfigurationManufacturer manufacturer;
        private bool hasActiveFaults = false;
        private bool hasInactveFaults = false;

        #endregion Fields

        #region Properties

        public string[] MakeStrings => manufacturer.MakeStrings;
        public string Name => manufacturer.Name;
        public byte ManufacturerId => manufacturer.ManufacturerId;

        public OEMLauncherConfigurationManufacturerSourceAddress[] SourceAddresses => manufacturer.SourceAddresses;

        public bool HasActiveFaults
        {
            get { return hasActiveFaults; }
            // Set compares the old and new values and raises PropertyChanged only when they
            // differ, for both fault flags.
            set { Set(nameof(HasActiveFaults), ref hasActiveFaults, value); }
        }

        public bool HasInactiveFaults
        {
            get { return hasInactveFaults; }
            set { Set(nameof(HasInactiveFaults), ref hasInactveFaults, value); }
        }
        #endregion Properties

        public OemManufacturerModel(OEMLauncherConfigurationManufacturer manufacturer)
        {
            this.manufacturer = manufacturer;
        }
    }
}
