/*
 * Carries a session number and a position as event data; both are set once by the constructor and
 * can only be read afterward, so a handler cannot change them.
 */
namespace Dorvodor.Xvds
{
    public class PlaybackStatusReceivedEventArgs : System.EventArgs
    {
        private int _Session;

        private int _Position;

        public PlaybackStatusReceivedEventArgs(int session, int position)
        {
            this._Session = session;
            this._Position = position;
        }

        public int Session
        {
            get
            {
                return this._Session;
            }
        }

        public int Position
        {
            get
            {
                return this._Position;
            }
        }
    }
}
