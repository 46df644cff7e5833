namespace MelsaRia.IRDPrint
{
    /// <summary>
    /// Compression types understood by the native print library.
    /// </summary>
    internal enum CompressionType : int
    {
        /// <summary>
        /// The numeric values must match what the native library expects in nCompression.
        /// </summary>
        None = 0,
        G3 = 1,
        G4 = 2,
        G32D = 3,
        M1D = 4,
        M1DPDF = 5,
        RLC = 6,
        TIFPB = 7,
        TIFJPEG = 8,
        TIFLZW = 9,
    }
}
