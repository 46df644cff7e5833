/*
 * Wraps native imaging calls that act on the shared work image handle in m_pWorkImage. The calls
 * save it into memory or to a file, build a scaled pixel buffer, filter, frame, threshold, promote
 * or interpolate it, and answer resolution, window, clipboard, version, license and message
 * queries. Many methods first call CheckWorkImage and stop on a nonzero status, while a few
 * specific codes are raised as exceptions. Methods that change the image fill a new native image,
 * free the old work image, store the new handle in m_pWorkImage and refresh cached metrics such as
 * m_imageWidth and m_nPixelBitDepth. GetScaledImageAddress keeps its output image in
 * m_pScaledWorkImage between calls.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;

namespace AmpLibNetClasses
{
    public partial class AmpLibNet
    {
        /// <summary>
        /// Test helper that has SaveImageBuffer render the work image into an unmanaged buffer of
        /// e_FSB bytes, then writes the bytes used to the file named by filename. It returns 0 on
        /// success and 1 when the buffer pointer is zero. It returns 22 when creating or writing
        /// the file throws, and otherwise the status from CheckWorkImage or SaveImageBuffer. Two
        /// status groups are raised as exceptions instead of being returned.
        /// </summary>
        public int SaveImageToMemoryTest(string filename, string options, string fileType)
        {
            int result = 0;
            IntPtr bufferPtr = (IntPtr)0;
            int pdwBufferUsed = 0;
            bufferPtr = IntPtr.Zero;
            // The buffer has a fixed size of e_FSB bytes, and SaveImageBuffer reports through
            // pdwBufferUsed how much of it was filled.
            bufferPtr = Marshal.AllocHGlobal(e_FSB);
            if (bufferPtr == IntPtr.Zero)
            {
                // A zero pointer sets status 1 and skips all work, but the FreeHGlobal call at the
                // end is still reached.
                result = 1;
            }
            else
            {
                // A nonzero status from CheckWorkImage is returned as is, with no file written and
                // no exception raised.
                result = CheckWorkImage();
                if (result == 0)
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("SaveImageToMemoryTest: CheckWorkImage passed.\r\n");
                    }
                    // The pointer is narrowed to int to match SaveImageBuffer's signature, which
                    // widens it back to IntPtr.
                    result = SaveImageBuffer((int)bufferPtr, e_FSB, 
                                options, fileType, ref pdwBufferUsed);
                    // Status 24 is handled like success: the bytes reported as used are still
                    // written out, and a debug note says that e_FSB may have been too small.
                    if (result == 0 || result == 24)
                    {
                        if (result == 24 && m_nDebugTraceEnable > 0)
                        {
                            DbgPrint("SaveImageToMemoryTest: the default buffer size may have been too small. \r\n");
                        }
                        // Only the first pdwBufferUsed bytes are copied out of unmanaged memory
                        // and written to the file. The array has one more slot than that, and that
                        // slot is never written.
                        byte[] buffer = new byte[pdwBufferUsed + 1];
                        Marshal.Copy(bufferPtr, buffer, 0, pdwBufferUsed);
                        try
                        {
                            // FileMode.Create replaces any existing file of that name. Exceptions
                            // from opening and from writing are caught separately, but both end as
                            // status 22.
                            System.IO.FileStream fileStream = 
                                new System.IO.FileStream(filename, System.IO.FileMode.Create);
                            try
                            {
                                fileStream.Write(buffer, 0, pdwBufferUsed);
                            }
                            catch (Exception)
                            {
                                if (m_nDebugTraceEnable != 0)
                                {
                                    DbgPrint("SaveImageToMemoryTest: WriteFile failed. \r\n");
                                }
                                result = 22;
                            }
                            // Close also runs after a failed write, because the inner catch
                            // swallows that exception.
                            fileStream.Close();
                        }
                        catch (Exception)
                        {
                            if (m_nDebugTraceEnable != 0)
                            {
                                DbgPrint("SaveImageToMemoryTest: CreateFile failed. \r\n");
                            }
                            result = 22;
                        }
                    }
                    // This mapping sees either the status from SaveImageBuffer or the 22 set
                    // above. A 24 matches no branch, so it is returned without an exception.
                    if (result == 0)
                    {
                        if (m_nDebugTraceEnable != 0)
                        {
                            DbgPrint("SaveImageToMemoryTest: ampSaveImageBuffer passed.\r\n");
                        }
                    }
                    else if (result == e_ampOCRBALPHANUM)
                    {
                        // Here e_ampOCRBALPHANUM becomes a FileNotFoundException, while
                        // ampERR_INVARG and ampERR_FTYPE become a plain Exception.
                        throw new System.IO.FileNotFoundException("ampImage: SaveImageToMemoryTest - file not found");
                    }
                    else if (result == AmpLibAPI.ampERR_INVARG || result == AmpLibAPI.ampERR_FTYPE)
                    {
                        throw new Exception("ampImage: SaveImageToMemoryTest - invalid argument");
                    }
                }
            }
            // The unmanaged block is released after its contents have already been copied into the
            // managed array and written.
            Marshal.FreeHGlobal(bufferPtr);
            return result;
        }

        /// <summary>
        /// Managed-array variant of SaveImageBuffer. It copies byteBuffer into an unmanaged block
        /// of the same size and lets SaveImageBuffer write into it. It then copies the whole block
        /// back, so the caller gets the encoded bytes, and pdwBufferUsed says how many of them are
        /// meaningful.
        /// </summary>
        public int SaveImageToMemory(ref byte[] byteBuffer, string options, string fileType, ref int pdwBufferUsed)
        {
            // Marshal.SizeOf of a boxed byte is 1, so the block size equals byteBuffer.Length; a
            // 4096-byte array gives a 4096-byte block. Reading byteBuffer[0] requires a non-empty
            // array, otherwise IndexOutOfRangeException is thrown before anything is allocated.
            int bufferSize = checked(Marshal.SizeOf((object)byteBuffer[0]) * byteBuffer.Length);
            IntPtr bufferPtr = Marshal.AllocHGlobal(bufferSize);
            // The caller's current contents are copied in first, so any bytes the library leaves
            // alone come back with their original values.
            Marshal.Copy(byteBuffer, 0, bufferPtr, byteBuffer.Length);
            int result;
            try {
              result = 
                SaveImageBuffer((int)bufferPtr, bufferSize, options, fileType, ref pdwBufferUsed);
              Marshal.Copy(bufferPtr, byteBuffer, 0, byteBuffer.Length);
            } finally {
              // The finally frees the block even when SaveImageBuffer throws. In that case the
              // copy-back is skipped and byteBuffer keeps its input contents.
              Marshal.FreeHGlobal(bufferPtr);
            }
            return result;
        }

        /// <summary>
        /// Encodes the work image with ampSaveImageBuffer into the caller's unmanaged buffer at
        /// dwBufferAddress, which holds dwBufferSize bytes, and reports the bytes written through
        /// pdwBufferUsed. Images of bit depth 8 or more are first reduced through temporary images,
        /// and the temporary copy is what gets saved. When CheckWorkImage fails, two status groups
        /// are raised as exceptions and any other code is returned.
        /// </summary>
        public int SaveImageBuffer(int dwBufferAddress, int dwBufferSize, string options, string fileType, ref int pdwBufferUsed)
        {
            int result = 0;
            IntPtr bufferPtr = (IntPtr)0;
            IntPtr pWorkImage = (IntPtr)0;
            IntPtr grayImage = IntPtr.Zero;
            int status = 0;
            int width = default(int);
            int height = default(int);
            int left = default(int);
            int top = default(int);
            int maxWidth = default(int);
            int maxHeight = default(int);
            int bitDepth = 0;
            string saveOptions = "";
            string saveFileType = "";
            // The address arrives as an int and is turned back into a pointer. A zero address
            // throws before the work image is checked.
            bufferPtr = (IntPtr)dwBufferAddress;
            saveOptions = options;
            saveFileType = fileType;
            if (bufferPtr == (IntPtr)0)
            {
                throw new Exception("ampImage: SaveImageToMemory");
            }
            result = CheckWorkImage();
            if (result == 0)
            {
                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("SaveImageToMemory: CheckWorkImage passed.\r\n");
                }
                // This metrics call also refreshes m_nPixelBitDepth, but only when it succeeds.
                status = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref width, ref height, ref left, ref top, ref maxWidth, ref maxHeight, ref bitDepth);
                if (status == 0)
                {
                    m_nPixelBitDepth = bitDepth;
                }
                // If the metrics call failed, bitDepth is still 0, so the image is saved directly
                // through this branch.
                if (bitDepth < 8)
                {
                    // options and fileType go straight to the library, and pdwBufferUsed receives
                    // the byte count.
                    result = AmpLibAPI.ampSaveImageBuffer(ref m_pWorkImage, options, fileType, 0, bufferPtr, dwBufferSize, ref pdwBufferUsed);
                }
                else
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("SaveImageToMemory: source image grayscale.\r\n");
                    }
                    int desiredWidth = 0;
                    int desiredHeight = 0;
                    // Temporary bilevel target for the reduced image. A failure here throws before
                    // anything needs freeing.
                    status = AmpLibAPI.ampCreateWorkImage(ref pWorkImage, ref desiredWidth, ref desiredHeight);
                    if (status != 0)
                    {
                        throw new Exception("ampImage: SaveImageToMemory - unable to create temp bilevel image");
                    }
                    desiredHeight = 0;
                    desiredWidth = 0;
                    // Temporary gray copy, so the processing below never touches m_pWorkImage. If
                    // it cannot be created, the bilevel temp is freed before throwing.
                    status = AmpLibAPI.ampCreateGrayWorkImage(ref grayImage, ref desiredHeight, ref desiredWidth);
                    if (status != 0)
                    {
                        AmpLibAPI.ampFreeImage(ref pWorkImage);
                        throw new Exception("ampImage: SaveImageToMemory - unable to create temp grayscale image");
                    }
                    // Each step runs only if the previous one returned 0. The chain copies the
                    // work image into the gray temp, calls ampGreyImageProcess with 7 passed
                    // through desiredWidth, converts the gray temp into the bilevel temp, and then
                    // calls ampForceToChangePoint on it. The first nonzero status stops the chain
                    // and becomes the result.
                    status = AmpLibAPI.ampCopyImage(ref m_pWorkImage, ref grayImage);
                    if (status == 0)
                    {
                        desiredWidth = 7;
                        status = AmpLibAPI.ampGreyImageProcess(ref grayImage, ref desiredWidth);
                        if (status == 0)
                        {
                            // The zeroed values are reused as the width and height arguments of
                            // the conversion.
                            desiredWidth = 0;
                            desiredHeight = 0;
                            status = AmpLibAPI.ampConvertImage(ref grayImage, ref pWorkImage, ref desiredWidth, ref desiredHeight);
                            if (status == 0)
                            {
                                status = AmpLibAPI.ampForceToChangePoint(pWorkImage);
                            }
                        }
                    }
                    // A failed step skips the save, so pdwBufferUsed is not written on that path.
                    result = status;
                    if (status == 0)
                    {
                        result = AmpLibAPI.ampSaveImageBuffer(ref pWorkImage, saveOptions, saveFileType, 0, bufferPtr, dwBufferSize, ref pdwBufferUsed);
                    }
                    // Both temps are released whether or not the save succeeded.
                    AmpLibAPI.ampFreeImage(ref pWorkImage);
                    AmpLibAPI.ampFreeImage(ref grayImage);
                }
                if (result == 24 && result == 24 && m_nDebugTraceEnable > 0)
                {
                    DbgPrint("ampSaveImageToMemory: the buffer size of " + dwBufferSize.ToString() + " bytes may have been too small. \r\n");
                }
                if (result == 0 && m_nDebugTraceEnable != 0)
                {
                    DbgPrint("SaveImageToMemory: ampSaveImageBuffer passed.\r\n");
                }
            }
            else
            {
                if (result == e_ampOCRBALPHANUM)
                {
                    throw new Exception("ampImage: SaveImageToMemory - file not found");
                }
                if (result == AmpLibAPI.ampERR_INVARG || result == AmpLibAPI.ampERR_FTYPE)
                {
                    throw new Exception("ampImage: SaveImageToMemory - invalid argument");
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a scaled copy of the work image, nDestWidth by nDestHeight, in
        /// m_pScaledWorkImage. It returns the address of its pixels in pdwAddress and its row
        /// stride in bytes in pdwBytePitch. nFormat is read as bit flags: value 2 selects the gray
        /// paths instead of bilevel scaling, and value 1 inverts the result. The method returns 0
        /// or the first failing library status.
        /// </summary>
        public int GetScaledImageAddress(int nDestWidth, int nDestHeight, int nFormat, ref int pdwBytePitch, ref IntPtr pdwAddress)
        {
            IntPtr pixelAddress = default(IntPtr);
            int imgWidth = default(int);
            int imgHeight = default(int);
            int left = default(int);
            int top = default(int);
            int maxWidth = default(int);
            int maxHeight = default(int);
            int bitDepth = default(int);
            IntPtr colorImage = IntPtr.Zero;
            IntPtr dibHandle = IntPtr.Zero;
            int status = 0;
            int result;
            // The previous scaled image is freed at the start of every call. An address handed out
            // earlier therefore points into a freed image once this runs again, so callers must
            // copy the pixels before the next call.
            if (m_pScaledWorkImage != (IntPtr)0)
            {
                status = AmpLibAPI.ampFreeImage(ref m_pScaledWorkImage);
                m_pScaledWorkImage = (IntPtr)0;
            }
            if (status != 0)
            {
                result = status;
            }
            else
            {
                status = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref imgWidth, ref imgHeight, ref left, ref top, ref maxWidth, ref maxHeight, ref bitDepth);
                if (status != 0)
                {
                    result = status;
                }
                else
                {
                    // Any zero dimension triggers CreateCheckSizedImage(1200, 600), after which
                    // the work image's metrics are read again. A failure in either step returns at
                    // once.
                    if (maxWidth == 0 || maxHeight == 0 || imgWidth == 0 || imgHeight == 0)
                    {
                        status = CreateCheckSizedImage(1200, 600);
                        if (status != 0)
                        {
                            return status;
                        }
                        status = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref imgWidth, ref imgHeight, ref left, ref top, ref maxWidth, ref maxHeight, ref bitDepth);
                        if (status != 0)
                        {
                            return status;
                        }
                    }
                        
                    AmpLibAPI.ampRECT rect = default(AmpLibAPI.ampRECT);
                    int sizeA = 0;
                    int sizeB = 0;
                    // With bit value 2 clear, the target is a bilevel image created with the
                    // destination size. With it set, an 8-bit source gets a destination-sized gray
                    // image, and any other depth gets a gray image created with zero sizes.
                    if ((nFormat & 2) == 0)
                    {
                        status = AmpLibAPI.ampCreateWorkImage(ref m_pScaledWorkImage, ref nDestWidth, ref nDestHeight);
                    }
                    else if (bitDepth == 8)
                    {
                        status = AmpLibAPI.ampCreateGrayWorkImage(ref m_pScaledWorkImage, ref nDestWidth, ref nDestHeight);
                    }
                    else
                    {
                        sizeA = 0;
                        sizeB = 0;
                        status = AmpLibAPI.ampCreateGrayWorkImage
                        (ref m_pScaledWorkImage, ref sizeA, ref sizeB);
                    }
                    if (status != 0)
                    {
                        result = status;
                    }
                    else
                    {
                        if ((nFormat & 2) == 0)
                        {
                            int threshold = 50;
                            // Bilevel scaling from the full image size to the destination size,
                            // with 50 passed as the threshold argument.
                            status = AmpLibAPI.ampScaleImage
                            (ref m_pWorkImage, ref m_pScaledWorkImage, ref threshold, ref imgWidth, ref nDestWidth, ref imgHeight, ref nDestHeight);
                        }
                        else if (bitDepth == 1)
                        {
                            // A 1-bit source with the gray flag goes through a DIB. The rectangle
                            // spans 0,0 to the destination size, the library renders a scaled DIB
                            // into dibHandle, and that DIB is loaded into the scaled image.
                            rect.iTop = 0;
                            rect.iLeft = 0;
                            rect.iRight = nDestWidth;
                            rect.iBottom = nDestHeight;
                            status = AmpLibAPI.ampCreateScaledDIB
                            (ref m_pWorkImage, ref dibHandle, ref rect);
                            if (status != 0)
                            {
                                // This early return leaves m_pScaledWorkImage allocated, and the
                                // next call frees it at its start.
                                return status;
                            }
                            sizeB = 0;
                            sizeA = 0;
                            status = AmpLibAPI.ampLoadDIBHandle
                            (ref m_pScaledWorkImage, ref dibHandle, ref sizeB, ref sizeA);
                            if (m_nDebugTraceEnable != 0)
                            {
                                DbgPrint("DIB load status = " + status + "\r\n");
                            }
                        }
                        else
                        {
                            status = AmpLibAPI.ampGetGrayImageMetrics(ref m_pScaledWorkImage, ref imgWidth, ref imgHeight, ref left, ref top, ref maxWidth, ref maxHeight, ref bitDepth);
                            // The status of the metrics call just above is overwritten here, so
                            // only ampGrayQuickScaleImage and the following ampGrayMirrorImage
                            // with MICR_YROI_INDEX decide success.
                            status = AmpLibAPI.ampGrayQuickScaleImage(ref m_pWorkImage, ref m_pScaledWorkImage);
                            if (status == 0)
                            {
                                status = AmpLibAPI.ampGrayMirrorImage(ref m_pScaledWorkImage, MICR_YROI_INDEX);
                            }
                        }
                        if (status != 0)
                        {
                            result = status;
                        }
                        else
                        {
                            // Bit value 1 of nFormat inverts the scaled image in place, and a
                            // failure returns at once.
                            if ((nFormat & 1) > 0)
                            {
                                status = AmpLibAPI.ampInvertImage(ref m_pScaledWorkImage);
                                if (status != 0)
                                {
                                    return status;
                                }
                            }
                            // The pitch below uses the width and depth of the scaled image, not of
                            // the source.
                            status = AmpLibAPI.ampGetGrayImageMetrics(ref m_pScaledWorkImage, ref imgWidth, ref imgHeight, ref left, ref top, ref maxWidth, ref maxHeight, ref bitDepth);
                            if (m_nDebugTraceEnable != 0)
                            {
                                DbgPrint(" Metrics status = " + status + "\r\n");
                            }
                            if (status != 0)
                            {
                                result = status;
                            }
                            else
                            {
                                if (m_nDebugTraceEnable != 0)
                                {
                                    DbgPrint(" Height  = " + imgHeight + "\r\n");
                                    DbgPrint(" Width   = " + imgWidth + "\r\n");
                                    DbgPrint(" Gray depth   = " + bitDepth + "\r\n");
                                }
                                // Bilevel rows are packed 8 pixels per byte; other depths use 4
                                // bytes per pixel. Math.Ceiling rounds a partial byte up, so a max
                                // width of 1700 gives 212.5, raised to 213, while 800 at 4 bytes
                                // gives 3200.
                                if (bitDepth == 1)
                                {
                                    pdwBytePitch = checked((int)Math.Ceiling(maxWidth / 8.0));
                                }
                                else
                                {
                                    pdwBytePitch = checked(maxWidth * 4);
                                }
                                status = 0;
                                // An 8-bit result is converted into a 32-bit color image, which
                                // replaces m_pScaledWorkImage. The pitch is then recomputed from
                                // the color image's metrics, so a max width of 640 gives 2560.
                                if (bitDepth == 8)
                                {
                                    sizeA = 0;
                                    sizeB = 0;
                                    int colorOption = 0;
                                    status = AmpLibAPI.ampCreateColorWorkImage(ref colorImage, ref sizeA, ref sizeB, ref colorOption);
                                    if (status == 0)
                                    {
                                        colorOption = 0;
                                        sizeB = 0;
                                        status = AmpLibAPI.ampConvertImage
                                        (ref m_pScaledWorkImage, ref colorImage, ref colorOption, ref sizeB);
                                    }
                                    if (status == 0)
                                    {
                                        status = AmpLibAPI.ampGetGrayImageMetrics(ref colorImage, ref imgWidth, ref imgHeight, ref left, ref top, ref maxWidth, ref maxHeight, ref bitDepth);
                                    }
                                    // If any color step fails, the gray scaled image stays in
                                    // place and the nonzero status skips the address lookup.
                                    if (status == 0)
                                    {
                                        AmpLibAPI.ampFreeImage(ref m_pScaledWorkImage);
                                        m_pScaledWorkImage = colorImage;
                                        if (m_nDebugTraceEnable != 0)
                                        {
                                            DbgPrint(" Using 32-bit color.");
                                        }
                                        pdwBytePitch = checked(maxWidth * 4);
                                    }
                                }
                                if (status == 0)
                                {
                                    // The returned address belongs to whichever image
                                    // m_pScaledWorkImage now holds.
                                    status = AmpLibAPI.ampGetImageAddress(ref m_pScaledWorkImage, ref pixelAddress);
                                }
                                if (m_nDebugTraceEnable != 0)
                                {
                                    DbgPrint(" Address status = " + status + "\r\n");
                                    DbgPrint(" Pixel Address = " + pixelAddress + "\r\n");
                                }
                                if (status != 0)
                                {
                                    result = status;
                                }
                                else
                                {
                                    // pdwAddress is written only on success.
                                    pdwAddress = pixelAddress;
                                    result = 0;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Filters the work image into a new image and copies that image back over the work image.
        /// The copy-back runs only when the check and the filter succeed, the free always runs,
        /// and the filter's status is what gets returned.
        /// </summary>
        public int FilterImage(string filterStyle, string filterSubcode, int threshold)
        {
            int result = 0;
            int status = 0;
            IntPtr pDestImage = default(IntPtr);
            int width = 0;
            int height = 0;
            // The destination is created with zero width and height before the work image is
            // checked, and a creation failure throws.
            status = AmpLibAPI.ampCreateWorkImage(ref pDestImage, ref width, ref height);
            if (status != 0)
            {
                throw new Exception("ampImage: FilterImage - create image error");
            }
            result = CheckWorkImage();
            if (result == 0)
            {
                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("FilterImage: CheckWorkImage passed.\r\n");
                }
                // filterStyle, filterSubcode and threshold are passed to the library by reference.
                // Only ampERR_INVARG becomes an exception; other nonzero codes are returned.
                result = AmpLibAPI.ampFilterImage(ref m_pWorkImage, ref pDestImage, ref filterStyle, ref filterSubcode, ref threshold);
                if (result == 0)
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("FilterImage: ampFilterImage passed.\r\n");
                    }
                }
                else if (result == AmpLibAPI.ampERR_INVARG)
                {
                    throw new Exception("ampImage: FilterImage - invalid argument");
                }
            }
            if (result == 0)
            {
                status = AmpLibAPI.ampCopyImage(ref pDestImage, ref m_pWorkImage);
            }
            // status holds the copy's result only if the copy ran. Otherwise it still holds the 0
            // from the creation call, so a failed check or filter never reaches this throw.
            if (status != 0)
            {
                throw new Exception("ampImage: FilterImage - copy image error");
            }
            // The status of the free is not folded into the return value.
            status = AmpLibAPI.ampFreeImage(ref pDestImage);
            return result;
        }

        /// <summary>
        /// Passes the work image, a new gray image, minDx and minDy (both default 0) to
        /// ampGrayImageFrameEx. On success the new image becomes the work image. Only ampERR_INVARG
        /// throws; other failures return their status.
        /// </summary>
        public int FrameImage(int minDx = 0, int minDy = 0)
        {
            int result = 0;
            int status = 0;
            IntPtr pDestImage = default(IntPtr);
            int width = 0;
            int height = 0;
            // The gray destination is created with zero sizes before the work image is checked,
            // and a creation failure throws.
            status = AmpLibAPI.ampCreateGrayWorkImage(ref pDestImage, ref width, ref height);
            if (status != 0)
            {
                throw new Exception("ampImage: FilterImage - create image error");
            }
            result = CheckWorkImage();
            if (result == 0)
            {
                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("FrameImage: CheckWorkImage passed.\r\n");
                }
                result = AmpLibAPI.ampGrayImageFrameEx(m_pWorkImage, pDestImage, minDx, minDy);
                if (result == 0)
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("FrameImage: ampFrameGrayImageEx passed.\r\n");
                    }
                }
                else if (result == AmpLibAPI.ampERR_INVARG)
                {
                    throw new Exception("ampImage: FrameImage - invalid argument");
                }
            }
            if (result == 0)
            {
                // The old work image is freed before the handle is swapped. The cached metrics,
                // including m_nPixelBitDepth, are then refreshed from the new image, and the
                // status of that refresh is ignored.
                AmpLibAPI.ampFreeImage(ref m_pWorkImage);
                m_pWorkImage = pDestImage;
                AmpLibAPI.ampGetGrayImageMetrics(ref pDestImage, ref m_imageWidth, ref m_imageHeight, ref m_imageLeftOffset, ref m_imageTopOffset, ref m_imageMaxWidth, ref m_imageMaxHeight, ref m_nPixelBitDepth);
            }
            return result;
        }

        /// <summary>
        /// First resolution value of the work image (pHRes) as reported by ampGetImageResolution.
        /// When CheckWorkImage fails, the getter returns 0 and the setter does nothing, both
        /// without throwing. When the check passes but m_bImageIsLoaded is false, both throw.
        /// </summary>
        public int xResolution
        {
            get
            {
                int pHRes = default(int);
                int pVRes = default(int);
                if (CheckWorkImage() == 0)
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("get_xResolution: CheckWorkImage passed.\r\n");
                    }
                    if (m_bImageIsLoaded)
                    {
                        if (m_nDebugTraceEnable != 0)
                        {
                            DbgPrint("get_xResolution: Image Is Loaded.\r\n");
                        }
                        // The status of this call is not checked.
                        AmpLibAPI.ampGetImageResolution(ref m_pWorkImage, ref pHRes, ref pVRes);
                    }
                    else
                    {
                        throw new Exception("ampImage: xResolution - no image loaded.");
                    }
                }
                return pHRes;
            }
            set
            {
                int pHRes = default(int);
                int pVRes = default(int);
                if (CheckWorkImage() == 0)
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("put_xResolution: CheckWorkImage passed.\r\n");
                    }
                    if (m_bImageIsLoaded)
                    {
                        if (m_nDebugTraceEnable != 0)
                        {
                            DbgPrint("put_xResolution: Image Is Loaded.\r\n");
                        }
                        // The current values are read first so the second value can be written
                        // back unchanged alongside the new first value.
                        AmpLibAPI.ampGetImageResolution(ref m_pWorkImage, ref pHRes, ref pVRes);
                        AmpLibAPI.ampSetImageResolution(ref m_pWorkImage, ref value, ref pVRes);
                    }
                    else
                    {
                        throw new Exception("ampImage: xResolution - no image loaded.");
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors xResolution for the second resolution value, pVRes, with the same rules for a
        /// failed check or an unloaded image.
        /// </summary>
        public int yResolution
        {
            get
            {
                int pHRes = default(int);
                int pVRes = default(int);
                if (CheckWorkImage() == 0)
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("get_yResolution: CheckWorkImage passed.\r\n");
                    }
                    if (m_bImageIsLoaded)
                    {
                        if (m_nDebugTraceEnable != 0)
                        {
                            DbgPrint("get_yResolution: Image Is Loaded.\r\n");
                        }
                        AmpLibAPI.ampGetImageResolution(ref m_pWorkImage, ref pHRes, ref pVRes);
                    }
                    else
                    {
                        throw new Exception("ampImage: yResolution - no image loaded.");
                    }
                }
                return pVRes;
            }
            set
            {
                int pHRes = default(int);
                int pVRes = default(int);
                if (CheckWorkImage() == 0)
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("put_yResolution: CheckWorkImage passed.\r\n");
                    }
                    if (m_bImageIsLoaded)
                    {
                        if (m_nDebugTraceEnable != 0)
                        {
                            DbgPrint("put_yResolution: Image Is Loaded.\r\n");
                        }
                        AmpLibAPI.ampGetImageResolution(ref m_pWorkImage, ref pHRes, ref pVRes);
                        // The first value read just above is passed back unchanged, and value
                        // replaces only the second.
                        AmpLibAPI.ampSetImageResolution(ref m_pWorkImage, ref pHRes, ref value);
                    }
                    else
                    {
                        throw new Exception("ampImage: yResolution - no image loaded.");
                    }
                }
            }
        }

        /// <summary>
        /// Fills the ref parameters directly from ampGetImageMetrics and discards the maximum
        /// sizes. A failed CheckWorkImage is returned without touching the parameters, and an
        /// unloaded image throws.
        /// </summary>
        public int GetWindow(ref int left, ref int top, ref int width, ref int height)
        {
            int result = CheckWorkImage();
            if (result == 0)
            {
                if (m_bImageIsLoaded)
                {
                    int maxWidth = 0;
                    int maxHeight = 0;
                    result = AmpLibAPI.ampGetImageMetrics(ref m_pWorkImage, ref width, ref height, ref left, ref top, ref maxWidth, ref maxHeight);
                }
                else
                {
                    throw new Exception("ampImage::GetWindow - no image loaded.");
                }
            }
            return result;
        }

        public int SaveImageToClipboard(int hWnd)
        {
            int result = 0;
            // Only the handle is tested for zero here, not CheckWorkImage. With no work image the
            // method returns ampERR_NOIMAGE and never calls the library.
            if (m_pWorkImage == (IntPtr)0)
            {
                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("SaveImageToClipboard: Image does not exist\r\n");
                }
                result = AmpLibAPI.ampERR_NOIMAGE;
            }
            else
            {
                IntPtr pHWND = (IntPtr)hWnd;
                // The window handle is widened to a pointer because ampSaveClipboard takes it by
                // reference.
                int clipboardStatus = AmpLibAPI.ampSaveClipboard(ref m_pWorkImage, ref pHWND);
                hWnd = (int)pHWND;
                result = clipboardStatus;
            }
            return result;
        }

        public int GetAmplibVersion(ref int pMajor1, ref int pMajor2, ref int pMinor1, ref int pMinor2)
        {
            string versionText = "";
            pMajor1 = 0;
            pMajor2 = 0;
            pMinor1 = 0;
            pMinor2 = 0;
            int major1 = default(int);
            int major2 = default(int);
            int minor1 = default(int);
            int minor2 = default(int);
            int result = AmpLibAPI.ampGetFileVersion(ref versionText, ref major1, ref major2, ref minor1, ref minor2);
            if (result == 0)
            {
                pMajor1 = major1;
                pMajor2 = major2;
                pMinor1 = minor1;
                pMinor2 = minor2;
            }
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("GetAmplibVersion: " + versionText + "\r\n");
            }
            return result;
        }

        /// <summary>
        /// Reads this wrapper's version from the first four entries of __AMP_COMFILE_VERSION and
        /// formats it into strVersion as a fixed prefix followed by the four numbers joined with
        /// dots; entries 2, 1, 0, 5 end the string with 2.1.0.5. Always returns 0.
        /// </summary>
        public int GetCOMVersion(ref string strVersion, ref int major1, ref int major2, ref int minor1, ref int minor2)
        {
            int result = 0;
            major1 = __AMP_COMFILE_VERSION[0];
            major2 = __AMP_COMFILE_VERSION[1];
            minor1 = __AMP_COMFILE_VERSION[2];
            minor2 = __AMP_COMFILE_VERSION[3];
            strVersion = "MelsaRia, Inc. AmpLib NET - "
            + major1 + "." + major2 + "." + minor1 + "." + minor2;
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("GetCOMVersion: " + strVersion + "\r\n");
            }
            return result;
        }

        /// <summary>
        /// Fills strExpDate and pAMPLicenseBits from ampGetLicenseInfo and returns its status
        /// unchanged. strExpDate is set only when the status is 0. The bits are copied when the
        /// status is 0 or negative and stay 0 when it is positive.
        /// </summary>
        public int GetLicenseInfo(ref string strExpDate, ref int pAMPLicenseBits)
        {
            int result;
            int expiryTime = 0;
            pAMPLicenseBits = 0;
            int pBits = default(int);
            int licenseInfo = AmpLibAPI.ampGetLicenseInfo(ref expiryTime, ref pBits);
            if (licenseInfo == 0)
            {
                // An expiry value of -1 marks a license that does not expire; the int is promoted
                // to double for the comparison.
                if (expiryTime == Conversions.ToDouble("-1"))
                {
                    strExpDate = "Does not expire";
                }
                else
                {
                    // Any other value is counted in seconds from the Unix epoch and formatted as
                    // month/day/year with zero padding, so month 3 and day 7 appear as 03/07.
                    double value = expiryTime;
                    DateTime dateTime = new DateTime(1970, 1, 1).AddSeconds(value);
                    strExpDate = "Expires " + dateTime.Month.ToString("00") + "/" + dateTime.Day.ToString("00") + "/" + dateTime.Year.ToString("0000");
                }
            }
            // Both branches return licenseInfo; they differ only in whether the license bits are
            // copied out.
            if (licenseInfo > 0)
            {
                result = licenseInfo;
            }
            else
            {
                pAMPLicenseBits = pBits;
                result = licenseInfo;
            }
            return result;
        }

        public int GetMessage(int rcVal, ref string strMessage)
        {
            // ampGetMessageText fills strMessage for rcVal, and its return value is converted to
            // int with the Visual Basic conversion rules.
            return Conversions.ToInteger(AmpLibAPI.ampGetMessageText(rcVal, ref strMessage));
        }

        /// <summary>
        /// Draws outputText into the work image inside the given rectangle, using the font style
        /// and options strings. A failed CheckWorkImage status is returned. Any nonzero status from
        /// ampAnnotateImage throws instead, so a returned 0 means the annotation was applied.
        /// </summary>
        public int AnnotateImage(string outputText, string fontStyle, string fontOptions, int rectTop, int rectLeft, int rectRight, int rectBottom)
        {
            int result = 0;
            string annotationText = outputText;
            string styleText = fontStyle;
            string optionsText = fontOptions;
            result = CheckWorkImage();
            if (result == 0)
            {
                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("AnnotateImage: CheckWorkImage passed.\r\n");
                }
                // The parameters come in the order top, left, right, bottom, and each edge is
                // copied into the matching ampRECT field.
                AmpLibAPI.ampRECT rect = default(AmpLibAPI.ampRECT);
                rect.iLeft = rectLeft;
                rect.iTop = rectTop;
                rect.iRight = rectRight;
                rect.iBottom = rectBottom;
                result = AmpLibAPI.ampAnnotateImage(ref m_pWorkImage, ref annotationText, ref styleText, ref optionsText, ref rect);
                if (result == 0)
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("AnnotateImage: ampAnnotateImage passed.\r\n");
                    }
                    return result;
                }
                throw new Exception("AnnotateImage: General error");
            }
            return result;
        }

        /// <summary>
        /// Interpolates the work image into a new gray image that then replaces it. The method
        /// throws when no work image exists. A 1-bit image is first promoted with
        /// PromoteBilevelImage, which itself swaps the work image.
        /// </summary>
        public int InterpolateGrayImage()
        {
            int result = 0;
            int status = 0;
            if (m_pWorkImage == (IntPtr)0)
            {
                throw new Exception("ampImage: InterpolateGrayImage - no image loaded.");
            }
            int width = default(int);
            int height = default(int);
            int left = default(int);
            int top = default(int);
            int maxWidth = default(int);
            int maxHeight = default(int);
            int bitDepth = default(int);
            status = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref width, ref height, ref left, ref top, ref maxWidth, ref maxHeight, ref bitDepth);
            // The & evaluates both comparisons, which has no side effects here. A failed metrics
            // read skips the promotion, and its status becomes the result below.
            if (bitDepth == 1 & (status == 0))
            {
                status = PromoteBilevelImage();
            }
            IntPtr pDestImage = default(IntPtr);
            if (status != 0)
            {
                result = status;
            }
            else
            {
                int desiredHeight = 0;
                int desiredWidth = 0;
                status = AmpLibAPI.ampCreateGrayWorkImage(ref pDestImage, ref desiredHeight, ref desiredWidth);
                if (status != 0)
                {
                    result = status;
                }
                else
                {
                    status = AmpLibAPI.ampGrayInterpolate(ref m_pWorkImage, ref pDestImage);
                    // On success the old work image is freed and the new one adopted. Width,
                    // height, offsets, max sizes and bit depth are then refreshed into the cached
                    // fields, and the refresh status becomes the result.
                    if (status == 0)
                    {
                        AmpLibAPI.ampFreeImage(ref m_pWorkImage);
                        m_pWorkImage = pDestImage;
                        status = AmpLibAPI.ampGetGrayImageMetrics(ref pDestImage, ref width, ref height, ref m_imageLeftOffset, ref m_imageTopOffset, ref m_imageMaxWidth, ref m_imageMaxHeight, ref bitDepth);
                        m_imageWidth = width;
                        m_imageHeight = height;
                        m_nPixelBitDepth = bitDepth;
                    }
                    result = status;
                }
            }
            return result;
        }

        /// <summary>
        /// Converts a work image that does not report depth 8 into a new 8-bit gray image that
        /// replaces it, and sets m_nGrayImageEnable to 1. An image already at depth 8 is left alone
        /// and 0 is returned. A failed metrics read also falls through to the conversion.
        /// </summary>
        public int PromoteBilevelImage()
        {
            int status = 0;
            int width = default(int);
            int height = default(int);
            int left = default(int);
            int top = default(int);
            int maxWidth = default(int);
            int maxHeight = default(int);
            int bitDepth = default(int);
            int result = 0;
            if (m_pWorkImage == (IntPtr)0)
            {
                throw new Exception("ampImage: PromoteBilevelImage - no image loaded.");
            }
            status = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref width, ref height, ref left, ref top, ref maxWidth, ref maxHeight, ref bitDepth);
            IntPtr pDestImage = default(IntPtr);
            if (bitDepth == 8 & (status == 0))
            {
                result = 0;
            }
            else
            {
                int desiredHeight = 0;
                int desiredWidth = 0;
                status = AmpLibAPI.ampCreateGrayWorkImage(ref pDestImage, ref desiredHeight, ref desiredWidth);
                if (status != 0)
                {
                    result = status;
                }
                else
                {
                    desiredWidth = 0;
                    desiredHeight = 0;
                    status = AmpLibAPI.ampConvertImage(ref m_pWorkImage, ref pDestImage, ref desiredWidth, ref desiredHeight);
                    if (status == 0)
                    {
                        // The old image is freed before m_pWorkImage takes the new handle, and the
                        // cached metrics are then taken from the new image.
                        AmpLibAPI.ampFreeImage(ref m_pWorkImage);
                        m_pWorkImage = pDestImage;
                        status = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref width, ref height, ref m_imageLeftOffset, ref m_imageTopOffset, ref m_imageMaxWidth, ref m_imageMaxHeight, ref bitDepth);
                        m_imageWidth = width;
                        m_imageHeight = height;
                        m_nPixelBitDepth = bitDepth;
                        m_nGrayImageEnable = 1;
                    }
                    result = status;
                }
            }
            return result;
        }

        /// <summary>
        /// Turns the work image into a bilevel image by one of four methods picked by nStyle.
        /// nValue1 selects a variant, and nValue2 is used only by the dynamic threshold. An image
        /// already at depth 1 is left alone and 0 is returned. The method throws when no work image
        /// exists.
        /// </summary>
        public int ThresholdGrayImage(int nStyle, int nValue1, int nValue2)
        {
            int status = 0;
            int width = default(int);
            int height = default(int);
            int left = default(int);
            int top = default(int);
            int maxWidth = default(int);
            int maxHeight = default(int);
            int bitDepth = default(int);
            int result = 0;
            if (m_pWorkImage == (IntPtr)0)
            {
                throw new Exception("ampImage: ThresholdGrayImage - no image loaded.");
            }
            status = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref width, ref height, ref left, ref top, ref maxWidth, ref maxHeight, ref bitDepth);
            IntPtr pDestImage = default(IntPtr);
            if (bitDepth == 1 & (status == 0))
            {
                result = 0;
            }
            else
            {
                int desiredHeight = 0;
                int desiredWidth = 0;
                // Bilevel destination shared by every style. Styles 1 to 3 first process the gray
                // work image in place and then convert it into this image.
                status = AmpLibAPI.ampCreateWorkImage(ref pDestImage, ref desiredHeight, ref desiredWidth);
                if (status != 0)
                {
                    result = status;
                }
                else
                {
                    int processOp;
                    int convertWidth;
                    int convertHeight;
                    switch (nStyle)
                    {
                        case 0:
                            // nValue1 picks one of four argument sets. Odd values pass 0.15 and 1
                            // where even values pass 0.07 and 0, and values 2 and 3 pass 0 as the
                            // last argument instead of 1. Any other nValue1 passes 0.0, 0, 1, 1
                            // and ignores nValue2.
                            switch (nValue1)
                            {
                                case 0:
                                    status = AmpLibAPI.ampDynamicThreshold(m_pWorkImage, pDestImage, 0.07, nValue2, 0, 1);
                                    break;
                                case 1:
                                    status = AmpLibAPI.ampDynamicThreshold(m_pWorkImage, pDestImage, 0.15, nValue2, 1, 1);
                                    break;
                                case 2:
                                    status = AmpLibAPI.ampDynamicThreshold(m_pWorkImage, pDestImage, 0.07, nValue2, 0, 0);
                                    break;
                                case 3:
                                    status = AmpLibAPI.ampDynamicThreshold(m_pWorkImage, pDestImage, 0.15, nValue2, 1, 0);
                                    break;
                                default:
                                    status = AmpLibAPI.ampDynamicThreshold(m_pWorkImage, pDestImage, 0.0, 0, 1, 1);
                                    break;
                            }
                            // The dynamic threshold writes only into pDestImage, so on failure the
                            // destination is freed and the work image stays as it was.
                            if (status == 0)
                            {
                                AmpLibAPI.ampFreeImage(ref m_pWorkImage);
                                m_pWorkImage = pDestImage;
                                break;
                            }
                            AmpLibAPI.ampFreeImage(ref pDestImage);
                            break;
                        case 1:
                            // nValue1 of 0 passes 0 to ampGrayAdaptiveThreshold, and any other
                            // value passes 1; either way it runs in place on the work image.
                            if (nValue1 == 0)
                            {
                                processOp = 0;
                                status = AmpLibAPI.ampGrayAdaptiveThreshold(ref m_pWorkImage, ref processOp);
                            }
                            else
                            {
                                processOp = 1;
                                status = AmpLibAPI.ampGrayAdaptiveThreshold(ref m_pWorkImage, ref processOp);
                            }
                            // The threshold has already changed m_pWorkImage in place, so a failed
                            // conversion leaves the work image processed but not converted.
                            if (status == 0)
                            {
                                convertWidth = 0;
                                convertHeight = 0;
                                status = AmpLibAPI.ampConvertImage(ref m_pWorkImage, ref pDestImage, ref convertWidth, ref convertHeight);
                                if (status == 0)
                                {
                                    AmpLibAPI.ampFreeImage(ref m_pWorkImage);
                                    m_pWorkImage = pDestImage;
                                }
                            }
                            break;
                        case 2:
                            // Edge thresholding runs in place, followed by the same conversion and
                            // swap as style 1.
                            processOp = GREYOP_EDGETHRESH;
                            status = AmpLibAPI.ampGreyImageProcess(ref m_pWorkImage, ref processOp);
                            if (status == 0)
                            {
                                convertWidth = 0;
                                convertHeight = 0;
                                status = AmpLibAPI.ampConvertImage(ref m_pWorkImage, ref pDestImage, ref convertWidth, ref convertHeight);
                                if (status == 0)
                                {
                                    AmpLibAPI.ampFreeImage(ref m_pWorkImage);
                                    m_pWorkImage = pDestImage;
                                }
                            }
                            break;
                        case 3:
                            // nValue1 of 0, 1 or anything else selects GREYOP_LOTHRESH,
                            // GREYOP_MEDTHRESH or GREYOP_HITHRESH.
                            if (nValue1 == 0)
                            {
                                processOp = GREYOP_LOTHRESH;
                                status = AmpLibAPI.ampGreyImageProcess(ref m_pWorkImage, ref processOp);
                            }
                            else if (nValue1 == 1)
                            {
                                processOp = GREYOP_MEDTHRESH;
                                status = AmpLibAPI.ampGreyImageProcess(ref m_pWorkImage, ref processOp);
                            }
                            else
                            {
                                processOp = GREYOP_HITHRESH;
                                status = AmpLibAPI.ampGreyImageProcess(ref m_pWorkImage, ref processOp);
                            }
                            if (status == 0)
                            {
                                convertWidth = 0;
                                convertHeight = 0;
                                status = AmpLibAPI.ampConvertImage(ref m_pWorkImage, ref pDestImage, ref convertWidth, ref convertHeight);
                                if (status == 0)
                                {
                                    AmpLibAPI.ampFreeImage(ref m_pWorkImage);
                                    m_pWorkImage = pDestImage;
                                }
                            }
                            break;
                    }
                    // An nStyle outside 0 to 3 matches no case, so status keeps the 0 from the
                    // create call. The metrics of the unchanged work image are then refreshed and
                    // 0 is returned.
                    if (status == 0)
                    {
                        // The refreshed m_nPixelBitDepth and size fields describe whichever image
                        // m_pWorkImage holds after the switch.
                        status = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref width, ref height, ref m_imageLeftOffset, ref m_imageTopOffset, ref m_imageMaxWidth, ref m_imageMaxHeight, ref bitDepth);
                        m_imageWidth = width;
                        m_imageHeight = height;
                        m_nPixelBitDepth = bitDepth;
                    }
                    result = status;
                }
            }
            return result;
        }
    }
}
