/*
 * Describes one print job for a source file: which cash letters, bundles and items to include,
 * creation details, resolution, separator and semaphore options, and paper layout. The constructor
 * fills every setting with a default and resolves the file path, and Validate checks the working
 * directory before output starts. Choosing a PaperType recomputes paper height, images per page
 * and the qualified-return flag together, so those three are set consistently through it.
 */
#region using directives

using System;
using System.IO;

#endregion using directives

namespace MelsaRia.IRDPrint.Formatters
{
    public class x9IRD : x9BASE
    {
        #region Instance Constructors
        //***************************************************************************
        public x9IRD(string file)
        {
            // Both sizes are created before PaperType is assigned below, because its setter writes
            // their Inches and would otherwise dereference null.
            this.PaperSizeY = new x9Size(1100);
            this.PaperSizeX = new x9Size(850);
            this.CreationDate = DateTime.Now;
            this.CreatorRoutingNumber = "";
            this.DPI = 200;
            this.GenerateSeparatorPages = false;
            this.GenerateSemaphoreFiles = false;
            this.PaperType = PaperType.NonQualified_3up_11inch;
            this.ReverseFrontAndBack = false;
            this.Void = false;
            // Goes through the WorkDirectory setter, which also repoints the shared x9Folder
            // directories at the temp folder for every user of x9Folder.
            this.WorkDirectory = Path.GetTempPath();
            // Each range spans 0 to Int32.MaxValue, the widest span an int allows.
            this.CashLetterRange = new Range(0, Int32.MaxValue);
            this.BundleRange = new Range(0, Int32.MaxValue);
            this.ItemRange = new Range(0, Int32.MaxValue);
            this.IsRNL = false;
            this.PrinterName = "<Default Printer>";

            // Relative paths are resolved against the process's current directory at construction,
            // so later directory changes don't affect File.
            this.File = Path.GetFullPath(file);
            this.AutoCleanUp = true;
        }
        #endregion Instance Constructors

        #region Instance Properties
        public Range CashLetterRange { get; set; }
        public Range BundleRange { get; set; }
        public Range ItemRange { get; set; }

        public string File { get; private set; }

        public DateTime CreationDate { get; set; }
        public string CreatorRoutingNumber { get; set; }
        public int DPI { get; set; }

        public bool GenerateSemaphoreFiles { get; set; }
        public bool GenerateSeparatorPages { get; set; }

        public bool IsQualifiedReturn { get; set; }

        public x9Size PaperSizeX { get; set; }
        public x9Size PaperSizeY { get; set; }
        public int nUp { get; set; }

        private PaperType _PaperType = PaperType.NonQualified_3up_11inch;
        public PaperType PaperType
        {
            get { return _PaperType; }
            set
            {
                // Every assignment first restores the 8.5 by 11 inch, 3-up, non-qualified
                // defaults, then the case changes only what differs; e.g. Qualified_2up_8dot5inch
                // ends as 2-up, qualified and 8.5 inches tall, while Qualified_3up_13inch keeps
                // 3-up and changes only height and the flag.
                PaperSizeX.Inches = 8.5F;
                PaperSizeY.Inches = 11;
                IsQualifiedReturn = false;
                // Because nUp and IsQualifiedReturn are overwritten here, any value assigned to
                // them directly is lost on the next PaperType assignment.
                nUp = 3;

                _PaperType = value;
                switch (value)
                {
                    case PaperType.Qualified_1up_11inch:
                        nUp = 1;
                        IsQualifiedReturn = true;
                        break;
                    case PaperType.Qualified_2up_8dot5inch:
                        nUp = 2;
                        IsQualifiedReturn = true;
                        PaperSizeY.Inches = 8.5F;
                        break;
                    case PaperType.Qualified_3up_13inch:
                        IsQualifiedReturn = true;
                        PaperSizeY.Inches = 13;
                        break;
                    case PaperType.NonQualified_1up_3dot67inch:
                        nUp = 1;
                        PaperSizeY.Inches = 3.67F;
                        break;
                    case PaperType.NonQualified_1up_11inch_AtBottom:
                        nUp = 1;
                        break;
                    case PaperType.NonQualified_1up_11inch_AtTop:
                        nUp = 1;
                        break;
                    case PaperType.Qualified_TIF:
                        nUp = 1;
                        IsQualifiedReturn = true;
                        // TIF heights come from x9Size's qualified and non-qualified constants
                        // rather than a fixed inch value.
                        PaperSizeY.Inches = x9Size.QualifiedHeight.Inches;
                        break;
                    case PaperType.NonQualified_TIF:
                        nUp = 1;
                        PaperSizeY.Inches = x9Size.NonQualifiedHeight.Inches;
                        break;
                    case PaperType.NonQualified_3up_11inch:
                        break;
                }
            }
        }

        public bool ReverseFrontAndBack { get; set; }
        public bool Void { get; set; }

        public string PrinterName { get; set; }
        #endregion Instance Properties

        public void Validate()
        {
            // The constructor sets the temp folder, so null arises only when a caller assigns it;
            // both checks throw x9Exception with a distinct result code.
            if (WorkDirectory == null)
            {
                throw new x9Exception(new x9Result(x9Result.Code.WORKING_DIR_NOT_SET));
            }

            if (!Directory.Exists(WorkDirectory))
            {
                throw new x9Exception(new x9Result(x9Result.Code.WORKING_DIR_DOES_NOT_EXIST));
            }
        }
    } // End class x9IRD

}
