namespace MelsaRia.X9SQL
{
    /// <summary>
    /// Row of dbo._X937_25_Item_Retrieve through the data context. The item is read by
    /// ItemHelper through a data reader, so no column of this result is mapped.
    /// </summary>
    public partial class _X937_25_Item_RetrieveResult
    {
    }

    /// <summary>
    /// Row of dbo._X937_01_File_Retrieve_ByFK through the data context; no column of it is read.
    /// </summary>
    public partial class _X937_01_File_Retrieve_ByFKResult
    {
    }
}
