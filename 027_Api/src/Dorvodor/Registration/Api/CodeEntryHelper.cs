using System.Collections.Generic;

namespace Dorvodor.Registration.Api
{
    public class CodeEntryHelper
    {
        private readonly int[] sectionLengths;

        private readonly List<string> codeSections;

        public List<string> CodeSections { get; }
    }
}
