using System;
using System.Text;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// The engine's names of fault code attributes and status values, as XvdsFaultCode matches them.
    /// </summary>
    internal static class XvdsDefs
    {
        internal static class FaultCodeDescription
        {
            public const string FlashCode = "FlashCode";
            public const string FmiDescription = "FmiDescription";
            public const string Fmi = "Fmi";
            public const string IsPid = "IsPid";
            public const string IdType = "IdType";
            public const string Id = "Id";
            public const string Occurrences = "Occurrences";
            public const string ShowAssociatedParameter = "ShowAssociatedParameter";
            public const string FaultCodeIsActive = "FaultCodeIsActive";
            public const string StatusString = "Status";
            public const string Group = "Group";
            public const string FirstOccurrence = "FirstOccurrence";
            public const string LastOccurrence = "LastOccurrence";
            public const string SecurityLevel = "SecurityLevel";
            public const string FtbDescription = "FtbDescription";
            public const string Ftb = "Ftb";
            public const string ReportingEcuProtocol = "ReportingEcuProtocol";
            public const string EcuProtocol = "EcuProtocol";
            public const string ReportingEcuSourceAddress = "ReportingEcuSourceAddress";
            public const string SourceAddress = "SourceAddress";
            public const string Spn = "Spn";
        }

        internal static class FaultCodeIdData
        {
            public const string J1939Pid = "PID";
        }

        internal static class FaultCodeStatus
        {
            public const string Active = "Active";
            public const string Yes = "Yes";
        }

        internal static class ExternalSystemSetting
        {
            public const string Yes = "Yes";
        }
    }

    /// <summary>
    /// Buffer sizes of the fault code texts.
    /// </summary>
    internal static class FaultDefs
    {
        public const int ShortDescriptionMaxLength = XvdsConstants.ShortTextLength;
        public const int AlternateDescriptionMaxLength = XvdsConstants.AlternateTextLength;
        public const int InformationMaxLength = XvdsConstants.LongTextLength;
        public const int AssociatedDatapointMaxCount = 64;
    }

    /// <summary>
    /// Fault clearing bits a module reports beside its FaultClearingSupport.
    /// </summary>
    [Flags]
    internal enum XvdsParseFlags
    {
        CanClearBitFaultsOnVehicle = 16,
        CanClearEnumFaultsOnVehicle = 32
    }

    internal static class Utility
    {
        internal static StringBuilder AllocateStringBuilder(int capacity)
        {
            return new StringBuilder(Math.Max(capacity, 1));
        }

        /// <summary>
        /// Splits a comma-separated record; null or empty text gives no tokens.
        /// </summary>
        internal static string[] GetCsvTokens(string text)
        {
            return string.IsNullOrEmpty(text) ? new string[0] : text.Split(',');
        }
    }
}
