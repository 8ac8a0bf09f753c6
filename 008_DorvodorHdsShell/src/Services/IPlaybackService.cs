using System;
using System.Collections.Generic;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.IQ.Snapshot;

namespace Dorvodor.Hds.Shell.Services
{
	/// <summary>
	/// Plays back a recorded snapshot file on a timer.
	/// </summary>
	public interface IPlaybackService
	{
		event EventHandler PlaybackStateChanged;

		event EventHandler<SnapshotFaultReceivedEventArgs> FaultReceived;

		event EventHandler<SnapshotParameterReceivedEventArgs> ParameterReceived;

		event EventHandler<SnapshotBookmarkReceivedEventArgs> BookmarkReceived;

		event EventHandler<PlaybackTimerEventArgs> PlaybackTimerTick;

		/// <summary>
		/// When the timestamp jumps, the full set for the new time arrives here instead of one item
		/// per event.
		/// </summary>
		event EventHandler<List<SnapshotFault>> FaultsReceivedDueToTimestampChanged;

		event EventHandler<List<SnapshotParameter>> ParameterReceivedDueToTimestampChanged;

		event EventHandler PlaybackStarted;

		bool IsPlaying { get; }

		bool IsPaused { get; }

		bool IsStopped { get; }

		Models.VehicleHistoryModel VehicleHistoryRecord { get; set; }

		/// <summary>
		/// Timestamps are ints; CurrentTimestamp lies between StartTimestamp and EndTimestamp.
		/// </summary>
		int StartTimestamp { get; }

		int EndTimestamp { get; }

		int CurrentTimestamp { get; }

		/// <summary>
		/// Point to continue from after Pause.
		/// </summary>
		int ResumeTimestamp { get; }

		List<SnapshotBookmark> Bookmarks { get; }

		List<SnapshotFault> Faults { get; }

		List<SnapshotParameter> Parameters { get; }

		List<SnapshotModule> Modules { get; }

		/// <summary>
		/// Opens the recording and begins playing it.
		/// </summary>
		void Start(string recordingFile);

		void Stop();

		void Pause();

		void Resume();

		/// <summary>
		/// Plays again from the start.
		/// </summary>
		void Restart();

		/// <summary>
		/// Takes a relative offset: 10 moves forward, -10 moves back.
		/// </summary>
		void ChangeCurrentTimestamp(int timestampChange);

		/// <summary>
		/// Faults and parameter values as they stood at the given timestamp.
		/// </summary>
		List<SnapshotFault> GetFaults(int timestamp);

		SnapshotParameter GetParameter(SnapshotParameterDetail parameterDetail, int timestamp);

		/// <summary>
		/// Faults as they stand at the current time, or null when no recording is loaded.
		/// </summary>
		List<SnapshotFault> GetSnapshotFaults();

		/// <summary>
		/// The value at the current time of the recorded parameter with the id.
		/// </summary>
		SnapshotParameter GetSnapshotParameter(int id);

		/// <summary>
		/// One sample of each recorded parameter, or null when no recording is loaded.
		/// </summary>
		List<SnapshotParameter> GetSnapshotParameters();

		/// <summary>
		/// Mean of the datapoint's numeric values among the recording's samples from startFrame up to (not including) endFrame.
		/// </summary>
		double GetMean(PlaybackDatapointModel datapoint, int startFrame, int endFrame);

		/// <summary>
		/// Index of the last sample at or before the current time (-1 before the first).
		/// </summary>
		int GetCurrentFrame();

		/// <summary>
		/// Sets what runs once a recording is loaded (at once when one is); it gets the recording's datapoints as a list.
		/// </summary>
		void SetOpenSnapshotCommandSnapshotLoadedCommand(Action<object> snapshotLoaded);
	}
}
