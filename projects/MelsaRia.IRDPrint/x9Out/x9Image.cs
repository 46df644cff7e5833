/*
 * Renders each IRD region of a page onto an in-memory 300-dpi bitmap measured in inches, for
 * subclasses to finish through EndIRD. Static fields are shared by every instance: the first
 * instance created after GlobalReset picks a fresh output folder beside the input path, and Open
 * creates that folder only for that first bundle. StartIRD must come before drawing, because it
 * creates the Bitmap and Graphics; until then Image, Rect and Text return without drawing.
 * Property setters and SetScale record how the next Image call crops, scales, positions, rotates
 * and inverts its picture, and Reset restores those values. Drawing coordinates arrive in page
 * inches and are shifted by the IRD origin.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using MelsaRia.Tools;

namespace MelsaRia.IRDPrint.x9Out
{
    public abstract class x9Image : x9Out, IDisposable
    {
        public x9Image(string s)
        {
            x9Trace.WriteLine("x9Image::x9Image (" + s + ")");
            string executableLocation = System.AppDomain.CurrentDomain.BaseDirectory;
            System.Diagnostics.Trace.WriteLine("AssemblyName: " + executableLocation);
            // Defaults to the application base directory, for callers that do not supply a folder.
            IRDPrintPath = executableLocation; // use this if the called does not know the folder
            s_bundle_ct++;
            if (s_bundle_ct == 1)
            {
                if (s.StartsWith("file://"))
                    s = s.Substring(7);
                string folderPath = Path.Combine(Path.GetDirectoryName(s), Path.GetFileNameWithoutExtension(s));
                Folder = folderPath;
                for (int i = 1; i < 100; i++)
                {
                    if (Directory.Exists(Folder) == false)
                        break;
                    Folder = folderPath + " (" + i.ToString() + ")";
                }
            }
            // Nothing has been drawn yet; StartIRD clears this again for each region.
            DirtyPage = false;
        }

        public abstract int EndIRD();

        public const string OCRAFontName = "OCR A Extended";
        public const string MICRFontName = "MICR";
        protected string IRDPrintPath { get; set; }

        #region Property Helper Methods
        /// <summary>
        /// Private backing for Rotation, so that Reset and Text can use the angle without going
        /// through the public trace in Rotation.
        /// </summary>
        private ampROTATION Angle // needed methods to get around class events timing issues
        {
            get { return m_angle; }
            set
            {
                x9Trace.WriteLine("x9Image::Angle - " + value);
                m_angle = value;
            }
        }

        /// <summary>
        /// Created anew by each StartIRD at w*300 by h*300 pixels; subclasses read it to get the
        /// rendered region.
        /// </summary>
        internal Bitmap Bitmap { get; set; }

        private double CPI { get; set; }

        private PointF CursorPosition { get; set; }

        /// <summary>
        /// Scale factors used only with NS_CUSTOM; every other scale mode resets them to (1, 1).
        /// </summary>
        private PointF CustomScale { get; set; }

        /// <summary>
        /// Set by Image, Rect and Text as soon as they start drawing, even if the drawing later
        /// fails, and cleared by StartIRD.
        /// </summary>
        internal bool DirtyPage { get; set; }

        /// <summary>
        /// Wraps the static s_folder, so every instance and subclass sees the folder chosen by the
        /// first bundle.
        /// </summary>
        protected string Folder
        {
            get { return s_folder; }
            set { s_folder = value; }
        }

        /// <summary>
        /// Receives the result of copying the source image into Folder; Image sets it only for tall
        /// input crops.
        /// </summary>
        protected string RNLPath { get; set; }

        /// <summary>
        /// Null until the first StartIRD. Its PageUnit is inches, so every coordinate drawn through
        /// it is in inches.
        /// </summary>
        protected Graphics Graphics { get; set; }

        private double LPI { get; set; }

        private ampSCALE Scale { get; set; }

        protected int Side { get; set; }

        /// <summary>
        /// Position and size of the current region in page inches. The origin is subtracted from
        /// every drawing position, so (0,0) on the bitmap is the region's top-left corner.
        /// </summary>
        private RectangleF IRDSize { get; set; }

        protected string ECE { get; set; }

        #endregion


        #region Implemented Interface methods

        /// <summary>
        /// Target rectangle in page inches for the next Image or Text call. Text can widen it
        /// permanently in its "Do not endorse" branch.
        /// </summary>
        public RectangleF Bounds
        {
            private get { return m_bounds; }
            set
            {
                x9Trace.WriteLine("x9Image::Bounds - " + value);
                m_bounds = value;
            }
        }

        public int Close()
        {
            x9Trace.WriteLine("x9Image::Close");
            return 0;
        }

        public int Comment(string s)
        {
            x9Trace.WriteLine("x9Image::Comment - " + s);
            return 0;
        }

        /// <summary>
        /// Defaults to G4TIFF; it is only recorded here, and the public getter lets subclasses read
        /// it.
        /// </summary>
        public ampCOMPRESSION Compression
        {
            get { return m_compression; }
            set
            {
                x9Trace.WriteLine("x9Image::Compression - " + value);
                m_compression = value;
            }
        }

        public int DeleteAllFonts()
        {
            x9Trace.WriteLine("x9Image::DeleteAllFonts");
            return 0;
        }

        public int DeleteFont(int index)
        {
            x9Trace.WriteLine("x9Image::DeleteFont");
            return 0;
        }

        public bool DisableMargins
        {
            private get { return m_disableMargins; }
            set
            {
                x9Trace.WriteLine("x9Image::DisableMargins - " + value.ToString());
                m_disableMargins = value;
            }
        }

        /// <summary>
        /// Passed to WorkImage for each image. The field starts at 200, but Reset sets it to 300.
        /// </summary>
        public int DPI
        {
            private get { return m_dpi; }
            set
            {
                x9Trace.WriteLine("x9Image::DPI - " + value);
                m_dpi = value;
            }
        }

        public ampDUPLEX Duplex
        {
            private get { return m_duplex; }
            set
            {
                x9Trace.WriteLine("x9Image::Duplex - " + value);
                m_duplex = value;
            }
        }

        public int EndDocument()
        {
            x9Trace.WriteLine("x9Image::EndDocument");
            return 0;
        }

        /// <summary>
        /// Linearly scans the codecs from ImageCodecInfo.GetImageDecoders for one whose FormatID
        /// equals the format's Guid, and returns null when none matches.
        /// </summary>
        protected ImageCodecInfo GetEncoder(ImageFormat format)
        {
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageDecoders())
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }

        public int EndPage()
        {
            x9Trace.WriteLine("x9Image::EndPage");
            return 0;
        }

        public string File { private get; set; }

        public int FirstPage { private get; set; }

        public bool GenerateSemaphoreFiles { private get; set; }

        /// <summary>
        /// Loads one image with WorkImage, configures its crop, canvas, scaling, position, rotation
        /// and inversion from the recorded properties, then draws it at its output location and can
        /// add a VOID overlay. It returns 0 when no Graphics exists, when Transform fails or on
        /// success, and returns the GENERAL code only if DrawImage throws.
        /// </summary>
        public int Image(string path, int index, bool bVOID)
        {
            if (Graphics == null) return 0;

            WorkImage theBitmap = null;
            Image output = null;

            try
            {
                x9Trace.WriteLine("x9Image::Image - " + path + ", " + index + " (" + bVOID.ToString() + ")");
                DirtyPage = true;
                x9Trace.WriteLine("IMAGE:Image");
                x9Trace.WriteLine("  path: " + path);
                x9Trace.WriteLine("  bounds: " + Bounds);
                x9Trace.WriteLine("  ird: " + IRDSize);
                x9Trace.WriteLine("  inp: " + InputDimensions);
                x9Trace.WriteLine("  out: " + Bounds);
                x9Trace.WriteLine("  scaling: " + Scale + " [" + CustomScale + "]");
                x9Trace.WriteLine("  pos: " + Position);
                x9Trace.WriteLine("  rot: " + Angle);
                x9Trace.WriteLine("  reverse: " + ReverseImage.ToString());
                x9Trace.WriteLine("");
                // The image is loaded from path with index; every disposable created from here on
                // is released in the finally block.
                theBitmap = new WorkImage(path, index);
                theBitmap.InputCrop = InputDimensions;
                // The source file is copied into the output folder only when the crop height
                // exceeds 6, in the same units as InputDimensions.
                if (InputDimensions.Height > 6)
                {
                    RNLPath = axFile.CopyFile(path, Folder);
                }
                // Converts page coordinates to region coordinates. Bounds.X 1.5 with an IRD X of
                // 0.25 gives 1.25.
                theBitmap.OutputLocation = new PointF(Bounds.X - IRDSize.X, Bounds.Y - IRDSize.Y);
                theBitmap.CanvasSize = new SizeF(Bounds.Width, Bounds.Height);
                theBitmap.PrintablePage = new RectangleF(0, 0, IRDSize.Width, IRDSize.Height);
                x9Trace.WriteLine("pp: " + theBitmap.PrintablePage);
                // A zero width or height in Bounds means the picture gets the whole region as its
                // canvas.
                if (theBitmap.CanvasSize.Width == 0 || theBitmap.CanvasSize.Height == 0)
                {
                    theBitmap.CanvasSize = IRDSize.Size;
                }
                theBitmap.DPI = DPI;
                theBitmap.ScaleMethod = Scale;
                theBitmap.CustomScaleValues = CustomScale;
                theBitmap.PositionOnCanvas = Position;
                theBitmap.Rotation = Angle;
                theBitmap.Invert = ReverseImage;
                // A nonzero result from Transform skips drawing entirely, yet the method still
                // returns 0.
                if (theBitmap.Transform() == 0)
                {
                    output = theBitmap.Image;
                    // OutputLocation is read after Transform, so any position Transform settles on
                    // is the one drawn.
                    double x = (double)theBitmap.OutputLocation.X;
                    double y = (double)theBitmap.OutputLocation.Y;
                    x9Trace.WriteLine("ix: " + x + ", iy: " + y);
                    try
                    {
                        Graphics.DrawImage(output, (float)x, (float)y);
                    }
                    catch (Exception ex)
                    {
                        // may generate an exception ("A generic error occurred in GDI")
                        x9Trace.WriteLine(ex);
                        // Returning here still runs the finally block, so the images are disposed.
                        return (int)x9Result.Code.GENERAL;
                    }
                    if (bVOID)
                    {
                        GraphicsPath GP = new GraphicsPath();
                        StringFormat SF = new StringFormat();
                        Pen P = new Pen(Color.Red, 0.01F);
                        FontFamily FF = new FontFamily("Arial");
                        // The font size is the smaller of two estimates. DX 1800 at xDPI 300 gives
                        // 6/2.44, about 2.46; DY 840 at yDPI 300 gives 2.8/0.74, about 3.78; so
                        // 2.46 is used.
                        float sizeByWidth = ((float)theBitmap.DX / (float)theBitmap.xDPI) / 2.44F;
                        float sizeByHeight = ((float)theBitmap.DY / (float)theBitmap.yDPI) / 0.74F;
                        float size = sizeByWidth < sizeByHeight ? sizeByWidth : sizeByHeight;
                        GP.AddString("VOID", FF, 0, size, new PointF((float)x, (float)y), SF);
                        RectangleF rect = GP.GetBounds();
                        GraphicsState save = Graphics.Save();
                        // Moves the path's bounding box so it is centred in a 5.75 by 2.75 inch
                        // area whose corner is (x, y). The state is saved first and restored
                        // afterward, so the translation does not leak into later drawing.
                        Graphics.TranslateTransform(-rect.X + (float)x + (5.75F - rect.Width) / 2.0F, -rect.Y + (float)y + (2.75F - rect.Height) / 2.0F);
                        Graphics.DrawPath(P, GP);
                        GP.Dispose();
                        SF.Dispose();
                        P.Dispose();
                        Graphics.Restore(save);
                    }
                }
            }
            finally
            {
                // Output comes from theBitmap.Image, and both are disposed here on every path out
                // of the try.
                if (output != null) { output.Dispose(); output = null; }
                if (theBitmap != null) { theBitmap.Dispose(); theBitmap = null; }
            }
            return 0;
        }

        /// <summary>
        /// Crop rectangle handed to WorkImage.InputCrop. Reset sets it to empty, and its height
        /// also decides whether Image copies the source file.
        /// </summary>
        public RectangleF InputDimensions
        {
            private get { return m_inputDimensions; }
            set
            {
                x9Trace.WriteLine("x9Image::InputDimensions - " + value);
                m_inputDimensions = value;
            }
        }

        public void JobSeparator()
        {
            x9Trace.WriteLine("x9Image::JobSeparator");
        }

        /// <summary>
        /// Try instantiating a Font instance and record the font family used.
        /// </summary>
        private Font GetFont(string familyName, float emSize, FontStyle style)
        {
            // GDI+ substitutes another family when the requested one is not installed. The name
            // check catches that case and logs which family was used instead.
            Font f = new Font(familyName, emSize, style);
            if (!f.Name.Contains(familyName))
            {
                x9Log.LogInformationMessage(string.Format("Font {0} not loaded.  Using {1} instead", familyName, f.Name));
            }

            return f;
        }

        /// <summary>
        /// Maps a font file name to a GDI+ font and stores it under the index. Names beginning with
        /// "micr" get MICR at 12 points. The ocra6-9 name gets OCR A at 10 through GetFont; the
        /// ocra6-8 and ocra6-12 names are built directly, with no substitution log. Any other name
        /// stores null, so selecting that index later leaves Text with no font.
        /// </summary>
        public int LoadFont(string font, int index)
        {
            try
            {
                x9Trace.WriteLine("x9Image::LoadFont " + index + " -> " + font);
                Font f = null;
                if (font.StartsWith("micr"))
                {
                    f = GetFont(MICRFontName, 12, FontStyle.Regular);
                }
                else if (font == "ocra6-9.sfp")
                {
                    f = GetFont(OCRAFontName, 10, FontStyle.Regular);
                }
                else if (font == "ocra6-8.sfp")
                {
                    f = new Font(OCRAFontName, 10, FontStyle.Regular);
                }
                else if (font == "ocra6-12.sfp")
                {
                    f = new Font(OCRAFontName, 12, FontStyle.Regular);
                }
                // The index is keyed as a string, and loading the same index again replaces the
                // earlier font.
                m_fontTable[index.ToString()] = f;
                return 0;
            }
            catch (Exception x)
            {
                // Returns -1 when constructing the font or storing it throws.
                x9Log.LogErrorMessage(x, "Unable to load font " + font);
                return -1;
            }
        }

        /// <summary>
        /// Clears the front count each time. For the first bundle it creates Folder and returns 1
        /// with hasXIP true, returns 60 if creation throws, or returns FOLDEREXISTS if the folder
        /// is already there. Later bundles reuse the existing folder and return 1 with hasXIP true.
        /// </summary>
        public int Open(out bool hasXIP)
        {
            x9Trace.WriteLine("x9Image::Open - " + Folder);
            int result;
            hasXIP = false;
            s_front_ct = 0;
            if (s_bundle_ct == 1)
            {
                if (!Directory.Exists(Folder))
                {
                    x9Trace.WriteLine("  directory does not exist");
                    try
                    {
                        Directory.CreateDirectory(Folder);
                        hasXIP = true;
                        result = 1;
                    }
                    catch (Exception x)
                    {
                        x9Trace.WriteLine(x);
                        result = 60;
                    }
                }
                else
                    result = (int)ampERR.FOLDEREXISTS;
            }
            else
            {
                hasXIP = true;
                result = 1;
            }
            return result;
        }

        public int PageCount
        {
            private get;
            set;
        }

        public ampPOSITION Position
        {
            private get { return m_position; }
            set
            {
                x9Trace.WriteLine("x9Image::Position - " + value);
                m_position = value;
            }
        }

        /// <summary>
        /// Fills a rectangle given in page inches. Type 1 uses white, and type 2 uses a grey whose
        /// darkness is pattern percent: pattern 25 gives 255*0.75 = 191 for each channel. All other
        /// types stay black. A pattern outside 0 to 100 gives a channel value outside 0 to 255,
        /// which Color.FromArgb rejects with an exception.
        /// </summary>
        public void Rect(double x, double y, double w, double h, int rectType, int pattern)
        {
            if (Graphics == null) return;
            x9Trace.WriteLine("x9Image::Rect (" + x + ", " + y + ", " + w + ", " + h + ", " + rectType + ", " + pattern);
            DirtyPage = true;
            SolidBrush sb = new SolidBrush(Color.Black);
            int dimmer;
            switch (rectType)
            {
                case 1:
                    sb = new SolidBrush(Color.White);
                    break;
                case 2:
                    dimmer = (int)((float)255 * ((float)(100 - pattern) / 100));
                    sb = new SolidBrush(Color.FromArgb(dimmer, dimmer, dimmer));
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
            Graphics.FillRectangle(sb, (float)x - IRDSize.X, (float)y - IRDSize.Y, (float)w, (float)h);
        }

        /// <summary>
        /// Clears all shared state, so the next instance constructed counts as the first bundle and
        /// chooses a new folder, and the next Open creates it.
        /// </summary>
        public static void GlobalReset()
        {
            s_ct = 0; // count jobs that do not include a separator page
            s_folder = "";
            s_front_ct = 0; // count fronts so we can track whether JobSep came before or after
            s_bundle_ct = 0; // indicates whether there are multiple x9 bundles in this the stmt
        }

        /// <summary>
        /// These values differ from the field initialisers (DPI 200, position LowerRight), so image
        /// placement before the first Reset uses the initial defaults.
        /// </summary>
        public void Reset()
        {
            x9Trace.WriteLine("x9Image::Reset");
            // the SDK says these parameters are reset when the image print ends
            ReverseImage = false;
            Scale = ampSCALE.OS_BEST_FIT;
            CustomScale = new PointF(1, 1);
            DPI = 300;
            Position = ampPOSITION.UpperLeft;
            InputDimensions = new Rectangle(0, 0, 0, 0);
            Angle = ampROTATION.Angle0;
        }

        public void ResetFont()
        {
            x9Trace.WriteLine("x9Image::ResetFont");
        }

        public bool ReverseImage { private get; set; }

        /// <summary>
        /// Public face of Angle; Image passes the angle to WorkImage, and Text uses it to rotate
        /// the text box.
        /// </summary>
        public ampROTATION Rotation
        {
            get { return Angle; }
            set
            {
                x9Trace.WriteLine("x9Image::Rotation - " + value);
                Angle = value;
            }
        }

        public void SendFont()
        {
            x9Trace.WriteLine("x9Image::SendFont");
        }

        /// <summary>
        /// Only traces; the cursor pitch values are not stored and do not affect Text.
        /// </summary>
        public void SetCursor(double cpi, double lpi)
        {
            x9Trace.WriteLine("x9Image::SetCursor - " + cpi + ", " + lpi);
        }

        /// <summary>
        /// Selects a font stored by LoadFont; an index that was never loaded gives a null font, and
        /// Text then draws nothing.
        /// </summary>
        public void SetFont(int id)
        {
            x9Trace.WriteLine("x9Image::SetFont " + id);
            if (!m_fontTable.TryGetValue(id.ToString(), out m_font))
            {
                m_font = null;
            }
        }

        /// <summary>
        /// Chooses a family and style from the numeric typeface, with height as the em size in
        /// points. For two of the ids a height of exactly 6 is raised to 8. Any unrecognised
        /// typeface clears the font.
        /// </summary>
        public void SetFont(int typeface, double height, ampFONT_ORIENTATION orientation, double pitch, ampFONT_SPACING spacing, ampFONT_STROKE stroke, ampFONT_STYLE style, string symbolSet, int underline)
        {
            x9Trace.WriteLine("x9Image::SetFont (typeface: " + typeface + ", height: " + height + ")");
            if (typeface == 2)
                m_font = new Font("Courier", (float)height, FontStyle.Regular);
            else if (typeface == 4148)
                m_font = new Font("Arial", (float)height, FontStyle.Regular);
            else if (typeface == 16602)
            {
                if (height == 6.0)
                    height = 8.0F;
                m_font = new Font("Arial", (float)height, FontStyle.Bold);
            }
            else if (typeface == 31402)
            {
                if (height == 6.0)
                    height = 8.0F;
                m_font = new Font("Wingdings", (float)height, FontStyle.Bold);
            }
            else
                m_font = null;
        }

        public void SetPaper(ampPAPER amp, pclPAPER pcl, gdiPAPER gdi, float w, float h)
        {
            x9Trace.WriteLine("x9Image::SetPaper (" + w + ", " + h + ")");
        }

        /// <summary>
        /// Choosing a named scale mode discards any custom factors from an earlier SetScale(h, v).
        /// </summary>
        public void SetScale(ampSCALE scale)
        {
            x9Trace.WriteLine("x9Image::SetScale (" + scale + ")");
            Scale = scale;
            CustomScale = new PointF(1, 1);
        }

        /// <summary>
        /// Explicit factors always switch the mode to NS_CUSTOM.
        /// </summary>
        public void SetScale(float hScale, float vScale)
        {
            x9Trace.WriteLine("x9Image::SetScale (" + hScale + ", " + vScale + ")");
            Scale = ampSCALE.NS_CUSTOM;
            CustomScale = new PointF(hScale, vScale);
        }

        public int StartDocument(string documentName, out uint jobID)
        {
            x9Trace.WriteLine("x9Image::StartDocument (" + documentName + ")");
            jobID = 0;
            return 0;
        }

        /// <summary>
        /// Starts a region: it records side, the trimmed ece (which must not be null) and the
        /// rectangle, then creates a fresh white bitmap. At 300 dpi with PageUnit Inch, a 6 by 2.75
        /// region becomes 1800 by 825 pixels, and one drawing unit equals 300 pixels.
        /// </summary>
        public int StartIRD(int side, string ece, double x, double y, double w, double h)
        {
            x9Trace.WriteLine("x9Image::StartIRD (side: " + side + ", ece: " + ece + ", x: " + x + ", y: " + y + ", w: " + w + ", h: " + h + ")");
            Side = side;
            ECE = ece.Trim();
            IRDSize = new RectangleF((float)x, (float)y, (float)w, (float)h);
            x9Trace.WriteLine("irdSize: " + IRDSize);
            Bitmap = new Bitmap((int)(w * 300), (int)(h * 300));
            Bitmap.SetResolution(300.0F, 300.0F);
            Graphics = Graphics.FromImage(Bitmap);
            Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
            Graphics.PageUnit = GraphicsUnit.Inch;
            Graphics.FillRectangle(new SolidBrush(Color.White), 0, 0, IRDSize.Width, IRDSize.Height);
            DirtyPage = false;
            return 0;
        }

        public int StartPage()
        {
            x9Trace.WriteLine("[IMAGE] StartPage");
            return 0;
        }

        /// <summary>
        /// Returns an estimate w and h of a string given the current font
        /// </summary>
        private SizeF MeasureString(string s)
        {
            if (m_font != null)
            {
                // Trailing spaces are included so that alignment counts them. The layout area is
                // 100 by 100 inches, large enough not to wrap lines of normal size.
                StringFormat sf = StringFormat.GenericTypographic;
                sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                return Graphics.MeasureString(s, m_font, new SizeF(100, 100), sf);
            }

            // With no font the size is zero, so the alignment offsets in Text use the full box
            // dimensions.
            return new SizeF(0, 0);
        }

        /// <summary>
        /// Draws text into Bounds. It picks a rotated text box, translates to the box corner,
        /// rotates, and computes block offsets from the vertical and horizontal alignment. It then
        /// draws each non-blank line with relativeAlignment applied within the block width,
        /// stepping down by each line's height.
        /// </summary>
        public int Text(string text, ampALIGNMENT verticalAlignment, ampALIGNMENT horizontalAlignment, ampALIGNMENT relativeAlignment, int startLocation)
        {
            if (Graphics == null) return 0;

            x9Trace.WriteLine("x9Image::Text: " + text);
            x9Trace.WriteLine("  bounds: " + Bounds);
            x9Trace.WriteLine("  alignment: " + verticalAlignment + ", " + horizontalAlignment + ", " + relativeAlignment);
            x9Trace.WriteLine("  graphics: " + (Graphics != null));
            x9Trace.WriteLine("  rotation: " + Angle);

            float hOffset = 0;
            float vOffset = 0;

            // The widened Bounds is written back through the setter, so it persists into later
            // Text and Image calls until Bounds is set again.
            if (text.StartsWith("Do not endorse"))
            {
                // rendering was acting funny with this phrase
                text = text + ".";
                Bounds = new RectangleF(Bounds.X, Bounds.Y, Bounds.Width + 0.1F, Bounds.Height);
                hOffset = -0.095F;
            }

            RectangleF textBox;
            // For the quarter turns, width and height swap so the block is measured along the text
            // direction. The chosen corner becomes the origin before the rotation by 360 minus
            // (int)Angle degrees.
            switch (Angle)
            {
                case ampROTATION.Angle90:
                    textBox = new RectangleF(Bounds.X, Bounds.Bottom, Bounds.Height, Bounds.Width);
                    break;
                case ampROTATION.Angle180:
                    textBox = new RectangleF(Bounds.Right, Bounds.Bottom, Bounds.Width, Bounds.Height);
                    break;
                case ampROTATION.Angle270:
                    textBox = new RectangleF(Bounds.Right, Bounds.Top, Bounds.Height, Bounds.Width);
                    break;
                default: // Zero degrees
                    textBox = Bounds;
                    break;
            }

            System.Drawing.Drawing2D.GraphicsState save = Graphics.Save();
            Graphics.TranslateTransform(textBox.X - IRDSize.X, textBox.Y - IRDSize.Y); 
            Graphics.RotateTransform(360 - (int)Angle);

            x9Trace.WriteLine("  textBox: " + textBox);

            DirtyPage = true;

            // The block lies in rotated local coordinates, starting at (0,0) after the
            // translation.
            RectangleF block = new RectangleF(0, 0, textBox.Width, textBox.Height);
            string[] lines = text.Split('\n');
            x9Trace.WriteLine("  nrLines: " + lines.Length);

            // Measured over the whole text, newlines included, so the block alignment uses the
            // combined size of all lines.
            SizeF blockSize = MeasureString(text);
            x9Trace.WriteLine("  sz: " + blockSize);

            // A different horizontal offset is used for this single character, depending on
            // whether the box is narrower than 1 inch.
            if (text == "ê")
            {
                if (textBox.Width < 1)
                    hOffset = -0.485F;
                else
                    hOffset = 0.05F;
            }

            // This replaces m_font itself, so later Text calls also use OCR A 12 until a font is
            // set again.
            if (Angle == ampROTATION.Angle90 && text.Contains("[") && text.Contains("]")) // the routing number
            {
                m_font = new Font(OCRAFontName, 12);
            }

            // Centring example: a block 1.0 high with text 0.4 high gives vOffset 0.3.
            switch (verticalAlignment)
            {
                case ampALIGNMENT.Center:
                    vOffset += (float)(block.Height - blockSize.Height) / 2.0F;
                    break;
                case ampALIGNMENT.Far:
                    vOffset += block.Height - blockSize.Height;
                    break;
                case ampALIGNMENT.Near:
                    break;
            }

            // The offset is added to any hOffset already set by the special cases above.
            switch (horizontalAlignment)
            {
                case ampALIGNMENT.Center:
                    hOffset += (float)(block.Width - blockSize.Width) / 2.0F;
                    break;
                case ampALIGNMENT.Far:
                    hOffset += (block.Width - blockSize.Width);
                    break;
                case ampALIGNMENT.Near:
                    break;
            }

            PointF blockPosition = new PointF(hOffset, vOffset);
            x9Trace.WriteLine("  blockPosition: " + blockPosition);

            StringFormat sf = StringFormat.GenericTypographic;
            sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            sf.LineAlignment = StringAlignment.Near;
            sf.Alignment = StringAlignment.Near;

            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                // Blank lines are skipped without advancing the vertical position.
                if ((line == null) || (line.Trim() == ""))
                    continue;
                SizeF lineSize = MeasureString(line);
                x9Trace.WriteLine("  lineSize: " + lineSize);
                StringFormat tSF = StringFormat.GenericTypographic;
                RectangleF rectTxt = new RectangleF(0, 0, 1000, 1000);
                CharacterRange[] characterRanges = {
                    new CharacterRange(0, line.Length)
                };
                tSF.SetMeasurableCharacterRanges(characterRanges);
                // With m_font null no line is drawn; callers must set a font before drawing text.
                if (m_font == null)
                    break;
                // This measured rectangle is only traced; placement uses lineSize.
                RectangleF YRect = Graphics.MeasureCharacterRanges(line, m_font, rectTxt, tSF)[0].GetBounds(Graphics);
                x9Trace.WriteLine("  nnn: " + YRect);
                hOffset = blockPosition.X;
                vOffset = blockPosition.Y;

                switch (relativeAlignment)
                {
                    case ampALIGNMENT.Center:
                        hOffset += (float)(blockSize.Width - lineSize.Width) / 2.0F;
                        break;
                    case ampALIGNMENT.Far:
                        hOffset += (blockSize.Width - lineSize.Width);
                        break;
                    case ampALIGNMENT.Near:
                        break;
                }
                Graphics.DrawString(line, m_font, System.Drawing.Brushes.Black, new PointF(hOffset, vOffset), sf);
                blockPosition.Y += lineSize.Height;
            }
            // Undoes the translation and rotation so later drawing uses unrotated region
            // coordinates.
            Graphics.Restore(save);
            return 0;
        }

        public int Tray
        {
            private get;
            set;
        }
        #endregion

        #region IDisposable Support

        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Only records disposal; repeated calls do nothing. The Bitmap, Graphics and fonts are not
        /// released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        #region Members
        /// <summary>
        /// These counters and the folder are static, so all instances and subclasses share them
        /// until GlobalReset.
        /// </summary>
        protected static int s_ct = 0;
        /// <summary>
        /// Set to 0 by each Open and by GlobalReset.
        /// </summary>
        protected static int s_front_ct = 0;
        /// <summary>
        /// Incremented by every constructor; a value of 1 marks the first bundle, which chooses and
        /// creates the folder.
        /// </summary>
        protected static int s_bundle_ct = 0;
        private static string s_folder = "";

        private ampROTATION m_angle;
        private bool m_disableMargins;
        /// <summary>
        /// Current text font; it is null until SetFont or LoadFont plus SetFont supply one, and
        /// Text draws no lines while it is null.
        /// </summary>
        private Font m_font;
        private RectangleF m_bounds = new RectangleF(0, 0, 0, 0);
        private ampCOMPRESSION m_compression = ampCOMPRESSION.G4TIFF;
        private PointF m_customScale = new PointF(1, 1);
        private int m_dpi = 200;
        private ampDUPLEX m_duplex = ampDUPLEX.LongEdge;
        /// <summary>
        /// Fonts loaded by LoadFont, keyed by the index as text; SetFont(int) reads from it.
        /// </summary>
        private Dictionary<string, Font> m_fontTable = new Dictionary<string, Font>();
        private RectangleF m_inputDimensions = new RectangleF(0, 0, 0, 0);
        private ampPOSITION m_position = ampPOSITION.LowerRight;
        #endregion
    }
}
