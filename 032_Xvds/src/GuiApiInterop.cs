using System;
using System.Runtime.InteropServices;
using System.Text;
using Dorvodor.Xvds;

/// <summary>
/// Static holder for every GUIAPI.DLL entry point. Each method returns an Int16 status code, so
/// callers must check it, because out values are not meaningful on failure. All declarations must
/// stay Cdecl, since the native side cleans the stack and a StdCall mismatch corrupts it on x86.
/// </summary>
internal static class GuiApiInterop
{
    /// <summary>
    /// Resolved by the Windows loader from the DLL search path on first call. Renaming it affects
    /// every declaration below, and a missing DLL surfaces as DllNotFoundException at the first
    /// call, not at startup.
    /// </summary>
    private const string XVDS_DLL = "GUIAPI.DLL";

    #region AutoId
    /// <summary>
    /// Triggers a fresh controller scan. The count and item calls below read the list this refresh
    /// produced, so call this first.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_RefreshAutoIDList(AutoIdScanMode eScanMode);

    /// <summary>
    /// The count is a 16-bit value, so callers index items from 0 to pwCount - 1 using Int16.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetAutoIDListCount (out Int16 pwCount);

    /// <summary>
    /// The caller owns pbAutoIdInfo and must size it for one record before the call. No length is
    /// passed, so the native side writes as many bytes as its record layout needs.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetAutoIDListItemInfo (Int16 wItemNumber, byte[] pbAutoIdInfo);

    /// <summary>
    /// pwNumAddresses is in/out. Pass the capacity of pwAddress in, and read the number of filled
    /// entries back out. With a capacity of 4 and 2 addresses found, it returns 2 and only
    /// pwAddress[0..1] are valid.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_AutoIDGetAddressesForModuleID (Int16 wModuleID, Protocol Protocol, Int16[] pwAddress, ref Int16 pwNumAddresses);

    /// <summary>
    /// pwAutoIDInfoBufferLength is in/out. It carries the byte capacity of the array in and the
    /// used length back out, so reset it before each call when reusing the variable.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_AutoIDGetSecondaryModulesForModuleID (Int16 wModuleID, byte[] pwAutoIDInfoArray, ref Int16 pwAutoIDInfoBufferLength);

    /// <summary>
    /// With CharSet.Unicode the StringBuilder travels as UTF-16, so its Capacity must be at least
    /// the size passed in lEcuNameBufferSize. The native long is 32 bits, so it is passed as an int.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_AutoIDGetEcuName (Int16 wModuleID, int uAddress, bool bUseVIN, StringBuilder pcEcuName, int lEcuNameBufferSize);

    /// <summary>
    /// wBufferSize must not exceed the StringBuilder Capacity. bIsStarVinInUse is a plain bool and
    /// is marshaled as a 4-byte Win32 BOOL by default.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_AutoIDGetVehicleVinInfo (StringBuilder pcVehicleVin, Int16 wBufferSize, ref bool bIsStarVinInUse);

    /// <summary>
    /// Must succeed before any other WI_ call. Strings are marshaled as UTF-16 (CharSet.Unicode),
    /// so a null string is passed as a null pointer.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_Initialize (string strConfigFile, string strClientName);

    /// <summary>
    /// Counterpart of WI_Initialize. Handles obtained since initialization should be released
    /// before this is called.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_Destroy ();

    //Module
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_UnregisterModule (int drvHandle);
    /// <summary>
    /// Releases every module handle at once. Any drvHandle kept by the caller is no longer usable
    /// afterwards.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_UnregisterModules ();
    /// <summary>
    /// drvHandle is produced here and is the key for nearly every later call. It stays valid until
    /// WI_UnregisterModule or WI_UnregisterModules.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_RegisterModule (out int drvHandle, int modIndex, string password, string botKey);

    /// <summary>
    /// Alternative to WI_RegisterModule taking two extra string arguments. It yields the same kind
    /// of drvHandle.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_RegisterModuleEx (out int drvHandle, int modIndex, string password, string hashPassword, string tampLoc);

    /// <summary>
    /// tamper is passed as a raw byte array whose length is not sent, so its expected size is fixed
    /// by the native side.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_RegisterWithModuleInfo(out int drvHandle, int modIndex, string password, string botKey, byte[] tamper);

    /// <summary>
    /// The count bounds the nModIndex / modIndex values accepted by the index-based module calls.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetNumModules(out int pnValue);

    /// <summary>
    /// nSize gives the StringBuilder capacity in characters. pnValue is written separately by the
    /// native side.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetModuleName (int nModIndex, StringBuilder pstrString, int nSize, out int pnValue);
    /// <summary>
    /// saveEnums is passed as an int flag rather than a bool.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_ShutdownServer(int saveEnums);
    /// <summary>
    /// bufferSize is unsigned and must not exceed the StringBuilder Capacity. defVal is what the
    /// native side returns when the key is absent.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetProfileString(int drvHandle, string parentKey, string key, string defVal, StringBuilder pcBuffer, uint bufferSize);
    /// <summary>
    /// Besides the status code, setResult reports the outcome of the write itself, so check both.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetProfileString(int drvHandle, string parentKey, string key, string newVal, out int setResult);

    /// <summary>
    /// Applies per handle, so it affects only the module registered under drvHandle.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetEnumType(int drvHandle, Int16 enumType);

    /// <summary>
    /// Changes the units in which this handle reports values. Datapoint reads taken before the
    /// change keep the old units.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_ChangeUnit(int drvHandle, UnitType eUnit);
    
    /// <summary>
    /// Reply to a UI message raised through the message callbacks. drvHandle must be the handle
    /// that raised it.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SendUIMsgResp(int drvHandle, Int16 action, string actionData);
    
    /// <summary>
    /// wCount is in/out. pcBuffer receives the implementation names, so size it generously.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetRP1210Implementations(StringBuilder pcBuffer, ref Int16 wCount);
    
    /// <summary>
    /// No buffer length is passed, so pcRetVal must be preallocated large enough for any
    /// implementation name.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetModuleRP1210Implementation(int drvHandle, StringBuilder pcRetVal);
    
    /// <summary>
    /// pnValue receives the module index that matches the given DLL name.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetModIndexFromDLLName(string szModDLLName, out int pnValue);
    
    /// <summary>
    /// The count bounds nIndex for WI_GetGlobalTLAListInfo.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetGlobalTLAListCount(out int pnValue);
    
    /// <summary>
    /// None of the three StringBuilders has a length argument, so each needs enough Capacity before
    /// the call.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetGlobalTLAListInfo(int nIndex, StringBuilder pszManufacturerName, StringBuilder pszVID, StringBuilder pszDB9VID, out bool bIsActive);
    
    /// <summary>
    /// Rebuilds the list that WI_GetGlobalTLAListCount and WI_GetGlobalTLAListInfo read.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_RefreshGlobalTLAList(int drvHandle);
    
    /// <summary>
    /// Process-wide default, not tied to any drvHandle.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetDefaultVehicleAdapter(Int16 wBoardIndex);
    
    /// <summary>
    /// Reads back the process-wide default.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetDefaultVehicleAdapter (out Int16 wBoardIndex);
    
    /// <summary>
    /// Process-wide default bus, not tied to any drvHandle.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetDefaultBus(Int16 wBusNumber);
    
    /// <summary>
    /// Reads back the process-wide default bus.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetDefaultBus(out Int16 pwBusNumber);
    
    /// <summary>
    /// No buffer size is passed, so pcDefaultProtocol must be preallocated.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetDefaultRPAppProtocol(string szDeviceName, StringBuilder pcDefaultProtocol);
    
    /// <summary>
    /// bufLength is in characters and must match the StringBuilder Capacity.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetModuleNameFromHandle (int drvHandle, StringBuilder buffer, int bufLength);
    
    /// <summary>
    /// The second argument receives the support state.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetFaultNotifySupport (int drvHandle, out FaultNotifySupport pbRetVal);
    
    /// <summary>
    /// szCategories is sent as one UTF-16 string.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_CategorySelectionNotify (int drvHandle, string szCategories);
    
    /// <summary>
    /// Both lengths are in/out. pcParameters is UTF-16 text while pcResult is raw bytes, so the
    /// result length counts bytes. Reset both lengths before reusing them in a new call.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_RunVehicleAppCommand (int drvHandle, VehicleAppCommand command, StringBuilder pcParameters, ref Int16 pwParamsBufferLength, byte[] pcResult, ref Int16 pwResultsBufferLength, ref int pnValue);
    
    /// <summary>
    /// wLanguageBufferLength must not exceed the StringBuilder Capacity.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetLanguage(int drvHandle, StringBuilder pcLanguage, Int16 wLanguageBufferLength);
    
    /// <summary>
    /// ulNumVdsIdItems is in/out. It carries the capacity of ulVdsIdList in and the filled count
    /// back out. uiNumUdiListItems must equal the number of valid entries in ulUdiList.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetVdsIdsFromUdiList(int drvHandle, int[] ulUdiList, uint uiNumUdiListItems, uint[] ulVdsIdList, ref uint ulNumVdsIdItems);

    /// <summary>
    /// wDescLength is a 16-bit length, so a description is limited to 32767 characters.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetApplicationDesc (int nModIndex, StringBuilder sbDesc, Int16 wDescLength, DescriptionType eDescType);

    /// <summary>
    /// Both outs are explicitly marshaled as 4-byte BOOL, matching the default for bool.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetDPStatus(int drvHandle, uint vdsId, [MarshalAs(UnmanagedType.Bool)] out bool read, [MarshalAs(UnmanagedType.Bool)] out bool write);

    /// <summary>
    /// wBufferSize must not exceed the StringBuilder Capacity.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetDeviceInfo ( StringBuilder pcBuffer, Int16 wBufferSize );

    /// <summary>
    /// Takes the whole device-info string in one call.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetDeviceInfo (string pcBuffer);

    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetSystemBundleInfo (ref Int16 version, ref byte major, ref byte minor, ref  byte build, ref byte rev, IntPtr copyright);

    /// <summary>
    /// Counterpart of WI_GetSystemBundleInfo. Each version part must fit in 0 to 255.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetSystemBundleInfo(Int16 version, byte major, byte minor, byte build, byte rev );

    /// <summary>
    /// pwLength returns the length, and no capacity is passed in, so preallocate pcBuffer.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetDictionaryValue(string key, StringBuilder pcBuffer, out Int16 pwLength);

    /// <summary>
    /// Stores the value under key for later retrieval by WI_GetDictionaryValue.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetDictionaryValue(string key, string value);
    #endregion AutoId

    #region BinaryLoader
    /// <summary>
    /// This Function retrieves information about a vehicle.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="VehicleIndex"> index to the Vehicle</param>
    /// <param name="Characteristic"> descriptionType</param>
    /// <param name="VehicleDesc">vehicle description</param>
    /// <param name="DescBuffLength">buffer length</param>
    /// <param name="VehicleImageFileName">vehicle image file name</param>
    /// <param name="ImageBufferSize">buffer size</param>
    /// <returns> Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetVehicleBinInfo(int drvHandle, Int16 VehicleIndex, DescriptionType Characteristic, System.Text.StringBuilder VehicleDesc, Int16 DescBuffLength, byte[] VehicleImageFileName, Int16 ImageBufferSize);


    /// <summary>
    /// This Function retrieves information about a component.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="VehicleIndex"> index to the Vehicle</param>
    /// <param name="ComponentIndex">index to the component</param>
    /// <param name="Characteristic"> descriptionType</param>
    /// <param name="ComponentDesc">component description</param>
    /// <param name="DescBuffLength">buffer length</param>
    /// <param name="ComponentImageFileName">component image file name</param>
    /// <param name="ImageBufferSize">buffer size</param>
    /// <returns> Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetComponentBinInfo(int drvHandle, Int16 VehicleIndex, Int16 ComponentIndex, DescriptionType Characteristic, System.Text.StringBuilder ComponentDesc, Int16 DescBuffLength, byte[] ComponentImageFileName, Int16 ImageBufferSize);


    /// <summary>
    /// This Function retrieves information about a category.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="VehicleIndex"> index to the Vehicle</param>
    /// <param name="CategoryIndex">index to the category</param>
    /// <param name="Characteristic"> descriptionType</param>
    /// <param name="CategoryDesc">Category description</param>
    /// <param name="DescBuffLength">buffer length</param>
    /// <param name="CategoryImageFileName">Category image file name</param>
    /// <param name="ImageBufferSize">buffer size</param>
    /// <returns>Success/Error</returns>

    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetCategoryBinInfo(int drvHandle, Int16 VehicleIndex, Int16 CategoryIndex, DescriptionType Characteristic, System.Text.StringBuilder CategoryDesc, Int16 DescBuffLength, byte[] CategoryImageFileName, Int16 ImageBufferSize);


    /// <summary>
    /// This Function retrieves information about a category by its VDSID.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="wModuleID"> IFT module ID</param>
    /// <param name="VehicleIndex"> index to the Vehicle</param>
    /// <param name="categoryType">XVDS category type</param>
    /// <param name="Characteristic"> descriptionType</param>
    /// <param name="CategoryDesc">Category description</param>
    /// <param name="DescBuffLength">buffer length</param>
    /// <param name="CategoryImageFileName">Category image file name</param>
    /// <param name="ImageBufferSize">buffer size</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetCategoryBinInfoByID(int drvHandle, Int16 wModuleID, Int16 VehicleIndex, ref XvdsCategoryType categoryType, DescriptionType Characteristic, System.Text.StringBuilder CategoryDesc, Int16 DescBuffLength, byte[] CategoryImageFileName, Int16 ImageBufferSize);


    /// <summary>
    /// This Function retrieves information about a fault group.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="VehicleIndex"> index to the Vehicle</param>
    /// <param name="ComponentIndex">index to the component</param>
    /// <param name="FaultGroupIndex">index to the fault group</param>
    /// <param name="Characteristic"> descriptionType</param>
    /// <param name="uFaultGroupID">Fault group ID</param>
    /// <param name="pcFaultGroupDesc">Fault Group description</param>
    /// <param name="wDescBuffLength">buffer length</param>
    /// <param name="pcFaultGroupImageFileName">Fault Group image file name</param>
    /// <param name="uImageBufferSize">buffer size</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetFaultGroupBinInfo(int drvHandle, Int16 VehicleIndex, Int16 ComponentIndex, Int16 FaultGroupIndex, DescriptionType Characteristic, out uint uFaultGroupID, System.Text.StringBuilder pcFaultGroupDesc, Int16 wDescBuffLength, byte[] pcFaultGroupImageFileName, Int16 uImageBufferSize);

    /// <summary>
    /// This function is used to get the fault information from the XVDS binary based on the VehicleIndex,ComponentIndex,FaultGroupIndex,FaultCodeIndex.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetFaultCodeBinInfo(int drvHandle, Int16 VehicleIndex, Int16 ComponentIndex, Int16 FaultGroupIndex, Int16 FaultCodeIndex, DescriptionType Characteristic, StringBuilder FaultCodeDesc, Int16 DescBuffLength, byte[] FaultCodeImageFileName, Int16 ImageBufferSize, out long lBinaryNumber);

    /// <summary>
    /// This function is used to get the Extended fault information from the XVDS binary based on the VehicleIndex,ComponentIndex,FaultGroupIndex,FaultCodeIndex.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetFaultCodeBinExtendedInfo(int drvHandle, Int16 VehicleIndex, Int16 ComponentIndex, Int16 FaultGroupIndex, Int16 FaultCodeIndex, DescriptionType Characteristic, StringBuilder FaultCodeDesc, Int16 DescBuffLength, byte[] FaultCodeImageFileName, int ImageBufferSize, out long lBinaryNumber, out int iGroupIndex, out int iBPIIndex, byte[] FaultCodeSharedImageFileName, Int16 SharedImageBufferSize);

    /// <summary>
    /// This function is used to get the extended fault code information from the XVBI file for a driver, vehicle, and fault based upon the binary number.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetExtendedFaultCodeInfo(int drvHandle, long FaultBinaryNum, bool LazyLook, int iGroupIndex, short sArraySize, short sInstanceArraySize, [Out] int[] plInstanceArray, out short psInstanceCount);

    /// <summary>
    /// This function is used to get the Attribute information from the XVDS binary based on the VehicleIndex,ComponentIndex,FaultGroupIndex,FaultCodeIndex.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetFaultCodeAttributeBinInfo(int drvHandle, Int16 VehicleIndex, Int16 ComponentIndex, Int16 FaultGroupIndex, Int16 FaultCodeIndex, Int16 AttributeIndex, DescriptionType Characteristic, StringBuilder AttributeDesc, Int16 DescBuffLength, byte[] AttributeImageFileName, Int16 ImageBufferSize);


    /// <summary>
    /// This Function retrieves number of components.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="VehicleIndex">index to the vehicle</param>
    /// <param name="CompCount">Component count</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetComponentCount(int drvHandle, Int16 VehicleIndex, out Int16 CompCount);


    /// <summary>
    /// This Function retrieves number of categories.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="VehicleIndex">index to the vehicle</param>
    /// <param name="CatCount">Category count</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetCategoryCount(int drvHandle, Int16 VehicleIndex, out Int16 CatCount);


    /// <summary>
    /// This Function retrieves number of fault groups.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="VehicleIndex">index to the vehicle</param>
    /// <param name="ComponentIndex">index to the component</param>
    /// <param name="FGCount">Fault Group count</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetFaultGroupCount(int drvHandle, Int16 VehicleIndex, Int16 ComponentIndex, out Int16 FGCount);


    /// <summary>
    /// This Function retrieves number of faults.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="VehicleIndex">index to the vehicle</param>
    /// <param name="ComponentIndex">index to the component</param>
    /// <param name="FaultGroupIndex">index to the fault group</param>
    /// <param name="FaultCount">Fault count</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetFaultGroupFaultCodeCount(int drvHandle, Int16 VehicleIndex, Int16 ComponentIndex, Int16 FaultGroupIndex, out Int16 FaultCount);


    /// <summary>
    /// This Function retrieves number of attributes.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="VehicleIndex">index to the vehicle</param>
    /// <param name="ComponentIndex">index to the component</param>
    /// <param name="FaultGroupIndex">index to the fault group</param>
    /// <param name="FaultIndex">index to the fault</param>
    /// <param name="AttrCount">attribute count</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetFaultCodeAttributeCount(int drvHandle, Int16 VehicleIndex, Int16 ComponentIndex, Int16 FaultGroupIndex, Int16 FaultIndex, out Int16 AttrCount);


    /// <summary>
    /// This Function retrieves number of categoryDps.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="VehicleIndex">index to the vehicle</param>
    /// <param name="CategoryIndex">index to the category</param>
    /// <param name="DPCount">Datapoint count</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetCategoryDatapointCount(int drvHandle, Int16 VehicleIndex, Int16 CategoryIndex, out Int16 DPCount);


    /// <summary>
    /// This Function retrieves number of ComponetDps.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="VehicleIndex">index to the vehicle</param>
    /// <param name="ComponentIndex">index to the component</param>
    /// <param name="DPCount">Datapoint count</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetComponentDatapointCount(int drvHandle, Int16 VehicleIndex, Int16 ComponentIndex, out Int16 DPCount);


    /// <summary>
    /// This Function retrieves ComponetDpID.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="VehicleIndex">index to the vehicle</param>
    /// <param name="ComponentIndex">index to the component</param>
    /// <param name="DPIndex">Datapoint index</param>
    /// <param name="ulDPID">Datapoint ID</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetComponentDatapointID(int drvHandle, Int16 VehicleIndex, Int16 ComponentIndex, Int16 DPIndex, out uint ulDPID);


    /// <summary>
    /// This Function retrieves CategoryDpID.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="VehicleIndex">index to the vehicle</param>
    /// <param name="CategoryIndex">index to the category</param>
    /// <param name="DPIndex">Datapoint index</param>
    /// <param name="ulDPID">Datapoint ID</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetCategoryDatapointID(int drvHandle, Int16 VehicleIndex, Int16 CategoryIndex, Int16 DPIndex, out uint ulDPID);


    /// <summary>
    /// This Function retrieves the visibility flag of the component.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="VehicleIndex">index to the vehicle</param>
    /// <param name="ComponentIndex">index to the component</param>
    /// <param name="bVisibility">Visibility flag</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetComponentVisibility(int drvHandle, Int16 VehicleIndex, Int16 ComponentIndex, out bool bVisibility);


    /// <summary>
    /// Looks up by vehicle and component name rather than by index. pbEnabled is a 4-byte BOOL by
    /// default.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetComponentEnabledState(int drvHandle, string strVehicleName, string strComponentName, out bool pbEnabled);


    /// <summary>
    /// This Function retrieves the visibility flag of the category.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="VehicleIndex">index to the vehicle</param>
    /// <param name="CategoryIndex">index to the category</param>
    /// <param name="bVisibility">Visibility flag</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetCategoryVisibility(int drvHandle, Int16 VehicleIndex, Int16 CategoryIndex, out bool bVisibility);

    /// <summary>
    /// This Function retrieves the FaultCode index when a fault binary number is provided
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetFaultCodeIndexByBinaryNumber(int drvHandle, Int16 VehicleIndex, Int16 ComponentIndex, Int16 FaultGroupIndex, long lFaultBinaryNumber, out short iFaultCodeIndex);


    /// <summary>
    /// This Function retrieves the fault code tips
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetFaultCodeTips(int drvHandle, int pH7IncidentId, long lFaultBinaryNumber, System.Text.StringBuilder pwTipsBuffer, out Int16 pWTipsBufLength);


    /// <summary>
    /// This function is to get the indices values of the vehicle, component and fault group
    /// in the xvds utility for the given fault group
    /// </summary>
    /// <param name="drvHandle"> The driver Handle</param>
    /// <param name="uFaultGroupIdVds">The fault group Id</param>
    /// <param name="sVehIndex">Vehicle index</param>
    /// <param name="sCompIndex">Component Index</param>
    /// <param name="sFaultGroupIndex">Fault Group Index</param>
    /// <returns>Success / Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetIndexValuesForFaultGroupByID(int drvHandle, uint uFaultGroupIdVds, out Int16 sVehIndex, out Int16 sCompIndex, out Int16 sFaultGroupIndex);

    /// <summary>
    /// This function is to get the attribute ID for the given attribute index of a fault code
    /// </summary>
    /// <param name="drvHandle"> The driver Handle</param>
    /// <param name="lBinaryNum">BinaryNumber</param>
    /// <param name="lAttrOffset">AttrOffset</param>
    /// <param name="sAttrIndex">AttrIndex</param>
    /// <param name="sFaultCodeIndex">FaultCodeIndex</param>
    /// <returns>Success / Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetFaultCodeAttributeIDByIndex(int drvHandle, int lBinaryNum, long lAttrOffset, short sAttrIndex, out Int16 sFaultCodeIndex);

    /// <summary>
    /// No buffer length is passed, so sbAttrName must be preallocated.
    /// WI_GetFaultCodeAttributeValue takes an explicit wNameBufLength instead.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetFaultCodeAttributeNameByIndex(int drvHandle, Int16 sVehIndex, Int16 sCompIndex, Int16 sFaultGroupIndex, Int16 sFaultCodeIndex, Int16 sAttrIndex, StringBuilder sbAttrName);

    /// <summary>
    /// This function is to get the type of category
    /// </summary>
    /// <param name="drvHandle"> The driver Handle</param>
    /// <param name="sVehIndex">Vehicle index</param>
    /// <param name="sCategoryIndex"> Category Index</param>
    /// <param name="CategoryType">XVDS category type</param>
    /// <returns>Success / Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetCategoryType(int drvHandle, Int16 sVehIndex, Int16 sCategoryIndex, out XvdsCategoryType CategoryType);

    /// <summary>
    /// This function is to get the vehicle Count
    /// </summary>
    /// <param name="drvHandle"> The driver Handle</param>
    /// <param name="VehicleCount">Vehicle Count</param>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetVehicleCount(int drvHandle, out Int16 VehicleCount);

    /// <summary>
    /// This Function retrieves datapoint information from binary.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="ulVDSID">List of datapoint VDSIDs</param>
    /// <param name="Characteristic"> descriptionType</param>
    /// <param name="pcDataPointDesc">datapoint description</param>
    /// <param name="wDescBuffLength">buffer length</param>
    /// <param name="pcImageFileName">datapoint image file name</param>
    /// <param name="uImageBufferSize">buffer size</param>
    /// <returns>Success / Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetDatapointBinInfo(int drvHandle, uint ulVDSID, DescriptionType Characteristic, StringBuilder pcDataPointDesc, Int16 wDescBuffLength, byte[] pcImageFileName, Int16 uImageBufferSize);

    /// <summary>
    /// This Function retrieves number of datapoints.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="DPCount">Datapoint count</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetDatapointCount(int drvHandle, out Int16 DPCount);

    /// <summary>
    /// This function is to get the VDS Id for the corresponding Datapoint 
    /// </summary>
    /// <param name="drvHandle"> The driver Handle</param>
    /// <param name="wDpIndex"> datapoint Index</param>
    /// <param name="ulVDSID">VDSIDs</param>
    /// <returns>Success / Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetDatapointID(int drvHandle, Int16 wDpIndex, out uint ulVDSID);

    /// <summary>
    /// This function is to get VDS ID(s) for a given PID
    /// </summary>
    /// <param name="drvHandle"> The driver Handle</param>
    /// <param name="ulPID">Parameter ID</param>
    /// <param name="wVDSIDArrayLength">Input arrar size</param>
    /// <param name="pulVDSIDArray">VDSIDs</param>
    /// <param name="pwNumVDSIDs">Number of VDS IDs</param>
    /// <returns>Success / Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetVDSIDsForPID(int drvHandle, uint ulPID, Int16 wVDSIDArrayLength, uint[] pulVDSIDArray, out Int16 pwNumVDSIDs);

    /// <summary>
    /// This function is to get Datapoint vdsIds associated with a fault code
    /// </summary>
    /// <param name="drvHandle"> The driver Handle</param>
    /// <param name="ulBPIIndex">BPI Index</param>
    /// <param name="wVDSIDArrayLength">VDS ids array length</param>
    /// <param name="pulVDSIDArray">VDSid array</param>
    /// <param name="pwNumVDSIDs">number of vds ids</param>)
    /// <returns>Success / Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetFaultRelatedVDSIDs(int drvHandle, long ulBPIIndex, Int16 wVDSIDArrayLength, uint[] pulVDSIDArray, out Int16 pwNumVDSIDs);

    /// <summary>
    /// This Function retrieves datapoint information from driver.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="ulVDSID">List of datapoint VDSIDs</param>
    /// <param name="unitType"> description type</param>
    /// <param name="peNotificationInfo">datapoint Notificaition information</param>
    /// <param name="pcDataPointDesc">datapoint description</param>
    /// <param name="wDescBuffLength">buffer length</param>
    /// <param name="puRetLength">length of the return buffer</param>
    /// <returns>Success / Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetDatapointValue(int drvHandle, uint ulVDSID, UnitType unitType, out NotificationType peNotificationInfo, StringBuilder pcDataPointDesc, Int32 wDescBuffLength, out Int32 puRetLength);

    /// <summary>
    /// This Function retrieves the visibility status of the DP
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="ulVDSID">List of datapoint VDSIDs</param>
    /// <param name="bVisible">yes for visible, false for not visible</param>
    /// <returns>Success / Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetDatapointVisibility(int drvHandle, uint ulVDSID, out bool bVisible);

    /// <summary>
    /// This Function retrieves datapoint attributes from driver.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="ulVDSID">List of datapoint VDSIDs</param>
    /// <param name="eTimeType">description type</param>
    /// <param name="eAttribute">Attributes</param>
    /// <param name="eReturnType">return type</param>
    /// <param name="pcDataPointDesc">datapoint description</param>
    /// <param name="wDescBuffLength">buffer length</param>
    /// <param name="puRetLength">length of the return buffer</param>
    /// <returns>Success / Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetDatapointAttribute(int drvHandle, uint ulVDSID, XvdsTime eTimeType, XvdsAttribute eAttribute, ReturnType eReturnType, StringBuilder pcDataPointDesc, Int32 wDescBuffLength, out Int32 puRetLength);


    /// <summary>
    /// This function is used to get VDS IDs of all the DataPointes in the container dp
    /// </summary>
    /// <param name="drvHandle">driver handle</param>
    /// <param name="wVehicleIndex">The vehicle index of the container dp</param>
    /// <param name="wDpIndex">The Data Point Index of the container dp</param>
    /// <param name="pulVDSIDArray">The array into which the list of DataPointe VDS IDs are written</param>
    /// <param name="pwReqBufferLength">The length of the pulVDSIDArray</param>
    /// <param name="pwBufferLength">Actual length of the pulVDSIDArray</param>
    /// <returns>Success/ Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetCategoryDPs(int drvHandle, Int16 wVehicleIndex, int wDpIndex, uint[] pulVDSIDArray, ref Int16 pwReqBufferLength, out Int16 pwBufferLength);


    /// <summary>
    /// This function is used to get VDS IDs of all the DataPointes in the container dp.
    /// </summary>
    /// <param name="drvHandle">driver handle</param>
    /// <param name="wVehicleIndex">The vehicle index of the container dp</param>
    /// <param name="wDpIndex">The Data Point Index of the container dp</param>
    /// <param name="pulVDSIDArray">The array into which the list of DataPointe VDS IDs are written</param>
    /// <param name="pwReqBufferLength">The length of the pulVDSIDArray</param>
    /// <returns></returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetCategoryDPIDsByIndex(int drvHandle, Int16 wVehicleIndex, Int16 wDpIndex, uint[] pulVDSIDArray, ref Int16 pwReqBufferLength);


    /// <summary>
    /// This function is used to get the Container dp category IDs.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="ulVDSID">VDS IDs array</param>
    /// <param name="iCategoryIDs">Category IDs array</param>
    /// <param name="pwBufferLength">Output array length</param>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetDPContainerCategoriesID(int drvHandle, uint ulVDSID, int[] iCategoryIDs, ref Int16 pwBufferLength);

    /// <summary>
    /// This function is to get enum group count
    /// </summary>
    /// <param name="drvHandle"> The driver Handle</param>
    /// <param name="ulVDSID">VDSID of the DP</param>
    /// <param name="wGroupCount">total group count</param>
    /// <returns>Success / Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetDPEnumGroupCount(int drvHandle, uint ulVDSID, out Int16 wGroupCount);

    /// <summary>
    /// This function is to get enum group information
    /// </summary>
    /// <param name="drvHandle"> The driver Handle</param>
    /// <param name="ulVDSID">VDSID of the DP</param>
    /// <param name="wGroupIndex">group index</param>
    /// <param name="lGroupId">passes by reference, group ID</param>
    /// <param name="wNumItems">Number of enum in the group passed back by reference</param>
    /// <returns>Success / Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetDPEnumGroupInfo(int drvHandle, uint ulVDSID, Int16 wGroupIndex, out Int32 lGroupId, out Int32 wNumItems);

    /// <summary>
    /// This function is to get enum group item count
    /// </summary>
    /// <param name="drvHandle"> The driver Handle</param>
    /// <param name="ulVDSID">VDSID of the DP</param>
    /// <param name="iGroupIndex">group index</param>
    /// <param name="wEnumItemIndex">passed by reference, enum count</param>
    /// <returns> Success / Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetDPEnumGroupItemCount(int drvHandle, uint ulVDSID, Int16 iGroupIndex, out Int16 wEnumItemIndex);

    /// <summary>
    /// This function is to get enum item information
    /// </summary>
    /// <param name="drvHandle"> The driver Handle</param>
    /// <param name="ulVDSID">VDSID of the DP</param>
    /// <param name="wGroupIndex">group index</param>
    /// <param name="wItemIndex">enum item index</param>
    /// <param name="lValue">passed by reference, value of the enum item</param>
    /// <param name="lResourceKey">passed by reference, Resource Key id</param>
    /// <param name="wItemLength">passed by reference, enum value length</param>
    /// <param name="pcItem">passed by reference, enum item</param>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetDPEnumGroupItemInfo(int drvHandle, uint ulVDSID, Int16 wGroupIndex, Int16 wItemIndex, out Int32 lValue, out Int32 lResourceKey, out Int32 wItemLength, byte[] pcItem);


    /// <summary>
    /// This function is to load the resource strings.
    /// </summary>
    /// <param name="drvHandle"> driver handle</param>
    /// <param name="nResourceKey">resouce ID</param>
    /// <param name="eType">return string type</param>
    /// <param name="pcString">output string</param>
    /// <param name="wBuffLength">length of the output string</param>
    /// <returns></returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_LoadResourceString(int drvHandle, int nResourceKey, DescriptionType eType, StringBuilder pcString, Int16 wBuffLength);
    //End BinaryLoader
    #endregion

    #region Connection Services
    /// <summary>
    /// This Function retrieves PID for a given VDSID.
    /// </summary>
    /// <param name="drvHandle">Driver handle</param>
    /// <param name="ulVDSID">Given VDSID</param>
    /// <param name="ulPID">PID for the given VDSID</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetPIDForVDSID(int drvHandle, uint ulVDSID, out uint ulPID);


    /// <summary>
    /// This function is used to get the details for module that may or may not be installed.
    /// </summary>
    ///	<param name="wModIndex"> Module Index. Index is zero based and returned values from WI_GetInstalledModulesCount 
    ///							are valid indexes.</param>
    ///	<param name="pwModuleID"> Module / Tool ID.</param>
    ///	<param name="plModuleType"> Type of Module. see Module Type Constants.</param> 
    ///	<param name="pcModuleName"> Module / Tool Name.</param>	
    ///	<param name="wNameBufLength"> Length of the string buffer.</param>	
    ///	<param name="pbMajorVer"> Major version.</param>
    ///	<param name="pbMinorVer"> Minor version.</param>
    ///	<param name="bInstalled"> pass back the install state of the module</param> 
    ///	<param name="bPackageRegistration"> Registration Status.</param>
    ///	<param name="pwLanguageCode"> Language Code.</param>
    ///	<param name="pwPlatformCode"> Platform Code.</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetExtendedModuleDefinitionByIndex ( Int16 wModIndex, out Int16 pwModuleID, out int plModuleType, 
        StringBuilder pcModuleName, Int16 wNameBufLength, out byte pbMajorVer, out byte pbMinorVer, out byte pbBuildVer, out byte pbRevVer, 
        [MarshalAs(UnmanagedType.U1)] out bool bInstalled, out RegistrationStatus bPackageRegistration, out Int16 pwLanguageCode, out Int16 pwPlatformCode );

    /// <summary>
    /// This function is used to get the number of modules installed.
    /// </summary>
    /// <param name="pwNumberInstalled">The number of installed modules</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetInstalledModulesCount(out Int16 pwNumberInstalled);

    /// <summary>
    /// This function is used to get the details for a installed modules.
    /// </summary>
    ///	<param name="wModIndex"> Module Index.</param>
    ///	<param name="pwModuleID"> Module / Tool ID.</param>
    ///	<param name="plModuleType"> Type of Module. see Module Type Constants.</param> 
    ///	<param name="pcModuleName"> Module / Tool Name.</param>	
    ///	<param name="wNameBufLength"> Length of the string buffer.</param>	
    ///	<param name="pbMajorVer"> Major version.</param>
    ///	<param name="pbMinorVer"> Minor version.</param>
    ///	<param name="bPackageRegistration"> Registration Status.</param>
    /// <param name="pwSuiteReqSubModCount"> The number of submodules require by the base module.</param>
    /// <param name="pwSuiteSubModCount"> The number of submodules installed in the suite.</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetModuleDefinitionByIndex ( Int16 wModIndex, ref Int16 pwModuleID, ref int plModuleType, 
        StringBuilder pcModuleName, Int16 wNameBufLength, ref byte pbMajorVer, ref byte pbMinorVer, ref RegistrationStatus bPackageRegistration, ref Int16 pwSuiteReqSubModCount, ref Int16 pwSuiteSubModCount );

    /// <summary>
    /// This function is used to get the number of suite submodules.
    /// </summary>
    /// <param name="nModIndex">The index of the parent module for which we are getting submodules.</param>
    /// <param name="pwNumberInstalled">The number of installed suite submodules</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetSuiteSubModulesCount(Int16 nModIndex, out Int16 pwNumberInstalled);

    /// <summary>
    /// This function is used to get the details for a suite sub module (i.e. installed module that belongs to another module)
    /// </summary>
    ///	<param name="nModIndex">The index of the parent module for which we are getting submodules.</param>
    ///	<param name="wSubModIndex"> Module Index.</param>
    ///	<param name="plModuleType"> Type of Module. see Module Type Constants.</param> 
    ///	<param name="pcModuleName"> Module / Tool Name.</param>	
    ///	<param name="wNameBufLength"> Length of the string buffer.</param>	
    ///	<param name="pbMajorVer"> Major version.</param>
    ///	<param name="pbMinorVer"> Minor version.</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetSuiteSubModuleDefinitionByIndex(Int16 nModIndex, Int16 wSubModIndex, out int plModuleType, 
        StringBuilder pcModuleName, Int16 wNameBufLength, out byte pbMajorVer, out byte pbMinorVer, out byte pbBuildVer, out byte pbRevVer);


    /// <summary>
    /// Counts one use against the registered module behind drvHandle.
    /// </summary>
    [DllImport(XVDS_DLL, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_IncrementUsageCount(int drvHandle);


    /// <summary>
    /// This function retrieves the number of faults
    /// received from the controller.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="uFaultCount">Passes back the number of Fault Code Count</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetReceivedFaultCodeCount(int drvHandle, out Int16 uFaultCount);

    /// <summary>
    /// This function retrieves the number of faults
    /// received from the controller.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="filterFaultType">only send Faults of the particular type.</param>
    /// <param name="uFaultCount">Passes back the number of Fault Code Count</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetReceivedFaultCodeCountEx(int drvHandle, FaultType filterFaultType, out Int16 uFaultCount);

    /// <summary>
    /// This function retrieves the fault code group number  and binary number 
    /// received from the controller.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="wFaultIndex"> The index to the faults</param>
    /// <param name="uVdsFaultGroupID"> VDS Id of the Fault Group Idetified by wFaultIndex</param>
    /// <param name="lFaultBinaryNumber"> Fault Code binary number</param>
    /// <param name="pCtrlAct">Controller Action</param>
    /// <param name="pFaultActive">State of the Fault. Active or Inactive</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetReceivedFaultCode(int drvHandle, Int16 wFaultIndex, out  uint uVdsFaultGroupID, 
        out long lFaultBinaryNumber, out uint pCtrlAct, out bool pFaultActive);

    /// <summary>
    /// This function retrieves the fault code group number and binary number 
    /// received from the controller, together with the controller address.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="wFaultIndex"> The index to the faults</param>
    /// <param name="uVdsFaultGroupID"> VDS Id of the Fault Group Idetified by wFaultIndex</param>
    /// <param name="lFaultBinaryNumber"> Fault Code binary number</param>
    /// <param name="pCtrlAct">Controller Action</param>
    /// <param name="pFaultActive">State of the Fault. Active or Inactive</param>
    /// <param name="ControllerAddress">Controller Address</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetReceivedFaultCode(int drvHandle, Int16 wFaultIndex, out  uint uVdsFaultGroupID, 
        out long lFaultBinaryNumber, out uint pCtrlAct, out bool pFaultActive, out int ControllerAddress);


    /// <summary>
    /// This function retrieves the fault code group number and binary number 
    /// received from the controller.  Filtering out all but fault codes of 
    /// type eFaultType.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="eFaultType"> The eFaultType of fault to be retrieved</param>
    /// <param name="wFaultIndex"> The index to the faults</param>
    /// <param name="uVdsFaultGroupID"> VDS Id of the Fault Group Idetified by wFaultIndex</param>
    /// <param name="lFaultBinaryNumber"> Fault Code binary number</param>
    /// <param name="pCtrlAct">Controller Action</param>
    /// <param name="pFaultActive">State of the Fault. Active or Inactive</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetReceivedFaultCodeEx(int drvHandle, FaultType eFaultType, Int16 wFaultIndex, out  uint uVdsFaultGroupID, 
        out long lFaultBinaryNumber, out uint pCtrlAct, out bool pFaultActive);

    /// <summary>
    /// This function retrieves the fault code group number and binary number 
    /// received from the controller.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="eFaultType"> The eFaultType of fault to be retrieved</param>
    /// <param name="wFaultIndex"> The index to the faults</param>
    /// <param name="uVdsFaultGroupID"> VDS Id of the Fault Group Idetified by wFaultIndex</param>
    /// <param name="lFaultBinaryNumber"> Fault Code binary number</param>
    /// <param name="pCtrlAct">Controller Action</param>
    /// <param name="pFaultActive">State of the Fault. Active or Inactive</param>
    /// <param name="ControllerAddress">Controller Address</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetReceivedFaultCodeEx(int drvHandle, FaultType eFaultType, Int16 wFaultIndex, out  uint uVdsFaultGroupID, 
        out long lFaultBinaryNumber, out uint pCtrlAct, out bool pFaultActive, out int ControllerAddress);


    /// <summary>
    /// This function clears the faullts from the controller
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="szComponents"> semicolon seperated list of component VIDs</param>
    /// <param name="bystandardConvention">Specify TRUE to use the controller standard (y/n) to clear faults</param>
    /// <returns></returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearControllerFaultCodes(int drvHandle, string szComponents, bool bystandardConvention);


    /// <summary>
    /// This functions gets the fault codes from the controller.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_RetrieveFaultCodes(int drvHandle);

    /// <summary>
    /// This function is used to clear all fault codes for the fault groups associated with the component.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="uFaultGroupID">The id for the component to clear.</param>
    /// <returns>success/Error</returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_SetFaultGroupCleared(int drvHandle, uint uFaultGroupID);

    /// <summary>
    /// This function is used to clear all faults.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <returns>success/Error</returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_SetAllFaultsCleared(int drvHandle);

    /// <summary>
    /// This function is used to retrieve a scaled attribute value for the attribute specified.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="uFaultGroupID">The id of the fault group from VDS</param>
    /// <param name="lBinaryNum">The binary number of the fault code</param>
    /// <param name="eFaultCodeField">The requested format of the results from the function.</param>
    /// <param name="wNameStrBufLen">The size of the name buffer.</param>
    /// <param name="pucBuffer">The data buffer to be populated by the function.</param>
    /// <returns>success/Error</returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetScaledAttributeByID(int drvHandle, int uFaultGroupID, long lBinaryNum, DescriptionType eFaultCodeField, int wNameStrBufLen, StringBuilder pucBuffer);

    /// <summary>
    /// Overload with an extra description buffer length. The runtime chooses the native call by
    /// argument count, so both overloads bind to the same export.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetScaledAttributeByID(int drvHandle, int uFaultGroupID, long lBinaryNum, DescriptionType eFaultCodeField, int wNameStrBufLen, StringBuilder pucBuffer, int wDescBufferLen);

    /// <summary>
    /// This function is used to retrieve a scaled attribute value for the attribute specified.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="uFaultGroupID">The id of the fault group from VDS</param>
    /// <param name="lBinaryNum">The binary number of the fault code</param>
    /// <param name="eFaultCodeField">The requested format of the results from the function.</param>
    /// <param name="szAttrName">The attribute to be retrieved from the controller.  This is not case sensitive.</param>
    /// <param name="pucBuffer">The data buffer to be populated by the function.</param>
    /// <returns>Success/Error</returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetScaledAttributeByName(int drvHandle, int uFaultGroupID, long lBinaryNum, DescriptionType eFaultCodeField, string szAttrName, StringBuilder pucBuffer);

    /// <summary>
    /// Same as the overload above with an explicit wDescBufferLen. Keep it no larger than the
    /// pucBuffer Capacity.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetScaledAttributeByName(int drvHandle, int uFaultGroupID, long lBinaryNum, DescriptionType eFaultCodeField, string szAttrName, StringBuilder pucBuffer, int wDescBufferLen);

    /// <summary>
    /// wNameBufLength bounds what is written into sbAttrName.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetFaultCodeAttributeValue(int drvHandle, Int16 sVehIndex, Int16 sCompIndex, Int16 sFaultGroupIndex, Int16 sFaultCodeIndex, Int16 sAttrIndex, StringBuilder sbAttrName, Int16 wNameBufLength);

    /// <summary>
    /// This function is used to clear a fault code.
    /// </summary>
    /// <param name="drvHandle"> Driver Handle</param>
    /// <param name="uFaultGroupID">VDS ID for the fault</param>
    /// <param name="lBinaryNum">Fault code binary number </param>
    /// <param name="ControllerAddress">Controller Address</param>
    /// <returns>success/Error</returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearControllerFaultCode(int drvHandle, uint uFaultGroupID, long lBinaryNum, int ControllerAddress);

    //End Connection Services
    #endregion
    #region Notification Services

    #region Callback Notifications
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_SetNotifyHandler(NotifyCallback Callback, object pxParam);


    /// <summary>
    /// Removes the handler set by WI_SetNotifyHandler. The delegate passed there must stay
    /// referenced from managed code until this call, or the GC may collect it while native code
    /// still calls it.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearNotifyHandler();


    /// <summary>
    /// Datapoint callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetDatapointCallBack(DatapointCallback pCallBack);

    /// <summary>
    /// Datapoint callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearDatapointCallBack();


    /// <summary>
    /// Datapoint notify with reason callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetDPNotifyWithReasonCallBack(DatapointWithReasonCallback pCallBack);

    /// <summary>
    /// Datapoint notify with reason callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearDPNotifyWithReasonCallBack();

    /// <summary>
    /// Set the Fault code callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_SetFaultCodeCallBack(FaultCodeCallback pCallBack);

    /// <summary>
    /// Clear the Fault code callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearFaultCodeCallBack();

    /// <summary>
    /// Connection status callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetConnectionStatusCallBack(ConnectionStatusCallback pCallBack);

    /// <summary>
    /// Connection status callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearConnectionStatusCallBack();

    /// <summary>
    /// General message callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetGeneralMsgCallBack(GeneralMsgCallback pCallBack);

    /// <summary>
    /// General message callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearGeneralMsgCallBack();

    /// <summary>
    /// Data input message callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetDataInputMsgCallBack(DataInputMsgCallback pCallBack);

    /// <summary>
    /// Data input message callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearDataInputMsgCallBack();


    /// <summary>
    /// Set Gauge message callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetGaugeMsgCallBack(GaugeMsgCallback pCallBack);

    /// <summary>
    /// Clear Gauge message callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearGaugeMsgCallBack();

    /// <summary>
    /// Playback status callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetPlaybackStatusCallBack(PlaybackStatusCallback pCallBack);

    /// <summary>
    /// Playback status callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearPlaybackStatusCallBack();

    /// <summary>
    /// Recording Complete callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetRecordingCompleteCallBack(RecordingCompleteCallback pCallBack);

    /// <summary>
    /// Recording Complete callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearRecordingCompleteCallBack();

    /// <summary>
    /// Heartbeat status callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_SetHeartBeatStatusCallBack(HeartbeatCallback pCallBack);


    /// <summary>
    /// Heartbeat status callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearHeartBeatStatusCallBack();

    /// <summary>
    /// Clear ALL callbacks
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearAllCallbacks();

    #endregion

    /// <summary>
    /// Subscribes one VDS ID when bSubscribe is true and unsubscribes when false. pxHandle
    /// identifies the subscription.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_SetDPNotify (int drvHandle, uint ulVDSID, NotificationType eNotificationType, 
        [MarshalAs(UnmanagedType.Bool)]bool bSubscribe, out int pxHandle);
    /// <summary>
    /// nNumVDSIDs must not exceed the length of pulVDSIDList. It is Int16, so at most 32767 IDs per
    /// call.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_SetDPNotifyEx (int drvHandle, uint[] pulVDSIDList, Int16 nNumVDSIDs, NotificationType eNotificationType, 
        [MarshalAs(UnmanagedType.Bool)]bool bSubscribe);
    /// <summary>
    /// With bClearAll true, existing subscriptions are cleared as part of this call, so the list
    /// given here replaces rather than adds to them.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_SubscribeForDPNotifications (int drvHandle, uint[] pulVDSIDList, Int16 nNumVDSIDs, 
        NotificationType eNotificationType, [MarshalAs(UnmanagedType.Bool)]bool bSubscribe, [MarshalAs(UnmanagedType.Bool)]bool bClearAll);
    /// <summary>
    /// Drops every datapoint subscription of this handle.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearDPNotify (int drvHandle);
    /// <summary>
    /// Drops only the listed IDs, with the same count rules as WI_SetDPNotifyEx.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearDPNotifyEx (int drvHandle, uint[] pulVDSIDList, Int16 nNumVDSIDs);
    /// <summary>
    /// Fault-level counterpart of WI_SetDPNotify.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_SetFaultNotify (int drvHandle, uint ulVDSID, NotificationType eNotificationType, 
        [MarshalAs(UnmanagedType.Bool)]bool bSubscribe, out int pxHandle);
    /// <summary>
    /// Drops fault subscriptions for this handle.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearFaultNotify (int drvHandle);

    /// <summary>
    /// Enables module notifications for this handle.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_SetModNotify (int drvHandle);
    /// <summary>
    /// Counterpart of WI_SetModNotify.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearModNotify (int drvHandle);

    /// <summary>
    /// bAbort is a 4-byte BOOL. Pass false again to clear the abort state.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetAbort(int drvHandle, bool bAbort);

    /// <summary>
    /// The delegate must remain referenced until WI_ClearGenericDataInputMsgCallBack is called,
    /// because native code keeps only a function pointer.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetGenericDataInputMsgCallBack(GenericDataInputMsgCallback pCallBack);

    /// <summary>
    /// Data input message callback
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearGenericDataInputMsgCallBack();

    /// <summary>
    /// Generic comunication driver message notifications
    /// </summary>
    /// <param name="pCallBack">Function that responds to a generic notification</param>
    /// <returns></returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetGenericMsgCallBack(GenericMsgCallback pCallBack);

    /// <summary>
    /// Clears generic comunication driver message notifications
    /// </summary>

    /// <returns></returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearGenericMsgCallBack();

    /// <summary>
    /// Fault information notifications
    /// </summary>
    /// <param name="pCallBack">Function that responds to a fault information notification</param>
    /// <returns></returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SetFaultInfoCallBack(FaultInfoCallback pCallBack);

    /// <summary>
    /// Clears fault information notifications
    /// </summary>

    /// <returns></returns>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_ClearFaultInfoCallBack();
    #endregion

    #region Datapoint Services
    /// <summary>
    /// Gets the ClientWCCMDs function lists
    /// </summary>
    /// <param name="drvHandle"></param>
    /// <param name="xNumCommands"></param>
    /// <returns></returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetClientFnCount(int drvHandle, out int xNumCommands);

    /// <summary>
    /// Gets the ClientWCCMDs function lists
    /// </summary>
    /// <param name="drvHandle"></param>
    /// <param name="xNumCommands"></param>
    /// <param name="xFnCmdIDs"></param>
    /// <returns></returns>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetClientFnCmdIDs(int drvHandle, [Out] int[] xFnCmdIDs, ref int xNumCommands);

    /// <summary>
    /// nSize is the StringBuilder capacity in characters.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetClientFnDesc (int drvHandle, int nCommandID, StringBuilder pstrCommand, int nSize);

    /// <summary>
    /// The count tells how many entries WI_GetClientFnParams can return.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetClientFnParamCount(int drvHandle, int nCommandID, out int wNumParams);

    /// <summary>
    /// wNumParams is in/out, while the Param value is returned as a single struct.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_GetClientFnParams(int drvHandle, int nCommandID, out Param xParams, ref int wNumParams);
    #endregion

    #region Power Management
    //power api
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetCurrentPowerState (out PowerSource powerSource, out BatteryStatus batteryStatus, out uint batteryPercentRemaining);

    /// <summary>
    /// notificationIndex is the token for WI_UnsubscribePowerNotifications. The callback delegate
    /// must stay referenced until then.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_SubscribePowerNotifications (out Int16 notificationIndex, PowerNotificationCallback notificationCallback, ref IntPtr context);

    /// <summary>
    /// Pass the index from WI_SubscribePowerNotifications.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_UnsubscribePowerNotifications (Int16 notificationIndex);
    #endregion

    #region Record Playback Services


    /// <summary>
    /// pSessionID identifies the new session. Start the session before WI_RecordStart.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_RecordStartSession(Int16 wModuleID, int drvHandle, out int pSessionID);

    /// <summary>
    /// The record-all flag is passed as an int here.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_RecordStart(int drvHandle, int bRecordAllData, bool bClearFileOnStart);

    /// <summary>
    /// Same export as the int overload, taking an XvdsTime enum in the flag position. The enum is
    /// marshaled as its underlying integer.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_RecordStart(int drvHandle, XvdsTime RecordAllData, bool bClearFileOnStart);

    /// <summary>
    /// Stops recording, while the session stays open until WI_RecordEndSession.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_RecordStop(int drvHandle);

    /// <summary>
    /// pFileName is the UTF-16 path that receives the session data.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_RecordEndSession(int drvHandle, string pFileName);

    /// <summary>
    /// bRecord is an int flag and ViType is 16-bit.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_RecordUpdateSession(int drvHandle, int bRecord, Int16 ViType);

    //Api to add book mark at runtime
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_RecordBookMark(int drvHandle, Int16 bmnum);

    /// <summary>
    /// Opens a recorded file and returns both a session ID and a playback ID.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_PlaybackStartSession(string pLogFileName, string pFileName, out int pSessionID, out int pPlaybackID);

    /// <summary>
    /// The count bounds nIndex for WI_PlaybackGetModuleInfo.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_PlaybackGetModuleCount(int drvHandle, out Int16 pnModuleCount);

    /// <summary>
    /// The struct is passed by ref, so its managed layout must match the native one field for
    /// field.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_PlaybackGetModuleInfo(int drvHandle, Int16 nIndex, ref XvdsPlaybackModuleInfo pModuleProperties);

    /// <summary>
    /// Closes the session opened by WI_PlaybackStartSession.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_PlaybackEndSession(int drvHandle);

    /// <summary>
    /// Starts or resumes playback.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_PlaybackPlay(int drvHandle);

    /// <summary>
    /// Pauses playback, which WI_PlaybackPlay can resume.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_PlaybackPause(int drvHandle);

    /// <summary>
    /// Advances playback by nNumRecsToStep records.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_PlaybackStep(int drvHandle, int nNumRecsToStep);

    /// <summary>
    /// Stops playback while the session stays open.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_PlaybackStop(int drvHandle);

    /// <summary>
    /// bLoop is a 4-byte BOOL.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_PlaybackLoop(int drvHandle, bool bLoop);

    /// <summary>
    /// uNotify is passed through as an unsigned value.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_PlaybackSetNotify(int drvHandle, uint uNotify);

    /// <summary>
    /// Sets the speed factor for replay delays.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_PlaybackSetDelayMultiplier (int drvHandle, DelayMultiplier pDelayMultiplier);

    /// <summary>
    /// The count bounds nIndex for WI_PlaybackGetBookMarkInfo.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_PlaybackGetBookMarkCount (int drvHandle, out Int16 pnCount);

    /// <summary>
    /// pTicks gives the bookmark position in the recording.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_PlaybackGetBookMarkInfo(int drvHandle, Int16 nIndex, out Int16 pwBookMarkNumber, out int pTicks);
    #endregion

    #region Snapshot Services

    /// <summary>
    /// The status code is the answer here, so no out value exists.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_IsSnapshotDataAvailable(int drvHandle, int wModuleID, SnapshotType eSnapshotType);

    /// <summary>
    /// Writes a snapshot file for the given module and snapshot type.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SnapshotCreateFile(int drvHandle, int wModuleID, SnapshotType eSnapshotType);

    /// <summary>
    /// Pulls snapshot data from the controller for wModuleID.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SnapshotGetDataFromController(int drvHandle, int wModuleID);

    /// <summary>
    /// pwArrayBufferLength returns the number of IDs.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SnapshotGetVDSIDs (int drvHandle, int wModuleID, SnapshotType eSnapshotType, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] out int[] uVDSIDArray, out Int16 pwArrayBufferLength);

    /// <summary>
    /// pwNumRecs is in/out.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int16 WI_SnapshotPlayback (int drvHandle, int wModuleID, SnapshotCommand pCommand, ref Int16 pwNumRecs);
    #endregion Snapshot Services

    #region File Export Services
    /// <summary>
    /// Both paths are UTF-16, and the input must be an existing recording.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_ExportRecordingPkg ( string szInputFileName, string szOutputFileName, ExportFormat exportFormat );
    #endregion File Export Services

    #region Log Services

    //  LogComSvc
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetLoggedAuthors (LogAuthor[] enabledLogAuthors, out int enabledLogAuthorCount);

    /// <summary>
    /// enabledLogAuthorCount must not exceed the array length.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_SetLoggedAuthors (LogAuthor[] enabledLogAuthors, int enabledLogAuthorCount);

    /// <summary>
    /// fileNameLen is returned and no capacity is sent, so preallocate curFileName.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_GetCurrentFileName (StringBuilder curFileName, out int fileNameLen);

    /// <summary>
    /// nMaxNumBytesPerFile limits the size of each file.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_StartSingleFileLogging (string fileName, int nMaxNumBytesPerFile, LogFileOptions logFileOptions);

    /// <summary>
    /// Ends logging started by WI_StartSingleFileLogging.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_StopSingleFileLogging ();

    /// <summary>
    /// msg is written as UTF-16 under the given severity and author.
    /// </summary>
    [DllImport(XVDS_DLL, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
    public static extern Int16 WI_WriteMsgToLog (int drvHandle, LogSeverity logSeverity, LogEntryOptions logEntryOptions, LogAuthor logAuthor, string msg);
    #endregion
}
