/*
 * Renders a print job into PDF pages with PDFsharp, writing one document per instance to a path
 * taken from the constructor parameter. Callers set state through properties and setters such as
 * paper, bounds, rotation, scale, fonts and cursor. They then call StartDocument, StartPage,
 * drawing calls such as Image, Rect and Text, EndPage and EndDocument, in that order, because
 * drawing needs the document and the per-page XGraphics those calls create. Page graphics use inch
 * units, so every coordinate and size passed in is in inches. A page with no drawing is dropped at
 * EndPage, and EndDocument writes the file only when at least one page is left.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp;
using PdfSharp.Drawing;
namespace MelsaRia.IRDPrint.x9Out
{
	public class x9PDF : x9Out, IDisposable
	{
		static x9PDF()
		{
			// Off Windows PDFsharp finds no fonts of its own: see x9FontResolver.
			PdfSharp.Fonts.GlobalFontSettings.FallbackFontResolver = new x9FontResolver();
		}

		public x9PDF(string s)
		{
			x9Trace.WriteLine("***** 4 *****");
			x9Trace.WriteLine("** x9PDF -> " + s + " **");

			m_parameters = s;
			s_bundle_ct++;
			m_filename = m_parameters.Substring(7);
			if (s_bundle_ct > 1)
			{
				m_filename = m_filename.Replace(".pdf",  "-" + s_bundle_ct + ".pdf");
			}
			m_semaphoreFile = m_filename + ".SEM";
			m_dirtyPage = false;
			m_fontTable = new Dictionary<string, x9Font>();
			// Paper codes with a named PDFsharp size map to it. The rest map to Undefined, which
			// makes StartPage use the inch width and height given to SetPaper.
			m_pageMap = new Dictionary<ampPAPER, PdfSharp.PageSize>
			{
				{ampPAPER.EXECUTIVE, PdfSharp.PageSize.Executive},
				{ampPAPER.LETTER, PdfSharp.PageSize.Letter},
				{ampPAPER.LEGAL, PdfSharp.PageSize.Legal},
				{ampPAPER.LEDGER, PdfSharp.PageSize.Ledger},
				{ampPAPER.JISEXEC, PdfSharp.PageSize.Folio},
				{ampPAPER.A3, PdfSharp.PageSize.A3},
				{ampPAPER.B4, PdfSharp.PageSize.B4},
				{ampPAPER.A4, PdfSharp.PageSize.A4},
				{ampPAPER.B5, PdfSharp.PageSize.B5},
				{ampPAPER.A5, PdfSharp.PageSize.A5},
				{ampPAPER.ENV10, PdfSharp.PageSize.Undefined},
				{ampPAPER.ENVDL, PdfSharp.PageSize.Undefined},
				{ampPAPER.ENVC5, PdfSharp.PageSize.Undefined},
				{ampPAPER.ENVMONARCH, PdfSharp.PageSize.Undefined},
				{ampPAPER.ENVB5, PdfSharp.PageSize.Undefined},
				{ampPAPER.JAPANPOST, PdfSharp.PageSize.Undefined},
				{ampPAPER.DBLJAPANPOST, PdfSharp.PageSize.Undefined},
				{ampPAPER.CUSTOM, PdfSharp.PageSize.Undefined},
				{ampPAPER.XIP_8_5x13, PdfSharp.PageSize.Undefined},
				{ampPAPER.XIP_8_5x17, PdfSharp.PageSize.Undefined},
				{ampPAPER.XIP_8_5x4_292, PdfSharp.PageSize.Undefined},
				{ampPAPER.XIP_8_5x8_5, PdfSharp.PageSize.Undefined},
				{ampPAPER.XIP_8_5x3_67, PdfSharp.PageSize.Undefined},
				{ampPAPER.XIP_8_5x7_33, PdfSharp.PageSize.Undefined}
			};
			m_pageSize = PdfSharp.PageSize.Letter;
			m_pageWidth = 8.5f;
			m_pageHeight = 11.0f;

			Reset();
		}

		/// <summary>
		/// Restarts the numbering used for output file names, so the next instance writes to the
		/// unsuffixed name.
		/// </summary>
		public static void GlobalReset()
		{
			s_bundle_ct = 0;
		}

		#region Graphics commands
		/// <summary>
		/// Output rectangle in inches: Image takes its canvas from it, and SetCursor builds the
		/// text box from it.
		/// </summary>
		public System.Drawing.RectangleF Bounds
		{
			set
			{
				m_bounds = value;
			}
		}

		public int Close()
		{
			return 0;
		}
		#endregion

		#region Control commands
		public int Comment(string s)
		{
			return 0;
		}

		public ampCOMPRESSION Compression
		{
			set{}
		}

		public int DeleteAllFonts()
		{
			return 0;
		}

		public int DeleteFont(int index)
		{
			return 0;
		}

		public bool DisableMargins
		{
			set{}
		}

		/// <summary>
		/// Stored only; images and fonts are rendered at m_renderDPI, which is fixed at 600.
		/// </summary>
		public int DPI
		{
			set
			{
				m_dpi = value;
			}
		}

		public ampDUPLEX Duplex
		{
			set
			{
				m_duplex = value;
			}
		}

		public int EndIRD()
		{
			x9Trace.WriteLine("x9PDF::EndIRD");
			return 0;
		}

		/// <summary>
		/// Saves only if a page survived EndPage. When enabled, the empty semaphore file is created
		/// after a successful save, so its presence means the PDF is complete. A failure in either
		/// step returns AMP_CREATE_FILE_FAILED instead of throwing.
		/// </summary>
		public int EndDocument()
		{
			int rc = 0;

			if (m_doc.Pages.Count > 0)
			{
				try
				{
					m_doc.Save(m_filename);
					if (m_generateSemaphoreFiles)
					{
						using (FileStream fs = new FileStream(m_semaphoreFile, FileMode.Create, FileAccess.Write, FileShare.None))
						{
							fs.Close();
						}
					}
				}
				catch (Exception)
				{
					rc = (int)AmpError.AMP_CREATE_FILE_FAILED;
				}
			}
			return rc;
		}

		/// <summary>
		/// StartPage adds the page up front, so a page where no Image, Rect or Text call set
		/// m_dirtyPage is removed again here. Call this once per StartPage, because a clean page is
		/// found by taking the last page.
		/// </summary>
		public int EndPage()
		{
			if (!m_dirtyPage)
			{
				m_doc.Pages.RemoveAt(m_doc.PageCount - 1);
			}
			m_dirtyPage = false;
			return 0;
		}

		public string File
		{
			set{}
		}

		public int FirstPage
		{
			set{}
		}

		public bool GenerateSemaphoreFiles
		{
			set
			{
				m_generateSemaphoreFiles = value;
			}
		}

		/// <summary>
		/// Hands the crop, canvas, page, DPI, scaling, position, rotation and invert settings to a
		/// WorkImage, whose Transform yields the bitmap and its output location. Returns GENERAL
		/// only if drawing throws. A failed Transform returns 0 with nothing drawn, while the page
		/// is already marked dirty.
		/// </summary>
		public int Image(string path, int index, bool bVOID)
		{
			WorkImage image = null;
			System.Drawing.Image bmp = null;

			try
			{
				m_dirtyPage = true;
				x9Trace.WriteLine("x9PDF:Image");
				x9Trace.WriteLine("  path: " + path);
				x9Trace.WriteLine("  inp: " + m_inpDimensions);
				x9Trace.WriteLine("  out: " + m_bounds);
				x9Trace.WriteLine("  scaling: " + m_scale + " [" + m_customScale + "]");
				x9Trace.WriteLine("  pos: " + m_position);
				x9Trace.WriteLine("  rot: " + m_angle);
				x9Trace.WriteLine("  reverse: " + m_reverseImage);
				x9Trace.WriteLine("");

				image = new WorkImage(path, index);
				image.InputCrop = new System.Drawing.RectangleF((float)m_inpDimensions.X, (float)m_inpDimensions.Y, (float)m_inpDimensions.Width, (float)m_inpDimensions.Height);
				image.OutputLocation = new System.Drawing.PointF(m_bounds.X, m_bounds.Y);
				image.CanvasSize = new System.Drawing.SizeF(m_bounds.Width, m_bounds.Height);
				image.PrintablePage = new System.Drawing.RectangleF(0.0f, 0.0f, m_pageWidth, m_pageHeight);
				// A zero Bounds width or height makes the whole page the canvas, for example 8.5
				// by 11 inches with the Letter default.
				if ((image.CanvasSize.Width == 0) || (image.CanvasSize.Height == 0))
				{
					image.CanvasSize = new System.Drawing.SizeF(m_pageWidth, m_pageHeight);
				}
				image.DPI = m_renderDPI;
				image.ScaleMethod = m_scale;
				image.CustomScaleValues = new System.Drawing.PointF((float)m_customScale.X, (float)m_customScale.Y);
				image.PositionOnCanvas = m_position;
				image.Rotation = m_angle;
				image.Invert = m_reverseImage;
				if (image.Transform() == (int)AmpError.AMP_SUCCESS)
				{
					bmp = image.Image;

					double ix = image.OutputLocation.X;
					double iy = image.OutputLocation.Y;

					x9Trace.WriteLine("ix: " + ix + ", iy: " + iy);

					try
					{
						// Pixels divided by resolution give inches, matching m_g's units: 1700
						// pixels at 200 dpi draw 8.5 inches wide.
						m_g.DrawImage(bmp.ToXImage(), image.OutputLocation.X, image.OutputLocation.Y, bmp.Width / bmp.HorizontalResolution, bmp.Height / bmp.VerticalResolution);
					}
					catch(Exception e)
					{
						x9Trace.WriteLine(e);
						return (int)x9Result.Code.GENERAL;
					}

					// The VOID mark is the outline of the word traced with a thin black pen,
					// placed relative to the image's output location. Saving and restoring the
					// state keeps the translation from shifting later drawing.
					if (bVOID)
					{
						XGraphicsPath path1 = new XGraphicsPath();
						XStringFormat format = new XStringFormat();
						XPen pen = new XPen(XColors.Black, 0.01);
						path1.AddString(	"VOID",
											new XFontFamily("Arial"),
											XFontStyleEx.Regular,
											(32.0 / 18.0),
											new XPoint(0, 0),
											format);
						XGraphicsState gState =  m_g.Save();

						m_g.TranslateTransform(ix, iy);
						m_g.DrawPath(pen, path1);
						m_g.Restore(gState);
					}
				}
			}
			finally
			{
				if(bmp != null)
				{
					bmp.Dispose();
					bmp = null;
				}
				if(image != null)
				{
					image.Dispose();
					image = null;
				}
			}

			return 0;
		}

		public RectangleF InputDimensions
		{
			set
			{
				x9Trace.WriteLine("x9PDF::InputDimensions - " + value);
				m_inpDimensions = new XRect(value.X, value.Y, value.Width, value.Height);
			}
		}

		public void JobSeparator()
		{
		}

		/// <summary>
		/// Fonts are keyed by the index as text, and loading the same index again replaces the
		/// earlier font. SetFont(int) looks fonts up by the same key.
		/// </summary>
		public int LoadFont(string font, int index)
		{
			m_fontTable[index.ToString()] = new x9SPF(font, m_renderDPI);
			return 0;
		}

		public int Open(out bool hasXIP)
		{
			int rc = 0;
			hasXIP = false;
			x9Trace.WriteLine("x9PDF::Open");
			if (m_parameters.StartsWith("file://"))
			{
				try
				{
					if (System.IO.File.Exists(m_semaphoreFile))
					{
						System.IO.File.Delete(m_semaphoreFile);
					}
					hasXIP = true;
					rc = 1;
				}
				catch (Exception e)
				{
					x9Trace.WriteLine(e);
				}
			}
			return rc;
		}

		public int PageCount
		{
			set{}
		}

		public ampPOSITION Position
		{
			set
			{
				m_position = value;
			}
		}

		/// <summary>
		/// Fills the rectangle with no outline. Type 1 is white. Type 2 is gray from rectPattern:
		/// 25 gives (100 - 25) / 100 = 0.75. Every other type is black.
		/// </summary>
		public void Rect(double x, double y, double w, double h, int rectType, int rectPattern)
		{
			m_dirtyPage = true;
			XSolidBrush brush = XBrushes.Black;
			switch (rectType)
			{
			case 1:
				brush = XBrushes.White;
				break;
			case 2:
				brush = new XSolidBrush(XColor.FromGrayScale((100 - rectPattern)/100.0));
				break;
			case 0:
				break;
			case 3:
				break;
			case 4:
				break;
			case 5:
				break;
			default:
				break;
			}
			m_g.DrawRectangle(brush, new XRect(x, y, w, h));
		}

		/// <summary>
		/// Restores paper, duplex, scaling, DPI, input crop, rotation and the 8 cpi / 8 lpi pitch.
		/// Bounds, position, loaded fonts and the current font are kept.
		/// </summary>
		public void Reset()
		{
			m_pageSize = PdfSharp.PageSize.Letter;
			m_pageWidth = 8.5f;
			m_pageHeight = 11.0f;
			m_duplex = ampDUPLEX.Simplex;
			m_reverseImage = false;
			m_scale = ampSCALE.OS_BEST_FIT;
			m_customScale.X = 1.0;
			m_customScale.Y = 1.0;
			m_generateSemaphoreFiles = false;
			m_dpi = 300;
			m_inpDimensions.X = 0;
			m_inpDimensions.Y = 0;
			m_inpDimensions.Width = 0;
			m_inpDimensions.Height = 0;
			m_angle = ampROTATION.Angle0;
			m_cpi = 8.0;
			m_lpi = 8.0;
		}

		public void ResetFont()
		{
		}

		public bool ReverseImage
		{
			set{}
		}

		public ampROTATION Rotation
		{
			set
			{
				m_angle = value;
			}
		}

		/// <summary>
		/// Reapplies pitch and rotation to the current font, for example after Rotation changes
		/// without a new SetCursor.
		/// </summary>
		public void SendFont()
		{
			if (m_font != null)
			{
				m_font.Setup(m_renderDPI, m_cpi, m_lpi, m_angle);
			}
		}

		/// <summary>
		/// Stores pitch in characters and lines per inch and sets up the font. It then builds the
		/// text box from Bounds, with its origin at the corner where rotated text starts:
		/// bottom-left for 90, bottom-right for 180 and top-right for 270, with width and height
		/// swapped for quarter turns. With no font set the box is not rebuilt, and the cursor
		/// returns to the previous box's origin.
		/// </summary>
		public void SetCursor(double cpi, double lpi)
		{
			x9Trace.WriteLine("x9PDF::SetCursor - " + cpi + ", " + lpi);
			x9Trace.WriteLine("x9PDF::SetCursor - " + m_bounds);
			x9Trace.WriteLine("x9PDF::SetCursor - " + m_angle);

			m_cpi = cpi;
			m_lpi = lpi;
			if (m_font != null)
			{
				m_font.Setup(m_renderDPI, m_cpi, m_lpi, m_angle);
				switch (m_angle)
				{
					case ampROTATION.Angle0:
						m_textBox = new System.Drawing.RectangleF(m_bounds.X, m_bounds.Y, m_bounds.Width, m_bounds.Height);
						break;
					case ampROTATION.Angle180:
						m_textBox = new System.Drawing.RectangleF(m_bounds.Right, m_bounds.Bottom, m_bounds.Width, m_bounds.Height);
						break;
					case ampROTATION.Angle90:
						m_textBox = new System.Drawing.RectangleF(m_bounds.X, m_bounds.Bottom, m_bounds.Height, m_bounds.Width);
						break;
					case ampROTATION.Angle270:
						m_textBox = new System.Drawing.RectangleF(m_bounds.Right, m_bounds.Top, m_bounds.Height, m_bounds.Width);
						break;
				}
			}
			m_cursorPos = m_textBox.Location;
		}

		public void SetFont(int id)
		{
			// If the id is not found, m_font is null, and Text then draws nothing.
			if (!m_fontTable.TryGetValue(id.ToString(), out m_font))
			{
				m_font = null;
			}
		}

		/// <summary>
		/// Only four typeface numbers map to a TrueType font; any other clears m_font, so Text
		/// draws nothing. Of the remaining arguments only height is used.
		/// </summary>
		public void SetFont(int typeface, double height, ampFONT_ORIENTATION orientation, double pitch, ampFONT_SPACING spacing, ampFONT_STROKE stroke, ampFONT_STYLE style, string symbolSet, int underline)
		{
			switch (typeface)
			{
			case(2):
				m_font = new x9TTF("Courier", height, XFontStyleEx.Regular, false);
				break;
			case(4148):
				m_font = new x9TTF("Arial", height, XFontStyleEx.Regular, false);
				break;
			case(16602):
				m_font = new x9TTF("Arial", height, XFontStyleEx.Bold, false);
				break;
			case(31402):
				m_font = new x9TTF("Wingdings", height, XFontStyleEx.Bold, false);
				break;
			default:
				m_font = null;
				break;
			}
		}

		/// <summary>
		/// The indexer throws KeyNotFoundException for a code missing from m_pageMap. w and h are
		/// in inches.
		/// </summary>
		public void SetPaper(ampPAPER amp, pclPAPER pcl, gdiPAPER gdi, float w, float h)
		{
			m_pageSize = m_pageMap[amp];
			m_pageWidth = w;
			m_pageHeight = h;
		}

		public void SetScale(ampSCALE scale)
		{
			m_scale = scale;
			m_customScale = new XPoint(1.0, 1.0);
		}

		/// <summary>
		/// Custom factors such as 0.5, 0.5 go to WorkImage with NS_CUSTOM; the preset overload
		/// resets them to 1, 1.
		/// </summary>
		public void SetScale(float hScale, float vScale)
		{
			m_scale = ampSCALE.NS_CUSTOM;
			m_customScale = new XPoint(hScale, vScale);
		}

		/// <summary>
		/// Adds a page sized by the named PDFsharp size or by the inch width and height. It then
		/// opens an inch-unit XGraphics on it that Image, Rect and Text use until the next
		/// StartPage. If creation throws, the error is only traced and m_g keeps its earlier value.
		/// </summary>
		public int StartPage()
		{
			m_dirtyPage = false;

			m_page = m_doc.AddPage();
			x9Trace.WriteLine("PageSize: " + m_pageSize + ", w: " + m_page.Width.Point + ", h: " + m_page.Height.Point);
			if (m_pageSize == PdfSharp.PageSize.Undefined)
			{
				m_page.Width = XUnit.FromInch(m_pageWidth);
				m_page.Height = XUnit.FromInch(m_pageHeight);
			}
			else
			{
				m_page.Size = m_pageSize;
			}
			x9Trace.WriteLine("PageSize: " + m_pageSize + ", w: " + m_page.Width.Point + ", h: " + m_page.Height.Point);

			try
			{
				m_g = XGraphics.FromPdfPage(m_doc.Pages[m_doc.PageCount - 1], XGraphicsUnit.Inch);
				x9Trace.WriteLine("PageSize: " + m_g.PageSize);
				x9Trace.WriteLine("PageUnit: " + m_g.PageUnit);
			}
			catch(Exception e)
			{
				x9Trace.WriteLine(e);
			}
			return 0;
		}

		public int StartDocument(string documentName, out uint jobID)
		{
			m_doc = new PdfDocument();
			jobID = 0;
			return 0;
		}

		public int StartIRD(int side, string ece, double x, double y, double w, double h)
		{
			x9Trace.WriteLine("x9PDF::StartIRD (side: " + side + ", ece: " + ece + ", x: " + x + ", y: " + y + ", w: " + w + ", h: " + h + ")");
			return 0;
		}

		/// <summary>
		/// Maps an offset in line terms (X along the line, Y down across lines) to page coordinates
		/// from the cursor. At 90 degrees, X moves the point up the page and Y moves it right.
		/// Needs the non-null m_font that Text checks.
		/// </summary>
		private void WriteText(string s, PointF offset)
		{
			PointF p = m_cursorPos;

			switch (m_angle)
			{
				case ampROTATION.Angle0:
					p.X += offset.X;
					p.Y += offset.Y;
					break;
				case ampROTATION.Angle180:
					p.X -= offset.X;
					p.Y -= offset.Y;
					break;
				case ampROTATION.Angle90:
					p.X += offset.Y;
					p.Y -= offset.X;
					break;
				case ampROTATION.Angle270:
					p.X -= offset.Y;
					p.Y += offset.X;
					break;
			}
			x9Trace.WriteLine("CURSOR -> " + p);
			m_font.Cursor = p;
			m_font.DrawString(m_g, s);
		}

		/// <summary>
		/// Splits on newlines, drops carriage returns and measures each line. It then aligns the
		/// block in the text box and each line within the widest line. Example with a font
		/// measuring 0.1 inch per character, "AB\nC" and a 1-inch box: widths are 0.2 and 0.1,
		/// horizontal Center gives dx = (1 - 0.2) / 2 = 0.4, and relative Far moves the second line
		/// a further 0.1.
		/// </summary>
		public int Text(string text, ampALIGNMENT verticalAlignment, ampALIGNMENT horizontalAlignment, ampALIGNMENT relativeAlignment, int startLocation)
		{
			x9Trace.WriteLine("x9PDF::Text: " + text);
			x9Trace.WriteLine("  bounds: " + m_textBox);
			x9Trace.WriteLine("  rotation: " + m_angle);
			if (m_font == null)
				return 0;

			m_dirtyPage = true;
			string[] lines = text.Split(new char[]{'\n'});
			int nrLines = lines.Length;
			double[] w = new double[nrLines];
			System.Drawing.PointF[] pt = new System.Drawing.PointF[nrLines];
			double lineHeight = 0.0;
			double characterWidth = (1.0/m_cpi);
			double widestLine;
			double totalHeight;
			float dx;
			float dy;
			int i;

			x9Trace.WriteLine("  verticalAlignment: " + verticalAlignment);
			x9Trace.WriteLine("  horizontalAlignment: " + horizontalAlignment);
			x9Trace.WriteLine("  relativeAlignment: " + relativeAlignment);
			x9Trace.WriteLine("");

			double lh = (1.0 / m_lpi);
			x9Trace.WriteLine("  characterWidth: " + characterWidth);
			x9Trace.WriteLine("  lineHeight: " + lh);
			x9Trace.WriteLine("");

			widestLine = 0.0;
			for (i = 0; i < nrLines; ++i)
			{
				string s = lines[i];
				s = s.Trim(new char[]{'\r'});

				x9Trace.WriteLine("  \"" + s + "\", " + s.Length);

				float lineWidth = m_font.MeasureString(m_g, s);

				x9Trace.WriteLine("**** " + lineWidth + "****");

				if (lineWidth > widestLine)
				{
					widestLine = lineWidth;
				}
				w[i] = lineWidth;
				pt[i] = new System.Drawing.PointF(0.0f, (float)lineHeight);
				lineHeight += 1.0 / m_lpi;
				lines[i] = s;
			}
			x9Trace.WriteLine("");
			x9Trace.WriteLine("  nrLines: " + nrLines);
			x9Trace.WriteLine("");

			// Height comes from lines per inch: 2 lines at 6 lpi give 0.333 inch.
			totalHeight = nrLines * lh;
			x9Trace.WriteLine("  w: " + widestLine);
			x9Trace.WriteLine("  h: " + totalHeight);
			x9Trace.WriteLine("");

			x9Trace.WriteLine("  tb: " + m_textBox);
			x9Trace.WriteLine("");

			dx = 0.0f;
			dy = 0.0f;
			// Near or any other value leaves the block at the box origin; a block larger than the
			// box gives a negative shift.
			switch (verticalAlignment)
			{
				case ampALIGNMENT.Center:
					dy = (float)((m_textBox.Height - totalHeight) / 2.0);
					break;
				case ampALIGNMENT.Far:
					dy = (float)(m_textBox.Height - totalHeight);
					break;
			}

			switch (horizontalAlignment)
			{
				case ampALIGNMENT.Center:
					dx = (float)((m_textBox.Width - widestLine) / 2.0);
					break;
				case ampALIGNMENT.Far:
					dx = (float)(m_textBox.Width - widestLine);
					break;
			}
			x9Trace.WriteLine("  box adjust [dx: " + dx + ", dy: " + dy + "]");
			x9Trace.WriteLine("");
			for (i = 0; i < nrLines; ++i)
			{
				pt[i].X += dx;
				pt[i].Y += dy;
			}

			for (i = 0; i < nrLines; ++i)
			{
				switch (relativeAlignment)
				{
					case ampALIGNMENT.Center:
						pt[i].X += (float)((widestLine - w[i]) / 2.0);
						break;
					case ampALIGNMENT.Far:
						pt[i].X += (float)(widestLine - w[i]);
						break;
					default:
						break;
				}
			}

			for (i = 0; i < nrLines; ++i)
			{
				x9Trace.WriteLine("  " + i + ":");
				x9Trace.WriteLine("    pos: " + pt[i]);
				// Moves each point down one line so the cursor sits at the bottom of its line; at
				// 6 lpi the first line lands at 1/6 inch.
				pt[i].Y += (float)lh;
				x9Trace.WriteLine("    cur: " + m_cursorPos);
				WriteText(lines[i], pt[i]);
			}
			return 0;
		}

		public int Tray
		{
			set{}
		}
		#endregion

		#region IDisposable Support
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}
		#endregion

		#region Variables
		private int m_renderDPI = 600;
		/// <summary>
		/// Shared by all instances, counting them for file names until GlobalReset.
		/// </summary>
		protected static int s_bundle_ct;
		private string m_filename;
		private string m_semaphoreFile;
		private int m_dpi;
		private ampDUPLEX m_duplex;
		private string m_parameters;
		private PdfDocument m_doc;
		private PdfPage m_page;
		private XGraphics m_g;
		private ampSCALE m_scale;
		private XPoint m_customScale;
		private bool m_reverseImage;
		private System.Drawing.RectangleF m_bounds;
		private ampROTATION m_angle;
		private XRect m_inpDimensions;
		private ampPOSITION m_position;
		private double m_cpi;
		private double m_lpi;
		private bool m_generateSemaphoreFiles;
		private System.Drawing.RectangleF m_textBox;
		private System.Drawing.PointF m_cursorPos;
		private x9Font m_font;
		private Dictionary<string, x9Font> m_fontTable;
		private Dictionary<ampPAPER, PdfSharp.PageSize> m_pageMap;
		private PdfSharp.PageSize m_pageSize;
		private float m_pageWidth;
		private float m_pageHeight;
		/// <summary>
		/// Set by every drawing call and cleared by StartPage and EndPage; it decides whether
		/// EndPage keeps the page.
		/// </summary>
		private bool m_dirtyPage;
		private bool disposedValue;
		#endregion
	}
}
