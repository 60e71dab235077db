/*
 * Holds one playlist's id, title and option settings. Program reads only Title and PlayListID from
 * it.
 */
namespace ZenPoint.Common
{
    public class PlayListInfo : IInfo
    {
        public int PlayListID { get; set; }
        public string Title { get; set; }
        public bool RandomSelect { get; set; }
        public bool CanAdd { get; set; }
        public bool Statistic { get; set; }
        public int MaxSongs { get; set; }
        public bool DefaultPlayList { get; set; }
        public bool FullControl { get; set; }
        public bool ShowAll { get; set; }
        public bool CanPause { get; set; }
    }
}
