using System.Collections.Generic;

using MelsaRia.X9SQL.Utils;

namespace MelsaRia.X9SQL.ICL
{
    /// <summary>
    /// Holds one record read from the file or the database. Its type, its position and its parsed
    /// subfields travel together.
    /// </summary>
    class RawRecord
    {
        /// <summary>
        /// Set during an import so the record can be found again in the source file.
        /// </summary>
        public long FilePosition { get; set; }      //during an import, used as a file pointer
        public string RecordType { get; set; }      //record type
        public byte[] Buf { get; set; }             //next chunk of X937 file
        public int ID { get; set; }                 //unique ID of the record
        public List<string> Data { get; set; }      //the subfield data


        public RawRecord()
        {
        }
    }
}
