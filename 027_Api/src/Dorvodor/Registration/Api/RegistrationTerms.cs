/*
 * Singleton holder of a two-level sorted map from string keys to sorted string pairs.
 * RegistrationTermKey numbers four kinds of term starting from zero.
 */
using System.Collections.Generic;

namespace Dorvodor.Registration.Api
{
    public class RegistrationTerms
    {
        private static RegistrationTerms instance;

        private readonly SortedList<string, SortedList<string, string>> terms;

        public static RegistrationTerms Instance { get; }

        public enum RegistrationTermKey
        {
            toolId = 0,
            productKey = 1,
            activationCode = 2,
            subscription = 3,
        }
    }
}
