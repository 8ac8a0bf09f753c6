using System;

namespace Dorvodor.Xvds
{
	/// <summary>
	/// Event args class passed with UnitTypeChanged event in XvdsConnection
	/// </summary>
	public class UnitTypeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Set only by the constructor and exposed through getter-only properties, so handlers
        /// cannot change what other subscribers see.
        /// </summary>
        private IXvdsModule _module;

        /// <summary>
        /// The device that changed its unit type
        /// </summary>
        public IXvdsModule Module
        {
            get { return _module; }
        }

        private UnitType _unitType;
        /// <summary>
        /// The new unit type of the device
        /// </summary>
        public UnitType UnitType
        {
            get { return _unitType; }
        }

        /// <summary>
        /// The module is stored without a null check, so Module returns null if null is passed.
        /// </summary>
        public UnitTypeChangedEventArgs(IXvdsModule module, UnitType unitType)
        {
            _module = module;
            _unitType = unitType;
        }
    }
}
