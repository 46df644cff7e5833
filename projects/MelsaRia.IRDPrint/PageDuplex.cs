/// <summary>
/// Mirrors the Windows DEVMODE duplex values: simplex, vertical flip and horizontal flip.
/// </summary>
internal enum PageDuplex : int
{
    DMDUP_SIMPLEX = 1,
    DMDUP_VERTICAL = 2,
    DMDUP_HORIZONTAL = 3,
}
