using System.Collections.Generic;
using System.Linq;

namespace ZenPoint.Common
{
    /// <summary>
    /// What an import hands back: the sorted lists, the default playlist, and the songs joined
    /// with their album, artist and genre, looked up by id, year and decade.
    /// </summary>
    public class MusicCollection
    {
        public List<SongInfo> Songs { get; set; }
        public List<AlbumInfo> Albums { get; set; }
        public List<ArtistInfo> Artists { get; set; }
        public List<GenreInfo> Genres { get; set; }
        public PlayListInfo Playlist { get; set; }
        public IEnumerable<CenteryInfo> Centeries { get; set; }
        public List<JoinedSongInfo> AllSongs { get; set; }
        public Dictionary<int, JoinedSongInfo> JoinedSongs { get; set; }
        public ILookup<int, JoinedSongInfo> JoinedAlbums { get; set; }
        public ILookup<int, JoinedSongInfo> JoinedArtists { get; set; }
        public ILookup<int, JoinedSongInfo> JoinedGenres { get; set; }
        public ILookup<string, JoinedSongInfo> JoinedYears { get; set; }
        public ILookup<string, JoinedSongInfo> JoinedCenteries { get; set; }
    }
}
