/*
 * Exercises the data facades directly on a fresh database: music folders, the stored library and
 * its lookups, and playlists with their songs. StoreSongs and NewPlaylist are setup shortcuts that
 * return the IDs the tests then pass to PlaylistFacade and SongsFacade. Some checks bypass the
 * facades through TestDatabase.Scalar, either to seed rows no facade writes or to count link rows
 * directly.
 */
using System;
using System.Linq;
using MusicManager.Facade;
using Xunit;

namespace MusicManager.Tests
{
    /// <summary>
    /// Music folders, library queries and playlists on music.sdf.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// Whole seconds, so LibraryListsReturnWhatWasStored can expect this exact value back from
        /// the database.
        /// </summary>
        private static readonly DateTime Modified = new DateTime(2020, 5, 17, 10, 30, 15);

        public LibraryTests()
        {
            // xUnit runs this constructor before every test, so no test sees another's rows.
            TestDatabase.Fresh();
        }

        /// <summary>
        /// All titles share one album, artist, genre and folder and are valid; the IDs come back in
        /// ascending order, and tests treat index i as the i-th title given.
        /// </summary>
        private static int[] StoreSongs(params string[] titles)
        {
            using (ImportFacade facade = new ImportFacade())
            {
                foreach (string title in titles)
                    facade.InsertSong(title, "Album", "Artist", "Rock", "/music/a/", title + ".mp3", 1, 100, "", "1999", Modified, true);
                return facade.GetSongs().OrderBy(s => s.SongID).Select(s => s.SongID).ToArray();
            }
        }

        /// <summary>
        /// Looks the playlist up by title, so titles must be unique within a test or Single throws.
        /// </summary>
        private static int NewPlaylist(string title, bool fullControl)
        {
            // Only fullControl varies between calls; the startup cleanup test depends on it.
            PlaylistFacade.InsertPlaylist(title, false, true, false, 0, fullControl, true, true);
            return PlaylistFacade.SelectAll().Single(p => p.Title == title).PlayListID;
        }

        [Fact]
        public void MusicFoldersAreAddedListedAndCleared()
        {
            // Seeded with raw SQL so DeleteDirectories can be shown to leave photo folders alone.
            TestDatabase.Scalar("INSERT INTO PhotoDirectories (Path) VALUES (@path)", "@path", "/photos");
            using (ImportFacade facade = new ImportFacade())
            {
                facade.InsertDirectory("/music/a");
                facade.InsertDirectory("/music/b");
                Assert.Equal(new[] { "/music/a", "/music/b" }, facade.GetDirectories().Select(d => d.Path).OrderBy(p => p));
                facade.DeleteDirectories();
                Assert.Empty(facade.GetDirectories());
                Assert.Equal("/photos", facade.GetPhotoDirectories().Single().Path);
            }
        }

        [Fact]
        public void PlaylistIsCreatedFilledEmptiedAndDeleted()
        {
            int[] songs = StoreSongs("One", "Two", "Three");
            int id = NewPlaylist("Party", false);
            PlaylistFacade.UpdatePlaylist(id, "Dance", true, false, true, 20, true, false, false);
            PlaylistFacade.SetAsDefault(id);
            var dance = PlaylistFacade.SelectPlaylist(id);
            // DefaultPlayList is true only because of the SetAsDefault call, not the update.
            Assert.Equal(("Dance", true, false, true, 20, true, false, false, true),
                (dance.Title, dance.RandomSelect, dance.CanAdd, dance.Statistic, dance.MaxSongs, dance.FullControl, dance.ShowAll, dance.CanPause, dance.DefaultPlayList));
            Assert.Equal(id, PlaylistFacade.SelectDefault().PlayListID);

            foreach (int song in new[] { songs[2], songs[0], songs[1] })
                PlaylistFacade.InsertSong(id, song);
            // Songs come back in the order they were added (third, first, second), not by SongID.
            Assert.Equal(new[] { songs[2], songs[0], songs[1] }, SongsFacade.SelectPlaylist(id).Select(s => s.SongID));
            PlaylistFacade.DeleteSong(id, songs[0]);
            Assert.Equal(new[] { songs[2], songs[1] }, SongsFacade.SelectPlaylist(id).Select(s => s.SongID));
            PlaylistFacade.DeleteAllSongFromPlaylist(id);
            Assert.Empty(SongsFacade.SelectPlaylist(id));

            // A song is added first, so deleting the playlist must remove its link row too; COUNT
            // comes back as a long, hence 0L.
            PlaylistFacade.InsertSong(id, songs[0]);
            PlaylistFacade.DeletePlaylist(id);
            Assert.Null(PlaylistFacade.SelectPlaylist(id));
            Assert.Empty(PlaylistFacade.SelectAll());
            Assert.Equal(0L, TestDatabase.Scalar("SELECT COUNT(*) FROM PlayListSongs"));
        }

        [Fact]
        public void DeleteSongFromPlaylistTakesTheSongOutOfEveryPlaylist()
        {
            int[] songs = StoreSongs("One", "Two");
            int first = NewPlaylist("First", false), second = NewPlaylist("Second", false);
            foreach (int id in new[] { first, second })
            {
                PlaylistFacade.InsertSong(id, songs[0]);
                PlaylistFacade.InsertSong(id, songs[1]);
            }
            // Takes only a song ID and removes that song from every playlist.
            PlaylistFacade.DeleteSongFromPlaylist(songs[0]);
            Assert.Equal(new[] { songs[1] }, SongsFacade.SelectPlaylist(first).Select(s => s.SongID));
            Assert.Equal(new[] { songs[1] }, SongsFacade.SelectPlaylist(second).Select(s => s.SongID));
        }

        [Fact]
        public void StartupCleanupLeavesThePlaylistsItsCommentsName()
        {
            int song = StoreSongs("One")[0];
            // One playlist for each combination of default and full control, each holding the same
            // song.
            foreach (var (title, isDefault, fullControl) in new[] { ("both", true, true), ("default", true, false), ("full", false, true), ("none", false, false) })
            {
                int id = NewPlaylist(title, fullControl);
                if (isDefault)
                    PlaylistFacade.SetAsDefault(id);
                PlaylistFacade.InsertSong(id, song);
            }
            PlaylistFacade.DeleteOnStart();
            // DeleteOnStart empties only "none", the playlist that is neither default nor full
            // control, and keeps the playlist itself.
            Assert.Equal(new[] { "both", "default", "full" },
                PlaylistFacade.SelectAll().Where(p => SongsFacade.SelectPlaylist(p.PlayListID).Any()).Select(p => p.Title).OrderBy(t => t));
            PlaylistFacade.DelDefaults();
            // DelDefaults removes only "default"; "both" survives through its full control.
            Assert.Equal(new[] { "both", "full", "none" }, PlaylistFacade.SelectAll().Select(p => p.Title).OrderBy(t => t));
        }

        [Fact]
        public void LibraryListsReturnWhatWasStored()
        {
            using (ImportFacade facade = new ImportFacade())
            {
                facade.InsertSong("Song", "Album", "Artist", "Rock", "/music/a/", "song.mp3", 2, 1234, "Live", "1999", Modified, true);
                // An invalid song in the same album shows which queries include invalid rows.
                facade.InsertSong("Draft", "Album", "Artist", "Rock", "/music/a/", "draft.mp3", 0, 0, "", "2000", Modified, false);
                Assert.Equal(new[] { "Draft", "Song" }, facade.GetSongsIgnoreValid().Select(s => s.Title).OrderBy(t => t));
                Assert.Equal("Song", facade.GetSongs().Single().Title);
                Assert.Equal(("Album", "Artist", "/music/a/"), facade.GetAlbums().Select(a => (a.Title, a.Artist, a.Path)).Single());
                Assert.Equal("Album", facade.GetAlbumsIgnoreValid().Single().Title);
                Assert.Equal("Artist", facade.GetArtists().Single().Title);
                Assert.Equal("Rock", facade.GetGenres().Single().Title);
            }
            // SelectAll returns only the valid song, so Single holds.
            var song = SongsFacade.SelectAll().Single();
            Assert.Equal(("Song", "song.mp3", 2, 1234L, "Live", "1999", Modified, true),
                (song.Title, song.FileName, song.Track, song.Duration, song.Comment, song.PublishYear, song.Modified, song.Valid));
            // The default playlist lists the invalid song as well, in the order Draft, Song, which
            // is not the order the songs were inserted.
            Assert.Equal(new[] { "Draft", "Song" }, SongsFacade.SelectDefaultPlaylist().Select(s => s.Title));
        }

        [Fact]
        public void AlbumArtistAndGenreAreReusedWithoutRegardToCase()
        {
            using (ImportFacade facade = new ImportFacade())
                facade.InsertSong("One", "Album", "Abba", "Pop", "/music/a/", "1.mp3", 1, 0, "", "1999", Modified, true);
            using (ImportFacade facade = new ImportFacade())
            {
                // A second facade with every name and even the path in upper case still reuses the
                // existing album, artist and genre rows.
                facade.InsertSong("Two", "ALBUM", "ABBA", "POP", "/MUSIC/A/", "2.mp3", 2, 0, "", "1999", Modified, true);
                Assert.Single(facade.GetAlbums());
                Assert.Single(facade.GetArtists());
                Assert.Single(facade.GetGenres());
                Assert.Single(facade.GetSongs().Select(s => (s.AlbumID, s.ArtistID, s.GenreID)).Distinct());
            }
        }

        [Fact]
        public void AnAlbumWithTwoArtistsBecomesVariousArtists()
        {
            using (ImportFacade facade = new ImportFacade())
            {
                facade.InsertSong("One", "Album", "First", "Pop", "/music/a/", "1.mp3", 1, 0, "", "1999", Modified, true);
                facade.InsertSong("Two", "Album", "Second", "Pop", "/music/a/", "2.mp3", 2, 0, "", "1999", Modified, true);
                // The second artist on the same album changes the album's Artist to "Various
                // Artists".
                Assert.Equal("Various Artists", facade.GetAlbums().Single().Artist);
            }
        }

        [Fact]
        public void DatabaseNullsAreReadAsTheirFallbacks()
        {
            StoreSongs("One");
            var song = SongsFacade.SelectAll().Single();
            // Columns InsertSong never fills read back as MinValue fallbacks.
            Assert.Equal((DateTime.MinValue, int.MinValue, DateTime.MinValue), (song.LastTimePlayed, song.Played, song.Created));
        }
    }
}
