/*
 * Logging contract: errors with or without a message, warnings with an exception, and plain or
 * formatted lines.
 */
using System;

namespace Dorvodor.Hds.Shell.Services
{
	public interface ILogService
	{
		void WriteError(Exception exception);

		void WriteError(string message, Exception exception);

		void WriteWarning(string message, Exception exception);

		void WriteLine(string message);

		void WriteLine(string format, params object[] args);
	}
}
