/*
 * Executes SQL text on a MySQL server via ADO.NET and delivers the results as a flat list of
 * strings or as delimited lines written to a file. The open connection is kept across sql() calls
 * and replaced only after close_v() or when the user id changes. BEGIN TRAN, COMMIT and ROLLBACK
 * statements are handled here by starting or ending an IDbTransaction on the shared command. All
 * outcomes, counters and error categories are published through z_n fields. Every return from
 * sql() runs fin(), directly or through error(), which releases the writer and the reader and
 * clears sql_limit.
 */
using System.Data;
using MySql.Data.MySqlClient;
public class ii_sql2l_l
{
    private ii_z_l z_n;
    private ii_z_mt_l z_mt_n;
    //
    private int i;
    private int column;
    /// <summary>
    /// ON while the current call writes rows to a file through write_n, OFF while it fills the
    /// caller's list.
    /// </summary>
    private int sw_file;
    /// <summary>
    /// ON once Connection_n is open and Command_n exists; close_v() sets it to OFF so the next
    /// sql() call connects again.
    /// </summary>
    private int sw_sql = 0;
    /// <summary>
    /// ON from a BEGIN TRAN statement until COMMIT, ROLLBACK or close_v() ends the transaction;
    /// while ON, a repeated BEGIN TRAN starts nothing new.
    /// </summary>
    private int sw_transaction = 0;
    private int OFF = 0;
    private int ON = 1;
    //
    private string out_s;
    private string user_id_s = "";
    private string connection_s = "";
    private string connection0_s = "";
    /// <summary>
    /// Data type names whose values are read with GetDateTime and formatted by z_n.date_time_s
    /// rather than ToString.
    /// </summary>
    private string[] dbtype_sx =
    {
        "date",
        "date_time",
        "timestamp",
        "timestamp with time zone",
        "timestamptz",
        "DATE",
        "DATETIME",
        "TIMESTAMP",
        "DBTYPE_DATE",
        "DBTYPE_DBDATE",
        "DBTYPE_DBTIME",
        "DBTYPE_DBTIMESTAMP",
        "DBTYPE_FILETIME"
    };
    /// <summary>
    /// Result of the current sql() call: 0 on success, 5 after error() or when fin() finds
    /// z_n.return_b false.
    /// </summary>
    private int rc = 0;
    private string sep1_s = ";";
    private string sep2_s = ";";
    private string sep3_s = ";";
    /// <summary>
    /// Name of the step in progress, put before the message of a non-MySQL exception so err_s shows
    /// where it failed, e.g. "Open():...".
    /// </summary>
    private string exception_s = "";
    //
    IDbConnection Connection_n;
    IDbTransaction Transaction_n;
    IDbCommand Command_n;
    IDataReader DataReader_n;
    ii_write_l write_n;
    //
    public ii_sql2l_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
    {
        z_n = z_ni;
        z_mt_n = z_mt_ni;
        write_n = new ii_write_l(z_n);
        Connection_n = new MySqlConnection();
        if (OFF != sw_sql)
            close_v(z_n.COMMIT);
        connection0_s = "Server=" + z_n.server_name_s + ";";
        // The fixed part of the connection string uses the lowercased server name, the mysql
        // database, the connect timeout and the utf8 charset, each ended by a sep field; sql()
        // appends the user id and password as given.
        connection0_s = "Server=" + z_n.to_lower_s(z_n.server_name_s) + ";" +
            "Database=mysql" + sep1_s + "Connect Timeout=" +
            z_n.timeout_connect + sep2_s + "Charset=utf8" + sep3_s;
        sw_sql = OFF;
    }
    //
    public int sql(System.Collections.ArrayList data_ai, string command_si,
        string user_id_si, string passwd_si, string sql_si,
        string file_si, string add_si, string encode_si)
    {
        // Per-call outputs are cleared first, so values left over from the previous call never
        // survive a failure.
        rc = 0;
        z_n.db_cancel = -1;
        z_n.db_error_s = "";
        z_n.db_i_error_s = "";
        try
        {
            // Only the exact command "SQL" empties the list; other commands append to its current
            // contents.
            if (z_n.equal_b(command_si, "SQL"))
                z_n.clear_v(data_ai);
            // A new user id closes the connection so it is reopened with the new credentials;
            // NOT_TRANSACTION makes transaction() skip any commit or rollback, and close_v()
            // clears the transaction flag. The password is not compared.
            if (OFF != sw_sql)
            {
                if (!z_n.equal_b(user_id_si, user_id_s))
                {
                    close_v(z_n.NOT_TRANSACTION);
                }
            }
            user_id_s = user_id_si;
            if (OFF == sw_sql)
            {
                connection_s = connection0_s + "User ID=" + user_id_si +
                    ";Password=" + passwd_si + ";";
                exception_s = "ConnectionString";
                Connection_n.ConnectionString = connection_s;
                exception_s = "Open()";
                Connection_n.Open();
                exception_s = "CreateComand()";
                Command_n = Connection_n.CreateCommand();
                Command_n.CommandTimeout = z_n.timeout_sql;
                sw_sql = ON;
            }
            // Commands beginning with FILE direct the rows to file_si; add_si and encode_si go to
            // write_n.open_b, and if the open fails the call returns 5.
            if (z_n.starts_with_b(command_si, "FILE"))
            {
                sw_file = ON;
                if (!write_n.open_b(file_si, add_si, encode_si))
                    return error(sql_si);
            }
            else
            {
                sw_file = OFF;
            }
            //
            string sql_upper_s = z_n.to_upper_s(sql_si);
            //BEGIN TRANSACTION
            if (z_n.starts_with_b(sql_upper_s, "BEGIN "))
            {
                // Spaces after BEGIN are skipped, so for "BEGIN  TRAN" i ends at 7 and "TRAN"
                // matches; a BEGIN followed by anything else is executed as normal SQL.
                for (i = 6; z_n.length(sql_si) > i; i++)
                    if (' ' != z_n.get_c(sql_si, i))
                        break;
                if (z_n.starts_with_b(z_n.substring_s(sql_upper_s, i), "TRAN"))
                {
                    //if no transaction, start transaction
                    if (OFF == sw_transaction)
                    {
                        z_mt_n.trace_v(0, "#####(BEGIN TRANSACTION)#####");
                        exception_s = "BeginTransaction()";
                        Transaction_n = Connection_n.BeginTransaction();
                        Command_n.Transaction = Transaction_n;
                        sw_transaction = ON;
                    }
                    return fin();
                }
            }
            //COMMIT
            if (z_n.starts_with_b(sql_upper_s, "COMMIT "))
            {
                // The prefix requires the space after the keyword, so "COMMIT WORK" is handled
                // here but a bare "COMMIT" goes to the server; ROLLBACK below is treated alike.
                if (0 != transaction(z_n.COMMIT))
                    return error(sql_si);
                return fin();
            }
            //ROLLBACK
            if (z_n.starts_with_b(sql_upper_s, "ROLLBACK "))
            {
                if (0 != transaction(z_n.ROLLBACK))
                    return error(sql_si);
                return fin();
            }
            // Saves the previous statement text and records the new one in z_n.
            z_n.sql_old_s = z_n.sql_s;
            z_n.sql_s = sql_si;
            Command_n.CommandText = sql_si;
            Command_n.Connection = Connection_n;
            exception_s = "ExecuteReader()";
            DataReader_n = Command_n.ExecuteReader();
            // The counters start at zero per statement and accumulate over every result set it
            // produces.
            z_n.db_affected_cnt = z_n.db_column_cnt = z_n.db_record_cnt = 0;
            z_n.db_error_s = "";
            z_n.db_i_error_s = "";
            // sw_start controls how much of the loop body the next pass runs. sw_new (0) covers
            // metadata, a row read and one column. sw_read (1) skips the metadata. sw_column (2)
            // converts only the next column. With one row of two columns the passes are 0, 2, 2,
            // then 1, where the read finds nothing left.
            int
                sw_new = 0,
                sw_start = 0,
                sw_read = 1,
                sw_column = 2;
            z_n.db_column_cnt = 0;
            int column_cnt_save = 0;
            while (true)
            {
                if (sw_new >= sw_start) //if processing new data
                {
                    z_n.db_column_cnt = DataReader_n.FieldCount;
                    // The first non-zero column count is saved, and later result sets must match
                    // it; a change such as 3 to 2 fails the call with err_s "COLUMN_CNT 3->2".
                    if (0 == column_cnt_save)
                    { //save column_cnt_save
                        column_cnt_save = z_n.db_column_cnt;
                    }//check column_cnt_save
                    else if (column_cnt_save != z_n.db_column_cnt)
                    {
                        z_n.err_s = "COLUMN_CNT " + column_cnt_save +
                            "->" + z_n.db_column_cnt;
                        return error(sql_si);
                    }
                    //get index of Z_CANCEL
                    exception_s = "getGetName(...)";
                    z_n.db_cancel = -1;
                    // Finds the column named Z_CANCEL regardless of case; db_cancel remains -1 if
                    // there is none.
                    for (i = 0; z_n.db_column_cnt > i; i++)
                        if (z_n.equal_b(z_n.to_upper_s(DataReader_n.GetName(i)),
                            "Z_CANCEL"))
                        {
                            z_n.db_cancel = i;
                            break;
                        }
                    //DataReader.RecordsAffected very slow
                    z_n.db_affected_cnt += 0 > DataReader_n.RecordsAffected
                        ? 0 : DataReader_n.RecordsAffected;
                }
                exception_s = "Read()";
                if (sw_read >= sw_start)
                {
                    // With a non-zero sql_limit, the call stops after that many rows: with 5 it
                    // returns before the 6th read. fin() sets the limit back to 0, so it covers
                    // just this call.
                    if (0 != z_n.sql_limit &&
                                z_n.sql_limit <= z_n.db_record_cnt)
                        return fin();
                    if (!DataReader_n.Read())
                    { //Read()
                        exception_s = "NextResult()";
                        // An exhausted result set leads to the next one, starting with its
                        // metadata; with none left the call finishes normally through fin().
                        if (DataReader_n.NextResult())
                        { //Next RecordSet
                            sw_start = sw_new;
                            continue;
                        }
                        return fin(); //if Read error, end
                    }
                    z_n.db_record_cnt++;
                    column = 0; //column COUNT
                    out_s = "";
                }
                // Every column of the row has been handled, so the next pass reads another row.
                if (column >= z_n.db_column_cnt)
                { //read and process next record
                    sw_start = sw_read;
                    continue;
                }
                //convert column_s to data for process
                string column_s;
                // A NULL is returned as an empty string.
                if (DataReader_n.IsDBNull(column))
                    column_s = "";
                else if (-1 != z_n.index(dbtype_sx,
                    DataReader_n.GetDataTypeName(column)))
                {
                    column_s = z_n.date_time_s(DataReader_n.GetDateTime(column),
                        0);
                    // When the type name is exactly DATE, the formatted value is cut to its first
                    // 8 characters.
                    if (z_n.equal_b(DataReader_n.GetDataTypeName(column),
                        "DATE"))
                        column_s = z_n.substring_s(column_s, 0, 8);
                }
                else
                {
                    column_s = z_n.trim_end_s(DataReader_n.GetValue(column)
                        .ToString());
                    // A byte array's ToString gives its type name, which flags binary columns;
                    // these are then rebuilt by appending z_n.to_string_s of each byte.
                    if (z_n.equal_b(column_s, "System.Byte[]"))
                    {
                        column_s = "";
                        byte[] b_yx = (byte[])DataReader_n.GetValue(column);
                        for (i = 0; i < z_n.length(b_yx); i++)
                        {
                            column_s += z_n.to_string_s(b_yx[i]);
                        }
                    }
                }
                column++;
                // Without a file, every value is appended to data_ai in row order, so each row is
                // db_column_cnt consecutive entries.
                if (OFF == sw_file)
                { //add column for xml, dump
                    z_n.add_v(data_ai, column_s); //add
                    sw_start = sw_column;
                    continue;
                }
                //write file
                ii_zz_l zz_n = new ii_zz_l();
                // csv_out_s formats the value into a new zz_n, and zz_n.s is the separator added
                // between columns; write_b runs once the last column of the row is added.
                out_s += z_n.csv_out_s(zz_n, column_s, file_si);
                if (column != z_n.db_column_cnt)
                    out_s += zz_n.s; //add separateor
                else
                {
                    if (!write_n.write_b(out_s))
                        return error(sql_si);
                }
                sw_start = sw_column;
            }
        }
        catch (MySqlException e_ni)
        { //processing error(MySqlEXCEPTION)
            // Stores the server's error number and its mapped category in z_n, then leaves through
            // the common error path.
            sql_error(e_ni);
            return error(sql_si);
        }
        catch (System.Exception e_ni)
        { //processing error
            z_n.err_s = exception_s + ":" + z_n.message_s(e_ni);
            return error(sql_si);
        }
    }
    //
    private int error_set(string sql_si)
    {
        z_n.db_error_s = z_n.db_c + "?";
        z_n.db_i_error_s = "ERROR";
        return error(sql_si);
    }
    //
    private int error(string sql_si)
    {
        // Failure is code 5; err3_s gets the statement text only when sw_cgi is 0.
        rc = 5;
        if (0 == z_n.sw_cgi)
            z_n.err3_s = sql_si;
        else
            z_n.err3_s = "";
        return fin();
    }
    //
    private int fin()
    {
        // Called on every way out of sql(), so the output file and the reader are closed whether
        // the call succeeded or not.
        write_n.close_v();
        if (!z_n.return_b) rc = 5;
        z_n.sql_limit = 0;
        try
        {
            // Exceptions from closing the reader are ignored, including when no reader has been
            // created yet.
            DataReader_n.Close();
        }
        catch (System.Exception e)
        {
        }
        return rc;
    }
    //
    private void sql_error(MySqlException e_ni)
    {
        z_n.err_s = "";
        z_n.db_i_error_s = "ERROR";
        z_n.err_s = e_ni.Message;
        // db_error_s is db_c followed by the server's error number.
        z_n.db_error_s = "" + z_n.db_c + e_ni.Number;
        // L1050 gives EXIST. L1396 is split by its message: EXIST when it contains "Operation
        // CREATE " and NOT_EXIST when it contains "Operation DROP ". The listed codes give
        // NOT_EXIST, L1062 gives DUPLICATE_KEY, and any other code keeps ERROR.
        if (z_n.equal_b(z_n.db_error_s, "L1050") ||
            (z_n.equal_b(z_n.db_error_s, "L1396") &&
                -1 != z_n.index(z_n.err_s, "Operation CREATE ")))
            z_n.db_i_error_s = "EXIST";
        else if (z_n.equal_b(z_n.db_error_s, "L1008", "L1051", "L1091",
                    "L1146", "L1305", "L1360") ||
            (z_n.equal_b(z_n.db_error_s, "L1396") &&
                -1 != z_n.index(z_n.err_s, "Operation DROP ")))
            z_n.db_i_error_s = "NOT_EXIST";
        else if (z_n.equal_b(z_n.db_error_s, "L1062"))
            z_n.db_i_error_s = "DUPLICATE_KEY";
    }
    //
    public int transaction(int commit_ii)
    {
        int rc = 0;
        // Nothing is done, and 0 is returned, for NOT_TRANSACTION or when no transaction is open.
        if (z_n.NOT_TRANSACTION == commit_ii)
            return 0;
        if (ON == sw_transaction)
        { //Transaction exit
            try
            {
                // Every value other than COMMIT leads to a rollback.
                if (z_n.COMMIT == commit_ii)
                {
                    z_mt_n.trace_v(0, "#####(COMMIT TRANSACTION)#####");
                    Transaction_n.Commit();
                }
                else
                {
                    z_mt_n.trace_v(0, "#####(ROLLBACK TRANSACTION)#####");
                    Transaction_n.Rollback();
                }
            }
            catch (System.Exception e)
            {
                z_n.err_s = z_n.message_s(e);
                rc = 5;
            }
            // Cleared even if Commit or Rollback threw, so the transaction is treated as ended;
            // the failure shows as rc 5 with the message in err_s.
            sw_transaction = OFF;
        }
        return rc;
    }
    //
    public void close_v(int commit_ii)
    {
        // Finishes any open transaction as commit_ii requests before closing the connection; a
        // failing Close is ignored.
        transaction(commit_ii);
        if (OFF != sw_sql)
        {
            try
            {
                Connection_n.Close();
            }
            catch (System.Exception e)
            {
            }
        }
        // Resetting both flags makes the next sql() call reconnect and start with no transaction.
        sw_sql = OFF;
        sw_transaction = OFF;
    }
}
