// A stand-in for IBM's DB2 .NET client (IBM.Data.DB2), handing the work to PostgreSQL through Npgsql.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace IBM.Data.DB2
{
    // ii_sql2i_l: new DB2Connection(), then ConnectionString, Open(), CreateCommand(),
    // BeginTransaction() and Close() through IDbConnection.
    public class DB2Connection : IDbConnection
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

        // "Server=host[:port];Database=name;Connect Timeout=s;User ID='user';Password='pass';"
        // in Npgsql's words (Npgsql takes a connect timeout of at most 1024 s).
        private static string npgsql_s( string connection_si )
        {
            DbConnectionStringBuilder db2_n = new DbConnectionStringBuilder();
            db2_n.ConnectionString = connection_si;
            NpgsqlConnectionStringBuilder pg_n = new NpgsqlConnectionStringBuilder();
            // Only Server, Database, User ID, Password and Connect Timeout reach Npgsql; every
            // other keyword in the string is dropped, whereas the DB2 client acts on further
            // keywords of its own.
            string[] server_sx = value_s( db2_n, "Server" ).Split( ':' );
            pg_n.Host = server_sx[0];
            if ( 1 < server_sx.Length )
                pg_n.Port = int.Parse( server_sx[1] );
            pg_n.Database = value_s( db2_n, "Database" );
            pg_n.Username = value_s( db2_n, "User ID" );
            pg_n.Password = value_s( db2_n, "Password" );
            if ( "" != value_s( db2_n, "Connect Timeout" ) )
                pg_n.Timeout = Math.Min( int.Parse( value_s( db2_n, "Connect Timeout" ) ), 1024 );
            return pg_n.ConnectionString;
        }

        private static string value_s( DbConnectionStringBuilder builder_ni, string key_si )
        {
            object value_o;
            return builder_ni.TryGetValue( key_si, out value_o ) ? value_o.ToString() : "";
        }

        public void Open()
        {
            DB2Exception.run( connection_n.Open );
        }

        public IDbCommand CreateCommand()
        {
            return new DB2Command( this );
        }

        public IDbTransaction BeginTransaction()
        {
            return new DB2Transaction( this, DB2Exception.run( () => connection_n.BeginTransaction() ) );
        }

        public void Close()
        {
            connection_n.Close();
        }

        // the rest of IDbConnection, which ii_sql2i_l does not call, as Npgsql has it
        int IDbConnection.ConnectionTimeout => connection_n.ConnectionTimeout;
        string IDbConnection.Database => connection_n.Database;
        ConnectionState IDbConnection.State => connection_n.State;
        /// <summary>
        /// Unlike the public members, the explicit members here and in the classes below do not go
        /// through DB2Exception.run, so a server error arrives as NpgsqlException and not as the
        /// DB2Exception that the DB2 client throws.
        /// </summary>
        IDbTransaction IDbConnection.BeginTransaction( IsolationLevel level_ni ) => new DB2Transaction( this, connection_n.BeginTransaction( level_ni ) );
        void IDbConnection.ChangeDatabase( string database_si ) => connection_n.ChangeDatabase( database_si );
        void IDisposable.Dispose() => connection_n.Dispose();
    }

    // ii_sql2i_l: CommandTimeout, Transaction, CommandText, Connection and ExecuteReader().
    public class DB2Command : IDbCommand
    {
        private NpgsqlCommand command_n;
        private DB2Connection connection_n;
        private DB2Transaction transaction_n;

        internal DB2Command( DB2Connection connection_ni )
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
                connection_n = (DB2Connection)value;
                command_n.Connection = null == connection_n ? null : connection_n.connection_n;
            }
        }

        public IDbTransaction Transaction
        {
            get { return transaction_n; }
            set
            {
                transaction_n = (DB2Transaction)value;
                command_n.Transaction = null == transaction_n ? null : transaction_n.transaction_n;
            }
        }

        public IDataReader ExecuteReader()
        {
            return new DB2DataReader( DB2Exception.run( () => command_n.ExecuteReader() ) );
        }

        // the rest of IDbCommand, which ii_sql2i_l does not call, as Npgsql has it
        CommandType IDbCommand.CommandType { get => command_n.CommandType; set => command_n.CommandType = value; }
        IDataParameterCollection IDbCommand.Parameters => command_n.Parameters;
        UpdateRowSource IDbCommand.UpdatedRowSource { get => command_n.UpdatedRowSource; set => command_n.UpdatedRowSource = value; }
        void IDbCommand.Cancel() => command_n.Cancel();
        IDbDataParameter IDbCommand.CreateParameter() => command_n.CreateParameter();
        int IDbCommand.ExecuteNonQuery() => command_n.ExecuteNonQuery();
        IDataReader IDbCommand.ExecuteReader( CommandBehavior behavior_ni ) => new DB2DataReader( command_n.ExecuteReader( behavior_ni ) );
        object IDbCommand.ExecuteScalar() => command_n.ExecuteScalar();
        void IDbCommand.Prepare() => command_n.Prepare();
        void IDisposable.Dispose() => command_n.Dispose();
    }

    // ii_sql2i_l: Commit() and Rollback().
    public class DB2Transaction : IDbTransaction
    {
        internal NpgsqlTransaction transaction_n;
        private DB2Connection connection_n;

        internal DB2Transaction( DB2Connection connection_ni, NpgsqlTransaction transaction_ni )
        {
            connection_n = connection_ni;
            transaction_n = transaction_ni;
        }

        public void Commit()
        {
            DB2Exception.run( transaction_n.Commit );
        }

        public void Rollback()
        {
            DB2Exception.run( transaction_n.Rollback );
        }

        // the rest of IDbTransaction, which ii_sql2i_l does not call, as Npgsql has it
        IDbConnection IDbTransaction.Connection => connection_n;
        IsolationLevel IDbTransaction.IsolationLevel => transaction_n.IsolationLevel;
        void IDisposable.Dispose() => transaction_n.Dispose();
    }

    // ii_sql2i_l: FieldCount, GetName, RecordsAffected, Read(), NextResult(), IsDBNull,
    // GetDataTypeName, GetDateTime, GetValue and Close().
    public class DB2DataReader : IDataReader
    {
        private NpgsqlDataReader reader_n;

        internal DB2DataReader( NpgsqlDataReader reader_ni )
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
            return DB2Exception.run( reader_n.Read );
        }

        public bool NextResult()
        {
            return DB2Exception.run( reader_n.NextResult );
        }

        public bool IsDBNull( int i )
        {
            return reader_n.IsDBNull( i );
        }

        // ii_sql2i_l reads a column through GetDateTime when its type is named in its list
        // ("date", "timestamp with time zone", "DATE", "TIMESTAMP", ...) and keeps 8 characters
        // for "DATE": PostgreSQL's date and timestamps answer with those names.
        public string GetDataTypeName( int i )
        {
            string type_s = reader_n.GetDataTypeName( i );
            if ( "date" == type_s )
                return "DATE";
            if ( type_s.StartsWith( "timestamp" ) )
                return "TIMESTAMP";
            // Any other type keeps PostgreSQL's own lower-case name, such as integer or text,
            // where the DB2 client gives DB2's type names, such as INTEGER or VARCHAR.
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
            DB2Exception.run( reader_n.Close );
        }

        // the rest of IDataReader, which ii_sql2i_l does not call, as Npgsql has it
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

    // ii_sql2i_l.sql_error: Message and Errors.Count, Errors[0].NativeError, which it tests for
    // -204 (NOT_EXIST), -454 or -601 (EXIST) and -803 (DUPLICATE_KEY).
    public class DB2Exception : Exception
    {
        public IList<DB2Error> Errors { get; }

        internal DB2Exception( NpgsqlException e_ni ) : base( e_ni.Message, e_ni )
        {
            Errors = new List<DB2Error> { new DB2Error( native_error( e_ni ) ) }.AsReadOnly();
        }

        // PostgreSQL's SQLSTATE: no such table, object or schema is -204; one that exists
        // already is -601; a duplicate key is -803; any other error, and a failure to reach
        // the server, is -1.
        private static int native_error( NpgsqlException e_ni )
        {
            // Only the few SQLSTATE values below get a DB2-like code, and every other failure
            // gives -1, unlike the DB2 client, whose NativeError carries the server's own SQLCODE
            // for each error.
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
                throw new DB2Exception( e_ni );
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
                throw new DB2Exception( e_ni );
            }
        }
    }

    public class DB2Error
    {
        public int NativeError { get; }

        internal DB2Error( int native_error_i )
        {
            NativeError = native_error_i;
        }
    }
}
