// Written for the build: PDFsharp 6 (its served core build) finds no fonts off Windows. x9PDF's
// fallback resolver reads the families it names from Debian's fonts-liberation: Liberation Mono for
// Courier, Liberation Sans (metric-compatible with Arial) for the rest; Wingdings has no free equivalent.
using System.IO;
using PdfSharp.Fonts;

namespace MelsaRia.IRDPrint.x9Out
{
    internal class x9FontResolver : IFontResolver
    {
        const string Folder = "/usr/share/fonts/truetype/liberation/";

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            string face = familyName.StartsWith("Courier") ? "LiberationMono" : "LiberationSans";
            return new FontResolverInfo(face + (bold ? "-Bold" : "-Regular"), false, italic);
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(Folder + faceName + ".ttf");
        }
    }
}
