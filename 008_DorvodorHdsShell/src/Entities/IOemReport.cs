/*
 * A disposable report with an extraction step, a flag that records it, and settable output
 * location.
 */
using System;

namespace Dorvodor.Hds.Shell.Entities
{
	public interface IOemReport : IDisposable
	{
		bool DataExtracted { get; set; }

		string FullOutputPath { get; }

		string OutputDirectory { get; set; }

		string OutputFileName { get; set; }

		void ExtractData();
	}
}
