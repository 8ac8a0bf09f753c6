using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;

namespace Dorvodor.Xvds
{
	/// <summary>
	/// Represents the definition of an enum or bit-style fault code.
	/// </summary>
	public partial class XvdsFaultCode : IXvdsFaultCode
	{
		/// <summary>
		/// Fault code definition constructor.
		/// </summary>
		/// <param name="module">XVDS module that owns the fault code.</param>
		/// <param name="xvdsApi">API instance used to retrieve fault code information.</param>
		/// <param name="groupId">ID of group that fault code belongs to.</param>
		/// <param name="faultId">Fault code ID.</param>
		/// <param name="key">Fault code key used in dictionary of fault code within <see cref="IXvdsModule"/>.</param>
		internal XvdsFaultCode(IXvdsModule module, IDeviceApi xvdsApi, int groupId, Int64 faultId, int key)
		{
			// Every member reads the module, so it is checked here. xvdsApi is not checked.
			if (module == null)
			{
				throw new ArgumentNullException("module");
			}

			this.module = module;
			this.xvdsApi = xvdsApi;
			this.groupId = groupId;
			this.faultId = faultId;
			this.key = key;
			// -1 marks an index as not yet read. GetIndexInformation must replace these before any
			// index-based API call.
			this.vehicleIndex = -1;
			this.componentIndex = -1;
			this.faultGroupIndex = -1;
			this.faultIndex = -1;
		}

		/// <summary>
		/// List of associated datapoints for this fault code.
		/// </summary>
		public IList<IXvdsDatapoint> AssociatedDatapoints
		{
			get
			{
				return this.associatedDatapoints;
			}
		}

		/// <summary>
		/// Flag indicating if extended information is available for this code.
		/// </summary>
		public bool CanDisplayExtendedInfo
		{
			get
			{
				return this.module.ExtendedFaultInfoGroups.Contains(this.groupId);
			}
		}

		/// <summary>
		/// Flag indicating if this fault code can be cleared externally (i.e., outside of its transition time) on the vehicle.
		/// </summary>
		public bool CanSelfClear
		{
			get
			{
				// Each ComFlags bit allows clearing on the vehicle for one kind of code: the
				// bit-fault flag for events and the enum-fault flag for non-events. With both bits
				// set, every code qualifies.
				XvdsParseFlags flags = (XvdsParseFlags)this.module.FaultClearingSupport;
				XvdsParseFlags both = XvdsParseFlags.CanClearEnumFaultsOnVehicle | XvdsParseFlags.CanClearBitFaultsOnVehicle;

				if ((flags & both) == both)
				{
					return true;
				}

				if ((flags & XvdsParseFlags.CanClearBitFaultsOnVehicle) == XvdsParseFlags.CanClearBitFaultsOnVehicle)
				{
					return this.IsEvent;
				}

				if ((flags & XvdsParseFlags.CanClearEnumFaultsOnVehicle) == XvdsParseFlags.CanClearEnumFaultsOnVehicle)
				{
					return this.IsEvent == false;
				}

				// When neither clear flag is set, the answer is the opposite of whether the module
				// allows individual codes to be auto-cleared.
				return (this.module.FaultClearingSupport & FaultClearingSupport.AllIndividual) == 0;
			}
		}

		/// <summary>
		/// Index of associated component.
		/// </summary>
		public Int16 ComponentIndex
		{
			get
			{
				return this.componentIndex;
			}
		}

		/// <summary>
		/// Occurrence count of fault code.
		/// </summary>
		public FaultCodeAttribute Occurrences
		{
			get
			{
				return this.occurrences;
			}
		}

		/// <summary>
		/// The long form description of the fault code.
		/// </summary>
		public string Description
		{
			get
			{
				return this.description;
			}
		}

		/// <summary>
		/// The alternate long form description of the fault code.
		/// </summary>
		public string AlternateDescription
		{
			get
			{
				return this.alternateDescription;
			}
		}

		/// <summary>
		/// Freeze frame data associated with this fault code.
		/// </summary>
		public byte[] FaultData
		{
			get
			{
				return this.faultData;
			}

			internal set
			{
				this.faultData = value;
			}
		}

		/// <summary>
		/// Index of fault code's fault group.
		/// </summary>
		public Int16 FaultGroupIndex
		{
			get
			{
				return this.faultGroupIndex;
			}
		}

		/// <summary>
		/// Fault code ID.
		/// </summary>
		public Int64 FaultId
		{
			get
			{
				return this.faultId;
			}
		}

		/// <summary>
		/// Index of fault code itself.
		/// </summary>
		public Int16 FaultIndex
		{
			get
			{
				return this.faultIndex;
			}
		}

		/// <summary>
		/// Date/time of first occurrence.
		/// </summary>
		public FaultCodeAttribute FirstOccurrence
		{
			get
			{
				return this.firstOccurrence;
			}
		}

		/// <summary>
		/// Flash code (aka suspect parameter number, SPN).
		/// </summary>
		public FaultCodeAttribute FlashCode
		{
			get
			{
				return this.flashCode;
			}
		}

		/// <summary>
		/// Failure mode indicator (FMI).
		/// </summary>
		public FaultCodeAttribute Fmi
		{
			get
			{
				return this.fmi;
			}
		}

		/// <summary>
		/// The description of the failure mode indicator (FMI).
		/// </summary>
		public FaultCodeAttribute FmiDescription
		{
			get
			{
				return this.fmiDescription;
			}
		}

		/// <summary>
		/// Index of fault code's general group.
		/// </summary>
		public FaultCodeAttribute Group
		{
			get
			{
				return this.group;
			}
		}

		/// <summary>
		/// Fault code group ID.
		/// </summary>
		public int GroupId
		{
			get
			{
				return this.groupId;
			}
		}

		/// <summary>
		/// Flag indicating if associated parameter value should be displayed.
		/// </summary>
		public bool ShowAssociatedParameter
		{
			get
			{
				return this.showAssociatedParameter;
			}
		}

		/// <summary>
		/// The identification number of the fault code.
		/// </summary>
		public FaultCodeAttribute Id
		{
			get
			{
				return this.idNumber;
			}
		}

		/// <summary>
		/// The type of identification number.
		/// </summary>
		public FaultCodeAttribute IdType
		{
			get
			{
				return this.idType;
			}
		}

		/// <summary>
		/// Flag indicating if the fault code is currently active.
		/// </summary>
		public bool IsActive
		{
			get
			{
				return this.isActive;
			}
		}

		/// <summary>
		/// Flag indicating whether fault code definition contains all of the necessary information.
		/// </summary>
		public bool IsDefined
		{
			get
			{
				return this.isDefined;
			}
		}

		/// <summary>
		/// Flag indicating if code is an event or a historical DTC.
		/// </summary>
		public bool IsEvent
		{
			get
			{
				return this.module.EventGroups.Contains(this.groupId);
			}
		}

		/// <summary>
		/// Flag indicating if the fault code is associated with pid.
		/// </summary>
		public bool IsPid
		{
			get
			{
				return this.isPid;
			}
		}

		/// <summary>
		/// Fault code key used in dictionary of fault code within <see cref="IXvdsModule"/>.
		/// </summary>
		public int Key
		{
			get
			{
				return this.key;
			}
		}

		/// <summary>
		/// Date/time of last occurrence.
		/// </summary>
		public FaultCodeAttribute LastOccurrence
		{
			get
			{
				return this.lastOccurrence;
			}
		}

		/// <summary>
		/// XVDS module that owns this fault code.
		/// </summary>
		public IXvdsModule Module
		{
			get
			{
				return this.module;
			}
		}

		/// <summary>
		/// Security level value.
		/// </summary>
		public FaultCodeAttribute SecurityLevel
		{
			get
			{
				return this.securityLevel;
			}
		}

		/// <summary>
		/// Fault code status (active, inactive, previously active).
		/// </summary>
		public FaultCodeAttribute Status
		{
			get
			{
				return this.status;
			}
		}

		/// <summary>
		/// Index of associated vehicle.
		/// </summary>
		public Int16 VehicleIndex
		{
			get
			{
				return this.vehicleIndex;
			}
		}

		/// <summary>
		/// Failure type description override.
		/// </summary>
		public FaultCodeAttribute Ftb
		{
			get
			{
				return this.ftb;
			}
		}

		/// <summary>
		/// The long form description of the failure type description override.
		/// </summary>
		public FaultCodeAttribute FtbDescription
		{
			get
			{
				return this.ftbDescription;
			}
		}

		/// <summary>
		/// Read access level type.
		/// </summary>
		public int ReadAccessLevel
		{
			get
			{
				return this.readAccessLevel;
			}
		}

		/// <summary>
		/// Write access level.
		/// </summary>
		public int WriteAccessLevel
		{
			get
			{
				return this.writeAccessLevel;
			}
		}

		/// <summary>
		/// URL of external web resource for more information about the code.
		/// </summary>
		public string ReferenceUrl
		{
			get
			{
				return this.referenceUrl;
			}
		}

		/// <summary>
		/// Protocol for reporting ECU.
		/// </summary>
		public FaultCodeAttribute ReportingEcuProtocol
		{
			get
			{
				return this.reportingEcuProtocol;
			}
		}

		/// <summary>
		/// Reporting ECU source address.
		/// </summary>
		public FaultCodeAttribute ReportingEcuSourceAddress
		{
			get
			{
				return this.reportingEcuSourceAddress;
			}
		}

		/// <summary>
		/// Suspect Parameter Number (SPN).
		/// </summary>
		public FaultCodeAttribute Spn
		{
			get
			{
				return this.spn;
			}
		}

		/// <summary>
		/// Clears the fault code.
		/// </summary>
		/// <returns>Flag indicating status</returns>
		public bool Clear()
		{
			short rc;

			// The vehicle is cleared first. The code is removed from the module's collection only
			// after the device reports success, so a failed clear leaves the list unchanged.
			rc = this.xvdsApi.ClearFaultCode(this.Module.Handle, (UInt32)this.groupId, (Int32)this.faultId, this.key);
			if (rc != 0)
			{
				return false;
			}

			IList<IXvdsFaultCode> list = this.module.FaultCodes;
			bool locked = false;

			try
			{
				// Monitor.Enter with a ref flag lets the finally block release the lock only if it
				// was taken. Remove uses the overridden Equals, so any entry with the same module,
				// faultId, groupId and key is removed.
				Monitor.Enter(list, ref locked);

				this.module.FaultCodes.Remove(this);
			}
			finally
			{
				if (locked)
				{
					Monitor.Exit(list);
				}
			}

			return true;
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/> is equal to the current <see cref="System.Object"/>.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object"/> to compare with the current <see cref="System.Object"/>.</param>
		/// <returns><b>true</b> if the specified <see cref="System.Object"/> is equal to the current
		/// <see cref="System.Object"/>; otherwise, <b>false</b>.</returns>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			XvdsFaultCode faultCode = obj as XvdsFaultCode;

			if (faultCode == null)
			{
				return false;
			}

			// Both operands are typed XvdsFaultCode here, so this calls the overloaded == and
			// compares module, faultId, groupId and key rather than references.
			return faultCode == this;
		}

		/// <summary>
		/// Determines whether the specified <see cref="XvdsFaultCode" /> is equal to the current <see cref="XvdsFaultCode" />.
		/// </summary>
		/// <param name="faultCode">The <see cref="XvdsFaultCode" /> to compare with the current <see cref="XvdsFaultCode" />.</param>
		/// <returns><b>true</b> if the specified <see cref="XvdsFaultCode" /> is equal to the current <see cref="XvdsFaultCode" />; otherwise, <b>false</b>.</returns>
		public bool Equals(XvdsFaultCode faultCode)
		{
			if (faultCode == null)
			{
				return false;
			}

			// ignore id and status since they can different between calls to ABS/ATC ECU diag result list.
			if (this.module != faultCode.module)
			{
				return false;
			}
			if (this.faultId != faultCode.faultId)
			{
				return false;
			}
			if (this.groupId != faultCode.groupId)
			{
				return false;
			}
			if (this.key != faultCode.key)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Calls various API methods to populate the fault code attributes' values.
		/// </summary>
		/// <returns><b>true</b> if successful; otherwise, <b>false</b>.</returns>
		public bool UpdateAttributes()
		{
			bool isActiveParsed = false;
			bool isPidParsed = false;
			short rc;
			short count;

			// Both buffers are reused for every attribute in the loop, so each is read right after
			// its call fills it.
			StringBuilder descriptionSb = Utility.AllocateStringBuilder(stringMaxLength);
			StringBuilder valueSb = Utility.AllocateStringBuilder(stringMaxLength);

			rc = this.xvdsApi.GetFaultCodeAttributeCount(this.module.Handle, this.vehicleIndex, this.componentIndex, this.faultGroupIndex, this.faultIndex, out count);
			if (rc != 0)
			{
				// Any failing call ends the method at once. Fields set by earlier passes through
				// the loop are kept.
				return false;
			}

			for (Int16 i = 0; i < count; i++)
			{
				short attributeId;
				string attributeName;

				rc = this.xvdsApi.GetFaultCodeAttributeDescription(this.module.Handle, this.vehicleIndex, this.componentIndex, this.faultGroupIndex, this.faultIndex, i,
					DescriptionType.Long, descriptionSb, (short)descriptionSb.Capacity, out attributeName, (short)stringMaxLength);
				if (rc != 0)
				{
					return false;
				}

				// The ID and value are looked up by groupId, faultId and key rather than by index,
				// and each loop position i is used as the attribute ordinal.
				rc = this.xvdsApi.GetFaultCodeAttributeId(this.module.Handle, this.groupId, this.faultId, i, out attributeId);
				if (rc != 0)
				{
					return false;
				}

				rc = this.xvdsApi.GetFaultCodeAttributeValue(this.module.Handle, this.groupId, this.faultId, DescriptionType.Short, attributeId, valueSb, this.key);
				if (rc != 0)
				{
					return false;
				}

				string attributeDescription = descriptionSb.ToString();
				// Attribute names are trimmed before matching because the lookups below compare
				// them exactly.
				string value = attributeName.Trim();
				string sbValue = valueSb.ToString();

				if (string.Equals(value, XvdsDefs.FaultCodeDescription.FlashCode, StringComparison.Ordinal))
				{
					this.flashCode = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
				else if (string.Equals(value, XvdsDefs.FaultCodeDescription.FmiDescription, StringComparison.Ordinal))
				{
					this.fmiDescription = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
				else if (string.Equals(value, XvdsDefs.FaultCodeDescription.Fmi, StringComparison.Ordinal))
				{
					this.fmi = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
				else if (string.Equals(value, XvdsDefs.FaultCodeDescription.IsPid, StringComparison.Ordinal))
				{
					isPidParsed = true;
					try
					{
						int pidValue = Convert.ToInt32(sbValue, NumberFormatInfo.CurrentInfo);
						// Any nonzero number sets isPid to true and 0 sets it to false. A value
						// that is not a number leaves isPid as it was, but the attribute still
						// counts as parsed, so the idType fallback below is skipped.
						this.isPid = Convert.ToBoolean(pidValue);
					}
					catch (FormatException)
					{
					}
				}
				else if (string.Equals(value, XvdsDefs.FaultCodeDescription.IdType, StringComparison.Ordinal))
				{
					this.idType = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
				else if (string.Equals(value, XvdsDefs.FaultCodeDescription.Id, StringComparison.Ordinal))
				{
					this.idNumber = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
				else if (string.Equals(value, XvdsDefs.FaultCodeDescription.Occurrences, StringComparison.Ordinal))
				{
					this.occurrences = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
				else if (string.Equals(value, XvdsDefs.FaultCodeDescription.ShowAssociatedParameter, StringComparison.Ordinal))
				{
					this.showAssociatedParameter = true;
				}
				else if (string.Equals(value, XvdsDefs.FaultCodeDescription.FaultCodeIsActive, StringComparison.Ordinal))
				{
					isActiveParsed = true;
					try
					{
						int activeValue = Convert.ToInt32(sbValue, NumberFormatInfo.CurrentInfo);
						// Any nonzero number means active. A value that is not a number leaves
						// isActive unchanged, and the status fallback below is still skipped
						// because the attribute was seen.
						this.isActive = Convert.ToBoolean(activeValue);
					}
					catch (FormatException)
					{
					}
				}
				else if (string.Equals(value, XvdsDefs.FaultCodeDescription.StatusString, StringComparison.Ordinal))
				{
					this.status = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
				else if (string.Equals(value, XvdsDefs.FaultCodeDescription.Group, StringComparison.Ordinal))
				{
					this.group = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
				else if (string.Equals(value, XvdsDefs.FaultCodeDescription.FirstOccurrence, StringComparison.Ordinal))
				{
					this.firstOccurrence = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
				else if (string.Equals(value, XvdsDefs.FaultCodeDescription.LastOccurrence, StringComparison.Ordinal))
				{
					this.lastOccurrence = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
				else if (string.Equals(value, XvdsDefs.FaultCodeDescription.SecurityLevel, StringComparison.Ordinal))
				{
					this.securityLevel = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
				else if (string.Equals(value, XvdsDefs.FaultCodeDescription.FtbDescription, StringComparison.Ordinal))
				{
					this.ftbDescription = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
				else if (value.StartsWith(XvdsDefs.FaultCodeDescription.Ftb, StringComparison.Ordinal))
				{
					this.ftb = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
				else if (value.StartsWith(XvdsDefs.FaultCodeDescription.ReportingEcuProtocol, StringComparison.Ordinal))
				{
					this.reportingEcuProtocol = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
				else if (value.StartsWith(XvdsDefs.FaultCodeDescription.EcuProtocol, StringComparison.Ordinal))
				{
					this.reportingEcuProtocol = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
				else if (value.StartsWith(XvdsDefs.FaultCodeDescription.ReportingEcuSourceAddress, StringComparison.Ordinal))
				{
					this.reportingEcuSourceAddress = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
				else if (string.Equals(value, XvdsDefs.FaultCodeDescription.SourceAddress, StringComparison.Ordinal))
				{
					this.reportingEcuSourceAddress = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
				else if (value.StartsWith(XvdsDefs.FaultCodeDescription.Spn, StringComparison.OrdinalIgnoreCase))
				{
					this.spn = new FaultCodeAttribute(attributeDescription, value, sbValue);
				}
			}

			if (isPidParsed == false)
			{
				// This fallback runs only when no IsPid attribute came back. It reads
				// idType.Value, so idType must have been filled in by this loop or by an earlier
				// call.
				if (string.IsNullOrEmpty(this.idType.Value) == false)
				{
					this.isPid = (string.Compare(this.idType.Value, XvdsDefs.FaultCodeIdData.J1939Pid, StringComparison.OrdinalIgnoreCase) == 0);
				}
			}

			// The status text is used only when no explicit active flag was seen. It can set
			// isActive to true but never back to false, so a value left over from an earlier call
			// remains.
			if (isActiveParsed == false && string.IsNullOrEmpty(this.status.Value) == false)
			{
				if (string.Compare(this.status.Value, XvdsDefs.FaultCodeStatus.Active, StringComparison.OrdinalIgnoreCase) == 0)
				{
					this.isActive = true;
				}
				else if (string.Compare(this.status.Value, XvdsDefs.FaultCodeStatus.Yes, StringComparison.OrdinalIgnoreCase) == 0)
				{
					this.isActive = true;
				}
			}

			return true;
		}

		/// <summary>
		/// Retrieves the potentially associated datapoints for a fault code.
		/// </summary>
		/// <returns><b>true</b> if successful; otherwise, <b>false</b>.</returns>
		public bool GetAssociatedDatapoints()
		{
			short count;
			// The API fills at most AssociatedDatapointMaxCount IDs, and count tells how many
			// entries in dataId are valid.
			UInt32[] dataId = new UInt32[FaultDefs.AssociatedDatapointMaxCount];

			// The list is emptied before the call, so a failed read leaves no associated
			// datapoints at all.
			this.associatedDatapoints.Clear();

			short rc = this.xvdsApi.GetFaultCodeAssociatedDatapoints(this.module.Handle, (UInt32)this.faultId, (short)dataId.Length, dataId, out count);
			if (rc != 0)
			{
				return false;
			}

			for (short i = 0; i < count; ++i)
			{
				XvdsDatapoint datapoint = new XvdsDatapoint(this.module, this.xvdsApi, dataId[i]);

				// Each datapoint is added to the list before its attributes are set and read. Its
				// UpdateAttributes result is not checked, so a datapoint that fails to load still
				// stays in the list.
				this.associatedDatapoints.Add(datapoint);
				datapoint.UpdateDescriptions();
				datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
			}

			return true;
		}

		/// <summary>
		/// Gets the tips.
		/// </summary>
		/// <returns>The tips for the fault code, or <b>null</b> if they could not be retrieved.</returns>
		public string GetCodeTips()
		{
			StringBuilder datapointName;
			XvdsResult status;
			short maxBytes = 0;

			status = XvdsResult.ErrorBufferSize;
			datapointName = Utility.AllocateStringBuilder(maxBytes);

			// The first call uses a zero-length buffer so the API reports the size it needs in
			// maxBytes. The loop then reallocates and retries until it gets any result other than
			// BufferTooSmall. Any other failure returns null.
			while (status == XvdsResult.ErrorBufferSize)
			{
				status = (XvdsResult)this.xvdsApi.FaultCodeDefinition_GetCodeTips(this.Module.Handle, this.groupId, this.faultId, datapointName, ref maxBytes);
				if (status == XvdsResult.Success)
				{
					return datapointName.ToString();
				}

				if (status == XvdsResult.ErrorBufferSize)
				{
					datapointName = Utility.AllocateStringBuilder(maxBytes);
				}
			}

			return null;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
		public override int GetHashCode()
		{
			// Only the low 32 bits of faultId survive the cast, and shifting an int by 31 keeps
			// only its lowest bit, so any two IDs that differ only above bit 0 add the same term
			// here. Equal codes still hash alike because every input is also one that Equals
			// compares.
			return (this.module.Handle << 23) ^ (this.groupId << 19) ^ ((int)this.faultId << 31) ^ this.key;
		}

		/// <summary>
		/// Gets the index information.
		/// </summary>
		/// <returns><b>true</b> if the group indexes were retrieved; otherwise, <b>false</b>.</returns>
		public bool GetIndexInformation()
		{
			short vehicleIndex;
			short componentIndex;
			short faultGroupIndex;
			short faultIndex;

			short rc = this.xvdsApi.GetFaultCodeIndex(this.module.Handle, (UInt32)this.groupId, out vehicleIndex, out componentIndex, out faultGroupIndex);
			if (rc != 0)
			{
				return false;
			}

			// Each index field changes only after a successful call. On failure they keep their
			// earlier values, or -1 if never set.
			this.vehicleIndex = vehicleIndex;
			this.componentIndex = componentIndex;
			this.faultGroupIndex = faultGroupIndex;

			//	if we are in ABS Interface...those fault codes might not be defined.
			rc = this.xvdsApi.IsFaultCodeDefined(this.module.Handle, vehicleIndex, componentIndex, faultGroupIndex, this.faultId, out faultIndex);
			if (rc != 0)
			{
				this.isDefined = false;
				return true;
			}

			this.faultIndex = faultIndex;
			this.isDefined = true;
			return true;
		}

		/// <summary>
		/// Retrieves the basic information associated with the fault code.
		/// </summary>
		/// <returns><b>true</b> if a description is available; otherwise, <b>false</b>.</returns>
		public bool GetBasicInformation()
		{
			this.description = GetInformation(DescriptionType.Long);
			// Each GetInformation call that succeeds overwrites the access levels and URL, so
			// after this method they hold the values from the alternate-description call, unless
			// that call failed.
			this.alternateDescription = GetInformation(DescriptionType.Alternate);
			// Success means only that the main description is non-empty. A missing alternate
			// description does not count as failure.
			return string.IsNullOrEmpty(this.description) == false;
		}

		/// <summary>
		/// Gets the information.
		/// </summary>
		/// <param name="descriptionType">Type of the description.</param>
		/// <returns>The requested text, or <b>null</b> if it could not be retrieved.</returns>
		private string GetInformation(DescriptionType descriptionType)
		{
			int capacity = stringMaxLength;

			// The buffer size depends on the description type: Description uses stringMaxLength
			// (128), while Short and Alternate use their own FaultDefs limits.
			if (descriptionType == DescriptionType.Short)
			{
				capacity = FaultDefs.ShortDescriptionMaxLength;
			}
			else if (descriptionType == DescriptionType.Alternate)
			{
				capacity = FaultDefs.AlternateDescriptionMaxLength;
			}

			StringBuilder result = Utility.AllocateStringBuilder(capacity);
			string name;
			long timeInMilliseconds;
			int readLevel;
			int writeLevel;
			string url;

			short rc = this.xvdsApi.FaultCodeDefinition_GetStringInformation(
				 this.Module.Handle, this.vehicleIndex, this.componentIndex, this.faultGroupIndex, this.faultIndex,
				 descriptionType, result, (short)result.Capacity, out name, FaultDefs.InformationMaxLength,
				 out timeInMilliseconds, out readLevel, out writeLevel, out url, (short)FaultDefs.InformationMaxLength);
			// On failure the access levels and URL keep their earlier values, and the caller gets
			// null.
			if (rc != 0)
			{
				return null;
			}

			this.readAccessLevel = readLevel;
			this.writeAccessLevel = writeLevel;
			this.referenceUrl = url;
			return result.ToString();
		}

		/// <summary>
		/// Updates the fault code's attributes with undefined values.
		/// </summary>
		/// <returns><b>true</b> if successful; otherwise, <b>false</b>.</returns>
		public bool UpdateAttributesUndefined()
		{
			StringBuilder name = Utility.AllocateStringBuilder(FaultDefs.InformationMaxLength);
			byte[] data = this.faultData;

			// The module writes a CSV record into name, based on the raw faultData bytes. The
			// first field selects the record layout.
			this.Module.RunVehicleAppCommand(VehicleAppCommand.GetUndefinedFaultData, name, data);

			string[] attributes = Utility.GetCsvTokens(name.ToString());

			if (attributes == null || attributes.Length == 0)
			{
				return false;
			}

			bool isActiveParsed = false;
			int recordType;
			int flags;

			// A first field that is not a number parses as 0 and falls through to the final
			// branch, which returns false.
			int.TryParse(attributes[0], out recordType);

			// Record type 1 holds idType, id, description and status in fields 1 to 4, then
			// optional fmi, occurrences and an active flag in fields 5 to 7.
			if (recordType == 1)
			{
				this.idType = new FaultCodeAttribute(null, null, attributes[1]);
				this.idNumber = new FaultCodeAttribute(null, null, attributes[2]);
				this.description = attributes[3];
				this.status = new FaultCodeAttribute(null, null, attributes[4]);

				if (attributes.Length > 5)
				{
					this.fmi = new FaultCodeAttribute(null, null, attributes[5]);

					if (attributes.Length > 6)
					{
						this.occurrences = new FaultCodeAttribute(null, null, attributes[6]);

						// The flag is used only when it parses as an integer, where any nonzero
						// value means active. Otherwise the status text decides.
						if (attributes.Length > 7 && int.TryParse(attributes[7], out flags))
						{
							isActiveParsed = true;
							this.isActive = Convert.ToBoolean(flags);
						}
					}
				}
			}
			else if (recordType == 2)
			{
				this.group = new FaultCodeAttribute(null, null, attributes[1]);
				this.idNumber = new FaultCodeAttribute(null, null, attributes[2]);
				this.description = attributes[3];
				this.status = new FaultCodeAttribute(null, null, attributes[4]);

				if (attributes.Length > 5 && int.TryParse(attributes[5], out flags))
				{
					isActiveParsed = true;
					this.isActive = Convert.ToBoolean(flags);
				}
			}
			else
			{
				return false;
			}

			// Status matching here uses the literal "ACTIVE" and the ExternalSystemSetting Yes
			// value, which are not the constants used in UpdateAttributes.
			if (isActiveParsed == false && string.IsNullOrEmpty(this.status.Value) == false)
			{
				if (string.Compare(this.status.Value, "ACTIVE", StringComparison.OrdinalIgnoreCase) == 0)
				{
					this.isActive = true;
				}
				else if (string.Compare(this.status.Value, XvdsDefs.ExternalSystemSetting.Yes, StringComparison.OrdinalIgnoreCase) == 0)
				{
					this.isActive = true;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			return string.Format("Name = {0}, Module = {1}, Group ID = {2}, Fault Code ID = {3}, Key = {4}", this.Description, module.Name, groupId, faultId, key);
		}

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="faultCode1">The fault code1.</param>
		/// <param name="faultCode2">The fault code2.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator ==(XvdsFaultCode faultCode1, XvdsFaultCode faultCode2)
		{
			// Checking references first makes two nulls equal and lets a code match itself without
			// reading its fields.
			if (ReferenceEquals(faultCode1, faultCode2) == true)
			{
				return true;
			}
			// Only one side can be null at this point, so a null operand never equals a real code.
			if (ReferenceEquals(faultCode1, null) == true || ReferenceEquals(faultCode2, null) == true)
			{
				return false;
			}

			// ignore id and status since they can different between calls to ABS/ATC ECU diag result list.
			if (faultCode1.module != faultCode2.module)
			{
				return false;
			}
			if (faultCode1.faultId != faultCode2.faultId)
			{
				return false;
			}
			if (faultCode1.groupId != faultCode2.groupId)
			{
				return false;
			}
			if (faultCode1.key != faultCode2.key)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="faultCode1">The fault code1.</param>
		/// <param name="faultCode2">The fault code2.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator !=(XvdsFaultCode faultCode1, XvdsFaultCode faultCode2)
		{
			// Defined through == so the two operators can never disagree.
			return (faultCode1 == faultCode2) == false;
		}

		public string Name => string.Format("{0} {1}-{2}", this.module.ShortName, this.spn.Value, this.fmi.Value);

		public IXvdsDataSource Table => XvdsFaultCodeTable.Get(this.module, this.groupId);

		public bool IsBaseFault => this.isDefined == false;

		public bool CanClear => (this.module.FaultClearingSupport & (this.isActive ? FaultClearingSupport.IndividualActive : FaultClearingSupport.IndividualInactive)) != 0;

		public IXvdsVehicleProtocol VehicleProtocol { get; set; }

		public int? SourceAddress { get; set; }

		public string SourceName { get; set; }

		/// <summary>
		/// The maximum length for CAN string values.
		/// </summary>
		private const int stringMaxLength = 128;

		/// <summary>
		/// The XVDS module that owns this fault code.
		/// </summary>
		private readonly IXvdsModule module;

		/// <summary>
		/// <see cref="IDeviceApi"/> instance used to retrieve fault code information.
		/// </summary>
		private readonly IDeviceApi xvdsApi;

		/// <summary>
		/// ID of the group that the fault code belongs to.
		/// </summary>
		private readonly int groupId;

		/// <summary>
		/// Fault code ID.
		/// </summary>
		private readonly Int64 faultId;

		/// <summary>
		/// Fault code key.
		/// </summary>
		private readonly int key;

		// these values are filled into the objects after creation.
		/// <summary>
		/// The occurrences string.
		/// </summary>
		private FaultCodeAttribute occurrences;

		/// <summary>
		/// The flash code string.
		/// </summary>
		private FaultCodeAttribute flashCode;

		/// <summary>
		/// The fmi string.
		/// </summary>
		private FaultCodeAttribute fmi;

		/// <summary>
		/// The fmi description string.
		/// </summary>
		private FaultCodeAttribute fmiDescription;

		/// <summary>
		/// The id type string.
		/// </summary>
		private FaultCodeAttribute idType;

		/// <summary>
		/// The id number string.
		/// </summary>
		private FaultCodeAttribute idNumber;

		/// <summary>
		///  the status string.
		/// </summary>
		private FaultCodeAttribute status;

		/// <summary>
		/// The group string.
		/// </summary>
		private FaultCodeAttribute group;

		/// <summary>
		/// The first occurrence string.
		/// </summary>
		private FaultCodeAttribute firstOccurrence;

		/// <summary>
		/// The last occurrence string.
		/// </summary>
		private FaultCodeAttribute lastOccurrence;

		/// <summary>
		/// The security level string.
		/// </summary>
		private FaultCodeAttribute securityLevel;

		/// <summary>
		/// The ftb string.
		/// </summary>
		private FaultCodeAttribute ftb;

		/// <summary>
		/// The ftb description string.
		/// </summary>
		private FaultCodeAttribute ftbDescription;

		/// <summary>
		/// The reporting ECU protocol string.
		/// </summary>
		private FaultCodeAttribute reportingEcuProtocol;

		/// <summary>
		/// The reporting ECU source address string.
		/// </summary>
		private FaultCodeAttribute reportingEcuSourceAddress;

		/// <summary>
		/// The spn string.
		/// </summary>
		private FaultCodeAttribute spn;

		/// <summary>
		/// The fault code status flag.
		/// </summary>
		private bool isActive;

		/// <summary>
		/// Flag indicating whether a fault code is associated with its pid.
		/// </summary>
		private bool isPid;

		/// <summary>
		/// Flag indicating whether a fault code is associated with its parameter.
		/// </summary>
		private bool showAssociatedParameter;

		/// <summary>
		/// Index of associated component.
		/// </summary>
		private short componentIndex;

		/// <summary>
		/// Index of fault code's fault group.
		/// </summary>
		private short faultGroupIndex;

		/// <summary>
		/// Index of fault code itself.
		/// </summary>
		private short faultIndex;

		/// <summary>
		/// Read access level.
		/// </summary>
		private int readAccessLevel;

		/// <summary>
		/// Write access level.
		/// </summary>
		private int writeAccessLevel;

		/// <summary>
		/// Index of associated vehicle.
		/// </summary>
		private short vehicleIndex;

		/// <summary>
		/// Flag indicating instance has all of the necessary information.
		/// </summary>
		private bool isDefined;

		/// <summary>
		/// The long form description of the fault code.
		/// </summary>
		private string description;

		/// <summary>
		/// The long form alternate description of the fault code.
		/// </summary>
		private string alternateDescription;

		/// <summary>
		/// URL of external web resource for more information about the code.
		/// </summary>
		private string referenceUrl;

		/// <summary>
		/// Data frame associated with this fault code.
		/// </summary>
		private byte[] faultData;

		/// <summary>
		/// A list of datapoints associated with this fault code.
		/// </summary>
		private List<IXvdsDatapoint> associatedDatapoints = new List<IXvdsDatapoint>();
	}
}
