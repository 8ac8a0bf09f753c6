using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Dorvodor.Hds.Shell.Properties
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[DebuggerNonUserCode]
	[CompilerGenerated]
	public class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					ResourceManager resourceManager = new ResourceManager("Dorvodor.Hds.Shell.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = resourceManager;
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		public static string Cancel
		{
			get
			{
				return ResourceManager.GetString(nameof(Cancel), Culture);
			}
		}

		public static string CSV_Mode
		{
			get
			{
				return ResourceManager.GetString(nameof(CSV_Mode), Culture);
			}
		}

		public static string CSV_Report_saved
		{
			get
			{
				return ResourceManager.GetString(nameof(CSV_Report_saved), Culture);
			}
		}

		public static byte[] EncryptionKey
		{
			get
			{
				return (byte[])ResourceManager.GetObject("EncryptionKey", Culture);
			}
		}

		public static string Error_saving
		{
			get
			{
				return ResourceManager.GetString(nameof(Error_saving), Culture);
			}
		}

		public static string OkUpperCase
		{
			get
			{
				return ResourceManager.GetString(nameof(OkUpperCase), Culture);
			}
		}
	}
}
