/*
 * Wraps one output interface obtained from a printer or file device and forwards document, page,
 * font, image and text calls to it. The constructor opens the interface and applies the form's
 * paper; the calls then go StartDocument, StartPage, drawing, EndPage and finally EndDocument,
 * which closes and resets the interface. Each method first checks for a missing interface and then
 * returns the generic error code or does nothing. Image settings are written onto the shared
 * interface before each draw, so they persist into later calls.
 */
#region using directives

using System;
using System.Drawing;

using MelsaRia.IRDPrint.x9Out;
using MelsaRia.IRDPrint.OutputDevices;

#endregion using directives
namespace MelsaRia.IRDPrint.Formatters
{
    class x9DOC : x9BASE
    {
        private x9Out.x9Out m_x9Out;

        #region Instance Constructors
        //***************************************************************************
        public x9DOC(OutputDevices.x9Device device, x9Form form)
        {
            // Any device that is not an x9Printer is handled as an x9File; both hand back the
            // output interface through GetIF(null).
            if (device is x9Printer)
            {
                x9Printer dev = device as x9Printer;
                m_x9Out = dev.GetIF(null);
            }
            else
            {
                x9File dev = device as x9File;
                m_x9Out = dev.GetIF(null);
            }

            if (m_x9Out != null)
            {
                bool bSuccessful;
                m_x9Out.Open(out bSuccessful);
                // Paper comes from the form's AMP, PCL and GDI settings plus its width and height;
                // the form must be an x9Form_Implementation or the cast throws
                // InvalidCastException.
                x9Form_Implementation form_impl = (x9Form_Implementation)form;
                m_x9Out.SetPaper(form_impl.AMP,
                                 form_impl.PCL,
                                 form_impl.GDI,
                                 form_impl.Width,
                                 form_impl.Height);
            }
        }


        #endregion Instance Constructors


        #region Instance Methods

        //***************************************************************************
        public int EndDocument()
        {
            // Starts as the generic error so a missing interface reports failure instead of
            // success.
            int nRet = (int)x9IRDBase.IRDRETURN.RTN_GENERIC_ERROR;
            if (m_x9Out != null)
            {
                // The returned code comes from EndDocument alone; Close and Reset follow whatever
                // it returned, and the reference is kept, so later calls still reach the reset
                // interface.
                nRet = m_x9Out.EndDocument();
                m_x9Out.Close();
                m_x9Out.Reset();
            }
            return nRet;
        }

        //***************************************************************************
        public int EndPage()
        {
            int nRet = (int)x9IRDBase.IRDRETURN.RTN_GENERIC_ERROR;
            if (m_x9Out != null)
            {
                nRet = m_x9Out.EndPage();
            }
            return nRet;

        }

        //***************************************************************************
        public int Image(string filename, int index,
                         RectangleF inputCrop,
                         ampSCALE scaling, PointF customScale, ampPOSITION position, ampROTATION rotation,
                         int dpi, bool reverseImage, bool watermark)
        {
            int nRet = (int)x9IRDBase.IRDRETURN.RTN_GENERIC_ERROR;
            if (m_x9Out != null)
            {
                m_x9Out.InputDimensions = inputCrop;
                // Either custom mode passes the explicit X and Y factors from customScale; every
                // other mode passes the enum and customScale is ignored.
                if (scaling == ampSCALE.OS_CUSTOM || scaling == ampSCALE.NS_CUSTOM)
                    m_x9Out.SetScale(customScale.X, customScale.Y);
                else
                    m_x9Out.SetScale(scaling);

                // Crop, position, rotation, DPI and the reverse flag stay on the interface after
                // drawing, so they carry into any later output until changed.
                m_x9Out.Position = position;
                m_x9Out.Rotation = rotation;
                m_x9Out.DPI = dpi;
                m_x9Out.ReverseImage = reverseImage;
                nRet = m_x9Out.Image(filename, index, watermark);
            }
            return nRet;
        }

        //***************************************************************************
        public void SetBounds(RectangleF r)
        {
            if (m_x9Out != null)
            {
                m_x9Out.Bounds = r;
            }
        }

        //***************************************************************************
        public void SetFont(int typeface, double fontHeight, double fontPitch,
                            ampFONT_STROKE nStroke, ampFONT_STYLE nStyle,
                            ampFONT_SPACING nSpace, ampFONT_ORIENTATION nOrient,
                            int nFontID, string szSymbolSet, int nUnderline)
        {
            if (m_x9Out != null)
            {
                // Arguments are reordered for the interface: orientation moves ahead of pitch, and
                // spacing ahead of stroke and style.
                m_x9Out.SetFont(typeface, fontHeight, nOrient, fontPitch, nSpace,
                                nStroke, nStyle, szSymbolSet, nUnderline);
            }
        }
        //***************************************************************************
        public int StartDocument(string docName, x9Form form, out UInt32 jobID)
        {
            int nRet = (int)x9IRDBase.IRDRETURN.RTN_GENERIC_ERROR;
            // jobID is zero whenever no job was started, including when the interface is missing.
            jobID = 0;
            if (m_x9Out != null)
            {
                nRet = m_x9Out.StartDocument(docName, out jobID);
                // Paper is reapplied only after a successful start, so a failed start leaves the
                // paper set by the constructor.
                if (nRet == (int)x9IRDBase.IRDRETURN.RTN_OK)
                {
                    x9Form_Implementation form_impl = (x9Form_Implementation)form;
                    m_x9Out.SetPaper(form_impl.AMP,
                                     form_impl.PCL,
                                     form_impl.GDI,
                                     form_impl.Width,
                                     form_impl.Height);
                }
            }
            return nRet;
        }

        //***************************************************************************
        public int StartPage()
        {
            int nRet = (int)x9IRDBase.IRDRETURN.RTN_GENERIC_ERROR;
            if (m_x9Out != null)
            {
                nRet = m_x9Out.StartPage();
            }
            return nRet;
        }

        //***************************************************************************
        public int Text(string text, int cch,
                                    ampALIGNMENT verticalAlignment, ampALIGNMENT horizontalAlignment, ampALIGNMENT relativeAlignment)
        {
            int nRet = (int)x9IRDBase.IRDRETURN.RTN_GENERIC_ERROR;
            if (m_x9Out != null)
            {
                // Every text call moves the cursor to the same fixed position before drawing, so
                // each text is placed from that one spot.
                m_x9Out.SetCursor(6, 7.2);
                // Only the first cch characters are sent; cch must lie between 0 and text.Length
                // or Substring throws ArgumentOutOfRangeException.
                nRet = m_x9Out.Text(text.Substring(0, cch), verticalAlignment, horizontalAlignment, relativeAlignment, 0);
            }
            return nRet;
        }

        #endregion Instance Methods
    }
}
