// A stand-in for Hitachi's HiRDB .NET client (Hitachi.HiRDB), handing the work to PostgreSQL through Npgsql.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Hitachi.HiRDB
{
    // ii_sql2h_l: new HiRDBConnection(), then ConnectionString, Open(), CreateCommand(),
    // BeginTransaction() and Close() through IDbConnection.
    public class HiRDBConnection : IDbConnection
    {
        internal NpgsqlConnection connection_n = new NpgsqlConnection();
        private string connection_s = "";

        public string ConnectionString
        {
            get { return connection_s; }
            set
            {
                connection_s = value;
                connection_n.ConnectionString = npgsql_s( value );
            }
        }

        // "PDHOST=host[:port];userid="user";password="pass";" in Npgsql's words; it names no
        // database, so PostgreSQL's default, the one named as the user, is the one reached.
        private static string npgsql_s( string connection_si )
        {
            DbConnectionStringBuilder hirdb_n = new DbConnectionStringBuilder();
            hirdb_n.ConnectionString = connection_si;
            NpgsqlConnectionStringBuilder pg_n = new NpgsqlConnectionStringBuilder();
            string[] host_sx = value_s( hirdb_n, "PDHOST" ).Split( ':' );
            pg_n.Host = host_sx[0];
            if ( 1 < host_sx.Length )
                pg_n.Port = int.Parse( host_sx[1] );
            pg_n.Username = value_s( hirdb_n, "userid" );
            pg_n.Password = value_s( hirdb_n, "password" );
            return pg_n.ConnectionString;
        }

        private static string value_s( DbConnectionStringBuilder builder_ni, string key_si )
        {
            object value_o;
            return builder_ni.TryGetValue( key_si, out value_o ) ? value_o.ToString() : "";
        }

        public void Open()
        {
            HiRDBException.run( connection_n.Open );
        }

        public IDbCommand CreateCommand()
        {
            return new HiRDBCommand( this );
        }

        public IDbTransaction BeginTransaction()
        {
            return new HiRDBTransaction( this, HiRDBException.run( () => connection_n.BeginTransaction() ) );
        }

        public void Close()
        {
            connection_n.Close();
        }

        // the rest of IDbConnection, which ii_sql2h_l does not call, as Npgsql has it
        int IDbConnection.ConnectionTimeout => connection_n.ConnectionTimeout;
        string IDbConnection.Database => connection_n.Database;
        ConnectionState IDbConnection.State => connection_n.State;
        /// <summary>
        /// Unlike BeginTransaction() above, this member and the other explicit ones below call
        /// Npgsql outside HiRDBException.run, so a database error from them reaches the caller as
        /// an NpgsqlException, not as the HiRDBException the real client throws.
        /// </summary>
        IDbTransaction IDbConnection.BeginTransaction( IsolationLevel level_ni ) => new HiRDBTransaction( this, connection_n.BeginTransaction( level_ni ) );
        void IDbConnection.ChangeDatabase( string database_si ) => connection_n.ChangeDatabase( database_si );
        void IDisposable.Dispose() => connection_n.Dispose();
    }

    // ii_sql2h_l: CommandTimeout, Transaction, CommandText, Connection and ExecuteReader().
    public class HiRDBCommand : IDbCommand
    {
        private NpgsqlCommand command_n;
        private HiRDBConnection connection_n;
        private HiRDBTransaction transaction_n;

        internal HiRDBCommand( HiRDBConnection connection_ni )
        {
            connection_n = connection_ni;
            command_n = connection_ni.connection_n.CreateCommand();
        }

        public int CommandTimeout
        {
            get { return command_n.CommandTimeout; }
            set { command_n.CommandTimeout = value; }
        }

        public string CommandText
        {
            get { return command_n.CommandText; }
            set { command_n.CommandText = value; }
        }

        public IDbConnection Connection
        {
            get { return connection_n; }
            set
            {
                connection_n = (HiRDBConnection)value;
                command_n.Connection = null == connection_n ? null : connection_n.connection_n;
            }
        }

        public IDbTransaction Transaction
        {
            get { return transaction_n; }
            set
            {
                transaction_n = (HiRDBTransaction)value;
                command_n.Transaction = null == transaction_n ? null : transaction_n.transaction_n;
            }
        }

        public IDataReader ExecuteReader()
        {
            return new HiRDBDataReader( HiRDBException.run( () => command_n.ExecuteReader() ) );
        }

        // the rest of IDbCommand, which ii_sql2h_l does not call, as Npgsql has it
        CommandType IDbCommand.CommandType { get => command_n.CommandType; set => command_n.CommandType = value; }
        IDataParameterCollection IDbCommand.Parameters => command_n.Parameters;
        UpdateRowSource IDbCommand.UpdatedRowSource { get => command_n.UpdatedRowSource; set => command_n.UpdatedRowSource = value; }
        void IDbCommand.Cancel() => command_n.Cancel();
        IDbDataParameter IDbCommand.CreateParameter() => command_n.CreateParameter();
        /// <summary>
        /// As in HiRDBConnection, these explicit members skip HiRDBException.run, so
        /// ExecuteNonQuery, ExecuteScalar and ExecuteReader(CommandBehavior) hand a failing
        /// statement's NpgsqlException straight to the caller instead of a HiRDBException with an
        /// ErrorCode.
        /// </summary>
        int IDbCommand.ExecuteNonQuery() => command_n.ExecuteNonQuery();
        IDataReader IDbCommand.ExecuteReader( CommandBehavior behavior_ni ) => new HiRDBDataReader( command_n.ExecuteReader( behavior_ni ) );
        object IDbCommand.ExecuteScalar() => command_n.ExecuteScalar();
        void IDbCommand.Prepare() => command_n.Prepare();
        void IDisposable.Dispose() => command_n.Dispose();
    }

    // ii_sql2h_l: Commit() and Rollback().
    public class HiRDBTransaction : IDbTransaction
    {
        internal NpgsqlTransaction transaction_n;
        private HiRDBConnection connection_n;

        internal HiRDBTransaction( HiRDBConnection connection_ni, NpgsqlTransaction transaction_ni )
        {
            connection_n = connection_ni;
            transaction_n = transaction_ni;
        }

        public void Commit()
        {
            HiRDBException.run( transaction_n.Commit );
        }

        public void Rollback()
        {
            HiRDBException.run( transaction_n.Rollback );
        }

        // the rest of IDbTransaction, which ii_sql2h_l does not call, as Npgsql has it
        IDbConnection IDbTransaction.Connection => connection_n;
        IsolationLevel IDbTransaction.IsolationLevel => transaction_n.IsolationLevel;
        void IDisposable.Dispose() => transaction_n.Dispose();
    }

    // ii_sql2h_l: FieldCount, GetName, RecordsAffected, Read(), NextResult(), IsDBNull,
    // GetDataTypeName, GetDateTime, GetValue and Close().
    public class HiRDBDataReader : IDataReader
    {
        private NpgsqlDataReader reader_n;

        internal HiRDBDataReader( NpgsqlDataReader reader_ni )
        {
            reader_n = reader_ni;
        }

        public int FieldCount
        {
            get { return reader_n.FieldCount; }
        }

        public int RecordsAffected
        {
            get { return reader_n.RecordsAffected; }
        }

        public string GetName( int i )
        {
            return reader_n.GetName( i );
        }

        public bool Read()
        {
            return HiRDBException.run( reader_n.Read );
        }

        public bool NextResult()
        {
            return HiRDBException.run( reader_n.NextResult );
        }

        public bool IsDBNull( int i )
        {
            return reader_n.IsDBNull( i );
        }

        // ii_sql2h_l reads a column through GetDateTime when its type is named in its list
        // ("date", "timestamp with time zone", "DATE", "TIMESTAMP", ...) and keeps 8 characters
        // for "DATE": PostgreSQL's date and timestamps answer with those names.
        public string GetDataTypeName( int i )
        {
            string type_s = reader_n.GetDataTypeName( i );
            if ( "date" == type_s )
                return "DATE";
            if ( type_s.StartsWith( "timestamp" ) )
                return "TIMESTAMP";
            return type_s;
        }

        public DateTime GetDateTime( int i )
        {
            return reader_n.GetDateTime( i );
        }

        public object GetValue( int i )
        {
            return reader_n.GetValue( i );
        }

        public void Close()
        {
            HiRDBException.run( reader_n.Close );
        }

        // the rest of IDataReader, which ii_sql2h_l does not call, as Npgsql has it
        object IDataRecord.this[int i] => reader_n[i];
        object IDataRecord.this[string name_si] => reader_n[name_si];
        int IDataReader.Depth => reader_n.Depth;
        bool IDataReader.IsClosed => reader_n.IsClosed;
        DataTable IDataReader.GetSchemaTable() => reader_n.GetSchemaTable();
        bool IDataRecord.GetBoolean( int i ) => reader_n.GetBoolean( i );
        byte IDataRecord.GetByte( int i ) => reader_n.GetByte( i );
        long IDataRecord.GetBytes( int i, long offset, byte[] buffer, int index, int length ) => reader_n.GetBytes( i, offset, buffer, index, length );
        char IDataRecord.GetChar( int i ) => reader_n.GetChar( i );
        long IDataRecord.GetChars( int i, long offset, char[] buffer, int index, int length ) => reader_n.GetChars( i, offset, buffer, index, length );
        IDataReader IDataRecord.GetData( int i ) => ( (IDataRecord)reader_n ).GetData( i );
        decimal IDataRecord.GetDecimal( int i ) => reader_n.GetDecimal( i );
        double IDataRecord.GetDouble( int i ) => reader_n.GetDouble( i );
        Type IDataRecord.GetFieldType( int i ) => reader_n.GetFieldType( i );
        float IDataRecord.GetFloat( int i ) => reader_n.GetFloat( i );
        Guid IDataRecord.GetGuid( int i ) => reader_n.GetGuid( i );
        short IDataRecord.GetInt16( int i ) => reader_n.GetInt16( i );
        int IDataRecord.GetInt32( int i ) => reader_n.GetInt32( i );
        long IDataRecord.GetInt64( int i ) => reader_n.GetInt64( i );
        int IDataRecord.GetOrdinal( string name_si ) => reader_n.GetOrdinal( name_si );
        string IDataRecord.GetString( int i ) => reader_n.GetString( i );
        int IDataRecord.GetValues( object[] values ) => reader_n.GetValues( values );
        void IDisposable.Dispose() => reader_n.Dispose();
    }

    // ii_sql2h_l.sql_error: Message and ErrorCode, which it tests for -204, -529 or -656
    // (NOT_EXIST), -601 or -664 (EXIST) and -803 (DUPLICATE_KEY).
    public class HiRDBException : Exception
    {
        public int ErrorCode { get; }

        internal HiRDBException( NpgsqlException e_ni ) : base( e_ni.Message, e_ni )
        {
            ErrorCode = error_code( e_ni );
        }

        // PostgreSQL's SQLSTATE: no such table, object or schema is -204; one that exists
        // already is -601; a duplicate key is -803; any other error, and a failure to reach
        // the server, is -1.
        private static int error_code( NpgsqlException e_ni )
        {
            PostgresException postgres_n = e_ni as PostgresException;
            switch ( null == postgres_n ? "" : postgres_n.SqlState )
            {
                case "42P01": case "42704": case "3F000":
                    return -204;
                case "42P07": case "42710": case "42P06": case "42723":
                    return -601;
                case "23505":
                    return -803;
            }
            return -1;
        }

        internal static void run( Action action_ni )
        {
            try
            {
                action_ni();
            }
            catch ( NpgsqlException e_ni )
            {
                throw new HiRDBException( e_ni );
            }
        }

        internal static T run<T>( Func<T> function_ni )
        {
            try
            {
                return function_ni();
            }
            catch ( NpgsqlException e_ni )
            {
                throw new HiRDBException( e_ni );
            }
        }
    }
}
