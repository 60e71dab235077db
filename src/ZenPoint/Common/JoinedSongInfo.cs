namespace ZenPoint.Common
{
    /// <summary>
    /// A song with its album, artist and genre.
    /// </summary>
    public class JoinedSongInfo : IInfo
    {
        public string Title { get; set; }
        public SongInfo Song { get; set; }
        public AlbumInfo Album { get; set; }
        public ArtistInfo Artist { get; set; }
        public GenreInfo Genre { get; set; }
    }
}
