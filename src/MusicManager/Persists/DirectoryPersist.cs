/*
 * Reads and writes stored directory paths through a connection that the caller supplies and must
 * already have open. FillInfo turns one reader row into a DirectoryInfo and returns null once the
 * reader is exhausted. FillInfoCollection calls it until then, so an empty table gives an empty
 * list. Both select methods share that mapping, so the Directories and PhotoDirectories tables
 * must each expose DirectoryID and Path columns.
 */
using System.Collections.Generic;
using System.Data.SqlServerCe;
using ZenPoint.Common;


namespace MusicManager.Persists
{
    public class DirectoryPersist:SQLPersist
    {
        public DirectoryPersist(SqlCeConnection Connection)
            :base(Connection)
        {
        }
        #region Assistent Methods
        private DirectoryInfo FillInfo(SqlCeDataReader dr)
        {


            DirectoryInfo p = null;
            if (dr.Read())
            {
                p = new ZenPoint.Common.DirectoryInfo();
                p.DirectoryID = ReadProperty(dr, "DirectoryID").ToInt();
                p.Path = ReadProperty(dr, "Path").ToString();

            }

            return p;
        }

        private List<DirectoryInfo> FillInfoCollection(SqlCeDataReader dr)
        {
            List<DirectoryInfo> list = new List<DirectoryInfo>();
            DirectoryInfo p = null;
            while ((p = FillInfo(dr)) != null)
            {
                list.Add(p);
            }
            return list;
        }
        #endregion




        internal List<DirectoryInfo> SelectAll()
        {
            string sqlCommand = @"SELECT * FROM Directories";
            SqlCeCommand cmd = new SqlCeCommand(sqlCommand, Connection);
            using (cmd)
            using (SqlCeDataReader dr = cmd.ExecuteReader())
            {
                return FillInfoCollection(dr);
            }
        }

        internal List<DirectoryInfo> SelectPhotosAll()
        {
            string sqlCommand = "SELECT * FROM PhotoDirectories";
            SqlCeCommand cmd = new SqlCeCommand(sqlCommand, Connection);
            using (cmd)
            using (SqlCeDataReader dr = cmd.ExecuteReader())
            {
                return FillInfoCollection(dr);
            }
        }

        /// <summary>
        /// Adds one row per call. Nothing here looks for the same path before inserting it.
        /// </summary>
        internal void InsertDirectory(string dir)
        {
            string sqlCommand = @"insert into Directories (Path) values (@dir)";
            SqlCeCommand cmd = new SqlCeCommand(sqlCommand, Connection);
            cmd.Parameters.Add("@dir", dir);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Empties the Directories table only; PhotoDirectories is untouched.
        /// </summary>
        internal void DeleteDirectories()
        {
            string sqlCommand = @"DELETE FROM Directories";
            SqlCeCommand cmd = new SqlCeCommand(sqlCommand, Connection);
            cmd.ExecuteNonQuery();
        }
    }
}
