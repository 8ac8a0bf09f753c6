/*
 * Holds report print options (save flag, report type, module ids) and prints a report type; also
 * supplies the company logo as Base64.
 */
using Dorvodor.Hds.Shell.Entities;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Services
{
	public interface IPrintReportService
	{
		bool IsSaveReport { get; set; }

		PrintReportType PrintReportType { get; set; }

		List<int> ModuleList { get; set; }

		string GetCompanyLogoBase64();

		void Print(PrintReportType printType);
	}
}
