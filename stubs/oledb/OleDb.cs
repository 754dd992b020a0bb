// Stand-in for System.Data.OleDb and the Jet database (knockitV2.mdb) behind it, which can't be
// had here: Mono's System.Data.OleDb throws NotImplementedException, even in OleDbConnection's
// finalizer, which ends the process. Compiled into LumiSoft.Net from stubs/ (a type in source wins
// over the framework's), it has just the members that LumiSoft.Net calls and hands them on to
// SQLite through Mono.Data.Sqlite: the connection string's Data Source names the SQLite file, `?`
// parameters bind in order, and OleDbCommandBuilder gives its adapter the INSERT, UPDATE and DELETE
// commands (SqliteCommandBuilder, matching rows by their primary key).
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public enum OleDbType
	{
		Integer = 3,
		Char = 129,
		VarWChar = 202
	}

	public class OleDbConnection
	{
		internal readonly SqliteConnection Inner = new SqliteConnection();
		private string connectionString = "";

		public OleDbConnection()
		{
		}

		public OleDbConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		public string ConnectionString
		{
			get { return connectionString; }
			set
			{
				connectionString = value;
				// Only the Data Source value is kept, and Provider and all other keys are ignored,
				// unlike the real class, which hands the whole string to the named provider; a
				// string without Data Source gives an empty file name.
				Inner.ConnectionString = "Data Source=" + Regex.Match(value, "Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value;
			}
		}

		public void Open()
		{
			Inner.Open();
		}

		public void Close()
		{
			Inner.Close();
		}
	}

	public class OleDbCommand
	{
		internal readonly SqliteCommand Inner = new SqliteCommand();
		private readonly OleDbParameterCollection parameters;
		private OleDbConnection connection;

		public OleDbCommand()
		{
			parameters = new OleDbParameterCollection(Inner);
		}

		public OleDbCommand(string cmdText, OleDbConnection connection) : this()
		{
			CommandText = cmdText;
			Connection = connection;
		}

		public string CommandText
		{
			get { return Inner.CommandText; }
			set { Inner.CommandText = value; }
		}

		public OleDbConnection Connection
		{
			get { return connection; }
			set
			{
				connection = value;
				Inner.Connection = value == null ? null : value.Inner;
			}
		}

		public OleDbParameterCollection Parameters
		{
			get { return parameters; }
		}

		public OleDbDataReader ExecuteReader()
		{
			return new OleDbDataReader(Inner.ExecuteReader());
		}

		public int ExecuteNonQuery()
		{
			return Inner.ExecuteNonQuery();
		}
	}

	/// <summary>
	/// A parameter without a name on the SQLite side, so that it binds to the next `?` in order.
	/// </summary>
	public class OleDbParameter
	{
		internal readonly SqliteParameter Inner = new SqliteParameter();

		internal OleDbParameter(string name, object value)
		{
			Inner.Value = value;
		}

		public OleDbParameter(string name, OleDbType dataType, int size, string srcColumn)
		{
			// Every type except Integer becomes DbType.String, where the real class maps Char to
			// AnsiStringFixedLength; the name is ignored in this stub.
			Inner.DbType = dataType == OleDbType.Integer ? DbType.Int32 : DbType.String;
			Inner.Size = size;
			Inner.SourceColumn = srcColumn;
		}

		public OleDbParameter(string parameterName, OleDbType dbType, int size, ParameterDirection direction, bool isNullable,
			byte precision, byte scale, string srcColumn, DataRowVersion srcVersion, object value) : this(parameterName, dbType, size, srcColumn)
		{
			Inner.Direction = direction;
			Inner.SourceVersion = srcVersion;
			Inner.Value = value;
		}

		public DataRowVersion SourceVersion
		{
			get { return Inner.SourceVersion; }
			set { Inner.SourceVersion = value; }
		}
	}

	public class OleDbParameterCollection
	{
		private readonly SqliteCommand command;

		internal OleDbParameterCollection(SqliteCommand command)
		{
			this.command = command;
		}

		public OleDbParameter Add(OleDbParameter value)
		{
			command.Parameters.Add(value.Inner);
			return value;
		}

		public OleDbParameter Add(string parameterName, OleDbType oleDbType, int size, string sourceColumn)
		{
			return Add(new OleDbParameter(parameterName, oleDbType, size, sourceColumn));
		}

		public OleDbParameter AddWithValue(string parameterName, object value)
		{
			return Add(new OleDbParameter(parameterName, value));
		}
	}

	public class OleDbDataReader
	{
		private readonly SqliteDataReader inner;

		internal OleDbDataReader(SqliteDataReader inner)
		{
			this.inner = inner;
		}

		public object this[string name]
		{
			get { return inner[name]; }
		}

		public bool Read()
		{
			return inner.Read();
		}

		public void Close()
		{
			inner.Close();
		}
	}

	public class OleDbDataAdapter
	{
		internal readonly SqliteDataAdapter Inner = new SqliteDataAdapter();
		private OleDbCommand selectCommand, insertCommand, updateCommand, deleteCommand;

		public OleDbDataAdapter()
		{
		}

		public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
		{
			SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
		}

		public OleDbCommand SelectCommand
		{
			get { return selectCommand; }
			set { selectCommand = value; Inner.SelectCommand = value.Inner; }
		}

		public OleDbCommand InsertCommand
		{
			get { return insertCommand; }
			set { insertCommand = value; Inner.InsertCommand = value.Inner; }
		}

		public OleDbCommand UpdateCommand
		{
			get { return updateCommand; }
			set { updateCommand = value; Inner.UpdateCommand = value.Inner; }
		}

		public OleDbCommand DeleteCommand
		{
			get { return deleteCommand; }
			set { deleteCommand = value; Inner.DeleteCommand = value.Inner; }
		}

		public DataTableMappingCollection TableMappings
		{
			get { return Inner.TableMappings; }
		}

		public int Fill(DataSet dataSet)
		{
			return Inner.Fill(dataSet);
		}

		public int Fill(DataSet dataSet, string srcTable)
		{
			return Inner.Fill(dataSet, srcTable);
		}

		public int Update(DataSet dataSet, string srcTable)
		{
			return Inner.Update(dataSet, srcTable);
		}
	}

	public class OleDbCommandBuilder
	{
		public OleDbCommandBuilder(OleDbDataAdapter adapter)
		{
			// OverwriteChanges matches rows by key alone, unlike the real builder's default,
			// CompareAllSearchableValues, which also compares the original values and fails an
			// update of a row changed in between.
			new SqliteCommandBuilder(adapter.Inner).ConflictOption = ConflictOption.OverwriteChanges;
		}
	}
}
