/*
 * Draws text from a bitmap font file, one glyph image per character, onto PDFsharp graphics. The
 * constructor parses the file into glyphs, and Setup fixes the per-character and per-line steps
 * for a rotation. The caller then places Cursor, and DrawString draws glyphs while advancing by
 * those steps. MeasureString uses the same steps, so it depends on Setup having run.
 */
using PdfSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace MelsaRia.IRDPrint.x9Out
{
	class x9SPF : MelsaRia.IRDPrint.x9Out.x9Font
	{
		#region Variables
		/// <summary>
		/// Glyphs keyed by character code; missing characters draw nothing.
		/// </summary>
		private Dictionary<char, x9Glyph> m_glyphs;
		private PointF m_cursor;
		/// <summary>
		/// Step in inches from Setup: X per character at 0 and 180, Y per character at 90 and 270.
		/// </summary>
		private PointF m_deltas;
		private int m_targetDPI;
		private ampROTATION m_angle;
		private int m_baseLine;
		/// <summary>
		/// Resolution from the font header; glyph pixel sizes divided by it give inches.
		/// </summary>
		private int m_DPI;
		#endregion

		#region Public Methods
		/// <summary>
		/// Reads the whole file from x9Folder.WindowsDirectory. A readable file starts with byte
		/// 27, "(s", a decimal header length and "W", and big-endian 16-bit fields after that fill
		/// m_baseLine and m_DPI. Anything else leaves no glyphs. Any exception, such as a missing
		/// file or a read past the end, is traced and keeps the glyphs parsed so far.
		/// </summary>
		public x9SPF(string filename, int targetDPI)
		{
			try
			{
				m_glyphs = new Dictionary<char, x9Glyph>();
				using (BinaryReader br = new BinaryReader(new FileStream(Path.Combine(x9Folder.WindowsDirectory, filename), FileMode.Open, FileAccess.Read, FileShare.Read)))
				{
					byte[] font = br.ReadBytes((int)br.BaseStream.Length);
					if ((font[0] == (byte)27) && (font[1] == (byte)'(') && (font[2] == (byte)'s'))
					{
						StringBuilder sb = new StringBuilder();
						int i = 3;
						while ((font[i] >= (byte)'0') && (font[i] <= (byte)'9'))
						{
							sb.Append((char)font[i++]);
						}
						if (font[i++] == (byte)'W')
						{
							int headerSize = int.Parse(sb.ToString());
							int val;
							val = (((font[i] << 8) + font[i + 1]));
							val = ((font[i + 4] << 8) + font[i + 23]);
							val = ((font[i + 6] << 8) + font[i + 7]);
							m_baseLine = val;
							val = ((font[i + 8] << 8) + font[i + 9]);
							val = ((font[i + 10] << 8) + font[i + 11]);
							val = ((font[i + 14] << 8) + font[i + 15]);
							val = ((font[i + 16] << 8) + font[i + 17]);
							val = ((font[i + 18] << 8) + font[i + 19]);
							val = ((font[i + 20] << 8) + font[i + 21]);
							val = ((font[i + 26] << 8) + font[i + 25]);
							val = ((font[i + 32] << 8) + font[i + 33]);
							val = ((font[i + 34] << 8) + font[i + 35]);
							val = ((font[i + 36] << 8) + font[i + 37]);
							val = ((font[i + 38] << 8) + font[i + 39]);
							val = ((font[i + 42] << 8) + font[i + 43]);
							val = ((font[i + 44] << 24) + (font[i + 45] << 16) + (font[i + 46] << 8) + font[i + 47]);
							sb = new StringBuilder();
							for (int j = i + 48; font[j] != 0; ++j)
							{
								sb.Append((char)font[j]);
							}

							val = ((font[i + 64] << 8) + font[i + 65]);
							m_DPI = val;
							val = ((font[i + 66] << 8) + font[i + 67]);

							// header
							sb = new StringBuilder();
							for (int j = 68; j < headerSize; ++j)
							{
								sb.Append((char)font[i + j]);
							}

							// glyphs
							int pos = i + headerSize;
							// Each record is byte 27, "*c", a decimal character code and "E", then
							// byte 27, "(s", a decimal length and "W", followed by that many data
							// bytes. For example, "*c65E" then "(s20W" and 20 bytes store a glyph
							// for 'A'. A record that breaks the pattern ends the loop.
							while ((pos < font.Length) && (font[pos] == 27) && (font[pos + 1] == '*') && (font[pos + 2] == 'c'))
							{
								pos += 3;
								sb = new StringBuilder();
								while ((font[pos] >= (byte)'0') && (font[pos] <= (byte)'9'))
								{
									sb.Append((char)font[pos++]);
								}
								int ccode = int.Parse(sb.ToString());
								if ((font[pos] != 'E') || (font[pos + 1] != 27) || (font[pos + 2] != '(') || (font[pos + 3] != 's'))
								{
									break;
								}
								pos += 4;
								sb = new StringBuilder();
								while ((font[pos] >= (byte)'0') && (font[pos] <= (byte)'9'))
								{
									sb.Append((char)font[pos++]);
								}
								int length = int.Parse(sb.ToString());
								if (font[pos++] != 'W')
								{
									break;
								}
								byte[] glyphBytes = new byte[length];
								Array.Copy(font, pos, glyphBytes, 0, length);
								x9Glyph glyph = new x9Glyph(glyphBytes, m_DPI, targetDPI);
								m_glyphs[(char)ccode] = glyph;
								pos += length;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				x9Trace.WriteLine(e);
				x9Trace.WriteLine(e.StackTrace);
			}
			m_angle = ampROTATION.Angle0;
		}

		public System.Drawing.PointF Cursor
		{
			get
			{
				return m_cursor;
			}
			set
			{
				m_cursor = value;
			}
		}

		/// <summary>
		/// Places each glyph from the cursor, offset by its left and top, and sizes it as pixels
		/// over m_DPI: 30 pixels at 300 dpi draw 0.1 inch. Spaces and unknown characters draw
		/// nothing but still advance the cursor.
		/// </summary>
		public void DrawString(PdfSharp.Drawing.XGraphics g, string s)
		{
			for (int i = 0; i < s.Length; ++i)
			{
				char c = s[i];
				if (c != ' ')
				{
					x9Glyph g1;
					if (m_glyphs.TryGetValue(c, out g1))
					{
						WorkImage image = g1.Bitmap;
						bool BRelease = false;
						float left = m_cursor.X;
						float top = m_cursor.Y;

						float width = (float)g1.Width / (float)m_DPI;
						float height = (float)g1.Height / (float)m_DPI;

						switch (m_angle)
						{
							case ampROTATION.Angle0:
								left = left + (float)g1.Left / (float)m_DPI;
								top = top - (float)g1.Top / (float)m_DPI;
								break;
							case ampROTATION.Angle180:
								left = left - ((float)g1.Left + (float)g1.Width) / m_DPI;
								break;
							case ampROTATION.Angle90:
								left = left - (float)g1.Top / (float)m_DPI;
								top = top - ((float)g1.Left + (float)g1.Width) / m_DPI;
								width = (float)g1.Height / (float)m_DPI;
								height = (float)g1.Width / (float)m_DPI;
								break;
							case ampROTATION.Angle270:
								top = top + (float)g1.Left / (float)m_DPI;
								width = (float)g1.Height / (float)m_DPI;
								height = (float)g1.Width / (float)m_DPI;
								break;
						}

						// For turned text the native library rotates the glyph into a new work
						// image, which is freed after drawing. If creation or rotation fails, the
						// unrotated glyph bitmap is drawn instead.
						if (m_angle != ampROTATION.Angle0)
						{
							AMPLIB_IF lib = AMPLIB.Get();
							IntPtr pointer1 = g1.Bitmap.Pointer;
							IntPtr pointer2 = IntPtr.Zero;
							int rc;
							if ((rc = lib.AmpCreateWorkImage(out pointer2, 0, 0)) != 0)
							{
								x9Trace.WriteLine("AmpCreateWorkImage: " + rc);
							}
							else if ((rc = lib.AmpRotateImage(pointer1, pointer2, (int)m_angle)) != 0)
							{
								x9Trace.WriteLine("AmpRotateImage: " + rc);
							}
							else
							{
								image = new WorkImage(pointer2);
								pointer2 = IntPtr.Zero;
								BRelease = true;
							}
							if (pointer2 != IntPtr.Zero)
							{
								lib.AmpFreeImage(pointer2);
								pointer2 = IntPtr.Zero;
							}
						}
						System.Drawing.Image bmp = image.Image;

						if (bmp != null)
						{
							g.DrawImage(bmp.ToXImage(), new PdfSharp.Drawing.XRect(left, top, width, height));
						}

						if (BRelease)
						{
							image.Free();
						}
					}
				}
				if ((m_angle == ampROTATION.Angle0) || (m_angle == ampROTATION.Angle180))
				{
					m_cursor.X += m_deltas.X;
				}
				else
				{
					m_cursor.Y += m_deltas.Y;
				}
			}
		}

		/// <summary>
		/// Character count times the step, spaces included: "ABC" at 10 cpi measures 0.3 inch.
		/// Before Setup the step is 0.
		/// </summary>
		public float MeasureString(PdfSharp.Drawing.XGraphics g, string s)
		{
			if ((m_angle == ampROTATION.Angle0) || (m_angle == ampROTATION.Angle180))
			{
				return Math.Abs(s.Length * m_deltas.X);
			}
			return Math.Abs(s.Length * m_deltas.Y);
		}

		/// <summary>
		/// At angle 0, cpi 10 and lpi 6 give steps of 0.1 and 0.1667. At 180 both are negative, so
		/// text runs leftward. At 90 the character step is -1/cpi on Y, running text up the page.
		/// </summary>
		public void Setup(int dpi, double cpi, double lpi, ampROTATION angle)
		{
			m_angle = angle;
			m_targetDPI = dpi;
			switch (m_angle)
			{
				case ampROTATION.Angle0:
					m_deltas.X = (float)(1.0 / cpi);
					m_deltas.Y = (float)(1.0 / lpi);
					break;
				case ampROTATION.Angle180:
					m_deltas.X = (float)-(1.0 / cpi);
					m_deltas.Y = (float)-(1.0 / lpi);
					break;
				case ampROTATION.Angle90:
					m_deltas.X = (float)(1.0 / lpi);
					m_deltas.Y = (float)-(1.0 / cpi);
					break;
				case ampROTATION.Angle270:
					m_deltas.X = (float)-(1.0 / lpi);
					m_deltas.Y = (float)(1.0 / cpi);
					break;
			}
		}
		#endregion
	}
}
