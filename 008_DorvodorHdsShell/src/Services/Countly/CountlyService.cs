/*
 * Static holder of the Countly server address, app key, app version and an initialization flag.
 * Because it is static, one flag and one version are shared by the whole process.
 */
using Dorvodor.Hds.Shell.MainWindow.UserSettings;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.VehicleHistorySync;
using System.Windows;
using System.Windows.Controls;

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
	}
}
