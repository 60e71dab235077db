namespace ZenPoint.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The decade of a year, labelled as in the importer's Centeries list: "1987" gives
        /// "198-X", and text that is not a four-digit year gives "0-X".
        /// </summary>
        public static string GetCentery(this string year)
        {
            uint value;
            if (year.Length != 4 || !uint.TryParse(year, out value))
                return "0-X";
            return (value / 10) + "-X";
        }
    }
}
