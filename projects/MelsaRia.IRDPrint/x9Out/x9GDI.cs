/*
 * Provides an x9Out output that renders nothing. Its methods either do nothing or write an x9Trace
 * line naming the call, and each method with an int result returns 0. Property setters discard
 * their values, except DPI and Duplex, which are kept in private fields. Open reports no XIP and
 * StartDocument reports job id 0, so a caller driving Open, StartDocument, StartIRD, the drawing
 * calls and EndIRD gets 0 from every step and no output anywhere.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace MelsaRia.IRDPrint.x9Out
{
    public class x9GDI : x9Out, IDisposable
    {
        /// <summary>
        /// The path argument is ignored, so no folder or file is derived from it, unlike the image
        /// output's constructor.
        /// </summary>
        public x9GDI(string s)
        {
        }

        public RectangleF Bounds
        {
            set { }
        }

        public int Close()
        {
            // Close only traces; there is no open output to finish.
            x9Trace.WriteLine("x9GDI::Close");
            return 0;
        }

        public int Comment(string s)
        {
            x9Trace.WriteLine("x9PDF::Comment: " + s);
            return 0;
        }

        public ampCOMPRESSION Compression
        {
            set { }
        }

        public int DeleteAllFonts()
        {
            x9Trace.WriteLine("x9PDF::DeleteAllFonts");
            return 0;
        }

        public int DeleteFont(int index)
        {
            x9Trace.WriteLine("x9GDI::DeleteFont: " + index);
            return 0;
        }

        public bool DisableMargins
        {
            set { }
        }

        /// <summary>
        /// DPI and Duplex are the only setters that retain their value in a field; every other
        /// setter here has an empty body.
        /// </summary>
        public int DPI { set { m_dpi = value; } }

        public ampDUPLEX Duplex
        {
            set { m_duplex = value; }
        }

        public int EndDocument()
        {
            x9Trace.WriteLine("x9GDI::EndDocument");
            return 0;
        }

        public int EndIRD()
        {
            x9Trace.WriteLine("x9GDI::EndIRD");
            return 0;
        }

        public int EndPage()
        {
            x9Trace.WriteLine("x9GDI::EndPage");
            return 0;
        }

        public string File
        {
            set { }
        }

        public int FirstPage
        {
            set { }
        }

        public x9Font Font
        {
            set { }
        }

        public bool GenerateSemaphoreFiles
        {
            set { }
        }

        /// <summary>
        /// The image file is never opened; only its path reaches the trace, and the index and VOID
        /// flag are dropped.
        /// </summary>
        public int Image(string path, int index, bool bVOID)
        {
            x9Trace.WriteLine("x9GDI::Image: " + path);
            return 0;
        }

        public RectangleF InputDimensions
        {
            set { }
        }


        public void JobSeparator() { }

        public int LoadFont(string font, int index)
        {
            x9Trace.WriteLine("x9GDI::LoadFont: " + font);
            return 0;
        }

        /// <summary>
        /// Reports no XIP and returns 0 without creating any folder, whereas x9Image.Open creates
        /// the output folder at this point.
        /// </summary>
        public int Open(out bool hasXIP)
        {
            hasXIP = false;
            x9Trace.WriteLine("x9GDI::Open");
            return 0;
        }

        public int PageCount
        {
            set { }
        }

        public ampPOSITION Position
        {
            set { }
        }

        public void Rect(double x, double y, double w, double h, int rectType, int rectPattern) { }

        public void Reset() { }

        public void ResetFont() { }

        public bool ReverseImage
        {
            set { }
        }

        public ampROTATION Rotation
        {
            set { }
        }

        public void SendFont() { }

        public void SetCursor(double cpi, double lpi) { }

        public void SetFont(int id) { }

        public void SetFont(int typeface, double height, ampFONT_ORIENTATION orientation, double pitch, ampFONT_SPACING spacing, ampFONT_STROKE stroke, ampFONT_STYLE style, string symbolSet, int underline) { }

        /// <summary>
        /// Paper size is traced but not stored, so later calls do not depend on it.
        /// </summary>
        public void SetPaper(ampPAPER amp, pclPAPER pcl, gdiPAPER gdi, float w, float h)
        {
            x9Trace.WriteLine("x9GDI::SetPaper");
        }

        /// <summary>
        /// Both SetScale overloads only trace; neither the scale mode nor the factors are recorded.
        /// </summary>
        public void SetScale(ampSCALE scale)
        {
            x9Trace.WriteLine("x9GDI::SetScale");
        }

        public void SetScale(float hScale, float vScale)
        {
            x9Trace.WriteLine("x9GDI::SetScale");
        }

        public int StartPage()
        {
            x9Trace.WriteLine("x9GDI::StartPage");
            return 0;
        }

        /// <summary>
        /// Always hands back job id 0, since no print job is created.
        /// </summary>
        public int StartDocument(string documentName, out uint jobID)
        {
            x9Trace.WriteLine("x9GDI::StartDocument");
            jobID = 0;
            return 0;
        }

        /// <summary>
        /// Traces the region's side, ece and rectangle, but creates no drawing surface, so the
        /// Text, Image and Rect calls that follow have nothing to draw on.
        /// </summary>
        public int StartIRD(int side, string ece, double x, double y, double w, double h)
        {
            x9Trace.WriteLine("x9GDI::StartIRD (side: " + side + ", ece: " + ece + ", x: " + x + ", y: " + y + ", w: " + w + ", h: " + h + ")");
            return 0;
        }

        /// <summary>
        /// Only the text reaches the trace; the three alignments and the start location are
        /// ignored.
        /// </summary>
        public int Text(string text, ampALIGNMENT verticalAlignment, ampALIGNMENT horizontalAlignment, ampALIGNMENT relativeAlignment, int startLocation)
        {
            x9Trace.WriteLine("x9GDI::Text: " + text);
            return 0;
        }

        public int Tray
        {
            set { }
        }

        #region IDisposable Support

        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Sets the flag on the first call and does nothing on later ones; the class holds no
        /// resources to release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion


        private int m_dpi;
        private ampDUPLEX m_duplex;
    }
}
