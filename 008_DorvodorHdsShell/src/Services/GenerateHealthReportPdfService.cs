/*
 * Turns health report XML into a landscape PDF with MigraDoc and PDFsharp. GenerateHealthReportPdf
 * deserializes the text, writes the title and a VIN/unit line, and builds two tables: an 11-column
 * table with each module's header, active and previous trouble codes and a vehicle-datum cell
 * merged down beside them, and a two-column table of the module's data values. AddModuleInfo fills
 * both tables for one module. It counts repeats of each source address in _addressCount, which
 * each report resets, so one instance should render one report at a time.
 */
namespace Dorvodor.Hds.Shell.Services {
    using System.Linq;
    using MigraDoc.DocumentObjectModel;
    using MigraDoc.DocumentObjectModel.Tables;
    using Dorvodor.Xvds;
    using Dorvodor.Hds.Shell.Entities;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;
    using MigraDoc.Rendering;
    using HealthReport = Dorvodor.Hds.Shell.Entities.HealthReportDeserializer.HealthReportDeserializerRoot;

    public class GenerateHealthReportPdfService : IHealthReportGenerator {
        readonly IXvdsClient _xvdsClient;
        readonly IUnitNumberService _unitNumberService;
        /// <summary>
        /// Per-report count of modules seen at each source address; it is recreated at the start of
        /// every GenerateHealthReportPdf call.
        /// </summary>
        Dictionary<string, int> _addressCount;

        static GenerateHealthReportPdfService() {
            // Runs once per process, before any instance renders. The font resolver setting is
            // global, so it applies to every PDFsharp document in the process.
            PdfSharp.Fonts.GlobalFontSettings.FontResolver = new SystemFontResolver();
        }

        public GenerateHealthReportPdfService(IXvdsClient xvdsClient, IUnitNumberService unitNumberService) {
            _xvdsClient = xvdsClient;
            _unitNumberService = unitNumberService;
        }

        /// <summary>
        /// Renders the health report XML (title, VIN and unit number, then each module's section) as a PDF at outputPath.
        /// </summary>
        public bool GenerateHealthReportPdf(string reportContent, string outputPath, string title) {
            HealthReport report;
            using (var reader = new StringReader(reportContent)) {
                // XML that does not match the root type throws here. Nothing in the method catches
                // it, so the caller gets the exception rather than a false result.
                report = (HealthReport)new XmlSerializer(typeof(HealthReport)).Deserialize(reader);
            }

            _addressCount = new Dictionary<string, int>();
            var document = new Document();
            document.Info.Title = title;
            var section = document.AddSection();
            section.PageSetup.Orientation = Orientation.Landscape;
            section.AddParagraph(title).Format.Font.Size = 16;
            // Takes the first VIN. A missing truck, VIN list or entry gives an empty string rather
            // than a null dereference.
            var vin = report.Truck?.Vins?.Vins?.FirstOrDefault()?.Value ?? string.Empty;
            // The report's own unit number wins. Only when it is null is the service asked for the
            // VIN's number; with no service, the text after "Unit: " is empty, because null
            // concatenates as nothing.
            section.AddParagraph("VIN: " + vin + "     Unit: " + (report.UnitNumber ?? _unitNumberService?.GetUnitNumber(vin)));
            var fixedTable = section.AddTable();
            // Column 0 is 6 cm and columns 1 to 10 are 2 cm each, 26 cm in all. The code rows use
            // cells 0, 1 and 10, and merge cell 1 right into cell 2.
            for (var i = 0; i < 11; i++) {
                fixedTable.AddColumn(Unit.FromCentimeter(i == 0 ? 6 : 2));
            }

            var table = section.AddTable();
            table.AddColumn(Unit.FromCentimeter(10));
            table.AddColumn(Unit.FromCentimeter(8));
            foreach (var module in report.Modules) {
                // The module's vehicle cell merges down up to 17 rows below its first row: the section gets at least those.
                var firstRow = fixedTable.Rows.Count;
                AddModuleInfo(module, fixedTable, table);
                // For example, if AddModuleInfo added 12 rows, 7 empty rows follow to reach 19. A
                // module that already used 19 or more rows gets none.
                while (fixedTable.Rows.Count < firstRow + 19) {
                    fixedTable.AddRow();
                }
            }

            var renderer = new PdfDocumentRenderer { Document = document };
            renderer.RenderDocument();
            renderer.PdfDocument.Save(outputPath);
            return true;
        }

        /// <summary>
        /// Adds one module's block in this order: a header row, the active codes, a spacer, a unit
        /// row, the previous codes, and a spacer. The first row after the header then gets its cell
        /// 0 merged down and filled with the vehicle datums. The data table gets rows only for
        /// modules with more than four data values.
        /// </summary>
        void AddModuleInfo(ModuleNode module, Table fixedTable, Table table) {
            // The first module at an address counts 1 and each repeat adds one, so three modules
            // at one address give 1, 2 and 3. This count is what J1939 headers print.
            if (!_addressCount.ContainsKey(module.SourceAddress)) {
                _addressCount[module.SourceAddress] = 1;
            } else {
                _addressCount[module.SourceAddress] = _addressCount[module.SourceAddress] + 1;
            }
            var sourceAddress = _addressCount[module.SourceAddress];
            int datumValue;

            // First throws if no datum is described as "Serial Number". A value that does not
            // parse as an int, such as an empty one, becomes -1 and prints as "Not Specified".
            if (int.TryParse(module.Data.Datums.Where(datum => datum.Description == "Serial Number").First().Value, out datumValue) == false) {
                datumValue = -1;
            }

            var row = fixedTable.AddRow();
            row.Format.Font.Bold = true;
            row.Borders.Bottom.Visible = true;
            row.Borders.Bottom.Width = 4;
            row.Borders.Bottom.Color = Colors.DimGray;
            var moduleParagraph = row.Cells[0].AddParagraph(module.Name + " [" + module.Protocol);
            if (module.Protocol.Equals("J1939")) {
                moduleParagraph.AddText("     0x" + sourceAddress.ToString());
            }
            row.Cells[1].AddParagraph("Unit: " + (datumValue == -1 ? "Not Specified" : datumValue.ToString()));

            // The first row added after the header gets the vehicle datum cell and the vertical
            // merge. If there are no active codes, the "no diagnostics" row below takes that role.
            Row rowToShade = null;
            // Each active code takes one row. Cell 1, merged with cell 2, holds the descriptions
            // and occurrences, and cell 10 holds the code ID with its FMI and FTB. Blank optional
            // fields are left out, so no empty label lines appear.
            foreach (var dtc in module.DTCs.DTCs.Where(d => d.IsActive)) {
                row = fixedTable.AddRow();
                if (rowToShade == null)
                    rowToShade = row;
                row.Cells[1].Borders.Bottom.Visible = true;
                row.Cells[1].Borders.Bottom.Width = 1;
                row.Cells[1].Borders.Bottom.Color = Colors.Black;
                row.Cells[1].MergeRight = 1;
                var dtcParagraph = row.Cells[1].AddParagraph();
                dtcParagraph.Format.LineSpacingRule = LineSpacingRule.Single;
                dtcParagraph.AddText("Description : " + dtc.DtcDescription);
                dtcParagraph.AddLineBreak();
                if (!string.IsNullOrWhiteSpace(dtc.FmiDescription)) {
                    dtcParagraph.AddText("Failure        : " + dtc.FmiDescription);
                    dtcParagraph.AddLineBreak();
                }

                if (!string.IsNullOrWhiteSpace(dtc.FtbDescription)) {
                    dtcParagraph.AddText("Failure Type   : " + dtc.FtbDescription);
                    dtcParagraph.AddLineBreak();
                }

                if (!string.IsNullOrWhiteSpace(dtc.Occurrences)) {
                    dtcParagraph.AddText("Freq. / Date   : " + dtc.Occurrences);
                }

                row.Cells[10].Borders.Bottom.Visible = true;
                row.Cells[10].Borders.Bottom.Width = 1;
                row.Cells[10].Borders.Bottom.Color = Colors.Black;
                dtcParagraph = row.Cells[10].AddParagraph();
                dtcParagraph.Format.LineSpacingRule = LineSpacingRule.OnePtFive;
                dtcParagraph.AddText(dtc.ID);
                dtcParagraph.AddLineBreak();

                if (!string.IsNullOrWhiteSpace(dtc.FMI)) {
                    dtcParagraph.AddText("FMI            : " + dtc.FMI);
                    dtcParagraph.AddLineBreak();
                }

                if (!string.IsNullOrWhiteSpace(dtc.FTB)) {
                    dtcParagraph.AddText("SPN/FTB        : " + dtc.FTB);
                }
            }

            // The "no diagnostics" row is added when no active codes were listed.
            if (rowToShade == null) {
                row = fixedTable.AddRow();
                if (rowToShade == null)
                    rowToShade = row;
                row.Cells[1].AddParagraph("No Active Diagnostics to Display");
            }

            // Empty spacer row between the active and the previous code sections.
            fixedTable.AddRow();
            int unit;
            // Same rule as the serial number: this throws if no datum is described as "Unit
            // Number", and an unparsable value becomes -1.
            if (int.TryParse(module.Data.Datums.Where(datum => datum.Description == "Unit Number").First().Value, out unit) == false) {
                unit = -1;
            }

            row = fixedTable.AddRow();
            row.Format.Font.Bold = true;
            row.Cells[1].Borders.Bottom.Visible = true;
            row.Cells[1].Borders.Bottom.Width = 4;
            row.Cells[1].Borders.Bottom.Color = Colors.DimGray;
            row.Cells[1].AddParagraph("Unit: " + (unit == -1 ? "Not Specified" : unit.ToString()));
            // MergeRight of 4 makes the unit cell span columns 1 through 5.
            row.Cells[1].MergeRight = 4;

            // Inactive codes use the same two-cell layout as the active ones above.
            foreach (var dtc in module.DTCs.DTCs.Where(d => !d.IsActive)) {
                row = fixedTable.AddRow();
                row.Cells[1].Borders.Bottom.Visible = true;
                row.Cells[1].Borders.Bottom.Width = 1;
                row.Cells[1].Borders.Bottom.Color = Colors.Black;
                row.Cells[1].MergeRight = 1;
                var dtcParagraph = row.Cells[1].AddParagraph();
                dtcParagraph.Format.LineSpacingRule = LineSpacingRule.Single;
                dtcParagraph.AddText("Description : " + dtc.DtcDescription);
                dtcParagraph.AddLineBreak();
                if (!string.IsNullOrWhiteSpace(dtc.FmiDescription)) {
                    dtcParagraph.AddText("Failure        : " + dtc.FmiDescription);
                    dtcParagraph.AddLineBreak();
                }

                if (!string.IsNullOrWhiteSpace(dtc.FtbDescription)) {
                    dtcParagraph.AddText("Failure Type   : " + dtc.FtbDescription);
                    dtcParagraph.AddLineBreak();
                }

                if (!string.IsNullOrWhiteSpace(dtc.Occurrences)) {
                    dtcParagraph.AddText("Freq. / Date   : " + dtc.Occurrences);
                }

                row.Cells[10].Borders.Bottom.Visible = true;
                row.Cells[10].Borders.Bottom.Width = 1;
                row.Cells[10].Borders.Bottom.Color = Colors.Black;
                dtcParagraph = row.Cells[10].AddParagraph();
                dtcParagraph.Format.LineSpacingRule = LineSpacingRule.OnePtFive;
                dtcParagraph.AddText(dtc.ID);
                dtcParagraph.AddLineBreak();

                if (!string.IsNullOrWhiteSpace(dtc.FMI)) {
                    dtcParagraph.AddText("FMI            : " + dtc.FMI);
                    dtcParagraph.AddLineBreak();
                }

                if (!string.IsNullOrWhiteSpace(dtc.FTB)) {
                    dtcParagraph.AddText("SPN/FTB        : " + dtc.FTB);
                }
            }

            // Without inactive codes, a placeholder row keeps this section from being empty.
            if (!module.DTCs.DTCs.Any(d => !d.IsActive)) {
                row = fixedTable.AddRow();
                row.Cells[1].AddParagraph("No Active Diagnostics to Display");
            }

            // Clamps the merge height of the vehicle cell: a sum under 10 merges 10 rows, over 16
            // merges 17, otherwise sum + 1. For example, 5 + 8 = 13 gives 14. The sum is the number
            // of active and previous codes.
            int codeCount = module.DTCs.DTCs.Count();
            if (codeCount < 10) {
                rowToShade.Cells[0].MergeDown = 10;
            } else if (codeCount > 16) {
                rowToShade.Cells[0].MergeDown = 17;
            } else {
                rowToShade.Cells[0].MergeDown = codeCount + 1;
            }

            // The merged cell lists each vehicle datum as "Description : Value" on its own line,
            // with 1.5 line spacing, beside the code rows.
            var currentParagraph = rowToShade.Cells[0].AddParagraph();
            currentParagraph.Format.LineSpacingRule = LineSpacingRule.OnePtFive;
            foreach (var Datum in module.Vehicle.Datums) {
                currentParagraph.AddText(Datum.Description + " : " + Datum.Value);
                currentParagraph.AddLineBreak();
            }

            // Spacer row that closes the module's block in the fixed table.
            fixedTable.AddRow();

            // With four or fewer data values, nothing is added to the data table for this module.
            if (module.Data.Datums.Count > 4) {
                row = table.AddRow();
                row.Format.Font.Bold = true;
                row.Borders.Bottom.Visible = true;
                row.Borders.Bottom.Width = 4;
                row.Borders.Bottom.Color = Colors.DimGray;
                var paragraph = row.Cells[0].AddParagraph(module.Name + " [" + module.Protocol);
                if (module.Protocol.Equals("J1939")) {
                    paragraph.AddText("     0x" + sourceAddress.ToString());
                }

                foreach (var Datum in module.Data.Datums) {
                    // Datums whose UDI is 201 or 202 are left out. Every other datum gets a
                    // description/value row.
                    if (Datum.UDI == "201" || Datum.UDI == "202") {
                        continue;
                    }
                    row = table.AddRow();
                    row.Cells[0].AddParagraph(Datum.Description);
                    paragraph = row.Cells[1].AddParagraph(Datum.Value);
                    // An empty Units string adds nothing. Any other value, null included, adds two
                    // spaces followed by the units.
                    if (Datum.Units != string.Empty) {
                        paragraph.AddText("  " + Datum.Units);
                    }
                }

                // Blank row separating this module's data block from the next.
                table.AddRow();
            }
        }
    }
}
