/*
 * Helpers and tests that build database rows through ixtime's own SQL layer, run ixtime_steps, and
 * read back the business table, the time log and the time table. sql() runs newline-separated
 * statements on a freshly configured context and commits. job() replaces a job's menu and program
 * rows, and time_row() resets a schedule slot. cgi() runs a CGI request with file descriptor 1
 * captured in a file. rule() wraps one program as the single step of job TIMR800101 and reduces
 * the response to its BODY lines or its error.
 */
extern alias ixtime;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace ixtime_tests
{
using ii_z_l = ixtime::ii_z_l;
using ii_z_mt_l = ixtime::ii_z_mt_l;

// ixtime's jobs (issue 5) on PostgreSQL, each through ixtime's own code (ixtime_steps). Each test makes its
// own menu, program, time and business rows (keys TIM?) anew, so reruns start from the same state.
public partial class ixtime_test
{
    /// <summary>
    /// This is the business table the programs write to; rule() puts it in place of every "TT" in a
    /// program.
    /// </summary>
    const string T = "I_SALES_R_M_ZZZZ.T_TIME_JOB_TABLE";

    static ii_z_mt_l dbo()
    {
        ii_z_mt_l mt = new ii_z_mt_l( new ii_z_l( "TIME" ) );
        // Each helper context gets the same settings the runs use, so the rows it writes are the
        // rows ixtime reads.
        ixtime_steps.behind_option_b( mt, mt.z_n );
        return mt;
    }

    static string sql( string s )
    {
        ii_z_mt_l mt = dbo();
        // Each statement must return 0; a failure's message shows the statement and err_s.
        foreach ( string one in s.Split( '\n' ) ) Assert.True( 0 == mt.sql_n.sql_dbo_zzzz( one ), one + " : " + mt.z_n.err_s );
        mt.sql_n.sql_close_v( mt.z_n.COMMIT, 0 );
        // The fetched values are joined with "|" and trimmed, so a blank first column vanishes, as
        // time_status shows.
        return string.Join( "|", mt.sql_n.sql_a.ToArray() ).Trim();
    }

    // the job MENU0 MENU1 01 with one step (MENU3 01, 02, ...) per program, entered last step first; "@KEY" in a program is its job code
    static void job( string menu0, string menu1, params string[] program_sx )
    {
        // The table is created when missing, granted to the input role, and cleared of rows whose
        // W_KEY starts with menu0.
        string s = "CREATE TABLE IF NOT EXISTS " + T + "(" + dbo().z_create_s() + ", W_KEY CHAR(10) NOT NULL, W2N DECIMAL(9,2) DEFAULT 0 NOT NULL)"
            + "\nGRANT SELECT, INSERT, UPDATE, DELETE ON " + T + " TO I_SALES_R_I_ZZZZ\nDELETE FROM " + T + " WHERE W_KEY LIKE '" + menu0 + "%'";
        foreach ( string table in new string[] { "MENU_TABLE WHERE ZZZZZZ_MENU0", "PROGRAM_TABLE WHERE ZZZZZZ_JOB", "ERROR_TABLE WHERE ZZZZZZ_JOB" } )
            s += "\nDELETE FROM I_SALES_R_M_ZZZZ.ZZZZZZ_I_" + table + " LIKE '" + menu0 + "%'";
        for ( int i = program_sx.Length - 1; i >= 0; i-- )
        {
            // Program i becomes step "0" + (i + 1), e.g. TIMA and 50 give key TIMA500101 for the
            // first program. A tenth program would get "010", so jobs stay at nine steps or fewer.
            string step = "0" + ( i + 1 ), key = menu0 + menu1 + "01" + step;
            s += "\nINSERT INTO I_SALES_R_M_ZZZZ.ZZZZZZ_I_MENU_TABLE(ZZZZZZ_LANG, ZZZZZZ_MENU0, ZZZZZZ_MENU1, ZZZZZZ_MENU2, ZZZZZZ_MENU3, ZZZZZZ_PROGRAM_KIND, ZZZZZZ_MENU) VALUES('JA', '" + menu0 + "', '" + menu1 + "', '01', '" + step + "', 'INPUT', 'STEP " + step + "')";
            // Each program line becomes one row, numbered from 1, with quotes doubled for SQL.
            string[] line_sx = program_sx[i].Replace( "@KEY", key ).Split( '\n' );
            for ( int j = 0; j < line_sx.Length; j++ )
                s += "\nINSERT INTO I_SALES_R_M_ZZZZ.ZZZZZZ_I_PROGRAM_TABLE(ZZZZZZ_JOB, ZZZZZZ_SEQ, ZZZZZZ_PROGRAM) VALUES('" + key + "', " + ( j + 1 ) + ", '" + line_sx[j].Replace( "'", "''" ) + "')";
        }
        s += "\nANALYZE I_SALES_R_M_ZZZZ.ZZZZZZ_I_MENU_TABLE";     // with its statistics PostgreSQL reads the few rows in the order entered
        sql( s );
    }

    static void time_row( string hh, string mm, string job_s )
    {
        // Both the schedule row and its log rows for hh:mm are removed. A job code, if given, is
        // split 4/2/2 into a new schedule row.
        sql( "DELETE FROM I_SALES_R_M_ZZZZ.ZZZZZZ_I_TIME_TABLE WHERE ZZZZZZ_HH='" + hh + "' AND ZZZZZZ_MIN='" + mm + "'"
            + "\nDELETE FROM I_SALES_R_M_ZZZZ.ZZZZZZ_I_TIME_LOG_TABLE WHERE ZZZZZZ_HH='" + hh + "' AND ZZZZZZ_MIN='" + mm + "'"
            + ( null == job_s ? "" : "\nINSERT INTO I_SALES_R_M_ZZZZ.ZZZZZZ_I_TIME_TABLE(ZZZZZZ_HH, ZZZZZZ_MIN, ZZZZZZ_MENU0, ZZZZZZ_MENU1, ZZZZZZ_MENU2) VALUES('" + hh + "', '" + mm + "', '" + job_s.Substring( 0, 4 ) + "', '" + job_s.Substring( 4, 2 ) + "', '" + job_s.Substring( 6, 2 ) + "')" ) );
    }

    static string time_status( string hh, string mm )
    {
        return sql( "SELECT ZZZZZZ_REAL_STATUS, ZZZZZZ_REAL_BEGIN_JOB, ZZZZZZ_REAL_END_JOB, ZZZZZZ_REAL_MESSAGE FROM I_SALES_R_M_ZZZZ.ZZZZZZ_I_TIME_TABLE WHERE ZZZZZZ_HH='" + hh + "' AND ZZZZZZ_MIN='" + mm + "'" );
    }

    // MARK JOB of each row the run logged at HH 97, MM mm, and the LOG of its ERROR row
    static string time_log( string mm )
    {
        // ZZZZZZ_COUNT gives the rows in the order the run wrote them.
        return sql( "SELECT RTRIM(ZZZZZZ_MARK) || ' ' || RTRIM(ZZZZZZ_JOB) || CASE ZZZZZZ_MARK WHEN 'ERROR' THEN ' ' || ZZZZZZ_LOG ELSE '' END FROM I_SALES_R_M_ZZZZ.ZZZZZZ_I_TIME_LOG_TABLE WHERE ZZZZZZ_HH='97' AND ZZZZZZ_MIN='" + mm + "' ORDER BY ZZZZZZ_COUNT" );
    }

    static string step_sx( int n )
    {
        // W2N becomes n × 10 / 8, so step 1 stores 1.25 and step 2 stores 2.50.
        return "=SET{W_KEY='@KEY', W2N=" + n + "};\n=COMPUTE{W2N=W2N*10, W2N=W2N/8};\n=INSERT{" + T + "}{W_KEY,W2N};";
    }

    [Theory]
    [InlineData( "TIMA5001", "ALL", "TIMA500101|1.25|TIMA500102|2.50", "BEGIN TIMA5001|START TIMA500101|STOP TIMA500101|START TIMA500102|STOP TIMA500102|END TIMA5001" )]
    [InlineData( "TIMA5001", "ONE", "TIMA500101|1.25", "BEGIN TIMA5001|START TIMA500101|STOP TIMA500101|END TIMA5001" )]
    [InlineData( "TIMA500102", "ONE", "TIMA500102|2.50", "BEGIN TIMA500102|START TIMA500102|STOP TIMA500102|END TIMA500102" )]
    [InlineData( "/", "ALL", "TIMA500101|1.25|TIMA500102|2.50", "BEGIN TIMA5001|START TIMA500101|STOP TIMA500101|START TIMA500102|STOP TIMA500102|END TIMA5001" )]
    public void a_batch_job_runs_its_steps_and_records_them_in_the_time_tables( string job_s, string opt_s, string rows_s, string log_s )
    {
        job( "TIMA", "50", step_sx( 1 ), step_sx( 2 ) );
        time_row( "97", "01", "TIMA5001" );
        // With "/", the job comes from the schedule row for 97:01, and ALL runs both steps.
        // "TIMA500102" with ONE runs step 02 alone.
        new ixtime_steps( "JA", "30", "600", "REAL", "SALES", "-", "97", "01", job_s, opt_s );
        Assert.Equal( rows_s, sql( "SELECT W_KEY, W2N FROM " + T + " WHERE W_KEY LIKE 'TIMA%' ORDER BY 1" ) );
        Assert.Equal( log_s, time_log( "01" ) );
        // For the first row, Split('|',' ')[3] is "TIMA500101", the first step started. The status
        // ends empty after success, so the trimmed result starts with "|TIMA500101|".
        Assert.StartsWith( "|" + log_s.Split( '|', ' ' )[3] + "|", time_status( "97", "01" ) );
    }

    [Fact]
    public void a_step_whose_sql_fails_ends_the_job_in_error()
    {
        // Step 01 inserts into a table that does not exist, so step 02 never runs.
        job( "TIME", "50", "=SQL{INSERT INTO I_SALES_R_M_ZZZZ.T_NO_SUCH_TABLE(W_KEY) VALUES('@KEY')};", step_sx( 1 ) );
        time_row( "97", "02", "TIME5001" );
        // The eleventh argument "?TIME" names the trace file _TRACE_TIME.TXT that is read below.
        ixtime_steps t = new ixtime_steps( "JA", "30", "600", "REAL", "SALES", "-", "97", "02", "TIME5001", "ALL", "?TIME" );
        Assert.Equal( "", sql( "SELECT W_KEY FROM " + T + " WHERE W_KEY LIKE 'TIME%'" ) );
        // 42P01 is PostgreSQL's SQLSTATE for an undefined table. The text after it is the failing
        // line of the BEGIN section with @KEY expanded.
        string msg = "(13)42P01: relation \"i_sales_r_m_zzzz.t_no_such_table\" does not exist [BEGIN] SQL{INSERT INTO I_SALES_R_M_ZZZZ.T_NO_SUCH_TABLE(W_KEY) VALUES('TIME500101')};";
        Assert.Equal( "BEGIN TIME5001|START TIME500101|ERROR TIME500101 " + msg, time_log( "02" ) );
        // Begin and end job are both step 01, since the job stopped there.
        Assert.Equal( "ERROR|TIME500101|TIME500101|" + msg, time_status( "97", "02" ) );
        Assert.Contains( "(ERROR):" + msg, File.ReadAllText( t.z_n.get_tmp_path_s( t.z_n.dir_s ) + "_TRACE_TIME.TXT" ) );
    }

    [Theory]
    [InlineData( "TIME4001", "ERROR TIME4001 menu1<'50'" )]
    [InlineData( "/", "ERROR ???????? TIME (97:59) Error" )]
    [InlineData( "TIME5099", "ERROR TIME5099 JOB NOT FOUND(TIME5099  )" )]
    public void a_job_that_cannot_run_is_refused( string job_s, string err_s )
    {
        // No schedule row is inserted, so "/" finds none; the other two rows never reach the
        // schedule lookup.
        time_row( "97", "59", null );
        new ixtime_steps( "JA", "30", "600", "REAL", "SALES", "-", "97", "59", job_s, "ALL" );
        Assert.Equal( err_s, time_log( "59" ) );
    }

    [DllImport( "libc" )] static extern int dup( int fd );
    [DllImport( "libc" )] static extern int dup2( int fd, int fd2 );

    // a GET request for the job MENU0 80 01 01; ii_cgi_l writes to the process's own standard output
    // (Console.OpenStandardOutput), so file descriptor 1 goes to a file meanwhile
    static string cgi( string menu0, string query, out ixtime_steps t )
    {
        // This requests job TIMC800101 from the REAL language-JA path.
        Environment.SetEnvironmentVariable( "PATH_INFO", "/cgi-bin/ixtime/real_ja_" + menu0 + "800101.html" );
        Environment.SetEnvironmentVariable( "REQUEST_METHOD", "GET" );
        Environment.SetEnvironmentVariable( "QUERY_STRING", query );
        string file = Path.GetTempFileName();
        // fd 1 is saved, pointed at the file for the run, and restored afterwards.
        int saved = dup( 1 );
        using ( FileStream f = new FileStream( file, FileMode.Create ) )
        {
            dup2( (int)f.SafeFileHandle.DangerousGetHandle(), 1 );
            try { t = new ixtime_steps( "SALES" ); }
            finally { Console.Out.Flush(); dup2( saved, 1 ); Environment.SetEnvironmentVariable( "PATH_INFO", null ); }
        }
        string output = File.ReadAllText( file );
        File.Delete( file );
        return output;
    }

    [Fact]
    public void a_cgi_request_runs_the_begin_section_with_its_parameters()
    {
        job( "TIMC", "80", "=HEAD{<title>T</title>};\n=BODY{<p>?#NAME? ?#QTY?</p>};" );
        ixtime_steps t;
        // "name=Ab+C%26D" decodes to "Ab C&D" and reaches ?#NAME? despite the lower-case query
        // name.
        string output = cgi( "TIMC", "name=Ab+C%26D&QTY=12", out t );
        Assert.Equal( "", t.z_n.err_s );
        // The header ends with a blank line, then the HTML document starts.
        Assert.StartsWith( "Content-Type: text/html;\n\n<!DOCTYPE html>", output );
        Assert.EndsWith( "<title>t</title>\n</head><body>\n<p>Ab C&D 12</p>\n</body></html>\n", output );
    }

    [Fact]
    public void version_and_a_run_without_arguments_write_their_files()
    {
        // A fresh HOME makes the process write under HOME/I/TMP, which is checked and then
        // deleted.
        string home = Path.Combine( Path.GetTempPath(), "ixtime_" + Guid.NewGuid().ToString( "N" ) ), tmp = Path.Combine( home, "I", "TMP" );
        Directory.CreateDirectory( tmp );
        foreach ( string arg in new string[] { "VERSION VERSION", "" } )
        {
            ProcessStartInfo p = new ProcessStartInfo( "mono", "\"" + run.bin_s( "../../../../002_QUATELIO/bin/Debug/net48/ixtime.exe" ) + "\" " + arg );
            p.UseShellExecute = false;
            p.EnvironmentVariables["HOME"] = home;
            // Each run must end within 60 seconds.
            using ( Process pr = Process.Start( p ) ) Assert.True( pr.WaitForExit( 60000 ) );
        }
        Assert.Equal( "11\t1\n", File.ReadAllText( Path.Combine( tmp, "VERSION_TIME.TXT" ) ) );
        // The run without arguments writes a 17-digit time stamp and the CGI argument-length
        // error.
        Assert.Matches( @"^\d{17} ERROR\(CGI\)ARG\. length=0  \r?\n$", File.ReadAllText( Path.Combine( tmp, "ERROR_CGI.TXT" ) ) );
        Directory.Delete( home, true );
    }

    // one step of job TIMR800101 run as a CGI request: its BODY{} lines joined by "|", or "ERROR <message>"
    static string rule( string program_s )
    {
        // Every "TT" in the program becomes the business table's name.
        job( "TIMR", "80", program_s.Replace( "TT", T ) );
        ixtime_steps t;
        string output = cgi( "TIMR", "", out t );
        // The temp path is replaced by "<TMP>/", so expected messages do not depend on the
        // machine.
        if ( "" != t.z_n.err_s ) return "ERROR " + t.z_n.err_s.Replace( t.z_n.get_tmp_path_s( "/" ), "<TMP>/" );
        // The 7 skips "<body>\n"; the text up to the last "</body>" is kept, with each line a BODY
        // line.
        output = output.Substring( output.IndexOf( "<body>\n" ) + 7 );
        return output.Substring( 0, output.LastIndexOf( "</body>" ) ).TrimEnd( '\n' ).Replace( "\n", "|" );
    }

    [Theory]
    [InlineData( "=SET{W0A=2};\n=IF{W0A=2}BODY{a};\n=IF_NOT{W0A=2}BODY{b};\n=IF{W0A<>2}BODY{c};\n=IF_NOT{W0A>2}BODY{d};", "a|d" )]
    [InlineData( "=JUMP{L2};\n=L1:BODY{b};EXIT{};\n=L2:BODY{a};BACK{L1};\n=BODY{c};", "a|b" )]
    [InlineData( "=JUMP{L9};", "ERROR TAG \"L9:\" is not found" )]
    [InlineData( "=EXIT{9};", "ERROR EXIT NUMBER [9]" )]
    [InlineData( "=SET{W0A=2};\n=IF{W0A=2};", "ERROR IF...{...}; SEMICOLON is found " )]
    [InlineData( "=FOO{1}{2}{3}{4}{5}{6};", "ERROR COMMAND \"FOO\" is not right" )]
    [InlineData( "=FOO{1};", "ERROR '{' is not found [FOO]" )]
    public void flow_if_jump_exit_and_unknown_commands( string program_s, string result_s )
    {
        Assert.Equal( result_s, rule( program_s ) );
    }

    [Theory]
    [InlineData( "=SET{_UPPER='ab', WA='c'+_UPPER};\n=BODY{?_UPPER? ?WA?};", "AB cAB" )]
    [InlineData( "=SET{_TITLE='x'};", "ERROR PROGRAM MISS [_TITLE]" )]
    [InlineData( "=SET{_SYSTEM='X'};", "ERROR \"SET{_SYSTEM=...}\" is not right" )]
    [InlineData( "=SET{W2A=10};\n=COMPUTE{W2A=W2A/4, W2A+=1, W0B=W2A*-3};\n=BODY{?W2A? ?W0B?};", "3.5 -10" )]
    [InlineData( "=SET{WA='x'};\n=COMPUTE{W0B=WA+1};", "ERROR [x] NOT NUMERIC" )]
    [InlineData( "=SET{WFA=1.5};\n=COMPUTE{WFA=WFA*3, WFA+=0.25};\n=BODY{?WFA?};", "4.75" )]
    [InlineData( "=SPLIT_CHAR{WS}{a, b ,,c}{,};\n=BODY{?WS1?/?WS2?/?WS3?/?WS4?};", "a/b//c" )]
    [InlineData( "=SPLIT_CHAR{}{a}{,};", "ERROR  OPERAND1 IS NULL" )]
    public void values_set_compute_and_split_char( string program_s, string result_s )
    {
        Assert.Equal( result_s, rule( program_s ) );
    }

    [Theory]
    [InlineData( "=SQL{INSERT INTO TT(W_KEY, W2N) VALUES('TIMR1', 1), ('TIMR2', 2.5)};\n=SQL1{SELECT W_KEY, W2N FROM TT WHERE W_KEY LIKE 'TIMR%' ORDER BY 1};\n=L:SQL1_NEXT{W_KEY,W2N}JUMP{E};\n=BODY{?W_KEY?=?W2N?};BACK{L};\n=E:BODY{end};", "TIMR1=1|TIMR2=2.5|end" )]
    [InlineData( "=GRANT_PERMISSION{TT}{VIEW}{ZZZZ}{};\n=BODY{granted};", "granted" )]
    [InlineData( "=SQL1_NEXT{WA};", "ERROR \"SQL1_NEXT{\" is not right" )]
    [InlineData( "=SQL1{SELECT W_X FROM TT};", "ERROR (8)42703: column \"w_x\" does not exist" )]
    [InlineData( "=SET{W_KEY='TIMR3', W2N=5};\n=PROGRAM{TT}{W_KEY}{W2N}{2};\n=SET{W2N=7};\n=PROGRAM{TT}{W_KEY}{W2N}{3};\n=SET{W2N=0};\n=PROGRAM{TT}{W_KEY}{W2N}{0};\n=BODY{?W2N?};\n=PROGRAM{TT}{W_KEY}{}{1};\n=PROGRAM{TT}{W_KEY}{W2N}{0};\n=BODY{[?W2N?]};", "7|[0]" )]
    [InlineData( "=SET{W_KEY='TIMR3', W2N=5};\n=PROGRAM{TT}{W_KEY}{W2N}{2};\n=PROGRAM{TT}{W_KEY}{W2N}{2};", "ERROR DATA COUNT[1]" )]
    [InlineData( "=SET{WA='x,y'};\n=WRITE1_OPEN{TIMR.CSV}{OT}{UTF-8};\n=WRITE1{'a',WA,3};\n=WRITE1_CLOSE{};\n=READ1_OPEN{TIMR.CSV}{UTF-8};\n=READ1_NEXT{WR1,WR2,WR3};\n=BODY{?WR1?/?WR2?/?WR3?};\n=READ1_NEXT{WR1}JUMP{E};\n=BODY{more};\n=E:READ1_CLOSE{};", "a/x,y/3" )]
    [InlineData( "=WRITE1_OPEN{TIMR_FULL.TXT}{OT}{UTF-8};\n=WRITE1{'a'};\n=WRITE1_CLOSE{};\n=BODY{closed};", "ERROR WRITE?(<TMP>/TIMR_FULL.TXT) is not right (Disk full. Path <TMP>/TIMR_FULL.TXT)" )]
    [InlineData( "=READ1_OPEN{TIMR_NONE.CSV}{UTF-8};", "ERROR READ?_OPEN{<TMP>/TIMR_NONE.CSV} is not right (Could not find file \"<TMP>/TIMR_NONE.CSV\")" )]
    public void data_sql1_program_and_files( string program_s, string result_s )
    {
        // TIMR_FULL.TXT is linked to /dev/full, where writes fail with a disk-full error. -f
        // replaces a link left by an earlier row.
        Process.Start( "ln", "-sf /dev/full " + TMP + "TIMR_FULL.TXT" ).WaitForExit();   // a file on a full disk
        Assert.Equal( result_s, rule( program_s ) );
    }
}
}
