namespace MelsaRia.IRDPrint.Formatters
{
    /// <summary>
    /// Defines all supported paper types - where they have to be printed, sizes, etc.
    /// </summary>
    public enum PaperType : int
    {
        /// <summary>
        /// The values are explicit integers, so they must stay stable wherever they are stored or
        /// passed.
        /// </summary>
        Qualified_3up_13inch=0,
        Qualified_1up_11inch=1,
        Qualified_2up_8dot5inch=2,
        NonQualified_3up_11inch=3,
        NonQualified_1up_3dot67inch=4,
        NonQualified_1up_11inch_AtBottom=5,
        NonQualified_1up_11inch_AtTop=6,
        Qualified_TIF=7,
        NonQualified_TIF=8,
        Statement=9,
    }
}
