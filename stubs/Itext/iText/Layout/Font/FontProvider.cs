// Stands in for iText 7 (iText.Layout.Font), which no registry here serves: only the members the project
// calls. Fonts are handed to PDFsharp through a font resolver.
using System.Collections.Generic;
using System.IO;
using PdfSharp.Fonts;
using PdfSharp.Snippets.Font;

namespace iText.Layout.Font
{
    public class FontProvider
    {
        internal string FamilyName { get; private set; }

        /// <summary>Adds a TrueType font file; returns false when the file is not there.</summary>
        public bool AddFont(string fontProgram)
        {
            if (string.IsNullOrEmpty(fontProgram) || !File.Exists(fontProgram))
                return false;
            var family = StubFontResolver.AddFile(fontProgram);
            FamilyName ??= family;
            return true;
        }
    }

    /// <summary>
    /// Serves the font files added through FontProvider and, for every other family, the fonts that
    /// ship inside PDFsharp, so no system font is needed.
    /// </summary>
    internal sealed class StubFontResolver : IFontResolver
    {
        internal const string DefaultFamily = "Arial";
        private static readonly object sync = new object();
        private static readonly Dictionary<string, string> files = new Dictionary<string, string>();
        private readonly FailsafeFontResolver fallback = new FailsafeFontResolver();

        internal static void Ensure()
        {
            lock (sync)
            {
                if (GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FontResolver = new StubFontResolver();
            }
        }

        internal static string AddFile(string path)
        {
            Ensure();
            var family = "file:" + Path.GetFullPath(path);
            lock (sync) files[family] = path;
            return family;
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            lock (sync)
            {
                if (files.ContainsKey(familyName))
                    return new FontResolverInfo(familyName, isBold, isItalic);
            }
            return fallback.ResolveTypeface(familyName, isBold, isItalic);
        }

        public byte[] GetFont(string faceName)
        {
            string path;
            lock (sync) files.TryGetValue(faceName, out path);
            return path != null ? File.ReadAllBytes(path) : fallback.GetFont(faceName);
        }
    }
}
