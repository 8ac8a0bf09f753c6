/*
 * Holds one row of the unprogrammable parameters grid: a description, a value, a VDS ID kept as
 * text, and a flag for whether the parameter is unknown. Each property raises PropertyChanged
 * through MVVM Light's Set.
 */
using GalaSoft.MvvmLight;

namespace Dorvodor.Hds.Plugin.Caterpillar.Model
{
	/// <summary>
	/// Datagrid row item for Unprogrammable parameters test view.
	/// </summary>
	internal class UnprogrammableParameterModel : ObservableObject
	{
		#region <<< Fields >>>

		/// <summary>
		/// Parameter description
		/// </summary>
		private string description;

		/// <summary>
		/// Parameter value
		/// </summary>
		private string datapointValue;

		/// <summary>
		/// Vdsid
		/// </summary>
		private string vdsid;

		/// <summary>
		/// Is unknown code
		/// </summary>
		private bool unknownParameter;
		#endregion

		#region <<< Public methods >>>

		/// <summary>
		/// UnprogrammableParameterModel constructor
		/// </summary>
		/// <param name="desc">Parameter description</param>
		/// <param name="val">Parameter value</param>
		/// <param name="id">Parameter vdsid</param>
		/// <param name="known">Is unprogrammable or unknown parameter</param>
		public UnprogrammableParameterModel(string desc, string val, string id, bool known)
		{
			// The first three arguments go through the property setters. No view is bound yet, so
			// their change notices reach nobody.
			Description = desc;
			Value = val;
			Vdsid = id;
			// The fourth argument is stored as given and becomes IsUnknownParameter; it bypasses
			// the setter, so no change notice is raised.
			unknownParameter = known;
		}
		#endregion

		#region <<< Public properties >>>

		/// <summary>
		/// Property to get/set parameter description
		/// </summary>
		public string Description
		{
			get { return description; }

			set
			{
				Set<string>("Description", ref description, value);
			}
		}

		/// <summary>
		/// Property to get/set parameter value
		/// </summary>
		public string Value
		{
			get { return datapointValue; }

			set
			{
				Set<string>("Value", ref datapointValue, value);
			}
		}

		/// <summary>
		/// Property to get/set VDS ID
		/// </summary>
		public string Vdsid
		{
			get { return vdsid; }

			set
			{
				Set<string>("Vdsid", ref vdsid, value);
			}
		}

		/// <summary>
		/// Property to get/set unprogrammable parameter
		/// </summary>
		public bool IsUnknownParameter
		{
			get { return unknownParameter; }

			set
			{
				Set<bool>("IsUnknownParameter", ref unknownParameter, value);
			}
		}

		#endregion 
	}
}
