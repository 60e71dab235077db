/*
 * Runs MusicImporter against a folder tree built under the test binaries and checks what lands in
 * the database, the collection it hands back and the status messages it raises. xUnit builds a new
 * instance for every test, so the constructor gives each test a fresh database, a rebuilt tree and
 * a new importer. Import installs an ImportContext, starts the import and blocks until that
 * context signals completion, reading the result from the OnImportFinished handler. StoredFiles
 * reads back what was persisted, independent of the returned collection, and the last two tests
 * cover the StringHelper path helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Example;
using MusicManager.Facade;
using StringUtilities;
using Xunit;
using ZenPoint.Common;

namespace MusicManager.Tests
{
    /// <summary>
    /// MusicImporter on a made-up tree: A with cover.jpg, B with none and a subfolder, C whose
    /// cover.jpg is no image but whose folder.jpg is, D with a song stored beforehand.
    /// </summary>
    public class ImportTests
    {
        private static readonly string Separator = Path.DirectorySeparatorChar.ToString();

        /// <summary>
        /// The tree is rebuilt here for every test, so tests may delete parts of it freely.
        /// </summary>
        private readonly string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "music");

        private readonly List<string> messages = new List<string>();

        // One importer for every run of a test, as a player keeps it.
        private readonly MusicImporter importer;

        /// <summary>
        /// Written only by the OnImportFinished handler, and reset by Import before each run.
        /// </summary>
        private MusicCollection collection;

        public ImportTests()
        {
            // The database is reset before the tree is rebuilt and before the facade below writes
            // into it.
            TestDatabase.Fresh();
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            // Each file is 64 zero bytes with no tags, which is what gives the fallback values
            // SongsWithoutTagsGetTheFallbacks expects.
            foreach (string file in new[] { "A/a1.mp3", "A/a2.mp3", "B/b1.wma", "B/sub/s1.mp3", "C/c1.mp3", "D/stored.mp3" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Folder(file)));
                File.WriteAllBytes(Folder(file), new byte[64]);
            }
            File.Copy("images/no_cover.png", Folder("A/cover.jpg"));
            // C's cover.jpg is text, so only its folder.jpg can serve as the image that the
            // assertion on C's Thumbnail expects.
            File.WriteAllText(Folder("C/cover.jpg"), "no image");
            File.Copy("images/no_cover.png", Folder("C/folder.jpg"));
            using (ImportFacade facade = new ImportFacade())
            {
                // The root is registered before the tree is touched by any test, so
                // AConfiguredFolderThatIsGone can delete it and still have a configured folder to
                // import.
                facade.InsertDirectory(root);
                // Pre-stores D/stored.mp3 with real tags, Valid true and the file's actual write
                // time; it is the one song the first test expects back in the collection.
                facade.InsertSong("Stored", "Best Of", "Band", "Rock", Folder("D/"), "stored.mp3", 1, 0, "", "1987", File.GetLastWriteTime(Folder("D/stored.mp3")), true);
            }
            importer = new MusicImporter();
            // Subscribed once per test, so a second Import call reuses these handlers.
            importer.OnImportStatusChanged += (sender, message) => messages.Add(message);
            importer.OnImportFinished += (sender, result) => collection = result;
        }

        private string Folder(string path)
        {
            // Builds an absolute path with the platform separator, e.g. "B/sub/" becomes root,
            // separator, "B", separator, "sub", separator; the trailing separator matches how
            // album paths are stored.
            return root + Separator + path.Replace("/", Separator);
        }

        private MusicCollection Import(bool cancel = false)
        {
            // Cleared so a run that delivers no collection, such as a cancelled one, returns null
            // rather than the previous run's result.
            collection = null;
            ImportContext context = new ImportContext();
            SynchronizationContext.SetSynchronizationContext(context);
            if (cancel)
                importer.OnImportStatusChanged += (sender, message) => importer.Cancel();
            importer.ImportMusic();
            // Fails the test if the context's Completed handle is not signalled within 60 seconds.
            Assert.True(context.Completed.WaitOne(60000));
            return collection;
        }

        private static string[] StoredFiles()
        {
            using (ImportFacade facade = new ImportFacade())
            {
                var albums = facade.GetAlbumsIgnoreValid().ToDictionary(a => a.AlbumID);
                // Rebuilds each song's full path from its album's Path plus FileName and sorts
                // them so they compare with the sorted expectations; a song whose AlbumID has no
                // album makes the dictionary lookup throw.
                return facade.GetSongsIgnoreValid().Select(s => albums[s.AlbumID].Path + s.FileName).OrderBy(f => f).ToArray();
            }
        }

        [Fact]
        public void ImportStoresEveryFileAndHandsBackTheCollection()
        {
            MusicCollection collection = Import();

            Assert.Equal(new[] { "A/a1.mp3", "A/a2.mp3", "B/b1.wma", "B/sub/s1.mp3", "C/c1.mp3", "D/stored.mp3" }.Select(Folder), StoredFiles());
            // One album per folder that directly holds songs; the root holds none, so it has no
            // album.
            Assert.Equal(new[] { "A/", "B/", "B/sub/", "C/", "D/" }.Select(Folder), collection.Albums.Select(a => a.Path).OrderBy(p => p));
            Assert.Equal(Folder("A/cover.jpg"), collection.Albums.Single(a => a.Path == Folder("A/")).Cover.UriSource.LocalPath);
            // B has no image, so its cover falls back to the packaged no_cover.png.
            Assert.Equal("pack://application:,,,/images/no_cover.png", collection.Albums.Single(a => a.Path == Folder("B/")).Cover.UriSource.OriginalString);
            Assert.Equal(Folder("C/folder.jpg"), collection.Albums.Single(a => a.Path == Folder("C/")).Thumbnail.UriSource.LocalPath);

            // Only the pre-stored song is valid; the tagless imported files come back with Valid
            // false, so Songs and AllSongs hold just this one.
            SongInfo stored = Assert.Single(collection.Songs);
            Assert.Equal(("Stored", "stored.mp3", "1987", true), (stored.Title, stored.FileName, stored.PublishYear, stored.Valid));
            JoinedSongInfo joined = Assert.Single(collection.AllSongs);
            Assert.Equal(("Stored", "Best Of", "Band", "Rock"), (joined.Title, joined.Album.Title, joined.Artist.Title, joined.Genre.Title));
            Assert.Same(stored, collection.JoinedSongs[stored.SongID].Song);
            Assert.Same(stored, collection.JoinedAlbums[stored.AlbumID].Single().Song);
            Assert.Same(stored, collection.JoinedArtists[stored.ArtistID].Single().Song);
            Assert.Same(stored, collection.JoinedGenres[stored.GenreID].Single().Song);
            Assert.Same(stored, collection.JoinedYears["1987"].Single().Song);
            // The year 1987 is grouped under "198-X".
            Assert.Same(stored, collection.JoinedCenteries["198-X"].Single().Song);
            Assert.Equal("198-X", collection.Centeries.Single().Title);
            // An exact match: a tagless song has an empty title, so its message is just "Insert
            // song: ".
            Assert.Contains("Insert song: ", messages);
            Assert.Equal("Parsing finished", messages.Last());
        }

        [Fact]
        public void SongsWithoutTagsGetTheFallbacks()
        {
            Import();
            using (ImportFacade facade = new ImportFacade())
            {
                SongInfo song = facade.GetSongsIgnoreValid().Single(s => s.FileName == "a1.mp3");
                Assert.Equal(("", "2000", false), (song.Title, song.PublishYear, song.Valid));
                Assert.Equal(("Unknown", "Unknown"), facade.GetAlbums().Where(a => a.AlbumID == song.AlbumID).Select(a => (a.Title, a.Artist)).Single());
                Assert.Contains("Unknown", facade.GetGenres().Select(g => g.Title));
            }
        }

        [Fact]
        public void SecondImportDeletesWhatVanishedAndRereadsNothingElse()
        {
            Import();
            File.Delete(Folder("A/a2.mp3"));
            Directory.Delete(Folder("B/sub"), true);
            // Cleared so the check below sees only the second run's messages.
            messages.Clear();

            Assert.NotNull(Import());
            Assert.Equal(new[] { "A/a1.mp3", "B/b1.wma", "C/c1.mp3", "D/stored.mp3" }.Select(Folder), StoredFiles());
            // Exactly three, in order: the B/sub album, whose title is the "Unknown" fallback,
            // then the two vanished songs, each with an empty title.
            Assert.Equal(new[] { "Delete album Unknown", "Delete song ", "Delete song " }, messages.Where(m => !m.StartsWith("Search") && !m.StartsWith("Update") && !m.StartsWith("Parsing")));
        }

        [Fact]
        public void CancelEndsTheImportWithoutACollection()
        {
            // The first status message cancels, so no collection arrives and only the song stored
            // by the constructor remains.
            Assert.Null(Import(true));
            Assert.DoesNotContain("Parsing finished", messages);
            Assert.Equal(new[] { "D/stored.mp3" }.Select(Folder), StoredFiles());
        }

        [Fact]
        public void SongsInTheStreamripperFolderGoToItsAlbum()
        {
            Directory.CreateDirectory(Folder("internet/Streamripper"));
            File.WriteAllBytes(Folder("internet/Streamripper/r1.mp3"), new byte[64]);

            // An album in internet/Streamripper is titled "Streamripper" instead of the "Unknown"
            // fallback.
            Assert.Equal("Streamripper", Import().Albums.Single(a => a.Path == Folder("internet/Streamripper/")).Title);
        }

        [Fact]
        public void AConfiguredFolderThatIsGoneLosesItsSongsAndAlbums()
        {
            Directory.Delete(root, true);

            MusicCollection collection = Import();
            Assert.Empty(collection.Albums);
            Assert.Empty(collection.AllSongs);
            Assert.Empty(StoredFiles());
        }

        [Fact]
        public void TrimNameDropsTheTrackNumberAndTheExtension()
        {
            Assert.Equal("Satu - Satu /- Fiersa Besari", StringHelper.TrimName("04 - Satu - Satu /- Fiersa Besari"));
            // The folder and the ".mp3" extension go, but the leading "01." stays.
            Assert.Equal("01.Hllo", StringHelper.TrimName(@"C:\01.Hllo.mp3"));
            Assert.Equal("Yesterday", StringHelper.TrimName("Yesterday"));
        }

        [Fact]
        public void HasStringMatchesWholeFoldersOnThePlatformSeparator()
        {
            List<string> roots = new List<string> { Separator + "music" };
            Assert.True(StringHelper.HasString(Separator + "music" + Separator + "a" + Separator, roots));
            // "musical" must not match the root "music"; only whole folder names match.
            Assert.False(StringHelper.HasString(Separator + "musical" + Separator + "a" + Separator, roots));
        }
    }
}
