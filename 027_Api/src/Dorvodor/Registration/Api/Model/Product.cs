/*
 * Represents a registered product: its key, activation code, version, expiry and subscription
 * state, plus the support and display settings it shows. Private fields hold an app config, saved
 * settings, API info and a sorted culture list from the serializable types. Setters marked
 * internal let only this assembly change activation code, version, expiry and subscription state.
 * Key, SerialNumber and Language can be set by any caller.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Dorvodor.Registration.Api.Model.Serializable;
using System.Security;

namespace Dorvodor.Registration.Api.Model
{
    public class Product
    {
        #region Member Variables

        private FieldsAppConfig _config;
        private FieldsSettings _settings;
        private ApiInfo _apiInfo;
        private SortedList<string, string> _sortedAvailableCultures;

        #endregion Member Variables

        #region Constructors
        #endregion

        #region Static Properties
        /// <summary>
        /// The fixed lengths 10 and 20 are exposed as static properties, not const fields, so other
        /// assemblies read the current value instead of compiling it in.
        /// </summary>
        public static int ActivationCodeLength { get { return 10; } }
        public static int KeyLength { get { return 20; } }
        #endregion

        #region Instance Properties

        public string Key { get; set; }
        public string ActivationCode { get; internal set; }
        public int Id { get; }
        public string TelnezoOrgRef { get; }
        public string AccessKey { get; }
        public string InfoKey { get; }
        /// <summary>
        /// Nullable, so a product with no serial number can be told apart from serial number 0.
        /// </summary>
        public int? SerialNumber { get; set; }
        public Version Version { get; internal set; }
        public bool Expired { get; internal set; }
        /// <summary>
        /// Set together with Expired and Subscription only from inside the assembly; nothing here
        /// keeps the three consistent.
        /// </summary>
        public DateTime SubscriptionEndDate { get; internal set; }
        public bool TimeToCheckForUpdates { get; }
        public bool RecentlyCheckedForUpdates { get; }
        public string Name { get; }
        public string CustomerServicePhoneNumber { get; }
        public bool BackupPreviousInstall { get; }
        public bool Subscription { get; internal set; }
        public string ActivationCodeWarningMessageOverride { get; }
        public string SubscriptionWarningMessageOverride { get; }
        public string SubscriptionEndedMessageOverride { get; }
        public DateTime ActivationCodeExpirationDate { get; }
        public string InvalidLoginAttemptMessageOverride { get; }
        public string BackColor { get; }
        public List<string> AvailableCultures { get; }
        public string Language { get; set; }
        public string CustomerServiceEmail { get; }
        public string CustomerServiceFax { get; }
        public string SplashLogoBackgroundColor { get; }
        public List<string> SplashFlasherColors { get; }
        public bool CloseOnDecommission { get; }

        #endregion

    }
}
