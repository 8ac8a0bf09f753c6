/*
 * Declares the managed entry points into the native GUIAPI.DLL library through P/Invoke, so the
 * rest of the assembly can call it without writing its own marshaling. Each method binds to the
 * export of the same name and returns a short status code, while results come back through out and
 * ref parameters, caller-sized StringBuilder buffers and arrays. The calls cover library startup
 * and teardown, module registration, browsing vehicles, components, categories, fault groups,
 * faults and datapoints by index or ID, reading and clearing received faults, callbacks and
 * subscriptions, recording and playback sessions, snapshots, and logging. Many calls take an int
 * ModHandle of the kind the register calls write out, and session calls take the handle a
 * start-session call writes out.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
namespace Dorvodor.Xvds
{
	/// <summary>
	/// Being internal and static, it is reachable only inside this assembly and holds no state.
	/// Every member is extern, so its body lives in the native library, which the runtime loads on
	/// the first call. If the library can't be found, that call throws DllNotFoundException; a
	/// missing export throws EntryPointNotFoundException.
	/// </summary>
	internal static class XvdsApiWin
	{
		/// <summary>
		/// Every DllImport below names this constant, so changing it retargets all declarations at
		/// once.
		/// </summary>
		private const string DllName = "GUIAPI.DLL";

		[DllImport(DllName,CharSet=CharSet.Unicode)]
		public static extern short WI_RefreshAutoIDList(AutoIdScanMode scanMode);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetAutoIDListCount(out short Count);

		/// <summary>
		/// Item is a raw byte array with no length argument, so the caller sizes it and the native
		/// side decides how much to write. Because byte[] is blittable, the runtime pins it for the
		/// call and native writes land directly in the caller's array.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetAutoIDListItemInfo(short Index, byte[] Item);

		/// <summary>
		/// AddressLength is ref, so its value goes in and whatever the native side leaves there
		/// comes back out. Initialize it before the call, for example to 8 for an 8-element
		/// Addresses array.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_AutoIDGetAddressesForModuleID(short ModuleID, Protocol Protocol, short[] Addresses, ref short AddressLength);

		/// <summary>
		/// Same shape as the address query: a caller-sized byte buffer plus a ref short length that
		/// is read on entry and written on return.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_AutoIDGetSecondaryModulesForModuleID(short ModuleID, byte[] AutoIdItems, ref short AutoIdItemsLength);

		/// <summary>
		/// The StringBuilder's capacity is the memory the native code writes into, and
		/// symbolicNameLength reports that size, so the two should agree, e.g. new
		/// StringBuilder(64) with 64. getShortVersion is an unattributed bool, marshaled as a
		/// 4-byte Win32 BOOL.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_AutoIDGetEcuName(short protocol, int ecuId, bool getShortVersion, StringBuilder appDescription, int symbolicNameLength);

		/// <summary>
		/// vinBufferLength is a short, so sizes above 32767 characters can't be expressed. isValid
		/// is ref, so C# requires it to be assigned before the call.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_AutoIDGetVehicleVinInfo(StringBuilder vin, short vinBufferLength, ref bool isValid);

		/// <summary>
		/// With CharSet.Unicode, both strings cross as null-terminated UTF-16.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_Initialize(string Transport, string Language);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_Destroy();

		/// <summary>
		/// Releases one module by its handle; WI_UnregisterModules below takes no handle at all.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_UnregisterModule(int ModHandle);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_UnregisterModules();

		/// <summary>
		/// The three registration variants all write the new handle to ModHandle. They differ in
		/// how the module is chosen: an index and file name, a module ID with a bin file and RP1210
		/// name, or an index, RP1210 name and a raw module-info byte block.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_RegisterModule(out int ModHandle, int Index, string Language, string FileName);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_RegisterModuleEx(out int ModHandle, int ModuleID, string Language, string BinFileName, string RP1210Name);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_RegisterWithModuleInfo(out int ModHandle, int Index, string Language, string RP1210Name, byte[] pModuleInfo);

		/// <summary>
		/// WI_GetModuleName takes an index and returns both the name, in a buffer sized by
		/// ModNameBufferSize, and the module's numeric ID through ModuleID.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetNumModules(out int NumModules);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetModuleName(int Index, StringBuilder ModName, int ModNameBufferSize, out int ModuleID);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ShutdownServer(int Code);

		/// <summary>
		/// Size is a uint here, where most buffer lengths in this class are short or int. The
		/// StringBuilder needs at least that many characters of capacity, since the native side is
		/// told it may write that much.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetProfileString(int ModHandle, string SectionName, string KeyName, string DefaultValue, StringBuilder ReturnValue, uint Size);

		/// <summary>
		/// KeySet comes back as an out int alongside the status code.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetProfileString(int ModHandle, string SectionName, string KeyName, string Value, out int KeySet);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetEnumType(int ModHandle, short EnumType);

		/// <summary>
		/// UnitType crosses as its underlying integer value, as every enum parameter in this class
		/// does.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ChangeUnit(int ModHandle, UnitType Unit);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SendUIMsgResp(int ModHandle, short Selection, string Data);

		/// <summary>
		/// Length is ref: it carries the StringBuilder's capacity in and the value set by the
		/// native side back out.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetRP1210Implementations(StringBuilder RP1210Implementations, ref short Length);

		/// <summary>
		/// No length is passed, so the only bound on what the native side writes is the capacity
		/// the caller gives the StringBuilder.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetModuleRP1210Implementation(int ModHandle, StringBuilder RP1210ImplName);

		/// <summary>
		/// The parameter named DllName doesn't affect the attribute above it, because method
		/// parameters aren't in scope for attribute arguments, so the attribute still uses the
		/// class constant.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetModIndexFromDLLName(string DllName, out int ModIndex);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetGlobalTLAListCount(out int Count);

		/// <summary>
		/// Three StringBuilders and no sizes: the caller must give each enough capacity before the
		/// call. Connected is an unattributed bool, read back as a 4-byte BOOL.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetGlobalTLAListInfo(int Index, StringBuilder TLA, StringBuilder TLADescription, StringBuilder SrcAddress, out bool Connected);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_RefreshGlobalTLAList(int ModHandle);

		/// <summary>
		/// Adapter and bus defaults come as set/get pairs over plain shorts, with the getter
		/// writing through an out parameter.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetDefaultVehicleAdapter(short Adapter);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetDefaultVehicleAdapter(out short Adapter);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetDefaultBus(short Bus);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetDefaultBus(out short Bus);

		/// <summary>
		/// Protocol is an output StringBuilder with no size argument, so its capacity alone limits
		/// the write.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetDefaultRPAppProtocol(string AppName, StringBuilder Protocol);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetModuleNameFromHandle(int ModHandle, StringBuilder ModName, int ModNameSize);

		/// <summary>
		/// SupportStatus is an out enum, written by the native side as an integer and read back as
		/// FaultNotifySupport.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetFaultNotifySupport(int ModHandle, out FaultNotifySupport SupportStatus);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_CategorySelectionNotify(int ModHandle, string CategoryName);

		/// <summary>
		/// A command enum plus two in/out buffers, one text and one raw bytes, each with its own
		/// ref short size that goes in as capacity and returns whatever the native side sets.
		/// Result is a separate ref int, so the call returns both the short status and this value.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_RunVehicleAppCommand(int ModHandle, VehicleAppCommand Command, StringBuilder IOParam, ref short IOParamBufSize, byte[] IOParamRaw, ref short IOParamRawBufSize, ref int Result);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetLanguage(int ModHandle, StringBuilder Language, short MaxLen);

		/// <summary>
		/// UDIs go in as an int[] with a uint count, e.g. three UDIs with dwUdisInCount 3. IDs come
		/// out in a uint[]. dwVdsIdsOutCount is ref, so it is passed in as well as written back.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetVdsIdsFromUdiList(int lModHandle, int[] adwUdisIn,
			uint dwUdisInCount, uint[] adwVdsIdsOut, ref uint dwVdsIdsOutCount);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetApplicationDesc(int ModHandle, StringBuilder ApplicationDesc, short DescrLen, DescriptionType TextType);

		/// <summary>
		/// These two bools carry MarshalAs(UnmanagedType.Bool), the 4-byte form. That is also the
		/// default for bool parameters, so they match the unattributed bools elsewhere in this
		/// class.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetDPStatus(int ModHandle, uint VdsId, [MarshalAs(UnmanagedType.Bool)] out bool Visible, [MarshalAs(UnmanagedType.Bool)] out bool Enabled);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetDeviceInfo(StringBuilder UserInfo, short UserInfoBufferSize);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetDeviceInfo(string UserInfo);

		/// <summary>
		/// All five scalar values are ref, so they are passed in and may be overwritten. GenericPtr
		/// is a raw pointer the caller owns and passes unchanged.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetSystemBundleInfo(ref short SystemBundle, ref byte Major, ref byte Minor, ref byte Revision, ref byte GenericParam, IntPtr GenericPtr);

		/// <summary>
		/// The setter takes the same five values by value.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetSystemBundleInfo(short SystemBundle, byte Major, byte Minor, byte Revision, byte GenericParam);

		/// <summary>
		/// nBuffSize is out only, so no capacity is passed in; the StringBuilder's capacity is the
		/// only limit on what is written.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetDictionaryValue(string Key, StringBuilder Value, out short nBuffSize);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetDictionaryValue(string Key, string Value);

		/// <summary>
		/// The bin-info family shares one tail: a DescriptionType choosing the text, a
		/// StringBuilder with its short length, then a byte[] with its maximum length.
		/// CharSet.Unicode doesn't touch the byte array, so the caller decodes those bytes itself.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetVehicleBinInfo(int ModHandle, short VehicleIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, byte[] ASCIIName, short MaxASCIINameLength);
		/// <summary>
		/// Components are addressed by vehicle index and component index within it.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetComponentBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, byte[] ASCIIName, short MaxASCIINameLength);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetCategoryBinInfo(int ModHandle, short VehicleIndex, short CategoryIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, byte[] ASCIIName, short MaxASCIINameLength);
		/// <summary>
		/// Looks a category up by ID rather than by index and reports its type through a ref enum,
		/// which must be assigned before the call.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetCategoryBinInfoByID(int ModHandle, short VehicleIndex, short CategoryID, ref XvdsCategoryType CatType, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, byte[] ASCIIName, short MaxASCIINameLength);
		/// <summary>
		/// Alongside the texts, the group's datapoint ID comes back as an out uint.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetFaultGroupBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, DescriptionType DescriptionType, out uint Vdsid, StringBuilder Description, short DescriptionLength, byte[] ASCIIName, short MaxASCIINameLength);
		/// <summary>
		/// The fault's 64-bit binary number comes back as an out long. Other calls take that number
		/// back as input, such as the tips and index lookups.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetFaultCodeBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, byte[] ASCIIName, short MaxASCIINameLength, out long BinNumber);
		/// <summary>
		/// Unlike its siblings, MaxASCIINameLength is an int here. The call adds read and write
		/// access levels and a second byte buffer with its own short length.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetFaultCodeBinExtendedInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, byte[] ASCIIName, int MaxASCIINameLength, out long BinNumber, out int ReadAccessLevel, out int WriteAccessLevel, byte[] ReferenceUrl, short ReferenceUrlLength);
		/// <summary>
		/// [Out] asks the marshaler to copy native writes back into VdsidList. BufSize gives its
		/// capacity and CountVdsid returns as an out short.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetExtendedFaultCodeInfo(int ModHandle, long BinNumber, bool IsPidID, int PidSidID, short FMI, short BufSize, [Out] int[] VdsidList, out short CountVdsid);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetFaultCodeAttributeBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex,short AttributeIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, byte[] ASCIIName, short MaxASCIINameLength);
		/// <summary>
		/// Counts exist for each level of the hierarchy, and each count takes the indexes of the
		/// levels above it. For example, fault codes in a group need the vehicle, component and
		/// fault group indexes, and attributes add the fault index.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetComponentCount(int ModHandle, short VehicleIndex, out short Count);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetCategoryCount(int ModHandle, short VehicleIndex, out short CategoryCount);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetFaultGroupCount(int ModHandle, short VehicleIndex, short ComponentIndex, out short GroupCount);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetFaultGroupFaultCodeCount(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, out short Count);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetFaultCodeAttributeCount(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, short FaultIndex, out short Count);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetCategoryDatapointCount(int ModHandle, short VehicleIndex, short CategoryIndex, out short Count);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetComponentDatapointCount(int ModHandle, short VehicleIndex, short ComponentIndex, out short Count);
		/// <summary>
		/// Component and category datapoint IDs are read one index at a time and returned as out
		/// uint.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetComponentDatapointID(int ModHandle, short VehicleIndex, short ComponentIndex, short DatapointIndex, out uint VdsID);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetCategoryDatapointID(int ModHandle, short VehicleIndex, short CategoryIndex, short DatapointIndex, out uint VdsID);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetComponentVisibility(int ModHandle, short VehicleIndex, short ComponentIndex, out bool Visible);
		/// <summary>
		/// Unlike the index-based visibility calls around it, this takes the vehicle and component
		/// by name, sent as UTF-16 strings.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetComponentEnabledState(int ModHandle, string VehicleName, string ComponentName, out bool Enabled);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetCategoryVisibility(int ModHandle, short VehicleIndex, short CategoryIndex, out bool Visible);
		/// <summary>
		/// Maps a fault's binary number back to its index inside a known vehicle, component and
		/// fault group.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetFaultCodeIndexByBinaryNumber(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, long BinNumber, out short FaultIndex);
		/// <summary>
		/// BufSize is out only, so the StringBuilder's capacity alone bounds the tips text.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetFaultCodeTips(int ModHandle, int GroupID, long BinNumber, StringBuilder Value, out short BufSize);
		/// <summary>
		/// The reverse of the index walk: given a fault group ID, it returns the vehicle, component
		/// and fault group indexes that reach it.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetIndexValuesForFaultGroupByID(int ModHandle, uint FaultGroupID, out short VehicleIndex, out short ComponentIndex, out short FaultGroupIndex);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetFaultCodeAttributeIDByIndex(int ModHandle, int FaultGroupID, long BinNumber, short AttrIndex, out short AttributeID);
		/// <summary>
		/// AttrName has no length argument, so the caller must size the StringBuilder.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetFaultCodeAttributeNameByIndex(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex, short AttrIndex, StringBuilder AttrName);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetCategoryType(int ModHandle, short VehicleIndex, short CategoryIndex, out XvdsCategoryType CategoryType);
		
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetVehicleCount(int ModHandle, out short VehicleCount);

		/// <summary>
		/// Datapoint text is looked up by datapoint ID, not by index, with the same description and
		/// ASCII-name buffers as the other bin-info calls.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetDatapointBinInfo(int ModHandle, uint Vdsid, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, byte[] ASCIIName, short MaxASCIINameLength);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetDatapointCount(int ModHandle, out short Count);
		/// <summary>
		/// Index is a short, so only positions up to 32767 can be addressed through this call.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetDatapointID(int ModHandle, short Index, out uint VdsID);
		/// <summary>
		/// MaxBufSize states the Vdsids array's capacity, and VdsidCount returns as an out short;
		/// the fault variant below has the same shape.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetVDSIDsForPID(int ModHandle, uint PID, short MaxBufSize, uint[] Vdsids, out short VdsidCount);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetFaultRelatedVDSIDs(int ModHandle, long BinNumber, short MaxBufSize, uint[] Vdsids, out short VdsidCount);
		/// <summary>
		/// The first argument is named Context but is still an int handle. ValLen is the
		/// StringBuilder's capacity, and ReturnLength and ValueType come back out.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetDatapointValue(int Context, uint VdsID, UnitType UnitType, out NotificationType ValueType, StringBuilder ValStr, int ValLen, out int ReturnLength);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetDatapointVisibility(int ModHandle, uint VdsID, out bool Visible);
		/// <summary>
		/// XvdsTime is passed by value, so its declared layout must match what the native side
		/// expects. The result text is bounded by ValLen.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetDatapointAttribute(int ModHandle, uint DatapointID, XvdsTime HistoryID, XvdsAttribute AttributeMask, ReturnType returnType, StringBuilder ValStr, int ValLen, out int ReturnLen);

		/// <summary>
		/// MaxCountVdsids is ref, so the array capacity goes in and a value comes back. The
		/// category's index is returned through CategoryIndex.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetCategoryDPs(int ModHandle, short VehicleIndex, int CategoryID, uint[] Vdsids, ref short MaxCountVdsids, out short CategoryIndex);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetCategoryDPIDsByIndex(int Context, short VehicleIndex, short CategoryIndex, uint[] Vdsids, ref short DPCount);
		/// <summary>
		/// OutCatIDBufSize is ref: the int[] capacity goes in and the native side's value comes
		/// back.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetDPContainerCategoriesID(int ModHandle, uint Vdsid, int[] OutCatIDBuff, ref short OutCatIDBufSize);
		/// <summary>
		/// Enum groups are read in levels: group count, then each group's IDs, then the item count
		/// per group, then each item's ID, resource ID and value.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetDPEnumGroupCount(int ModHandle, uint Vdsid, out short GroupCount);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetDPEnumGroupInfo(int ModHandle, uint Vdsid, short GroupIndex, out int GroupID, out int GroupResID);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetDPEnumGroupItemCount(int ModHandle, uint Vdsid, short GroupIndex, out short ItemCount);
		/// <summary>
		/// Format is a byte array with no length argument, so the caller must size it.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetDPEnumGroupItemInfo(int ModHandle, uint Vdsid, short GroupIndex, short ItemIndex, out int ItemID, out int ItemResID, out int ItemValue, byte[] Format);
		/// <summary>
		/// ResID is an int, the same type the enum group and item calls return as resource IDs.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_LoadResourceString(int ModHandle, int ResID, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength);

		/// <summary>
		/// Maps a datapoint ID to its PID, the reverse of WI_GetVDSIDsForPID above.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetPIDForVDSID(int ModHandle, uint Vdsid, out uint PID);

		/// <summary>
		/// IsSuite alone is marshaled as a one-byte bool (U1), unlike the 4-byte default used for
		/// the other bools. The version comes back as four separate bytes.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetExtendedModuleDefinitionByIndex(short Index, out short AppID, out int ModuleID, StringBuilder AppDesc, short AppDescSize, out byte Major, out byte Minor, out byte Revision, out byte Build, [MarshalAs(UnmanagedType.U1)]out bool IsSuite, out RegistrationStatus Status, out short UsageCount, out short MaxEvaluationCount);

		[DllImport(DllName)]
		public static extern short WI_GetInstalledModulesCount(out short Count);

		/// <summary>
		/// An older, ref-based shape of the same lookup: every output must be assigned first, and
		/// only major and minor version bytes are returned.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetModuleDefinitionByIndex(short index, ref short appId, ref int moduleId, StringBuilder appDescription, short appDescriptionLength, ref byte major, ref byte minor, ref RegistrationStatus registrationStatus, ref short usageCount, ref short maxEvaluationCount);

		/// <summary>
		/// Suite sub-modules are addressed by a suite ID and an index within it.
		/// </summary>
		[DllImport(DllName)]
		public static extern short WI_GetSuiteSubModulesCount(short SuiteID, out short Count);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetSuiteSubModuleDefinitionByIndex(short Index, short SuiteID, out int ModuleID, StringBuilder AppDesc, short AppDescSize, out byte Major, out byte Minor, out byte Revision, out byte Build);

		[DllImport(DllName)]
		public static extern short WI_IncrementUsageCount(int ModuleID);

		/// <summary>
		/// The Ex forms add a FaultType. The overloads with an extra out int Key bind to the same
		/// export as those without, and the compiler chooses one by whether a Key argument is
		/// given.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetReceivedFaultCodeCount(int ModHandle, out short Count);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetReceivedFaultCodeCountEx( int ModHandle, FaultType faultType, out short Count);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetReceivedFaultCode(int ModHandle, short FaultIndex, out uint GroupID, out long BinNumber, out uint TimeStamp, out bool Cleared);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetReceivedFaultCode( int ModHandle, short FaultIndex, out uint GroupID, out long BinNumber, out uint TimeStamp, out bool Cleared, out int Key);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetReceivedFaultCodeEx(int ModHandle, FaultType faultType, short FaultIndex, out uint GroupID, out long BinNumber, out uint TimeStamp, out bool Cleared);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetReceivedFaultCodeEx(int ModHandle, FaultType faultType, short FaultIndex, out uint GroupID, out long BinNumber, out uint TimeStamp, out bool Cleared, out int Key);

		/// <summary>
		/// ComponentName crosses as UTF-16; ClearAll is a 4-byte BOOL.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearControllerFaultCodes(int ModHandle, string ComponentName, bool ClearAll);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_RetrieveFaultCodes(int ModHandle);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetFaultGroupCleared(int ModHandle, uint FaultGroupID);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetAllFaultsCleared(int ModHandle);
		/// <summary>
		/// Value has no size argument in any overload. As with the fault-code overloads, the Key
		/// variant binds to the same export.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetScaledAttributeByID(int ModHandle, int GroupID, long BinNumber, DescriptionType FormatType, int AttributeID, StringBuilder Value);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetScaledAttributeByID(int ModHandle, int GroupID, long BinNumber, DescriptionType FormatType, int AttributeID, StringBuilder Value,int Key);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetScaledAttributeByName(int ModHandle, int GroupID, long BinNumber, DescriptionType FormatType, string AttributeName, StringBuilder Value);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetScaledAttributeByName(int ModHandle, int GroupID, long BinNumber, DescriptionType FormatType, string AttributeName, StringBuilder Value, int Key);

		/// <summary>
		/// MaxValueLen is the StringBuilder's capacity in characters.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetFaultCodeAttributeValue(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, short FaultIndex, short AttributeIndex, StringBuilder Value, short MaxValueLen);
		
		/// <summary>
		/// Targets one fault by group ID, binary number and key, where WI_ClearControllerFaultCodes
		/// works by component name.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearControllerFaultCode(int ModHandle, uint GroupID, long BinNumber, int Key);


		/// <summary>
		/// The runtime does not keep a delegate alive just because native code holds a pointer to
		/// it. The caller must keep a reference, such as a field, until the matching Clear call, or
		/// the garbage collector may collect it while native code can still call it. The same holds
		/// for every Set…CallBack below.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetNotifyHandler(NotifyCallback Func, object Context);

		/// <summary>
		/// Each Set call in this block has its own Clear counterpart, and WI_ClearAllCallbacks
		/// takes no argument at all.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearNotifyHandler();
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetDatapointCallBack(DatapointCallback Func);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearDatapointCallBack();
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetDPNotifyWithReasonCallBack(DatapointWithReasonCallback func);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearDPNotifyWithReasonCallBack();

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetFaultCodeCallBack(FaultCodeCallback Func);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearFaultCodeCallBack();
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetConnectionStatusCallBack(ConnectionStatusCallback Func);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearConnectionStatusCallBack();
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetGeneralMsgCallBack(GeneralMsgCallback Func);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearGeneralMsgCallBack();
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetDataInputMsgCallBack(DataInputMsgCallback Func);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearDataInputMsgCallBack();
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetGaugeMsgCallBack(GaugeMsgCallback Func);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearGaugeMsgCallBack();
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetPlaybackStatusCallBack(PlaybackStatusCallback Func);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearPlaybackStatusCallBack();
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetRecordingCompleteCallBack(RecordingCompleteCallback Func);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearRecordingCompleteCallBack();
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetHeartBeatStatusCallBack(HeartbeatCallback Func);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearHeartBeatStatusCallBack();
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearAllCallbacks();

		/// <summary>
		/// The single-ID form returns a Cookie, which is what WI_ClearDPNotify takes. The Ex form
		/// takes an array with a count, returns no cookie, and is undone through WI_ClearDPNotifyEx
		/// by handle and array.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetDPNotify(int ModHandle, uint Vdsid, NotificationType NotifType, bool OneShot, out int Cookie);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetDPNotifyEx(int ModHandle, uint[] Vdsids, short VdsidCount, NotificationType NotifType, bool OneShot);
		/// <summary>
		/// Both flags are marshaled explicitly as 4-byte BOOLs. count gives how many entries of
		/// ulVdsid are sent.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SubscribeForDPNotifications(int lModHandle, uint[] ulVdsid, short count, NotificationType entType, [MarshalAs(UnmanagedType.Bool)] bool bOneShot,[MarshalAs(UnmanagedType.Bool)] bool bCurrentValueNotifyEnabled);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearDPNotify(int Cookie);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearDPNotifyEx(int ModHandle, uint[] Vdsids, short VdsidBufSize);
		/// <summary>
		/// Like the datapoint form, the Cookie returned here is what WI_ClearFaultNotify takes.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetFaultNotify(int ModHandle, uint Vdsid, NotificationType NotifType, bool OneShot, out int Cookie);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearFaultNotify(int Cookie);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetModNotify(int ModHandle);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearModNotify(int ModHandle);
		/// <summary>
		/// AbortFlag is a 4-byte BOOL sent for one module handle.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetAbort(int ModHandle, bool AbortFlag);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetGenericDataInputMsgCallBack(GenericDataInputMsgCallback Func);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearGenericDataInputMsgCallBack();
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetGenericMsgCallBack(GenericMsgCallback Func);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearGenericMsgCallBack();

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetFaultInfoCallBack(FaultInfoCallback Func);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ClearFaultInfoCallBack();

		/// <summary>
		/// Client functions are read in steps: a count, the command IDs into an [Out] int[] whose
		/// size goes in and comes back through MaxLen, then a description and parameters per
		/// command ID.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetClientFnCount(int ModHandle, out int Count);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetClientFnCmdIDs(int ModHandle, [Out] int[] CmdIDs, ref int MaxLen);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetClientFnDesc(int ModHandle, int CmdID, StringBuilder Descr, int MaxLen);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetClientFnParamCount(int ModHandle, int CmdID, out int Count);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetClientFnParams(int ModHandle, int CmdID, out Param ParamType, ref int MaxLen);

		/// <summary>
		/// Power source, battery flag and charge percent all come back as out values.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetCurrentPowerState(out PowerSource Power_Source, out BatteryStatus Battery_Flag, out uint Battery_Charge_Percent);

		/// <summary>
		/// The Cookie from this call is the one WI_UnsubscribePowerNotifications takes. Param is
		/// ref IntPtr, and the callback delegate must stay referenced for as long as the
		/// subscription lasts.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SubscribePowerNotifications(out short Cookie, PowerNotificationCallback Func, ref IntPtr Param);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_UnsubscribePowerNotifications(short Cookie);
		/// <summary>
		/// A recording session is opened here and its handle is passed to start, stop, update,
		/// bookmark and end, which names the data file path.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_RecordStartSession(short TriggerPos, int RecordLength, out int SessionHandle);

		/// <summary>
		/// Two overloads bind to the same export and differ only in TriggerTime: an int or an
		/// XvdsTime struct passed by value. The argument type the caller passes decides which one
		/// is used.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_RecordStart(int SessionHandle, int TriggerTime, bool FromTrigger);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_RecordStart(int SessionHandle, XvdsTime TriggerTime, bool FromTrigger);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_RecordStop(int SessionHandle);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_RecordEndSession(int SessionHandle, string DataFilePath);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_RecordUpdateSession(int SessionHandle, int Length, short TriggerPos);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_RecordBookMark(int SessionHandle, short BookMarkType);

		/// <summary>
		/// Opens a recorded package and writes back its total recording time and a session handle,
		/// which every playback call below takes.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_PlaybackStartSession(string PackagePath, string Language, out int TotalRecTime, out int SessionHandle);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_PlaybackGetModuleCount(int SessionHandle, out short Count);

		/// <summary>
		/// ModuleInfo is a ref struct, so it is passed in and filled on return; Index should be
		/// below WI_PlaybackGetModuleCount's result.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_PlaybackGetModuleInfo(int SessionHandle, short Index, ref XvdsPlaybackModuleInfo ModuleInfo);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_PlaybackEndSession(int SessionHandle);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_PlaybackPlay(int SessionHandle);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_PlaybackPause(int SessionHandle);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_PlaybackStep(int SessionHandle, int TimeLine);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_PlaybackStop(int SessionHandle);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_PlaybackLoop(int SessionHandle, bool Loop);

		/// <summary>
		/// Milliseconds is a uint, so values up to about 4.29 billion ms fit.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_PlaybackSetNotify(int SessionHandle, uint Milliseconds);
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_PlaybackSetDelayMultiplier(int SessionHandle, DelayMultiplier DelayMulID);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_PlaybackGetBookMarkCount(int SessionHandle, out short Count);

		/// <summary>
		/// Bookmark details are read by an index below WI_PlaybackGetBookMarkCount's result.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_PlaybackGetBookMarkInfo(int SessionHandle, short Index, out short BookMarkType, out int TimeStamp);
		/// <summary>
		/// Snapshot calls identify the data by fault number, and most also take a SnapshotType.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_IsSnapshotDataAvailable(int ModHandle, int FaultNumber, SnapshotType snapshotType);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SnapshotCreateFile(int ModHandle, int FaultNumber, SnapshotType snapshotType);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SnapshotGetDataFromController(int ModHandle, int FaultNumber);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SnapshotGetVDSIDs(int ModHandle, int FaultNumber, SnapshotType snapshotType, out int[] VdsIDs, out short VdsIDCount);

		/// <summary>
		/// ReturnValue is ref, so it must be assigned before the call.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SnapshotPlayback(int ModHandle, int FaultNumber, SnapshotCommand snapshotCommand, ref short ReturnValue);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_ExportRecordingPkg(string PackagePath, string ExportPath, ExportFormat exportFormat);

		/// <summary>
		/// The author array holds enum values, which are blittable, so it is pinned for the call.
		/// lMaxLen is out only here but passed by value in the setter.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetLoggedAuthors(LogAuthor[] eAuthorsArray, out int lMaxLen);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_SetLoggedAuthors(LogAuthor[] eAuthorsArray, int lMaxLen);

		/// <summary>
		/// The name goes into a caller-sized StringBuilder, and plBuffLen returns as an out int.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_GetCurrentFileName(StringBuilder pzFileName, out int plBuffLen);

		/// <summary>
		/// Starts logging to one file capped by lMaxFileSize; WI_StopSingleFileLogging takes no
		/// arguments.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_StartSingleFileLogging(string pzFileName, int lMaxFileSize, LogFileOptions eFileOpts);

		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_StopSingleFileLogging();

		/// <summary>
		/// The message crosses as UTF-16, with the thread ID, severity, options and author as plain
		/// values.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)]
		public static extern short WI_WriteMsgToLog(int sourceThreadId, LogSeverity severity, LogEntryOptions options, LogAuthor author, string message);

	}
}
