/*
 * Holds a length in hundredths of an inch and converts it to inches and to PDF points through
 * PdfSharp's XUnit. All three properties read and write the one Inches100 value.
 */
using PdfSharp.Drawing;

namespace MelsaRia.IRDPrint
{
    public class x9Size
    {
        public float Inches100 { get; set; }
        /// <summary>
        /// Divides and multiplies by 100: 366.7 hundredths is 3.667 inches.
        /// </summary>
        public float Inches { get { return Inches100/100.0f; } set { Inches100 = value * 100.0f; } }
            
        /// <summary>
        /// 72 points per inch, so 3.667 inches reads as about 264 points; setting points stores the
        /// inch value back.
        /// </summary>
        public float Points {
            get
            {
                XUnit unit = new XUnit(Inches, XGraphicsUnit.Inch);
                return (float) unit.Point;
            }
            set
            {
                XUnit unit = new XUnit(value, XGraphicsUnit.Point);
                Inches = (float) unit.Inch;
            }
        }

        /// <summary>
        /// Shared mutable instances: the setters are public, so changing one affects every user of
        /// it.
        /// </summary>
        public static x9Size NonQualifiedHeight = new x9Size(366.7f);
        public static x9Size QualifiedHeight = new x9Size(429.2f);

        internal x9Size(int inches100)
        {
            Inches100 = inches100;
        }
        
        internal x9Size(float inches100)
        {
            Inches100 = inches100;
        }
    }
}
