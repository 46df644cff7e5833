/*
 * Writes an IRD job to a PDF file with PdfSharp instead of the library call in x9File.Print, which
 * Print here replaces. After validation and the intermediate TIFs, PrintRNL or PrintIRD builds a
 * PdfDocument and saves it to the job's destination. Before each page it sets m_isPageSide1, and
 * the image lookups choose front or back files through IsFront. DrawImage returns the point below
 * the image it just drew, so stacked images chain through its result.
 */
using System;
using System.Drawing;
using System.IO;

using PdfSharp.Drawing;
using PdfSharp.Pdf;
using MelsaRia.IRDPrint.Formatters;
using MelsaRia.IRDPrint.x9Out;

namespace MelsaRia.IRDPrint.OutputDevices {
    public class x9PDF_File : x9File {
        internal const string DeviceName = "PDF File";

        public x9PDF_File()
            : base() {
        }

        public override string Description {
            get { return x9PDF_File.DeviceName; }
        }

        /// <summary>
        /// The name is always the device name, and assignments are ignored.
        /// </summary>
        public override string PrinterName {
            get { return this.Description; }
            set { }
        }

    #region Privates

        /// <summary>uses m_images array Adds path of IRD. Does VOID image if no IRD.</summary>
        /// <param name="index"></param>
        private XImage GetIrdPdfSharp(int index) {
            // Same path rules as the printer's GetIrd: front uses the listed file, back swaps _F
            // for _B, indexes past the end use the void images, and load errors return null.
            try {
                if(IsFront) {
                    return index < m_images.Length ? XImageEx.FromFile(m_images[index]) : XImageEx.FromFile(VoidFrontPath);
                } else {
                    return index < m_images.Length ? XImageEx.FromFile(m_images[index].Replace("_F", "_B")) : XImageEx.FromFile(VoidRearPath);
                }
            } catch(Exception e) {
                HandleException(e, "Error getting IRD Image from folder", false);
                return null;
            }
        }

        /// <summary>Draws 1 IRD image at the specified offset.</summary>
        /// <param name="imageIndex">index of image to print.</param>
        /// <param name="loc">point location</param>
        /// <returns>Insertion point for next IF.</returns>
        private PointF DrawImage(int imageIndex, PointF loc, XGraphics g) {
            // The returned point starts as loc and moves down one slot height in points only after
            // an image is drawn. A missing image leaves it unchanged, so the next image takes the
            // same spot.
            PointF result = new PointF(loc.X, loc.Y);
            try {
                using(XImage img = GetIrdPdfSharp(imageIndex)) {
                    if(img != null) {
                        g.DrawImage(img, loc.X, loc.Y);
                        result.Y = result.Y + (m_isQualifiedReturn ? x9Size.QualifiedHeight.Points : x9Size.NonQualifiedHeight.Points);
                    }
                }
            } catch(Exception e) {
                HandleException(e, "Unable to draw image", true);
            }
            return result;
        }

    #endregion Privates

        public override x9Result Print(x9IRD ird) {
            x9Result returnValue = new x9Result(x9Result.Code.SUCCESS);

            try {
                // The default output is the input's folder and name with .pdf, e.g. C:\in\batch.x9
                // gives C:\in\batch.pdf; this runs before Validate.
                if(String.IsNullOrEmpty(ird.OutputToFileDestination)) {
                    ird.OutputToFileDestination = Path.Combine(
                       Path.GetDirectoryName(ird.File)
                     , Path.GetFileNameWithoutExtension(ird.File) + ".pdf"
                     );
                }

                ird.Validate();

                // PrintIntermediateTIFs makes the VOID images, at this job's height, before the
                // drawing below, where GetIrdPdfSharp falls back to them for indexes past the end.
                returnValue = this.PrintIntermediateTIFs(ird);

                if(!returnValue.Success) {
                    //*** QUIT WHEN ERROR
                    return returnValue;
                }

                // RNL jobs get the letter layout, and all others get the stacked IRD layout.
                if(ird.IsRNL) {
                    returnValue = PrintRNL(ird);
                } else {
                    returnValue = PrintIRD(ird);
                }

                this.CleanUp(ird);
            } catch(x9Exception e) {
                HandleException(e, "Error printing to PDF file", false);
                returnValue = e.Result;
            } catch(Exception e) {
                returnValue = HandleException(e, "Error printing to PDF file. " + LastMessage, false);
            }

            return returnValue;
        }

        /// <summary>Print Full-page view</summary>
        private x9Result PrintRNL(x9IRD ird) {
            x9Result result = new x9Result(x9Result.Code.SUCCESS);

            try {
                // Holds the IRD image's height in points, read from the image itself rather than
                // from the slot sizes.
                var imageHeight = 300f;
                using(PdfDocument doc = new PdfDocument()) {
                    // Two pages, side 1 then side 2; both draw the IRD image at index 0, so only
                    // the first IRD is written.
                    for(int i = 1; i <= 2; i++) {
                        m_isPageSide1 = (i == 1);

                        PdfPage page = new PdfPage();
                        page.Orientation = PdfSharp.PageOrientation.Portrait;
                        doc.Pages.Add(page);

                        XGraphics pXg = XGraphics.FromPdfPage(doc.Pages[i - 1]);

                        using(XImage irdImg = GetIrdPdfSharp(0)) {
                            imageHeight = (float)irdImg.PointHeight;
                            PointF location = new PointF(0, 0);

                            String letterPath = "";
                            try {
                                if(irdImg != null && IsFront) {
                                    // The letter path swaps _F for _L in the current index's front
                                    // file, and the letter is drawn at the top of the front page
                                    // only.
                                    letterPath = m_images[m_imageIndex].Replace("_F", "_L");
                                    using(XImage letterImg = XImageEx.FromFile(letterPath)) {
                                        if(letterImg != null) {
                                            pXg.DrawImage(letterImg, location.X, location.Y);
                                        }
                                    }
                                }
                            } catch(Exception ex) {
                                x9Log.LogErrorMessage(ex, "Unable to print letter " + letterPath);
                            }

                            // The origin moves down two image heights, e.g. an image 264 points
                            // high is placed at Y 528.
                            location.Y += imageHeight * 2; //move to the lower third.
                            pXg.DrawImage(irdImg, location.X, location.Y);
                        }
                    }

                    // Save writes the file to the destination, and Close follows inside the using.
                    doc.Save(ird.OutputToFileDestination);
                    doc.Close();
                }
            } catch(Exception e) {
                result = HandleException(e, "Error printing RNL to PDF File", false);
            }
            return result;
        }

        /// <summary>Print IRD Format to PDF File</summary>
        private x9Result PrintIRD(x9IRD ird) {
            x9Result result = new x9Result(x9Result.Code.SUCCESS);

            try {
                using(PdfDocument doc = new PdfDocument()) {
                    // Sheets needed, rounded up: five images two-up gives (4/2)+1 = 3 sheets. With
                    // no images, integer division still gives one sheet, filled with void images.
                    int impLocs = ((m_images.Length - 1) / ird.nUp) + 1;
                    int j = 0;
                    int k = 0;
                    for(int i = 1; i <= impLocs; i++) {
                        // testJ keeps the sheet's first index so the second page redraws the same
                        // indexes as the first, while m_isPageSide1 marks which side is being
                        // drawn.
                        int testJ = j;
                        for(int kInc = 1; kInc <= 2; kInc++) {
                            m_isPageSide1 = (kInc == 1);
                            j = testJ;
                            PdfPage page = new PdfPage();
                            page.Orientation = PdfSharp.PageOrientation.Portrait;
                            // Only the height comes from the job's paper size; the width keeps the
                            // PdfPage default.
                            page.Height = ird.PaperSizeY.Points;
                            doc.AddPage(page);
                            // k counts pages across all sheets, so it indexes the page just added.
                            XGraphics pXg = XGraphics.FromPdfPage(doc.Pages[k]);

                            PointF nextIrdLoc = new PointF(0, 0);

                            for(int m = 1; m <= ird.nUp; m++) {
                                // One-up bottom paper places its image two non-qualified slot
                                // heights down.
                                if(ird.nUp == 1
                                    && ird.PaperType == PaperType.NonQualified_1up_11inch_AtBottom
                                ) {
                                    nextIrdLoc.Y = x9Size.NonQualifiedHeight.Points * 2;    //move down so we can print to lower IF
                                }
                                // Each draw returns the next origin below it, and j moves on even
                                // when an image is missing.
                                nextIrdLoc = DrawImage(j, nextIrdLoc, pXg);
                                j++;
                            }
                            k++;
                        }
                    }

                    doc.Save(ird.OutputToFileDestination);
                    doc.Close();
                }
            } catch(Exception e) {
                result = HandleException(e, "Error printing IRD to PDF File. " , false);
            }
            return result;
        }

        internal override x9Out.x9Out GetIF(string file) {
            return new x9GDI(this.GetOutputKey(file).Substring(4));
        }

        internal override string GetOutputKey(string file) {
            return "GDI " + (string.IsNullOrEmpty(file.Trim()) ? this.PrinterName : "file://" + file);
        }

        /// <summary>
        /// PDF output forces no job settings.
        /// </summary>
        internal override void ForcePrintSettings(x9IRD ird) {
        }

        public override string Extension { get { return "pdf"; } }

        public override bool IsPrintToFolder { get { return false; } }
    } //*** end class x9PDF_File
} //*** end namespace MelsaRia.IRDPrint.OutputDevices.*******
