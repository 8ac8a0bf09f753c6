/*
 * Holds one enumeration entry of a datapoint as an immutable value, description, id and resource
 * id; two entries are equal when value and description match, whatever their ids.
 */
namespace Dorvodor.Xvds
{
	public class DatapointEnum
	{
		private readonly int _id;
		private readonly int _resourceId;
		private readonly int _value;
		private readonly string _description;
		internal DatapointEnum(string description, int id, int resourceId, int value)
		{
			_description = description;
			_resourceId = resourceId;
			_value = value;
			_id = id;
		}

		public string Description => _description;

		public int Id => _id;

		public int ResourceId
		{
			get
			{
				return _resourceId;
			}
		}

		public int Value
		{
			get
			{
				return _value;
			}
		}

		public override bool Equals(object obj)
		{
			DatapointEnum enum2 = obj as DatapointEnum;
			if (enum2 == null)
			{
				return false;
			}

			return this == enum2;
		}

		/// <summary>
		/// Built from the same two fields the equality uses, so equal entries hash alike; a null
		/// description falls back to the value alone.
		/// </summary>
		public override int GetHashCode()
		{
			if (_description != null)
			{
				return _description.GetHashCode() ^ _value.GetHashCode();
			}

			return _value.GetHashCode();
		}

		public override string ToString()
		{
			return $"{_value}: {_description}";
		}

		public static bool operator ==(DatapointEnum enum1, DatapointEnum enum2)
		{
			// Also covers both arguments being null.
			if (object.ReferenceEquals(enum1, enum2))
			{
				return true;
			}

			// Casting to object keeps these null checks from calling this operator again.
			if (((object)enum1 == null) || ((object)enum2 == null))
			{
				return false;
			}

			if (enum1._value == enum2._value)
			{
				return enum1._description == enum2._description;
			}

			return false;
		}

		public static bool operator !=(DatapointEnum enum1, DatapointEnum enum2)
		{
			return !(enum1 == enum2);
		}
	}
}
