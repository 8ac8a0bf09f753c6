/*
 * E-mail sharing in two steps: register an address with a sharing option, then validate it with
 * the secret code.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Sharing
{
    public interface ISharingApiCloud
    {
        Task<SharingApiResponse> RegisterEmail(string email, int sharingOption);

        Task<SharingApiResponse> ValidateEmail(string email, string secretCode, int sharingOption);
    }
}
