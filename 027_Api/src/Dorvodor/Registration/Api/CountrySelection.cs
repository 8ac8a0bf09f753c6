namespace Dorvodor.Registration.Api
{
    using System.Collections.Generic;
    using Model;

    /// <summary>
    /// Provides the list of selectable countries.
    /// </summary>
    internal static class CountrySelection
    {
        private static readonly List<Country> allCountries;

        public static List<Country> AllCountries => allCountries;
    }
}
