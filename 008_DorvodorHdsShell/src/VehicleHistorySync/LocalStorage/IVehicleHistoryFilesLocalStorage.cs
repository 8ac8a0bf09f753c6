/*
 * Local store of vehicle history files addressed by file name: existence check, full-path lookup
 * and asynchronous saving of a downloaded file.
 */
using System.Threading.Tasks;
using Dorvodor.Hds.VehicleHistoryApi.Client;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage
{
    public interface IVehicleHistoryFilesLocalStorage
    {
        bool FileExists(string fileName);

        string GetFileFullPath(string fileName);

        Task SaveAsync(VehicleHistoryFile vehicleHistoryFile);
    }
}
