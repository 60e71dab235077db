/*
 * Runs one command-line action against the music library: importing a folder, building a playlist,
 * printing a file's media tags or showing a message. Main checks the arguments, creates music.sdf
 * from music.sql beside the executable when the working directory lacks it, and then dispatches.
 * Import and Playlist go through the library's facades and print what was stored. Exit code 2
 * means bad usage, 1 means a failed import, and 0 means success.
 */
using System;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Threading;
using MusicManager;
using MusicManager.Facade;
using WMF;
using ZenPoint.Common;

namespace Example
{
    /// <summary>
    /// The host's part: drives the library from the command line, in the working directory that
    /// holds music.sdf.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Both the command name and its argument are required; any other count or an unknown
        /// command prints usage and returns 2 before the database is touched.
        /// </summary>
        private static int Main(string[] args)
        {
            // The command match is exact and case-sensitive, so "Import" is rejected.
            if (args.Length != 2 || !new[] { "import", "playlist", "tags", "message" }.Contains(args[0]))
            {
                Console.Error.WriteLine("usage: Example.exe import <folder> | playlist <title> | tags <file> | message <text>");
                return 2;
            }
            if (!File.Exists("music.sdf"))
            {
                // As an installer would have shipped it: the database made from the schema.
                using (SqlCeConnection connection = new SqlCeConnection(ObjectPool.ConnectionString))
                {
                    connection.Open();
                    // The schema file is split at every semicolon, and each piece is run as its
                    // own command on the one open connection.
                    foreach (string statement in File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "music.sql")).Split(';'))
                        new SqlCeCommand(statement, connection).ExecuteNonQuery();
                }
            }
            // Because the database check runs first, every command, even "message", leaves a
            // music.sdf behind.
            switch (args[0])
            {
                case "import":
                    // The folder is made absolute so that its text matches the Path stored by an
                    // earlier import of the same folder.
                    return Import(Path.GetFullPath(args[1]));
                case "playlist":
                    return Playlist(args[1]);
                case "tags":
                    WMFInformation info = new WMFInformation();
                    Console.WriteLine("Read: " + info.ReadWMF(args[1]));
                    Console.WriteLine("Title: {0}\nAlbum: {1}\nArtist: {2}\nGenre: {3}\nTrack: {4}\nYear: {5}\nComposer: {6}\nComment: {7}\nDuration: {8}\nBit rate: {9}\nFile size: {10}",
                        info.Title, info.AlbumTitle, info.Artist, info.Genre, info.Track, info.Year, info.Composer, info.Comment, info.DurationString, info.BitRate, info.FileSize);
                    return 0;
                // Only "message" can reach this branch, since Main rejected every other word.
                default:
                    ZenDialog.ShowMessage(args[1]);
                    return 0;
            }
        }

        /// <summary>
        /// Registers the folder, runs the importer and waits for it to finish, then reports albums,
        /// artists, genres and decades from the resulting collection.
        /// </summary>
        private static int Import(string folder)
        {
            using (ImportFacade facade = new ImportFacade())
            {
                // The comparison is exact string equality, so the same folder written in another
                // form is inserted a second time.
                if (!facade.GetDirectories().Any(d => d.Path == folder))
                    facade.InsertDirectory(folder);
            }
            MusicImporter importer = new MusicImporter();
            MusicCollection collection = null;
            // The handlers are attached before ImportMusic so that no status line or result is
            // missed; collection stays null unless OnImportFinished hands one over.
            importer.OnImportStatusChanged += (sender, message) => Console.WriteLine(message);
            importer.OnImportFinished += (sender, result) => collection = result;
            ImportContext context = new ImportContext();
            // The context is installed on this thread before the import starts, and the thread
            // then blocks on its Completed handle until the import signals it.
            SynchronizationContext.SetSynchronizationContext(context);
            importer.ImportMusic();
            context.Completed.WaitOne();
            if (collection == null)
            {
                Console.Error.WriteLine("The import failed; MusicManager.log in this folder tells why.");
                return 1;
            }
            using (ImportFacade facade = new ImportFacade())
            {
                // Songs are read once and counted per album by matching AlbumID, so an album with
                // no stored songs shows 0.
                var stored = facade.GetSongsIgnoreValid();
                foreach (AlbumInfo album in collection.Albums)
                {
                    Console.WriteLine("Album {0} by {1} in {2}: {3} songs, cover {4}", album.Title, album.Artist, album.Path,
                        stored.Count(s => s.AlbumID == album.AlbumID), album.Cover == null ? "none" : album.Cover.UriSource.ToString());
                }
            }
            Console.WriteLine("Artists: " + string.Join(", ", collection.Artists.Select(a => a.Title)));
            Console.WriteLine("Genres: " + string.Join(", ", collection.Genres.Select(g => g.Title)));
            // The Centeries collection is printed under the heading "Decades".
            Console.WriteLine("Decades: " + string.Join(", ", collection.Centeries.Select(c => c.Title)));
            return 0;
        }

        /// <summary>
        /// Creates a playlist with the given title, adds every stored song to it and then prints
        /// all playlists with their songs.
        /// </summary>
        private static int Playlist(string title)
        {
            PlaylistFacade.InsertPlaylist(title, false, true, false, 0, false, true, true);
            // If the title already exists, the playlist with the largest id gets the songs. Max
            // throws InvalidOperationException when no playlist carries the title.
            int id = PlaylistFacade.SelectAll().Where(p => p.Title == title).Max(p => p.PlayListID);
            using (ImportFacade facade = new ImportFacade())
            {
                // Each run adds the whole song table again, so repeated runs create more playlists
                // of the same songs.
                foreach (SongInfo song in facade.GetSongsIgnoreValid())
                    PlaylistFacade.InsertSong(id, song.SongID);
            }
            // Every playlist is listed here, not just the new one.
            foreach (PlayListInfo playlist in PlaylistFacade.SelectAll())
            {
                Console.WriteLine("Playlist {0} ({1}):", playlist.Title, playlist.PlayListID);
                foreach (SongInfo song in SongsFacade.SelectPlaylist(playlist.PlayListID))
                    Console.WriteLine("  {0} ({1})", song.Title, song.FileName);
            }
            return 0;
        }
    }
}
