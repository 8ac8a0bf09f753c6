using System;
using System.IO;
using System.Linq;
using PdfSharp.Fonts;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// The PDF reports' fonts (Arial, Courier New, their bold faces), taken from the system's font folders, or
    /// DejaVu where those are missing: PDFsharp's core build resolves no font by itself.
    /// </summary>
    internal class SystemFontResolver : IFontResolver
    {
        private static readonly string[] Folders = { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts" };

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            var mono = familyName.IndexOf("Courier", StringComparison.OrdinalIgnoreCase) >= 0;
            var names = mono ? (bold ? new[] { "courbd.ttf", "DejaVuSansMono-Bold.ttf" } : new[] { "cour.ttf", "DejaVuSansMono.ttf" })
                             : (bold ? new[] { "arialbd.ttf", "DejaVuSans-Bold.ttf" } : new[] { "arial.ttf", "DejaVuSans.ttf" });
            var file = names.SelectMany(name => Folders.Where(f => !string.IsNullOrEmpty(f) && Directory.Exists(f)).SelectMany(f => Directory.GetFiles(f, name, SearchOption.AllDirectories))).FirstOrDefault();
            return file == null ? null : new FontResolverInfo(file);
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(faceName);
        }
    }
}
