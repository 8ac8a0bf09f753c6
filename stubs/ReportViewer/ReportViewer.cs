// Stand-in for Microsoft.Reporting.WinForms (Microsoft ReportViewer for WinForms, not served by NuGet here):
// the viewer control holds a local report with its data sources and parameters and raises Refreshed when refreshed.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportViewer : Control
    {
        public LocalReport LocalReport { get; } = new LocalReport();

        public event ReportErrorEventHandler ReportError;

        public void RefreshReport()
        {
            try { LocalReport.Refresh(); }
            catch (Exception ex) { ReportError?.Invoke(this, new ReportErrorEventArgs(ex)); }
        }
    }

    public class LocalReport
    {
        private readonly List<ReportParameter> _parameters = new List<ReportParameter>();

        public string ReportEmbeddedResource { get; set; }

        public string ReportPath { get; set; }

        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();

        public event SubreportProcessingEventHandler SubreportProcessing;

        public event EventHandler Refreshed;

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (var p in parameters)
            {
                _parameters.RemoveAll(x => x.Name == p.Name);
                _parameters.Add(p);
            }
        }

        public IList<ReportParameter> GetParameters() => _parameters.AsReadOnly();

        public void Refresh()
        {
            SubreportProcessing?.Invoke(this, new SubreportProcessingEventArgs());
            Refreshed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    public class ReportDataSource
    {
        public ReportDataSource() { }

        public ReportDataSource(string name, object value) { Name = name; Value = value; }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class ReportParameter
    {
        public ReportParameter() { }

        public ReportParameter(string name, string value) { Name = name; Values.Add(value); }

        public string Name { get; set; }

        public List<string> Values { get; } = new List<string>();
    }

    public delegate void ReportErrorEventHandler(object sender, ReportErrorEventArgs e);

    public class ReportErrorEventArgs : EventArgs
    {
        public ReportErrorEventArgs(Exception exception) { Exception = exception; }

        public Exception Exception { get; }

        public bool Handled { get; set; }
    }

    public delegate void SubreportProcessingEventHandler(object sender, SubreportProcessingEventArgs e);

    public class SubreportProcessingEventArgs : EventArgs
    {
        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();

        public string ReportPath { get; set; }
    }
}
