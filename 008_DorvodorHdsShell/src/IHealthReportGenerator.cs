/// <summary>
/// Declares rendering report text, under a given title, into a PDF file at an output path.
/// </summary>
internal interface IHealthReportGenerator
{
    bool GenerateHealthReportPdf(string reportContent, string outputPath, string title);
}
