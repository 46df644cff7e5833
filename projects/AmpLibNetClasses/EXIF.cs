/*
 * Reads the EXIF metadata of an image through a native library handle and exposes each tag as a
 * managed property. The constructor asks AmpLibAPI for the EXIF handle belonging to a work image
 * and stores it. Every tag property then passes that handle to a matching native accessor on each
 * read, so nothing is cached and repeated reads cross into native code again. Numbers come back as
 * they are or cast to enums, and strings arrive as ANSI pointers that are converted to managed
 * strings. Multi-valued tags are filled into a count-plus-value struct by reference and then
 * copied into managed lists or arrays.
 */
using System;
using AmpLibNetClasses;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;


namespace AmpLibNetClasses
{
    /// <summary>
    /// Holds only a native handle and has no setters, so each property is a read-only view over
    /// whatever the native EXIF object reports when the getter runs.
    /// </summary>
    public class EXIF
    {
        #region data
        /// <summary>
        /// Native EXIF handle. It is IntPtr.Zero when no image pointer was supplied, and otherwise
        /// holds whatever ampGetExif returned. Only the constructor assigns it.
        /// </summary>
        private IntPtr obj;
        #endregion data

        #region constructor
        /// <summary>
        /// A zero image pointer skips the native call, so the object is built with no EXIF handle
        /// and HasData is false. With a nonzero pointer, HasData reflects whether ampGetExif
        /// returned a nonzero handle.
        /// </summary>
        public EXIF(IntPtr pWorkImage)
        {
            // Starts from zero so the object has a defined, empty state when the branch below does
            // not run.
            obj = IntPtr.Zero;
            if(pWorkImage != System.IntPtr.Zero)
            {
                obj = AmpLibAPI.ampGetExif(pWorkImage);
            }   
        }
        #endregion constructor

        #region properties
        /// <summary>
        /// true if exif data available
        /// </summary>
        public bool HasData
        {
            get
            {
                // Only the handle is tested here. The tag getters do not consult HasData and pass
                // obj to the native accessors even when it is zero.
                return obj != System.IntPtr.Zero;
            }
        }

        /// <summary>
        /// Orientation
        /// </summary>
        public EXIF_ORIENTATION Orientation
        {
            get
            {
                // The native integer is cast straight to the enum. A C# cast does not validate, so
                // a value with no named member comes through as an undefined EXIF_ORIENTATION
                // value rather than failing.
                return (EXIF_ORIENTATION)AmpLibAPI.ampGetExif_Orientation(obj);
            }
        }

        /// <summary>
        /// XResolution
        /// </summary>
        public double XResolution
        {
            get
            {
                // Returned as the native accessor supplies it, with no scaling or unit conversion
                // applied here. ResolutionUnit is read separately.
                return AmpLibAPI.ampGetExif_XResolution(obj);
            }
        }

        /// <summary>
        /// YResolution
        /// </summary>
        public double YResolution
        {
            get
            {
                return AmpLibAPI.ampGetExif_YResolution(obj);
            }
        }

        /// <summary>
        /// ResolutionUnit
        /// </summary>
        public int ResolutionUnit
        {
            get
            {
                // Left as a plain int rather than an enum, so callers interpret the unit code
                // themselves.
                return AmpLibAPI.ampGetExif_ResolutionUnit(obj);
            }
        }

        /// <summary>
        /// DateTime
        /// </summary>
        public string DateTime
        {
            get
            {
                // Marshal.PtrToStringAnsi copies the bytes up to the first null terminator into a
                // new managed string, and returns null when the native pointer is zero. The same
                // conversion is used by every string property below.
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_DateTime(obj));
            }
        }

        /// <summary>
        /// ImageDescription
        /// </summary>
        public string ImageDescription
        {
            get
            {
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_ImageDescription(obj));
            }
        }

        /// <summary>
        /// Make
        /// </summary>
        public string Make
        {
            get
            {
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_Make(obj));
            }
        }

        /// <summary>
        /// Model
        /// </summary>
        public string Model
        {
            get
            {
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_Model(obj));
            }
        }

        /// <summary>
        /// Software
        /// </summary>
        public string Software
        {
            get
            {
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_Software(obj));
            }
        }

        /// <summary>
        /// Artist
        /// </summary>
        public string Artist
        {
            get
            {
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_Artist(obj));
            }
        }

        /// <summary>
        /// Copyright
        /// </summary>
        public List<string> Copyright
        {
            get
            {
                // A fresh list is built on every read, so callers may modify it without affecting
                // later reads.
                List<string> stringList = new List<string>();
                // Starts zeroed so that ct is 0 if the native call leaves the struct untouched,
                // which leads to the empty-list branch.
                AmpLibAPI.STRING_VALUES sv = default(AmpLibAPI.STRING_VALUES);
                AmpLibAPI.ampGetExif_Copyright(obj, ref sv);
                // The native side reports a count. A single string is delivered directly in
                // sv.value, while several strings are delivered as an array of pointers at
                // sv.values.
                if (sv.ct == 1)
                {
                    // a single string
                    stringList.Add(Marshal.PtrToStringAnsi(sv.value));
                    // In this case sv.values is not read at all.
                    return stringList;
                }
                else if (sv.ct > 1)
                {
                    // For example, when ct is 3, three pointer-sized entries are copied from the
                    // native array at sv.values into this array. Each entry is then converted
                    // separately.
                    IntPtr[] arrPointers = new IntPtr[sv.ct];
                    Marshal.Copy(sv.values, arrPointers, 0, sv.ct);
                    for (int i = 0; i < sv.ct; i++)
                    {
                        // A zero pointer in the array becomes a null entry in the list rather than
                        // being skipped, so the list length always equals ct.
                        stringList.Add(Marshal.PtrToStringAnsi(arrPointers[i]));
                    }
                    // Reached for any positive count above one. A count of zero or below falls
                    // through to the empty list.
                    return stringList;
                }
                else
                {
                    // return empty list
                    return stringList;
                }
            }
        }

        /// <summary>
        /// ExifVersion
        /// </summary>
        public string ExifVersion
        {
            get
            {
                // Converted as ANSI text like the other string tags, with no parsing of the
                // version value.
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_ExifVersion(obj));
            }
        }

        /// <summary>
        /// FlashPixVersion
        /// </summary>
        public string FlashPixVersion
        {
            get
            {
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_FlashPixVersion(obj));
            }
        }

        /// <summary>
        /// PixelXDimension
        /// </summary>
        public int PixelXDimension
        {
            get
            {
                // Returned as reported by the native accessor. It is not derived from the decoded
                // image size.
                return AmpLibAPI.ampGetExif_PixelXDimension(obj);
            }
        }

        /// <summary>
        /// PixelYDimension
        /// </summary>
        public int PixelYDimension
        {
            get
            {
                return AmpLibAPI.ampGetExif_PixelYDimension(obj);
            }
        }

        /// <summary>
        /// ComponentsConfiguration
        /// </summary>
        public Byte [] ComponentsConfiguration
        {
            get
            {
                AmpLibAPI.BYTE_VALUES sv = default(AmpLibAPI.BYTE_VALUES);
                AmpLibAPI.ampGetExif_ComponentsConfiguration(obj, ref sv);
                // The length expression equals sv.ct. A count of 0 gives an empty array, and a
                // negative count makes the allocation throw OverflowException.
                Byte[] bValues = new Byte[(sv.ct - 1) + 1];
                if (sv.ct == 1)
                {
                    // A single byte is delivered inline in sv.value, not behind the values
                    // pointer.
                    bValues[0] = sv.value;
                }
                if (sv.ct > 1)
                {
                    // Copies exactly ct bytes starting at sv.values. For example, when ct is 4,
                    // all four array slots are filled from native memory.
                    Marshal.Copy(sv.values, bValues, 0, sv.ct);
                }
                // For a count of zero, the returned array is empty rather than null.
                return bValues;
            }
        }

        /// <summary>
        /// CompressedBitsPerPixel
        /// </summary>
        public double CompressedBitsPerPixel
        {
            get
            {
                // A plain native double with no rounding, like the other double-valued tags in
                // this class.
                return AmpLibAPI.ampGetExif_CompressedBitsPerPixel(obj);
            }
        }    
        
        /// <summary>
        /// RelatedSoundFile
        /// </summary>
        public string RelatedSoundFile
        {
            get
            {
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_RelatedSoundFile(obj));
            }
        }

        /// <summary>
        /// DateTimeOriginal
        /// </summary>
        public string DateTimeOriginal
        {
            get
            {
                // Each of the date and time tags is returned as raw text. None of them is parsed
                // into a System.DateTime.
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_DateTimeOriginal(obj));
            }
        }

        /// <summary>
        /// DateTimeDigitized
        /// </summary>
        public string DateTimeDigitized
        {
            get
            {
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_DateTimeDigitized(obj));
            }
        }

        /// <summary>
        /// SubSecTime
        /// </summary>
        public string SubSecTime
        {
            get
            {
                // The sub-second tags are separate strings, and no combination with the matching
                // date and time tag happens here.
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_SubSecTime(obj));
            }
        }

        /// <summary>
        /// SubSecTimeOriginal
        /// </summary>
        public string SubSecTimeOriginal
        {
            get
            {
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_SubSecTimeOriginal(obj));
            }
        }

        /// <summary>
        /// SubSecTimeDigitized
        /// </summary>
        public string SubSecTimeDigitized
        {
            get
            {
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_SubSecTimeDigitized(obj));
            }
        }

        /// <summary>
        /// ExposureTime
        /// </summary>
        public double ExposureTime
        {
            get
            {
                // Passed through as a double. Any conversion between fraction and decimal form is
                // left to the native accessor.
                return AmpLibAPI.ampGetExif_ExposureTime(obj);
            }
        }
       
        /// <summary>
        /// FNumber
        /// </summary>
        public double FNumber
        {
            get
            {
                return AmpLibAPI.ampGetExif_FNumber(obj);
            }
        }

        /// <summary>
        /// ExposureProgram
        /// </summary>
        public EXPOSURE_PROGRAM ExposureProgram
        {
            get
            {
                // Unchecked enum cast, as with Orientation.
                return (EXPOSURE_PROGRAM) AmpLibAPI.ampGetExif_ExposureProgram(obj);
            }
        }

        /// <summary>
        /// SpectralSensitivity
        /// </summary>
        public string SpectralSensitivity
        {
            get
            {
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_SpectralSensitivity(obj));
            }
        }

        /// <summary>
        /// PhotographicSensitivity
        /// </summary>
        public Int32[] PhotographicSensitivity
        {
            get
            {
                // Number-valued multi-tags use NUMBER_VALUES with the same count, single value and
                // array layout as STRING_VALUES.
                AmpLibAPI.NUMBER_VALUES sv = default(AmpLibAPI.NUMBER_VALUES);
                AmpLibAPI.ampGetExif_PhotographicSensitivity(obj, ref sv);
                // The array length equals the count, giving an empty array when the native side
                // reports none.
                Int32[] iValues = new Int32[(sv.ct - 1) + 1];
                if (sv.ct == 1)
                {
                    // checked makes the conversion throw OverflowException instead of silently
                    // wrapping if sv.value's type is wider than Int32 and holds an out-of-range
                    // value.
                    iValues[0] = checked((Int32)sv.value);
                }
                if (sv.ct > 1)
                {
                    // Reads ct 32-bit integers from sv.values. For example, when ct is 2, eight
                    // bytes are copied into iValues[0] and iValues[1].
                    Marshal.Copy(sv.values, iValues, 0, sv.ct);
                }
                return iValues;
            }
        }

        /// <summary>
        /// SensitivityType
        /// </summary>
        public SENSITIVITY_TYPE SensitivityType
        {
            get
            {
                // Unchecked enum cast. Unknown codes surface as undefined SENSITIVITY_TYPE values.
                return (SENSITIVITY_TYPE)AmpLibAPI.ampGetExif_SensitivityType(obj);
            }
        }

        /// <summary>
        /// StandardOutputSensitivity
        /// </summary>
        public int StandardOutputSensitivity
        {
            get
            {
                return AmpLibAPI.ampGetExif_StandardOutputSensitivity(obj);
            }
        }

        /// <summary>
        /// RecommendedExposureIndex
        /// </summary>
        public int RecommendedExposureIndex
        {
            get
            {
                return AmpLibAPI.ampGetExif_RecommendedExposureIndex(obj);
            }
        }

        /// <summary>
        /// ISOSpeed
        /// </summary>
        public int ISOSpeed
        {
            get
            {
                return AmpLibAPI.ampGetExif_ISOSpeed(obj);
            }
        }

        /// <summary>
        /// ISOSpeedLatitudeyyy
        /// </summary>
        public int ISOSpeedLatitudeyyy
        {
            get
            {
                // Returned as the native int with no processing.
                return AmpLibAPI.ampGetExif_ISOSpeedLatitudeyyy(obj);
            }
        }

        /// <summary>
        /// ISOSpeedLatitudexxx
        /// </summary>
        public int ISOSpeedLatitudexxx
        {
            get
            {
                return AmpLibAPI.ampGetExif_ISOSpeedLatitudexxx(obj);
            }
        }

        /// <summary>
        /// ShutterSpeedValue
        /// </summary>
        public double ShutterSpeedValue
        {
            get
            {
                // Passed through unchanged. Any relation to ExposureTime is not computed here.
                return AmpLibAPI.ampGetExif_ShutterSpeedValue(obj);
            }
        }

        /// <summary>
        /// Aperture
        /// </summary>
        public double ApertureValue
        {
            get
            {
                // Read independently of FNumber, and the two are not reconciled in this class.
                return AmpLibAPI.ampGetExif_ApertureValue(obj);
            }
        }

        /// <summary>
        /// BrightnessValue
        /// </summary>
        public double BrightnessValue
        {
            get
            {
                return AmpLibAPI.ampGetExif_BrightnessValue(obj);
            }
        }

        /// <summary>
        /// ExposureBiasValue
        /// </summary>
        public double ExposureBiasValue
        {
            get
            {
                return AmpLibAPI.ampGetExif_ExposureBiasValue(obj);
            }
        }

        /// <summary>
        /// MaxApertureValue
        /// </summary>
        public double MaxApertureValue
        {
            get
            {
                return AmpLibAPI.ampGetExif_MaxApertureValue(obj);
            }
        }

        /// <summary>
        /// SubjectDistance
        /// </summary>
        public double SubjectDistance
        {
            get
            {
                return AmpLibAPI.ampGetExif_SubjectDistance(obj);
            }
        }

        /// <summary>
        /// MeteringMode
        /// </summary>
        public METERING_MODE MeteringMode
        {
            get
            {
                // Cast directly to METERING_MODE without range checking.
                return (METERING_MODE) AmpLibAPI.ampGetExif_MeteringMode(obj);
            }
        }

        /// <summary>
        /// LightSource
        /// </summary>
        public LIGHT_SOURCE LightSource
        {
            get
            {
                return (LIGHT_SOURCE)AmpLibAPI.ampGetExif_LightSource(obj);
            }
        }

        /// <summary>
        /// Flash
        /// </summary>
        public int Flash
        {
            get
            {
                // The raw flash value is returned as an int and is not split into separate fields
                // here.
                return AmpLibAPI.ampGetExif_Flash(obj);
            }
        }

        /// <summary>
        /// SubjectArea
        /// </summary>
        public Int32[] SubjectArea
        {
            get
            {
                // retrieve values and count
                AmpLibAPI.NUMBER_VALUES svals = default(AmpLibAPI.NUMBER_VALUES);
                // Fills svals with the count and either the single value or the pointer to the
                // value array.
                AmpLibAPI.ampGetExif_SubjectArea(obj, ref svals);
                // Length equals svals.ct, so a missing tag (count 0) yields an empty array.
                Int32[] ivals = new Int32[(svals.ct - 1) + 1];
                if (svals.ct == 1)
                {
                    // Same checked narrowing as PhotographicSensitivity. For example, a count of 1
                    // with value 120 gives a one-element array {120}.
                    ivals[0] = checked((Int32)svals.value);
                }
                if (svals.ct > 1)
                {
                    // Copies svals.ct Int32 values. For example, with a count of 4 the result
                    // holds four integers read in native order.
                    Marshal.Copy(svals.values, ivals, 0, svals.ct);
                }
                return ivals;
            }
        }

        /// <summary>
        /// FocalLength
        /// </summary>
        public double FocalLength
        {
            get
            {
                return AmpLibAPI.ampGetExif_FocalLength(obj);
            }
        }

        /// <summary>
        /// FlashEnergy
        /// </summary>
        public double FlashEnergy
        {
            get
            {
                return AmpLibAPI.ampGetExif_FlashEnergy(obj);
            }
        }

        /// <summary>
        /// FocalPlaneXResolution
        /// </summary>
        public double FocalPlaneXResolution
        {
            get
            {
                // Focal-plane resolution is read separately from XResolution and YResolution, and
                // no unit conversion happens here.
                return AmpLibAPI.ampGetExif_FocalPlaneXResolution(obj);
            }
        }

        /// <summary>
        /// FocalPlaneYResolution
        /// </summary>
        public double FocalPlaneYResolution
        {
            get
            {
                return AmpLibAPI.ampGetExif_FocalPlaneYResolution(obj);
            }
        }

        /// <summary>
        /// FocalPlaneResolutionUnit
        /// </summary>
        public int FocalPlaneResolutionUnit
        {
            get
            {
                return AmpLibAPI.ampGetExif_FocalPlaneResolutionUnit(obj);
            }
        }

        /// <summary>
        /// SubjectLocation
        /// </summary>
        public Int32[] SubjectLocation
        {
            get
            {
                // Same NUMBER_VALUES pattern as SubjectArea.
                AmpLibAPI.NUMBER_VALUES sv = default(AmpLibAPI.NUMBER_VALUES);
                AmpLibAPI.ampGetExif_SubjectLocation(obj, ref sv);
                // Length equals sv.ct, so a count of 0 gives an empty array.
                Int32[] iValues = new Int32[(sv.ct - 1) + 1];
                if (sv.ct == 1)
                {
                    // A single value goes through checked narrowing as in the other integer array
                    // tags.
                    iValues[0] = checked((Int32)sv.value);
                }
                if (sv.ct > 1)
                {
                    // Copies sv.ct integers from native memory in order.
                    Marshal.Copy(sv.values, iValues, 0, sv.ct);
                }
                return iValues;
            }
        }

        /// <summary>
        /// ExposureIndex
        /// </summary>
        public double ExposureIndex
        {
            get
            {
                return AmpLibAPI.ampGetExif_ExposureIndex(obj);
            }
        }

        /// <summary>
        /// SensingMethod
        /// </summary>
        public SENSING_METHOD SensingMethod
        {
            get
            {
                // Unchecked enum cast, like the other enum-typed tags.
                return (SENSING_METHOD)AmpLibAPI.ampGetExif_SensingMethod(obj);
            }
        }

        /// <summary>
        /// FileSource
        /// </summary>
        public FILE_SOURCE FileSource
        {
            get
            {
                // The native value is cast to FILE_SOURCE without validation.
                return (FILE_SOURCE)AmpLibAPI.ampGetExif_FileSource(obj);
            }
        }

        /// <summary>
        /// SceneType
        /// </summary>
        public SCENE_TYPE SceneType
        {
            get
            {
                return (SCENE_TYPE)AmpLibAPI.ampGetExif_SceneType(obj);
            }
        }

        /// <summary>
        /// CustomRendered
        /// </summary>
        public bool CustomRendered
        {
            get
            {
                // Returned as the native accessor's bool, with no further mapping of codes in this
                // class.
                return AmpLibAPI.ampGetExif_CustomRendered(obj);
            }
        }

        /// <summary>
        /// ExposureMode
        /// </summary>
        public EXPOSURE_MODE ExposureMode
        {
            get
            {
                return (EXPOSURE_MODE)AmpLibAPI.ampGetExif_ExposureMode(obj);
            }
        }

        /// <summary>
        /// WhiteBalance
        /// </summary>
        public bool WhiteBalance
        {
            get
            {
                // As with CustomRendered, the result is exposed only as true or false.
                return AmpLibAPI.ampGetExif_WhiteBalance(obj);
            }
        }

        /// <summary>
        /// DigitalZoomRatio
        /// </summary>
        public double DigitalZoomRatio
        {
            get
            {
                return AmpLibAPI.ampGetExif_DigitalZoomRatio(obj);
            }
        }

        /// <summary>
        /// FocalLengthIn35mmFilm
        /// </summary>
        public int FocalLengthIn35mmFilm
        {
            get
            {
                // A plain int from native code, not computed from FocalLength.
                return AmpLibAPI.ampGetExif_FocalLengthIn35mmFilm(obj);
            }
        }

        /// <summary>
        /// SceneCaptureType
        /// </summary>
        public SCENE_CAPTURE_TYPE SceneCaptureType
        {
            get
            {
                // Unchecked cast into SCENE_CAPTURE_TYPE.
                return (SCENE_CAPTURE_TYPE)AmpLibAPI.ampGetExif_SceneCaptureType(obj);
            }
        }

        /// <summary>
        /// GainControl
        /// </summary>
        public int GainControl
        {
            get
            {
                return AmpLibAPI.ampGetExif_GainControl(obj);
            }
        }

        /// <summary>
        /// Contrast
        /// </summary>
        public int Contrast
        {
            get
            {
                // Contrast, Saturation and Sharpness are each returned as raw ints, so callers
                // interpret the codes themselves.
                return AmpLibAPI.ampGetExif_Contrast(obj);
            }
        }

        /// <summary>
        /// Saturation
        /// </summary>
        public int Saturation
        {
            get
            {
                return AmpLibAPI.ampGetExif_Saturation(obj);
            }
        }

        /// <summary>
        /// Sharpness
        /// </summary>
        public int Sharpness
        {
            get
            {
                return AmpLibAPI.ampGetExif_Sharpness(obj);
            }
        }

        /// <summary>
        /// SubjectDistanceRange
        /// </summary>
        public int SubjectDistanceRange
        {
            get
            {
                return AmpLibAPI.ampGetExif_SubjectDistanceRange(obj);
            }
        }

        /// <summary>
        /// ImageUniqueID
        /// </summary>
        public string ImageUniqueID
        {
            get
            {
                // Converted as ANSI text, like the other identifier strings below. A zero pointer
                // gives null.
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_ImageUniqueID(obj));
            }
        }

        /// <summary>
        /// CameraOwnerName
        /// </summary>
        public string CameraOwnerName
        {
            get
            {
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_CameraOwnerName(obj));
            }
        }

        /// <summary>
        /// BodySerialNumber
        /// </summary>
        public string BodySerialNumber
        {
            get
            {
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_BodySerialNumber(obj));
            }
        }

        /// <summary>
        /// LensSpecification
        /// </summary>
        public double [] LensSpecification
        {
            get
            {
                // Decimal multi-values use DECIMAL_VALUES, whose single value and array hold
                // doubles.
                AmpLibAPI.DECIMAL_VALUES sv = default(AmpLibAPI.DECIMAL_VALUES);
                AmpLibAPI.ampGetExif_LensSpecification(obj, ref sv);
                // Length equals sv.ct, so a count of 0 gives an empty array.
                double[] dValues = new double[(sv.ct - 1) + 1];
                if (sv.ct == 1)
                {
                    // A single double is taken inline from sv.value, without a checked conversion.
                    dValues[0] = sv.value;
                }
                if (sv.ct > 1)
                {
                    // Copies sv.ct doubles from sv.values. For example, when ct is 4, four
                    // consecutive 8-byte values fill dValues[0] to dValues[3].
                    Marshal.Copy(sv.values, dValues, 0, sv.ct);
                }
                return dValues;
            }
        }

        /// <summary>
        /// LensMake
        /// </summary>
        public string LensMake
        {
            get
            {
                // The lens strings use the same ANSI conversion, returning null when the native
                // pointer is zero.
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_LensMake(obj));
            }
        }            
        
        /// <summary>
        /// LensModel
        /// </summary>
        public string LensModel
        {
            get
            {
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_LensModel(obj));
            }
        }

        /// <summary>
        /// LensSerialNumber
        /// </summary>
        public string LensSerialNumber
        {
            get
            {
                // Last accessor. Like every getter here, it queries native code on each read.
                return Marshal.PtrToStringAnsi(AmpLibAPI.ampGetExif_LensSerialNumber(obj));
            }
        }
        #endregion properties
    }

}
