using System;

namespace MusicManager.DAL.Helper
{
    /// <summary>
    /// Times the steps of an import for the trace output.
    /// </summary>
    public static class TimerHelper
    {
        /// <summary>
        /// Returns the start time; the argument is the earlier value and is replaced.
        /// </summary>
        public static TimeSpan StartTimer(TimeSpan time)
        {
            return new TimeSpan(DateTime.Now.Ticks);
        }

        /// <summary>
        /// Time passed since start.
        /// </summary>
        public static TimeSpan EndTimer(TimeSpan start)
        {
            return new TimeSpan(DateTime.Now.Ticks) - start;
        }

        public static string Trace(TimeSpan elapsed)
        {
            return elapsed.TotalMilliseconds.ToString("0") + " ms";
        }
    }
}
