/*
 * Wraps one open SQL Server Compact connection to music.sdf and hands it to short-lived persist
 * objects for each import or query call. Album, artist and genre lookups are cached in
 * dictionaries keyed by lowercased text, so a name already seen skips the persist layer. Song
 * insert and update first resolve album, artist and genre through those caches, then copy the
 * resulting IDs into a SongInfo for the songs persist class. Deleting an album clears the album
 * cache, and CleanUp clears all three caches, so they do not keep IDs of removed rows. The
 * connection opens in the constructor and stays open until Dispose.
 */
using System;
using System.Collections.Generic;
using MusicManager.Persists;
using System.Data.SqlServerCe;
using ZenPoint.Common;

namespace MusicManager.Facade
{
    public class ImportFacade : IDisposable
    {
        private string _connectionString;
        private SqlCeConnection _connection;
        /// <summary>
        /// Keyed by lowercased title followed directly by lowercased path, e.g. "Abbey Road" in
        /// "C:\Music" gives "abbey roadc:\music". The same title in two folders therefore yields
        /// two separate album entries.
        /// </summary>
        private Dictionary<string, AlbumInfo> _albumHashTable;
        private Dictionary<string, GenreInfo> _genreHashTable;
        private Dictionary<string, ArtistInfo> _artistHashTable;

        public ImportFacade()
        {
            _connectionString = "Data Source = music.sdf";
            _albumHashTable = new Dictionary<string, AlbumInfo>();
            _genreHashTable = new Dictionary<string, GenreInfo>();
            _artistHashTable = new Dictionary<string, ArtistInfo>();

            _connection = new SqlCeConnection(_connectionString);
            // Every persist object created by the methods below shares this one connection until
            // Dispose closes it.
            _connection.Open();
        }

        public AlbumInfo InsertAlbum(string Title, string Artist, string Path)
        {
            AlbumInfo Info = null;
            // A null Title or Path throws here at ToLower, before any database work.
            string key = Title.ToLower() + Path.ToLower();
            // A first sighting is stored and returned at once, so the artist check below runs only
            // for albums already in the cache.
            if (!_albumHashTable.ContainsKey(key))
            {
                AlbumPersist data = new AlbumPersist(_connection);
                Info = data.InsertUpdateAlbum(Title, Artist, Path);

                _albumHashTable.Add(key, Info);
                return Info;
            }
            else
            {
                Info = _albumHashTable[key];
            }

            // A second artist on the same album turns it into "Various Artists". Trace: the first
            // track by "A" stores artist A. A track by "B" yields "Various Artists", which differs
            // from A, so the album is written again and the cache entry is replaced. A later track
            // by "C" also yields "Various Artists", which now equals the stored value, so nothing
            // is written. This comparison is case-sensitive, unlike the key.
            string artist = Info.Artist;
            if (artist != Artist)
            {
                artist = "Various Artists";
            }
            if (artist != Info.Artist)
            {
                AlbumPersist data = new AlbumPersist(_connection);
                Info = data.InsertUpdateAlbum(Title, artist, Path);
                _albumHashTable[key] = Info;
            }

            return Info;
        }

        public GenreInfo InsertGenre(string Title)
        {
            GenreInfo Info = null;
            // Lowercasing makes "Rock" and "rock" share one entry; only the spelling seen first
            // reaches the persist layer.
            string key = Title.ToLower();
            if (!_genreHashTable.ContainsKey(key))
            {
                GenrePersist data = new GenrePersist(_connection);
                Info = data.InsertUpdateGenre(Title);
                _genreHashTable.Add(key, Info);
                return Info;
            }
            else
            {
                Info = _genreHashTable[key];
            }
            return Info;
        }

        public ArtistInfo InsertArtist(string Title)
        {
            ArtistInfo Info = null;
            // Same case-insensitive caching as genres: the first spelling of an artist name is the
            // one persisted.
            string key = Title.ToLower();
            if (!_artistHashTable.ContainsKey(key))
            {
                ArtistPersist data = new ArtistPersist(_connection);
                Info = data.InsertUpdateArtist(Title);
                _artistHashTable.Add(key, Info);
                return Info;
            }
            else
            {
                Info = _artistHashTable[key];
            }

            return Info;
        }

        /// <summary>
        /// Resolving the album here can create or rewrite an album row, including the "Various
        /// Artists" change. Path is used only to build the album key and is not stored on the song.
        /// </summary>
        public void UpdateSong(int SongID, string Title, string Album, string Artist, string Genre, string Path, string FileName, int Track, long Duration, string Comment, string PublishYear, DateTime Modified, bool Valid)
        {
            AlbumInfo album = InsertAlbum(Album, Artist, Path);
            ArtistInfo artist = InsertArtist(Artist);
            GenreInfo genre = InsertGenre(Genre);

            SongsPersist data = new SongsPersist(_connection);
            SongInfo song = new SongInfo();
            song.SongID = SongID;
            song.Title = Title;
            song.AlbumID = album.AlbumID;
            song.ArtistID = artist.ArtistID;
            song.GenreID = genre.GenreID;
            song.FileName = FileName;
            song.Track = Track;
            song.Duration = Duration;
            song.Comment = Comment;
            song.PublishYear = PublishYear;
            song.Modified = Modified;
            song.Valid = Valid;
            data.UpdateSong(song);
        }

        /// <summary>
        /// SongID is left unset on the new SongInfo; the other fields are filled the same way as in
        /// UpdateSong.
        /// </summary>
        public void InsertSong(string Title, string Album, string Artist, string Genre, string Path, string FileName, int Track, long Duration, string Comment, string PublishYear, DateTime Modified, bool Valid)
        {
            AlbumInfo album = InsertAlbum(Album, Artist, Path);
            ArtistInfo artist = InsertArtist(Artist);
            GenreInfo genre = InsertGenre(Genre);

            SongsPersist data = new SongsPersist(_connection);
            SongInfo song = new SongInfo();
            song.Title = Title;
            song.AlbumID = album.AlbumID;
            song.ArtistID = artist.ArtistID;
            song.GenreID = genre.GenreID;
            song.FileName = FileName;
            song.Track = Track;
            song.Duration = Duration;
            song.Comment = Comment;
            song.PublishYear = PublishYear;
            song.Modified = Modified;
            song.Valid = Valid;
            data.InsertSong(song);
        }

        #region "Information"
        #region Directories
        /// <summary>
        /// Each read method builds a fresh persist object on the shared connection and returns its
        /// list directly; the caches are neither read nor filled.
        /// </summary>
        public List<ZenPoint.Common.DirectoryInfo> GetDirectories()
        {
            DirectoryPersist data = new DirectoryPersist(_connection);

            return data.SelectAll();
        }

        public void InsertDirectory(string dir)
        {
            DirectoryPersist data = new DirectoryPersist(_connection);

            data.InsertDirectory(dir);
        }

        public void DeleteDirectories()
        {
            DirectoryPersist data = new DirectoryPersist(_connection);

            data.DeleteDirectories();
        }

        public List<ZenPoint.Common.DirectoryInfo> GetPhotoDirectories()
        {
            DirectoryPersist data = new DirectoryPersist(_connection);

            return data.SelectPhotosAll();
        }
        #endregion
        #region Albums
        public List<AlbumInfo> GetAlbumsIgnoreValid()
        {
            AlbumPersist data = new AlbumPersist(_connection);

            return data.SelectAllIgnoreValid();
        }
        public List<AlbumInfo> GetAlbums()
        {
            AlbumPersist data = new AlbumPersist(_connection);

            return data.SelectAll();
        }
        #endregion
        #region Artist
        public List<ArtistInfo> GetArtists()
        {
            ArtistPersist data = new ArtistPersist(_connection);

            return data.SelectAll();
        }
        #endregion
        #region Genre
        public List<GenreInfo> GetGenres()
        {
            GenrePersist data = new GenrePersist(_connection);

            return data.SelectAll();
        }
        #endregion
        #region Songs
        public List<SongInfo> GetSongsIgnoreValid()
        {
            SongsPersist data = new SongsPersist(_connection);

            return data.SelectAllSongs();
        }
        public List<SongInfo> GetSongs()
        {
            SongsPersist data = new SongsPersist(_connection);

            return data.SelectAll();
        }
        #endregion
        #endregion

        #region "Delete"
        public void DeleteAlbum(int AlbumID)
        {
            AlbumPersist data = new AlbumPersist(_connection);
            data.DeleteAlbum(AlbumID);
            // The whole album cache is cleared because its keys are title plus path, not AlbumID,
            // so the matching entry cannot be found by ID.
            _albumHashTable.Clear();
        }

        public void DeleteSong(int SongID)
        {
            SongsPersist data = new SongsPersist(_connection);
            // Songs are not cached, so no dictionary needs clearing here.
            data.DeleteSong(SongID);
        }
        #endregion

        /// <summary>
        /// Cleanup goes through the persist classes and then clears the in-memory caches, so no
        /// cached entry hands out the ID of a removed row.
        /// </summary>
        internal void CleanUp()
        {
            AlbumPersist albumpersist = new AlbumPersist(_connection);
            ArtistPersist artistpersist = new ArtistPersist(_connection);
            GenrePersist genrepersist = new GenrePersist(_connection);

            albumpersist.CleanUp();
            artistpersist.CleanUp();
            genrepersist.CleanUp();
            // The caches are cleared only after all three persist cleanups return; if one of them
            // throws, the cached entries stay.
            _albumHashTable.Clear();
            _genreHashTable.Clear();
            _artistHashTable.Clear();
        }

        public void Dispose()
        {
            _connection.Close();
            _connection.Dispose();
            // The field is null after this call, so calling Dispose a second time throws at Close.
            _connection = null;
        }
    }
}
