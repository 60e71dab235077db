/*
 * Maps playlists and their song links between the PlayLists and PlayListSongs tables and
 * PlayListInfo objects, working on a connection the caller opened and owns. Reads go through
 * FillInfo, which consumes one reader row per call and returns null at the end. FillInfoCollection
 * therefore gathers every row, while the single-playlist selects keep only the first. The select
 * queries join songs to count them per playlist; writes are parameterized statements, each run as
 * soon as it is built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlServerCe;
using ZenPoint.Common;

namespace MusicManager.Persists
{
    public class PlayListPersist : SQLPersist
    {
        public PlayListPersist(SqlCeConnection Connection)
            : base(Connection)
        {
        }
        #region Assistent Methods
        /// <summary>
        /// Each column is fetched by the name passed to ReadProperty, and count is never requested,
        /// so the extra column produced by the selects is not mapped.
        /// </summary>
        private PlayListInfo FillInfo(SqlCeDataReader dr)
        {


            PlayListInfo p = null;
            if (dr.Read())
            {
                p = new PlayListInfo();
                p.PlayListID = ReadProperty(dr, "PlayListID").ToInt();
                p.Title = ReadProperty(dr, "Title").ToString();
                p.RandomSelect = ReadProperty(dr, "RandomSelect").ToBoolean();
                p.CanAdd = ReadProperty(dr, "CanAdd").ToBoolean();
                p.Statistic = ReadProperty(dr, "Statistic").ToBoolean();
                p.MaxSongs = ReadProperty(dr, "MaxSongs").ToInt();
                p.DefaultPlayList = ReadProperty(dr, "DefaultPlayList").ToBoolean();
                p.FullControl = ReadProperty(dr, "FullControl").ToBoolean();
                p.ShowAll = ReadProperty(dr, "ShowAll").ToBoolean();
                p.CanPause = ReadProperty(dr, "CanPause").ToBoolean();
            }

            return p;
        }

        /// <summary>
        /// An empty result gives an empty list, never null.
        /// </summary>
        private List<PlayListInfo> FillInfoCollection(SqlCeDataReader dr)
        {
            List<PlayListInfo> list = new List<PlayListInfo>();
            PlayListInfo p = null;
            while ((p = FillInfo(dr))!= null)
            {
                list.Add(p);
            }
            return list;
        }
        #endregion


        internal List<PlayListInfo> SelectAll()
        {
            // The left join keeps playlists with no songs, and grouping by every PlayLists column
            // gives one row per playlist. COUNT counts the joined rows: three linked songs give 3,
            // while no songs still leave one row whose ISNULL yields 0, which counts as 1. The
            // count only drives the ordering, largest first. A column added to PlayLists must also
            // be added to this GROUP BY and the two below, because p.* selects it and SQL requires
            // it to be grouped.
            string sqlCommand = @"SELECT DISTINCT COUNT(ISNULL(ss.PlaylistID,0)) as count, p.*  FROM PlayLists p LEFT OUTER JOIN
                      PlayListSongs ss ON p.PlaylistID = ss.PlaylistID GROUP BY p.PlaylistID,p.Title,p.RandomSelect,p.CanAdd,p.MaxSongs,p.DefaultPlayList,p.Statistic,p.FullControl,p.ShowAll,p.CanPause
                      order by Count desc";
            SqlCeCommand cmd = new SqlCeCommand(sqlCommand, Connection);

            using (cmd)
            using (SqlCeDataReader dr = cmd.ExecuteReader())
            {
                return FillInfoCollection(dr);
            }
        }

        internal PlayListInfo SelectPlaylist(int PlaylistID)
        {
            // Filtering on @id before grouping leaves one group per matching playlist. When
            // nothing matches, the reader is empty and FillInfo returns null.
            string sqlCommand = 
            @"SELECT DISTINCT COUNT(ISNULL(ss.PlaylistID,0)) as count, p.*  FROM PlayLists p LEFT OUTER JOIN
             PlayListSongs ss ON p.PlaylistID = ss.PlaylistID
             where p.PlaylistID = @id
             GROUP BY p.PlaylistID,p.Title,p.RandomSelect,p.CanAdd,p.MaxSongs,p.DefaultPlayList,p.Statistic,p.FullControl,p.ShowAll,p.CanPause";
            SqlCeCommand cmd = new SqlCeCommand(sqlCommand, Connection);
            cmd.Parameters.Add("@id", PlaylistID);            
            // Only the first row is read; the reader is then disposed.
            using (cmd)
            using (SqlCeDataReader dr = cmd.ExecuteReader())
            {
                return FillInfo(dr);
            }

        }
        internal PlayListInfo SelectDefault()
        {
            // Any playlist flagged DefaultPlayList = 1 qualifies. When several do, the query has
            // no ORDER BY, so which one comes first is left to the engine.
            string sqlCommand =
         @"SELECT DISTINCT COUNT(ISNULL(ss.PlaylistID,0)) as count, p.* FROM PlayLists p LEFT OUTER JOIN
             PlayListSongs ss ON p.PlaylistID = ss.PlaylistID
             where p.DefaultPlayList = 1 GROUP BY p.PlaylistID,p.Title,p.RandomSelect,p.CanAdd,p.MaxSongs,p.DefaultPlayList,p.Statistic,p.FullControl,p.ShowAll,p.CanPause";
            SqlCeCommand cmd = new SqlCeCommand(sqlCommand, Connection);

            using (cmd)
            using (SqlCeDataReader dr = cmd.ExecuteReader())
            {
                return FillInfo(dr);
            }
        }
        internal void DeleteOnStart()
        {
            // The subquery picks playlists with both flags at 0. A playlist with either
            // DefaultPlayList or FullControl set keeps its songs.
            string sqlCommand = @"DELETE FROM PlayListSongs where PlaylistID in (Select PlaylistID from Playlists where DefaultPlayList = 0 and FullControl = 0)";
            SqlCeCommand cmd = new SqlCeCommand(sqlCommand, Connection);
            cmd.ExecuteNonQuery();
        }
        internal void DeletePlaylist(int PlaylistID)
        {
            // Song links are deleted before the playlist row, each in its own command as the
            // engine runs one statement per command, so no PlayListSongs row is left pointing at a
            // removed playlist.
            string sqlCommand = @"DELETE FROM PlayListSongs where PlaylistID = @playlistid";
            SqlCeCommand cmd = new SqlCeCommand(sqlCommand, Connection);
            cmd.Parameters.Add("@playlistid", PlaylistID);
            cmd.ExecuteNonQuery();
            // The variable is reused for a fresh command with its own parameter collection, so
            // @playlistid must be added again.
            cmd = new SqlCeCommand(@"DELETE FROM Playlists where PlaylistID = @playlistid", Connection);
            cmd.Parameters.Add("@playlistid", PlaylistID);
            cmd.ExecuteNonQuery();
        }
        internal void DeleteSongFromPlaylist(int SongID)
        {
            string sqlCommand = @"DELETE FROM PlayListSongs where SongID = @songID";
            SqlCeCommand cmd = new SqlCeCommand(sqlCommand, Connection);
            cmd.Parameters.Add("@songID", SongID);
            cmd.ExecuteNonQuery();
        }
        internal void DeleteAllSongFromPlaylist(int PlaylistID)
        {
            // Leaves the playlist row itself in place, unlike DeletePlaylist.
            string sqlCommand = @"DELETE FROM PlayListSongs where PlaylistID = @PlaylistID";
            SqlCeCommand cmd = new SqlCeCommand(sqlCommand, Connection);
            cmd.Parameters.Add("@PlaylistID", PlaylistID);
            cmd.ExecuteNonQuery();
        }
        internal void InsertSong(int PlaylistID, int SongID)
        {
            // Nothing here looks for an existing pair before inserting.
            string sqlCommand = @"insert into PlaylistSongs (PlaylistID, SongID) values (@playlist,@song)";
            SqlCeCommand cmd = new SqlCeCommand(sqlCommand, Connection);
            cmd.Parameters.Add("@playlist", PlaylistID);
            cmd.Parameters.Add("@song", SongID);
            cmd.ExecuteNonQuery();
        }


        internal void DeleteSong(int PlaylistID, int SongID)
        {
            // Removes every row for that pair, so duplicate links are removed together.
            string sqlCommand = @"DELETE FROM PlayListSongs where PlaylistID = @playlist and Songid = @song";
            SqlCeCommand cmd = new SqlCeCommand(sqlCommand, Connection);
            cmd.Parameters.Add("@playlist", PlaylistID);
            cmd.Parameters.Add("@song", SongID);
            cmd.ExecuteNonQuery();
        }

        internal void DelDefaults()
        {
            // Full-control playlists survive even when flagged as default.
            SqlCeCommand cmd = new SqlCeCommand(@"DELETE FROM PlayLists where DefaultPlayList = 1 and Fullcontrol = 0", Connection);
            cmd.ExecuteNonQuery();
        }

        internal void SetAsDefault(int PlaylistID)
        {
            // Leaves all other columns and other playlists unchanged. An unknown ID updates no
            // rows and raises no error.
            string sqlCommand = @"UPDATE PlayLists SET DefaultPlayList = 1 where PlaylistID = @PlaylistID";
            SqlCeCommand cmd = new SqlCeCommand(sqlCommand, Connection);
            cmd.Parameters.Add("@PlaylistID", PlaylistID);
            cmd.ExecuteNonQuery();
        }

        internal void InsertPlaylist(string title, bool randomselect, bool canadd, 
            bool statistic, int maxsongs, bool fullcontrol, bool showall, bool canpause)
        {
            // DefaultPlayList takes the randomselect value.
            string sqlCommand = @"insert into PlayLists (Title, RandomSelect, CanAdd, MaxSongs, DefaultPlayList, Statistic, FullControl, ShowAll, CanPause)
                                values (@title,@randomselect, @canadd, @maxsongs,@randomselect, @statistic, @fullcontrol, @showall, @canpause)";
            SqlCeCommand cmd = new SqlCeCommand(sqlCommand, Connection);
            cmd.Parameters.Add("@title", title);
            cmd.Parameters.Add("@randomselect", randomselect);
            cmd.Parameters.Add("@canadd", canadd);
            cmd.Parameters.Add("@statistic", statistic);
            cmd.Parameters.Add("@maxsongs", maxsongs);
            cmd.Parameters.Add("@fullcontrol", fullcontrol);
            cmd.Parameters.Add("@showall", showall);
            cmd.Parameters.Add("@canpause", canpause);
            
            cmd.ExecuteNonQuery();
        }

        internal void UpdatePlaylist(int playlistid, string title, bool randomselect, bool canadd,
            bool statistic, int maxsongs, bool fullcontrol, bool showall, bool canpause)
        {
            // DefaultPlayList is not in the SET list, so editing a playlist keeps its default
            // flag; among updates, only SetAsDefault changes it.
            string sqlCommand = @"update PlayLists set Title = @title, randomselect = @randomselect, canadd = @canadd, maxsongs = @maxsongs,
                            statistic = @statistic, fullcontrol = @fullcontrol, showall = @showall, canpause = @canpause where PlaylistID = @playlistid";
            SqlCeCommand cmd = new SqlCeCommand(sqlCommand, Connection);
            // Parameters are matched by name, so adding them in an order different from the
            // statement is fine.
            cmd.Parameters.Add("@playlistid", playlistid);
            cmd.Parameters.Add("@title", title);
            cmd.Parameters.Add("@randomselect", randomselect);
            cmd.Parameters.Add("@canadd", canadd);
            cmd.Parameters.Add("@statistic", statistic);
            cmd.Parameters.Add("@maxsongs", maxsongs);
            cmd.Parameters.Add("@fullcontrol", fullcontrol);
            cmd.Parameters.Add("@showall", showall);
            cmd.Parameters.Add("@canpause", canpause);

            cmd.ExecuteNonQuery();
        }
    }
}
