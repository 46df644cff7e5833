/*
 * Wraps a native imaging and barcode library around one working image held in m_pWorkImage, plus
 * ten saved image slots in m_pImageArray. Most image methods follow the same pattern: check that a
 * working image exists, read its metrics with ampGetGrayImageMetrics, create a destination image
 * that matches its bi-level or gray depth, and run the native operation. On success they either
 * swap the result into m_pWorkImage and refresh the cached size, offset and depth fields, or leave
 * the result in a slot. Barcode settings are checked by their setters and cached in fields;
 * ScanBarCodes packs them into ampBarArgs, allocates unmanaged output buffers and calls
 * ampReadBar, and the result getters throw while m_barcodeIndex is -2. Native status codes are
 * returned as ints, with 0 treated as success, while a missing image raises an exception.
 */
using System;
using System.Runtime.InteropServices;

namespace AmpLibNetClasses
{
    public partial class AmpLibNet
    {
        /// <summary>
        /// Replaces a gray working image with a dynamically thresholded copy; a 1-bit image is left
        /// as it is and 0 is returned. The ref parameters are only read here and reach
        /// ampDynamicThreshold by value. The result is the first nonzero native status, or 0.
        /// </summary>
        public int DynamicThresholdGrayImage(ref Double dblPCS, ref int nAbsoluteBlackThreshold, ref int nHistogramEnable, ref int nLowPassEnable)
        {
            int amplibDynamicThresholdGrayImage = 0;
            int amplibResult = 0;
            IntPtr tmpImage = IntPtr.Zero;

            int nImageWidth = 0, nImageHeight = 0, nLeftOffset = 0, nTopOffset = 0, nMaxWidth = 0, nMaxHeight = 0, nPixelBitDepth = 0;

            // A missing image throws instead of returning a status code, as in the other image
            // methods.
            if (m_pWorkImage == (IntPtr)0x0)
            { throw new System.Exception("ampImage: DynamicThresholdGrayImage - no image loaded."); }

            amplibResult = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref nImageWidth, ref nImageHeight, ref nLeftOffset, ref nTopOffset, ref nMaxWidth, ref nMaxHeight, ref nPixelBitDepth);

            // The bi-level shortcut applies only when the metrics call succeeded. A failed metrics
            // call falls into the else branch, where its code is returned.
            if (nPixelBitDepth == 1 && amplibResult == 0)
            {
                // Bi-level image
                amplibDynamicThresholdGrayImage = 0;
            }
            else
            {
                // gray scale
                int nWidth;
                int nHeight;

                int iPromoteTo = 0;
                int iAllocateSpace = 0;

                if (amplibResult != 0)
                {
                    amplibDynamicThresholdGrayImage = amplibResult;
                }
                else
                {
                    // The destination starts as an empty work image, with zero allocate and
                    // promote arguments; ampDynamicThreshold fills it from m_pWorkImage.
                    amplibResult = AmpLibAPI.ampCreateWorkImage(ref tmpImage, ref iAllocateSpace, ref iPromoteTo);
                    nWidth = nImageWidth;
                    nHeight = nImageHeight;

                    if (amplibResult != 0)
                    {
                        amplibDynamicThresholdGrayImage = amplibResult;
                    }
                    else
                    {
                        amplibResult = AmpLibAPI.ampDynamicThreshold(m_pWorkImage, tmpImage, dblPCS, nAbsoluteBlackThreshold, nHistogramEnable, nLowPassEnable);

                        // The old handle is freed before it is overwritten, so it is not lost.
                        // From here on tmpImage is the working image, and it is freed by later
                        // swaps.
                        if (amplibResult == 0)
                        {
                            AmpLibAPI.ampFreeImage(ref m_pWorkImage);
                            m_pWorkImage = tmpImage;
                        }

                        if (amplibResult == 0)
                        {
                            // Re-reads metrics from the new image into the cached fields, because
                            // thresholding can change the depth. For example, an 8-bit source can
                            // come back as 1.
                            amplibResult = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref nWidth, ref nHeight, ref m_imageLeftOffset, ref m_imageTopOffset, ref m_imageMaxWidth, ref m_imageMaxHeight, ref nPixelBitDepth);
                            m_imageWidth = nWidth;
                            m_imageHeight = nHeight;
                            m_nPixelBitDepth = nPixelBitDepth;
                        }

                        // If the refresh fails, its code is returned even though the thresholded
                        // image has already been swapped in.
                        amplibDynamicThresholdGrayImage = amplibResult;
                    }
                }
            }

            return amplibDynamicThresholdGrayImage;
        }

        /// <summary>
        /// Runs the native gray operation selected by nOperation on the working image, promoting a
        /// 1-bit image first. It returns the first nonzero status or 0.
        /// </summary>
        public int ProcessGrayImage(int nOperation)
        {
            int amplibProcessGrayImage = 0;
            int amplibResult = 0;

            int nImageWidth = 0, nImageHeight = 0, nLeftOffset = 0, nTopOffset = 0, nMaxWidth = 0, nMaxHeight = 0, nPixelBitDepth = 0;

            if (m_pWorkImage == (IntPtr)0x0)
            { throw new System.Exception("ampImage: ProcessGrayImage - no image loaded."); }

            amplibResult = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref nImageWidth, ref nImageHeight, ref nLeftOffset, ref nTopOffset, ref nMaxWidth, ref nMaxHeight, ref nPixelBitDepth);

            // PromoteBilevelImage must succeed before processing; if it returns nonzero, that code
            // is returned and ampGrayProcesses is not called.
            if (nPixelBitDepth == 1 && amplibResult == 0)
            {
                // Bi-level image - promote to gray
                amplibResult = PromoteBilevelImage();
            }

            if (amplibResult != 0)
            { amplibProcessGrayImage = amplibResult; }
            else
            {
                // The handle is passed by ref, so the native call can update m_pWorkImage itself;
                // no temporary image is created here.
                amplibResult = AmpLibAPI.ampGrayProcesses(ref m_pWorkImage, ref nOperation);
                if (amplibResult == 0)
                {
                    // Refreshes the cached width, height, offsets and depth so they match the
                    // processed image.
                    amplibResult = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref nImageWidth, ref nImageHeight, ref m_imageLeftOffset, ref m_imageTopOffset, ref m_imageMaxWidth, ref m_imageMaxHeight, ref nPixelBitDepth);
                    m_imageWidth = nImageWidth;
                    m_imageHeight = nImageHeight;

                    m_nPixelBitDepth = nPixelBitDepth;
                }
                amplibProcessGrayImage = amplibResult;
            }
            return amplibProcessGrayImage;
        }

        /// <summary>
        /// Stored flag with no checks or side effects in this code.
        /// </summary>
        public int autoPrepEnable
        {
            get
            {
                return m_nAutoPrepEnable;
            }
            set
            {
                m_nAutoPrepEnable = value;
            }
        }

        /// <summary>
        /// Read by the pixelBitDepth getter: when this is 0, reading pixelBitDepth converts a gray
        /// working image to bi-level.
        /// </summary>
        public int grayImageEnable
        {
            get
            {
                return m_nGrayImageEnable;
            }
            set
            {
                m_nGrayImageEnable = value;
            }
        }

        /// <summary>
        /// Reading this property can change the image. With grayImageEnable at 0 and a depth above
        /// 1, the working image is thresholded to 1 bit and replaced before 1 is returned. It
        /// returns -1 when the metrics call, image creation or thresholding fails.
        /// </summary>
        public int pixelBitDepth
        {
            get
            {
                int amplibpixelBitDepth = 0;

                // The loaded state is tested through m_bImageIsLoaded here, not by comparing
                // m_pWorkImage with zero as the other methods do.
                if (m_bImageIsLoaded)
                {
                    int nWidth = 0, nHeight = 0, nLeftOffset = 0, nTopOffset = 0, nMaxWidth = 0, nMaxHeight = 0, nPixelBitDepth = 0;

                    int nResult = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref nWidth, ref nHeight, ref nLeftOffset, ref nTopOffset, ref nMaxWidth, ref nMaxHeight, ref nPixelBitDepth);
                    if (nResult != 0)
                    {
                        amplibpixelBitDepth = -1;
                    }
                    else
                    {
                        // Example: with gray disabled and an 8-bit image, the else branch below is
                        // skipped, ampThresholdImage runs, and the getter returns 1 with
                        // m_pWorkImage now holding the thresholded image.
                        if (m_nGrayImageEnable == 0)
                        {
                            if (nPixelBitDepth > 1)
                            {
                                int workBufferAllocationSpace = 0;
                                int promoteToGrayImage = 0;
                                IntPtr tmpImage = (IntPtr)0x00000000;
                                double dblPCS = 0;
                                double dblAbsoluteBlackThreshold = 0;

                                // If the destination cannot be created, -1 is returned and the
                                // working image and cached depth are untouched.
                                if (AmpLibAPI.ampCreateWorkImage(ref tmpImage, ref workBufferAllocationSpace, ref promoteToGrayImage) != 0)
                                {
                                    amplibpixelBitDepth = -1;
                                }
                                else
                                {
                                    // With PCS and black threshold both 0 the native defaults
                                    // apply. m_nPixelBitDepth is set to 1 only once the threshold
                                    // succeeds.
                                    int nAmplibResult = AmpLibAPI.ampThresholdImage(m_pWorkImage, tmpImage, 0, dblPCS, dblAbsoluteBlackThreshold, 0);

                                    // 1 is set before the status check; the failure branch below
                                    // overrides it with -1.
                                    amplibpixelBitDepth = 1;
                                    if (nAmplibResult != 0)
                                    {
                                        // On a failed threshold only the new image is freed; the
                                        // working image and its cached depth are kept.
                                        AmpLibAPI.ampFreeImage(ref tmpImage);
                                        amplibpixelBitDepth = -1;
                                    }
                                    else
                                    {
                                        // Same free-then-assign swap as DynamicThresholdGrayImage;
                                        // tmpImage becomes the working image.
                                        AmpLibAPI.ampFreeImage(ref m_pWorkImage);
                                        m_pWorkImage = tmpImage;
                                        m_nPixelBitDepth = 1;
                                    }
                                }
                            }
                            else
                            {
                                // An image already at depth 1 or less is recorded as 1 without any
                                // native call.
                                m_nPixelBitDepth = 1;
                                amplibpixelBitDepth = m_nPixelBitDepth;
                            }
                        }
                        else
                        {
                            // With gray images enabled, the true native depth is cached and
                            // returned unchanged, for example 8.
                            m_nPixelBitDepth = nPixelBitDepth;
                            amplibpixelBitDepth = m_nPixelBitDepth;
                        }
                    }
                }
                else
                { throw new System.Exception("ampImage: pixelBitDepth - no image loaded."); }

                return amplibpixelBitDepth;
            }
        }

        /// <summary>
        /// Controls the DbgPrint messages written throughout this class.
        /// </summary>
        public int debugTraceEnable
        {
            get
            {
                return m_nDebugTraceEnable;
            }
            set
            {
                m_nDebugTraceEnable = value;
                // The confirmation message is printed only when tracing is turned on, so disabling
                // it writes nothing.
                if (m_nDebugTraceEnable != 0)
                { DbgPrint("COM object trace messages are now enabled and being sent to: " + m_szDebugTraceFile + "\r\n"); }
            }
        }

        /// <summary>
        /// Setting the file while debug tracing is on prints a notice with the new path.
        /// </summary>
        public String debugTraceFile
        {
            get
            {
                return m_szDebugTraceFile;
            }
            set
            {
                m_szDebugTraceFile = value;
                if (m_nDebugTraceEnable != 0)
                { DbgPrint("COM object trace messages are now enabled and being sent to: " + m_szDebugTraceFile + "\r\n"); }
            }
        }

        /// <summary>
        /// Native-library tracing flag; each set passes both the flag and the current trace file to
        /// ampTraceEnable.
        /// </summary>
        public int traceEnable
        {
            get
            {
                return m_nTraceEnable;
            }
            set
            {
                m_nTraceEnable = value;
                // Both values go by ref together, so the native side always receives the pair as
                // it stands at this moment, whichever of the two was set last.
                AmpLibAPI.ampTraceEnable(ref m_nTraceEnable, ref m_szTraceFile);
                if ((m_nTraceEnable != 0) && (m_nDebugTraceEnable != 0))
                { DbgPrint("AMPLib trace messages are now enabled and being sent to: " + m_szTraceFile + "\r\n"); }
            }
        }
        /// <summary>
        /// Setting the file also calls ampTraceEnable with the current enable flag, so changing the
        /// path while tracing is on takes effect at once.
        /// </summary>
        public String traceFile
        {
            get
            {
                return m_szTraceFile;
            }
            set
            {
                m_szTraceFile = value;
                AmpLibAPI.ampTraceEnable(ref m_nTraceEnable, ref m_szTraceFile);
                // This notice depends only on debug tracing, not on whether native tracing is on.
                if (m_nDebugTraceEnable != 0)
                { DbgPrint("AMPLib trace messages are now being sent to: " + m_szTraceFile + "\r\n"); }
            }
        }

        /// <summary>
        /// nTestValue is only echoed to the debug trace. The return value is whatever
        /// ampCheckDLLThreadAttach reports.
        /// </summary>
        public int CheckAMPLibStart(int nTestValue)
        {
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("CheckAMPLibStart test value: " + nTestValue.ToString()+" \r\n");
                DbgPrint("Accessing ampCheckDLLThreadAttach to make sure AMPLIB.DLL initialization has been performed. \r\n");
            }

            return AmpLibAPI.ampCheckDLLThreadAttach();
        }

        /// <summary>
        /// Stores the region-of-interest settings without checking them and always returns 0; no
        /// native call is made here.
        /// </summary>
        public int SetRegion(Int32 nRegionEnable, Int32 nTopOffset, Int32 nLeftOffset, Int32 nRoiX, Int32 nRoiY, Int32 nRoiDX, Int32 nRoiDY)
        {
            m_nRegionEnable = nRegionEnable;
            m_nRoiTopOffset = nTopOffset;
            m_nRoiLeftOffset = nLeftOffset;
            m_nRoiX = nRoiX;
            m_nRoiY = nRoiY;
            m_nRoiDX = nRoiDX;
            m_nRoiDY = nRoiDY;

            return 0;
        }

        /// <summary>
        /// Passes the arguments straight through and returns the native status unchanged.
        /// </summary>
        public int SecurityEnableAppsFile(string fileName, int ProdNum, string UserDefName, UInt32 P1, UInt32 P2)
        {
            UInt32 dwP1 = P1;
            UInt32 dwP2 = P2;
            return AmpLibAPI.ampSecurityEnableAppsFile(fileName, ProdNum, UserDefName, dwP1, dwP2);
        }

        /// <summary>
        /// Unlike SecurityEnableAppsFile, the native result is remapped. A native 1 becomes 0
        /// (success) and any other value becomes 104, so the caller never sees the native code
        /// itself.
        /// </summary>
        public int SecurityEnableAppsFileWc(string fileName, int ProdNum, string UserDefName, UInt32 P1, UInt32 P2)
        {
            int amplibSecurityEnableAppsFileWc = 0;
            UInt32 dwP1 = P1;
            UInt32 dwP2 = P2;

            amplibSecurityEnableAppsFileWc = AmpLibAPI.ampSecurityEnableAppsFileWc(fileName, ProdNum, UserDefName, dwP1, dwP2);

            if (amplibSecurityEnableAppsFileWc == 1)
            { amplibSecurityEnableAppsFileWc = 0; }
            else
            {
                amplibSecurityEnableAppsFileWc = 104;
            }

            return amplibSecurityEnableAppsFileWc;
        }
        /// <summary>
        /// Copies the working image into slot nBufferIndex (0 to 9), replacing any image already
        /// there. The working image is not changed.
        /// </summary>
        public int CopyImageToBuffer(int nBufferIndex)
        {
            int amplibCopyImageToBuffer = 0;
            int nImageWidth = 0, nImageHeight = 0, nLeftOffset = 0, nTopOffset = 0, nMaxWidth = 0, nMaxHeight = 0, nPixelBitDepth = 0;

            // The index is checked before the image, so an out-of-range index returns
            // ampERR_INVARG even when no image is loaded. `|` evaluates both sides, which makes no
            // difference for these int comparisons.
            if ((nBufferIndex < 0) | (nBufferIndex > 9))
            {
                amplibCopyImageToBuffer = AmpLibAPI.ampERR_INVARG;
            }
            else
            {
                // Throws rather than returning a code when there is no working image.
                if (m_pWorkImage == (IntPtr)0x0)
                { throw new System.Exception("ampImage: CopyImageToBuffer - no image loaded."); }

                // The old slot image is freed, and the slot is zeroed even if the free reports
                // failure. A nonzero free status then skips the copy and is returned.
                if (m_pImageArray[nBufferIndex] != (IntPtr)0x0)
                {
                    // Free the previously allocated buffer
                    amplibCopyImageToBuffer = AmpLibAPI.ampFreeImage(ref m_pImageArray[nBufferIndex]);
                    m_pImageArray[nBufferIndex] = (IntPtr)0x0;
                }

                if (amplibCopyImageToBuffer == 0)
                {
                    amplibCopyImageToBuffer = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref nImageWidth, ref nImageHeight, ref nLeftOffset, ref nTopOffset, ref nMaxWidth, ref nMaxHeight, ref nPixelBitDepth);

                    if (amplibCopyImageToBuffer == 0)
                    {
                        // The destination type follows the source depth: a plain work image for
                        // 1-bit and a gray work image otherwise, so ampCopyImage gets a matching
                        // target.
                        if (nPixelBitDepth == 1)
                        {
                            // bi-level image
                            int allocateWorkBufferSpace = 0;
                            int promoteToGrayImage = 0;
                            amplibCopyImageToBuffer = AmpLibAPI.ampCreateWorkImage(ref m_pImageArray[nBufferIndex], ref allocateWorkBufferSpace, ref promoteToGrayImage);
                        }
                        else
                        {
                            // gray image
                            int allocateGrayWorkBufferSpace = 0;
                            int promoteToGrayImage = 0;
                            amplibCopyImageToBuffer = AmpLibAPI.ampCreateGrayWorkImage(ref m_pImageArray[nBufferIndex], ref allocateGrayWorkBufferSpace, ref promoteToGrayImage);
                        }

                        if (amplibCopyImageToBuffer == 0)
                        {
                            // The copy runs only if the destination was created; the first nonzero
                            // status along the way is returned.
                            amplibCopyImageToBuffer = AmpLibAPI.ampCopyImage(ref m_pWorkImage, ref m_pImageArray[nBufferIndex]);
                        }
                    }
                }
            }

            return amplibCopyImageToBuffer;
        }

        /// <summary>
        /// Replaces the working image with a copy of slot nBufferIndex; the slot keeps its image,
        /// so it can be pasted again.
        /// </summary>
        public int PasteImageFromBuffer(int nBufferIndex)
        {
            int amplibPasteImageFromBuffer = 0;
            int nImageWidth = 0, nImageHeight = 0, nLeftOffset = 0, nTopOffset = 0, nMaxWidth = 0, nMaxHeight = 0, nPixelBitDepth = 0;

            if ((nBufferIndex < 0) | (nBufferIndex > 9))
            {
                amplibPasteImageFromBuffer = AmpLibAPI.ampERR_INVARG;
            }
            else
            {
                if (m_pWorkImage == (IntPtr)0x0)
                { throw new System.Exception("ampImage: PasteImageFromBuffer - no image loaded."); }

                // An empty slot throws with the same message as a missing working image.
                if (m_pImageArray[nBufferIndex] == (IntPtr)0x0)
                { throw new System.Exception("ampImage: PasteImageFromBuffer - no image loaded."); }

                // The working image is freed before the slot's metrics are read. If a later step
                // fails, m_pWorkImage still holds the freed handle.
                amplibPasteImageFromBuffer = AmpLibAPI.ampFreeImage(ref m_pWorkImage);

                if (amplibPasteImageFromBuffer == 0)
                {

                    // Depth is taken from the slot image, so the new working image matches what
                    // was stored, not what was loaded before.
                    amplibPasteImageFromBuffer = AmpLibAPI.ampGetGrayImageMetrics(ref m_pImageArray[nBufferIndex], ref nImageWidth, ref nImageHeight, ref nLeftOffset, ref nTopOffset, ref nMaxWidth, ref nMaxHeight, ref nPixelBitDepth);

                    if (amplibPasteImageFromBuffer == 0)
                    {
                        // Same bi-level/gray choice as CopyImageToBuffer, applied in the opposite
                        // direction.
                        if (nPixelBitDepth == 1)
                        {
                            // bi-level image
                            int allocateWorkBufferSpace = 0;
                            int promoteToGrayImage = 0;
                            amplibPasteImageFromBuffer = AmpLibAPI.ampCreateWorkImage(ref m_pWorkImage, ref allocateWorkBufferSpace, ref promoteToGrayImage);
                        }
                        else
                        {
                            // gray image
                            int allocateGrayWorkBufferSpace = 0;
                            int promoteToGrayImage = 0;
                            amplibPasteImageFromBuffer = AmpLibAPI.ampCreateGrayWorkImage(ref m_pWorkImage, ref allocateGrayWorkBufferSpace, ref promoteToGrayImage);
                        }

                        if (amplibPasteImageFromBuffer == 0)
                        {
                            // Source and destination are reversed relative to CopyImageToBuffer:
                            // the slot is read and m_pWorkImage is written.
                            amplibPasteImageFromBuffer = AmpLibAPI.ampCopyImage(ref m_pImageArray[nBufferIndex], ref m_pWorkImage);

                            if (amplibPasteImageFromBuffer == 0)
                            {
                                // Uses ampGetImageMetrics, which has no depth output, so only the
                                // size and offset fields are refreshed here. m_bImageIsLoaded is
                                // set even if this metrics call returns nonzero.
                                amplibPasteImageFromBuffer = AmpLibAPI.ampGetImageMetrics(ref m_pWorkImage, ref m_imageWidth, ref m_imageHeight, ref m_imageLeftOffset, ref m_imageTopOffset, ref m_imageMaxWidth, ref m_imageMaxHeight);
                                m_bImageIsLoaded = true;
                            }
                        }
                    }
                }
            }

            return amplibPasteImageFromBuffer;
        }

        /// <summary>
        /// Writes a copy of the working image resized to nWidth by nHeight into slot nBufferIndex.
        /// The working image is not changed, and the method follows the same free, measure, create,
        /// operate sequence as CopyImageToBuffer.
        /// </summary>
        public int ScaleImageToBuffer(int nWidth, int nHeight, int nBufferIndex)
        {
            int amplibScaleImageToBuffer = 0;
            int nImageWidth = 0, nImageHeight = 0, nLeftOffset = 0, nTopOffset = 0, nMaxWidth = 0, nMaxHeight = 0, nPixelBitDepth = 0;

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("ScaleImageToBuffer called with: nWidth = " + nWidth.ToString() + ", nHeight = " + nHeight.ToString() + ", and nBufferIndex = " + nBufferIndex.ToString() + "\r\n");
            }

            // Out-of-range slots return ampERR_INVARG before the image check.
            if ((nBufferIndex < 0) | (nBufferIndex > 9))
            {
                amplibScaleImageToBuffer = AmpLibAPI.ampERR_INVARG;
            }
            else
            {
                if (m_pWorkImage == (IntPtr)0x0)
                { throw new System.Exception("ampImage: ScaleImageToBuffer - no image loaded."); }

                // Any earlier slot image is discarded first, so each slot holds only the most
                // recent result.
                if (m_pImageArray[nBufferIndex] != (IntPtr)0x0)
                {
                    // Free the previously allocated buffer
                    amplibScaleImageToBuffer = AmpLibAPI.ampFreeImage(ref m_pImageArray[nBufferIndex]);
                    m_pImageArray[nBufferIndex] = (IntPtr)0x0;
                }

                if (amplibScaleImageToBuffer == 0)
                {
                    amplibScaleImageToBuffer = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref nImageWidth, ref nImageHeight, ref nLeftOffset, ref nTopOffset, ref nMaxWidth, ref nMaxHeight, ref nPixelBitDepth);

                    if (amplibScaleImageToBuffer == 0)
                    {
                        // The destination type follows the working image's depth, as in
                        // CopyImageToBuffer.
                        if (nPixelBitDepth == 1)
                        {
                            // bi-level image
                            int workBufferAllocationSpace = 0;
                            int promoteToGrayImage = 0;
                            amplibScaleImageToBuffer = AmpLibAPI.ampCreateWorkImage(ref m_pImageArray[nBufferIndex], ref workBufferAllocationSpace, ref promoteToGrayImage);
                        }
                        else
                        {
                            // gray image
                            int workBufferAllocationSpace = 0;
                            int promoteToGrayImage = 0;
                            amplibScaleImageToBuffer = AmpLibAPI.ampCreateGrayWorkImage(ref m_pImageArray[nBufferIndex], ref workBufferAllocationSpace, ref promoteToGrayImage);
                        }

                        if (amplibScaleImageToBuffer == 0)
                        {
                            // 128 is passed by ref as the threshold argument, alongside source and
                            // target sizes in the order source width, target width, source height,
                            // target height. For example, 2000x1000 to 500x250 passes 2000, 500,
                            // 1000, 250.
                            int threshold = 128;
                            amplibScaleImageToBuffer = AmpLibAPI.ampScaleImage(ref m_pWorkImage, ref m_pImageArray[nBufferIndex], ref threshold, ref nImageWidth, ref nWidth, ref nImageHeight, ref nHeight);

                            if (m_nDebugTraceEnable != 0)
                            { DbgPrint("Scale Image status = " + amplibScaleImageToBuffer + "\r\n"); }
                        }
                    }
                }
            }

            return amplibScaleImageToBuffer;
        }

        /// <summary>
        /// Writes a copy of the working image, rescaled from the given X and Y resolutions and
        /// target width, into slot nBufferIndex. It follows the same slot and depth handling as
        /// ScaleImageToBuffer.
        /// </summary>
        public int ScaleWidthResolutionToBuffer(int nXResolution, int nYResolution, double dblWidth, int nBufferIndex)
        {
            int amplibScaleWidthResolutionToBuffer = 0;
            int nImageWidth = 0, nImageHeight = 0, nLeftOffset = 0, nTopOffset = 0, nMaxWidth = 0, nMaxHeight = 0, nPixelBitDepth = 0;

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("ScaleWidthResolutionToBuffer called with: nXRes = " + nXResolution.ToString() + ", nYRes = " + nYResolution.ToString() + ", dblWidth = " + dblWidth.ToString() + ", and nBufferIndex = " + nBufferIndex.ToString() + "\r\n");
            }

            // Out-of-range slots return ampERR_INVARG before the image check.
            if ((nBufferIndex < 0) | (nBufferIndex > 9))
            {
                amplibScaleWidthResolutionToBuffer = AmpLibAPI.ampERR_INVARG;
            }
            else
            {
                if (m_pWorkImage == (IntPtr)0x0)
                { throw new System.Exception("ampImage: ScaleWidthResolutionToBuffer - no image loaded."); }

                // The earlier slot image is freed and zeroed before the new destination is
                // created.
                if (m_pImageArray[nBufferIndex] != (IntPtr)0x0)
                {
                    // Free the previously allocated buffer
                    amplibScaleWidthResolutionToBuffer = AmpLibAPI.ampFreeImage(ref m_pImageArray[nBufferIndex]);
                    m_pImageArray[nBufferIndex] = (IntPtr)0x0;
                }

                if (amplibScaleWidthResolutionToBuffer == 0)
                {
                    amplibScaleWidthResolutionToBuffer = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref nImageWidth, ref nImageHeight, ref nLeftOffset, ref nTopOffset, ref nMaxWidth, ref nMaxHeight, ref nPixelBitDepth);

                    if (amplibScaleWidthResolutionToBuffer == 0)
                    {
                        if (nPixelBitDepth == 1)
                        {
                            // bi-level image
                            int workBufferAllocationSpace = 0;
                            int promoteToGrayImage = 0;
                            amplibScaleWidthResolutionToBuffer = AmpLibAPI.ampCreateWorkImage(ref m_pImageArray[nBufferIndex], ref workBufferAllocationSpace, ref promoteToGrayImage);
                        }
                        else
                        {
                            // gray image
                            int workBufferAllocationSpace = 0;
                            int promoteToGrayImage = 0;
                            amplibScaleWidthResolutionToBuffer = AmpLibAPI.ampCreateGrayWorkImage(ref m_pImageArray[nBufferIndex], ref workBufferAllocationSpace, ref promoteToGrayImage);
                        }

                        if (amplibScaleWidthResolutionToBuffer == 0)
                        {
                            // Both images go by ref; the resolutions and dblWidth are passed by
                            // value, unchanged from the caller.
                            amplibScaleWidthResolutionToBuffer = AmpLibAPI.ampScaleWidthResolution(ref m_pWorkImage, ref m_pImageArray[nBufferIndex], nXResolution, nYResolution, dblWidth);

                            if (m_nDebugTraceEnable != 0)
                            { DbgPrint("Scale Width Resolution status = " + amplibScaleWidthResolutionToBuffer + "\r\n"); }
                        }
                    }
                }
            }

            return amplibScaleWidthResolutionToBuffer;
        }
        /// <summary>
        /// Writes a copy of the working image, rotated by nDegrees, into slot nBufferIndex. It
        /// follows the same slot and depth handling as the scale methods.
        /// </summary>
        public int RotateImageToBuffer(int nDegrees, int nBufferIndex)
        {
            int amplibRotateImageToBuffer = 0;
            int nImageWidth = 0, nImageHeight = 0, nLeftOffset = 0, nTopOffset = 0, nMaxWidth = 0, nMaxHeight = 0, nPixelBitDepth = 0;

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("RotateImageToBuffer called with: nDegrees = " + nDegrees.ToString() + " and nBufferIndex = " + nBufferIndex.ToString() + "\r\n");
            }

            // Out-of-range slots return ampERR_INVARG before the image check.
            if ((nBufferIndex < 0) | (nBufferIndex > 9))
            {
                amplibRotateImageToBuffer = AmpLibAPI.ampERR_INVARG;
            }
            else
            {
                if (m_pWorkImage == (IntPtr)0x0)
                { throw new System.Exception("ampImage: RotateImageToBuffer -no image loaded."); }

                // The earlier slot image is freed and zeroed before the new destination is
                // created.
                if (m_pImageArray[nBufferIndex] != (IntPtr)0x0)
                {
                    // Free the previously allocated buffer
                    amplibRotateImageToBuffer = AmpLibAPI.ampFreeImage(ref m_pImageArray[nBufferIndex]);
                    m_pImageArray[nBufferIndex] = (IntPtr)0x0;
                }

                if (amplibRotateImageToBuffer == 0)
                {
                    amplibRotateImageToBuffer = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref nImageWidth, ref nImageHeight, ref nLeftOffset, ref nTopOffset, ref nMaxWidth, ref nMaxHeight, ref nPixelBitDepth);

                    if (amplibRotateImageToBuffer == 0)
                    {
                        if (nPixelBitDepth == 1)
                        {
                            // bi-level image
                            int workBufferAllocationSpace = 0;
                            int promoteToGrayImage = 0;
                            amplibRotateImageToBuffer = AmpLibAPI.ampCreateWorkImage(ref m_pImageArray[nBufferIndex], ref workBufferAllocationSpace, ref promoteToGrayImage);
                        }
                        else
                        {
                            // gray image
                            int workBufferAllocationSpace = 0;
                            int promoteToGrayImage = 0;
                            amplibRotateImageToBuffer = AmpLibAPI.ampCreateGrayWorkImage(ref m_pImageArray[nBufferIndex], ref workBufferAllocationSpace, ref promoteToGrayImage);
                        }

                        if (amplibRotateImageToBuffer == 0)
                        {
                            // Unlike the scale calls, both handles are passed by value here, so
                            // the native call cannot change the fields themselves.
                            amplibRotateImageToBuffer = AmpLibAPI.ampRotateImage(m_pWorkImage, m_pImageArray[nBufferIndex], nDegrees);

                            if (m_nDebugTraceEnable != 0)
                            { DbgPrint("Rotate Image status = " + amplibRotateImageToBuffer + "\r\n"); }
                        }
                    }
                }
            }

            return amplibRotateImageToBuffer;
        }

        /// <summary>
        /// Write-only barcode width setting. ScanBarCodes divides it by 1000, so 1500 reaches
        /// ampBarArgs.Width as 1.5.
        /// </summary>
        public int width
        {
            set
            {
                if (m_nDebugTraceEnable != 0)
                { DbgPrint("You have set the width property!\r\n"); }
                m_barcodeWidth = value;
            }
        }

        /// <summary>
        /// Reads barcodes from the working image using the cached settings and records that a scan
        /// has happened. The native ampReadBar status is returned as is.
        /// </summary>
        public int ScanBarCodes()
        {

            int amplibScanBarCodes = 0;

            if (m_nDebugTraceEnable != 0)
            { DbgPrint("You have called ScanBarcodes!\r\n"); }

            // symbologyMask must have been set, because its setter rejects 0; until then every
            // scan throws.
            if (m_barcodeSymbologyMask == 0x00000000)
            { throw new System.Exception("ampImage: ScanBarCodes - symbologyMask property not set"); }

            AmpLibAPI.ampBarArgs barArgs;

            // Width and height are stored as thousandths and converted here. For example, 250
            // becomes 0.25.
            barArgs.Width = (m_barcodeWidth / 1000.0);
            barArgs.height = (m_barcodeHeight / 1000.0);
            barArgs.SymbologyMask = (int)m_barcodeSymbologyMask;
            barArgs.Orientation = m_barcodeOrientation;
            barArgs.Quality = m_barcodeQuality;
            barArgs.DoChecksum = m_barcodeDoChecksum;
            barArgs.iFilter = m_barcodeFilter;
            barArgs.PrLarge = m_barcodePrLarge;
            barArgs.PrMedium = m_barcodePrMedium;
            barArgs.PrSmall = m_barcodePrSmall;
            barArgs.Number = m_barcodeNumberToFind;
            barArgs.Length = m_barcodeMinLength;
            barArgs.Fixed = m_barcodeFixedLength;
            barArgs.iPartial = m_barcodeMinPartialLength;
            barArgs.MaxBars = m_barcodeMaxToScan;
            barArgs.MaxAscii = m_barcodeMaxCharCount;
            barArgs.MaxTime = m_barcodeMaxScanTime;
            barArgs.ForceResolution = m_barcodeForceResolution;
            // StartTime is always 0; the other fields come straight from the cached settings.
            barArgs.StartTime = 0;

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("ScanBarCodes: Barcode Parameters\r\n");
                DbgPrint("      Width = " + barArgs.Width.ToString() + "\r\n");
                DbgPrint("      Height = " + barArgs.height.ToString() + "\r\n");
                DbgPrint("      SymbologyMask = 0x" + barArgs.SymbologyMask.ToString("X8") + "\r\n");
                DbgPrint("      Orientation = " + barArgs.Orientation.ToString() + "\r\n");
                DbgPrint("      Quality = " + barArgs.Quality.ToString() + "\r\n");
                DbgPrint("      DoChecksum = " + barArgs.DoChecksum.ToString() + "\r\n");
                DbgPrint("      Filter = " + barArgs.iFilter.ToString() + "\r\n");
                DbgPrint("      PrLarge = " + barArgs.PrLarge.ToString() + "\r\n");
                DbgPrint("      PrMedium = " + barArgs.PrMedium.ToString() + "\r\n");
                DbgPrint("      PrSmall = " + barArgs.PrSmall.ToString() + "\r\n");
                DbgPrint("      Number = " + barArgs.Number.ToString() + "\r\n");
                DbgPrint("      Length = " + barArgs.Length.ToString() + "\r\n");
                DbgPrint("      Fixed = " + barArgs.Fixed.ToString() + "\r\n");
                DbgPrint("      Partial = " + barArgs.iPartial.ToString() + "\r\n");
                DbgPrint("      MaxAscii = " + barArgs.MaxAscii.ToString() + "\r\n");
                DbgPrint("      MaxBars = " + barArgs.MaxBars.ToString() + "\r\n");
                DbgPrint("      MaxTime = " + barArgs.MaxTime.ToString() + "\r\n");
                DbgPrint("      MaxTime = " + barArgs.ForceResolution.ToString() + "\r\n");
            }

            // The ASCII buffer from the previous scan is freed here instead of after that scan, so
            // its contents stay valid until the next scan.
            if (m_asciiTextAddress != (IntPtr)0x0)
            {
                if (m_nDebugTraceEnable != 0)
                { DbgPrint("ScanBarCodes: Releasing previously allocated m_asciiTextHandle\r\n"); }
                Marshal.FreeHGlobal(m_asciiTextAddress);
                m_asciiTextAddress = (IntPtr)0x0;
            }

            // One extra byte beyond MaxAscii is allocated. For example, maxCharCount 80 gives 81
            // bytes.
            m_asciiTextAddress = Marshal.AllocHGlobal(barArgs.MaxAscii + 1);

            if (m_asciiTextAddress == (IntPtr)0x0)
            { throw new System.Exception("ampImage: ScanBarcodes - memory allocation failure."); }

            if (m_nDebugTraceEnable != 0)
            { DbgPrint("ScanBarCodes: m_asciiText is allocated = 0x" + m_asciiTextAddress.ToString("X8") + "\r\n"); }

            if (m_barcodeOutputDataAddress != (IntPtr)0x0)
            {
                if (m_nDebugTraceEnable != 0)
                { DbgPrint("ScanBarCodes: Releasing previously allocated m_barcodeOutputData\r\n"); }
                Marshal.FreeHGlobal(m_barcodeOutputDataAddress);
                m_barcodeOutputDataAddress = (IntPtr)0x0;
            }

            // Room for MaxBars output records. For example, maxToScan 10 allocates ten times the
            // marshalled size of ampBarOut.
            m_barcodeOutputDataAddress = Marshal.AllocHGlobal(barArgs.MaxBars * Marshal.SizeOf(typeof(AmpLibAPI.ampBarOut)));

            if (m_barcodeOutputDataAddress == (IntPtr)0x0)
            { throw new System.Exception("ampImage: ScanBarcodes - memory allocation failure."); }

            if (m_nDebugTraceEnable != 0)
            { DbgPrint("ScanBarCodes: m_barcodeOutputData = 0x" + m_barcodeOutputDataAddress.ToString("X8") + "\r\n"); }

            // The buffer addresses and m_pageInfo are passed by ref, and m_pageInfo receives the
            // counts read afterwards by count, partialCount, numberTested and the index setter.
            amplibScanBarCodes = AmpLibAPI.ampReadBar(ref m_pWorkImage, ref barArgs, ref m_barcodeOutputDataAddress, ref m_asciiTextAddress, ref m_pageInfo);

            if (m_nDebugTraceEnable != 0)
            { DbgPrint("ScanBarCodes: The ASCII data is " + m_strBarcodeText + "\r\n"); }

            // Leaves the -2 state that the result getters check, even if ampReadBar returned
            // nonzero.
            m_barcodeIndex = ampBARCODES_ARE_SCANNED;

            return amplibScanBarCodes;
        }

        /// <summary>
        /// Write-only barcode height, scaled by 1/1000 in ScanBarCodes in the same way as width.
        /// </summary>
        public int height
        {
            set
            {
                if (m_nDebugTraceEnable != 0)
                { DbgPrint("You have set the height property!\r\n"); }
                m_barcodeHeight = value;
            }

        }

        /// <summary>
        /// Accepts 1 through 0x08000000 inclusive; 0 and anything larger throw, and the stored mask
        /// is left unchanged.
        /// </summary>
        public UInt32 symbologyMask
        {
            set
            {
                if ((value > (UInt32)0x00000000) & (value <= (UInt32)0x08000000))
                {
                    m_barcodeSymbologyMask = value;
                }
                else
                { throw new System.Exception("ampImage: put_symbologyMask - symbologyMask is not valid"); }
            }
        }

        /// <summary>
        /// Accepts 0 to 5 inclusive; other values throw without changing the stored value.
        /// </summary>
        public int orientation
        {
            set
            {
                if ((value < 0) | (value > 5))
                {
                    throw new System.Exception("ampImage: put_orientation - valid values are 0-5");
                }
                m_barcodeOrientation = value;
            }

        }

        /// <summary>
        /// Accepts 0 to 10 inclusive; other values throw without changing the stored value.
        /// </summary>
        public int quality
        {
            set
            {
                if ((value < 0) | (value > 10))
                { throw new System.Exception("ampImage: put_quality - valid values are 0-10"); }
                m_barcodeQuality = value;
            }

        }

        /// <summary>
        /// Stored as -1 for true and 0 for false, and passed that way in ampBarArgs.DoChecksum.
        /// </summary>
        public Boolean doCheckSum
        {
            set
            {
                m_barcodeDoChecksum = -(value ? 1 : 0);
            }
        }

        /// <summary>
        /// Accepts 0 to 9 inclusive; other values throw without changing the stored value.
        /// </summary>
        public int filter
        {
            set
            {
                if ((value < 0) | (value > 9))
                {
                   throw new System.Exception("ampImage: put_filter - valid values are 0-9");
                }
                m_barcodeFilter = value;
            }
        }

        /// <summary>
        /// 0 is always accepted; any other value must be 1, 2 or 3 and differ from the current
        /// medium and small values. For example, with prMedium 2 and prSmall 3, only 0 or 1 is
        /// accepted.
        /// </summary>
        public int prLarge
        {
            set
            {
                if (( value == 0) |(( value != m_barcodePrMedium)  & ( value != m_barcodePrSmall ) & ( value < 4 ) & ( value > 0 ) ))
                {
                    m_barcodePrLarge = value;
                }
                else
                {
                    throw new System.Exception("ampImage: put_prLarge - prLarge is not 0-3 or not unique");
                }
            }
        }

        /// <summary>
        /// Same rule as prLarge, checked against the current large and small values. Setting the
        /// three in a different order can therefore change which values pass.
        /// </summary>
        public int prMedium
        {
            set
            {
                if (( value == 0) |(( value != m_barcodePrLarge)  & ( value != m_barcodePrSmall ) & ( value < 4 ) & ( value > 0 ) ))
                {
                    m_barcodePrMedium = value;
                }
                else
                {
                    throw new System.Exception("ampImage: put_prMedium - prMedium is not 0-3 or not unique");
                }
            }
        }

        /// <summary>
        /// Same rule as prLarge, checked against the current large and medium values.
        /// </summary>
        public int prSmall
        {
            set
            {
                if (( value == 0) |(( value != m_barcodePrLarge)  & ( value != m_barcodePrMedium ) & ( value < 4 ) & ( value > 0 ) ))
                {
                    m_barcodePrSmall = value;
                }
                else
                {
                    throw new System.Exception("ampImage: put_prSmall - prSmall is not 0-3 or not unique");
                }
            }
        }

        /// <summary>
        /// Negative values throw; 0 and above are stored as given.
        /// </summary>
        public int numberToFind
        {
            set
            {
                if (value < 0)
                {
                    throw new System.Exception("ampImage: put_numberToFind - values must be >= 0");
                }
                m_barcodeNumberToFind = value;
            }
        }

        /// <summary>
        /// Must be at least 1; 0 and negative values throw.
        /// </summary>
        public int minLength
        {
            set
            {
                if (value < 1)
                {
                    throw new System.Exception("ampImage: put_minLength - values must be > 0");
                }

                m_barcodeMinLength = value;
            }
        }

        /// <summary>
        /// Stored as -1 for true and 0 for false, as with doCheckSum.
        /// </summary>
        public Boolean fixedLength
        {
            set
            {
                m_barcodeFixedLength = -(value ? 1 : 0);
            }
        }

        /// <summary>
        /// Negative values throw; 0 is allowed.
        /// </summary>
        public int minPartialLength
        {
            set
            {
                if (value < 0)
                { throw new System.Exception("ampImage: put_minPartialLength - values must be >= 0"); }
                m_barcodeMinPartialLength = value;
            }
        }

        /// <summary>
        /// Stored without any check and passed as ampBarArgs.ForceResolution.
        /// </summary>
        public int forceBarcodeResolution
        {
            set
            {
                m_barcodeForceResolution = value;
            }

        }

        /// <summary>
        /// Selects one result from the last scan and loads its details through GetBarCodes.
        /// </summary>
        public int index
        {
            set
            {
                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("put_index: newVal = " + value.ToString() + "\r\n");
                    DbgPrint("put_index: m_barcodeIndex = " + m_barcodeIndex.ToString() + "\r\n");
                }

                // Before any scan the index is -2, so selection throws.
                if (m_barcodeIndex == -2)
                { throw new System.Exception("ampImage: put_index - barcodes not scanned."); }

                // Valid indexes cover full and partial reads together. For example, BarsRead 3 and
                // PartialsRead 2 allow 0 to 4.
                if ((value < 0) | (value >= (m_pageInfo.BarsRead + m_pageInfo.PartialsRead)))
                { throw new System.Exception("ampImage: put_index - index must be >= 0 and less than count"); }

                if (m_nDebugTraceEnable != 0)
                { DbgPrint("put_index: All exception tests passed - m_barcodeIndex = newVal\r\n"); }

                // The index is stored before GetBarCodes runs, so if GetBarCodes fails the new
                // index is kept and an exception still follows.
                m_barcodeIndex = value;

                int amplibResult = GetBarCodes();
                if (amplibResult != 0)
                {
                    string errMessage = "Setting index failed with ampResult = " + amplibResult.ToString();
                    throw new System.Exception("ampImage: put_index - " + errMessage);
                }
            }
        }

        /// <summary>
        /// Returns m_barcodePartial as it stands; reading it does not select or rescan a barcode.
        /// </summary>
        public Boolean partial_
        {
            get
            {
                if (m_barcodeIndex == -2)
                { throw new System.Exception("ampImage: get_partial - barcodes not scanned."); }
                return m_barcodePartial;
            }
        }

        /// <summary>
        /// Counts only full reads; partial reads are reported separately by partialCount, although
        /// index accepts both.
        /// </summary>
        public int count
        {
            get
            {
                if (m_barcodeIndex == -2)
                { throw new System.Exception("ampImage: get_count - barcodes not scanned."); }
                return m_pageInfo.BarsRead;
            }
        }

        public int partialCount
        {
            get
            {
                if (m_barcodeIndex == -2)
                { throw new System.Exception("ampImage: get_partialCount - barcodes not scanned."); }

                if (m_nDebugTraceEnable != 0)
                { DbgPrint("get_partialCount: Returning m_pageInfo.PartialsRead = " + m_pageInfo.PartialsRead.ToString() + "\r\n"); }

                return m_pageInfo.PartialsRead;
            }
        }

        /// <summary>
        /// Returns m_pageInfo.TestedBarComponents from the last ampReadBar call.
        /// </summary>
        public int numberTested
        {
            get
            {
                if (m_barcodeIndex == -2)
                { throw new System.Exception("ampImage: get_numberTested - barcodes not scanned."); }
                return m_pageInfo.TestedBarComponents;
            }
        }

        /// <summary>
        /// Throws when there is no scan yet and also when the current text is null or empty, so a
        /// caller never receives an empty string.
        /// </summary>
        public String text
        {
            get
            {
                if (m_barcodeIndex == -2)
                { throw new System.Exception("ampImage: get_text - barcodes not scanned."); }
                else if (String.IsNullOrEmpty(m_strBarcodeText))
                { throw new System.Exception("ampImage: get_text - barcode text is empty"); }
                else
                { return m_strBarcodeText; }
            }
        }

        /// <summary>
        /// This getter and the ones below read m_barcodeInfo for the currently selected barcode,
        /// with the same -2 guard.
        /// </summary>
        public int symbology
        {
            get
            {
                if (m_barcodeIndex == -2)
                { throw new System.Exception("ampImage: get_symbology - barcodes not scanned."); }
                return m_barcodeInfo.Symbology;
            }
        }

        public int confidence
        {
            get
            {
                if (m_barcodeIndex == -2)
                { throw new System.Exception("ampImage: get_confidence - barcodes not scanned."); }
                return m_barcodeInfo.ConfValue;
            }
        }

        /// <summary>
        /// A nonzero native flag is mapped to true.
        /// </summary>
        public Boolean reversed
        {
            get
            {
                if (m_barcodeIndex == -2)
                { throw new System.Exception("ampImage: get_reversed - barcodes not scanned."); }
                return (m_barcodeInfo.Reversed != 0);
            }
        }
        /// <summary>
        /// A nonzero native flag is mapped to true, as with reversed.
        /// </summary>
        public Boolean rotated
        {
            get
            {
                if (m_barcodeIndex == -2)
                { throw new System.Exception("ampImage: get_rotated - barcodes not scanned."); }
                return (m_barcodeInfo.rotated != 0);
            }
        }

        public int checkSum1
        {
            get
            {
                if (m_barcodeIndex == -2)
                { throw new System.Exception("ampImage: get_checkSum1 - barcodes not scanned."); }
                return m_barcodeInfo.Check1;
            }
        }

        public int checkSum2
        {
            get
            {
                if (m_barcodeIndex == -2)
                { throw new System.Exception("ampImage: get_checkSum2 - barcodes not scanned."); }
                return m_barcodeInfo.Check2;
            }
        }

        /// <summary>
        /// Returns the dx field of the selected barcode.
        /// </summary>
        public int barWidth
        {
            get
            {
                if (m_barcodeIndex == -2)
                { throw new System.Exception("ampImage: get_barWidth - barcodes not scanned."); }
                return m_barcodeInfo.dx;
            }
        }

        public int barHeight
        {
            get
            {
                if (m_barcodeIndex == -2)
                { throw new System.Exception("ampImage: get_barHeight - barcodes not scanned."); }
                return m_barcodeInfo.dy;
            }
        }

        /// <summary>
        /// xOrigin and yOrigin return the X and Y fields of the selected barcode.
        /// </summary>
        public int xOrigin
        {
            get
            {
                if (m_barcodeIndex == -2)
                { throw new System.Exception("ampImage: get_xOrigin - barcodes not scanned."); }
                return m_barcodeInfo.X;
            }
        }

        public int yOrigin
        {
            get
            {
                if (m_barcodeIndex == -2)
                { throw new System.Exception("ampImage: get_yOrigin - barcodes not scanned."); }
                return m_barcodeInfo.Y;
            }
        }

        /// <summary>
        /// Unchecked. It sets MaxAscii, and through it the size of the ASCII buffer allocated by
        /// the next ScanBarCodes.
        /// </summary>
        public int maxCharCount
        {
            set
            { m_barcodeMaxCharCount = value; }
        }

        /// <summary>
        /// Unchecked. It sets MaxBars, and through it the number of ampBarOut records allocated by
        /// the next ScanBarCodes.
        /// </summary>
        public int maxToScan
        {
            set
            { m_barcodeMaxToScan = value; }
        }

        /// <summary>
        /// Unchecked; it is passed as ampBarArgs.MaxTime on the next scan.
        /// </summary>
        public int maxScanTime
        {
            set
            { m_barcodeMaxScanTime = value; }
        }

    }

}
