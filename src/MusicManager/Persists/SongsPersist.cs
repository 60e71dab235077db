/*
 * Reads and writes rows of the songs table through parameterized SQL commands on a connection
 * supplied by the caller. Every select passes its data reader to FillInfoCollection, which calls
 * FillInfo until it returns null, mapping each row's columns by name into a SongInfo. Insert and
 * update bind the same eleven song fields, and update also binds SongID for its WHERE clause.
 * LastTimePlayed, Played and Created are read but not written by this class.
 */
using System.Collections.Generic;
using System.Data.SqlServerCe;
using ZenPoint.Common;

namespace MusicManager.Persists
{
    public class SongsPersist : SQLPersist
    {
        public SongsPersist(SqlCeConnection Connection)
            : base(Connection)
        {
        }

        #region Based method
        /// <summary>
        /// Advances the reader by one row and returns null once no rows remain, which is the stop
        /// signal for FillInfoCollection. Columns are looked up by name, so every select feeding
        /// this method must return all fifteen columns read below.
        /// </summary>
        private SongInfo FillInfo(SqlCeDataReader dr)
        {
            SongInfo Info = null;
            if (dr.Read())
            {
                Info = new SongInfo();

                Info.SongID = SQLPersist.ReadProperty(dr, "SongID").ToInt();
                Info.Title = SQLPersist.ReadProperty(dr, "Title").ToString();
                Info.AlbumID = SQLPersist.ReadProperty(dr, "AlbumID").ToInt();
                Info.ArtistID = SQLPersist.ReadProperty(dr, "ArtistID").ToInt();
                Info.GenreID = SQLPersist.ReadProperty(dr, "GenreID").ToInt();
                Info.FileName = SQLPersist.ReadProperty(dr, "FileName").ToString();
                Info.Track = SQLPersist.ReadProperty(dr, "Track").ToInt();
                Info.Duration = SQLPersist.ReadProperty(dr, "Duration").ToLong();
                Info.Comment = SQLPersist.ReadProperty(dr, "Comment").ToString();
                Info.PublishYear = SQLPersist.ReadProperty(dr, "PublishYear").ToString();
                Info.LastTimePlayed = SQLPersist.ReadProperty(dr, "LastTimePlayed").ToDateTime();
                Info.Played = SQLPersist.ReadProperty(dr, "Played").ToInt();
                Info.Modified = SQLPersist.ReadProperty(dr, "Modified").ToDateTime();
                Info.Created = SQLPersist.ReadProperty(dr, "Created").ToDateTime();
                Info.Valid = SQLPersist.ReadProperty(dr, "Valid").ToBoolean();
            }
            return Info;
        }

        private List<SongInfo> FillInfoCollection(SqlCeDataReader dr)
        {
            List<SongInfo> SongCollection = new List<SongInfo>();

            SongInfo Info = null;
            // An empty result set gives an empty list, not null.
            while ((Info = FillInfo(dr)) != null)
            {
                SongCollection.Add(Info);
            }
            return SongCollection;
        }
        #endregion

        #region Insert, Update
        public void InsertSong(SongInfo info)
        {
            string sql = "INSERT songs (" +
              "Title, AlbumID, ArtistID, GenreID, FileName, Track, Duration, Comment, PublishYear, Modified, Valid)" +
              "VALUES (" +
                "@Title, @AlbumID, @ArtistID, @GenreID, @FileName, @Track, @Duration, @Comment, @PublishYear, @Modified, @Valid)";
            SqlCeCommand cmd = new SqlCeCommand(sql, Connection);
            cmd.Parameters.Add("@Title", info.Title);
            cmd.Parameters.Add("@AlbumID", info.AlbumID);
            cmd.Parameters.Add("@ArtistID", info.ArtistID);
            cmd.Parameters.Add("@GenreID", info.GenreID);
            cmd.Parameters.Add("@FileName", info.FileName);
            cmd.Parameters.Add("@Track", info.Track);
            cmd.Parameters.Add("@Duration", info.Duration);
            cmd.Parameters.Add("@Comment", info.Comment);
            cmd.Parameters.Add("@PublishYear", info.PublishYear);
            cmd.Parameters.Add("@Modified", info.Modified);
            cmd.Parameters.Add("@Valid", info.Valid);

            // The new row's SongID is not read back, so the caller's SongInfo keeps whatever
            // SongID it already had.
            cmd.ExecuteNonQuery();
        }

        public void UpdateSong(SongInfo info)
        {
            string sql = "UPDATE songs SET " +
              "Title=@Title, AlbumID=@AlbumID, ArtistID=@ArtistID, GenreID=@GenreID, FileName=@FileName, Track=@Track, Duration=@Duration, Comment=@Comment, PublishYear=@PublishYear, Modified=@Modified, Valid=@Valid " +
              "WHERE SongID=@SongID";

            SqlCeCommand cmd = new SqlCeCommand(sql, Connection);
            // If no row matches SongID, the update changes zero rows; the affected count is
            // ignored, so no error is raised here.
            cmd.Parameters.Add("@SongID", info.SongID);
            cmd.Parameters.Add("@Title", info.Title);
            cmd.Parameters.Add("@AlbumID", info.AlbumID);
            cmd.Parameters.Add("@ArtistID", info.ArtistID);
            cmd.Parameters.Add("@GenreID", info.GenreID);
            cmd.Parameters.Add("@FileName", info.FileName);
            cmd.Parameters.Add("@Track", info.Track);
            cmd.Parameters.Add("@Duration", info.Duration);
            cmd.Parameters.Add("@Comment", info.Comment);
            cmd.Parameters.Add("@PublishYear", info.PublishYear);
            cmd.Parameters.Add("@Modified", info.Modified);
            cmd.Parameters.Add("@Valid", info.Valid);

            cmd.ExecuteNonQuery();
        }
        #endregion

        #region "Select"
        /// <summary>
        /// Unlike SelectAll, invalid songs are included. Rows that match in every column except
        /// Modified collapse into one carrying the latest Modified. The result is ordered newest
        /// first.
        /// </summary>
        internal List<SongInfo> SelectAllSongs()
        {
            string sql = "SELECT " +
            "SongID, Title, AlbumID, ArtistID, GenreID, FileName, Track, Duration, Comment, PublishYear, LastTimePlayed, Played, MAX(Modified) AS Modified, Created, Valid " +
            "FROM songs " +
            "GROUP BY " +
              "SongID, Title, AlbumID, ArtistID, GenreID, FileName, Track, Duration, Comment, PublishYear, LastTimePlayed, Played, Created, Valid " +
            "ORDER BY " +
              "Modified DESC";

            SqlCeCommand cmd = new SqlCeCommand(sql, Connection);
            using (cmd)
            using (SqlCeDataReader dr = cmd.ExecuteReader())
            {
                return FillInfoCollection(dr);
            }
        }

        /// <summary>
        /// Only rows with Valid=1 are returned, in no specified order.
        /// </summary>
        internal List<SongInfo> SelectAll()
        {
            string sql = "SELECT " +
             "SongID, Title, AlbumID, ArtistID, GenreID, FileName, Track, Duration, Comment, PublishYear, LastTimePlayed, Played, Modified, Created, Valid " +
             "FROM songs " +
             "WHERE Valid=1";

            SqlCeCommand cmd = new SqlCeCommand(sql, Connection);
            using (cmd)
            using (SqlCeDataReader dr = cmd.ExecuteReader())
            {
                return FillInfoCollection(dr);
            }
        }
        #endregion

        #region "Delete"
        internal void DeleteSong(int SongID)
        {
            string sql = "DELETE songs " +
                "WHERE SongID=@SongID";

            SqlCeCommand cmd = new SqlCeCommand(sql, Connection);
            cmd.Parameters.Add("@SongID", SongID);

            // A SongID with no matching row deletes nothing and raises no error here.
            cmd.ExecuteNonQuery();
        }
        #endregion

        #region "Playlist"
        /// <summary>
        /// Follows playlist to playlistsongs to songs, keeps valid songs and returns them in
        /// SongOrder. A song listed twice in the playlist appears twice in the result.
        /// </summary>
        internal List<SongInfo> SelectPlaylist(int PlaylistID)
        {
            string sql = "SELECT " +
                "s.SongID, s.Title, s.AlbumID, s.ArtistID, s.GenreID, s.FileName, s.Track, s.Duration, s.Comment, s.PublishYear, s.LastTimePlayed, s.Played, s.Modified, s.Created, s.Valid " +
                "FROM playlists p " +
                    "INNER JOIN playlistsongs ps ON p.PlaylistID=ps.PlaylistID " +
                    "INNER JOIN songs s ON ps.SongID=s.SongID " +
                "WHERE " +
                      "p.PlaylistID=@PlaylistID AND Valid=1 " +
                "ORDER BY " +
                      "ps.SongOrder";
            SqlCeCommand cmd = new SqlCeCommand(sql, Connection);
            cmd.Parameters.Add("@PlaylistID", PlaylistID);

            using (cmd)
            using (SqlCeDataReader dr = cmd.ExecuteReader())
            {
                return FillInfoCollection(dr);
            }
        }

        /// <summary>
        /// Returns every song sorted by title, including invalid ones; the playlist tables are not
        /// used.
        /// </summary>
        internal List<SongInfo> SelectDefaultPlaylist()
        {
            string sql = "SELECT " +
                "s.SongID, s.Title, s.AlbumID, s.ArtistID, s.GenreID, s.FileName, s.Track, s.Duration, s.Comment, s.PublishYear, s.LastTimePlayed, s.Played, s.Modified, s.Created, s.Valid " +
                "FROM songs s " +
                "ORDER BY " +
                    "Title";

            SqlCeCommand cmd = new SqlCeCommand(sql, Connection);

            using (cmd)
            using (SqlCeDataReader dr = cmd.ExecuteReader())
            {
                return FillInfoCollection(dr);
            }
        }
        #endregion
    }
}
