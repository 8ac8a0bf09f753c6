namespace Dorvodor.Xvds
{
	using System;

	/// <summary>
	/// Constants for buffers not defined within the standard XVDS library.
	/// </summary>
	public class XvdsConstants
	{
		/// <summary>
		/// Short text string length in XVDS struct
		/// </summary>
		public const Int32 ShortTextLength = 21;

		/// <summary>
		/// Alternate text string length in XVDS struct
		/// </summary>
		public const Int32 AlternateTextLength = 51;

		/// <summary>
		/// Long text string length in XVDS struct
		/// </summary>
		public const Int32 LongTextLength = 256;

		/// <summary>
		/// Max buffer length used when marshalling string paramaters between managed and unmanaged code
		/// </summary>
		public const Int32 MaxStringParamLength = 1024;

		/// <summary>
		/// Buffer length for short replies of vehicle-app commands.
		/// </summary>
		public const Int32 XVDS_SMALL_BUFFER_SIZE = 256;

		/// <summary>
		/// Registration result telling that the registration has to be edited.
		/// </summary>
		public const Int32 XVDS_S_EDIT_REQUIRED = 100;

		/// <summary>
		/// Milliseconds between reads of live values for a chart
		/// </summary>
		public const Int32 ReadInterval = 200;
	}
}
