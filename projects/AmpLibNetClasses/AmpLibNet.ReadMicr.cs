/*
 * Reads the MICR line of the current work image and checks a hardware-read MICR string against
 * that image, keeping the outcome in shared fields. ReadMICR takes one of two routes. When scanner
 * or camera mode is set, a capture call does the read. Otherwise it runs up to two software
 * passes, a direct read and then a read of a rescaled, prepared or filtered copy, and keeps
 * whichever scores better. VerifyMICR loads the same shared state (m_ampMICRInfo, m_pWorkImage,
 * the m_micr_* settings) into m_AMPVerify, runs it, and pulls the three result structures back.
 * Both methods reset the m_micr_nDone* flags and skew first, so those fields describe only the
 * latest call.
 */
using System;
using Microsoft.VisualBasic;

namespace AmpLibNetClasses
{
    public partial class AmpLibNet
    {
        /// <summary>
        /// Returns 0 on success, 1 when no work image is loaded, or another nonzero library status.
        /// pVal and nCount are filled from m_ampMICRInfo on every exit path, so after a failure
        /// they hold whatever that structure holds at that point.
        /// </summary>
        public int ReadMICR(ref string pVal, ref int nCount)
        {
            int RegionWidth = 0;
            int RegionHeight = 0;
            int RegionX = 0;
            int RegionY = 0;
            int nPageX = 0;
            int nPageY = 0;
            int nPageWidth = 0;
            int nPageHeight = 0;
            int nNewWidth = 0;
            int nNewHeight = 0;
            int nPlanes = 0;
            int nXResolution = 0;
            int nYResolution = 0;
            int nRet;
            int nCharCount;

            int nWorkHres = 0;
            int nWorkVres = 0;
            int nWorkColors = 0;
            // MICRInfo holds the hardware or first software read. MICRInfo2 holds the second
            // software read of the prepared copy, and the two are scored against each other later.
            AmpLibAPI.ampMICRINFO MICRInfo = new AmpLibAPI.ampMICRINFO();
            AmpLibAPI.ampMICRINFO MICRInfo2 = new AmpLibAPI.ampMICRINFO();
            string szMessageData = "";
            string szVideoSet = "";
            string szImageSource = "";
            // pWorkImage is a local image this method creates and frees. pWorkImage2 points at the
            // shared m_pWorkImage. pScaledImage is a temporary used only when prescaling is
            // combined with image prep.
            IntPtr pWorkImage = new IntPtr();
            IntPtr pWorkImage2 = new IntPtr();
            IntPtr pScaledImage = new IntPtr();
            AmpLibAPI.ampPrepInfo PrepInfo = new AmpLibAPI.ampPrepInfo();
            AmpLibAPI.ampOCRINFO OCRInfo = new AmpLibAPI.ampOCRINFO();
            AmpLibAPI.ampCameraRes ScannerInfo = new AmpLibAPI.ampCameraRes();   // scan engine
            AmpLibAPI.ampCameraRes2 CameraInfo = new AmpLibAPI.ampCameraRes2();
            // A nonzero nReadFlag means the second software pass is still needed. It is cleared
            // when the first read is accepted or the hardware path has finished.
            int nReadFlag = 0;

            // Skew, Done180 and DoneRepair are set again only when the call ends with status 0.
            // DoneUpdate and DoneCombo are set only where an update or a first-pass result is
            // kept.
            m_micr_dblSkew = 0;
            m_micr_nDone180 = 0;
            m_micr_nDoneRepair = 0;
            m_micr_nDoneUpdate = 0;
            m_micr_nDoneCombo = 0;

            ScannerInfo.Initialize();
            CameraInfo.Initialize();

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("You have called ReadMICR!\r\n");
            }

            // Allocate the MICR Info memory
            nInitMicrInfo(ref m_ampMICRInfo);

            // Initialize the local image
            pWorkImage = (IntPtr)(0);

            // Allocate the MICR Info memory
            MICRInfo.Initialize();
            MICRInfo2.Initialize();

            MICRInfo.ZeroMemory();
            MICRInfo2.ZeroMemory();
            // The second-pass structure gets an input file path built from the application
            // directory and an empty output file name. Both are set before nSetupMICRParam is
            // applied to it.
            StringToBytes(m_micr_szAppDirectory + "\\storage.dat", ref MICRInfo2.infile);
            StringToBytes("", ref MICRInfo2.outfile);

            // pWorkImage2 is never freed in this method. Only m_pWorkImage is released and
            // recreated when the shared image is replaced by an updated copy.
            pWorkImage2 = m_pWorkImage;
            if (m_pWorkImage == (IntPtr)(0))
            {
                // With no loaded image, status 1 skips every read, and the outputs come from the
                // freshly reset m_ampMICRInfo.
                nRet = 1;
            }
            else
            {
                // Main Funtion Block
                nRet = 0;
                nReadFlag = 1;
                // The good and reject counts are shared by both software passes and are zeroed
                // again before the second pass is counted.
                int nGoodChars = 0;
                int nRejectChars = 0;
                // ExceptionCount holds the first-pass score (good minus rejects). It starts at
                // TOTALGOODINIT, so when the first software pass is skipped, the comparison after
                // the second pass is made against that constant.
                int ExceptionCount = TOTALGOODINIT;

                // nExceptionCount is the second-pass score. PassStep is reused as a loop bound, a
                // character index and, after the comparison, a flag where 1 means the second pass
                // won.
                int nExceptionCount = 0;
                int PassStep = 0;
                // Hardware route: the capture call does the read itself, so none of the software
                // passes below run.
                if (m_micr_nMICRScannerMode > 0 | m_micr_nMICRCameraMode > 0)
                {
                    nSetupMICRParam(ref MICRInfo);
                    nNewWidth = 0;
                    nNewHeight = 0;
                    // The empty local image is created before capture so the image-update variants
                    // of the capture calls have a destination to fill.
                    nRet = AmpLibAPI.ampCreateWorkImage(ref pWorkImage, ref nNewWidth, ref nNewHeight);
                    if (nRet == 0)
                    {
                        szImageSource = "";
                        // The MinCon setting is written into the device configuration string. For
                        // example, a MinCon of 50 gives "CAM=50" for the camera or "Q=-1M=50" for
                        // the scanner.
                        szMessageData = MICRInfo.MinCon.ToString();
                        if (m_micr_nMICRCameraMode > 0)
                        {
                            szVideoSet = "CAM=" + szMessageData;
                            if (m_micr_nDoImageUpdate > 0)
                            {
                                IntPtr pMTI = (IntPtr)(0);
                                string szCFG = szVideoSet;
                                IntPtr pDocScan = (IntPtr)(0);
                                IntPtr pDocScanBack = (IntPtr)(0);
                                IntPtr pVideoBack = (IntPtr)(0);

                                // With image update on, the local pWorkImage is passed in the
                                // fifth slot so the captured image can be copied into the shared
                                // image afterwards. The variant without update passes only zero
                                // pointers there.
                                nRet = AmpLibAPI.ampReadCameraEx(ref pWorkImage2, ref pMTI, szCFG, ref szImageSource, ref pWorkImage, ref pDocScan, ref CameraInfo, ref MICRInfo, ref pDocScanBack, ref pVideoBack);
                            }
                            else
                            {
                                IntPtr pVideoBack = (IntPtr)(0);
                                string szCFG = szVideoSet;
                                IntPtr pDocScanBack = (IntPtr)(0);
                                IntPtr pDocScan = (IntPtr)(0);
                                IntPtr pMTI = (IntPtr)(0);
                                IntPtr pVW = (IntPtr)(0);

                                nRet = AmpLibAPI.ampReadCameraEx(ref pWorkImage2, ref pVideoBack, szCFG, ref szImageSource, ref pDocScanBack, ref pDocScan, ref CameraInfo, ref MICRInfo, ref pMTI, ref pVW);
                            }
                        }
                        else if (m_micr_nMICRScannerMode > 0)
                        {
                            szVideoSet = "Q=-1M=" + szMessageData;
                            if (m_micr_nDoImageUpdate > 0)
                            {
                                IntPtr pVW = (IntPtr)(0);
                                string szCFG = szVideoSet;
                                IntPtr pDocScan = (IntPtr)(0);

                                // Same split as the camera: only the image-update call hands over
                                // the local pWorkImage as a destination.
                                nRet = AmpLibAPI.ampReadScannerForChecks(ref pWorkImage2, ref pVW, szCFG, ref szImageSource, ref pWorkImage, ref pDocScan, ref ScannerInfo, ref MICRInfo);
                            }
                            else
                            {
                                IntPtr pDocScan = (IntPtr)(0);
                                string szCFG = szVideoSet;
                                IntPtr pVW = (IntPtr)(0);
                                IntPtr pDocScanBack = (IntPtr)(0);

                                nRet = AmpLibAPI.ampReadScannerForChecks(ref pWorkImage2, ref pDocScan, szCFG, ref szImageSource, ref pVW, ref pDocScanBack, ref ScannerInfo, ref MICRInfo);
                            }
                        }
                        // The region comes from the percent array at the ROI indexes, with right
                        // and bottom formed as offset plus size. For example, an X value of 10 and
                        // a DX value of 60 give left 10 and right 70.
                        m_micr_nRegionLeft = MICRInfo.percent[MICR_XROI_INDEX];
                        m_micr_nRegionRight = m_micr_nRegionLeft + MICRInfo.percent[MICR_DXROI_INDEX];
                        m_micr_nRegionTop = MICRInfo.percent[MICR_YROI_INDEX];
                        m_micr_nRegionBottom = m_micr_nRegionTop + MICRInfo.percent[MICR_DYROI_INDEX];
                    }
                    if (nRet == 0)
                    {
                        // The string terminator goes at lastchar. If lastchar is negative or past
                        // the buffer, it goes into the last slot instead (UBound is Length - 1).
                        // For example, a 100-byte buffer with lastchar 120 gets its terminator at
                        // index 99.
                        nCharCount = MICRInfo.lastchar;
                        if (nCharCount < 0 | nCharCount >= MICRInfo.resultchar.Length)
                        {
                            nCharCount = Information.UBound(MICRInfo.resultchar);
                        }
                        MICRInfo.resultchar[nCharCount] = System.Convert.ToByte(0);
                        if (m_micr_nMICRCameraMode > 0)
                        {
                            // ExceptionCount is reused for the FRONTMISSING count from the device
                            // info. The shared image is replaced only when that count is 0 and
                            // image update is on.
                            ExceptionCount = CameraInfo.FRONTMISSING;
                        }
                        else
                        {
                            ExceptionCount = ScannerInfo.FRONTMISSING;
                        }
                        if (ExceptionCount == 0 && m_micr_nDoImageUpdate > 0)
                        {
                            // Replaces the shared image with the captured one: get the metrics,
                            // free the old m_pWorkImage, create a bilevel image (fewer than 8
                            // colors) or a gray one, then copy. Each step runs only if the
                            // previous one returned 0.
                            nRet = AmpLibAPI.ampGetGrayImageMetrics(ref pWorkImage, ref RegionWidth, ref RegionHeight, ref RegionX, ref RegionY, ref nWorkHres, ref nWorkVres, ref nWorkColors);
                            if (nRet == 0)
                            {
                                nRet = AmpLibAPI.ampFreeImage(ref m_pWorkImage);
                            }
                            if (nRet == 0)
                            {
                                nNewWidth = 0;
                                nNewHeight = 0;
                                if (nWorkColors < 8)
                                {
                                    nRet = AmpLibAPI.ampCreateWorkImage(ref m_pWorkImage, ref nNewHeight, ref nNewWidth);
                                }
                                else
                                {
                                    nRet = AmpLibAPI.ampCreateGrayWorkImage(ref m_pWorkImage, ref nNewWidth, ref nNewHeight);
                                }
                            }
                            if (nRet == 0)
                            {
                                nRet = AmpLibAPI.ampCopyImage(ref pWorkImage, ref m_pWorkImage);
                            }
                            PassStep = 0;
                            m_micr_nDoneUpdate = 1;
                        }
                    }
                    // The local capture image is always released here. m_ampMICRInfo then takes
                    // MICRInfo whatever status the capture returned.
                    if (pWorkImage != (IntPtr)(0))
                    {
                        AmpLibAPI.ampFreeImage(ref pWorkImage);
                        pWorkImage = (IntPtr)(0);
                    }
                    nReadFlag = 0;
                    m_ampMICRInfo = MICRInfo;
                }
                else
                {
                    // The direct first pass runs only in combo mode -1 with no OCR code, OCR-A,
                    // OCR-B or CMC7 enabled. Otherwise nReadFlag stays 1 and only the
                    // prepared-copy pass runs.
                    if (m_micr_nCombo == -1 & m_micr_nMICROCRCode == 0 & m_micr_nMICROCRAEnable == 0 & m_micr_nMICROCRBEnable == 0 & m_micr_nMICRCMC7Enable == 0)
                    {
                        nSetupMICRParam(ref MICRInfo);
                        if (m_micr_nMICRReadPage == 0)
                        {
                            // The crop narrows the read to the bottom of the image. The uncrop
                            // afterwards restores the full image for the second pass and for the
                            // caller.
                            nBottomCrop(ref pWorkImage2);
                            nRet = AmpLibAPI.ampReadMicr(ref pWorkImage2, ref MICRInfo);
                            nBottomUnCrop(ref pWorkImage2);
                            m_micr_nRegionLeft = MICRInfo.percent[MICR_XROI_INDEX];
                            m_micr_nRegionRight = m_micr_nRegionLeft + MICRInfo.percent[MICR_DXROI_INDEX];
                            m_micr_nRegionTop = MICRInfo.percent[MICR_YROI_INDEX];
                            m_micr_nRegionBottom = m_micr_nRegionTop + MICRInfo.percent[MICR_DYROI_INDEX];
                        }
                        else
                        {
                            // A page read reports its region as position and size, which become
                            // the left, top, right and bottom edges directly.
                            nRet = AmpLibAPI.ampReadMicrPage(ref pWorkImage2, ref MICRInfo, ref nPageX, ref nPageY, ref nPageWidth, ref nPageHeight);
                            m_micr_nRegionLeft = nPageX;
                            m_micr_nRegionTop = nPageY;
                            m_micr_nRegionRight = nPageX + nPageWidth;
                            m_micr_nRegionBottom = nPageY + nPageHeight;
                        }
                        if (nRet == 0)
                        {
                            nCharCount = MICRInfo.lastchar;
                            if (nCharCount < 0 | nCharCount >= MICRInfo.resultchar.Length)
                            {
                                nCharCount = Information.UBound(MICRInfo.resultchar);
                            }
                            MICRInfo.resultchar[nCharCount] = System.Convert.ToByte(0);
                            // The inclusive loop bound is the lesser of lastchar and the buffer
                            // length, minus one. A lastchar of 0 gives -1, so no characters are
                            // counted.
                            PassStep = Math.Min(MICRInfo.lastchar, MICRInfo.resultchar.Length) - 1;
                            nCharCount = 0;
                            for (; nCharCount <= PassStep; nCharCount++)
                            {
                                // A '*' counts as a reject, a space is ignored, and any other byte
                                // counts as good. For example, "12 3*4" gives 4 good and 1 reject,
                                // a score of 3.
                                byte ucVal = MICRInfo.resultchar[nCharCount];
                                if (ucVal == (byte)'*')
                                {
                                    nRejectChars++;
                                }
                                else if (ucVal != (byte)' ')
                                {
                                    nGoodChars++;
                                }
                            }
                            ExceptionCount = nGoodChars - nRejectChars;
                            // In C#, & binds tighter than |. The first read is accepted when it
                            // has more good characters than m_micr_nComboChars and no rejects, or
                            // when it found nothing at all while filtering and rotation are both
                            // off.
                            if (nGoodChars > m_micr_nComboChars & nRejectChars == 0 | (nGoodChars == 0 & nRejectChars == 0 & m_micr_nMICRFilterEnable == 0 & m_micr_nRotate == 0))
                            {
                                nReadFlag = 0;
                            }
                        }
                    }
                    // An accepted first read is final and marked as a combo result. The image copy
                    // and second pass below are skipped.
                    if (nReadFlag == 0)
                    {
                        m_ampMICRInfo = MICRInfo;
                        m_micr_nDoneCombo = 1;
                    }
                    else if (nReadFlag != 0)
                    {
                        // Copy the Image
                        // We need to copy the image, some algorithms might flip it
                        // We want the update image to look like the original
                        // Check for a valid image
                        nRet = AmpLibAPI.ampGetGrayImageMetrics(ref pWorkImage2, ref RegionWidth, ref RegionHeight, ref RegionX, ref RegionY, ref nWorkHres, ref nWorkVres, ref nWorkColors);
                        // Metrics give the color depth used to pick the local image type, and
                        // resolution decides prescaling. Each step runs only if the one before
                        // returned 0.
                        if (nRet == 0)
                        {
                            nRet = AmpLibAPI.ampGetImageResolution(ref pWorkImage2, ref nXResolution, ref nYResolution);
                        }
                        if (nRet == 0)
                        {
                            // Image type follows depth: 1 means bilevel, up to 8 means gray,
                            // anything above means color with its plane count.
                            if (nWorkColors == 1)
                            {
                                nRet = AmpLibAPI.ampCreateWorkImage(ref pWorkImage, ref nNewWidth, ref nNewHeight);
                            }
                            else if (nWorkColors <= 8)
                            {
                                nRet = AmpLibAPI.ampCreateGrayWorkImage(ref pWorkImage, ref nNewWidth, ref nNewHeight);
                            }
                            else
                            {
                                nRet = AmpLibAPI.ampCreateColorWorkImage(ref pWorkImage, ref nNewWidth, ref nNewHeight, ref nPlanes);
                            }
                            if (nRet == 0)
                            {
                                // If prescale
                                if ((m_micr_nMICRPrescale & -(nXResolution < 151 ? 1 : 0)) != 0)
                                {
                                    // With image prep on, the rescaled image goes into the
                                    // temporary pScaledImage first. Prep then writes its output
                                    // into pWorkImage, and the temporary is freed.
                                    if (m_micr_nMICRImagePrep != 0)
                                    {
                                        nNewWidth = 0;
                                        nNewHeight = 0;
                                        nPlanes = 0;
                                        if (nWorkColors == 1)
                                        {
                                            nRet = AmpLibAPI.ampCreateWorkImage(ref pScaledImage, ref nNewWidth, ref nNewHeight);
                                        }
                                        else if (nWorkColors <= 8)
                                        {
                                            nRet = AmpLibAPI.ampCreateGrayWorkImage(ref pScaledImage, ref nNewWidth, ref nNewHeight);
                                        }
                                        else
                                        {
                                            nRet = AmpLibAPI.ampCreateColorWorkImage(ref pScaledImage, ref nNewWidth, ref nNewHeight, ref nPlanes);
                                        }
                                        if (nRet == 0)
                                        {
                                            if (nWorkColors == 1)
                                            {
                                                int nScaleMode = 0;
                                                // Bilevel images are scaled to twice their size, for
                                                // example 1700x300 to 3400x600. Gray or color images
                                                // use interpolation with no explicit target size.
                                                int nScaledWidth = 2 * RegionWidth;
                                                int nScaledHeight = 2 * RegionHeight;
                                                nRet = AmpLibAPI.ampScaleImage(ref pWorkImage2, ref pScaledImage, ref nScaleMode, ref RegionWidth, ref nScaledWidth, ref RegionHeight, ref nScaledHeight);
                                            }
                                            else
                                            {
                                                nRet = AmpLibAPI.ampGrayInterpolate(ref pWorkImage2, ref pScaledImage);
                                            }
                                        }
                                        if (nRet == 0)
                                        {
                                            nSetupMICRPrep(ref PrepInfo);
                                            nRet = AmpLibAPI.ampPrepMicr(ref pScaledImage, ref pWorkImage, ref PrepInfo);
                                            AmpLibAPI.ampFreeImage(ref pScaledImage);
                                        }
                                    }
                                    else
                                    {
                                        // Without prep, the scaled image is written straight into
                                        // the local pWorkImage.
                                        if (nWorkColors == 1)
                                        {
                                            int nScaleMode = 0;
                                            int nScaledWidth = 2 * RegionWidth;
                                            int nScaledHeight = 2 * RegionHeight;
                                            nRet = AmpLibAPI.ampScaleImage(ref pWorkImage2, ref pWorkImage, ref nScaleMode, ref RegionWidth, ref nScaledWidth, ref RegionHeight, ref nScaledHeight);
                                        }
                                        else
                                        {
                                            nRet = AmpLibAPI.ampGrayInterpolate(ref pWorkImage2, ref pWorkImage);
                                        }
                                    }
                                }
                                else
                                {
                                    // Without prescaling, the local image is either the prepped
                                    // output or a plain copy. Later steps such as despeckle or
                                    // flipping during the read then act on the copy, never on the
                                    // shared image.
                                    if (m_micr_nMICRImagePrep != 0)
                                    {
                                        nSetupMICRPrep(ref PrepInfo);
                                        nRet = AmpLibAPI.ampPrepMicr(ref pWorkImage2, ref pWorkImage, ref PrepInfo);
                                    }
                                    else
                                    {
                                        nRet = AmpLibAPI.ampCopyImage(ref pWorkImage2, ref pWorkImage);
                                    }
                                }
                                // If scaling, prep or copy fails, the local image is released, and
                                // m_ampMICRInfo keeps its reset or earlier state.
                                if (nRet != 0)
                                {
                                    AmpLibAPI.ampFreeImage(ref pWorkImage);
                                    pWorkImage = (IntPtr)(0);
                                }
                                else
                                {
                                    if (m_micr_nMICRFilterEnable != 0)
                                    {
                                        // Despeckling uses the configured filter type and
                                        // threshold on the local copy only. A failure releases the
                                        // copy and ends the second pass.
                                        nRet = nDespeckleImage(ref pWorkImage, m_micr_nMICRFilterType, m_micr_nMICRFilterThresh);
                                        if (nRet != 0)
                                        {
                                            AmpLibAPI.ampFreeImage(ref pWorkImage);
                                            pWorkImage = (IntPtr)(0);
                                        }
                                    }
                                    if (nRet == 0)
                                    {
                                        nSetupMICRParam(ref MICRInfo2);
                                        // Any enabled OCR code, OCR-A, OCR-B or CMC7 routes the
                                        // second pass to the OCR reader instead of the MICR
                                        // reader.
                                        if (m_micr_nMICROCRCode > 0 | m_micr_nMICROCRAEnable != 0 | m_micr_nMICROCRBEnable != 0 | m_micr_nMICRCMC7Enable != 0)
                                        {
                                            // Setup crops on the region of interest
                                            nBottomCrop(ref pWorkImage);
                                            nSetupOCRParam(ref OCRInfo);
                                            nRet = AmpLibAPI.ampReadOCR(ref pWorkImage, ref OCRInfo);
                                            // The OCR characters are moved into MICRInfo2 so the
                                            // scoring and output below treat them like a MICR
                                            // read. The field strings are blanked and the repair,
                                            // rotation, resolution and filter fields zeroed, so
                                            // this result carries only characters.
                                            MICRInfo2.resultchar = OCRInfo.resultchar;
                                            MICRInfo2.lastchar = OCRInfo.lastchar;
                                            StringToBytes("", ref MICRInfo2.route);
                                            StringToBytes("", ref MICRInfo2.account);
                                            StringToBytes("", ref MICRInfo2.amount);
                                            StringToBytes("", ref MICRInfo2.check);
                                            MICRInfo2.DoneRepair = 0;
                                            MICRInfo2.Done180 = 0;
                                            MICRInfo2.Resolution = 0;
                                            MICRInfo2.iFilter = 0;
                                            int nOCRRegionLast = 0;
                                            nOCRRegionLast = OCRInfo.lastchar;
                                            // With no OCR characters, the region is all zeros.
                                            // Otherwise left comes from the first character, right
                                            // from the last character's x plus width, and top and
                                            // bottom are the minimum and maximum over every
                                            // character. For example, a first x of 100 and a last
                                            // x of 500 with width 20 give left 100 and right 520.
                                            if (nOCRRegionLast == 0)
                                            {
                                                m_micr_nRegionLeft = 0;
                                                m_micr_nRegionTop = 0;
                                                m_micr_nRegionRight = 0;
                                                m_micr_nRegionBottom = 0;
                                            }
                                            else
                                            {
                                                PassStep = 0;
                                                m_micr_nRegionLeft = OCRInfo.char_x[PassStep];
                                                PassStep = nOCRRegionLast - 1;
                                                m_micr_nRegionRight = OCRInfo.char_x[PassStep] + OCRInfo.char_dx[PassStep];
                                                PassStep = 0;
                                                m_micr_nRegionTop = OCRInfo.char_y[PassStep];
                                                m_micr_nRegionBottom = OCRInfo.char_y[PassStep] + OCRInfo.char_dy[PassStep];
                                                nCharCount = nOCRRegionLast - 1;
                                                PassStep = 0;
                                                for (; PassStep <= nCharCount; PassStep++)
                                                {
                                                    if (OCRInfo.char_y[PassStep] < m_micr_nRegionTop)
                                                    {
                                                        m_micr_nRegionTop = OCRInfo.char_y[PassStep];
                                                    }
                                                    int nCharBottom = OCRInfo.char_y[PassStep] + OCRInfo.char_dy[PassStep];
                                                    if (nCharBottom > m_micr_nRegionBottom)
                                                    {
                                                        m_micr_nRegionBottom = nCharBottom;
                                                    }
                                                }
                                            }
                                            nBottomUnCrop(ref pWorkImage);
                                        }
                                        else if (m_micr_nMICRReadPage == 0)
                                        {
                                            // Setup crops on the region of interest
                                            nBottomCrop(ref pWorkImage);
                                            // As in the first pass, the read sees only the cropped
                                            // bottom, and the image is uncropped right after for
                                            // the update copy.
                                            nRet = AmpLibAPI.ampReadMicr(ref pWorkImage, ref MICRInfo2);
                                            nBottomUnCrop(ref pWorkImage);
                                            m_micr_nRegionLeft = MICRInfo2.percent[MICR_XROI_INDEX];
                                            m_micr_nRegionRight = m_micr_nRegionLeft + MICRInfo2.percent[MICR_DXROI_INDEX];
                                            m_micr_nRegionTop = MICRInfo2.percent[MICR_YROI_INDEX];
                                            m_micr_nRegionBottom = m_micr_nRegionTop + MICRInfo2.percent[MICR_DYROI_INDEX];
                                        }
                                        else
                                        {
                                            nRet = AmpLibAPI.ampReadMicrPage(ref pWorkImage, ref MICRInfo2, ref nPageX, ref nPageY, ref nPageWidth, ref nPageHeight);
                                            m_micr_nRegionLeft = nPageX;
                                            m_micr_nRegionTop = nPageY;
                                            m_micr_nRegionRight = nPageX + nPageWidth;
                                            m_micr_nRegionBottom = nPageY + nPageHeight;
                                        }
                                        if (nRet == 0)
                                        {
                                            // Terminates and scores the second read with the same
                                            // clamping and counting rules as the first. nWorkHres
                                            // is reused as the inclusive loop bound.
                                            nCharCount = MICRInfo2.lastchar;
                                            if (nCharCount < 0 | nCharCount >= MICRInfo2.resultchar.Length)
                                            {
                                                nCharCount = Information.UBound(MICRInfo2.resultchar);
                                            }
                                            MICRInfo2.resultchar[nCharCount] = System.Convert.ToByte(0);
                                            nGoodChars = 0;
                                            nRejectChars = 0;
                                            nWorkHres = Math.Min(MICRInfo2.lastchar, MICRInfo2.resultchar.Length) - 1;
                                            nCharCount = 0;
                                            for (; nCharCount <= nWorkHres; nCharCount++)
                                            {
                                                byte ucVal = MICRInfo2.resultchar[nCharCount];
                                                if (ucVal == (byte)'*')
                                                {
                                                    nRejectChars++;
                                                }
                                                else if (ucVal != (byte)' ')
                                                {
                                                    nGoodChars++;
                                                }
                                            }
                                            nExceptionCount = nGoodChars - nRejectChars;
                                            // The first pass wins only with a strictly higher
                                            // score, so ties go to the second pass. For example,
                                            // scores of 8 and 8 keep MICRInfo2. DoneCombo is set
                                            // only when the first-pass result is kept.
                                            if (ExceptionCount > nExceptionCount)
                                            {
                                                m_ampMICRInfo = MICRInfo;
                                                PassStep = 0;
                                                m_micr_nDoneCombo = 1;
                                            }
                                            else
                                            {
                                                m_ampMICRInfo = MICRInfo2;
                                                PassStep = 1;
                                            }
                                            if (!(pWorkImage == (IntPtr)(0)))
                                            {
                                                // The shared image is replaced only when the second
                                                // pass won and image update is on, so the caller's
                                                // image matches the one the kept result was read
                                                // from.
                                                if (m_micr_nDoImageUpdate > 0 & PassStep > 0)
                                                {
                                                    // Same replace sequence as in the hardware route:
                                                    // metrics, free the old shared image, create a
                                                    // bilevel or gray image by depth, then copy. Each
                                                    // step is guarded by the previous status.
                                                    nRet = AmpLibAPI.ampGetGrayImageMetrics(ref pWorkImage, ref RegionWidth, ref RegionHeight, ref RegionX, ref RegionY, ref nWorkHres, ref nWorkVres, ref nWorkColors);
                                                    if (nRet == 0)
                                                    {
                                                        nRet = AmpLibAPI.ampFreeImage(ref m_pWorkImage);
                                                    }
                                                    if (nRet == 0)
                                                    {
                                                        nNewWidth = 0;
                                                        nNewHeight = 0;
                                                        if (nWorkColors < 8)
                                                        {
                                                            nRet = AmpLibAPI.ampCreateWorkImage(ref m_pWorkImage, ref nNewWidth, ref nNewHeight);
                                                        }
                                                        else
                                                        {
                                                            nRet = AmpLibAPI.ampCreateGrayWorkImage(ref m_pWorkImage, ref nNewWidth, ref nNewHeight);
                                                        }
                                                    }
                                                    if (nRet == 0)
                                                    {
                                                        nRet = AmpLibAPI.ampCopyImage(ref pWorkImage, ref m_pWorkImage);
                                                    }
                                                    PassStep = 0;
                                                    m_micr_nDoneUpdate = 1;
                                                }
                                                // The local copy is released after either outcome,
                                                // since the shared image now holds its own copy if
                                                // one was made.
                                                AmpLibAPI.ampFreeImage(ref pWorkImage);
                                                pWorkImage = (IntPtr)(0);
                                            }
                                        }
                                        else
                                        {
                                            // A failed second read releases the local copy. The
                                            // nonzero status skips the skew and flag updates
                                            // below.
                                            AmpLibAPI.ampFreeImage(ref pWorkImage);
                                            pWorkImage = (IntPtr)(0);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The status is captured before reporting. Only a status of 0 refreshes skew, rotation
            // and repair from the kept result.
            int nResult = nRet;
            if (nRet == 0)
            {
                m_micr_dblSkew = m_ampMICRInfo.Skew;
                m_micr_nDone180 = m_ampMICRInfo.Done180;
                m_micr_nDoneRepair = m_ampMICRInfo.DoneRepair;
            }
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("Post ReadMICR Parameters\r\n");
                DbgPrint("      MICR Results = " + BytesToString(m_ampMICRInfo.resultchar) + "\r\n");
                DbgPrint("      DoneRepair = " + m_ampMICRInfo.DoneRepair + "\r\n");
                DbgPrint("      Done180 = " + m_ampMICRInfo.Done180 + "\r\n");
                DbgPrint("      DoneCombo = " + m_micr_nDoneCombo + "\r\n");
                DbgPrint("      DoneImageUpdate = " + m_micr_nDoneUpdate + "\r\n");
                DbgPrint("      Skew = " + m_ampMICRInfo.Skew + "\r\n");
            }
            // The outputs always come from m_ampMICRInfo, whichever route or pass produced it.
            pVal = BytesToString(m_ampMICRInfo.resultchar);
            nCount = m_ampMICRInfo.lastchar;
            return nResult;
        }

        /// <summary>
        /// nMode 0 or 1 selects the verify kind, and any value above 1 returns ampERR_INVARG
        /// without running the verifier. The read and verify strings and counts are returned
        /// through the ref parameters, and the method returns the verifier status.
        /// </summary>
        public int VerifyMICR(int nMode, int nHardwareCount, string pHardwareMICR, ref string pReadMICR, ref int nReadCount, ref string pVerifyMICR, ref int nVerifyCount)
        {
            int Ampret = 0;

            // The flags and all three structures are cleared so nothing left over from an earlier
            // ReadMICR or VerifyMICR reaches the verifier.
            m_micr_dblSkew = 0;
            m_micr_nDone180 = 0;
            m_micr_nDoneRepair = 0;
            m_micr_nDoneUpdate = 0;
            m_micr_nDoneCombo = 0;
            m_ampMICRInfo.ZeroMemory();
            m_ampMHI.ZeroMemory();
            m_ampMRI.ZeroMemory();

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("You have called VerifyMICR!\r\n");
                DbgPrint("      Input mode = " + nMode + "\r\n");
                DbgPrint("      Hardware Count = " + nHardwareCount + "\r\n");
            }

            // Reading parameters are loaded into the cleared structure before it is handed to the
            // verifier.
            nSetupMICRParam(ref m_ampMICRInfo);

            // The application directory is passed on to the verifier; when none is set the
            // verifier keeps its default install directory.
            if (!string.IsNullOrEmpty(m_micr_szAppDirectory))
                m_AMPVerify.amptpSetAppDirectory(m_micr_szAppDirectory);
            if (nMode > 1)
            {
                Ampret = AmpLibAPI.ampERR_INVARG;
            }
            else
            {
                // Setup the input MICR string
                StringToBytes(pHardwareMICR, ref m_ampMHI.resultchar);
                // lastchar becomes the string length, and the terminator is written at that index.
                // For example, a 40-character input is stored in bytes 0 to 39 with the terminator
                // at 40, so the buffer needs length + 1 bytes.
                m_ampMHI.lastchar = pHardwareMICR.Length;
                m_ampMHI.resultchar[m_ampMHI.lastchar] = System.Convert.ToByte(0);
                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("      Hardware/937 Input = " + BytesToString(m_ampMHI.resultchar) + "\r\n");
                }
                Ampret = 0;

                // Setup input image
                m_AMPVerify.amptpSetVerifyInfoStructure(ref m_ampMICRInfo);
                m_AMPVerify.amptpSetVerifyReadInfoStructure(ref m_ampMRI);
                m_AMPVerify.amptpSetVerifyHardwareInfoStructure(ref m_ampMHI);
                m_AMPVerify.amptpSetInputWorkImage(m_pWorkImage);
                m_AMPVerify.amptpSetInputFilename("");
                m_AMPVerify.amptpSetVerifyItemSeqNumber("");

                m_AMPVerify.amptpSetVerifyImageUpdate(m_micr_nDoImageUpdate);
                m_AMPVerify.amptpSetVerifyRetry(m_micr_nVerifyRetry);
                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("      Image Update = " + m_micr_nDoImageUpdate + "\r\n");
                    DbgPrint("      Retry = " + m_micr_nVerifyRetry + "\r\n");
                }

                if (m_nDebugTraceEnable != 0)
                {
                    if (nMode == 0)
                    {
                        DbgPrint("Performing MICR Verify \r\n");
                    }
                    else if (nMode == 1)
                    {
                        DbgPrint("Performing IRD Verify \r\n");
                    }
                    else
                    {
                        DbgPrint("Performing Unknown Verify \r\n");
                    }
                }

                // nMode works: 0 = MICR, 1 = IRD
                Ampret = m_AMPVerify.amptpRunVerify(2 + nMode, 2);
                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("      Verify output status = " + Ampret + "\r\n");
                }
                if (Ampret == 0)
                {
                    // The results are copied back into the three structures only when the verifier
                    // returns 0.
                    m_AMPVerify.amptpGetVerifyOpInfoStructure(ref m_ampMICRInfo);
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Retrieving verify results ... \r\n");
                    }
                    m_AMPVerify.amptpGetVerifyOpReadInfoStructure(ref m_ampMRI);
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Retrieving hardware input ... \r\n");
                    }
                    m_AMPVerify.amptpGetVerifyOpHardwareInfoStructure(ref m_ampMHI);
                }
            }

            // Did we do any corrections
            int nResult = Ampret;
            // Skew, rotation and repair come from the verifier's output structure and only when it
            // returned 0.
            if (Ampret == 0)
            {
                m_micr_dblSkew = m_ampMICRInfo.Skew;
                m_micr_nDone180 = m_ampMICRInfo.Done180;
                m_micr_nDoneRepair = m_ampMICRInfo.DoneRepair;
            }
            // Something went wrong, get the error status
            if (Ampret != 0)
            {
                // On failure, the read and verify strings are blanked and their counts zeroed, so
                // the caller gets empty strings with count 0. The hardware input structure keeps
                // its contents.
                StringToBytes("", ref m_ampMRI.resultchar);
                m_ampMRI.lastchar = 0;
                StringToBytes("", ref m_ampMICRInfo.resultchar);
                m_ampMICRInfo.lastchar = 0;
            }

            // Trace call
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("Post VerifyMICR Parameters\r\n");
                DbgPrint("      MICR Results = " + BytesToString(m_ampMICRInfo.resultchar) + "\r\n");
                DbgPrint("      Hardware Input = " + BytesToString(m_ampMHI.resultchar) + "\r\n");
                DbgPrint("      Verify Results = " + BytesToString(m_ampMRI.resultchar) + "\r\n");
                DbgPrint("      DoneRepair = " + m_ampMICRInfo.DoneRepair + "\r\n");
                DbgPrint("      Done180 = " + m_ampMICRInfo.Done180 + "\r\n");
                DbgPrint("      DoneCombo = " + m_micr_nDoneCombo + "\r\n");
                DbgPrint("      DoneImageUpdate = " + m_micr_nDoneUpdate + "\r\n");
                DbgPrint("      Skew = " + m_ampMICRInfo.Skew + "\r\n");
            }

            // From resultchar buffer to outData parameter
            pReadMICR = BytesToString(m_ampMICRInfo.resultchar);
            nReadCount = m_ampMICRInfo.lastchar;
            pVerifyMICR = BytesToString(m_ampMRI.resultchar);
            nVerifyCount = m_ampMRI.lastchar;

            // Return with the result of verify
            return nResult;
        }
    }
}
