using MelsaRia.Tools.Extensions;
using System.Drawing.Printing;

public enum ampALIGNMENT {
  None = 0,
  Near = 1,
  Center = 2,
  Far = 3,
};

public enum ampCOMPRESSION {
  UNKNOWN = -1,
  None = 0,
  PackBits = 1,
  DeltaRow = 2,
  Adaptive = 3,
  G4TIFF = 4,
};

public enum ampDUPLEX {
  NONE = -1,
  Simplex = 0,
  LongEdge = 1,
  ShortEdge = 2,
};

public enum ampFONT_ORIENTATION {
  Portrait = 1,
  Landscape = 2,
};

public enum ampFONT_SPACING {
  Fixed = 1,
  Proportional = 2,
};

public enum ampFONT_STROKE {
  Light = 1,
  Medium = 2,
  Dark = 3,
};

public enum ampFONT_STYLE {
  Upright = 1,
  Italic = 2,
};

public enum ampFONT_TYPEFACE {
  LinePrinter = 1,
  Courier = 2,
  Helvetica = 3,
  TimesRoman = 4,
  LetterGothic = 5,
};

/// <summary>
/// Values are not contiguous; code that converts to or from these numbers must use the exact
/// values, not positions.
/// </summary>
public enum ampPAPER {
  NONE = -1,
  EXECUTIVE = 1,
  LETTER = 2,
  LEGAL = 3,
  LEDGER = 4,        // 11" x 17"
  JISEXEC = 10,      // (JIS 8K Executive),
  A3 = 24,
  B4 = 25,
  A4 = 26,
  B5 = 27,
  A5 = 28,
  ENV10 = 31,        // #10 - 4.125 x 9.5
  ENVDL = 32,        // DL - 110 mm x 220 mm
  ENVC5 = 33,        // C5 - 162 mm x 229 mm
  ENVMONARCH = 34,   // Monarch
  ENVB5 = 35,        // B5 - 176 mm x 250 mm
  JAPANPOST = 40,
  DBLJAPANPOST = 41,
  CUSTOM = 101,
  /// <summary>
  /// Entries from 1000 up are named by width x height in inches, with an underscore for the decimal
  /// point, so 8_5x4_292 is 8.5 by 4.292.
  /// </summary>
  XIP_8_5x8_5 = 1000,
  XIP_8_5x17 = 1001,
  XIP_8_5x4_292 = 1002,
  XIP_8_5x13 = 1003,
  XIP_8_5x3_67 = 1004,
  XIP_8_5x7_33 = 1005,
  // x9File.Forms: the engine's print layouts (the last four take the values their callers name).
  PAPER_LASER = 900,
  PAPER_LASERLETTER = 901,
  PAPER_LASER_PORT = 902,
  PAPER_LASER_LAND = 903,
  PAPER_INK = 904,
  PAPER_ucqs_use_1up_IRD_80char_neg = 905,
  PAPER_ucqs_use_2up_IRD_80char_neg = 906,
  PAPER_ucqs_use_2up_xtra_80char_neg = 907,
  PAPER_ucqs_use_3up_CRD_80char_neg = 908,
  PAPER_ucqs_use_4up_xtra_80char_neg = 909,
  PAPER_sta_8up_IRD_with_CRD_neg = 910,
  PAPER_sta_8up_Plus_Separator_neg = 911,
  PAPER_sta_8up_IRD_with_CRD_MICR = 912,
  PAPER_Check21_Zipform_1_neg = 913,
  PAPER_Ametek_sta_8up_IRD_with_CRD_neg = 914,
  PAPER_Ametek_Check21_Zipform_1_neg = 915,
  PAPER_Redactron_legacy_2up = 916,
  PAPER_NonQualified_3up_11inch_AtTop = 1000,
  PAPER_NonQualified_1up_11inch_AtTop = 1001,
  PAPER_NonQualified_1up_11inch_AtMiddle = 1002,
  PAPER_NonQualified_1up_11inch_AtBottom = 1003,
} // enum ampPAPER

public enum ampPOSITION {
  NONE = -1,
  UpperLeft = 0,
  UpperRight = 1,
  Center = 2,
  LowerLeft = 3,
  LowerRight = 4,
} // enum ampPOSITION

/// <summary>
/// Member values equal the angle in degrees, so a cast to int yields the rotation directly.
/// </summary>
public enum ampROTATION {
  NONE = -1,
  Angle0 = 0,
  Angle90 = 90,
  Angle180 = 180,
  Angle270 = 270,
} // enum ampROTATION

/// <summary>
/// OS_ values are 0 to 6 and NS_ values start at 256, so the two families can be told apart by
/// range.
/// </summary>
public enum ampSCALE {
  NONE = -1,
  /// <summary>X9.37 original size.</summary>
  OS_PRESERVE = 0,
  /// <summary>X9.37 best fit to page which might be smaller than original, not bigger.</summary>
  OS_BEST_FIT = 1,
  /// <summary>X9.37 fit height of image with margins to height of page minus margins.</summary>
  OS_FIT_HEIGHT = 2,
  /// <summary>X9.37 fit width of image with margins to width of page minus margins.</summary>
  OS_FIT_WIDTH = 3,
  /// <summary>X9.37 user specified scale, not a page size.</summary>
  OS_CUSTOM = 4,
  /// <summary>X9.37 method to use no scaling but adjust width and height as per the rotation and whether images are to image specs.</summary>
  OS_NONE = 5,
  OS_COMBO = 6,
  /// <summary>New size, use image size.</summary>
  NS_NONE = 256,
  /// <summary>New size, image scaled to fit within margins, maintains aspect ratio.</summary>
  NS_BEST_FIT = 257,
  NS_FIT_HEIGHT = 258,
  NS_FIT_WIDTH = 259,
  NS_CUSTOM = 260,
  /// <summary>New size, image scaled to fit potentially exceeding both margin dimensions.</summary>
  NS_FIT_BOTH = 261,
}
