/*
 * Sends IRD images straight to a Windows printer through System.Drawing.Printing. Print validates
 * the job and has the intermediate TIFs built. It then copies tray names and per-side offsets into
 * fields, sets up a PrintDocument for duplex on a custom paper size, and calls Print, which raises
 * PrintDocument_PrintPage once per page side. The page handler draws from the inherited image list
 * and index, and its finally block moves the side flag, the image index and the separator state
 * that decide whether another page follows. GetIrd and DrawImage load one image per call and
 * dispose of it after drawing, and a failed load draws nothing.
 */
using MelsaRia.IRDPrint.Formatters;
using MelsaRia.IRDPrint.x9Out;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

namespace MelsaRia.IRDPrint.OutputDevices {
    public class x9Direct_Printer : x9Printer {
        #region Constructors

        /// <summary>
        /// The printer name starts as the placeholder, which Print never copies over and the
        /// PrintDocument setup never assigns, so the system default printer is used unless a job
        /// names another.
        /// </summary>
        public x9Direct_Printer()
            : base(x9Direct_Printer.DeviceName) {
            PrinterName = DefaultPrinter;
        }

        #endregion Constructors

        #region Internals & Privates

        /// <summary>This string has to exist in the x9Printer.ini file in order to print to a network printer.</summary>
        internal const string DefaultPrinter = "<Default Printer>";

        /// <summary>This string has to exist in the x9Printer.ini file in order to print to a network printer.</summary>
        internal const string DeviceName = "Direct Printer";

        /// <summary>
        /// Tray names are copied from the job in Print and read by the page handler; the separator
        /// tray serves separator sheets and the main tray serves IRD pages.
        /// </summary>
        private string m_separatorTray;

        private string m_mainTray;

        /// <summary>
        /// Per-side offsets are added to the drawing origin after truncation to int, so 12.7
        /// becomes 12.
        /// </summary>
        private float m_front_Xoffset;

        private float m_front_Yoffset;

        private float m_back_Xoffset;

        private float m_back_Yoffset;

        /// <summary>callback for PrintDocument ... required to actually print anything.</summary>
        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e) {
            // With no images the handler ends the job at once; returning here, before the try,
            // also skips the finally block's paging logic.
            if(m_images == null || m_images.Length < 1) {
                e.HasMorePages = false;
                return;
            }

            try {
                // Measured first so that every drawing origin can be shifted left and up by the
                // printer's unprintable margin, which puts 0,0 at the physical paper corner.
                var pb = new PrinterBounds(e);

                System.Drawing.Printing.PaperSource ps = new System.Drawing.Printing.PaperSource();
                // Separator sheets pull from the separator tray, and every other page pulls from
                // the main tray.
                ps.SourceName = m_isPageSeparator ? m_separatorTray.Trim() : m_mainTray.Trim();
                // A name containing auto or default in any case, or an empty name, keeps the
                // printer's own source. Otherwise an installed source with the same name, ignoring
                // case, replaces ps; if none matches, the name-only source is assigned anyway.
                if(!ps.SourceName.ToLower().Contains("auto") && !ps.SourceName.ToLower().Contains("default")
                    && !string.IsNullOrEmpty(ps.SourceName)) {
                    foreach(System.Drawing.Printing.PaperSource src in e.PageSettings.PrinterSettings.PaperSources) {
                        if(string.Equals(src.SourceName, ps.SourceName, StringComparison.OrdinalIgnoreCase)) {
                            ps = src;
                            break;
                        }
                    }
                    e.PageSettings.PaperSource = ps;
                }

                if(m_isPageSeparator) {
                    String separatorText = "This is a SEPARATOR sheet.\n\r It is not valid for any use.\n\r Not Valid--Void\n\r Void";
                    System.Drawing.Font print_font = new System.Drawing.Font("Arial", 8f);
                    System.Drawing.Brush color_brush = new System.Drawing.SolidBrush(Color.Black);
                    // The text box sits half an inch in and one inch down from the paper corner
                    // and is 5 by 2 inches, in the printer Graphics' default hundredths of an
                    // inch.
                    System.Drawing.RectangleF separatorLocation = new RectangleF(50 - pb.HardMarginLeft, 100 - pb.HardMarginTop, 500, 200);
                    e.Graphics.DrawString(separatorText, print_font, color_brush, separatorLocation);
                } else {
                    // One interchange-format slot height, used as the vertical step between
                    // stacked images.
                    float currentHeight = 0;
                    if(m_isQualifiedReturn) {
                        currentHeight = x9Size.QualifiedHeight.Inches100;
                    } else {
                        currentHeight = x9Size.NonQualifiedHeight.Inches100;
                    }

                    // IsFront picks which side's offsets apply to this page.
                    int sideXoffset = (int)(IsFront ? m_front_Xoffset : m_back_Xoffset);
                    int sideYoffset = (int)(IsFront ? m_front_Yoffset : m_back_Yoffset);

                    PointF irdLocation = new PointF(0 - pb.HardMarginLeft + sideXoffset,
                        0 - pb.HardMarginTop + sideYoffset);

                    // RNL layout. On the front, the letter image, found by swapping _F for _L in
                    // the front path, is drawn at the top; the IRD side image then goes two slot
                    // heights down. A missing or unreadable letter is only logged.
                    if(m_isRNL) {
                        using(Image irdImg = GetIrd(m_imageIndex)) {
                            if(irdImg != null && IsFront) {
                                String letterPath = "";
                                try {
                                    letterPath = m_images[m_imageIndex].Replace("_F", "_L");
                                    using(Image letterImg = Image.FromFile(letterPath)) {
                                        if(letterImg != null) {
                                            e.Graphics.DrawImage(letterImg, irdLocation);
                                        }
                                    }
                                } catch(Exception ex) {
                                    x9Log.LogErrorMessage(ex, "Unable to print letter " + letterPath);
                                }
                            }
                            irdLocation.Y += currentHeight * 2; //move to the lower third.
                            e.Graphics.DrawImage(irdImg, irdLocation);
                        }
                    } else {
                        // One-up bottom-placed paper starts its single image two slot heights
                        // down, so with height h the origin Y becomes the offset plus 2h.
                        if(m_nUp == 1 && m_PaperType == PaperType.NonQualified_1up_11inch_AtBottom) {
                            irdLocation.Y += currentHeight * 2;    //move down so we can print to lower IF
                        }
                        // The page draws up to four images in a column, indexes m_imageIndex to
                        // m_imageIndex+3 as m_nUp allows, each one height below the last. Indexes
                        // past the list end get the void image from GetIrd.
                        DrawImage(m_imageIndex, irdLocation, e.Graphics);

                        //****DRAW OTHER IRDs ON THIS PAGE...
                        if(m_nUp > 1) {
                            //move down to render next IF
                            irdLocation.Y += currentHeight;
                            DrawImage(m_imageIndex + 1, irdLocation, e.Graphics);
                        }
                        if(m_nUp > 2) {
                            //move down to render next IF
                            irdLocation.Y += currentHeight;
                            DrawImage(m_imageIndex + 2, irdLocation, e.Graphics);
                        }
                        if(m_nUp > 3) {
                            //move down to render next IF
                            irdLocation.Y += currentHeight;
                            DrawImage(m_imageIndex + 3, irdLocation, e.Graphics);
                        }
                    }
                }
            } catch(Exception ex) {
                // An error is passed to HandleException with the page as drawn so far, and the
                // finally block still updates paging.
                HandleException(ex, "Error with printing page", true);
            } finally {
                // Each sheet takes two calls, side 1 then side 2, with the same m_imageIndex; the
                // index moves by m_nUp only after side 2. Example with five images, two-up: the
                // pages use indexes 0,0,2,2,4,4, and after the last side 2, 4+2 is not below 5, so
                // the IRD pages end.
                e.HasMorePages = (m_isPageSide1)             // still need to get page 2 of this set
                              || (!m_isPageSide1 && (m_imageIndex + m_nUp) < m_images.Length); // no more current images to print
                if(e.HasMorePages) {
                    if(!m_isPageSide1) {
                        m_imageIndex += m_nUp;    // IRDs always consume two pages.  m_imageIndex is incremented AFTER two pages are printed.
                    }
                    m_isPageSide1 = !m_isPageSide1;
                }

                // When separators are on, a finished IRD run is followed by two more calls for the
                // separator sheet's two sides. The flags then reset to side 1 with no separator,
                // so a later job starts from that state.
                if(!e.HasMorePages && m_genSeparatorPages) {
                    if(!m_isPageSeparator) {
                        //we finished printing IRDs, need to (optionally) print end separator
                        m_isPageSeparator = true;
                        e.HasMorePages = true;
                        m_isPageSide1 = true;
                    } else {
                        if(m_isPageSide1) {
                            //we've printed a separator page, but need to do the next page on the other side.
                            e.HasMorePages = true;
                            m_isPageSide1 = false;
                        } else {
                            //got through both pages of separator
                            m_isPageSeparator = false;
                            m_isPageSide1 = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the printer's physical offsets, the unprintable left and top edge, converts them
        /// to hundredths of an inch, and keeps the margin bounds shifted by them.
        /// </summary>
        internal class PrinterBounds {
            public readonly Rectangle Bounds;
            public readonly int HardMarginLeft = 0;
            public readonly int HardMarginTop = 0;
            private const int PHYSICALOFFSETX = 112;

            private const int PHYSICALOFFSETY = 113;

            [DllImport("gdi32.dll")]
            private static extern int GetDeviceCaps(IntPtr hdc, int capindex);

            public PrinterBounds(PrintPageEventArgs e) {
                // The device context is released right after the two queries, before any drawing
                // uses e.Graphics again.
                var hdc = e.Graphics.GetHdc();

                this.HardMarginLeft = GetDeviceCaps(hdc, PHYSICALOFFSETX);
                this.HardMarginTop = GetDeviceCaps(hdc, PHYSICALOFFSETY);

                e.Graphics.ReleaseHdc(hdc);

                // Converts device pixels to hundredths of an inch: an offset of 150 pixels at 600
                // dpi gives 150*100/600 = 25.
                this.HardMarginLeft = (int)((HardMarginLeft * 100d) / e.Graphics.DpiX);
                this.HardMarginTop = (int)((HardMarginTop * 100d) / e.Graphics.DpiY);

                this.Bounds = e.MarginBounds;
                this.Bounds.Offset(-this.HardMarginLeft, -this.HardMarginTop);
            }
        }

        #endregion Internals & Privates

        /// <summary>Doesn't Print the image to a file.  Prints the paper. This function references 112 in: http://msdn.microsoft.com/en-us/library/5c357bk0.aspx</summary>
        /// <exception cref="System.x9Exception">thrown when output can't be completed.</exception>
        public override x9Result Print(x9IRD ird) {
            x9Result PrintResult = new x9Result(x9Result.Code.SUCCESS);

            try {
                ird.Validate(); // throws x9Exception

                // A failure from this step is returned before any printer setup.
                PrintResult = this.PrintIntermediateTIFs(ird);

                //**** QUIT WHEN ERROR
                if(!PrintResult.Success) {
                    return PrintResult; //return a fail code.
                }

                // A tray description set on the job wins over the description of its tray setting.
                this.m_separatorTray = ird.SeparatorTrayDescription == null ? ird.SeparatorTray.Description : ird.SeparatorTrayDescription;
                this.m_mainTray = ird.MainTrayDescription == null ? ird.MainTray.Description : ird.MainTrayDescription;

                this.m_front_Xoffset = ird.FrontSideOffsets.X;
                this.m_front_Yoffset = ird.FrontSideOffsets.Y;

                this.m_back_Xoffset = ird.BackSideOffsets.X;
                this.m_back_Yoffset = ird.BackSideOffsets.Y;

                // The placeholder name leaves PrinterName unchanged.
                if(ird.PrinterName != x9Direct_Printer.DefaultPrinter) { this.PrinterName = ird.PrinterName; }

                // Paper size is in hundredths of an inch, the unit PaperSize takes.
                int pagewidth = (int)ird.PaperSizeX.Inches100;
                int pageheight = (int)ird.PaperSizeY.Inches100;

                PaperSize irdPaper = new PaperSize("IRDPaper", pagewidth, pageheight);

                // Setup the doc
                using(var doc = new PrintDocument()) {
                    // Only a real printer name is assigned; an empty name, the device name and the
                    // placeholder leave the document on the system default printer.
                    if(!string.IsNullOrEmpty(this.PrinterName) && this.PrinterName != x9Direct_Printer.DeviceName
                        && this.PrinterName != x9Direct_Printer.DefaultPrinter) {
                        doc.PrinterSettings.PrinterName = PrinterName;
                    }
                    // Vertical duplex, so each pair of handler calls lands on the two sides of one
                    // sheet.
                    doc.PrinterSettings.Duplex = Duplex.Vertical;
                    // Zero margins, so the handler's origin, corrected by the hard margins, is the
                    // paper corner.
                    doc.PrinterSettings.DefaultPageSettings.Margins.Left = 0;
                    doc.PrinterSettings.DefaultPageSettings.Margins.Right = 0;
                    doc.PrinterSettings.DefaultPageSettings.Margins.Top = 0;
                    doc.PrinterSettings.DefaultPageSettings.Margins.Bottom = 0;
                    doc.PrinterSettings.DefaultPageSettings.PaperSize = irdPaper;
                    doc.PrinterSettings.DefaultPageSettings.PaperSize.RawKind = 119; //if paper size does not set raw kind it will revert to Letter size
                    doc.DefaultPageSettings.PaperSize = irdPaper;
                    doc.DefaultPageSettings.PaperSize.RawKind = 119; //if paper size does not set raw kind it will revert to Letter size
                    doc.DefaultPageSettings.Landscape = false;
                    doc.OriginAtMargins = false; //this isn't enough... the PrintPageEventArgs.MarginBounds doesn't have +/- 1 inchise offset...
                    // The handler is attached last. Print raises it for each page and returns
                    // after the last one, before CleanUp runs.
                    doc.PrintPage += new PrintPageEventHandler(this.PrintDocument_PrintPage);

                    doc.Print();
                }

                this.CleanUp(ird);
            } catch(x9Exception e) {
                HandleException(e, "Error printing to printer", false);
                PrintResult = e.Result;
            } catch(Exception e) {
                PrintResult = HandleException(e, "Error printing to printer", false);
            }

            return PrintResult;
        }

        /// <summary>coordinates writing to GDI device.</summary>
        /// <param name="imageIndex">index of image to print.</param>
        /// <param name="loc">point location</param>
        internal void DrawImage(int imageIndex, PointF loc, Graphics g) {
            try {
                using(Image irdImg = GetIrd(imageIndex)) {
                    if(irdImg != null) {
                        g.DrawImage(irdImg, loc);
                    }
                }
            } catch(Exception ex) {
                HandleException(ex, "Unable to draw image", true);
            }
        }

        /// <summary>uses m_images array Adds path of IRDCP.</summary>
        /// <param name="index"></param>
        internal Image GetIrd(int index) {
            try {
                if(IsFront) {
                    return index < m_images.Length ? Image.FromFile(m_images[index]) : Image.FromFile(VoidFrontPath);
                } else {
                    return index < m_images.Length ? Image.FromFile(m_images[index].Replace("_F", "_B")) : Image.FromFile(VoidRearPath);
                }
            } catch(Exception e) {
                HandleException(e, "Error getting IRD Image from folder", false);
                return null;
            }
        }

        internal override x9Out.x9Out GetIF(string file) {
            return new x9GDI(this.GetOutputKey(file).Substring(4));
        }

        internal override string GetOutputKey(string file) {
            return "GDI " + (string.IsNullOrEmpty(file.Trim()) ? this.PrinterName : "file://" + file);
        }

        public override string Extension { get { return "gdi"; } }

        public override bool IsPrintToFolder { get { return false; } }
    } //*** end class x9Direct_Printer.
} //**** end namespace MelsaRia.************
