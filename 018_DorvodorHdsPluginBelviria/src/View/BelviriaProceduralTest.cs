/*
 * The procedural test's user control, which the PluginView attribute binds to
 * FormId.DataLoggerMonitor; its constructor does nothing but load its markup.
 */
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Plugin.Base.Entities;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Dorvodor.Hds.Plugin.Belviria.View
{
    /// <summary>
    /// Interaction logic for BelviriaProceduralTest.xaml
    /// </summary>
    [PluginView(FormId.DataLoggerMonitor)]
    public partial class BelviriaProceduralTest : UserControl
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="BelviriaProceduralTest"/> class.
        /// </summary>
        public BelviriaProceduralTest()
        {
            // Loads the paired XAML, which creates the view model as its DataContext.
            InitializeComponent();
        }
        #endregion
    }
}
