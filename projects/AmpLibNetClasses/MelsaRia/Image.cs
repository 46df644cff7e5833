/*
 * Wraps images held by the native imaging engine. WorkImageHandle owns one native pointer and
 * frees it on Dispose. Image pairs such a handle with metrics read from the engine once, at
 * construction. Load makes an empty gray work image and fills it from a PDF page rendered to JPEG
 * or through the engine's file loader. The vote retries fill a second work image that becomes a
 * new Image on success. Setup and pixel calls turn a nonzero engine result into the MelsaRia
 * Exception, while the verify and retry methods return the code.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace AmpLibNetClasses.MelsaRia
{
    /// <summary>
    /// Owns one native work-image pointer; Dispose is the only place it is freed.
    /// </summary>
    public class WorkImageHandle : IDisposable
    {
        private IntPtr m_ptr;
        private bool disposedValue;

        /// <summary>
        /// The pointer is usable only until Dispose frees the image; after that this returns
        /// IntPtr.Zero.
        /// </summary>
        public IntPtr Ptr
        {
            get
            {
                return m_ptr;
            }
        }

        /// <summary>
        /// False for the parameterless constructor and after Dispose, since both leave m_ptr at
        /// zero. Update and GetForDisplay check it before reading from the engine.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return m_ptr != IntPtr.Zero;
            }
        }

        public WorkImageHandle()
        {
            System.Diagnostics.Trace.WriteLine("WorkImage::WorkImage");
            m_ptr = IntPtr.Zero;
        }

        public WorkImageHandle(IntPtr ptr)
        {
            // The trace shows the pointer in hex; a pointer of 0x1A2B0 prints as "1A2B0".
            System.Diagnostics.Trace.WriteLine("WorkImage::WorkImage -> " + ptr.ToString("X"));
            m_ptr = ptr;
        }

        /// <summary>
        /// Frees the native image at most once. The flag makes repeat calls do nothing, and the
        /// zeroed pointer lets Ptr and IsValid report the freed state. The disposing argument is
        /// not read, so the same steps run on either path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                System.Diagnostics.Trace.WriteLine("dispose - " + m_ptr.ToString("X"));
                if (IsValid)
                {
                    // ampFreeImage takes the pointer by ref. The field is still zeroed afterwards,
                    // so IsValid turns false whatever the native call leaves in it.
                    AmpLibAPI.ampFreeImage(ref m_ptr);
                    m_ptr = IntPtr.Zero;
                }
            }
            disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Holds one native work image together with metrics cached from the engine. Constructors are
    /// protected, so instances come from Load or from a successful vote retry. The cached metrics
    /// are not refreshed after construction.
    /// </summary>
    public class Image
    {
        private WorkImageHandle m_workImage;
        private string m_filename;
        private int m_imageIndex;
        /// <summary>
        /// Resolution in dots per inch as reported by the engine. GetForDisplay applies it only
        /// when both values are positive.
        /// </summary>
        private int m_xDPI;
        private int m_yDPI;
        /// <summary>
        /// Row pitch reported by the engine. GetForDisplay uses it as the width of its scratch
        /// bitmap, and m_width is the visible width cut from that bitmap afterwards.
        /// </summary>
        private int m_pitch;
        private int m_width;
        private int m_height;
        /// <summary>
        /// Offset and size of the image region reported by the metrics call; only Dump reads it.
        /// </summary>
        private Rectangle m_crop;
        /// <summary>
        /// Bits per pixel. GetForDisplay handles only 1 and 8 and returns null for any other value.
        /// </summary>
        private int m_bitsPerPixel;

        /// <summary>
        /// The engine reads and writes the structures and counters through the ref arguments and
        /// returns a result code.
        /// </summary>
        [DllImport("AMPLIB64.DLL", EntryPoint = "ampFieldVerify", CallingConvention = CallingConvention.Winapi, ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, ThrowOnUnmappableChar = false)]
        private static extern int ampFieldVerify(IntPtr pWorkImage, ref ampMICRINFO pMicrPInfo, ref ampMICRINFO pMicrPHInfo, ref ampMICRINFO pMicrPRInfo, ref AmpLibAPI.ampFIELDCONFIDENCE pConfidenceMinInput, ref AmpLibAPI.ampFIELDCONFIDENCE pConfidenceMinOutput, ref int engineLevel, ref int minTotalConfidence);

        [DllImport("AMPLIB64.DLL", EntryPoint = "ampFieldVerifyIrd", CallingConvention = CallingConvention.Winapi, ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, ThrowOnUnmappableChar = false)]
        private static extern int ampFieldVerifyIrd(IntPtr pWorkImage, ref ampMICRINFO pMicrPInfo, ref ampMICRINFO pMicrPHInfo, ref ampMICRINFO pMicrPRInfo, ref AmpLibAPI.ampFIELDCONFIDENCE pConfidenceMinInput, ref AmpLibAPI.ampFIELDCONFIDENCE pConfidenceMinOutput, ref int engineLevel, ref int minTotalConfidence);

        [DllImport("AMPLIB64.DLL", EntryPoint = "ampVoteIRDRetry", CallingConvention = CallingConvention.Winapi, ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, ThrowOnUnmappableChar = false)]
        private static extern int ampVoteIRDRetry(IntPtr pWorkImage, IntPtr pDestImage, ref ampMICRINFO pMicrPInfo, ref ampMICRINFO pMicrPHInfo, ref ampMICRINFO pMicrPRInfo);

        [DllImport("AMPLIB64.DLL", EntryPoint = "ampVoteMicrRetry", CallingConvention = CallingConvention.Winapi, ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, ThrowOnUnmappableChar = false)]
        private static extern int ampVoteMicrRetry(IntPtr pWorkImage, IntPtr pDestImage, ref ampMICRINFO pMicrPInfo, ref ampMICRINFO pMicrPHInfo, ref ampMICRINFO pMicrPRInfo);

        /// <summary>
        /// The new handle takes over ptr and is what frees it. Update runs last, after the handle
        /// exists, and throws if the engine rejects a metrics call.
        /// </summary>
        protected Image(IntPtr ptr, ref string filename, int imageIndex)
        {
            m_workImage = new WorkImageHandle(ptr);
            m_imageIndex = imageIndex;
            m_filename = filename;
            System.Diagnostics.Trace.WriteLine("constructor");
            Update();
        }

        /// <summary>
        /// Used for images the engine makes itself, such as a repaired vote image, which have no
        /// file; the index is set to 0 for these.
        /// </summary>
        protected Image(IntPtr ptr)
        {
            m_workImage = new WorkImageHandle(ptr);
            m_imageIndex = 0;
            m_filename = "";
            Update();
        }

        /// <summary>
        /// imageIndex is 1-based. A nonzero engine result from any step becomes an Exception that
        /// names the call.
        /// </summary>
        public static Image Load(string filename, int imageIndex = 1)
        {
            if (string.IsNullOrEmpty(filename)) { throw new ArgumentNullException("filename"); }
            if (imageIndex < 1) { throw new ArgumentOutOfRangeException("imageIndex"); }

            int ampResult;
            IntPtr workImage = new IntPtr();
            int maxWidth = 0;
            int maxHeight = 0;
            ampResult = AmpLibAPI.ampCreateGrayWorkImage(ref workImage, ref maxWidth, ref maxHeight);
            if (ampResult != 0) { string _api = "ampCreateGrayWorkImage"; throw new Exception(ref _api, ampResult); }

            // The extension test is case-sensitive, so "scan.PDF" goes to the engine loader, not
            // the rasterizer.
            if (System.IO.Path.GetExtension(filename) == ".pdf")
            {
                ceTe.DynamicPDF.Rasterizer.PdfRasterizer.AddLicense("YOUR_DYNAMICPDF_RASTERIZER_LICENSE_KEY");
                ceTe.DynamicPDF.Rasterizer.PdfRasterizer pdf = new ceTe.DynamicPDF.Rasterizer.PdfRasterizer(filename);

                // imageIndex is already at least 1 from the check above, so only the upper bound
                // matters here. With a 3-page file, index 3 draws Pages[2] and index 4 throws.
                if (imageIndex > 0 & imageIndex <= pdf.Pages.Count)
                {
                    // The page is rendered to JPEG bytes, which the engine loads into the work image.
                    byte[] page = pdf.Pages[imageIndex - 1].Draw(ceTe.DynamicPDF.Rasterizer.ImageFormat.Jpeg, new ceTe.DynamicPDF.Rasterizer.DpiImageSize(200, 200));
                    // The JPEG bytes are copied to unmanaged memory for the engine. The buffer is
                    // freed right after the call and before the result check, so it is released on
                    // failure too.
                    IntPtr pageBuffer = Marshal.AllocHGlobal(page.Length);
                    Marshal.Copy(page, 0, pageBuffer, page.Length);
                    ampResult = AmpLibAPI.ampLoadImageBuffer(ref workImage, "", "", 0, ref pageBuffer, page.Length);
                    Marshal.FreeHGlobal(pageBuffer);
                    if (ampResult != 0) { string _api = "ampLoadImageBuffer"; throw new Exception(ref _api, ampResult); }
                }
                else
                    throw new ArgumentOutOfRangeException("imageIndex", "File does not contain specified page");
            }
            else
            {
                string _api = "";
                string errorString = "";
                // filename and imageIndex are passed by ref, so any value the engine writes back
                // is what the new Image records.
                ampResult = AmpLibAPI.ampLoadImage(ref workImage, ref filename, ref _api, ref errorString, ref imageIndex);
                // errorString is overwritten with the call name before the throw, so any text the
                // engine wrote into it is not carried into the exception.
                if (ampResult != 0) { errorString = "ampLoadImage"; throw new Exception(ref errorString, ampResult); }
            }

            // The new Image takes over workImage and reads its metrics.
            return new Image(workImage, ref filename, imageIndex);
        }


        /// <summary>
        /// Writes the cached fields to the trace listeners without calling the engine, so it shows
        /// the values read at construction.
        /// </summary>
        public void Dump()
        {
            System.Diagnostics.Trace.WriteLine("IMAGE");
            System.Diagnostics.Trace.WriteLine("  filename: " + m_filename);
            System.Diagnostics.Trace.WriteLine("  imageIndex: " + m_imageIndex.ToString());
            System.Diagnostics.Trace.WriteLine("  size: " + m_width.ToString() + " x " + m_height.ToString() + " (" + m_pitch.ToString() + ")");
            System.Diagnostics.Trace.WriteLine("  resolution: " + m_xDPI.ToString() + " x " + m_yDPI.ToString());
            System.Diagnostics.Trace.WriteLine("  crop: " + m_crop.X.ToString() + ", " + m_crop.Y.ToString() + ", " + m_crop.Width.ToString() + ", " + m_crop.Height.ToString());
            System.Diagnostics.Trace.WriteLine("  bpp: " + m_bitsPerPixel.ToString());
        }

        /// <summary>
        /// Copies the engine's pixels into an indexed bitmap m_pitch wide. It then draws the first
        /// m_width columns into a new bitmap at the image's resolution. Returns null when the
        /// handle is invalid or the depth is neither 1 nor 8, and throws Exception if the copy
        /// fails.
        /// </summary>
        public System.Drawing.Image GetForDisplay()
        {
            System.Drawing.Image img = null;
            if (m_workImage.IsValid)
            {
                switch (m_bitsPerPixel)
                {
                    case 1:
                        {
                            Bitmap tmp = new Bitmap(m_pitch, m_height, System.Drawing.Imaging.PixelFormat.Format1bppIndexed);
                            System.Drawing.Imaging.ColorPalette pal = tmp.Palette;
                            // Index 0 is white and index 1 is black, so a set bit shows as a black
                            // pixel.
                            pal.Entries[0] = Color.FromArgb(255, 255, 255);
                            pal.Entries[1] = Color.FromArgb(0, 0, 0);
                            tmp.Palette = pal;

                            System.Drawing.Imaging.BitmapData bitmapData = tmp.LockBits(new Rectangle(new Point(0, 0), tmp.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format1bppIndexed);
                            IntPtr ptr = m_workImage.Ptr;
                            // Scan0 points at the locked bitmap's first row, so the engine writes
                            // straight into the bitmap's memory. UnlockBits follows before the
                            // result check, so the lock is released even when the copy failed.
                            object ampResult = AmpLibAPI.ampGetImageBlock(ref ptr, m_pitch, m_height, 0, 0, bitmapData.Scan0);
                            tmp.UnlockBits(bitmapData);
                            // The result is held as object and compared through the Visual Basic
                            // runtime helpers; the test is true for any nonzero code.
                            if (Conversions.ToBoolean(Operators.NotObject(Operators.CompareObjectEqual(ampResult, 0, false))))
                            {
                                string _api = "ampGrayGetImageBlock";
                                throw new Exception(ref _api, Conversions.ToInteger(ampResult));
                            }
                            img = tmp;
                        }
                        break;

                    case 8:
                        {
                            Bitmap tmp = new Bitmap(m_pitch, m_height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);

                            System.Drawing.Imaging.ColorPalette pal = tmp.Palette;
                            // Index i maps to gray level i, so pixel value 0 is black and 255 is
                            // white.
                            for (int i = 0; i <= 255; i += 1)
                                pal.Entries[i] = Color.FromArgb(i, i, i);
                            tmp.Palette = pal;

                            System.Drawing.Imaging.BitmapData bitmapData = tmp.LockBits(new Rectangle(new Point(0, 0), tmp.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
                            IntPtr ptr = m_workImage.Ptr;
                            object ampResult = AmpLibAPI.ampGrayGetImageBlock(ref ptr, m_pitch, m_height, 0, 0, bitmapData.Scan0);
                            tmp.UnlockBits(bitmapData);
                            if (Conversions.ToBoolean(Operators.NotObject(Operators.CompareObjectEqual(ampResult, 0, false))))
                            {
                                string _api = "ampGrayGetImageBlock";
                                throw new Exception(ref _api, Conversions.ToInteger(ampResult));
                            }
                            img = tmp;
                        }
                        break;
                }
                if (img != null)
                {
                    // Bitmap(width, height) uses 32-bit ARGB, so the result is no longer indexed.
                    // It keeps m_height rows and the first m_width columns. With a pitch of 2560
                    // and a width of 2550, the last 10 columns are dropped.
                    Bitmap tmp = new Bitmap(m_width, m_height);
                    // When either value is zero, the bitmap keeps the GDI+ default resolution.
                    if (m_xDPI > 0 & m_yDPI > 0) tmp.SetResolution(m_xDPI, m_yDPI);
                    Graphics graph = Graphics.FromImage(tmp);
                    graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                    graph.DrawImage(img, new Rectangle(0, 0, m_width, m_height), 0, 0, m_width, m_height, GraphicsUnit.Pixel);
                    graph.Dispose();
                    img = tmp;
                }
            }
            return img;
        }

        /// <summary>
        /// Reads size, offsets, pitch, height, depth and resolution from the engine into the
        /// fields. With no valid handle, every field is zeroed instead. A nonzero result throws
        /// Exception, so a constructor that calls this fails as a whole.
        /// </summary>
        private void Update()
        {
            int imgXOffset = default;
            int imgYOffset = default;
            int imgXSize = default;
            int imgYSize = default;
            if (m_workImage.IsValid)
            {
                int ampResult;
                IntPtr ptr = m_workImage.Ptr;
                // The call fills m_pitch, m_height and m_bitsPerPixel directly. The width and crop
                // come from the local size and offset values.
                ampResult = AmpLibAPI.ampGetGrayImageMetrics(ref ptr, ref imgXSize, ref imgYSize, ref imgXOffset, ref imgYOffset, ref m_pitch, ref m_height, ref m_bitsPerPixel);
                if (ampResult != 0) { string _api = "ampGetGrayImageMetrics"; throw new Exception(ref _api, ampResult); }
                m_width = imgXSize;

                // ptr is reloaded from the handle because the previous call took it by ref.
                ptr = m_workImage.Ptr;
                ampResult = AmpLibAPI.ampGetImageResolution(ref ptr, ref m_xDPI, ref m_yDPI);
                if (ampResult != 0) { string _api = "ampGetImageResolution"; throw new Exception(ref _api, ampResult); }

                m_crop = new Rectangle(imgXOffset, imgYOffset, imgXSize, imgYSize);
            }
            else
            {
                m_xDPI = 0;
                m_yDPI = 0;
                m_pitch = 0;
                m_width = 0;
                m_height = 0;
                m_crop = new Rectangle(0, 0, 0, 0);
                m_bitsPerPixel = 0;
            }
        }

        /// <summary>
        /// Passes both reads to the engine with this image and returns its result code unchanged,
        /// without throwing. The native call takes softwareResult before hardwareResult, the
        /// reverse of this method's parameter order.
        /// </summary>
        public int FieldVerify([In()]ref ampMICRINFO hardwareResult, [In()]ref ampMICRINFO softwareResult, [In()]ref AmpLibAPI.ampFIELDCONFIDENCE inpMinConfidence, out ampMICRINFO voteResult, out AmpLibAPI.ampFIELDCONFIDENCE outMinConfidence, out int engineLevel, out int minTotalConfidence)
        {
            voteResult = default(ampMICRINFO);
            outMinConfidence = default(AmpLibAPI.ampFIELDCONFIDENCE);
            engineLevel = 0;
            minTotalConfidence = 0;
            // C# requires every out parameter to be assigned, so the outputs get defaults first.
            // The same variables are then passed by ref for the engine to fill.
            return ampFieldVerify(m_workImage.Ptr, ref softwareResult, ref hardwareResult, ref voteResult, ref inpMinConfidence, ref outMinConfidence, ref engineLevel, ref minTotalConfidence);
        }

        /// <summary>
        /// Same flow as FieldVerify, through the engine's IRD entry point.
        /// </summary>
        public int FieldVerifyIRD([In()]ref ampMICRINFO hardwareResult, [In()]ref ampMICRINFO softwareResult, [In()]ref AmpLibAPI.ampFIELDCONFIDENCE inpMinConfidence, out ampMICRINFO voteResult, out AmpLibAPI.ampFIELDCONFIDENCE outMinConfidence, out int engineLevel, out int minTotalConfidence)
        {
            voteResult = default(ampMICRINFO);
            outMinConfidence = default(AmpLibAPI.ampFIELDCONFIDENCE);
            engineLevel = 0;
            minTotalConfidence = 0;
            return ampFieldVerifyIrd(m_workImage.Ptr, ref softwareResult, ref hardwareResult, ref voteResult, ref inpMinConfidence, ref outMinConfidence, ref engineLevel, ref minTotalConfidence);
        }

        /// <summary>
        /// Retries the vote through the library's IRD routine. The engine writes into a destination
        /// made here; repairedImage holds it on success and is null otherwise. The native result
        /// code is returned as-is.
        /// </summary>
        public int VoteIRDRetry([In()]ref ampMICRINFO hardwareResult, [In()]ref ampMICRINFO softwareResult, out Image repairedImage, [Out()]out ampMICRINFO voteResult)
        {
            repairedImage = null;
            voteResult = default(ampMICRINFO);
            IntPtr destImage = IntPtr.Zero;
            int width = 0, height = 0;
            // If the destination cannot be made, that code is returned and no retry runs.
            int ampResult = AmpLibAPI.ampCreateWorkImage(ref destImage, ref width, ref height);
            if (ampResult != 0)
                return ampResult;
            ampResult = ampVoteIRDRetry(m_workImage.Ptr, destImage, ref softwareResult, ref hardwareResult, ref voteResult);
            // On success the new Image owns destImage and reads its metrics. On failure the
            // destination is freed here, because nothing else holds it.
            if (ampResult == 0)
                repairedImage = new Image(destImage);
            else
                AmpLibAPI.ampFreeImage(ref destImage);
            return ampResult;
        }

        /// <summary>
        /// Same steps as VoteIRDRetry, through the MICR retry entry point.
        /// </summary>
        public int VoteMICRRetry([In()]ref ampMICRINFO hardwareResult, [In()]ref ampMICRINFO softwareResult, out Image repairedImage, [Out()]out ampMICRINFO voteResult)
        {
            repairedImage = null;
            voteResult = default(ampMICRINFO);
            IntPtr destImage = IntPtr.Zero;
            int width = 0, height = 0;
            int ampResult = AmpLibAPI.ampCreateWorkImage(ref destImage, ref width, ref height);
            if (ampResult != 0)
                return ampResult;
            ampResult = ampVoteMicrRetry(m_workImage.Ptr, destImage, ref softwareResult, ref hardwareResult, ref voteResult);
            if (ampResult == 0)
                repairedImage = new Image(destImage);
            else
                AmpLibAPI.ampFreeImage(ref destImage);
            return ampResult;
        }
    }
}
