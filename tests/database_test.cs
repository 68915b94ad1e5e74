extern alias ixtime;
using System;
using Xunit;

namespace ixtime_tests
{
using ii_z_l = ixtime::ii_z_l;
using ii_z_mt_l = ixtime::ii_z_mt_l;
using ii_program_list_l = ixtime::ii_program_list_l;

// ii_sql_l on each database the machine runs (.ci/db makes system SALES on 127.0.0.1). The licensed .I
// file is not read: each test starts behind ii_z_mt_l.option_b's check, with the state it leaves. A refused
// statement writes I/TMP/_TRACE.TXT, as ixtime_test's and ixmenu_test's do: one at a time.
[Collection( "port 65400 and I/TMP" )]
public class database_test
{
    /// <summary>
    /// Each test gets a new ii_z_l and ii_z_mt_l, so no test starts from the objects another left.
    /// </summary>
    static ii_z_mt_l behind_option_b( string db_soft_si )
    {
        ii_z_l z = new ii_z_l( "TIME" );
        ii_z_mt_l mt = new ii_z_mt_l( z );
        ixtime_tests.ixtime_steps.behind_option_b( mt, z );
        mt.set_db_soft_v( db_soft_si );
        mt.program_list_n = new ii_program_list_l( z, mt );
        return mt;
    }

    static string etc_s( ii_z_mt_l mt, string key2_si )
    {
        // The SELECT itself must succeed; anything but exactly one row gives null, which is how a
        // row that is gone is checked.
        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "SELECT ZZZZZZ_ETC FROM " + mt.sql_n.m_real_dbo_zzzzzz_s() + "_ETC_TABLE WHERE ZZZZZZ_KEY1='ZZZZZZ_T' AND ZZZZZZ_KEY2='" + key2_si + "'" ) );
        return 1 == mt.z_n.db_record_cnt ? (string)mt.z_n.get_n( mt.sql_n.sql_a, 0 ) : null;
    }

    [Theory]
    [InlineData( "P15" )]          // PostgreSQL through Npgsql
    [InlineData( "MYSQL" )]        // MariaDB through MySql.Data
    [InlineData( "D3" )]           // Firebird through FirebirdSql.Data.FirebirdClient
    [InlineData( "X" )]            // ODBC: unixODBC and the PostgreSQL ODBC driver
    public void select_and_a_transaction_that_commit_keeps_and_rollback_undoes( string db_soft_si )
    {
        ii_z_mt_l mt = behind_option_b( db_soft_si );
        ii_z_l z = mt.z_n;
        string etc = mt.sql_n.m_real_dbo_zzzzzz_s() + "_ETC_TABLE";

        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "SELECT ZZZZZZ_KEY2, ZZZZZZ_ETC FROM " + etc + " WHERE ZZZZZZ_KEY1='ZZZZZZ_@' ORDER BY ZZZZZZ_KEY2" ) );
        Assert.Equal( 2, z.db_record_cnt );
        // Two rows sorted by ZZZZZZ_KEY2 come back flattened row by row as key, value, key, value.
        Assert.Equal( new object[] { "ZZZZZZ_VERSION1", "11", "ZZZZZZ_VERSION2", "1" }, mt.sql_n.sql_a.ToArray() );

        // "T" and 20 hex digits make a 21-character key that is new on every run, so a row left by
        // an earlier run cannot clash.
        string key = "T" + Guid.NewGuid().ToString( "N" ).Substring( 0, 20 );
        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "BEGIN TRANSACTION" ) );
        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "INSERT INTO " + etc + "(ZZZZZZ_KEY1, ZZZZZZ_KEY2, ZZZZZZ_ETC) VALUES('ZZZZZZ_T', '" + key + "', 'A')" ) );
        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "UPDATE " + etc + " SET ZZZZZZ_ETC='B' WHERE ZZZZZZ_KEY1='ZZZZZZ_T' AND ZZZZZZ_KEY2='" + key + "'" ) );
        // The UPDATE finds the row the INSERT just made in the same transaction, so exactly one
        // row is affected.
        Assert.Equal( 1, z.db_affected_cnt );
        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "COMMIT WORK" ) );
        Assert.Equal( "B", etc_s( mt, key ) );

        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "BEGIN TRANSACTION" ) );
        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "UPDATE " + etc + " SET ZZZZZZ_ETC='C' WHERE ZZZZZZ_KEY1='ZZZZZZ_T' AND ZZZZZZ_KEY2='" + key + "'" ) );
        // The same connection sees its own change before ROLLBACK WORK.
        Assert.Equal( "C", etc_s( mt, key ) );
        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "ROLLBACK WORK" ) );
        Assert.Equal( "B", etc_s( mt, key ) );

        // another log-in in a transaction closes the connection, and the transaction with it: the next BEGIN begins one
        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "BEGIN TRANSACTION" ) );
        // The result is not asserted: this call is here only for its effect on the open
        // transaction.
        mt.sql_n.sql( mt.sql_n.sql_a, "SQL", "REAL", "INP", "ZZZZ", "SELECT ZZZZZZ_ETC FROM " + etc, "", "", "" );
        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "BEGIN TRANSACTION" ) );
        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "UPDATE " + etc + " SET ZZZZZZ_ETC='D' WHERE ZZZZZZ_KEY1='ZZZZZZ_T' AND ZZZZZZ_KEY2='" + key + "'" ) );
        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "ROLLBACK WORK" ) );
        Assert.Equal( "B", etc_s( mt, key ) );

        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "DELETE FROM " + etc + " WHERE ZZZZZZ_KEY1='ZZZZZZ_T' AND ZZZZZZ_KEY2='" + key + "'" ) );
        // COMMIT here keeps the DELETE, so the test leaves no row behind.
        mt.sql_n.sql_close_v( z.COMMIT, 0 );
    }

    // the connection ends inside a transaction (the statement ends its own session): COMMIT cannot keep the row
    [Theory]
    [InlineData( "P15", "SELECT pg_terminate_backend(pg_backend_pid())" )]
    [InlineData( "MYSQL", "KILL CONNECTION_ID()" )]
    [InlineData( "X", "SELECT pg_terminate_backend(pg_backend_pid())" )]
    public void a_commit_that_fails_is_reported( string db_soft_si, string end_si )
    {
        ii_z_mt_l mt = behind_option_b( db_soft_si );
        string etc = mt.sql_n.m_real_dbo_zzzzzz_s() + "_ETC_TABLE", key = "T" + Guid.NewGuid().ToString( "N" ).Substring( 0, 20 );
        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "BEGIN TRANSACTION" ) );
        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "INSERT INTO " + etc + "(ZZZZZZ_KEY1, ZZZZZZ_KEY2, ZZZZZZ_ETC) VALUES('ZZZZZZ_T', '" + key + "', 'A')" ) );
        // Not asserted, as the statement ends the session it runs in.
        mt.sql_n.sql_dbo_zzzz( end_si );
        // 5 is what a refused statement gives, as in
        // a_refused_statement_comes_back_with_the_database_code.
        Assert.Equal( 5, mt.sql_n.sql_dbo_zzzz( "COMMIT WORK" ) );
        Assert.NotEqual( "", mt.z_n.err_s );
        // The first close drops the broken connection, so etc_s logs in anew; the second closes
        // the connection etc_s opened.
        mt.sql_n.sql_close_v( mt.z_n.COMMIT, 0 );
        Assert.Null( etc_s( mt, key ) );
        mt.sql_n.sql_close_v( mt.z_n.COMMIT, 0 );
    }

    // DB2 and HiRDB through their stand-ins, whose databases hold no system tables: another log-in in a transaction
    // ends it with the connection, so the next BEGIN begins one that COMMIT ends; a COMMIT whose connection ended is reported
    [Theory]
    [InlineData( "I" )]
    [InlineData( "H" )]
    public void db2_and_hirdb_end_a_transaction_with_its_connection_and_report_a_commit_that_fails( string db_soft_si )
    {
        ii_z_mt_l mt = behind_option_b( db_soft_si );
        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "BEGIN TRANSACTION" ) );
        mt.sql_n.sql( mt.sql_n.sql_a, "SQL", "REAL", "INP", "ZZZZ", "SELECT 1", "", "", "" );
        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "BEGIN TRANSACTION" ) );
        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "COMMIT WORK" ) );
        Assert.Equal( 0, mt.sql_n.sql_dbo_zzzz( "BEGIN TRANSACTION" ) );
        mt.sql_n.sql_dbo_zzzz( "SELECT pg_terminate_backend(pg_backend_pid())" );
        Assert.Equal( 5, mt.sql_n.sql_dbo_zzzz( "COMMIT WORK" ) );
        Assert.NotEqual( "", mt.z_n.err_s );
        mt.sql_n.sql_close_v( mt.z_n.COMMIT, 0 );
    }

    [Theory]
    [InlineData( "P15", "P42P01", "NOT_EXIST" )]
    [InlineData( "MYSQL", "L1146", "NOT_EXIST" )]
    [InlineData( "D3", "D-204", "NOT_EXIST" )]
    [InlineData( "X", "X1", "ERROR" )]
    [InlineData( "I", "I-204", "NOT_EXIST" )]      // DB2 through its stand-in (stubs/IBM.Data.DB2)
    [InlineData( "H", "H-204", "NOT_EXIST" )]      // HiRDB through its stand-in (stubs/Hitachi.HiRDB)
    public void a_refused_statement_comes_back_with_the_database_code( string db_soft_si, string code_si, string kind_si )
    {
        ii_z_mt_l mt = behind_option_b( db_soft_si );
        // The right password is kept to be put back after the refused log-in.
        string sql = "SELECT ZZZZZZ_X FROM " + mt.sql_n.m_real_dbo_zzzzzz_s() + "_NO_SUCH_TABLE", password = mt.z_n.password_real_s;
        // a refused log-in leaves no connection behind: the next statement logs in anew and reaches the database
        mt.z_n.password_real_s = ixtime::ii_password_l.pwddb_s( "not_the_password", "_PASSWORD_REAL", mt.z_n, "IN" );
        Assert.Equal( 5, mt.sql_n.sql_dbo_zzzz( sql ) );
        mt.z_n.password_real_s = password;
        // Both statements are refused, the first at log-in and this one for the missing table;
        // only this one's codes are checked.
        Assert.Equal( 5, mt.sql_n.sql_dbo_zzzz( sql ) );
        Assert.Equal( code_si, mt.z_n.db_error_s );
        Assert.Equal( kind_si, mt.z_n.db_i_error_s );
        Assert.NotEqual( "", mt.z_n.err_s );
        mt.sql_n.sql_close_v( mt.z_n.COMMIT, 0 );
    }
}
}
