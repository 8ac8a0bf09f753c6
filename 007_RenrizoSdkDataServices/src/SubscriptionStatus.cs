namespace Renrizo.Sdk.DataServices
{
	/// <summary>
	/// Represents a subscriber state.
	/// </summary>
	/// <remarks>
	/// Not all subscriptions provide a status.
	/// </remarks>
	public enum SubscriptionStatus
	{
		/// <summary>
		/// Status has not be defined (normally not yet cross-product enabled).
		/// </summary>
		Unknown,

		/// <summary>
		/// Subscription is valid.
		/// </summary>
		Active,

		/// <summary>
		/// Valid subscription, but processing holiday while awaiting permanent credit cart info.
		/// </summary>
		/// <remarks>
		/// This is not a persistent state -- it is transitional.
		/// </remarks>
		Contingent,

		/// <summary>
		/// Status is <c>Cancelled</c>.
		/// </summary>
		Cancelled,

        /// <summary>
        /// Status is <c>Null</c>.
        /// </summary>
        Null
    }
}
