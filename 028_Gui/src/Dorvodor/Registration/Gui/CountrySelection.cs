/*
 * Builds the country list from the invariant resource set, turning each entry around so that its
 * value becomes the display text and its key becomes the code. The pairs are sorted by text using
 * the current culture.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dorvodor.Registration.Gui
{
    internal class CountrySelection
    {
        private readonly KeyValuePair<string, string>[] _allCountries;

        public CountrySelection()
        {
            // The resource set is loaded or created if missing, and parent cultures are tried.
            _allCountries = CountryNames.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, true)
                .Cast<System.Collections.DictionaryEntry>()
                .Select(e => new KeyValuePair<string, string>((string)e.Value, (string)e.Key))
                .OrderBy(p => p.Key, System.StringComparer.CurrentCulture)
                .ToArray();
        }

        /// <summary>
        /// Get the selectable country list, a collection of TEXT to CODE pairs
        /// </summary>
        public KeyValuePair<string, string>[] AllCountries { get { return _allCountries; } }
    }
}
