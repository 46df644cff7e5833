using System;
using System.Linq;

namespace InteropDotNet
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Indicates that the attributed method is exposed by an unmanaged dynamic-link library as a static entry
    /// point.
    /// </summary>
    [ComVisible(true)]
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    public sealed class RuntimeDllImportAttribute : Attribute
    {
        /// <summary>
        /// Indicates the name or ordinal of the DLL entry point to be called.
        /// </summary>
        public string EntryPoint;

        /// <summary>
        /// Gets the library file name.
        /// </summary>
        /// <value>
        /// The name of the library file.
        /// </value>
        public string LibraryFileName { get; private set; }

        /// <summary>
        /// Indicates the calling convention of an entry point.
        /// </summary>
        public CallingConvention CallingConvention;

        /// <summary>
        /// Only the library file name is required; the other settings are public fields given as
        /// named arguments, as with DllImportAttribute. Unset fields keep their type defaults, such
        /// as SetLastError false and EntryPoint null.
        /// </summary>
        public RuntimeDllImportAttribute(string libraryFileName)
        {
            // Private setter keeps the name fixed once the attribute is built.
            this.LibraryFileName = libraryFileName;
        }

        /// <summary>
        /// Indicates how to marshal string parameters to the method and controls name mangling.
        /// </summary>
        public CharSet CharSet;

        /// <summary>
        /// Indicates whether the callee calls the <see cref="Marshal.SetLastWin32Error"/> API before returning
        /// from the attributed method.
        /// </summary>
        public bool SetLastError;

        /// <summary>
        /// Enables or disables best-fit mapping behavior when converting Unicode characters to ANSI characters.
        /// </summary>
        public bool BestFitMapping;

        /// <summary>
        /// Enables or disables the throwing of an exception on an unmappable Unicode character that is converted
        /// to an ANSI "?" character.
        /// </summary>
        public bool ThrowOnUnmappableChar;
    }
}
