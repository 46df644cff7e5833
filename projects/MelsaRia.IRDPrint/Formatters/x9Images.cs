/*
 * Formatter job identical to x9IRD, built from the file path alone.
 */
namespace MelsaRia.IRDPrint.Formatters
{
    public class x9Images : x9IRD
    {
        public x9Images(string file)
            : base(file)
        {
        }
    }
}
