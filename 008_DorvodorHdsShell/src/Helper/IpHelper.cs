/*
 * Static class with one private string field, localIpAddress.
 */
using System.Net.NetworkInformation;

namespace Dorvodor.Hds.Shell.Helper
{
	public static class IpHelper
	{
		private static string localIpAddress;
	}
}
