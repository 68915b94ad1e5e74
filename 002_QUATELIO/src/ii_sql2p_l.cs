/// <summary>
/// Runs SQL text on a PostgreSQL server through Npgsql and returns the rows either as a flat list
/// of strings or as delimited lines written through ii_write_l. The connection stays open between
/// calls and is reopened only when the user id changes. BEGIN TRAN, COMMIT and ROLLBACK text is
/// mapped onto a transaction that is kept between calls. Each return of sql passes through fin,
/// which closes the output file and the reader and yields 0 or 5, while counts and error codes are
/// left in the shared ii_z_l object.
/// </summary>
public class ii_sql2p_l
{
    // VARIABLES

    private ii_z_l z_n;
    private ii_z_mt_l z_mt_n;
    /// <summary>
    /// Non-zero while Connection_n is open and Command_n is ready; close_v resets it.
    /// </summary>
    private int sw_sql = 0;
    /// <summary>
    /// Set by BEGIN TRAN and cleared by transaction or close_v; a second BEGIN TRAN while it is set
    /// is ignored.
    /// </summary>
    private int sw_transaction = 0;
    private int OFF = 0;
    private int ON = 1;
    /// <summary>
    /// User id of the open connection; a call with another id closes the connection first.
    /// </summary>
    private string user_id_s = "";
    private string connection_s = "";
    private string connection0_s = "";
    /// <summary>
    /// Type names whose values are read with GetDateTime and formatted by date_time_s instead of
    /// ToString.
    /// </summary>
    private string[] dbtype_sx = { "date", "date_time", "timestamp", "timestamp with time zone", "timestamptz",
                                   "DATE", "DATETIME", "TIMESTAMP", "DBTYPE_DATE", "DBTYPE_DBDATE", "DBTYPE_DBTIME", "DBTYPE_DBTIMESTAMP", "DBTYPE_FILETIME" };
    private int i;
    private int column;
    private int sw_file;
    /// <summary>
    /// Row text built one column per loop pass in file mode.
    /// </summary>
    private string out_s;
    private int rc = 0;
    private string sep1_s = ";";
    private string sep2_s = ";";
    private string sep3_s = ";";

    private System.Data.IDbConnection Connection_n;
    private System.Data.IDbTransaction Transaction_n;
    private System.Data.IDbCommand Command_n;
    private System.Data.IDataReader DataReader_n;
    private ii_write_l write_n;

    private string exception_s = "";

    // CONSTRUCTOR

    public ii_sql2p_l( ii_z_l z_ni, ii_z_mt_l z_mt_ni  )
    {
        z_n = z_ni;
        z_mt_n = z_mt_ni;
        write_n = new ii_write_l( z_n );
        Connection_n = new Npgsql.NpgsqlConnection();

        if ( OFF != sw_sql ) close_v( z_n.COMMIT );
        connection0_s = "Server=" + z_n.server_name_s + ";";
        // With system_s ABC this gives Database=i_abc; the user id and password are added per
        // connection in sql.
        connection0_s = "Server=" + z_n.server_name_s + ";" + "Database=i_" + z_n.to_lower_s( z_n.system_s ) + ";" + "Encoding=UTF8;" + "Timeout=" + z_n.timeout_connect + ";";
        sw_sql = OFF;

    } // sql2p_l( z_n )



    /// <summary>
    /// Returns 0 or 5. A command_si equal to SQL clears data_ai first; one starting with FILE sends
    /// rows to file_si instead of data_ai; any other command fills data_ai without clearing it.
    /// </summary>
    public int sql( System.Collections.ArrayList data_ai, string command_si,
                    string user_id_si, string passwd_si,
                    string sql_si,  string file_si, string add_si, string encode_si )
    {

        rc = 0;
        z_n.db_cancel = - 1;
        z_n.db_error_s = "";
        z_n.db_i_error_s = "";

        try
        {
            if ( z_n.equal_b( command_si, "SQL" ) ) z_n.clear_v( data_ai );

            if ( OFF != sw_sql && ! z_n.equal_b( user_id_si, user_id_s ) )
            {
                // NOT_TRANSACTION makes close_v close without a commit or rollback.
                close_v( z_n.NOT_TRANSACTION );
            }

            user_id_s = user_id_si;
            if ( OFF == sw_sql )
            {
                // User id ABC becomes User ID=abc; the password goes in as given.
                connection_s = connection0_s + "User ID=" + z_n.to_lower_s( user_id_si ) + ";" + "Password=" + passwd_si + ";";
                exception_s = "ConnectionString";
                Connection_n.ConnectionString = connection_s;
                exception_s = "Open()";
                Connection_n.Open();
                exception_s = "CreateComand()";
                Command_n = Connection_n.CreateCommand();
                Command_n.CommandTimeout = z_n.timeout_sql;
                sw_sql = ON;
            }

            if ( z_n.starts_with_b( command_si, "FILE" ) )
            {
                sw_file = ON;
                if ( ! write_n.open_b( file_si, add_si, encode_si ) ) return error( sql_si );
            }
            else sw_file = OFF;

            string sql_upper_s = z_n.to_upper_s( sql_si );

            // === begin tran

            if ( z_n.starts_with_b( sql_upper_s, "BEGIN " ) )
            {
                // Skips the spaces after BEGIN from index 6, so BEGIN   TRANSACTION also matches;
                // BEGIN WORK falls through and runs as SQL.
                for ( i = 6; z_n.length( sql_si ) > i; i++ ) if ( ' ' != z_n.get_c( sql_si, i ) ) break;
                if ( z_n.starts_with_b( z_n.substring_s( sql_upper_s, i ), "TRAN" ) )
                {
                    if ( OFF == sw_transaction )
                    {
                        z_mt_n.trace_v( 0, "#####(BEGIN TRANSACTION)#####" );
                        exception_s = "BeginTransaction()";
                        Transaction_n = Connection_n.BeginTransaction();
                        Command_n.Transaction = Transaction_n;
                        sw_transaction = ON;
                    }
                    return fin();
                }
            }

            // === commit

            if ( z_n.starts_with_b( sql_upper_s, "COMMIT " ) )
            {
                // Only COMMIT followed by a space gets here, so a bare COMMIT runs as SQL; with no
                // transaction open, transaction returns 0.
                if ( 0 != transaction( z_n.COMMIT) ) return error( sql_si );
                return fin();
            }

            // === rollback

            if ( z_n.starts_with_b( sql_upper_s, "ROLLBACK " ) )
            {
                if ( 0 != transaction( z_n.ROLLBACK ) ) return error( sql_si );
                return fin();
            }

            z_n.sql_old_s = z_n.sql_s;
            z_n.sql_s = sql_si;
            Command_n.CommandText = sql_si;
            Command_n.Connection = Connection_n;
            exception_s = "ExecuteReader()";
            DataReader_n = Command_n.ExecuteReader();

            z_n.db_affected_cnt = z_n.db_column_cnt = z_n.db_record_cnt = 0;
            z_n.db_error_s = "";
            z_n.db_i_error_s = "";
            // sw_start picks where a pass begins: 0 at the result set's header, 1 at the next row,
            // 2 at the next column, and each pass converts one column. For 2 columns and 1 row:
            // pass 1 reads the header, the row and column 0; pass 2 reads column 1; pass 3 sees
            // column 2 and sets 1; pass 4 finds no row and no next result and returns fin.
            int sw_start = 0, sw_new = 0, sw_read = 1, sw_column = 2;
            z_n.db_column_cnt = 0;
            int column_cnt0 = 0;
            for ( ; ; )
            {
                if ( sw_new >= sw_start )
                {
                    // === BEFORE NEXTRESULT(record1 step)

                    z_n.db_column_cnt = DataReader_n.FieldCount;
                    // The first result set with columns fixes the width; a later set of 3 columns
                    // after one of 2 ends the call with COLUMN_CNT 2->3.
                    if ( 0 == column_cnt0 ) column_cnt0 = z_n.db_column_cnt;
                    else if ( column_cnt0 != z_n.db_column_cnt )
                    {
                        z_n.err_s = "COLUMN_CNT " + column_cnt0 + "->" + z_n.db_column_cnt;
                        return error( sql_si );
                    }

                    // === Z_CANCEL

                    exception_s = "getGetName(...)";
                    z_n.db_cancel = - 1;
                    // db_cancel becomes the index of the first column named Z_CANCEL in any case,
                    // or -1 if there is none.
                    for ( i = 0; z_n.db_column_cnt > i; i++ ) if ( z_n.equal_b( z_n.to_upper_s( DataReader_n.GetName( i ) ), "Z_CANCEL" ) )
                    {
                        z_n.db_cancel = i;
                        break;
                    }

                    // === db_affected_cnt

                    z_n.db_affected_cnt += ( 0 > DataReader_n.RecordsAffected ) ? 0 : DataReader_n.RecordsAffected;
                }

                // === Read

                exception_s = "Read()";
                if ( sw_read >= sw_start )
                {
                    // sql_limit caps rows for this call only, because fin resets it; with 100, the
                    // read after row 100 returns success.
                    if ( 0 != z_n.sql_limit && z_n.sql_limit <= z_n.db_record_cnt ) return fin();
                    bool b = DataReader_n.Read();
                    if ( ! b )
                    {
                        // === NEXT_RESULT??

                        exception_s = "NextResult()";
                        if ( DataReader_n.NextResult() )
                        {
                            sw_start = sw_new;
                            continue;
                        }
                        return fin();
                    }
                    z_n.db_record_cnt++;
                    column = 0;
                    out_s = "";
                }

                // The row is done, so the next pass reads a new row; with zero columns, rows are
                // read but give no values.
                if ( column >= z_n.db_column_cnt )
                {
                    sw_start = sw_read;
                    continue;
                }

                // === data

                string value_s;
                // NULL gives an empty string; for type name DATE, only the first 8 characters of
                // the date_time_s text are kept.
                if ( DataReader_n.IsDBNull( column ) ) value_s = "";
                else if ( - 1 != z_n.index( dbtype_sx, DataReader_n.GetDataTypeName( column ) ) )
                {
                    value_s = z_n.date_time_s( DataReader_n.GetDateTime( column ), 0 );
                    if ( z_n.equal_b( DataReader_n.GetDataTypeName( column ), "DATE" ) ) value_s = z_n.substring_s( value_s, 0, 8 );
                }
                else
                {
                    value_s = z_n.trim_end_s( DataReader_n.GetValue( column ).ToString() );
                    // ToString on a byte array yields its type name, so the to_string_s text of
                    // each byte is joined instead.
                    if ( z_n.equal_b( value_s, "System.Byte[]" ) )
                    {
                        value_s = "";
                        byte[] b_yx = ( byte[] )DataReader_n.GetValue( column );
                        for ( int i2 = 0; i2 < z_n.length( b_yx ); i2++ )
                        {
                            value_s += z_n.to_string_s( b_yx[i2] );
                        }
                    }
                }
                column++;

                // === write

                if ( OFF == sw_file )
                {
                    // One string per column, row after row; callers split the rows by
                    // db_column_cnt.
                    z_n.add_v( data_ai, value_s );
                    sw_start = sw_column;
                    continue;
                }
                else
                {
                    ii_zz_l zz_n = new ii_zz_l();

                    // Each value is followed by zz_n.s unless it is the row's last, in which case
                    // the row goes to write_b.
                    out_s += z_n.csv_out_s( zz_n, value_s, file_si );
                    if ( column != z_n.db_column_cnt ) out_s += zz_n.s;
                    else if ( ! write_n.write_b( out_s ) ) return error( sql_si );
                    sw_start = sw_column;
                    continue;
                }
            } // for ( ; ; )

        }
        catch ( Npgsql.NpgsqlException e_ni )
        {
            sql_error( e_ni );
            return error( sql_si );
        }
        catch ( System.Exception e_ni )
        {
            z_n.err_s = exception_s + ":" + z_n.message_s( e_ni );
            return error( sql_si );
        }

    } // sql_( data_ai, connection_si )


    private int error_set( string sql_si )
    {
        z_n.db_error_s = "" + z_n.db_c + "?";
        z_n.db_i_error_s = "ERROR";

        return error( sql_si );

    } // error_set_( sql_si )


    private int error( string sql_si )
    {
        rc = 5;
        // err3_s carries the failing SQL only when sw_cgi is 0.
        if ( 0 == z_n.sw_cgi ) z_n.err3_s = sql_si; else z_n.err3_s = "";

        return fin();

    } // error_( sql_si


    private int fin()
    {
        // A failed file close leaves return_b false, which turns the result into 5.
        write_n.close_v();
        if ( ! z_n.return_b ) rc = 5;
        z_n.sql_limit = 0;

        // The reader may be null or already closed, as after BEGIN TRAN; the empty catch absorbs
        // that.
        try { DataReader_n.Close(); } catch ( System.Exception ) { }

        return rc;

    } // fin_()


    private void sql_error( Npgsql.NpgsqlException e_ni )
    {
        z_n.err_s = "";

        z_n.db_i_error_s = "ERROR";
        Npgsql.PostgresException p_ni = e_ni as Npgsql.PostgresException; // Position and Code stand on the server's error
        // A server error at position 15 gives err_s (15) plus the message; other Npgsql errors
        // give (0) and a code of db_c alone.
        z_n.err_s = "(" + ( null == p_ni ? 0 : p_ni.Position ).ToString() + ")" + e_ni.Message;
        z_n.db_error_s = "" + z_n.db_c + ( null == p_ni ? "" : p_ni.SqlState );

        if ( z_n.equal_b( z_n.db_error_s, "P42710", "P42P06", "P42P07" ) ) z_n.db_i_error_s = "EXIST"; // RELATION?_ALREADY_EXISTS
        else if ( z_n.equal_b( z_n.db_error_s, "P3F000", "P42704", "P42883", "P42P01" ) ) z_n.db_i_error_s = "NOT_EXIST"; // RELATION?_DOES_NOT_EXIST
        else if ( z_n.equal_b( z_n.db_error_s, "P23505" ) ) z_n.db_i_error_s = "DUPLICATE_KEY";

    } // sql_error_( e_ni )



    // === TRANSACTION

    public int transaction( int commit_ii )
    {
        int return_i = 0;

        if ( z_n.NOT_TRANSACTION == commit_ii ) return 0;

        if ( ON == sw_transaction )
        {
            try
            {
                if ( z_n.COMMIT == commit_ii )
                {
                    z_mt_n.trace_v( 0, "#####(COMMIT TRANSACTION)#####" );
                    Transaction_n.Commit();
                }
                else
                {
                    z_mt_n.trace_v( 0, "#####(ROLLBACK TRANSACTION)#####" );
                    Transaction_n.Rollback();
                }
            }
            catch ( System.Exception e_ni ) { z_n.err_s = z_n.message_s( e_ni ); return_i = 5; }
            // Cleared even if Commit or Rollback threw, so the next BEGIN TRAN starts a new
            // transaction.
            sw_transaction = OFF;
        }

        return return_i;

    } // transaction( no_commit )



    // === close_

    public void close_v( int commit_ii )
    {
        // Ends any open transaction as commit_ii says, then closes the connection with errors
        // ignored.
        transaction( commit_ii );
        if ( OFF != sw_sql ) try { Connection_n.Close(); } catch ( System.Exception ) { }
        sw_sql = OFF;
        sw_transaction = OFF;

    } // close_()

} // sql2p_l
