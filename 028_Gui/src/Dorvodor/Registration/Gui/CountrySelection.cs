using System.Collections.Generic;

namespace Dorvodor.Registration.Gui
{
    internal class CountrySelection
    {
        private readonly KeyValuePair<string, string>[] _allCountries;

        /// <summary>
        /// Get the selectable country list, a collection of TEXT to CODE pairs
        /// </summary>
        public KeyValuePair<string, string>[] AllCountries { get { return _allCountries; } }
    }
}
