/*
 * A single process-wide request object that carries a product id. Instance creates it on first
 * access under a lock, so concurrent first calls share one object.
 */
namespace Dorvodor.Hds.Shell.Models.DorvodorStorage
{
    using Dorvodor.Hds.Common.Helper;

    public class DorvodorStorageRequest
    {
        #region Fields
        private static readonly object _instanceLock = new object();
        private static DorvodorStorageRequest _instance;
        /// <summary>
        /// ProductId can be set freely, so every caller sharing Instance sees the last value
        /// written.
        /// </summary>
        private int _productId;
        #endregion Fields

        #region Properties

        public string AuthCode { get; }

        public int ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }

        /// <summary>
        /// Locks on every read, not only on the first creation.
        /// </summary>
        public static DorvodorStorageRequest Instance
        {
            get
            {
                lock (_instanceLock)
                {
                    if (_instance == null)
                    {
                        _instance = new DorvodorStorageRequest();
                    }

                    return _instance;
                }
            }
        }

        #endregion Properties
    }
}
