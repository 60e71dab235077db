/*
 * A plain property bag whose only import is System, needed for the DateTime fields.
 */
using System;

namespace ZenPoint.Common
{
    /// <summary>
    /// One row of the songs table.
    /// </summary>
    public class SongInfo : IInfo
    {
        public int SongID { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Program counts an album's songs by matching this value against the album's AlbumID.
        /// </summary>
        public int AlbumID { get; set; }
        public int ArtistID { get; set; }
        public int GenreID { get; set; }
        public string FileName { get; set; }
        public int Track { get; set; }
        public long Duration { get; set; }
        public string Comment { get; set; }
        public string PublishYear { get; set; }
        public DateTime LastTimePlayed { get; set; }
        public int Played { get; set; }
        public DateTime Modified { get; set; }
        public DateTime Created { get; set; }
        /// <summary>
        /// Nothing in this class sets or checks this flag.
        /// </summary>
        public bool Valid { get; set; }
    }
}
