/*
 * Holds the inputs of a Reporting Services WinForms report as WPF dependency properties so XAML
 * can bind them. These are two ReportDataSource values, the name of the embedded report definition
 * and a list of ReportParameter values, all null by default.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.Reporting.WinForms;
using Dorvodor.Hds.Shell.Properties;

namespace Dorvodor.Hds.Shell.UserControls
{
	public partial class ReportViewerHost : UserControl
	{
		public ReportViewerHost()
		{
			InitializeComponent();
		}

		public event EventHandler ReportRefreshed;

		public event EventHandler SubreportProcessing;

		public ReportDataSource DataSourceModules { get { return (ReportDataSource)GetValue(DataSourceModulesProperty); } set { SetValue(DataSourceModulesProperty, value); } }

		public ReportDataSource DataSourceTripModules { get { return (ReportDataSource)GetValue(DataSourceTripModulesProperty); } set { SetValue(DataSourceTripModulesProperty, value); } }

		public string ReportEmbeddedResource { get { return (string)GetValue(ReportEmbeddedResourceProperty); } set { SetValue(ReportEmbeddedResourceProperty, value); } }

		/// <summary>
		/// Change notification fires only when a new list is set; adding to the current list in
		/// place raises none.
		/// </summary>
		public List<ReportParameter> Parameters { get { return (List<ReportParameter>)GetValue(ParametersProperty); } set { SetValue(ParametersProperty, value); } }

		/// <summary>
		/// Registered without change callbacks, so setting these only stores the value for whatever
		/// reads it.
		/// </summary>
		public static readonly DependencyProperty DataSourceModulesProperty = DependencyProperty.Register(nameof(DataSourceModules), typeof(ReportDataSource), typeof(ReportViewerHost), new PropertyMetadata(null));

		public static readonly DependencyProperty DataSourceTripModulesProperty = DependencyProperty.Register(nameof(DataSourceTripModules), typeof(ReportDataSource), typeof(ReportViewerHost), new PropertyMetadata(null));

		public static readonly DependencyProperty ReportEmbeddedResourceProperty = DependencyProperty.Register(nameof(ReportEmbeddedResource), typeof(string), typeof(ReportViewerHost), new PropertyMetadata(null));

		public static readonly DependencyProperty ParametersProperty = DependencyProperty.Register(nameof(Parameters), typeof(List<ReportParameter>), typeof(ReportViewerHost), new PropertyMetadata(null));
	}
}
