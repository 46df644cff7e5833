using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace MelsaRia.Tools.Extensions
{
    static class ProcessEx
    {
        /// <summary>
        /// The modules loaded in the process.
        /// </summary>
        public static IEnumerable<ProcessModule> CurrentModules(this Process process)
        {
            return process.Modules.Cast<ProcessModule>();
        }
    }
}
