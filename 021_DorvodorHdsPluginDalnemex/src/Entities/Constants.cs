/*
 * Enumerations for severity levels, test and step statuses, display modes and HTML stream
 * identifiers, most starting from zero.
 */
using System.Collections.Generic;

namespace Dorvodor.Hds.Plugin.Dalnemex.Entities
{
    public enum CriticalLevel
    {
        Normal = 0,
        High,
        Critical
    }

    public enum DalnemexTestStatus
    {
        None = 0,
        Standard,
        Failure,
        Complete,
        Alert,
        PreconditionFailure,
        Delay
    }

    public enum StepStatus
    {
        /// <summary>
        /// Pending takes -1, leaving Start at 0 and the rest counting up from it: Running 1,
        /// Complete 2, Failure 3, Alert 4.
        /// </summary>
        Pending = -1,
        Start = 0,
        Running,
        Complete,
        Failure,
        Alert
    }

    public enum DisplayType
    {
        None = 0,
        List,
        Graph,
        Full_Graph
    }

    public enum HtmlStreamId
    {
        None = 0,
        MafCalibration,
        KoerInjectorGraph
    }
}
