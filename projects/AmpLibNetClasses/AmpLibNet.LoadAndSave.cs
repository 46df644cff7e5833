using System;
using System.IO;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace AmpLibNetClasses {
    public partial class AmpLibNet {

        //Utility functions**********************************************************************//
        protected int nDespeckleImage(ref IntPtr pWSrc, int nType, int nThreshold) {
            // Replaces the source image in place with its filtered copy. The source must be
            // bilevel, with 1 bit per pixel. nType must lie in FILTERTYPEMIN..FILTERTYPEMAX and
            // nThreshold in 0..9. Returns an ampStatus code.
            int nStatus;
            int nError = 0;
            IntPtr pWTemp = default;
            int nWidth = 0, nHeight = 0;
            int nLeft = 0, nTop = 0, nRight = 0, nBottom = 0, nBitsPerPixel = 0;

            if (pWSrc == IntPtr.Zero) {
                return (int)AmpLibAPI.ampStatus.e_ampNullPointer; 
            } else if ((nType<FILTERTYPEMIN) | (nType>FILTERTYPEMAX)) {
                return (int)AmpLibAPI.ampStatus.e_ampInvalidArgument;
            } else if (nThreshold > 9 | nThreshold < 0) {
                return (int)AmpLibAPI.ampStatus.e_ampInvalidArgument;
            } else {
                nError = AmpLibAPI.ampGetGrayImageMetrics(ref pWSrc, ref nWidth, ref nHeight, ref nLeft, ref nTop, ref nRight, ref nBottom, ref nBitsPerPixel);
                if (nError != (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                    nStatus = nError;
                    return nStatus;
                } else if (nBitsPerPixel > 1) {
                    return (int)AmpLibAPI.ampStatus.e_ampBitDepthNotSupported; // wants BiLevel image
                } else { 
                    int nNewWidth = 0, nNewHeight = 0;

                    nError = AmpLibAPI.ampCreateWorkImage(ref pWTemp, ref nNewWidth, ref nNewHeight);
                    if (nError != (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                        nStatus = nError;
                        return nStatus;
                    } else {
                        // The filter type is passed to the native call as its decimal text, for
                        // example type 3 becomes "3".
                        string lpstrFilterType = nType.ToString();
                        string lpstrFilterMode = "major";

                        nError = AmpLibAPI.ampFilterImage(ref pWSrc, ref pWTemp, ref lpstrFilterMode, ref lpstrFilterType, ref nThreshold);
                        if (nError == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                            // The result is copied back only when filtering succeeds. On failure
                            // the source keeps its original pixels and the filter's error is
                            // returned.
                            nError = AmpLibAPI.ampCopyImage(ref pWTemp, ref pWSrc);
                        }
                        // The temporary image is freed on both the success and failure paths.
                        AmpLibAPI.ampFreeImage(ref pWTemp);
                        nStatus = nError;
                    }
                }
            }
            return nStatus;
        }

        //Utility functions**********************************************************************//
        protected int nDirAppendSlash(ref string szSrc) {
            // Appends a backslash unless the path already ends in one. An empty string is left
            // empty. Always returns 0.
            int nLen = szSrc.Length;
            if (nLen > 0 && (Conversions.ToString(szSrc[nLen - 1]) != @"\")) {
                szSrc = szSrc + @"\";
            }
            return 0;
        }

        //Utility functions**********************************************************************//
        // Test with only routing number
        protected int x9TestPayorRouting(string PayorRouting) {
            int intType;
            string pair = PayorRouting.Substring(0, 2);
            int intTopValue;

            try {
                intTopValue = int.Parse(pair);
            } catch (Exception) {
                intType = -1;
                return intType;
            }

            if (intTopValue >= 0 & intTopValue <= 12) {
                intType = 1;

            } else if (intTopValue >= 21 & intTopValue <= 32) {
                intType = 1;

            } else if (intTopValue >= 61 & intTopValue <= 72) {
                intType = 1;

            } else if (intTopValue == 80) {
                intType = 1;

            } else {
                intType = 0;
            }
            return intType;
        }

        /// <summary>
        /// Crops m_micr_dblCropDistance units off the bottom of the image by shrinking its height,
        /// and records the pixels removed in m_lCropDist so nBottomUnCrop can restore them. On any
        /// failure m_lCropDist is reset to 0, so a later uncrop does nothing.
        /// </summary>
        protected int nBottomCrop(ref IntPtr pWSrc) {
            int nStatus;
            if (m_micr_dblCropDistance == 0.0) {
                m_lCropDist = 0;
                return 0;
            } else {
                int nError;
                int nWidth = 0, nHeight = 0, nLeft = 0, nTop = 0, nRight = 0, nBottom = 0;
                int nHorzRes = 0, nVertRes = 0;

                nError = AmpLibAPI.ampGetImageMetrics(ref pWSrc, ref nWidth, ref nHeight, ref nLeft, ref nTop, ref nRight, ref nBottom);
                if (nError != (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                    m_lCropDist = 0;
                    nStatus = nError;
                    return nStatus;
                } else {
                    nError = AmpLibAPI.ampGetImageResolution(ref pWSrc, ref nHorzRes, ref nVertRes);
                    if (nError != (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                        m_lCropDist = 0;
                        nStatus = nError;
                        return nStatus;
                    } else {
                        int lCropDist;
                        double cropdistX;

                        // The crop distance is multiplied by the vertical resolution to get
                        // pixels. At 300 dpi a distance of 0.25 gives 75 pixels. With no
                        // resolution reported, 200 is assumed, so 0.25 gives 50.
                        if (nVertRes != 0) {
                            cropdistX = nVertRes;
                            cropdistX *= m_micr_dblCropDistance;
                        } else {
                            cropdistX = 200; // default to 200
                            cropdistX *= m_micr_dblCropDistance;
                        }
                        lCropDist = (int)Math.Round(cropdistX);

                        nError = AmpLibAPI.ampGetImageMetrics(ref pWSrc, ref nWidth, ref nHeight, ref nLeft, ref nTop, ref nRight, ref nBottom);
                        if (nError != (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                            m_lCropDist = 0;
                            nStatus = nError;
                        } else {
                            // The crop is applied only when it removes less than half the height.
                            // A 600-pixel image accepts at most 299 pixels. Larger crops are
                            // skipped and m_lCropDist stays 0.
                            if (lCropDist < (nHeight / 2.0)) {
                                int nNewHeight = nHeight - lCropDist;
                                nError = AmpLibAPI.ampSetImageMetrics(ref pWSrc, ref nWidth, ref nNewHeight, ref nLeft, ref nTop);
                                m_lCropDist = lCropDist;
                            } else {
                                m_lCropDist = 0;
                            }
                            // If setting the new metrics fails, m_lCropDist is cleared so a later
                            // uncrop does not grow an image that was never shrunk.
                            if (nError != (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                                m_lCropDist = 0;
                            }

                            nStatus = nError;
                        }
                    }
                }
            }
            return nStatus;
        }

        /// <summary>
        /// Undoes nBottomCrop by adding m_lCropDist back to the height. It must run at most once
        /// per crop. m_lCropDist is cleared afterward even when the set fails, so repeated calls
        /// cannot grow the image twice.
        /// </summary>
        protected int nBottomUnCrop(ref IntPtr pWSrc) {
            int nStatus;
            if (m_lCropDist == 0) {
                return (int)AmpLibAPI.ampStatus.e_ampSuccess;
            } else {
                int nWidth = 0, nHeight = 0, nLeft = 0, nTop = 0, nRight = 0, nBottom = 0;
                int nError = AmpLibAPI.ampGetImageMetrics(ref pWSrc, ref nWidth, ref nHeight, ref nLeft, ref nTop, ref nRight, ref nBottom);
                if (nError != (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                    m_lCropDist = 0;
                    nStatus = nError;
                    return nStatus;
                } else {
                    int nNewHeight = nHeight + m_lCropDist;
                    nError = AmpLibAPI.ampSetImageMetrics(ref pWSrc, ref nWidth, ref nNewHeight, ref nLeft, ref nTop);
                    m_lCropDist = 0;
                    nStatus = nError;
                }
            }
            return nStatus;
        }
        
        //Utility functions**********************************************************************//
        protected int nSetupMICRPrep(ref AmpLibAPI.ampPrepInfo piInfo) {
            // The struct is rebuilt from scratch, so any values the caller put in piInfo are
            // discarded.
            piInfo = new AmpLibAPI.ampPrepInfo();

            if (m_micr_nBlackEdge != 0) {
                piInfo.BlackEdges = 1;
            } else {
                piInfo.BlackEdges = 0;
            }

            piInfo.Rotate = m_micr_nRotate;
            piInfo.SkewDetected = 0;

            // A resolution of 0 is passed unless m_micr_nForceResolution is set.
            if (m_micr_nForceResolution != 0) {
                piInfo.Resolution = m_micr_nResolution;
            } else {
                piInfo.Resolution = 0;
            }

            return (int)AmpLibAPI.ampStatus.e_ampSuccess;
        }
        
        //Utility functions**********************************************************************//
        protected int nSetupMICRParam(ref AmpLibAPI.ampMICRINFO ampMI) {
            int a;
            double b;

            // Zeroing first ensures fields not set below, such as iFilter, reach the reader as 0.
            ampMI.ZeroMemory();

            string inFileStr = m_micr_szAppDirectory;
            nDirAppendSlash(ref inFileStr);
            inFileStr += "storage.dat";
            StringToBytes(inFileStr, ref ampMI.infile);
            StringToBytes("", ref ampMI.outfile);

            // Copies exactly 17 characters, indexes 0 through 16. m_micr_szTranslator must hold at
            // least 17 characters, or indexing throws.
            for (a = 0; a < CODEMAX; a++) {
                ampMI.translator[a] = (byte)Strings.Asc(m_micr_szTranslator[a]);
            }

            ampMI.Dorepair = m_micr_nDoRepair;
            ampMI.DoImageRepair =  m_micr_nDoImageRepair;
            ampMI.Do180 = m_micr_nDo180;
            if(m_micr_nCustomTrans != 0) {
                ampMI.UseTranslator = 1;
            } else  {
                ampMI.UseTranslator = 0;
            }
            ampMI.NoBlanks = m_micr_nNoBlanks;
            ampMI.Code = m_micr_nCode;
            ampMI.MinCon = m_micr_nMinCon;
            ampMI.NoRules = m_micr_nNoRules;
            ampMI.Rules = m_micr_nRules;

            // The timeout is converted to hundredths with rounding. 1.5 becomes 150.5, which
            // rounds to 150 or 151 depending on the midpoint rule. 2.0 gives 200.5, which rounds
            // to banker's 200.
            b = 100;
            b *= m_micr_dblTimeout;
            b += 0.5;
            ampMI.MaxTime = (int)Math.Round(b);
            ampMI.StartTime = 0;
            // -1 is the resolution sent to the MICR reader when no forced resolution is set,
            // whereas the prep setup uses 0 for the same case.
            if (m_micr_nForceResolution != 0) {
                ampMI.Resolution = m_micr_nResolution;
            } else {
                ampMI.Resolution = -1;
            }

        if (m_nDebugTraceEnable != 0) {
                DbgPrint("MICR Read Parameters:\r\n");
                DbgPrint("      Infile = " + BytesToString(ampMI.infile) + "\r\n");
                DbgPrint("      Outfile = " + BytesToString(ampMI.outfile) + "\r\n");
                DbgPrint("      Outfile = " + BytesToString(ampMI.translator) + "\r\n");
                DbgPrint("      Dorepair = " + ampMI.Dorepair + "\r\n");
                DbgPrint("      Do180 = " + ampMI.Do180 + "\r\n");
                DbgPrint("      Filter = " + ampMI.iFilter + "\r\n");
                DbgPrint("      Resolution = " + ampMI.Resolution + "\r\n");
                DbgPrint("      Code = " + ampMI.Code + "\r\n");
                DbgPrint("      NoBlanks = " + ampMI.NoBlanks + "\r\n");
                DbgPrint("      UseTranslator = " + ampMI.UseTranslator + "\r\n");
                DbgPrint("      NoRules = " + ampMI.NoRules + "\r\n");
                DbgPrint("      Rules = " + ampMI.Rules + "\r\n");
                DbgPrint("      MinCon = " + ampMI.MinCon + "\r\n");
                DbgPrint("      DoImageRepair = " + ampMI.DoImageRepair + "\r\n");
                DbgPrint("      MaxTime = " + ampMI.MaxTime + "\r\n");
                DbgPrint("      StartTime = " + ampMI.StartTime + "\r\n");
                DbgPrint("      Force Resolution = " + m_micr_nForceResolution + "\r\n");
                DbgPrint("      Combo = " + m_micr_nCombo + "\r\n");
                DbgPrint("      Combo Chars = " + m_micr_nComboChars + "\r\n");
                DbgPrint("      Timeout = " + m_micr_dblTimeout + "\r\n");
                DbgPrint("      CropDistance = " + m_micr_dblCropDistance + "\r\n");
                DbgPrint("      Custom Trans = " + m_micr_nCustomTrans + "\r\n");
                DbgPrint("      Rotate = " + m_micr_nRotate + "\r\n");
                DbgPrint("      Black Edge = " + m_micr_nBlackEdge + "\r\n");
                DbgPrint("      MICR Sub Dir = " + m_micr_nMICRSubDir + "\r\n");
                DbgPrint("      Input Page = " + m_micr_nInputPage + "\r\n");
                DbgPrint("      Verify Routing Sort = " + m_micr_nVerifyRoutingSort + "\r\n");
                DbgPrint("      Verify Best OK = " + m_micr_nVerifyBestOK + "\r\n");
                DbgPrint("      MICR Image Prep = " + m_micr_nMICRImagePrep + "\r\n");
                DbgPrint("      MICR Filter Enable = " + m_micr_nMICRFilterEnable + "\r\n");
                DbgPrint("      MICR Filter Threshold = " + m_micr_nMICRFilterThresh + "\r\n");
                DbgPrint("      MICR Prescale = " + m_micr_nMICRPrescale + "\r\n");
                DbgPrint("      MICR Routing Sort = " + m_micr_nMICRRoutingSort + "\r\n");
                DbgPrint("      Filter Enable = " + m_micr_nFilterEnable + "\r\n");
                DbgPrint("      Read Page Enable = " + m_micr_nMICRReadPage + "\r\n");
                DbgPrint("      Camera Mode = " + m_micr_nMICRCameraMode + "\r\n");
                DbgPrint("      Scanner Mode = " + m_micr_nMICRScannerMode + "\r\n");
                DbgPrint("      MICR OCR Code = " + m_micr_nMICROCRCode + "\r\n");
                DbgPrint("      MICR OCRA Enable = " + m_micr_nMICROCRAEnable + "\r\n");
                DbgPrint("      MICR OCRB Enable = " + m_micr_nMICROCRBEnable + "\r\n");
                DbgPrint("      MICR OCR Numeric = " + m_micr_nMICROCRNumeric + "\r\n");
                DbgPrint("      MICR CMC7 Enable = " + m_micr_nMICRCMC7Enable + "\r\n");
            }


            return (int)AmpLibAPI.ampStatus.e_ampSuccess;
        }
        //Properties********************************************************************************//
        /// <summary>
        /// 
        /// Retrieves the width of the loaded image in pixels.
        /// 
        /// </summary>
        /// <returns>Returns a Long value that describes the width of the loaded image.</returns>
        /// <remarks>
        /// 
        /// This service retrieves the width of the loaded image after the image is cropped to window.
        /// The width value is in pixels.
        /// 
        /// </remarks>
        public int imgWidth {
            get {
                if (m_bImageIsLoaded) {
                    return m_imageWidth;
                } else {
                    throw (new Exception("ampImage: imgWidth - no image loaded."));
                }
            }
        }

        /// <summary>
        /// 
        /// Retrieves the height of the loaded image in pixels. 
        /// 
        /// </summary>
        /// <returns>Returns a Long value that describes the height of the loaded image. </returns>
        /// <remarks>
        /// 
        /// This service retrieves the height of the loaded image after the image is cropped to window.
        /// The height value is in pixels.
        /// 
        /// </remarks>
        public int imgHeight {
            get {
                if (m_bImageIsLoaded) {
                    return m_imageHeight;
                } else {
                    throw (new Exception("ampImage: imgHeight - no image loaded."));
                }
            }
        }

        /// <summary>
        /// 
        /// Retrieves the maximum width (in pixels) of the loaded image.
        /// 
        /// </summary>
        /// <returns>Returns a Long value that describes the maximum width of the loaded image. </returns>
        /// <remarks>
        /// 
        /// This service retrieves the maximum width of the loaded image.
        /// The value is in pixels.
        /// 
        /// </remarks>
        public int imgMaxWidth {
            get {
                if (m_bImageIsLoaded) {
                    return m_imageMaxWidth;
                } else {
                    throw (new Exception("ampImage: imgMaxWidth - no image loaded."));
                }
            }
        }

        /// <summary>
        /// 
        /// Retrieves the maximum height (in pixels) of the loaded image.
        /// 
        /// </summary>
        /// <returns>Returns a Long value that describes the maximum height of the loaded image. </returns>
        /// <remarks>
        /// 
        /// This service retrieves the maximum height of the loaded image.
        /// The value is in pixels.
        /// 
        /// </remarks>
        public int imgMaxHeight {
            get {
                if (m_bImageIsLoaded) {
                    return m_imageMaxHeight;
                } else {
                    throw (new Exception("ampImage: imgMaxHeight - no image loaded."));
                }
            }
        }

        /// <summary>
        /// 
        /// Window the area of the image that is loaded
        /// 
        /// </summary>
        /// <param name="left">left edge of window to set</param>
        /// <param name="top">top edge of window to set</param>
        /// <param name="width">width of window to set</param>
        /// <param name="height">height of window to set</param>
        /// <returns>AmpLib Status Code</returns>
        /// <remarks>This service allows the caller to window the area of hte source image that is cropped and restored when the 
        /// given image is loaded.
        /// </remarks>
        public int SetWindow(int left, int top, int width, int height) {
            int nLeft = 0, nTop = 0, nRight = 0, nBottom = 0, nHeight = 0, nWidth=0;
            int nStatus = CheckWorkImage();

            if (nStatus == 0) {
                if (m_bImageIsLoaded) {
                    // The metrics are fetched only to learn the full extent in nRight/nBottom.
                    // Those values become the bounds for the requested window.
                    AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref nLeft, ref nTop, ref nWidth, ref nHeight, ref nRight, ref nBottom, ref m_nPixelBitDepth);
                    // An all-zero request restores the full image.
                    if (left == 0 & top == 0 & width == 0 & height == 0) {
                        nWidth = nRight;
                        nHeight = nBottom;
                        nLeft = 0;
                        nTop = 0;
                    } else {
                        // Non-positive width, height, left or top values fall back to the full
                        // size or to the zero origin independently of one another.
                        if (width <= 0) { 
                            nWidth = nRight;
                        } else {
                            nWidth = width;
                        }

                        if (height <= 0) {
                            nHeight = nBottom;
                        } else {
                            nHeight = height;
                        }

                        if (left <= 0) {
                            nLeft = 0;
                        } else {
                            nLeft = left;
                        }

                        if (top <= 0) {
                            nTop = 0;
                        } else {
                            nTop = top;
                        }

                        // A window that overruns the right or bottom edge is not clipped. That
                        // axis resets to the full extent starting at 0. For example, left 900 with
                        // width 400 on a 1200-wide image becomes left 0, width 1200.
                        if (nLeft + nWidth > nRight) {
                            nWidth = nRight;
                            nLeft = 0;
                        }

                        if (nTop + nHeight > nBottom) {
                            nHeight = nBottom;
                            nTop = 0;
                        }
                    }
                    nStatus = AmpLibAPI.ampSetImageMetrics(ref m_pWorkImage, ref nWidth, ref nHeight, ref nLeft, ref nTop);
                } else {
                    throw (new Exception("ampImage: SetWindow - no image loaded."));
                }
            }
            return nStatus;
        }

        /// <summary>
        /// 
        /// Gets the number of pages in specified PDF
        ///         
        /// </summary>        
        /// <param name="filename">String containg filename</param>
        /// <returns>number of pages in PDF</returns>
        public int GetPageCountFromPDF(string filename) {
            // The license must be registered before each rasterizer is constructed.
            ceTe.DynamicPDF.Rasterizer.PdfRasterizer.AddLicense("DYNAMICPDF-RASTERIZER-LICENSE-KEY");
            using (var objPdf = new ceTe.DynamicPDF.Rasterizer.PdfRasterizer(filename)) {
                return objPdf.Pages.Count;
            }
        }

        /// <summary>
        /// 
        /// Loads specified page from PDF into working image buffer
        /// 
        /// </summary>
        /// <param name="filename">String containing the PDF file name</param>
        /// <param name="imageIndex">One-based page number to load</param>
        /// <param name="dpi">Resolution used to render the page</param>
        /// <returns>AmpLib error code</returns>
        /// <remarks><p>This service loads selected page from PDF into two-dimensional image.  </p></remarks>
        public int LoadPageFromPDF(string filename, int imageIndex, int dpi)
        {
            ceTe.DynamicPDF.Rasterizer.PdfRasterizer.AddLicense("DYNAMICPDF-RASTERIZER-LICENSE-KEY");            
            using (var objPdf = new ceTe.DynamicPDF.Rasterizer.PdfRasterizer(filename))
            {
                // Pages are one-based for callers. An out-of-range page returns
                // e_ampBufferTooSmall rather than throwing.
                if (imageIndex > 0 && imageIndex <= objPdf.Pages.Count)
                {
                    // The page is rendered to JPEG bytes at the same dpi on both axes, then loaded
                    // through the memory path.
                    byte[] result = objPdf.Pages[imageIndex - 1].Draw(ceTe.DynamicPDF.Rasterizer.ImageFormat.Jpeg, new ceTe.DynamicPDF.Rasterizer.DpiImageSize(dpi, dpi));
                    return LoadImageFromMemory(ref result, "", "", 0);
                }
                else
                {
                    return (int)AmpLibAPI.ampStatus.e_ampBufferTooSmall;
                }
            }            
        }

        /// <summary>
        /// 
        /// Converts specified page from PDF into System.Drawing.Bitmap without loading into working image buffer
        /// 
        /// </summary>
        /// <param name="filename">String containing the PDF file name</param>
        /// <param name="imageIndex">One-based page number to convert</param>
        /// <param name="dpi">Resolution used to render the page</param>
        /// <returns>Bitmap of the page, or null if the page does not exist</returns>
        /// <remarks><p>This service converts selected page from PDF into a bitmap.  </p></remarks>
        public System.Drawing.Bitmap PDFPageToBitmap(string filename, int imageIndex, int dpi)
        {
            ceTe.DynamicPDF.Rasterizer.PdfRasterizer.AddLicense("DYNAMICPDF-RASTERIZER-LICENSE-KEY");

            using (var objPdf = new ceTe.DynamicPDF.Rasterizer.PdfRasterizer(filename))
            {
                if (imageIndex > 0 && imageIndex <= objPdf.Pages.Count)
                {
                    // The stream is not disposed here because the Bitmap reads from it for as long
                    // as the Bitmap lives.
                    var ms = new System.IO.MemoryStream();
                    objPdf.Pages[imageIndex - 1].Draw(ms, ceTe.DynamicPDF.Rasterizer.ImageFormat.Jpeg, new ceTe.DynamicPDF.Rasterizer.DpiImageSize(dpi, dpi));

                    return new System.Drawing.Bitmap(ms);   
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 
        /// Loads saved image into working image buffer
        /// 
        /// </summary>
        /// <param name="filename">String for file name to load</param>
        /// <param name="options">Miscellaneous options for loading</param>
        /// <param name="fileType">Image file type to load</param>
        /// <param name="imageIndex">Index of the image or page to load</param>
        /// <returns>AmpLib error code</returns>
        /// <remarks><p>This service loads saved image file into two-dimensional image.  </p></remarks>
        public int LoadImage(string filename,  string options, string fileType, int imageIndex) {            
            int nStatus = 0;

            // Any previous work image is released first, and CheckWorkImage is relied on to create
            // a fresh one.
            if (m_pWorkImage != IntPtr.Zero) {                
                AmpLibAPI.ampFreeImage(ref m_pWorkImage);                
                m_pWorkImage = IntPtr.Zero;
            }
            
            nStatus = CheckWorkImage();

            if (nStatus == 0) {
                if (m_nDebugTraceEnable != 0) {
                    DbgPrint("LoadImage: CheckWorkImage passed.\r\n");
                }

                // Files with a .pdf extension, in any letter case, are rasterized at a fixed 200
                // dpi. imageIndex is then a one-based page number.
                if (Path.GetExtension(filename).ToLower() == ".pdf") {
                    nStatus = LoadPageFromPDF(filename, imageIndex, 200);
                }
                else {
                    nStatus = AmpLibAPI.ampLoadImage(ref m_pWorkImage, ref filename, ref options, ref fileType, ref imageIndex);
                }                
                
                if (nStatus == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                    if (m_nDebugTraceEnable != 0) {
                        DbgPrint("LoadImage: ampLoadImage passed.\r\n");
                    }
                    // The cached size and offset fields update only on success. m_bImageIsLoaded
                    // is set even if this metrics call itself fails.
                    nStatus = AmpLibAPI.ampGetImageMetrics(ref m_pWorkImage, ref m_imageWidth, ref m_imageHeight, ref m_imageLeftOffset, ref m_imageTopOffset, ref m_imageMaxWidth, ref m_imageMaxHeight);
                    m_bImageIsLoaded = true;
                } else if (nStatus == (int)AmpLibAPI.ampStatus.e_ampFileNotFound) {
                    throw (new Exception("LoadImage: file not found"));
                } else if (nStatus == (int)AmpLibAPI.ampStatus.e_ampInvalidArgument) {
                    throw (new Exception("LoadImage: invalid argument"));
                } 
            }
            return nStatus;
        }

        public int CountImages(string filename, string options, string fileType, ref int pnImageCount) {
            int nStatus = 0;
            int nCount = 0;

            if (m_nDebugTraceEnable != 0) {
                DbgPrint("CountImages: started.\r\n");
            }

            nStatus = AmpLibAPI.ampCountImages(ref filename, ref options, ref fileType, ref nCount);
            if (nStatus == (int)AmpLibAPI.ampStatus.e_ampSuccess){
                if (m_nDebugTraceEnable != 0) {
                    DbgPrint("CountImages: ampCountImages.\r\n");
                }
            } else if (nStatus == (int)AmpLibAPI.ampStatus.e_ampFileNotFound) {
                throw (new Exception("CountImages: file not found"));
            } else if (nStatus == (int)AmpLibAPI.ampStatus.e_ampInvalidArgument) {
                throw (new Exception("CountImages: invalid argument"));
            } 
            

            // The count is written even on failure, leaving 0 when the native call did not set it.
            pnImageCount = nCount;

            return nStatus;
        }

        /// <summary>
        /// 
        /// Clears image 
        /// 
        /// </summary>
        /// <param name="nOptions">Option flags for function</param>
        /// <returns>AmpLib error code</returns>
        /// <remarks>
        /// <p>This function clears either loaded or routing image</p>
        /// </remarks>
        public int ClearImage(int nOptions) {
            int nStatus = 0;

            nStatus = CheckWorkImage();

            if (nStatus == 0) {
                if (m_nDebugTraceEnable != 0) {
                    DbgPrint("ClearImage: CheckWorkImage passed.\r\n");
                }

                int nError;

                // Any clear failure throws before the status checks below. Those checks test the
                // CheckWorkImage result, which is already 0 at this point.
                nError = AmpLibAPI.ampClearImage(ref m_pWorkImage);
                if (nError != (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                    throw (new Exception("ampImage: SaveImage - unable to create temp bilevel image"));
                }

                if (nStatus == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                    if (m_nDebugTraceEnable != 0) {
                        DbgPrint("ClearImage: ampClearImage passed.\r\n");
                    }
                } else if (nStatus == (int)AmpLibAPI.ampStatus.e_ampFileNotFound) {
                    throw (new Exception("ClearImage: file not found"));
                } else if (nStatus == (int)AmpLibAPI.ampStatus.e_ampInvalidArgument | nStatus == (int)AmpLibAPI.ampStatus.e_ampInvalidImageFormat) {
                    throw (new Exception("ClearImage: invalid argument"));
                }
            }
            return nStatus;
        }

        /// <summary>
        /// 
        /// Loads a blank image 
        /// 
        /// </summary>
        /// <param name="nWidth">Width of the blank image</param>
        /// <param name="nHeight">Height of the blank image</param>
        /// <returns>AmpLib error code</returns>
        /// <remarks>
        /// <p>This function creates a blank image of the given size, or 1200 x 600 if either size is 32 or less</p>
        /// </remarks>
        public int LoadBlankImage(int nWidth, int nHeight) {
            int nStatus = 0;
            int pnWidth = 0;
            int nLocPnWidth = nWidth;
            int nLocPnHeight = nHeight;


            pnWidth = nLocPnWidth;
            // If either side is 32 or less, both sides become the default 1200 x 600, so a request
            // of 2000 x 20 yields 1200 x 600.
            if (nLocPnWidth <= 32) {
                pnWidth = 1200;
                nLocPnHeight = 600;
            }

            if (nLocPnHeight <= 32) {
                pnWidth = 1200;
                nLocPnHeight = 600;
            }

            nStatus = CreateCheckSizedImage(pnWidth, nLocPnHeight);
            if (nStatus == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                if (m_nDebugTraceEnable != 0) {
                    DbgPrint("LoadBlankImage: ampCreateWorkImage passed.\r\n");
                }

                int nError = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref m_imageWidth, ref m_imageHeight, ref m_imageLeftOffset, ref m_imageTopOffset, ref m_imageMaxWidth, ref m_imageMaxHeight, ref m_nPixelBitDepth);

                // Gray work images get process 2 applied after creation. Bilevel ones skip it.
                if (nError == (int)AmpLibAPI.ampStatus.e_ampSuccess & m_nPixelBitDepth == 8) {
                    int nGrayProcess = 2;
                    nError = AmpLibAPI.ampGrayProcesses(ref m_pWorkImage, ref nGrayProcess);
                }
                nStatus = nError;
                m_bImageIsLoaded = true;
            } else if (nStatus == (int)AmpLibAPI.ampStatus.e_ampInvalidArgument) {
                throw (new Exception("LoadBlankImage: invalid argument"));
            } 

            return nStatus;
        }

        /// <summary>
        /// 
        /// Loads symbol image from clipboard into working image buffer
        /// 
        /// </summary>
        /// <param name="hWnd">Windows Handle for clipboard</param>
        /// <returns>AmpLib error code</returns>
        /// <remarks>
        /// <p>This service loads symbol contained in Windows clipboard into two-dimensional image</p>
        /// </remarks>
        public int LoadClipboardImage(IntPtr hWnd) {
            int nStatus = 0;

            // Unlike the file loaders, the clipboard and HBITMAP loaders do not create a work
            // image. They fail with e_ampNullPointer when none exists.
            if (m_pWorkImage == IntPtr.Zero) {
                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("LoadClipboardImage: Destination workimage does not exist\r\n");
                }
                nStatus = (int)AmpLibAPI.ampStatus.e_ampNullPointer;
            } else {
                nStatus = AmpLibAPI.ampLoadClipboard(ref m_pWorkImage, ref hWnd);

                if (nStatus == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("LoadClipboardImage: ampLoadClipboard passed.\r\n");
                    }

                    nStatus = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref m_imageWidth, ref m_imageHeight, ref m_imageLeftOffset, ref m_imageTopOffset, ref m_imageMaxWidth, ref m_imageMaxHeight, ref m_nPixelBitDepth);
                    m_bImageIsLoaded = true;
                }
            }
            return nStatus;
        }

        /// <summary>
        /// 
        /// Loads symbol image from HBitmap into working image buffer
        /// 
        /// </summary>
        /// <param name="hBitmap">Windows Handle for bitmap</param>
        /// <param name="nStyle">indicating presence and type of image preprocessing</param>
        /// <param name="nThreshold">Threshold value (0-255) used to select pixels in bilevel image</param>
        /// <returns>AmpLib error code</returns>
        /// <remarks>
        /// <p>This service loads symbol contained in bitmap into two-dimensional image</p>
        /// </remarks>
        public int LoadHBitmapImage(IntPtr hBitmap, int nStyle, int nThreshold) {
            int nStatus = 0;

            if (m_pWorkImage == IntPtr.Zero) {
                if (m_nDebugTraceEnable != 0) {
                    DbgPrint("LoadHBitmapImage: Destination workimage does not exist\r\n");
                }
                nStatus = (int)AmpLibAPI.ampStatus.e_ampNullPointer;
            } else {
                // The trailing zeros are passed straight through to the native loader.
                nStatus = AmpLibAPI.ampLoadDIBSectionHandle(ref m_pWorkImage, ref hBitmap, 0, 0);

                if (nStatus == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                    if (m_nDebugTraceEnable != 0) {
                        DbgPrint("LoadHBitmapImage: ampLoadDIBSectionHandle passed.\r\n");
                    }

                    nStatus = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref m_imageWidth, ref m_imageHeight, ref m_imageLeftOffset, ref m_imageTopOffset, ref m_imageMaxWidth, ref m_imageMaxHeight, ref m_nPixelBitDepth);
                    m_bImageIsLoaded = true;
                }
            }
            return nStatus;
        }

        /// <summary>
        /// 
        /// Loads saved image into working image buffer.
        /// 
        /// </summary>
        /// <param name="byteBuffer">Buffer containing image data</param>
        /// <param name="options">Miscellaneous options for loading</param>
        /// <param name="fileType">Image file type to load</param>
        /// <param name="imageIndex">Index of the image to load</param>
        /// <returns>AmpLib error code</returns>
        /// <remarks><p>This service loads saved image file into two-dimensional image. It is the equivalent to ampLoadImageBuffer.</p></remarks>
        public int LoadImageFromMemory(ref byte[] byteBuffer, string options, string fileType, int imageIndex) {

            // The byte count equals the array length, since SizeOf a byte is 1. An empty array
            // throws on byteBuffer[0] before anything is allocated.
            int nBufferSize = (int)(System.Runtime.InteropServices.Marshal.SizeOf(byteBuffer[0]) * ((long)byteBuffer.Length));
            IntPtr dwBufferAddress = System.Runtime.InteropServices.Marshal.AllocHGlobal(nBufferSize);
            System.Runtime.InteropServices.Marshal.Copy(byteBuffer, 0, dwBufferAddress, byteBuffer.Length);

            // The unmanaged copy lives only for this call. It is freed even if LoadImageBuffer
            // throws.
            int functionReturnValue;
            try {
                functionReturnValue = LoadImageBuffer(dwBufferAddress, options, fileType, imageIndex, nBufferSize);
            } finally {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(dwBufferAddress);
            }

            return functionReturnValue;
        }

        /// <summary>
        /// 
        /// Loads saved image into working image buffer.
        /// 
        /// </summary>
        /// <param name="dwBufferAddress">Address of buffer containing image data</param>
        /// <param name="options">Miscellaneous options for loading</param>
        /// <param name="fileType">Image file type to load</param>
        /// <param name="imageIndex">Index of the image to load</param>
        /// <param name="nBufferSize">Buffer size</param>
        /// <returns>AmpLib error code</returns>
        /// <remarks>
        /// <p>This service loads saved image file into two-dimensional image. 
        /// It is the equivalent to ampLoadImage.</p>
        /// </remarks>
        public int LoadImageBuffer(IntPtr dwBufferAddress, string options, string fileType, int imageIndex, int nBufferSize) {
            int nStatus = 0;
            int nError = 0;
            int nWidth = 0, nHeight = 0, nLeft = 0, nTop = 0, nRight = 0, nBottom = 0, nBitsPerPixel = 0;


            // A zero address or zero size throws rather than returning a status code.
            if ((dwBufferAddress == IntPtr.Zero) | (nBufferSize == 0)) {
                throw (new Exception("ampImage: LoadImageFromMemory - no image loaded."));
            }

            if (m_pWorkImage != IntPtr.Zero) {

                AmpLibAPI.ampFreeImage(ref m_pWorkImage);
                m_pWorkImage = IntPtr.Zero;
            }

            nStatus = CheckWorkImage();
            IntPtr hWorkTemp = default;

            if (nStatus == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                if (m_nDebugTraceEnable != 0) {
                    DbgPrint("LoadImageFromMemory: CheckWorkImage passed.\r\n");
                    if (m_nAutoPrepEnable > 0) {
                        DbgPrint("LoadImageFromMemory: AutoPrep is enabled.\r\n");
                    }
                }

                // The fresh work image's bit depth decides the path. Below 8 bits the buffer loads
                // directly. Otherwise it loads into a gray temporary image first and is then
                // copied into the work image.
                nError = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref nWidth, ref nHeight, ref nLeft, ref nTop, ref nRight, ref nBottom, ref nBitsPerPixel);
                if (nError == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                    m_nPixelBitDepth = nBitsPerPixel;
                }

                if (nBitsPerPixel < 8) {
                    nStatus = AmpLibAPI.ampLoadImageBuffer(ref m_pWorkImage, options, fileType, imageIndex, ref dwBufferAddress, nBufferSize);
                } else {

                    if (m_nDebugTraceEnable != 0) {
                        DbgPrint("LoadImageFromMemory: main workimage is grayscale.\r\n");
                    }
                    int nTempWidth = 0, nTempHeight = 0;
                    nError = AmpLibAPI.ampCreateGrayWorkImage(ref hWorkTemp, ref nTempWidth, ref nTempHeight);
                    // Throwing here leaves the work image empty, and nothing has been allocated
                    // that needs freeing.
                    if (nError != (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                        throw (new Exception("ampImage: LoadImageFromMemory - unable to create temp bilevel image"));
                    }

                    nError = AmpLibAPI.ampLoadImageBuffer(ref hWorkTemp, options, fileType, imageIndex, ref dwBufferAddress, nBufferSize);
                    if (nError == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                        nError = AmpLibAPI.ampCopyImage(ref hWorkTemp, ref m_pWorkImage);
                    }
                    nStatus = nError;
                    AmpLibAPI.ampFreeImage(ref hWorkTemp);
                }

                if (nStatus == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                    if (m_nDebugTraceEnable != 0) {
                        DbgPrint("LoadImageFromMemory: ampLoadImageBuffer passed.\r\n");
                    }
                    nStatus = AmpLibAPI.ampGetImageMetrics(ref m_pWorkImage, ref m_imageWidth, ref m_imageHeight, ref m_imageLeftOffset, ref m_imageTopOffset, ref m_imageMaxWidth, ref m_imageMaxHeight);
                    m_bImageIsLoaded = true;

                } else if (nStatus == (int)AmpLibAPI.ampStatus.e_ampFileNotFound) {
                    throw (new Exception("ampImage: LoadImageFromMemory - file not found."));
                } else if (nStatus == (int)AmpLibAPI.ampStatus.e_ampInvalidArgument) {
                    throw (new Exception("ampImage: LoadImageFromMemory - invalid argument."));
                }
            }

            return nStatus;
        }

        /// <summary>
        /// 
        /// Saves working image buffer
        /// 
        /// </summary>
        /// <param name="filename">String for file name to use for saving</param>
        /// <param name="options">Miscellaneous options for saving</param>
        /// <param name="fileType">Image file type to use to save </param>
        /// <returns>AmpLib error code</returns>
        /// <remarks><p>This service saves the contents of two-dimensional image. </p></remarks>
        public int SaveImage(string filename, string options, string fileType){
            int nStatus = 0;
            IntPtr hWorkConvert = default;
            IntPtr hWorkTemp = default;
            int nIndex = 0;
            int nWidth = 0, nHeight = 0, nLeft = 0, nTop = 0, nRight = 0, nBottom = 0, nBitsPerPixel = 0;
            int nError = 0;
            int nWorkType = 0;
            string lpstrOptions;
            string lpstrFileType;
            lpstrOptions = options;
            lpstrFileType = fileType;

            nStatus = CheckWorkImage();            
            
            if (nStatus == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                if (m_nDebugTraceEnable != 0) {
                    DbgPrint("SaveImage: CheckWorkImage passed.\r\n");
                }

                nError = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref nWidth, ref nHeight, ref nLeft, ref nTop, ref nRight, ref nBottom, ref nBitsPerPixel);
                if (nError == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                    m_nPixelBitDepth = nBitsPerPixel;
                }

                nWorkType = nBitsPerPixel;
                // G4, G32, G31 and TF2 output is treated as bilevel, case-sensitively. A gray
                // source must then be converted before saving.
                if (Operators.CompareString(lpstrFileType, "G4", false) == 0 | Operators.CompareString(lpstrFileType, "G32", false) == 0 | Operators.CompareString(lpstrFileType, "G31", false) == 0 | Operators.CompareString(lpstrFileType, "TF2", false) == 0) {
                    nWorkType = 1;
                }

                if ((nBitsPerPixel >= 8) & (nWorkType == 1)) {

                    if (m_nDebugTraceEnable != 0) {
                        DbgPrint("SaveImage: source image grayscale - destination bilevel\r\n");
                    }
                    int nTempWidth = 0, nTempHeight = 0;

                    nError = AmpLibAPI.ampCreateWorkImage(ref hWorkConvert, ref nTempWidth, ref nTempHeight);
                    if (nError != (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                        throw (new Exception("ampImage: SaveImage - unable to create temp bilevel image"));
                    }
                    nTempHeight = 0;
                    nTempWidth = 0;
                    // The width and height references are passed in swapped order. Both are zero,
                    // so the call receives the same values either way.
                    nError = AmpLibAPI.ampCreateGrayWorkImage(ref hWorkTemp, ref nTempHeight, ref nTempWidth);
                    if (nError != (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                        AmpLibAPI.ampFreeImage(ref hWorkConvert);
                        throw (new Exception("ampImage: SaveImage - unable to create temp grayscale image"));
                    }

                    nError = AmpLibAPI.ampCopyImage(ref m_pWorkImage, ref hWorkTemp);
                    if (nError == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                        // Gray process 7 is run on the gray copy before conversion. The source
                        // image itself is never modified by the save.
                        nTempWidth = 7;
                        nError = AmpLibAPI.ampGreyImageProcess(ref hWorkTemp, ref nTempWidth);
                        if (nError == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                            nTempWidth=0;
                            nTempHeight=0;
                            nError = AmpLibAPI.ampConvertImage(ref hWorkTemp, ref hWorkConvert, ref nTempWidth, ref nTempHeight);
                            if (nError == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                                nError = AmpLibAPI.ampForceToChangePoint(hWorkConvert);
                            }
                            if (nError == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                                nTempHeight = 0;
                                nError = AmpLibAPI.ampSaveImage(ref hWorkConvert, ref filename, ref lpstrOptions, ref lpstrFileType, ref nTempHeight);
                            }
                        }
                    }

                    nStatus = nError;

                    AmpLibAPI.ampFreeImage(ref hWorkTemp);
                    // Both temporaries are freed whichever step failed. Only the creation failures
                    // above throw early.
                    AmpLibAPI.ampFreeImage(ref hWorkConvert);
                } else {
                    nIndex = 0;
                    nStatus = AmpLibAPI.ampSaveImage(ref m_pWorkImage, ref filename, ref lpstrOptions, ref lpstrFileType, ref nIndex);
                }

                if (nStatus == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                    if (m_nDebugTraceEnable != 0) {
                        DbgPrint("SaveImage: ampSaveImage passed.\r\n");
                    }
                } else if (nStatus == (int)AmpLibAPI.ampStatus.e_ampFileNotFound) {
                    throw (new Exception("SaveImage: file not found"));
                } else if (nStatus == (int)AmpLibAPI.ampStatus.e_ampInvalidArgument | nStatus == (int)AmpLibAPI.ampStatus.e_ampInvalidImageFormat) {
                    throw (new Exception("SaveImage: invalid argument"));
                }
            }
            return nStatus;
        }

        /// <summary>
        /// 
        /// Saves working image buffer adding the ability to Save research image for flatbed
        /// 
        /// </summary>
        /// <param name="filename">String for file name to use for saving</param>
        /// <param name="options">Miscellaneous options for saving</param>
        /// <param name="fileType">Image file type to use to save </param>
        /// <param name="nNoAscii">Option passed through to the save service</param>
        /// <returns>AmpLib error code</returns>
        /// <remarks><p>This service saves the contents of two-dimensional image. </p></remarks>
        public int SaveImageEx(string filename, string options, string fileType, int nNoAscii) {
            int nStatus = 0;

            nStatus = CheckWorkImage();

            if (nStatus == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                if (m_nDebugTraceEnable != 0) {
                    DbgPrint("SaveImageEx: CheckWorkImage passed.\r\n");
                }

                // The image index is passed as a literal 0, so this always saves the first image.
                nStatus = AmpLibAPI.ampSaveImageEx(ref m_pWorkImage, filename, options, fileType, 0, nNoAscii); //unlike elsewhere here, we want a int, not a pointer or reference to / of the value

                if (nStatus == (int)AmpLibAPI.ampStatus.e_ampSuccess) {
                    if (m_nDebugTraceEnable != 0) {
                        DbgPrint("SaveImageEx: ampSaveImage passed.\r\n");
                    }
                } 
                else if (nStatus == (int)AmpLibAPI.ampStatus.e_ampFileNotFound) {
                    throw (new Exception("SaveImageEx: file not found"));
                } 
                else if (nStatus == (int)AmpLibAPI.ampStatus.e_ampInvalidArgument | nStatus == (int)AmpLibAPI.ampStatus.e_ampInvalidImageFormat) {
                    throw (new Exception("SaveImageEx: invalid argument"));
                }
            }

            return nStatus;
        }
    }
}
