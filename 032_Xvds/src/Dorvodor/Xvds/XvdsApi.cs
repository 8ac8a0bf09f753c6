/*
 * Adapts the IDeviceApi interface onto the static XvdsApiWin layer. Every method hands its
 * arguments to the XvdsApiWin method of the same name and returns that method's short status code
 * unchanged, without checking it. Most members are straight pass-throughs. A few do marshaling
 * work in managed code: they allocate byte buffers, let XvdsApiWin fill them, and then turn the
 * bytes into AutoIdItem objects or NUL-trimmed UTF-8 strings. The class has no fields, so module
 * handles, cookies and session handles come back through out parameters, are held only by the
 * caller, and reach later calls exactly as the caller passes them.
 */
namespace Dorvodor.Xvds
{
  using System;
  using System.Linq;
  using System.Runtime.InteropServices;
  using System.Text;

  /// <summary>
  /// Holds no instance state, so every instance forwards to the same static XvdsApiWin members and
  /// shares whatever state lives there. No method inspects the returned status. After a failure,
  /// the out and ref values, and any objects or strings converted below, are whatever the callee
  /// and the conversion produced.
  /// </summary>
  internal class XvdsApi : IDeviceApi
  {
    /// <summary>
    /// Addresses is the caller's preallocated array and AddressLength travels by reference. The
    /// caller sets AddressLength before the call and reads back the value XvdsApiWin leaves in it;
    /// this wrapper never compares that value with Addresses.Length.
    /// </summary>
    public short WI_AutoIDGetAddressesForModuleID(short ModuleID, Protocol Protocol, short[] Addresses, ref short AddressLength)
    {
      return XvdsApiWin.WI_AutoIDGetAddressesForModuleID(ModuleID, Protocol, Addresses, ref AddressLength);
    }

    /// <summary>
    /// XvdsApiWin takes the name length as an int, while this interface offers a long. In the
    /// default unchecked context the explicit cast keeps only the low 32 bits, so only lengths
    /// within int range arrive intact: 4294967396 (2^32 + 100) would arrive as 100.
    /// </summary>
    public short WI_AutoIDGetEcuName(short protocol, int ecuId, bool getShortVersion, StringBuilder appDescription, long symbolicNameLength)
    {
      return XvdsApiWin.WI_AutoIDGetEcuName(protocol, ecuId, getShortVersion, appDescription, (int)symbolicNameLength);
    }

    /// <summary>
    /// Receives secondary-module records as one flat byte block and splits it into AutoIdItem
    /// objects. The length of the caller's AutoIdItems array sets the capacity, because it decides
    /// how many fixed-size records the block can hold. XvdsApiWin sees only the block and the ref
    /// count, and the count it writes back drives the split.
    /// </summary>
    public short WI_AutoIDGetSecondaryModulesForModuleID(short ModuleID, AutoIdItem[] AutoIdItems, ref short AutoIdItemsLength)
    {
      // Each record is 3176 bytes, the same size WI_GetAutoIDListItemInfo allocates for one item.
      // An array of 4 items yields a 12704-byte block, and an empty array yields a zero-length
      // block.
      byte[] AutoId = new byte[3176 * AutoIdItems.Length];
      // AutoIdItemsLength goes by reference; its value after this call is the number of records
      // the loop below unpacks, not the number the caller passed in.
      short Error = XvdsApiWin.WI_AutoIDGetSecondaryModulesForModuleID(ModuleID, AutoId, ref AutoIdItemsLength);
      // The loop trusts that count and runs whether or not Error signals failure. It does nothing
      // for zero or a negative count. A count above AutoIdItems.Length cannot be stored and makes
      // the method throw instead of returning the status. Slots at or beyond the count keep their
      // earlier contents.
      for (int i = 0; i < AutoIdItemsLength; i++)
      {
        // For i = 2, Skip(6352).Take(3176) copies bytes 6352 through 9527 into a new array, so
        // each AutoIdItem gets its own 3176 bytes rather than a view of the shared block.
        AutoIdItems[i] = new AutoIdItem(AutoId.Skip(3176 * i).Take(3176).ToArray());
      }

      return Error;
    }

    /// <summary>
    /// vin and vinBufferLength are passed separately, and nothing here ties the number to the
    /// builder's capacity, so the caller sizes both together. isValid is ref, so it must be
    /// assigned before the call.
    /// </summary>
    public short WI_AutoIDGetVehicleVinInfo(StringBuilder vin, short vinBufferLength, ref bool isValid)
    {
      return XvdsApiWin.WI_AutoIDGetVehicleVinInfo(vin, vinBufferLength, ref isValid);
    }

    public short WI_GetAutoIDListCount(out short Count)
    {
      return XvdsApiWin.WI_GetAutoIDListCount(out Count);
    }

    /// <summary>
    /// Reads one record into a fresh 3176-byte buffer and wraps it. The AutoIdItem is built
    /// whatever Error says, so after a failure it is made from whatever the buffer holds: all zero
    /// bytes where XvdsApiWin wrote none.
    /// </summary>
    public short WI_GetAutoIDListItemInfo(short Index, out AutoIdItem Item)
    {
      byte[] txItem = new byte[3176];
      short Error = XvdsApiWin.WI_GetAutoIDListItemInfo(Index, txItem);
      Item = new AutoIdItem(txItem);

      return Error;
    }

    public short WI_RefreshAutoIDList(AutoIdScanMode scanMode)
    {
      return XvdsApiWin.WI_RefreshAutoIDList(scanMode);
    }

    /// <summary>
    /// No flag here records whether WI_Initialize succeeded. Calls made before it or after
    /// WI_Destroy reach XvdsApiWin just the same, and whatever they return comes from there.
    /// </summary>
    public short WI_Initialize(string Transport, string Language)
    {
      return XvdsApiWin.WI_Initialize(Transport, Language);
    }

    public short WI_Destroy()
    {
      return XvdsApiWin.WI_Destroy();
    }

    public short WI_UnregisterModule(int ModHandle)
    {
      return XvdsApiWin.WI_UnregisterModule(ModHandle);
    }

    public short WI_UnregisterModules()
    {
      return XvdsApiWin.WI_UnregisterModules();
    }

    /// <summary>
    /// The handle written to ModHandle is not kept here. Every later method with a ModHandle,
    /// Context or lModHandle parameter forwards whatever int the caller supplies, so the caller
    /// must hold on to the handle it means to use.
    /// </summary>
    public short WI_RegisterModule(out int ModHandle, int Index, string Language, string FileName)
    {
      return XvdsApiWin.WI_RegisterModule(out ModHandle, Index, Language, FileName);
    }

    public short WI_RegisterModuleEx(out int ModHandle, int ModuleID, string Language, string BinFileName, string RP1210Name)
    {
      return XvdsApiWin.WI_RegisterModuleEx(out ModHandle, ModuleID, Language, BinFileName, RP1210Name);
    }

    /// <summary>
    /// pModuleInfo is forwarded as the caller's array with no length argument, so its layout and
    /// size are settled between the caller and XvdsApiWin.
    /// </summary>
    public short WI_RegisterWithModuleInfo(out int ModHandle, int Index, string Language, string RP1210Name, byte[] pModuleInfo)
    {
      return XvdsApiWin.WI_RegisterWithModuleInfo(out ModHandle, Index, Language, RP1210Name, pModuleInfo);
    }

    public short WI_GetNumModules(out int NumModules)
    {
      return XvdsApiWin.WI_GetNumModules(out NumModules);
    }

    /// <summary>
    /// Like most text outputs in this class, ModName is a StringBuilder filled by the callee, with
    /// its size given in a separate argument. The wrapper does not check that ModNameBufferSize
    /// matches the builder's capacity.
    /// </summary>
    public short WI_GetModuleName(int Index, StringBuilder ModName, int ModNameBufferSize, out int ModuleID)
    {
      return XvdsApiWin.WI_GetModuleName(Index, ModName, ModNameBufferSize, out ModuleID);
    }

    public short WI_ShutdownServer(int Code)
    {
      return XvdsApiWin.WI_ShutdownServer(Code);
    }

    /// <summary>
    /// ReturnValue is sized by a uint here, while most other text buffers use a short or int size;
    /// the value is forwarded without conversion.
    /// </summary>
    public short WI_GetProfileString(int ModHandle, string SectionName, string KeyName, string DefaultValue, StringBuilder ReturnValue, uint Size)
    {
      return XvdsApiWin.WI_GetProfileString(ModHandle, SectionName, KeyName, DefaultValue, ReturnValue, Size);
    }

    public short WI_SetProfileString(int ModHandle, string SectionName, string KeyName, string Value, out int KeySet)
    {
      return XvdsApiWin.WI_SetProfileString(ModHandle, SectionName, KeyName, Value, out KeySet);
    }

    public short WI_SetEnumType(int ModHandle, short EnumType)
    {
      return XvdsApiWin.WI_SetEnumType(ModHandle, EnumType);
    }

    public short WI_ChangeUnit(int ModHandle, UnitType Unit)
    {
      return XvdsApiWin.WI_ChangeUnit(ModHandle, Unit);
    }

    public short WI_SendUIMsgResp(int ModHandle, short Selection, string Data)
    {
      return XvdsApiWin.WI_SendUIMsgResp(ModHandle, Selection, Data);
    }

    /// <summary>
    /// Length is passed by reference: the caller sets it before the call and reads the value
    /// XvdsApiWin leaves in it afterwards.
    /// </summary>
    public short WI_GetRP1210Implementations(StringBuilder RP1210Implementations, ref short Length)
    {
      return XvdsApiWin.WI_GetRP1210Implementations(RP1210Implementations, ref Length);
    }

    /// <summary>
    /// Unlike WI_GetModuleNameFromHandle, no size accompanies RP1210ImplName, so nothing in this
    /// call states how much text the builder is meant to hold.
    /// </summary>
    public short WI_GetModuleRP1210Implementation(int ModHandle, StringBuilder RP1210ImplName)
    {
      return XvdsApiWin.WI_GetModuleRP1210Implementation(ModHandle, RP1210ImplName);
    }

    public short WI_GetModIndexFromDLLName(string DllName, out int ModIndex)
    {
      return XvdsApiWin.WI_GetModIndexFromDLLName(DllName, out ModIndex);
    }

    public short WI_SetDefaultVehicleAdapter(short Adapter)
    {
      return XvdsApiWin.WI_SetDefaultVehicleAdapter(Adapter);
    }

    public short WI_GetDefaultVehicleAdapter(out short Adapter)
    {
      return XvdsApiWin.WI_GetDefaultVehicleAdapter(out Adapter);
    }

    public short WI_SetDefaultBus(short Bus)
    {
      return XvdsApiWin.WI_SetDefaultBus(Bus);
    }

    public short WI_GetDefaultBus(out short Bus)
    {
      return XvdsApiWin.WI_GetDefaultBus(out Bus);
    }

    public short WI_GetDefaultRPAppProtocol(string AppName, StringBuilder Protocol)
    {
      return XvdsApiWin.WI_GetDefaultRPAppProtocol(AppName, Protocol);
    }

    public short WI_GetModuleNameFromHandle(int ModHandle, StringBuilder ModName, int ModNameSize)
    {
      return XvdsApiWin.WI_GetModuleNameFromHandle(ModHandle, ModName, ModNameSize);
    }

    public short WI_GetFaultNotifySupport(int ModHandle, out FaultNotifySupport SupportStatus)
    {
      return XvdsApiWin.WI_GetFaultNotifySupport(ModHandle, out SupportStatus);
    }

    public short WI_CategorySelectionNotify(int ModHandle, string CategoryName)
    {
      return XvdsApiWin.WI_CategorySelectionNotify(ModHandle, CategoryName);
    }

    /// <summary>
    /// The text buffer IOParam and the raw buffer IOParamRaw each travel with a ref size, so each
    /// size goes in with the caller's value and comes back with the callee's. Result is ref as
    /// well, so it must be assigned before the call.
    /// </summary>
    public short WI_RunVehicleAppCommand(int ModHandle, VehicleAppCommand Command, StringBuilder IOParam, ref short IOParamBufSize, byte[] IOParamRaw, ref short IOParamRawBufSize, ref int Result)
    {
      return XvdsApiWin.WI_RunVehicleAppCommand(ModHandle, Command, IOParam, ref IOParamBufSize, IOParamRaw, ref IOParamRawBufSize, ref Result);
    }

    public short WI_GetLanguage(int ModHandle, StringBuilder Language, short MaxLen)
    {
      return XvdsApiWin.WI_GetLanguage(ModHandle, Language, MaxLen);
    }

    /// <summary>
    /// Each array goes with its own count: adwUdisIn with dwUdisInCount, and adwVdsIdsOut with the
    /// ref dwVdsIdsOutCount. The wrapper keeps no link between an array and its count, so a count
    /// larger than its array is passed along unchanged.
    /// </summary>
    public short WI_GetVdsIdsFromUdiList(int lModHandle, int[] adwUdisIn, uint dwUdisInCount, uint[] adwVdsIdsOut, ref uint dwVdsIdsOutCount)
    {
      return XvdsApiWin.WI_GetVdsIdsFromUdiList(lModHandle, adwUdisIn, dwUdisInCount, adwVdsIdsOut, ref dwVdsIdsOutCount);
    }

    public short WI_GetApplicationDesc(int ModHandle, StringBuilder ApplicationDesc, short DescrLen, DescriptionType TextType)
    {
      return XvdsApiWin.WI_GetApplicationDesc(ModHandle, ApplicationDesc, DescrLen, TextType);
    }

    /// <summary>
    /// The MarshalAs attributes on this managed method only add metadata. An ordinary managed call
    /// ignores them, so they do not change how Visible and Enabled move between this wrapper and
    /// XvdsApiWin.
    /// </summary>
    public short WI_GetDPStatus(int ModHandle, uint VdsId, [MarshalAs(UnmanagedType.Bool)] out bool Visible, [MarshalAs(UnmanagedType.Bool)] out bool Enabled)
    {
      return XvdsApiWin.WI_GetDPStatus(ModHandle, VdsId, out Visible, out Enabled);
    }

    /// <summary>
    /// nBuffSize is out rather than ref, so no capacity can be read from it on the way in; Value
    /// goes with whatever capacity the caller gave it.
    /// </summary>
    public short WI_GetDictionaryValue(string Key, System.Text.StringBuilder Value, out short nBuffSize)
    {
      return XvdsApiWin.WI_GetDictionaryValue(Key, Value, out nBuffSize);
    }

    public short WI_SetDictionaryValue(string Key, string Value)
    {
      return XvdsApiWin.WI_SetDictionaryValue(Key, Value);
    }

    /// <summary>
    /// WI_ClearAllCallbacks and the Clear...CallBack methods that follow each forward a single call
    /// with no arguments. This class holds no callbacks, so there is nothing in managed code here
    /// to release.
    /// </summary>
    public short WI_ClearAllCallbacks()
    {
      return XvdsApiWin.WI_ClearAllCallbacks();
    }

    public short WI_ClearConnectionStatusCallBack()
    {
      return XvdsApiWin.WI_ClearConnectionStatusCallBack();
    }

    public short WI_ClearControllerFaultCode(int ModHandle, uint GroupID, long BinNumber, int Key)
    {
      return XvdsApiWin.WI_ClearControllerFaultCode(ModHandle, GroupID, BinNumber, Key);
    }

    public short WI_ClearControllerFaultCodes(int ModHandle, string ComponentName, bool ClearAll)
    {
      return XvdsApiWin.WI_ClearControllerFaultCodes(ModHandle, ComponentName, ClearAll);
    }

    public short WI_ClearDataInputMsgCallBack()
    {
      return XvdsApiWin.WI_ClearDataInputMsgCallBack();
    }

    public short WI_ClearDatapointCallBack()
    {
      return XvdsApiWin.WI_ClearDatapointCallBack();
    }

    /// <summary>
    /// WI_ClearDPNotify takes one int, the same type as the Cookie that WI_SetDPNotify writes out,
    /// and nothing here checks where the value came from. WI_ClearDPNotifyEx instead takes a module
    /// handle and an array of datapoint ids with its size.
    /// </summary>
    public short WI_ClearDPNotify(int Cookie)
    {
      return XvdsApiWin.WI_ClearDPNotify(Cookie);
    }

    public short WI_ClearDPNotifyEx(int ModHandle, uint[] Vdsids, short VdsidBufSize)
    {
      return XvdsApiWin.WI_ClearDPNotifyEx(ModHandle, Vdsids, VdsidBufSize);
    }

    public short WI_ClearDPNotifyWithReasonCallBack()
    {
      return XvdsApiWin.WI_ClearDPNotifyWithReasonCallBack();
    }

    public short WI_ClearFaultCodeCallBack()
    {
      return XvdsApiWin.WI_ClearFaultCodeCallBack();
    }

    public short WI_ClearFaultInfoCallBack()
    {
      return XvdsApiWin.WI_ClearFaultInfoCallBack();
    }

    public short WI_ClearFaultNotify(int Cookie)
    {
      return XvdsApiWin.WI_ClearFaultNotify(Cookie);
    }

    public short WI_ClearGaugeMsgCallBack()
    {
      return XvdsApiWin.WI_ClearGaugeMsgCallBack();
    }

    public short WI_ClearGeneralMsgCallBack()
    {
      return XvdsApiWin.WI_ClearGeneralMsgCallBack();
    }

    public short WI_ClearGenericDataInputMsgCallBack()
    {
      return XvdsApiWin.WI_ClearGenericDataInputMsgCallBack();
    }

    public short WI_ClearGenericMsgCallBack()
    {
      return XvdsApiWin.WI_ClearGenericMsgCallBack();
    }

    public short WI_ClearHeartBeatStatusCallBack()
    {
      return XvdsApiWin.WI_ClearHeartBeatStatusCallBack();
    }

    public short WI_ClearModNotify(int ModHandle)
    {
      return XvdsApiWin.WI_ClearModNotify(ModHandle);
    }

    public short WI_ClearNotifyHandler()
    {
      return XvdsApiWin.WI_ClearNotifyHandler();
    }

    public short WI_ClearPlaybackStatusCallBack()
    {
      return XvdsApiWin.WI_ClearPlaybackStatusCallBack();
    }

    public short WI_ClearRecordingCompleteCallBack()
    {
      return XvdsApiWin.WI_ClearRecordingCompleteCallBack();
    }

    /// <summary>
    /// Description is a StringBuilder filled directly by XvdsApiWin, but the ASCII name comes back
    /// as raw bytes. The wrapper allocates a zeroed byte array of MaxASCIINameLength, lets
    /// XvdsApiWin fill it, and decodes it into the out string. The same pattern serves every
    /// ...BinInfo wrapper below.
    /// </summary>
    public short WI_GetCategoryBinInfo(int ModHandle, short VehicleIndex, short CategoryIndex, DescriptionType DescriptionType, System.Text.StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
    {
      short Error;
      // A negative MaxASCIINameLength makes this allocation throw OverflowException before
      // XvdsApiWin is called; zero gives an empty buffer and so an empty name.
      byte[] RxASCIIName = new byte[(int)MaxASCIINameLength];

      Error = XvdsApiWin.WI_GetCategoryBinInfo(ModHandle, VehicleIndex, CategoryIndex, DescriptionType, Description, DescriptionLength, RxASCIIName, MaxASCIINameLength);
      // The whole buffer is decoded as UTF-8, which reads ASCII bytes unchanged, and trailing NULs
      // are trimmed. Take a 16-byte buffer holding "ENGINE" followed by ten zero bytes: decoding
      // gives "ENGINE" plus ten NUL characters, and TrimEnd leaves "ENGINE". Only trailing NULs
      // go; a zero byte followed by non-zero bytes would stay inside the string.
      ASCIIName = Encoding.UTF8.GetString(RxASCIIName, 0, RxASCIIName.Length).TrimEnd('\0');

      return Error;
    }

    /// <summary>
    /// CatType is ref, so it must be assigned before the call and holds whatever XvdsApiWin leaves
    /// in it afterwards. The name is decoded exactly as in WI_GetCategoryBinInfo.
    /// </summary>
    public short WI_GetCategoryBinInfoByID(int ModHandle, short VehicleIndex, short CategoryID, ref XvdsCategoryType CatType, DescriptionType DescriptionType, System.Text.StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
    {
      short Error;
      byte[] RxASCIIName = new byte[(int)MaxASCIINameLength];

      Error = XvdsApiWin.WI_GetCategoryBinInfoByID(ModHandle, VehicleIndex, CategoryID, ref CatType, DescriptionType, Description, DescriptionLength, RxASCIIName, MaxASCIINameLength);
      ASCIIName = Encoding.UTF8.GetString(RxASCIIName, 0, RxASCIIName.Length).TrimEnd('\0');

      return Error;
    }

    public short WI_GetCategoryCount(int ModHandle, short VehicleIndex, out short CategoryCount)
    {
      return XvdsApiWin.WI_GetCategoryCount(ModHandle, VehicleIndex, out CategoryCount);
    }

    public short WI_GetCategoryDatapointCount(int ModHandle, short VehicleIndex, short CategoryIndex, out short Count)
    {
      return XvdsApiWin.WI_GetCategoryDatapointCount(ModHandle, VehicleIndex, CategoryIndex, out Count);
    }

    public short WI_GetCategoryDatapointID(int ModHandle, short VehicleIndex, short CategoryIndex, short DatapointIndex, out uint VdsID)
    {
      return XvdsApiWin.WI_GetCategoryDatapointID(ModHandle, VehicleIndex, CategoryIndex, DatapointIndex, out VdsID);
    }

    /// <summary>
    /// Vdsids is the caller's array. DPCount is ref, so its value after the call is whatever
    /// XvdsApiWin left, which may differ from the number passed in.
    /// </summary>
    public short WI_GetCategoryDPIDsByIndex(int Context, short VehicleIndex, short CategoryIndex, uint[] Vdsids, ref short DPCount)
    {
      return XvdsApiWin.WI_GetCategoryDPIDsByIndex(Context, VehicleIndex, CategoryIndex, Vdsids, ref DPCount);
    }

    /// <summary>
    /// MaxCountVdsids is ref, so the caller's variable can come back changed; a caller that reuses
    /// it as the capacity for a later call has to reset it first.
    /// </summary>
    public short WI_GetCategoryDPs(int ModHandle, short VehicleIndex, int CategoryID, uint[] Vdsids, ref short MaxCountVdsids, out short CategoryIndex)
    {
      return XvdsApiWin.WI_GetCategoryDPs(ModHandle, VehicleIndex, CategoryID, Vdsids, ref MaxCountVdsids, out CategoryIndex);
    }

    public short WI_GetCategoryType(int ModHandle, short VehicleIndex, short CategoryIndex, out XvdsCategoryType CategoryType)
    {
      return XvdsApiWin.WI_GetCategoryType(ModHandle, VehicleIndex, CategoryIndex, out CategoryType);
    }

    public short WI_GetCategoryVisibility(int ModHandle, short VehicleIndex, short CategoryIndex, out bool Visible)
    {
      return XvdsApiWin.WI_GetCategoryVisibility(ModHandle, VehicleIndex, CategoryIndex, out Visible);
    }

    public short WI_GetComponentBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, DescriptionType DescriptionType, System.Text.StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
    {
      short Error;
      byte[] RxASCIIName = new byte[(int)MaxASCIINameLength];

      Error = XvdsApiWin.WI_GetComponentBinInfo(ModHandle, VehicleIndex, ComponentIndex, DescriptionType, Description, DescriptionLength, RxASCIIName, MaxASCIINameLength);
      ASCIIName = Encoding.UTF8.GetString(RxASCIIName, 0, RxASCIIName.Length).TrimEnd('\0');

      return Error;
    }

    public short WI_GetComponentCount(int ModHandle, short VehicleIndex, out short Count)
    {
      return XvdsApiWin.WI_GetComponentCount(ModHandle, VehicleIndex, out Count);
    }

    public short WI_GetComponentDatapointCount(int ModHandle, short VehicleIndex, short ComponentIndex, out short Count)
    {
      return XvdsApiWin.WI_GetComponentDatapointCount(ModHandle, VehicleIndex, ComponentIndex, out Count);
    }

    public short WI_GetComponentDatapointID(int ModHandle, short VehicleIndex, short ComponentIndex, short DatapointIndex, out uint VdsID)
    {
      return XvdsApiWin.WI_GetComponentDatapointID(ModHandle, VehicleIndex, ComponentIndex, DatapointIndex, out VdsID);
    }

    public short WI_GetComponentEnabledState(int ModHandle, string VehicleName, string ComponentName, out bool Enabled)
    {
      return XvdsApiWin.WI_GetComponentEnabledState(ModHandle, VehicleName, ComponentName, out Enabled);
    }

    public short WI_GetComponentVisibility(int ModHandle, short VehicleIndex, short ComponentIndex, out bool Visible)
    {
      return XvdsApiWin.WI_GetComponentVisibility(ModHandle, VehicleIndex, ComponentIndex, out Visible);
    }

    /// <summary>
    /// ValLen is the size passed in for ValStr and ReturnLen is a separate out value, so the input
    /// capacity and the returned length never share a variable here.
    /// </summary>
    public short WI_GetDatapointAttribute(int ModHandle, uint DatapointID, XvdsTime HistoryID, XvdsAttribute AttributeMask, ReturnType returnType, System.Text.StringBuilder ValStr, int ValLen, out int ReturnLen)
    {
      return XvdsApiWin.WI_GetDatapointAttribute(ModHandle, DatapointID, HistoryID, AttributeMask, returnType, ValStr, ValLen, out ReturnLen);
    }

    public short WI_GetDatapointBinInfo(int ModHandle, uint Vdsid, DescriptionType DescriptionType, System.Text.StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
    {
      short Error;
      byte[] RxASCIIName = new byte[(int)MaxASCIINameLength];

      Error = XvdsApiWin.WI_GetDatapointBinInfo(ModHandle, Vdsid, DescriptionType, Description, DescriptionLength, RxASCIIName, MaxASCIINameLength);
      ASCIIName = Encoding.UTF8.GetString(RxASCIIName, 0, RxASCIIName.Length).TrimEnd('\0');

      return Error;
    }

    public short WI_GetDatapointCount(int ModHandle, out short Count)
    {
      return XvdsApiWin.WI_GetDatapointCount(ModHandle, out Count);
    }

    public short WI_GetDatapointID(int ModHandle, short Index, out uint VdsID)
    {
      return XvdsApiWin.WI_GetDatapointID(ModHandle, Index, out VdsID);
    }

    /// <summary>
    /// Context is forwarded where most of the datapoint methods take ModHandle. ValueType, like
    /// ReturnLength, is out and is set by XvdsApiWin, not by this wrapper.
    /// </summary>
    public short WI_GetDatapointValue(int Context, uint VdsID, UnitType UnitType, out NotificationType ValueType, System.Text.StringBuilder ValStr, int ValLen, out int ReturnLength)
    {
      return XvdsApiWin.WI_GetDatapointValue(Context, VdsID, UnitType, out ValueType, ValStr, ValLen, out ReturnLength);
    }

    public short WI_GetDatapointVisibility(int ModHandle, uint VdsID, out bool Visible)
    {
      return XvdsApiWin.WI_GetDatapointVisibility(ModHandle, VdsID, out Visible);
    }

    public short WI_GetDeviceInfo(System.Text.StringBuilder UserInfo, short UserInfoBufferSize)
    {
      return XvdsApiWin.WI_GetDeviceInfo(UserInfo, UserInfoBufferSize);
    }

    public short WI_GetDPContainerCategoriesID(int ModHandle, uint Vdsid, int[] OutCatIDBuff, ref short OutCatIDBufSize)
    {
      return XvdsApiWin.WI_GetDPContainerCategoriesID(ModHandle, Vdsid, OutCatIDBuff, ref OutCatIDBufSize);
    }

    public short WI_GetDPEnumGroupCount(int ModHandle, uint Vdsid, out short GroupCount)
    {
      return XvdsApiWin.WI_GetDPEnumGroupCount(ModHandle, Vdsid, out GroupCount);
    }

    public short WI_GetDPEnumGroupInfo(int ModHandle, uint Vdsid, short GroupIndex, out int GroupID, out int GroupResID)
    {
      return XvdsApiWin.WI_GetDPEnumGroupInfo(ModHandle, Vdsid, GroupIndex, out GroupID, out GroupResID);
    }

    public short WI_GetDPEnumGroupItemCount(int ModHandle, uint Vdsid, short GroupIndex, out short ItemCount)
    {
      return XvdsApiWin.WI_GetDPEnumGroupItemCount(ModHandle, Vdsid, GroupIndex, out ItemCount);
    }

    public short WI_GetDPEnumGroupItemInfo(int ModHandle, uint Vdsid, short GroupIndex, short ItemIndex, out int ItemID, out int ItemResID, out int ItemValue, out string Format)
    {
      short Error;
      // XvdsApiWin receives RxFormat without a size argument, so 256 bytes is the capacity it has
      // to stay within, and Format can never hold more than 256 bytes of text.
      byte[] RxFormat = new byte[256];

      Error = XvdsApiWin.WI_GetDPEnumGroupItemInfo(ModHandle, Vdsid, GroupIndex, ItemIndex, out ItemID, out ItemResID, out ItemValue, RxFormat);
      // Decoded and trimmed as in WI_GetCategoryBinInfo; if XvdsApiWin writes nothing, all 256
      // zero bytes are trimmed and Format is an empty string.
      Format = Encoding.UTF8.GetString(RxFormat, 0, RxFormat.Length).TrimEnd('\0');

      return Error;

    }

    /// <summary>
    /// Unlike WI_SnapshotGetVDSIDs, whose array comes back from XvdsApiWin, this wrapper allocates
    /// VdsidList itself. An out parameter must be assigned before it can be handed on as a buffer.
    /// </summary>
    public short WI_GetExtendedFaultCodeInfo(int ModHandle, long BinNumber, bool IsPidID, int PidSidID, short FMI, short BufSize, out int[] VdsidList, out short CountVdsid)
    {
      // Slots beyond those XvdsApiWin writes stay zero. A BufSize of 0 gives an empty array, and a
      // negative one throws OverflowException before XvdsApiWin runs.
      VdsidList = new int[BufSize];
      return XvdsApiWin.WI_GetExtendedFaultCodeInfo(ModHandle, BinNumber, IsPidID, PidSidID, FMI, BufSize, VdsidList, out CountVdsid);
    }

    /// <summary>
    /// IsSuite carries MarshalAs(U1) and the other outputs are plain out parameters. As with
    /// WI_GetDPStatus, the attribute is metadata only for this managed call.
    /// </summary>
    public short WI_GetExtendedModuleDefinitionByIndex(short Index, out short AppID, out int ModuleID, System.Text.StringBuilder AppDesc, short AppDescSize, out byte Major, out byte Minor, out byte Revision, out byte Build, [MarshalAs(UnmanagedType.U1)] out bool IsSuite, out RegistrationStatus Status, out short UsageCount, out short MaxEvaluationCount)
    {
      return XvdsApiWin.WI_GetExtendedModuleDefinitionByIndex(Index, out AppID, out ModuleID, AppDesc, AppDescSize, out Major, out Minor, out Revision, out Build, out IsSuite, out Status, out UsageCount, out MaxEvaluationCount);
    }

    public short WI_GetFaultCodeAttributeBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex, short AttributeIndex, DescriptionType DescriptionType, System.Text.StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
    {
      short Error;
      byte[] RxASCIIName = new byte[(int)MaxASCIINameLength];

      Error = XvdsApiWin.WI_GetFaultCodeAttributeBinInfo(ModHandle, VehicleIndex, ComponentIndex, GroupIndex, FaultIndex, AttributeIndex, DescriptionType, Description, DescriptionLength, RxASCIIName, MaxASCIINameLength);
      ASCIIName = Encoding.UTF8.GetString(RxASCIIName, 0, RxASCIIName.Length).TrimEnd('\0');

      return Error;
    }

    public short WI_GetFaultCodeAttributeCount(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, short FaultIndex, out short Count)
    {
      return XvdsApiWin.WI_GetFaultCodeAttributeCount(ModHandle, VehicleIndex, ComponentIndex, FaultGroupIndex, FaultIndex, out Count);
    }

    public short WI_GetFaultCodeAttributeIDByIndex(int ModHandle, int FaultGroupID, long BinNumber, short AttrIndex, out short AttributeID)
    {
      return XvdsApiWin.WI_GetFaultCodeAttributeIDByIndex(ModHandle, FaultGroupID, BinNumber, AttrIndex, out AttributeID);
    }

    public short WI_GetFaultCodeAttributeNameByIndex(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex, short AttrIndex, StringBuilder AttrName)
    {
      return XvdsApiWin.WI_GetFaultCodeAttributeNameByIndex(ModHandle, VehicleIndex, ComponentIndex, GroupIndex, FaultIndex, AttrIndex, AttrName);
    }

    public short WI_GetFaultCodeAttributeValue(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, short FaultIndex, short AttributeIndex, StringBuilder Value, short MaxValueLen)
    {
      return XvdsApiWin.WI_GetFaultCodeAttributeValue(ModHandle, VehicleIndex, ComponentIndex, FaultGroupIndex, FaultIndex, AttributeIndex, Value, MaxValueLen);
    }

    /// <summary>
    /// Two raw-byte outputs here: the ASCII name and the reference URL each get their own zeroed
    /// buffer and are decoded and trimmed independently, so one can be empty while the other is
    /// not.
    /// </summary>
    public short WI_GetFaultCodeBinExtendedInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex, DescriptionType DescriptionType, System.Text.StringBuilder Description, short DescriptionLength, out string ASCIIName, int MaxASCIINameLength, out long BinNumber, out int ReadAccessLevel, out int WriteAccessLevel, out string ReferenceUrl, short ReferenceUrlLength)
    {
      short Error;
      // MaxASCIINameLength is an int in this method, unlike the short used by the other BinInfo
      // wrappers, so no cast is needed; ReferenceUrlLength remains a short.
      byte[] RxASCIIName = new byte[MaxASCIINameLength];
      byte[] RxReferenceUrl = new byte[ReferenceUrlLength];

      Error = XvdsApiWin.WI_GetFaultCodeBinExtendedInfo(ModHandle, VehicleIndex, ComponentIndex, GroupIndex, FaultIndex, DescriptionType, Description, DescriptionLength, RxASCIIName, MaxASCIINameLength, out BinNumber, out ReadAccessLevel, out WriteAccessLevel, RxReferenceUrl, ReferenceUrlLength);
      ASCIIName = Encoding.UTF8.GetString(RxASCIIName, 0, RxASCIIName.Length).TrimEnd('\0');
      ReferenceUrl = Encoding.UTF8.GetString(RxReferenceUrl, 0, RxReferenceUrl.Length).TrimEnd('\0');

      return Error;
    }

    public short WI_GetFaultCodeBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex, DescriptionType DescriptionType, System.Text.StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength, out long BinNumber)
    {
      short Error;
      byte[] RxASCIIName = new byte[(int)MaxASCIINameLength];

      Error = XvdsApiWin.WI_GetFaultCodeBinInfo(ModHandle, VehicleIndex, ComponentIndex, GroupIndex, FaultIndex, DescriptionType, Description, DescriptionLength, RxASCIIName, MaxASCIINameLength, out BinNumber);
      ASCIIName = Encoding.UTF8.GetString(RxASCIIName, 0, RxASCIIName.Length).TrimEnd('\0');

      return Error;
    }

    public short WI_GetFaultCodeIndexByBinaryNumber(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, long BinNumber, out short FaultIndex)
    {
      return XvdsApiWin.WI_GetFaultCodeIndexByBinaryNumber(ModHandle, VehicleIndex, ComponentIndex, FaultGroupIndex, BinNumber, out FaultIndex);
    }

    public short WI_GetFaultCodeTips(int ModHandle, int GroupID, long BinNumber, System.Text.StringBuilder Value, out short BufSize)
    {
      return XvdsApiWin.WI_GetFaultCodeTips(ModHandle, GroupID, BinNumber, Value, out BufSize);
    }

    public short WI_GetFaultGroupBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, DescriptionType DescriptionType, out uint Vdsid, System.Text.StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
    {
      short Error;
      byte[] RxASCIIName = new byte[(int)MaxASCIINameLength];

      Error = XvdsApiWin.WI_GetFaultGroupBinInfo(ModHandle, VehicleIndex, ComponentIndex, GroupIndex, DescriptionType, out Vdsid, Description, DescriptionLength, RxASCIIName, MaxASCIINameLength);
      ASCIIName = Encoding.UTF8.GetString(RxASCIIName, 0, RxASCIIName.Length).TrimEnd('\0');

      return Error;
    }

    public short WI_GetFaultGroupCount(int ModHandle, short VehicleIndex, short ComponentIndex, out short GroupCount)
    {
      return XvdsApiWin.WI_GetFaultGroupCount(ModHandle, VehicleIndex, ComponentIndex, out GroupCount);
    }

    public short WI_GetFaultGroupFaultCodeCount(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, out short Count)
    {
      return XvdsApiWin.WI_GetFaultGroupFaultCodeCount(ModHandle, VehicleIndex, ComponentIndex, FaultGroupIndex, out Count);
    }

    public short WI_GetFaultRelatedVDSIDs(int ModHandle, long BinNumber, short MaxBufSize, uint[] Vdsids, out short VdsidCount)
    {
      return XvdsApiWin.WI_GetFaultRelatedVDSIDs(ModHandle, BinNumber, MaxBufSize, Vdsids, out VdsidCount);
    }

    public short WI_GetIndexValuesForFaultGroupByID(int ModHandle, uint FaultGroupID, out short VehicleIndex, out short ComponentIndex, out short FaultGroupIndex)
    {
      return XvdsApiWin.WI_GetIndexValuesForFaultGroupByID(ModHandle, FaultGroupID, out VehicleIndex, out ComponentIndex, out FaultGroupIndex);
    }

    public short WI_GetInstalledModulesCount(out short Count)
    {
      return XvdsApiWin.WI_GetInstalledModulesCount(out Count);
    }

    /// <summary>
    /// Every output here is ref rather than out, unlike WI_GetExtendedModuleDefinitionByIndex. C#
    /// therefore requires the caller to assign all seven ref variables before the call, even though
    /// they carry results back.
    /// </summary>
    public short WI_GetModuleDefinitionByIndex(short index, ref short appId, ref int moduleId, System.Text.StringBuilder appDescription, short appDescriptionLength, ref byte major, ref byte minor, ref RegistrationStatus registrationStatus, ref short usageCount, ref short maxEvaluationCount)
    {
      return XvdsApiWin.WI_GetModuleDefinitionByIndex(index, ref appId, ref moduleId, appDescription, appDescriptionLength, ref major, ref minor, ref registrationStatus, ref usageCount, ref maxEvaluationCount);
    }

    public short WI_GetPIDForVDSID(int ModHandle, uint Vdsid, out uint PID)
    {
      return XvdsApiWin.WI_GetPIDForVDSID(ModHandle, Vdsid, out PID);
    }

    /// <summary>
    /// The two overloads differ only by the trailing out Key, and each forwards to the XvdsApiWin
    /// overload with the same parameter list. Which entry is reached is fixed at compile time by
    /// whether the caller asks for Key. The Ex pair below and the WI_GetScaledAttributeByID and
    /// ByName pairs follow the same scheme.
    /// </summary>
    public short WI_GetReceivedFaultCode(int ModHandle, short FaultIndex, out uint GroupID, out long BinNumber, out uint TimeStamp, out bool Cleared)
    {
      return XvdsApiWin.WI_GetReceivedFaultCode(ModHandle, FaultIndex, out GroupID, out BinNumber, out TimeStamp, out Cleared);
    }

    public short WI_GetReceivedFaultCode(int ModHandle, short FaultIndex, out uint GroupID, out long BinNumber, out uint TimeStamp, out bool Cleared, out int Key)
    {
      return XvdsApiWin.WI_GetReceivedFaultCode(ModHandle, FaultIndex, out GroupID, out BinNumber, out TimeStamp, out Cleared, out Key);
    }

    public short WI_GetReceivedFaultCodeCount(int ModHandle, out short Count)
    {
      return XvdsApiWin.WI_GetReceivedFaultCodeCount(ModHandle, out Count);
    }

    public short WI_GetReceivedFaultCodeCountEx(int ModHandle, FaultType faultType, out short Count)
    {
      return XvdsApiWin.WI_GetReceivedFaultCodeCountEx(ModHandle, faultType, out Count);
    }

    public short WI_GetReceivedFaultCodeEx(int ModHandle, FaultType faultType, short FaultIndex, out uint GroupID, out long BinNumber, out uint TimeStamp, out bool Cleared)
    {
      return XvdsApiWin.WI_GetReceivedFaultCodeEx(ModHandle, faultType, FaultIndex, out GroupID, out BinNumber, out TimeStamp, out Cleared);
    }

    public short WI_GetReceivedFaultCodeEx(int ModHandle, FaultType faultType, short FaultIndex, out uint GroupID, out long BinNumber, out uint TimeStamp, out bool Cleared, out int Key)
    {
      return XvdsApiWin.WI_GetReceivedFaultCodeEx(ModHandle, faultType, FaultIndex, out GroupID, out BinNumber, out TimeStamp, out Cleared, out Key);
    }

    public short WI_GetScaledAttributeByID(int ModHandle, int GroupID, long BinNumber, DescriptionType FormatType, int AttributeID, System.Text.StringBuilder Value)
    {
      return XvdsApiWin.WI_GetScaledAttributeByID(ModHandle, GroupID, BinNumber, FormatType, AttributeID, Value);
    }

    public short WI_GetScaledAttributeByID(int ModHandle, int GroupID, long BinNumber, DescriptionType FormatType, int AttributeID, StringBuilder Value, int Key)
    {
      return XvdsApiWin.WI_GetScaledAttributeByID(ModHandle, GroupID, BinNumber, FormatType, AttributeID, Value, Key);
    }

    public short WI_GetScaledAttributeByName(int ModHandle, int GroupID, long BinNumber, DescriptionType FormatType, string AttributeName, StringBuilder Value)
    {
      return XvdsApiWin.WI_GetScaledAttributeByName(ModHandle, GroupID, BinNumber, FormatType, AttributeName, Value);
    }

    public short WI_GetScaledAttributeByName(int ModHandle, int GroupID, long BinNumber, DescriptionType FormatType, string AttributeName, StringBuilder Value, int Key)
    {
      return XvdsApiWin.WI_GetScaledAttributeByName(ModHandle, GroupID, BinNumber, FormatType, AttributeName, Value, Key);
    }

    public short WI_GetSuiteSubModuleDefinitionByIndex(short Index, short SuiteID, out int ModuleID, System.Text.StringBuilder AppDesc, short AppDescSize, out byte Major, out byte Minor, out byte Revision, out byte Build)
    {
      return XvdsApiWin.WI_GetSuiteSubModuleDefinitionByIndex(Index, SuiteID, out ModuleID, AppDesc, AppDescSize, out Major, out Minor, out Revision, out Build);
    }

    public short WI_GetSuiteSubModulesCount(short SuiteID, out short Count)
    {
      return XvdsApiWin.WI_GetSuiteSubModulesCount(SuiteID, out Count);
    }

    /// <summary>
    /// Every value except GenericPtr is ref, so the caller's current values go in and may be
    /// replaced. GenericPtr is forwarded as a raw IntPtr with no size, so whatever it points to is
    /// managed by the caller.
    /// </summary>
    public short WI_GetSystemBundleInfo(ref short SystemBundle, ref byte Major, ref byte Minor, ref byte Revision, ref byte GenericParam, IntPtr GenericPtr)
    {
      return XvdsApiWin.WI_GetSystemBundleInfo(ref SystemBundle, ref Major, ref Minor, ref Revision, ref GenericParam, GenericPtr);
    }

    public short WI_GetVDSIDsForPID(int ModHandle, uint PID, short MaxBufSize, uint[] Vdsids, out short VdsidCount)
    {
      return XvdsApiWin.WI_GetVDSIDsForPID(ModHandle, PID, MaxBufSize, Vdsids, out VdsidCount);
    }

    public short WI_GetVehicleBinInfo(int ModHandle, short VehicleIndex, DescriptionType DescriptionType, System.Text.StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
    {
      short Error;
      byte[] RxASCIIName = new byte[(int)MaxASCIINameLength];

      Error = XvdsApiWin.WI_GetVehicleBinInfo(ModHandle, VehicleIndex, DescriptionType, Description, DescriptionLength, RxASCIIName, MaxASCIINameLength);
      ASCIIName = Encoding.UTF8.GetString(RxASCIIName, 0, RxASCIIName.Length).TrimEnd('\0');

      return Error;
    }

    public short WI_GetVehicleCount(int ModHandle, out short VehicleCount)
    {
      return XvdsApiWin.WI_GetVehicleCount(ModHandle, out VehicleCount);
    }

    public short WI_IncrementUsageCount(int ModuleID)
    {
      return XvdsApiWin.WI_IncrementUsageCount(ModuleID);
    }

    public short WI_LoadResourceString(int ModHandle, int ResID, DescriptionType DescriptionType, System.Text.StringBuilder Description, short DescriptionLength)
    {
      return XvdsApiWin.WI_LoadResourceString(ModHandle, ResID, DescriptionType, Description, DescriptionLength);
    }

    public short WI_RetrieveFaultCodes(int ModHandle)
    {
      return XvdsApiWin.WI_RetrieveFaultCodes(ModHandle);
    }

    public short WI_SetAbort(int ModHandle, bool AbortFlag)
    {
      return XvdsApiWin.WI_SetAbort(ModHandle, AbortFlag);
    }

    public short WI_SetAllFaultsCleared(int ModHandle)
    {
      return XvdsApiWin.WI_SetAllFaultsCleared(ModHandle);
    }

    /// <summary>
    /// The callback value goes straight to XvdsApiWin and this class keeps no reference to it, so
    /// its lifetime is up to the caller or XvdsApiWin. The same holds for every Set...CallBack
    /// method below, for WI_SetNotifyHandler and for WI_SubscribePowerNotifications.
    /// </summary>
    public short WI_SetConnectionStatusCallBack(ConnectionStatusCallback Func)
    {
      return XvdsApiWin.WI_SetConnectionStatusCallBack(Func);
    }

    public short WI_SetDataInputMsgCallBack(DataInputMsgCallback Func)
    {
      return XvdsApiWin.WI_SetDataInputMsgCallBack(Func);
    }

    public short WI_SetDatapointCallBack(DatapointCallback Func)
    {
      return XvdsApiWin.WI_SetDatapointCallBack(Func);
    }

    public short WI_SetDeviceInfo(string UserInfo)
    {
      return XvdsApiWin.WI_SetDeviceInfo(UserInfo);
    }

    /// <summary>
    /// OneShot and NotifType are forwarded unchanged. The Cookie written out is not stored here, so
    /// only the caller can later pass it to WI_ClearDPNotify.
    /// </summary>
    public short WI_SetDPNotify(int ModHandle, uint Vdsid, NotificationType NotifType, bool OneShot, out int Cookie)
    {
      return XvdsApiWin.WI_SetDPNotify(ModHandle, Vdsid, NotifType, OneShot, out Cookie);
    }

    /// <summary>
    /// Vdsids and VdsidCount are separate arguments, so the count is not checked against the array
    /// length.
    /// </summary>
    public short WI_SetDPNotifyEx(int ModHandle, uint[] Vdsids, short VdsidCount, NotificationType NotifType, bool OneShot)
    {
      return XvdsApiWin.WI_SetDPNotifyEx(ModHandle, Vdsids, VdsidCount, NotifType, OneShot);
    }

    public short WI_SetDPNotifyWithReasonCallBack(DatapointWithReasonCallback func)
    {
      return XvdsApiWin.WI_SetDPNotifyWithReasonCallBack(func);
    }

    public short WI_SetFaultCodeCallBack(FaultCodeCallback Func)
    {
      return XvdsApiWin.WI_SetFaultCodeCallBack(Func);
    }

    public short WI_SetFaultGroupCleared(int ModHandle, uint FaultGroupID)
    {
      return XvdsApiWin.WI_SetFaultGroupCleared(ModHandle, FaultGroupID);
    }

    public short WI_SetFaultInfoCallBack(FaultInfoCallback Func)
    {
      return XvdsApiWin.WI_SetFaultInfoCallBack(Func);
    }

    /// <summary>
    /// Mirrors WI_SetDPNotify for faults; its Cookie has the same int type as the argument
    /// WI_ClearFaultNotify takes.
    /// </summary>
    public short WI_SetFaultNotify(int ModHandle, uint Vdsid, NotificationType NotifType, bool OneShot, out int Cookie)
    {
      return XvdsApiWin.WI_SetFaultNotify(ModHandle, Vdsid, NotifType, OneShot, out Cookie);
    }

    public short WI_SetGaugeMsgCallBack(GaugeMsgCallback Func)
    {
      return XvdsApiWin.WI_SetGaugeMsgCallBack(Func);
    }

    public short WI_SetGeneralMsgCallBack(GeneralMsgCallback Func)
    {
      return XvdsApiWin.WI_SetGeneralMsgCallBack(Func);
    }

    public short WI_SetGenericDataInputMsgCallBack(GenericDataInputMsgCallback Func)
    {
      return XvdsApiWin.WI_SetGenericDataInputMsgCallBack(Func);
    }

    public short WI_SetGenericMsgCallBack(GenericMsgCallback Func)
    {
      return XvdsApiWin.WI_SetGenericMsgCallBack(Func);
    }

    public short WI_SetHeartBeatStatusCallBack(HeartbeatCallback Func)
    {
      return XvdsApiWin.WI_SetHeartBeatStatusCallBack(Func);
    }

    public short WI_SetModNotify(int ModHandle)
    {
      return XvdsApiWin.WI_SetModNotify(ModHandle);
    }

    /// <summary>
    /// Context is an arbitrary object forwarded as is; this wrapper neither stores nor inspects it.
    /// </summary>
    public short WI_SetNotifyHandler(NotifyCallback Func, object Context)
    {
      return XvdsApiWin.WI_SetNotifyHandler(Func, Context);
    }

    public short WI_SetPlaybackStatusCallBack(PlaybackStatusCallback Func)
    {
      return XvdsApiWin.WI_SetPlaybackStatusCallBack(Func);
    }

    public short WI_SetRecordingCompleteCallBack(RecordingCompleteCallback Func)
    {
      return XvdsApiWin.WI_SetRecordingCompleteCallBack(Func);
    }

    public short WI_SetSystemBundleInfo(short SystemBundle, byte Major, byte Minor, byte Revision, byte GenericParam)
    {
      return XvdsApiWin.WI_SetSystemBundleInfo(SystemBundle, Major, Minor, Revision, GenericParam);
    }

    /// <summary>
    /// The MarshalAs(Bool) attributes on bOneShot and bCurrentValueNotifyEnabled are metadata only
    /// for this managed call, as with WI_GetDPStatus. count is forwarded without being checked
    /// against ulVdsid.Length.
    /// </summary>
    public short WI_SubscribeForDPNotifications(int lModHandle, uint[] ulVdsid, short count, NotificationType entType, [MarshalAs(UnmanagedType.Bool)] bool bOneShot, [MarshalAs(UnmanagedType.Bool)] bool bCurrentValueNotifyEnabled)
    {
      return XvdsApiWin.WI_SubscribeForDPNotifications(lModHandle, ulVdsid, count, entType, bOneShot, bCurrentValueNotifyEnabled);
    }

    public short WI_GetCurrentPowerState(out PowerSource Power_Source, out BatteryStatus Battery_Flag, out uint Battery_Charge_Percent)
    {
      return XvdsApiWin.WI_GetCurrentPowerState(out Power_Source, out Battery_Flag, out Battery_Charge_Percent);
    }

    /// <summary>
    /// Cookie here is a short, not the int used by the datapoint and fault cookies, and short is
    /// the type WI_UnsubscribePowerNotifications takes. Param is ref, so the IntPtr the caller
    /// passes may be replaced on return.
    /// </summary>
    public short WI_SubscribePowerNotifications(out short Cookie, PowerNotificationCallback Func, ref IntPtr Param)
    {
      return XvdsApiWin.WI_SubscribePowerNotifications(out Cookie, Func, ref Param);
    }

    public short WI_UnsubscribePowerNotifications(short Cookie)
    {
      return XvdsApiWin.WI_UnsubscribePowerNotifications(Cookie);
    }

    /// <summary>
    /// SessionHandle comes back through out and is not stored. WI_RecordStart, WI_RecordStop,
    /// WI_RecordUpdateSession, WI_RecordBookMark and WI_RecordEndSession each take that int from
    /// the caller.
    /// </summary>
    public short WI_RecordStartSession(short TriggerPos, int RecordLength, out int SessionHandle)
    {
      return XvdsApiWin.WI_RecordStartSession(TriggerPos, RecordLength, out SessionHandle);
    }

    public short WI_RecordStart(int SessionHandle, int TriggerTime, bool FromTrigger)
    {
      return XvdsApiWin.WI_RecordStart(SessionHandle, TriggerTime, FromTrigger);
    }

    /// <summary>
    /// This overload takes an XvdsTime trigger instead of an int. C# picks it at compile time from
    /// the argument type, and it reaches the matching XvdsApiWin overload.
    /// </summary>
    public short WI_RecordStart(int SessionHandle, XvdsTime TriggerTime, bool FromTrigger)
    {
      return XvdsApiWin.WI_RecordStart(SessionHandle, TriggerTime, FromTrigger);
    }

    public short WI_RecordStop(int SessionHandle)
    {
      return XvdsApiWin.WI_RecordStop(SessionHandle);
    }

    /// <summary>
    /// DataFilePath is forwarded as given; no path checks happen in managed code here.
    /// </summary>
    public short WI_RecordEndSession(int SessionHandle, string DataFilePath)
    {
      return XvdsApiWin.WI_RecordEndSession(SessionHandle, DataFilePath);
    }

    public short WI_RecordUpdateSession(int SessionHandle, int Length, short TriggerPos)
    {
      return XvdsApiWin.WI_RecordUpdateSession(SessionHandle, Length, TriggerPos);
    }

    public short WI_RecordBookMark(int SessionHandle, short BookMarkType)
    {
      return XvdsApiWin.WI_RecordBookMark(SessionHandle, BookMarkType);
    }

    /// <summary>
    /// Opens a playback session: TotalRecTime and SessionHandle come back through out. The caller
    /// then passes the handle to the other WI_Playback methods, none of which this class tracks.
    /// </summary>
    public short WI_PlaybackStartSession(string PackagePath, string Language, out int TotalRecTime, out int SessionHandle)
    {
      return XvdsApiWin.WI_PlaybackStartSession(PackagePath, Language, out TotalRecTime, out SessionHandle);
    }

    public short WI_PlaybackGetModuleCount(int SessionHandle, out short Count)
    {
      return XvdsApiWin.WI_PlaybackGetModuleCount(SessionHandle, out Count);
    }

    /// <summary>
    /// ModuleInfo is passed by reference, so the caller's variable holds whatever XvdsApiWin leaves
    /// in it. Index is not checked against WI_PlaybackGetModuleCount here.
    /// </summary>
    public short WI_PlaybackGetModuleInfo(int SessionHandle, short Index, ref XvdsPlaybackModuleInfo ModuleInfo)
    {
      return XvdsApiWin.WI_PlaybackGetModuleInfo(SessionHandle, Index, ref ModuleInfo);
    }

    public short WI_PlaybackEndSession(int SessionHandle)
    {
      return XvdsApiWin.WI_PlaybackEndSession(SessionHandle);
    }

    public short WI_PlaybackPlay(int SessionHandle)
    {
      return XvdsApiWin.WI_PlaybackPlay(SessionHandle);
    }

    public short WI_PlaybackPause(int SessionHandle)
    {
      return XvdsApiWin.WI_PlaybackPause(SessionHandle);
    }

    public short WI_PlaybackStep(int SessionHandle, int TimeLine)
    {
      return XvdsApiWin.WI_PlaybackStep(SessionHandle, TimeLine);
    }

    public short WI_PlaybackStop(int SessionHandle)
    {
      return XvdsApiWin.WI_PlaybackStop(SessionHandle);
    }

    public short WI_PlaybackLoop(int SessionHandle, bool Loop)
    {
      return XvdsApiWin.WI_PlaybackLoop(SessionHandle, Loop);
    }

    /// <summary>
    /// Milliseconds is unsigned, so a negative interval cannot be expressed at this boundary.
    /// </summary>
    public short WI_PlaybackSetNotify(int SessionHandle, uint Milliseconds)
    {
      return XvdsApiWin.WI_PlaybackSetNotify(SessionHandle, Milliseconds);
    }

    public short WI_PlaybackSetDelayMultiplier(int SessionHandle, DelayMultiplier DelayMulID)
    {
      return XvdsApiWin.WI_PlaybackSetDelayMultiplier(SessionHandle, DelayMulID);
    }

    public short WI_PlaybackGetBookMarkCount(int SessionHandle, out short Count)
    {
      return XvdsApiWin.WI_PlaybackGetBookMarkCount(SessionHandle, out Count);
    }

    public short WI_PlaybackGetBookMarkInfo(int SessionHandle, short Index, out short BookMarkType, out int TimeStamp)
    {
      return XvdsApiWin.WI_PlaybackGetBookMarkInfo(SessionHandle, Index, out BookMarkType, out TimeStamp);
    }

    public short WI_IsSnapshotDataAvailable(int ModHandle, int FaultNumber, SnapshotType snapshotType)
    {
      return XvdsApiWin.WI_IsSnapshotDataAvailable(ModHandle, FaultNumber, snapshotType);
    }

    public short WI_SnapshotCreateFile(int ModHandle, int FaultNumber, SnapshotType snapshotType)
    {
      return XvdsApiWin.WI_SnapshotCreateFile(ModHandle, FaultNumber, snapshotType);
    }

    public short WI_SnapshotGetDataFromController(int ModHandle, int FaultNumber)
    {
      return XvdsApiWin.WI_SnapshotGetDataFromController(ModHandle, FaultNumber);
    }

    /// <summary>
    /// VdsIDs is out and produced by XvdsApiWin itself, so unlike WI_GetExtendedFaultCodeInfo no
    /// array is allocated here. VdsIDCount is forwarded as XvdsApiWin sets it.
    /// </summary>
    public short WI_SnapshotGetVDSIDs(int ModHandle, int FaultNumber, SnapshotType snapshotType, out int[] VdsIDs, out short VdsIDCount)
    {
      return XvdsApiWin.WI_SnapshotGetVDSIDs(ModHandle, FaultNumber, snapshotType, out VdsIDs, out VdsIDCount);
    }

    /// <summary>
    /// ReturnValue is ref, so it must be assigned before the call and carries back whatever
    /// XvdsApiWin stores.
    /// </summary>
    public short WI_SnapshotPlayback(int ModHandle, int FaultNumber, SnapshotCommand snapshotCommand, ref short ReturnValue)
    {
      return XvdsApiWin.WI_SnapshotPlayback(ModHandle, FaultNumber, snapshotCommand, ref ReturnValue);
    }

    public short WI_ExportRecordingPkg(string PackagePath, string ExportPath, ExportFormat exportFormat)
    {
      return XvdsApiWin.WI_ExportRecordingPkg(PackagePath, ExportPath, exportFormat);
    }

    /// <summary>
    /// eAuthorsArray is the caller's array and lMaxLen is out, so no capacity travels in through
    /// lMaxLen; the array's own length is the only size on the way in.
    /// </summary>
    public short WI_GetLoggedAuthors(LogAuthor[] eAuthorsArray, out int lMaxLen)
    {
      return XvdsApiWin.WI_GetLoggedAuthors(eAuthorsArray, out lMaxLen);
    }

    /// <summary>
    /// Here lMaxLen is an input and is not compared with eAuthorsArray.Length.
    /// </summary>
    public short WI_SetLoggedAuthors(LogAuthor[] eAuthorsArray, int lMaxLen)
    {
      return XvdsApiWin.WI_SetLoggedAuthors(eAuthorsArray, lMaxLen);
    }

    /// <summary>
    /// plBuffLen is out, so it cannot tell XvdsApiWin the builder's capacity on the way in.
    /// </summary>
    public short WI_GetCurrentFileName(StringBuilder pzFileName, out int plBuffLen)
    {
      return XvdsApiWin.WI_GetCurrentFileName(pzFileName, out plBuffLen);
    }

    /// <summary>
    /// lMaxFileSize and eFileOpts are forwarded unchanged. WI_StopSingleFileLogging takes no
    /// arguments, so nothing passed from here identifies which log it stops.
    /// </summary>
    public short WI_StartSingleFileLogging(string pzFileName, int lMaxFileSize, LogFileOptions eFileOpts)
    {
      return XvdsApiWin.WI_StartSingleFileLogging(pzFileName, lMaxFileSize, eFileOpts);
    }

    public short WI_StopSingleFileLogging()
    {
      return XvdsApiWin.WI_StopSingleFileLogging();
    }

    /// <summary>
    /// All five arguments, including the caller-supplied sourceThreadId, pass through unchanged;
    /// the wrapper adds no timestamp, author or thread information of its own.
    /// </summary>
    public short WI_WriteMsgToLog(int sourceThreadId, LogSeverity severity, LogEntryOptions options, LogAuthor author, string message)
    {
      return XvdsApiWin.WI_WriteMsgToLog(sourceThreadId, severity, options, author, message);
    }
  }
}
