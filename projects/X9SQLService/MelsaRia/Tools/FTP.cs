using System;
using System.Data.Common;
using System.IO;
using System.Net;

namespace MelsaRia.Tools
{
    /// <summary>
    /// Sends files to an FTP server with .NET's FtpWebRequest. The server is given as a connection
    /// string, for example "Host=ftp.bank.com;Port=21;Username=x9;Password=secret;Directory=incoming".
    /// Port defaults to 21; without Directory the file goes to the login folder; without Username
    /// the login is anonymous.
    /// </summary>
    public class FTP
    {
        /// <summary>
        /// Uploads the file, in binary mode, under its own name. A refused login or transfer throws
        /// the WebException from the server's answer.
        /// </summary>
        public void UploadFromConnectionString(string strConnectionString, string strFileName)
        {
            var oSettings = new DbConnectionStringBuilder();
            oSettings.ConnectionString = strConnectionString;

            string strPort = GetValue(oSettings, "Port");
            var oUri = new UriBuilder("ftp", GetValue(oSettings, "Host"), strPort == string.Empty ? 21 : Convert.ToInt32(strPort));
            oUri.Path = GetValue(oSettings, "Directory").Trim('/') + "/" + Path.GetFileName(strFileName);

            var oRequest = (FtpWebRequest)WebRequest.Create(oUri.Uri);
            oRequest.Method = WebRequestMethods.Ftp.UploadFile;
            oRequest.UseBinary = true;
            if (GetValue(oSettings, "Username") != string.Empty)
            {
                oRequest.Credentials = new NetworkCredential(GetValue(oSettings, "Username"), GetValue(oSettings, "Password"));
            }

            byte[] arData = File.ReadAllBytes(strFileName);
            oRequest.ContentLength = arData.Length;
            using (Stream oStream = oRequest.GetRequestStream())
            {
                oStream.Write(arData, 0, arData.Length);
            }
            using (var oResponse = (FtpWebResponse)oRequest.GetResponse())
            {
            }
        }

        private static string GetValue(DbConnectionStringBuilder oSettings, string strKey)
        {
            object oValue;
            return oSettings.TryGetValue(strKey, out oValue) ? Convert.ToString(oValue) : string.Empty;
        }
    }
}
