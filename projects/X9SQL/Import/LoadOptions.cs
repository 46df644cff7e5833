/*
 * Carries the settings for a load run as public properties, with defaults set in the constructor,
 * and renders them as a text report. X9Loader fills one instance and reuses it for every file in a
 * directory, overwriting SourceFileName before each file load. ToString puts each label in a
 * 34-character column so values line up. It checks SeqNumFormat through
 * SeqNumGenerator.ValidateFormat and appends any error text instead of throwing.
 */
using System.Text;

namespace MelsaRia.X9SQL.Import
{
    public class LoadOptions
    {
        public string SourceDirectory { get; set; }
        public string SourceFileName { get; set; }
        public bool Recursive { get; set; }
        public bool AllowDuplicateFiles { get; set; }
        public bool CheckForDuplicateImages { get; set; }
        public string FinalFileRestingDirectory { get; set; }
        public bool CheckForDuplicateItems { get; set; }
        public bool IfAuxIsNullUseRTandOnUsOnly { get; set; }
        public bool AutoGenerateSeqNums { get; set; }
        public string SeqNumFormat { get; set; }
        public ECounterType SeqNumCounterType { get; set; }
        public bool AutoInsert28Records { get; set; }
        public string EndorsingBankRoutingNum { get; set; }
        public EEndorsingBankIdentifier EndorsingBankIdentifier { get; set; }
        public bool RejectFileIfTooManyDuplicates { get; set; }
        public int MaxDuplicatesAllowed { get; set; }
        public int NumberOfRetries { get; set; }
        public int WaitBetweenRetriesMs { get; set; }
        public bool ProcessVendors { get; set; }
        public bool AutoGenForwardFileAfterIngest { get; set; }
        public bool AutoGenReturnFileAfterIngest { get; set; }

        /// <summary>
        /// SourceDirectory, SourceFileName, FinalFileRestingDirectory and EndorsingBankRoutingNum
        /// are not set here and stay null until a caller assigns them. WaitBetweenRetriesMs is in
        /// milliseconds, so 10000 is ten seconds between each of the 3 retries.
        /// </summary>
        public LoadOptions()
        {
            Recursive = false;
            AllowDuplicateFiles = true;
            CheckForDuplicateImages = false;
            CheckForDuplicateItems = false;
            AutoGenerateSeqNums = false;
            // YYYY, MMDD and seven C's make 15 letters, exactly the longest format
            // SeqNumGenerator.ValidateFormat accepts; SeqNumGenerator's own default is the
            // shorter-dated YYMMDD followed by nine C's.
            SeqNumFormat = "YYYYMMDDCCCCCCC";
            SeqNumCounterType = ECounterType.Continuous;
            AutoInsert28Records = false;
            EndorsingBankIdentifier = EEndorsingBankIdentifier.PayorBank;
            RejectFileIfTooManyDuplicates = false;
            MaxDuplicatesAllowed = 100;
            IfAuxIsNullUseRTandOnUsOnly = false;
            NumberOfRetries = 3;
            WaitBetweenRetriesMs = 10000;
            ProcessVendors = false;
            AutoGenForwardFileAfterIngest = false;
            AutoGenReturnFileAfterIngest = false;
        }

        /// <summary>
        /// Pads to 34 characters so values start in the same column, e.g. "Recursive:" (10
        /// characters) gets 24 spaces; a label longer than 34 is not cut, and its value is pushed
        /// right.
        /// </summary>
        private string Pad(string str)
        {
            return str.PadRight(34);
        }

        private string Indent(string str)
        {
            // Three spaces plus a 31-character pad also reach column 34, so indented sub-settings
            // line their values up with the plain ones.
            return "   " + str.PadRight(31);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("** X9SQL Load Options **");
            sb.Append(System.Environment.NewLine);

            // Source directory and file name lines appear only when set; every other setting is
            // always written, and a null string such as an unset routing number appends nothing
            // after its label.
            if (!string.IsNullOrEmpty(SourceDirectory))
            {
                sb.Append(Pad("Source Directory:"));
                sb.Append(SourceDirectory);
                sb.Append(System.Environment.NewLine);
            }

            if (!string.IsNullOrEmpty(SourceFileName))
            {
                sb.Append(Pad("Source File Name:"));
                sb.Append(SourceFileName);
                sb.Append(System.Environment.NewLine);
            }

            sb.Append(Pad("Recursive:"));
            // Appending a bool writes "True" or "False".
            sb.Append(Recursive);
            sb.Append(System.Environment.NewLine);
            sb.Append(Pad("Allow Duplicate Files:"));
            sb.Append(AllowDuplicateFiles);
            sb.Append(System.Environment.NewLine);
            sb.Append(Pad("Check For Duplicate Images:"));
            sb.Append(CheckForDuplicateImages);
            sb.Append(System.Environment.NewLine);
            sb.Append(Pad("Final File Resting Directory:"));
            sb.Append(FinalFileRestingDirectory);
            sb.Append(System.Environment.NewLine);
            sb.Append(Pad("Check For Duplicate Items:"));
            sb.Append(CheckForDuplicateItems);
            sb.Append(System.Environment.NewLine);
            sb.Append(Pad("Reject File If Too Many Duplicates:"));
            sb.Append(RejectFileIfTooManyDuplicates);
            sb.Append(System.Environment.NewLine);
            sb.Append(Indent("Max Duplicates Allowed:"));
            sb.Append(MaxDuplicatesAllowed);
            sb.Append(System.Environment.NewLine);
            sb.Append(Pad("Auto Insert 28 Records:"));
            sb.Append(AutoInsert28Records);
            sb.Append(System.Environment.NewLine);
            sb.Append(Indent("Auto Generate Sequence Numbers:"));
            sb.Append(AutoGenerateSeqNums);
            // The note appears only when sequence numbers are on but record 28 insertion is off.
            if (!AutoInsert28Records && AutoGenerateSeqNums)
                sb.Append(" (Ingored unless 'Auto Insert 28 Records' is true)");
            sb.Append(System.Environment.NewLine);
            sb.Append(Indent("Sequence Number Format:"));
            sb.Append(SeqNumFormat);
            // A fresh generator is made just to run the check; an empty, over-long or non-Y/M/D/C
            // format ends the line with "(Invalid: " and the exception message instead of making
            // ToString fail.
            try
            {
                new SeqNumGenerator().ValidateFormat(SeqNumFormat);
            }
            catch (System.Exception ex)
            {
                sb.AppendFormat(" (Invalid: {0})", ex.Message);
            }
            sb.Append(System.Environment.NewLine);
            sb.Append(Indent("Sequence Number Counter Type:"));
            sb.Append(SeqNumCounterType);
            sb.Append(System.Environment.NewLine);
            sb.Append(Pad("Endorsing Bank Routing Num:"));
            sb.Append(EndorsingBankRoutingNum);
            sb.Append(System.Environment.NewLine);
            sb.Append(Pad("Endorsing Bank Identifier:"));
            sb.Append(EndorsingBankIdentifier);
            sb.Append(System.Environment.NewLine);
            // The report ends with vendors; the retry, duplicate-count limit's reject action
            // aside, aux-null, and auto-generate-after-ingest settings are not printed.
            sb.Append(Pad("Process Vendors:"));
            sb.Append(ProcessVendors);
            sb.Append(System.Environment.NewLine);

            return sb.ToString();
        }
    }
}
