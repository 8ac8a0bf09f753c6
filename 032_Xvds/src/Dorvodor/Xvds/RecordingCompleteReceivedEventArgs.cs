/*
 * Event data that carries only a session number, which the constructor sets and which can only be
 * read afterward.
 */
namespace Dorvodor.Xvds
{
    public class RecordingCompleteReceivedEventArgs : System.EventArgs
    {
        private int _Session;
        public RecordingCompleteReceivedEventArgs(int session)
        {
            this._Session = session;
        }
        public int Session
        {
            get
            {
                return this._Session;
            }
        }
    }
}
