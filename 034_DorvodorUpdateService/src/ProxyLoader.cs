using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Microsoft.Win32;

namespace Dorvodor.UpdateService
{
	/// <summary>
	/// Manages searching for a proxy setting to use for HTTP requests.
	/// </summary>
	/// <remarks>
	/// This class reads the proxy settings directly from the users' registry data.
	/// </remarks>
	internal class ProxyLoader
	{
		/// <summary>
		/// Loads a proxy configuration based on the currently logged in users then checks all users proxy
		/// configurations until one is found that allows access to the specified URL.
		/// </summary>
		/// <param name="urls">
		/// The URLs to check for the proxy used to fetch the resource from.
		/// </param>
		public static void LoadProxyIfNeeded(string[] urls)
		{
			Log.WriteLine("Checking if a custom proxy configuration is needed to access network resources.");

			if (urls.All(o => CanFetchUrl(o, null)))
			{
				Log.WriteLine("Network resources are available without a custom proxy configuration.");
				return;
			}

			Log.WriteLine("Searching active users for a working proxy configuration.");

			// Get the user SIDs from the profile list.
			string[] sids = GetSidsFromRegistry();

			if ((sids != null) && (sids.Length > 0))
			{
				foreach (string sid in sids)
				{
					WebProxy proxy = ReadProxySettingsForSid(sid);

					if ((proxy != null) && urls.All(o => CanFetchUrl(o, proxy)))
					{
						Log.WriteLine("Setting the global HTTP proxy.");
						WebRequest.DefaultWebProxy = proxy;
						return;
					}
				}
			}

			Log.WriteLine("Searching non-active users for a working proxy configuration.");

			string[] userDatPaths = GetUserDatPaths();

			if ((userDatPaths != null) && (userDatPaths.Length > 0))
			{
				foreach (string userDatPath in userDatPaths)
				{
					try
					{
						using (var hive = new UserRegistryHive("USERDAT", userDatPath))
						{
							WebProxy proxy = ReadProxySettingsForSubKey(hive.SubKey);

							if (proxy != null)
							{
								Log.WriteLine("Checking if proxy provides access to required network resources");

								if (urls.All(o => CanFetchUrl(o, proxy)))
								{
									Log.WriteLine("Setting the global HTTP proxy.");
									WebRequest.DefaultWebProxy = proxy;
									break;
								}
								else
								{
									Log.WriteLine("The proxy did not provide access to all required network resources");
								}
							}
						}
					}
					catch (Win32Exception win32Ex)
					{
						Log.WriteLine("Error opening user hive '{0}'. Exception:\r\n{1}", userDatPath, win32Ex);
					}
				}
			}
		}

		private static bool CanFetchUrl(string uriString, IWebProxy proxy)
		{
			bool returnValue = false;

			var request = (HttpWebRequest)WebRequest.Create(uriString);
			request.Proxy = proxy;

			HttpWebResponse response = null;

			try
			{
				response = (HttpWebResponse)request.GetResponse();
				returnValue = (response.StatusCode == HttpStatusCode.OK);
				Log.WriteLine("Attempt to fetch URL '{0}' succeeded", uriString);
			}
			catch (Exception ex)
			{
				returnValue = false;
				Log.WriteLine("Attempt to fetch URL '{0}' failed:\r\n{1}", uriString, ex);
			}
			finally
			{
				if (response != null)
				{
					response.Close();
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Gets a regular expressing for a bypass address (as supplied by the proxy configuration UI).
		/// </summary>
		/// <param name="bypassAddress">The bypass address.</param>
		/// <returns>The transformed string.</returns>
		private static string GetBypassAddressRegularExpression(string bypassAddress)
		{
			// Escape periods in the string.
			string transformfedString = bypassAddress.Replace(".", @"\.");

			// Replace the * wildcard with a regular expression equivalent.
			transformfedString = transformfedString.Replace("*", @".*");

			// Account for optional URL schema and set the string to match any URL if the bypass address is found.
			// Also account for an optional port number at the end of the URL as the bypass addresses are typically specified sans port number.
			transformfedString = @"^(?:.*://)?" + transformfedString + @"(?::[0-9]{1,5})?$";

			return transformfedString;
		}

		private static void OutputProxyConfiguration(WebProxy proxy)
		{
			if (proxy != null)
			{
				var sb = new StringBuilder("Proxy configuration:");
				sb.AppendLine();
				sb.AppendLine();

				if (proxy.Address != null)
				{
					sb.Append("Address: " + proxy.Address.ToString());
				}
				else
				{
					sb.Append("Address: null");
				}

				sb.AppendLine();
				sb.Append("BypassOnLocal: " + proxy.BypassProxyOnLocal.ToString());

				sb.AppendLine();
				sb.Append("BypassAddressList:");

				sb.AppendLine();

				if (proxy.BypassList != null)
				{
					foreach (var bypass in proxy.BypassList)
					{
						sb.Append(bypass);
						sb.AppendLine();
					}
				}
				else
				{
					sb.AppendLine("null");
				}

				Log.WriteLine(sb.ToString());
			}
			else
			{
				Log.WriteLine("Proxy configuration is null");
			}
		}

		/// <summary>
		/// Gets the SIDs from the registry.
		/// </summary>
		/// <returns>The user SIDs, or null if they could not be read.</returns>
		private static string[] GetSidsFromRegistry()
		{
			Log.WriteLine("Getting list of users from registry");
			RegistryKey profileList = null;

			try
			{
				profileList = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList");

				// Keep only the SIDs of user accounts.
				return profileList.GetSubKeyNames().Where(o => o.StartsWith("S-1-5-21", StringComparison.OrdinalIgnoreCase)).ToArray();
			}
			catch (Exception ex)
			{
				Log.WriteLine("Error reading SIDs from registry: {0}", ex);
				return null;
			}
			finally
			{
				if (profileList != null)
				{
					profileList.Close();
				}
			}
		}

		private static string[] GetUserDatPaths()
		{
			List<string> list = new List<string>();

			foreach (string directory in Paths.GetUserProfilePaths())
			{
				string name = new DirectoryInfo(directory).Name;

				// Exclude public user
				if (string.Compare(name, "All Users", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(name, "Default", StringComparison.OrdinalIgnoreCase) == 0 ||
					string.Compare(name, "Default.migrated", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(name, "Public", StringComparison.OrdinalIgnoreCase) == 0)
				{
					continue;
				}

				string datPath = Path.Combine(directory, "NTUSER.DAT");

				if (File.Exists(datPath))
				{
					list.Add(datPath);
				}
			}

			return list.ToArray();
		}

		/// <summary>
		/// Reads the proxy settings for the specified SID.
		/// </summary>
		/// <param name="sid">The SID that identifies the user.</param>
		/// <returns>The proxy, or null if none is configured or it could not be read.</returns>
		private static WebProxy ReadProxySettingsForSid(string sid)
		{
			Log.WriteLine("Reading proxy configuration for SID {0}", sid);
			RegistryKey internetSettings = null;
			WebProxy proxy = null;

			try
			{
				// Open the key in the the registry that houses the proxy settings.
				string subkeyName = sid + @"\Software\Microsoft\Windows\CurrentVersion\Internet Settings\Connections";
				Log.WriteLine("Opening subkey " + subkeyName);
				internetSettings = Registry.Users.OpenSubKey(subkeyName, false);

				if (internetSettings != null)
				{
					// Get the proxy settings value in the opened registry key.
					byte[] defaultConnectionSettings = (byte[])internetSettings.GetValue("DefaultConnectionSettings");

					if (defaultConnectionSettings != null)
					{
						// Get the 8th byte. The proxy enable flag is in the second (lsb) bit of the byte.
						if ((((byte)BitConverter.ToChar(defaultConnectionSettings, 8)) & 0x2) == 0x2)
						{
							// The next 4 bytes indicate the length of the proxy address string.
							int addressLength = BitConverter.ToInt32(defaultConnectionSettings, 12);

							// Get the proxy address string
							string proxyAddress = Encoding.ASCII.GetString(defaultConnectionSettings, 16, addressLength);

							// Get the next 4 bytes that hold the length of the proxy exceptions string.
							int bypassListOffset = 16 + addressLength;
							int bypassListLength = BitConverter.ToInt32(defaultConnectionSettings, bypassListOffset);

							// Get the proxy bypass list string.
							List<string> proxyBypass = Encoding.ASCII.GetString(defaultConnectionSettings, bypassListOffset + 4, bypassListLength).Split(new[] { ';' }).ToList();

							// Attempt to retrieve and remove the always bypass proxy for localhost string.
							bool proxyBypassLocal = false;
							if (proxyBypass.Contains("<local>"))
							{
								proxyBypassLocal = true;
								proxyBypass.Remove("<local>");
							}

							// Replace bypass addresses with expressions that will match any URL since
							// the bypass behavior in the proxy object only applies to root URLs and will
							// fail with anything more complex.
							var bypassListExpressions = new List<string>();

							foreach (var bypassAddress in proxyBypass)
							{
								if (!string.IsNullOrEmpty(bypassAddress))
								{
									string expression = GetBypassAddressRegularExpression(bypassAddress);

									bypassListExpressions.Add(expression);
								}
							}

							// Create the proxy object.
							proxy = new WebProxy(proxyAddress, proxyBypassLocal, bypassListExpressions.ToArray());

							OutputProxyConfiguration(proxy);
						}
						else
						{
							Log.WriteLine("Proxy not enabled");
						}
					}
					else
					{
						Log.WriteLine("DefaultConnectionSettings value not found");
					}
				}
				else
				{
					Log.WriteLine("Registry key not found");
				}
			}
			catch (Exception ex)
			{
				Log.WriteLine("Error reading proxy configuration from the registry: {0}", ex);
			}
			finally
			{
				if (internetSettings != null)
				{
					internetSettings.Close();
				}
			}

			return proxy;
		}

		/// <summary>
		/// Reads the proxy settings below the specified registry key path.
		/// </summary>
		/// <param name="subKey">The registry key path of a loaded user hive.</param>
		/// <returns>The proxy, or null if none is configured or it could not be read.</returns>
		/// <remarks>
		/// The DefaultConnectionSettings value has the following format (not seen in MSDN but so far testing shows this to be correct):
		/// Byte 0: Always zero and not used.
		/// Bytes 1-3: This varies will may be a signature
		/// Bytes 4-7: Always seems to be permutations of ba, to, 09, 4a and 39 which leads me to believe it's an anti-tampering signature
		/// Bytes 8-11: This is the flag for specifying a manual proxy where bit 2 (LSB) is set when enabled. Reset when disabled.
		/// Bytes 12-15: Proxy address length
		/// Bytes from 16 on, for the length given in bytes 12-15, are the proxy address
		/// Next 4 bytes are the length of the bypass addresses string, typically separated by a semicolon
		/// Rest of the bytes are the bypass addresses
		/// </remarks>
		private static WebProxy ReadProxySettingsForSubKey(string subKey)
		{
			Log.WriteLine("Reading proxy configuration for subKey {0}", subKey);
			RegistryKey internetSettings = null;
			WebProxy proxy = null;

			try
			{
				// Open the key in the the registry that houses the proxy settings.
				string subkeyName = @subKey + @"\Software\Microsoft\Windows\CurrentVersion\Internet Settings\Connections";
				Log.WriteLine("Reading DefaultConnectionSettings value from '{0}'", subkeyName);
				byte[] defaultConnectionSettings = (byte[])Registry.GetValue(subkeyName, "DefaultConnectionSettings", null);

				if (defaultConnectionSettings != null)
				{
					// Get the 8th byte. The proxy enable flag is in the second (lsb) bit of the byte.
					byte proxyEnabledByte = (byte)BitConverter.ToChar(defaultConnectionSettings, 8);
					Log.WriteLine("ProxyEnabledByte = " + proxyEnabledByte.ToString("X2"));

					if ((proxyEnabledByte & 0x2) == 0x2)
					{
						// The next 4 bytes indicate the length of the proxy address string.
						int addressLength = BitConverter.ToInt32(defaultConnectionSettings, 12);

						// Get the proxy address string
						string proxyAddress = Encoding.ASCII.GetString(defaultConnectionSettings, 16, addressLength);

						// Get the next 4 bytes that hold the length of the proxy exceptions string.
						int bypassListOffset = 16 + addressLength;
						int bypassListLength = BitConverter.ToInt32(defaultConnectionSettings, bypassListOffset);

						// Get the proxy bypass list string.
						List<string> proxyBypass = Encoding.ASCII.GetString(defaultConnectionSettings, bypassListOffset + 4, bypassListLength).Split(new[] { ';' }).ToList();

						// Attempt to retrieve and remove the always bypass proxy for localhost string.
						bool proxyBypassLocal = false;
						if (proxyBypass.Contains("<local>"))
						{
							proxyBypassLocal = true;
							proxyBypass.Remove("<local>");
						}

						// Replace bypass addresses with expressions that will match any URL since
						// the bypass behavior in the proxy object only applies to root URLs and will
						// fail with anything more complex.
						var bypassListExpressions = new List<string>();

						foreach (var bypassAddress in proxyBypass)
						{
							if (!string.IsNullOrEmpty(bypassAddress))
							{
								string expression = GetBypassAddressRegularExpression(bypassAddress);

								bypassListExpressions.Add(expression);
							}
						}

						// Create the proxy object.
						proxy = new WebProxy(proxyAddress, proxyBypassLocal, bypassListExpressions.ToArray());

						OutputProxyConfiguration(proxy);
					}
					else
					{
						Log.WriteLine("Proxy not enabled");
					}
				}
				else
				{
					Log.WriteLine("DefaultConnectionSettings value not found");
				}
			}
			catch (Exception ex)
			{
				Log.WriteLine("Error reading proxy configuration from the registry: {0}", ex);
			}
			finally
			{
				if (internetSettings != null)
				{
					internetSettings.Close();
				}
			}

			return proxy;
		}
	}
}
