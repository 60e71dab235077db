using System;
using System.Text.RegularExpressions;

namespace MusicManager.Utils
{
    public static class StringUtil
    {
        #region Formaters
        /// <summary>
        /// The argument is in TimeSpan ticks (100 ns). Fields after the first are padded to two
        /// digits: 65 s gives "1:05", and whole days are dropped, so 25 h gives "1:00:00".
        /// </summary>
        public static string GetDuration(long durarion)
        {
            TimeSpan time = new TimeSpan(durarion);
            if (time.Hours > 0)
            {
                return String.Format("{0:D}",time.Hours) + ":" + String.Format("{0:D2}",time.Minutes) + ":" + String.Format("{0:D2}",time.Seconds);
            }
            else
            {
                return String.Format("{0:D}",time.Minutes) + ":" + String.Format("{0:D2}",time.Seconds);
            }

        }
        /// <summary>
        /// Input in seconds, fields padded to two digits: 3725 gives "01:02:05" and 125 gives
        /// "02:05". Hours are not wrapped at 24.
        /// </summary>
        public static string SecondsToTime(int seconds)
        {
            int hours = seconds / (60 * 60);
            int minutes = seconds / 60;
            minutes = minutes % 60;
            seconds = seconds % 60;
            if (hours > 0)
            {
                return hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
            }
            else
            {
                return minutes.ToString("00") + ":" + seconds.ToString("00");
            }

        }
        public static string GetAlbumArtist(string artist)
        {
            if (artist != "NoCheck")
                {
                    return artist;
                }
            return "NoCheck";
        }

        #endregion

        #region Sorters
        /// <summary>
        /// Left-pads to 10 characters with '0', for example "the" becomes "0000000the"; input
        /// already 10 or more characters long is returned as is.
        /// </summary>
        private static string countup(string val)
        {
            return val.PadLeft(10, '0');
        }

        public static string GetSortString(string title)
        {
            // Only a leading article followed by a space matches and is padded.
            string pattern = @"^(the|a|an) ";
            return Regex.Replace(title,pattern,new MatchEvaluator(DemoReplace));


        }

        private static string DemoReplace(Match m)
        {
            return countup(m.Value);
        }

        #endregion
    }
}
