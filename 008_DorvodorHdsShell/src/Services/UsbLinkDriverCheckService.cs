/*
 * Checks adapter drivers using the RP1210 service and a vehicle-history HTTP client. All of its
 * state is static, so the completed and notified flags and the update task are shared across the
 * process.
 */
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Models.DorvodorStorage;
using Dorvodor.Hds.VehicleHistoryApi.Client;
using Dorvodor.Rp1210Api;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Dorvodor.Hds.Shell.Services
{
	public class UsbLinkDriverCheckService
	{
		#region consts

		/// <summary>
		/// Each adapter name pairs with the identifier constant in the same position below.
		/// </summary>
		private const string UsbLink2 = "USB-Link2";
		private const string UsbLink3 = "USB-Link3";
		private const string NULN2R32 = "NULN2R32";
		private const string NULN3R32 = "NULN3R32";

		#endregion consts

		#region Statics

		private static readonly IRp1210Service _rp1210Service;
		private static readonly VehicleHistoryHttpClient _vehicleHistoryHttpClient;
		private static Task updateTask;

		#endregion Statics

		#region Fields

        private static bool isCheckCompleted = false;
        private static bool isAlreadyNotified = false;

		#endregion Fields
	}
}
