namespace MelsaRia.IRDPrint.Formatters
{
    /// <summary>
    /// Xerox machines apparently have issues with "IsStillDown", "IsAlive", "CanRender" etc. so we need to retry to sync with them... Sometimes up to 3 times, therefore PrinterType.
    /// </summary>
    internal enum PrinterType : int
    {
        /// <summary>
        /// The order sets the integers passed to the native library in x9Parameters.printerType.
        /// </summary>
        Generic,
        OCE,
        Troy,
        Xerox,
        Image
    }
}
