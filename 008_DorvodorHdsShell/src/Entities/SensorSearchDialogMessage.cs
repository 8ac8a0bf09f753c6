using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>
    /// Asks the view to open the sensor search over the named categories (written from its sender).
    /// </summary>
    public class SensorSearchDialogMessage
    {
        public SensorSearchDialogMessage(IEnumerable<string> categoryNames)
        {
            CategoryNames = new List<string>(categoryNames);
        }

        public IList<string> CategoryNames { get; }
    }
}
