/*
 * Wraps native AMP library calls that prepare an image into a buffer, and one that reads a MICR
 * line with auto-redaction. The three prepare methods share one path. Each picks the source handle
 * from the work image (-1) or slot 0 to 9 of m_pImageArray, reads its pixel depth, and creates a
 * destination image of matching kind. It then runs the native prep and settles ownership, so the
 * work image or the slot holds the result and any replaced image is freed. ReadAutoRedact reads
 * the current work image and leaves the redaction result in m_RedactResult, which the GetRedact
 * methods copy out, so it must run before them. The prepare methods throw for buffer numbers
 * outside -1 to 9 or unreadable metrics; all methods trace through DbgPrint when
 * m_nDebugTraceEnable is nonzero.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace AmpLibNetClasses
{
    public partial class AmpLibNet
    {

        #region "Public Methods"

        #region "Image'ing Methods"

        /// <summary>
        /// Prepares a MICR horizontal image for MICR recognition
        /// </summary>
        /// <param name="nSourceBuffer">input buffer (-1 or 0-9)</param> 
        /// <param name="nDestinationBuffer">output buffer (-1 or 0-9)</param> 
        /// <param name="nBlackEdges">flag to black of edges of image</param> 
        /// <param name="nRotate">rotation direction</param> 
        /// <param name="nResolution">image resolution of input buffer</param> 
        /// <param name="pdblSkewDetected">redturns skew in terms of degrees</param> 
        /// <returns>zero = success or AMP errror code</returns> 
        public int PrepareMICRImage(int nSourceBuffer, int nDestinationBuffer, int nBlackEdges, int nRotate, int nResolution, ref double pdblSkewDetected)
        {
            // hPixelDepth is the only metric read back from ampGetGrayImageMetrics; the other
            // outputs are filled and ignored. l1, l2 and l3 are zeroed scratch values handed by
            // reference to whichever create call runs.
            int status = default, hImgType = default, hW = default, hH = default, hSize = default, hBitHPixel = default, hBitVPixel = default;
            int hPixelDepth = default, l1 = default, l2 = default, l3 = default;
            // Both handles start at zero; lpDestinationImage is later set either by a create call
            // or from the slot's current entry.
            IntPtr lpSourceImage = (IntPtr)0;
            IntPtr lpDestinationImage = (IntPtr)0;
            double dblSkewDetected = 0;
            // prepMicr carries the caller's edge, resolution and rotate values into ampPrepMicr
            // and brings the measured skew back in SkewDetected.
            AmpLibAPI.ampPrepInfo prepMicr = default;
            string strTest;

            // Any nonzero m_nDebugTraceEnable turns on the trace output used throughout these
            // methods.
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("You have called PrepareMICRImage!" + "\r\n");
            }

            // A work image must exist even when the source is a numbered slot; without one the
            // status is AMPERR_NULLIMAGE, no prep runs and the returned skew is 0.
            if (m_pWorkImage == (IntPtr)0)
            {
                status = AmpLibAPI.AMPERR_NULLIMAGE;
            }
            else
            {
                status = 0;
                // Clearing the struct first leaves every field not set below at zero when the
                // native prep reads it.
                prepMicr.ZeroMemory();
                prepMicr.BlackEdges = nBlackEdges;
                prepMicr.Resolution = nResolution;
                prepMicr.Rotate = nRotate; 
                prepMicr.SkewDetected = 0;

                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("      Input Buffer image: " + nSourceBuffer + " " + "\r\n");
                    DbgPrint("      Output Buffer image: " + nDestinationBuffer + " " + "\r\n");
                }

                // -1 selects the current work image and 0 to 9 select an entry of m_pImageArray;
                // the slot handle is used as it stands.
                if (nSourceBuffer == -1)
                {
                    lpSourceImage = m_pWorkImage;
                }
                else if ((nSourceBuffer >= 0) & (nSourceBuffer <= 9))
                {
                    lpSourceImage = m_pImageArray[nSourceBuffer];
                }
                else
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Error - Illegal source input buffer. " + "\r\n");
                    }
                    // Any other value, such as 10 or -2, throws before any image is created or
                    // freed.
                    throw new Exception("ampImage: PrepareMICRImage - illegal source input buffer.");
                }

                // The pixel depth from this call decides which kind of destination image is
                // created below.
                status = AmpLibAPI.ampGetGrayImageMetrics(ref lpSourceImage, ref hImgType, ref hW, ref hH, ref hSize, ref hBitHPixel, ref hBitVPixel, ref hPixelDepth);
                if (status != AmpLibAPI.AMPERR_NONE)
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Error - unable to determine pixel depth of the source image. " + "\r\n");
                    }
                    throw new Exception("ampImage: PrepareMICRImage - source input buffer of unknown pixel depth.");
                }

                // Destination -1 means a fresh image that becomes the new work image only if the
                // prep succeeds, as settled at the end of the method.
                if (nDestinationBuffer == -1)
                {
                    // Depth 1 gets a bilevel work image, any other depth up to 8 a gray one, and
                    // anything above 8 a color one; a depth of 24 would take the color branch.
                    if (hPixelDepth == 1)
                    {
                        l1 = 0;
                        l2 = 0;
                        status = AmpLibAPI.ampCreateWorkImage(ref lpDestinationImage, ref l1, ref l2);                    
                    }
                    else if (hPixelDepth <= 8)
                    {
                        l2 = 0;
                        l1 = 0;
                        status = AmpLibAPI.ampCreateGrayWorkImage(ref lpDestinationImage, ref l2, ref l1);                    
                    }
                    else
                    {
                        l1 = 0;
                        l2 = 0;
                        l3 = 0;
                        status = AmpLibAPI.ampCreateColorWorkImage(ref lpDestinationImage, ref l1, ref l2, ref l3);
                    }
                }
                else if ((nDestinationBuffer >= 0) & (nDestinationBuffer <= 9))
                {
                    // A numbered slot that is already occupied, and is not the source, is freed and cleared first, so the
                    // slot never keeps a dangling handle. If the free fails, the slot stays empty
                    // and no new image is created.
                    lpDestinationImage = m_pImageArray[nDestinationBuffer];
                    if ((lpDestinationImage != (IntPtr)0) & (nSourceBuffer != nDestinationBuffer))
                    {
                        status = AmpLibAPI.ampFreeImage(ref lpDestinationImage);
                        m_pImageArray[nDestinationBuffer] = (IntPtr)0;
                        // The free's status becomes the method status, so a failed free also skips
                        // the prep below and that error code is returned.
                        if (status == AmpLibAPI.AMPERR_NONE)
                        {
                            if (hPixelDepth == 1)
                            {
                                l3 = 0;
                                l2 = 0;
                                status = AmpLibAPI.ampCreateWorkImage(ref lpDestinationImage, ref l3, ref l2);
                            }
                            else if (hPixelDepth <= 8)
                            {
                                l2 = 0;
                                l3 = 0;
                                status = AmpLibAPI.ampCreateGrayWorkImage(ref lpDestinationImage, ref l2, ref l3);
                            }
                            else
                            {
                                l3 = 0;
                                l2 = 0;
                                l1 = 0;
                                status = AmpLibAPI.ampCreateColorWorkImage(ref lpDestinationImage, ref l3, ref l2, ref l1);
                            }
                            if (status == AmpLibAPI.AMPERR_NONE)
                            {
                                m_pImageArray[nDestinationBuffer] = lpDestinationImage;
                            }
                        }                    
                    }
                    else
                    {
                        // Reached when the slot is empty or when source and destination are the
                        // same slot. With both set to 3 and slot 3 holding image A, a new image B
                        // is created and stored in slot 3 while lpSourceImage still points at A,
                        // which is freed after the prep.
                        if (hPixelDepth == 1)
                        {
                            l1 = 0;
                            l2 = 0;
                            status = AmpLibAPI.ampCreateWorkImage(ref lpDestinationImage, ref l1, ref l2);
                        }
                        else if (hPixelDepth <= 8)
                        {
                            l2 = 0;
                            l1 = 0;
                            status = AmpLibAPI.ampCreateGrayWorkImage(ref lpDestinationImage, ref l2, ref l1);
                        }
                        else
                        {
                            l1 = 0;
                            l2 = 0;
                            l3 = 0;
                            status = AmpLibAPI.ampCreateColorWorkImage(ref lpDestinationImage, ref l1, ref l2, ref l3);
                        }
                        if (status == AmpLibAPI.AMPERR_NONE)
                        {
                            m_pImageArray[nDestinationBuffer] = lpDestinationImage;
                        }
                    }
                }
                else
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Error - Illegal output buffer. " + "\r\n");
                    }
                    // This throw comes after the source metrics were read but before any
                    // destination image has been created.
                    throw new Exception("ampImage: PrepareMICRImage - illegal output buffer.");
                }

                // The prep runs for destination -1 whatever the create status, and for a numbered
                // slot only when the free and create steps succeeded.
                if ((nDestinationBuffer == -1) | (status == AmpLibAPI.AMPERR_NONE))
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        strTest = "      Input workimage: " + lpSourceImage + " " + "\r\n";
                        DbgPrint(strTest);
                        strTest = "      Output workimage: " + lpDestinationImage + " " + "\r\n";
                        DbgPrint(strTest);                
                        DbgPrint("      Input nBlackEdges: " + prepMicr.BlackEdges + " " + "\r\n");
                        DbgPrint("      Input nResolution: " + prepMicr.Resolution + " " + "\r\n");
                        DbgPrint("      Input nRotate: " + prepMicr.Rotate + " " + "\r\n");
                    }

                    // ampPrepMicr reads the source, writes the destination and fills
                    // prepMicr.SkewDetected; its status replaces the earlier one.
                    status = AmpLibAPI.ampPrepMicr(ref lpSourceImage, ref lpDestinationImage, ref prepMicr);
                    // In the same-slot case lpSourceImage is the old image the slot no longer
                    // holds, so it is freed here once the prep has read it.
                    if ((nSourceBuffer == nDestinationBuffer) & (nDestinationBuffer != -1))
                    {
                        AmpLibAPI.ampFreeImage(ref lpSourceImage);
                    }
                }
            }

            // Success with destination -1 swaps the result in. The old work image, which is also
            // the source when nSourceBuffer is -1, is freed only now, after the prep has read it.
            if (status == AmpLibAPI.AMPERR_NONE)
            {
                dblSkewDetected = prepMicr.SkewDetected;
                if (nDestinationBuffer == -1)
                {
                    AmpLibAPI.ampFreeImage(ref m_pWorkImage);

                    m_pWorkImage = lpDestinationImage;
                }
            }
            else
            {
                // On failure a fresh destination image is freed so the work image stays as it was;
                // a numbered slot keeps the image created for it, and in the same-slot case the
                // old image was already freed.
                if (nDestinationBuffer == -1)
                {
                    AmpLibAPI.ampFreeImage(ref lpDestinationImage);
                }
            }
            
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("Post PrepareMICRImage Parameters" + "\r\n");
                DbgPrint("      Status = " + status + "\r\n");
                DbgPrint("      SkewDetected = " + dblSkewDetected + "\r\n");                
            }

            // The skew is copied out only on success; every other outcome returns 0.
            pdblSkewDetected = dblSkewDetected;
            return status;
        }

        /// <summary>
        /// Performantis edge finder prep for digital check images. This method preps an image for use with 
        /// EdgeFindBinary or EdgeFindGrayari-theoretic edge finders by enchancing edges and binarizing. This method can also be 
        /// used as a stand-alone method where a grayscale or bitonal image is readied for further image analysis without the finding edges portion 
        /// of the process. The method returns the spatial ROI coordinates for each type of image it processes. These coordinates can be used for multiple 
        /// other image processing aspects.
        /// </summary>
        /// <param name="nSourceBuffer">Source buffer. Can be -1 to use the current buffer or 0-9 for source preps</param>
        /// <param name="nDestinationBuffer">Dest buffer. Can be -1 to use the current buffer or 0-9 for dest. preps</param>
        /// <param name="nImageType">Image type flag. Indicates what type of image is being prepped. Otherwise declared as check or Non-check image</param>
        /// <param name="nBlackEdges">Black edge flag. Post edge find blackens the outside edges of the image</param>
        /// <param name="nRotate">Image Rotate. For computation speed the image can be rotated before processing</param>
        /// <param name="nResolution">Image res. This value sets the expect resolution of the input image. Internally the value will be used for set further attributes in the prep</param>
        /// <param name="pnFoundGlyphCount">Number of glyphs found in the image. Closing edges may creat false glyphs</param>
        /// <param name="pnGlyphX">Left X coordinate of the ROI of the strongest glyph found</param>
        /// <param name="pnGlyphY">Top Y coordinate of the ROI of the strongest glyph found</param>
        /// <param name="pnGlyphDX">Right X coordinate of the ROI of the strongest glyph found</param>
        /// <param name="pnGlyphDY">Bottom Y coordinate of the ROI of the strongest glyph found</param>
        /// <returns>Status code of the command</returns>
        public int PrepareImage(int nSourceBuffer, int nDestinationBuffer, int nImageType, int nBlackEdges, int nRotate, int nResolution, ref int pnFoundGlyphCount, ref int pnGlyphX, ref int pnGlyphY, ref int pnGlyphDX, ref int pnGlyphDY)
        {
            int status = default, hImgType = default, hW = default, hH = default, hSize = default, hBitHPixel = default, hBitVPixel = default;
            int hPixelDepth = default, l1 = default, l2 = default, l3 = default;
            IntPtr lpSourceImage = (IntPtr)0;
            IntPtr lpDestinationImage = (IntPtr)0;
            // Unlike PrepareMICRImage, the prep settings are filled in before the work-image
            // check, from the caller's black-edge, resolution and rotate values.
            AmpLibAPI.ampPrepInfo ampPrepEdge = default;
            // All eight corner values start at 0 and are filled by ampSobelEdgePrepEx; the quad is
            // only shown in the trace and is not returned to the caller.
            AmpLibAPI.ampQUAD gVirtualCoord = default;
            // nMinDx, nMinDy, nMinGlyphs and nTypeGlyphs stay 0 and are passed as they are to the
            // native call. The glyph results start at 0, so a skipped prep returns zeros.
            int nFoundGlyphCount = 0, nMinDx = 0, nMinDy = 0, nMinGlyphs = 0, nTypeGlyphs = 0, nGlyphX = 0, nGlyphY = 0, nGlyphDX = 0, nGlyphDY = 0;
            // The four strength values are received from the native call but not passed back to
            // the caller.
            int nStrengthLeftOut = 0, nStrengthRightOut = 0, nStrengthTopOut = 0, nStrengthBottomOut = 0;

            ampPrepEdge.ZeroMemory();
            ampPrepEdge.BlackEdges = nBlackEdges;
            ampPrepEdge.Resolution = nResolution;
            ampPrepEdge.Rotate = nRotate;
            ampPrepEdge.SkewDetected = 0;

            gVirtualCoord.llcX = 0;
            gVirtualCoord.llcY = 0;
            gVirtualCoord.lrcX = 0;
            gVirtualCoord.lrcY = 0;
            gVirtualCoord.ulcX = 0;
            gVirtualCoord.ulcY = 0;
            gVirtualCoord.urcX = 0;
            gVirtualCoord.urcY = 0;

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("You have called PrepareImage!" + "\r\n");
            }

            // Without a work image the status is AMPERR_NULLIMAGE and every glyph output is
            // returned as 0.
            if (m_pWorkImage == (IntPtr)0)
            {
                status = AmpLibAPI.AMPERR_NULLIMAGE;
            }
            else
            {
                status = 0;
                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("      Input Buffer image: " + nSourceBuffer + " " + "\r\n");
                    DbgPrint("      Output Buffer image: " + nDestinationBuffer + " " + "\r\n");
                }

                if (nSourceBuffer == -1)
                {
                    lpSourceImage = m_pWorkImage;
                }
                else if ((nSourceBuffer >= 0) & (nSourceBuffer <= 9))
                {
                    lpSourceImage = m_pImageArray[nSourceBuffer];
                }
                else
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Error - Illegal source input buffer. " + "\r\n");
                    }
                    throw new Exception("ampImage: PrepareImage - illegal source input buffer.");
                }

                status = AmpLibAPI.ampGetGrayImageMetrics(ref lpSourceImage, ref hImgType, ref hW, ref hH, ref hSize, ref hBitHPixel, ref hBitVPixel, ref hPixelDepth);
                if (status != AmpLibAPI.AMPERR_NONE)
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Error - unable to determine pixel depth of the source image. " + "\r\n");
                    }
                    throw new Exception("ampImage: PrepareImage - source input buffer of unknown pixel depth.");
                }
                // Unlike PrepareMICRImage, bilevel input is refused: any depth below 8, such as 1,
                // throws before a destination is created.
                if (hPixelDepth < 8)
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Error - bilevel image used as input. " + "\r\n");
                    }
                    throw new Exception("ampImage: PrepareImage - source input buffer is bilevel and not grayscale.");
                }

                if (nDestinationBuffer == -1)
                {
                    // Depth exactly 8 gets a gray destination; any depth above 8 gets a color one.
                    if (hPixelDepth == 8)
                    {
                        l1 = 0;
                        l2 = 0;
                        status = AmpLibAPI.ampCreateGrayWorkImage(ref lpDestinationImage, ref l1, ref l2);
                    }
                    else
                    {
                        l2 = 0;
                        l1 = 0;
                        l3 = 0;
                        status = AmpLibAPI.ampCreateColorWorkImage(ref lpDestinationImage, ref l2, ref l1, ref l3);
                    }
                }
                else if ((nDestinationBuffer >= 0) & (nDestinationBuffer <= 9))
                {
                    lpDestinationImage = m_pImageArray[nDestinationBuffer];
                    // Same slot handling as PrepareMICRImage: an occupied slot other than the
                    // source is freed and emptied first, and a failed free or create leaves a
                    // nonzero status that skips the prep.
                    if ((lpDestinationImage != (IntPtr)0) & (nSourceBuffer != nDestinationBuffer))
                    {
                        status = AmpLibAPI.ampFreeImage(ref lpDestinationImage);
                        m_pImageArray[nDestinationBuffer] = (IntPtr)0;
                        if (status == AmpLibAPI.AMPERR_NONE)
                        {
                            if (hPixelDepth == 8)
                            {
                                l3 = 0;
                                l1 = 0;
                                status = AmpLibAPI.ampCreateGrayWorkImage(ref lpDestinationImage, ref l3, ref l1);
                            }
                            else
                            {
                                l1 = 0;
                                l3 = 0;
                                l2 = 0;
                                status = AmpLibAPI.ampCreateColorWorkImage(ref lpDestinationImage, ref l1, ref l3, ref l2);
                            }
                            if (status == AmpLibAPI.AMPERR_NONE)
                            {
                                m_pImageArray[nDestinationBuffer] = lpDestinationImage;
                            }
                        }                    
                    }
                    else
                    {
                        // In the same-slot case, such as slot 4 to slot 4, the new image takes the
                        // slot here and the old one, still in lpSourceImage, is freed after the
                        // prep.
                        if (hPixelDepth == 8)
                        {
                            l2 = 0;
                            l3 = 0;
                            status = AmpLibAPI.ampCreateGrayWorkImage(ref lpDestinationImage, ref l2, ref l3);
                        }
                        else
                        {
                            l3 = 0;
                            l2 = 0;
                            l1 = 0;
                            status = AmpLibAPI.ampCreateColorWorkImage(ref lpDestinationImage, ref l3, ref l2, ref l1);
                        }
                        if (status == AmpLibAPI.AMPERR_NONE)
                        {
                            m_pImageArray[nDestinationBuffer] = lpDestinationImage;
                        }
                    }
                }
                else
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Error - Illegal output buffer. " + "\r\n");
                    }
                    throw new Exception("ampImage: PrepareImage - illegal output buffer.");
                }

                // The prep runs for destination -1 whatever the create status, and for a numbered
                // slot only when its setup returned no error.
                if ((nDestinationBuffer == -1) | (status == AmpLibAPI.AMPERR_NONE))
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Input workimage: " + lpSourceImage + " " + "\r\n");
                        DbgPrint("      Output workimage: " + lpDestinationImage + " " + "\r\n");
                        DbgPrint("      Input nImageType: " + nImageType + " " + "\r\n");
                        DbgPrint("      Input nBlackEdges: " + ampPrepEdge.BlackEdges + " " + "\r\n");
                        DbgPrint("      Input nRotate: " + ampPrepEdge.Rotate + " " + "\r\n");
                        DbgPrint("      Input nResolution: " + ampPrepEdge.Resolution + " " + "\r\n");
                    }

                    // The native call fills the glyph count, the strongest glyph's box, the four
                    // strengths and gVirtualCoord; its status replaces the earlier one.
                    status = AmpLibAPI.ampSobelEdgePrepEx(ref lpSourceImage, ref lpDestinationImage, ref ampPrepEdge, nImageType, ref gVirtualCoord, nMinDx, nMinDy, nMinGlyphs, nTypeGlyphs, ref nFoundGlyphCount, ref nGlyphX, ref nGlyphY, ref nGlyphDX, ref nGlyphDY, ref nStrengthLeftOut, ref nStrengthRightOut, ref nStrengthTopOut, ref nStrengthBottomOut);
                    // Frees the replaced image in the same-slot case, only after the prep has read
                    // from it.
                    if ((nSourceBuffer == nDestinationBuffer) & (nDestinationBuffer != -1))
                    {
                        AmpLibAPI.ampFreeImage(ref lpSourceImage);
                    }
                }
            }

            // On success with destination -1 the old work image is freed and replaced by the
            // result; on failure the fresh destination is freed instead.
            if (status == AmpLibAPI.AMPERR_NONE)
            {                
                if (nDestinationBuffer == -1)
                {
                    AmpLibAPI.ampFreeImage(ref m_pWorkImage);

                    m_pWorkImage = lpDestinationImage;
                }
            }
            else
            {
                if (nDestinationBuffer == -1)
                {
                    AmpLibAPI.ampFreeImage(ref lpDestinationImage);
                }
            }
            
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("Post PrepareImage Parameters" + "\r\n");
                DbgPrint("      Status = " + status + "\r\n");
                DbgPrint("      nFoundGlyphCount = " + nFoundGlyphCount + "\r\n");
                DbgPrint("      nGlyphX = " + nGlyphX + "\r\n");
                DbgPrint("      nGlyphY = " + nGlyphY + "\r\n");
                DbgPrint("      nGlyphDX = " + nGlyphDX + "\r\n");
                DbgPrint("      nGlyphDY = " + nGlyphDY + "\r\n");
                DbgPrint("      ULCX = " + gVirtualCoord.ulcX + "\r\n");
                DbgPrint("      ULCY = " + gVirtualCoord.ulcY + "\r\n");
                DbgPrint("      URCX = " + gVirtualCoord.urcX + "\r\n");
                DbgPrint("      URCY = " + gVirtualCoord.urcY + "\r\n");
                DbgPrint("      LLCX = " + gVirtualCoord.llcX + "\r\n");
                DbgPrint("      LLCY = " + gVirtualCoord.llcY + "\r\n");
                DbgPrint("      LRCX = " + gVirtualCoord.lrcX + "\r\n");
                DbgPrint("      LRCY = " + gVirtualCoord.lrcY + "\r\n");
            }

            // The glyph values are copied out whatever the status, so after a failed prep they
            // hold what the native call left in them, or 0 if it never ran.
            pnFoundGlyphCount = nFoundGlyphCount;
            pnGlyphX = nGlyphX;
            pnGlyphY = nGlyphY;
            pnGlyphDX = nGlyphDX;
            pnGlyphDY = nGlyphDY;
            return status;
        }

        /// <summary>
        /// Prepares a questionmark to determine if call back required on deposited image
        /// </summary>
        /// <param name="nSourceBuffer">Source buffer for image to be identified</param>
        /// <param name="nDestinationBuffer">Destination buffer for the prepared image (-1 or 0-9)</param>
        /// <param name="nMinDx">The number of horizontal pixels of glyphs that are strong enought to return a value</param>
        /// <param name="nMinDy">The number of verticle pixels of glyphs that are strong enought to return a value</param>
        /// <param name="pnFoundGlyphs">count of glyphs found</param>
        /// <param name="pnGlyphX">Leftmost pixel point X of strongest external glyph</param>
        /// <param name="pnGlyphY">Topmost pixel point Y of strongest external glyph</param>
        /// <param name="pnGlyphDX">Rightmost pixel point X of strongest external glyph</param>
        /// <param name="pnGlyphDY">Bottom pixel point Y of strongest external glyph</param>
        /// <param name="pnStrengthLeftOut">strength of left glyph found</param>
        /// <param name="pnStrengthRightOut">strength of right glyph found</param>
        /// <param name="pnStrengthTopOut">strength of top glyph found</param>
        /// <param name="pnStrengthBottomOut">strength of bottom glyph found</param>
        /// <returns>status code for the command</returns>
        /// <remarks>This looks for ? marks to be able to identify non-check images to ignore</remarks>
        public int PrepareCouponImage(int nSourceBuffer, int nDestinationBuffer, ref AmpLibAPI.ampPrepInfo PrepInfo, int nImageType, ref AmpLibAPI.ampQUAD pVirtualCoord, int nMinDx, int nMinDy, int nMinGlyphs, int nTypeGlyphs, ref int pnFoundGlyphs, ref int pnGlyphX, ref int pnGlyphY, ref int pnGlyphDX, ref int pnGlyphDY, ref int pnStrengthLeftOut, ref int pnStrengthRightOut, ref int pnStrengthTopOut, ref int pnStrengthBottomOut)
        {
            int status = default, hImgType = default, hW = default, hH = default, hSize = default, hBitHPixel = default, hBitVPixel = default;
            int hPixelDepth = default, l1 = default, l2 = default, l3 = default;
            IntPtr lpSourceImage = (IntPtr)0;
            IntPtr lpDestinationImage = (IntPtr)0;

            // All outputs are zeroed before any check. Because they are ref parameters, the caller
            // sees zeros after an early AMPERR_NULLIMAGE return or a throw.
            pVirtualCoord.llcX = 0;
            pVirtualCoord.llcY = 0;
            pVirtualCoord.lrcX = 0;
            pVirtualCoord.lrcY = 0;
            pVirtualCoord.ulcX = 0;
            pVirtualCoord.ulcY = 0;
            pVirtualCoord.urcX = 0;
            pVirtualCoord.urcY = 0;

            pnFoundGlyphs = 0;
            pnGlyphX = 0;
            pnGlyphY = 0;
            pnGlyphDX = 0;
            pnGlyphDY = 0;
            pnStrengthLeftOut = 0;
            pnStrengthRightOut = 0;
            pnStrengthTopOut = 0;
            pnStrengthBottomOut = 0;

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("You have called PrepareCouponImage!" + "\r\n");
            }

            // Returns AMPERR_NULLIMAGE without using PrepInfo when no work image exists.
            if (m_pWorkImage == (IntPtr)0)
            {
                status = AmpLibAPI.AMPERR_NULLIMAGE;
            }
            else
            {
                status = 0;
                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("      Input Buffer image: " + nSourceBuffer + " " + "\r\n");
                    DbgPrint("      Output Buffer image: " + nDestinationBuffer + " " + "\r\n");
                }

                if (nSourceBuffer == -1)
                {
                    lpSourceImage = m_pWorkImage;
                }
                else if ((nSourceBuffer >= 0) & (nSourceBuffer <= 9))
                {
                    lpSourceImage = m_pImageArray[nSourceBuffer];
                }
                else
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Error - Illegal source input buffer. " + "\r\n");
                    }
                    throw new Exception("ampImage: PrepareCouponImage - illegal source input buffer.");
                }

                status = AmpLibAPI.ampGetGrayImageMetrics(ref lpSourceImage, ref hImgType, ref hW, ref hH, ref hSize, ref hBitHPixel, ref hBitVPixel, ref hPixelDepth);
                if (status != AmpLibAPI.AMPERR_NONE)
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Error - unable to determine pixel depth of the source image. " + "\r\n");
                    }
                    throw new Exception("ampImage: PrepareCouponImage - source input buffer of unknown pixel depth.");
                }

                // Bilevel sources are refused here just as in PrepareImage.
                if (hPixelDepth < 8)
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Error - bilevel image used as input. " + "\r\n");
                    }
                    throw new Exception("ampImage: PrepareCouponImage - source input buffer is bilevel and not grayscale.");
                }

                if (nDestinationBuffer == -1)
                {
                    if (hPixelDepth == 8)
                    {
                        l1 = 0;
                        l2 = 0;
                        status = AmpLibAPI.ampCreateGrayWorkImage(ref lpDestinationImage, ref l1, ref l2);
                    }
                    else
                    {
                        l2 = 0;
                        l1 = 0;
                        l3 = 0;
                        status = AmpLibAPI.ampCreateColorWorkImage(ref lpDestinationImage, ref l2, ref l1, ref l3);
                    }
                }
                else if ((nDestinationBuffer >= 0) & (nDestinationBuffer <= 9))
                {
                    lpDestinationImage = m_pImageArray[nDestinationBuffer];
                    // An occupied slot other than the source is freed and emptied before a new
                    // image is created; a failed free or create skips the prep.
                    if ((lpDestinationImage != (IntPtr)0) & (nSourceBuffer != nDestinationBuffer))
                    {
                        status = AmpLibAPI.ampFreeImage(ref lpDestinationImage);
                        m_pImageArray[nDestinationBuffer] = (IntPtr)0;
                        if (status == AmpLibAPI.AMPERR_NONE)
                        {
                            if (hPixelDepth == 8)
                            {
                                l3 = 0;
                                l2 = 0;
                                status = AmpLibAPI.ampCreateGrayWorkImage(ref lpDestinationImage, ref l3, ref l2);
                            }
                            else
                            {
                                l2 = 0;
                                l3 = 0;
                                l1 = 0;
                                status = AmpLibAPI.ampCreateColorWorkImage(ref lpDestinationImage, ref l2, ref l3, ref l1);
                            }
                            if (status == AmpLibAPI.AMPERR_NONE)
                            {
                                m_pImageArray[nDestinationBuffer] = lpDestinationImage;
                            }
                        }
                    }
                    else
                    {
                        // An empty slot, or the same-slot case, gets a new image here; in the
                        // same-slot case the old handle stays in lpSourceImage until after the
                        // prep.
                        if (hPixelDepth == 8)
                        {
                            l3 = 0;
                            l1 = 0;
                            status = AmpLibAPI.ampCreateGrayWorkImage(ref lpDestinationImage, ref l3, ref l1);
                        }
                        else
                        {
                            l2 = 0;
                            l1 = 0;
                            l3 = 0;
                            status = AmpLibAPI.ampCreateColorWorkImage(ref lpDestinationImage, ref l2, ref l1, ref l3);
                        }
                        if (status == AmpLibAPI.AMPERR_NONE)
                        {
                            m_pImageArray[nDestinationBuffer] = lpDestinationImage;
                        }
                    }
                }
                else
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Error - Illegal output buffer. " + "\r\n");
                    }
                    throw new Exception("ampImage: PrepareCouponImage - illegal output buffer.");
                }

                // The prep runs for destination -1 whatever the create status, and for a numbered
                // slot only when its setup returned no error.
                if ((nDestinationBuffer == -1) | (status == AmpLibAPI.AMPERR_NONE))
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Input workimage: " + lpSourceImage + " " + "\r\n");
                        DbgPrint("      Output workimage: " + lpDestinationImage + " " + "\r\n");
                        DbgPrint("      Input nImageType: " + nImageType + " " + "\r\n");
                        DbgPrint("      Input nBlackEdges: " + PrepInfo.BlackEdges + " " + "\r\n");
                        DbgPrint("      Input nRotate: " + PrepInfo.Rotate + " " + "\r\n");
                        DbgPrint("      Input nResolution: " + PrepInfo.Resolution + " " + "\r\n");
                        DbgPrint("      Input nMinDx: " + nMinDx + " " + "\r\n");
                        DbgPrint("      Input nMinDy: " + nMinDy + " " + "\r\n");
                        DbgPrint("      Input nMinGlyphs: " + nMinGlyphs + " " + "\r\n");
                    }

                    // Unlike PrepareImage, the caller's PrepInfo, minimum sizes, glyph count and
                    // type are passed straight through. The native call writes directly into the
                    // caller's ref outputs and pVirtualCoord.
                    status = AmpLibAPI.ampSobelEdgePrepEx(ref lpSourceImage, ref lpDestinationImage, ref PrepInfo, nImageType, ref pVirtualCoord, nMinDx, nMinDy, nMinGlyphs, nTypeGlyphs, ref pnFoundGlyphs, ref pnGlyphX, ref pnGlyphY, ref pnGlyphDX, ref pnGlyphDY, ref pnStrengthLeftOut, ref pnStrengthRightOut, ref pnStrengthTopOut, ref pnStrengthBottomOut);
                    // The replaced image of a same-slot call is freed only after the prep has read
                    // it.
                    if ((nSourceBuffer == nDestinationBuffer) & (nDestinationBuffer != -1))
                    {
                        AmpLibAPI.ampFreeImage(ref lpSourceImage);
                    }
                }
            }

            // On success with destination -1 the result replaces the work image, whose old handle
            // is freed; on failure the fresh destination is freed.
            if (status == AmpLibAPI.AMPERR_NONE)
            {
                if (nDestinationBuffer == -1)
                {
                    AmpLibAPI.ampFreeImage(ref m_pWorkImage);

                    m_pWorkImage = lpDestinationImage;
                }
            }
            else
            {
                if (nDestinationBuffer == -1)
                {
                    AmpLibAPI.ampFreeImage(ref lpDestinationImage);
                }
            }

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("Post PrepareCouponImage Parameters" + "\r\n");
                DbgPrint("      Status = " + status + "\r\n");
                DbgPrint("      nFoundGlyphs = " + pnFoundGlyphs + "\r\n");
                DbgPrint("      nGlyphX = " + pnGlyphX + "\r\n");
                DbgPrint("      nGlyphY = " + pnGlyphY + "\r\n");
                DbgPrint("      nGlyphDX = " + pnGlyphDX + "\r\n");
                DbgPrint("      nGlyphDY = " + pnGlyphDY + "\r\n");
                // PrepInfo is traced again after the call because the native prep received it by
                // reference.
                DbgPrint("      nRotate: " + PrepInfo.Rotate + " " + "\r\n");
                DbgPrint("      nResolution: " + PrepInfo.Resolution + " " + "\r\n");
                DbgPrint("      ULCX = " + pVirtualCoord.ulcX + "\r\n");
                DbgPrint("      ULCY = " + pVirtualCoord.ulcY + "\r\n");
                DbgPrint("      URCX = " + pVirtualCoord.urcX + "\r\n");
                DbgPrint("      URCY = " + pVirtualCoord.urcY + "\r\n");
                DbgPrint("      LLCX = " + pVirtualCoord.llcX + "\r\n");
                DbgPrint("      LLCY = " + pVirtualCoord.llcY + "\r\n");
                DbgPrint("      LRCX = " + pVirtualCoord.lrcX + "\r\n");
                DbgPrint("      LRCY = " + pVirtualCoord.lrcY + "\r\n");
                DbgPrint("      nStrengthLeftOut = " + pnStrengthLeftOut + "\r\n");
                DbgPrint("      nStrengthRightOut = " + pnStrengthRightOut + "\r\n");
                DbgPrint("      nStrengthTopOut = " + pnStrengthTopOut + "\r\n");
                DbgPrint("      nStrengthBottomOut = " + pnStrengthBottomOut + "\r\n");
            }
            
            return status;
        }

        #endregion


        #region "MICR Functions"

        /// <summary>
        /// Copies header fields of m_RedactResult, which ampReadMicrAutoRedact fills during
        /// ReadAutoRedact, so the values come from the latest call that reached the native read.
        /// </summary>
        public void GetRedactInfo(ref int nEngineVersion, ref int nInputStyle, ref int nCheckStyle, ref int nEstDPI, ref int nPayerRegionCount, ref int nPayeeRegionCount)
        {
            nEngineVersion = m_RedactResult.nEngineVersion;
            nInputStyle = m_RedactResult.nInputStyle;
            nCheckStyle = m_RedactResult.nCheckStyle;
            nEstDPI = m_RedactResult.nEstDPI;
            nPayerRegionCount = m_RedactResult.nPayerRegionCount;
            nPayeeRegionCount = m_RedactResult.nPayeeRegionCount;
        }

        /// <summary>
        /// The MICR region values are copied unchanged from m_RedactResult, with no conversion
        /// between extent and edge.
        /// </summary>
        public void GetRedactMICRInfo(ref int nMicrXRoi, ref int nMicrYRoi, ref int nMicrDXRoi, ref int nMicrDYRoi)
        {
            nMicrXRoi = m_RedactResult.nMicrXRoi;
            nMicrYRoi = m_RedactResult.nMicrYRoi;
            nMicrDXRoi = m_RedactResult.nMicrDXRoi;
            nMicrDYRoi = m_RedactResult.nMicrDYRoi;
        }

        /// <summary>
        /// Returns the payer region and confidence from the latest auto-redact read.
        /// </summary>
        public void GetRedactPayerInfo(ref int nPayerXRoi, ref int nPayerYRoi, ref int nPayerDXRoi, ref int nPayerDYRoi, ref int nPayerConfidence)
        {
            nPayerXRoi = m_RedactResult.nPayerXRoi;
            nPayerYRoi = m_RedactResult.nPayerYRoi;
            nPayerDXRoi = m_RedactResult.nPayerDXRoi;
            nPayerDYRoi = m_RedactResult.nPayerDYRoi;
            nPayerConfidence = m_RedactResult.nPayerConfidence;
        }

        /// <summary>
        /// Returns the payee region and confidence from the latest auto-redact read.
        /// </summary>
        public void GetRedactPayeeInfo(ref int nPayeeXRoi, ref int nPayeeYRoi, ref int nPayeeDXRoi, ref int nPayeeDYRoi, ref int nPayeeConfidence)
        {
            nPayeeXRoi = m_RedactResult.nPayeeXRoi;
            nPayeeYRoi = m_RedactResult.nPayeeYRoi;
            nPayeeDXRoi = m_RedactResult.nPayeeDXRoi;
            nPayeeDYRoi = m_RedactResult.nPayeeDYRoi;
            nPayeeConfidence = m_RedactResult.nPayeeConfidence;
        }

        /// <summary>
        /// Returns the signature region and confidence from the latest auto-redact read.
        /// </summary>
        public void GetRedactSignatureInfo(ref int nSignatureXRoi, ref int nSignatureYRoi, ref int nSignatureDXRoi, ref int nSignatureDYRoi, ref int nSignatureConfidence)
        {
            nSignatureXRoi = m_RedactResult.nSignatureXRoi;
            nSignatureYRoi = m_RedactResult.nSignatureYRoi;
            nSignatureDXRoi = m_RedactResult.nSignatureDXRoi;
            nSignatureDYRoi = m_RedactResult.nSignatureDYRoi;
            nSignatureConfidence = m_RedactResult.nSignatureConfidence;
        }

        /// <summary>
        /// Reads the MICR code as well as the Auto Redaction information. This method delivers: MICR string, 
        /// factors for character orientation and perspective issues, charater representations of MICR codeline also 
        /// contains redaction information
        /// </summary>
        /// <param name="strMICR">Returns formatted MICR string</param>
        /// <param name="nStyle">Set to 1 for check image</param>
        /// <param name="nRedactCount">Returns the number of redact regions</param>
        /// <returns>Operation status as an integer</returns>
        public int ReadAutoRedact(ref string strMICR, ref int nStyle, ref int nRedactCount)
        {
            // l is used first as the terminator index and then as the loop counter.
            int status = default(int), l = default(int);
            IntPtr lpWorkImage = (IntPtr)0;
            AmpLibAPI.ampMICRINFO MICRInfo = default(AmpLibAPI.ampMICRINFO);

            // These fields are reset at entry, so after a failed read they stay 0;
            // m_micr_nDoneUpdate and m_micr_nDoneCombo are not set again in this method.
            m_micr_dblSkew = 0;
            m_micr_nDone180 = 0;
            m_micr_nDoneRepair = 0;
            m_micr_nDoneUpdate = 0;
            m_micr_nDoneCombo = 0;

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("You have called ReadAutoRedact!" + "\r\n");
            }

            // m_ampMICRInfo is reset before the read and receives MICRInfo only when the read
            // succeeds, so on failure strMICR is built from this reset state.
            nInitMicrInfo(ref m_ampMICRInfo);
            MICRInfo.Initialize();
            MICRInfo.ZeroMemory();
            // The storage.dat path under m_micr_szAppDirectory is stored as bytes in
            // MICRInfo.infile for the native read.
            StringToBytes(m_micr_szAppDirectory + "\\storage.dat", ref MICRInfo.infile);
            StringToBytes("", ref MICRInfo.outfile);

            // The read always works on the current work image handle; numbered slots are not used
            // here.
            lpWorkImage = m_pWorkImage;

            int nGoodChars, nRejectChars;
            byte oneByte; 
            int redactCount = 0;

            // With no work image the native read is skipped, the status is AMPERR_NULLIMAGE and
            // nRedactCount returns 0.
            if (m_pWorkImage == (IntPtr)0)
            {
                status = AmpLibAPI.AMPERR_NULLIMAGE;
            }
            else
            {
                status = 0;

                nGoodChars = 0;
                nRejectChars = 0;

                // nSetupMICRParam fills MICRInfo after the file names are set and before the
                // native read uses it.
                nSetupMICRParam(ref MICRInfo);

                // The native call fills MICRInfo, writes the redaction data read by the GetRedact
                // methods into m_RedactResult, and sets redactCount; nStyle is passed by value
                // here.
                status = AmpLibAPI.ampReadMicrAutoRedact(lpWorkImage, ref MICRInfo, ref m_RedactResult, nStyle, ref redactCount);

                // The region bounds are taken from the percent array whatever the status. Right
                // and bottom are start plus extent: a left of 10 with a DX of 50 gives a right of
                // 60, and checked arithmetic throws OverflowException if a sum overflows.
                m_micr_nRegionLeft = MICRInfo.percent[MICR_XROI_INDEX];
                m_micr_nRegionRight = checked(m_micr_nRegionLeft + MICRInfo.percent[MICR_DXROI_INDEX]);
                m_micr_nRegionTop = MICRInfo.percent[MICR_YROI_INDEX];
                m_micr_nRegionBottom = checked(m_micr_nRegionTop + MICRInfo.percent[MICR_DYROI_INDEX]);

                if (status == AmpLibAPI.AMPERR_NONE)
                {
                    // A lastchar inside the buffer gets a 0 byte written at that index, while a
                    // negative or too large value is clamped to the last byte. With a 100-byte
                    // buffer and lastchar 150, byte 99 is zeroed.
                    l = MICRInfo.lastchar;
                    if ((l < 0) | (l >= MICRInfo.resultchar.Length))
                    {
                        l = checked(MICRInfo.resultchar.Length - 1);
                    }
                    MICRInfo.resultchar[l] = (byte)0;
                    nGoodChars = 0;
                    nRejectChars = 0;
                    // The loop runs to lastchar - 1, kept within the buffer length.
                    int endVal = checked(Math.Min(MICRInfo.lastchar, MICRInfo.resultchar.Length) - 1);
                    l = 0;
                    // With lastchar 0 or below, endVal is negative and the loop does not run, so
                    // both counts stay 0; for example, lastchar -5 with a 100-byte buffer gives
                    // endVal -6.
                    for (; l <= endVal; l = checked(l + 1))
                    {
                        oneByte = MICRInfo.resultchar[l];
                        // Byte 42 ('*') is counted separately, and spaces (32) are skipped. Every
                        // other byte adds to nGoodChars.
                        if (oneByte == 42)
                        {
                            nRejectChars = checked(nRejectChars + 1);
                        }
                        else if (oneByte != 32)
                        {
                            nGoodChars = checked(nGoodChars + 1);
                        }
                    }
                    // For a result of "12 3*4" the counts are 4 good and 1 reject, giving 3.
                    int lengthMICR = checked(nGoodChars - nRejectChars);
                    // The read result is kept in m_ampMICRInfo only on this successful path.
                    m_ampMICRInfo = MICRInfo;
                }
            }
            

            // Skew and the 180 and repair flags are taken only after a successful read; otherwise
            // they keep the 0 set at entry.
            if (status == AmpLibAPI.AMPERR_NONE)
            {
                m_micr_dblSkew = m_ampMICRInfo.Skew;
                m_micr_nDone180 = m_ampMICRInfo.Done180;
                m_micr_nDoneRepair = m_ampMICRInfo.DoneRepair;
            }
            
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("Post ReadAutoRedact Parameters" + "\r\n");
                DbgPrint("      MICR Results = " + BytesToString(m_ampMICRInfo.resultchar) + "\r\n");
                DbgPrint("      DoneRepair = " + m_ampMICRInfo.DoneRepair + "\r\n");
                DbgPrint("      Done180 = " + m_ampMICRInfo.Done180 + "\r\n");
                DbgPrint("      DoneCombo = " + m_micr_nDoneCombo + "\r\n");
                DbgPrint("      DoneImageUpdate = " + m_micr_nDoneUpdate + "\r\n");
                DbgPrint("      Skew = " + m_ampMICRInfo.Skew + "\r\n");
            }
            // strMICR is decoded from m_ampMICRInfo.resultchar on every path, including failure
            // and the missing-image case.
            strMICR = BytesToString(m_ampMICRInfo.resultchar);
            nRedactCount = redactCount;
            return status;
        } 

        #endregion

        #endregion

    }
}
