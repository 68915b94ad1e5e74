/*
 * Runs SQL text over one Firebird connection that is kept open between calls and returns each
 * result value as a string, either appended to a caller's list or written row by row to a file.
 * The constructor only builds the base connection string; sql() opens the connection on first use
 * with the supplied user and password, and reopens it when the user ID changes. It also handles
 * BEGIN TRAN, COMMIT and ROLLBACK itself through transaction(). The rows are read by a small step
 * loop. Every exit goes through fin(), and errors go through error() first, which sets return code
 * 5.
 */
using System;
using System.Data;
using System.Collections;
using FirebirdSql.Data.FirebirdClient;

public class ii_sql2d_l {
    private ii_z_l z_n;
    private ii_z_mt_l z_mt_n;
    private int i;
    private int column;
    private int sw_file;
    private string out_s;
    private IDbConnection Connection_n;
    private IDbTransaction Transaction_n;
    private IDbCommand Command_n;
    IDataReader DataReader_n;
    ii_write_l write_n;

    /// <summary>
    /// Nonzero while Connection_n is open and Command_n exists; sql() only builds a new connection
    /// string and opens when this is OFF.
    /// </summary>
    private int sw_sql = 0;
    /// <summary>
    /// ON between BEGIN TRAN and the next commit, rollback or close; while ON, Command_n carries
    /// Transaction_n.
    /// </summary>
    private int sw_transaction = 0;

    private int OFF = 0;
    private int ON = 1;

    string user_id_s = "",
	    connection_s = "",
	    connection0_s = "";

	/// <summary>
	/// Type names, as reported by GetDataTypeName, whose values are read with GetDateTime and
	/// formatted by z_n.date_time_s instead of ToString.
	/// </summary>
	string[] dbtype_sx = {"date", "date_time", "timestamp", "timestamp with time zone", "timestamptz",
		"DATE", "DATETIME", "TIMESTAMP", "DBTYPE_DATE", "DBTYPE_DBDATE", "DBTYPE_DBTIME", "DBTYPE_DBTIMESTAMP", "DBTYPE_FILETIME",};

    /// <summary>
    /// Return code shared by sql(), error() and fin(): 0 for success, 5 after any failure.
    /// </summary>
    int rc = 0;

    public ii_sql2d_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
    {
      z_n = z_ni;
      z_mt_n = z_mt_ni;
      write_n = new ii_write_l(z_n);
      Connection_n = new FbConnection();
      if (OFF != sw_sql) close_v(z_n.COMMIT);

      // Field initializers run before the constructor body, so sep1_s to sep3_s are already ";"
      // here. User ID and password are appended later in sql().
      connection0_s = "Server="+z_n.server_name_s +";";
      
      string sep = "\\";
      // The path separator follows the instance path: "/" if it starts with "/", otherwise a
      // backslash. For example, instance "/db" with system "ABC" gives
      // "/db/I/DATABASE/ABC.I/I_ABC.FDB".
      if (z_n.equal_b(z_n.substring_s(z_n.instance_s, 0, 1), "/")) sep = "/";
      connection0_s += ";Database="+z_n.instance_s+sep+"I"+sep+"DATABASE"+sep+z_n.system_s + ".I"+sep+"I_" +z_n.system_s + ".FDB"+sep1_s+"connect timeout="+z_n.timeout_connect+sep2_s+"Charset=UTF8"+sep3_s;

      sw_sql = OFF;
    }

    /// <summary>
    /// Names the step being attempted, so a non-provider exception is reported as, for example,
    /// "Open():message".
    /// </summary>
    string exception_s = "";
    public int sql(ArrayList data_ai, string command_si, string user_id_si, string passwd_si, string sql_si, string file_si, string add_si, string encode_si) {
      rc = 0;
      z_n.db_cancel = -1;
      z_n.db_error_s = "";
      z_n.db_i_error_s = "";

      bool found_b;
      string value_s;
      // Loop step codes: sw_start 0 reads the result-set schema and then a row, 1 reads the next
      // row only, and 2 converts the next column only. Each branch runs while its code is >=
      // sw_start.
      int sw_start, sw_new = 0, sw_read = 1, sw_column = 2;
      int check_column_cnt_i;
      byte[] b_yx;
      int q = 0;
      ii_zz_l z_zz_n;
      try {
        // Only the "SQL" command clears the list first; other commands append to what it already
        // holds.
        if (z_n.equal_b(command_si, "SQL")) z_n.clear_v(data_ai);

        // Closing with NOT_TRANSACTION leaves any open transaction neither committed nor rolled
        // back. close_v then clears the flags so the new user gets a fresh connection.
        if (OFF != sw_sql && !z_n.equal_b(user_id_si, user_id_s)) {
          close_v(z_n.NOT_TRANSACTION);
        }
        user_id_s = user_id_si;

	    if (OFF == sw_sql) {
	      connection_s = connection0_s+"User ID="+user_id_s+";Password="+passwd_si+";";
          exception_s = "ConnectionString";
	      Connection_n.ConnectionString = connection_s;
          exception_s = "Open()";
	      Connection_n.Open();
          exception_s = "CreateComand()";
	      Command_n = Connection_n.CreateCommand();
   	      Command_n.CommandTimeout = z_n.timeout_sql;
	      sw_sql = ON;
	    }

        if (z_n.starts_with_b(command_si, "FILE")) {
          sw_file = ON;
          if (!write_n.open_b(file_si, add_si, encode_si)) return error(sql_si);
        }
        else sw_file = OFF;

        string sql_upper_s = z_n.to_upper_s(sql_si);

        // Matches "BEGIN " and then, after any extra spaces, anything starting with "TRAN", such
        // as "begin  transaction". A second BEGIN while a transaction is open is ignored. Other
        // "BEGIN ..." text falls through and is executed as SQL.
        if (z_n.starts_with_b(sql_upper_s, "BEGIN ")) {
          for (i=6; z_n.length(sql_si) > i; i++) if (' ' != z_n.get_c(sql_si, i)) break;
          if (z_n.starts_with_b(z_n.substring_s(sql_upper_s, i), "TRAN")) {
        	if (OFF == sw_transaction) {
		      z_mt_n.trace_v(0, "#####(BEGIN TRANSACTION)#####"); 
		      exception_s = "BeginTransaction()";
		      Transaction_n = Connection_n.BeginTransaction();
	          Command_n.Transaction = Transaction_n;
		      sw_transaction = ON;
		    }
		    return fin();
		  }
        }
        // The trailing space is part of the match, so a bare "COMMIT" without it is sent to the
        // server as ordinary SQL.
        if (z_n.starts_with_b(sql_upper_s, "COMMIT ")) {
          if (0 != transaction(z_n.COMMIT)) return error(sql_si);
	      return fin();
   	    }
        if (z_n.starts_with_b(sql_upper_s, "ROLLBACK ")) {
          if (0 != transaction(z_n.ROLLBACK)) return error(sql_si);
	      return fin();
   	    }

   	    z_n.sql_old_s = z_n.sql_s;
        z_n.sql_s = sql_si;

        Command_n.CommandText = sql_si;
        Command_n.Connection = Connection_n;

        exception_s = "ExecuteReader()";
	    DataReader_n = Command_n.ExecuteReader();

	    z_n.db_affected_cnt = z_n.db_column_cnt = z_n.db_record_cnt = 0;
   	    z_n.db_error_s = z_n.db_i_error_s = "";
        
        sw_start = 0;
        sw_new = 0;
        sw_read = 1;
        sw_column = 2;
	    
        z_n.db_column_cnt = 0;
        check_column_cnt_i = 0;
        while (true) {
	      // Runs at the start and after every NextResult(). Every result set must have the column
	      // count of the first non-empty one, or the call fails with, for example, "COLUMN_CNT
	      // 3->2".
	      if (sw_new >= sw_start) {
	        z_n.db_column_cnt = DataReader_n.FieldCount;
	        if (0 == check_column_cnt_i) check_column_cnt_i = z_n.db_column_cnt;
	        else if (check_column_cnt_i != z_n.db_column_cnt) {
	          z_n.err_s = "COLUMN_CNT "+check_column_cnt_i+"->"+z_n.db_column_cnt;
		      return error(sql_si);
	        }

       	    exception_s = "getGetName(...)";
            z_n.db_cancel = -1;
	        // db_cancel becomes the index of the first column named Z_CANCEL, ignoring case, or -1
	        // if there is none. It is recomputed for each result set.
	        for (i=0; z_n.db_column_cnt > i; i++) if (z_n.equal_b(z_n.to_upper_s(DataReader_n.GetName(i)), "Z_CANCEL")) {
	          z_n.db_cancel = i;
	          break;
	        }

	        // Negative RecordsAffected values count as 0.
	        z_n.db_affected_cnt += (0 > DataReader_n.RecordsAffected) ? 0 : DataReader_n.RecordsAffected;
	      }

          exception_s = "Read()";
	      if (sw_read >= sw_start) {
	        // A nonzero sql_limit caps the rows read by this call. With sql_limit 100, the check
	        // before the 101st Read() ends the call. fin() resets the limit to 0.
	        if (0 != z_n.sql_limit && z_n.sql_limit <= z_n.db_record_cnt) return fin();

	        found_b = DataReader_n.Read();
	        if (!found_b) {
              exception_s = "NextResult()";
              if (DataReader_n.NextResult()) {
                sw_start = sw_new;
	            continue;
              }
	          return fin();
	        }
   	  
	        z_n.db_record_cnt++;
	        column = 0;

	        out_s = "";
   	      }
   	      // After the last column, the next pass reads a row. For a 2-column row, the steps are:
   	      // schema+row+col0, then col1, then switch to read, then the next Read().
   	      if (column >= z_n.db_column_cnt) sw_start = sw_read;
   	      else {
   	        if (DataReader_n.IsDBNull(column)) value_s = "";
   	        else if (-1 != z_n.index(dbtype_sx, DataReader_n.GetDataTypeName(column))) {
	          value_s = z_n.date_time_s(DataReader_n.GetDateTime(column), 0);
	          // A DATE value keeps only the first 8 characters of the formatted date-time.
	          if (z_n.equal_b(DataReader_n.GetDataTypeName(column), "DATE")) value_s = z_n.substring_s(value_s, 0, 8);
   	        }
   	        else {
   	          value_s = z_n.trim_end_s(DataReader_n.GetValue(column).ToString());
   	          // A byte[] value's ToString() is its type name, so the bytes are fetched again and
   	          // their z_n.to_string_s forms are concatenated.
   	          if (z_n.equal_b(value_s, "System.Byte[]")) {
   	            value_s = "";
   	            b_yx = (byte[])DataReader_n.GetValue(column);
                for (q=0; q < z_n.length(b_yx); q++) {
      	          value_s += z_n.to_string_s(b_yx[q]);
		        }
   	          }
   	        }

            column++;
            if (OFF == sw_file) {
              // Values go into one flat list with no row markers, so a caller splits rows using
              // db_column_cnt.
              z_n.add_v(data_ai, value_s);
   	          sw_start = sw_column;
            }
            else {
              // Each value is formatted with a fresh ii_zz_l, whose s is appended as the separator
              // between columns. The whole row is written once its last column has been added.
              z_zz_n = new ii_zz_l();
              out_s += z_n.csv_out_s(z_zz_n, value_s, file_si);

              if (column != z_n.db_column_cnt) out_s += z_zz_n.s;
              else {
                if (!write_n.write_b(out_s)) return error(sql_si);
   	          }
   	          sw_start = sw_column;
            }
   	      }
        }
      }
      catch (FbException e_ni) {
        sql_error(e_ni);
        return error(sql_si);
      }
      catch (Exception e_ni) {
        z_n.err_s = exception_s+":"+z_n.message_s(e_ni);
        return error(sql_si);
      }
    }

    private int error_set(string sql_si) {
	  z_n.db_error_s = "" + z_n.db_c + "?";
	  z_n.db_i_error_s = "ERROR";
	  return error(sql_si);
    }

    private int error(string sql_si) {
	  rc = 5;
      // The failing SQL is kept in err3_s only when sw_cgi is 0.
      if (0 == z_n.sw_cgi) z_n.err3_s = sql_si; else z_n.err3_s = "";
      return fin();
    }

    private int fin() {
      write_n.close_v();
      // A false z_n.return_b makes the call fail even if the SQL succeeded.
      if (!z_n.return_b) rc = 5;
      z_n.sql_limit = 0;

    	try {
    		// Exceptions from Close() are ignored, including when no reader has been created yet.
    		DataReader_n.Close();
    	}
    	catch(Exception e_ni) {}
    	return rc;
    }

    string sep1_s = ";", sep2_s = ";", sep3_s = ";";

    private void sql_error(FbException e_ni) {
      z_n.err_s = "";
   	  z_n.db_i_error_s = "ERROR";
   	  z_n.db_error_s = "D-?";

	  z_n.err_s = e_ni.Message;
      z_n.err_s = z_n.replace_s(z_n.replace_s(z_n.err_s, "\r\n", " "), "\n", " ");
      // Drops everything up to and including "Dynamic SQL Error " (18 characters).
      if (-1 != (i = z_n.index(z_n.err_s, "Dynamic SQL Error "))) z_n.err_s = z_n.substring_s(z_n.err_s, i+18);

      if (-1 != z_n.index(z_n.err_s, "SQL error code = ")) { 
        string[] words_sx;
        // After that trim, "SQL error code = -204 ..." splits into SQL, error, code, =, -204, so
        // word 4 gives "D-204".
        words_sx = z_n.split_sx(z_n.err_s, ' ');
        z_n.db_error_s = "D" + words_sx[4];
      }
      // If no numeric code was found, the message text is used to choose EXIST, NOT_EXIST or
      // DUPLICATE_KEY.
      if (z_n.equal_b(z_n.db_error_s, "D-?")) {
        if (-1 != z_n.index(z_n.err_s, " already exists")) z_n.db_i_error_s = "EXIST";
        else if (-1 != z_n.index(z_n.err_s, " does not exist") || -1 != z_n.index(z_n.err_s, " not found")) z_n.db_i_error_s = "NOT_EXIST";
        else if (-1 != z_n.index(z_n.err_s, "violation of PRIMARY or UNIQUE KEY constrain")) z_n.db_i_error_s = "DUPLICATE_KEY";
      }
      if (z_n.equal_b(z_n.db_error_s, "D-204", "D-607")) z_n.db_i_error_s = "NOT_EXIST";
	}

    public int transaction(int commit_ii) {
      // A local rc that hides the field, so a failed commit or rollback here does not change
      // sql()'s result.
      int rc = 0;

      if (z_n.NOT_TRANSACTION == commit_ii) return 0;

      // With no open transaction, COMMIT and ROLLBACK do nothing and return 0. The flag is cleared
      // even when Commit or Rollback throws.
      if (ON == sw_transaction) {
		try {
		  if (z_n.COMMIT == commit_ii) {
		    z_mt_n.trace_v(0, "#####(COMMIT TRANSACTION)#####"); 
		    Transaction_n.Commit();
		  }
		  else {
		    z_mt_n.trace_v(0, "#####(ROLLBACK TRANSACTION)#####"); 
		    Transaction_n.Rollback();
		  }
		}
		catch(Exception e_ni) { z_n.err_s = z_n.message_s(e_ni); rc = 5; }

        sw_transaction = OFF;
      }
      return rc;
	}

    public void close_v(int commit_ii) {
      // Ends any transaction as commit_ii asks, then closes the connection and ignores close
      // errors. Both flags are reset, so the next sql() reopens.
      transaction(commit_ii);
      if (OFF != sw_sql) {
		try {
		  Connection_n.Close();
		}
		catch(Exception e_ni) {}
	  }
      sw_sql = OFF;
      sw_transaction = OFF;
	}
}
