/*
 * Holds master configuration state: a read-only FieldsMasterConfig, a static instance, and a
 * remote config file name with its modified flag.
 */
using System.Xml.Serialization;
using System.Security;
using Dorvodor.Registration.Api.Model.Serializable;

sealed class IndexMapper
{
    #region Member Variables

    private readonly FieldsMasterConfig _masterConfig;

    private static IndexMapper _instance;
    private string _remoteMasterConfigFileName;
    private bool _remoteMasterConfigModified;
    #endregion Member Variables

}
