/*
 * Writes the drawn bitmap of each IRD as a PNG through a gray work image in the native library.
 * The bitmap is saved as a temporary JPEG, loaded, and saved as ECE_F.png for side 0 or ECE_B.png
 * otherwise; the temporary file is then deleted.
 */
using System;
using System.Drawing;
using System.IO;
using InteropDotNet;

using LpVoid = System.IntPtr;
using LpBool = System.Int32;
namespace MelsaRia.IRDPrint.x9Out
{
	public class x9PNG : x9Image
	{
		#region Public Methods
		public x9PNG(string folder) : base(folder)
		{
		}

		public override int EndIRD()
		{
			if (Graphics == null)
			{
				return 0;
			}

			x9Trace.WriteLine("x9PNG::EndIRD - " + DirtyPage);
			if (DirtyPage)
			{
				IAMPLIB lib = InteropRuntimeImplementer.CreateInstance<IAMPLIB>(IRDPrintPath);
				string tmpFile = Path.Combine(Folder, "temp.jpg");
				Bitmap.Save(tmpFile, System.Drawing.Imaging.ImageFormat.Jpeg);
				int rc;

				LpVoid imagePointer;
				rc = lib.ampCreateGrayWorkImage(out imagePointer, 0, 0);
				x9Trace.WriteLine("ampCreateGrayWorkImage: " + rc);

				if (rc == 0)
				{
					rc = lib.ampLoadImage(imagePointer, tmpFile, "", "", 1);
					x9Trace.WriteLine("ampLoadImage: " + rc);
					if (rc == 0)
					{
						var fileName = Path.Combine(Folder, ECE + "_" + ((Side == 0) ? "F" : "B") + ".png");
						rc = lib.ampSaveImage(imagePointer, fileName, "", "", 0);
						x9Trace.WriteLine("ampSaveImage: " + rc);
					}
					lib.ampFreeImage(imagePointer);
				
				}
				if (System.IO.File.Exists(tmpFile))
				{
					System.IO.File.Delete(tmpFile);
				}

				// Graphics and bitmap are released only after a drawn IRD, and the shared image
				// counter then advances.
				Graphics.Dispose();
				Graphics = null;
				Bitmap.Dispose();
				Bitmap = null;
				x9Image.s_ct++;
			}
			return 0;
		}
		#endregion
	}
}
