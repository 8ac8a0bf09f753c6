/*
 * Releases a product key, or reads its status, through a web service.
 */
using Dorvodor.Hds.Shell.MirabexWebReference;

namespace Dorvodor.Hds.Shell.Services
{
  public interface IMirabexWebService
  {
    bool ReleaseProductKey(string productKey);

    status GetProductKeyStatus(string productKey);
  }
}
