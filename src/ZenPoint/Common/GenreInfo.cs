/*
 * Holds a genre's numeric id and title, with no behaviour.
 */
namespace ZenPoint.Common
{
    public class GenreInfo : IInfo
    {
        public int GenreID { get; set; }
        public string Title { get; set; }
    }
}
