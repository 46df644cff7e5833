// Written for the build: PDFsharp 6 (its served core build) draws only its own XImage and reads no
// TIFF, where the code hands it a System.Drawing image (x9PDF, x9SPF) or a TIF file (x9PDF_File).
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;

namespace MelsaRia.IRDPrint.x9Out
{
    internal static class XImageEx
    {
        public static XImage FromFile(string path)
        {
            using (System.Drawing.Image image = System.Drawing.Image.FromFile(path))
                return image.ToXImage();
        }

        public static XImage ToXImage(this System.Drawing.Image image)
        {
            // A BMP keeps the pixels as they are; its header takes the image's resolution (pixels per
            // metre at offsets 38 and 42), which the save does not write, so PDFsharp sizes it right.
            // An image of unknown resolution keeps the 96 DPI the save writes.
            MemoryStream bmp = new MemoryStream();
            image.Save(bmp, ImageFormat.Bmp);
            if (image.HorizontalResolution > 0 && image.VerticalResolution > 0)
            {
                byte[] header = BitConverter.GetBytes((int)Math.Round(image.HorizontalResolution / 0.0254))
                    .Concat(BitConverter.GetBytes((int)Math.Round(image.VerticalResolution / 0.0254))).ToArray();
                bmp.Position = 38;
                bmp.Write(header, 0, header.Length);
            }
            bmp.Position = 0;
            return XImage.FromStream(bmp);
        }
    }
}
