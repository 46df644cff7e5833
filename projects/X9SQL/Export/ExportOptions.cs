/*
 * Carries the settings for one export run: folders, encoding, routing numbers and names,
 * item-removal flags, conversion targets and per-run flags. The parameterless constructor fills in
 * defaults, mostly the current directory for folders. The copy constructor carries most settings
 * across from another instance while resetting or leaving out the per-run ones.
 */
using System;
using System.Linq;
using System.Xml.XPath;
using System.Timers;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Linq.Expressions;

using MelsaRia.Tools.Sql;
using MelsaRia.X9SQL.ICL;

namespace MelsaRia.X9SQL.Export
{
    public class ExportOptions
    {
        #region Public

        #region Public Properties
        public string WorkFolder { get; set; }
        public string CompletedFolder { get; set; }
        /// <summary>
        /// Internal, so it can be set only inside this assembly, and both constructors start it as
        /// null unless copied.
        /// </summary>
        internal string FileNameRoot { get; set; }
        public FileEncodingType FileEncodingType { get; set; }
        public ByteOrderType ByteOrderType { get; set; }

        // New Options added August 12, 2019 in preparation for offline processing vs online processing
        // Reading from config file.
        public string DestinationRoutingNum { get; set; } // Used to be from XML file CashLetterData.RoutingNumber. Have to decide if online or offline.
        public string OriginRoutingNum { get; set; } // Used to be from XML file CashLetterData.ECEInstitutionRoutingNumber. Have to decide if online or offline.
        public string DestinationName { get; set; } // // Destination Name that you get from the end user.
        public string OriginName { get; set; } // Originator name that the end user provides.
        public bool RemoveDuplicates { get; set; }
        public bool RemoveReturnedItems { get; set; }
        public bool RemoveMarkedForReturnItems { get; set; }

        public bool ConvertToECP { get; set; }

        public string ECPDestinationFolder { get; set; }

        public string ExtractImageFolder { get; set; }

        public DateTime ExtractCashLetterDate { get; set; }


        public string ReturnICLDestinationFolder { get; set; }
        public string ExportICLDestinationFolder { get; set; }

        public int FileID { get; set; }

        public bool ConvertToCsv { get; set; }
        public string CsvDestinationFolder { get; set; }

        // Used in vendor processing.
        public string VendorIdentifier { get; set; }
        public bool ProcessVendors { get; set; }

        public DateTime CreateDateTime { get; set; }

        /// <summary>
        /// Both strings come from CreateDateTime, which neither constructor sets, so it holds
        /// DateTime's default until assigned. HH is zero-padded 24-hour time, so at 9:07 in the
        /// morning CreateTimeString is 0907.
        /// </summary>
        public string CreateDateString { get { return CreateDateTime.ToString(@"yyyyMMdd"); } }
        public string CreateTimeString { get { return CreateDateTime.ToString(@"HHmm"); } }

        // added August 24
        public bool GeneratingReturn { get; set; }
        public bool NBConfigLeftJustify { get; set; }
        public bool Last28sLeadSeqNumWithSpaces { get; set; }  // don't left pad with 0 the last 28 characters of the lead seq. num for 
                                                                    // consecutive numbering requirements
        public bool UseCLBusDateForFileCreationDate { get; set; } // set if you want to replace the FileCreation date with the bus date of the CL.

        public bool CompareRecord31Counts { get; set; }

        /// <summary>
        /// Starts at zero, and the copy constructor resets it to zero instead of copying it.
        /// </summary>
        public int Expected31Count { get; set; }

        
        #endregion

        #region Contructor

        /// <summary>
        /// Defaults are EBCDIC with Intel byte order, FileID -1, ECP and CSV conversion on, left
        /// justify on and all removal flags off. Each of the seven folder properties is set to the
        /// working directory as read at construction, so a later directory change does not move
        /// them. Routing numbers and names stay null.
        /// </summary>
        public ExportOptions()
        {
            WorkFolder = Environment.CurrentDirectory;
            CompletedFolder = Environment.CurrentDirectory;
            FileNameRoot = null;
            FileEncodingType = FileEncodingType.EBCDIC;
            ByteOrderType = ByteOrderType.Intel;
            FileID = -1;
            ConvertToECP = true;
            ExtractImageFolder = Environment.CurrentDirectory;
            ECPDestinationFolder = Environment.CurrentDirectory;
            ReturnICLDestinationFolder = Environment.CurrentDirectory;
            ExportICLDestinationFolder = Environment.CurrentDirectory;
            GeneratingReturn = false;
            NBConfigLeftJustify = true;
            Last28sLeadSeqNumWithSpaces = false;
            UseCLBusDateForFileCreationDate = false;
            RemoveDuplicates = false;
            RemoveMarkedForReturnItems = false;
            RemoveReturnedItems = false;
            VendorIdentifier = null;
            ProcessVendors = false;
            ConvertToCsv = true;
            CsvDestinationFolder = Environment.CurrentDirectory;
            CompareRecord31Counts = false;
            Expected31Count = 0;
        }


        /// <summary>
        /// Not a full copy. GeneratingReturn is forced to false and NBConfigLeftJustify to true,
        /// and CompareRecord31Counts and Expected31Count return to their defaults.
        /// VendorIdentifier, ProcessVendors, Last28sLeadSeqNumWithSpaces, ExtractCashLetterDate and
        /// CreateDateTime are never assigned and keep their type defaults. A null argument throws
        /// on the first property read.
        /// </summary>
        public ExportOptions(ExportOptions o)
        {
            WorkFolder = o.WorkFolder;
            CompletedFolder = o.CompletedFolder;
            FileNameRoot = o.FileNameRoot;
            FileEncodingType = o.FileEncodingType;
            ByteOrderType = o.ByteOrderType;
            FileID = o.FileID;
            ConvertToECP = o.ConvertToECP;
            ExtractImageFolder = o.ExtractImageFolder;
            ECPDestinationFolder = o.ECPDestinationFolder;
            ReturnICLDestinationFolder = o.ReturnICLDestinationFolder;
            ExportICLDestinationFolder = o.ExportICLDestinationFolder;
            GeneratingReturn = false;
            NBConfigLeftJustify = true;
            UseCLBusDateForFileCreationDate = o.UseCLBusDateForFileCreationDate;

            RemoveDuplicates = o.RemoveDuplicates;
            RemoveMarkedForReturnItems = o.RemoveMarkedForReturnItems;
            RemoveReturnedItems = o.RemoveReturnedItems;
            DestinationRoutingNum = o.DestinationRoutingNum;
            OriginRoutingNum = o.OriginRoutingNum;
            DestinationName = o.DestinationName;
            OriginName = o.OriginName;
            ConvertToCsv = o.ConvertToCsv;
            CsvDestinationFolder = o.CsvDestinationFolder;
            CompareRecord31Counts = false;
            Expected31Count = 0;
        }

        #endregion 

        #endregion
    }
}
