/*
 * Declares the printing contracts: a PCL paper enum, a font drawing interface over PdfSharp
 * graphics, the x9Out output device interface, compression and language helpers, a trace sink, and
 * AMPLIB_IF. AMPLIB_IF is the managed face of the image library, plus its window and license
 * calls. Everything here is a declaration; no behaviour is implemented in this file.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Drawing;

/// <summary>
/// Sits in the global namespace, outside MelsaRia.IRDPrint.x9Out. Values are explicit and out of
/// order (A4 is 26, B4 is 46), so neither declaration order nor numeric ranges follow paper size.
/// </summary>
public enum pclPAPER
{
	NONE = 0,
	EXECUTIVE = 1,
	LETTER = 2,
	LEGAL = 3,
	LEDGER = 6,
	FOLIO = 10,
	JEXEC = 18,
	A3 = 27,
	B4 = 46,
	A4 = 26,
	B5 = 45,
	A5 = 25,

	COM10 = 81,
	DL = 90,
	C5 = 91,
	MONARCH = 80,
	B5ENV = 100,
	JPOST = 71,
	JPOSTD = 72,

	CUSTOM = 101,
}

namespace MelsaRia.IRDPrint.x9Out
{
	/// <summary>
	/// Setup receives dpi, cpi, lpi and a rotation. DrawString draws at Cursor on a PdfSharp
	/// XGraphics, and MeasureString returns a float for the same graphics.
	/// </summary>
	public interface x9Font
	{
		PointF Cursor { get; set; }

		void DrawString(XGraphics g, string s);

        float MeasureString(XGraphics g, string s);

        void Setup(int dpi, double cpi, double lpi, ampROTATION angle);
    }

    /// <summary>
    /// Most settings are set-only properties, so callers cannot read configuration back through
    /// this interface. Operations mostly return an int status, and Open also reports hasXIP through
    /// an out parameter.
    /// </summary>
    public interface x9Out
    {
        RectangleF Bounds { set; }
        int Close();
        int Comment(string s);
        ampCOMPRESSION Compression { set; }
        int DeleteAllFonts();
        int DeleteFont(int index);
        bool DisableMargins { set; }
        int DPI { set; }
        ampDUPLEX Duplex { set; }
        int EndDocument();
        int EndPage();
        string File { set; }
        int FirstPage { set; }
        bool GenerateSemaphoreFiles { set; }
        int Image(string path, int index, bool bVOID);
        RectangleF InputDimensions { set; }
        void JobSeparator();
        int LoadFont(string font, int index);
        int Open(out bool hasXIP);
        int PageCount { set; }
        ampPOSITION Position { set; }
        void Rect(double x, double y, double w, double h, int rectType, int rectPattern);
        void Reset();
        void ResetFont();
        bool ReverseImage { set; }
        ampROTATION Rotation { set; }
        void SendFont();
        void SetCursor(double cpi, double lpi);
        void SetFont(int typeface, double height, ampFONT_ORIENTATION orientation, double pitch, ampFONT_SPACING spacing, ampFONT_STROKE stroke, ampFONT_STYLE style, string symbolSet, int underline);
        void SetFont(int id);
        int StartPage();
        /// <summary>
        /// StartIRD takes a side number, an ece string, and position and size as doubles, while
        /// EndIRD takes no arguments.
        /// </summary>
        int StartIRD(int side, string ece, double x, double y, double w, double h);

        int EndIRD();
        /// <summary>
        /// One call carries the paper in three enum forms (amp, PCL and GDI) plus a float width and
        /// height.
        /// </summary>
        void SetPaper(ampPAPER amp, pclPAPER pcl, gdiPAPER gdi, float w, float h);
        void SetScale(ampSCALE scale);
        void SetScale(float hScale, float vScale);
        int StartDocument(string documentName, out uint jobID);
        int Text(string text, ampALIGNMENT verticalAlignment, ampALIGNMENT horizontalAlignment, ampALIGNMENT relativeAlignment, int startLocation);
        int Tray { set; }
    }

    internal delegate void Compressor(WorkImage workImage);

    internal enum LANGUAGE
    {
        PJL,
        PCL
    }

    /// <summary>
    /// Pairs an int PCL value with the Compressor delegate that processes a WorkImage.
    /// </summary>
    internal struct COMPRESSION
    {
        public int m_pcl;
        public Compressor m_fnCompressor;
    }

    public interface x9Trace_IF
    {
        void Log(string s);
    }

    /// <summary>
    /// Only Available is numbered explicitly (0); AvailableWithWarning and NotAvailable take 1 and
    /// 2.
    /// </summary>
    public enum LicenseAvailability
    {
        Available = 0,
        AvailableWithWarning,
        NotAvailable
    };

    /// <summary>
    /// Work images are IntPtr handles: the create methods return one through an out parameter, and
    /// the other image methods take it. Most methods return an int status.
    /// </summary>
    public interface AMPLIB_IF
    {
        int AmpAnalyzeTagBuffer(IntPtr workImage, int nImagenum, IntPtr buffer, int nBufferSize);
        int AmpCopyImage(IntPtr src, IntPtr dst);
        int AmpCreateGrayWorkImage(out IntPtr workImage, int maxWidth, int maxHeight);
        int AmpCreateWorkImage(out IntPtr workImage, int maxWidth, int maxHeight);
        int AmpFreeImage(IntPtr workImage);

        int AmpGetGrayImageMetrics(IntPtr workImage, out int dx, out int dy, out int x, out int y, out int pitch, out int height, out int bpp);
        int AmpGetImageBlock(IntPtr workImage, int dx, int dy, int x, int y, IntPtr buf);
        int AmpGetImageMetrics(IntPtr workImage, out int dx, out int dy, out int x, out int y, out int pitch, out int height);
        int AmpGetImageResolution(IntPtr workImage, out int xDPI, out int yDPI);

        string AmpGetLicenseAvailability(out LicenseAvailability infoType);
        int AmpGetLicenseInfo(ref int expirationDate, int[] licenseData);
        int AmpGrayGetImageBlock(IntPtr workImage, int dx, int dy, int x, int y, IntPtr buf);
        int AmpInvertImage(IntPtr workImage);
        int AmpLoadImage(IntPtr workImage, string filename, string options, string fileType, int imageIndex);
        int AmpLoadImageBuffer(IntPtr workImage, string options, string ftype, int imageNumber, IntPtr buffer, int size);

        /// <summary>
        /// Unlike AmpLoadImageBuffer, which reads from an IntPtr and a size, these take a managed
        /// byte array, its length cb and a license byte array.
        /// </summary>
        int AmpLoadImageBufferEx(IntPtr workImage, string options, string ftype, int imageNumber, byte[] buffer, int cb, byte[] license);
        int AmpLoadImageBufferExXip(IntPtr workImage, string options, string ftype, int imageNumber, byte[] buffer, int cb, byte[] license);
        int AmpLoadImageBufferSub(IntPtr workImage, string options, string ftype, int imageNumber, IntPtr buffer, int size, int nXipPrintRestricted);
        int AmpPutImageBlock(IntPtr workImage, int dx, int dy, int x, int y, byte[] b);
        int AmpRotateImage(IntPtr src, IntPtr dst, int angle);
        int AmpSaveImage(IntPtr workImage, string filename, string options, string fileType, int kdy);
        int AmpScaleImage(IntPtr src, IntPtr dst, int threshold, int x_in, int x_out, int y_in, int y_out);

        int AmpSetImageMetrics(IntPtr workImage, int w, int h, int x, int y);
        int AmpSetImageResolution(IntPtr workImage, int xDPI, int yDPI);
        int ApiOpen(IntPtr parent, string opts);
        int ApiClose();

        IntPtr CreateWindowEx(
            String title,
            int x, int y,
            int w, int h,
            int style,
            IntPtr owner);

        int DisplayImage(IntPtr workImage, IntPtr hwnd);

        void Initialize();
        int SetWindowCallback(IntPtr hwnd, WindowCallback fn);

        int RefreshLicense(string primaryfolder, string secondaryLicense);
    }

    /// <summary>
    /// StdCall marshalling lets this delegate be handed to native code through SetWindowCallback.
    /// The managed delegate must stay referenced while native code may call it, or the garbage
    /// collector can reclaim it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void WindowCallback(IntPtr hwnd, UInt32 msg, UInt32 wParam, Int32 lParam);

    /// <summary>
    /// Error numbers are explicit and have gaps, so no value can be inferred from its neighbours.
    /// </summary>
    internal enum ampERR
    {
        BADFILENAME = 23,
        IO = 24,
        GENERAL = 55,
        PRINTFAIL = 60,
        FOLDEREXISTS = 200
    }
}
