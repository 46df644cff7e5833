/*
 * Reads the service's appSettings into public fields, a LoadOptions object and the PurgeOptions
 * and ExportOptions properties, then checks them before processing starts. LoadConfigSettings must
 * run first: it fills the fields, derives flags from raw strings, copies several fields into the
 * option objects, and writes static state outside this class (Notification's SMTP values,
 * GlobalSettings.ConfigDir and the logger's connection string). ValidateConfigSettings then reads
 * those results, raises a small buffer size, and gathers missing keys and absent directories into
 * separate reports. It returns false if either report is non-empty. ToString renders the loaded
 * values as an aligned text block.
 */
using System.Text;
using System;
using System.IO;
using MelsaRia.X9SQL;
using MelsaRia.X9SQL.Import;
using MelsaRia.X9SQL.ICL;
using MelsaRia.Tools;
using MelsaRia.Tools.Sql;
using MelsaRia.Tools.Extensions;
using MelsaRia.X9SQL.Export;
using MelsaRia.X9SQL.Maintain;

namespace X9SQL.Service
{
  class ServiceSettings
  {
		/// <summary>
		/// Empty until LoadConfigSettings runs; ValidateConfigSettings treats an empty string here
		/// as a missing setting.
		/// </summary>
		public string m_strDBConnection = "";
    public int m_nInternalBufferSize = 8192;
    /// <summary>
    /// Milliseconds; 180000 is also the fallback passed when DirPollingInterval is read.
    /// </summary>
    public int m_nDirPollingInterval = 180000;
    public string m_strInboundX937WatchDir = "";
    public string m_strInboundX937WorkDir = "";
    public string m_strInboundX937ReportDir = "";
    public string m_strInboundX937ArchiveDir = "";
    public string m_strInboundX937ErrorDir = "";
    /// <summary>
    /// Raw text of InboundX937CheckForDuplicateFiles. It is kept as a string so an empty value can
    /// be warned about separately from the boolean derived from it.
    /// </summary>
    public string m_strInboundX937DupFileCheck = "";
    public string m_strInboundX937DupImgCheck = "";
    public bool m_bInboundX937EnableProcessing = false;
    /// <summary>
    /// Becomes true only when the duplicate-file key reads FALSE in any letter case.
    /// </summary>
    public bool m_bInboundX937AllowDuplicateFiles = false;
    /// <summary>
    /// Defaults to true; only an explicit FALSE in the duplicate-image key turns it off.
    /// </summary>
    public bool m_bInboundX937CheckDuplicateImages = true;
    public string m_strOutboundX937WatchDir = "";
    public string m_strOutboundX937WorkDir = "";
    public string m_strOutboundX937SendLocation = "";
    public string m_strOutboundX937ErrorDir = "";
    public string m_strOutboundX937ArchiveDir = "";
    /// <summary>
    /// Stays Unknown unless the transport key is FILECOPY or FTP; validation reports Unknown as
    /// missing when outbound processing is enabled.
    /// </summary>
    public TransportMethod m_eOutboundX937Transport = TransportMethod.Unknown;
    public bool m_bOutboundX937EnableProcessing = false;
    public bool m_bConvertToCsv = false;
    public string m_strX937CSVDir = "";
    /// <summary>
    /// Reset to 1 during loading when the configured value falls outside 1 to 100.
    /// </summary>
    public int m_nFileThreads = 1;
    /// <summary>
    /// Filled in place by LoadConfigSettings; ServiceLoadOptions hands out this same instance, so
    /// changes made through either are shared.
    /// </summary>
    public LoadOptions m_LoadOptions = new LoadOptions();

    // Default purge options that will be replaced by settings from the config file
    public PurgeOptions PurgeOptions { get; set; }

    // Default export options that will be replaced by settings from the config file
    public ExportOptions ExportOptions { get; set; }

    public LoadOptions ServiceLoadOptions
    {
      get {
        return this.m_LoadOptions;
      }
    }

    /// <summary>
    /// Creates the option objects up front so LoadConfigSettings and ToString can set and read
    /// their members without a null check.
    /// </summary>
    public ServiceSettings()
    {
      this.PurgeOptions = new PurgeOptions();
      this.ExportOptions = new ExportOptions();
    }

    /// <summary>
    /// Top-level labels use Pad and nested ones use Indent; both produce 34 characters, so values
    /// start in the same column. The SMTP password prints as eight asterisks when set and as
    /// nothing when empty.
    /// </summary>
    public override string ToString()
    {
      var sb = new StringBuilder();

      sb.Append( Pad( "Internal Buffer Size:" ) );
      sb.Append( this.m_nInternalBufferSize.ToString() );
      sb.Append( Environment.NewLine );
      sb.Append( Pad( "Enabled Inbound X937 Processing:" ) );
      sb.Append( this.m_bInboundX937EnableProcessing.ToString() );
      sb.Append( Environment.NewLine );
      sb.Append( Indent( "Inbound X937 Watch Directory:" ) );
      sb.Append( this.m_strInboundX937WatchDir );
      sb.Append( Environment.NewLine );
      sb.Append( Indent( "Inbound X937 Work Directory:" ) );
      sb.Append( this.m_strInboundX937WorkDir );
      sb.Append( Environment.NewLine );
      sb.Append( Indent( "Inbound X937 Report Directory:" ) );
      sb.Append( this.m_strInboundX937ReportDir );
      sb.Append( Environment.NewLine );
      sb.Append( Indent( "Inbound X937 Archive Directory:" ) );
      sb.Append( this.m_strInboundX937ArchiveDir );
      sb.Append( Environment.NewLine );
      sb.Append( Indent( "Inbound X937 Error Directory:" ) );
      sb.Append( this.m_strInboundX937ErrorDir );
      sb.Append( Environment.NewLine );
      sb.Append( Indent( "Inbound X937 Dup File Check:" ) );
      sb.Append( this.m_strInboundX937DupFileCheck );
      sb.Append( Environment.NewLine );
      sb.Append( Indent( "Inbound X937 Dup Image Check:" ) );
      sb.Append( this.m_strInboundX937DupImgCheck );
      sb.Append( Environment.NewLine );
      sb.Append( Environment.NewLine );
      sb.Append( Pad( "Enabled Outbound X937 Processing:" ) );
      sb.Append( this.m_bOutboundX937EnableProcessing.ToString() );
      sb.Append( Environment.NewLine );
      sb.Append( Indent( "Outbound X937 Transport Method:" ) );
      sb.Append( this.m_eOutboundX937Transport.ToString() );
      sb.Append( Environment.NewLine );
      sb.Append( Indent( "Outbound X937 Send Location:" ) );
      sb.Append( this.m_strOutboundX937SendLocation );
      sb.Append( Environment.NewLine );
      sb.Append( Indent( "Outbound X937 Watch Directory:" ) );
      sb.Append( this.m_strOutboundX937WatchDir );
      sb.Append( Environment.NewLine );
      sb.Append( Indent( "Outbound X937 Work Directory:" ) );
      sb.Append( this.m_strOutboundX937WorkDir );
      sb.Append( Environment.NewLine );
      sb.Append( Indent( "Outbound X937 Error Directory:" ) );
      sb.Append( this.m_strOutboundX937ErrorDir );
      sb.Append( Environment.NewLine );
      sb.Append( Indent( "Outbound X937 Archive Directory:" ) );
      sb.Append( this.m_strOutboundX937ArchiveDir );
      sb.Append( Environment.NewLine );
      sb.Append( Indent( "ConvertToCsv:" ) + this.m_bConvertToCsv.ToString() + Environment.NewLine );
      sb.Append( Indent( "X937 CSV Directory:" ) + this.m_strX937CSVDir + Environment.NewLine );
      sb.Append( Pad( "SMTP" ) + Environment.NewLine );
      sb.Append( Pad( "host:" ) + " " + Notification.Host + Environment.NewLine );
      sb.Append( Pad( "username:" ) + " " + Notification.Username + Environment.NewLine );
      sb.Append( Pad( "password:" ) + " " + ( string.IsNullOrEmpty( Notification.Password ) ? string.Empty : "********" ) + Environment.NewLine );
      sb.Append( Pad( "port:" ) + " " + Notification.Port.ToString() + Environment.NewLine );
      sb.Append( Pad( "useSSL:" ) + " " + Notification.UseSSL.ToString() + Environment.NewLine );
      sb.Append( Pad( "from:" ) + " " + Notification.From + Environment.NewLine );
      sb.Append( Pad( "notifyTo:" ) + Notification.NotifyTo + Environment.NewLine );
      sb.Append( Pad( "errorTo:" ) + Notification.ErrorTo + Environment.NewLine );
      sb.Append( Pad( "Number of File Threads:" ) );
      sb.Append( this.m_nFileThreads );
      sb.Append( Environment.NewLine );
      sb.Append( Environment.NewLine );
      sb.Append( m_LoadOptions.ToString() );
      sb.Append( Environment.NewLine );
      sb.Append( Pad( "Purge Days to Keep Files In Database:" ) );
      sb.Append( this.PurgeOptions.DaysToKeepFilesInDatabase );
      sb.Append( Environment.NewLine );
      sb.Append( Pad( "Purge Days to Keep Files On Disk:" ) );
      sb.Append( this.PurgeOptions.DaysToKeepFilesOnDisk );
      sb.Append( Environment.NewLine );
      sb.Append( Pad( "Purge Days to Keep Logs in Database:" ) );
      sb.Append( this.PurgeOptions.DaysToKeepLogsInDatabase );
      sb.Append( Environment.NewLine );
      sb.Append( Pad( "Purge Time:" ) );
      sb.Append( this.PurgeOptions.PurgeTime.ToShortTimeString() );
      sb.Append( Environment.NewLine );
      sb.Append( Environment.NewLine );

      return sb.ToString();
    }

    /// <summary>
    /// Example: Pad("SMTP") gives "SMTP" followed by 30 spaces. Longer labels are not cut, so their
    /// values shift right.
    /// </summary>
    private string Pad( string str )
    {
      return str.PadRight( 34 );
    }

    private string Indent( string str )
    {
      // Three spaces plus 31 padded characters equals Pad's 34, keeping indented values aligned
      // with top-level ones.
      return "   " + str.PadRight( 31 );
    }

    /// <summary>
    /// Values absent from appSettings come back as empty strings from GetConfigValue, so the string
    /// fields end up empty rather than null; keys read through axConfig get explicit fallbacks. A
    /// configuration read failure inside GetConfigValue is not caught here and propagates to the
    /// caller.
    /// </summary>
    public void LoadConfigSettings( DBLogger log )
    {
      string strValue = string.Empty;

      this.m_strDBConnection = GetConfigValue( "ConnectionString" );
      // Set on the logger before any of the log calls below.
      log.DBConnection = this.m_strDBConnection;

      strValue = GetConfigValue( "InternalBufferSize" );
			// A missing key yields an empty string, which Convert.ToInt32 rejects with
			// FormatException. The error is logged and the field keeps its prior value (8192 on a
			// new instance).
			try {
	      this.m_nInternalBufferSize = Convert.ToInt32( strValue );
			}
			catch ( Exception ex ) {
				log.LogErrorMessage( ex );
			}

      string strEnableInboundX937Processing = GetConfigValue( "EnableInboundX937Processing" );
      // Case-insensitive match on TRUE. Any other value, including empty, leaves the flag as it
      // was rather than setting it to false.
      if ( strEnableInboundX937Processing.ToUpper() == "TRUE" ) {
        this.m_bInboundX937EnableProcessing = true;
      }
      this.m_strInboundX937WatchDir = GetConfigValue( "InboundX937WatchDir" );
      this.m_strInboundX937WorkDir = GetConfigValue( "InboundX937WorkDir" );
      this.m_strInboundX937ReportDir = GetConfigValue( "InboundX937ReportDir" );
      this.m_strInboundX937ArchiveDir = GetConfigValue( "InboundX937ArchiveDir" );
      this.m_strInboundX937ErrorDir = GetConfigValue( "InboundX937ErrorDir" );
			
      this.m_nDirPollingInterval = axConfig.GetConfigValueAsInt( "DirPollingInterval", 180000 );

      // Unlike the enable flags, this assignment sets false whenever the key is not TRUE.
      this.m_bConvertToCsv = GetConfigValue( "ConvertToCsv" ).ToUpper() == "TRUE";
      this.m_strX937CSVDir = GetConfigValue( "X937CSVDir" );


      // Kept raw here; it is turned into m_bInboundX937AllowDuplicateFiles after the SMTP
      // settings.
      this.m_strInboundX937DupFileCheck = GetConfigValue( "InboundX937CheckForDuplicateFiles" );

      this.m_strInboundX937DupImgCheck = GetConfigValue( "InboundX937CheckForDuplicateImages" );
      string strEnableOutboundX937Processing = GetConfigValue( "EnableOutboundX937Processing" );
      if ( strEnableOutboundX937Processing.ToUpper() == "TRUE" ) {
        this.m_bOutboundX937EnableProcessing = true;
      }
      this.m_strOutboundX937WatchDir = GetConfigValue( "OutboundX937WatchDir" );
      this.m_strOutboundX937WorkDir = GetConfigValue( "OutboundX937WorkDir" );
      this.m_strOutboundX937SendLocation = GetConfigValue( "OutboundX937SendLocation" );
      this.m_strOutboundX937ErrorDir = GetConfigValue( "OutboundX937ErrorDir" );
      this.m_strOutboundX937ArchiveDir = GetConfigValue( "OutboundX937ArchiveDir" );

      this.m_eOutboundX937Transport = DetermineTansportMethod( "OutboundX937TransportMethod" );

      // Notification is reached statically, so these SMTP values are stored outside this instance.
      Notification.Host = GetConfigValue( "SMTP_Host" );
      Notification.Username = GetConfigValue( "SMTP_Username" );
      Notification.Password = GetConfigValue( "SMTP_Password" );
      int port;
      // Falls back to 25 when SMTP_Port is empty or not an integer: "587" gives 587, "abc" gives
      // 25.
      if ( !int.TryParse( GetConfigValue( "SMTP_Port" ), out port ) ) {
        port = 25;
      }
      Notification.Port = port;
      Notification.UseSSL = ( GetConfigValue( "SMTP_UseSSL" ).ToUpper() == "TRUE" );
      Notification.From = GetConfigValue( "SMTP_From" );
      Notification.NotifyTo = GetConfigValue( "SMTP_NotifyTo" );
      Notification.ErrorTo = GetConfigValue( "SMTP_ErrorTo" );

      // InboundX937CheckForDuplicateFiles = "false" allows duplicate files. An empty or any other
      // value keeps duplicate-file checking on.
      if ( this.m_strInboundX937DupFileCheck.ToUpper() == "FALSE" ) {
        this.m_bInboundX937AllowDuplicateFiles = true;
      }

      // Same rule for images: only FALSE turns the check off, and empty keeps the default true.
      if ( this.m_strInboundX937DupImgCheck.ToUpper() == "FALSE" ) {
        this.m_bInboundX937CheckDuplicateImages = false;
      }

      // Example: a configured 150 (or 0) becomes 1, and the warning reads "Changed Number of
      // Threads from 150 to 1."
      this.m_nFileThreads = axConfig.GetConfigValueAsInt( "NumberOfFileThreads", 1 );
      if ( this.m_nFileThreads < 1 || this.m_nFileThreads > 100 ) {
        int nTempThreads = this.m_nFileThreads;
        this.m_nFileThreads = 1;
        log.LogWarningMessage( string.Format( "Changed Number of Threads from {0} to {1}.", nTempThreads, this.m_nFileThreads ) );
      }

      // These copies come after the duplicate flags are derived, so LoadOptions receives the
      // interpreted values; done earlier, they would copy the defaults.
      m_LoadOptions.AllowDuplicateFiles = m_bInboundX937AllowDuplicateFiles;
      m_LoadOptions.CheckForDuplicateImages = m_bInboundX937CheckDuplicateImages;
      // Inbound files end in the archive directory, which is passed to the loader as the final
      // resting place.
      m_LoadOptions.FinalFileRestingDirectory = m_strInboundX937ArchiveDir;

      m_LoadOptions.CheckForDuplicateItems = axConfig.GetConfigValueAsBool( "CheckForDuplicateItems", false );
      m_LoadOptions.AutoGenerateSeqNums = axConfig.GetConfigValueAsBool( "AutoGenerateSeqNums", false );
      m_LoadOptions.SeqNumFormat = axConfig.GetConfigValue( "SeqNumFormat", "YYMMDDCCCCCCCCC" );
      m_LoadOptions.AutoInsert28Records = axConfig.GetConfigValueAsBool( "AutoInsert28Record", false );
      m_LoadOptions.EndorsingBankRoutingNum = axConfig.GetConfigValue( "EndorsingBankRoutingNum", "123456789" );
      // The configured integer is cast straight to EEndorsingBankIdentifier; 3 is the fallback
      // value.
      m_LoadOptions.EndorsingBankIdentifier = (EEndorsingBankIdentifier)axConfig.GetConfigValueAsInt( "EndorsingBankIdentifier", 3 );
      m_LoadOptions.RejectFileIfTooManyDuplicates = axConfig.GetConfigValueAsBool( "RejectFileIfTooManyDuplicates", false );
      m_LoadOptions.MaxDuplicatesAllowed = axConfig.GetConfigValueAsInt( "MaxDuplicatesAllowed", 100 );
      m_LoadOptions.IfAuxIsNullUseRTandOnUsOnly = axConfig.GetConfigValueAsBool( "IfAuxIsNullUseRTandOnUsOnly", false );
      m_LoadOptions.NumberOfRetries = axConfig.GetConfigValueAsInt( "NumberOfRetries", 10 );
      m_LoadOptions.WaitBetweenRetriesMs = axConfig.GetConfigValueAsInt( "WaitBetweenRetriesMs", 1000 );
      m_LoadOptions.ProcessVendors = axConfig.GetConfigValueAsBool( "ProcessVendors", true );
      m_LoadOptions.AutoGenForwardFileAfterIngest = axConfig.GetConfigValueAsBool( "InboundX937AutoGenForwardFile", false );
      m_LoadOptions.AutoGenReturnFileAfterIngest = axConfig.GetConfigValueAsBool( "InboundX937AutoGenReturnFile", false );
      // Exact, case-sensitive match: only "ResetDaily" selects a daily reset. Anything else,
      // including empty or "resetdaily", gives Continuous.
      if ( axConfig.GetConfigValue( "SeqNumCounterType" ) == "ResetDaily" )
        m_LoadOptions.SeqNumCounterType = ECounterType.ResetDaily;
      else
        m_LoadOptions.SeqNumCounterType = ECounterType.Continuous;

      // The fallback purge time is built from the current time when this method runs; ToString
      // shows only its time of day.
      DateTime dt = DateTimeEx.AtMidnight( System.DateTime.Now );
      PurgeOptions.PurgeTime = axConfig.GetConfigValueAsDateTime( "PurgeTime", dt );
      PurgeOptions.DaysToKeepFilesInDatabase = axConfig.GetConfigValueAsInt( "PurgeDaysToKeepFilesInDatabase", 100 );
      // Enforces a floor of 100 days: a configured 30 becomes 100, while 365 is kept. The two
      // purge values below have no such floor.
      if ( PurgeOptions.DaysToKeepFilesInDatabase < 100 ) {
        PurgeOptions.DaysToKeepFilesInDatabase = 100;
      }
      PurgeOptions.DaysToKeepFilesOnDisk = axConfig.GetConfigValueAsInt( "PurgeDaysToKeepFilesOnDisk", 10 );
      PurgeOptions.DaysToKeepLogsInDatabase = axConfig.GetConfigValueAsInt( "PurgeDaysToKeepLogsInDatabase", 100 );

      // ExportOptions reuses the outbound archive and work directories, so these assignments must
      // follow the outbound fields above.
      ExportOptions.CompletedFolder = m_strOutboundX937ArchiveDir;
      ExportOptions.WorkFolder = m_strOutboundX937WorkDir;
      // Reads the same ProcessVendors key as LoadOptions, so one setting drives both import and
      // export.
      ExportOptions.ProcessVendors = axConfig.GetConfigValueAsBool( "ProcessVendors", true );
      // Export encoding is fixed to ASCII and has no config key.
      ExportOptions.FileEncodingType = FileEncodingType.ASCII;
      // Case-sensitive: only "Motorola" selects Motorola byte order. Any other value, including
      // empty, gives Intel.
      if ( axConfig.GetConfigValue( "ByteOrderType" ) == "Motorola" )
        ExportOptions.ByteOrderType = ByteOrderType.Motorola;
      else
        ExportOptions.ByteOrderType = ByteOrderType.Intel;
      ExportOptions.DestinationRoutingNum = axConfig.GetConfigValue( "DestinationRoutingNum" );
      ExportOptions.DestinationName = axConfig.GetConfigValue( "DestinationName" );
      ExportOptions.OriginRoutingNum = axConfig.GetConfigValue( "OriginRoutingNum" );
      ExportOptions.OriginName = axConfig.GetConfigValue( "OriginName" );

      ExportOptions.ConvertToECP = axConfig.GetConfigValueAsBool( "ExportConvertToECP", false );
      ExportOptions.RemoveDuplicates = axConfig.GetConfigValueAsBool( "ExportRemoveDuplicates", false );
      ExportOptions.RemoveReturnedItems = axConfig.GetConfigValueAsBool( "ExportRemoveReturnedItems", false );
      ExportOptions.RemoveMarkedForReturnItems = axConfig.GetConfigValueAsBool( "ExportRemoveMarkedForReturnItems", false );
      ExportOptions.ECPDestinationFolder = axConfig.GetConfigValue( "ExportECPDestinationFolder" );
      ExportOptions.ExtractImageFolder = axConfig.GetConfigValue( "ExtractImageFolder" );
      ExportOptions.ReturnICLDestinationFolder = axConfig.GetConfigValue( "ReturnICLDestinationFolder" );
      ExportOptions.ExportICLDestinationFolder = axConfig.GetConfigValue( "ExportICLDestinationFolder" );
      // ValidateConfigSettings tests this copy rather than m_bConvertToCsv, so the CSV directory
      // check depends on this assignment.
      ExportOptions.ConvertToCsv = m_bConvertToCsv;
      ExportOptions.CsvDestinationFolder = m_strX937CSVDir;
      // Sets process-wide state through GlobalSettings rather than a member of this class.
      GlobalSettings.ConfigDir = axConfig.GetConfigValue( "ConfigDir", @"C:\AMP\Config" );
    }

    /// <summary>
    /// Sorts one directory setting into one of two reports. An empty or null path is listed as
    /// missing, by label only. A non-empty path that Directory.Exists does not find is listed with
    /// its path. Because Directory.Exists also returns false for invalid or inaccessible paths,
    /// those are reported as not existing.
    /// </summary>
    private void ValidateDir( string strConfigName, string strDir, ref StringBuilder sbMissing, ref StringBuilder sbDoesNotExist )
    {
      if ( string.IsNullOrEmpty( strDir ) ) {
        sbMissing.AppendFormat( "  - {0}\n", strConfigName );
        return;
      }
      if ( !Directory.Exists( strDir ) ) {
        sbDoesNotExist.AppendFormat( "  - {0} {1}\n", strConfigName, strDir );
      }
    }

    /// <summary>
    /// Returns false if any required setting is missing or any required directory is absent;
    /// warnings alone do not fail. It also changes state by raising m_nInternalBufferSize. Which
    /// directories are required depends on the enable flags and options set by LoadConfigSettings.
    /// </summary>
    public bool ValidateConfigSettings( DBLogger log )
    {
      bool bReturn = true;
      var sbMissing = new StringBuilder();
      var sbDoesnotExist = new StringBuilder();

      if ( this.m_strDBConnection == string.Empty ) {
        sbMissing.AppendLine( "  - Database connection string" );
      }

      // Raised without a report: e.g. 1024 becomes 4096, while 8192 is left alone.
      if ( this.m_nInternalBufferSize < 4096 ) {
        this.m_nInternalBufferSize = 4096;
      }

      if ( this.m_bInboundX937EnableProcessing ) {
        ValidateDir( "Inbound X937 Watch Directory", this.m_strInboundX937WatchDir, ref sbMissing, ref sbDoesnotExist );
        ValidateDir( "Inbound X937 Work Directory", this.m_strInboundX937WorkDir, ref sbMissing, ref sbDoesnotExist );
        ValidateDir( "Inbound X937 Report Directory", this.m_strInboundX937ReportDir, ref sbMissing, ref sbDoesnotExist );
        ValidateDir( "Inbound X937 Error Directory", this.m_strInboundX937ErrorDir, ref sbMissing, ref sbDoesnotExist );
        ValidateDir( "Inbound X937 Archive Directory", this.m_strInboundX937ArchiveDir, ref sbMissing, ref sbDoesnotExist );
      }

      // Checked whether or not inbound or outbound processing is enabled.
      if ( ExportOptions.ConvertToCsv ) {
        ValidateDir( "X937 Csv Directory", this.m_strX937CSVDir, ref sbMissing, ref sbDoesnotExist );
      }

      if ( this.m_bOutboundX937EnableProcessing ) {
        if ( this.m_eOutboundX937Transport == TransportMethod.Unknown ) {
          sbMissing.AppendLine( "  - Outbound X937 Transport Method missing" );
        }

        // An empty send location is reported only for FileCopy or FTP. With Unknown, the transport
        // message above already flags the problem.
        if ( this.m_strOutboundX937SendLocation == string.Empty ) {
          if ( this.m_eOutboundX937Transport == TransportMethod.FileCopy )
            sbMissing.AppendLine( "  - Outbound X937 Send Location missing (it should contain a path to copy the file to)" );
          else if ( this.m_eOutboundX937Transport == TransportMethod.FTP )
            sbMissing.AppendLine( "  - Outbound X937 Send Location missing (it should contain an FTP connection string)" );
        }

        // they both do this
        ValidateDir( "Outbound X937 Watch Directory", this.m_strOutboundX937WatchDir, ref sbMissing, ref sbDoesnotExist );
        ValidateDir( "Outbound X937 Work Directory", this.m_strOutboundX937WorkDir, ref sbMissing, ref sbDoesnotExist );
        ValidateDir( "Outbound X937 Error Directory", this.m_strOutboundX937ErrorDir, ref sbMissing, ref sbDoesnotExist );
        ValidateDir( "Outbound X937 Archive Directory", this.m_strOutboundX937ArchiveDir, ref sbMissing, ref sbDoesnotExist );
        // Required whenever outbound processing is enabled, even when ECP conversion is off.
        ValidateDir( "Export ICL Destination Folder", this.ExportOptions.ExportICLDestinationFolder, ref sbMissing, ref sbDoesnotExist );

        if ( ExportOptions.ConvertToECP ) {
          ValidateDir( "ECP Destination Folder", this.ExportOptions.ECPDestinationFolder, ref sbMissing, ref sbDoesnotExist );
          ValidateDir( "Return ICL Destination Folder", this.ExportOptions.ReturnICLDestinationFolder, ref sbMissing, ref sbDoesnotExist );
          ValidateDir( "Extract Image Folder", this.ExportOptions.ExtractImageFolder, ref sbMissing, ref sbDoesnotExist );
          // ValidateDir has already reported a missing or absent parent folder, so the subfolder
          // scan runs only when the parent exists.
          if ( Directory.Exists( this.ExportOptions.ExtractImageFolder ) ) {
            // checks to see if ten folders exist named 0-9. If one doesn't exist, break out and show a message.
            for ( int i = 0; i < 10; i++ ) {
              // Example: with ExtractImageFolder C:\Images, the loop probes C:\Images\0 through
              // C:\Images\9 and stops at the first gap, adding one message however many are
              // missing.
              string strFolder = string.Format( "{0}\\{1}", this.ExportOptions.ExtractImageFolder, i );
              if ( !Directory.Exists( strFolder ) ) {
                sbDoesnotExist.AppendLine( "ExtractImageFolder must have 10 subfolders named 0 to 9" );
                break;
              }
            }
          }
        }
      }

      var sbWarnings = new StringBuilder();
      // These warnings match what loading already did: an empty duplicate-file or duplicate-image
      // key leaves that check on.
      if ( m_bInboundX937EnableProcessing ) {
        if ( m_strInboundX937DupFileCheck == string.Empty ) {
          sbWarnings.AppendLine( "  - Inbound X937 Duplicate file check parameter missing, assuming TRUE" );
        }
        if ( m_strInboundX937DupImgCheck == string.Empty ) {
          sbWarnings.AppendLine( "  - Inbound X937 Duplicate image check parameter missing, assuming TRUE" );
        }
      }

      if ( sbWarnings.Length > 0 ) {
        log.LogWarningMessage( "The following parameters were missing from the config file.  Processing will occur with the following assumptions:" + Environment.NewLine + sbWarnings.ToString() );
      }

      // Missing settings and nonexistent directories are logged as separate errors, and either one
      // makes the result false.
      if ( sbMissing.Length > 0 ) {
        log.LogErrorMessage( "The following parameters were missing from the config file.  Processing can not continue and the service will be stopped. Please correct settings in the config file and restart this service." + Environment.NewLine + sbMissing.ToString() );
        bReturn = false;
      }

      if ( sbDoesnotExist.Length > 0 ) {
        log.LogErrorMessage( "The following directories do not exist.  Processing can not continue and the service will be stopped. Please create the directories and restart this service." + Environment.NewLine + sbDoesnotExist.ToString() );
        bReturn = false;
      }

      return bReturn;
    }

    /// <summary>
    /// Turns an absent key into an empty string, so callers can call ToUpper and compare without
    /// null checks. A failure reading the configuration is rethrown as a plain Exception that names
    /// the key and keeps only the original message.
    /// </summary>
    private string GetConfigValue( string strKey )
    {
      string strValue = string.Empty;

      try {
        strValue = System.Configuration.ConfigurationManager.AppSettings[ strKey ];
      }
      catch ( Exception ex ) {
        throw new Exception( string.Format( "Error accessing config key {0}. {1}", strKey, ex.Message ) );
      }

      if ( strValue == null ) {
        strValue = string.Empty;
      }

      return strValue;
    }

    /// <summary>
    /// Case-insensitive: "ftp" or "Ftp" gives FTP, and "filecopy" gives FileCopy. Any other text,
    /// including empty, leaves Unknown.
    /// </summary>
    private TransportMethod DetermineTansportMethod( string strKey )
    {
      TransportMethod eMethod = TransportMethod.Unknown;

      switch ( GetConfigValue( strKey ).ToUpper() ) {
        case "FILECOPY":
          eMethod = TransportMethod.FileCopy;
          break;
        case "FTP":
          eMethod = TransportMethod.FTP;
          break;
      }
      return eMethod;
    }
  }
}
