/*
 * Wraps a native playback API in a session object. Load opens a recording through the client's Api
 * handle, which yields a nonzero playback id and the recording length. It then reads each playback
 * module the native side reports and registers any module not yet in the client's shared
 * moduleTable. Pause, Play, Step, Stop and GetBookmarks all go through EnsureLoaded, so they need
 * a successful Load first. Unload closes the native playback, removes the modules this session
 * registered and resets the fields so Load can run again. Progress arrives through a status
 * callback installed in Load, and every state change goes through SetState, which raises
 * StateChanged only when the state actually differs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// Represents a session for playback of recordings.
    /// </summary>
    public class XvdsPlaybackSession : IXvdsPlaybackSession, IDisposable
    {
        /// <summary>
        /// Last position accepted by OnPlaybackStatus; Unload does not reset it.
        /// </summary>
        int playbackPosition;
        /// <summary>
        /// Filled by XVDS_Playback_Open through a ref argument, compared with each reported
        /// position to detect the end, and zeroed by Unload.
        /// </summary>
        int recordingLength;
        /// <summary>
        /// Zero means no recording is open; Load, Unload and EnsureLoaded all test this, and
        /// XVDS_Playback_Open sets it.
        /// </summary>
        int playbackId;
        string playbackLanguage;
        string recordingPath;
        XvdsClient client;

        /// <summary>
        /// Written only through SetState, so every change raises StateChanged.
        /// </summary>
        XvdsPlaybackState state;

        /// <summary>
        /// Holds every position OnPlaybackStatus accepts and is emptied at each Play.
        /// </summary>
        List<int> reportedPositions = new List<int>();

        /// <summary>
        /// Filled by Load and cleared by Unload.
        /// </summary>
        List<XvdsPlaybackModule> playbackModules;

        // The modules this session added to the client table, the only ones its Unload removes.
        List<XvdsModule> openedModules = new List<XvdsModule>();

        /// <summary>
        /// Held in a field so the delegate handed to native code in Load stays reachable and is not
        /// collected while the native side can still call it. Held per session, so Load hands
        /// native code the delegate bound to this instance.
        /// </summary>
        private PlaybackStatusCallback statusCallback;

        /// <summary>
        /// The session starts Unloaded with playbackId 0, and the delegate is created once, so
        /// every Load installs the same instance.
        /// </summary>
        internal XvdsPlaybackSession(XvdsClient client)
        {
            this.client = client;
            playbackModules = new List<XvdsPlaybackModule>();
            state = XvdsPlaybackState.Unloaded;
            statusCallback = new PlaybackStatusCallback(OnPlaybackStatus);
        }

        /// <summary>
        /// Occurs when playback position changes.
        /// </summary>
        public event EventHandler PositionChanged;

        /// <summary>
        /// Occurs when playback state changes.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Gets a list of available playback modules.
        /// </summary>
        public IList<XvdsPlaybackModule> PlaybackModules
        {
            get
            {
                // Returns the field itself, so callers see the list that Load fills and Unload
                // clears.
                return playbackModules;
            }
        }

        /// <summary>
        /// Gets the length of opened recording in seconds.
        /// </summary>
        public int RecordingLength
        {
            get
            {
                return recordingLength;
            }
        }

        /// <summary>
        /// Gets the path of opened recording.
        /// </summary>
        public string RecordingPath
        {
            get
            {
                return recordingPath;
            }
        }

        /// <summary>
        /// Gets the current playback position in seconds.
        /// </summary>
        public int PlaybackPosition
        {
            get
            {
                return playbackPosition;
            }
        }

        /// <summary>
        /// Gets the current playback state.
        /// </summary>
        public XvdsPlaybackState PlaybackState
        {
            get
            {
                return state;
            }
        }

        /// <summary>
        /// Returns the bookmarks of currently opened recording.
        /// </summary>
        /// <returns>A list of bookmarks</returns>
        public IList<Bookmark> GetBookmarks()
        {
            // Asks native code for the count, then fetches bookmarks by index from 0 to count
            // minus 1; a count of 3 fetches indices 0, 1 and 2. Any nonzero result throws
            // XvdsException and discards the partial list.
            List<Bookmark> bookmarks = new List<Bookmark>();
            // Throws InvalidOperationException when playbackId is 0.
            EnsureLoaded();
            short index;
            short result;
            short count = 0;
            short type = 0;
            int value = 0;
            Bookmark bookmark;
            result = Generated.XVDS_Recording_GetBookmarkCount(client.Api, playbackId, ref count);
            if (result != 0)
            {
                throw new XvdsException(result, "XVDS_Recording_GetBookmarkCount");
            }
            index = 0;
            while (index < count)
            {
                result = Generated.XVDS_Recording_GetBookmark(client.Api, playbackId, index, ref type, ref value);
                if (result != 0)
                {
                    throw new XvdsException(result, "XVDS_Recording_GetBookmark");
                }
                // The native short type is cast straight to BookmarkType.
                bookmark = new Bookmark((BookmarkType)type, value);
                bookmarks.Add(bookmark);
                index += 1;
            }
            return bookmarks;
        }

        /// <summary>
        /// Loads a recording for playback.
        /// </summary>
        /// <param name="path">Recording path</param>
        /// <param name="language">Channel language</param>
        public void Load(string path, string language)
        {
            // An empty path is rejected as well as null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException();
            }
            // A second Load is refused until Unload has reset the id to 0.
            if (playbackId != 0)
            {
                throw new InvalidOperationException();
            }
            recordingPath = path;
            playbackLanguage = language;
            short moduleCount = 0;
            short result;
            // The delegate is installed before Open. It is the field-held instance, so it stays
            // reachable for as long as the session does.
            result = Generated.XVDS_Playback_InstallStateCallback(client.Api, statusCallback);
            if (result != 0)
            {
                throw new XvdsException(result, "XVDS_Playback_InstallStateCallback");
            }
            // On success this fills recordingLength and gives playbackId a nonzero value, after
            // which EnsureLoaded passes.
            result = Generated.XVDS_Playback_Open(client.Api, recordingPath, playbackLanguage, ref recordingLength, ref playbackId);
            if (result != 0)
            {
                throw new XvdsException(result, "XVDS_Playback_Open");
            }
            result = Generated.XVDS_Playback_GetPlaybackModuleCount(client.Api, playbackId, ref moduleCount);
            if (result != 0)
            {
                throw new XvdsException(result, "XVDS_Playback_GetPlaybackModuleCount");
            }
            short index;
            XvdsPlaybackModuleInfo info;
            XvdsPlaybackModule playbackModule = null;
            XvdsModule module;
            index = 0;
            while (index < moduleCount)
            {
                // Reset on each pass so no values from the previous module remain in the struct
                // passed by ref.
                info = default(XvdsPlaybackModuleInfo);
                result = Generated.XVDS_Playback_GetPlaybackModule(client.Api, playbackId, index, ref info);
                if (result != 0)
                {
                    throw new XvdsException(result, "XVDS_Playback_GetPlaybackModule");
                }
                playbackModule = null;
                try
                {
                    playbackModule = new XvdsPlaybackModule(info);
                    // Copies RecordedVdsIdCount ints from the native pointer into a new managed
                    // array. A count of 0 skips the copy and leaves RecordedVdsIds as the
                    // constructor set it.
                    if (playbackModule.RecordedVdsIdCount > 0)
                    {
                        playbackModule.RecordedVdsIds = new int[playbackModule.RecordedVdsIdCount];
                        Marshal.Copy(info.RecordedVDSIDsPointer, playbackModule.RecordedVdsIds, 0, playbackModule.RecordedVdsIdCount);
                    }
                }
                catch (ArgumentNullException) { }
                finally
                {
                    // Runs whenever the constructor succeeded, so a module is still listed when
                    // Marshal.Copy throws ArgumentNullException on a zero pointer.
                    if (playbackModule != null)
                    {
                        playbackModules.Add(playbackModule);
                    }
                }
                // Only a handle not yet in the shared table gets a new XvdsModule; an existing
                // entry is left as registered.
                if (!client.moduleTable.ContainsKey(playbackModule.Handle))
                {
                    module = new XvdsModule(client, playbackModule);
                    // OnBeforeOpenModule runs outside the lock. The table insert, the
                    // openedModules record and OnPlaybackModuleOpening happen together under it,
                    // and OnAfterOpenModule runs after it is released.
                    module.OnBeforeOpenModule(this);
                    lock (client.moduleTable)
                    {
                        client.moduleTable.Add(module.Handle, module);
                        openedModules.Add(module);
                        module.OnPlaybackModuleOpening();
                    }
                    module.OnAfterOpenModule();
                }
                index += 1;
            }
            // Loaded is raised only after every module index has been processed.
            SetState(XvdsPlaybackState.Loaded);
        }

        /// <summary>
        /// Closes currently opened recording.
        /// </summary>
        public void Unload()
        {
            // With nothing open this returns quietly, so Dispose and Unload can be called more
            // than once.
            if (playbackId == 0)
            {
                return;
            }
            short result;
            // The playback is closed before the callback is uninstalled; either failure throws and
            // leaves the fields unchanged.
            result = Generated.XVDS_Playback_Close(client.Api, playbackId);
            if (result != 0)
            {
                throw new XvdsException(result, "XVDS_Playback_Close");
            }
            result = Generated.XVDS_Playback_UninstallStateCallback(client.Api);
            if (result != 0)
            {
                throw new XvdsException(result, "XVDS_Playback_UninstallStateCallback");
            }
            lock (client.moduleTable)
            {
                // Removes only the modules this session added, so a module that another session
                // registered first stays in the table.
                foreach (XvdsModule openedModule in openedModules)
                {
                    // Compares by reference, so an entry that another object now holds under the
                    // same handle stays in the table.
                    if (client.moduleTable.TryGetValue(openedModule.Handle, out IXvdsModule registered) && registered == openedModule)
                    {
                        client.moduleTable.Remove(openedModule.Handle);
                    }
                }
                openedModules.Clear();
            }
            playbackLanguage = null;
            recordingPath = null;
            // Resetting the id marks the session as unloaded, so Load is accepted again.
            playbackId = 0;
            // Raised before recordingLength and the module list are cleared, so StateChanged
            // handlers still see the old length and modules.
            SetState(XvdsPlaybackState.Unloaded);
            recordingLength = 0;
            playbackModules.Clear();
        }

        /// <summary>
        /// Pauses playback.
        /// </summary>
        public void Pause()
        {
            EnsureLoaded();
            short result = Generated.XVDS_Playback_Pause(client.Api, playbackId);
            if (result != 0)
            {
                throw new XvdsException(result, "XVDS_Playback_Pause");
            }
            // The state changes only after the native call succeeds; on failure it stays as it
            // was.
            SetState(XvdsPlaybackState.Paused);
        }

        /// <summary>
        /// Resumes stopped or paused playback.
        /// </summary>
        public void Play()
        {
            EnsureLoaded();
            // Cleared before the native call, so the list holds only positions reported since this
            // Play.
            reportedPositions.Clear();
            short result = Generated.XVDS_Playback_Play(client.Api, playbackId);
            if (result != 0)
            {
                throw new XvdsException(result, "XVDS_Playback_Play");
            }
            SetState(XvdsPlaybackState.Playing);
        }

        /// <summary>
        /// Seeks to a specified position.
        /// </summary>
        /// <param name="position">Time offset in seconds from the beginning of recording.</param>
        public void Step(int position)
        {
            EnsureLoaded();
            // Changes neither state nor playbackPosition; the new position arrives later through
            // OnPlaybackStatus.
            short result = Generated.XVDS_Playback_Step(client.Api, playbackId, position);
            if (result != 0)
            {
                throw new XvdsException(result, "XVDS_Playback_Step");
            }
        }

        /// <summary>
        /// Stops playback.
        /// </summary>
        public void Stop()
        {
            EnsureLoaded();
            short result = Generated.XVDS_Playback_Stop(client.Api, playbackId);
            if (result != 0)
            {
                throw new XvdsException(result, "XVDS_Playback_Stop");
            }
            SetState(XvdsPlaybackState.Stopped);
        }

        private void EnsureLoaded()
        {
            if (playbackId == 0)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Called from native code through statusCallback; reports for any other playback id are
        /// ignored.
        /// </summary>
        private void OnPlaybackStatus(int id, int position)
        {
            if (playbackId != id)
            {
                return;
            }
            reportedPositions.Add(position);
            playbackPosition = position;
            OnPositionChanged(EventArgs.Empty);
            // Only an exact match ends playback. With a length of 120, a report of 120 calls Stop
            // and raises StateChanged with Stopped, while 119 only updates the position.
            if (position == recordingLength)
            {
                Stop();
            }
        }

        private void OnPositionChanged(EventArgs e)
        {
            if (PositionChanged != null)
            {
                PositionChanged(this, e);
            }
        }

        private void OnStateChanged(EventArgs e)
        {
            if (StateChanged != null)
            {
                StateChanged(this, e);
            }
        }

        /// <summary>
        /// Repeating the current state raises nothing, so calling Pause twice raises StateChanged
        /// once.
        /// </summary>
        private void SetState(XvdsPlaybackState newState)
        {
            if (state == newState)
            {
                return;
            }
            state = newState;
            OnStateChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Cleanup is the same as Unload, which returns early when nothing is loaded.
        /// </summary>
        public void Dispose()
        {
            Unload();
            GC.SuppressFinalize(this);
        }
    }
}
