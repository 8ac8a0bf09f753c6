/*
 * Groups the year, make, model and engine qualifiers for a vehicle whose VIN matches several
 * engines.
 */
using Renrizo.Sdk.DataServices.RepairConnect.Models;
using System.Collections.Generic;
using System.Linq;

namespace Dorvodor.Hds.Shell.Entities
{
    public class MultipleEnginesOnVinDecodeOptions
    {
        public QualifierModel Year { get; set; }
        public QualifierModel Make { get; set; }
        public QualifierModel Model { get; set; }
        public List<QualifierModel> Engines { get; set; }

        /// <summary>
        /// Needs all three qualifiers, two or more engines, and every engine typed Engine with a
        /// non-blank description, so a single engine yields false.
        /// </summary>
        public bool IsValid => Year != null && Make != null && Model != null && Engines != null
                               && Engines.Count > 1 && Engines.All(x => x.Type == QualifierType.Engine.ToString() && !string.IsNullOrWhiteSpace(x.Description));
    }
}
