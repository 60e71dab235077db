// Stand-in for ProcessMemoryTools, the code's own string hiding. The hidden strings are not in
// these sources and stay hidden: DecryptString decodes nothing and gives an empty string.
using System.Reflection;

namespace ProcessMemoryTools
{
    public static class ProcessMemoryHelper
    {
        /// <summary>
        /// The text stored at this offset is not here, so every offset gives an empty string.
        /// </summary>
        public static string DecryptString(long offset)
        {
            return "";
        }

        /// <summary>
        /// The file the assembly was loaded from; empty when it was loaded from bytes.
        /// </summary>
        public static string GetLocationText(Assembly assembly)
        {
            return assembly.Location;
        }
    }
}
