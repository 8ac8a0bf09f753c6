/*
 * Wraps a native recording and playback client behind one object per client handle, passing that
 * handle to every native call. It holds one playback session and one recording session, each kept
 * as an integer id where 0 means none. Playback must be opened with StartPlaybackSession before
 * GetBookmarks or the Play, Step and Stop calls can succeed, since each of them returns null or
 * false while the id is 0. Native callbacks are registered in the constructor, and the events'
 * add/remove accessors update their delegate fields without locks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Dorvodor.Xvds
{
	public class Snapshot
	{
		public event PlaybackStatusReceivedEventHandler PlaybackStatusReceived
		{
			// Lock-free subscribe: read the current delegate, build the combined list, and store
			// it only if the field still holds what was read. Otherwise CompareExchange returns
			// the newer value and the loop retries with it, so concurrent subscribers are not
			// lost.
			add
			{
				PlaybackStatusReceivedEventHandler playbackStatusReceivedEventHandler = this.playbackStatusReceived;
				while (true)
				{
					PlaybackStatusReceivedEventHandler playbackStatusReceivedEventHandler2 = playbackStatusReceivedEventHandler;
					PlaybackStatusReceivedEventHandler value2 = (PlaybackStatusReceivedEventHandler)Delegate.Combine(playbackStatusReceivedEventHandler2, value);
					playbackStatusReceivedEventHandler = Interlocked.CompareExchange(ref this.playbackStatusReceived, value2, playbackStatusReceivedEventHandler2);
					if ((object)playbackStatusReceivedEventHandler == playbackStatusReceivedEventHandler2)
					{
						break;
					}
				}
			}
			// Same compare-and-retry loop as add, using Delegate.Remove; removing a handler that
			// was never added leaves the list unchanged and the loop exits on the first pass.
			remove
			{
				PlaybackStatusReceivedEventHandler playbackStatusReceivedEventHandler = this.playbackStatusReceived;
				while (true)
				{
					PlaybackStatusReceivedEventHandler playbackStatusReceivedEventHandler2 = playbackStatusReceivedEventHandler;
					PlaybackStatusReceivedEventHandler value2 = (PlaybackStatusReceivedEventHandler)Delegate.Remove(playbackStatusReceivedEventHandler2, value);
					playbackStatusReceivedEventHandler = Interlocked.CompareExchange(ref this.playbackStatusReceived, value2, playbackStatusReceivedEventHandler2);
					if ((object)playbackStatusReceivedEventHandler == playbackStatusReceivedEventHandler2)
					{
						break;
					}
				}
			}
		}

		public event RecordingCompleteReceivedEventHandler RecordingCompleteReceived
		{
			// Same lock-free compare-and-retry pattern as the playback status event, applied to
			// the recording-complete delegate field.
			add
			{
				RecordingCompleteReceivedEventHandler recordingCompleteReceivedEventHandler = this.recordingCompleteReceived;
				while (true)
				{
					RecordingCompleteReceivedEventHandler recordingCompleteReceivedEventHandler2 = recordingCompleteReceivedEventHandler;
					RecordingCompleteReceivedEventHandler value2 = (RecordingCompleteReceivedEventHandler)Delegate.Combine(recordingCompleteReceivedEventHandler2, value);
					recordingCompleteReceivedEventHandler = Interlocked.CompareExchange(ref this.recordingCompleteReceived, value2, recordingCompleteReceivedEventHandler2);
					if ((object)recordingCompleteReceivedEventHandler == recordingCompleteReceivedEventHandler2)
					{
						break;
					}
				}
			}
			remove
			{
				RecordingCompleteReceivedEventHandler recordingCompleteReceivedEventHandler = this.recordingCompleteReceived;
				while (true)
				{
					RecordingCompleteReceivedEventHandler recordingCompleteReceivedEventHandler2 = recordingCompleteReceivedEventHandler;
					RecordingCompleteReceivedEventHandler value2 = (RecordingCompleteReceivedEventHandler)Delegate.Remove(recordingCompleteReceivedEventHandler2, value);
					recordingCompleteReceivedEventHandler = Interlocked.CompareExchange(ref this.recordingCompleteReceived, value2, recordingCompleteReceivedEventHandler2);
					if ((object)recordingCompleteReceivedEventHandler == recordingCompleteReceivedEventHandler2)
					{
						break;
					}
				}
			}
		}

		public event EventHandler RecordingStatusChanged
		{
			// Same lock-free compare-and-retry pattern, applied to the recording status delegate
			// field.
			add
			{
				EventHandler eventHandler = this.recordingStatusChanged;
				while (true)
				{
					EventHandler eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref this.recordingStatusChanged, value2, eventHandler2);
					if ((object)eventHandler == eventHandler2)
					{
						break;
					}
				}
			}
			remove
			{
				EventHandler eventHandler = this.recordingStatusChanged;
				while (true)
				{
					EventHandler eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref this.recordingStatusChanged, value2, eventHandler2);
					if ((object)eventHandler == eventHandler2)
					{
						break;
					}
				}
			}
		}

		public bool Recording
		{
			get
			{
				// Only a positive id counts as recording; StartRecordingSession's guard uses != 0,
				// so a negative id would block a new start while this still reports false.
				return this.recordingSession > 0;
			}
		}

		public int TotalRecordingTime
		{
			get
			{
				// The value is written by the native open call through a ref argument; a negative
				// result is reported as 0, so -1 reads as 0.
				if (this.totalRecordingTime < 0)
				{
					return 0;
				}
				return this.totalRecordingTime;
			}
		}

		public Snapshot(IXvdsClient xvdsClient, string language)
		{
			this.client = xvdsClient;
			this.language = language;
			playbackStatusCallback = new PlaybackStatusCallback(this.OnPlaybackStatus);
			recordingCompleteCallback = new RecordingCompleteCallback(this.OnRecordingComplete);
			// Both callbacks are registered against this client's handle; the delegates are stored
			// in fields first so they stay reachable while native code holds them.
			PlaybackCallbackRegistrar.Register(ClientHandles.GetHandle(xvdsClient), playbackStatusCallback);
			CallbackRegistrar.Register(ClientHandles.GetHandle(xvdsClient), recordingCompleteCallback);
		}

		public IList<Bookmark> GetBookmarks()
		{
			List<Bookmark> list = BookmarkListFactory.Create();
			// Returns null, not an empty list, when no playback session is open or the count query
			// returns non-zero.
			if (this.playbackSession == 0)
			{
				return null;
			}
			short count = 0;
			short result = BookmarkQuery.GetCount(ClientHandles.GetHandle(this.client), this.playbackSession, ref count);
			if (result != 0)
			{
				return null;
			}
			short bookmarkType = 0;
			int bookmarkID = 0;
			for (short index = 0; index < count; index = (short)(index + 1))
			{
				// A bookmark whose read fails is skipped, so the list can be shorter than the
				// reported count.
				bool flag = BookmarkReader.Read(ClientHandles.GetHandle(this.client), this.playbackSession, index, ref bookmarkType, ref bookmarkID) == 0;
				if (flag)
				{
					Bookmark bookmark = BookmarkFactory.Create((BookmarkType)bookmarkType, bookmarkID);
					BookmarkCollector.Add(list, bookmark);
				}
			}
			return list;
		}

		public IList<XvdsPlaybackModule> StartPlaybackSession(string recordingFile)
		{
			List<XvdsPlaybackModule> list = PlaybackModuleListFactory.Create();
			// Any open session is closed first, so an instance holds at most one playback session.
			this.EndPlaybackSession();
			short num = PlaybackOpener.Open(ClientHandles.GetHandle(this.client), recordingFile, this.language, ref this.totalRecordingTime, ref this.playbackSession);
			// On open or count failure the caller gets an empty list, not null.
			if (num != 0)
			{
				return list;
			}
			short moduleCount = 0;
			short num2 = PlaybackModuleCounter.GetCount(ClientHandles.GetHandle(this.client), this.playbackSession, ref moduleCount);
			if (num2 != 0)
			{
				return list;
			}
			for (short index = 0; index < moduleCount; index = (short)(index + 1))
			{
				XvdsPlaybackModuleInfo xvdsPlaybackModuleInfo = default(XvdsPlaybackModuleInfo);
				// A module whose info read fails is skipped without stopping the loop.
				if (PlaybackModuleInfoReader.Read(ClientHandles.GetHandle(this.client), this.playbackSession, index, ref xvdsPlaybackModuleInfo) != 0)
				{
					continue;
				}
				XvdsPlaybackModule xvdsPlaybackModule = null;
				try
				{
					xvdsPlaybackModule = PlaybackModuleFactory.Create(xvdsPlaybackModuleInfo);
					// The id array is sized from the module itself, and the native copy runs only
					// when that size is above zero.
					VdsIdFiller.Set(xvdsPlaybackModule, new int[VdsIdCounter.GetCount(xvdsPlaybackModule)]);
					if (VdsIdCounter.GetCount(xvdsPlaybackModule) > 0)
					{
						VdsCopier.Copy(xvdsPlaybackModuleInfo.RecordedVDSIDsPointer, VdsIdPointer.Get(xvdsPlaybackModule), 0, VdsIdCounter.GetCount(xvdsPlaybackModule));
					}
				}
				catch (ArgumentNullException)
				{
					// Because continue runs inside try/finally, the finally block still executes,
					// so a module created before the exception is still added to the list.
					continue;
				}
				finally
				{
					if (xvdsPlaybackModule != null)
					{
						PlaybackModuleAttacher.Add(list, xvdsPlaybackModule);
					}
				}
			}
			return list;
		}

		public void EndPlaybackSession()
		{
			// Does nothing without a session; resetting the id to 0 afterwards makes later
			// playback calls return false.
			if (this.playbackSession == 0)
			{
				return;
			}
			PlaybackSessionEnder.End(ClientHandles.GetHandle(this.client), this.playbackSession);
			this.playbackSession = 0;
		}

		public bool PlaybackPlay()
		{
			if (this.playbackSession == 0)
			{
				return false;
			}
			// Succeeds only when the native call returns 0; any other code maps to false.
			bool flag = PlaybackPlayer.Play(ClientHandles.GetHandle(this.client), this.playbackSession) == 0;
			bool result;
			if (flag)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		public bool PlaybackStep(int position)
		{
			if (this.playbackSession == 0)
			{
				return false;
			}
			// The position is passed unchanged to the native step call; true only for a return
			// code of 0.
			bool flag = PlaybackStepper.Step(ClientHandles.GetHandle(this.client), this.playbackSession, position) == 0;
			bool result;
			if (flag)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		public bool PlaybackStop()
		{
			if (this.playbackSession == 0)
			{
				return false;
			}
			// Returns false without a session; otherwise true only when the native stop call
			// returns 0.
			bool flag = PlaybackStopper.Stop(ClientHandles.GetHandle(this.client), this.playbackSession) == 0;
			bool result;
			if (flag)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		public void StartRecordingSession(string recordingPath)
		{
			// A second start while a session id is set is ignored instead of opening another
			// session.
			if (this.recordingSession != 0)
			{
				return;
			}
			if (recordingPath == null)
			{
				// A null path throws before any native call, so no session is started.
				throw ExceptionFactory.Create(StringTableLoader.LookupString(22470));
			}
			this.recordingPath = recordingPath;
			// The session id is filled by the native call through a ref argument; a non-zero
			// return code ends the method without raising the status event.
			bool flag = NativeStartRecording.Start(ClientHandles.GetHandle(this.client), (short)0, EmbeddedData.GetInt(66), ref this.recordingSession) != 0;
			if (flag)
			{
				return;
			}
			// If configuring fails the method returns without raising the status event, and the
			// session id set by the start call stays in place.
			bool flag2 = NativeConfigure.Configure(ClientHandles.GetHandle(this.client), this.recordingSession, (XvdsTime)EmbeddedData.GetInt(20), false) != 0;
			if (flag2)
			{
				return;
			}
			EventRaiser.Raise(this, EventArgs.Empty);
		}

		public void EndRecordingSession()
		{
			// Does nothing without a session, so repeated calls are harmless.
			if (this.recordingSession == 0)
			{
				return;
			}
			NativeQueryState.Query(ClientHandles.GetHandle(this.client), this.recordingSession);
			DirectoryInfo directory = DirectoryResolver.Resolve(this.recordingPath);
			// The directory resolved from the stored path is passed to the cleaner only when the
			// check returns false; this happens before the native save writes to that path.
			bool flag = DirectoryChecker2.Check(directory);
			if (!flag)
			{
				DirectoryCleaner.Clean(directory);
			}
			NativeSaveRecording.Save(ClientHandles.GetHandle(this.client), this.recordingSession, this.recordingPath);
			// Both the path and the id are cleared only after the save call, so the save still
			// receives the current session and path.
			this.recordingPath = null;
			this.recordingSession = 0;
			EventRaiser.Raise(this, EventArgs.Empty);
		}

		public bool RecordBookmark(BookmarkType bookmarkType)
		{
			// Passes the current recording id as is, even when it is 0; true only for a native
			// return code of 0.
			bool flag = BookmarkRecorder.Record(ClientHandles.GetHandle(this.client), this.recordingSession, (short)bookmarkType) == 0;
			bool result;
			if (flag)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		private void OnPlaybackStatus(int code, int value)
		{
			// Invoked from native code through the delegate registered in the constructor; the
			// code and value are wrapped in event args before dispatch.
			PlaybackStatusReceivedEventArgs playbackStatusReceivedEventArgs = PlaybackStatusArgsFactory.Create(code, value);
			PlaybackStatusDispatcher.Dispatch(this, playbackStatusReceivedEventArgs);
		}

		private void OnRecordingComplete(int code)
		{
			// Native recording-complete callback: the single code is wrapped in event args and
			// handed to the dispatcher.
			RecordingCompleteReceivedEventArgs recordingCompleteReceivedEventArgs = RecordingCompleteArgsFactory.Create(code);
			RecordingCompleteDispatcher.Dispatch(this, recordingCompleteReceivedEventArgs);
		}

		private void OnRecordingStatusChanged(EventArgs e)
		{
			// Copying the field to a local first means a concurrent unsubscribe cannot make it
			// null between the check and the call.
			EventHandler eventHandler = this.recordingStatusChanged;
			if (eventHandler != null)
			{
				EventInvoker.Invoke(eventHandler, this, e);
			}
		}

		private void OnRecordingCompleteReceived(RecordingCompleteReceivedEventArgs e)
		{
			// Local copy taken before the null check, for the same reason as the recording status
			// handler.
			RecordingCompleteReceivedEventHandler recordingCompleteReceivedEventHandler = this.recordingCompleteReceived;
			if (recordingCompleteReceivedEventHandler != null)
			{
				RecordingCompleteInvoker.Invoke(recordingCompleteReceivedEventHandler, this, e);
			}
		}

		private void OnPlaybackStatusReceived(PlaybackStatusReceivedEventArgs e)
		{
			// Reads the delegate once into a local so the null check and the invoke see the same
			// list.
			PlaybackStatusReceivedEventHandler playbackStatusReceivedEventHandler = this.playbackStatusReceived;
			if (playbackStatusReceivedEventHandler != null)
			{
				PlaybackStatusInvoker.Invoke(playbackStatusReceivedEventHandler, this, e);
			}
		}

		private readonly IXvdsClient client;

		private readonly string language;

		/// <summary>
		/// Native playback session id; 0 means no session is open.
		/// </summary>
		private int playbackSession;

		/// <summary>
		/// Native recording session id; 0 means no session is open.
		/// </summary>
		private int recordingSession;

		/// <summary>
		/// Written directly by the native open call through a ref argument; read through
		/// TotalRecordingTime.
		/// </summary>
		private int totalRecordingTime;

		/// <summary>
		/// Set when recording starts and consumed by EndRecordingSession for the directory check
		/// and the save.
		/// </summary>
		private string recordingPath;

		/// <summary>
		/// Held per Snapshot; the field is what keeps this instance's callback delegate from being
		/// garbage collected while native code may still invoke it.
		/// </summary>
		private PlaybackStatusCallback playbackStatusCallback;

		/// <summary>
		/// Kept for the same reason as playbackStatusCallback, for the recording-complete callback
		/// registered in the constructor.
		/// </summary>
		private RecordingCompleteCallback recordingCompleteCallback;

		private PlaybackStatusReceivedEventHandler playbackStatusReceived;

		private RecordingCompleteReceivedEventHandler recordingCompleteReceived;

		private EventHandler recordingStatusChanged;
	}
}
