/*
 * Hosts the WinForms ReportViewer inside a WPF control so a local report can be driven from
 * bindings. Outside design mode, the constructor places the viewer in a WindowsFormsHost and hooks
 * its error, subreport and refresh events. Any change to the layout resource, to either data
 * source or to the parameters calls OnReportChanged, which reloads the local report and refreshes
 * it. Subreports are given the same two data sources.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using Microsoft.Reporting.WinForms;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.UserControls
{
    /// <summary>
    /// Interaction logic for ReportViewerUC.xaml
    /// </summary>
    public partial class ReportViewerUC : UserControl
    {
        public event EventHandler ReportRefreshed;

        /// <summary>
        /// Raised after the module and trip sources have been added for a subreport. Handlers
        /// receive the subreport's event args, so they can add more data.
        /// </summary>
        public event EventHandler SubreportProcessing;

        #region Constractor
        public ReportViewerUC()
        {
            this.InitializeComponent();
            // In the designer no host is created, so OnReportChanged returns at once.
            if (CoreUtility.IsDesignMode)
            {
                return;
            }

            this.reportViewerHost = new WindowsFormsHost();
            // The host replaces the content loaded by InitializeComponent.
            this.Content = this.reportViewerHost;

            this.reportViewerHost.Child = this.ReportViewer;
            this.ReportViewer.ReportError += this.ReportViewer_ReportError;
            this.ReportViewer.LocalReport.SubreportProcessing += this.ReportViewer_SubreportProcessing;
            this.ReportViewer.LocalReport.Refreshed += this.ReportViewer_Refreshed;
        }
        #endregion

        #region Dependency properties

        /// <summary>
        /// DataSourceModules dependency property.
        /// </summary>
        public static readonly DependencyProperty DataSourceModulesProperty = DependencyProperty.Register(
            "DataSourceModules",
            typeof(ReportDataSource),
            typeof(ReportViewerUC),
            new PropertyMetadata(OnReportChanged));

        /// <summary>
        /// DataSourceTripModules dependency property.
        /// </summary>
        public static readonly DependencyProperty DataSourceTripModulesProperty = DependencyProperty.Register(
            "DataSourceTripModules",
            typeof(ReportDataSource),
            typeof(ReportViewerUC),
            new PropertyMetadata(OnReportChanged));

        /// <summary>
        /// ReportEmbeddedResource dependency property.
        /// </summary>
        public static readonly DependencyProperty ReportEmbeddedResourceProperty = DependencyProperty.Register(
            "ReportEmbeddedResource",
            typeof(string),
            typeof(ReportViewerUC),
            new PropertyMetadata(OnReportChanged));

        /// <summary>
        /// Parameters dependency property.
        /// </summary>
        public static readonly DependencyProperty ParametersProperty = DependencyProperty.Register(
            "Parameters",
            typeof(IEnumerable<ReportParameter>),
            typeof(ReportViewerUC),
            new PropertyMetadata(OnReportChanged));

        public ReportDataSource DataSourceModules
        {
            get { return (ReportDataSource)this.GetValue(DataSourceModulesProperty); }
            set { this.SetValue(DataSourceModulesProperty, value); }
        }

        public ReportDataSource DataSourceTripModules
        {
            get { return (ReportDataSource)this.GetValue(DataSourceTripModulesProperty); }
            set { this.SetValue(DataSourceTripModulesProperty, value); }
        }

        public string ReportEmbeddedResource
        {
            set
            {
                this.SetValue(ReportEmbeddedResourceProperty, value);
            }
            get
            {
                return (string)this.GetValue(ReportEmbeddedResourceProperty);
            }
        }

        public List<ReportParameter> Parameters
        {
            set
            {
                this.SetValue(ParametersProperty, value);
            }
            get
            {
                return (List<ReportParameter>)this.GetValue(ParametersProperty);
            }
        }
        #endregion
    
        /// <summary>
        /// Created with the control, before the constructor body runs, so the constructor can hook
        /// its events.
        /// </summary>
        private readonly ReportViewer ReportViewer = new ReportViewer();

        private WindowsFormsHost reportViewerHost;

        /// <summary>
        /// Shows the report again with the bound layout, data sources and parameters.
        /// </summary>
        private static void OnReportChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ReportViewerUC)d;
            // Nothing is loaded until the host exists and a layout resource is bound. Values bound
            // earlier are not lost: they stay in the properties and are read when a later change
            // passes this check.
            if (control.reportViewerHost == null || control.ReportEmbeddedResource == null)
            {
                return;
            }

            var report = control.ReportViewer.LocalReport;
            report.ReportEmbeddedResource = control.ReportEmbeddedResource;
            // Sources are cleared and added again each time, so a source set to null is removed
            // from the report.
            report.DataSources.Clear();
            foreach (var source in new[] { control.DataSourceModules, control.DataSourceTripModules })
            {
                if (source != null)
                {
                    report.DataSources.Add(source);
                }
            }

            // Parameters are set only when bound; null leaves the earlier values in the report.
            if (control.Parameters != null)
            {
                report.SetParameters(control.Parameters);
            }

            control.ReportViewer.RefreshReport();
        }

        private void ReportViewer_ReportError(object sender, ReportErrorEventArgs e)
        {
            ServiceLocator.GetService<Services.ILogService>().WriteError("ReportViewerUC", e.Exception);
            // The error is marked as handled after it has been logged.
            e.Handled = true;
        }

        /// <summary>
        /// A subreport takes the same module and trip data as the report.
        /// </summary>
        private void ReportViewer_SubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            // Subreports get the same module and trip sources; null ones are skipped.
            foreach (var source in new[] { this.DataSourceModules, this.DataSourceTripModules })
            {
                if (source != null)
                {
                    e.DataSources.Add(source);
                }
            }

            this.SubreportProcessing?.Invoke(this, e);
        }

        private void ReportViewer_Refreshed(object sender, EventArgs e)
        {
            this.ReportRefreshed?.Invoke(this, e);
        }
    }
}
