using System;
using System.Collections.Generic;
using Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
	public class VehicleHistorySyncResult
	{
		public bool SyncIsAbleToRun
		{
			get
			{
				return syncIsAbleToRun;
			}
		}

		public bool IsUnauthorized
		{
			get
			{
				return isUnauthorized;
			}
		}

		private IEnumerable<VehicleHistorySessionReadFailure> ReadFailures
		{
			get
			{
				return readFailures;
			}
		}

		private readonly Exception exception;

		private readonly VehicleHistorySynchronizationContext synchronizationContext;

		private readonly bool syncIsAbleToRun;

		private readonly bool isUnauthorized;

		private readonly IEnumerable<VehicleHistorySessionReadFailure> readFailures;
	}
}
