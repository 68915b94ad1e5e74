/*
 * Runs SQL text against Oracle through a connection opened on first use and kept until close_v or
 * until a call arrives with a different user ID. BEGIN TRAN, COMMIT and ROLLBACK are handled
 * locally against one shared transaction. Any other text is executed with a data reader whose
 * result sets are flattened into strings for the caller's list or written as CSV lines by the
 * writer. Counts, the Z_CANCEL column index and error codes are left in fields of z_n, and each
 * call returns 0 or 5. Oracle error codes are parsed out of the exception message.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Collections;

public class ii_sql2o_l
{
    private ii_z_l       z_n;
    private ii_z_mt_l    z_mt_n;

    /// <summary>
    /// Loop index shared by the BEGIN parsing and the Z_CANCEL search.
    /// </summary>
    private int     i;

#region SQL信息
    /// <summary>
    /// ON once a connection is open with its command object; OFF makes the next sql call reconnect.
    /// </summary>
    private int     sw_sql              = 0;
    /// <summary>
    /// ON while Transaction_n is attached to Command_n; cleared by transaction() or close_v.
    /// </summary>
    private int     sw_transaction      = 0;
    private int     OFF                 = 0;
    private int     ON                  = 1;
    /// <summary>
    /// column and out_s keep the current field position and the CSV line being built between passes
    /// of the read loop.
    /// </summary>
    private int     column;
    private int     sw_file;
    /// <summary>
    /// User of the open connection; a different user ID in a call triggers a reconnect.
    /// </summary>
    private string  user_id_s           = "";
    private string  out_s;
    private string  connection_s        = "";
    private string  connection0_s       = "";

    private IDbConnection     Connection_n;    //连接
    private IDbTransaction    Transaction_n = null; //事务
    private IDbCommand        Command_n;       //发送访问sql句柄
    private IDataReader       DataReader_n;    //行指针

    private ii_write_l  write_n;

    /// <summary>
    /// Type names whose non-null values are read as DateTime and formatted by date_time_s.
    /// </summary>
    private string[]    dbtype_sx =
    {
        "date" ,"date_time" ,"timestamp" ,"timestamp with time zone" ,"timestamptz" ,
        "DATE" ,"DATETIME"  ,"TIMESTAMP" ,"DBTYPE_DATE" ,"DBTYPE_DBDATE" ,
        "DBTYPE_DBTIME" ,"DBTYPE_DBTIMESTAMP" ,"DBTYPE_FILETIME"
    };
#endregion

#region 函数返回下标信息
    private int rc              = 0;
    private string sep1_s       = ";";
    private string sep2_s       = ";";
    private string sep3_s       = ";";
    /// <summary>
    /// Step label placed before the message of a non-Oracle exception in err_s, e.g. "Read():...".
    /// </summary>
    private string exception_s  = "";
#endregion

    //构造函数，初始化操作
    public ii_sql2o_l(ii_z_l z_ni ,ii_z_mt_l z_mt_ni)
    {
        z_n     = z_ni;
        z_mt_n  = z_mt_ni;
        write_n = new ii_write_l(z_n);
        // One connection object is reused; each reconnect only replaces its ConnectionString.
        Connection_n = new OracleConnection();

        if(OFF != sw_sql) close_v(z_n.COMMIT);

        connection0_s  = "Server="
                         + z_n.server_name_s + ";";

        // Builds a TCP connect descriptor on port 1521, with the server as host and the lowercased
        // instance as service name; for example, an instance of "ORCL" gives SERVICE_NAME = orcl.
        connection0_s = "Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = " + 
                     z_n.server_name_s + ")(PORT = 1521))) (CONNECT_DATA = (SERVER = DEDICATED) (SERVICE_NAME = " + 
                     z_n.to_lower_s(z_n.instance_s) + ")));Unicode=true;";

        sw_sql = OFF;
        return;
    }

    /// <summary>
    /// Executes one request. A command_si of "SQL" clears data_ai before filling it, a value
    /// starting with "FILE" sends rows to the writer instead, and other values append to data_ai.
    /// Returns 0, or 5 on error or when z_n.return_b is false.
    /// </summary>
    public int sql(ArrayList data_ai ,string command_si
                                     ,string user_id_si ,string passwd_si
                                     ,string sql_si
                                     ,string file_si ,string add_si
                                     ,string encode_si)
    {
        rc = 0;

        // Per-call reset of the cancel index and the error fields.
        z_n.db_cancel           = -1;
        z_n.db_error_s          = "";
        z_n.db_i_error_s        = "";

        try
        {
            if(true == z_n.equal_b(command_si ,"SQL"))
            {
                z_n.clear_v(data_ai);
            }

            // A change of user closes the connection without committing or rolling back; close_v
            // still clears the transaction flag.
            if(OFF != sw_sql && false == z_n.equal_b(user_id_si ,user_id_s))
            {
                close_v(z_n.NOT_TRANSACTION);
            }
            user_id_s = user_id_si;

            // Credentials pass through sql_char_s and are appended after the descriptor, giving
            // "...;Unicode=true;User ID=u;Password=p;".
            if(OFF == sw_sql)
            {
                //确定连接
                connection_s = connection0_s
                               + "User ID="  + z_mt_n.sql_char_s(user_id_si)
                               + ";Password=" + z_mt_n.sql_char_s(passwd_si) + ";";

                exception_s = "ConnectionString";
                Connection_n.ConnectionString = connection_s;
                
                exception_s = "Open()";
                Connection_n.Open();
                exception_s = "CreateComand()";
                Command_n   = Connection_n.CreateCommand();
                // The timeout is set once, since the same command runs every later statement on
                // this connection.
                Command_n.CommandTimeout = z_n.timeout_sql;
                sw_sql = ON;
            }

            // The writer is opened before anything runs; fin closes it on every path through fin.
            if(true == z_n.starts_with_b(command_si ,"FILE"))
            {
                sw_file = ON;

                if(false == write_n.open_b(file_si ,add_si ,encode_si))
                {
                    return error(sql_si);
                }
            }
            else
            {
                sw_file = OFF;
            }

            string  upper_s;
            upper_s = z_n.to_upper_s(sql_si);

            // BEGIN, any number of spaces, then TRAN starts the shared transaction; "BEGIN TRAN"
            // leaves i at 6. BEGIN text not followed by TRAN, such as a PL/SQL block, is executed
            // normally.
            if(true == z_n.starts_with_b(upper_s ,"BEGIN "))
            {
                for(i = 6; z_n.length(sql_si) > i; i++)
                {
                    if(' ' != z_n.get_c(sql_si ,i)) break;
                }
                if(true == z_n.starts_with_b(z_n.substring_s(upper_s ,i) ,"TRAN"))
                {
                    // While a transaction is open, a further BEGIN TRAN changes nothing and still
                    // returns through fin.
                    if(OFF == sw_transaction)
                    {
                        z_mt_n.trace_v(0 ,"#####(BEGIN TRANSACTION)#####");
                        
                        exception_s = "BeginTransaction()";
                        Transaction_n = Connection_n.BeginTransaction();

                        // Attaching the transaction to the shared command is what puts later
                        // statements inside it.
                        Command_n.Transaction   = Transaction_n;
                        sw_transaction = ON;
                    }
                    return fin();
                }
            }

            // Only "COMMIT " with a space is handled locally; a bare COMMIT is executed as SQL.
            // With no open transaction, transaction() returns 0.
            if(true == z_n.starts_with_b(upper_s ,"COMMIT "))
            {
                if(0 != transaction(z_n.COMMIT))
                {
                    return error(sql_si);
                }
                return fin();
            }

            // Handled like COMMIT; a failed rollback returns 5.
            if(true == z_n.starts_with_b(upper_s ,"ROLLBACK "))
            {
                if(0 != transaction(z_n.ROLLBACK))
                {
                    return error(sql_si);
                }
                return fin();
            }


            // The previous and current statement text are kept in z_n.
            z_n.sql_old_s = z_n.sql_s;
            z_n.sql_s = sql_si;
            Command_n.CommandText = sql_si;
            Command_n.Connection  = Connection_n;

            //以上是对sql的确定，以下是执行开始        
            exception_s = "ExecuteReader()";    //只读的
            DataReader_n = Command_n.ExecuteReader();

            // Counters are reset only after execution starts, so a failure in ExecuteReader leaves
            // the previous counts.
            z_n.db_affected_cnt = z_n.db_column_cnt = z_n.db_record_cnt = 0;
            z_n.db_error_s   = "";
            z_n.db_i_error_s = "";
            
            int sw_new ,sw_read ,sw_column ,sw_start;
            int prev_column_cnt = 0;
            // sw_start selects the next pass: 0 reads the schema and then a row, 1 reads a row,
            // and 2 emits one field. For 3 columns and 2 rows the passes are: schema, row and
            // field 0; field 1; field 2; end of row; row and field 0; field 1; field 2; end of
            // row; then Read fails and fin runs.
            sw_start = 0; sw_new = 0; sw_read = 1; sw_column = 2;
            z_n.db_column_cnt = 0; 
            prev_column_cnt = 0; 
            while(true)
            {
                if(sw_new >= sw_start)
                {
                    z_n.db_column_cnt = DataReader_n.FieldCount;
                    // The first non-zero column count is kept. A later result set with a different
                    // count, e.g. 4 then 1, returns 5 with err_s "COLUMN_CNT 4->1".
                    if(0 == prev_column_cnt)
                    {
                        prev_column_cnt = z_n.db_column_cnt;
                    }
                    else if(prev_column_cnt != z_n.db_column_cnt)
                    {
                        z_n.err_s   = "COLUMN_CNT " 
                                      + prev_column_cnt + "->" + z_n.db_column_cnt;
                        return error(sql_si);
                    }
                    
                    exception_s = "getGetName(...)";
                    // Recomputed for every result set: the index of the first column named
                    // Z_CANCEL in any case, otherwise -1.
                    z_n.db_cancel           = -1;
                    for(i = 0; z_n.db_column_cnt > i; i++)
                    {
                        if(true == z_n.equal_b(z_n.to_upper_s(DataReader_n.GetName(i)) 
                                              ,"Z_CANCEL"))
                        {
                           z_n.db_cancel     = i;
                           break;
                        }
                    }

                    // Negative RecordsAffected values are counted as 0.
                    z_n.db_affected_cnt += (0 > DataReader_n.RecordsAffected) 
                                            ? 0 : DataReader_n.RecordsAffected;
                }

                exception_s = "Read()";
                if(sw_read >= sw_start)
                {
                    // Checked before each Read, so a limit of 10 stops after the tenth row. The
                    // limit is cleared in fin, so it covers one call only.
                    if(0 != z_n.sql_limit && z_n.sql_limit <= z_n.db_record_cnt)
                    {
                        return fin();
                    }

                    bool found_b = DataReader_n.Read();
                    if(false == found_b)
                    {
                        exception_s = "NextResult()";
                        // The next result set restarts at state 0, so its schema is read before
                        // its rows.
                        if(DataReader_n.NextResult())
                        {
                            sw_start = sw_new;
                            continue;
                        }
                        return fin();
                    }
                    z_n.db_record_cnt++;

                    column  = 0;
                    out_s   = "";
                }
                
                // All fields of the row are done; the next pass reads another row.
                if(column >= z_n.db_column_cnt) 
                {
                    sw_start = sw_read;
                }
                else
                {
                    string buf_s;
                   
                    // A database NULL is output as an empty string.
                    if(DataReader_n.IsDBNull(column))
                    {
                        buf_s = "";
                    }
                    else if(z_n.index(dbtype_sx ,DataReader_n.GetDataTypeName(column))
                            != -1)
                    {
                        buf_s = z_n.date_time_s(DataReader_n.GetDateTime(column) ,0);
                        // Values whose type name is DATE keep only the first 8 characters of the
                        // formatted text.
                        if(z_n.equal_b(DataReader_n.GetDataTypeName(column) ,"DATE"))
                        {
                            buf_s = z_n.substring_s(buf_s ,0 ,8);
                        }
                    }
                    else
                    {
                        buf_s = DataReader_n.GetValue(column).ToString();
                        buf_s = z_n.trim_end_s(buf_s);
                        // A byte array's ToString is its type name. That text is replaced by the
                        // joined to_string_s of each byte.
                        if(z_n.equal_b(buf_s ,"System.Byte[]"))
                        {
                            buf_s = "";
                            byte[] b_yx = (byte[])(DataReader_n.GetValue(column));
                            for(int n = 0; n < z_n.length(b_yx); n++)
                            {
                                buf_s += z_n.to_string_s(b_yx[n]);
                            }
                        }
                    }
                    column++;

                    // Each field becomes one list entry and rows follow each other, so
                    // db_column_cnt is needed to split them.
                    if(OFF == sw_file)
                    {
												z_n.add_v(data_ai ,buf_s);

                        sw_start = sw_column;
                    }
                    else
                    {
                        // After csv_out_s, zz_n.s goes between fields, and the finished line is
                        // written once the last field is added. A write failure ends the call with
                        // 5.
                        ii_zz_l zz_n = new ii_zz_l();

                        out_s += z_n.csv_out_s(zz_n ,buf_s ,file_si);

                        if(column != z_n.db_column_cnt)
                        {
                            out_s += zz_n.s;
                        }
                        else
                        {
                            if(false == write_n.write_b(out_s))
                            {
                                return error(sql_si);
                            }
                        }

                        sw_start = sw_column;
                    }
                }
            }
        }
        catch(OracleException e_ni)
        {
            // Oracle errors are decoded by sql_error; other exceptions report the step from
            // exception_s and their message.
            sql_error(e_ni);
            return error(sql_si);
        }
        catch(Exception e_ni)
        {
            z_n.err_s = exception_s + ":" + z_n.message_s(e_ni);
            return error(sql_si);
        }
    }

    /// <summary>
    /// Reports db_c followed by "?" as the code, then ends like any error.
    /// </summary>
    private int error_set(string sql_si)
    {
        z_n.db_error_s   = z_n.db_c + "?";
        z_n.db_i_error_s = "ERROR";

        return error(sql_si);
    }


    /// <summary>
    /// Error exit: return code 5, with the failing SQL kept in err3_s unless sw_cgi is nonzero.
    /// </summary>
    private int error(string sql_si)
    {
        rc = 5;
        if(0 == z_n.sw_cgi) z_n.err3_s = sql_si;
        else                z_n.err3_s = "";

        return fin();
    }


    /// <summary>
    /// Shared exit path: closes the writer, makes the result 5 when z_n.return_b is false, resets
    /// sql_limit and closes the reader. Failures while closing the reader are ignored.
    /// </summary>
    private int fin()
    {
        
        write_n.close_v();
        if(!z_n.return_b) rc = 5;
        z_n.sql_limit = 0;

        try
        {
            DataReader_n.Close();
        }
        catch(Exception e_ni)
        {
        }
        return rc;
    }
    
    /// <summary>
    /// Stores the full message in err_s and defaults db_error_s to db_c plus "0". For messages
    /// starting with "ORA-", it skips leading zeros of the code and reads its digits. Example:
    /// "ORA-00942: ..." gives s at 7 and digits "942", so db_error_s becomes db_c + "942", which is
    /// then compared with the lists below.
    /// </summary>
    private void sql_error(OracleException e_ni)
    {
        z_n.err_s       = "";
        z_n.db_i_error_s = "ERROR";
        z_n.err_s = e_ni.Message ;
        z_n.db_error_s = z_n.db_c + "0";

        int pos = 0;
        if(!z_n.starts_with_b(e_ni.Message, "ORA-"))
        {
            return;
        }
        pos = 4;
        while (e_ni.Message.Length > pos && '0' == e_ni.Message[pos]) pos++;
        // A message with only zeros after ORA- keeps the default code.
        if (e_ni.Message.Length <= pos) return;
        int s = pos;
        while (e_ni.Message.Length > pos && e_ni.Message[pos] >= '0' && e_ni.Message[pos] <= '9') pos++;
        // If the digits run to the end of the message, the default code is kept as well.
        if (e_ni.Message.Length <= pos) return;
        z_n.db_error_s = z_n.db_c + z_n.substring_s(e_ni.Message, s, pos - s);
        

        // Listed codes map to EXIST, NOT_EXIST or DUPLICATE_KEY; any other code leaves ERROR.
        if(z_n.equal_b(z_n.db_error_s
                      ,"O955" ,"O1543" ,"O1920"))
        {
            z_n.db_i_error_s = "EXIST";
        }
        else if(z_n.equal_b(z_n.db_error_s
                             ,"O942" ,"O959" ,"O1418" 
                              ,"O1918" ,"O2443" ,"O4043" ,"O4080"))
        {
            z_n.db_i_error_s = "NOT_EXIST";
        }
        else if(z_n.equal_b(z_n.db_error_s ,"O1"))
        {
            z_n.db_i_error_s = "DUPLICATE_KEY";
        }
    }


    /// <summary>
    /// Commits or rolls back when a transaction is open, otherwise returns 0; NOT_TRANSACTION
    /// returns 0 without touching it. The flag is cleared even when the call throws, and then err_s
    /// holds the message and 5 is returned.
    /// </summary>
    public int transaction(int commit_ii)
    {
        int  rc = 0;

        if(z_n.NOT_TRANSACTION == commit_ii) return 0;

        if(ON == sw_transaction)
        {
            try
            {
                if(z_n.COMMIT == commit_ii)
                {
                    z_mt_n.trace_v(0 ,"#####(COMMIT TRANSACTION)#####");
                    Transaction_n.Commit();
                }
                else
                {
                    z_mt_n.trace_v(0 ,"#####(ROLLBACK TRANSACTION)#####");
                    Transaction_n.Rollback();
                }
            }
            catch(Exception e_ni)
            {
                z_n.err_s = z_n.message_s(e_ni);
                rc = 5;
            }
            sw_transaction = OFF;
        }
        return rc;
    }

    /// <summary>
    /// Finishes the transaction as requested and closes the connection, ignoring errors. Both flags
    /// are cleared so the next sql call opens a new connection.
    /// </summary>
    public void close_v(int commit_ii)
    {
        transaction(commit_ii);

        if(OFF != sw_sql)
        {
            try
            {
                Connection_n.Close();
            }
            catch(Exception e_ni)
            {
            }
        }
        sw_sql  = OFF;
        sw_transaction = OFF;
        return;
    }
}
