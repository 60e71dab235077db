/*
 * Runs a music library import on a BackgroundWorker: it scans the stored folders for files,
 * matches them against the stored albums and songs, then builds a sorted, joined MusicCollection
 * for the caller. ImportMusic starts the worker, and worker_DoWork does the work on a pool thread.
 * Status strings go out through ReportProgress, which worker_ProgressChanged passes on as
 * OnImportStatusChanged. The order inside worker_DoWork matters: albums are pruned first, then
 * stored songs are updated or deleted and their files removed from the scanned set, and only files
 * left in that set are inserted as new songs. worker_RunWorkerCompleted raises OnImportFinished
 * with the collection only when the run neither failed nor was cancelled.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using ZenPoint.Common;
using ZenPoint.Extensions;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenPoint;
using MusicManager.DAL.Helper;
using System.Globalization;
using MusicManager.Facade;
using System.Text.RegularExpressions;
using Shell32;
using StringUtilities;
using FileUtilities;
using Metadata;

namespace MusicManager
{
    using log4net;

    /// <summary>
    /// Each instance owns one worker, so it runs one import at a time.
    /// </summary>
    public class MusicImporter
    {
        #region Private Fields

        /// <summary>
        /// Used only in worker_RunWorkerCompleted to record a failed run.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Culture of the thread that built the importer. worker_DoWork copies it onto the worker
        /// thread so ToLower, Convert and string sorting there behave as on that thread. It is
        /// static, so the most recent constructor call sets it for every instance.
        /// </summary>
        private static CultureInfo currentCulture;
        #endregion

        #region Events

        /// <summary>
        /// Backing delegates for the two events below. The add and remove accessors change them,
        /// and the worker handlers invoke them directly after a null check.
        /// </summary>
        private ImportStatusChanged importStatusChanged;
        private ImportFinished importFinished;

        #endregion

        /// <summary>
        /// Created once in the constructor and reused by every ImportMusic call.
        /// </summary>
        BackgroundWorker worker;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MusicImporter()
        {
            worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            // Loads log4net settings from Config.xml, resolved against the current directory, and
            // keeps watching the file for changes. This runs again for each new instance.
            log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo("Config.xml"));
            currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
        }
        /// <summary>
        /// Receives each status string the worker reports, raised from worker_ProgressChanged on
        /// the thread BackgroundWorker uses for progress.
        /// </summary>
        public event ImportStatusChanged OnImportStatusChanged
        {
            add { importStatusChanged += value; }
            remove { importStatusChanged -= value; }
        }

        /// <summary>
        /// Receives the finished MusicCollection. It is not raised when the run throws or is
        /// cancelled.
        /// </summary>
        public event ImportFinished OnImportFinished
        {
            add { importFinished += value; }
            remove { importFinished -= value; }
        }

        #region Private Methods

        /// <summary>
        /// Turns a four-character year string into a decade number by integer division, e.g. "1987"
        /// gives 1987 / 10 = 198. Any other length, or text Convert.ToUInt32 rejects such as
        /// "19a7", gives 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int getYear(string year)
        {
            if (year.Length != 4)
            {
                return 0;
            }

            try
            {
                return (int)Convert.ToUInt32(year) / 10;
            }
            catch (Exception) { }
            return 0;
        }

        /// <summary>
        /// Runs on the worker thread, and anything it throws ends the run and reaches
        /// worker_RunWorkerCompleted as e.Error. A cancelled run returns from inside the try, so
        /// the facade is still disposed, but "Parsing finished" is not reported and e.Result stays
        /// unset.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Applied first so every culture-sensitive call below uses the culture of the thread
            // that created the importer, whatever the pool thread had.
            System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
            TimeSpan myTime = TimeSpan.MinValue;
            worker.ReportProgress(0, "Search music in directories"); //0

            var alvirexImportFacade = new ImportFacade();
            try
            {
                myTime = TimerHelper.StartTimer(myTime);
                var directories = alvirexImportFacade.GetDirectories();
                // With no stored folders, the user's My Music folder is stored and also added to
                // the in-memory list with ID 0, so this same run already scans it.
                if (directories.Count == 0)
                {
                    var systemMusicPath = Environment.GetFolderPath(System.Environment.SpecialFolder.MyMusic);
                    alvirexImportFacade.InsertDirectory(systemMusicPath);
                    directories.Add(new ZenPoint.Common.DirectoryInfo { DirectoryID = 0, Path = systemMusicPath });
                }

                // Loaded before any deletion, so the list still holds albums deleted below.
                // GetAlbum searches it to rebuild song paths.
                var existingAlbums = alvirexImportFacade.GetAlbumsIgnoreValid();

                // Filled by ImageFileHelper.GetFiles with the files found under each root. Entries
                // matched by stored songs are removed below, and whatever remains is inserted as
                // new songs.
                var songHash = new Dictionary<string, FileRecord>();
                // Holds the lower-cased roots that were scanned, compared below with lower-cased
                // album paths so the match ignores case.
                var processedPaths = new List<string>();
                foreach (var directory in directories)
                {
                    // A missing root is skipped and not added to processedPaths, so any album
                    // under it is deleted in the next loop. A scan that throws ends the import
                    // before anything is deleted.
                    if (!Directory.Exists(directory.Path))
                        continue;
                    ImageFileHelper.GetFiles(directory.Path, songHash);
                    processedPaths.Add(directory.Path.ToLower());
                }

                Trace.WriteLine("Files found", TimerHelper.Trace(TimerHelper.EndTimer(myTime)));

                foreach (var album in existingAlbums)
                {
                    // An album is deleted when its folder no longer exists or
                    // StringHelper.HasString finds no match for its lower-cased path among the
                    // scanned roots.
                    if (!Directory.Exists(album.Path) || !StringHelper.HasString(album.Path.ToLower(), processedPaths))
                    {

                        alvirexImportFacade.DeleteAlbum(album.AlbumID);
                        worker.ReportProgress(0, "Delete album " + album.Title);
                    }
                }

                Trace.WriteLine("Existing albums processed", TimerHelper.Trace(TimerHelper.EndTimer(myTime)));

                var existingSongs = alvirexImportFacade.GetSongsIgnoreValid();

                Trace.WriteLine("Existing songs loaded", TimerHelper.Trace(TimerHelper.EndTimer(myTime)));

                foreach (var song in existingSongs)
                {
                    // Checked once per stored song, before any work on it.
                    if (CancelRequested(e))
                        return;
                    // GetAlbum returns null when no album has this ID, and album.Path is read
                    // right after, so every stored song must reference an album in existingAlbums.
                    var album = GetAlbum(existingAlbums, song.AlbumID);

                    // Album paths end with the separator, as shPath does when songs are inserted
                    // below, so this rebuilds the full file path used as the songHash key.
                    var path = album.Path + song.FileName;
                    if (songHash.ContainsKey(path))
                    {
                        var exSong = songHash[path];
                        var fileTime = exSong.GetModified();
                        var songTime = new TimeSpan(fileTime.Ticks);
                        var existingTime = new TimeSpan(song.Modified.Ticks);
                        var timeDiff = songTime.Subtract(existingTime);
                        // Only a difference of one whole second or more counts as a change,
                        // because the cast truncates toward zero. A 0.7 s difference gives 0 and
                        // the song is left alone; 1.2 s gives 1 and its tags are read again.
                        if ((int)timeDiff.TotalSeconds != 0)
                        {
                            var wmfInfo = new WMF.WMFInformation(path);
                            int year = 0;
                            // Only an exactly four-digit tag year is used. Anything else leaves 0,
                            // which becomes 2000 below.
                            if (Regex.IsMatch(wmfInfo.Year, @"^\d{4}$"))
                            {
                                year = Convert.ToInt32(wmfInfo.Year);
                            }

                            // Each text tag is trimmed, cut to 50 characters and capitalised by
                            // StringHelper; a blank album, artist or genre becomes "Unknown"
                            // below.
                            var albumName = StringHelper.BigFirstLetter(StringHelper.CutString(
                                StringHelper.TrimName(
                                wmfInfo.AlbumTitle), 50));

                            // Any song under an internet/Streamripper folder is filed under one
                            // album named "Streamripper". Here the test is case-sensitive on
                            // album.Path, while the insert branch lower-cases the path first.
                            if (album.Path.Contains(Path.Combine("internet", "Streamripper")))
                            {
                                albumName = "Streamripper";
                            }
                            var artistName = StringHelper.BigFirstLetter(StringHelper.CutString(StringHelper.TrimName(wmfInfo.Artist), 50));
                            var title = StringHelper.BigFirstLetter(StringHelper.CutString(StringHelper.TrimName(wmfInfo.Title), 50));
                            var genreName = StringHelper.BigFirstLetter(StringHelper.CutString(StringHelper.TrimName(wmfInfo.Genre), 50));

                            if (albumName.Trim().Length == 0)
                                albumName = "Unknown";

                            if (artistName.Trim().Length == 0)
                                artistName = "Unknown";

                            if (genreName.Trim().Length == 0)
                                genreName = "Unknown";

                            if (year == 0)
                                year = 2000;


                            // usorig is false exactly when the trimmed title is blank; the title
                            // itself is still passed as it is.
                            bool usorig = true;
                            if (title.Trim().Length == 0)
                            {
                                usorig = false;
                            }

                            // Stored with the file's current modified time, so the next run sees
                            // no difference unless the file changes again.
                            alvirexImportFacade.UpdateSong(song.SongID,
                                                          title,
                                                          albumName,
                                                          artistName,
                                                          genreName,
                                                          album.Path,
                                                          song.FileName,
                                                          wmfInfo.Track,
                                                          wmfInfo.Duration,
                                                          StringHelper.CutString(wmfInfo.Comment, 255),
                                                          year.ToString(),
                                                          exSong.GetModified(),
                                                          usorig);
                            worker.ReportProgress(0, "Reinsert song " + song.Title);
                            // Removing the entry keeps the file from being inserted again as a new
                            // song in the loop below. Both branches remove it.
                            songHash.Remove(exSong.GetFileName());
                        }
                        else
                        {
                            songHash.Remove(exSong.GetFileName());
                        }
                    }
                    else
                    {
                        // A stored song with no scanned file at its rebuilt path is deleted.
                        alvirexImportFacade.DeleteSong(song.SongID);
                        worker.ReportProgress(0, "Delete song " + song.Title);
                    }
                }

                Trace.WriteLine("Existing songs processed", TimerHelper.Trace(TimerHelper.EndTimer(myTime)));

                if (songHash.Count > 0)
                {
                    // Insert new song from path
                    foreach (var key in songHash.Keys)
                    {
                        // The loop only reads songHash, so enumerating its keys while inserting is
                        // allowed.
                        if (CancelRequested(e))
                            return;
                        var songData = songHash[key];

                        var longFilePath = songData.GetFileName();

                        var wmfInfo = new WMF.WMFInformation(longFilePath);

                        int year = 0;
                        if (Regex.IsMatch(wmfInfo.Year, @"^\d{4}$"))
                        {
                            year = Convert.ToInt32(wmfInfo.Year);
                        }

                        // The folder part keeps its trailing separator, e.g. "C:\Music\A\x.mp3"
                        // gives "C:\Music\A\" and "x.mp3".
                        var shPath = longFilePath.Substring(0, longFilePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                        var fileName = longFilePath.Substring(longFilePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                        var fi = new FileInfo(longFilePath);

                        var albumName = StringHelper.BigFirstLetter(StringHelper.CutString(StringHelper.TrimName(
                                                                wmfInfo.AlbumTitle), 50));

                        // The path is lower-cased before the check, so any casing of
                        // internet/Streamripper matches.
                        if (longFilePath.ToLower().Contains(Path.Combine("internet", "streamripper")))
                        {
                            albumName = "Streamripper";
                        }
                        
                        var artistName = StringHelper.BigFirstLetter(StringHelper.CutString(StringHelper.TrimName(wmfInfo.Artist), 50));

                        var title = StringHelper.BigFirstLetter(StringHelper.CutString(StringHelper.TrimName(wmfInfo.Title), 50));

                        var genreName = StringHelper.BigFirstLetter(StringHelper.CutString(StringHelper.TrimName(wmfInfo.Genre), 50));


                        if (albumName.Trim().Length == 0)
                            albumName = "Unknown";

                        if (artistName.Trim().Length == 0)
                            artistName = "Unknown";

                        if (genreName.Trim().Length == 0)
                            genreName = "Unknown";

                        if (year == 0)
                            year = 2000;


                        bool usorig = true;
                        if (title.Trim().Length == 0)
                        {
                            usorig = false;
                        }

                        // The tag values get the same trimming, 50-character limit, "Unknown"
                        // defaults, year 2000 default and 255-character comment cut as in the
                        // update branch.
                        alvirexImportFacade.InsertSong(title,
                            albumName, artistName, genreName, shPath,
                            fileName, wmfInfo.Track,
                            wmfInfo.Duration,
                            StringHelper.CutString(wmfInfo.Comment, 255),
                            year.ToString(),
                            songData.GetModified(),
                            usorig);

                        worker.ReportProgress(0, "Insert song: " + title);
                    }

                    // Clearing and dropping the table lets the scanned file records go before the
                    // collection is built.
                    songHash.Clear();
                    songHash = null;
                }

                Trace.WriteLine("New songs processed", TimerHelper.Trace(TimerHelper.EndTimer(myTime)));
                worker.ReportProgress(0, "Update positions");
                // Runs after all deletes and inserts, so the lists read next reflect this run's
                // changes.
                alvirexImportFacade.CleanUp();
                var collection = new MusicCollection();
                // Each list is read back from the facade and sorted with NumberCompare before the
                // views below are built from it.
                collection.Songs = alvirexImportFacade.GetSongs().OrderBy(song => song, new NumberCompare()).ToList();
                collection.Albums = alvirexImportFacade.GetAlbums().OrderBy(album => album, new NumberCompare()).ToList();
                collection.Artists = alvirexImportFacade.GetArtists().OrderBy(artist => artist, new NumberCompare()).ToList();
                collection.Genres = alvirexImportFacade.GetGenres().OrderBy(genre => genre, new NumberCompare()).ToList();
                collection.Playlist = PlaylistFacade.SelectDefault();

                Trace.WriteLine("Collections created", TimerHelper.Trace(TimerHelper.EndTimer(myTime)));
                // Builds one entry per decade present, e.g. songs from "1987" and "1982" both give
                // 198 and a single "198-X" title. Sorting the four-character strings first puts
                // digit-only years, and so their decades, in ascending order.
                var years = collection.Songs.OrderBy(s => s.PublishYear).Where(s => s.PublishYear.Length == 4).Select(s => getYear(s.PublishYear)).Distinct();
                collection.Centeries = new List<CenteryInfo>();
                foreach (var year in years)
                {
                    (collection.Centeries as List<CenteryInfo>).Add(new CenteryInfo { Title = year.ToString() + "-X" });
                }

                Trace.WriteLine("Centeries created", TimerHelper.Trace(TimerHelper.EndTimer(myTime)));

                // The fallback images are loaded once, and the same objects are assigned to every
                // album without a usable cover.
                var default_cover = ImageFileHelper.GetImage(@"pack://application:,,,/images/no_cover.png");
                var default_thumb = ImageFileHelper.GetThumbImage(@"pack://application:,,,/images/no_cover.png");
                foreach (var album in collection.Albums)
                {
                    // Collects candidate cover files for the three fixed names in the album
                    // folder, ordered by the collector's Sort.
                    var priorityCollection = new PriorityImageCollector();
                    ImageFileHelper.FillPriorityCollection(album.Path, "front.jpg", priorityCollection);
                    ImageFileHelper.FillPriorityCollection(album.Path, "cover.jpg", priorityCollection);
                    ImageFileHelper.FillPriorityCollection(album.Path, "folder.jpg", priorityCollection);
                    if (priorityCollection.Count > 0)
                    {
                        priorityCollection.Sort();
                        int fileCounter = 0;
                        var cover = ImageFileHelper.GetImage(album.Path + priorityCollection[fileCounter].FileName);
                        var thumb = ImageFileHelper.GetThumbImage(album.Path + priorityCollection[fileCounter].FileName);
                        // Tries each candidate in sorted order until GetImage returns an image,
                        // and always takes the thumbnail from the same file as the cover. If every
                        // candidate fails, cover stays null and the fallback is used.
                        while (cover == null && fileCounter < priorityCollection.Count - 1)
                        {
                            fileCounter++;
                            cover = ImageFileHelper.GetImage(album.Path + priorityCollection[fileCounter].FileName);
                            thumb = ImageFileHelper.GetThumbImage(album.Path + priorityCollection[fileCounter].FileName);
                        }
                        if (cover == null)
                        {
                            album.Cover = default_cover;
                            album.Thumbnail = default_thumb;
                        }
                        else
                        {

                            album.Cover = cover;
                            album.Thumbnail = thumb;
                        }
                    }
                    else
                    {
                        album.Cover = default_cover;
                        album.Thumbnail = default_thumb;
                    }

                }
                Trace.WriteLine("Covers handled", TimerHelper.Trace(TimerHelper.EndTimer(myTime)));
                // These are inner joins: a song whose AlbumID, ArtistID or GenreID has no match in
                // the sorted lists is left out of every joined view below, though it stays in
                // collection.Songs.
                var records = collection.Songs.Join(collection.Albums, sng => sng.AlbumID, album => album.AlbumID,
                                                     (sng, album) => new { Song = sng, Album = album }).
                                               Join(collection.Artists, e => e.Song.ArtistID, artist => artist.ArtistID,
                                                     (e, artist) => new
                                                                    {
                                                                        e.Song,
                                                                        e.Album,
                                                                        Artist = artist,
                                                                    }).
                                               Join(collection.Genres, e => e.Song.GenreID, genre => genre.GenreID, (e, genre) => new JoinedSongInfo
                                                                    {
                                                                        Title = e.Song.Title,
                                                                        Song = e.Song,
                                                                        Album = e.Album,
                                                                        Artist = e.Artist,
                                                                        Genre = genre,
                                                                    });

                // records is a deferred query, so each OrderBy below runs the three joins again
                // over the same lists.
                collection.AllSongs = records.OrderBy(p => p.Song, new NumberCompare()).ToList();
                // ToDictionary needs each SongID to appear once in records. If an album, artist or
                // genre ID matched more than one entry, it would throw ArgumentException.
                collection.JoinedSongs = records.OrderBy(p => p.Song.Title).ToDictionary(s => s.Song.SongID);
                collection.JoinedAlbums = records.OrderBy(p => p.Album, new NumberCompare()).ToLookup(s => s.Album.AlbumID);
                collection.JoinedArtists = records.OrderBy(p => p.Artist, new NumberCompare()).ToLookup(s => s.Artist.ArtistID);
                collection.JoinedGenres = records.OrderBy(p => p.Genre, new NumberCompare()).ToLookup(s => s.Genre.GenreID);
                // Keyed by the raw year string, while JoinedCenteries groups the same records by
                // the string's GetCentery value.
                collection.JoinedYears = records.OrderBy(s => s.Song.PublishYear).ToLookup(s => s.Song.PublishYear);
                collection.JoinedCenteries = records.OrderBy(s => s.Song.PublishYear).ToLookup(s => s.Song.PublishYear.GetCentery());

                Trace.WriteLine("Collections joined", TimerHelper.Trace(TimerHelper.EndTimer(myTime)));
                // Set last, so a run that throws or is cancelled earlier leaves no result.
                e.Result = collection;
            }
            finally
            {
                // Runs on success, failure and cancellation alike, since the cancel checks return
                // from inside the try.
                if (alvirexImportFacade != null)
                    alvirexImportFacade.Dispose();
            }
            worker.ReportProgress(0, "Parsing finished");
        }

        /// <summary>
        /// A cancelled run stops at its next file and ends as cancelled.
        /// </summary>
        private bool CancelRequested(DoWorkEventArgs e)
        {
            // Setting e.Cancel makes RunWorkerCompleted report Cancelled. Only the two song loops
            // call this, so folder scanning, cover loading and joining run to the end once
            // started.
            e.Cancel = worker.CancellationPending;
            return e.Cancel;
        }

        /// <summary>
        /// Error is checked first, then Cancelled, and only then is Result read, because reading
        /// Result throws after a failure or a cancellation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Log.Error("Error occurred: " + e.Error.Message);
                return;
            }

            if (e.Cancelled)
            {
                return;
            }

            if (importFinished != null)
            {
                importFinished(this, (MusicCollection)e.Result);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Only string user states are forwarded. Every report the worker makes passes a string
            // with progress 0.
            if (e.UserState != null && e.UserState is string)
            {
                var message = e.UserState.ToString();
                if (importStatusChanged != null)
                {
                    importStatusChanged(this, message);
                }
            }
        }

        /// <summary>
        /// Returns the first album with the given ID, or null if no album has it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private AlbumInfo GetAlbum(List<AlbumInfo> albums, int album)
        {
            var algs = albums.Where(n => (n.AlbumID == album));
            AlbumInfo myAlbum = null;
            if (algs.Count() > 0)
            {
                myAlbum = algs.ElementAt(0);
            }

            return myAlbum;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only asks the worker to stop; the run ends at its next check. WorkerSupportsCancellation
        /// is set in ImportMusic, so calling this before the first ImportMusic makes CancelAsync
        /// throw InvalidOperationException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Cancel()
        {
            worker.CancelAsync();
        }
        /// <summary>
        /// Returns at once, and results arrive through OnImportStatusChanged and OnImportFinished.
        /// RunWorkerAsync throws InvalidOperationException if a run on this instance is still busy.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ImportMusic()
        {
            worker.WorkerSupportsCancellation = true;
            worker.WorkerReportsProgress = true;
            worker.RunWorkerAsync();
        }

        #endregion
    }
}
