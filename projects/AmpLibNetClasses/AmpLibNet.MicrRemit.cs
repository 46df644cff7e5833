/*
 * Reads the E-13B MICR line from the class's current work image through the native AmpLibAPI
 * routines and stores the results in class fields. ReadMICRRemit also reads the amount, date and
 * check number fields. Both readers build the settings structure m_ampMICRInfo from the m_micr_*
 * options, optionally upscale a low-resolution image, then prepare or copy it into a temporary
 * image, optionally despeckle it, and read it. ReadMICRPage can first read the untouched image and
 * keep whichever of the two reads scores better. When image update is on and the image was
 * altered, the prepared image replaces m_pWorkImage. The Get*Region methods and remit* properties
 * only return fields stored by the most recent read.
 */
using System;
using System.Drawing.Imaging;
using AmpLibNetClasses;

namespace AmpLibNetClasses
{
	public partial class AmpLibNet
	{
        /// <summary>
        /// Reads the MICR band from the current work image.
        /// Returns 0 on success; pVal receives the MICR text and nCount the character count reported by the reader.
        /// </summary>
        public int ReadMICRPage(ref string pVal, ref int nCount)
        {
            // ReadMICRPage returns 1 when there is no work image. Otherwise it returns the status
            // of the last native call it made, with 0 meaning success. Whatever the status, pVal
            // and nCount are taken from m_ampMICRInfo. That structure still holds the configured
            // settings, with no read result, when no read result was adopted.
            nint pVoid = default;
            int nWidth = default(int), nHeight = default(int), nLeftOffset = default(int), nTopOffset = default(int), nMaxWidth = default(int), nMaxHeight = default(int), nBitDepth = default(int),
            nBitDepth2 = default(int), xRes = default(int), yRes = default(int);
            int nStatus, nIdx;
            nint pTestImage;
            AmpLibAPI.ampMICRINFO MyMICRInfo = new AmpLibAPI.ampMICRINFO();
            AmpLibAPI.ampMICRINFO ReversedMICRInfo = new AmpLibAPI.ampMICRINFO();
            nint pPrepImage;
            AmpLibAPI.ampPrepInfo PrepInfo = new AmpLibAPI.ampPrepInfo();
            int nTotalWildCount, nBlankWildCount, nDiffChars;
            int nLeftROI = 0;
            int nTopROI = 0;
            int nWidthROI = 0;
            int nHeightROI = 0;
            // nReturnMode ends as 1 only when the result of the read on the prepared image is the
            // one returned; it gates the replacement of the work image.
            int nReturnMode = 0;
            int nFirstChar = 0;
            int nFirstPassGood = 0;
            int nFirstPassRejects = 0;
            int nGoodChars = 0;
            int nWildFaces = 0;
            int nTotalGoodInit;
            int nComboOrientation;
            int tempV1;
            int tempV2;
            int tempV3;
            // bAbort is set when creating the preparation target or scaling into it fails, and it
            // makes the final cleanup block skip pPrepImage.
            bool bAbort = false;
            // Results of the previous call are cleared first, so a failed call leaves skew and the
            // done flags at 0 rather than at stale values.
            m_micr_dblSkew = 0;
            m_micr_nDone180 = 0;
            m_micr_nDoneRepair = 0;
            m_micr_nDoneUpdate = 0;
            m_micr_nDoneCombo = 0;
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("You have called ReadMICRPage!\r\n");
            }
            // Setup the AmpLib MICR info structure with the MICR settings stored in the class
            m_ampMICRInfo.ZeroMemory();
            // The storage path is the application directory, with a backslash appended when it is
            // missing, followed by storage.dat. For example, D:\App becomes D:\App\storage.dat. An
            // empty directory falls back to a fixed default install folder.
            string storageFilename = m_micr_szAppDirectory;
            if (storageFilename.Length > 0)
            {
                // CompareString with false is a binary, case-sensitive comparison of the last
                // character against a backslash.
                if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Microsoft.VisualBasic.CompilerServices.Conversions.ToString(storageFilename[storageFilename.Length - 1]), "\\", false) != 0)
                    storageFilename += "\\";
            }
            else
                storageFilename = "C:\\Program Files\\MelsaRia\\AmpLib\\bin\\";
            storageFilename += "storage.dat";
            StringToBytes(storageFilename, ref m_ampMICRInfo.infile);
            StringToBytes("", ref m_ampMICRInfo.outfile);
            // Copies the first CODEMAX characters of m_micr_szTranslator as single bytes. The
            // string must hold at least CODEMAX characters. The checked cast throws
            // OverflowException for any character whose Asc code lies outside 0 to 255.
            for (nIdx = 0; nIdx < CODEMAX; nIdx++)
                m_ampMICRInfo.translator[nIdx] = checked((byte)Microsoft.VisualBasic.Strings.Asc(m_micr_szTranslator[nIdx]));
            // Each on/off option is normalised to 0 or 1: any positive setting turns it on, and
            // zero or a negative value turns it off.
            if (m_micr_nDoRepair > 0)
            {
                m_ampMICRInfo.Dorepair = 1;
            }
            else
            {
                m_ampMICRInfo.Dorepair = 0;
            }
            // Image repair inside the reader is always switched off here, whatever the class
            // settings are.
            m_ampMICRInfo.DoImageRepair = 0;
            if (m_micr_nDo180 > 0)
            {
                m_ampMICRInfo.Do180 = 1;
            }
            else
            {
                m_ampMICRInfo.Do180 = 0;
            }
            if (m_micr_nUseTranslator > 0)
            {
                m_ampMICRInfo.UseTranslator = 1;
            }
            else
            {
                m_ampMICRInfo.UseTranslator = 0;
            }
            m_ampMICRInfo.NoBlanks = m_micr_nNoBlanks;
            m_ampMICRInfo.Code = e_ampOCRE13B;
            m_ampMICRInfo.MinCon = m_micr_nMinCon;
            m_ampMICRInfo.NoRules = m_micr_nNoRules;
            m_ampMICRInfo.Rules = 0;
            m_ampMICRInfo.MaxTime = m_micr_lMaxTime;
            m_ampMICRInfo.StartTime = 0;
            if (m_micr_nForceResolution > 0)
            {
                m_ampMICRInfo.Resolution = m_micr_nResolution;
            }
            else
            {
                m_ampMICRInfo.Resolution = -1;
            }
            pPrepImage = new IntPtr(0);
            // Two separate structures keep the first read on the untouched image (MyMICRInfo)
            // apart from the read on the prepared image (ReversedMICRInfo), so the two can be
            // compared before one is copied into m_ampMICRInfo. Only ReversedMICRInfo is given the
            // storage path in this method.
            MyMICRInfo.Initialize();
            ReversedMICRInfo.Initialize();
            MyMICRInfo.ZeroMemory();
            ReversedMICRInfo.ZeroMemory();
            StringToBytes(storageFilename, ref ReversedMICRInfo.infile);
            StringToBytes("", ref ReversedMICRInfo.outfile);
            // pTestImage is a local copy of the handle that is passed by ref to the native calls.
            // m_pWorkImage itself is only replaced by the image-update block near the end.
            pTestImage = m_pWorkImage;
            if (m_pWorkImage == (IntPtr)0)
            {
                // Without a work image no native call is made, and the outputs come from the
                // zeroed m_ampMICRInfo.
                nStatus = 1;
            }
            else
            {
                nStatus = 0;
                // nComboOrientation starts at 1, meaning the prepared image must also be read, and
                // is cleared only when the first pass is good enough to stand alone.
                // nTotalGoodInit starts at TOTALGOODINIT, which is the score the prepared read
                // must reach when no first pass runs.
                nComboOrientation = 1;
                nFirstPassGood = 0;
                nTotalGoodInit = TOTALGOODINIT;
                nGoodChars = 0;
                nWildFaces = 0;
                nDiffChars = 0;
                nFirstPassRejects = 0;
                nReturnMode = 0;
                // With m_micr_nCombo at -1 a first read is made on the untouched work image. Its
                // MICR rectangle is stored whether or not that read succeeded.
                if (m_micr_nCombo == -1)
                {
                    nSetupMICRParam(ref MyMICRInfo);
                    nStatus = AmpLibAPI.ampReadMicrPage(ref pTestImage, ref MyMICRInfo, ref nLeftROI, ref nTopROI, ref nWidthROI, ref nHeightROI);
                    m_micr_nRegionLeft = nLeftROI;
                    m_micr_nRegionTop = nTopROI;
                    m_micr_nRegionRight = nLeftROI + nWidthROI;
                    m_micr_nRegionBottom = nTopROI + nHeightROI;
                    if (nStatus == 0)
                    {
                        // The byte at position lastchar is zeroed so the text ends there. A
                        // lastchar that is negative or past the buffer is clamped to the final
                        // slot before writing.
                        nFirstChar = MyMICRInfo.lastchar;
                        if (nFirstChar < 0 | nFirstChar >= MyMICRInfo.resultchar.Length)
                            nFirstChar = MyMICRInfo.resultchar.Length - 1;
                        MyMICRInfo.resultchar[nFirstChar] = 0;
                        // Counts positions 0 through lastchar-1, kept within the buffer; if lastchar is 0 or negative the
                        // loop body never runs and both counts stay 0.
                        nTotalWildCount = Math.Min(MyMICRInfo.lastchar, MyMICRInfo.resultchar.Length) - 1;
                        nIdx = 0;
                        while (nIdx <= nTotalWildCount)
                        {
                            byte ch = MyMICRInfo.resultchar[nIdx];
                            if (ch == 42) // '*' wild card char
                            {
                                nFirstPassRejects = nFirstPassRejects + 1;
                            }
                            else if (ch != 32) // Not blank space char
                            {
                                nFirstPassGood = nFirstPassGood + 1;
                            }
                            nIdx = nIdx + 1;
                        }
                        // The first-pass score is good characters minus rejects. For example,
                        // "12*45 " with lastchar 6 holds 4 good characters, 1 reject and 1 blank,
                        // so the score is 3.
                        nTotalGoodInit = nFirstPassGood - nFirstPassRejects;
                        // & binds tighter than |, so the first pass is accepted alone in two
                        // cases. One is when it has more good characters than m_micr_nComboChars
                        // and no rejects. The other is when it read nothing at all and neither
                        // filtering nor rotation is enabled. Both operators evaluate every
                        // operand.
                        if (nFirstPassGood > m_micr_nComboChars & nFirstPassRejects == 0 | nFirstPassGood == 0 & nFirstPassRejects == 0 & m_micr_nMICRFilterEnable == 0 & m_micr_nRotate == 0)
                        {
                            nComboOrientation = 0;
                        }
                    }
                    if (nComboOrientation == 0)
                    {
                        // Accepting the first pass copies MyMICRInfo over the configured
                        // m_ampMICRInfo and skips all image preparation.
                        m_ampMICRInfo = MyMICRInfo;
                        m_micr_nDoneCombo = 1;
                    }
                }
                if (nComboOrientation != 0)
                {
                    // Size, bit depth and horizontal resolution of the work image are collected
                    // first. Then the target pPrepImage is created to match the bit depth: 1 bit
                    // gives a binary work image, up to 8 bits a gray one, and anything deeper a
                    // color one.
                    nStatus = AmpLibAPI.ampGetGrayImageMetrics(ref pTestImage, ref nWidth, ref nHeight, ref nLeftOffset, ref nTopOffset, ref nMaxWidth, ref nMaxHeight, ref nBitDepth);
                    if (nStatus == 0)
                    {
                        nStatus = AmpLibAPI.ampGetImageResolution(ref pTestImage, ref xRes, ref yRes);
                    }
                    if (nStatus == 0)
                    {
                        if (nBitDepth == 1)
                        {
                            tempV1 = 0;
                            tempV2 = 0;
                            nStatus = AmpLibAPI.ampCreateWorkImage(ref pPrepImage, ref tempV1, ref tempV2);
                        }
                        else if (nBitDepth <= 8)
                        {
                            tempV2 = 0;
                            tempV1 = 0;
                            nStatus = AmpLibAPI.ampCreateGrayWorkImage(ref pPrepImage, ref tempV2, ref tempV1);
                        }
                        else
                        {
                            tempV1 = 0;
                            tempV2 = 0;
                            tempV3 = 0;
                            nStatus = AmpLibAPI.ampCreateColorWorkImage(ref pPrepImage, ref tempV1, ref tempV2, ref tempV3);
                        }
                    }
                    // A failure to read metrics or create the target aborts the preparation path,
                    // and nStatus keeps that failure as the return value.
                    if (nStatus != 0)
                    {
                        bAbort = true;
                    }
                    else
                    {
                        // The mask -(xRes < 151 ? 1 : 0) is -1, with all bits set, below 151 dpi
                        // and 0 otherwise. Upscaling therefore happens only when
                        // m_micr_nMICRPrescale is non-zero and xRes is 150 or less. For example,
                        // xRes 100 with prescale 1 gives 1 & -1 = 1, while xRes 200 gives 0.
                        if ((m_micr_nMICRPrescale & -(xRes < 151 ? 1 : 0)) != 0)
                        {
                            // With both prescale and preparation on, the image is first scaled
                            // into the temporary pVoid, then prepared from pVoid into pPrepImage.
                            // pVoid is freed straight after the preparation call.
                            if (m_micr_nMICRImagePrep != 0)
                            {
                                if (nBitDepth == 1)
                                {
                                    tempV3 = 0;
                                    tempV2 = 0;
                                    nStatus = AmpLibAPI.ampCreateWorkImage(ref pVoid, ref tempV3, ref tempV2);
                                }
                                else if (nBitDepth <= 8)
                                {
                                    tempV2 = 0;
                                    tempV3 = 0;
                                    nStatus = AmpLibAPI.ampCreateGrayWorkImage(ref pVoid, ref tempV2, ref tempV3);
                                }
                                else
                                {
                                    tempV3 = 0;
                                    tempV2 = 0;
                                    tempV1 = 0;
                                    nStatus = AmpLibAPI.ampCreateColorWorkImage(ref pVoid, ref tempV3, ref tempV2, ref tempV1);
                                }
                                if (nStatus == 0)
                                {
                                    if (nBitDepth == 1)
                                    {
                                        tempV1 = 0;
                                        // For 1-bit images the scale target is twice the width and
                                        // height, so 1700 by 800 becomes 3400 by 1600. Deeper
                                        // images go through ampGrayInterpolate instead.
                                        tempV2 = 2 * nWidth;
                                        tempV3 = 2 * nHeight;
                                        nStatus = AmpLibAPI.ampScaleImage(ref pTestImage, ref pVoid, ref tempV1, ref nWidth, ref tempV2, ref nHeight, ref tempV3);
                                    }
                                    else
                                    {
                                        nStatus = AmpLibAPI.ampGrayInterpolate(ref pTestImage, ref pVoid);
                                    }
                                }
                                if (nStatus != 0)
                                {
                                    bAbort = true;
                                }
                                else
                                {
                                    nSetupMICRPrep(ref PrepInfo);
                                    nStatus = AmpLibAPI.ampPrepMicr(ref pVoid, ref pPrepImage, ref PrepInfo);
                                    AmpLibAPI.ampFreeImage(ref pVoid);
                                }
                            }
                            else if (nBitDepth == 1)
                            {
                                tempV3 = 0;
                                tempV2 = 2 * nWidth;
                                tempV1 = 2 * nHeight;
                                nStatus = AmpLibAPI.ampScaleImage(ref pTestImage, ref pPrepImage, ref tempV3, ref nWidth, ref tempV2, ref nHeight, ref tempV1);
                            }
                            else
                            {
                                nStatus = AmpLibAPI.ampGrayInterpolate(ref pTestImage, ref pPrepImage);
                            }
                        }
                        else if (m_micr_nMICRImagePrep != 0)
                        {
                            nSetupMICRPrep(ref PrepInfo);
                            nStatus = AmpLibAPI.ampPrepMicr(ref pTestImage, ref pPrepImage, ref PrepInfo);
                        }
                        else
                        {
                            nStatus = AmpLibAPI.ampCopyImage(ref pTestImage, ref pPrepImage);
                        }
                        // If bAbort is already set, pPrepImage is left alone here. Otherwise a
                        // failed step frees it and zeroes the handle, so the final cleanup block
                        // skips it.
                        if (nStatus != 0)
                        {
                            if (!bAbort)
                            {
                                AmpLibAPI.ampFreeImage(ref pPrepImage);
                                pPrepImage = new IntPtr(0);
                            }
                        }
                        else
                        {
                            // Despeckling uses the configured filter type and threshold on
                            // pPrepImage in place. A failure frees the image and stops the second
                            // read.
                            if (m_micr_nMICRFilterEnable != 0)
                            {
                                nStatus = nDespeckleImage(ref pPrepImage, m_micr_nMICRFilterType, m_micr_nMICRFilterThresh);
                                if (nStatus != 0)
                                {
                                    AmpLibAPI.ampFreeImage(ref pPrepImage);
                                    pPrepImage = new IntPtr(0);
                                }
                            }
                            if (nStatus == 0)
                            {
                                // Second read, on the prepared image. Its rectangle overwrites the
                                // one from the first pass even when this read fails.
                                nSetupMICRParam(ref ReversedMICRInfo);
                                nStatus = AmpLibAPI.ampReadMicrPage(ref pPrepImage, ref ReversedMICRInfo, ref nLeftROI, ref nTopROI, ref nWidthROI, ref nHeightROI);
                                m_micr_nRegionLeft = nLeftROI;
                                m_micr_nRegionTop = nTopROI;
                                m_micr_nRegionRight = nLeftROI + nWidthROI;
                                m_micr_nRegionBottom = nTopROI + nHeightROI;
                                if (nStatus == 0)
                                {
                                    nFirstChar = ReversedMICRInfo.lastchar;
                                    if (nFirstChar < 0 | nFirstChar >= ReversedMICRInfo.resultchar.Length)
                                        nFirstChar = ReversedMICRInfo.resultchar.Length - 1;
                                    ReversedMICRInfo.resultchar[nFirstChar] = 0;
                                    nGoodChars = 0;
                                    nWildFaces = 0;
                                    // Same counting as the first pass; here the score becomes
                                    // nDiffChars.
                                    nBlankWildCount = Math.Min(ReversedMICRInfo.lastchar, ReversedMICRInfo.resultchar.Length) - 1;
                                    nIdx = 0;
                                    while (nIdx <= nBlankWildCount)
                                    {
                                        byte ch = ReversedMICRInfo.resultchar[nIdx];
                                        if (ch == 42) // '*' wild card char
                                        {
                                            nWildFaces = nWildFaces + 1;
                                        }
                                        else if (ch != 32) // Not blank space char
                                        {
                                            nGoodChars = nGoodChars + 1;
                                        }
                                        nIdx = nIdx + 1;
                                    }
                                    nDiffChars = nGoodChars - nWildFaces;
                                    // Ties go to the prepared read: the first pass is kept only
                                    // when its score is strictly higher. For example, a first-pass
                                    // score of 3 against a prepared read with 5 good and 0 wild
                                    // gives 3 > 5 false, so ReversedMICRInfo is used and
                                    // nReturnMode becomes 1. Without a first pass, nTotalGoodInit
                                    // is still TOTALGOODINIT. A prepared read scoring below it is
                                    // then replaced by the zeroed, never-read MyMICRInfo.
                                    if (nTotalGoodInit > nDiffChars)
                                    {
                                        m_ampMICRInfo = MyMICRInfo;
                                        nReturnMode = 0;
                                        // m_micr_nDoneCombo marks that the first-pass result is
                                        // the one returned.
                                        m_micr_nDoneCombo = 1;
                                    }
                                    else
                                    {
                                        m_ampMICRInfo = ReversedMICRInfo;
                                        nReturnMode = 1;
                                    }
                                }
                                else
                                {
                                    // After a failed second read the prepared image is freed and
                                    // m_ampMICRInfo keeps the configured settings.
                                    AmpLibAPI.ampFreeImage(ref pPrepImage);
                                    pPrepImage = new IntPtr(0);
                                }
                            }
                        }
                    }
                }
                // This block runs only when the preparation path completed and left a live
                // prepared image. Because of nReturnMode, the work image is replaced only by a
                // prepared image whose text was actually returned.
                if (!bAbort && !(pPrepImage == (IntPtr)0))
                {
                    if (m_micr_nDoImageUpdate > 0 & nReturnMode > 0)
                    {
                        // The replacement reads the prepared image's bit depth, frees
                        // m_pWorkImage, creates a new work image (binary below 8 bits, gray
                        // otherwise), and copies the prepared pixels into it. Each step runs only
                        // if the one before succeeded, and the last status becomes the return
                        // value.
                        nStatus = AmpLibAPI.ampGetGrayImageMetrics(ref pPrepImage, ref nWidth, ref nHeight, ref nLeftOffset, ref nTopOffset, ref nMaxWidth, ref nMaxHeight, ref nBitDepth2);
                        if (nStatus == 0)
                        {
                            nStatus = AmpLibAPI.ampFreeImage(ref m_pWorkImage);
                        }
                        if (nStatus == 0)
                        {
                            if (nBitDepth2 < 8)
                            {
                                tempV2 = 0;
                                tempV3 = 0;
                                nStatus = AmpLibAPI.ampCreateWorkImage(ref m_pWorkImage, ref tempV2, ref tempV3);
                            }
                            else
                            {
                                tempV3 = 0;
                                tempV2 = 0;
                                nStatus = AmpLibAPI.ampCreateGrayWorkImage(ref m_pWorkImage, ref tempV3, ref tempV2);
                            }
                        }
                        if (nStatus == 0)
                        {
                            nStatus = AmpLibAPI.ampCopyImage(ref pPrepImage, ref m_pWorkImage);
                        }
                        nReturnMode = 0;
                        m_micr_nDoneUpdate = 1;
                    }
                    // The prepared image is freed here whenever this block runs, whether or not
                    // the work image was replaced.
                    AmpLibAPI.ampFreeImage(ref pPrepImage);
                    pPrepImage = new IntPtr(0);
                }
            }
            // Status holds the last native status. Skew and the 180 and repair flags are copied
            // out only on success, so after a failure they keep the zeros set at the start.
            int Status = nStatus;
            if (nStatus == 0)
            {
                m_micr_dblSkew = m_ampMICRInfo.Skew;
                m_micr_nDone180 = m_ampMICRInfo.Done180;
                m_micr_nDoneRepair = m_ampMICRInfo.DoneRepair;
            }
            // storageFilename is reused here to hold the result text for the trace output.
            storageFilename = BytesToString(m_ampMICRInfo.resultchar);
            if (0 != m_nDebugTraceEnable)
            {
                DbgPrint("Post ReadMICRPage Parameters\r\n");
                DbgPrint("      MICR Results = " + storageFilename + "\r\n");
                DbgPrint("      DoneRepair = " + m_ampMICRInfo.DoneRepair.ToString() + "\r\n");
                DbgPrint("      Done180 = " + m_ampMICRInfo.Done180.ToString() + "\r\n");
                DbgPrint("      DoneCombo = " + m_micr_nDoneCombo.ToString() + "\r\n");
                DbgPrint("      DoneImageUpdate = " + m_micr_nDoneUpdate.ToString() + "\r\n");
                DbgPrint("      Skew = " + m_ampMICRInfo.Skew.ToString() + "\r\n");
                DbgPrint("      MICR region margins: \r\n");
                DbgPrint("      Left = " + m_micr_nRegionLeft.ToString() + "\r\n");
                DbgPrint("      Top = " + m_micr_nRegionTop.ToString() + "\r\n");
                DbgPrint("      Right = " + m_micr_nRegionRight.ToString() + "\r\n");
                DbgPrint("      Bottom = " + m_micr_nRegionBottom.ToString() + "\r\n");
            }
            // nCount is the lastchar reported by the reader rather than the length of pVal; the
            // two can differ when lastchar was clamped to the buffer.
            pVal = BytesToString(m_ampMICRInfo.resultchar);
            nCount = m_ampMICRInfo.lastchar;
            return Status;
        }

        /// <summary>
        /// Returns the MICR rectangle stored by the last ReadMICRPage or ReadMICRRemit, with right
        /// and bottom computed as left plus width and top plus height. Note the argument order:
        /// top, left, right, bottom. ReadMICRPage does not clear these fields, while ReadMICRRemit
        /// zeroes them and fills them only on a successful read.
        /// </summary>
        public void GetMICRRegion(ref int pnTop, ref int pnLeft, ref int pnRight, ref int pnBottom)
	    {
	      pnTop = m_micr_nRegionTop;
	      pnLeft = m_micr_nRegionLeft;
	      pnRight = m_micr_nRegionRight;
	      pnBottom = m_micr_nRegionBottom;
	    }

	  /// <summary>
	  /// Amount-field rectangle from the last ReadMICRRemit. It is all zeros after a failed read,
	  /// and ReadMICRPage never changes it.
	  /// </summary>
	  public void GetRemitAmountRegion(ref int pnTop, ref int pnLeft, ref int pnRight, ref int pnBottom)
	    {
	      pnTop = m_remitAmount_nRegionTop;
	      pnLeft = m_remitAmount_nRegionLeft;
	      pnRight = m_remitAmount_nRegionRight;
	      pnBottom = m_remitAmount_nRegionBottom;
	    }

	  /// <summary>
	  /// Date-field rectangle, filled and reset under the same rules as the amount rectangle.
	  /// </summary>
	  public void GetRemitDateRegion(ref int pnTop, ref int pnLeft, ref int pnRight, ref int pnBottom)
	    {
	      pnTop = m_remitDate_nRegionTop;
	      pnLeft = m_remitDate_nRegionLeft;
	      pnRight = m_remitDate_nRegionRight;
	      pnBottom = m_remitDate_nRegionBottom;
	    }

	  /// <summary>
	  /// Check-number rectangle, filled and reset under the same rules as the amount rectangle.
	  /// </summary>
	  public void GetRemitCheckNumberRegion(ref int pnTop, ref int pnLeft, ref int pnRight, ref int pnBottom)
	    {
	      pnTop = m_remitNumber_nRegionTop;
	      pnLeft = m_remitNumber_nRegionLeft;
	      pnRight = m_remitNumber_nRegionRight;
	      pnBottom = m_remitNumber_nRegionBottom;
	    }

	  /// <summary>
	  /// Whole remit area, as returned through the ROI arguments of ampReadMicrRemit. ReadMICRRemit
	  /// does not reset it at the start, so a failed read leaves the previous values.
	  /// </summary>
	  public void GetRemitCheckRegion(ref int pnTop, ref int pnLeft, ref int pnRight, ref int pnBottom)
	    {
	      pnTop = m_nRemitRegionTop;
	      pnLeft = m_nRemitRegionLeft;
	      pnRight = m_nRemitRegionRight;
	      pnBottom = m_nRemitRegionBottom;
	    }

  /// <summary>
  /// Confidence of the amount read, copied from nCarConfidence. It is 0 after a failed
  /// ReadMICRRemit.
  /// </summary>
  public int remitAmountConfidence
	  {
	    get
	    {
	      return m_remitAmount_nConfidence;
	    }
	  }
  
	  public int remitDateConfidence
	  {
	    get
	    {
	      return m_remitDate_nConfidence;
	    }
	  }

	  public int remitCheckNumberConfidence
	  {
	    get
	    {
	      return m_remitNumber_nConfidence;
	    }
	  }

	  /// <summary>
	  /// Alternative amount text from the reader. It is empty after a failed ReadMICRRemit.
	  /// </summary>
	  public string remitAlternateAmount
	  {
	    get
	    {
	      return m_remitAmount_szAltValue;
	    }
	  }

	  public string remitAlternateDate
	  {
	    get
	    {
	      return m_remitDate_szAltValue;
	    }
	  }

	  /// <summary>
	  /// Alternative check-number text; empty after a failed ReadMICRRemit.
	  /// </summary>
	  public string remitAlternateCheckNumber
	  {
	    get
	    {
	      return m_remitNumber_szAltValue;
	    }
	  }

	  /// <summary>
	  /// ReadMICRRemit makes no first pass and no comparison. It always builds a prepared image and
	  /// makes one ampReadMicrRemit call, which fills both the MICR structure (ReversedMICRInfo)
	  /// and the field results (MyCarInfo). All outputs are cleared first, so a failure returns
	  /// zeros and empty strings.
	  /// </summary>
	  public int ReadMICRRemit(ref string pMicr, ref int nMicrCount, ref string pAmount, ref int nAmountCount, ref string pDate, ref int nDateCount, ref string pCheckNumber, ref int nCheckNumberCount)
	    {
	      // pPrepImage is the prepared image that gets read; pPrepImage2 is the temporary target
	      // used when scaling comes before preparation.
	      nint pPrepImage = default;
	      int nWidth = default(int), nHeight = default(int), nLeftOffset = default(int), nTopOffset = default(int), nMaxWidth = default(int), nMaxHeight = default(int), nBitDepth = default(int), nBitDepth2 = default(int),
	      xRes = default(int), yRes = default(int);
	      int nStatus;
	      nint pTestImage;
	      AmpLibAPI.ampMICRINFO MyMICRInfo = new AmpLibAPI.ampMICRINFO();
	      AmpLibAPI.ampMICRINFO ReversedMICRInfo = new AmpLibAPI.ampMICRINFO();
	      nint pPrepImage2;
	      AmpLibAPI.ampPrepInfo PrepInfo = new AmpLibAPI.ampPrepInfo();
	      AmpLibAPI.ampCARINFO MyCarInfo = new AmpLibAPI.ampCARINFO();
	      MyCarInfo.Initialize();
	      int nLeftROI = 0;
	      int nTopROI = 0;
	      int nWidthROI = 0;
	      int nHeightROI = 0;
	      int nReturnMode = 0;
	      bool bAbort = false;
	      m_micr_nRegionLeft = 0;
	      m_micr_nRegionTop = 0;
	      m_micr_nRegionRight = 0;
	      m_micr_nRegionBottom = 0;
	      m_micr_dblSkew = 0;
	      m_micr_nDone180 = 0;
	      m_micr_nDoneRepair = 0;
	      m_micr_nDoneUpdate = 0;
	      m_micr_nDoneCombo = 0;
	      m_remitAmount_nRegionLeft = 0;
	      m_remitAmount_nRegionRight = 0;
	      m_remitAmount_nRegionTop = 0;
	      m_remitAmount_nRegionBottom = 0;
	      m_remitAmount_nConfidence = 0;
	      m_remitAmount_szValue = "";
	      m_remitAmount_szAltValue = "";
	      m_remitDate_nRegionLeft = 0;
	      m_remitDate_nRegionRight = 0;
	      m_remitDate_nRegionTop = 0;
	      m_remitDate_nRegionBottom = 0;
	      m_remitDate_nConfidence = 0;
	      m_remitDate_szValue = "";
	      m_remitDate_szAltValue = "";
	      m_remitNumber_nRegionLeft = 0;
	      m_remitNumber_nRegionRight = 0;
	      m_remitNumber_nRegionTop = 0;
	      m_remitNumber_nRegionBottom = 0;
	      m_remitNumber_nConfidence = 0;
	      m_remitNumber_szValue = "";
	      m_remitNumber_szAltValue = "";
	      if (m_nDebugTraceEnable != 0)
	      {
	        DbgPrint("You have called ReadMICRRemit!\r\n");
	      }
	      m_ampMICRInfo.ZeroMemory();
	      MyCarInfo.ZeroMemory();
	      // Same storage-path rule as ReadMICRPage: a backslash is appended when missing, and an
	      // empty directory falls back to the default folder.
	      string storageFilename = m_micr_szAppDirectory;
	      int nStorageFilenameLength = storageFilename.Length; // Store the length to avoid recalculation
	      if (nStorageFilenameLength > 0)
	      {
	        if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Microsoft.VisualBasic.CompilerServices.Conversions.ToString(storageFilename[nStorageFilenameLength - 1]), "\\", false) != 0)
	          storageFilename = storageFilename + "\\";
	      }
	      else
	        storageFilename = "C:\\Program Files\\MelsaRia\\AmpLib\\bin\\";
	      storageFilename = storageFilename + "storage.dat";
	      StringToBytes(storageFilename, ref m_ampMICRInfo.infile);
	      StringToBytes("", ref m_ampMICRInfo.outfile);
	      // Same translator copy as ReadMICRPage; it needs CODEMAX characters, each with an Asc
	      // code from 0 to 255.
	      for (int nIdx = 0; nIdx < CODEMAX; nIdx++)
	        m_ampMICRInfo.translator[nIdx] = checked((byte)Microsoft.VisualBasic.Strings.Asc(m_micr_szTranslator[nIdx]));
	      if (m_micr_nDoRepair > 0)
	      {
	        m_ampMICRInfo.Dorepair = 1;
	      }
	      else
	      {
	        m_ampMICRInfo.Dorepair = 0;
	      }
	      m_ampMICRInfo.DoImageRepair = 0;
	      if (m_micr_nDo180 > 0)
	      {
	        m_ampMICRInfo.Do180 = 1;
	      }
	      else
	      {
	        m_ampMICRInfo.Do180 = 0;
	      }
	      if (m_micr_nUseTranslator > 0)
	      {
	        m_ampMICRInfo.UseTranslator = 1;
	      }
	      else
	      {
	        m_ampMICRInfo.UseTranslator = 0;
	      }
	      m_ampMICRInfo.NoBlanks = m_micr_nNoBlanks;
	      m_ampMICRInfo.Code = e_ampOCRE13B;
	      m_ampMICRInfo.MinCon = m_micr_nMinCon;
	      m_ampMICRInfo.NoRules = m_micr_nNoRules;
	      m_ampMICRInfo.Rules = 0;
	      m_ampMICRInfo.MaxTime = m_micr_lMaxTime;
	      m_ampMICRInfo.StartTime = 0;
	      if (m_micr_nForceResolution > 0)
	      {
	        m_ampMICRInfo.Resolution = m_micr_nResolution;
	      }
	      else
	      {
	        m_ampMICRInfo.Resolution = -1;
	      }
	      pPrepImage2 = new IntPtr(0);
	      MyMICRInfo.Initialize();
	      ReversedMICRInfo.Initialize();
	      MyMICRInfo.ZeroMemory();
	      ReversedMICRInfo.ZeroMemory();
	      StringToBytes(storageFilename, ref ReversedMICRInfo.infile);
	      StringToBytes("", ref ReversedMICRInfo.outfile);
	      pTestImage = m_pWorkImage;
	      if (m_pWorkImage == (IntPtr)0)
	      {
	        nStatus = 1;
	      }
	      else
	      {
	        nStatus = 0;
	        nReturnMode = 0;
	        // Image metrics are read up front here, since every path goes through preparation.
	        nStatus = AmpLibAPI.ampGetGrayImageMetrics(ref pTestImage, ref nWidth, ref nHeight, ref nLeftOffset, ref nTopOffset, ref nMaxWidth, ref nMaxHeight, ref nBitDepth);
	        if (nStatus == 0)
	        {
	          nStatus = AmpLibAPI.ampGetImageResolution(ref pTestImage, ref xRes, ref yRes);
	        }
	        if (nStatus == 0)
	        {
	          int tempV1;
	          int tempV2;
	          int tempV3;
	          if (nBitDepth == 1)
	          {
	            tempV1 = 0;
	            tempV2 = 0;
	            nStatus = AmpLibAPI.ampCreateWorkImage(ref pPrepImage, ref tempV1, ref tempV2);
	          }
	          else if (nBitDepth <= 8)
	          {
	            tempV2 = 0;
	            tempV1 = 0;
	            nStatus = AmpLibAPI.ampCreateGrayWorkImage(ref pPrepImage, ref tempV2, ref tempV1);
	          }
	          else
	          {
	            tempV1 = 0;
	            tempV2 = 0;
	            tempV3 = 0;
	            nStatus = AmpLibAPI.ampCreateColorWorkImage(ref pPrepImage, ref tempV1, ref tempV2, ref tempV3);
	          }
	          if (nStatus == 0)
	          {
	            // Here nReturnMode marks that the image was altered. Prescaling, preparation or
	            // despeckling set it to 1, while a plain copy leaves it at 0, so only an altered
	            // image can replace m_pWorkImage.
	            if ((m_micr_nMICRPrescale & -(xRes < 151 ? 1 : 0)) != 0)
	            {
	              nReturnMode = 1;
	              if (m_micr_nMICRImagePrep != 0)
	              {
	                if (nBitDepth == 1)
	                {
	                  tempV3 = 0;
	                  tempV2 = 0;
	                  nStatus = AmpLibAPI.ampCreateWorkImage(ref pPrepImage2, ref tempV3, ref tempV2);
	                }
	                else if (nBitDepth <= 8)
	                {
	                  tempV2 = 0;
	                  tempV3 = 0;
	                  nStatus = AmpLibAPI.ampCreateGrayWorkImage(ref pPrepImage2, ref tempV2, ref tempV3);
	                }
	                else
	                {
	                  tempV3 = 0;
	                  tempV2 = 0;
	                  tempV1 = 0;
	                  nStatus = AmpLibAPI.ampCreateColorWorkImage(ref pPrepImage2, ref tempV3, ref tempV2, ref tempV1);
	                }
	                if (nStatus == 0)
	                {
	                  if (nBitDepth == 1)
	                  {
	                    tempV1 = 0;
	                    tempV2 = 2 * nWidth;
	                    tempV3 = 2 * nHeight;
	                    nStatus = AmpLibAPI.ampScaleImage(ref pTestImage, ref pPrepImage2, ref tempV1, ref nWidth, ref tempV2, ref nHeight, ref tempV3);
	                  }
	                  else
	                  {
	                    nStatus = AmpLibAPI.ampGrayInterpolate(ref pTestImage, ref pPrepImage2);
	                  }
	                }
	                // A failed scale or target creation for the temporary image sets bAbort, which
	                // keeps pPrepImage from being freed in the next failure branch.
	                if (nStatus != 0)
	                {
	                  bAbort = true;
	                }
	                else
	                {
	                  nSetupMICRPrep(ref PrepInfo);
	                  nStatus = AmpLibAPI.ampPrepMicr(ref pPrepImage2, ref pPrepImage, ref PrepInfo);
	                  AmpLibAPI.ampFreeImage(ref pPrepImage2);
	                }
	              }
	              else if (nBitDepth == 1)
	              {
	                tempV3 = 0;
	                tempV2 = 2 * nWidth;
	                tempV1 = 2 * nHeight;
	                nStatus = AmpLibAPI.ampScaleImage(ref pTestImage, ref pPrepImage, ref tempV3, ref nWidth, ref tempV2, ref nHeight, ref tempV1);
	              }
	              else
	              {
	                nStatus = AmpLibAPI.ampGrayInterpolate(ref pTestImage, ref pPrepImage);
	              }
	            }
	            else if (m_micr_nMICRImagePrep != 0)
	            {
	              nSetupMICRPrep(ref PrepInfo);
	              nStatus = AmpLibAPI.ampPrepMicr(ref pTestImage, ref pPrepImage, ref PrepInfo);
	              nReturnMode = 1;
	            }
	            else
	            {
	              nStatus = AmpLibAPI.ampCopyImage(ref pTestImage, ref pPrepImage);
	            }
	            if (nStatus != 0)
	            {
	              if (!bAbort)
	              {
	                AmpLibAPI.ampFreeImage(ref pPrepImage);
	                pPrepImage = new IntPtr(0);
	              }
	            }
	            else
	            {
	              if (m_micr_nMICRFilterEnable != 0)
	              {
	                nReturnMode = 1;
	                nStatus = nDespeckleImage(ref pPrepImage, m_micr_nMICRFilterType, m_micr_nMICRFilterThresh);
	                if (nStatus != 0)
	                {
	                  AmpLibAPI.ampFreeImage(ref pPrepImage);
	                  pPrepImage = new IntPtr(0);
	                }
	              }
	              if (nStatus == 0)
	              {
	                nSetupMICRParam(ref ReversedMICRInfo);
	                // The read is bracketed by ampForceToChangePoint calls on the same image.
	                // pPrepImage is passed by value to these calls and to ampReadMicrRemit, unlike
	                // the ref handles used elsewhere.
	                AmpLibAPI.ampForceToChangePoint(pPrepImage);
	                nStatus = AmpLibAPI.ampReadMicrRemit(pPrepImage, ref ReversedMICRInfo, ref MyCarInfo, ref nLeftROI, ref nTopROI, ref nWidthROI, ref nHeightROI);
	                AmpLibAPI.ampForceToChangePoint(pPrepImage);
	                // On success the ROI arguments give the whole remit area. MyCarInfo gives the
	                // MICR band and three field rectangles as origin plus extent. For example,
	                // nCarXRoi 900 with nCarDXRoi 300 gives an amount left of 900 and right of
	                // 1200.
	                if (nStatus == 0)
	                {
	                  m_nRemitRegionLeft = nLeftROI;
	                  m_nRemitRegionTop = nTopROI;
	                  m_nRemitRegionRight = nLeftROI + nWidthROI;
	                  m_nRemitRegionBottom = nTopROI + nHeightROI;
	                  m_micr_nRegionLeft = MyCarInfo.nMicrXRoi;
	                  m_micr_nRegionTop = MyCarInfo.nMicrYRoi;
	                  m_micr_nRegionRight = MyCarInfo.nMicrXRoi + MyCarInfo.nMicrDXRoi;
	                  m_micr_nRegionBottom = MyCarInfo.nMicrYRoi + MyCarInfo.nMicrDYRoi;
	                  m_remitAmount_nRegionLeft = MyCarInfo.nCarXRoi;
	                  m_remitAmount_nRegionRight = MyCarInfo.nCarXRoi + MyCarInfo.nCarDXRoi;
	                  m_remitAmount_nRegionTop = MyCarInfo.nCarYRoi;
	                  m_remitAmount_nRegionBottom = MyCarInfo.nCarYRoi + MyCarInfo.nCarDYRoi;
	                  m_remitAmount_nConfidence = MyCarInfo.nCarConfidence;
	                  m_remitAmount_szValue = BytesToString(MyCarInfo.szAmount);
	                  m_remitAmount_szAltValue = BytesToString(MyCarInfo.szAltAmount);
	                  m_remitDate_nRegionLeft = MyCarInfo.nDateXRoi;
	                  m_remitDate_nRegionRight = MyCarInfo.nDateXRoi + MyCarInfo.nDateDXRoi;
	                  m_remitDate_nRegionTop = MyCarInfo.nDateYRoi;
	                  m_remitDate_nRegionBottom = MyCarInfo.nDateYRoi + MyCarInfo.nDateDYRoi;
	                  m_remitDate_nConfidence = MyCarInfo.nDateConfidence;
	                  m_remitDate_szValue = BytesToString(MyCarInfo.szDate);
	                  m_remitDate_szAltValue = BytesToString(MyCarInfo.szAltDate);
	                  m_remitNumber_nRegionLeft = MyCarInfo.nCheckNoXRoi;
	                  m_remitNumber_nRegionRight = MyCarInfo.nCheckNoXRoi + MyCarInfo.nCheckNoDXRoi;
	                  m_remitNumber_nRegionTop = MyCarInfo.nCheckNoYRoi;
	                  m_remitNumber_nRegionBottom = MyCarInfo.nCheckNoYRoi + MyCarInfo.nCheckNoDYRoi;
	                  m_remitNumber_nConfidence = MyCarInfo.nCheckNoConfidence;
	                  m_remitNumber_szValue = BytesToString(MyCarInfo.szCheckNumber);
	                  m_remitNumber_szAltValue = BytesToString(MyCarInfo.szAltCheckNumber);
	                  // Only the MICR structure from this read becomes m_ampMICRInfo. On failure
	                  // m_ampMICRInfo keeps the configured settings, and every field result stays
	                  // cleared.
	                  m_ampMICRInfo = ReversedMICRInfo;
	                }
	                else
	                {
	                  AmpLibAPI.ampFreeImage(ref pPrepImage);
	                  pPrepImage = new IntPtr(0);
	                }
	                // Image replacement follows the same steps as in ReadMICRPage: read the bit
	                // depth, free the work image, create a new binary or gray one, and copy the
	                // prepared pixels in.
	                if (!(pPrepImage == (IntPtr)0))
	                {
	                  if (m_micr_nDoImageUpdate > 0 & nReturnMode > 0)
	                  {
	                    nStatus = AmpLibAPI.ampGetGrayImageMetrics(ref pPrepImage, ref nWidth, ref nHeight, ref nLeftOffset, ref nTopOffset, ref nMaxWidth, ref nMaxHeight, ref nBitDepth2);
	                    if (nStatus == 0)
	                    {
	                      nStatus = AmpLibAPI.ampFreeImage(ref m_pWorkImage);
	                    }
	                    if (nStatus == 0)
	                    {
	                      if (nBitDepth2 < 8)
	                      {
	                        tempV1 = 0;
	                        tempV2 = 0;
	                        nStatus = AmpLibAPI.ampCreateWorkImage(ref m_pWorkImage, ref tempV1, ref tempV2);
	                      }
	                      else
	                      {
	                        tempV2 = 0;
	                        tempV1 = 0;
	                        nStatus = AmpLibAPI.ampCreateGrayWorkImage(ref m_pWorkImage, ref tempV2, ref tempV1);
	                      }
	                    }
	                    if (nStatus == 0)
	                    {
	                      nStatus = AmpLibAPI.ampCopyImage(ref pPrepImage, ref m_pWorkImage);
	                    }
	                    nReturnMode = 0;
	                    m_micr_nDoneUpdate = 1;
	                  }
	                  // After a successful read, the cached metrics m_imageWidth, m_imageHeight,
	                  // the offsets, the maximum sizes and m_nPixelBitDepth are refreshed from
	                  // m_pWorkImage, whether or not it was replaced. m_micr_nDoneUpdate is also
	                  // set to 1 in this branch.
	                  if (nStatus == 0)
	                  {
	                    nStatus = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref nWidth, ref nHeight, ref m_imageLeftOffset, ref m_imageTopOffset, ref m_imageMaxWidth, ref m_imageMaxHeight, ref nBitDepth);
	                    m_imageWidth = nWidth;
	                    m_imageHeight = nHeight;
	                    m_nPixelBitDepth = nBitDepth;
	                    nReturnMode = 0;
	                    m_micr_nDoneUpdate = 1;
	                  }
	                  // The prepared image is freed here whenever it survived the read.
	                  AmpLibAPI.ampFreeImage(ref pPrepImage);
	                  pPrepImage = new IntPtr(0);
	                }
	              }
	            }
	          }
	        }
	      }
	      // Skew and the 180 and repair flags are copied out only when the final status is 0.
	      int Status = nStatus;
	      if (nStatus == 0)
	      {
	        m_micr_dblSkew = m_ampMICRInfo.Skew;
	        m_micr_nDone180 = m_ampMICRInfo.Done180;
	        m_micr_nDoneRepair = m_ampMICRInfo.DoneRepair;
	      }
	      if (0 != m_nDebugTraceEnable)
	      {
	        DbgPrint("Post ReadMICRRemit Parameters\r\n");
	        DbgPrint("      MICR Results = " + BytesToString(m_ampMICRInfo.resultchar) + "\r\n");
	        DbgPrint("      Amount Results = " + m_remitAmount_szValue + "\r\n");
	        DbgPrint("      Amount Confidence = " + m_remitAmount_nConfidence.ToString() + "\r\n");
	        DbgPrint("      Date Results = " + m_remitDate_szValue + "\r\n");
	        DbgPrint("      Date Confidence = " + m_remitDate_nConfidence.ToString() + "\r\n");
	        DbgPrint("      CheckNumber Results = " + m_remitNumber_szValue + "\r\n");
	        DbgPrint("      CheckNumber Confidence = " + m_remitNumber_nConfidence.ToString() + "\r\n");
	        DbgPrint("      DoneRepair = " + m_ampMICRInfo.DoneRepair.ToString() + "\r\n");
	        DbgPrint("      Done180 = " + m_ampMICRInfo.Done180.ToString() + "\r\n");
	        DbgPrint("      DoneCombo = " + m_micr_nDoneCombo.ToString() + "\r\n");
	        DbgPrint("      DoneImageUpdate = " + m_micr_nDoneUpdate.ToString() + "\r\n");
	        DbgPrint("      Skew = " + m_ampMICRInfo.Skew.ToString() + "\r\n");
	        DbgPrint("      MICR region margins: \r\n");
	        DbgPrint("        Left = " + m_micr_nRegionLeft.ToString() + "\r\n");
	        DbgPrint("        Top = " + m_micr_nRegionTop.ToString() + "\r\n");
	        DbgPrint("        Right = " + m_micr_nRegionRight.ToString() + "\r\n");
	        DbgPrint("        Bottom = " + m_micr_nRegionBottom.ToString() + "\r\n");
	        DbgPrint("      Amount region margins: \r\n");
	        DbgPrint("        Left = " + m_remitAmount_nRegionLeft.ToString() + "\r\n");
	        DbgPrint("        Top = " + m_remitAmount_nRegionTop.ToString() + "\r\n");
	        DbgPrint("        Right = " + m_remitAmount_nRegionRight.ToString() + "\r\n");
	        DbgPrint("        Bottom = " + m_remitAmount_nRegionBottom.ToString() + "\r\n");
	        DbgPrint("      Date region margins: \r\n");
	        DbgPrint("        Left = " + m_remitDate_nRegionLeft.ToString() + "\r\n");
	        DbgPrint("        Top = " + m_remitDate_nRegionTop.ToString() + "\r\n");
	        DbgPrint("        Right = " + m_remitDate_nRegionRight.ToString() + "\r\n");
	        DbgPrint("        Bottom = " + m_remitDate_nRegionBottom.ToString() + "\r\n");
	        DbgPrint("      Check Number region margins: \r\n");
	        DbgPrint("        Left = " + m_remitNumber_nRegionLeft.ToString() + "\r\n");
	        DbgPrint("        Top = " + m_remitNumber_nRegionTop.ToString() + "\r\n");
	        DbgPrint("        Right = " + m_remitNumber_nRegionRight.ToString() + "\r\n");
	        DbgPrint("        Bottom = " + m_remitNumber_nRegionBottom.ToString() + "\r\n");
	      }
	      // The MICR count is the lastchar reported by the reader, while the amount, date and
	      // check-number counts are the lengths of the stored strings, which are 0 after a
	      // failure.
	      pMicr = BytesToString(m_ampMICRInfo.resultchar);
	      nMicrCount = m_ampMICRInfo.lastchar;
	      pAmount = m_remitAmount_szValue;
	      nAmountCount = m_remitAmount_szValue.Length;
	      pDate = m_remitDate_szValue;
	      nDateCount = m_remitDate_szValue.Length;
	      pCheckNumber = m_remitNumber_szValue;
	      nCheckNumberCount = m_remitNumber_szValue.Length;
	      return Status;
	    }
    }
}
