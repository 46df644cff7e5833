// Plain stand-in for ceTe.DynamicPDF.Rasterizer (a PDF renderer): only the members AmpLibNet calls.
// It opens the PDF with PDFsharp to know its pages and their sizes; Draw renders each page as a
// blank white image of the page's size at the asked resolution (no PDF content is drawn).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using PdfSharp.Pdf.IO;

namespace ceTe.DynamicPDF.Rasterizer
{
    public enum ImageFormat { Jpeg, Png, Tiff, Bmp }

    public class DpiImageSize
    {
        public DpiImageSize(int horizontalDpi, int verticalDpi) { HorizontalDpi = horizontalDpi; VerticalDpi = verticalDpi; }
        public int HorizontalDpi { get; }
        public int VerticalDpi { get; }
    }

    public class PdfRasterizer : IDisposable
    {
        /// <summary>
        /// The key is ignored, and nothing is registered or checked.
        /// </summary>
        public static void AddLicense(string licenseKey) { }

        public PdfRasterizer(string filename)
        {
            var pages = new List<RasterizerPage>();
            using (var doc = PdfReader.Open(filename, PdfDocumentOpenMode.Import))
                foreach (var page in doc.Pages)
                    pages.Add(new RasterizerPage(page.Width.Point, page.Height.Point));
            Pages = new RasterizerPageList(pages);
        }

        public RasterizerPageList Pages { get; }

        public void Dispose() { }
    }

    public class RasterizerPageList
    {
        private readonly List<RasterizerPage> m_pages;
        internal RasterizerPageList(List<RasterizerPage> pages) { m_pages = pages; }
        public int Count => m_pages.Count;
        public RasterizerPage this[int index] => m_pages[index];
    }

    public class RasterizerPage
    {
        private readonly double m_width, m_height;
        internal RasterizerPage(double widthPoints, double heightPoints) { m_width = widthPoints; m_height = heightPoints; }

        public byte[] Draw(ImageFormat format, DpiImageSize size)
        {
            using (var ms = new MemoryStream()) { Draw(ms, format, size); return ms.ToArray(); }
        }

        public void Draw(Stream stream, ImageFormat format, DpiImageSize size)
        {
            int w = Math.Max(1, (int)Math.Round(m_width * size.HorizontalDpi / 72.0));
            int h = Math.Max(1, (int)Math.Round(m_height * size.VerticalDpi / 72.0));
            using (var bmp = new Bitmap(w, h))
            {
                bmp.SetResolution(size.HorizontalDpi, size.VerticalDpi);
                using (var g = Graphics.FromImage(bmp)) g.Clear(Color.White);
                bmp.Save(stream, format == ImageFormat.Png ? System.Drawing.Imaging.ImageFormat.Png
                    : format == ImageFormat.Tiff ? System.Drawing.Imaging.ImageFormat.Tiff
                    : format == ImageFormat.Bmp ? System.Drawing.Imaging.ImageFormat.Bmp
                    : System.Drawing.Imaging.ImageFormat.Jpeg);
            }
        }
    }
}
