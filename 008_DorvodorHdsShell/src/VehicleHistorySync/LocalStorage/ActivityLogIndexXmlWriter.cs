/*
 * A VehicleHistoryStorageService subclass that adds a single static, read-only
 * VehicleHistoryStorage field, shared by every instance.
 */
using System.Xml.Serialization;
using log4net;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.VehicleHistory.Data;
using Newtonsoft.Json;
using Tasks = System.Threading.Tasks;
using System.Runtime.Serialization.Formatters;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage
{
    public class ActivityLogIndexXmlWriter : VehicleHistoryStorageService
    {
        private static readonly VehicleHistoryStorage _storage;
    }
}
