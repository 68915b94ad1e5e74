/// <summary>
/// Holds the SQL fragments that differ between databases, as public strings plus two length
/// factors, for callers to splice into generated statements. Until set_b runs, every fragment is
/// empty. set_b first loads standard SQL, then overwrites only what the database letter needs: 'M'
/// SQL Server, 'O' Oracle, 'I' DB2, 'P' PostgreSQL, 'L' MySQL/MariaDB, 'H' HiRDB, 'D' Firebird, 'F'
/// Symfoware. A letter outside the switch keeps plain standard SQL. db_s builds the qualified
/// schema and table prefix for the same letter, using the user_sep_s that set_b chose.
/// </summary>
public class ii_db_l
{
    // VARIABLES (SQL pieces of the database in use; set_b fills them from db_c)

    public readonly string CHECK1_TYPE_S = "CHAR,NCHAR,VARCHAR,NVARCHAR,DECIMAL,INT,BIGINT,FLOAT,DATE,DATETIME,TIMESTAMP"; // dictionary ZZZZZZ_DEFAULT_TYPE values (ii_sql_l.define_s maps them per DB)

    /// <summary>
    /// With MySQL's values the pieces give CONCAT(a,b); SQL Server gives a+b and the rest give
    /// a||b, with cl_s and cr_s empty. n_s is N where a national literal needs that prefix.
    /// </summary>
    public string c_s = "", cl_s = "", cr_s = "", n_s = "";                                        // cl_s + a + c_s + b + cr_s / n_s + "'..'"
    /// <summary>
    /// now8_s yields an 8-character YYYYMMDD string, now17_s appends hours, minutes, seconds and
    /// milliseconds for 17 characters, and sql_yyyymm_s gives 6 characters.
    /// </summary>
    public string now0_s = "", now_date_s = "", now8_s = "", now17_s = "", sql_yyyymm_s = "";       // SQL expressions
    /// <summary>
    /// substr_s, from_s and for_s combine as SUBSTRING(x FROM a FOR b) in standard SQL, or with
    /// commas in their place elsewhere. from_dual_s gives a SELECT of bare expressions a one-row
    /// source. lock1_s and lock2_s are the two spots a row lock can be requested.
    /// </summary>
    public string from_dual_s = "", substr_s = "", from_s = "", for_s = "", lock1_s = "", lock2_s = "";
    /// <summary>
    /// sql_char_set_s is set only for Firebird, to declare UTF8 text.
    /// </summary>
    public string sql_varchar_s = "", sql_nchar_s = "", sql_nvarchar_s = "", sql_date_time_s = "", sql_char_set_s = "", sql_null_s = "";
    /// <summary>
    /// repeat_s is the function that repeats text: REPEAT, REPLICATE or RPAD.
    /// </summary>
    public string sql_length_s = "", repeat_s = "", rd_data_s = "", rd_index_s = "";
    /// <summary>
    /// DB2 gets 3; every other letter keeps 1.
    /// </summary>
    public int utf8_set = 1, utf8_get = 1;                                                          // length factor of national types
    /// <summary>
    /// user_sep_s joins the parts of schema names in db_s. admin_s is each database's administrator
    /// login. not_found_s and found_s are the database letter followed by the error code for a
    /// missing or an already existing object.
    /// </summary>
    public string user_sep_s = "", admin_s = "", grant_add_s = "", not_found_s = "", found_s = "";
    /// <summary>
    /// A trigger head is o_trig1_s, the table, o_trig2_s, and for PostgreSQL a function name
    /// followed by o_trig3_s.
    /// </summary>
    public string o_trig1_s = "", o_trig2_s = "", o_trig3_s = "";
    public string cursor_begin1_s = "", cursor_begin2_s = "", cursor_begin3_s = "", cursor_begin9_s = "", cursor_cursor_s = "", cursor_start_s = "";
    public string cursor_fetch_s = "", cursor_loop_s = "", cursor_stop_s = "", cursor_end0_s = "", cursor_end1_s = "", cursor_end2_s = "", cursor_end3_s = "";
    public string object_as_s = "", object_begin_s = "", object_main_s = "", object_end_s = "";
    /// <summary>
    /// These are pieces for procedure, function and trigger bodies: declarations, assignment, row
    /// prefixes, parameter mode, IF/ELSE blocks, the statement end d_s and the call form proc_s
    /// name proc_l_s arguments proc_r_s.
    /// </summary>
    public string o_declare_s = "", o_default_s = "", o_set_s = "", o_equal_s = "", o_new_s = "", o_old_s = "", o_in1_s = "", o_in2_s = "";
    public string o_if_s = "", o_then_s = "", o_end_if_s = "", o_end_s = "", o_data_s = "", o_data_sql_s = "";
    public string d_s = "", e_s = "", ec_s = "", set1_s = "", set2_s = "";
    public string func_returns_s = "", func_begin_s = "", func_end_s = "", proc_s = "", proc_l_s = "", proc_r_s = "";

    // CONSTRUCTOR

    public ii_db_l()
    {
    } // db_l()



    // === set_b (standard SQL first, then each database's own syntax)

    public bool set_b( char db_ci, string system_si, string db_soft_si, ii_z_l z_ni )
    {
        c_s = "||";
        cl_s = "";
        cr_s = "";
        n_s = "";
        now0_s = "CURRENT_TIMESTAMP";
        now_date_s = "CURRENT_DATE";
        // Year times 10000 plus month times 100 plus day gives an eight-digit number, so month and
        // day keep their leading zeros when it is cast to DECIMAL(8) and then CHAR(8).
        now8_s = "CAST(CAST(EXTRACT(YEAR FROM CURRENT_DATE)*10000+EXTRACT(MONTH FROM CURRENT_DATE)*100+EXTRACT(DAY FROM CURRENT_DATE) AS DECIMAL(8)) AS CHAR(8))";
        // The time part adds 1000000000 so it always has 10 digits, then drops that first digit.
        // 9:05:03.25 gives 1000000000+90000000+500000+3250 = 1090503250, characters 2 to 10 are
        // 090503250, and date plus time make 17.
        now17_s = "CAST(CAST(EXTRACT(YEAR FROM CURRENT_TIMESTAMP)*10000+EXTRACT(MONTH FROM CURRENT_TIMESTAMP)*100+EXTRACT(DAY FROM CURRENT_TIMESTAMP) AS DECIMAL(8)) AS CHAR(8))"
            + "||SUBSTRING(CAST(CAST(1000000000+EXTRACT(HOUR FROM CURRENT_TIMESTAMP)*10000000+EXTRACT(MINUTE FROM CURRENT_TIMESTAMP)*100000+FLOOR(EXTRACT(SECOND FROM CURRENT_TIMESTAMP)*1000) AS DECIMAL(10)) AS CHAR(10)) FROM 2 FOR 9)";
        sql_yyyymm_s = "CAST(CAST(EXTRACT(YEAR FROM CURRENT_DATE)*100+EXTRACT(MONTH FROM CURRENT_DATE) AS DECIMAL(6)) AS CHAR(6))";
        from_dual_s = "";
        substr_s = "SUBSTRING";
        from_s = " FROM ";
        for_s = " FOR ";
        lock1_s = "";
        // The standard lock is a trailing FOR UPDATE clause.
        lock2_s = " FOR UPDATE";
        sql_varchar_s = "VARCHAR";
        sql_nchar_s = "CHAR";
        sql_nvarchar_s = "VARCHAR";
        sql_date_time_s = "TIMESTAMP";
        sql_char_set_s = "";
        sql_null_s = "";
        sql_length_s = "CHAR_LENGTH";
        repeat_s = "REPEAT";
        rd_data_s = "";
        rd_index_s = "";
        utf8_set = 1;
        utf8_get = 1;
        user_sep_s = "_";
        admin_s = "";
        grant_add_s = "";
        // The standard codes are the SQLSTATE values for a missing and an existing table. Each
        // case below replaces them except Symfoware, which keeps them behind its letter F.
        not_found_s = "" + db_ci + "42S02";
        found_s = "" + db_ci + "42S01";
        // The standard trigger fires once per row after update, insert or delete, naming the rows
        // XNEW and XOLD, which o_new_s and o_old_s use.
        o_trig1_s = "AFTER UPDATE OR INSERT OR DELETE ON ";
        o_trig2_s = " REFERENCING NEW ROW AS XNEW OLD ROW AS XOLD FOR EACH ROW";
        o_trig3_s = "";
        // === SQL_CURSOR: begin1 [wp begin2] [wp begin3] object_begin begin9 decl{o_declare decl} cursor select start object_main fetch vars loop body stop end0 object_end end1 [wp end2] [wp end3]
        cursor_begin1_s = "";
        cursor_begin2_s = "";
        cursor_begin3_s = "";
        // In the standard block a not-found handler sets ZZZZZZ_DONE to 1, and the loop leaves
        // right after the FETCH that found no row, so the body never runs on a failed fetch.
        object_begin_s = " BEGIN";
        cursor_begin9_s = " DECLARE";
        o_declare_s = "; DECLARE";
        cursor_cursor_s = "; DECLARE ZZZZZZ_DONE INT DEFAULT 0; DECLARE ZZZZZZ_CURSOR CURSOR FOR";
        cursor_start_s = "; DECLARE CONTINUE HANDLER FOR NOT FOUND SET ZZZZZZ_DONE=1;";
        object_main_s = "";
        cursor_fetch_s = " OPEN ZZZZZZ_CURSOR; ZZZZZZ_LOOP: LOOP FETCH ZZZZZZ_CURSOR INTO";
        cursor_loop_s = "; IF ZZZZZZ_DONE=1 THEN LEAVE ZZZZZZ_LOOP; END IF;";
        cursor_stop_s = " END LOOP ZZZZZZ_LOOP;";
        cursor_end0_s = " CLOSE ZZZZZZ_CURSOR;";
        object_end_s = " END";
        cursor_end1_s = "";
        cursor_end2_s = "";
        cursor_end3_s = "";
        // === procedures, functions, triggers written by programs
        object_as_s = "";
        // Standard procedural syntax: DEFAULT in declarations, SET x=v for assignment, IN before a
        // parameter, IF c THEN ... END IF; and statements ended by ;.
        o_default_s = " DEFAULT ";
        o_set_s = "SET ";
        o_equal_s = "=";
        o_new_s = "XNEW.";
        o_old_s = "XOLD.";
        o_in1_s = "IN ";
        o_in2_s = "";
        o_if_s = "IF ";
        o_then_s = " THEN";
        o_end_if_s = " END IF;";
        o_end_s = " END;";
        o_data_s = " MODIFIES SQL DATA";
        o_data_sql_s = " READS SQL DATA";
        d_s = ";";
        e_s = " ELSE";
        ec_s = " ELSEIF ";
        set1_s = "(";
        set2_s = ")";
        func_returns_s = " RETURNS";
        func_begin_s = "";
        func_end_s = "";
        // A call is CALL name(args) here; SQL Server, PostgreSQL and Firebird change the prefix
        // below.
        proc_s = "CALL ";
        proc_l_s = "(";
        proc_r_s = ")";
        bool p8_b = z_ni.starts_with_b( db_soft_si, "P8" );                // PostgreSQL 8.x: no DO blocks
        switch ( db_ci )
        {
            case 'M':   // SQL Server
                c_s = "+";
                n_s = "N";
                now0_s = "GETDATE()";
                now_date_s = "GETDATE()";
                // Style 112 gives yyyymmdd and style 114 gives hh:mi:ss:mmm, so with the colons
                // removed nine digits follow, 17 in all.
                now8_s = "CONVERT(VARCHAR(8),GETDATE(),112)";
                now17_s = "CONVERT(VARCHAR(8),GETDATE(),112)+REPLACE(CONVERT(VARCHAR(12),GETDATE(),114),':','')";
                sql_yyyymm_s = "CONVERT(VARCHAR(6),GETDATE(),112)";
                from_s = ",";
                for_s = ",";
                // The lock becomes a table hint after the table name, and the trailing clause is
                // dropped.
                lock1_s = " WITH(UPDLOCK)";
                lock2_s = "";
                sql_nchar_s = "NCHAR";
                sql_nvarchar_s = "NVARCHAR";
                sql_date_time_s = "DATETIME";
                sql_null_s = "NULL";
                sql_length_s = "LEN";
                repeat_s = "REPLICATE";
                admin_s = "sa";
                not_found_s = "M208";
                found_s = "M2714";
                o_trig1_s = "ON ";
                o_trig2_s = " FOR UPDATE,INSERT,DELETE AS";
                object_begin_s = "";
                cursor_begin9_s = "DECLARE";
                o_declare_s = ",";
                // Traced in cursor order: DECLARE v1 , v2 DECLARE ZZZZZZ_CURSOR CURSOR LOCAL FOR
                // select OPEN ZZZZZZ_CURSOR WHILE 1=1 BEGIN FETCH NEXT FROM ZZZZZZ_CURSOR INTO
                // vars IF @@FETCH_STATUS<>0 BREAK body END CLOSE ZZZZZZ_CURSOR DEALLOCATE
                // ZZZZZZ_CURSOR, with no BEGIN or END around the whole.
                cursor_cursor_s = " DECLARE ZZZZZZ_CURSOR CURSOR LOCAL FOR";
                cursor_start_s = " OPEN ZZZZZZ_CURSOR";
                cursor_fetch_s = " WHILE 1=1 BEGIN FETCH NEXT FROM ZZZZZZ_CURSOR INTO";
                cursor_loop_s = " IF @@FETCH_STATUS<>0 BREAK";
                cursor_stop_s = " END";
                cursor_end0_s = " CLOSE ZZZZZZ_CURSOR DEALLOCATE ZZZZZZ_CURSOR";
                object_end_s = "";
                object_as_s = " AS";
                o_default_s = " = ";
                // The INSERTED and DELETED tables stand for the new and old rows.
                o_new_s = "INSERTED.";
                o_old_s = "DELETED.";
                o_in1_s = "";
                o_then_s = " BEGIN";
                o_end_if_s = " END";
                o_end_s = " END";
                o_data_s = "";
                o_data_sql_s = "";
                d_s = "";
                // IF c BEGIN ... END means ELSE must close the THEN block first, hence END ELSE
                // BEGIN and END ELSE IF.
                e_s = " END ELSE BEGIN";
                ec_s = " END ELSE IF ";
                set1_s = "";
                set2_s = "";
                func_begin_s = " AS BEGIN";
                func_end_s = " END";
                // Calls become EXEC name args, with a space and no brackets.
                proc_s = "EXEC ";
                proc_l_s = " ";
                proc_r_s = "";
                break;
            case 'O':   // Oracle
                n_s = "N";
                now0_s = "SYSDATE";
                now_date_s = "SYSDATE";
                now8_s = "TO_CHAR(SYSDATE,'YYYYMMDD')";
                now17_s = "TO_CHAR(SYSTIMESTAMP,'YYYYMMDDHH24MISSFF3')";
                sql_yyyymm_s = "TO_CHAR(SYSDATE,'YYYYMM')";
                from_dual_s = " FROM DUAL";
                substr_s = "SUBSTR";
                from_s = ",";
                for_s = ",";
                sql_varchar_s = "VARCHAR2";
                sql_nchar_s = "NCHAR";
                sql_nvarchar_s = "NVARCHAR2";
                sql_date_time_s = "DATE";
                sql_null_s = "NULL";
                sql_length_s = "LENGTH";
                repeat_s = "RPAD";
                admin_s = "SYSTEM";
                not_found_s = "O942";
                found_s = "O955";
                o_trig2_s = " REFERENCING NEW AS XNEW OLD AS XOLD FOR EACH ROW";
                // Oracle traced: DECLARE v1; v2; CURSOR ZZZZZZ_CURSOR IS select; BEGIN OPEN
                // ZZZZZZ_CURSOR; LOOP FETCH ZZZZZZ_CURSOR INTO vars; EXIT WHEN
                // ZZZZZZ_CURSOR%NOTFOUND; body END LOOP; CLOSE ZZZZZZ_CURSOR; END;, with BEGIN
                // placed after the declarations through object_main_s.
                cursor_begin1_s = "DECLARE";
                object_begin_s = "";
                cursor_begin9_s = "";
                o_declare_s = ";";
                cursor_cursor_s = "; CURSOR ZZZZZZ_CURSOR IS";
                cursor_start_s = ";";
                object_main_s = " BEGIN";
                cursor_fetch_s = " OPEN ZZZZZZ_CURSOR; LOOP FETCH ZZZZZZ_CURSOR INTO";
                cursor_loop_s = "; EXIT WHEN ZZZZZZ_CURSOR%NOTFOUND;";
                cursor_stop_s = " END LOOP;";
                object_end_s = " END;";
                object_as_s = " IS";
                o_default_s = " := ";
                o_set_s = "";
                o_equal_s = ":=";
                // In Oracle trigger bodies the row names take a leading colon.
                o_new_s = ":XNEW.";
                o_old_s = ":XOLD.";
                o_in1_s = "";
                // The parameter mode follows the name, as in name IN type.
                o_in2_s = " IN";
                o_data_s = "";
                o_data_sql_s = "";
                ec_s = " ELSIF ";
                func_returns_s = " RETURN";
                func_begin_s = " IS";
                break;
            case 'I':   // DB2
                now0_s = "CURRENT TIMESTAMP";
                now_date_s = "CURRENT DATE";
                now8_s = "VARCHAR_FORMAT(CURRENT TIMESTAMP,'YYYYMMDD')";
                now17_s = "VARCHAR_FORMAT(CURRENT TIMESTAMP,'YYYYMMDDHH24MISSFF3')";
                sql_yyyymm_s = "VARCHAR_FORMAT(CURRENT TIMESTAMP,'YYYYMM')";
                from_dual_s = " FROM SYSIBM.SYSDUMMY1";
                substr_s = "SUBSTR";
                from_s = ",";
                for_s = ",";
                sql_length_s = "LENGTH";
                // National text lengths use a factor of 3 both ways, matching up to three UTF-8
                // bytes per character.
                utf8_set = 3;
                utf8_get = 3;
                admin_s = "db2admin";
                not_found_s = "I-204";
                found_s = "I-601";
                o_trig2_s = " REFERENCING NEW ROW AS XNEW OLD ROW AS XOLD FOR EACH ROW MODE DB2SQL";
                break;
            case 'P':   // PostgreSQL (P8x: a function instead of DO)
                now0_s = "NOW()";
                now8_s = "TO_CHAR(NOW(),'YYYYMMDD')";
                now17_s = "TO_CHAR(NOW(),'YYYYMMDDHH24MISSMS')";
                sql_yyyymm_s = "TO_CHAR(NOW(),'YYYYMM')";
                sql_null_s = "NULL";
                sql_length_s = "LENGTH";
                admin_s = "postgres";
                not_found_s = "P42P01";
                found_s = "P42P07";
                // A PostgreSQL trigger runs a function: its name follows EXECUTE PROCEDURE and
                // o_trig3_s adds ().
                o_trig2_s = " FOR EACH ROW EXECUTE PROCEDURE ";
                o_trig3_s = "()";
                // With p8_b the block becomes CREATE OR REPLACE FUNCTION wp__() RETURNS VOID AS $$
                // ... $$ LANGUAGE plpgsql; SELECT wp__(); DROP FUNCTION wp__(), which creates,
                // runs and drops a function. Otherwise it is DO $$ ... $$.
                cursor_begin1_s = p8_b ? "CREATE OR REPLACE FUNCTION " : "DO $$";
                cursor_begin2_s = p8_b ? "__() RETURNS VOID AS $$" : "";
                object_begin_s = " DECLARE";
                cursor_begin9_s = "";
                o_declare_s = ";";
                cursor_cursor_s = "; ZZZZZZ_CURSOR CURSOR FOR";
                cursor_start_s = ";";
                object_main_s = " BEGIN";
                cursor_fetch_s = " OPEN ZZZZZZ_CURSOR; LOOP FETCH ZZZZZZ_CURSOR INTO";
                cursor_loop_s = "; EXIT WHEN NOT FOUND;";
                cursor_stop_s = " END LOOP;";
                cursor_end1_s = p8_b ? " $$ LANGUAGE plpgsql; SELECT " : " $$";
                cursor_end2_s = p8_b ? "__(); DROP FUNCTION " : "";
                cursor_end3_s = p8_b ? "__()" : "";
                // Procedures and functions become plpgsql functions, and calls go through SELECT
                // name(args).
                object_as_s = " RETURNS VOID AS $$";
                o_default_s = " := ";
                o_set_s = "";
                o_equal_s = ":=";
                o_new_s = "NEW.";
                o_old_s = "OLD.";
                o_data_s = "";
                o_data_sql_s = "";
                ec_s = " ELSIF ";
                func_begin_s = " AS $$";
                func_end_s = " $$ LANGUAGE plpgsql";
                proc_s = "SELECT ";
                break;
            case 'L':   // MySQL / MariaDB
                // cl_s and cr_s wrap a CONCAT call, and c_s becomes the comma between its
                // arguments.
                c_s = ",";
                cl_s = "CONCAT(";
                cr_s = ")";
                now0_s = "NOW()";
                now8_s = "DATE_FORMAT(NOW(),'%Y%m%d')";
                // %f adds six microsecond digits, so the first 17 of the 20 characters keep
                // milliseconds.
                now17_s = "LEFT(DATE_FORMAT(NOW(3),'%Y%m%d%H%i%s%f'),17)";
                sql_yyyymm_s = "DATE_FORMAT(NOW(),'%Y%m')";
                from_dual_s = " FROM DUAL";
                from_s = ",";
                for_s = ",";
                sql_date_time_s = "DATETIME";
                sql_null_s = "NULL";
                admin_s = "root";
                not_found_s = "L1146";
                found_s = "L1050";
                o_trig2_s = " FOR EACH ROW";
                // The block becomes DROP PROCEDURE IF EXISTS wp__; CREATE PROCEDURE wp__() BEGIN
                // ... END; CALL wp__(); DROP PROCEDURE wp__.
                cursor_begin1_s = "DROP PROCEDURE IF EXISTS ";
                cursor_begin2_s = "__; CREATE PROCEDURE ";
                cursor_begin3_s = "__()";
                object_begin_s = " BEGIN";
                cursor_end1_s = "; CALL ";
                cursor_end2_s = "__(); DROP PROCEDURE ";
                cursor_end3_s = "__";
                o_new_s = "NEW.";
                o_old_s = "OLD.";
                set1_s = "";
                set2_s = "";
                break;
            case 'H':   // HiRDB (8-character authorization ids: no separator)
                now0_s = "CURRENT_TIMESTAMP";
                now8_s = "VARCHAR_FORMAT(CURRENT_DATE,'YYYYMMDD')";
                now17_s = "VARCHAR_FORMAT(CURRENT_TIMESTAMP(6),'YYYYMMDDHH24MISSFF3')";
                sql_yyyymm_s = "VARCHAR_FORMAT(CURRENT_DATE,'YYYYMM')";
                // A subquery on the program's own table, selecting by a fixed key pair, serves as
                // the one-row source.
                from_dual_s = " FROM (SELECT ZZZZZZ_KEY1 FROM I*DZZZZ.ZZZZZZ_ETC_TABLE WHERE ZZZZZZ_KEY1='ZZZZZZ_@' AND ZZZZZZ_KEY2='ZZZZZZ_VERSION1') ZZZZZZ_DUAL";
                substr_s = "SUBSTR";
                from_s = ",";
                for_s = ",";
                // WITH EXCLUSIVE LOCK replaces FOR UPDATE.
                lock2_s = " WITH EXCLUSIVE LOCK";
                sql_nchar_s = "MCHAR";
                sql_nvarchar_s = "MVARCHAR";
                sql_length_s = "LENGTH";
                user_sep_s = "";
                not_found_s = "H-204";
                found_s = "H-601";
                // The cursor block is wrapped as CREATE PROCEDURE wp__() BEGIN ... END.
                cursor_begin1_s = "CREATE PROCEDURE ";
                cursor_begin2_s = "__()";
                object_begin_s = " BEGIN";
                cursor_cursor_s = "; DECLARE ZZZZZZ_CURSOR CURSOR FOR";
                cursor_start_s = ";";
                cursor_fetch_s = " OPEN ZZZZZZ_CURSOR; ZZZZZZ_LOOP: WHILE 0=0 DO FETCH ZZZZZZ_CURSOR INTO";
                // The loop ends when FETCH sets SQLCODE 100, the no-more-rows code.
                cursor_loop_s = "; IF SQLCODE=100 THEN LEAVE ZZZZZZ_LOOP; END IF;";
                cursor_stop_s = " END WHILE ZZZZZZ_LOOP;";
                o_data_s = "";
                o_data_sql_s = "";
                break;
            case 'D':   // Firebird
                now8_s = "LEFT(REPLACE(CAST(CURRENT_DATE AS VARCHAR(10)),'-',''),8)";
                // The timestamp cast to text is stripped of -, space, : and ., and its first 17
                // digits keep date, time and milliseconds.
                now17_s = "LEFT(REPLACE(REPLACE(REPLACE(REPLACE(CAST(CURRENT_TIMESTAMP AS VARCHAR(64)),'-',''),' ',''),':',''),'.',''),17)";
                sql_yyyymm_s = "LEFT(REPLACE(CAST(CURRENT_DATE AS VARCHAR(10)),'-',''),6)";
                from_dual_s = " FROM RDB$DATABASE";
                lock2_s = " WITH LOCK";
                sql_char_set_s = "CHARACTER SET UTF8";
                repeat_s = "RPAD";
                admin_s = "SYSDBA";
                not_found_s = "D-204";
                found_s = "D-607";
                o_trig2_s = "";
                // Firebird traced: EXECUTE BLOCK AS DECLARE VARIABLE v1; DECLARE VARIABLE v2;
                // DECLARE ZZZZZZ_CURSOR CURSOR FOR (select); BEGIN OPEN ZZZZZZ_CURSOR; WHILE (1=1)
                // DO BEGIN FETCH ... INTO vars; IF (ROW_COUNT=0) THEN LEAVE; body END CLOSE
                // ZZZZZZ_CURSOR; END.
                cursor_begin1_s = "EXECUTE BLOCK AS";
                object_begin_s = "";
                cursor_begin9_s = " DECLARE VARIABLE";
                o_declare_s = "; DECLARE VARIABLE";
                cursor_cursor_s = "; DECLARE ZZZZZZ_CURSOR CURSOR FOR (";
                cursor_start_s = ");";
                object_main_s = " BEGIN";
                cursor_fetch_s = " OPEN ZZZZZZ_CURSOR; WHILE (1=1) DO BEGIN FETCH ZZZZZZ_CURSOR INTO";
                cursor_loop_s = "; IF (ROW_COUNT=0) THEN LEAVE;";
                cursor_stop_s = " END";
                object_as_s = " AS";
                o_default_s = " = ";
                o_set_s = "";
                o_new_s = "NEW.";
                o_old_s = "OLD.";
                o_in1_s = "";
                // IF (c) THEN BEGIN ... END means ELSE closes the block first, as on SQL Server.
                o_if_s = "IF (";
                o_then_s = ") THEN BEGIN";
                o_end_if_s = " END";
                o_end_s = " END";
                o_data_s = "";
                o_data_sql_s = "";
                e_s = " END ELSE BEGIN";
                ec_s = " END ELSE IF (";
                set1_s = "";
                set2_s = "";
                func_begin_s = " AS";
                proc_s = "EXECUTE PROCEDURE ";
                break;
            case 'F':   // Symfoware (ODBC)
                n_s = "N";
                // The one-row source is the catalog row for this system's database, named I_ plus
                // system_si.
                from_dual_s = " FROM (SELECT DB_NAME FROM RDBII_SYSTEM.RDBII_DATABASE WHERE DB_NAME='I_" + system_si + "') ZZZZZZ_DUAL";
                sql_nchar_s = "NCHAR";
                // Both national types become NCHAR here.
                sql_nvarchar_s = "NCHAR";
                break;
        }
        // Returns true for every letter, including ones with no case.
        return true;
    } // set_b(



    // === db_s (qualified prefix: kind "_M"/"_W" container, "_MM"/"_WW" adds the table head permission + tail)
    //     db_s( "_MM", "REAL", "DBO", "ZZZZ", "ZZ" ) of SALES: M I_SALES_R_M_ZZZZ.DBO.ZZZZZZ  P/L i_sales_r_m_zzzz.ZZZZZZ  H ISALESRDZZZZ.ZZZZZZ  D RDZZZZZZ  others I_SALES_R_M_ZZZZ.ZZZZZZ

    public string db_s( string kind_si, string real_test_si, string usr_si, string permission_si, string tail_si, char db_ci, ii_z_l z_ni )
    {
        // mw_s is W only when the second character of kind_si is W, otherwise M, so _MM gives M.
        string mw_s = z_ni.equal_b( z_ni.substring_s( kind_si, 1, 1 ), "W" ) ? "W" : "M";
        // The table part is permission plus tail only when the third character repeats mw_s: _MM
        // gives ZZZZ + ZZ = ZZZZZZ. Otherwise it is empty.
        string table_s = z_ni.equal_b( z_ni.substring_s( kind_si, 2, 1 ), mw_s ) ? permission_si + tail_si : "";
        // owner_s is D for the M kind and the first letter of usr_si for W; DBO would give D.
        string owner_s = z_ni.equal_b( mw_s, "M" ) ? "D" : z_ni.substring_s( usr_si, 0, 1 );
        string real_test_s = z_ni.substring_s( real_test_si, 0, 1 );
        // Firebird gets no schema: R + D + ZZZZZZ = RDZZZZZZ.
        if ( 'D' == db_ci ) return real_test_s + owner_s + table_s;
        // With separator _ the example builds I_SALES_R_M_ZZZZ. HiRDB has no separator and puts
        // owner_s where the others put mw_s, giving ISALESRDZZZZ.
        string schema_s = "I" + user_sep_s + z_ni.system_s + user_sep_s + real_test_s + user_sep_s + ( 'H' == db_ci ? owner_s : mw_s ) + user_sep_s + permission_si;
        // Only the schema is lowercased; the table part stays as given.
        if ( 'P' == db_ci || 'L' == db_ci ) schema_s = z_ni.to_lower_s( schema_s );
        // SQL Server puts .DBO. between schema and table; with an empty table part the result ends
        // in the dot.
        return schema_s + ( 'M' == db_ci ? ".DBO." : "." ) + table_s;
    } // db_s(
} // db_l
