using System;

namespace MelsaRia.Tools
{
	/// <summary>
	/// Describes what type of logging message will be logged to the log file
	/// </summary>
	public enum ELogType
	{
		Information = 0,            // Normal log message
		Warning = 1,                // Warning message
		Error = 2,                  // Error message
		Techy = 3,                  // Technical information (debugging)
		ItemInformation = 4         // Item information (normal status messages)
	}

	/// <summary>
	/// Context properties such as FileID and UserName are set once and then go with every message
	/// logged afterwards.
	/// </summary>
	public interface ILogger
	{
		string DBConnection { get; set; }
		long? FileID { get; set; }
		string Subject { get; set; }
		string Benchmark { get; set; }
		string TechyInfo { get; set; }
		string UserName { get; set; }

		void LogInformationMessage(string _Message);
		void LogTechyMessage(string _Message);
		void LogWarningMessage(string _Message);
		/// <summary>
		/// Keeps the user-facing text separate from technical detail, which goes into TechyInfo.
		/// </summary>
		void LogErrorMessage(string _Message, string _TechyInfo);
		void LogErrorMessage(string _Message);
		void LogErrorMessage(Exception ex, string _MoreMessage);
		void LogErrorMessage(Exception ex);
	}
}
