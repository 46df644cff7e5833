/*
 * Sends HTML e-mail notifications about ICL file processing events. Each public method maps its
 * event to a MessageType and calls Notify, which finds that type in the static notification map
 * and builds one HTML body with GenerateMessage, pulling file, vendor, item and duplicate data
 * through X9Query when a file id is given. The body goes to up to three recipient groups: the
 * NotifyTo list, each vendor's own recipients, and the ErrorTo list. SendMessage wraps each group
 * in a MailMessage and QueueMessage puts it on a shared queue; only one SendAsync runs at a time,
 * and smtp_SendCompleted starts the next queued message.
 */
using System;
using System.Net.Mail;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Net;
using System.ComponentModel;
using MelsaRia.X9SQL;
using MelsaRia.X9SQL.Query;
using MelsaRia.Tools;

namespace MelsaRia.X9SQL
{
	public sealed class Notification
	{
        /// <summary>
        /// Guards m_client, m_messages, m_currentMessage and m_inUse, which QueueMessage and the
        /// send-completed callback both touch, possibly from different threads.
        /// </summary>
        private static readonly object m_lock = new object();
        /// <summary>
        /// Host, Username, Password, Port and UseSSL are read only when QueueMessage builds the
        /// first client; later clients copy that client, so changes made after the first send do
        /// not take effect.
        /// </summary>
        public static string	Host {get;set;}
        public static string	Username {get;set;}
        public static string	Password {get;set;}
        public static int		Port {get;set;}
        public static bool		UseSSL {get;set;}
        /// <summary>
        /// Sender address, parsed on every Notify; a null or malformed value makes MailAddress
        /// throw, and no mail goes out for that event.
        /// </summary>
        public static string	From {get;set;}

        /// <summary>
        /// Comma-separated recipient lists: NotifyTo serves map entries whose Notify flag is set,
        /// ErrorTo those whose Error flag is set; each entry is parsed on its own in SendMessage,
        /// and one MailAddress rejects is dropped without stopping the rest.
        /// </summary>
        public static string NotifyTo {get;set;}
        public static string ErrorTo {get;set;}


        /// <summary>
        /// Builds the queue and the routing table. Map entries pick their texts by array position,
        /// so reordering m_message or m_subject changes what each event says; every error type
        /// shares subject index 4.
        /// </summary>
        static Notification()
        {
            m_messages  = new Queue<MailMessage>();
            m_inUse     = false;
            m_message   = new string[] { 
                    "ICL file has been received and accepted.", 
                    "ICL file has been submitted to the Federal Reserve Bank for clearing.",
                    "Return ICL file has been received and accepted.", 
                    "Return ICL file has been created.", 
                    "Error processing inbound ICL file.",
                    "Failed to submit ICL file to the Federal Reserve Bank for clearing.",
                    "Failed to create return ICL file.",
                    "Error"
                };
            m_subject = new string[] 
                {
                    "ICL File Loaded", 
                    "ICL File Submitted",
                    "Return ICL File Loaded", 
                    "Return ICL File Created",
                    "Error"
                };
            // Flags after the type are notify (NotifyTo), vendor (the vendors' own recipients) and
            // error (ErrorTo); SubmitError, for example, goes to vendor recipients and ErrorTo,
            // while LoadError goes to ErrorTo only.
            m_notificationMap = new NotificationMap[] 
            {
                new NotificationMap(MessageType.ForwardLoaded, true, false, false, m_subject[0], m_message[0]),
                new NotificationMap(MessageType.ForwardSubmitted, true, true, false, m_subject[1], m_message[1]),
                new NotificationMap(MessageType.ReturnLoaded, true, false, false, m_subject[2], m_message[2]),
                new NotificationMap(MessageType.ReturnCreated, true, true, false, m_subject[3], m_message[3]),
                new NotificationMap(MessageType.VendorLoadError, false, true,  true, m_subject[4], m_message[4]),
                new NotificationMap(MessageType.LoadError, false, false,  true, m_subject[4], m_message[4]),
                new NotificationMap(MessageType.SubmitError, false, true,  true, m_subject[4], m_message[5]),
                new NotificationMap(MessageType.ReturnCreateError, false, false,  true, m_subject[4], m_message[6]),
                new NotificationMap(MessageType.Error, false, false,  true, m_subject[4], m_message[7])

            };
        }
        private Notification()
        {
        }


        /// <summary>
        /// Powers of two so a cell can take any mix, such as Top | Left | Bottom for the first cell
        /// of a data row; Column tests each bit on its own.
        /// </summary>
        [Flags]
        private enum Border
        {
            Top     = 1,
            Right   = 2,
            Left    = 4,
            Bottom  = 8
        }
        /// <summary>
        /// Key into m_notificationMap; Notify uses the first entry whose Type matches.
        /// </summary>
        private enum MessageType
        {
            ForwardLoaded,
            ForwardSubmitted,
            ReturnLoaded,
            ReturnCreated,
            VendorLoadError,
            LoadError,
            SubmitError,
            ReturnCreateError,
            Error
        }

        /// <summary>
        /// One routing rule: which recipient groups receive a MessageType, plus the subject and
        /// lead sentence its body uses.
        /// </summary>
        private class NotificationMap
        {
            public MessageType  Type    { get; set; }
            public bool         Notify  { get; set; }
            public bool         Vendor  { get; set; }
            public bool         Error   { get; set; }
            public string       Subject { get; set; }
            public string       Message { get; set; }
            public NotificationMap(MessageType type, bool notify, bool vendor, bool error, string subject, string message)
            {
                Type    = type;
                Notify  = notify;
                Vendor  = vendor;
                Error   = error;
                Subject = subject;
                Message = message;
            }
        }
        /// <summary>
        /// Head section whose style sheet defines the MsoNormal paragraph class and the
        /// WordSection1 page that the other fragments refer to; GenerateMessage places it right
        /// after m_begHTML.
        /// </summary>
        private const string m_head              = 
@"<head>
<meta http-equiv=Content-Type content=""text/html; charset=windows-1252"">
<meta name=Generator content=""Microsoft Word 14 (filtered)"">
<style>
<!--
  /* Font Definitions */
  @font-face
    {font-family:""Cambria Math"";
    panose-1:2 4 5 3 5 4 6 3 2 4;}
@font-face
	{font-family:Calibri;
	panose-1:2 15 5 2 2 2 4 3 2 4;}
@font-face
	{font-family:Tahoma;
	panose-1:2 11 6 4 3 5 4 4 2 4;}
 /* Style Definitions */
 p.MsoNormal, li.MsoNormal, div.MsoNormal
	{margin-top:0in;
	margin-right:0in;
	margin-bottom:10.0pt;
	margin-left:0in;
	line-height:115%;
	font-size:11.0pt;
	font-family:""Calibri"",""sans-serif"";}
p.MsoAcetate, li.MsoAcetate, div.MsoAcetate
	{mso-style-link:""Balloon Text Char"";
	margin:0in;
	margin-bottom:.0001pt;
	font-size:8.0pt;
	font-family:""Tahoma"",""sans-serif"";}
span.BalloonTextChar
	{mso-style-name:""Balloon Text Char"";
	mso-style-link:""Balloon Text"";
	font-family:""Tahoma"",""sans-serif"";}
span.apple-style-span
	{mso-style-name:apple-style-span;}
.MsoChpDefault
	{font-size:10.0pt;
	font-family:""Calibri"",""sans-serif"";}
@page WordSection1
	{size:8.5in 11.0in;
	margin:1.0in 1.0in 1.0in 1.0in;}
div.WordSection1
	{page:WordSection1;}
-->
</style>
</head>
";
        private const string m_begHTML          = "<html>\n";
        private const string m_begBody          = "<body lang=EN-US>\n";
        private const string m_begDiv           = "<div class=WordSection1>\n";
        /// <summary>
        /// Format for one body paragraph; the argument is inserted unencoded, so GenerateMessage
        /// encodes the error text itself before passing it in.
        /// </summary>
        private const string m_fmtMessage       = "<p class=MsoNormal><span style='font-size:10.0pt;line-height:115%'>{0}</span></p>\n";
        /// <summary>
        /// Empty paragraph holding a non-breaking space, used as a vertical spacer between
        /// sections.
        /// </summary>
        private const string m_lineFeed         = "<p class=MsoNormal style='margin-bottom:0in;margin-bottom:.0001pt;line-height:normal'>&nbsp;</p>\n";
        private const string m_begTable         = "<table class=MsoTableGrid border=0 cellspacing=0 cellpadding=0 style='border-collapse:collapse;border:none'>\n";
        private const string m_begRow           = "<tr>\n";
        private const string m_endRow           = "</tr>\n";
        private const string m_endTable         = "</table>\n";
        private const string m_endDiv           = "</div>\n";
        private const string m_endBody          = "</body>\n";
        private const string m_endHTML          = "</html>\n";

        /// <summary>
        /// Created by the first QueueMessage and replaced by smtp_SendCompleted for each follow-on
        /// message.
        /// </summary>
        private static SmtpClient                   m_client        = null;
        private static Queue<MailMessage>           m_messages      = null;
        /// <summary>
        /// Message whose send is in flight; smtp_SendCompleted reads its recipients and subject for
        /// the log line.
        /// </summary>
        private static MailMessage                  m_currentMessage= null;
        /// <summary>
        /// True from the moment a SendAsync starts until a completion finds the queue empty; while
        /// true, QueueMessage only enqueues.
        /// </summary>
        private static bool                         m_inUse         = false;

        private static string[]                     m_message;
        private static string[]                     m_subject;
        private static NotificationMap[]            m_notificationMap;

        /// <summary>
        /// Success events pass the file id so the body can show file details; error events pass -1,
        /// which makes GenerateMessage skip every database lookup and show only the file name and
        /// error text.
        /// </summary>
        public static void ForwardLoaded(int nFileID)
        {
            Notify(MessageType.ForwardLoaded, nFileID, "", "", "");
        }
        public static void ForwardSubmitted(int nFileID)
        {
            Notify(MessageType.ForwardSubmitted, nFileID, "", "", "");
        }
        public static void ReturnLoaded(int nFileID)
        {
            Notify(MessageType.ReturnLoaded, nFileID, "", "", "");
        }
        /// <summary>
        /// The vendor given here replaces the vendors found for the file when Notify picks vendor
        /// recipients.
        /// </summary>
        public static void ReturnCreated(int nFileID, string vendor)
        {
            Notify(MessageType.ReturnCreated, nFileID, "", "", vendor);
        }
        /// <summary>
        /// Only ex.Message reaches the mail; the stack trace is not included.
        /// </summary>
        public static void VendorLoadError(string vendor, string file, Exception ex)
        {
            Notify(MessageType.VendorLoadError, -1, file, ex.Message, vendor);
        }
        public static void VendorLoadError(string vendor, string file, string msg)
        {
            Notify(MessageType.VendorLoadError, -1, file, msg, vendor);
        }
        public static void LoadError(string file, Exception ex)
        {
            Notify(MessageType.LoadError, -1, file, ex.Message, "");
        }
        public static void LoadError(string file, string msg)
        {
            Notify(MessageType.LoadError, -1, file, msg, "");
        }
        public static void SubmitError(string file, string error)
        {
            Notify(MessageType.SubmitError, -1, file, error, "");
        }
        public static void SubmitError(string file, Exception ex)
        {
            Notify(MessageType.SubmitError, -1, file, ex.Message, "");
        }
        public static void ReturnCreateError(string file, Exception ex)
        {
            Notify(MessageType.ReturnCreateError, -1, file, ex.Message, "");
        }

        public static void Error(Exception ex)
        {
            Notify(MessageType.Error, -1, "", ex.Message, "");
        }

        private static readonly object m_logLock = new object();
        /// <summary>
        /// Label/value row for the summary table: the label cell spans two columns and the value
        /// fills the third, both HTML-encoded; Row1("", "") yields a blank spacer row.
        /// </summary>
        private static string Row1(string attribute, string value)
        {
            return 
                " <tr>\n" +
                "  <td colspan=2 valign=top halign=right style='padding:0in 5.4pt 0in 5.4pt'>\n" +
                "  <p class=MsoNormal style='margin-bottom:0in;margin-bottom:.0001pt;line-height:\n" +
                "  normal'><span style='font-size:10.0pt'>" + WebUtility.HtmlEncode(attribute) + "</span></p>\n" +
                "  </td>\n" +
                "  <td valign=top style='padding:0in 5.4pt 0in 5.4pt'>\n" +
                "  <p class=MsoNormal style='margin-bottom:0in;margin-bottom:.0001pt;line-height:\n" +
                "  normal'><span style='font-size:10.0pt'>" + WebUtility.HtmlEncode(value) + "</span></p>\n" +
                "  </td>\n" +
                " </tr>\n";
        }
        private static string Row2(string attribute, string value)
        {
            return 
                " <tr>\n" +
                "  <td valign=top style='padding:0in 5.4pt 0in 5.4pt'>\n" +
                "  <p class=MsoNormal style='margin-bottom:0in;margin-bottom:.0001pt;line-height:\n" +
                "  normal'><span style='font-size:10.0pt'>&nbsp;</span></p>\n" +
                "  </td>\n" +
                "  <td valign=top style='padding:0in 5.4pt 0in 5.4pt'>\n" +
                "  <p class=MsoNormal style='margin-bottom:0in;margin-bottom:.0001pt;line-height:\n" +
                "  normal'><span style='font-size:10.0pt'>" + WebUtility.HtmlEncode(attribute) + "</span></p>\n" +
                "  </td>\n" +
                "  <td valign=top style='padding:0in 5.4pt 0in 5.4pt'>\n" +
                "  <p class=MsoNormal style='margin-bottom:0in;margin-bottom:.0001pt;line-height:\n" +
                "  normal'><span style='font-size:10.0pt'>" + WebUtility.HtmlEncode(value) + "</span></p>\n" +
                "  </td>\n" +
                " </tr>\n";
        }
        /// <summary>
        /// Emits the ten cells that follow the group-number cell of a duplicates row, in the order
        /// of DuplicatesTable's header. When IngestedAsDuplicate is true, IsMicrDuplicate and
        /// IsImageDuplicate are read through .Value and need values; an exception here empties the
        /// whole duplicates section through DuplicatesTable's catch.
        /// </summary>
        private static string Item(ItemDetail item)
        {
            StringBuilder sb = new StringBuilder();

            // Comparing with true makes a null count as not duplicate, which shows "Original" with
            // an empty type cell.
            if (item.IngestedAsDuplicate == true)
            {
                sb.Append(Column("Duplicate", Border.Top | Border.Bottom, "", false));

                // Type label: MICR and image both matching gives "Item", image alone "Image", MICR
                // alone "MICR", neither "File".
                string dupType = "File";
                if (item.IsMicrDuplicate.Value && item.IsImageDuplicate.Value)
                {
                    dupType = "Item";
                }
                else if (item.IsImageDuplicate.Value)
                {
                    dupType = "Image";
                }
                else if (item.IsMicrDuplicate.Value)
                {
                    dupType = "MICR";
                }
                sb.Append(Column(dupType, Border.Top | Border.Bottom, "", false));
            }
            else
            {
                sb.Append(Column("Original", Border.Top | Border.Bottom, "", false));
                sb.Append(Column("", Border.Top | Border.Bottom, "", false));
            }
            sb.Append(Column(item.SequenceNum, Border.Top | Border.Bottom, "", false));
            // Currency and short-date text follow the calling thread's current culture.
            sb.Append(Column(item.ItemAmount.HasValue             ? item.ItemAmount.Value.ToString("C") : "", Border.Top | Border.Bottom, "", false));
            sb.Append(Column(item.BusinessDate.HasValue           ? item.BusinessDate.Value.ToShortDateString() : "", Border.Top | Border.Bottom, "", false));
            sb.Append(Column(item.RecordedDateTime.HasValue       ? item.RecordedDateTime.Value.ToShortDateString() : "", Border.Top | Border.Bottom, "", false));
            sb.Append(Column(item.PayorSequenceNum, Border.Top | Border.Bottom, "", false));
            sb.Append(Column(item.ItemStatusText, Border.Top | Border.Bottom, "", false));
            sb.Append(Column(item.ReturnReasonText, Border.Top | Border.Bottom, "", false));
            // The last cell adds the right border that closes the row's box.
            sb.Append(Column(item.ReturnRoutingNum, Border.Top | Border.Right | Border.Bottom, "", false));
            return sb.ToString();
        }
        /// <summary>
        /// Builds one table cell with a blue 1pt line for each border flag set, an optional
        /// background, and white text when isHeader is true so it stands out on the blue header
        /// fill. The text is HTML-encoded; backColor must not be null because it is trimmed.
        /// </summary>
        private static string Column(string text, Border borderFlags, string backColor, bool isHeader)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("  <td valign=top style='border:none;");
            if ((borderFlags & Border.Top) != 0)
            {
                sb.Append("border-top:solid #4F81BD 1.0pt;");
            }
            if ((borderFlags & Border.Right) != 0)
            {
                sb.Append("border-right:solid #4F81BD 1.0pt;");
            }
            if ((borderFlags & Border.Bottom) != 0)
            {
                sb.Append("border-bottom:solid #4F81BD 1.0pt;");
            }
            if ((borderFlags & Border.Left) != 0)
            {
                sb.Append("border-left:solid #4F81BD 1.0pt;");
            }
            if (backColor.Trim().Length > 0)
            {
                sb.Append("background:" + backColor + ";");
            }
            sb.Append("padding:0in 5.4pt 0in 5.4pt'>\n");
            sb.Append("  <p class=MsoNormal style='margin:0in;margin-bottom:.0001pt;line-height:normal'><span\n");
            sb.Append("  style='font-size:10.0pt;");
            if (isHeader)
            {
                sb.Append("color:white");
            }
            sb.Append("'>" + WebUtility.HtmlEncode(text) + "</span></p>\n");
            sb.Append("  </td>\n");
            return sb.ToString();
        }
        /// <summary>
        /// Returns the Duplicates section for a file: a heading, a blue header row and one row per
        /// detail row from X9Query. The result is empty when nFileID is not positive, the query
        /// returns nothing, or anything throws.
        /// </summary>
        private static string DuplicatesTable(int nFileID)
        {
            StringBuilder sb = new StringBuilder();

            if (nFileID > 0)
            {
                try
                {
                    QueryOptions qo = new QueryOptions();
                    qo.QueryRows = EQueryRows.All;
                    X9Query q = new X9Query(GlobalSettings.Connection);
                    
                    List< ItemDetail > duplicates = q.GetDuplicateItemDetail(qo, EByID.FileID, nFileID);
                    if (duplicates != null && duplicates.Count > 0)
                    {
                        sb.Append(m_lineFeed);
                        sb.Append("<p class=MsoNormal>Duplicates</p>\n");
                        sb.Append(m_lineFeed);
                        sb.Append(m_begTable);
                        
                        sb.Append(m_begRow);
                        sb.Append(Column("#", Border.Top | Border.Left, "#4F81BD", true));
                        sb.Append(Column("", Border.Top, "#4F81BD", true));
                        sb.Append(Column("Type", Border.Top, "#4F81BD", true));
                        sb.Append(Column("Sequence #", Border.Top, "#4F81BD", true));
                        sb.Append(Column("Amount", Border.Top, "#4F81BD", true));
                        sb.Append(Column("Date", Border.Top, "#4F81BD", true));
                        sb.Append(Column("Received Date", Border.Top, "#4F81BD", true));
                        sb.Append(Column("Payor Bank DIN", Border.Top, "#4F81BD", true));
                        sb.Append(Column("Status", Border.Top, "#4F81BD", true));
                        sb.Append(Column("Reason for Return", Border.Top, "#4F81BD", true));
                        sb.Append(Column("Return Routing #", Border.Top | Border.Right, "#4F81BD", true));
                        sb.Append(m_endRow);

                        // Rows are grouped, and only a group's first row shows its number. State 0
                        // starts a group, state 1 continues while following rows have
                        // IsTheDuplicate true, and state 2 continues while they do not; a true row
                        // after state 2 starts the next group. Example with flags [any, T, F, T]:
                        // row 0 shows 1 and moves to state 1, row 1 sees F next and moves to 2,
                        // row 2 sees T next and resets to 0 with nDupSeq 2, and row 3 shows 2.
                        int     nDupSeq = 1;
                        int     state = 0; // first
                        for (int i=0; i<duplicates.Count; ++i)
                        {
                            sb.Append(m_begRow);
                            ItemDetail id = duplicates[i];
                            switch (state)
                            {
                                case 0: // first
                                    {
                                        sb.Append(Column(nDupSeq.ToString(), Border.Top | Border.Left | Border.Bottom, "", false));
                                        sb.Append(Item(id));
                                        if (i < duplicates.Count-1)
                                        {
                                           // A null IsTheDuplicate on the next row counts as
                                           // false.
                                           state = (duplicates[i + 1].IsTheDuplicate == null || duplicates[i + 1].IsTheDuplicate.Value == false) ? 2 : 1;
                                        }
                                    }
                                    break; 

                                case 1: // second
                                    {
                                        sb.Append(Column("", Border.Top | Border.Left | Border.Bottom, "", false));
                                        sb.Append(Item(id));
                                        if (i < duplicates.Count - 1)
                                        {
                                            id = duplicates[i + 1];
                                            if (id.IsTheDuplicate != null && id.IsTheDuplicate.Value == true)
                                            {
                                                // This break only leaves the switch, so state stays
                                                // 1 for the next row.
                                                break;
                                            }
                                            state = 2;
                                        }
                                    }
                                    break;

                                case 2: // third
                                    {
                                        sb.Append(Column("", Border.Top | Border.Left | Border.Bottom, "", false));
                                        sb.Append(Item(id));
                                        if (i < duplicates.Count - 1)
                                        {
                                            id = duplicates[i + 1];
                                            if (id.IsTheDuplicate != null && id.IsTheDuplicate.Value == true)
                                            {
                                                state = 0;
                                                nDupSeq++;
                                            }
                                        }
                                    }
                                    break;
                            }
                            sb.Append(m_endRow);
                        }                        
                        sb.Append(m_endTable);
                    }
                }
                catch (Exception)
                {
                    // Drops any partial table, so the mail never carries a half-built section.
                    sb.Clear();
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Builds the full HTML body and returns, through vendors, the distinct non-blank vendor
        /// identifiers found for the file, the file summary's vendor first and then those from the
        /// per-vendor summaries in order. Any exception is logged and yields an empty string, which
        /// Notify still sends. error must not be null, since it is trimmed.
        /// </summary>
        private static string GenerateMessage(MessageType type, string message, int nFileID, string file, string error, out List<string> vendors)
        {
            StringBuilder sb = new StringBuilder();
            
            vendors = new List<string> ();
            
            try
            {
                sb.Append(m_begHTML);
                sb.Append(m_head);
                sb.Append(m_begBody);
                sb.Append(m_begDiv);
                sb.AppendFormat(m_fmtMessage, message);
                sb.Append(m_lineFeed);
                sb.Append(m_begTable);

                // attributes are the file name, vendor id or ids (in return file), 
                // the number of items, the amount, and if there were duplicates
                bool hasDuplicates = false; 
                ItemSummary         item    = null;
                List<ItemSummary>   items   = null;
                
                Log("nFileID: " + nFileID.ToString());
                // Only a positive file id triggers the lookups; with -1, item and items stay null,
                // so only the Name row and the error paragraph can appear.
                if (nFileID > 0)
                {                    
                    X9Query             q   = new X9Query(GlobalSettings.Connection);
                    QueryOptions        qo  = new QueryOptions();

                    item = q.GetItemSummaryByFile(nFileID);
                    if (item != null)
                    {
                         Log("1");
                        if (!string.IsNullOrWhiteSpace(item.FileName))
                        {
                            // The stored file name replaces the file argument when it is not
                            // blank.
                            file = item.FileName;
                        }
                         Log("2");

                        if (!string.IsNullOrWhiteSpace(item.VendorIdentifier))
                        {
                            Log("3");
                            vendors.Add(item.VendorIdentifier);
                            Log("4");
                        }
                         Log("5");
                    }
                    // Each summary's vendor is added once, so a vendor already taken from the file
                    // summary is not repeated.
                    items = q.GetItemSummaryByVendor(qo, nFileID);
                    if (items != null)
                    {
                        foreach (ItemSummary i in items)
                        {
                            if (!string.IsNullOrWhiteSpace(i.VendorIdentifier))
                            {
                                if (!vendors.Contains(i.VendorIdentifier))
                                {
                                    vendors.Add(i.VendorIdentifier);
                                }
                            }
                        }
                    }
                }
                Log("file: " + file);
                if (!string.IsNullOrWhiteSpace(file))
                {
                    sb.Append(Row1("Name:", file));
                }
                if (item != null)
                {
                    // Summary rows appear only for these three types; ReturnLoaded uses the
                    // per-vendor table below instead, and error types show just the name. Only the
                    // first vendor is shown in the Vendor row.
                    if (type == MessageType.ForwardLoaded || type == MessageType.ForwardSubmitted || type == MessageType.ReturnCreated)
                    {
                        sb.Append(Row1("", ""));
                        if (vendors.Count > 0)
                        {
                            Log("vendor: " + vendors[0]);
                            sb.Append(Row1("Vendor:", vendors[0]));
                        }
                        sb.Append(Row1("Items:", item.NumItems.HasValue ? item.NumItems.Value.ToString() : "0"));
                        if (type == MessageType.ForwardLoaded)
                        {
                            // Duplicates are counted and detailed only for ForwardLoaded and only
                            // when the count is above zero; this flag is what appends
                            // DuplicatesTable after the summary table.
                            if (item.NumDuplicateItemsDetected.HasValue && item.NumDuplicateItemsDetected.Value > 0)
                            {
                                sb.Append(Row1("Duplicates:", item.NumDuplicateItemsDetected.HasValue ? item.NumDuplicateItemsDetected.Value.ToString() : "0"));
                                hasDuplicates = true;
                            }
                        }
                        // A missing total falls back to the literal "$0.00", while real totals use
                        // the culture's currency format.
                        sb.Append(Row1("Amount:", item.TotalItemAmount.HasValue ? item.TotalItemAmount.Value.ToString("C") : "$0.00"));
                    }
                }
                sb.Append(m_endTable);

                if (hasDuplicates)
                {
                    sb.Append(DuplicatesTable(nFileID));
                }
                // One row per vendor summary, with the account taken from the vendor's settings;
                // an unknown vendor leaves the Account cell empty.
                if (type == MessageType.ReturnLoaded && items != null && items.Count > 0)
                {
                    sb.Append(m_lineFeed);
                    sb.Append(m_begTable);
                    sb.Append(m_begRow);
                    sb.Append(Column("Vendor", Border.Top | Border.Left, "#4F81BD", true));
                    sb.Append(Column("Account", Border.Top, "#4F81BD", true));
                    sb.Append(Column("Items", Border.Top, "#4F81BD", true));
                    sb.Append(Column("Amount", Border.Top | Border.Right, "#4F81BD", true));
                    sb.Append(m_endRow);
                    foreach (var i in items)
                    {
                        string acct = "";
                        Vendor v = GlobalSettings.GetVendor(i.VendorIdentifier);
                        if (v != null)
                        {
                            acct = v.Account;
                        }
                        sb.Append(m_begRow);
                        sb.Append(Column(i.VendorIdentifier, Border.Top | Border.Left | Border.Bottom, "", false));
                        sb.Append(Column(acct, Border.Top | Border.Bottom, "", false));
                        sb.Append(Column(i.NumItemsInReturnFile.HasValue ? i.NumItemsInReturnFile.Value.ToString() : "0", Border.Top | Border.Bottom, "", false));
                        sb.Append(Column(i.TotalItemAmountInReturnFile.HasValue ? i.TotalItemAmountInReturnFile.Value.ToString("C") : "$0.00", Border.Top | Border.Right | Border.Bottom, "", false));
                        sb.Append(m_endRow);
                    }
                    sb.Append(m_endTable);
                }
                // The error text is encoded before formatting, unlike the fixed lead message.
                if (error.Trim().Length > 0)
                {
                    sb.Append(m_lineFeed);
                    sb.AppendFormat(m_fmtMessage, WebUtility.HtmlEncode(error));
                }
                sb.Append(m_endDiv);
                sb.Append(m_endBody);
                sb.Append(m_endHTML);
            }
            catch (Exception ex)
            {
                Log("GenerateMessage: " + ex.Message);
                sb.Clear();
            }
            return sb.ToString();
        }
        /// <summary>
        /// Adds a message to the send queue and starts sending it at once when nothing is in
        /// flight. Everything runs under m_lock, so it cannot interleave with smtp_SendCompleted
        /// choosing the next message.
        /// </summary>
        public static void QueueMessage(MailMessage m)
        {			
            Log("QueueMessage");
            
			lock (m_lock)
			{
				// Built on first use from the static settings; Username must not be null, and a
				// blank Username sends without credentials.
				if (m_client == null)
				{
					
                    Log("Create client");
                    m_client = new SmtpClient(Host, Port);
					m_client.SendCompleted += new SendCompletedEventHandler(smtp_SendCompleted);
					m_client.EnableSsl = UseSSL;

					if (Username.Trim().Length > 0)
					{
						m_client.Credentials = new NetworkCredential(Username, Password);
					}
				}

                Log("Enqueue...");	
                // When idle the queue is empty, so the Dequeue below returns m itself.
                m_messages.Enqueue(m);

				if (!m_inUse)
				{
                    Log("Dequeue...");	
					m_currentMessage = m_messages.Dequeue();
					m_client.SendAsync(m_currentMessage, null);
					m_inUse = true;
				}
			}
		}

        /// <summary>
        /// Wraps one recipient group in a single HTML MailMessage; addresses MailAddress cannot
        /// parse are logged and dropped, and if none remain nothing is queued.
        /// </summary>
        private static void SendMessage(MailAddress from, string[] to, string subject, string body)
        {
			MailMessage m = new MailMessage();

            Log("SendMessage");
            foreach (string t in to)
            {
                try
                {
                    Log("add: " + t);
                    m.To.Add(new MailAddress(t));
                }
                catch (Exception e)
                {
                    Log(e.Message);
                }
            }
            Log("m.To.Count: " + m.To.Count.ToString());
            if (m.To.Count > 0)
            {
                m.From = from;
                m.Subject = subject;
                m.Body = body;
                m.IsBodyHtml = true;

                QueueMessage(m);
            }
        }
        /// <summary>
        /// Finds the map entry for type, builds the body once, and queues one message per enabled
        /// recipient group: NotifyTo, each vendor with recipients, then ErrorTo. Any exception is
        /// logged and ends the call, but messages queued before it still go out.
        /// </summary>
        private static void Notify(MessageType type, int nFileID, string file, string error, string vendor)
        {
            Log("Notification.Notify: " + type.ToString());
            try
            {
                // Parsed before the loop, so a bad From stops every recipient group for this
                // event.
                MailAddress     from    = new MailAddress(From);

                foreach (NotificationMap n in m_notificationMap)
                {
                    if (n.Type == type)
                    {
                        List<string>    vendors;
                        string          subject = "X9ImageClearing : " + n.Subject;
                        string          body    = GenerateMessage(type, n.Message, nFileID, file, error, out vendors);

                        Log("Notify");
                        if (n.Notify)
                        {                            
                            if (NotifyTo.Trim().Length > 0)
                            {
                                string[]        to = NotifyTo.Split(',');
                                if (to.Length > 0)
                                {
                                    SendMessage(from, to, subject, body);
                                }
                            }
                        }
                        Log("Vendor");
                        if (n.Vendor)
                        {
                            // An explicit vendor argument replaces the list GenerateMessage found,
                            // so only that vendor is mailed.
                            if (!string.IsNullOrWhiteSpace(vendor))
                            {
                                vendors = new List<string>();
                                vendors.Add(vendor);

                            }
                            if (vendors != null && vendors.Count > 0)
                            {
                                foreach (string ven in vendors)
                                {
                                    Log("id: " + ven);
                                    // Vendors unknown to GlobalSettings are skipped; each known
                                    // vendor gets its own message.
                                    Vendor v = GlobalSettings.GetVendor(ven);
                                    if (v != null)
                                    {
                                        string[] to = v.NotificationRecipients.ToArray();
                                        if (to.Length > 0)
                                        {
                                            SendMessage(from, to, subject, body);
                                        }
                                    }
                                }
                            }
                        }
                        Log("Error");
                        if (n.Error)
                        {
                            if (ErrorTo.Trim().Length > 0)
                            {
                                string[] to = ErrorTo.Split(',');
                                if (to.Length > 0)
                                {
                                    SendMessage(from, to, subject, body);
                                }
                            }
                        }
                        // Only the first matching map entry is used.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log(ex.Message);
            }
            Log("Done");
        }

        /// <summary>
        /// Runs when a SendAsync finishes and logs the result for the message in flight. It then
        /// either starts the next queued message on a fresh client, leaving m_inUse true, or clears
        /// m_inUse so the next QueueMessage sends directly. A failed send is logged and not
        /// retried.
        /// </summary>
        private static void smtp_SendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            Log("smtp_SendCompleted -> " + (e.Error != null ? e.Error.Message : "Successful"));
			lock (m_lock)
			{
				if (e.Error != null)
				{
                    axLogging.LogErrorMessage("Failed to send notification e-mail. " + e.Error.Message);
				}
				else
				{
                    axLogging.LogInformationMessage(string.Format("E-mail Sent (To: {0}, Subject: {1})", m_currentMessage.To.ToString(), m_currentMessage.Subject));
				}

				if (m_messages.Count > 0)
				{
                    Log("Dequeue...");	
					MailMessage m = m_messages.Dequeue();
					m_currentMessage = m;
					// Under Mono the client stays busy until this handler returns: a new one with the
					// same settings sends the next message.
					m_client = new SmtpClient(m_client.Host, m_client.Port) { EnableSsl = m_client.EnableSsl, Credentials = m_client.Credentials };
					m_client.SendCompleted += new SendCompletedEventHandler(smtp_SendCompleted);
					m_client.SendAsync(m, null);
					// Returning here keeps m_inUse true while the new send is in progress.
					return;
				}
                Log("inUse = false");	
				m_inUse = false;
			}
        }

        private static void Log(string msg)
        {
        }
	}
}
