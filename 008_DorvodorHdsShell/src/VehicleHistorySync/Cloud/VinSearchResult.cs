/*
 * Pairs a VIN found by a cloud search with its creation date; both are set freely.
 */
using System;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
	public class VinSearchResult
	{
		public string Vin
		{
			get
			{
				return vin;
			}
			set
			{
				vin = value;
			}
		}

		public DateTime CreationDate
		{
			get
			{
				return creationDate;
			}
			set
			{
				creationDate = value;
			}
		}

		private string vin;

		private DateTime creationDate;
	}
}
