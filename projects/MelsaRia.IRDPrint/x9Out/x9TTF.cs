/*
 * Draws text with a PdfSharp XFont at a movable cursor. The cursor advances by each string's
 * measured width, so consecutive DrawString calls continue along the same line. Setup stores the
 * target DPI, which DrawString uses to round the text's top to whole pixels, so Setup has to run
 * before drawing.
 */
using System.Drawing;

using PdfSharp.Drawing;

namespace MelsaRia.IRDPrint.x9Out
{
    class x9TTF : x9Font
    {
        XFont m_font;
        bool m_outline;
        PointF m_cursor;
        int m_targetDPI;
        ampROTATION m_angle;
        public x9TTF(string name, double height, XFontStyleEx style, bool outline)
        {
            // The given height is divided by 72 before the font is built; for example, 12 becomes
            // about 0.1667.
            m_font = new XFont(name, height/72, style);
            m_outline = outline;
            m_angle = ampROTATION.Angle0;
        }

        public PointF Cursor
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

        public void DrawString(XGraphics g, string s)
        {
            int nLeft = (int)(m_cursor.X);
            int nDPI = m_targetDPI;

            XSize size = g.MeasureString(s, m_font);
            if (m_outline) //Outline is not supported yet! So don't use it.
            {
                int nTop = (int)(m_cursor.Y);
               {
                    var gp = new System.Drawing.Drawing2D.GraphicsPath();
                    var sf = new StringFormat();

                    var outline = new Pen(Color.Black, 6);
                }
            }
            else
            {
                int nMaxAscent = m_font.FontFamily.GetCellAscent(m_font.Style);
                // The font's cell ascent is scaled by size and DPI relative to its em height, then
                // rounded to whole pixels.
                int nAscent = (int)(m_font.Size * nMaxAscent * nDPI / (m_font.FontFamily.GetEmHeight(m_font.Style) * 72f) + 0.5f);

                // The cursor Y is converted to pixels, the ascent is subtracted, and the result is
                // divided back by the DPI. This draws the text one ascent above the cursor, on a
                // pixel-aligned Y.
                int nTop = ((int)(m_cursor.Y * nDPI + 0.5)) - nAscent;

                g.DrawString(s, m_font, XBrushes.Black, (double)m_cursor.X, (double)nTop / nDPI);
            }
            // The measured width is already in the same units as Cursor.X.
            m_cursor.X += (float)size.Width;
        }

        public float MeasureString(XGraphics g, string s)
        {
            return (float)g.MeasureString(s, m_font).Width;
        }

        /// <summary>
        /// Only dpi and angle are kept; cpi and lpi do not change this font.
        /// </summary>
        public void Setup(int dpi, double cpi, double lpi, ampROTATION angle)
        {
            m_angle = angle;
            m_targetDPI = dpi;
        }
    }
}
