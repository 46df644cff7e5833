/*
 * Packs 32 ints into a fixed block for native marshalling, with loops that copy them to and from a
 * caller's array.
 */
using System.Runtime.InteropServices;

namespace MelsaRia.X9Lib.Native
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct NativeLicData
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public int[] bits;

        /// <summary>
        /// Call before copying in, because the bits field starts null.
        /// </summary>
        public void Init()
        {
            bits = new int[32];
        }

        /// <summary>
        /// Both copy loops need a to hold at least 32 elements; a shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void CopyArrayToStruct(int[] a)
        {
            for (int i = 0; i < 32; i++)
            {
                this.bits[i] = a[i];
            }
        }

        public void CopyStructToArray(ref int[] a)
        {
            for (int i = 0; i < 32; i++)
            {
                a[i] = this.bits[i];
            }
        }
    }
}
