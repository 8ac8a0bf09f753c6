/*
 * Defines three named choices for how text is handled when geometry is exported.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Markup;

namespace Cyvivia.Common.ReaderSvg
{
    public enum GeometryTextExportType
    {
        RemoveText,
        GlyphRun,
        PathGeometry,
    }
}
