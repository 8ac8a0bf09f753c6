/*
 * Defines an instance-association response type that has no members and so carries no data.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class M1InstanceAssociationResponse
    {
        
    }
}
