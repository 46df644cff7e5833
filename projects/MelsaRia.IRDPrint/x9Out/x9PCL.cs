using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Microsoft.Win32.SafeHandles;



namespace MelsaRia.IRDPrint.x9Out
{
  public class x9PCL : x9Out , IDisposable
  {
    private string m_parameters;
    private BinaryWriter m_fileStream;
    /// <summary>
    /// 0 for the front of a sheet and 1 for the back; EndPage flips it only in duplex mode and only
    /// after a page that had content.
    /// </summary>
    private int m_side;
    /// <summary>
    /// Paper last written to the stream; Image on the file path and InitMargins both need it to be
    /// non-null.
    /// </summary>
    private PAPER_SELECTION m_curPAPER;
    /// <summary>
    /// Paper requested through the public SetPaper, applied at the next front-side StartPage and
    /// then cleared.
    /// </summary>
    private PAPER_SELECTION m_setPAPER;
    /// <summary>
    /// Margins in inches, used to derive the printable page for images; the top margin is 10/60
    /// inch, about 0.1667.
    /// </summary>
    private float m_leftMargin;
    private float m_topMargin;
    /// <summary>
    /// Maps PCL paper codes to PJL paper names; B4 and B5 map to the JIS names and the B5 envelope
    /// maps to plain B5.
    /// </summary>
    private Dictionary<pclPAPER, string> m_pjlMap;
    private Dictionary<ampCOMPRESSION, COMPRESSION> m_compressionMap;
    /// <summary>
    /// Output area in inches, used by Image, SetCursor and the IPCL header; it is multiplied by 600
    /// or 1200 wherever it becomes a command value.
    /// </summary>
    private RectangleF m_bounds;
    /// <summary>
    /// Characters and lines per inch; their reciprocals give the character cell width and line
    /// height in inches that Text uses.
    /// </summary>
    private double m_cpi;
    private double m_lpi;
    /// <summary>
    /// Set once Text or Image has drawn on the page; EndPage emits a form feed and advances the
    /// side only when it is set.
    /// </summary>
    private Boolean m_dirtyPage;
    private int m_firstPage;
    private int m_nrPages;

    private ampDUPLEX m_duplex;
    /// <summary>
    /// Duplex mode last written to the stream, compared against m_duplex so that the command is
    /// sent only on a change.
    /// </summary>
    private ampDUPLEX m_currentDuplex;
    private bool m_reverseImage;
    private ampSCALE m_scale;
    private PointF m_customScale;
    private int m_tray;
    private ampCOMPRESSION m_compression;
    private int m_dpi;
    private RectangleF m_inpDimensions;
    private ampPOSITION m_position;
    private ampROTATION m_angle;

    /// <summary>
    /// Spooler handle from OpenPrinter; zero when the output goes to a file, and again after Close.
    /// </summary>
    private IntPtr m_hPrinter = IntPtr.Zero;
    private BinaryWriter m_wrtDebug;
    private string m_file;
    /// <summary>
    /// When set, Close creates an empty companion ".SEM" file next to the output file.
    /// </summary>
    private bool m_generateSemaphoreFiles;

    /// <summary>
    /// Font attributes read by SendFont; these are public fields, so they can be set directly as
    /// well as through SetFont.
    /// </summary>
    public double m_fontHeight;
    public int m_fontID;
    public ampFONT_ORIENTATION m_fontOrientation;
    public double m_fontPitch;
    public ampFONT_SPACING m_fontSpacing;
    public ampFONT_STROKE m_fontStroke;
    public ampFONT_STYLE m_fontStyle;
    public string m_fontSymbolSet;
    public int m_fontTypeFace;
    public int m_fontUnderline;

    private PointF m_cursorPos;
    /// <summary>
    /// Text box derived from m_bounds by SetCursor and expressed in the frame of the current
    /// rotation; Text aligns against its width and height.
    /// </summary>
    private RectangleF m_textBox;
    private PointF m_deltas;
    /// <summary>
    /// Forces WriteText to send an absolute position before the next string; set by SetCursor and
    /// by a change of rotation.
    /// </summary>
    private bool m_cursorMoved;
    /// <summary>
    /// Tray last sent; the starting value of -1 ensures the first SetTray sees a change.
    /// </summary>
    private int m_currentTray;
    /// <summary>
    /// Soft-font file paths, keyed by the font ID that later selects them.
    /// </summary>
    private Dictionary<int, FONT> m_softFonts;
    /// <summary>
    /// Gates only the spooler writes; the file and debug writers receive data whatever its value.
    /// </summary>
    private bool m_doWrite = true;


    /// <summary>
    /// Only stores the target string and the defaults; nothing is opened until Open.
    /// </summary>
    public x9PCL( string s )
      : base()
    {
      x9Trace.WriteLine( "[PCL] Begin" );
      
      m_parameters = s;
      // Defaults of 8 cpi and 8 lpi give a 0.125 by 0.125 inch character cell until SetCursor
      // changes them.
      m_cpi = 8;
      m_lpi = 8;
      m_softFonts = new Dictionary<int, FONT>();

      m_dirtyPage = false;

      m_pjlMap = new Dictionary<pclPAPER, string>() 
      { 
        { pclPAPER.EXECUTIVE, "EXECUTIVE" },
        { pclPAPER.LETTER, "LETTER" },
        { pclPAPER.LEGAL, "LEGAL" },
        { pclPAPER.LEDGER, "LEDGER" },
        { pclPAPER.FOLIO, "FOLIO" },
        { pclPAPER.A3, "A3" },
        { pclPAPER.B4, "JISB4" },
        { pclPAPER.A4, "A4" },
        { pclPAPER.B5, "JISB5" },
        { pclPAPER.A5, "A5" },
        { pclPAPER.COM10, "COM10" },
        { pclPAPER.DL, "DL" },
        { pclPAPER.C5, "C5" },
        { pclPAPER.MONARCH, "MONARCH" },
        { pclPAPER.B5ENV, "B5" },
        { pclPAPER.JPOST, "JPOST" },
        { pclPAPER.JPOSTD, "JPOSTD" },
        { pclPAPER.CUSTOM, "CUSTOM" },
      };

      m_leftMargin = 0.25f;
      m_topMargin = (float)(10.0 / 60.0);

      // Each compression setting maps to the PCL raster mode number sent when an image starts and
      // to the method that writes the rows; Image looks up m_compression here, so any value
      // outside these four keys throws KeyNotFoundException.
      m_compressionMap = new Dictionary<ampCOMPRESSION, COMPRESSION>()
      {
        { ampCOMPRESSION.None, new COMPRESSION() { m_pcl = 0, m_fnCompressor = WriteRaw } },
        { ampCOMPRESSION.PackBits, new COMPRESSION() { m_pcl = 2, m_fnCompressor = WritePackBits } },
        { ampCOMPRESSION.DeltaRow, new COMPRESSION() { m_pcl = 3, m_fnCompressor = WriteDeltaRow } },
        { ampCOMPRESSION.Adaptive, new COMPRESSION() { m_pcl = 5, m_fnCompressor = WriteAdaptive } },
      };

      m_hPrinter = IntPtr.Zero;

      m_cursorMoved = false;
      m_side = 0;
      m_curPAPER = null;
      m_currentTray = -1;
      // m_duplex starts as LongEdge while m_currentDuplex starts as NONE, so the first front-side
      // StartPage always writes a duplex command; m_tray 7 against m_currentTray -1 does the same
      // for the tray.
      m_duplex = ampDUPLEX.LongEdge;
      m_currentDuplex = ampDUPLEX.NONE;
      m_tray = 7;
    }

    public RectangleF Bounds { set 
    { 
      x9Trace.WriteLine( "[PCL] Bounds -> " + value );
      m_bounds = value; 
    } }

    /// <summary>
    /// Releases the spooler handle and then the output writers, resetting each one after release so
    /// a second call finds nothing to do; always returns 0.
    /// </summary>
    public int Close()
    {
      x9Trace.WriteLine( "[PCL] Close" );

      if ( m_hPrinter != IntPtr.Zero )
      {
        ClosePrinter( m_hPrinter );
        m_hPrinter = IntPtr.Zero;
      }

      if ( null != m_fileStream )
      {
        m_fileStream.Close();
        m_fileStream = null;
        if ( m_generateSemaphoreFiles )
        {
          using ( FileStream fs = new FileStream( m_parameters.Substring( 7 ) + ".SEM", FileMode.Create, FileAccess.Write, FileShare.None ) )
          {
            fs.Close();
          }
        }
      }

      if ( null != m_wrtDebug )
      {
        m_wrtDebug.Close();
        m_wrtDebug = null;
      }

      return 0;
    }

    /// <summary>
    /// Has an empty body, so none of the DebugComment calls in this class emit anything.
    /// </summary>
    private void DebugComment( string s )
    {
    }

    /// <summary>
    /// Only traces and returns 0; the text passed in is not written to the stream.
    /// </summary>
    public int Comment( string s )
    {
      x9Trace.WriteLine( "[PCL] Comment" );
      SwitchToPCL( "Comment" );
      return 0;
    }

    public ampCOMPRESSION Compression { set 
    { 
      m_compression = value;
    } }

    public int DeleteAllFonts()
    {
      x9Trace.WriteLine( "[PCL] Delete All Fonts" );
      SwitchToPCL( "DeleteAllFonts" );
      return 0;
    }

    /// <summary>
    /// Only traces; no delete command is written and m_softFonts is left unchanged.
    /// </summary>
    public int DeleteFont( int index )
    {
      x9Trace.WriteLine( "[PCL] Delete Font -> " + index );
      return 0;
    }

    /// <summary>
    /// The setter ignores its value.
    /// </summary>
    public Boolean DisableMargins { set { } }

    public int DPI { set 
    { 
      x9Trace.WriteLine( "[PCL] DPI -> " + value );
      m_dpi = value; 
    } }

    /// <summary>
    /// NONE is ignored, so once a duplex mode is set it stays in place until another non-NONE mode
    /// replaces it.
    /// </summary>
    public ampDUPLEX Duplex { set 
    {
      if ( value != ampDUPLEX.NONE )
      {
        m_duplex = value;
        x9Trace.WriteLine( "[PCL] Duplex -> " + value );
      }
    } }

    /// <summary>
    /// Closes the PJL job with the universal exit sequence, an EOJ command and a second exit
    /// sequence, then ends the spooler document if a handle is open.
    /// </summary>
    public int EndDocument()
    {
      x9Trace.WriteLine( "[PCL] End Document" );
      DebugComment( "End Document" );
      Write( "\u001b%-12345X" );
      Write( "@PJL EOJ\n" );
      Write( "\u001b%-12345X" );

      if ( m_hPrinter != IntPtr.Zero )
      {
        EndDocPrinter(m_hPrinter);
      }

      return 0;
    }

    public int EndIRD()
    {
      x9Trace.WriteLine( "x9PCL::EndIRD" );
      return 0;
    }

    /// <summary>
    /// A page with nothing drawn produces no form feed and leaves m_side alone, so blank pages do
    /// not use up a side; EndPagePrinter is still called for any open handle.
    /// </summary>
    public int EndPage()
    {
      if ( m_dirtyPage )
      {
        m_dirtyPage = false;
        EndSheet();
        // Traces the end of a page after every page in simplex mode, and only after the back side
        // in duplex mode.
        if ( ampDUPLEX.NONE == m_duplex || 1 == m_side )
        {
          x9Trace.WriteLine( "[PCL] End Page" );
          DebugComment( "End Page" );
        }
        if ( m_duplex != ampDUPLEX.NONE )
        {
          // Alternates between 0 and 1 so the next StartPage knows whether it begins a new sheet.
          m_side = 1 - m_side;
        }
      }
      if ( m_hPrinter != IntPtr.Zero )
      {
        EndPagePrinter(m_hPrinter);
      }
      return 0;
    }

    public string File { set 
    { 
      m_file = value; 
    } }

    public int FirstPage { set { m_firstPage = value; } }

    public bool GenerateSemaphoreFiles { set { m_generateSemaphoreFiles = value; } }

    /// <summary>
    /// Draws one image inside m_bounds. The file branch needs StartPage to have set m_curPAPER
    /// beforehand, while the spooler branch streams the image file bytes unchanged.
    /// </summary>
    public int Image( string path, int index, Boolean bVOID )
    {
      x9Trace.WriteLine( "[PCL] Image" );

      // X and Y are saved here and written back to m_bounds at the end of the method.
      float x = m_bounds.X;
      float y = m_bounds.Y;

      m_dirtyPage = true;

      x9Trace.WriteLine( "x9PCL:Image" );
      x9Trace.WriteLine( "  path: " + path );

      x9Trace.WriteLine( "  inp: " + m_inpDimensions );
      x9Trace.WriteLine( "  out: " + m_bounds );
      x9Trace.WriteLine( "  scaling: " + m_scale + " [" + m_customScale + "]" );
      x9Trace.WriteLine( "  cm: " + m_compression );
      x9Trace.WriteLine( "  pos: " + m_position );
      x9Trace.WriteLine( "  rot: " + m_angle );
      x9Trace.WriteLine( "  reverse: " + m_reverseImage.ToString() );
      x9Trace.WriteLine( "  toFile: " + (m_fileStream != null).ToString()  );
      x9Trace.WriteLine( "" );

      if ( null != m_fileStream )
      {
        WorkImage workImage = new WorkImage( path, index );
        workImage.InputCrop = m_inpDimensions;
        workImage.OutputLocation = new PointF( m_bounds.X, m_bounds.Y );
        workImage.CanvasSize = new SizeF( m_bounds.Width, m_bounds.Height );
        // The printable page is the paper minus one margin on each side; a paper of 8.5 by 11
        // inches gives 8.0 by about 10.667 inches.
        float pageWidth = m_curPAPER.W - m_leftMargin * 2f;
        float pageHeight = m_curPAPER.H - m_topMargin * 2f;
        workImage.PrintablePage = new RectangleF( m_leftMargin, m_topMargin, pageWidth, pageHeight );
        // A zero width or height in m_bounds makes the image use the whole printable page as its
        // canvas.
        if ( 0 == workImage.CanvasSize.Width || 0 == workImage.CanvasSize.Height )
        {
          workImage.CanvasSize = new SizeF(pageWidth, pageHeight);
        }
        workImage.DPI = m_dpi;
        workImage.ScaleMethod = m_scale;
        workImage.CustomScaleValues = m_customScale;
        workImage.PositionOnCanvas = m_position;
        workImage.Rotation = m_angle;
        workImage.Invert = m_reverseImage;

        // Any nonzero result from Transform skips all output for this image.
        if ( workImage.Transform() == 0 )
        {
          x9Trace.WriteLine( "wi.xDPI: " + workImage.xDPI );
          x9Trace.WriteLine( "wi.yDPI: " + workImage.yDPI );

          // Converts inches to 600-per-inch units: 1.5 inches becomes 900, and Write_Position then
          // subtracts 150 and sends 750.
          Int32 x_ = (Int32)(workImage.OutputLocation.X * 600f);
          Int32 y_ = (Int32)(workImage.OutputLocation.Y * 600f);
          x9Trace.WriteLine( "x: " + x_ + ", y: " + y_ );
          x9Trace.WriteLine( "w: " + workImage.DX + ", h: " + workImage.DY );

          workImage.Dump();

          Write_Position( x_, y_ );
          // The raster resolution comes from the transformed image; after the rows are written,
          // 600 by 600 is restored so that later positions and text use the document units.
          Write_Resolution( workImage.xDPI, workImage.yDPI );
          x9Trace.WriteLine( "compressionMode: " + m_compression );
          // Raster data is started with the mode number, the mapped compressor then writes every
          // row, and Write_EndRaster closes the raster.
          Write_CompressionMode( m_compressionMap[m_compression].m_pcl );
          m_compressionMap[m_compression].m_fnCompressor( workImage );
          Write_EndRaster();
          Write_Resolution( 600, 600 );
        }
      }
      else
      {
        // Spooler path: WriteIPCL(false) writes a settings header only when a handle is open, and
        // the image file follows as one block announced with its byte length.
        WriteIPCL( false );
        using ( FileStream fs = new FileStream( path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )
        {
          WriteIPCL( "\x1b%" + fs.Length + "A" );
          Byte[] ba = new Byte[fs.Length];
          // The whole file is read into one array, so its length must fit in an int.
          fs.Read( ba, 0, (int)fs.Length );
          Write( ba );
        }
      }

      m_bounds.X = x;
      m_bounds.Y = y;

      return 0;
    }

    /// <summary>
    /// Replaces a cpi or lpi of zero or less with 8; m_curPAPER must already be set.
    /// </summary>
    private void InitMargins()
    {
      x9Trace.WriteLine( "[PCL] Init Margins" );
      
      if ( m_cpi <= 0 )
      {
        m_cpi = 8;
      }

      if ( m_lpi <= 0 )
      {
        m_lpi = 8;
      }

      RectangleF paperSize = new RectangleF( 0, 0, m_curPAPER.W, m_curPAPER.H );
    }

    public RectangleF InputDimensions { set 
    { 
      x9Trace.WriteLine( "[PCL] Input Dimensions -> " + value );
      m_inpDimensions = value; 
    } }

    public void JobSeparator()
    {
      x9Trace.WriteLine( "[PCL] Job Separator" );
    }

    /// <summary>
    /// Registers a font file path under an ID without sending anything; SendFont downloads the font
    /// the first time that ID is selected. A repeated index replaces the earlier entry.
    /// </summary>
    public int LoadFont( string font, int index )
    {
      x9Trace.WriteLine( "[PCL] Load Font -> " + font + ", " + index );
      m_softFonts[index] = new FONT( font );
      return 0;
    }

    /// <summary>
    /// Returns 1 when the file is created, 23 when creating it throws, and otherwise OpenPrinter's
    /// result, where nonzero means success. hasXIP is set to true only for a file target.
    /// </summary>
    public int Open( out Boolean hasXIP)
    {
      int result = -1;
      hasXIP = false;

      x9Trace.WriteLine( "[PCL] Open" );

      if ( m_parameters.StartsWith( "file://" ) )
      {
        try
        {
          string fileName = m_parameters.Substring( 7 );
          string semName = fileName + ".SEM";
          // FileMode.Create truncates any existing file, and FileShare.None keeps other openers
          // out until Close.
          m_fileStream = new BinaryWriter( new FileStream( fileName, FileMode.Create, FileAccess.Write, FileShare.None) );
          // Removes a stale semaphore file so that one only ever appears after a completed Close.
          if ( System.IO.File.Exists( semName ) )
          {
            System.IO.File.Delete( semName );
          }
          hasXIP = true;
          result = 1;     
        }
        catch ( Exception ex )
        {
          x9Trace.WriteLine( ex );
          result = 23;
          x9Trace.WriteLine( ex );
        }
      }
      else
      {
        PRINTER_DEFAULTS pd = new PRINTER_DEFAULTS();

        pd.pDatatype = IntPtr.Zero;
        pd.DesiredAccess = 0x000F000C; // PRINTER_ALL_ACCESS
        pd.pDevMode = IntPtr.Zero;

        result = OpenPrinter( m_parameters, out m_hPrinter, ref pd );

        // On access denied the open is retried with use-only rights.
        if ( 0 == result && Marshal.GetLastWin32Error() == 5 ) // ERROR_ACCESS_DENIED
        {
          pd.DesiredAccess = 0x00000008; // PRINTER_ACCESS_USE
          result = OpenPrinter( m_parameters, out m_hPrinter, ref pd );
        }
      }

      return result;
    }

    public int PageCount { set { m_nrPages = value; } }

    public ampPOSITION Position { set { 
    x9Trace.WriteLine( "[PCL] Position -> " + value );
    m_position = value; } }

    /// <summary>
    /// Coordinates and sizes are in inches multiplied by 600. For w 1, h 0.5 and type 0 the command
    /// is ESC*c600a300b0P, a solid fill; types 2 and 3 send rectPattern as the pattern ID first,
    /// and types outside 0 to 3 only set the size and fill nothing.
    /// </summary>
    public void Rect( double x, double y, double w, double h, int rectType, int rectPattern )
    {
      x9Trace.WriteLine( "[PCL] Rect" );

      Write_Position( (int)(x * 600), (int)(y * 600) );

      StringBuilder sb = new StringBuilder();
      sb.Append( "\x1b*c" + (int)(w * 600) + "a" + (int)(h * 600) );
      if ( rectType >= 0 && rectType <= 3 )
      {
        sb.Append( "b" );
        if ( rectType >= 2 )
        {
          sb.Append( "" + rectPattern + "g" + rectType + "P" );
        }
        else
        {
          sb.Append( "" + rectType + "P" );
        }
      }
      else
      {
        sb.Append( "B" );
      }


      Write( sb.ToString() );
    }

    public void Reset()
    {
    }

    /// <summary>
    /// Only traces; the stored font attributes are kept.
    /// </summary>
    public void ResetFont()
    {
      x9Trace.WriteLine( "[PCL] Reset Font" );

    }

    public bool ReverseImage { set 
    { 
      x9Trace.WriteLine( "[PCL] Reverse Image -> " + value );
      m_reverseImage = value; 
    } }

    /// <summary>
    /// Marks the cursor as moved only when the angle actually changes, so the next WriteText sends
    /// position and direction again.
    /// </summary>
    public ampROTATION Rotation { set 
    { 
      x9Trace.WriteLine( "[PCL] Rotation -> " + value );
      if ( m_angle != value )
      {
        m_angle = value;
        m_cursorMoved = true;
      }
    } }

    /// <summary>
    /// Selects the current font. A non-negative m_fontID selects a soft font by ID; otherwise the
    /// attributes stored by the nine-argument SetFont are sent, since that overload sets m_fontID
    /// to -1.
    /// </summary>
    public void SendFont()
    {
      x9Trace.WriteLine( "[PCL] Send Font" );

      if ( m_fontID >= 0 )
      {
        // Each soft font is downloaded once: the ID is assigned, the file bytes are sent, and
        // ESC*c5F makes the font permanent so a printer reset does not remove it. Any exception is
        // swallowed and the ID is selected anyway.
        if ( m_softFonts.ContainsKey( m_fontID ) && !m_softFonts[m_fontID].Downloaded )
        {
          try
          {
            string fontPath = m_softFonts[m_fontID].Name;
            using ( FileStream fs = new FileStream( fontPath, FileMode.Open, FileAccess.Read, FileShare.Read ) )
            {
              FileInfo fi = new FileInfo( fontPath );
              Byte[] pcf = new Byte[fi.Length];
              fs.Read( pcf, 0, (int)fi.Length );
              Write( "\x1b*c" + m_fontID + "D" );
              Write( pcf );
              Write( "\x1b*c5F" );
            }
            m_softFonts[m_fontID].Downloaded = true;
          }
          catch ( Exception )
          {
          }
        }
        Write( "\x1b(" + m_fontID + "X" );
      }
      else
      {
        // m_fontSymbolSet must be non-null at this point; an empty string sends no symbol set.
        if ( m_fontSymbolSet.Length > 0 )
        { 
          Write( "\x1b(" + m_fontSymbolSet ); 
        }

        if ( m_fontUnderline > 0 )
        {
          Write( "\x1b&d0D" );
        }
        else
        {
          Write( "\x1b&d@" );
        }

        // Typefaces 1 to 5 are translated to PCL typeface numbers 0, 3, 4, 5 and 6; other positive
        // values pass through unchanged, and 0 or less sends nothing.
        if ( m_fontTypeFace > 0 )
        {
          switch ( m_fontTypeFace )
          {
            case 1:
              Write( "\x1b(s0T" ); 
              break;

            case 2:
              Write( "\x1b(s3T" ); 
              break;

            case 3:
              Write( "\x1b(s4T" ); 
              break;

            case 4:
              Write( "\x1b(s5T" );
              break;

            case 5:
              Write( "\x1b(s6T" ); 
              break;

            default:
              Write( "\x1b(s" + m_fontTypeFace + "T" ); 
              break;
          }
        }

        if ( m_fontHeight > 0 )
        {
          // Height and pitch are sent with two decimals, so a height of 12 is sent as 12.00V.
          Write( "\x1b(s" + m_fontHeight.ToString( "###0.00" ) + "V" ); 
        }

        if ( m_fontPitch > 0 )
        {
          Write( "\x1b(s" + m_fontPitch.ToString( "###0.00" ) + "H" ); 
        }

        // A stroke value other than the three listed sends no weight command; spacing and
        // orientation below follow the same rule.
        switch ( m_fontStroke )
        {
          case ampFONT_STROKE.Light: Write( "\x1b(s-3B" ); break;
          case ampFONT_STROKE.Medium: Write( "\x1b(s0B" ); break;
          case ampFONT_STROKE.Dark: Write( "\x1b(s3B" ); break;
        }

        if ( m_fontStyle >= 0 )
        {
          switch ( m_fontStyle )
          {
            case ampFONT_STYLE.Upright: Write( "\x1b(s0S" ); break;
            case ampFONT_STYLE.Italic: Write( "\x1b(s1S" ); break;
            default: Write( "\x1b(s" + m_fontStyle + "S" ); break;
          }
        }

        switch ( m_fontSpacing )
        {
          case ampFONT_SPACING.Fixed: Write( "\x1b(s0P" ); break;
          case ampFONT_SPACING.Proportional:Write( "\x1b(s1P" ); break;
        }

        switch ( m_fontOrientation )
        {
          case ampFONT_ORIENTATION.Portrait: Write( "\x1b&l0O" ); break;
          case ampFONT_ORIENTATION.Landscape: Write( "\x1b&l1O" ); break;
        }
      }
    }

    /// <summary>
    /// Sets the text box and step sizes for the current rotation, so Rotation must be set before
    /// SetCursor; the cursor is then moved to the box origin.
    /// </summary>
    public void SetCursor( double cpi, double lpi )
    {
      x9Trace.WriteLine( "[PCL] Set Cursor -> " + cpi + ", " + lpi );

      SwitchToPCL( "SetCursor" );
      m_cpi = cpi;
      m_lpi = lpi;

      switch ( m_angle )
      {
        case ampROTATION.Angle0:
        {
          m_textBox = new RectangleF( m_bounds.X, m_bounds.Y, m_bounds.Width, m_bounds.Height );
          m_deltas.X = 1.0f / (float)m_cpi;
          m_deltas.Y = 1.0f / (float)m_lpi;
          break;
        }

        case ampROTATION.Angle180:
        {
          // At Angle180 the origin is the bottom-right corner and both steps are negative.
          m_textBox = new RectangleF( m_bounds.Right, m_bounds.Bottom, m_bounds.Width, m_bounds.Height );
          m_deltas.X = -1f / (float)m_cpi;
          m_deltas.Y = -1f / (float)m_lpi;
          break;
        }

        case ampROTATION.Angle90:
        {
          // At Angle90 the origin is the bottom-left corner and the width and height are swapped,
          // because lines of text now run vertically.
          m_textBox = new RectangleF( m_bounds.X, m_bounds.Bottom, m_bounds.Height, m_bounds.Width );
          m_deltas.X = 1.0f / (float)m_lpi;
          m_deltas.Y = -1.0f / (float)m_cpi;
          break;
        }

        case ampROTATION.Angle270:
        {
          m_textBox = new RectangleF( m_bounds.Right, m_bounds.Top, m_bounds.Height, m_bounds.Width );
          m_deltas.X = -1.0f / (float)m_lpi;
          m_deltas.Y = 1.0f / (float)m_cpi;
          break;
        }
      }

      m_cursorPos = m_textBox.Location;
      m_cursorMoved = true;
    }

    public void SetFont( int id )
    {
      x9Trace.WriteLine( "[PCL] Set Font -> " + id );

      m_fontID = id;
    }

    /// <summary>
    /// Stores the attributes and sets m_fontID to -1, so SendFont uses these attributes instead of
    /// a soft font.
    /// </summary>
    public void SetFont( int typeface, double height, ampFONT_ORIENTATION orientation, double pitch, ampFONT_SPACING spacing, ampFONT_STROKE stroke, ampFONT_STYLE style, string symbolSet, int underline )
    {
      x9Trace.WriteLine( "[PCL] Set Font -> " + typeface );

      m_fontTypeFace = typeface;
      m_fontHeight = height;
      m_fontOrientation = orientation;
      m_fontPitch = pitch;
      m_fontSpacing = spacing;
      m_fontStroke = stroke;
      m_fontStyle = style;
      m_fontSymbolSet = symbolSet;
      m_fontUnderline = underline;
      m_fontID = -1;
    }

    private void SetDirection()
    {
    }

    private void SetOutputBin()
    {
    }

    /// <summary>
    /// Applies the pending paper only when its PCL size differs from the current one, so repeated
    /// requests for the same size send nothing; a CUSTOM size also sends its dimensions. The
    /// pending request is cleared in every case.
    /// </summary>
    private void SetPaper()
    {
      if ( m_curPAPER != null )
      {
        m_curPAPER.Dump( "curPAPER" );
      }
      if ( m_setPAPER != null )
      {
        m_setPAPER.Dump( "setPAPER" );
      }

      if ( null != m_setPAPER )
      {
        if ( m_curPAPER == null || m_setPAPER.PCL != m_curPAPER.PCL )
        {
          m_curPAPER = m_setPAPER;
          Write_Paper();
          if ( m_curPAPER.PCL == pclPAPER.CUSTOM )
          {
            Write_CustomPaper();
          }
        }
        m_setPAPER = null;
      }
    }

    /// <summary>
    /// Only queues the request; it reaches the stream at the next StartPage on a front side.
    /// </summary>
    public void SetPaper( ampPAPER amp, pclPAPER pcl, gdiPAPER gdi, float w, float h )
    {
      x9Trace.WriteLine( "[PCL] Set Paper" );

      m_setPAPER = new PAPER_SELECTION() 
      {
        AMP = amp,
        PCL = pcl,
        GDI = gdi,
        W = w,
        H = h
      };

      x9Trace.WriteLine( "  paper: " + pcl );
      x9Trace.WriteLine( "  w: " + w );
      x9Trace.WriteLine( "  h: " + h );
    }

    private void SetPrintDirection( int angleOfRotation )
    {
      SwitchToPCL( "SetPrintDirection" );
    }

    public void SetScale( ampSCALE scale )
    {
      x9Trace.WriteLine( "[PCL] Set Scale -> " + scale );
      m_scale = scale;
      m_customScale = new PointF(1f, 1f);
    }

    public void SetScale( float hScale, float vScale )
    {
      x9Trace.WriteLine( "[PCL] Set Scale -> " + hScale + ", " + vScale );
      m_scale = ampSCALE.NS_CUSTOM;
      m_customScale = new PointF( hScale, vScale );
    }

    /// <summary>
    /// Writes the duplex command only when the mode differs from the one last sent.
    /// </summary>
    private void SetDuplex()
    {
      if ( m_duplex != m_currentDuplex )
      {
        m_currentDuplex = m_duplex;
        Write_Duplex();
      }
    }

    /// <summary>
    /// m_currentTray is updated even when no spooler handle is open, so file output never receives
    /// a tray command; on a spooler the command travels inside a WriteIPCL header.
    /// </summary>
    public void SetTray()
    {
      if ( m_tray != m_currentTray )
      {
        m_currentTray = m_tray;

        if ( m_hPrinter != IntPtr.Zero )
        {
          WriteIPCL( "\u001b&" + m_currentTray + "T" );
        }
      }
    }

    /// <summary>
    /// Sets the top margin to 0 and homes the cursor; Write_Position(0, 0) subtracts 150 and so
    /// sends ESC*p0x0y-150x0Y.
    /// </summary>
    private void BeginSheet()
    {
      x9Trace.WriteLine( "[PCL] Begin Side" );
      DebugComment( "Begin Side" );

      Write_TopMargin( 0 );
      Write_Position( 0, 0 );
    }

    private void EndSheet()
    {
      x9Trace.WriteLine( "[PCL] End Side" );
      DebugComment( "End Side" );

      // The form feed ejects the current side.
      Write( "\x0c" );
    }

    /// <summary>
    /// Returns PRINTFAIL when the spooler refuses the page. Otherwise it begins a side, and only
    /// the front of a sheet (m_side 0) may change paper, tray and duplex; m_dirtyPage is cleared so
    /// EndPage can tell whether anything was drawn.
    /// </summary>
    public int StartPage()
    {
      if ( (IntPtr.Zero != m_hPrinter) && (0 == StartPagePrinter( m_hPrinter )) )
      {
        return (int)ampERR.PRINTFAIL;
      }

      if ( 0 == m_side )
      {
        x9Trace.WriteLine( "[PCL] Start Page" );

        DebugComment( "Start Page" );

        SetPaper();
        SetTray();
        SetDuplex();
      }

      BeginSheet();

      m_dirtyPage = false;
      return 0;
    }

    private void Write_Comment( string s )
    {
      Write( "\x1b%1BCO\"" + s + "\";\x1b%1A" );
    }

    private void Write_CompressionMode( int cm )
    {
      // Starts raster graphics at the current cursor position (1A) and sets the compression
      // method.
      Write( "\x1b*r1A\x1b*b" + cm + "M" );
    }

    private void Write_Copies()
    {
      Write( "\x1b&l1X" );
    }

    private void Write_CustomPaper()
    {
      // Converts the paper size with (inches * 720 + 600) / 1200, truncated; a width of 8.5 gives
      // (6120 + 600) / 1200 = 5.6, which is sent as 5.
      Write( "\x1b*c" + (int)(((m_curPAPER.W * 720f) + 600) / 1200f) + "x" + (int)(((m_curPAPER.H * 720f) + 600) / 1200f) + "Y" );
    }

    private void Write_Duplex()
    {
      // Sends the numeric value of the duplex enum as the PCL duplex parameter.
      Write( "\x1b&l" + (int)m_currentDuplex + "S" );
    }

    private void Write_EndRaster()
    {
      Write( "\x1b*rC" );
    }

    private void Write_HMI( int hmi )
    {
      Write( "\x1b&k" + hmi + "H" );
    }

    private void Write_LeftMargin( int lm )
    {
      Write( "\x1b&a" + lm + "L" );
    }

    private void Write_Orientation()
    {
      Write( "\x1b&l0O" );
    }

    private void Write_Paper()
    {
      Write( "\x1b&l" + (int)m_curPAPER.PCL + "A" );
    }

    /// <summary>
    /// Positions are in 600-per-inch units after x is moved left by 150 units, which is 0.25 inch.
    /// With both values non-negative the position is absolute; otherwise the cursor is homed first
    /// and the values follow, and PCL reads a signed value as a relative move, so x = 100 sends
    /// 0x0y-50x, 50 units left of the origin.
    /// </summary>
    private void Write_Position( int x, int y )
    {
      x -= 150;
      if ( x >= 0 && y >= 0 )
      {
        Write( "\x1b*p" + x + "x" + y + "Y" );
      }
      else
      {
        Write( "\x1b*p0x0y" + x + "x" + y + "Y" );
      }
    }

    private void Write_PresentationMode()
    {
      Write( "\x1b*r0F" );
    }

    private void Write_Reset()
    {
      Write( "\u001bE" );
    }

    private void Write_Resolution( int x, int y )
    {
      // Sets the raster resolution (ESC*t#R) and the unit of measure (ESC&u#D) together.
      Write( "\x1b*t" + x + "R\x1b&u" + y + "D" );
    }

    private void Write_Rotation( int angle )
    {
      Write( "\x1b&a" + angle + "P" );
    }

    private void Write_StartRow( int i )
    {
      // Announces the byte count of the next raster data block; exactly that many bytes must
      // follow.
      Write( "\x1b*b" + i + "W" );
    }

    private void Write_TopMargin( int tm )
    {
      Write( "\x1b&l" + tm + "E" );
    }

    private void Write_UEL()
    {
      Write( "\x1b%-12345X" );
    }

    private void Write_VMI( int vmi )
    {
      Write( "\x1b&l" + vmi + "C" );
    }

    /// <summary>
    /// Must follow Open. On a spooler it starts a RAW document and returns PRINTFAIL if the job ID
    /// is 0; it then writes the PJL job header, enters PCL, resets the printer, and fixes the
    /// resolution, presentation mode, portrait orientation and a single copy.
    /// </summary>
    public int StartDocument( string documentName, out uint jobID )
    {
      x9Trace.WriteLine( "[PCL] Start Document - " + documentName);

      jobID = 0;

      if ( m_hPrinter != IntPtr.Zero )
      {
        DOC_INFO_1A di = new DOC_INFO_1A();

        di.pDocName = documentName;
        di.pDataType = "RAW";

        jobID = StartDocPrinter( m_hPrinter, 1, ref di );

        if ( 0 == jobID )
        {
          return (int)ampERR.PRINTFAIL;
        }
      }

      Write_UEL();

      Write( "@PJL JOB DISPLAY=\"IRD Print\"\n" );
      Write( "@PJL SET RESOLUTION=600\n" );
      Write( "@PJL ENTER LANGUAGE=PCL\n" );

      Write_Reset();
      Write_Resolution( 600, 600 );
      Write_PresentationMode();
      Write_Orientation();
      Write_Copies();

      return 0;
    }

    /// <summary>
    /// Only traces its arguments and returns 0.
    /// </summary>
    public int StartIRD( int side, String ece, Double x, Double y, Double w, Double h )
    {
      x9Trace.WriteLine( "x9PCL::StartIRD (side: " + side + ", ece: " + ece + ", x: " + x + ", y: " + y + ", w: " + w + ", h: " + h + ")" );

      return 0;
    }

    private void SwitchToPCL( string fn )
    {
    }

    /// <summary>
    /// Repositions only when the cursor was marked as moved or an offset is given. Offsets are in
    /// text space and are turned into page space for the rotation: at Angle90 an offset of (0.5,
    /// 0.2) moves the point 0.2 right and 0.5 up.
    /// </summary>
    private void WriteText( string s, PointF offset )
    {
      bool rotated = false;
      if ( m_cursorMoved || offset.X != 0 || offset.Y != 0 )
      {
        PointF l = m_cursorPos;
        switch ( m_angle )
        {
          case ampROTATION.Angle0:
            l.X += offset.X;
            l.Y += offset.Y;
            break;

          case ampROTATION.Angle180:
            l.X -= offset.X;
            l.Y -= offset.Y;
            break;

          case ampROTATION.Angle90:
            l.X += offset.Y;
            l.Y -= offset.X;
            break;

          case ampROTATION.Angle270:
            l.X -= offset.Y;
            l.Y += offset.X;
            break;
        }
        // Adding 0.5 rounds to the nearest unit: 1.2345 inch gives 740.7, which is sent as 741.
        int x = (int)((l.X * 600) + 0.5);
        int y = (int)((l.Y * 600) + 0.5);

        Write_Position( x, y );
        // The print direction is set only for this string and reset to 0 after it, so other output
        // stays unrotated.
        if ( m_angle != ampROTATION.Angle0 )
        {
          Write_Rotation( (int)m_angle );
          rotated = true;
        }
        m_cursorMoved = false;
      }
      Write( s );
      if ( rotated )
      {
        Write_Rotation( 0 );
      }
    }

    /// <summary>
    /// Lays out multi-line text as a fixed-pitch block inside m_textBox. Lines are split on newline
    /// with carriage returns trimmed, the block is placed by the vertical and horizontal
    /// alignments, relativeAlignment aligns each line inside the block, and every line is written
    /// through WriteText.
    /// </summary>
    public int Text( string text, ampALIGNMENT verticalAlignment, ampALIGNMENT horizontalAlignment, ampALIGNMENT relativeAlignment, int startLocation )
    {
      x9Trace.WriteLine( "[PCL] Text" );

      m_dirtyPage = true;

      string[] split = text.Split( new char[] { '\n' } );
      Int32 lines = split.Length;
      Double[] lineLengths = new Double[lines];
      PointF[] relPos = new PointF[lines];
      Double totalHeight = 0.0;
      Int32 maxLength = 0;
      Double charWidth = 1.0 / m_cpi;
      Double lineHeight = 1.0 / m_lpi;

      for ( Int32 i = 0; i < lines; i++ )
      {
        String s = split[i];
        s = s.Trim( new char[] { '\r' } );
        x9Trace.WriteLine( "  \"" + s + "\", " + s.Length );
        lineLengths[i] = s.Length;

        relPos[i] = new PointF( 0.0f, (float)totalHeight );
        maxLength = Math.Max( maxLength, s.Length );

        totalHeight += 1.0 / m_lpi;

        split[i] = s;
      }

      // Worked example at 10 cpi and 6 lpi for "AB\nABCD" in a box 4 inches wide: the block is 0.4
      // by about 0.333 inch, horizontal Center gives an xOffset of 1.8, and relative Far moves the
      // first line a further 0.2, to 2.0.
      Double rectWidth = (Double)maxLength * charWidth;
      Double rectHeight = (Double)lines * lineHeight;
      float xOffset = 0f;
      float yOffset = 0f;

      // Values other than Center and Far leave the offset at 0; a block larger than the box gives
      // a negative offset.
      switch ( verticalAlignment )
      {
        case ampALIGNMENT.Center: 
        {
          yOffset = (float)((m_textBox.Height - rectHeight) / 2);
          break;
        }
        case ampALIGNMENT.Far: 
        {
          yOffset = (float)((m_textBox.Height - rectHeight));
          break;
        }
      }

      switch ( horizontalAlignment )
      {
        case ampALIGNMENT.Center: 
        {
          xOffset = (float)((m_textBox.Width - rectWidth) / 2);
          break;
        }
        case ampALIGNMENT.Far: 
        {
          xOffset = (float)((m_textBox.Width - rectWidth));
          break;
        }
      }

      for ( Int32 i = 0; i < lines; i++ )
      {
        relPos[i].X += xOffset;
        relPos[i].Y += yOffset;
      }

      for ( Int32 i = 0; i < lines; i++ )
      {
        xOffset = 0;
        switch ( relativeAlignment )
        {
          case ampALIGNMENT.Center: 
          {
            relPos[i].X += (float)(((rectWidth - (lineLengths[i] * charWidth))) / 2);
            break;
          }
          case ampALIGNMENT.Far:
          {
            relPos[i].X += (float)((rectWidth - (lineLengths[i] * charWidth)));
            break;
          }
        }
      }

      for ( Int32 i = 0; i < lines; i++ )
      {
        // Each line is moved down by one line height, so the first line sits one line below the
        // block top; PCL prints text with the cursor on the baseline.
        relPos[i].Y += (float)(lineHeight);
        WriteText( split[i], relPos[i] );
      }

      return 0;
    }

    public int Tray { set 
    { 
      x9Trace.WriteLine( "[PCL] Tray -> " + value );
      m_tray = value; 
    } }

    /// <summary>
    /// Copies the first cb bytes to each open sink: to the spooler through an unmanaged buffer that
    /// is freed right afterwards, then to the output file, then to the debug writer. Returns true
    /// whatever WritePrinter reports.
    /// </summary>
    private bool Write( byte[] b, int cb )
    {
      if ( m_hPrinter != IntPtr.Zero )
      {
        uint cb2;
        IntPtr ptr = Marshal.AllocHGlobal( cb );
        Marshal.Copy( b, 0, ptr, cb );
        if ( m_doWrite )
        {
          WritePrinter( m_hPrinter, ptr, (uint)cb, out cb2 );
        }
        Marshal.FreeHGlobal( ptr );
      }

      if ( null != m_fileStream )
      {
        m_fileStream.Write( b, 0, cb );
      }

      if ( null != m_wrtDebug )
      {
        m_wrtDebug.Write( b, 0, cb );
      }

      return true;
    }

    private bool Write( byte[] b )
    {
      return Write( b, b.Length );
    }

    /// <summary>
    /// With a spooler handle open, the character goes through the string overload, which feeds
    /// every sink.
    /// </summary>
    private bool Write( char c )
    {
      if ( m_hPrinter != IntPtr.Zero )
      {
        return Write( new string( c, 1 ) );
      }

      if ( null != m_fileStream )
      {
        m_fileStream.Write( c );
      }

      if ( null != m_wrtDebug )
      {
        m_wrtDebug.Write( c );
      }

      return true;
    }

    /// <summary>
    /// The spooler receives the string converted to ANSI, with s.Length as the count, while the
    /// file and debug writers receive the low 8 bits of each char; the escape sequences in this
    /// class are ASCII, so both paths carry the same bytes for them. An empty string writes
    /// nothing. Returns WritePrinter's result when the spooler was written, and true otherwise.
    /// </summary>
    private bool Write( string s )
    {
      bool result = true;

      if ( s.Length > 0 )
      {
        if (m_hPrinter != IntPtr.Zero)
        {
          uint writtenCount;
          IntPtr ptr = Marshal.StringToCoTaskMemAnsi(s);
          if ( m_doWrite )
          {
            result = WritePrinter(m_hPrinter, ptr, (uint)s.Length, out writtenCount);
          }
          Marshal.FreeCoTaskMem(ptr);
        }

        if ( null != m_fileStream )
        {
          foreach ( char c in s )
          {
            m_fileStream.Write( (byte)c );
          }
        }

        if ( null != m_wrtDebug )
        {
          foreach ( char c in s )
          {
            m_wrtDebug.Write( (byte)c );
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Compares byte by byte; arrays of different lengths are unequal.
    /// </summary>
    private Boolean AreEqual( Byte[] l, Byte[] r )
    {
      if ( l.Length != r.Length )
      {
        return false;
      }

      for ( int i = 0; i < l.Length; i++ )
      {
        if ( ( l[i] != r[i] ) )
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Encodes the image with PCL adaptive compression. Each row becomes a 3-byte header (row type,
    /// then a big-endian 16-bit count) followed by its data, and many such entries share one raster
    /// transfer block of at most 32767 bytes. Runs of all-zero rows and of rows identical to the
    /// previous row are stored only as counts; other rows use whichever of delta row and PackBits
    /// is shorter.
    /// </summary>
    private void WriteAdaptive( WorkImage workImage )
    {
      const int SELECT_ADAPTIVE_MODE = 0;
      const int EMPTY_ADAPTIVE_MODE = 1;
      const int DUPLICATE_ADAPTIVE_MODE = 2;
      const int LITERAL_ADAPTIVE_MODE = 3;
      const Byte PACKBITS_ROW = 2;
      const Byte DELTA_ROW = 3;
      const Byte EMPTY_ROW = 4;
      const Byte DUPLICATE_ROW = 5;

      Int32 rowLength = workImage.DX / 8;
      // Buffers 0 and 1 alternate as the previous (seed) row and the current row, buffer 2 stays
      // all zeros as the empty-row pattern, buffers 3 and 4 receive the delta-row and PackBits
      // trial encodings, and buffer 5 collects the block being built.
      Byte[][] rows = new Byte[6][];
      rows[0] = new Byte[rowLength];
      rows[1] = new Byte[rowLength];
      rows[2] = new Byte[rowLength];
      Int32 maxOut = 32768 - 1;
      rows[3] = new Byte[maxOut + 1];
      rows[4] = new Byte[maxOut + 1];
      rows[5] = new Byte[maxOut + 1];

      for ( Int32 i = 0; i < 6; i++ )
      {
        Array.Clear( rows[i], 0, rows[i].Length );
      }

      int emptyRowNumber = 2;
      int deltaRowNumber = 3;
      int packBitsRowNumber = 4;
      int outBufferRowNumber = 5;
      int adaptiveMode = SELECT_ADAPTIVE_MODE;
      int duplicateCount = 0;
      int emptyCount = 0;
      int nrCompressedAdaptiveRows = 0;
      int seedRow = 0;
      int nonSeedRow = 1;

      try
      {
        for ( Int32 row = 0; row < workImage.DY; row++ )
        {
          if ( !workImage.GetRow( row, rows[nonSeedRow] ) )
          {
            break;
          }

          // again is set once the current row has been fully handled; leaving it false makes the
          // switch run again on the same row in the new mode.
          Boolean again = false;
          while ( !again )
          {
            switch ( adaptiveMode )
            {
              case SELECT_ADAPTIVE_MODE:
              {
                // An empty row opens an empty run and a copy of the previous row opens a duplicate
                // run; any other row is handled as a literal on the next pass.
                if ( AreEqual( rows[nonSeedRow], rows[emptyRowNumber] ) )
                {
                  emptyCount = 1;
                  again = true;
                  adaptiveMode = EMPTY_ADAPTIVE_MODE;
                }
                else if ( AreEqual( rows[nonSeedRow], rows[seedRow] ) )
                {
                  duplicateCount = 1;
                  again = true;
                  adaptiveMode = DUPLICATE_ADAPTIVE_MODE;
                }
                else
                {
                  adaptiveMode = LITERAL_ADAPTIVE_MODE;
                }
                break;
              }

              case EMPTY_ADAPTIVE_MODE:
              {
                // A row that breaks the run closes it: the run is written as type 4 with its
                // count, and the breaking row is run again as a literal. Reaching the last row
                // also closes the run, after adding that row to the count. Three empty rows
                // followed by a non-empty one emit 04 00 03.
                if ( !AreEqual( rows[nonSeedRow], rows[emptyRowNumber] ) || ( row + 1 == workImage.DY ) )
                {
                  if ( row + 1 == workImage.DY )
                  {
                    again = true;
                    emptyCount++;
                  }
                  // The block is flushed before any entry that would take it past 32767 bytes, so
                  // each ESC*b#W transfer stays within that size.
                  if ( ( nrCompressedAdaptiveRows + 3 ) > maxOut )
                  {
                    Write_StartRow( nrCompressedAdaptiveRows );
                    Write( rows[outBufferRowNumber], nrCompressedAdaptiveRows );
                    nrCompressedAdaptiveRows = 0;
                  }
                  rows[outBufferRowNumber][nrCompressedAdaptiveRows++] = EMPTY_ROW;
                  rows[outBufferRowNumber][nrCompressedAdaptiveRows++] = (Byte)(emptyCount >> 8);
                  rows[outBufferRowNumber][nrCompressedAdaptiveRows++] = (Byte)(emptyCount & 0xFF);
                  emptyCount = 0;
                  adaptiveMode = LITERAL_ADAPTIVE_MODE;
                }
                else
                {
                  emptyCount++;
                  again = true;
                }
                break;
              }

              case DUPLICATE_ADAPTIVE_MODE:
              {
                // Works like the empty run, except that rows are compared with the previous row
                // and the run is written as type 5.
                if ( !AreEqual( rows[nonSeedRow], rows[seedRow] ) || ( row + 1 == workImage.DY ) )
                {
                  if ( row + 1 == workImage.DY )
                  {
                    again = true;
                    duplicateCount++;
                  }
                  if ( ( nrCompressedAdaptiveRows + 3 ) > maxOut )
                  {
                    Write_StartRow( nrCompressedAdaptiveRows );
                    Write( rows[outBufferRowNumber], nrCompressedAdaptiveRows );
                    nrCompressedAdaptiveRows = 0;
                  }
                  rows[outBufferRowNumber][nrCompressedAdaptiveRows++] = DUPLICATE_ROW;
                  rows[outBufferRowNumber][nrCompressedAdaptiveRows++] = (Byte)(duplicateCount >> 8);
                  rows[outBufferRowNumber][nrCompressedAdaptiveRows++] = (Byte)(duplicateCount & 0xFF);
                  duplicateCount = 0;
                  adaptiveMode = LITERAL_ADAPTIVE_MODE;
                }
                else
                {
                  duplicateCount++;
                  again = true;
                }
                break;
              }

              case LITERAL_ADAPTIVE_MODE:
              {
                // Both encoders run on the row and the shorter result is used, with PackBits
                // winning a tie; the delta is taken against the previous row whether or not that
                // row was itself part of a run.
                Int32 nrDeltaRowByte = DoDeltaRow( 
                  rows[seedRow], 
                  rows[nonSeedRow], 
                  rows[deltaRowNumber] );
                Int32 nrPackBitsByte = DoPackBits( 
                  rows[nonSeedRow], 
                  rows[packBitsRowNumber] );
                Byte adaptiveRow;
                Int32 nrDstByte, buf;
                if ( nrDeltaRowByte < nrPackBitsByte )
                {
                  adaptiveRow = DELTA_ROW;
                  buf = deltaRowNumber;
                  nrDstByte = nrDeltaRowByte;
                }
                else
                {
                  adaptiveRow = PACKBITS_ROW;
                  buf = packBitsRowNumber;
                  nrDstByte = nrPackBitsByte;
                }
                if ( ( nrCompressedAdaptiveRows + 3 + nrDstByte ) > maxOut )
                {
                  Write_StartRow( nrCompressedAdaptiveRows );
                  Write( rows[outBufferRowNumber], nrCompressedAdaptiveRows );
                  nrCompressedAdaptiveRows = 0;
                }
                rows[outBufferRowNumber][nrCompressedAdaptiveRows++] = adaptiveRow;
                rows[outBufferRowNumber][nrCompressedAdaptiveRows++] = (Byte)(nrDstByte >> 8);
                rows[outBufferRowNumber][nrCompressedAdaptiveRows++] = (Byte)(nrDstByte & 0xFF);
                Array.Copy( rows[buf], 0, rows[outBufferRowNumber], nrCompressedAdaptiveRows, nrDstByte );
                nrCompressedAdaptiveRows += nrDstByte;
                again = true;
                adaptiveMode = SELECT_ADAPTIVE_MODE;
                break;
              }
            }
          }

          // Swaps the roles of buffers 0 and 1, so the row just read becomes the seed for the next
          // one.
          seedRow = 1 - seedRow;
          nonSeedRow = 1 - nonSeedRow;
        }
      }
      catch ( Exception e )
      {
        // An exception ends the encoding but is only traced; whatever was already collected is
        // still flushed below.
        x9Trace.WriteLine( e );
        x9Trace.WriteLine( e.StackTrace );
      }

      // Writes the final, partly filled block.
      if ( nrCompressedAdaptiveRows > 0 )
      {
        Write_StartRow( nrCompressedAdaptiveRows );
        Write( rows[outBufferRowNumber], nrCompressedAdaptiveRows );
      }
    }

    /// <summary>
    /// Produces PCL delta-row data for row against seed into dst and returns its length, where 0
    /// means the rows are equal. Each changed run of up to 8 bytes is written as a command byte,
    /// holding the run length minus 1 in its top 3 bits and the offset from the end of the previous
    /// run in its low 5 bits, followed by the new bytes.
    /// </summary>
    private int DoDeltaRow( byte[] seed, byte[] row, byte[] dst )
    {
      int result = 0;
      int which_byte = 0;
      int d = 0;
      int lrd = 0;
      int state = 0;

      while ( state >= 0 )
      {
        switch ( state )
        {
          case 0:
          {
            if (which_byte == row.Length)
            {
              state = -1;
            }
            else if ( row[which_byte] != seed[which_byte] )
            {
              d = which_byte++;
              state = 1;
            }
            else
            {
              which_byte++;
            }
            break;
          }
          case 1:
          {
            // A run ends at the end of the row, at a byte that matches the seed again, or after 8
            // bytes, the most the 3-bit field can hold.
            if ((which_byte == row.Length) || ( row[which_byte] == seed[which_byte] ) || ((which_byte - d) == 8))
            {
              state = 2;
            }
            else
            {
              which_byte++;
            }
            break;
          }
          case 2:
          {
            // Example: seed 00 00 00 00 and row 00 FF FF 00 give one run of length 2 at offset 1,
            // encoded as 21 FF FF.
            int delta_run_length = d - lrd;
            dst[result] = (byte)((which_byte - d - 1) << 5);
            // Offsets above 30 put 31 in the command byte and carry the rest in extra bytes: each
            // further 255 adds one byte, and the last byte holds the remainder. An offset of 40 is
            // therefore written as 31 in the command byte plus one extra byte of 9.
            if (delta_run_length > 30)
            {
              dst[result++] |= 0x1F;
              delta_run_length -= 31;
              while (delta_run_length > 254)
              {
                dst[result++] = 0xFF;
                delta_run_length -= 255;
              }
              dst[result++] = (Byte)delta_run_length;
            }
            else
            {
              dst[result++] |= (Byte)delta_run_length;
            }
            while ( d < which_byte )
            {
              dst[result++] = row[d++];
            }
            // lrd becomes the index just after the copied bytes, which is the reference point for
            // the next run's offset.
            lrd = d;
            state = 0;
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Mode 3 output: each row is delta-encoded against the previous row, and the first row against
    /// a row of zeros. A row equal to its seed gives a zero-byte transfer, which in this mode
    /// repeats the seed row.
    /// </summary>
    private void WriteDeltaRow( WorkImage workImage )
    {
      Int32 rowLength = 0;
      rowLength = workImage.DX / 8;

      Byte[][] rows = new Byte[3][];
      rows[0] = new Byte[rowLength];
      rows[1] = new Byte[rowLength];
      rows[2] = new Byte[32768];

      for ( Int32 i = 0; i < 3; i++ )
      {
        Array.Clear( rows[i], 0, rows[i].Length );
      }

      Int32 seed = 0;
      Int32 dst = 2;
      Int32 src = 1;

      for ( Int32 row = 0; row < workImage.DY; row++ )
      {
        if ( !workImage.GetRow( row, rows[src] ) )
        {
          break;
        }

        Int32 nrDstByte = DoDeltaRow( rows[seed], rows[src], rows[dst] );
        Write_StartRow( nrDstByte );
        if ( nrDstByte > 0 )
        {
          Write( rows[dst], nrDstByte );
        }
        seed = 1 - seed;
        src = 1 - src;
      }
    }

    /// <summary>
    /// Encodes one row with PackBits into dst and returns the byte count. A control byte n from 0
    /// to 127 is followed by n+1 literal bytes, while 257 minus a run length (255 down to 129) is
    /// followed by one byte to repeat; runs of either kind are capped at 128 bytes.
    /// </summary>
    private int DoPackBits( byte[] row, byte[] dst )
    {
      int state = 0;
      int result = 0;
      int p = 0;
      int lrp = 0;

      while ( state >= 0 )
      {
        switch ( state )
        {
          case 0:
          {
            if ( p >= row.Length )
            {
              state = -1;
            }
            else if ( (p + 1) == row.Length )
            {
              state = 3;
            }
            else if ( row[p + 1] == row[p] )
            {
              p++;
              state = 2;
            }
            else
            {
              p++;
              state = 1;
            }
            break;
          }

          case 1:
          {
            // A literal run stops at the end of the row, at 128 bytes, or just before a pair of
            // equal bytes, which is left to start a repeat run.
            if ((p + 1) == row.Length || (p - lrp + 1) == 128)
            {
              state = 3;
            }
            else if ( row[p + 1] == row[p] )
            {
              p--;
              state = 3;
            }
            else
            {
              p++;
            }
            break;
          }

          case 2:
          {
            if ((p + 1) == row.Length || (p - lrp + 1) == 128)
            {
              state = 4;
            }
            else if ( row[p + 1] != row[p] )
            {
              state = 4;
            }
            else
            {
              p++;
            }
            break;
          }

          case 3:
          {
            int n = p - lrp + 1;
            if ( n > 0 )
            {
              dst[result++] = (Byte)(n - 1);
              while ( lrp <= p )
              {
                dst[result++] = row[lrp++];
              }
              p = lrp;
            }
            state = 0;
            break;
          }

          case 4:
          {
            // Example: AA AA AA 01 02 is encoded as FE AA 01 01 02, a repeat of three followed by
            // a literal of two.
            int n = p - lrp + 1;
            if ( n > 0 )
            {
              dst[result++] = (Byte)(257 - n);
              dst[result++] = row[p];
              p++;
              lrp = p;
            }
            state = 0;
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Wraps s in a binary header: a fixed 14-byte prefix, then the length of s plus its terminator
    /// as a 4-byte value, then either s padded to 4 bytes followed by 4 zero bytes, or the offset
    /// 26 followed by 4 zero bytes, s and a terminating zero. 26 is 14 + 4 + 4 + 4, the position
    /// where s then starts.
    /// </summary>
    private void WriteIPCL( string s )
    {
      x9Trace.WriteLine( "[PCL] WriteIPCL 2" );

      Byte[] v = new Byte[] { 0x49, 0x49, 0x2A, 0, 8, 0, 0, 0, 1, 0, 0x99, 0x86, 2, 0 };
      Write( v );
      // BitConverter writes the value in the machine's byte order.
      Write( BitConverter.GetBytes( s.Length + 1 ) );
      // A string of up to 3 characters is stored inline, and the loop pads it with zeros to
      // exactly 4 bytes, so an empty string gives four zero bytes.
      if ( s.Length + 1 <= 4 )
      {
        Write( s );
        for ( int i = s.Length; i < 4; i++ )
        {
          Write( new byte[] { 0 } );
        }
        Write( new Byte[4] ); // Next IFD
      }
      else
      {
        Write( BitConverter.GetBytes( 0x1A ) );
        Write( new Byte[] { 0, 0, 0, 0 } );
        Write( s );
        Write( new Byte[] { 0 } );
      }
    }

    /// <summary>
    /// Builds the settings string from the current state and sends it through the string overload,
    /// but only when a spooler handle is open; the argument is not read.
    /// </summary>
    private void WriteIPCL( Boolean doSwitch)
    {
      x9Trace.WriteLine( "[PCL] WriteIPCL 1 - " + (m_hPrinter != IntPtr.Zero) );

      if ( m_hPrinter != IntPtr.Zero )
      {
        StringBuilder sb = new StringBuilder();

        sb.Append( "\u001bE" );
        if ( m_scale != ampSCALE.NONE )
        {
          // Custom scale factors are sent in 1/256 units, so 1.5 becomes 384.
          sb.Append( "\x1b&" + (int)m_scale + "S" );
          if ( m_scale == ampSCALE.NS_CUSTOM || m_scale == ampSCALE.OS_CUSTOM )
          {
            sb.Append( "\x1b&" + (int)(m_customScale.X * 256) + "X" );
            sb.Append( "\x1b&" + (int)(m_customScale.Y * 256) + "Y" );
          }
        }

        if ( m_compression != ampCOMPRESSION.UNKNOWN )
        {
          sb.Append( "\x1b*" + (int)m_compression + "C" );
        }

        if ( m_position != ampPOSITION.NONE )
        {
          sb.Append( "\x1b*" + (int)m_position + "P" );
        }

        // Crop and bounds are in inches and are sent in 1/1200 units, so 0.5 inch becomes 600;
        // each group is sent only when both its width and height are positive.
        if ( m_inpDimensions.Width > 0 && m_inpDimensions.Height > 0 )
        {
          sb.Append( "\x1b$" + (int)(m_inpDimensions.X * 1200) + "X" );
          sb.Append( "\x1b$" + (int)(m_inpDimensions.Y * 1200) + "Y" );
          sb.Append( "\x1b$" + (int)(m_inpDimensions.Height * 1200) + "H" );
          sb.Append( "\x1b$" + (int)(m_inpDimensions.Width * 1200) + "W" );
        }

        // Rotation uses its own numbering here: Angle0 is 0, Angle90 is 3, Angle180 is 2, Angle270
        // is 1, and any other value is sent as its number.
        if ( m_angle == ampROTATION.Angle0 )
        {
          sb.Append( "\x1b*0O" );
        }
        else if ( m_angle == ampROTATION.Angle90 )
        {
          sb.Append( "\x1b*3O" );
        }
        else if ( m_angle == ampROTATION.Angle180 )
        {
          sb.Append( "\x1b*2O" );
        }
        else if ( m_angle == ampROTATION.Angle270 )
        {
          sb.Append( "\x1b*1O" );
        }
        else
        {
          sb.Append( "\x1b*" + (int)m_angle + "O" );
        }

        if ( m_bounds.Width > 0 && m_bounds.Height > 0 )
        {
          sb.Append( "\x1b*" + (int)(m_bounds.X * 1200) + "X" );
          sb.Append( "\x1b*" + (int)(m_bounds.Y * 1200) + "Y" );
          sb.Append( "\x1b*" + (int)(m_bounds.Height * 1200) + "H" );
          sb.Append( "\x1b*" + (int)(m_bounds.Width * 1200) + "W" );
        }

        if ( m_dpi > 0 )
        {
          sb.Append( "\x1b*" + m_dpi + "R" );
        }

        if ( m_curPAPER != null )
        {
          if ( m_curPAPER.PCL == pclPAPER.CUSTOM )
          {
            // Custom paper sends 101 followed by the size rounded to 1/1200 inch, so 8.5 inches
            // becomes 10200.
            sb.Append( "\x1b&101A" );
            sb.Append( "\x1b&" + (int)(m_curPAPER.W * 1200 + 0.5) + "W" );
            sb.Append( "\x1b&" + (int)(m_curPAPER.H * 1200 + 0.5) + "L" );
          }
          else
          {
            sb.Append( "\x1b&" + (int)m_curPAPER.AMP + "A" );
          }
        }

        WriteIPCL( sb.ToString() );
      }
    }

    /// <summary>
    /// Mode 2 output: each row is PackBits-encoded on its own and sent as one transfer, without
    /// reference to earlier rows.
    /// </summary>
    private void WritePackBits( WorkImage workImage )
    {
      Int32 rowLength = 0;
      rowLength = workImage.DX / 8;

      Byte[][] rows = new Byte[2][];
      rows[0] = new Byte[rowLength];
      rows[1] = new Byte[32768];

      for ( Int32 i = 0; i < 2; i++ )
      {
        Array.Clear( rows[i], 0, rows[i].Length );
      }

      Int32 src = 0;
      Int32 dst = 1;

      for ( Int32 row = 0; row < workImage.DY; row++ )
      {
        if ( !workImage.GetRow( row, rows[src] ) )
        {
          break;
        }

        Int32 nrDstByte = DoPackBits( rows[src], rows[dst] );
        Write_StartRow( nrDstByte );
        Write( rows[dst], nrDstByte );
      }
    }

    /// <summary>
    /// Mode 0 output: DX/8 bytes per row, so 2400 pixels give 300-byte rows; writing stops early if
    /// GetRow fails.
    /// </summary>
    private void WriteRaw( WorkImage workImage )
    {
      Int32 rowLength = workImage.DX / 8;

      Byte[] row = new Byte[rowLength];
      for ( Int32 i = 0; i < workImage.DY; i++ )
      {
        if ( !workImage.GetRow( i, row ) )
        {
          break;
        }
        Write_StartRow( rowLength );
        Write( row );
      }
    }

    #region IDisposable Support

    private bool disposedValue = false;        // To detect redundant calls

    /// <summary>
    /// Only records that it ran; the printer handle and files are released by Close, not here.
    /// </summary>
    protected virtual void Dispose( bool disposing )
    {
      if ( !disposedValue )
      {
        disposedValue = true;
      }
    }

    public void Dispose() {
      Dispose( true  );
    }

    #endregion

    /// <summary>
    /// Predefined registry root handle values, as used by the Win32 registry functions.
    /// </summary>
    public static UIntPtr HKEY_LOCAL_MACHINE = (UIntPtr)0x80000002u;
    public static UIntPtr HKEY_CURRENT_USER = (UIntPtr)0x80000001u;

    public enum AccessRights : int
    {
      KEY_QUERY_VALUE = 0x0001,
      KEY_SET_VALUE = 0x0002,
      KEY_CREATE_SUB_KEY = 0x0004,
      KEY_ENUMERATE_SUB_KEYS = 0x0008,
      KEY_NOTIFY = 0x0010,
      KEY_CREATE_LINK = 0x0020,
      KEY_WOW64_32KEY = 0x0200,
      KEY_WOW64_64KEY = 0x0100,
      KEY_WOW64_RES = 0x0300,
      READ_CONTROL = 0x00020000,
      SYNCHRONIZE = 0x00100000,
      STANDARD_RIGHTS_READ = 0x00020000,
      STANDARD_RIGHTS_EXECUTE = (0x00020000),
      STANDARD_RIGHTS_WRITE = (0x00020000),
      /// <summary>
      /// Evaluates to 0x20019: 0x20000 | 0x1 | 0x8 | 0x10, with the SYNCHRONIZE bit masked out.
      /// </summary>
      KEY_READ = ((((int)STANDARD_RIGHTS_READ | (int)KEY_QUERY_VALUE | (int)KEY_ENUMERATE_SUB_KEYS | (int)KEY_NOTIFY) & (~(int)SYNCHRONIZE))),
    }

    [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Ansi )]
    public struct DOC_INFO_1A
    {
      /// <summary>
      /// The per-field attributes marshal these strings as wide strings, matching StartDocPrinterW
      /// rather than the struct's Ansi CharSet.
      /// </summary>
      [MarshalAs( UnmanagedType.LPWStr )]
      public string pDocName;

      [MarshalAs( UnmanagedType.LPWStr )]
      public string pOutputFile;

      [MarshalAs( UnmanagedType.LPWStr )]
      public string pDataType;
    }

    // The PRINTER_DEFAULTS structure specifies the default data type, 
    // environment, initialization data, and access rights for a printer.
    // http://msdn.microsoft.com/en-us/library/dd162839(v=VS.85).aspx
    private struct PRINTER_DEFAULTS
    {
      public IntPtr pDatatype;
      public IntPtr pDevMode;        // Use IntPtr.Zero for NULL
      public Int32 DesiredAccess;
    }

    // Registry Value Types.
    private enum RegistryValueKind
    {
      REG_NONE = 0,    // No value type
      REG_SZ = 1,    // Unicode nul terminated string
      REG_EXPAND_SZ = 2,    // Unicode nul terminated string
                            // (with environment variable references)
      REG_BINARY = 3,    // Free form binary
      REG_DWORD = 4,    // 32-bit number
      REG_DWORD_LITTLE_ENDIAN = 4,    // 32-bit number (same as REG_DWORD)
      REG_DWORD_BIG_ENDIAN = 5,    // 32-bit number
      REG_LINK = 6,    // Symbolic Link (unicode)
      REG_MULTI_SZ = 7,    // Multiple Unicode strings
      REG_RESOURCE_LIST = 8,    // Resource list in the resource map
      REG_FULL_RESOURCE_DESCRIPTOR = 9,   // Resource list in the hardware description
      REG_RESOURCE_REQUIREMENTS_LIST = 10,
      REG_QWORD = 11,   // 64-bit number
      REG_QWORD_LITTLE_ENDIAN = 11    // 64-bit number (same as REG_QWORD)
    };

    [DllImport( "winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true )]
    static extern int ClosePrinter( IntPtr hPrinter );

    [DllImport( "winspool.drv", EntryPoint = "EndDocPrinter", SetLastError = true )]
    static extern int EndDocPrinter( IntPtr hPrinter );

    [DllImport( "winspool.drv", EntryPoint = "EndPagePrinter", SetLastError = true )]
    static extern int EndPagePrinter( IntPtr hPrinter );

    // 
    // OpenPrinter
    // http://msdn.microsoft.com/en-us/library/dd162797(v=VS.85).aspx
    //
    // phPrinter 
    // A pointer to a HANDLE value that receives the printer or print server 
    // handle. You can use this handle in calls to GDI print functions. 
    // https://blogs.msdn.microsoft.com/oldnewthing/20060329-09/?p=31363
    //
    [DllImport( "winspool.drv", EntryPoint = "OpenPrinter", CharSet = CharSet.Auto, SetLastError = true )]
    static extern int OpenPrinter( string pPrinterName, out IntPtr phPrinter, ref PRINTER_DEFAULTS pDefault );

    /// <summary>
    /// Open reads errors through Marshal.GetLastWin32Error, which depends on SetLastError being set
    /// on the winspool imports.
    /// </summary>
    [DllImport( "kernel32.dll", EntryPoint = "GetLastError" )]
    static extern uint GetLastError();

    [DllImport( "winspool.drv", EntryPoint = "StartPagePrinter", SetLastError = true, CallingConvention = CallingConvention.StdCall )]
    static extern int StartPagePrinter( IntPtr hPrinter );

    //
    // StartDocPrinter
    // http://msdn.microsoft.com/en-us/library/dd162810(v=VS.85).aspx
    //
    [DllImport( "winspool.drv", EntryPoint = "StartDocPrinterW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall )]
    static extern uint StartDocPrinter( IntPtr hPrinter, Int32 level, [In] ref DOC_INFO_1A di );

    //
    // WritePrinter
    // http://msdn.microsoft.com/en-us/library/dd162845(v=VS.85).aspx
    //
    [DllImport( "winspool.drv", EntryPoint = "WritePrinter", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall )]
    static extern bool WritePrinter( IntPtr hPrinter, IntPtr pBytes, uint dwCount, out uint dwWritten );
  }
}
