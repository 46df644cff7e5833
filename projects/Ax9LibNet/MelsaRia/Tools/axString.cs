using System.Text;

namespace MelsaRia.Tools
{
    /// <summary>
    /// Buffers for the engine's text outputs: the StringBuilder and the struct's LPStr field both get
    /// room for the number of characters the native side may write.
    /// </summary>
    static class axString
    {
        public static void InitStr(int size, ref string str, out StringBuilder sb)
        {
            InitStr("", size, ref str, out sb);
        }

        /// <summary>
        /// The same, starting from the input value that the native side reads before it writes.
        /// </summary>
        public static void InitStr(string input, int size, ref string str, out StringBuilder sb)
        {
            input = input ?? "";
            sb = new StringBuilder(input, size);
            str = input.PadRight(size, '\0');
        }
    }

    /// <summary>
    /// How the engine parses an account out of the on-us field; all methods are tried in turn.
    /// </summary>
    enum axAccountParseEnum
    {
        eParseAllMethods = -1,
    }
}
