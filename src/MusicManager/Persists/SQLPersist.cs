using System;
using System.Data.SqlServerCe;

namespace MusicManager.Persists
{
	/// <summary>
	/// Base class for All Persist Layer Objects
	/// </summary>
	public class SQLPersist
	{


		#region Member Variables

		/// <summary>
		/// Shared with the caller; this class never opens, closes or disposes it.
		/// </summary>
		private SqlCeConnection _Connection;
		#endregion


		#region Constructors

		/// <summary>
		/// Constructor that sets the Connection Internally
		/// </summary>
		public SQLPersist(SqlCeConnection connection)
		{
			this._Connection = connection;
		}
		#endregion


		#region Convenience Properties

		/// <summary>
		/// Gets the SQL Connection 
		/// </summary>
		protected SqlCeConnection Connection
		{
			get { return _Connection; }
			
		}

		#endregion


		#region Reading helper functions

		/// <summary>
		/// Little Class to Handle DB Query 
		/// </summary>
		public sealed class FormatProperty
		{

			private object _Value;


			#region Constructors

			/// <summary>
			/// Initializes a new instance of the FormatProperty class.
			/// </summary>
			/// 
			/// <param name="field">
			/// The field value.
			/// </param>
			internal FormatProperty(object field)
			{
				_Value = field;
			}
			#endregion


			#region Conversion Methods

			/// <summary>
			/// Returns a string that represents the current object.
			/// </summary>
			///
			/// <returns>
			/// A string that represents the current object.
			/// </returns>
			public override string ToString()
			{
				// Database nulls arrive as DBNull.Value, not as a C# null, so each converter tests
				// for it and maps it to a fixed fallback.
				if ( _Value != DBNull.Value )
				{
					return _Value.ToString();
				}
				else
				{
					return string.Empty;
				}
			}

			/// <summary>
			/// Converts to bytes.
			/// </summary>
			public byte[] ToBytes()
			{
				if ( _Value != DBNull.Value )
				{
					// Throws InvalidCastException when the column does not hold a byte array.
					return (byte[])_Value;
				}
				else
				{
					return null;
				}
			}

			/// <summary>
			/// Converts to integer
			/// </summary>
			public int ToInt()
			{
				if ( _Value != DBNull.Value )
				{
					return Convert.ToInt32(_Value);
				}
				else
				{
					// DB Null comes back as int.MinValue, so callers must treat that value as "no
					// value" rather than a real number.
					return int.MinValue;
				}
			}
			/// <summary>
			/// Converts long.
			/// </summary>
			/// <returns>DB Null converted into long.MinValue</returns>
			public long ToLong()
			{
				if ( _Value != DBNull.Value )
				{
					return Convert.ToInt64(_Value);
				}
				else
				{
					return long.MinValue;
				}
			}
			/// <summary>
			/// Converts to date time.
			/// </summary>
			public DateTime ToDateTime()
			{
				if ( _Value != DBNull.Value )
				{
					return Convert.ToDateTime(_Value);
				}
				else
				{
					// DateTime.MinValue stands for DB Null, in the same way as the numeric
					// converters.
					return DateTime.MinValue;
				}

			}
			/// <summary>
			/// Converts to double.
			/// </summary>
			public double ToDouble()
			{
				if ( _Value != DBNull.Value )
				{
					return Convert.ToDouble(_Value);
				}
				else
				{
					return double.MinValue;
				}

			}
			/// <summary>
			/// To boolean
			/// </summary>
			public bool ToBoolean()
			{
				if ( _Value != DBNull.Value )
				{
					return Convert.ToBoolean(_Value);
				}
				else
				{
					return false;
				}
			}
			/// <summary>
			/// To Boolean with Default value
			/// </summary>
			/// <param name="bDefaultValue">Value returned for DB Null</param>
			public bool ToBoolean(bool bDefaultValue)
			{
				if ( _Value != DBNull.Value )
				{
					return Convert.ToBoolean(_Value);
				}
				else
				{
					return bDefaultValue;
				}
			}

			#endregion

		}

		/// <summary>
		/// Reads the column.
		/// </summary>
		/// 
		/// <param name="reader">
		/// The reader.
		/// </param>
		/// <param name="FieldName">
		/// Name of the column.
		/// </param>
		public static FormatProperty ReadProperty(SqlCeDataReader reader, string FieldName)
		{
			// Throws IndexOutOfRangeException when the reader has no column with this name.
			return new FormatProperty(reader[FieldName]);
		}
		#endregion

		public static string SafeSqlString2(string inputSQL)
		{
			// Doubles each single quote for use inside a quoted SQL literal, so O'Brien becomes
			// O''Brien.
			return inputSQL.Replace("'", "''");

		}
	}
}
