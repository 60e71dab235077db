/*
 * Holds an artist's numeric id and title, with no behaviour.
 */
namespace ZenPoint.Common
{
    public class ArtistInfo : IInfo
    {
        public int ArtistID { get; set; }
        public string Title { get; set; }
    }
}
