/*
 * Implements IXvdsCategory with properties whose setters are private, and nothing in this class
 * assigns them, so each reads its default: zero, null, or zero for Type.
 */
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Design
{
    public class DesignXvdsCategory : IXvdsCategory
    {
        #region Interface Implementation

        public int CategoryId
        {
            get;
            private set;
        }

        public short CategoryIndex
        {
            get;
            private set;
        }

        public string Description
        {
            get;
            private set;
        }

        public IXvdsModule Module
        {
            get;
            private set;
        }

        public string SymbolicName
        {
            get;
            private set;
        }

        public XvdsCategoryType Type
        {
            get;
            private set;
        }

        /// <summary>
        /// Getter-only and never initialized, so this always returns 0.
        /// </summary>
        public short VehicleIndex
        {
            get;
        }

        #endregion
    }
}
