/*
 * Pairs a country code with its name. Both setters are private, so the values can be assigned only
 * from inside this class.
 */
using System.Xml.Serialization;

namespace Dorvodor.Registration.Api.Model
{
    public class Country
    {
        #region Member Variables

        private string _code;
        private string _name;

        #endregion Member Variables

        #region Constructors

        #endregion Constructors

        #region Properties

        public string Code { get { return _code; } private set { _code = value; } }
        public string Name { get { return _name; } private set { _name = value; } }

        #endregion Properties
    }
}
