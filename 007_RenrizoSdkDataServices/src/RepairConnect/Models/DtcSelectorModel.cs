/*
 * Holds one DTC selector entry, made of a navigation link, a name and a display text, and reports
 * through IsValid whether all three are usable. The link is parsed once, in the constructor.
 */
using System;
using Renrizo.Sdk.DataServices.RepairConnect.Helpers;

namespace Renrizo.Sdk.DataServices.RepairConnect.Models
{
    /// <summary>
    /// Represents the navigation path for DTC selection.
    /// </summary>
    public class DtcSelectorModel
    {
        /// <summary>
        /// Gets the navigation URI.
        /// </summary>
        /// <value>The navigation URI.</value>
        public Uri NavigationUri { get; private set; }

        /// <summary>
        /// Gets the name of the selection.
        /// </summary>
        /// <value>The name of the selection.</value>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the displayable value.
        /// </summary>
        /// <value>The displayable value.</value>
        public string DisplayableValue { get; private set; }

        /// <summary>
        /// Gets whether or not the selector is valid.
        /// </summary>
        /// <value>True if the selector is valid; otherwise false.</value>
        public bool IsValid
        {
            get
            {
                // Valid only when the href was parsed to a URI and DtcSelectorHelper.IsNullOrBlank
                // is false for both Name and DisplayableValue; a failed parse alone makes the
                // entry invalid.
                return NavigationUri != null
                       && !DtcSelectorHelper.IsNullOrBlank(Name)
                       && !DtcSelectorHelper.IsNullOrBlank(DisplayableValue);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtcSelectorModel"/> class.
        /// </summary>
        /// <param name="href">The navigation URI.</param>
        /// <param name="name">The name of the selection.</param>
        /// <param name="displayableValue">The displayable value.</param>
        public DtcSelectorModel(string href, string name, string displayableValue)
        {
            // Only well-formed absolute hrefs are kept. A null, relative or malformed one, such as
            // "protocol/abs", becomes a null NavigationUri instead of throwing.
            NavigationUri = Uri.IsWellFormedUriString(href, UriKind.Absolute) ? new Uri(href) : null;
            Name = name;
            DisplayableValue = displayableValue;
        }
    }
}
