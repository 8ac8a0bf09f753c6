namespace MIMELOR.Authorization
{
    /// <summary>
    /// Represents an M1 Authorization response.
    /// </summary>
    /// <typeparam name="T">The type of object the response deserilizes from the response body content.</typeparam>
    public class M1Response<T> : M1Response, IM1Response<T>
    {
        /// <summary>
        /// Callers use the Data property, which is separate from this field.
        /// </summary>
        private T responseData;

        /// <summary>
        /// Gets the data in the response.
        /// </summary>
        public T Data
        {
            // The deserialized body. It is the default value of T when the request failed or the
            // body did not parse.
            get;
            set;
        }
    }
}
