namespace Renrizo.Sdk.DataServices
{
    public enum RelatedTermsRelationships
    {
        /// <summary>
        /// The SAE Affected terms that a vehicle term is related to 
        /// </summary>
        SaeAffected,
        /// <summary>
        /// The terms that contain a vehicle term 
        /// </summary>
        Contains,
        /// <summary>
        /// The terms that a term is contained by
        /// </summary>
        ContainedBy,
    }
}
