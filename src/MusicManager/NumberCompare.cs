/*
 * Orders items by title so embedded numbers sort by value: each digit run is left-padded with
 * zeros to ten characters before an ordinary string comparison.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ZenPoint.Common;

namespace MusicManager
{
    public class NumberCompare : IComparer<IInfo>
    {
        private string countup(string val)
        {
          // "Track 2" and "Track 10" become "Track 0000000002" and "Track 0000000010", so 2 sorts
          // first. Runs longer than ten digits are left unchanged.
          return val.PadLeft(10, '0');
        }

        #region IComparer<IInfo> Members

        public int Compare(IInfo x, IInfo y)
        {
            string sx = Regex.Replace(x.Title, "[0-9]+", new MatchEvaluator(
            delegate(Match m)
            {
                return countup(m.Value);
            }));
            string sy = Regex.Replace(y.Title, "[0-9]+", new MatchEvaluator(
            delegate(Match m)
            {
                return countup(m.Value);
            }));
            return string.Compare(sx, sy);
        }

        #endregion
    }
}
