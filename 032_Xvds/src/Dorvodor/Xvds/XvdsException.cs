using System;

namespace Dorvodor.Xvds
{
	/// <summary>
	/// This is the exception raised by the XV Diagnostic Streaming API.
	/// </summary>
	public class XvdsException : Exception
	{
		int errorCode;

		/// <summary>
		/// Initializes a new instance of the <see cref="XvdsException"/> class.
		/// </summary>
		/// <param name="error">The XV Diagnostic Streaming API error.</param>
		public XvdsException(int error)
			: this(error, GetErrorMessage(error))
		{
			// Repeats the assignment already made by the chained constructor, so the stored code
			// is the same either way.
			errorCode = error;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XvdsException"/> class.
		/// </summary>
		/// <param name="error">The XV Diagnostic Streaming API error.</param>
		/// <param name="message">Exception message.</param>
		public XvdsException(int error, string message)
			: base(message)
		{
			errorCode = error;
		}

		/// <summary>
		/// Gets the XV Diagnostic Streaming API error.
		/// </summary>
		public int XvdsError
		{
			get { return errorCode; }
		}

		/// <summary>
		/// Turns an interface error code into message text: three codes have fixed messages and any
		/// other code gets a generic message with the code formatted inside it.
		/// </summary>
		static string GetErrorMessage(int e)
		{
			if (e == EmbeddedData.GetInt(3))
			{
				return StringTableLoader.LookupString(23293);
			}
			else
			{
				if (e == EmbeddedData.GetInt(25))
				{
					return StringTableLoader.LookupString(23301);
				}
				else
				{
					if (e == EmbeddedData.GetInt(78))
					{
						return StringTableLoader.LookupString(23315);
					}
					else
					{
						// The fallback keeps the numeric code visible in the message, so unlisted
						// codes still show up in it.
						return SingletonHolder232.eeb(StringTableLoader.LookupString(23355), SingletonHolder231.edz(e, EmbeddedData.GetInt(19)), StringTableLoader.LookupString(23369));
					}
				}
			}
		}
	}
}
