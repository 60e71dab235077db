/*
 * Collects image file names as ImageFile items that use this list as their ranking source, so
 * sorting the list orders them by the preference patterns.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Data.SqlServerCe;

namespace MusicManager
{
    public class PriorityImageCollector : List<ImageFile>
    {
        /// <summary>
        /// Patterns are matched case-insensitively; a lower index means a stronger preference.
        /// </summary>
        List<string> priority = new List<string>() { @"^cover.jpg$", @".*AND LOGO\.jpg$", @"^folder\.jpg$", @"^frontcover.jpg$", @"^fc\.jpg$" };
        public int GetSortID(string fileName)
        {
            int ret = -1;
            for (int j = 0; j < priority.Count; j++)
            {
                string item = priority[j];
                // The first matching pattern wins, so its index becomes the rank; with no match
                // the result is -1.
                if (Regex.IsMatch(fileName, item, RegexOptions.IgnoreCase | RegexOptions.Compiled)) return j;
            }
            return ret;
        }

        public void AddImageFile(string fileName)
        {
            Add(new ImageFile(this, fileName));
        }
    }
}
