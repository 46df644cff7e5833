/*
 * P/Invoke declarations that expose the native amp.dll functions to managed code, with one
 * function taken from ampimage.dll instead. The functions cover engine start and stop, creating
 * and freeing image buffers, converting and transforming images, measuring them, scanning, and
 * reading barcode and coupon fields. Each function returns an Int32 status, and the AmpLibNet
 * wrappers treat 0 as success. Images are opaque native handles held in IntPtr. Most handles are
 * passed by ref, so the native side can write a handle back into the caller's variable. The usual
 * order of calls is to create an image, use it, then free it with ampFreeImage.
 */
using System;
using System.Runtime.InteropServices;
// ReSharper disable InconsistentNaming

namespace AmpLibNetClasses
{
    public partial class AmpLibAPI
    {
        // STEMP methods.
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampStart(
            [MarshalAs(UnmanagedType.LPWStr)]
            string LicensePath,
            Int32 DryRun);

        /// <summary>
        /// Takes no arguments, so the returned status is its only result.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampStop();

        /// <summary>
        /// Width and height are passed by ref, so the native side can both read them and write them
        /// back. The new handle is written into pWorkImage. GetRunsInfo passes 0 for both sizes
        /// when it creates its temporary bilevel image.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampCreateWorkImage(
            ref System.IntPtr pWorkImage,
            ref Int32 nWidth,
            ref Int32 nHeight);

        /// <summary>
        /// Has the same signature as ampCreateWorkImage. GetRunsInfo uses it for its temporary
        /// grayscale copy of the working image.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampCreateGrayWorkImage(
            ref System.IntPtr pWorkImage,
            ref Int32 nWidth,
            ref Int32 nHeight);

        /// <summary>
        /// All four edges and both sizes are passed by ref, so any of them may come back changed
        /// from the native call.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampCreateImage(
            ref System.IntPtr lpStemmaImage,
            ref Int32 nLeft,
            ref Int32 nTop,
            ref Int32 nRight,
            ref Int32 nBottom,
            ref Int32 nWidth,
            ref Int32 nHeight);

        /// <summary>
        /// Takes the same by-ref rectangle and sizes as ampCreateImage, plus an nMask value passed
        /// by value.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampCreateImageExt(
            ref System.IntPtr lpStemmaImage,
            ref Int32 nLeft,
            ref Int32 nTop,
            ref Int32 nRight,
            ref Int32 nBottom,
            ref Int32 nWidth,
            ref Int32 nHeight,
            Int32 nMask);

        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampCreateGrayImage(
            ref System.IntPtr lpStemmaImage,
            ref Int32 nLeft,
            ref Int32 nTop,
            ref Int32 nRight,
            ref Int32 nBottom,
            ref Int32 nWidth,
            ref Int32 nHeight);

        /// <summary>
        /// The handle is passed by ref, so the native side can write to the caller's variable.
        /// GetRunsInfo frees both of its temporary images with this function, whatever status the
        /// earlier steps returned.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampFreeImage(
            ref System.IntPtr lpStemmaImage);

        /// <summary>
        /// The handle is passed by value here, so this call cannot change the caller's variable.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampIsValidImage(
            System.IntPtr lpStemmaImage);

        /// <summary>
        /// The destination rectangle is passed by ref. The source position and size are passed by
        /// value.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampWorkImageToImage(
            ref System.IntPtr lpStemmaImage,
            ref Int32 nLeft,
            ref Int32 nTop,
            ref Int32 nRight,
            ref Int32 nBottom,
            ref System.IntPtr lpWorkImage,
            Int32 x,
            Int32 y,
            Int32 nSrcWidth,
            Int32 nSrcHeight);

        /// <summary>
        /// All eight results come back through ref parameters. GetRunsInfo reads only the last one,
        /// and uses it to choose between its bilevel path and its grayscale path.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampGetGrayImageMetrics(
            ref System.IntPtr lpStemmaImage,
            ref Int32 nXPixelSize,
            ref Int32 nYPixelSize,
            ref Int32 nXRes,
            ref Int32 nYRes,
            ref Int32 lpPixmapBitmapOffset,
            ref Int32 lpPixmapBitmapSize,
            ref Int32 nBytesPerPixel);

        /// <summary>
        /// Has the same shape as ampWorkImageToImage, but takes no source x or y position.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampGrayImageToImage(
            ref System.IntPtr lpStemmaImage,
            ref Int32 nLeft,
            ref Int32 nTop,
            ref Int32 nRight,
            ref Int32 nBottom,
            ref System.IntPtr lpGrayImage,
            Int32 nSrcWidth,
            Int32 nSrcHeight);

        /// <summary>
        /// Driver ID, resolution and colour count are passed by value. Both handles are passed by
        /// ref.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampImageToGrayImage(
            ref System.IntPtr lpStemmaImage,
            ref System.IntPtr lpGrayImage,
            Int32 nDriverID,
            Int32 nResolution,
            Int32 nColors);

        /// <summary>
        /// GetRunsInfo passes the m_pWorkImage field directly as the source, so a handle written
        /// back by the native side lands in that field.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampCopyImage(
            ref System.IntPtr lpStemmaImageSrc,
            ref System.IntPtr lpStemmaImageDest);

        /// <summary>
        /// The target size and the mask are passed by value.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampScaleImage(
            ref System.IntPtr lpStemmaImageSrc,
            ref System.IntPtr lpStemmaImageDest,
            Int32 nWidth,
            Int32 nHeight,
            Int32 nMask);

        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampScaleGrayImage(
            ref System.IntPtr lpStemmaImageSrc,
            ref System.IntPtr lpStemmaImageDest,
            Int32 nWidth,
            Int32 nHeight,
            Int32 nMask);

        /// <summary>
        /// Line offset and driver ID are passed by ref here, so a caller must supply variables.
        /// GetRunsInfo passes 0 for both.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampConvertImage(
            ref System.IntPtr lpStemmaImageSrc,
            ref System.IntPtr lpStemmaImageDest,
            ref Int32 nLineOffset,
            ref Int32 nDriverID);

        /// <summary>
        /// Unlike ampConvertImage, this version takes the line offset and driver ID by value, and
        /// adds a balance-threshold flag and a balance-threshold value.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampConvertImageExt(
            ref System.IntPtr lpStemmaImageSrc,
            ref System.IntPtr lpStemmaImageDest,
            Int32 nLineOffset,
            Int32 nDriverID,
            Int32 bBalanceThreshold,
            Int32 nBalanceThreshold);

        /// <summary>
        /// GetRunsInfo calls this on its converted bilevel image after ampConvertImage and before
        /// ampGetRunsInfo.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampForceToChangePoint(
            System.IntPtr pWorkImage);

        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampCleanImage(
            ref System.IntPtr lpStemmaImage);

        /// <summary>
        /// nDirection is passed by value. The same pattern holds for ampRotate and
        /// ampRotateGrayImage below.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampTilt(
            ref System.IntPtr pWorkImage,
            Int32 nDirection);

        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampRotate(
            ref System.IntPtr pWorkImage,
            Int32 nDirection);

        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampRotateGrayImage(
            ref System.IntPtr pWorkImage,
            Int32 nDirection);

        /// <summary>
        /// Takes only the image handle, by ref. The two mirror functions that follow use the same
        /// pattern.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampInvertImage(
            ref System.IntPtr lpStemmaImage);

        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampHorizontalMirror(
            ref System.IntPtr lpStemmaImage);

        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampVerticalMirror(
            ref System.IntPtr lpStemmaImage);

        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampImageProcess(
            ref System.IntPtr lpStemmaImage,
            Int32 nRemoves);

        /// <summary>
        /// Takes a process mask and a pixel count, both by value.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampImageProcessEx(
            ref System.IntPtr lpStemmaImage,
            Int32 dwProcessMask,
            Int32 nPixels);

        /// <summary>
        /// The mask is passed by ref, so it needs a variable. GetRunsInfo reuses one of its size
        /// locals to hold it.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampGreyImageProcess(
            ref System.IntPtr lpStemmaImage,
            ref Int32 nProcessMask);

        /// <summary>
        /// The field layout of ampRUNSINFO must match what amp.dll expects. The caller fills
        /// nMinWidth and nMaxWidth, and reads the totals back from the same struct.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampGetRunsInfo(
            ref System.IntPtr lpStemmaImage,
            ref ampRUNSINFO pRunsInfo);

        /// <summary>
        /// The left and right margins come back through ref parameters. The threshold is passed by
        /// value.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampFindHorizontalMargins(
            ref System.IntPtr lpStemmaImage,
            ref Int32 nLeft,
            ref Int32 nRight,
            Int32 nThreshold);

        /// <summary>
        /// Mirrors ampFindHorizontalMargins, but for the top and bottom margins.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampFindVerticalMargins(
            ref System.IntPtr lpStemmaImage,
            ref Int32 nTop,
            ref Int32 nBottom,
            Int32 nThreshold);

        // STEMPScan methods.
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampTriggerScan(
            Int32 nSourceID,
            ref scanCONFIGURATIONINFO ConfigInfo);

        /// <summary>
        /// Takes the same source ID and configuration struct as ampTriggerScan. The configuration
        /// struct is passed by ref.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampInitializeScanSequence(
            Int32 nSourceID,
            ref scanCONFIGURATIONINFO ConfigInfo);

        /// <summary>
        /// Each page's image handle is written back through the by-ref parameter.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampGetNextScanPage(
            ref System.IntPtr plpStemmaImage);

        /// <summary>
        /// Takes only the source ID.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampStopScanner(
            Int32 nSourceID);

        // STEMPCode methods.
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampDetectCoupon(
            System.IntPtr pFrontImage,
            System.IntPtr pBackImage,
            Int32 nForceResolution,
            Int32 nFieldsCount,
            ref Int32 pnDetected,
            ref Int32 pnRotated180,
            ref Int32 pnSide,
            Int32 nFieldType1,
            Int32 dwSymbologyMask1,
            Int32 bChecksum1,
            Int32 nMinLength1,
            Int32 nMaxLength1,
            Int32 nFieldType2,
            Int32 dwSymbologyMask2,
            Int32 bCheckSum2,
            Int32 nMinLength2,
            Int32 nMaxLength2,
            ref Int32 pnLengthField1,
            ref Int32 pnLengthField2,
            [Out] byte[] pbyFieldResults1,
            [Out] byte[] pbyFieldResults2,
            ref Int32 pnDx1,
            ref Int32 pnDy1,
            ref Int32 pnX1,
            ref Int32 pnY1,
            ref Int32 pnDx2,
            ref Int32 pnDy2,
            ref Int32 pnX2,
            ref Int32 pnY2);

        /// <summary>
        /// This function is resolved from ampimage.dll, so that library must also be loadable. The
        /// struct passed by ref carries the caller's inputs in and the native results out.
        /// </summary>
        [DllImport("ampimage.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampCheckImageQuality(
            System.IntPtr pWorkImage,
            ref ampQUALITYINFO pQualityInfo);

        /// <summary>
        /// Because of CharSet.Unicode, szSearchText is marshalled as a wide string. FieldResults is
        /// marshalled as an ANSI string, so the caller must give the StringBuilder enough capacity
        /// for the native side to fill.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampExtractVariableField(
            System.IntPtr pImage,
            string szSearchText,
            uint uSymbology,
            ref uint uActualSymbology,
            [MarshalAs(UnmanagedType.LPStr)]
            System.Text.StringBuilder FieldResults);

        /// <summary>
        /// Takes no arguments and returns only a status.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampGetStatus();

        /// <summary>
        /// The validity result is written back through the ref parameter.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampCheckCode128CrcC(
            ref Int32 nIsValid);

        /// <summary>
        /// The location is passed by value. The barcode length comes back through the out
        /// parameter. The result bytes are marshalled both in and out.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 amp128CodesetCReadBarcode(
            System.IntPtr pWorkImage,
            int nXLocation,
            int nYLocation,
            out int nBarcodeLength,
            [In, Out, MarshalAs(UnmanagedType.LPStr, SizeParamIndex = 4)]
            ref byte[] sResults);

        /// <summary>
        /// Both flags are passed as plain ints.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampAddCode128CrcC(
            int nIsEnabled,
            int nIsMandatory);

        /// <summary>
        /// The symbology is passed as an unsigned value. The checksum flag and the two length
        /// limits are passed as Int32.
        /// </summary>
        [DllImport("amp.dll", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = true)]
        internal static extern Int32 ampCheckTextField(
            uint dwSymbology,
            Int32 bChecksumEnabled,
            Int32 nMinLength,
            Int32 nMaxLength);
    }
}
