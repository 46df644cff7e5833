/*
 * Defines the error type raised when a native imaging call returns a nonzero result. The exception
 * records the call's name and result code. Its message is built from a shared static table that
 * maps codes to text. The static constructor fills that table by creating and discarding one
 * instance, so the table is in place before any instance with a code reads it. Repeated codes in
 * the table keep their first text.
 */
using System.Collections.Generic;

namespace AmpLibNetClasses.MelsaRia
{
    /// <summary>
    /// Inside this namespace the name Exception binds to this class, so a plain "throw new
    /// Exception(...)" in the image code raises this type. It still derives from System.Exception,
    /// so catch blocks for the base type catch it too.
    /// </summary>
    public class Exception : System.Exception
    {
        /// <summary>
        /// Holds the name of the native call that failed, as passed by the thrower, for example
        /// "ampGetImageResolution". It is not part of Message.
        /// </summary>
        public string API;
        /// <summary>
        /// Holds the raw result code from the native call; Message shows it as well.
        /// </summary>
        public int Code;
        /// <summary>
        /// Shared lookup from result code to readable text. It is static, so every instance reads
        /// the same table, and the static constructor builds it before first use.
        /// </summary>
        static Dictionary<int, string> s_errorCodes;
        /// <summary>
        /// Builds the table once, before any instance reads it.
        /// </summary>
        static Exception()
        {
            // The instance made here is thrown away; only its constructor's effect of filling
            // s_errorCodes matters. A static constructor may create an instance of its own class
            // while it runs without running again.
            new Exception();
        }
        /// <summary>
        /// Table whose Add keeps the first text given for a code instead of throwing on a repeat.
        /// </summary>
        private class CodeTable : Dictionary<int, string>
        {
            /// <summary>
            /// The new keyword hides the base Add rather than overriding it. The collection
            /// initializer below binds to this Add because it works on a CodeTable. Code that adds
            /// through a Dictionary&lt;int, string&gt; reference reaches the base Add instead and
            /// throws on a duplicate key.
            /// </summary>
            public new void Add(int key, string value)
            {
                // A repeated key is dropped without error, so the earlier text stays.
                if (!ContainsKey(key))
                    base.Add(key, value);
            }
        }
        /// <summary>
        /// Builds the shared code-to-text table. The static constructor calls this once, so the
        /// table exists before any message is built.
        /// </summary>
        public Exception():base()
        {
            // Each call replaces the shared table with a new one. The initializer fills a
            // temporary first and only then assigns the field, so readers never see a partly built
            // table. Keys 32, 64, 87, 89 and 130 appear twice; code 64 reads "Invalid TIFF header"
            // and never "Invalid file header". Entry order does not matter for lookup, so the
            // final key 150 is found like any other.
            s_errorCodes = new CodeTable{
                { 0, "Operation was successful" },
                { 1, "Unable to allocate memory" },
                { 3, "Specified image does not exist" },
                { 4, "Name already in use" },
                { 6, "Not a primary image" },
                { 10, "Too many tasks" },
                { 11, "Internal error" },
                { 12, "Image bounds exceeded" },
                { 13, "Image metrics error" },
                { 14, "Internal error calling Win API" },
                { 15, "Bad handle passed to function" },
                { 16, "User interrupt or timeout" },
                { 19, "AMPLIB function call error" },
                { 20, "No size information on image" },
                { 21, "No cross board operations allowed" },
                { 22, "Incompatible image sizes" },
                { 23, "Bad filename" },
                { 24, "I/O error" },
                { 25, "Could not open trace file" },
                { 26, "Invalid compression type" },
                { 27, "Internal TIFF operation failed" },
                { 28, "Required TIFF tag missing" },
                { 29, "Image organization not supported" },
                { 30, "Board not enabled" },
                { 31, "Unable to open requested TIFF file" },
                { 32, "Requested image not in TIFF directory" },
                { 32, "Requested image not in file" },
                { 33, "TIFF directory read error" },
                { 34, "Bad or missing KDY" },
                { 35, "Assertion logic error" },
                { 36, "No region selected" },
                { 37, "Bad image render mode specified" },
                { 40, "Invalid resolution" },
                { 41, "Invalid page size" },
                { 42, "Invalid operation" },
                { 43, "Invalid mode" },
                { 46, "Invalid scale ratio" },
                { 47, "Invalid argument" },
                { 48, "Unable to create file" },
                { 49, "Scanner margin values range error" },
                { 51, "No file specification given" },
                { 52, "No indexing specified in filename" },
                { 53, "Huge item not supported" },
                { 54, "No data in clipboard" },
                { 55, "General error" },
                { 56, "Download failure" },
                { 60, "General printer failure" },
                { 62, "Bad tag in TIFF file" },
                { 64, "Invalid TIFF header" },
                { 64, "Invalid file header" },
                { 65, "Must use buffered print to scale" },
                { 66, "Source and destination images must be different" },
                { 67, "Command timeout" },
                { 68, "Callback returned error" },
                { 69, "Application lockout" },
                { 70, "Wrong version of AutoPilot" },
                { 71, "Invalid file type" },
                { 72, "Image IX must be a multiple of 32" },
                { 73, "Illegal margins for operation" },
                { 74, "TIFF tag already exists" },
                { 75, "Invalid Optika header" },
                { 76, "Unsupported file format" },
                { 83, "No ensigns defined or allowed" },
                { 84, "Bad RECID parameter for MODCA" },
                { 85, "IBM MMR not supported" },
                { 86, "Unsupported MODCA compression type" },
                { 87, "MODCA decompression error" },
                { 87, "Decompression error" },
                { 88, "MODCA or IOCA file format error" },
                { 89, "MODCA compression error" },
                { 89, "Compression error" },
                { 90, "Thread already attached to DLL" },
                { 91, "Disk is full" },
                { 92, "File access error" },
                { 93, "Too many files open" },
                { 94, "File exist" },
                { 95, "Bad file handle" },
                { 96, "No such file or directory" },
                { 98, "Thread not attached" },
                { 101, "No object data in image block" },
                { 102, "Can't find needed DLL" },
                { 103, "Can't find entry point in DLL" },
                { 104, "License failure" },
                { 105, "License check detected date rollback" },
                { 106, "License expired" },
                { 107, "License required for this feature" },
                { 108, "Image degenerated to dx = 0 or dy = 0" },
                { 109, "Image dgenerated to dx = 0 or dy = 0" },
                { 113, "Software implementation only" },
                { 114, "Not an AutoPilot PDF file" },
                { 115, "Error parsing PDF data" },
                { 116, "Error loading pattern storage file" },
                { 117, "License file does not match computer ID" },
                { 118, "Unable to open license file" },
                { 119, "Unable to open TWAIN device" },
                { 120, "Problem reading paper sensor on TWAIN device" },
                { 121, "Scanner timeout" },
                { 122, "Unsupported scanner" },
                { 123, "No image acquired while scanning a page" },
                { 124, "Unable to warp image" },
                { 125, "Unable to read data matrix barcode" },
                { 126, "Invalid JBIG header" },
                { 127, "JBIG decompression error" },
                { 128, "Unable to rotate image" },
                { 129, "Click count exhausted" },
                { 130, "XipPrint not installed or configured" },
                { 130, "No image content" },
                { 161, "Unable to read Quick Response symbol" },
                { 162, "Unable to read core Aztec symbol" },
                { 163, "Unable to read main/outer Aztec symbol" },
                { 164, "Required parameter is NULL" },
                { 201, "Missing TLS pointer" },
                { 501, "Resolution too low" },
                { 150, "Native DLL related exception" }
            };
        }
        /// <summary>
        /// The message is built before the body runs, and the static table is read right then. For
        /// example, code 24 gives "ERROR: 24 : I/O error"; an unknown code gives just "ERROR: 24".
        /// </summary>
        public Exception(ref string _api, int _code):base("ERROR: " + _code + (s_errorCodes != null && s_errorCodes.ContainsKey(_code)? " : " + s_errorCodes[_code] : ""))
        {
            // These fields are set after base construction, so Message was already built from
            // _code alone and API never changes the text.
            API = _api;
            Code = _code;
        }
    }
}
