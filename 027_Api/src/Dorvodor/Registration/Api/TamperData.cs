/*
 * Sealed holder reached through a static Instance property, with a read-only ClockFault flag and a
 * ServerTime that only this assembly can set.
 */
using Dorvodor.Registration.Api.Model.Serializable;
using System;

namespace Dorvodor.Registration.Api
{
    public sealed class TamperData
    {
        private FieldsTamperData fieldsTamperData;

        private static TamperData instance;

        public static TamperData Instance { get; }

        public bool ClockFault { get; }

        public DateTime ServerTime { get; internal set; }
    }
}
