/*
 * Wraps the exception that stopped a sync run so it can be passed to the unexpected-exception
 * writers.
 */
using System;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
	public class UnexpectedExceptionFailure
	{
		public UnexpectedExceptionFailure(Exception unexpectedException)
		{
			this.unexpectedException = unexpectedException;
		}

		public Exception UnexpectedException
		{
			get
			{
				return unexpectedException;
			}
		}

		private readonly Exception unexpectedException;
	}
}
