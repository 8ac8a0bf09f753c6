/*
 * Request and response bodies for account, device and token calls, written and read with
 * snake_case keys set by JsonProperty. Request types take their required values in the constructor
 * and expose settable properties, so a caller builds one, optionally fills extra fields, then
 * serializes it. Response types are filled by Newtonsoft.Json; value-type fields marked to ignore
 * nulls keep their defaults when the server sends null. Only M1AccountSubscriptionResponse
 * computes anything: whether the subscription, extended by its grace period, still runs at the
 * current UTC time.
 */
using System;
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.Authorization
{
	public class M1AccountSubscriptionRequest
	{
		/// <summary>
		/// Assigns through the properties, so each argument is written under its snake_case key,
		/// and a null argument goes out as a JSON null.
		/// </summary>
		public M1AccountSubscriptionRequest(string accountNumber, string applicationCode, string ipv4Address)
		{
			AccountNumber = accountNumber;
			ApplicationCode = applicationCode;
			Ipv4Address = ipv4Address;
		}

		private string accountNumber;
		[JsonProperty("account_number")]
		public string AccountNumber
		{
			get { return accountNumber; }
			set { accountNumber = value; }
		}

		private string applicationCode;
		[JsonProperty("application_code")]
		public string ApplicationCode
		{
			get { return applicationCode; }
			set { applicationCode = value; }
		}

		private string ipv4Address;
		[JsonProperty("ipaddress_ipv4")]
		public string Ipv4Address
		{
			get { return ipv4Address; }
			set { ipv4Address = value; }
		}
	}

	public class M1AccountSubscriptionResponse
	{

		private bool hasSubscription;
		[JsonProperty("has_subscription")]
		public bool HasSubscription
		{
			get { return hasSubscription; }
			set { hasSubscription = value; }
		}

		private int subscriptionStatusId;
		/// <summary>
		/// Ignore makes a JSON null leave the field at 0 instead of failing to convert null into an
		/// int; an absent key gives the same result.
		/// </summary>
		[JsonProperty("subscription_status_id", NullValueHandling = NullValueHandling.Ignore)]
		public int SubscriptionStatusId
		{
			get { return subscriptionStatusId; }
			set { subscriptionStatusId = value; }
		}

		private int subscriptionGracePeriodInDays;
		[JsonProperty("subscription_grace_period_in_days", NullValueHandling = NullValueHandling.Ignore)]
		public int SubscriptionGracePeriodInDays
		{
			get { return subscriptionGracePeriodInDays; }
			set { subscriptionGracePeriodInDays = value; }
		}

		private DateTime applicationExpirationDateTimeUtc;
		[JsonProperty("application_expiration_date_time_utc", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime ApplicationExpirationDateTimeUtc
		{
			get { return applicationExpirationDateTimeUtc; }
			set { applicationExpirationDateTimeUtc = value; }
		}

		private DateTime subscriptionExpirationDateTimeUtc;
		/// <summary>
		/// With Ignore, a null or missing date stays DateTime.MinValue, which HasActiveSubscription
		/// then treats as long expired.
		/// </summary>
		[JsonProperty("subscription_expiration_date_time_utc", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime SubscriptionExpirationDateTimeUtc
		{
			get { return subscriptionExpirationDateTimeUtc; }
			set { subscriptionExpirationDateTimeUtc = value; }
		}

		private string subscriptionStatus;
		[JsonProperty("subscription_status")]
		public string SubscriptionStatus
		{
			get { return subscriptionStatus; }
			set { subscriptionStatus = value; }
		}

		/// <summary>
		/// Recomputed against DateTime.UtcNow on every read, so two reads can differ if the limit
		/// passes between them. Being a public getter, it is also written out as
		/// HasActiveSubscription when this object is serialized.
		/// </summary>
		public bool HasActiveSubscription
		{
			get
			{
				if (HasSubscription)
				{
					// Example: expiry five days ago with a seven-day grace puts the limit two days
					// ahead, so true; with a three-day grace the limit is two days past, so false.
					DateTime expirationDate = SubscriptionExpirationDateTimeUtc;
					DateTime adjustedDate = expirationDate.AddDays(SubscriptionGracePeriodInDays);
					// The >= keeps the subscription active at the exact instant the grace period
					// ends.
					return (adjustedDate >= DateTime.UtcNow);
				}
				// When HasSubscription is false, the dates and grace days are never consulted.
				return false;
			}
		}
	}

	public class M1AccountIdentityRequest
	{
		/// <summary>
		/// IpAddress is not set here, so unless assigned afterwards it is sent as "ipaddress_ipv4":
		/// null.
		/// </summary>
		public M1AccountIdentityRequest(string userAccessId, string userAccessSecret)
		{
			UserAccessId = userAccessId;
			UserAccessSecret = userAccessSecret;
		}

		private string userAccessId;
		[JsonProperty("user_access_id")]
		public string UserAccessId
		{
			get { return userAccessId; }
			set { userAccessId = value; }
		}

		private string userAccessSecret;
		[JsonProperty("user_access_secret")]
		public string UserAccessSecret
		{
			get { return userAccessSecret; }
			set { userAccessSecret = value; }
		}

		private string ipAddress;
		[JsonProperty("ipaddress_ipv4")]
		public string IpAddress
		{
			get { return ipAddress; }
			set { ipAddress = value; }
		}
	}

	public class M1DeviceExpirationInfoResponse
	{

		private DateTime queryDateUtc;
		[JsonProperty("query_date_utc", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime QueryDateUtc
		{
			get { return queryDateUtc; }
			set { queryDateUtc = value; }
		}

		private DateTime expectedExpirationDateUtc;
		[JsonProperty("expected_expiration_date_utc", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime ExpectedExpirationDateUtc
		{
			get { return expectedExpirationDateUtc; }
			set { expectedExpirationDateUtc = value; }
		}

		private DateTime originalExpirationDateUtc;
		[JsonProperty("original_expiration_date_utc", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime OriginalExpirationDateUtc
		{
			get { return originalExpirationDateUtc; }
			set { originalExpirationDateUtc = value; }
		}

		private int expectedExpirationInMinutes;
		/// <summary>
		/// A whole number of minutes as sent by the server; nothing here ties it to
		/// ExpectedExpirationDateUtc or QueryDateUtc, and a null or absent value reads as 0.
		/// </summary>
		[JsonProperty("time_to_expected_expiration_in_minutes", NullValueHandling = NullValueHandling.Ignore)]
		public int ExpectedExpirationInMinutes
		{
			get { return expectedExpirationInMinutes; }
			set { expectedExpirationInMinutes = value; }
		}

		private int originalExpirationInMinutes;
		[JsonProperty("time_to_original_expiration_in_minutes", NullValueHandling = NullValueHandling.Ignore)]
		public int OriginalExpirationInMinutes
		{
			get { return originalExpirationInMinutes; }
			set { originalExpirationInMinutes = value; }
		}

		private int configuredGracePeriodInDays;
		[JsonProperty("configured_grace_period_in_days", NullValueHandling = NullValueHandling.Ignore)]
		public int ConfiguredGracePeriodInDays
		{
			get { return configuredGracePeriodInDays; }
			set { configuredGracePeriodInDays = value; }
		}
	}

	public class M1DeviceSubscriptionStatusResponse
	{
		private string subscriptionStatus;
		[JsonProperty("subscription_status")]
		public string SubscriptionStatus
		{
			get
			{
				return subscriptionStatus;
			}
			set
			{
				subscriptionStatus = value;
			}
		}
	}

	public class M1NativeRefreshTokenRequest
	{

		/// <summary>
		/// There is no parameterless constructor, so an instance always has both fields assigned,
		/// even if to null.
		/// </summary>
		public M1NativeRefreshTokenRequest(string refreshToken, string applicationAccessId)
		{
			RefreshToken = refreshToken;
			ApplicationAccessId = applicationAccessId;
		}

		private string refreshToken;
		[JsonProperty("refresh_token")]
		public string RefreshToken
		{
			get { return refreshToken; }
			set { refreshToken = value; }
		}

		private string applicationAccessId;
		[JsonProperty("application_access_id")]
		public string ApplicationAccessId
		{
			get { return applicationAccessId; }
			set { applicationAccessId = value; }
		}

	}

	public class M1NativeActivateRequest
	{
		/// <summary>
		/// Sets the only field of this body, sent under instance_number.
		/// </summary>
		public M1NativeActivateRequest(string instanceNumber)
		{
			InstanceNumber = instanceNumber;
		}

		private string instanceNumber;
		[JsonProperty("instance_number")]
		public string InstanceNumber
		{
			get { return instanceNumber; }
			set { instanceNumber = value; }
		}

	}

}
