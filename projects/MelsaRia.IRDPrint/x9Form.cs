namespace MelsaRia.IRDPrint
{
    /// <summary>
    /// Specifies the size of a piece of paper. Has a readable name.
    /// </summary>
    public interface x9Form
    {
        /// <summary>
        /// Width in millimeters.
        /// </summary>
        float Width { get; }

        /// <summary>
        /// Height in millimeters.
        /// </summary>
        float Height { get; }

        /// <summary>
        /// Gets readable name for human consumption.
        /// </summary>
        string Name { get; }
    }
}
