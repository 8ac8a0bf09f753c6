/*
 * Static holder of the Countly server address, app key, app version and an initialization flag.
 * Because it is static, one flag and one version are shared by the whole process.
 */
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.VehicleHistorySync;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using CountlySDK;

namespace Dorvodor.Hds.Shell.Services.Countly
{
	public static class CountlyService
	{
		#region Fields

		private const string ServerUrl = "https://analytics.example/";
		private const string AppKey = "YOUR_COUNTLY_APP_KEY";
		private static readonly string appVersion;
		private static bool isInitialize;
		#endregion Fields

		static CountlyService()
		{
			appVersion = typeof(CountlyService).Assembly.GetName().Version.ToString();
		}

		public static bool IsInitialized => isInitialize;

		/// <summary>
		/// Starts the analytics session once and records the app start; the server is the analytics host unless one is given.
		/// </summary>
		public static void Initialize(string serverUrl = ServerUrl)
		{
			if (isInitialize)
			{
				return;
			}
			CountlySDK.Countly.Instance.Init(new CountlyConfig { ServerUrl = serverUrl, AppKey = AppKey, AppVersion = appVersion });
			isInitialize = true;
			_ = RecordEvent(CountlyEventKeys.AppStart);
		}

		public static Task<bool> RecordEvent(CountlyEventKeys key, Segmentation segmentation = null)
		{
			Initialize();
			return CountlySDK.Countly.RecordEvent(key.ToString(), 1, segmentation);
		}
	}
}
