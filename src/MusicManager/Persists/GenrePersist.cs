using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using ZenPoint.Common;


namespace MusicManager.Persists
{
	/// <summary>
	/// Persist layer of the Genre Entity
	/// </summary>
	public class GenrePersist : SQLPersist
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// 
		/// <param name="Connection">
		/// The connection.
		/// </param>
		public GenrePersist(SqlCeConnection Connection)
			: base(Connection)
		{

		}
		#endregion

		#region Query methods

		/// <summary>
		/// Fills the info.
		/// </summary>
		/// 
		/// <param name="dr">
		/// The Reader.
		/// </param>
		private GenreInfo FillInfo(SqlCeDataReader dr)
		{
			GenreInfo _Info = null;
			// Advances the reader by one row, so repeated calls walk the result set; null means
			// the rows are exhausted.
			if ( dr.Read() == true )
			{
				_Info = new GenreInfo();
				_Info.GenreID = ReadProperty(dr, "GenreID").ToInt();
				_Info.Title = ReadProperty(dr, "Title").ToString();
			}
			return _Info;
		}
		/// <summary>
		/// Fills the info.
		/// </summary>
		/// 
		/// <param name="dr">
		/// The Reader.
		/// </param>
		private List<GenreInfo> FillInfoCollection(SqlCeDataReader dr)
		{
			List<GenreInfo> _genreInfoList = new List<GenreInfo>();

			GenreInfo _Info = null;
			// Loops until FillInfo returns null on the first Read that finds no row; an empty
			// result gives an empty list.
			while ( (_Info = FillInfo(dr)) != null )
			{
				_genreInfoList.Add(_Info);
			}
			return _genreInfoList;
		}

		#endregion

		#region Queries

		/// <summary>
		/// Insert the genre record.
		/// </summary>
		/// 
		/// <param name="info">
		/// DataStructure of the Record.
		/// </param>
		/// 
		/// <returns>
		/// Returns the record with its new record ID.
		/// </returns>
		public GenreInfo InsertGenre(GenreInfo info)
		{
			int id = -1;
			string _sqlQuery = 
				"INSERT INTO dbo.tblGenres (Title) " +
			  "VALUES (@Title) ";
			SqlCeCommand _command = new SqlCeCommand(_sqlQuery, Connection);

			_command.Parameters.Add("@Title", info.Title);
		
			_command.ExecuteNonQuery();


			// Must run on the same connection straight after the insert, because @@identity
			// reports the last identity value generated on that connection.
			SqlCeCommand _SelectIdentityCommand = new SqlCeCommand("SELECT @@identity", Connection);
			id = Convert.ToInt32(_SelectIdentityCommand.ExecuteScalar());
			info.GenreID = id;
			return info;
		}

		/// <summary>
		/// Updates the genre.
		/// </summary>
		/// 
		/// <param name="info">
		/// DataStructure of the Genre.
		/// </param>
		public void UpdateGenre(GenreInfo info)
		{
			string _sqlQuery = 
				"UPDATE tblGenres Set Title = @Title where GenreID = @GenreID ";
			SqlCeCommand _command = new SqlCeCommand(_sqlQuery, Connection);

			_command.Parameters.Add("@Title", info.Title);
			_command.Parameters.Add("@GenreID", info.GenreID);
			_command.ExecuteNonQuery();
		}

		/// <summary>
		/// Select the Genre Info with The Title
		/// </summary>
		/// <param name="Title">The title to look for</param>
		private GenreInfo GetGenreFromTitle(string Title)
		{
			string _sqlQuery = 
				"SELECT tblGenres.GenreID, tblGenres.Title FROM tblGenres WHERE tblGenres.Title = @Title";
			SqlCeCommand _command = new SqlCeCommand(_sqlQuery, Connection);
			_command.Parameters.Add("@Title", Title);

			using (_command)
			using (SqlCeDataReader _dr = _command.ExecuteReader())
			{
				return FillInfo(_dr);
			}
		}

		/// <summary>
		/// Insert Update The Title With Genre Persist Instance
		/// </summary>
		/// <param name="Title"></param>
		public GenreInfo InsertUpdateGenre(string Title)
		{
			GenreInfo retGenre = null;
			// The lookup uses the SQL comparison of the database, so a row whose title differs
			// only in case can be found here.
			GenreInfo _Genre = this.GetGenreFromTitle(Title);
			if ( _Genre != null )
			{
				// We Still need to update the Title, but it might be identical
				// but in different character case
				if ( _Genre.Title != Title )
				{
					_Genre.Title = Title;
					this.UpdateGenre(_Genre);
				}
				retGenre = _Genre;
			}
			else
			{

				GenreInfo _genre = new GenreInfo();
				_genre.Title = Title;
				// InsertGenre returns the same object with GenreID filled in from the new row.
				retGenre = this.InsertGenre(_genre);
			}
			return retGenre;
		}

		/// <summary>
		/// Shows all Genre Info Records
		/// </summary>
		internal List<GenreInfo> SelectAll()
		{
			string _sqlQuery = 
				"SELECT tblGenres.GenreID, tblGenres.Title FROM dbo.tblGenres";
			SqlCeCommand _command = new SqlCeCommand(_sqlQuery, Connection);
			using (_command)
			using (SqlCeDataReader _dr = _command.ExecuteReader())
			{
				return FillInfoCollection(_dr);
			}
		}
		/// <summary>
		/// Clean up the database
		/// </summary>
		internal void CleanUp()
		{
			string _sqlQuery;
			_sqlQuery =
				"DELETE FROM tblGenres WHERE" +
 "(SELECT Count (tblSongs.GenreID) FROM tblSongs WHERE tblGenres.GenreID = tblSongs.GenreID) = 0";
			SqlCeCommand _command = new SqlCeCommand(_sqlQuery, Connection);
			_command.ExecuteNonQuery();
		}
		#endregion
	}
}
