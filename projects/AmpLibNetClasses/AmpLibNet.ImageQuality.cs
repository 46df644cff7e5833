/*
 * Wrappers on AmpLibNet for native coupon detection, black-run counting and image quality checks.
 * Each wrapper first picks a source image: -1 selects the working image m_pWorkImage, 0 to 9 index
 * m_pImageArray, and any other value throws. Each wrapper passes the native status back to its
 * caller. When m_nDebugTraceEnable is non-zero, each wrapper traces its inputs and results through
 * DbgPrint. GetRunsInfo converts a grayscale working image to bilevel using temporary images, and
 * frees them before it returns. CheckImageQuality replaces negative arguments with defaults, and
 * on success caches the results in m_qual_* fields.
 */
using System;
using System.Runtime.InteropServices;
using static AmpLibNetClasses.AmpLibAPI;

namespace AmpLibNetClasses
{
    public partial class AmpLibNet
    {
        //*************************************************************************
        // Coupon Parsing Methods
        //*************************************************************************

        public int DetectCoupon(int nFrontInput, int nBackInput, int nForceResolution, int nFieldsCount,
            ref int pnDetected, ref int pnRotated180, ref int pnSide, int nFieldType1,
            int dwSymbologyMask1, int bChecksum1, int nMinLength1, int nMaxLength1,
            int nFieldType2, int dwSymbologyMask2, int bCheckSum2, int nMinLength2,
            int nMaxLength2, ref int pnLengthField1, ref int pnLengthField2,
            ref byte[] pbyFieldResults1, ref byte[] pbyFieldResults2,
            ref int pnDx1, ref int pnDy1, ref int pnX1, ref int pnY1,
            ref int pnDx2, ref int pnDy2, ref int pnX2, ref int pnY2)
        {
            // Method details:

            // This function tries to find 2 field coupon on the front (nFrontInput) or
            // the back (nBackInput) image. If nFrontInput argument is -1 the working
            // image is used.
            // If nBackInput argument is -1 only the front image is processed.
            // In order to find the first field position and size the nField1Type,
            // dwSymbologyMask1, bChecksum1, nMinLength1, nMaxLength1 have to be set
            // correctly.
            // This function also tries to find second coupon field,
            // specified by nFieldType2, dwSymbologyMask2, bChecksum2, nMinLength2,
            // nMaxLength2 .
            // In case nForceResolution is 0 the resolution of the scanned image
            // is used for finding coupons.
            // If nForceResolution is not 0 then the forced resolution is used
            // as a reference resolution for search of the coupon field(s).

            int nStatus;
            // The front handle is always set. The back handle may stay IntPtr.Zero when no back
            // image is wanted.
            IntPtr pFrontImage, pBackImage;

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("You have called DetectCoupon!\r\n");
                DbgPrint("      Front Input Image = " + nFrontInput + "\r\n");
                DbgPrint("      Back Input Image = " + nBackInput + "\r\n");
                DbgPrint("      Fields Count = " + nFieldsCount + "\r\n");
            }

            // -1 is tested before the range check, so it never reaches the 0 to 9 test.
            if (nFrontInput == -1)
            {
                pFrontImage = m_pWorkImage;
            }
            else
            {
                // The non-short-circuit | evaluates both tests, and the condition is true for
                // anything outside 0 to 9. For example, 10 fails the second test and -2 fails the
                // first, so both throw.
                if (!((nFrontInput >= 0)) | !((nFrontInput <= 9)))
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Error - Illegal front input buffer. \r\n");
                    }

                    throw new Exception("ampImage: DetectCoupon - illegal front input buffer.");
                }

                pFrontImage = m_pImageArray[nFrontInput];
            }

            if (nBackInput == -1)
            {
                // Passing IntPtr.Zero is how the "no back image" case reaches the native call.
                pBackImage = IntPtr.Zero;
            }
            else
            {
                // This applies the same 0 to 9 rule as the front index. The front index is checked
                // first, so a bad front index throws before the back index is looked at.
                if (!((nBackInput >= 0)) | !((nBackInput <= 9)))
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Error - Illegal back input buffer. \r\n");
                    }

                    throw new Exception("ampImage: DetectCoupon - illegal back input buffer.");
                }

                pBackImage = m_pImageArray[nBackInput];
            }

            // Every ref output is passed straight through, so the caller's variables hold the
            // native results. The status is returned unchanged.
            nStatus = ampDetectCoupon(pFrontImage, pBackImage, nForceResolution, nFieldsCount,
                ref pnDetected, ref pnRotated180, ref pnSide, nFieldType1, dwSymbologyMask1, bChecksum1,
                nMinLength1, nMaxLength1, nFieldType2, dwSymbologyMask2, bCheckSum2, nMinLength2,
                nMaxLength2, ref pnLengthField1, ref pnLengthField2, ref pbyFieldResults1, ref pbyFieldResults2, ref pnDx1,
                ref pnDy1, ref pnX1, ref pnY1, ref pnDx2, ref pnDy2, ref pnX2, ref pnY2);

            // The trace runs whether or not the status is 0, so it may show outputs that the
            // native call did not set.
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("Post DetectCoupon Parameters\r\n");
                DbgPrint("      Status = " + nStatus + "\r\n");
                DbgPrint("      nDetected = " + pnDetected + "\r\n");
                DbgPrint("      nRotated180 = " + pnRotated180 + "\r\n");
                DbgPrint("      nSide = " + pnSide + "\r\n");
                DbgPrint("      nLengthField1 = " + pnLengthField1 + "\r\n");
                DbgPrint("      nLengthField2 = " + pnLengthField2 + "\r\n");
                DbgPrint("      Results1 = " + BytesToString(pbyFieldResults1) + "\r\n");
                DbgPrint("      Results2 = " + BytesToString(pbyFieldResults2) + "\r\n");
            }

            return nStatus;
        }

        /// <summary>
        /// The two totals are both input and output. Their incoming values are copied into the
        /// struct, and the struct's values are copied back at the end.
        /// </summary>
        public int GetRunsInfo(int nMinWidth, int nMaxWidth, ref int nTotalBlackPixels, ref int nTotalBlackRuns)
        {
            // The function returns the total amount of black pixels and runs
            // whose width is between nMinWidth and nMaxWidth.
            // If the input image is a grayscale image, we create a temp bilevel image
            // and copy the current image to a temp grayscale image.
            // We improve and convert the grayscale image to black and white.

            int nStatus;
            // Both temporary handles start as IntPtr.Zero, and only the grayscale branch creates
            // them.
            var RunsInfo = new ampRUNSINFO();
            IntPtr pSourceImage, pBWWorkImage = IntPtr.Zero, pGrayWorkImage = IntPtr.Zero;
            int nXPixelSize = 0, nYPixelSize = 0;
            int nXRes = 0, nYRes = 0, lpPixmapBitmapOffset = 0, lpPixmapBitmapSize = 0, nBitsPerPixel = 0;

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("You have called GetRunsInfo!\r\n");
                DbgPrint("      Minimum Run Width = " + nMinWidth + "\r\n");
                DbgPrint("      Maximum Run Width = " + nMaxWidth + "\r\n");
            }

            // The native call reads the width range from the struct.
            RunsInfo.nMinWidth = nMinWidth;
            RunsInfo.nMaxWidth = nMaxWidth;
            // Seeding the struct with the caller's totals matters on the failure paths. If
            // conversion fails, ampGetRunsInfo is never called, and the copy-back at the end
            // returns the caller's own values unchanged.
            RunsInfo.nTotalBlackPixels = nTotalBlackPixels;
            RunsInfo.nTotalBlackRuns = nTotalBlackRuns;

            // Only the working image is measured. This method has no buffer-index argument.
            pSourceImage = m_pWorkImage;
            if (pSourceImage == IntPtr.Zero)
            {
                // The method returns 1 before any native call, and leaves the caller's totals
                // unchanged.
                nStatus = 1; // Working image is empty
                return nStatus;
            }

            // The metrics status is overwritten right away. If the metrics call leaves the last
            // value at 0, then 0 is less than 8 and the image is measured directly.
            nStatus = ampGetGrayImageMetrics(ref pSourceImage, ref nXPixelSize, ref nYPixelSize, ref nXRes, ref nYRes, ref lpPixmapBitmapOffset, ref lpPixmapBitmapSize, ref nBitsPerPixel);
            // Values below 8 are measured directly. Values of 8 or more go through a
            // grayscale-to-bilevel conversion first.
            if (nBitsPerPixel < 8)
            {
                nStatus = ampGetRunsInfo(ref pSourceImage, ref RunsInfo);
            }
            else
            {
                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("GetRunsInfo: source image grayscale.\r\n");
                }
                // we must convert image to BW first

                nXPixelSize = 0;
                nYPixelSize = 0;
                // Both sizes still hold the metrics read above, and they are passed by ref, so
                // they are reset to 0 before each create call.
                nStatus = ampCreateWorkImage(ref pBWWorkImage, ref nXPixelSize, ref nYPixelSize);
                if (nStatus != 0)
                {
                    throw new Exception("GetRunsInfo - unable to create temp bilevel image");
                }

                nYPixelSize = 0;
                nXPixelSize = 0;
                nStatus = ampCreateGrayWorkImage(ref pGrayWorkImage, ref nYPixelSize, ref nXPixelSize);
                if (nStatus != 0)
                {
                    // The bilevel temporary already exists, so it is freed before throwing. The
                    // grayscale image was not created, so nothing else needs freeing.
                    ampFreeImage(ref pBWWorkImage);
                    throw new Exception("GetRunsInfo - unable to create temp grayscale image");
                }
                // Works on a copy, so the caller's working image is never processed in place.
                nStatus = ampCopyImage(ref m_pWorkImage, ref pGrayWorkImage);
                if (nStatus == 0)
                {
                    // set our options for cleanup and weak black threshold
                    nXPixelSize = 7;
                    // The mask parameter is by-ref, so a spare local carries the value 7.
                    nStatus = ampGreyImageProcess(ref pGrayWorkImage, ref nXPixelSize);
                    if (nStatus == 0)
                    {
                        nXPixelSize = 0; // 0 horizontal line offset
                        nYPixelSize = 0;
                        // Both the line offset and the driver ID go in as 0, through reused
                        // locals.
                        nStatus = ampConvertImage(ref pGrayWorkImage, ref pBWWorkImage, ref nXPixelSize, ref nYPixelSize);
                        if (nStatus == 0)
                        {
                            // Each step runs only when the previous one returned 0. The first
                            // non-zero status skips the run count and becomes the method's return
                            // value.
                            nStatus = ampForceToChangePoint(pBWWorkImage);
                        }
                    }
                }
                // do the run calculations on the bilevel image
                if (nStatus == 0)
                {
                    nStatus = ampGetRunsInfo(ref pBWWorkImage, ref RunsInfo);
                }
                // Both temporary images are freed here, whether the steps before this succeeded or
                // not.
                ampFreeImage(ref pBWWorkImage);
                ampFreeImage(ref pGrayWorkImage);
            }
            // Both totals are copied back on every path that gets this far.
            nTotalBlackPixels = RunsInfo.nTotalBlackPixels;
            nTotalBlackRuns = RunsInfo.nTotalBlackRuns;
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("Post GetRunsInfo Parameters\r\n");
                DbgPrint("      Status = " + nStatus + "\r\n");
                DbgPrint("      Minimum Run Width = " + nMinWidth + "\r\n");
                DbgPrint("      Maximum Run Width = " + nMaxWidth + "\r\n");
                DbgPrint("      Total Black Pixels = " + nTotalBlackPixels + "\r\n");
                DbgPrint("      Total Black Runs = " + nTotalBlackRuns + "\r\n");
            }

            return nStatus;
        }

        /// <summary>
        /// QInfo is passed by ref. It is reset, filled with the inputs, and then overwritten by the
        /// native results.
        /// </summary>
        public int CheckImageQuality(int nFrontInput, int nCornerSampleXSize, int nCornerSampleYSize,
            int nBlackBorders, int nStreakDensity, int nSpeckleWidth, int nSpeckleHeight, ref ampQUALITYINFO QInfo)
        {
            IntPtr pSourceImage = IntPtr.Zero;
            int tempLet;
            int nStatus;

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("You have called CheckImageQuality!\r\n");
                DbgPrint("      Front Input Image = " + nFrontInput + "\r\n");
                DbgPrint("      Corner Sample X Size = " + nCornerSampleXSize + "\r\n");
                DbgPrint("      Corner Sample Y Size = " + nCornerSampleYSize + "\r\n");
                DbgPrint("      Black Borders = " + nBlackBorders + "\r\n");
                DbgPrint("      Streak Density = " + nStreakDensity + "\r\n");
                DbgPrint("      Speckle Width = " + nSpeckleWidth + "\r\n");
                DbgPrint("      Speckle Height = " + nSpeckleHeight + "\r\n");
            }

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("You have called CheckImageQuality!\r\n");
            }

            QInfo.ZeroMemory();

            // A negative argument selects a default. Zero and positive values are kept as given.
            // For example, -1 becomes 25 and 0 stays 0.
            tempLet = nCornerSampleXSize;
            if (tempLet < 0)
            {
                tempLet = 25;
            }
            QInfo.nCornerSampleXSize = tempLet;

            tempLet = nCornerSampleYSize;
            if (tempLet < 0)
            {
                tempLet = 25;
            }
            QInfo.nCornerSampleYSize = tempLet;

            tempLet = nBlackBorders;
            if (tempLet < 0)
            {
                tempLet = 1;
            }
            QInfo.nBlackBorders = tempLet;

            tempLet = nStreakDensity;
            if (tempLet < 0)
            {
                tempLet = 990;
            }
            QInfo.nStreakDensity = tempLet;

            tempLet = nSpeckleWidth;
            if (tempLet < 0)
            {
                tempLet = 3;
            }
            // The speckle size is stored in the fields that, after the call, are traced as image
            // width and height. So their meaning changes across the native call.
            QInfo.nXPixelSize = tempLet;

            tempLet = nSpeckleHeight;
            if (tempLet < 0)
            {
                tempLet = 3;
            }
            QInfo.nYPixelSize = tempLet;

            nStatus = 0;
            // By the time an illegal index throws here, QInfo has already been reset and filled.
            if (nFrontInput == -1)
            {
                pSourceImage = m_pWorkImage;
            }
            else if ((nFrontInput >= 0) & (nFrontInput <= 9))
            {
                // Unlike DetectCoupon, the range test uses & inside an else-if, but it accepts the
                // same 0 to 9 range.
                pSourceImage = m_pImageArray[nFrontInput];
            }
            else
            {
                if ((m_nDebugTraceEnable != 0))
                {
                    DbgPrint("      Error - Illegal front input buffer. \r\n");
                }

                throw new Exception("ampImage: CheckImageQuality - illegal front input buffer.");
            }

            // This call resolves from ampimage.dll rather than amp.dll.
            nStatus = ampCheckImageQuality(pSourceImage, ref QInfo);
            if (nStatus == 0)
            {
                // The cached m_qual_* values change only on success. After a failure they still
                // hold the last successful results.
                m_qual_nXPixelSize = QInfo.nXPixelSize;
                m_qual_nYPixelSize = QInfo.nYPixelSize;
                m_qual_nXRes = QInfo.nXRes;
                m_qual_nYRes = QInfo.nYRes;
                m_qual_dwTotalG4Length = QInfo.dwTotalG4Length;
                m_qual_dblTotalSkew = QInfo.dblTotalSkew;
                m_qual_dwSpeckleCount = QInfo.dwSpeckleCount;
                m_qual_dwStreakCount = QInfo.dwStreakCount;
                m_qual_dwPeakRunLength = QInfo.dwPeakRunLength;
                m_qual_dblAvgRunLength = QInfo.dblAvgRunLength;
                m_qual_dblBlackDensity = QInfo.dblBlackDensity;
            }

            // Runs whatever the status, and prints QInfo as the native call left it.
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("Post CheckImageQuality Parameters\r\n");
                DbgPrint("        Result = " + nStatus + "\r\n");
                DbgPrint("        Image Width = " + QInfo.nXPixelSize + "\r\n");
                DbgPrint("        Image Height = " + QInfo.nYPixelSize + "\r\n");
                DbgPrint("        Image X Resolution = " + QInfo.nXRes + "\r\n");
                DbgPrint("        Image Y Resolution = " + QInfo.nYRes + "\r\n");
                DbgPrint("        Compressed G4 Size = " + QInfo.dwTotalG4Length + "\r\n");
                DbgPrint("        Image Skew = " + QInfo.dblTotalSkew + "\r\n");
                DbgPrint("        Speckle Count = " + QInfo.dwSpeckleCount + "\r\n");
                DbgPrint("        Streak Count = " + QInfo.dwStreakCount + "\r\n");
                DbgPrint("        Dominant Run = " + QInfo.dwPeakRunLength + "\r\n");
                DbgPrint("        Average Run = " + QInfo.dblAvgRunLength + "\r\n");
                DbgPrint("        Average Density = " + QInfo.dblBlackDensity + "\r\n");
            }

            // Returns the native status directly. Apart from an illegal buffer index, failures do
            // not throw.
            return nStatus;
        }
    }
}
