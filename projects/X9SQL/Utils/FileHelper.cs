using System;
using System.IO;
using MelsaRia.Tools.Sql;
using MelsaRia.X9SQL.Database;

namespace MelsaRia.X9SQL.Utils
{
	/// <summary>
	/// Looks up a loaded file's name and location and ties a logger to it.
	/// </summary>
	internal static class FileHelper
	{
		public static void SetupLog(ref DBLogger log, int _FileID)
		{
			if (log == null)
				log = new DBLogger(X9Settings.ConnectionString);
			log.FileID = _FileID;
		}

		/// <summary>
		/// The file's name and its type (the name's extension); an unknown file throws.
		/// </summary>
		public static void GetFileInfo(int _FileID, string _DBConnection, ref DBLogger log, out string strFileName, out string strFileType)
		{
			DbFileInfo f = DbFile.GetFile(new SqlOptions(_DBConnection, log), _FileID);
			strFileName = f.FileName;
			strFileType = Path.GetExtension(f.FileName ?? "");
		}

		public static string GetFileName(int _FileID, string _DBConnection)
		{
			return DbFile.GetFile(new SqlOptions(_DBConnection, null), _FileID).FileName;
		}

		public static string GetFullFileName(int _FileID, string _DBConnection)
		{
			return DbFile.GetFile(new SqlOptions(_DBConnection, null), _FileID).FullFileName;
		}

		public static bool IsFileLoaded(int _FileID, string _DBConnection)
		{
			return DbFile.IsLoaded(new SqlOptions(_DBConnection, null), _FileID);
		}
	}
}
