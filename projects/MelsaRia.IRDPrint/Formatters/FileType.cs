/*
 * Enumerates the two output file formats, PCL and PDF, numbered from zero.
 */
namespace MelsaRia.IRDPrint.Formatters
{
    internal enum FileType : int
    {
        PCL,
        PDF
    }
}
