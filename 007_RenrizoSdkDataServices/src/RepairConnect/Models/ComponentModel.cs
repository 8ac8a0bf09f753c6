/*
 * Holds a component name together with a flag marking it primary. Both values are set once by the
 * constructor, and the private setters keep them from changing afterwards.
 */
namespace Renrizo.Sdk.DataServices.RepairConnect.Models
{
    /// <summary>
    /// Represents a vehicle component.
    /// </summary>
    public class ComponentModel
    {
        /// <summary>
        /// Gets the name of the component.
        /// </summary>
        /// <value>The component.</value>
        public string Component { get; private set; }

        /// <summary>
        /// Gets whether or not this is a primary component.
        /// </summary>
        /// <value>True if the component is primary.</value>
        public bool IsPrimary { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentModel"/> class.
        /// </summary>
        /// <param name="component">The name of the component.</param>
        /// <param name="isPrimary">True if the component is primary.</param>
        public ComponentModel(string component, bool isPrimary)
        {
            // No check is made, so a null or empty name is stored as given.
            Component = component;
            IsPrimary = isPrimary;
        }
    }
}
