/*
 * Holds one results table row as strings, and the view binds column i to Cells[i].
 */
using System.Collections.Generic;

namespace Dorvodor.Hds.Plugin.QualaNia.Model
{
    public class InertiaBrakeTableRowModel
    {
        public IList<string> Cells { get; } = new List<string>();
    }
}
