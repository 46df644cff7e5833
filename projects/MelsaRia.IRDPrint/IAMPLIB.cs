/*
 * Declares the native amplib entry points for creating work images (one gray), freeing them, and
 * loading or saving image files. The RuntimeDllImport attributes name the library and its stdcall
 * convention so that InteropDotNet can bind these methods at runtime.
 */
using System;
using System.Runtime.InteropServices;
using InteropDotNet;

namespace MelsaRia
{
	public interface IAMPLIB
	{
		[RuntimeDllImport("amplib", CallingConvention = CallingConvention.StdCall)]
		int ampCreateWorkImage(out IntPtr pW, int maxWidth, int maxHeight);

		[RuntimeDllImport("amplib", CallingConvention = CallingConvention.StdCall)]
		int ampCreateGrayWorkImage(out IntPtr pW, int maxWidth, int maxHeight);

		[RuntimeDllImport("amplib", CallingConvention = CallingConvention.StdCall)]
		int ampFreeImage(IntPtr pW);

		/// <summary>
		/// The ANSI CharSet marshals the path, options and file type strings as single-byte
		/// strings.
		/// </summary>
		[RuntimeDllImport("amplib", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		int ampLoadImage(IntPtr pW, string filepathname, string options, string ftype, int imgnum);

		[RuntimeDllImport("amplib", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		int ampSaveImage(IntPtr pW, string filepathname, string options, string ftype, int kdy);
	}
}
