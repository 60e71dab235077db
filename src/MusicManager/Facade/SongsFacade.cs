using System.Collections.Generic;
using System.Data.SqlServerCe;
using MusicManager.Persists;
using ZenPoint.Common;

namespace MusicManager.Facade
{
	/// <summary>
	/// Facade for reading the Song records
	/// </summary>
	public static class SongsFacade
	{
		#region Member Variables

		private static string _ConnectionString;
		#endregion


		#region Constructors

		/// <summary>
		/// Sets the connection string
		/// </summary>
		static SongsFacade()
		{
			// Every facade call opens its connection from this string.
			_ConnectionString = ObjectPool.ConnectionString;
		}
		#endregion


		#region Queries

		/// <summary>
		/// Selects all songs
		/// </summary>
		public static List<SongInfo> SelectAll()
		{
			// Each call opens its own connection and disposes it on return, so the returned list
			// must be fully read before the using block ends.
			using ( SqlCeConnection _connection = new SqlCeConnection(_ConnectionString) )
			{
				_connection.Open();
				SongsPersist _persist = new SongsPersist(_connection);
				return _persist.SelectAll();
			}
		}

		/// <summary>
		/// Selects the songs of a playlist
		/// </summary>
		/// <param name="PlaylistID">The playlist ID</param>
		public static List<SongInfo> SelectPlaylist(int PlaylistID)
		{
			using ( SqlCeConnection _connection = new SqlCeConnection(_ConnectionString) )
			{
				_connection.Open();
				SongsPersist _persist = new SongsPersist(_connection);
				return _persist.SelectPlaylist(PlaylistID);
			}
		}

		/// <summary>
		/// Selects the songs of the default playlist
		/// </summary>
		public static List<SongInfo> SelectDefaultPlaylist()
		{
			using ( SqlCeConnection _connection = new SqlCeConnection(_ConnectionString) )
			{
				_connection.Open();
				SongsPersist _persist = new SongsPersist(_connection);
				return _persist.SelectDefaultPlaylist();
			}
		}
		#endregion
	}
}
