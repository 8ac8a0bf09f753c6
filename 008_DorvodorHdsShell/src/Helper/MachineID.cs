using System;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace Dorvodor.Hds.Shell.Helper
{
    public static class MachineId
    {
        public static string GetMachineId()
        {
            string machineId;

            try
            {
                machineId = GetMachineId("Win32_BIOS", "SerialNumber");
                if (machineId == null)
                {
                    machineId = GetMachineId("Win32_ComputerSystemProduct", "UUID");
                    if (machineId == null)
                    {
                        machineId = GetMachineId("Win32_OperatingSystem", "SerialNumber");
                    }
                }
            }
            catch
            {
                machineId = null;
            }

            if (machineId == null)
            {
                machineId = "Unknown";
            }

            return machineId;
        }

        private static string GetMachineId(string wmiClass, string wmiProperty)
        {
            string result = null;

            using (ManagementClass managementClass = new ManagementClass(wmiClass))
            {
                foreach (ManagementObject managementObject in managementClass.GetInstances())
                {
                    if (managementObject[wmiProperty] != null)
                    {
                        object wmiPropertyObject = managementObject.Properties[wmiProperty].Value;
                        if (wmiPropertyObject is string)
                        {
                            // This string is typically too long, so we will hash it.  Use the hashed string as unique code for this machine.
                            string serialNumber = (string)wmiPropertyObject;
                            result = CalculateMD5Hash(serialNumber);
                            break;
                        }
                    }
                }
            }

            return result;
        }

        #region Hashing

        /// <summary>
        /// Returns md5 hash from a string, using the MD5 class.
        /// </summary>
        /// <param name="input">The input string.</param>
        private static string CalculateMD5Hash(string input)
        {
            // Step 1 - Convert input to a byte array
            var hash = Encoding.ASCII.GetBytes(input);

            // Step 2 - Convert byte array to MD5 array
            var md5 = new MD5CryptoServiceProvider();
            var md5Hash = md5.ComputeHash(hash);

            // Step 3 - Convert byte array to hex string
            var output = new StringBuilder();
            foreach (var t in md5Hash)
            {
                output.Append(t.ToString("X2"));
            }

            // Convert to uppercase
            return output.ToString().ToUpper();
        }

        #endregion
    }
}
