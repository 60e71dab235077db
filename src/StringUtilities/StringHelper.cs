using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace StringUtilities
{
    static class StringHelper
    {
        const RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Compiled;
        const string regexEnd = @"[\)]*\.(m4a|mkv|mp4|mp3|ogg|wma|aif|iif|mid|mpa|ra|wav|wpl|vob|avi|3gp|3gpp|3gpp2|bik|divx|moov|flv|h264|m4v|mjpeg|mov|mpg|mpe|wmv|asf|xvid|mpeg|mpg|swf)\)*$";

        /// <summary>
        /// capitalize the first letter of the string
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        internal static string BigFirstLetter(string str)
        {
            if (str.Length == 0)
                return str;

            // A single character is only upper-cased, so "a" gives "A".
            if (str.Length == 1)
                return str.ToUpper();

            // Leading blanks are dropped before capitalizing, so "  abc" gives "Abc"; a string of
            // only blanks is returned as it was.
            string s = str.TrimStart();
            if (s.Length == 0)
                return str;

            return s[0].ToString().ToUpper() + s.Substring(1).ToLower();
        }

        /// <summary>
        /// trim the name from 
        /// TheBeatles_-_05_-_Yesterday -> Yesterday
        /// 200414-305.6664-DSADASDSD -> 
        /// C:\01.Hllo.mp3 -> 01.Hello
        /// 04 - Satu - Satu /- Fiersa Besari -> Satu - Satu /- Fiersa Besari
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        internal static string TrimName(string str)
        {
            string s;
            // Everything up to the last backslash is removed, leaving the file name, e.g.
            // "C:\01.Hello.mp3" gives "01.Hello.mp3".
            s = Regex.Replace(str, @".*\\", "");

            Regex regexObj = new Regex(@"^\*?[0-9]*(-|:|\.)*[-\s]*[0-9]+[-\s]+|^\*?[0-9][0-9](-|:|\.)*[-\s]+|" + regexEnd, options);

            // A leading track number and a trailing extension are removed and the rest trimmed.
            return regexObj.Replace(s, "").Trim();
        }

        internal static string CutString(string str, int max)
        {
            // Strings shorter than max, and null, are returned as given; otherwise exactly max
            // characters are kept, e.g. "abcdef" with max 4 gives "abcd".
            if (str == null || str.Length < max)
                return str;

            return str.Substring(0, max);
        }

        /// <summary>
        /// false if the string not contains a string in the list
        /// </summary>
        /// <param name="str">string to test e.g. /temp/book/chat.txt</param>
        /// <param name="dirstrings">list of string /temp/music, /cyber/data/mp3, /temp/mp4/ </param>
        /// <returns></returns>
        internal static bool HasString(string strSearch, List<string> dirstrings)
        {
            for (int i = 0; i < dirstrings.Count; i++)
            {
                string ds = dirstrings[i];
                // A trailing separator is added so that "/temp/music" does not match
                // "/temp/musical/x"; the comparison is case-sensitive.
                if (!ds.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    ds += System.IO.Path.DirectorySeparatorChar;
                if (strSearch.StartsWith(ds))
                    return true;
            }
            return false;
        }
    }
}
