using System;
using System.Collections.Generic;
using Dorvodor.Hds.Shell.Entities;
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
	}
}
