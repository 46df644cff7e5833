using System.Security;

namespace MelsaRia.Licensing
{
	#region Enums
	/// <summary>
	/// Feature Options. These are grouped by DLL
	/// 
	/// From AmpLicenseModule.h
	/// </summary>
	enum AMP_Feature
	{
		//AMP_AMPLIB
		E13B = 0,
		/// <summary>
		/// Values follow one another from E13B = 0, so inserting or reordering members shifts every
		/// later value.
		/// </summary>
		CMC7,
		SPEED1,
		SPEED2,
		SPEED3,
		SPEED4,
		SPEED5,
		IMGREPAIR,
		MICRVERIFY,
		MICRBATCH,

		//AMP Library
		FLDPARSE, // = 10
		BAR39,
		BAR1D,
		BAR417,
		AMPLIB,
		BARDM,
		PDFOUT,
		CLICK,
		XIPPRINT,
		X937,
		X9EDIT,
		X9FEATURE,
		X9180
	};

	/// <summary>
	/// Access a file..read or write
	/// </summary>
	internal enum AccessMode : uint
	{
		Read = 0,
		Write = 1
	}
	#endregion

	#region License API
	#pragma warning disable 1591

	public static partial class AmpLM
	{		
		#region Constant declarations

		// The maximum length defines below are from certlm.h
		internal const int MaxNicLength = 20;               // Indexes 0-19
		/// <summary>
		/// Length 20 covers indexes 0 to 19.
		/// </summary>
		internal const int MaxDiskIdLength = 20;            // Indexes 0-19
		internal const int MaxPathLength = 255;
		internal const int MaxErrorTextLength = 255;

		/// <summary>
		/// With a 1000 ms sleep after each failed attempt, a failing call blocks for up to about 10
		/// seconds.
		/// </summary>
		private const int NumRetries = 10;
		private const int RetrySleep = 1000;

		#endregion

	}

	#pragma warning restore 1591
	#endregion

}
