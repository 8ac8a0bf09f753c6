using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Markup;

namespace Cyvivia.Common.ReaderSvg
{
    public delegate string ResolveImagePathDelegate(System.Windows.Media.Imaging.BitmapSource imageToResolve);
    public delegate string ResolveResourceKeyDelegate(object resource, string recommendedKey);

    /// <summary>
    /// IResourceXamlWriterSettings interface defines XAML writer options related to resources.
    /// </summary>
    public interface IResourceXamlWriterSettings
    {
        /// <summary>
        /// Specifies whether XAML writer will extract brushes and other reusable objects into a resource section.
        /// </summary>
        bool UseResources { get; set; }

        /// <summary>
        /// Gets or sets the limit of a number of resources extracted by XAML writer
        /// </summary>
        int ResourcesCountLimit { get; set; }

        /// <summary>
        /// Gets or sets the first index of brush to generate in resource section.
        /// </summary>
        /// <remarks>
        /// This property is useful if one is exporting content into several visuals with resource sections 
        /// and wants to ensure that all generated brush resource keys are unique.
        /// </remarks>
        int ResourcesBrushStartIndex { get; set; }

        /// <summary>
        /// Gets or sets the first index of pen to generate in resource section.
        /// </summary>
        /// <remarks>
        /// This property is useful if one is exporting content into several visuals with resource sections 
        /// and wants to ensure that all generated pen resource keys are unique.
        /// </remarks>
        int ResourcesPenStartIndex { get; set; }

        /// <summary>
        /// Gets or sets the format string used to generate resources coded as brush.
        /// </summary>
        /// <remarks>
        /// This property expects a format string with one parameter. When {0} parameter is specified, it will be replaced with the brush index.
        /// </remarks>
        string ResourcesSolidColorBrushKeyFormatString { get; set; }

        /// <summary>
        /// Gets or sets the format string used to generate resources coded as pen.
        /// </summary>
        /// <remarks>
        /// This property expects a format string with one parameter. When {0} parameter is specified, it will be replaced with the pen index.
        /// </remarks>
        string ResourcesPenKeyFormatString { get; set; }

        /// <summary>
        /// Gets or sets the function used to generate resource keys when encoding content into XAML.
        /// </summary>
        ResolveResourceKeyDelegate ResolveResourceKey { get; set; }
    }
}
