/*
 * Tests the managed code around the imaging and verify library. Work images are created through
 * AmpLibAPI, filled with ampPutImageBlock, wrapped in a MelsaRia.Image subclass and turned into a
 * Bitmap by GetForDisplay. Other tests check the status codes AmpLibVerify.amptpRunVerify returns
 * for the source argument, for a missing input image and from the engine, and check AmpLibNet's
 * digit filter and byte-string conversions. Each test builds its own objects, so no state is
 * shared between tests.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using AmpLibNetClasses;
using Xunit;

// The managed parts that compute for real: MelsaRia.Image.GetForDisplay, the verify orchestration
// in AmpLibVerify, and AmpLibNet's string helpers.
public class FaultTests
{
    /// <summary>
    /// Declared straight against the native DLL; the tests use it to write a dx by dy block of
    /// pixel bytes into a work image at origin x, y.
    /// </summary>
    [DllImport("AMPLIB64.DLL")]
    static extern int ampPutImageBlock(IntPtr pWorkImage, int dx, int dy, int x, int y, byte[] data);

    /// <summary>
    /// Wraps a native work image pointer in a MelsaRia.Image so GetForDisplay can be called on
    /// images the tests create.
    /// </summary>
    class WorkImage : AmpLibNetClasses.MelsaRia.Image
    {
        public WorkImage(IntPtr ptr) : base(ptr) { }
    }

    /// <summary>
    /// Creates a gray work image and writes all pixels row by row from the top-left corner. Width
    /// and height go by ref, so the block write uses whatever values the create call leaves in
    /// them. Both native calls must return 0, or the test fails here.
    /// </summary>
    static IntPtr GrayImage(int width, int height, byte[] pixels)
    {
        IntPtr p = IntPtr.Zero;
        Assert.Equal(0, AmpLibAPI.ampCreateGrayWorkImage(ref p, ref width, ref height));
        Assert.Equal(0, ampPutImageBlock(p, width, height, 0, 0, pixels));
        return p;
    }

    [Fact]
    public void GetForDisplay_GrayImageKeepsWidthDpiAndGrayLevels()
    {
        // 10 pixels wide: the stand-in pads rows to a pitch of 12, which display must trim.
        var pixels = new byte[30];
        // Pixel i gets i * 8. Pixel (9, 0) is index 9, which gives 72; pixel (3, 2) is index 2 *
        // 10 + 3 = 23, which gives 184. The largest value, 29 * 8 = 232, still fits in a byte.
        for (int i = 0; i < pixels.Length; i++) pixels[i] = (byte)(i * 8);
        var bmp = (Bitmap)new WorkImage(GrayImage(10, 3, pixels)).GetForDisplay();
        Assert.Equal(new Size(10, 3), bmp.Size);
        Assert.Equal(200f, bmp.HorizontalResolution);
        Assert.Equal(Color.FromArgb(255, 72, 72, 72), bmp.GetPixel(9, 0));
        Assert.Equal(Color.FromArgb(255, 184, 184, 184), bmp.GetPixel(3, 2));
    }

    [Fact]
    public void GetForDisplay_BilevelSetBitIsBlackOnWhite()
    {
        int width = 40, height = 2;
        IntPtr p = IntPtr.Zero;
        Assert.Equal(0, AmpLibAPI.ampCreateWorkImage(ref p, ref width, ref height));
        // Rows of 5 bytes, leftmost pixel in the high bit: pixel (3, 1) and (39, 0) set.
        Assert.Equal(0, ampPutImageBlock(p, 40, 2, 0, 0, new byte[] { 0, 0, 0, 0, 0x01, 0x10, 0, 0, 0, 0 }));
        // Each row's leftmost pixel is the high bit of its first byte, so 0x10 in row 1's first
        // byte is x = 3. 0x01 is the low bit of row 0's fifth byte, so x = 4 * 8 + 7 = 39. Set
        // bits must come out black and clear bits white.
        var bmp = (Bitmap)new WorkImage(p).GetForDisplay();
        Assert.Equal(new Size(40, 2), bmp.Size);
        Assert.Equal(Color.FromArgb(255, 0, 0, 0), bmp.GetPixel(3, 1));
        Assert.Equal(Color.FromArgb(255, 0, 0, 0), bmp.GetPixel(39, 0));
        Assert.Equal(Color.FromArgb(255, 255, 255, 255), bmp.GetPixel(3, 0));
    }

    [Fact]
    public void RunVerify_AcceptsOnlyTheWorkImageSource()
    {
        var verify = new AmpLibVerify();
        // Source 1 returns 2 even before any verify structure or input image has been set.
        Assert.Equal(2, verify.amptpRunVerify(AmpLibVerify.VP_MICRVERIFYMODE, 1));
    }

    [Fact]
    public void RunVerify_WithoutInputImageReturns2()
    {
        var verify = new AmpLibVerify();
        Assert.Equal(2, verify.amptpRunVerify(AmpLibVerify.VP_FIELDVERIFYMODE, 2));
    }

    [Fact]
    public void RunVerify_MicrModeReturnsEngineStatusAndLeavesInputImage()
    {
        var pixels = new byte[] { 10, 20, 30, 40 };
        IntPtr input = GrayImage(4, 1, pixels);
        var verify = new AmpLibVerify();
        var info = new AmpLibAPI.ampMICRINFO(); info.Initialize();
        verify.amptpSetVerifyInfoStructure(ref info);
        verify.amptpSetVerifyReadInfoStructure(ref info);
        verify.amptpSetVerifyHardwareInfoStructure(ref info);
        verify.amptpSetInputWorkImage(input);
        verify.amptpSetVerifyImageUpdate(1);
        // The engine's own status comes back unchanged as the run's result.
        Assert.Equal(AmpLibAPI.ampERR_NOTENABLED, verify.amptpRunVerify(AmpLibVerify.VP_MICRVERIFYMODE, 2));
        // The input image still reads back as 4 x 1 with its last pixel at 40 after a run with
        // image update set to 1.
        var bmp = (Bitmap)new WorkImage(input).GetForDisplay();
        Assert.Equal(new Size(4, 1), bmp.Size);
        Assert.Equal(Color.FromArgb(255, 40, 40, 40), bmp.GetPixel(3, 0));
    }

    [Fact]
    public void RunVerify_FieldModeReturnsEngineStatusWithNoFieldConfidences()
    {
        var verify = new AmpLibVerify();
        var info = new AmpLibAPI.ampMICRINFO(); info.Initialize();
        verify.amptpSetVerifyInfoStructure(ref info);
        verify.amptpSetVerifyReadInfoStructure(ref info);
        verify.amptpSetVerifyHardwareInfoStructure(ref info);
        verify.amptpSetInputWorkImage(GrayImage(4, 1, new byte[4]));
        Assert.Equal(AmpLibAPI.ampERR_NOTENABLED, verify.amptpRunVerify(AmpLibVerify.VP_FIELDIRDVERIFYMODE, 2));
        // Both confidences stay 0 once the run has ended with the engine status.
        Assert.Equal(0, verify.amptpGetVerifyOpRouteFieldConfidence());
        Assert.Equal(0, verify.amptpGetVerifyOpAmountFieldConfidence());
    }

    [Fact]
    public void VerifyMICR_ModeAbove1Returns47WithoutRunning()
    {
        var amp = new AmpLibNet();
        amp.SetAppDirectory("/tmp");
        string read = "x", verified = "x"; int nRead = 0, nVerified = 0;
        // The read string was passed in as "x" and comes back empty, so this path clears it.
        Assert.Equal(47, amp.VerifyMICR(2, 3, "123", ref read, ref nRead, ref verified, ref nVerified));
        Assert.Equal("", read);
    }

    [Fact]
    public void NumericStringCopy_KeepsOnlyDigits()
    {
        string source = "A021000021A 1234-5678C 1001", dest = "old";
        // Every non-digit is dropped and the digit runs are joined in order: 021000021, then
        // 12345678, then 1001.
        AmpLibNet.nNumericStringCopy(ref source, ref dest);
        Assert.Equal("02100002112345678" + "1001", dest);
    }

    [Fact]
    public void StringBytes_RoundTripStopsAtTerminator()
    {
        var bytes = new byte[8];
        for (int i = 0; i < bytes.Length; i++) bytes[i] = (byte)'z';
        // The five characters fill indexes 0 to 4 and a 0 goes at index 5. The 'z' bytes at 6 and
        // 7 are left as they were, and BytesToString stops at the 0, so it never reads them.
        AmpLibNet.StringToBytes("C1001", ref bytes);
        Assert.Equal(0, bytes[5]);
        Assert.Equal("C1001", AmpLibNet.BytesToString(bytes));
        // An array with no 0 byte is read to its end.
        Assert.Equal("abc", AmpLibNet.BytesToString(new byte[] { 97, 98, 99 }));
    }

    [Fact]
    public void StringToBytes_TooShortBufferThrows()
    {
        var bytes = new byte[5];
        // "C1001" needs six bytes, five characters plus the terminator, so a five-byte buffer
        // overflows on the terminator.
        Assert.Throws<IndexOutOfRangeException>(() => AmpLibNet.StringToBytes("C1001", ref bytes));
    }
}
