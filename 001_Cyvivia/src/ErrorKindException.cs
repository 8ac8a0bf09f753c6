/*
 * Carries a UnitKind category alongside an exception's message and inner error; the public
 * constructors chain down to the three-argument one, which is the only place the kind is stored.
 */
using System;

internal class ErrorKindException : Exception
{
	/// <summary>
	/// Sets no kind, so ErrorKind keeps the default UnitKind value.
	/// </summary>
	protected ErrorKindException(string message, Exception innerException) : base(message, innerException)
	{
	}

	/// <summary>
	/// Chains with an empty message, then a null inner exception.
	/// </summary>
	public ErrorKindException(UnitKind exceptionEnum) : this(exceptionEnum, string.Empty)
	{
	}

	public ErrorKindException(UnitKind exceptionEnum, string message) : this(exceptionEnum, message, null)
	{
	}

	public ErrorKindException(UnitKind exceptionEnum, string message, Exception innerException) : base(message, innerException)
	{
		this._exceptionEnum = exceptionEnum;
	}

	protected ErrorKindException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}

	public UnitKind ErrorKind
	{
		get
		{
			return this._exceptionEnum;
		}
	}

	private UnitKind _exceptionEnum;
}
