namespace Dorvodor.Xvds
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// The XVDS Category interface.
	/// </summary>
	public class XvdsCategory : IXvdsCategory
	{
		/// <summary>
		/// Equality and hashing use this module reference together with the symbolic name; ids and
		/// indexes play no part.
		/// </summary>
		private readonly IXvdsModule module;
		private readonly IDeviceApi api;
		private readonly Int32 categoryId;
		private Int16 vehicleIndex;
		private Int16 categoryIndex;
		private String description;
		private String symbolicName;
		private XvdsCategoryType type;

		/// <summary>
		/// Marks a category with no id. GetDatapoints queries by id only when categoryId is zero or
		/// more.
		/// </summary>
		public const int InvalidCategoryId = -1;

		/// <summary>
		/// Instantiates an instance of the XVDS Category interface.
		/// </summary>
		/// <param name="module">A reference to the <see cref="IXvdsModule"/>.</param>
		/// <param name="api">A reference to the <see cref="IDeviceApi"/>.</param>
		/// <param name="description">A description of the category.</param>
		/// <param name="symbolicName">Symbolic name of the category.</param>
		/// <param name="vehicleIndex">The vehicle index.</param>
		/// <param name="categoryIndex">The index of the category.</param>
		/// <param name="categoryId">The id of the category.</param>
		/// <param name="type">The <see cref="IXvdsCategory"/> type.</param>
		internal XvdsCategory(IXvdsModule module, IDeviceApi api, String description, String symbolicName, Int16 vehicleIndex, Int16 categoryIndex, Int32 categoryId, XvdsCategoryType type)
		{
			this.module = module;
			this.description = description;
			this.vehicleIndex = vehicleIndex;
			this.categoryIndex = categoryIndex;
			this.api = api;
			this.type = type;
			// categoryIndex is assigned twice; the second store writes the same value.
			this.categoryIndex = categoryIndex;
			this.symbolicName = symbolicName;
			this.categoryId = categoryId;
		}

		/// <summary>
		/// Gets the category id.
		/// </summary>
		public Int32 CategoryId
		{
			get
			{
				// Returns a numeric value that uniquely identifies this category in XVDS
				return categoryId;
			}
		}

		/// <summary>
		/// Gets the category index.
		/// </summary>
		public Int16 CategoryIndex
		{
			get
			{
				// Returns a index associated with this category
				return categoryIndex;
			}
		}

		/// <summary>
		/// Gets the module.
		/// </summary>
		public IXvdsModule Module
		{
			get
			{
				return module;
			}
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		public String Description
		{
			get
			{
				return description;
			}
		}

		/// <summary>
		/// Gets the symbolic name.
		/// </summary>
		public String SymbolicName
		{
			get
			{
				return symbolicName;
			}
		}

		/// <summary>
		/// Gets the category type.
		/// </summary>
		public XvdsCategoryType Type
		{
			get
			{
				return type;
			}
		}

		/// <summary>
		/// Gets the vehicle index.
		/// </summary>
		public Int16 VehicleIndex
		{
			get
			{
				return vehicleIndex;
			}
		}

		/// <summary>
		/// Creates a new instance of <see cref="IXvdsDatapoint"/> initialized with this category and provided parameters.
		/// </summary>
		/// <param name="id">The ID of the <see cref="IXvdsDatapoint"/>.</param>
		/// <returns>A new instance of <see cref="IXvdsDatapoint"/>.</returns>
		public IXvdsDatapoint CreateDatapoint(UInt32 id)
		{
			// Create new XvdsDatapoint
			return new XvdsDatapoint(this, api, id);
		}

		/// <summary>
		/// Determines whether the instances are equal.
		/// </summary>
		/// <param name="obj">An object to compare with this instance.</param>
		/// <returns>True if the current object is equal to other; otherwise, false.</returns>
		public override Boolean Equals(Object obj)
		{
			// Check for null
			if(obj == null)
			{
				return false;
			}

			// Check for type
			XvdsCategory category = obj as XvdsCategory;
			if(category == null)
			{
				return false;
			}

			// Check for RHS object
			return Equals(category);
		}

		/// <summary>
		/// Determines whether <paramref name="category">category</paramref> has the same name.
		/// </summary>
		/// <param name="category">A <see cref="XvdsCategory"/> to compare with this instance.</param>
		/// <returns>True if <paramref name="category">category</paramref> has the same name as the current object; otherwise, false.</returns>
		public bool Equals(XvdsCategory category)
		{
			// Check for null
			if(Object.ReferenceEquals(category, null))
			{
				return false;
			}

			// Check for same object
			if(ReferenceEquals(module, category.module))
			{
				return symbolicName == category.symbolicName;
			}

			// Not equal
			return false;
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current object.</returns>
		public override Int32 GetHashCode()
		{
			// Shifting VehicleId left by 16 keeps it apart from the low bits of the name hash. A
			// null name adds 0, so two null-named categories on one module hash alike and also
			// compare equal.
			return module.Handle << 16 ^ (symbolicName == null ? 0 : symbolicName.GetHashCode());
		}

		/// <summary>
		/// Returns a string that describes this instance.
		/// </summary>
		/// <returns>A string that describes this instance.</returns>
		public override String ToString()
		{
			// Arguments go in the order Description, VehicleId, symbolicName, so the labels
			// Module, Symbolic name and ID show those values in that order.
			return String.Format("Category(Module={0}, Symbolic name={1}, ID={2})", Description, module.Handle, symbolicName);
		}

		/// <summary>
		/// Gets a list of <see cref="IXvdsDatapoint"/> currently visible for the <see cref="IXvdsCategory"/>.
		/// </summary>
		/// <exception cref="DorvodorException">If there was a problem with getting the datapoints.</exception>
		/// <returns>A list of datapoints.</returns>
		public IList<IXvdsDatapoint> GetDatapoints()
		{
			return GetDatapoints(DatapointAttributes.All, false, false);
		}

		/// <summary>
		/// Gets a list of <see cref="IXvdsDatapoint"/> currently visible for the <see cref="IXvdsCategory"/>.
		/// </summary>
		/// <param name="attributes">Filter for <see cref="IXvdsDatapoint"/> attributes.</param>
		/// <exception cref="DorvodorException">If there was a problem with getting the datapoints.</exception>
		/// <returns>A list of datapoints.</returns>
		public IList<IXvdsDatapoint> GetDatapoints(DatapointAttributes attributes)
		{
			return GetDatapoints(attributes, false, false);
		}

		/// <summary>
		/// Gets a list of <see cref="IXvdsDatapoint"/> currently visible for the <see cref="IXvdsCategory"/>.
		/// </summary>
		/// <param name="attributes">Filter for specified attributes.</param>
		/// <param name="visibleOnly">Indicates that only visible datapoints are found.</param>
		/// <param name="enabledOnly">Indicates that only enabled datapoints are found.</param>
		/// <exception cref="DorvodorException">If there was a problem with getting the datapoints.</exception>
		/// <returns>A list of datapoints.</returns>
		public IList<IXvdsDatapoint> GetDatapoints(DatapointAttributes attributes, Boolean visibleOnly, Boolean enabledOnly)
		{
			// When categoryIndex is negative and categoryId is negative too, neither branch runs
			// and the loop sees zero datapoints.
			Int16 result;
			Int16 numberOfDatapoints = 0;
			Int16 totalCount = 0;
			Boolean visible = false, enabled = false;
			List<IXvdsDatapoint> datapoints = new List<IXvdsDatapoint>();
			UInt32[] datapointIds = null;

			// See if use symbolic name or type
			if(categoryIndex >= 0)
			{
				// Use symbolic name
				result = DeviceApiFacade.QueryDatapointCount(api, module.Handle, vehicleIndex, categoryIndex, ref numberOfDatapoints);
				// Any nonzero status yields an empty list rather than an exception.
				if(result != 0)
				{
					return datapoints;
				}

				// Sized from the reported count; the next call may lower numberOfDatapoints to the
				// number actually written.
				datapointIds = new UInt32[numberOfDatapoints];
				result = DeviceApiFacade.QueryEndpointIds(api, module.Handle, vehicleIndex, categoryIndex, datapointIds, ref numberOfDatapoints);
			}
			else if(datapointIds == null && categoryId >= 0)
			{
				// Use type
				datapointIds = new UInt32[numberOfDatapoints];

				// Query datapoint ids
				result = DeviceApiFacade.QueryEndpointIds(api, module.Handle, vehicleIndex, categoryId, datapointIds, ref numberOfDatapoints, ref totalCount);
				// The first id query passes a zero-length buffer to learn the count. XVDS_NOMEM
				// means numberOfDatapoints now holds the size to allocate. For example, a report
				// of 12 yields a 12-slot array, and the same query is repeated.
				if(result == (Int16)XvdsResult.ErrorMemory)
				{
					// Buffer was too small, allocate with the reported count
					datapointIds = new UInt32[numberOfDatapoints];
				}

				// A failing status from this second query is not checked; the loop trusts
				// numberOfDatapoints as written by the call.
				result = DeviceApiFacade.QueryEndpointIds(api, module.Handle, vehicleIndex, categoryId, datapointIds, ref numberOfDatapoints, ref totalCount);
			}

			// Loop through list of datapoints
			for(Int16 index = 0; index < numberOfDatapoints; ++index)
			{
				// Get currenr identifier
				UInt32 identifier = datapointIds[index];

				// Get enabled and visible status
				result = DeviceApiFacade.GetStatus(api, module.Handle, identifier, ref visible, ref enabled);

				// Check for filter request
				if((visibleOnly && !visible) || (enabledOnly && !enabled))
				{
					// The status call's result is not checked, so on failure the filter sees the
					// visible and enabled values left by the previous datapoint, or false for the
					// first one.
					continue;
				}

				// Create new datapoint
				IXvdsDatapoint datapoint = this.CreateDatapoint(identifier);

				// Check for datapoint attribute request
				if((attributes & DatapointAttributes.Description) != 0)
				{
					datapoint.UpdateDescriptions();
				}

				// Add the datapoint
				datapoints.Add(datapoint);

				// Update the datapoint's values if value attribute is selected and the datapoint is enabled
				if((attributes & DatapointAttributes.Value) != 0 && categoryIndex < 0 && enabled)
				{
					// Values are refreshed only for id-based categories (categoryIndex below
					// zero), and only for enabled datapoints.
					datapoint.UpdateAttributes(DatapointAttributes.Value);
				}
			}

			// Return list
			return datapoints;
		}

		/// <summary>
		/// Determines whether two specified instances of <see cref="IXvdsCategory"/> are equal. 
		/// </summary>
		/// <param name="category1">The first instance.</param>
		/// <param name="category2">The second instance.</param>
		/// <returns>True if category1 and category2 represent the same value; otherwise, false.</returns>
		public static bool operator ==(XvdsCategory category1, XvdsCategory category2)
		{
			// Check for same reference
			if(ReferenceEquals(category1, category2))
			{
				return true;
			}

			// Check for null
			if(ReferenceEquals(category1, null) || ReferenceEquals(category2, null))
			{
				return false;
			}

			// Check type
			if(ReferenceEquals(category1.module, category2.module))
			{
				// Same rule as Equals(XvdsCategory): the same module instance and an ordinal name
				// match.
				return category1.symbolicName == category2.symbolicName;
			}

			// Not equal
			return false;
		}

		/// <summary>
		/// Determines whether two specified instances of <see cref="IXvdsCategory"/> are not equal.
		/// </summary>
		/// <param name="category1">The first instance.</param>
		/// <param name="category2">The second instance.</param>
		/// <returns>True if category1 and category2 do not represent the same value; otherwise, false.</returns>
		public static bool operator !=(XvdsCategory category1, XvdsCategory category2)
		{
			// Check for not equal first object
			if(category1 == category2)
			{
				// Defined through == so the two operators can never disagree.
				return false;
			}

			// Not equal
			return true;
		}

		/// <summary>
		/// Selects this <see cref="IXvdsCategory"/>
		/// </summary>
		/// <returns>True, if the <see cref="IXvdsCategory"/> is successfully selected.</returns>
		public bool Select()
		{
			// Check status
			Int16 result = DeviceApiFacade.SelectDatapointCategory(api, module.Handle, symbolicName);
			// The module's active category changes only when XVDS reports success (0), so a failed
			// select leaves it as it was.
			if(result == 0)
			{
				// Notify module of change
				((XvdsModule)module).UpdateActiveCategory(this);
			}

			// Select result
			return result == 0;
		}

		public string Name => Description;

		public IList<IXvdsDatapoint> Datapoints => GetDatapoints();

		public IList<IXvdsCategory> Calibrations => module.GetCategories(XvdsCategoryType.Programmable);
	}
}
