// Written for the build: the P/Invoke bindings behind AMPLIB (own code; the native imaging engine
// is stubs/native/amplib*.c here).
using System;
using System.Runtime.InteropServices;

namespace MelsaRia.IRDPrint.x9Out
{
    /// <summary>
    /// P/Invoke bindings of AMPLIB_IF to amplib.dll. Members nothing in IRD Print calls are not bound.
    /// </summary>
    internal class AMPLIB_32 : AMPLIB_IF
    {
        /// <summary>
        /// Every DllImport in this class names this constant, so changing it moves all the bindings
        /// to another library at once. The library is resolved on the first call of any binding and
        /// not when the class is created, so a missing file surfaces as DllNotFoundException, and a
        /// file of the wrong bitness as BadImageFormatException, at that first call.
        /// </summary>
        private const string DLL = "amplib.dll";

        /// <summary>
        /// The native side writes the new handle through the out parameter, and the int it returns
        /// is handed back unchanged. CharSet.Ansi has no effect here because no string is passed.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampCreateWorkImage", CharSet = CharSet.Ansi)]
        private static extern int ampCreateWorkImage(out IntPtr workImage, int maxWidth, int maxHeight);
        /// <summary>
        /// The handle is an opaque IntPtr: managed code never reads through it and only passes it
        /// back to other calls of this class.
        /// </summary>
        public int AmpCreateWorkImage(out IntPtr workImage, int maxWidth, int maxHeight) { return ampCreateWorkImage(out workImage, maxWidth, maxHeight); }

        /// <summary>
        /// Nothing in this class tracks handles. Freeing each one, and not using a handle once it
        /// is freed, rests with the caller.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampFreeImage", CharSet = CharSet.Ansi)]
        private static extern int ampFreeImage(IntPtr workImage);
        public int AmpFreeImage(IntPtr workImage) { return ampFreeImage(workImage); }

        /// <summary>
        /// src and dst are both passed by value in that order. Because dst is passed by value, the
        /// library cannot hand back a new handle through it, so dst must already exist before the
        /// call.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampCopyImage", CharSet = CharSet.Ansi)]
        private static extern int ampCopyImage(IntPtr src, IntPtr dst);
        public int AmpCopyImage(IntPtr src, IntPtr dst) { return ampCopyImage(src, dst); }

        /// <summary>
        /// The seven out values are written by the native side through pointers to the caller's
        /// variables. The wrapper checks nothing, so the caller gets whatever the library wrote
        /// along with the returned status.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampGetGrayImageMetrics", CharSet = CharSet.Ansi)]
        private static extern int ampGetGrayImageMetrics(IntPtr workImage, out int dx, out int dy, out int x, out int y, out int pitch, out int height, out int bpp);
        public int AmpGetGrayImageMetrics(IntPtr workImage, out int dx, out int dy, out int x, out int y, out int pitch, out int height, out int bpp) { return ampGetGrayImageMetrics(workImage, out dx, out dy, out x, out y, out pitch, out height, out bpp); }

        /// <summary>
        /// buf reaches the native side as a raw pointer with no length beside it. The caller must
        /// supply unmanaged or pinned memory large enough for whatever the library writes for a dx
        /// by dy block, and keep it alive for the whole call.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampGetImageBlock", CharSet = CharSet.Ansi)]
        private static extern int ampGetImageBlock(IntPtr workImage, int dx, int dy, int x, int y, IntPtr buf);
        public int AmpGetImageBlock(IntPtr workImage, int dx, int dy, int x, int y, IntPtr buf) { return ampGetImageBlock(workImage, dx, dy, x, y, buf); }

        /// <summary>
        /// Reads the resolution back as two out ints. AmpSetImageResolution takes the same pair in
        /// the same order, x before y.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampGetImageResolution", CharSet = CharSet.Ansi)]
        private static extern int ampGetImageResolution(IntPtr workImage, out int xDPI, out int yDPI);
        public int AmpGetImageResolution(IntPtr workImage, out int xDPI, out int yDPI) { return ampGetImageResolution(workImage, out xDPI, out yDPI); }

        /// <summary>
        /// expirationDate is ref, so its current value goes in and the library's value comes back.
        /// licenseData is marshalled as a pointer to its first element without its length, so the
        /// array must be at least as long as what the library fills.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampGetLicenseInfo", CharSet = CharSet.Ansi)]
        private static extern int ampGetLicenseInfo(ref int expirationDate, int[] licenseData);
        public int AmpGetLicenseInfo(ref int expirationDate, int[] licenseData) { return ampGetLicenseInfo(ref expirationDate, licenseData); }

        /// <summary>
        /// Same signature as ampGetImageBlock but bound to a separate export. The rules on the raw
        /// buffer given there hold here too.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampGrayGetImageBlock", CharSet = CharSet.Ansi)]
        private static extern int ampGrayGetImageBlock(IntPtr workImage, int dx, int dy, int x, int y, IntPtr buf);
        public int AmpGrayGetImageBlock(IntPtr workImage, int dx, int dy, int x, int y, IntPtr buf) { return ampGrayGetImageBlock(workImage, dx, dy, x, y, buf); }

        /// <summary>
        /// Changes the image behind the handle in place; the only output is the returned status.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampInvertImage", CharSet = CharSet.Ansi)]
        private static extern int ampInvertImage(IntPtr workImage);
        public int AmpInvertImage(IntPtr workImage) { return ampInvertImage(workImage); }

        /// <summary>
        /// Because of CharSet.Ansi, options and ftype go as ANSI strings, so characters outside the
        /// system code page may be replaced. buffer and license are passed as pointers to their
        /// data. cb is the byte count the library is told to read, so it must not exceed
        /// buffer.Length.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampLoadImageBufferExXip", CharSet = CharSet.Ansi)]
        private static extern int ampLoadImageBufferExXip(IntPtr workImage, string options, string ftype, int imageNumber, byte[] buffer, int cb, byte[] license);
        public int AmpLoadImageBufferExXip(IntPtr workImage, string options, string ftype, int imageNumber, byte[] buffer, int cb, byte[] license) { return ampLoadImageBufferExXip(workImage, options, ftype, imageNumber, buffer, cb, license); }

        /// <summary>
        /// Unlike the block readers, this one takes a managed byte array, which the marshaller
        /// passes as a pointer to its pinned data. No length goes with it, so b must be at least as
        /// long as what the library reads for the block.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampPutImageBlock", CharSet = CharSet.Ansi)]
        private static extern int ampPutImageBlock(IntPtr workImage, int dx, int dy, int x, int y, byte[] b);
        public int AmpPutImageBlock(IntPtr workImage, int dx, int dy, int x, int y, byte[] b) { return ampPutImageBlock(workImage, dx, dy, x, y, b); }

        /// <summary>
        /// angle is passed through as an int with no range check here. The result goes into dst,
        /// which must be an existing handle.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampRotateImage", CharSet = CharSet.Ansi)]
        private static extern int ampRotateImage(IntPtr src, IntPtr dst, int angle);
        public int AmpRotateImage(IntPtr src, IntPtr dst, int angle) { return ampRotateImage(src, dst, angle); }

        /// <summary>
        /// The six ints after the handles pass through in declared order, x_in and x_out before
        /// y_in and y_out. Swapping a pair still compiles, and the wrapper cannot catch it.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampScaleImage", CharSet = CharSet.Ansi)]
        private static extern int ampScaleImage(IntPtr src, IntPtr dst, int threshold, int x_in, int x_out, int y_in, int y_out);
        public int AmpScaleImage(IntPtr src, IntPtr dst, int threshold, int x_in, int x_out, int y_in, int y_out) { return ampScaleImage(src, dst, threshold, x_in, x_out, y_in, y_out); }

        [DllImport(DLL, EntryPoint = "ampSetImageMetrics", CharSet = CharSet.Ansi)]
        private static extern int ampSetImageMetrics(IntPtr workImage, int w, int h, int x, int y);
        public int AmpSetImageMetrics(IntPtr workImage, int w, int h, int x, int y) { return ampSetImageMetrics(workImage, w, h, x, y); }

        [DllImport(DLL, EntryPoint = "ampSetImageResolution", CharSet = CharSet.Ansi)]
        private static extern int ampSetImageResolution(IntPtr workImage, int xDPI, int yDPI);
        public int AmpSetImageResolution(IntPtr workImage, int xDPI, int yDPI) { return ampSetImageResolution(workImage, xDPI, yDPI); }

        /// <summary>
        /// This is the only wrapper without the Amp prefix, matching the interface member. Both
        /// arguments go as ANSI strings, and a null string reaches the library as a null pointer.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampRefreshLicense", CharSet = CharSet.Ansi)]
        private static extern int ampRefreshLicense(string primaryfolder, string secondaryLicense);
        public int RefreshLicense(string primaryfolder, string secondaryLicense) { return ampRefreshLicense(primaryfolder, secondaryLicense); }

        /// <summary>
        /// No CharSet is given because no string goes in. The result is declared as IntPtr rather
        /// than string: a string return type would make the marshaller free the returned memory
        /// with CoTaskMemFree, while as a raw pointer the memory is left as the library hands it
        /// over.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampGetLicenseAvailability")]
        private static extern IntPtr ampGetLicenseAvailability(out LicenseAvailability infoType);
        /// <summary>
        /// PtrToStringAnsi copies the text up to its first zero into a new managed string, and
        /// yields null when the library returns a null pointer. infoType is whatever the native
        /// side wrote.
        /// </summary>
        public string AmpGetLicenseAvailability(out LicenseAvailability infoType) { return Marshal.PtrToStringAnsi(ampGetLicenseAvailability(out infoType)); }

        /// <summary>
        /// The library is bound on its first call.
        /// </summary>
        public void Initialize() { }

        /// <summary>
        /// From here to the end of the class no member binds anything. Each one throws
        /// NotSupportedException before any native call, so code reaching one through AMPLIB_IF
        /// fails at once. Binding one means adding a DllImport here and the same in AMPLIB_64.
        /// </summary>
        public int AmpAnalyzeTagBuffer(IntPtr workImage, int nImagenum, IntPtr buffer, int nBufferSize) { throw new NotSupportedException(); }
        public int AmpCreateGrayWorkImage(out IntPtr workImage, int maxWidth, int maxHeight) { throw new NotSupportedException(); }
        public int AmpGetImageMetrics(IntPtr workImage, out int dx, out int dy, out int x, out int y, out int pitch, out int height) { throw new NotSupportedException(); }
        public int AmpLoadImage(IntPtr workImage, string filename, string options, string fileType, int imageIndex) { throw new NotSupportedException(); }
        public int AmpLoadImageBuffer(IntPtr workImage, string options, string ftype, int imageNumber, IntPtr buffer, int size) { throw new NotSupportedException(); }
        public int AmpLoadImageBufferEx(IntPtr workImage, string options, string ftype, int imageNumber, byte[] buffer, int cb, byte[] license) { throw new NotSupportedException(); }
        public int AmpLoadImageBufferSub(IntPtr workImage, string options, string ftype, int imageNumber, IntPtr buffer, int size, int nXipPrintRestricted) { throw new NotSupportedException(); }
        public int AmpSaveImage(IntPtr workImage, string filename, string options, string fileType, int kdy) { throw new NotSupportedException(); }
        /// <summary>
        /// ApiOpen and ApiClose throw as well, so any open and close sequence run against this
        /// class stops at the first call.
        /// </summary>
        public int ApiOpen(IntPtr parent, string opts) { throw new NotSupportedException(); }
        public int ApiClose() { throw new NotSupportedException(); }
        public IntPtr CreateWindowEx(String title, int x, int y, int w, int h, int style, IntPtr owner) { throw new NotSupportedException(); }
        public int DisplayImage(IntPtr workImage, IntPtr hwnd) { throw new NotSupportedException(); }
        /// <summary>
        /// The WindowCallback delegate is never handed to native code here, so no delegate lifetime
        /// needs managing in this class.
        /// </summary>
        public int SetWindowCallback(IntPtr hwnd, WindowCallback fn) { throw new NotSupportedException(); }
    }

    /// <summary>
    /// P/Invoke bindings of AMPLIB_IF to amplib64.dll. Members nothing in IRD Print calls are not bound.
    /// </summary>
    internal class AMPLIB_64 : AMPLIB_IF
    {
        /// <summary>
        /// Every binding below matches AMPLIB_32 one for one, and only this library name differs,
        /// so any change to a signature must be made in both classes. A process can load only a
        /// library of its own bitness, so using the wrong class fails at its first call.
        /// </summary>
        private const string DLL = "amplib64.dll";

        /// <summary>
        /// In a 64-bit process IntPtr is eight bytes while the int arguments and returns stay four
        /// bytes, so handles keep their full width and the same C# signatures fit both libraries.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampCreateWorkImage", CharSet = CharSet.Ansi)]
        private static extern int ampCreateWorkImage(out IntPtr workImage, int maxWidth, int maxHeight);
        public int AmpCreateWorkImage(out IntPtr workImage, int maxWidth, int maxHeight) { return ampCreateWorkImage(out workImage, maxWidth, maxHeight); }

        [DllImport(DLL, EntryPoint = "ampFreeImage", CharSet = CharSet.Ansi)]
        private static extern int ampFreeImage(IntPtr workImage);
        public int AmpFreeImage(IntPtr workImage) { return ampFreeImage(workImage); }

        [DllImport(DLL, EntryPoint = "ampCopyImage", CharSet = CharSet.Ansi)]
        private static extern int ampCopyImage(IntPtr src, IntPtr dst);
        public int AmpCopyImage(IntPtr src, IntPtr dst) { return ampCopyImage(src, dst); }

        [DllImport(DLL, EntryPoint = "ampGetGrayImageMetrics", CharSet = CharSet.Ansi)]
        private static extern int ampGetGrayImageMetrics(IntPtr workImage, out int dx, out int dy, out int x, out int y, out int pitch, out int height, out int bpp);
        public int AmpGetGrayImageMetrics(IntPtr workImage, out int dx, out int dy, out int x, out int y, out int pitch, out int height, out int bpp) { return ampGetGrayImageMetrics(workImage, out dx, out dy, out x, out y, out pitch, out height, out bpp); }

        [DllImport(DLL, EntryPoint = "ampGetImageBlock", CharSet = CharSet.Ansi)]
        private static extern int ampGetImageBlock(IntPtr workImage, int dx, int dy, int x, int y, IntPtr buf);
        public int AmpGetImageBlock(IntPtr workImage, int dx, int dy, int x, int y, IntPtr buf) { return ampGetImageBlock(workImage, dx, dy, x, y, buf); }

        [DllImport(DLL, EntryPoint = "ampGetImageResolution", CharSet = CharSet.Ansi)]
        private static extern int ampGetImageResolution(IntPtr workImage, out int xDPI, out int yDPI);
        public int AmpGetImageResolution(IntPtr workImage, out int xDPI, out int yDPI) { return ampGetImageResolution(workImage, out xDPI, out yDPI); }

        /// <summary>
        /// As in AMPLIB_32, the int array carries no length to the library, and expirationDate goes
        /// both in and out.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampGetLicenseInfo", CharSet = CharSet.Ansi)]
        private static extern int ampGetLicenseInfo(ref int expirationDate, int[] licenseData);
        public int AmpGetLicenseInfo(ref int expirationDate, int[] licenseData) { return ampGetLicenseInfo(ref expirationDate, licenseData); }

        [DllImport(DLL, EntryPoint = "ampGrayGetImageBlock", CharSet = CharSet.Ansi)]
        private static extern int ampGrayGetImageBlock(IntPtr workImage, int dx, int dy, int x, int y, IntPtr buf);
        public int AmpGrayGetImageBlock(IntPtr workImage, int dx, int dy, int x, int y, IntPtr buf) { return ampGrayGetImageBlock(workImage, dx, dy, x, y, buf); }

        [DllImport(DLL, EntryPoint = "ampInvertImage", CharSet = CharSet.Ansi)]
        private static extern int ampInvertImage(IntPtr workImage);
        public int AmpInvertImage(IntPtr workImage) { return ampInvertImage(workImage); }

        /// <summary>
        /// cb must not exceed buffer.Length here either, and options and ftype are narrowed to ANSI
        /// in the same way.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampLoadImageBufferExXip", CharSet = CharSet.Ansi)]
        private static extern int ampLoadImageBufferExXip(IntPtr workImage, string options, string ftype, int imageNumber, byte[] buffer, int cb, byte[] license);
        public int AmpLoadImageBufferExXip(IntPtr workImage, string options, string ftype, int imageNumber, byte[] buffer, int cb, byte[] license) { return ampLoadImageBufferExXip(workImage, options, ftype, imageNumber, buffer, cb, license); }

        [DllImport(DLL, EntryPoint = "ampPutImageBlock", CharSet = CharSet.Ansi)]
        private static extern int ampPutImageBlock(IntPtr workImage, int dx, int dy, int x, int y, byte[] b);
        public int AmpPutImageBlock(IntPtr workImage, int dx, int dy, int x, int y, byte[] b) { return ampPutImageBlock(workImage, dx, dy, x, y, b); }

        [DllImport(DLL, EntryPoint = "ampRotateImage", CharSet = CharSet.Ansi)]
        private static extern int ampRotateImage(IntPtr src, IntPtr dst, int angle);
        public int AmpRotateImage(IntPtr src, IntPtr dst, int angle) { return ampRotateImage(src, dst, angle); }

        [DllImport(DLL, EntryPoint = "ampScaleImage", CharSet = CharSet.Ansi)]
        private static extern int ampScaleImage(IntPtr src, IntPtr dst, int threshold, int x_in, int x_out, int y_in, int y_out);
        public int AmpScaleImage(IntPtr src, IntPtr dst, int threshold, int x_in, int x_out, int y_in, int y_out) { return ampScaleImage(src, dst, threshold, x_in, x_out, y_in, y_out); }

        [DllImport(DLL, EntryPoint = "ampSetImageMetrics", CharSet = CharSet.Ansi)]
        private static extern int ampSetImageMetrics(IntPtr workImage, int w, int h, int x, int y);
        public int AmpSetImageMetrics(IntPtr workImage, int w, int h, int x, int y) { return ampSetImageMetrics(workImage, w, h, x, y); }

        [DllImport(DLL, EntryPoint = "ampSetImageResolution", CharSet = CharSet.Ansi)]
        private static extern int ampSetImageResolution(IntPtr workImage, int xDPI, int yDPI);
        public int AmpSetImageResolution(IntPtr workImage, int xDPI, int yDPI) { return ampSetImageResolution(workImage, xDPI, yDPI); }

        [DllImport(DLL, EntryPoint = "ampRefreshLicense", CharSet = CharSet.Ansi)]
        private static extern int ampRefreshLicense(string primaryfolder, string secondaryLicense);
        public int RefreshLicense(string primaryfolder, string secondaryLicense) { return ampRefreshLicense(primaryfolder, secondaryLicense); }

        /// <summary>
        /// The result is again taken as a raw pointer, so the marshaller frees nothing the library
        /// returns.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ampGetLicenseAvailability")]
        private static extern IntPtr ampGetLicenseAvailability(out LicenseAvailability infoType);
        /// <summary>
        /// The text is copied into a managed string at once, so the value returned here does not
        /// depend on what the library later does with its own memory.
        /// </summary>
        public string AmpGetLicenseAvailability(out LicenseAvailability infoType) { return Marshal.PtrToStringAnsi(ampGetLicenseAvailability(out infoType)); }

        /// <summary>
        /// The library is bound on its first call.
        /// </summary>
        public void Initialize() { }

        /// <summary>
        /// As in AMPLIB_32, these members throw NotSupportedException without touching
        /// amplib64.dll.
        /// </summary>
        public int AmpAnalyzeTagBuffer(IntPtr workImage, int nImagenum, IntPtr buffer, int nBufferSize) { throw new NotSupportedException(); }
        public int AmpCreateGrayWorkImage(out IntPtr workImage, int maxWidth, int maxHeight) { throw new NotSupportedException(); }
        public int AmpGetImageMetrics(IntPtr workImage, out int dx, out int dy, out int x, out int y, out int pitch, out int height) { throw new NotSupportedException(); }
        public int AmpLoadImage(IntPtr workImage, string filename, string options, string fileType, int imageIndex) { throw new NotSupportedException(); }
        public int AmpLoadImageBuffer(IntPtr workImage, string options, string ftype, int imageNumber, IntPtr buffer, int size) { throw new NotSupportedException(); }
        public int AmpLoadImageBufferEx(IntPtr workImage, string options, string ftype, int imageNumber, byte[] buffer, int cb, byte[] license) { throw new NotSupportedException(); }
        public int AmpLoadImageBufferSub(IntPtr workImage, string options, string ftype, int imageNumber, IntPtr buffer, int size, int nXipPrintRestricted) { throw new NotSupportedException(); }
        public int AmpSaveImage(IntPtr workImage, string filename, string options, string fileType, int kdy) { throw new NotSupportedException(); }
        public int ApiOpen(IntPtr parent, string opts) { throw new NotSupportedException(); }
        public int ApiClose() { throw new NotSupportedException(); }
        public IntPtr CreateWindowEx(String title, int x, int y, int w, int h, int style, IntPtr owner) { throw new NotSupportedException(); }
        public int DisplayImage(IntPtr workImage, IntPtr hwnd) { throw new NotSupportedException(); }
        /// <summary>
        /// Like its AMPLIB_32 counterpart, this throws before the delegate could reach native code.
        /// </summary>
        public int SetWindowCallback(IntPtr hwnd, WindowCallback fn) { throw new NotSupportedException(); }
    }
}
