/*
 * Holds licensing information as plain objects whose properties have internal setters, so code in
 * this assembly fills them and outside callers cannot reassign them. The outer object owns a
 * LicenseFeatures flag set, an AmpLib flag set, expiry strings and a temporary marker, and its
 * constructor creates both flag sets so neither starts null. LicenseFeatures can also render its
 * true flags as display names.
 */
using System.Collections.Generic;

namespace MelsaRia.X9Lib
{
    public class X9LicenseInfo
    {
        public class LicenseFeatures
        {
            public uint Bits { get; internal set; }

            /// <summary>
            /// Allocated with 32 entries by the constructor. The internal setter stops outside code
            /// from swapping the array but not from changing its elements.
            /// </summary>
            public bool[] Auth { get; internal set; }

            public bool E13B { get; internal set; }

            public bool Server { get; internal set; }
            
            public bool ImageRepair { get; internal set; }
            
            public bool MICRVerify { get; internal set; }
            
            public bool MICRBatch { get; internal set; }
            
            public bool Class1 { get; internal set; }
            
            public bool Class2 { get; internal set; }
            
            public bool Class3 { get; internal set; }
            
            public bool Class4 { get; internal set; }
            
            public bool Class5 { get; internal set; }
            
            public bool FieldParse { get; internal set; }
            
            public bool Bar39 { get; internal set; }
            
            public bool X9Sort { get; internal set; }
            
            public bool X9RCC { get; internal set; }
            
            public bool BarDM { get; internal set; }
            
            public bool PDF { get; internal set; }
            
            public bool ClickMode { get; internal set; }
            
            public bool X937 { get; internal set; }
            
            public bool X9180 { get; internal set; }
            
            public bool X9TIFFQUALIFY { get; internal set; }
            
            public bool VMOK { get; internal set; }

            public LicenseFeatures()
            {
                Auth = new bool[32];
            }

            /// <summary>
            /// Builds a new array on each read, testing the flags in a fixed order and adding a
            /// name only for those that are true; Bits and Auth are not consulted. With only E13B
            /// and PDF set, the result is {"E13B","PDF"}, and with none set it is an empty array,
            /// never null.
            /// </summary>
            public string[] FeatureDescList
            {
                get
                {
                    var list = new List<string>();
                    if (E13B)
                        list.Add("E13B");
                    if (Server)
                        list.Add("Server");
                    if (ImageRepair)
                        list.Add("Image Repair");
                    if (MICRVerify)
                        list.Add("MICR Verify");
                    if (MICRBatch)
                        list.Add("MICR Batch");
                    if (Class1)
                        list.Add("Class 1");
                    if (Class2)
                        list.Add("Class 2");
                    if (Class3)
                        list.Add("Class 3");
                    if (Class4)
                        list.Add("Class 4");
                    if (Class5)
                        list.Add("Class 5");
                    if (FieldParse)
                        list.Add("Field Parse");
                    if (Bar39)
                        list.Add("Bar 39");
                    if (X9Sort)
                        list.Add("X9 Sort");
                    if (X9RCC)
                        list.Add("X9RCC");
                    if (BarDM)
                        list.Add("Bar DM");
                    if (PDF)
                        list.Add("PDF");
                    if (ClickMode)
                        list.Add("Click Mode");
                    if (X937)
                        list.Add("X937");
                    if (X9180)
                        list.Add("X9180");
                    if (X9TIFFQUALIFY)
                        list.Add("X9TIFFQUALIFY");
                    if (VMOK)
                        list.Add("VM OK");
                    return list.ToArray();
                }
            }
        }

        public LicenseFeatures Features { get; internal set; }

        /// <summary>
        /// Second flag set for the AmpLib product, with its own raw Bits; unlike LicenseFeatures,
        /// it has no description list and no constructor work.
        /// </summary>
        public class AmpLibLicenseFeatures
        {
            public uint Bits { get; internal set; }

            public bool AmpLib { get; internal set; }
            public bool Speed1 { get; internal set; }
            public bool Speed2 { get; internal set; }
            public bool Speed3 { get; internal set; }
            public bool Speed4 { get; internal set; }
            public bool Speed5 { get; internal set; }
        }

        public AmpLibLicenseFeatures AmpLibFeatures { get; internal set; }

        public bool IsTemporary { get; internal set; }

        public string ExpirationDate { get; internal set; }

        public string QualifierExpirationDate { get; internal set; }

        /// <summary>
        /// Ensures Features and AmpLibFeatures are never null on a fresh object. ExpirationDate
        /// starts empty, while QualifierExpirationDate stays null and IsTemporary stays false until
        /// set.
        /// </summary>
        public X9LicenseInfo()
        {
            Features = new LicenseFeatures();
            AmpLibFeatures = new AmpLibLicenseFeatures();
            ExpirationDate = "";
        }
    }
}
