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

        public event EventHandler SubreportProcessing;

        #region Constractor
        public ReportViewerUC()
        {
            if (CoreUtility.IsDesignMode)
            {
                return;
            }

            this.reportViewerHost = new WindowsFormsHost();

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
            null);

        /// <summary>
        /// DataSourceTripModules dependency property.
        /// </summary>
        public static readonly DependencyProperty DataSourceTripModulesProperty = DependencyProperty.Register(
            "DataSourceTripModules",
            typeof(ReportDataSource),
            typeof(ReportViewerUC),
            null);

        /// <summary>
        /// ReportEmbeddedResource dependency property.
        /// </summary>
        public static readonly DependencyProperty ReportEmbeddedResourceProperty = DependencyProperty.Register(
            "ReportEmbeddedResource",
            typeof(string),
            typeof(ReportViewerUC),
            null);

        /// <summary>
        /// Parameters dependency property.
        /// </summary>
        public static readonly DependencyProperty ParametersProperty = DependencyProperty.Register(
            "Parameters",
            typeof(IEnumerable<ReportParameter>),
            typeof(ReportViewerUC),
            null);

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
    }
}
