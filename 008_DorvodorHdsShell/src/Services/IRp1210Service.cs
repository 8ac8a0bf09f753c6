/*
 * Lists RP1210 adapter vendors and gets one vendor device's status.
 */
using Dorvodor.Rp1210Api;

namespace Dorvodor.Hds.Shell.Services
{
	public interface IRp1210Service
	{
		IVendorInfo[] ReadAllVendorInfo();

		bool GetVciStatus(IVendorInfo vendorInfo, IDeviceInfo deviceInfo);
	}
}
