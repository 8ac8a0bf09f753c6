namespace Dorvodor.Xvds
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Provides access to recorded XVDS sessions initiated through the <see cref="IXvdsPlugin"/>.
    /// </summary>
    public interface IXvdsPlaybackSession : IDisposable
    {
        #region Events
        /// <summary>
        /// Occurs when the playback position changes.
        /// </summary>
        event EventHandler PositionChanged;
        /// <summary>
        /// Occurs when the stuate of the playback session changes.
        /// </summary>
        event EventHandler StateChanged;
        #endregion
        #region Properties
        ///<summary>
        /// Gets the currently loaded modules for the open XVDS recording.
        ///</summary>
        IList<XvdsPlaybackModule> PlaybackModules { get; }
        /// <summary>
        /// Gets the current playback position within the loaded recording.
        /// </summary>
        int PlaybackPosition { get; }
        ///<summary>
        /// Gets the current state of the playback session.
        ///</summary>
        XvdsPlaybackState PlaybackState { get; }
        /// <summary>
        /// Gets the length of the loaded recording.
        /// </summary>
        int RecordingLength { get; }
        /// <summary>
        /// Gets the path of the loaded recording.
        /// </summary>
        string RecordingPath { get; }
        #endregion
        #region Public Methods
        ///<summary>
        /// Gets the bookmarks that were included in the loaded recording.
        ///</summary>
        IList<Bookmark> GetBookmarks();
        ///<summary>
        /// Loads and XVDS recording from the specified file path.
        ///</summary>
        ///<param name="path">The path of the recording from which to load.</param>
        ///<param name="language">The language of the recording.</param>
        void Load(string path, string language);
        ///<summary>
        /// Pauses the playback of the loaded recording.
        ///</summary>
        void Pause();
        ///<summary>
        /// Plays the loaded recording.
        ///</summary>
        void Play();
        ///<summary>
        /// Advances the position of the playback session by the specified amount of time.
        ///</summary>
        void Step(int position);
        ///<summary>
        /// Stops the playback of the loaded recording to the start of the recording.
        ///</summary>
        void Stop();
        ///<summary>
        /// Unload the currently loaded recording.
        ///</summary>
        void Unload();
        #endregion
    }
}
