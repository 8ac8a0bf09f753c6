using System;
using System.Text;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// The engine API the client creates by default, with the engine's protocol names.
    /// </summary>
    internal class DorvodorXvdsApi : XvdsApi
    {
        public const string CONNECT_PROTO_J1708_STR = "J1708";
        public const string CONNECT_PROTO_OBDII_STR = "OBDII";
        public const string CONNECT_PROTO_J1939_STR = "J1939";
        public const string CONNECT_PROTO_160BAUD_STR = "160BAUD";
        public const string CONNECT_PROTO_J1850PWM_STR = "J1850PWM";
        public const string CONNECT_PROTO_VPWBUS_STR = "VPWBUS";
        public const string CONNECT_PROTO_CAN500_STR = "CAN500";
        public const string CONNECT_PROTO_ALDL9600_STR = "ALDL9600";
        public const string CONNECT_PROTO_ISO9141_STR = "ISO9141";
        public const string CONNECT_PROTO_ISO15765_STR = "ISO15765";
        public const string CONNECT_PROTO_FT_ISO15765_STR = "FT_ISO15765";
        public const string CONNECT_PROTO_SW_ISO15765_STR = "SW_ISO15765";
        public const string CONNECT_PROTO_ALDL8192_STR = "ALDL8192";
        public const string CONNECT_PROTO_KWP2000_STR = "KWP2000";
    }

    /// <summary>
    /// The facade the client, modules, datapoints, fault codes and AutoId call, mapped onto the
    /// engine's WI_* entry points of IDeviceApi.
    /// </summary>
    internal static class DeviceApiFacade
    {
        // Client
        public static int SetVdsCallbacks(this IDeviceApi api, string transport, string language) => api.WI_Initialize(transport, language);
        public static bool IsRecordingEmulating(this IDeviceApi api)
        {
            var value = new StringBuilder(16);
            short size = (short)value.Capacity;
            return api.WI_GetDictionaryValue("RecordingEmulation", value, out size) == 0 && value.ToString() == "1";
        }
        public static short GetDictionaryValue(this IDeviceApi api, string key, StringBuilder value, ref short size)
        {
            // The engine reads the buffer size from the size it writes back.
            short length = size;
            short result = api.WI_GetDictionaryValue(key, value, out length);
            size = length;
            return result;
        }
        public static short SetDictionaryValue(this IDeviceApi api, string key, string value) => api.WI_SetDictionaryValue(key, value);
        public static short ClearCallbacks(this IDeviceApi api) => api.WI_ClearAllCallbacks();
        public static short RegisterDataInputMessageCallback(this IDeviceApi api, DataInputMsgCallback callback) => api.WI_SetDataInputMsgCallBack(callback);
        public static short SetGenericDataInputCallback(this IDeviceApi api, GenericDataInputMsgCallback callback) => api.WI_SetGenericDataInputMsgCallBack(callback);
        public static short SetGenericMessageCallback(this IDeviceApi api, GenericMsgCallback callback) => api.WI_SetGenericMsgCallBack(callback);
        public static short RegisterConnectionStatusCallback(this IDeviceApi api, ConnectionStatusCallback callback) => api.WI_SetConnectionStatusCallBack(callback);
        public static short RegisterDatapointCallback(this IDeviceApi api, DatapointWithReasonCallback callback) => api.WI_SetDPNotifyWithReasonCallBack(callback);
        public static short RegisterFaultCodeCallback(this IDeviceApi api, FaultCodeCallback callback) => api.WI_SetFaultCodeCallBack(callback);
        public static short RegisterFaultInformationCallback(this IDeviceApi api, FaultInfoCallback callback) => api.WI_SetFaultInfoCallBack(callback);
        public static short RegisterGaugeMessageCallback(this IDeviceApi api, GaugeMsgCallback callback) => api.WI_SetGaugeMsgCallBack(callback);
        public static short RegisterGeneralMessageCallback(this IDeviceApi api, GeneralMsgCallback callback) => api.WI_SetGeneralMsgCallBack(callback);
        public static short SubscribeToPowerNotifications(this IDeviceApi api, ref short handle, PowerNotificationCallback callback, ref IntPtr param)
        {
            short result = api.WI_SubscribePowerNotifications(out short cookie, callback, ref param);
            if (result == 0)
            {
                handle = cookie;
            }
            return result;
        }
        public static short UnsubscribeToPowerNotifications(this IDeviceApi api, short handle) => api.WI_UnsubscribePowerNotifications(handle);

        // AutoId
        public static short Scan(this IDeviceApi api, short deviceType, uint scanMode)
        {
            api.WI_SetDefaultVehicleAdapter(deviceType);
            return (short)(api.WI_RefreshAutoIDList((AutoIdScanMode)scanMode) == 0 ? 1 : 0);
        }
        public static int GetAutoIdItems(this IDeviceApi api, short moduleId, out AutoIdItem[] items, ref short error)
        {
            short count = 32;
            items = new AutoIdItem[count];
            error = api.WI_AutoIDGetSecondaryModulesForModuleID(moduleId, items, ref count);
            Array.Resize(ref items, error == 0 ? count : 0);
            return items.Length;
        }
        public static short GetSupportedAddresses(this IDeviceApi api, short moduleId, Protocol protocol, short[] addresses, ref short count) => api.WI_AutoIDGetAddressesForModuleID(moduleId, protocol, addresses, ref count);
        public static short GetVin(this IDeviceApi api, StringBuilder vin, short length, ref bool isValid) => api.WI_AutoIDGetVehicleVinInfo(vin, length, ref isValid);
        public static XvdsResult Register(this IDeviceApi api, ref int handle, int index, string language, string rp1210Name, uint moduleInformation)
        {
            var result = (XvdsResult)api.WI_RegisterWithModuleInfo(out int registered, index, language, rp1210Name, BitConverter.GetBytes(moduleInformation));
            if (result == XvdsResult.Success)
            {
                handle = registered;
            }
            return result;
        }

        // Module
        public static int RegistrationAdd(this IDeviceApi api, ref int handle, int moduleId, string language, string name, string moduleInformation) => api.WI_RegisterModuleEx(out handle, moduleId, language, name, moduleInformation);
        public static int RegistrationEdit(this IDeviceApi api, ref int handle, int moduleId, string language, string ecuId, string name) => api.WI_RegisterModuleEx(out handle, moduleId, language, name, ecuId);
        public static short UnregisterModule(this IDeviceApi api, int handle) => api.WI_UnregisterModule(handle);
        public static short SetUnitType(this IDeviceApi api, int handle, UnitType unitType) => api.WI_ChangeUnit(handle, unitType);
        public static short GetVehicleCount(this IDeviceApi api, int handle, ref short count)
        {
            short result = api.WI_GetVehicleCount(handle, out short value);
            count = value;
            return result;
        }
        public static short GetApplicationDescription(this IDeviceApi api, int handle, StringBuilder description, short length, DescriptionType type) => api.WI_GetApplicationDesc(handle, description, length, type);
        public static short RunVehicleAppCommand(this IDeviceApi api, int handle, VehicleAppCommand command, StringBuilder ioParam, ref short ioParamSize, byte[] ioParamRaw, ref short ioParamRawSize, ref int result) => api.WI_RunVehicleAppCommand(handle, command, ioParam, ref ioParamSize, ioParamRaw, ref ioParamRawSize, ref result);
        public static short SendMessageResponse(this IDeviceApi api, int handle, short selection, string data) => api.WI_SendUIMsgResp(handle, selection, data);
        public static short SetAbortFlag(this IDeviceApi api, int handle, bool abort) => api.WI_SetAbort(handle, abort);
        public static short SelectCategory(this IDeviceApi api, int handle, string symbolicName) => api.WI_CategorySelectionNotify(handle, symbolicName);
        public static short GetCategoryCount(this IDeviceApi api, int handle, short vehicleIndex, ref short count)
        {
            short result = api.WI_GetCategoryCount(handle, vehicleIndex, out short value);
            count = value;
            return result;
        }
        public static short GetCategoryInformation(this IDeviceApi api, int handle, short vehicleIndex, short categoryIndex, ref XvdsCategoryType type)
        {
            short result = api.WI_GetCategoryType(handle, vehicleIndex, categoryIndex, out XvdsCategoryType value);
            type = value;
            return result;
        }
        public static short GetCategoryVisibility(this IDeviceApi api, int handle, short vehicleIndex, short categoryIndex, ref bool visible)
        {
            short result = api.WI_GetCategoryVisibility(handle, vehicleIndex, categoryIndex, out bool value);
            visible = value;
            return result;
        }
        public static short GetCategoryDescription(this IDeviceApi api, int handle, short vehicleIndex, short categoryIndex, DescriptionType type, StringBuilder description, short length, ref string symbolicName, short symbolicNameLength)
        {
            short result = api.WI_GetCategoryBinInfo(handle, vehicleIndex, categoryIndex, type, description, length, out string name, symbolicNameLength);
            symbolicName = name;
            return result;
        }
        public static short GetCategoryById(this IDeviceApi api, int handle, short vehicleIndex, short categoryId, ref XvdsCategoryType type, DescriptionType descriptionType, StringBuilder description, short length, ref string symbolicName, short symbolicNameLength)
        {
            short result = api.WI_GetCategoryBinInfoByID(handle, vehicleIndex, categoryId, ref type, descriptionType, description, length, out string name, symbolicNameLength);
            symbolicName = name;
            return result;
        }
        public static short ConvertUdisToDescriptions(this IDeviceApi api, int handle, int[] udis, uint count, uint[] ids, ref uint idCount) => api.WI_GetVdsIdsFromUdiList(handle, udis, count, ids, ref idCount);
        public static short DatapointSubscribe(this IDeviceApi api, int handle, uint[] ids, short count, NotificationType type, bool oneShot, bool notifyCurrentValue) => api.WI_SubscribeForDPNotifications(handle, ids, count, type, oneShot, notifyCurrentValue);
        public static short DatapointUnsubscribe(this IDeviceApi api, int handle, uint[] ids, short count) => api.WI_ClearDPNotifyEx(handle, ids, count);
        public static short ClearFaultCodes(this IDeviceApi api, int handle, string componentName, bool clearAll) => api.WI_ClearControllerFaultCodes(handle, componentName, clearAll);
        public static short GetFaultCodesCount(this IDeviceApi api, int handle, ref short count)
        {
            short result = api.WI_GetReceivedFaultCodeCount(handle, out short value);
            count = value;
            return result;
        }

        // Fault groups: components of a vehicle, fault groups of a component.
        public static short GetFaultCodeGroupCount(this IDeviceApi api, int handle, short vehicleIndex, ref short count)
        {
            short result = api.WI_GetComponentCount(handle, vehicleIndex, out short value);
            count = value;
            return result;
        }
        public static short GetFaultCodeGroupLength(this IDeviceApi api, int handle, short vehicleIndex, short componentIndex, ref short count)
        {
            short result = api.WI_GetFaultGroupCount(handle, vehicleIndex, componentIndex, out short value);
            count = value;
            return result;
        }
        public static short GetFaultCodeGroup(this IDeviceApi api, int handle, short vehicleIndex, short componentIndex, short groupIndex, DescriptionType type, ref uint groupId, StringBuilder description, short length, ref string symbolicName, short symbolicNameLength)
        {
            short result = api.WI_GetFaultGroupBinInfo(handle, vehicleIndex, componentIndex, groupIndex, type, out uint id, description, length, out string name, symbolicNameLength);
            groupId = id;
            symbolicName = name;
            return result;
        }
        public static short SubscribeFaultCodeGroup(this IDeviceApi api, int handle, uint groupId, NotificationType type, bool oneShot, ref int cookie) => api.WI_SetFaultNotify(handle, groupId, type, oneShot, out cookie);
        public static short UnsubscribeFaultCodeGroup(this IDeviceApi api, int cookie) => api.WI_ClearFaultNotify(cookie);

        // Datapoints
        public static short GetValue(this IDeviceApi api, int handle, uint id, XvdsTime time, XvdsAttribute attribute, ReturnType returnType, StringBuilder value, short length, ref int returnLength)
        {
            short result = api.WI_GetDatapointAttribute(handle, id, time, attribute, returnType, value, length, out int valueLength);
            returnLength = valueLength;
            return result;
        }
        public static short GetDescription(this IDeviceApi api, int handle, uint id, DescriptionType type, StringBuilder description, short length, ref string symbolicName, short symbolicNameLength)
        {
            short result = api.WI_GetDatapointBinInfo(handle, id, type, description, length, out string name, symbolicNameLength);
            symbolicName = name;
            return result;
        }
        public static short GetDescription(this IDeviceApi api, int handle, int resourceId, DescriptionType type, StringBuilder description, short length) => api.WI_LoadResourceString(handle, resourceId, type, description, length);
        public static short GetDatapointContainerIds(this IDeviceApi api, int handle, uint id, int[] categoryIds, ref short count) => api.WI_GetDPContainerCategoriesID(handle, id, categoryIds, ref count);
        public static short GetEnumerationsCount(this IDeviceApi api, int handle, uint id, ref short count)
        {
            short result = api.WI_GetDPEnumGroupCount(handle, id, out short value);
            count = value;
            return result;
        }
        public static short GetEnumerationValue(this IDeviceApi api, int handle, uint id, short groupIndex, ref short itemCount)
        {
            short result = api.WI_GetDPEnumGroupItemCount(handle, id, groupIndex, out short value);
            itemCount = value;
            return result;
        }
        public static short GetEnumeration(this IDeviceApi api, int handle, uint id, short groupIndex, short itemIndex, ref int itemId, ref int resourceId, ref int value, ref string format)
        {
            short result = api.WI_GetDPEnumGroupItemInfo(handle, id, groupIndex, itemIndex, out int item, out int resource, out int itemValue, out string itemFormat);
            itemId = item;
            resourceId = resource;
            value = itemValue;
            format = itemFormat;
            return result;
        }

        // Fault codes
        public static short GetFaultCodeIndex(this IDeviceApi api, int handle, uint groupId, out short vehicleIndex, out short componentIndex, out short groupIndex) => api.WI_GetIndexValuesForFaultGroupByID(handle, groupId, out vehicleIndex, out componentIndex, out groupIndex);
        public static short IsFaultCodeDefined(this IDeviceApi api, int handle, short vehicleIndex, short componentIndex, short groupIndex, long faultId, out short faultIndex) => api.WI_GetFaultCodeIndexByBinaryNumber(handle, vehicleIndex, componentIndex, groupIndex, faultId, out faultIndex);
        public static short FaultCodeDefinition_GetStringInformation(this IDeviceApi api, int handle, short vehicleIndex, short componentIndex, short groupIndex, short faultIndex, DescriptionType type, StringBuilder description, short length, out string name, int nameLength, out long binNumber, out int readLevel, out int writeLevel, out string url, short urlLength) => api.WI_GetFaultCodeBinExtendedInfo(handle, vehicleIndex, componentIndex, groupIndex, faultIndex, type, description, length, out name, nameLength, out binNumber, out readLevel, out writeLevel, out url, urlLength);
        public static short FaultCodeDefinition_GetCodeTips(this IDeviceApi api, int handle, int groupId, long faultId, StringBuilder tips, ref short size)
        {
            short needed = size;
            short result = api.WI_GetFaultCodeTips(handle, groupId, faultId, tips, out needed);
            size = needed;
            return result;
        }
        public static short GetFaultCodeAttributeCount(this IDeviceApi api, int handle, short vehicleIndex, short componentIndex, short groupIndex, short faultIndex, out short count) => api.WI_GetFaultCodeAttributeCount(handle, vehicleIndex, componentIndex, groupIndex, faultIndex, out count);
        public static short GetFaultCodeAttributeDescription(this IDeviceApi api, int handle, short vehicleIndex, short componentIndex, short groupIndex, short faultIndex, short attributeIndex, DescriptionType type, StringBuilder description, short length, out string name, short nameLength) => api.WI_GetFaultCodeAttributeBinInfo(handle, vehicleIndex, componentIndex, groupIndex, faultIndex, attributeIndex, type, description, length, out name, nameLength);
        public static short GetFaultCodeAttributeId(this IDeviceApi api, int handle, int groupId, long faultId, short attributeIndex, out short attributeId) => api.WI_GetFaultCodeAttributeIDByIndex(handle, groupId, faultId, attributeIndex, out attributeId);
        public static short GetFaultCodeAttributeValue(this IDeviceApi api, int handle, int groupId, long faultId, DescriptionType type, int attributeId, StringBuilder value, int key) => api.WI_GetScaledAttributeByID(handle, groupId, faultId, type, attributeId, value, key);
        public static short GetFaultCodeAssociatedDatapoints(this IDeviceApi api, int handle, uint faultId, short length, uint[] ids, out short count) => api.WI_GetFaultRelatedVDSIDs(handle, faultId, length, ids, out count);
        public static short ClearFaultCode(this IDeviceApi api, int handle, uint groupId, long faultId, int key) => api.WI_ClearControllerFaultCode(handle, groupId, faultId, key);
    
        // Categories (by index or by id) and datapoint status
        public static short QueryDatapointCount(this IDeviceApi api, int handle, short vehicleIndex, short categoryIndex, ref short count)
        {
            short result = api.WI_GetCategoryDatapointCount(handle, vehicleIndex, categoryIndex, out short value);
            count = value;
            return result;
        }
        public static short QueryEndpointIds(this IDeviceApi api, int handle, short vehicleIndex, short categoryIndex, uint[] ids, ref short count) => api.WI_GetCategoryDPIDsByIndex(handle, vehicleIndex, categoryIndex, ids, ref count);
        public static short QueryEndpointIds(this IDeviceApi api, int handle, short vehicleIndex, int categoryId, uint[] ids, ref short count, ref short totalCount)
        {
            short result = api.WI_GetCategoryDPs(handle, vehicleIndex, categoryId, ids, ref count, out short categoryIndex);
            totalCount = count;
            return result;
        }
        public static short GetStatus(this IDeviceApi api, int handle, uint id, ref bool visible, ref bool enabled)
        {
            short result = api.WI_GetDPStatus(handle, id, out bool isVisible, out bool isEnabled);
            visible = isVisible;
            enabled = isEnabled;
            return result;
        }
        public static short SelectDatapointCategory(this IDeviceApi api, int handle, string symbolicName) => api.WI_CategorySelectionNotify(handle, symbolicName);
    }
}
