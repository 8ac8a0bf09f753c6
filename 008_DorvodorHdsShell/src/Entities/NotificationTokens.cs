/*
 * String constants used as notification tokens. Because they are const, each caller compiles in
 * the text itself, so a changed value only reaches callers that are rebuilt.
 */
namespace Dorvodor.Hds.Shell.Entities
{
	public class NotificationTokens
	{
		/// <summary>
		/// Tokens for fetching and refreshing report data.
		/// </summary>
		public const string GetReportData = "Get Report Data";

		public const string RefreshReport = "Refresh Report";

		/// <summary>
		/// Show and hide pairs for the adorner and the busy message.
		/// </summary>
		public const string ShowAdorner = "Show Adorner";

		public const string HideAdorner = "Hide Adorner";

		public const string ShowBusyMessage = "Show Busy Message";

		public const string HideBusyMessage = "Hide Busy Message";

		public const string VehicleLookupDialog = "Show Vehicle Lookup Dialog";

		/// <summary>
		/// Prompts to install outside software the shell relies on.
		/// </summary>
		public const string PromptToInstallAdobeReader = "Prompt to install Adobe Reader";

		public const string PromptToInstallUsbLinkDriver = "Prompt to install USB Link Driver";

		public const string Connect = "Connect";

		public const string EnableMainWindow = "Enable Main Window";

		/// <summary>
		/// Tokens that switch the main area to a given view.
		/// </summary>
		public const string ShowPreviousView = "Show Previous View";

		public const string ShowSettingsView = "Show Settings View";

		public const string ShowSavedReportsVinView = "Show Saved Reports Vin View";

		public const string ShowLandingView = "Show Landing View";

		public const string ShowOemAppsView = "Show OEM Apps View";

		public const string ShowRepairConnectView = "Show RepairConnect View";

		/// <summary>
		/// Get and set pair for the live data scroll position.
		/// </summary>
		public const string GetLiveDataScrollViewerVerticalOffset = "Get LiveDataView ScrollViewer VerticalOffset";

		public const string SetLiveDataScrollViewerVerticalOffset = "Set LiveDataView ScrollViewer VerticalOffset";

		/// <summary>
		/// Enter and leave pair that brackets playback mode.
		/// </summary>
		public const string EnterPlaybackMode = "Enter Playback Mode";

		public const string LeavePlaybackMode = "Leave Playback Mode";

		/// <summary>
		/// Graph datapoint tokens, kept separate for live data and playback.
		/// </summary>
		public const string SetLiveGraphDatapoints = "Set Live Graph Datapoints";

		public const string SetPlaybackGraphDatapoints = "Set Playback Graph Datapoints";

		public const string ShowLiveGraph = "Show Live Graph";

		public const string ShowPlaybackGraph = "Show Playback Graph";

		public const string ShowLiveData = "Show Live Data";

		public const string ShowHomeView = "Show Home View";

		public const string ShowFindDatapoint = "Show Find Datapoint View";
	}
}
