namespace Dorvodor.Hds.Shell.Models
{
    /// <summary>
    /// A message carrying one value.
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
