/*
 * Wraps a native AMPLIB work-image handle: it loads the image from a TIFF file, from a raw 1-bit
 * buffer or from an existing handle, and then crops, rotates, scales, inverts and positions it for
 * output. Each constructor calls Update, which reloads the cached pixel size, pitch, height, bit
 * depth and resolution from the handle. Every step that swaps in a new handle calls Update again,
 * so later size math in inches (pixels divided by DPI) uses the current image. Transform runs the
 * steps in order: input crop, rotation, scaling, placing on the canvas, cropping to the canvas and
 * clipping to PrintablePage, then writes the final page location into OutputLocation. A handle
 * passed in by pointer is marked as a copy, and Dispose and the finalizer do not free it.
 */
using MelsaRia.Tools.Extensions;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;

namespace MelsaRia.IRDPrint.x9Out {
    //---------------------------------------------------------------------------

    public class WorkImage : IDisposable {

        //---------------------------------------------------------------------------

        private nint m_workImage = IntPtr.Zero;
        /// <summary>
        /// Library instance from AMPLIB.Get; every native call in this class goes through it.
        /// </summary>
        private AMPLIB_IF m_amplib;
        /// <summary>
        /// Width in pixels as reported by AmpGetGrayImageMetrics; divided by m_xDPI it gives the
        /// width in inches.
        /// </summary>
        private int m_dx;
        /// <summary>
        /// Row pitch reported by the library; the 8-bit Image getter uses it as the bitmap width,
        /// so any padding columns are included.
        /// </summary>
        private int m_pitch;
        public int DX { get { return m_dx; } }
        private int m_xDPI;
        public int xDPI { get { return m_xDPI; } }
        private int m_dy;
        /// <summary>
        /// Height reported separately from m_dy; the Image getter uses it as the bitmap height.
        /// </summary>
        private int m_height;
        public int DY { get { return m_dy; } }
        private int m_yDPI;
        public int yDPI { get { return m_yDPI; } }
        /// <summary>
        /// Bits per pixel; the Image getter builds a bitmap only for 8 or 1.
        /// </summary>
        private int m_bpp;
        /// <summary>
        /// Target output resolution set by the caller; Scale resamples to it and CropToPage divides
        /// by it, rather than by the image's own DPI.
        /// </summary>
        public int DPI { get; set; }
        /// <summary>
        /// True when the handle came from the pointer constructor; Dispose and the finalizer then
        /// only clear the pointer.
        /// </summary>
        private bool m_isCopy;

        //---------------------------------------------------------------------------

        public nint Pointer { get { return m_workImage; } }

        //---------------------------------------------------------------------------
    
        public RectangleF PrintablePage { get; set; }
        public RectangleF InputCrop { get; set; }
        public SizeF CanvasSize { get; set; }
        public PointF OutputLocation { get; set; }
        public ampSCALE ScaleMethod { get; set; }
        public PointF CustomScaleValues { get; set; }
        public ampPOSITION PositionOnCanvas { get; set; }
        public ampROTATION Rotation { get; set; }
        public bool Invert { get; set; }

        //---------------------------------------------------------------------------

        public WorkImage(string path, int index) {
            // img owns the new handle until loading succeeds; if it is still set at the end of the
            // constructor, it is freed there.
            nint img = IntPtr.Zero;
            m_amplib = AMPLIB.Get();
            try {
                int ret;

                // Creates an empty handle; loading the file buffer gives it its size.
                ret = m_amplib.AmpCreateWorkImage(out img, 0, 0);
                if (ret != 0) {
                    x9Trace.WriteLine("AmpCreateWorkImage: " + ret);
                }
                else {
                    // Reads the first 8 bytes to get the byte order and a 32-bit value from
                    // offsets 4 to 7.
                    using (BinaryReader r = new BinaryReader (new FileStream (path, FileMode.Open, FileAccess.Read))) {
                        byte[] tiffHeader = r.ReadBytes(8);
                        UInt32 tiffSignature = 0;
                        byte[] tiffCompression = null;

                        // Two 'M' bytes (77) mark a big-endian TIFF, so offsets 4 to 7 are read
                        // most significant byte first; otherwise they are read little-endian. For
                        // example, bytes 00 00 00 24 in an MM file give 36.
                        if (tiffHeader[0] == 77 && tiffHeader[1] == 77) {
                            tiffSignature = (uint)tiffHeader[4] << 24 | (uint)tiffHeader[5] << 16 |
                                            (uint)tiffHeader[6] << 8 | (uint)tiffHeader[7];
                        }
                        else {
                            tiffSignature = (uint)tiffHeader[7] << 24 | (uint)tiffHeader[6] << 16 |
                                            (uint)tiffHeader[5] << 8 | (uint)tiffHeader[4];
                        }

                        // Only when that value is 36 are the next 28 bytes (offsets 8 to 35) read
                        // and passed to the loader; otherwise null is passed.
                        if (tiffSignature == 36) tiffCompression = r.ReadBytes(28);

                        // Rewinds so that the whole file, header included, goes to the loader.
                        r.BaseStream.Seek(0, SeekOrigin.Begin);

                        // The entire file is held in memory as a single byte array.
                        byte[] data = r.ReadBytes((int)r.BaseStream.Length);

                        ret = m_amplib.AmpLoadImageBufferExXip(img,
                                                      "",
                                                      null,
                                                      0,
                                                      data,
                                                      data.Length,
                                                      tiffCompression);
                        if (ret != 0) {
                            x9Trace.WriteLine("AmpLoadImageBufferEx: " + ret);
                        }
                        else {
                            // Ownership moves to the field, and img is cleared so the cleanup at
                            // the end does not free the loaded image.
                            m_workImage = img;
                            img = IntPtr.Zero;
                            // Dump runs only when the metrics and resolution could be read.
                            if (Update())
                                Dump();
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Exceptions are logged and swallowed; when loading fails, Pointer stays zero.
                x9Trace.WriteLine(ex);
            }
            // Frees a handle that was created but never loaded.
            if (img != IntPtr.Zero) {
                m_amplib.AmpFreeImage(img);
                img = IntPtr.Zero;
            }
        }
        //---------------------------------------------------------------------------

        public WorkImage(int w, int h, byte[] b, int srcDPI, int dstDPI) {
            // orig holds the buffer image and scaled the resampled copy; whichever is still
            // non-zero at exit is freed.
            nint orig = IntPtr.Zero;
            nint scaled = IntPtr.Zero;
            m_amplib = AMPLIB.Get();
            try {
                int ret;

                // Each step runs only if the one before it returned 0; the first failure is logged
                // and stops the chain.
                if ((ret = m_amplib.AmpCreateWorkImage(out orig, w, h)) != 0) {
                    x9Trace.WriteLine("AmpCreateWorkImage: " + ret);
                }
                else if ((ret = m_amplib.AmpSetImageResolution(orig, srcDPI, srcDPI)) != 0) {
                    x9Trace.WriteLine("AmpSetImageResolution: " + ret);
                }
                else if ((ret = m_amplib.AmpSetImageMetrics(orig, w, h, 0, 0)) != 0) {
                    x9Trace.WriteLine("AmpSetImageMetrics: " + ret);
                }
                else if ((ret = m_amplib.AmpPutImageBlock(orig, ((w + 31) / 32) * 32, h, 0, 0, b)) != 0) {
                    x9Trace.WriteLine("AmpPutImageBlock: " + ret);
                }
                else {
                    bool ok = true;
                    // Resampling happens only when the source and destination resolutions differ.
                    if (srcDPI != dstDPI) {
                        ret = m_amplib.AmpCreateWorkImage(out scaled, 0, 0);
                        if (ret != 0) {
                            x9Trace.WriteLine("AmpCreateWorkImage: " + ret);
                            ok = false;
                        }
                        else {
                            // Rounds to the nearest pixel: w = 1000, srcDPI = 200, dstDPI = 240
                            // gives (240000 + 100) / 200 = 1200.
                            int dx = (w * dstDPI + srcDPI / 2) / srcDPI;
                            int dy = (h * dstDPI + srcDPI / 2) / srcDPI;

                            ret = m_amplib.AmpScaleImage(orig, scaled, 0, w, dx, h, dy);
                            if (ret != 0) {
                                x9Trace.WriteLine("AmpScaleImage: " + ret);
                                ok = false;
                            }
                            else {
                                // Sets dstDPI on the resampled image so that later inch math uses
                                // the new resolution.
                                ret = m_amplib.AmpSetImageResolution(scaled, dstDPI, dstDPI);
                                if (ret != 0) {
                                    x9Trace.WriteLine("AmpSetImageResolution: " + ret);
                                    ok = false;
                                }
                                else {
                                    // The original is freed and replaced by the scaled image, and
                                    // scaled is cleared so it is not freed twice.
                                    m_amplib.AmpFreeImage(orig);
                                    orig = scaled;
                                    scaled = IntPtr.Zero;
                                }
                            }
                        }
                    }

                    // If resampling failed, nothing is stored, Pointer stays zero and orig is
                    // freed below.
                    if (ok) {
                        m_workImage = orig;
                        orig = IntPtr.Zero;
                        if (Update())
                            Dump();
                    }
                }

                // Frees orig on failure paths that end without an exception.
                if (orig != IntPtr.Zero) {
                    m_amplib.AmpFreeImage(orig);
                    orig = IntPtr.Zero;
                }
            }
            catch (Exception ex) {
                x9Trace.WriteLine(ex);
            }
            // Handles exception paths, where either handle may still be set.
            if (scaled != IntPtr.Zero) {
                m_amplib.AmpFreeImage(scaled);
                scaled = IntPtr.Zero;
            }
            if (orig != IntPtr.Zero) {
                m_amplib.AmpFreeImage(orig);
                orig = IntPtr.Zero;
            }
        }

        //---------------------------------------------------------------------------

        public WorkImage(nint p) {

            // The handle belongs to someone else; m_isCopy stops Dispose and the finalizer from
            // freeing it.
            m_amplib = AMPLIB.Get();
            m_workImage = p;
            m_isCopy = true;
            // The result of Update is ignored here, and Dump runs whatever it returns.
            Update();
            Dump();
        }

        //---------------------------------------------------------------------------

        public WorkImage(WorkImage r) {
            // Only writes a trace line; the new instance holds no handle and no library instance.
            x9Trace.WriteLine("***** COPY CONSTRUCTOR *****");
        }

        //---------------------------------------------------------------------------

        ~WorkImage() {
            // Does the same as Dispose in case Dispose was never called.
            if (m_workImage != IntPtr.Zero) {
                if (!m_isCopy)
                    m_amplib.AmpFreeImage(m_workImage);
                m_workImage = IntPtr.Zero;
            }
        }

        //---------------------------------------------------------------------------

        public void Dump() {
            // Writes the cached metrics from the last Update to the trace.
            x9Trace.WriteLine("IMAGE");
            x9Trace.WriteLine("  bpp: " + m_bpp);
            x9Trace.WriteLine("  dx: " + m_dx);
            x9Trace.WriteLine("  pitch: " + m_pitch);
            x9Trace.WriteLine("  xDPI: " + m_xDPI);
            x9Trace.WriteLine("  dy: " + m_dy);
            x9Trace.WriteLine("  height: " + m_height);
            x9Trace.WriteLine("  yDPI: " + m_yDPI);
        }

        //---------------------------------------------------------------------------

        private bool Update() {
            // Returns true only when both the metrics and the resolution calls return 0; the
            // cached fields are filled through out parameters.
            bool ret = false;

            int amp2;
            // The two aux outputs are not used.
            amp2 = m_amplib.AmpGetGrayImageMetrics(m_workImage, out m_dx, out m_dy, out int aux,
                                                   out int aux2, out m_pitch, out m_height, out m_bpp);
            if (amp2 != 0) {
                x9Trace.WriteLine("AmpGetImageMetrics: " + amp2);
            }
            else if ((amp2 = m_amplib.AmpGetImageResolution(m_workImage, out m_xDPI, out m_yDPI)) != 0) {
                x9Trace.WriteLine("AmpGetImageResolution: " + amp2);
            }
            else {
                ret = true;
            }

            return ret;
        }

        //---------------------------------------------------------------------------

        public static implicit operator nint(WorkImage workImage) {
            // Lets a WorkImage be passed where a native handle is expected; a null reference
            // throws NullReferenceException.
            return workImage.m_workImage;
        }

        //---------------------------------------------------------------------------

        public void Dispose() {
            // Clearing the pointer makes later Dispose calls and the finalizer do nothing.
            if (m_workImage != IntPtr.Zero) {
                if (!m_isCopy)
                    m_amplib.AmpFreeImage(m_workImage);
                m_workImage = IntPtr.Zero;
            }
        }

        //---------------------------------------------------------------------------

        public Image? Image {
            // Builds a new GDI+ Bitmap on each read; it returns null for other bit depths, when
            // the block copy fails, or on any exception.
            get {
                Image? ret = null;
                nint p = m_workImage;
                try {
                    if (m_bpp == 8) {
                        // The bitmap is pitch wide and m_height tall, so it matches the library's
                        // row layout.
                        Bitmap bmp = new Bitmap(m_pitch, m_height, PixelFormat.Format8bppIndexed);
                        bmp.SetResolution(m_xDPI, m_yDPI);
                        ColorPalette bmpPalette = bmp.Palette;
                        // Sets each palette entry to the gray level equal to its index.
                        for (int x = 0; x < 255; ++x) {
                            bmpPalette.Entries[x] = Color.FromArgb(x, x, x);
                        }
                        bmp.Palette = bmpPalette;
                        // The library writes the pixels straight into the locked bitmap memory at
                        // Scan0.
                        BitmapData bd = bmp.LockBits(new Rectangle(new Point(0, 0), bmp.Size),
                                                     ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
                        // The bitmap is returned only if the copy returned 0; it is unlocked
                        // either way.
                        if (m_amplib.AmpGrayGetImageBlock(m_workImage, m_pitch, m_height, 0, 0, bd.Scan0) == 0)
                            ret = bmp;
                        bmp.UnlockBits(bd);
                    }
                    else if (m_bpp == 1) {
                        // The 1-bit bitmap uses m_dx for its width, unlike the 8-bit case.
                        Bitmap bmp = new Bitmap(m_dx, m_height, PixelFormat.Format1bppIndexed);
                        bmp.SetResolution(m_xDPI, m_yDPI);
                        ColorPalette bmpPalette = bmp.Palette;
                        // Index 0 is white and index 1 is black.
                        bmpPalette.Entries[0] = Color.FromArgb(255, 255, 255);
                        bmpPalette.Entries[1] = Color.FromArgb(0, 0, 0);
                        bmp.Palette = bmpPalette;
                        BitmapData bd = bmp.LockBits(new Rectangle(new Point(0, 0), bmp.Size), ImageLockMode.WriteOnly,
                                    PixelFormat.Format1bppIndexed);
                        nint x;
                        x = Marshal.AllocHGlobal(m_pitch * m_height / 8);
                        // Copies pitch by height pixels straight into the locked bitmap memory.
                        if (m_amplib.AmpGetImageBlock(m_workImage, m_pitch, m_height, 0, 0, bd.Scan0) == 0) {
                            int nsrc = m_pitch / 8;
                            int ndst = bd.Stride;
                            ret = bmp;
                        }
                        Marshal.FreeHGlobal(x);
                        x = 0;
                        bmp.UnlockBits(bd);
                    }
                }
                catch (Exception) {
                }
                return ret;
            }
        }

        //---------------------------------------------------------------------------

        public bool GetRow(int row, byte[] b) {
            // Reads m_dx pixels of one row, starting at column 0, into an unmanaged buffer of
            // b.Length bytes, and copies them into b only on success; b must be large enough for
            // the row.
            nint dst = Marshal.AllocHGlobal(b.Length);
            bool ret = m_amplib.AmpGetImageBlock(m_workImage, m_dx, 1, 0, row, dst) == 0;
            if (ret) {
                Marshal.Copy(dst, b, 0, b.Length);
            }
            Marshal.FreeHGlobal(dst);
            return ret;
        }

        //---------------------------------------------------------------------------

        public void Free() {
            // Frees the handle and clears the pointer.
            nint p = m_workImage;
            m_amplib.AmpFreeImage(m_workImage);
            m_workImage = IntPtr.Zero;
        }

        //---------------------------------------------------------------------------

        public int Transform() {
            // ret is never changed, so Transform returns 0 and does not check the results of its
            // steps.
            int ret = 0;
            x9Trace.WriteLine("Transform");
            x9Trace.WriteLine("  page: " + PrintablePage);
            x9Trace.WriteLine("  inputCrop: " + InputCrop);
            x9Trace.WriteLine("  output: " + OutputLocation);
            x9Trace.WriteLine("  dpi: " + DPI);
            x9Trace.WriteLine("  canvasSize: " + CanvasSize);
            x9Trace.WriteLine("  scaleMethod: " + ScaleMethod);
            x9Trace.WriteLine("  custom: " + CustomScaleValues);
            x9Trace.WriteLine("  position: " + PositionOnCanvas);
            x9Trace.WriteLine("  rotation: " + Rotation);
            x9Trace.WriteLine("  invert: " + Invert);
            x9Trace.WriteLine("");
            // Image size in inches, for example 1700 px at 200 dpi gives 8.5.
            RectangleF img = new RectangleF(0, 0, (float)m_dx / m_xDPI, (float)m_dy / m_yDPI);
            x9Trace.WriteLine("  image: " + img);
            RectangleF aux = new RectangleF(0, 0, img.Width, img.Height);
            // The input crop is first clipped to the image bounds so it cannot go past the image.
            if (!InputCrop.IsEmpty) {
                aux.Intersect(InputCrop);
                x9Trace.WriteLine("  cropped on input: " + aux);
                Crop(aux);
            }

            /* ROTATING */

            if (Rotation != ampROTATION.NONE) {
                // Rotate calls Update, so the size is recomputed afterwards (a 90 or 270 degree
                // turn swaps width and height).
                Rotate();
                SizeF aux2 = new SizeF((float)m_dx / m_xDPI, (float)m_dy / m_yDPI);
                x9Trace.WriteLine("  rotated size: " + aux2);
            }

            /* SCALING */

            x9Trace.WriteLine("  canvas: " + CanvasSize);

            float hScale = 1;
            float vScale = 1;
            // NS_ methods keep the caller's PositionOnCanvas; the OS_ methods below replace it.
            ampPOSITION position = PositionOnCanvas;
            SizeF img2 = new SizeF((float)m_dx / m_xDPI, (float)m_dy / m_yDPI);
            switch (ScaleMethod) {
                // OS_PRESERVE does not scale. It picks UpperLeft or NONE, and both leave the image
                // at (0, 0) in the positioning switch.
                case ampSCALE.OS_PRESERVE:
                    position = img2.Width > CanvasSize.Width || img2.Height >
                                            CanvasSize.Height
                        ? ampPOSITION.UpperLeft
                        : ampPOSITION.NONE;
                    break;

                // Uniform scale by the tighter side: image 4x4 on canvas 8x4 gives 2 and 1, so
                // both become 1.
                case ampSCALE.OS_BEST_FIT:
                    position = ampPOSITION.UpperLeft;
                    hScale = CanvasSize.Width / img2.Width;
                    vScale = CanvasSize.Height / img2.Height;
                    hScale = Math.Min(hScale, vScale);
                    vScale = hScale;
                    break;

                case ampSCALE.OS_FIT_HEIGHT:
                    position = ampPOSITION.UpperLeft;
                    vScale = CanvasSize.Height / img2.Height;
                    hScale = vScale;
                    break;

                case ampSCALE.OS_FIT_WIDTH:
                    position = ampPOSITION.UpperLeft;
                    hScale = CanvasSize.Width / img2.Width;
                    vScale = hScale;
                    break;

                case ampSCALE.OS_CUSTOM:
                    position = ampPOSITION.UpperLeft;
                    hScale = CustomScaleValues.X;
                    vScale = CustomScaleValues.Y;
                    break;

                case ampSCALE.OS_NONE:
                    position = ampPOSITION.UpperLeft;
                    break;

                // Shrinks only if the image is larger than the canvas: image 10x5 on canvas 8x4
                // gives 0.8 and 0.8; a smaller image keeps a scale of 1.
                case ampSCALE.OS_COMBO:
                    if (img2.Width > CanvasSize.Width ||
                        img2.Height > CanvasSize.Height) {
                        hScale = CanvasSize.Width / img2.Width;
                        vScale = CanvasSize.Height / img2.Height;
                        vScale = Math.Min(hScale, vScale);
                        hScale = vScale;
                    }

                    position = ampPOSITION.UpperLeft;
                    break;

                // Same math as OS_BEST_FIT, but the caller's position is kept.
                case ampSCALE.NS_BEST_FIT:
                    hScale = CanvasSize.Width / img2.Width;
                    vScale = CanvasSize.Height / img2.Height;
                    hScale = Math.Min(hScale, vScale);
                    vScale = hScale;
                    break;

                case ampSCALE.NS_FIT_HEIGHT:
                    vScale = CanvasSize.Height / img2.Height;
                    hScale = vScale;
                    break;

                case ampSCALE.NS_FIT_WIDTH:
                    hScale = CanvasSize.Width / img2.Width;
                    vScale = hScale;
                    break;

                // Width and height are scaled independently, so the aspect ratio can change.
                case ampSCALE.NS_FIT_BOTH:
                    hScale = CanvasSize.Width / img2.Width;
                    vScale = CanvasSize.Height / img2.Height;
                    break;

                case ampSCALE.NS_CUSTOM:
                    hScale = CustomScaleValues.X;
                    vScale = CustomScaleValues.Y;
                    break;

                // NONE, NS_NONE and any value not listed keep scales of 1.
                case ampSCALE.NONE:
                    break;

                case ampSCALE.NS_NONE:
                    break;
            }
            // This predicted size is only traced; the real size is read back after Scale.
            img2.Width *= hScale;
            img2.Height *= vScale;
            x9Trace.WriteLine("  hScale: " + hScale + ", vScale: " + vScale);
            x9Trace.WriteLine("  scale to: " + img2);
            // The result of Scale is ignored; on failure the old image and resolution stay.
            Scale(hScale, vScale);
            // Recomputed from the real pixels because Scale truncates pixel counts and sets the
            // resolution to DPI.
            img2.Width = (float)m_dx / xDPI;
            img2.Height = (float)m_dy / yDPI;
            x9Trace.WriteLine("  scaled: " + img2);

            /* POSITIONING */

            PointF pos = new PointF(0.0f, 0.0f);
            // Offsets are measured from the canvas's top-left corner. Center with canvas width 8
            // and image width 6 gives X = 1, and an image larger than the canvas gives a negative
            // offset.
            switch (position) {
                case ampPOSITION.Center:
                    pos.X = (CanvasSize.Width - img2.Width) / 2;
                    pos.Y = (CanvasSize.Height - img2.Height) / 2;
                    break;

                case ampPOSITION.LowerLeft:
                    pos.Y = CanvasSize.Height - img2.Height;
                    break;

                case ampPOSITION.LowerRight:
                    pos.X = CanvasSize.Width - img2.Width;
                    pos.Y = CanvasSize.Height - img2.Height;
                    break;

                case ampPOSITION.UpperRight:
                    pos.X = CanvasSize.Width - img2.Width;
                    break;

                case ampPOSITION.NONE:
                case ampPOSITION.UpperLeft:
                    break;
            }
            x9Trace.WriteLine("  position on canvas: " + pos);
            RectangleF imgOnCanvas = new RectangleF(pos, img2);
            x9Trace.WriteLine("  image on canvas: " + imgOnCanvas);
            RectangleF canvasRect = new RectangleF(new PointF(0, 0), CanvasSize);
            x9Trace.WriteLine("  canvas rect: " + canvasRect);
            // Clips the placed image to the canvas; RectangleF.Intersect gives Empty if they do
            // not overlap.
            imgOnCanvas.Intersect(canvasRect);
            x9Trace.WriteLine("  crop to canvas: " + imgOnCanvas);
            RectangleF crop = new RectangleF(imgOnCanvas.Location, imgOnCanvas.Size);
            // Turns the canvas rectangle into image coordinates. A 10-inch-wide image centered on
            // an 8-inch canvas has pos.X = -1, so the crop takes X from 1 to 9 of the image.
            crop.Offset(-pos.X, -pos.Y);
            x9Trace.WriteLine("  do crop: " + crop);
            Crop(crop);
            // Keeps the canvas position of the cropped image with its new size in inches.
            RectangleF croppedInCanvas = new RectangleF(imgOnCanvas.Location,
                                                        new SizeF((float)m_dx / m_xDPI, (float)m_dy / m_yDPI));
            x9Trace.WriteLine("  cropped to canvas: " + croppedInCanvas);

            /* CLIPPING */

            float hoff = imgOnCanvas.X;
            float voff = imgOnCanvas.Y;
            // Adds OutputLocation to turn canvas coordinates into page coordinates before clipping
            // to PrintablePage.
            croppedInCanvas.Offset(OutputLocation);
            x9Trace.WriteLine("  positioned on page: " + croppedInCanvas);
            croppedInCanvas.Intersect(PrintablePage);
            x9Trace.WriteLine("  opr intersect pp -> " + croppedInCanvas);
            crop = new RectangleF(croppedInCanvas.Location, croppedInCanvas.Size);
            // Subtracts the page and canvas offsets to return to image coordinates for Crop.
            crop.Offset(-OutputLocation.X, -OutputLocation.Y);
            crop.Offset(-hoff, -voff);
            x9Trace.WriteLine("  do crop: " + crop);
            Crop(crop);
            // Adds both offsets back, so final.Location is the page position of the part of the
            // image that is left.
            crop.Offset(hoff, voff);
            crop.Offset(OutputLocation.X, OutputLocation.Y);
            RectangleF final = new RectangleF(crop.Location, new SizeF((float)m_dx / m_xDPI, (float)m_dy / m_yDPI));
            x9Trace.WriteLine("  final: " + final);
            // Overwrites the input OutputLocation with the final page location.
            OutputLocation = final.Location;

            return ret;
        }

        //---------------------------------------------------------------------------

        private bool Crop(RectangleF r) { // in inches
            // Returns true only when a crop was done and Update succeeded; it returns false when
            // no crop is needed.
            bool ret = false;
            nint h = IntPtr.Zero;
            x9Trace.WriteLine(r);
            x9Trace.WriteLine("xDPI: " + m_xDPI + ", yDPI: " + m_yDPI);
            int amp;
            // Inches to pixels, rounded to the nearest pixel: 1.003 in at 200 dpi gives 200.6 +
            // 0.5 = 201.
            int x = (int)(r.X * m_xDPI + 0.5);
            int w = (int)(r.Width * m_xDPI + 0.5);
            int y = (int)(r.Y * m_yDPI + 0.5);
            int height = (int)(r.Height * m_yDPI + 0.5);
            x9Trace.WriteLine("x: " + x + ", y: " + y + ", w: " + w + ", h: " + height);
            x9Trace.WriteLine("m_dx: " + m_dx + ", m_dy: " + m_dy);
            // Skips the work when the rectangle starts at the origin and covers the whole image.
            if (x > 0 || y > 0 || w < m_dx || height < m_dy) {
                if ((amp = m_amplib.AmpCreateWorkImage(out h, 0, 0)) != 0) {
                    x9Trace.WriteLine("AmpCreateWorkImage: " + amp);
                }
                else if ((amp = m_amplib.AmpSetImageMetrics(m_workImage, w, height, x, y)) != 0) {
                    x9Trace.WriteLine("AmpSetImageMetrics: " + amp);
                }
                else if ((amp = m_amplib.AmpCopyImage(m_workImage, h)) != 0) {
                    x9Trace.WriteLine("AmpCopyImage: " + amp);
                }
                else {
                    // The old handle is freed and the cropped copy takes its place; h is cleared
                    // so the cleanup below does not free it.
                    m_amplib.AmpFreeImage(m_workImage);
                    m_workImage = h;
                    h = IntPtr.Zero;
                    if (Update()) {
                        ret = true;
                        Dump();
                    }
                }
            }

            // Frees the new handle if any step failed.
            if (h != IntPtr.Zero) {
                m_amplib.AmpFreeImage(h);
                h = IntPtr.Zero;
            }
            return ret;
        }

        //---------------------------------------------------------------------------

        public bool CropForInput() {
            // Crops only when InputCrop has a positive width and height, otherwise it returns
            // true; the crop is clipped to the image bounds first.
            bool ret = true;
            if (InputCrop.Width > 0) {
                if (InputCrop.Height > 0) {
                    RectangleF r = new RectangleF(0, 0, (float)m_dx / m_xDPI, (float)m_dy / m_yDPI);
                    r.Intersect(InputCrop);
                    ret = Crop(r);
                }
            }
            return ret;
        }

        //---------------------------------------------------------------------------

        public bool CropToCanvas() {
            // OutputLocation is taken as the image's offset on the canvas, so negating it gives
            // the canvas in image coordinates. OutputLocation (-1, 0.5) with a canvas of 8x4 gives
            // a canvas rectangle at (1, -0.5).
            RectangleF imgLoc = new RectangleF(0, 0,
                (float)m_dx / m_xDPI, (float)m_dy / m_yDPI);
            RectangleF pageLoc = new RectangleF(-OutputLocation.X, -OutputLocation.Y,
                CanvasSize.Width, CanvasSize.Height);
            x9Trace.WriteLine("CropToCanvas (image): " + imgLoc);
            x9Trace.WriteLine("CropToCanvas (output): " + OutputLocation);
            x9Trace.WriteLine("CropToCanvas (canvas): " + pageLoc);
            imgLoc.Intersect(pageLoc);
            x9Trace.WriteLine("Intersect: " + imgLoc);
            bool ret = Crop(imgLoc);
            // Recomputed only for the trace line; OutputLocation is not changed.
            imgLoc = new RectangleF(OutputLocation.X, OutputLocation.Y,
                (float)m_dx / m_xDPI, (float)m_dy / m_yDPI);
            x9Trace.WriteLine("Cropped: " + imgLoc);
            return ret;
        }

        //---------------------------------------------------------------------------

        public bool CropToPage() {
            // Divides by DPI rather than the image's own resolution, so it assumes the image is
            // already at DPI, as it is after Scale.
            bool ret = false;
            float outX = OutputLocation.X;
            float outY = OutputLocation.Y;
            RectangleF clip = new RectangleF(0, 0, (float)m_dx / DPI, (float)m_dy / DPI);
            bool fClipped = false;
            float cropX = 0;
            float cropY = 0;
            // Clips the part left of the printable area: output X 0.1 with page X 0.25 moves the
            // clip start by 0.15 inches.
            if (outX < PrintablePage.X) {
                cropX = PrintablePage.X - outX;
                clip.X += cropX;
                clip.Width -= cropX;
                outX = 0;
                fClipped = true;
            }
            // Trims the width so that the right edge ends at the printable area's right edge.
            if (outX + clip.Width > PrintablePage.X + PrintablePage.Width) {
                clip.Width = PrintablePage.X + PrintablePage.Width - outX;
                fClipped = true;
            }
            if (outY < PrintablePage.Y) {
                cropY = PrintablePage.Y - outY;
                clip.Y += cropY;
                clip.Height -= cropY;
                outY = 0;
                fClipped = true;
            }
            if (outY + clip.Height > PrintablePage.Y + PrintablePage.Height) {
                clip.Height = PrintablePage.Y + PrintablePage.Height - outY;
                fClipped = true;
            }
            // OutputLocation and the image change only when some edge was clipped.
            if (fClipped) {
                OutputLocation = new PointF(outX, outY);
                ret = Crop(clip);
            }
            else {
                ret = true;
            }
            return ret;
        }

        //---------------------------------------------------------------------------

        public bool InvertImage() {
            // Returns true without doing anything when Invert is false.
            bool ret = true;
            if (Invert) {
                int amp;
                amp = m_amplib.AmpInvertImage(m_workImage);
                if (amp != 0) {
                    x9Trace.WriteLine("AmpInvertImage: " + amp);
                    ret = false;
                }
            }
            return ret;
        }

        //---------------------------------------------------------------------------

        public bool PlaceOnCanvas() {
            x9Trace.WriteLine("PlaceOnCanvas");
            x9Trace.WriteLine("  OutputLocation: " + OutputLocation);
            x9Trace.WriteLine("  Position: " + PositionOnCanvas);
            // Adds the canvas offset to the current OutputLocation, so each call shifts the image
            // again. Center with canvas width 8, image width 6 and X 0.5 gives 1.5.
            float x = OutputLocation.X;
            float y = OutputLocation.Y;
            float w = (float)m_dx / m_xDPI;
            float h = (float)m_dy / m_yDPI;
            x9Trace.WriteLine("  w: " + w + ", h: " + h);
            switch (PositionOnCanvas) {
                case ampPOSITION.Center:
                    x += (CanvasSize.Width - w) / 2;
                    y += (CanvasSize.Height - h) / 2;
                    break;

                case ampPOSITION.LowerLeft:
                    y += CanvasSize.Height - h;
                    break;

                case ampPOSITION.LowerRight:
                    x += CanvasSize.Width - w;
                    y += CanvasSize.Height - h;
                    break;

                case ampPOSITION.UpperRight:
                    x += CanvasSize.Width - w;
                    break;

                case ampPOSITION.NONE:
                case ampPOSITION.UpperLeft:
                    break;
            }
            x9Trace.WriteLine("  x: " + x + ", y: " + y);
            OutputLocation = new PointF(x, y);
            return true;
        }

        //---------------------------------------------------------------------------

        public bool Rotate() {
            bool ret = false;
            int amp;
            // Angle90 passes 270 and Angle270 passes 90 to AmpRotateImage; any other value gives
            // 0, which returns true without rotating.
            int rotation = 0;
            switch (Rotation) {
                case ampROTATION.Angle90:
                    rotation = 270;
                    break;

                case ampROTATION.Angle180:
                    rotation = 180;
                    break;

                case ampROTATION.Angle270:
                    rotation = 90;
                    break;
            }
            if (rotation > 0) {
                nint tmp = IntPtr.Zero;
                if ((amp = m_amplib.AmpCreateWorkImage(out tmp, 0, 0)) != 0) {
                    x9Trace.WriteLine("AmpCreateWorkImage: " + amp);
                }
                else if ((amp = m_amplib.AmpRotateImage(m_workImage, tmp, rotation)) != 0) {
                    x9Trace.WriteLine("AmpRotateImage: " + amp);
                }
                else {
                    m_amplib.AmpFreeImage(m_workImage);
                    m_workImage = tmp;
                    tmp = IntPtr.Zero;
                    // Update reloads the size, which changes for 90 and 270 degree turns.
                    if (Update()) {
                        Dump();
                        ret = true;
                    }
                }
                if (tmp != IntPtr.Zero) {
                    m_amplib.AmpFreeImage(tmp);
                    tmp = IntPtr.Zero;
                }
            }
            else {
                ret = true;
            }
            return ret;
        }

        //---------------------------------------------------------------------------

        public bool Scale(float hScale, float vScale) {
            bool ret = true;
            x9Trace.WriteLine("Scale (h: " + hScale + ", v: " + vScale + ", dpi: " + DPI + ")");
            float w = (float)m_dx / m_xDPI;
            float h = (float)m_dy / m_yDPI;
            x9Trace.WriteLine("w: " + w + ", h: " + h);
            // Target pixels are truncated: a 3-inch width at scale 1 and DPI 300 gives 900.
            int dstW = (int)(w * hScale * DPI);
            int dstH = (int)(h * vScale * DPI);
            x9Trace.WriteLine("dstW: " + dstW + " == " + m_dx + "?");
            x9Trace.WriteLine("dstH: " + dstH + " == " + m_dy + "?");
            // Resampling is skipped when the pixel size would not change.
            if (dstW != m_dx || dstH != m_dy) {
                nint tmp = IntPtr.Zero;
                int amp;
                amp = m_amplib.AmpCreateWorkImage(out tmp, 0, 0);
                if (amp != 0) {
                    x9Trace.WriteLine("AmpCreateImage: " + amp);
                    ret = false;
                }
                else {
                    if ((amp = m_amplib.AmpScaleImage(m_workImage, tmp, 0, m_dx, dstW, m_dy, dstH)) != 0) {
                        x9Trace.WriteLine("AmpScaleImage: " + amp);
                        ret = false;
                    }
                    else {
                        m_amplib.AmpFreeImage(m_workImage);
                        m_workImage = tmp;
                        tmp = IntPtr.Zero;
                    }
                }
                if (tmp != IntPtr.Zero) {
                    m_amplib.AmpFreeImage(tmp);
                    tmp = IntPtr.Zero;
                }
            }
            if (ret) {
                int amp;
                // The resolution is set to DPI even when no resampling took place, so the inch
                // sizes stay consistent.
                if ((amp = m_amplib.AmpSetImageResolution(m_workImage, DPI, DPI)) != 0) {
                    x9Trace.WriteLine("AmpSetImageResolution: " + amp);
                    ret = false;
                }
                else if (!Update()) {
                    ret = false;
                }
                else {
                    Dump();
                }
            }
            return ret;
        }
    }
}
