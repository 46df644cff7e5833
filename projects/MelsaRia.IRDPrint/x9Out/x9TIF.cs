/*
 * Finishes an IRD page by turning the in-memory bitmap into a TIFF file, using the native amp
 * library loaded through InteropDotNet from IRDPrintPath. EndIRD saves the bitmap as a temporary
 * JPEG and loads it into an amp work image. It then saves that image as a TIFF with the "R=300"
 * option, named from the static bundle and front counters. Finally it releases the drawing surface
 * so the next page starts with a new one.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

using MelsaRia.Tools;

namespace MelsaRia.IRDPrint.x9Out
{
    public class x9TIF : x9Image
    {
        public x9TIF(string folder)
            : base(folder)
        {
        }

        public override int EndIRD()
        {
            // No drawing surface exists for this page, so there is nothing to write.
            if (Graphics == null)
            {
                return 0;
            }

            x9Trace.WriteLine("x9TIF::EndIRD - " + DirtyPage.ToString());
            if (DirtyPage)
            {
                IAMPLIB amp = InteropDotNet.InteropRuntimeImplementer.CreateInstance<IAMPLIB>(IRDPrintPath);

                string tempFile = Path.Combine(Folder, "temp.jpg");
                Bitmap.Save(tempFile, ImageFormat.Jpeg);

                {
                    int rc;
                    IntPtr hImage;
                    // Each amp return code is traced, and only 0 lets the next step run. A work
                    // image that was created is freed even if loading or saving failed.
                    rc = amp.ampCreateWorkImage(out hImage, 0, 0);
                    x9Trace.WriteLine("ampCreateWorkImage: " + rc.ToString());
                    if (rc == 0)
                    {
                        rc = amp.ampLoadImage(hImage, tempFile, "", "", 1);
                        x9Trace.WriteLine("ampLoadImage: " + rc.ToString());
                        {
                            if (rc == 0)
                            {
                                // Only front sides advance s_front_ct, so a back page reuses the
                                // number of the front before it. For example, bundle 2 and front 5
                                // give "2_5_<ECE>_F.tif" and then "2_5_<ECE>_B.tif".
                                if (Side == 0)
                                {
                                    s_front_ct++;
                                }

                                string tifFile = Path.Combine(Folder, String.Format("{0}_{1}_{2}_{3}.tif", s_bundle_ct, s_front_ct, ECE, Side == 0 ? "F" : "B"));
                                rc = amp.ampSaveImage(hImage, tifFile, "R=300", "", 0);
                                // When ampSaveImage returns 107, the TIFF is written directly from
                                // the GDI+ bitmap instead.
                                if (rc == 107)
                                {
                                    Bitmap.Save(tifFile, ImageFormat.Tiff);
                                }

                                // A pending RNL file is copied beside the TIFF under the TIFF's
                                // name with "_F" replaced by "_L". It is then deleted and cleared
                                // so it attaches to only one page.
                                if (!String.IsNullOrEmpty(RNLPath))
                                {
                                    MelsaRia.Tools.axFile.CopyFileAndRename(RNLPath, Path.Combine(Folder, Path.GetFileName(tifFile).Replace("_F", "_L")), 1000);
                                    MelsaRia.Tools.axFile.DeleteFile(RNLPath);
                                    RNLPath = null;
                                }
                                x9Trace.WriteLine("ampSaveImage: " + rc.ToString());
                            }
                        }
                        amp.ampFreeImage(hImage);
                    }

                    // The temp JPEG has a fixed name in Folder, so it is removed after each page
                    // whether or not amp succeeded.
                    if (System.IO.File.Exists(tempFile))
                    {
                        System.IO.File.Delete(tempFile);
                    }
                }

                // Disposal happens only for a dirty page; a clean page keeps its Graphics and
                // Bitmap. EndIRD returns 0 in every path.
                Graphics.Dispose();
                Graphics = null;
                Bitmap.Dispose();
                Bitmap = null;
                s_ct++;
            }
            return 0;
        }
    }
}
