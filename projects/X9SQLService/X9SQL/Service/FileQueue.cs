/*
 * Defines two internal enums, one for a transport method and one for a file type.
 */
using System.Security.Cryptography;
using MelsaRia.Tools.Threading;


namespace X9SQL.Service
{
    enum TransportMethod
    {
        FileCopy = 0,
        FTP,
        /// <summary>
        /// Unknown gets the value 2, counting on from FileCopy's 0 and FTP's 1.
        /// </summary>
        Unknown
    }

    enum EFileType
    {
        InboundX9 = 0,
        OutboundX9
    }
}
