using MelsaRia.IRDPrint.Formatters;
using MelsaRia.IRDPrint.x9Out;
using MelsaRia.Tools.Extensions;

namespace MelsaRia.IRDPrint.OutputDevices
{
    /// <summary>
    /// Encapsulates all data for various printers that can be print to.
    /// </summary>
    public class x9TIF_File : x9File
    {
        public const string DeviceName = "TIF File";      

        public override string Description
        {
            get { return DeviceName; }
        }

        public const string ExtensionTIF = "tif";

        public override string Extension
        {
            get { return ExtensionTIF; }
        }

        public override string PrinterName
        {
            get;
            set;
        }

        public override bool IsPrintToFolder
        {
            get { return true; }
        }

        internal override MelsaRia.IRDPrint.x9Out.x9Out GetIF(string file)
        {
            return new x9Out.x9TIF("TIF file://" + file);
        }

        internal override string GetOutputKey(string file)
        {
            return "TIF file://" + file;
        }

        /// <summary>
        /// Overwrites nUp on the document itself, so the change stays on that object after
        /// printing.
        /// </summary>
        internal override void ForcePrintSettings(x9IRD ird)
        {
            // TIF does not support multiple pages per image.
            ird.nUp = 1;
        }
    }
}
