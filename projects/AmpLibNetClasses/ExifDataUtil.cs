/*
 * Plain enumerations for image metadata fields. Each member has an explicit number, so a raw
 * integer read from the metadata can be cast straight to its member and back. No code here reads
 * or writes metadata; the types only give names to the numbers.
 */
namespace AmpLibNetClasses
{
    #region Enums

    public enum FILE_SOURCE
    {
        Others = 0,
        TransparentScanner = 1,
        RelfexScanner = 2,
        DSC = 3
    }

    public enum SCENE_TYPE
    {
        None = 0,
        DirectlyPhotographedImage = 1
    }

    public enum SENSING_METHOD
    {
        None = 0,
        NotDefined = 1,
        OneChip = 2,
        TwoChip = 3,
        ThreeChip = 4,
        ColorSequentialArea = 5,
        /// <summary>
        /// The value 6 is not declared. Casting 6 gives an unnamed SENSING_METHOD value rather than
        /// failing, and the same holds for any other number not listed.
        /// </summary>
        Trilinear = 7,
        ColorSequentialLinear = 8
    }

    public enum EXPOSURE_PROGRAM
    {
        None = 0,
        Manual = 1,
        Normal = 2,
        AperturePriority = 3,
        ShutterPriority = 4,
        Creative = 5,
        Action = 6,
        Portrait = 7,
        Landscape = 8
    }

    public enum EXPOSURE_MODE
    {
        Auto = 0,
        Manual = 1,
        Bracket = 2
    }

    public enum SCENE_CAPTURE_TYPE
    {
        Standard = 0,
        Landscape = 1,
        Portrait = 2,
        Night = 3
    }

    public enum SENSITIVITY_TYPE
    {
        Unknown = 0,
        SOS = 1,
        REI = 2,
        ISO = 3,
        SOSAndREI = 4,
        SOSAndISO = 5,
        REIAndISO = 6,
        SOSAndREIAndISO = 7
    }

    public enum LIGHT_SOURCE
    {
        Unknown = 0,
        Daylight = 1,
        Flourescent = 2,
        Tungsten = 3,
        Flash = 4,
        /// <summary>
        /// The numbers 5 through 8 and 25 through 254 have no member, so Enum.IsDefined returns
        /// false for them.
        /// </summary>
        FineWeather = 9,
        Cloudy = 10,
        Shade = 11,
        DaylightFlourescent = 12,
        DayWhiteFlouresceent = 13,
        CoolWhiteFlourescent = 14,
        WhiteFlourescent = 15,
        WarmWhiteFlourescent = 16,
        StandardA = 17,
        StandardB = 18,
        StandardC = 19,
        D55 = 20,
        D65 = 21,
        D75 = 22,
        D50 = 23,
        ISOStudioTungsten = 24,
        Other = 255
    }

    public enum METERING_MODE
    {
        Unknown = 0,
        Average = 1,
        CenterWeightedAverage = 2,
        Spot = 3,
        MultiSpot = 4,
        Pattern = 5,
        Part = 6,
        Other = 255
    }

    public enum EXIF_ORIENTATION
    {
        /// <summary>
        /// Zero lies outside the 1 to 8 range the other members use. The numbers 2 through 8 each
        /// name a mirror, a rotation, or both.
        /// </summary>
        None = 0,
        Normal = 1,
        Mirror_Horizontal = 2,
        Rotate_180 = 3,
        Mirror_Vertical = 4,
        Mirror_Horizontal_Rotate_270 = 5,
        Rotate_90 = 6,
        Mirror_Horizontal_Rotate_90 = 7,
        Rotate_270 = 8
    }

    #endregion
}
