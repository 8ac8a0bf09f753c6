/*
 * Implements IDeviceApi by handing each call to a proxy or numbered holder type's Invoke and
 * returning that call's short status unchanged. Most methods are one-line pass-throughs: ref and
 * out arguments flow straight through, so the caller sees exactly what the proxy assigns. A few
 * methods allocate zeroed byte buffers, give them to the proxy, and then turn the filled bytes
 * into managed values. Those values are AutoIdItem records built by AutoIdItemConverter, or
 * strings decoded as ASCII with their padding trimmed. Buffer lengths come either from the
 * caller's size arguments or from EmbeddedData.GetInt.
 */
using Dorvodor.Xvds;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// The class has no fields, so one instance can serve any number of callers. Nothing a method does
/// here depends on earlier calls made through the same instance.
/// </summary>
internal class XvdsApiAdapter : IDeviceApi
{
	/// <summary>
	/// The caller's own pByAddress array object is handed on, not a copy, so any elements the proxy
	/// writes are visible to the caller afterwards. pbyNumAddresses is ref, so the caller's value
	/// goes in and the proxy's value comes back in the same variable.
	/// </summary>
	public short WI_AutoIDGetAddressesForModuleID(short ModuleID, Protocol protocol, short[] pByAddress, ref short pbyNumAddresses) {

		return AutoIDGetAddressesForModuleIDProxy.Invoke(ModuleID, protocol, pByAddress, ref pbyNumAddresses);
	}

	/// <summary>
	/// No buffer length is passed with sName, so the StringBuilder the caller supplies is the only
	/// size information the callee gets. VIN travels as a long.
	/// </summary>
	public short WI_AutoIDGetEcuName(short ModuleID, int address, bool bIsGHG17Compliant, StringBuilder sName, long VIN) {
		return AutoIDGetEcuNameProxy.Invoke(ModuleID, address, bIsGHG17Compliant, sName, VIN);
	}
	/// <summary>
	/// Receives AutoIdItem records as one flat byte block and unpacks them into the caller's array.
	/// pSecondaryModules must not be null, because its Length is read to size the buffer before the
	/// proxy runs; a null array throws NullReferenceException at that point.
	/// </summary>
	public short WI_AutoIDGetSecondaryModulesForModuleID(short ModuleID, AutoIdItem[] pSecondaryModules, ref short pbyNumSecondaryModules) {

		short retVal;
		// Holds one fixed-size record per slot of the caller's array. With S as the record size
		// from EmbeddedData.GetInt(18) and an array of 4 slots, the buffer is 4·S bytes, all zero
		// until the proxy writes to it.
		byte[] bAutoIdItems = new byte[EmbeddedData.GetInt(18) * pSecondaryModules.Length];
		retVal = AutoIDGetSecondaryModulesForModuleIDProxy.Invoke(ModuleID, bAutoIdItems, ref pbyNumSecondaryModules);
		// The loop is bounded by the count the proxy reports, not by the array length, and it
		// steps by EmbeddedData.GetInt(3). If that count is zero or negative, the loop body never
		// runs and the caller's array is left as it was.
		for (int i1 = 0; i1 < pbyNumSecondaryModules; i1 += EmbeddedData.GetInt(3)) {
			// Slot i1 is rebuilt from the S bytes that start at offset S·i1, so slot 2 reads bytes
			// 2S through 3S−1. Skip and Take copy that slice into a new array for
			// AutoIdItemConverter.FromBytes.
			pSecondaryModules[i1] = AutoIdItemConverter.FromBytes(bAutoIdItems.Skip(EmbeddedData.GetInt(18) * i1).Take(EmbeddedData.GetInt(18)).ToArray());
		}
		// The status is returned only after unpacking, so records are converted whether or not it
		// reports success.
		return retVal;
	}

	/// <summary>
	/// bPassed is ref, so its incoming value reaches the proxy and the proxy's value replaces it.
	/// sVIN receives text with no separate length argument.
	/// </summary>
	public short WI_AutoIDGetVehicleVinInfo(StringBuilder sVIN, short ModuleId, ref bool bPassed) {
		return AutoIDGetVehicleVinInfoProxy.Invoke(sVIN, ModuleId, ref bPassed);
	}
	/// <summary>
	/// pbyNumAutoIdItems is out, so the caller cannot pass a starting value and gets whatever the
	/// proxy assigns.
	/// </summary>
	public short WI_GetAutoIDListCount(out short pbyNumAutoIdItems) {
		return GetAutoIDListCountProxy.Invoke(out pbyNumAutoIdItems);
	}

	/// <summary>
	/// Fetches one AutoIdItem by index through a record-sized byte buffer rather than a struct,
	/// then converts the bytes.
	/// </summary>
	public short WI_GetAutoIDListItemInfo(short byIndex, out AutoIdItem pAutoIdItem) {
		// Sized from EmbeddedData.GetInt(18), the same record size the secondary-module list uses,
		// so both paths hand AutoIdItemConverter slices of equal length.
		byte[] autoIdItem = new byte[EmbeddedData.GetInt(18)];
		short result = GetAutoIDListItemInfoProxy.Invoke(byIndex, autoIdItem);
		// The conversion runs whatever result holds. If the proxy wrote nothing, FromBytes sees
		// the buffer as it was created, with every byte zero.
		pAutoIdItem = AutoIdItemConverter.FromBytes(autoIdItem);
		return result;
	}

	/// <summary>
	/// ScanMode is forwarded with no range check, so an integer cast to AutoIdScanMode reaches the
	/// proxy unchanged.
	/// </summary>
	public short WI_RefreshAutoIDList(AutoIdScanMode ScanMode) {
		return RefreshAutoIDListProxy.Invoke(ScanMode);
	}

	/// <summary>
	/// Neither string is checked for null or emptiness here before it is forwarded.
	/// </summary>
	public short WI_Initialize(string sProductID, string sUserName) {
		return InitializeProxy.Invoke(sProductID, sUserName);
	}

	/// <summary>
	/// Takes no module handle, unlike the module-level calls below.
	/// </summary>
	public short WI_Destroy() {
		return DestroyProxy.Invoke();
	}

	/// <summary>
	/// hModule has the same int type as the handle that the Register methods below return through
	/// their out hModule.
	/// </summary>
	public short WI_UnregisterModule(int hModule) {
		return UnregisterModuleProxy.Invoke(hModule);
	}

	/// <summary>
	/// The plural form takes no handle, unlike WI_UnregisterModule just above.
	/// </summary>
	public short WI_UnregisterModules() {
		return UnregisterModulesProxy.Invoke();
	}

	/// <summary>
	/// hModule is out, so it holds whatever the proxy assigns, including when the returned status
	/// signals failure. nReserved is forwarded without interpretation.
	/// </summary>
	public short WI_RegisterModule(out int hModule, int nReserved, string szAccessKey, string sDescription) {
		return RegisterModuleProxy.Invoke(out hModule, nReserved, szAccessKey, sDescription);
	}

	/// <summary>
	/// Takes the same arguments as WI_RegisterModule plus szModulePath, and goes to
	/// RegisterModuleExProxy rather than RegisterModuleProxy.
	/// </summary>
	public short WI_RegisterModuleEx(out int hModule, int nReserved, string szAccessKey, string sDescription, string szModulePath) {
		return RegisterModuleExProxy.Invoke(out hModule, nReserved, szAccessKey, sDescription, szModulePath);
	}

	/// <summary>
	/// bAddressesDesc is passed as the same array object with no length argument, so its Length is
	/// the only size the callee can see.
	/// </summary>
	public short WI_RegisterWithModuleInfo(out int hModule, int nReserved, string szAccessKey, string szDescription, byte[] bAddressesDesc) {
		return RegisterWithModuleInfoProxy.Invoke(out hModule, nReserved, szAccessKey, szDescription, bAddressesDesc);
	}

	public short WI_GetNumModules(out int pnModules) {
		return GetNumModulesProxy.Invoke(out pnModules);
	}

	/// <summary>
	/// szName's capacity and nNameBufferSize are separate values, and both are forwarded unchanged.
	/// pnMinimumTextLength comes back from the proxy.
	/// </summary>
	public short WI_GetModuleName(int hModule, StringBuilder szName, int nNameBufferSize, out int pnMinimumTextLength) {
		return GetModuleNameProxy.Invoke(hModule, szName, nNameBufferSize, out pnMinimumTextLength);
	}

	public short WI_ShutdownServer(int hModule) {
		return ShutdownServerProxy.Invoke(hModule);
	}

	/// <summary>
	/// nSize is a uint, so it cannot carry a negative buffer size. lpReturnedString receives the
	/// text.
	/// </summary>
	public short WI_GetProfileString(int hModule, string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, uint nSize) {
		return GetProfileStringProxy.Invoke(hModule, lpAppName, lpKeyName, lpDefault, lpReturnedString, nSize);
	}

	/// <summary>
	/// lpFileName is declared out int and is passed through as such.
	/// </summary>
	public short WI_SetProfileString(int hModule, string lpAppName, string lpKeyName, string lpString, out int lpFileName) {
		return SetProfileStringProxy.Invoke(hModule, lpAppName, lpKeyName, lpString, out lpFileName);
	}

	/// <summary>
	/// lbyEnumType is a plain short that goes straight to the proxy.
	/// </summary>
	public short WI_SetEnumType(int hModule, short lbyEnumType) {
		return SetEnumTypeProxy.Invoke(hModule, lbyEnumType);
	}

	public short WI_ChangeUnit(int hModule, UnitType CurrentValue) {
		return ChangeUnitProxy.Invoke(hModule, CurrentValue);
	}

	public short WI_SendUIMsgResp(int hModule, short lwResponse, string sData) {
		return SendUIMsgRespProxy.Invoke(hModule, lwResponse, sData);
	}

	/// <summary>
	/// lwNameSize is ref, so the caller's size goes in and the proxy's value replaces it after the
	/// call.
	/// </summary>
	public short WI_GetRP1210Implementations(StringBuilder sRP1210Names, ref short lwNameSize) {
		return GetRP1210ImplementationsProxy.Invoke(sRP1210Names, ref lwNameSize);
	}

	public short WI_GetModuleRP1210Implementation(int hModule, StringBuilder sRP1210Names) {
		return GetModuleRP1210ImplementationProxy.Invoke(hModule, sRP1210Names);
	}

	/// <summary>
	/// pnModule is out and is assigned by the proxy from the DLL name given.
	/// </summary>
	public short WI_GetModIndexFromDLLName(string sDLLName, out int pnModule) {
		return GetModIndexFromDLLNameProxy.Invoke(sDLLName, out pnModule);
	}

	/// <summary>
	/// This setter and the getter below reach separate proxies. The adapter keeps no copy of the
	/// default adapter, so a later Get reports only what its proxy returns.
	/// </summary>
	public short WI_SetDefaultVehicleAdapter(short lwDefaultAdpt) {
		return SetDefaultVehicleAdapterProxy.Invoke(lwDefaultAdpt);
	}

	public short WI_GetDefaultVehicleAdapter(out short plwDefaultAdpt) {
		return GetDefaultVehicleAdapterProxy.Invoke(out plwDefaultAdpt);
	}

	/// <summary>
	/// This is the same setter and getter pairing as the vehicle adapter above, with no local
	/// caching of the default bus.
	/// </summary>
	public short WI_SetDefaultBus(short lwDefaultBus) {
		return SetDefaultBusProxy.Invoke(lwDefaultBus);
	}

	public short WI_GetDefaultBus(out short plwDefaultBus) {
		return GetDefaultBusProxy.Invoke(out plwDefaultBus);
	}

	public short WI_GetDefaultRPAppProtocol(string sName, StringBuilder sDefaultRPProtocol) {
		return GetDefaultRPAppProtocolProxy.Invoke(sName, sDefaultRPProtocol);
	}

	public short WI_GetModuleNameFromHandle(int hModule, StringBuilder sName, int nNameSize) {
		return GetModuleNameFromHandleProxy.Invoke(hModule, sName, nNameSize);
	}

	/// <summary>
	/// FaultNotify is an out enum, so the caller gets the proxy's value with no validation here.
	/// </summary>
	public short WI_GetFaultNotifySupport(int hModule, out FaultNotifySupport FaultNotify) {
		return GetFaultNotifySupportProxy.Invoke(hModule, out FaultNotify);
	}

	public short WI_CategorySelectionNotify(int hModule, string szCategoryID) {
		return CategorySelectionNotifyProxy.Invoke(hModule, szCategoryID);
	}

	/// <summary>
	/// Three sizes are ref: pByCommandSize, pByStringsInSize and pNStringsOutSize. The proxy sees
	/// each caller value and may replace it, so callers should read all three after the call.
	/// </summary>
	public short WI_RunVehicleAppCommand(int hModule, VehicleAppCommand Command, StringBuilder sCommand, ref short pByCommandSize, byte[] pBStringsIn, ref short pByStringsInSize, ref int pNStringsOutSize) {
		return RunVehicleAppCommandProxy.Invoke(hModule, Command, sCommand, ref pByCommandSize, pBStringsIn, ref pByStringsInSize, ref pNStringsOutSize);
	}

	public short WI_GetLanguage(int hModule, StringBuilder sLanguage, short lwLanguageSize) {

		// lwLanguageSize is a short, so the largest size it can describe is 32767.
		return GetLanguageProxy.Invoke(hModule, sLanguage, lwLanguageSize);

	}

	/// <summary>
	/// nPGNCount is passed separately from pn1939PGNS.Length. pnNeededCount is ref, so a count can
	/// come back in it.
	/// </summary>
	public short WI_GetVdsIdsFromUdiList(int hModule, int[] pn1939PGNS, uint nPGNCount, uint[] pVDSIDs, ref uint pnNeededCount) {
		return GetVdsIdsFromUdiListProxy.Invoke(hModule, pn1939PGNS, nPGNCount, pVDSIDs, ref pnNeededCount);
	}

	public short WI_GetApplicationDesc(int hModule, StringBuilder szSentence, short lwBufferSize, DescriptionType lwDescType) {
		return GetApplicationDescProxy.Invoke(hModule, szSentence, lwBufferSize, lwDescType);
	}

	/// <summary>
	/// MarshalAs(UnmanagedType.Bool) describes a four-byte Win32 BOOL. It only affects how these
	/// values cross an interop boundary, not this managed call.
	/// </summary>
	public short WI_GetDPStatus(int hModule, uint nDataPointID, [MarshalAs(UnmanagedType.Bool)] out bool pbOn, [MarshalAs(UnmanagedType.Bool)] out bool pbDataStale) {
		return GetDPStatusProxy.Invoke(hModule, nDataPointID, out pbOn, out pbDataStale);
	}

	/// <summary>
	/// plwDictionaryItems is out and comes back alongside the value text written to sValue.
	/// </summary>
	public short WI_GetDictionaryValue(string sKeyName, StringBuilder sValue, out short plwDictionaryItems) {
		return GetDictionaryValueProxy.Invoke(sKeyName, sValue, out plwDictionaryItems);
	}

	public short WI_SetDictionaryValue(string sKeyName, string sValue) {
		return SetDictionaryValueProxy.Invoke(sKeyName, sValue);
	}

	/// <summary>
	/// Clears all callbacks in one call. The individual Clear...CallBack methods below each reach
	/// their own proxy instead.
	/// </summary>
	public short WI_ClearAllCallbacks() {
		return ClearAllCallbacksProxy.Invoke();
	}

	public short WI_ClearConnectionStatusCallBack() {
		return ClearConnectionStatusCallBackProxy.Invoke();
	}

	/// <summary>
	/// lVIN and nVariant pass through untouched as long and int.
	/// </summary>
	public short WI_ClearControllerFaultCode(int hModule, uint ulFaultCode, long lVIN, int nVariant) {
		return ClearControllerFaultCodeProxy.Invoke(hModule, ulFaultCode, lVIN, nVariant);
	}

	/// <summary>
	/// clearAll is a bool forwarded together with the szSource string.
	/// </summary>
	public short WI_ClearControllerFaultCodes(int hModule, string szSource, bool clearAll) {
		return ClearControllerFaultCodesProxy.Invoke(hModule, szSource, clearAll);
	}

	public short WI_ClearDataInputMsgCallBack() {
		return ClearDataInputMsgCallBackProxy.Invoke();
	}

	public short WI_ClearDatapointCallBack() {
		return ClearDatapointCallBackProxy.Invoke();
	}

	public short WI_ClearDPNotify(int hModule) {
		return ClearDPNotifyProxy.Invoke(hModule);
	}

	/// <summary>
	/// lwCount travels with nDataPointIDs rather than being taken from the array's Length, so on
	/// this path the two are independent.
	/// </summary>
	public short WI_ClearDPNotifyEx(int hModule, uint[] nDataPointIDs, short lwCount) {
		return ClearDPNotifyExProxy.Invoke(hModule, nDataPointIDs, lwCount);
	}

	public short WI_ClearDPNotifyWithReasonCallBack() {
		return ClearDPNotifyWithReasonCallBackProxy.Invoke();
	}

	public short WI_ClearFaultCodeCallBack() {
		return ClearFaultCodeCallBackProxy.Invoke();
	}

	public short WI_ClearFaultInfoCallBack() {
		return ClearFaultInfoCallBackProxy.Invoke();
	}

	/// <summary>
	/// Takes a module handle, unlike the callback-clearing methods around it that take none.
	/// </summary>
	public short WI_ClearFaultNotify(int hModule) {
		return ClearFaultNotifyProxy.Invoke(hModule);
	}

	public short WI_ClearGaugeMsgCallBack() {
		return ClearGaugeMsgCallBackProxy.Invoke();
	}

	public short WI_ClearGeneralMsgCallBack() {
		return ClearGeneralMsgCallBackProxy.Invoke();
	}

	public short WI_ClearGenericDataInputMsgCallBack() {
		return ClearGenericDataInputMsgCallBackProxy.Invoke();
	}

	public short WI_ClearGenericMsgCallBack() {
		return ClearGenericMsgCallBackProxy.Invoke();
	}

	public short WI_ClearHeartBeatStatusCallBack() {
		return ClearHeartBeatStatusCallBackProxy.Invoke();
	}

	/// <summary>
	/// Module notification is cleared per handle here. WI_SetModNotify further down sets it with
	/// the same int handle type.
	/// </summary>
	public short WI_ClearModNotify(int hModule) {
		return ClearModNotifyProxy.Invoke(hModule);
	}

	public short WI_ClearNotifyHandler() {
		return ClearNotifyHandlerProxy.Invoke();
	}

	public short WI_ClearPlaybackStatusCallBack() {
		return ClearPlaybackStatusCallBackProxy.Invoke();
	}

	public short WI_ClearRecordingCompleteCallBack() {
		return ClearRecordingCompleteCallBackProxy.Invoke();
	}

	/// <summary>
	/// The language text arrives in a byte buffer of szLanguage bytes, not in a StringBuilder. A
	/// negative szLanguage makes the allocation throw OverflowException before the proxy is
	/// reached, and zero yields an empty string.
	/// </summary>
	public short WI_GetCategoryBinInfo(int hModule, short categoryIndex, short indent, DescriptionType descType, StringBuilder descBuffer, short bufferSize, out string pDescLanguage, short szLanguage) {

		short retVal;
		byte[] array2 = new byte[szLanguage];
		retVal = GetCategoryBinInfoProxy.Invoke(hModule, categoryIndex, indent, descType, descBuffer, bufferSize, array2, szLanguage);
		// Decodes the whole buffer as ASCII, so bytes above 127 become '?'. It then trims from
		// both ends the characters in a char array created with default entries, which are all
		// '\0'. When that array has entries, "en" followed by six zero bytes becomes "en", while a
		// zero byte between characters stays. If the array is empty, Trim removes white space
		// instead.
		pDescLanguage = Encoding.ASCII.GetString(array2, 0, array2.Length).Trim(new char[EmbeddedData.GetInt(3)]);

		return retVal;
	}

	/// <summary>
	/// Uses the same buffer-and-decode scheme as WI_GetCategoryBinInfo, addressed by category ID.
	/// categoryType is ref, so the caller's value goes in and the proxy's value comes back.
	/// </summary>
	public short WI_GetCategoryBinInfoByID(int hModule, short catID, short indent, ref XvdsCategoryType categoryType, DescriptionType descType, StringBuilder descBuffer, short bufferSize, out string pDescLanguage, short szLanguage) {

		short retVal;
		byte[] array = new byte[szLanguage];
		retVal = GetCategoryBinInfoByIDProxy.Invoke(hModule, catID, indent, ref categoryType, descType, descBuffer, bufferSize, array, szLanguage);
		pDescLanguage = Encoding.ASCII.GetString(array, 0, array.Length).Trim(new char[EmbeddedData.GetInt(3)]);

		return retVal;
	}

	public short WI_GetCategoryCount(int hModule, short categoryID, out short pnSubCategoryCount) {
		return GetCategoryCountProxy.Invoke(hModule, categoryID, out pnSubCategoryCount);
	}

	public short WI_GetCategoryDatapointCount(int hModule, short categoryID, short indent, out short pnDataPointCount) {
		return GetCategoryDatapointCountProxy.Invoke(hModule, categoryID, indent, out pnDataPointCount);
	}

	public short WI_GetCategoryDatapointID(int hModule, short categoryID, short indent, short DPIndex, out uint VDSID) {
		return GetCategoryDatapointIDProxy.Invoke(hModule, categoryID, indent, DPIndex, out VDSID);
	}

	/// <summary>
	/// pnCount is ref, so the caller's count reaches the proxy with pnDataPointIDs and a count
	/// comes back in the same variable.
	/// </summary>
	public short WI_GetCategoryDPIDsByIndex(int hModule, short categoryID, short indent, uint[] pnDataPointIDs, ref short pnCount) {
		return GetCategoryDPIDsByIndexProxy.Invoke(hModule, categoryID, indent, pnDataPointIDs, ref pnCount);
	}

	/// <summary>
	/// _notUsed is still forwarded to the proxy as given. pnIndent comes back out.
	/// </summary>
	public short WI_GetCategoryDPs(int hModule, short categoryID, int _notUsed, uint[] pnDataPointIDs, ref short pnCount, out short pnIndent) {
		return GetCategoryDPsProxy.Invoke(hModule, categoryID, _notUsed, pnDataPointIDs, ref pnCount, out pnIndent);
	}

	public short WI_GetCategoryType(int hModule, short nCategoryID, short nIndent, out XvdsCategoryType categoryType) {
		return GetCategoryTypeProxy.Invoke(hModule, nCategoryID, nIndent, out categoryType);
	}

	public short WI_GetCategoryVisibility(int hModule, short nCategoryID, short nIndent, out bool pbVisible) {
		return GetCategoryVisibilityProxy.Invoke(hModule, nCategoryID, nIndent, out pbVisible);
	}

	/// <summary>
	/// Uses the same scheme as the category BinInfo methods, with the buffer sized by
	/// iLanguageLength. A negative value throws OverflowException at allocation.
	/// </summary>
	public short WI_GetComponentBinInfo(int hModule, short nComponentID, short nIndent, DescriptionType DESCType, StringBuilder descBuffer, short iBufferSize, out string psDescLanguage, short iLanguageLength) {

		short retVal;
		byte[] array1 = new byte[iLanguageLength];
		retVal = GetComponentBinInfoProxy.Invoke(hModule, nComponentID, nIndent, DESCType, descBuffer, iBufferSize, array1, iLanguageLength);
		// Applies the same ASCII decode and '\0' trim as the other BinInfo getters, so padding
		// after the text is removed.
		psDescLanguage = Encoding.ASCII.GetString(array1, 0, array1.Length).Trim(new char[EmbeddedData.GetInt(3)]);

		return retVal;
	}

	public short WI_GetComponentCount(int hModule, short cmpntType, out short cmpntTypeCount) {
		return GetComponentCountProxy.Invoke(hModule, cmpntType, out cmpntTypeCount);
	}

	public short WI_GetComponentDatapointCount(int hModule, short cmpntType, short cmpntTypeCount, out short pnDataPointCount) {
		return GetComponentDatapointCountProxy.Invoke(hModule, cmpntType, cmpntTypeCount, out pnDataPointCount);
	}

	public short WI_GetComponentDatapointID(int hModule, short cmpntType, short cmpntTypeCount, short DPIndex, out uint VDSID) {
		return GetComponentDatapointIDProxy.Invoke(hModule, cmpntType, cmpntTypeCount, DPIndex, out VDSID);
	}

	public short WI_GetComponentEnabledState(int hModule, string szCategoryID, string szComponentID, out bool pbIsEnabled) {
		return GetComponentEnabledStateProxy.Invoke(hModule, szCategoryID, szComponentID, out pbIsEnabled);
	}

	public short WI_GetComponentVisibility(int hModule, short cmpntType, short cmpntTypeCount, out bool visible) {
		return GetComponentVisibilityProxy.Invoke(hModule, cmpntType, cmpntTypeCount, out visible);
	}

	/// <summary>
	/// ValueStr's capacity and iValueStrSize are forwarded as separate values. ReturnValue is out
	/// and comes back alongside the status.
	/// </summary>
	public short WI_GetDatapointAttribute(int hModule, uint VDSID, XvdsTime xvdsTime, XvdsAttribute attribute, ReturnType returnType, StringBuilder ValueStr, int iValueStrSize, out int ReturnValue) {
		return GetDatapointAttributeProxy.Invoke(hModule, VDSID, xvdsTime, attribute, returnType, ValueStr, iValueStrSize, out ReturnValue);
	}

	/// <summary>
	/// Uses the same zeroed-buffer, ASCII-decode and trim sequence as the category and component
	/// BinInfo methods, keyed by VDSID.
	/// </summary>
	public short WI_GetDatapointBinInfo(int hModule, uint VDSID, DescriptionType descType, StringBuilder descBuffer, short bufferSize, out string pDescLanguage, short szLanguage) {

		short retVal;
		byte[] array = new byte[szLanguage];
		retVal = GetDatapointBinInfoProxy.Invoke(hModule, VDSID, descType, descBuffer, bufferSize, array, szLanguage);
		pDescLanguage = Encoding.ASCII.GetString(array, 0, array.Length).Trim(new char[EmbeddedData.GetInt(3)]);

		return retVal;
	}

	public short WI_GetDatapointCount(int hModule, out short pnDatapoint) {
		return GetDatapointCountProxy.Invoke(hModule, out pnDatapoint);
	}

	public short WI_GetDatapointID(int hModule, short lwIndex, out uint pnDataPointID) {
		return GetDatapointIDProxy.Invoke(hModule, lwIndex, out pnDataPointID);
	}

	/// <summary>
	/// notificationType and ReturnValue are both out, while szValue and valueLength go in as a
	/// pair.
	/// </summary>
	public short WI_GetDatapointValue(int hModule, uint vdsId, UnitType what, out NotificationType notificationType, StringBuilder szValue, int valueLength, out int ReturnValue) {
		return GetDatapointValueProxy.Invoke(hModule, vdsId, what, out notificationType, szValue, valueLength, out ReturnValue);
	}

	public short WI_GetDatapointVisibility(int hModule, uint nDataPointID, out bool pbIsVisible) {
		return GetDatapointVisibilityProxy.Invoke(hModule, nDataPointID, out pbIsVisible);
	}

	public short WI_GetDeviceInfo(StringBuilder sDeviceInformation, short bufferSize) {
		return GetDeviceInfoProxy.Invoke(sDeviceInformation, bufferSize);
	}

	/// <summary>
	/// pnCount is ref, so the caller's count goes in with pCategoryList and the proxy's count
	/// replaces it.
	/// </summary>
	public short WI_GetDPContainerCategoriesID(int hModule, uint nDataPointID, int[] pCategoryList, ref short pnCount) {
		return GetDPContainerCategoriesIDProxy.Invoke(hModule, nDataPointID, pCategoryList, ref pnCount);
	}

	public short WI_GetDPEnumGroupCount(int hModule, uint nDataPointID, out short pnEnumGroupCount) {
		return GetDPEnumGroupCountProxy.Invoke(hModule, nDataPointID, out pnEnumGroupCount);
	}

	public short WI_GetDPEnumGroupInfo(int hModule, uint nDataPointID, short EnumGroupIndex, out int pEnumValueOffset, out int pnMaxValue) {
		return GetDPEnumGroupInfoProxy.Invoke(hModule, nDataPointID, EnumGroupIndex, out pEnumValueOffset, out pnMaxValue);
	}

	public short WI_GetDPEnumGroupItemCount(int hModule, uint nDataPointID, short EnumGroupIndex, out short pnItemCount) {
		return GetDPEnumGroupItemCountProxy.Invoke(hModule, nDataPointID, EnumGroupIndex, out pnItemCount);
	}

	/// <summary>
	/// Returns three out ints plus a decoded description string.
	/// </summary>
	public short WI_GetDPEnumGroupItemInfo(int hModule, uint nDataPointID, short EnumGroupIndex, short itemIndex, out int pnItemValue, out int pnMinValue, out int pnMaxValue, out string psEnumGroupItemDesc) {

		short retVal;
		// Unlike the other description getters, this buffer length does not come from the caller.
		// It is fixed by EmbeddedData.GetInt(4), so no argument changes how much text can come
		// back.
		byte[] arr = new byte[EmbeddedData.GetInt(4)];
		retVal = GetDPEnumGroupItemInfoProxy.Invoke(hModule, nDataPointID, EnumGroupIndex, itemIndex, out pnItemValue, out pnMinValue, out pnMaxValue, arr);
		psEnumGroupItemDesc = Encoding.ASCII.GetString(arr, 0, arr.Length).Trim(new char[EmbeddedData.GetInt(3)]);

		return retVal;
	}

	/// <summary>
	/// PnAddtnlData is an out int[], so the array object is the one the proxy supplies; nothing is
	/// allocated here.
	/// </summary>
	public short WI_GetExtendedFaultCodeInfo(int hModule, long lVIN, bool bVinExt, int nVariant, short nModuleID, short nFaultIndex, out int[] PnAddtnlData, out short lwMaxAddtnlDataSize) {
		return GetExtendedFaultCodeInfoProxy.Invoke(hModule, lVIN, bVinExt, nVariant, nModuleID, nFaultIndex, out PnAddtnlData, out lwMaxAddtnlDataSize);
	}

	/// <summary>
	/// pbIsPassThruSource carries MarshalAs(UnmanagedType.U1), a one-byte boolean layout, unlike
	/// the four-byte Bool used on WI_GetDPStatus. Every output after nBufferSize is out.
	/// </summary>
	public short WI_GetExtendedModuleDefinitionByIndex(short lwIndex, out short pnModuleID, out int hModule, StringBuilder szModuleDesc, short nBufferSize, out byte pbyVersionMajor, out byte pbyVersionMinor, out byte pbyVendorMajor, out byte pbyVendorMinor, [MarshalAs(UnmanagedType.U1)] out bool pbIsPassThruSource, out RegistrationStatus pByIsRegistered, out short pnMaskNumber, out short pnModDataSize) {
		return GetExtendedModuleDefinitionByIndexProxy.Invoke(lwIndex, out pnModuleID, out hModule, szModuleDesc, nBufferSize, out pbyVersionMajor, out pbyVersionMinor, out pbyVendorMajor, out pbyVendorMinor, out pbIsPassThruSource, out pByIsRegistered, out pnMaskNumber, out pnModDataSize);
	}

	/// <summary>
	/// Both iLanguageLength and szLanguage are forwarded, but only szLanguage sizes the byte
	/// buffer.
	/// </summary>
	public short WI_GetFaultCodeAttributeBinInfo(int hModule, short nCategoryID, short nIndent, short nFaultIndex, short nAttributeIndex, short nBufferSize, DescriptionType descType, StringBuilder descBuffer, short iLanguageLength, out string psDescLanguage, short szLanguage) {

		short retVal;
		byte[] array2 = new byte[szLanguage];
		retVal = GetFaultCodeAttributeBinInfoProxy.Invoke(hModule, nCategoryID, nIndent, nFaultIndex, nAttributeIndex, nBufferSize, descType, descBuffer, iLanguageLength, array2, szLanguage);
		psDescLanguage = Encoding.ASCII.GetString(array2, 0, array2.Length).Trim(new char[EmbeddedData.GetInt(3)]);

		return retVal;
	}

	public short WI_GetFaultCodeAttributeCount(int hModule, short nCategoryID, short indent, short index, short nAttribIndex, out short pnAttribValueLen) {
		return GetFaultCodeAttributeCountProxy.Invoke(hModule, nCategoryID, indent, index, nAttribIndex, out pnAttribValueLen);
	}

	public short WI_GetFaultCodeAttributeIDByIndex(int hModule, int AttributeCount, long lVIN, short nModuleID, out short pnAttributeID) {
		return GetFaultCodeAttributeIDByIndexProxy.Invoke(hModule, AttributeCount, lVIN, nModuleID, out pnAttributeID);
	}

	/// <summary>
	/// safeValue is placed before lpsValue here, but after it in WI_GetFaultCodeAttributeValue
	/// below.
	/// </summary>
	public short WI_GetFaultCodeAttributeNameByIndex(int hModule, short nCategoryID, short nIndent, short nFaultIndex, short nAttributeIndex, short safeValue, StringBuilder lpsValue) {
		return GetFaultCodeAttributeNameByIndexProxy.Invoke(hModule, nCategoryID, nIndent, nFaultIndex, nAttributeIndex, safeValue, lpsValue);
	}

	public short WI_GetFaultCodeAttributeValue(int hModule, short nCategoryID, short nIndent, short nFaultIndex, short nAttributeIndex, short nValueLength, StringBuilder lpsValue, short safeValue) {
		return GetFaultCodeAttributeValueProxy.Invoke(hModule, nCategoryID, nIndent, nFaultIndex, nAttributeIndex, nValueLength, lpsValue, safeValue);
	}

	/// <summary>
	/// Uses two zeroed buffers: language text sized by nMinExtTextSize, an int, and additional data
	/// sized by nAdditionalDataSize, a short. Both are decoded and trimmed after the proxy returns.
	/// lVIN, bVinExt and nVariant come straight from the proxy's out values.
	/// </summary>
	public short WI_GetFaultCodeBinExtendedInfo(int hModule, short nCategoryID, short nIndent, short nFaultIndex, short nLanguage, DescriptionType descType, StringBuilder descBuffer, short iBufferSize, out string psDescLanguage, int nMinExtTextSize, out long lVIN, out int bVinExt, out int nVariant, out string sAddtnlData, short nAdditionalDataSize) {

		short retVal;
		byte[] array = new byte[nMinExtTextSize];
		byte[] array2 = new byte[nAdditionalDataSize];
		retVal = GetFaultCodeBinExtendedInfoProxy.Invoke(hModule, nCategoryID, nIndent, nFaultIndex, nLanguage, descType, descBuffer, iBufferSize, array, nMinExtTextSize, out lVIN, out bVinExt, out nVariant, array2, nAdditionalDataSize);
		psDescLanguage = Encoding.ASCII.GetString(array, 0, array.Length).Trim(new char[EmbeddedData.GetInt(3)]);
		// The additional data is decoded as ASCII text like the language string, so any byte above
		// 127 becomes '?'.
		sAddtnlData = Encoding.ASCII.GetString(array2, 0, array2.Length).Trim(new char[EmbeddedData.GetInt(3)]);

		return retVal;
	}

	/// <summary>
	/// The (int) cast below widens the short without changing its value, so a negative nMinTextSize
	/// still throws OverflowException at allocation.
	/// </summary>
	public short WI_GetFaultCodeBinInfo(int hModule, short nCategoryID, short nIndent, short nFaultIndex, short nLanguage, DescriptionType descType, StringBuilder lpFaultDescBuffer, short iBufferSize, out string psDescLanguage, short nMinTextSize, out long pqVIN) {

		short retVal;
		byte[] array2 = new byte[(int)nMinTextSize];
		retVal = GetFaultCodeBinInfoProxy.Invoke(hModule, nCategoryID, nIndent, nFaultIndex, nLanguage, descType, lpFaultDescBuffer, iBufferSize, array2, nMinTextSize, out pqVIN);
		psDescLanguage = Encoding.ASCII.GetString(array2, 0, array2.Length).Trim(new char[EmbeddedData.GetInt(3)]);
		return retVal;
	}

	public short WI_GetFaultCodeIndexByBinaryNumber(int nModule, short categoryID, short indent, short nCategoryFaultIndex, long VIN, out short pnFaultIndex) {
		return GetFaultCodeIndexByBinaryNumberProxy.Invoke(nModule, categoryID, indent, nCategoryFaultIndex, VIN, out pnFaultIndex);
	}

	/// <summary>
	/// Two codes come back: the method's short result and wErrCode, which the proxy assigns
	/// separately.
	/// </summary>
	public short WI_GetFaultCodeTips(int hModule, int nFaultTip, long lVIN, StringBuilder szNewTip, out short wErrCode) {
		return GetFaultCodeTipsProxy.Invoke(hModule, nFaultTip, lVIN, szNewTip, out wErrCode);
	}

	/// <summary>
	/// plGroupID is out and sits among the inputs. The buffer called structureAsByteList holds only
	/// the language text, decoded like the other BinInfo strings.
	/// </summary>
	public short WI_GetFaultGroupBinInfo(int hModule, short nCategoryID, short nIndent, short nGroupIndex, DescriptionType descType, out uint plGroupID, StringBuilder descBuffer, short iBufferSize, out string pDescLanguage, short szLanguage) {

		short retVal;
		byte[] structureAsByteList = new byte[(int)szLanguage];
		retVal = GetFaultGroupBinInfoProxy.Invoke(hModule, nCategoryID, nIndent, nGroupIndex, descType, out plGroupID, descBuffer, iBufferSize, structureAsByteList, szLanguage);
		pDescLanguage = Encoding.ASCII.GetString(structureAsByteList, 0, structureAsByteList.Length).Trim(new char[EmbeddedData.GetInt(3)]);

		return retVal;
	}

	public short WI_GetFaultGroupCount(int hModule, short nCategoryID, short nIndent, out short pnFaultGroupCount) {
		return GetFaultGroupCountProxy.Invoke(hModule, nCategoryID, nIndent, out pnFaultGroupCount);
	}

	public short WI_GetFaultGroupFaultCodeCount(int hModule, short nCategoryID, short nIndent, short nGroupIndex, out short pnFaultIndicesCount) {
		return GetFaultGroupFaultCodeCountProxy.Invoke(hModule, nCategoryID, nIndent, nGroupIndex, out pnFaultIndicesCount);
	}

	/// <summary>
	/// From here on, each method forwards to a numbered SingletonHolder type rather than a named
	/// proxy. The call shape stays the same: arguments pass through and the holder's status is
	/// returned.
	/// </summary>
	public short WI_GetFaultRelatedVDSIDs(int hModule, long lVIN, short nModuleID, uint[] pVDSIDs, out short pnCount) {
		return SingletonHolder001.Invoke(hModule, lVIN, nModuleID, pVDSIDs, out pnCount);
	}

	/// <summary>
	/// All three outputs are out, so none of the caller's starting values reach the holder.
	/// </summary>
	public short WI_GetIndexValuesForFaultGroupByID(int hModule, uint groupID, out short CategoryID, out short indent, out short pnGroupIndex) {
		return SingletonHolder002.Invoke(hModule, groupID, out CategoryID, out indent, out pnGroupIndex);
	}

	public short WI_GetInstalledModulesCount(out short pnInstalledMods) {
		return SingletonHolder003.Invoke(out pnInstalledMods);
	}

	/// <summary>
	/// Unlike WI_GetExtendedModuleDefinitionByIndex, the seven value outputs here are ref rather
	/// than out. Callers must initialise them, and the holder sees their starting values.
	/// </summary>
	public short WI_GetModuleDefinitionByIndex(short lwIndex, ref short pnModuleID, ref int hModule, StringBuilder szModuleDesc, short nBufferSize, ref byte pbyDataLinesMask, ref byte pbyVersionMinor, ref RegistrationStatus pByIsRegistered, ref short pnMaskNumber, ref short pnModDataSize) {
		return SingletonHolder004.Invoke(lwIndex, ref pnModuleID, ref hModule, szModuleDesc, nBufferSize, ref pbyDataLinesMask, ref pbyVersionMinor, ref pByIsRegistered, ref pnMaskNumber, ref pnModDataSize);
	}

	public short WI_GetPIDForVDSID(int hModule, uint VDSID, out uint PID) {
		return SingletonHolder005.Invoke(hModule, VDSID, out PID);
	}

	/// <summary>
	/// This overload has no timestamp. The version below adds pnStoreTimeStamp and goes to
	/// SingletonHolder007 instead of SingletonHolder006.
	/// </summary>
	public short WI_GetReceivedFaultCode(int hModule, short nFaultIndex, out uint pnFaultCode, out long plVIN, out uint pnVariant, out bool pVinExt) {
		return SingletonHolder006.Invoke(hModule, nFaultIndex, out pnFaultCode, out plVIN, out pnVariant, out pVinExt);
	}

	public short WI_GetReceivedFaultCode(int hModule, short nFaultIndex, out uint pnFaultCode, out long plVIN, out uint pnVariant, out bool pVinExt, out int pnStoreTimeStamp) {
		return SingletonHolder007.Invoke(hModule, nFaultIndex, out pnFaultCode, out plVIN, out pnVariant, out pVinExt, out pnStoreTimeStamp);
	}

	public short WI_GetReceivedFaultCodeCount(int hModule, out short pnNumCodes) {
		return SingletonHolder008.Invoke(hModule, out pnNumCodes);
	}

	/// <summary>
	/// Narrows the count to one FaultType. The matching WI_GetReceivedFaultCodeEx overloads index
	/// within that same type.
	/// </summary>
	public short WI_GetReceivedFaultCodeCountEx(int hModule, FaultType ce_fault_event_type, out short pnNumCodes) {
		return SingletonHolder009.Invoke(hModule, ce_fault_event_type, out pnNumCodes);
	}

	public short WI_GetReceivedFaultCodeEx(int hModule, FaultType ce_fault_event_type, short nFaultIndex, out uint pnFaultCode, out long plVIN, out uint pnVariant, out bool pVinExt) {
		return SingletonHolder010.Invoke(hModule, ce_fault_event_type, nFaultIndex, out pnFaultCode, out plVIN, out pnVariant, out pVinExt);
	}

	public short WI_GetReceivedFaultCodeEx(int hModule, FaultType ce_fault_event_type, short nFaultIndex, out uint pnFaultCode, out long plVIN,
												out uint pnVariant, out bool pVinExt, out int pnStoreTimeStamp)
	{
		return SingletonHolder011.Invoke(hModule, ce_fault_event_type, nFaultIndex, out pnFaultCode, out plVIN, out pnVariant, out pVinExt, out pnStoreTimeStamp);
	}

	/// <summary>
	/// This is one of four scaled-attribute overloads, looked up by ID or by name, with or without
	/// nLangCode. Each overload goes to its own holder.
	/// </summary>
	public short WI_GetScaledAttributeByID(int hModule, int nValueAttribe, long lVIN, DescriptionType ce_desc_key, int pnAttributeID, StringBuilder lpAttributeValue) {
		return SingletonHolder012.Invoke(hModule, nValueAttribe, lVIN, ce_desc_key, pnAttributeID, lpAttributeValue);
	}

	public short WI_GetScaledAttributeByID(int hModule, int nValueAttribe, long lVIN, DescriptionType ce_desc_key, int pnAttributeID, StringBuilder lpAttributeValue, int nLangCode) {
		return SingletonHolder013.Invoke(hModule, nValueAttribe, lVIN, ce_desc_key, pnAttributeID, lpAttributeValue, nLangCode);
	}

	public short WI_GetScaledAttributeByName(int hModule, int nValueAttribe, long lVIN, DescriptionType ce_desc_key, string pnAttributeName, StringBuilder lpAttributeValue) {
		return SingletonHolder014.Invoke(hModule, nValueAttribe, lVIN, ce_desc_key, pnAttributeName, lpAttributeValue);
	}

	public short WI_GetScaledAttributeByName(int hModule, int nValueAttribe, long lVIN, DescriptionType ce_desc_key, string pnAttributeName, StringBuilder lpAttributeValue, int nLangCode) {
		return SingletonHolder015.Invoke(hModule, nValueAttribe, lVIN, ce_desc_key, pnAttributeName, lpAttributeValue, nLangCode);
	}

	/// <summary>
	/// lwParentIndex selects the parent entry and lwIndex the child within it. The count for that
	/// parent comes from WI_GetSuiteSubModulesCount below.
	/// </summary>
	public short WI_GetSuiteSubModuleDefinitionByIndex(short lwParentIndex, short lwIndex, out int hModule, StringBuilder szModuleDesc, short nBufferSize, out byte pbyDataLinesMask, out byte pbyVersionMinor, out byte pbyVendorMajor, out byte pbyVendorMinor) {
		return SingletonHolder016.Invoke(lwParentIndex, lwIndex, out hModule, szModuleDesc, nBufferSize, out pbyDataLinesMask, out pbyVersionMinor, out pbyVendorMajor, out pbyVendorMinor);
	}

	public short WI_GetSuiteSubModulesCount(short lwParentIndex, out short pnChildModules) {
		return SingletonHolder017.Invoke(lwParentIndex, out pnChildModules);
	}

	/// <summary>
	/// pbyServerProtocolVersion is a raw IntPtr forwarded as it is; nothing here allocates, reads
	/// or frees what it points to. The other outputs are ref.
	/// </summary>
	public short WI_GetSystemBundleInfo(ref short pnSystemBundleType, ref byte pbyExtBundleMajor, ref byte pbyExtBundleMinor, ref byte pbyExtBundleSubMinor, ref byte pbyExtBundleBuild, IntPtr pbyServerProtocolVersion) {
		return SingletonHolder018.Invoke(ref pnSystemBundleType, ref pbyExtBundleMajor, ref pbyExtBundleMinor, ref pbyExtBundleSubMinor, ref pbyExtBundleBuild, pbyServerProtocolVersion);

	}

	/// <summary>
	/// ndatapinSamples is forwarded next to VDSIDs, and pnNumSamples comes back out.
	/// </summary>
	public short WI_GetVDSIDsForPID(int hModule, uint PID, short ndatapinSamples, uint[] VDSIDs, out short pnNumSamples) {
		return SingletonHolder019.Invoke(hModule, PID, ndatapinSamples, VDSIDs, out pnNumSamples);
	}

	/// <summary>
	/// Uses the same zeroed-buffer and trim scheme as the other BinInfo getters, sized by
	/// szLanguage.
	/// </summary>
	public short WI_GetVehicleBinInfo(int hModule, short nIndent, DescriptionType descType, StringBuilder descBuffer, short iBufferSize, out string pDescLanguage, short szLanguage) {

		short retVal;
		byte[] array = new byte[(int)szLanguage];
		retVal = SingletonHolder020.Invoke(hModule, nIndent, descType, descBuffer, iBufferSize, array, szLanguage);
		pDescLanguage = Encoding.ASCII.GetString(array, 0, array.Length).Trim(new char[EmbeddedData.GetInt(3)]);

		return retVal;
	}

	public short WI_GetVehicleCount(int hModule, out short pnCategoryCount) {
		return SingletonHolder021.Invoke(hModule, out pnCategoryCount);
	}

	public short WI_IncrementUsageCount(int hModule) {
		return SingletonHolder022.Invoke(hModule);
	}

	public short WI_LoadResourceString(int hModule, int hModRessource, DescriptionType ceBinaryDesc, StringBuilder lpsRessourceString, short nMaxLength) {
		return SingletonHolder023.Invoke(hModule, hModRessource, ceBinaryDesc, lpsRessourceString, nMaxLength);
	}

	/// <summary>
	/// Takes only the module handle; any fault codes are then read through the received-fault-code
	/// methods above.
	/// </summary>
	public short WI_RetrieveFaultCodes(int hModule) {
		return SingletonHolder024.Invoke(hModule);
	}

	public short WI_SetAbort(int hModule, bool bAbortFlag) {
		return SingletonHolder025.Invoke(hModule, bAbortFlag);
	}

	public short WI_SetAllFaultsCleared(int hModule) {
		return SingletonHolder026.Invoke(hModule);
	}

	/// <summary>
	/// The Set...CallBack methods take a delegate and forward it without storing it. This class
	/// keeps no reference to fp, so anything that must keep the delegate alive has to hold it
	/// elsewhere.
	/// </summary>
	public short WI_SetConnectionStatusCallBack(ConnectionStatusCallback fp) {
		return SingletonHolder027.Invoke(fp);
	}

	public short WI_SetDataInputMsgCallBack(DataInputMsgCallback fp) {
		return SingletonHolder028.Invoke(fp);
	}

	public short WI_SetDatapointCallBack(DatapointCallback fp) {
		return SingletonHolder029.Invoke(fp);
	}

	public short WI_SetDeviceInfo(string pXSIDevice) {
		return SingletonHolder030.Invoke(pXSIDevice);
	}

	/// <summary>
	/// lmdNotify is out and comes back alongside the status. bSIMmd has no MarshalAs attribute
	/// here.
	/// </summary>
	public short WI_SetDPNotify(int hModule, uint nDataPointID, NotificationType NEvent, bool bSIMmd, out int lmdNotify) {
		return SingletonHolder031.Invoke(hModule, nDataPointID, NEvent, bSIMmd, out lmdNotify);
	}

	/// <summary>
	/// lwCount is passed separately from nDataPointIDs.Length, as in WI_ClearDPNotifyEx.
	/// </summary>
	public short WI_SetDPNotifyEx(int hModule, uint[] nDataPointIDs, short lwCount, NotificationType NEvent, bool bSIMmd) {
		return SingletonHolder032.Invoke(hModule, nDataPointIDs, lwCount, NEvent, bSIMmd);
	}

	public short WI_SetDPNotifyWithReasonCallBack(DatapointWithReasonCallback fp) {
		return SingletonHolder033.Invoke(fp);
	}

	public short WI_SetFaultCodeCallBack(FaultCodeCallback fp) {
		return SingletonHolder034.Invoke(fp);
	}

	public short WI_SetFaultGroupCleared(int hModule, uint groupID) {
		return SingletonHolder035.Invoke(hModule, groupID);
	}

	public short WI_SetFaultInfoCallBack(FaultInfoCallback fp) {
		return SingletonHolder036.Invoke(fp);
	}

	/// <summary>
	/// Mirrors WI_SetDPNotify but is keyed by fault group ID rather than data point ID.
	/// </summary>
	public short WI_SetFaultNotify(int hModule, uint nGroupID, NotificationType NEvent, bool bSIMmd, out int lmdNotify) {
		return SingletonHolder037.Invoke(hModule, nGroupID, NEvent, bSIMmd, out lmdNotify);
	}

	public short WI_SetGaugeMsgCallBack(GaugeMsgCallback fp) {
		return SingletonHolder038.Invoke(fp);
	}

	public short WI_SetGeneralMsgCallBack(GeneralMsgCallback fp) {
		return SingletonHolder039.Invoke(fp);
	}

	public short WI_SetGenericDataInputMsgCallBack(GenericDataInputMsgCallback fp) {
		return SingletonHolder040.Invoke(fp);
	}

	public short WI_SetGenericMsgCallBack(GenericMsgCallback fp) {
		return SingletonHolder041.Invoke(fp);
	}

	public short WI_SetHeartBeatStatusCallBack(HeartbeatCallback fp) {
		return SingletonHolder042.Invoke(fp);
	}

	public short WI_SetModNotify(int hModule) {
		return SingletonHolder043.Invoke(hModule);
	}

	/// <summary>
	/// callbackContext is an object forwarded with the delegate, and the adapter does not inspect
	/// it.
	/// </summary>
	public short WI_SetNotifyHandler(NotifyCallback callbackout, object callbackContext) {
		return SingletonHolder044.Invoke(callbackout, callbackContext);
	}

	public short WI_SetPlaybackStatusCallBack(PlaybackStatusCallback fp) {
		return SingletonHolder045.Invoke(fp);
	}

	public short WI_SetRecordingCompleteCallBack(RecordingCompleteCallback fp) {
		return SingletonHolder046.Invoke(fp);
	}

	/// <summary>
	/// The setter takes plain values, while WI_GetSystemBundleInfo reads the same fields back
	/// through ref parameters.
	/// </summary>
	public short WI_SetSystemBundleInfo(short lwSystemBundleType, byte byExtBundleMajor, byte byExtBundleMinor, byte byExtBundleSubMinor, byte byExtBundleBuild) {
		return SingletonHolder047.Invoke(lwSystemBundleType, byExtBundleMajor, byExtBundleMinor, byExtBundleSubMinor, byExtBundleBuild);
	}

	/// <summary>
	/// bEnable and bSIMmd carry the four-byte MarshalAs(UnmanagedType.Bool) form, while bSIMmd in
	/// WI_SetDPNotifyEx carries no attribute.
	/// </summary>
	public short WI_SubscribeForDPNotifications(int hModule, uint[] nDataPointIDs, short lwCount, NotificationType NEvent, [MarshalAs(UnmanagedType.Bool)] bool bEnable, [MarshalAs(UnmanagedType.Bool)] bool bSIMmd) {
		return SingletonHolder048.Invoke(hModule, nDataPointIDs, lwCount, NEvent, bEnable, bSIMmd);
	}

	/// <summary>
	/// All three power values are out and are assigned by the holder.
	/// </summary>
	public short WI_GetCurrentPowerState(out PowerSource onAc, out BatteryStatus enBatteryStatus, out uint BatteryLife) {
		return SingletonHolder049.Invoke(out onAc, out enBatteryStatus, out BatteryLife);
	}

	/// <summary>
	/// pn_notification_id has the same short type as the id WI_UnsubscribePowerNotifications takes.
	/// vp_param is a ref IntPtr, so the pointer value can be replaced on return.
	/// </summary>
	public short WI_SubscribePowerNotifications(out short pn_notification_id, PowerNotificationCallback fp, ref IntPtr vp_param) {
		return SingletonHolder050.Invoke(out pn_notification_id, fp, ref vp_param);
	}

	public short WI_UnsubscribePowerNotifications(short nNotification_id) {
		return SingletonHolder051.Invoke(nNotification_id);
	}

	/// <summary>
	/// nOldSession goes in and pnNewSession comes out, so the old and new session ids are separate
	/// values.
	/// </summary>
	public short WI_RecordStartSession(short lwResult, int nOldSession, out int pnNewSession) {
		return SingletonHolder052.Invoke(lwResult, nOldSession, out pnNewSession);
	}

	/// <summary>
	/// This overload takes a session id. The one below takes an XvdsTime start instead, and each
	/// goes to its own holder.
	/// </summary>
	public short WI_RecordStart(int hModule, int nSession, bool StartPaused) {
		return SingletonHolder053.Invoke(hModule, nSession, StartPaused);
	}

	public short WI_RecordStart(int hModule, XvdsTime StartTime, bool StartPaused) {
		return SingletonHolder054.Invoke(hModule, StartTime, StartPaused);
	}

	public short WI_RecordStop(int hModule) {
		return SingletonHolder055.Invoke(hModule);
	}

	/// <summary>
	/// Name is forwarded as given, with no check for null or emptiness.
	/// </summary>
	public short WI_RecordEndSession(int hModule, string Name) {
		return SingletonHolder056.Invoke(hModule, Name);
	}

	public short WI_RecordUpdateSession(int hModule, int nSession, short lwResult) {
		return SingletonHolder057.Invoke(hModule, nSession, lwResult);
	}

	public short WI_RecordBookMark(int hModule, short enableBookmarks) {
		return SingletonHolder058.Invoke(hModule, enableBookmarks);
	}

	/// <summary>
	/// Both file names go in, and pnTotalTime and ppSession come back out. ppSession has the same
	/// int type that WI_PlaybackEndSession takes.
	/// </summary>
	public short WI_PlaybackStartSession(string sSessionFileName, string sSaveAsName, out int pnTotalTime, out int ppSession) {
		return SingletonHolder059.Invoke(sSessionFileName, sSaveAsName, out pnTotalTime, out ppSession);
	}

	public short WI_PlaybackGetModuleCount(int hModule, out short lwModules) {
		return SingletonHolder060.Invoke(hModule, out lwModules);
	}

	/// <summary>
	/// sModuleInfo is a ref struct, so the caller's value is visible to the holder and may be
	/// overwritten.
	/// </summary>
	public short WI_PlaybackGetModuleInfo(int hModule, short lwModuleIndex, ref XvdsPlaybackModuleInfo sModuleInfo) {
		return SingletonHolder061.Invoke(hModule, lwModuleIndex, ref sModuleInfo);
	}

	public short WI_PlaybackEndSession(int phSession) {
		return SingletonHolder062.Invoke(phSession);
	}

	public short WI_PlaybackPlay(int hModule) {
		return SingletonHolder063.Invoke(hModule);
	}

	public short WI_PlaybackPause(int hModule) {
		return SingletonHolder064.Invoke(hModule);
	}

	/// <summary>
	/// nStepMs is a signed int and is forwarded without a range check.
	/// </summary>
	public short WI_PlaybackStep(int hModule, int nStepMs) {
		return SingletonHolder065.Invoke(hModule, nStepMs);
	}

	public short WI_PlaybackStop(int hModule) {
		return SingletonHolder066.Invoke(hModule);
	}

	public short WI_PlaybackLoop(int hModule, bool bLoop) {
		return SingletonHolder067.Invoke(hModule, bLoop);
	}

	/// <summary>
	/// ulIntervalMs is unsigned, so a negative interval cannot be expressed.
	/// </summary>
	public short WI_PlaybackSetNotify(int hModule, uint ulIntervalMs) {
		return SingletonHolder068.Invoke(hModule, ulIntervalMs);
	}

	public short WI_PlaybackSetDelayMultiplier(int hModule, DelayMultiplier lwDelayMultiplier) {
		return SingletonHolder069.Invoke(hModule, lwDelayMultiplier);
	}

	public short WI_PlaybackGetBookMarkCount(int hModule, out short lwBookmarks) {
		return SingletonHolder070.Invoke(hModule, out lwBookmarks);
	}

	public short WI_PlaybackGetBookMarkInfo(int hModule, short lwBookmarkIndex, out short plwBookmarkType, out int pnBookmarkTime) {
		return SingletonHolder071.Invoke(hModule, lwBookmarkIndex, out plwBookmarkType, out pnBookmarkTime);
	}

	public short WI_IsSnapshotDataAvailable(int hModule, int SessionId, SnapshotType SnapType) {
		return SingletonHolder072.Invoke(hModule, SessionId, SnapType);
	}

	public short WI_SnapshotCreateFile(int hModule, int SessionId, SnapshotType SnapType) {
		return SingletonHolder073.Invoke(hModule, SessionId, SnapType);
	}

	public short WI_SnapshotGetDataFromController(int hModule, int SessionId) {
		return SingletonHolder074.Invoke(hModule, SessionId);
	}

	/// <summary>
	/// SnapVDSIDs is an out int[] supplied by the holder, with its count in lwSnapVDSIDCount.
	/// </summary>
	public short WI_SnapshotGetVDSIDs(int hModule, int SessionId, SnapshotType SnapType, out int[] SnapVDSIDs, out short lwSnapVDSIDCount) {
		return SingletonHolder075.Invoke(hModule, SessionId, SnapType, out SnapVDSIDs, out lwSnapVDSIDCount);
	}

	/// <summary>
	/// lwStatus is ref, so the caller's status goes in and the holder's value replaces it.
	/// </summary>
	public short WI_SnapshotPlayback(int hModule, int SessionId, SnapshotCommand snapCmd, ref short lwStatus) {
		return SingletonHolder076.Invoke(hModule, SessionId, snapCmd, ref lwStatus);
	}

	public short WI_ExportRecordingPkg(string SourceSession, string DestSession, ExportFormat ExportOption) {
		return SingletonHolder077.Invoke(SourceSession, DestSession, ExportOption);
	}

	/// <summary>
	/// The caller's array object is handed on, and pnLogAuthorAryLen comes back out; the array's
	/// Length is not passed.
	/// </summary>
	public short WI_GetLoggedAuthors(LogAuthor[] pnLogAuthorsAry, out int pnLogAuthorAryLen) {
		return SingletonHolder078.Invoke(pnLogAuthorsAry, out pnLogAuthorAryLen);
	}

	/// <summary>
	/// nLogAuthorAryLen is forwarded separately from pnLogAuthorsAry.Length.
	/// </summary>
	public short WI_SetLoggedAuthors(LogAuthor[] pnLogAuthorsAry, int nLogAuthorAryLen) {
		return SingletonHolder079.Invoke(pnLogAuthorsAry, nLogAuthorAryLen);
	}

	public short WI_GetCurrentFileName(StringBuilder lpszFileName, out int pnFileNameLen) {
		return SingletonHolder080.Invoke(lpszFileName, out pnFileNameLen);
	}

	/// <summary>
	/// nActiveAuthorFilter is a plain int and nLogFileOptions a LogFileOptions value, and both pass
	/// through as given.
	/// </summary>
	public short WI_StartSingleFileLogging(string lpszFileName, int nActiveAuthorFilter, LogFileOptions nLogFileOptions) {
		return SingletonHolder081.Invoke(lpszFileName, nActiveAuthorFilter, nLogFileOptions);
	}

	public short WI_StopSingleFileLogging() {
		return SingletonHolder082.Invoke();
	}

	/// <summary>
	/// Severity, entry options and author are forwarded together with the message text.
	/// </summary>
	public short WI_WriteMsgToLog(int hModule, LogSeverity nSeverity, LogEntryOptions nLogEntryOptions, LogAuthor nLogAuthor, string lpszMessage) {
		return SingletonHolder083.Invoke(hModule, nSeverity, nLogEntryOptions, nLogAuthor, lpszMessage);
	}
}
