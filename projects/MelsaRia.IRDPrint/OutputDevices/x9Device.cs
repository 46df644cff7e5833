/*
 * Base for output devices that print formatter jobs, with a static catalogue of PDF, TIF and
 * direct-printer devices looked up by description. PrintIntermediateTIFs writes void front and
 * rear images, renders the job to one-up TIF images in a fresh folder under the work directory,
 * and records the job's layout and image list in fields that subclasses read through IsFront and
 * the image index. CleanUp later deletes that folder and purges files older than five days when
 * the job allows it. Failures go through HandleException, which logs, records LastMessage and by
 * default rethrows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Principal;
using MelsaRia.IRDPrint.Formatters;
using MelsaRia.IRDPrint.x9Out;
using MelsaRia.Tools.Extensions;

namespace MelsaRia.IRDPrint.OutputDevices
{
    public abstract class x9Device
    {
        internal const string OCRAFontName = "OCR A Extended";
        internal const string MICRFontName = "MICR";
        /// <summary>
        /// Filled by PrintIntermediateTIFs; m_imageIndex stays -1 until that call sets it to 0.
        /// </summary>
        internal string[] m_images;
        internal bool m_reverseFrontAndBack;
        internal bool m_isPageSeparator;
        internal bool m_genSeparatorPages;
        internal string m_OutputToFileDestination;
        internal bool m_isRNL;
        internal int m_nUp = 1;
        internal int m_imageIndex = -1;
        internal bool m_isPageSide1 = true;
        internal PaperType m_PaperType = PaperType.NonQualified_3up_11inch;
        internal bool m_isQualifiedReturn;

        internal static object s_deviceSyncLock = new Object();
        public abstract string Description { get; }
        public abstract string PrinterName { get; set; }

        public string LastMessage { get; internal set; }

        public abstract string Extension { get; }

        internal string VoidFrontPath
        {
            get { return Path.Combine(x9Folder.WorkDirectory, "voidird1.tif"); }
        }
        internal string VoidRearPath
        {
            get { return Path.Combine(x9Folder.WorkDirectory, "voidird2.tif"); }
        }

        /// <summary>
        /// Builds new device instances on every read, so a setting such as PrinterName on one
        /// returned device never reaches another.
        /// </summary>
        public static List<x9Device> Installed
        {
            get
            {
                List<x9Device> result = new List<x9Device>();

                Trace.WriteLine("OutputDevices");
                Trace.WriteLine("  sid -> " + WindowsIdentity.GetCurrent().Name);
                WindowsIdentity.GetCurrent().Name.ToString();
                
                result.Add(new x9PDF_File());
                result.Add(new x9TIF_File());
                result.Add(new x9Direct_Printer());
                return result;
            }
        }

        public static x9Device PdfFile()
        {
            return Getx9Device("PDF File");
        }

        public static x9Device TifFile()
        {
            return Getx9Device("TIF File");
        }

        public static x9Device DirectPrinter(string printerName)
        {
            x9Device device = Getx9Device("Direct Printer");
            device.PrinterName = printerName;
            return device;
        }

        /// <summary>
        /// Matches Description exactly and case-sensitively, returning the first match, or null
        /// when no device has that name.
        /// </summary>
        public static x9Device Getx9Device(string name)
        {
            List<x9Device> deviceList = Installed;
            x9Device selected = null;
            foreach (x9Device print in deviceList)
            {
                if (print.Description == name)
                {
                    selected = print;
                    break;
                }
            }

            return selected;
        }

        public abstract x9Result Print(x9IRD ird);
        public abstract List<x9Form> Forms { get; }
        public abstract bool IsPrintToFolder { get; }

        /// <summary>
        /// The result message starts from the deep message of the substituted exception: if it
        /// lacks msg, msg and a space go in front; if the original inner exception's message
        /// already appears in msg, msg alone is used. Logging uses the original exception,
        /// LastMessage the substituted one.
        /// </summary>
        protected x9Result HandleException(Exception ex, string msg, bool rethrow = true)
        {
            Exception exceptionToUse = ex;
            // Messages containing "mapped section open" are replaced by a plainer file-in-use
            // exception, which is what LastMessage and any rethrown exception carry.
            if (ex.Message.Contains("mapped section open"))
            {
                exceptionToUse = new Exception("File is open by another process.");
            }
            string message = exceptionToUse.DeepMessage();
            if (!message.Contains(msg))
            {
                message = msg + " " + message;
            }
            if (ex.InnerException != null && msg.Contains(ex.InnerException.Message))
            {
                message = msg;
            }
            x9Result result = new x9Result(x9Result.Code.ERRORPRINTING, message);
            x9Log.LogErrorMessage(ex, msg);
            LastMessage = exceptionToUse.DeepMessage();
            // With rethrow true the built result is never returned; a caller gets it only by
            // passing false, as CleanUp does.
            if (rethrow)
            {
                throw new Exception("Error Printing", exceptionToUse);
            }
            return result;
        }
        /// <summary>
        /// True when exactly one of side 1 and reversal holds: side 1 unreversed, or side 2 with
        /// front and back reversed.
        /// </summary>
        protected bool IsFront { get { return m_isPageSide1 && !m_reverseFrontAndBack || !m_isPageSide1 && m_reverseFrontAndBack; } }

        protected x9Result PrintIntermediateTIFs(x9IRD ird)
        {
            x9Result resp = new x9Result(0);
            try
            {
                // Throws for a missing or absent working directory before anything is written; the
                // catch turns that into a rethrown error.
                ird.Validate();
                // The void images must exist before the TIF pass. m_isQualifiedReturn is set from
                // this job first, so the void height follows this job.
                m_isQualifiedReturn = ird.IsQualifiedReturn;
                CreateVoidIrds();
                // Building this job runs the x9IRD constructor, which points the shared x9Folder
                // directories at the temp folder until WorkDirectory is copied from ird further
                // down.
                x9IRD tifIrd = new x9IRD(ird.File);
                x9TIF_File TIFfile = new x9TIF_File();

                Guid guid = Guid.NewGuid();
                // A new GUID per call gives each run its own output folder, so repeated runs don't
                // mix images.
                tifIrd.OutputToFileDestination = Path.Combine(ird.WorkDirectory, "IRDs_" + guid);

                tifIrd.CreatorRoutingNumber = ird.CreatorRoutingNumber;
                tifIrd.CreationDate = ird.CreationDate;
                tifIrd.Void = ird.Void;
                tifIrd.DPI = ird.DPI;
                tifIrd.CashLetterRange = ird.CashLetterRange;
                tifIrd.BundleRange = ird.BundleRange;
                tifIrd.ItemRange = ird.ItemRange;
                // The intermediate pass always renders unreversed and one image per page; the
                // job's own reversal and nUp are kept in fields below for this device to use.
                tifIrd.ReverseFrontAndBack = false;
                tifIrd.GenerateSeparatorPages = ird.GenerateSeparatorPages;
                tifIrd.IsRNL = ird.IsRNL;
                tifIrd.nUp = 1;
                tifIrd.IsQualifiedReturn = ird.IsQualifiedReturn;
                // The TIF paper type's setter also sets nUp to 1 and recomputes IsQualifiedReturn,
                // matching the values assigned just above.
                tifIrd.PaperType = ird.IsQualifiedReturn ? PaperType.Qualified_TIF : PaperType.NonQualified_TIF;
                // Turning cleanup off keeps the TIF pass from deleting the images this device
                // still has to read.
                tifIrd.AutoCleanUp = false;
                tifIrd.WorkDirectory = ird.WorkDirectory;
                tifIrd.LogDirectory = ird.LogDirectory;
                resp = TIFfile.Print(tifIrd);

                m_reverseFrontAndBack=ird.ReverseFrontAndBack; 
                m_isRNL= ird.IsRNL; 
                m_PaperType= ird.PaperType;
                m_nUp = ird.nUp;
                m_OutputToFileDestination = tifIrd.OutputToFileDestination;
                m_genSeparatorPages = ird.GenerateSeparatorPages;
                // Only files with _F just before an extension are listed, in whatever order
                // Directory.GetFiles returns them.
                m_images = Directory.GetFiles(tifIrd.OutputToFileDestination, "*_F.*");
                m_isPageSide1 = true;
                m_imageIndex = 0;

                // Copies, rather than moves, the .log files into the job's log folder; MoveFiles
                // skips this when both folders are equal, which holds by default because the
                // WorkDirectory setter makes them the same.
                x9Device.MoveFiles(tifIrd.WorkDirectory, ird.LogDirectory, ".log");
            }
            catch (Exception ex)
            {
                resp = HandleException(ex, "Error printing TIFs");
            }
            return resp;
        }

        private void CleanupTIFs()
        {
            // Deletes the whole intermediate folder recursively; nothing happens before
            // PrintIntermediateTIFs has set the path.
            if (m_OutputToFileDestination != null)
                Directory.Delete(m_OutputToFileDestination, true);
        }

        internal void CleanUp(x9IRD ird)
        {
            try
            {
                // With AutoCleanUp false nothing is deleted, which is how the intermediate job
                // keeps its images.
                if (ird.AutoCleanUp)
                {
                    CleanupTIFs();
                    Purge(ird.WorkDirectory);
                    Purge(ird.LogDirectory);
                }
            }
            catch (Exception ex)
            {
                // rethrow is false, so a deletion failure is logged and recorded in LastMessage
                // while processing continues.
                HandleException(ex, "Error with deleting old files.  Processing will continue normally", false);
            }
        }


        internal static void MoveFiles(string fromPath, string toPath, string extension = ".log")
        {
            // Returns without copying when source and destination strings are equal or no
            // destination is given.
            if (fromPath == toPath) return;
            if (string.IsNullOrEmpty(toPath)) return;

            var files = Directory.GetFiles(fromPath);
            foreach (string path in files)
            {
                // Extension comparison is ordinal and case-sensitive, so with the default ".log" a
                // file ending in .LOG is skipped; existing destination files are overwritten.
                if (Path.GetExtension(path).Equals(extension))
                {
                    string file = Path.GetFileName(path);
                    File.Copy(path, Path.Combine(toPath, file), true);
                }
            }

        }

        internal void Purge(string purgefolder)
        {
            if (string.IsNullOrWhiteSpace(purgefolder))
            {
                x9Log.LogErrorMessage("The folder to delete old files from must be specified.");
                return;
            }
            // The temp folder is refused by exact string match; since x9IRD defaults WorkDirectory
            // to Path.GetTempPath(), the default work directory is not purged.
            if (purgefolder == Path.GetTempPath())
            {
                x9Log.LogErrorMessage(string.Format("Cannot purge files from the temp folder {0}", purgefolder));
                return;
            }
            try
            {
                DirectoryInfo di = new DirectoryInfo(purgefolder);

                foreach (FileInfo file in di.GetFiles())
                {
                    // Only top-level files created more than five days ago are deleted, e.g. a
                    // six-day-old file goes while a four-day-old one stays. The first failure ends
                    // the loop and is logged, not thrown.
                    if (file.CreationTime < DateTime.Now - new TimeSpan(5, 0, 0, 0))
                    {
                        file.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                x9Log.LogErrorMessage(ex, "Error purging old files in " + purgefolder);
            }
        }

        internal void CreateVoidIrds()
        {
            CreateVoidIrd(true);
            CreateVoidIrd(false);
        }

        internal void CreateVoidIrd(bool isFront)
        {
            Image img = null;
            WorkImage workimg = null;
            try
            {
                int width = 850;
                // Width is fixed at 850 pixels; the qualified flag set by PrintIntermediateTIFs
                // selects height 429 instead of 366, so it must be set before this runs.
                int height = m_isQualifiedReturn ? 429 : 366;

                using (Bitmap bmp = new Bitmap(width, height))
                {
                    using (Graphics graphics = Graphics.FromImage(bmp))
                    {
                        graphics.FillRectangle(Brushes.White, 0, 0, width, height);
                        if (isFront)
                        {
                            string voidtif = Path.Combine(x9Folder.CurrentDirectory, "void.tif");
                            if (!File.Exists(voidtif)) throw new Exception(string.Format("{0} does not exist.", voidtif));
                            // void.tif is read from x9Folder.CurrentDirectory; its absence throws,
                            // and HandleException rethrows it.
                            workimg = new WorkImage(voidtif, 0);
                            workimg.DPI = workimg.xDPI;
                            if (workimg != null && workimg.xDPI != 0 && workimg.DX != 0)
                            {
                                // Scales the loaded image to 5.75 inches wide at its own DPI, e.g.
                                // 1150 pixels at 200 dpi is 5.75 inches, giving scale 1; a zero
                                // DPI or width skips scaling.
                                float widthvoidtif = workimg.DX / workimg.xDPI;
                                float scale = 5.75F / widthvoidtif;
                                workimg.Scale(scale, scale);
                            }
                            img = workimg.Image;

                            if (img != null)
                            {
                                Font fMICR = new Font(MICRFontName, 12);
                                PointF offsetPoint = new PointF(250, 25);
                                graphics.DrawImage(img, offsetPoint);
                                // Column 43 with the default width and margin gives x = 850 −
                                // (537.5 + 31.25) = 281.25, so the sample line starts there, 316
                                // pixels down, in a 200 by 20 box.
                                float micrSampleX = XMicrPosInchesX100(43, 850, 31.25F);
                                PointF sampleOffsetPoint = new PointF(micrSampleX, 316);
                                String sample = "A979797979A";
                                System.Drawing.Brush brush = new SolidBrush(Color.Black);
                                RectangleF rect = new RectangleF(sampleOffsetPoint, new Size(200, 20));
                                graphics.DrawString(sample, fMICR, brush, rect);
                            }
                            else
                            {
                                x9Log.LogInformationMessage("void.tif not found");
                            }
                            graphics.Save();
                            // Written into the shared work directory, so each job using the same
                            // x9Folder overwrites the same front and rear files.
                            bmp.Save(VoidFrontPath, ImageFormat.Tiff);
                        }
                        else
                        {
                            Font font = new Font(OCRAFontName, 10);
                            string voidLine = "  VOID VOID  VOID\n" + "\r" +
                                              "VOID  VOID VOID";

                            StringFormat format = new StringFormat();
                            new System.Drawing.SolidBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0xFF));

                            // Vertical direction turns the two VOID lines sideways inside a narrow
                            // 30 by 275 box at (237, 58).
                            format.FormatFlags = StringFormatFlags.DirectionVertical;
                            PointF pointLocation = new PointF(237, 58);
                            System.Drawing.Brush brush = new SolidBrush(Color.Black);
                            RectangleF rect = new RectangleF(pointLocation, new SizeF(30, 275));
                            graphics.DrawString(voidLine, font, brush, rect, format);
                            graphics.Save();
                            bmp.Save(VoidRearPath, ImageFormat.Tiff);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Uses the default rethrow, so any drawing or save failure still escapes this
                // method after the finally block disposes the images.
                HandleException(ex, "Unable to create void image");
            }
            finally
            {
                if (img != null)
                {
                    img.Dispose();
                    img = null;
                }
                if (workimg != null)
                {
                    workimg.Dispose();
                    workimg = null;
                }
            }
        }

        public static float XMicrPosInchesX100(int col, float width = 850, float rightMargin = 31.25F)
        {
            // Each column is an eighth of an inch, 12.5 hundredths, counted leftwards from the
            // right edge less the margin; col 0 gives 818.75 with the defaults.
            return (width - ((100F * col / 8) + rightMargin));
        }
    }
}
