/*
 * Finishes a drawn page as a JPEG: the bitmap is saved to a temporary file, which the AMPLIB
 * library loads into a grayscale work image and saves again at quality 75. The drawing objects are
 * then released. It returns 0 in every case.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using InteropDotNet;

namespace MelsaRia.IRDPrint.x9Out
{
	public class x9JPG : x9Image
	{
		public x9JPG(string folder) : base(folder) 
		{
		}

		public override int EndIRD()
		{
			if(Graphics == null) { return 0; }

			x9Trace.WriteLine("x9JPG::EndIRD - " + (DirtyPage ? true.ToString() : false.ToString()));
			
			if(DirtyPage)
			{
				IAMPLIB amp = InteropRuntimeImplementer.CreateInstance<IAMPLIB>(IRDPrintPath);

				string fname = Path.Combine(Folder, "temp.jpg");
				Bitmap.Save(fname, ImageFormat.Jpeg);

				int rc;
				nint work_handle;
			
				rc = amp.ampCreateGrayWorkImage(out work_handle, 0, 0);
				x9Trace.WriteLine("ampCreateGrayWorkImage: " + rc);

				if(rc == 0)
				{
					rc = amp.ampLoadImage(work_handle, fname, "", "", 1);
					x9Trace.WriteLine("ampLoadImage: " + rc);

					if(rc == 0)
					{
						// Side 0 gives an _F suffix and any other value _B, so the output is
						// ECE_F.jpg or ECE_B.jpg in Folder.
						string ffname = Path.Combine(Folder, ECE + "_" + (Side == 0 ? "F" : "B") + ".jpg");
						rc = amp.ampSaveImage(work_handle, ffname, "Q=75", "", 0);
						x9Trace.WriteLine("ampSaveImage: " + rc);
					}

					amp.ampFreeImage(work_handle);
				}
			
				// The temporary JPEG is removed whether or not the library calls succeeded.
				if(System.IO.File.Exists(fname))
				{
					System.IO.File.Delete(fname);
				}

				Graphics.Dispose();
				Graphics = null;
				Bitmap.Dispose();
				Bitmap = null;
			}

			return 0;
		}
	}
}
