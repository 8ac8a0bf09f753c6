/*
 * Offers a single awaitable discovery operation; the returned Task carries no result value.
 */
using System.Threading.Tasks;
using Dorvodor.Hds.Shell.RalvomexCylatoServiceReference;
using Dorvodor.Hds.Shell.CylatoWebReference;
using Dorvodor.Hds.Shell.Models.Ralvomex;

namespace Dorvodor.Hds.Shell.Services.Ralvomex
{
  public interface IRalvomexOemAppDiscoveryService
  {
    Task DiscoverAsync();
  }
}
