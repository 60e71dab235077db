using System.Windows.Media.Imaging;

namespace ZenPoint.Common
{
    /// <summary>
    /// One album; Path is its folder, ending in the separator. Cover and Thumbnail are set by the
    /// import.
    /// </summary>
    public class AlbumInfo : IInfo
    {
        public int AlbumID { get; set; }
        public string Title { get; set; }
        public string Artist { get; set; }
        public string Path { get; set; }
        public BitmapImage Cover { get; set; }
        public BitmapImage Thumbnail { get; set; }
    }
}
