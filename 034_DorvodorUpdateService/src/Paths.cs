/*
 * Lists the folders inside the machine's user profiles directory, whose path comes from the
 * userenv GetProfilesDirectory call. Any failure is logged and yields an empty array rather than
 * an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Dorvodor.UpdateService
{
	internal static class Paths
	{
		[DllImport("userenv.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool GetProfilesDirectory(StringBuilder path, ref int size);

		public static string[] GetUserProfilePaths()
		{
			var paths = new List<string>();

			string profilesPath = GetUserProfilesPath();

			try
			{
				var directories = Directory.GetDirectories(profilesPath);
				paths.AddRange(directories);
			}
			catch (Exception ex)
			{
				Log.WriteError("Failed to get the directories in the user profiles path", ex);
			}

			return paths.ToArray();
		}

		private static string GetUserProfilesPath()
		{
			int pathSize = 0;

			// With no buffer, this call only writes the required length, in characters, into
			// pathSize.
			GetProfilesDirectory(null, ref pathSize);

			if (pathSize > 0)
			{
				StringBuilder pathString = new StringBuilder(pathSize);
				if (GetProfilesDirectory(pathString, ref pathSize))
				{
					return pathString.ToString();
				}
			}

			// Null makes Directory.GetDirectories throw in the caller, which logs it and returns
			// no paths.
			return null;
		}
	}
}
