/*
 * Image file name and URL, plus index and length values for the front and rear image data of one
 * item.
 */
using MelsaRia.Tools;

namespace MelsaRia.X9SQL.Query
{
    public class ImageDetail
    {
        public string FileURL { get; set; }
        public string FileName { get; set; }
        public long? FrontImageDataIndex { get; set; }
        public int? FrontImageDataLength { get; set; }
        public long? RearImageDataIndex { get; set; }
        public int? RearImageDataLength { get; set; }
    }
}
