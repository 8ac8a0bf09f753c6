/*
 * Describes one playback module by its id, a handle, a count of recorded ids and the array of
 * those ids. The internal constructors mean only code in this assembly can create a module, while
 * the public setters let any caller change its values afterward.
 */
namespace Dorvodor.Xvds
{
    public class XvdsPlaybackModule
    {
        private int _ModuleId;
        private int _Handle;
        private int _RecordedVdsIdCount;
        private int[] _RecordedVdsIds;

        internal XvdsPlaybackModule()
        {
        }

        /// <summary>
        /// Copies only the id, the handle and the count; RecordedVdsIds stays null until it is
        /// assigned, and nothing keeps its length equal to RecordedVdsIdCount.
        /// </summary>
        internal XvdsPlaybackModule(XvdsPlaybackModuleInfo i)
        {
            this._ModuleId = i.ModuleID;
            this._Handle = i.ModHandle;
            this._RecordedVdsIdCount = i.RecordedVDSIDCount;
        }

        public int ModuleId
        {
            get
            {
                return this._ModuleId;
            }
            set
            {
                this._ModuleId = value;
            }
        }

        public int Handle
        {
            get
            {
                return this._Handle;
            }
            set
            {
                this._Handle = value;
            }
        }

        public int RecordedVdsIdCount
        {
            get
            {
                return this._RecordedVdsIdCount;
            }
            set
            {
                this._RecordedVdsIdCount = value;
            }
        }

        public int[] RecordedVdsIds
        {
            get
            {
                return this._RecordedVdsIds;
            }
            set
            {
                this._RecordedVdsIds = value;
            }
        }
    }
}
