/*
 * Gives the rest of the program static entry points for playlist storage. Each method opens its
 * own SqlCeConnection from a connection string captured once and passes the open connection to a
 * new PlayListPersist. It then calls the matching method there and returns its result. Leaving the
 * using block closes the connection, even when the call throws. Nothing carries over between calls
 * except that string, and a database exception passes straight to the caller.
 */
using System.Collections.Generic;
using ZenPoint.Common;
using MusicManager.Persists;
using System.Data.SqlServerCe;

namespace MusicManager.Facade
{
    public static class PlaylistFacade
    {


        #region Static Members
        static string connStr;
        /// <summary>
        /// The type initializer copies the string once, on first use of the class. Assigning
        /// ObjectPool.ConnectionString later does not change connStr, so every call keeps using the
        /// first value.
        /// </summary>
        static PlaylistFacade()
        {
            connStr = ObjectPool.ConnectionString;
        }
        #endregion

        #region Custom Methods
        /// <summary>
        /// The list is filled before the connection is disposed, so the returned objects stay
        /// usable afterwards; playlists with the most linked songs come first.
        /// </summary>
        public static List<PlayListInfo> SelectAll()
        {
            using (SqlCeConnection conn = new SqlCeConnection(connStr))
            {
                conn.Open();
                PlayListPersist p = new PlayListPersist(conn);
                return p.SelectAll();
            }
        }

        /// <summary>
        /// Returns null when no playlist has the given ID.
        /// </summary>
        public static PlayListInfo SelectPlaylist(int PlaylistID)
        {
            using (SqlCeConnection conn = new SqlCeConnection(connStr))
            {
                conn.Open();
                PlayListPersist p = new PlayListPersist(conn);
                return p.SelectPlaylist(PlaylistID);
            }
        }
        /// <summary>
        /// Returns null when no playlist is flagged as default, and only one of them when several
        /// are.
        /// </summary>
        public static PlayListInfo SelectDefault()
        {
            using (SqlCeConnection conn = new SqlCeConnection(connStr))
            {
                conn.Open();
                PlayListPersist p = new PlayListPersist(conn);
                return p.SelectDefault();
            }
        }
        /// <summary>
        /// Keeps the playlists themselves and clears only their song links.
        /// </summary>
        public static void DeleteOnStart()
        {
            using (SqlCeConnection conn = new SqlCeConnection(connStr))
            {
                conn.Open();
                PlayListPersist p = new PlayListPersist(conn);
                p.DeleteOnStart();
            }
        }
        public static void DeletePlaylist(int PlaylistID)
        {
            using (SqlCeConnection conn = new SqlCeConnection(connStr))
            {
                conn.Open();
                PlayListPersist p = new PlayListPersist(conn);
                p.DeletePlaylist(PlaylistID);
            }
        }
        /// <summary>
        /// Removes default playlists that are not full-control; their rows in PlayListSongs are
        /// left in place.
        /// </summary>
        public static void DelDefaults()
        {
            using (SqlCeConnection conn = new SqlCeConnection(connStr))
            {
                conn.Open();
                PlayListPersist p = new PlayListPersist(conn);
                p.DelDefaults();
            }
        }

        /// <summary>
        /// Only raises the flag on the given playlist. Other playlists keep theirs, so clearing an
        /// earlier default is up to the caller.
        /// </summary>
        public static void SetAsDefault(int PlaylistID)
        {
            using (SqlCeConnection conn = new SqlCeConnection(connStr))
            {
                conn.Open();
                PlayListPersist p = new PlayListPersist(conn);
                p.SetAsDefault(PlaylistID);
            }
        }

        public static void InsertPlaylist(string title, bool randomselect, bool canadd, 
            bool statistic, int maxsongs, bool fullcontrol, bool showall, bool canpause)
        {
            using (SqlCeConnection conn = new SqlCeConnection(connStr))
            {
                conn.Open();
                PlayListPersist p = new PlayListPersist(conn);
                p.InsertPlaylist(title,randomselect, canadd, 
                    statistic, maxsongs, fullcontrol, showall, canpause);
            }
        }

        public static void UpdatePlaylist(int playlistid, string title, bool randomselect, bool canadd,
            bool statistic, int maxsongs, bool fullcontrol, bool showall, bool canpause)
        {
            using (SqlCeConnection conn = new SqlCeConnection(connStr))
            {
                conn.Open();
                PlayListPersist p = new PlayListPersist(conn);
                p.UpdatePlaylist(playlistid, title, randomselect, canadd, statistic, maxsongs, fullcontrol, showall, canpause);
            }
        }
        
        /// <summary>
        /// Removes the song from every playlist that holds it, not from one list.
        /// </summary>
        public static void DeleteSongFromPlaylist(int SongID)
        {
            using (SqlCeConnection conn = new SqlCeConnection(connStr))
            {
                conn.Open();
                PlayListPersist p = new PlayListPersist(conn);
                p.DeleteSongFromPlaylist(SongID);
            }
        }

        public static void DeleteAllSongFromPlaylist(int PlaylistID)
        {
            using (SqlCeConnection conn = new SqlCeConnection(connStr))
            {
                conn.Open();
                PlayListPersist p = new PlayListPersist(conn);
                p.DeleteAllSongFromPlaylist(PlaylistID);
            }
        }
        public static void InsertSong(int PlaylistID, int SongID)
        {
            using (SqlCeConnection conn = new SqlCeConnection(connStr))
            {
                conn.Open();
                PlayListPersist p = new PlayListPersist(conn);
                p.InsertSong(PlaylistID, SongID);
            }
        }

        public static void DeleteSong(int PlaylistID, int SongID)
        {
            using (SqlCeConnection conn = new SqlCeConnection(connStr))
            {
                conn.Open();
                PlayListPersist p = new PlayListPersist(conn);
                p.DeleteSong(PlaylistID,SongID);
            }
        }
        #endregion


    }
}
