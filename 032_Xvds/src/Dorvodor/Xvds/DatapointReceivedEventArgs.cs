/*
 * Event data carrying one received datapoint, given at construction and exposed read-only.
 */
namespace Dorvodor.Xvds
{
	public class DatapointReceivedEventArgs : System.EventArgs
	{
		private IXvdsDatapoint _datapoint;
		public DatapointReceivedEventArgs(IXvdsDatapoint datapoint)
		{
			_datapoint = datapoint;
		}

		public IXvdsDatapoint Datapoint => _datapoint;
	}
}
