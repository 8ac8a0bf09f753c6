using System.Collections.Generic;
using System.Linq;

namespace Dorvodor.Registration.Api
{
    /// <summary>
    /// Splits a code entered or pasted by the user (product key: three sections of six) into its sections and checks its format.
    /// </summary>
    public class CodeEntryHelper
    {
        private readonly int[] sectionLengths;

        private readonly List<string> codeSections;

        public List<string> CodeSections => codeSections;

        public CodeEntryHelper() : this(6, 6, 6)
        {
        }

        public CodeEntryHelper(params int[] sectionLengths)
        {
            this.sectionLengths = sectionLengths;
            this.codeSections = sectionLengths.Select(l => string.Empty).ToList();
        }

        /// <summary>The code with its sections joined by dashes.</summary>
        public string Code => string.Join("-", codeSections);

        /// <summary>True when every section is filled to its length.</summary>
        public bool IsComplete => codeSections.Select((s, i) => s.Length == sectionLengths[i]).All(full => full);

        /// <summary>
        /// Takes the code, with or without dashes and spaces, in upper case; false (sections left as they were)
        /// when it holds other characters than letters and digits or is longer than the sections.
        /// </summary>
        public bool SetCode(string code)
        {
            string plain = new string((code ?? string.Empty).Where(c => c != '-' && !char.IsWhiteSpace(c)).ToArray()).ToUpperInvariant();

            if (plain.Any(c => !(c >= 'A' && c <= 'Z') && !char.IsDigit(c)) || plain.Length > sectionLengths.Sum())
            {
                return false;
            }

            for (int i = 0, start = 0; i < sectionLengths.Length; start += sectionLengths[i], i++)
            {
                codeSections[i] = start >= plain.Length ? string.Empty : plain.Substring(start, System.Math.Min(sectionLengths[i], plain.Length - start));
            }

            return true;
        }
    }
}
