/*
 * Runs one ixtime invocation in the test process and records it in the time tables. The
 * constructor reads either command-line arguments or, with fewer than two, a CGI request selected
 * by PATH_INFO. It then builds the job code and loads the job's step rows from the menu table. For
 * each step it reads the program, runs its BEGIN section, and logs START and STOP, stopping after
 * one step unless the option is ALL or AT. Every early exit goes through err_v or straight to
 * fin_v, and all of them end in err99_v. behind_option_b supplies the database settings and is
 * also used by the tests' own SQL helper.
 */
extern alias ixtime;
using System.Collections;

// ixtime's own classes (ixtime.exe: the 002_QUATELIO copy of ii_section_l.section), not ixmenu's.
namespace ixtime_tests
{
using ii_z_l = ixtime::ii_z_l;
using ii_z_mt_l = ixtime::ii_z_mt_l;
using ii_cgi_l = ixtime::ii_cgi_l;
using ii_program_list_l = ixtime::ii_program_list_l;
using ii_password_l = ixtime::ii_password_l;

// A faithful mirror of ixtime_l.time_v (002_QUATELIO/src/i_time.cs): the same calls in the same order,
// except that ii_z_mt_l.option_b, which needs a licensed .I file, is replaced by behind_option_b: the
// state a successful option_b leaves (the licence check itself stays in force and is not passed).
// Left out: VERSION and no argument (process tests run them) and fin_v's MSG to the client (Windows only).
public class ixtime_steps
{
    /// <summary>
    /// This is public so tests can read err_s and the temp path after a run.
    /// </summary>
    public ii_z_l z_n = new ii_z_l( "TIME" );
    public ii_z_mt_l z_mt_n;
    /// <summary>
    /// menu_a receives the selected columns flat, step number then step name, so the loop steps by
    /// 2. time_a receives the time-table lookup for "/".
    /// </summary>
    ArrayList menu_a = new ArrayList(), time_a = new ArrayList();
    int i = 0, rc = 0;
    bool sw_menu3_b = false;
    /// <summary>
    /// The defaults matter. An 8-character job leaves menu3_s as two spaces, so job_s for
    /// "TIME5099" is "TIME5099  ", as the not-found message shows.
    /// </summary>
    string jobg_s = "", step_s = "", menu0_s = "????", menu1_s = "??", menu2_s = "??", menu3_s = "  ", opt_s = "ALL", work_s, w_err_s = "";

    /// <summary>
    /// This sets the language, server, system and the setup key that ixmenu's receiver compares
    /// with. It also sets the three database passwords and the database kind "P15".
    /// </summary>
    public static void behind_option_b( ii_z_mt_l mt, ii_z_l z )
    {
        z.lang_system_s = "JA";
        z.server_name_s = "localhost";
        z.system_s = "SALES";
        z.setup_s = "SETUP-OF-THIS-TEST";
        z.instance_s = z.os_drive_s;
        z.system_name_s = "SALES";
        z.password_real_s = ii_password_l.pwddb_s( "sales_real", "_PASSWORD_REAL", z, "IN" );
        z.password_test_s = ii_password_l.pwddb_s( "sales_test", "_PASSWORD_TEST", z, "IN" );
        z.password_link_s = ii_password_l.pwddb_s( "sales_link", "_PASSWORD_LINK", z, "IN" );
        mt.set_db_soft_v( "P15" );
    }

    /// <summary>
    /// Doubles each single quote for an SQL literal; null is returned unchanged.
    /// </summary>
    static string sql_quote_s( string s_si ) { return ( null == (object)s_si ) ? s_si : s_si.Replace( "'", "''" ); }

    public ixtime_steps( params string[] arg_sxi )
    {
        z_mt_n = new ii_z_mt_l( z_n );
        bool sw1_b = true;
        z_mt_n.jobg_begin_time_s = z_n.date_time_s( z_n.date_time_now_s(), 0 );
        z_n.person_s = " (TIME)";
        z_mt_n.common_counter_v();
        // With fewer than two arguments the run is a CGI request. A single argument is the system
        // name, and settings are applied at once. A non-empty PATH_INFO starts the request, and a
        // failed begin_b ends the run without an error row.
        if ( 2 > z_n.count( arg_sxi ) )
        {
            z_n.job_s = "CGI";
            if ( 1 == z_n.count( arg_sxi ) ) { z_n.system_s = arg_sxi[0]; behind_option_b( z_mt_n, z_n ); }
            string s1_s = z_n.environment_s( "PATH_INFO" );
            if ( null == (object)s1_s ) s1_s = "";
            if ( !z_n.equal_b( s1_s, "" ) )
            {
                z_mt_n.cgi_n = new ii_cgi_l( z_n, z_mt_n );
                if ( !z_mt_n.cgi_n.begin_b( s1_s, arg_sxi ) ) { fin_v(); return; }
            }
        }
        z_mt_n.program_list_n = new ii_program_list_l( z_n, z_mt_n );
        z_mt_n.program_c = 'T';
        // Only the next line depends on this if: the language is taken from the first argument
        // only outside CGI mode.
        if ( 0 == z_n.sw_cgi )
        if ( 0 < z_n.count( arg_sxi ) ) z_n.lang_system_s = z_n.lang_s = z_n.to_upper_s( arg_sxi[0] );
        if ( 1 < z_n.count( arg_sxi ) ) z_n.timeout_connect = z_n.to_int( arg_sxi[1], '+', 30, 0 );
        if ( 2 < z_n.count( arg_sxi ) ) z_n.timeout_sql = z_n.to_int( arg_sxi[2], '+', 600, 0 );
        if ( 3 < z_n.count( arg_sxi ) ) z_n.test_s = z_n.to_upper_s( arg_sxi[3] );
        // Anything other than REAL, including an empty value, becomes TEST.
        if ( !z_n.equal_b( z_n.test_s, "REAL" ) ) z_n.test_s = "TEST";
        if ( 4 < z_n.count( arg_sxi ) ) z_n.system_s = z_n.to_upper_s( arg_sxi[4] );
        if ( 0 == z_n.sw_cgi ) behind_option_b( z_mt_n, z_n );
        if ( 6 < z_n.count( arg_sxi ) ) z_n.hh_s = z_n.to_upper_s( arg_sxi[6] );
        if ( 7 < z_n.count( arg_sxi ) ) z_n.mm_s = z_n.to_upper_s( arg_sxi[7] );
        if ( 8 < z_n.count( arg_sxi ) )
        {
            // "/" looks up the job scheduled at hh:mm. Exactly one row is required; otherwise the
            // job becomes "????????" with "TIME (hh:mm) Error", as for 97:59 with no row.
            if ( z_n.equal_b( arg_sxi[8], "/" ) )
            {
                work_s = "SELECT " + z_mt_n.db_n.cl_s + "ZZZZZZ_MENU0" + z_mt_n.db_n.c_s + "ZZZZZZ_MENU1" + z_mt_n.db_n.c_s + "ZZZZZZ_MENU2" + z_mt_n.db_n.cr_s + " FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_TIME_TABLE WHERE ZZZZZZ_HH='" + sql_quote_s( z_n.hh_s ) + "' AND  ZZZZZZ_MIN='" + sql_quote_s( z_n.mm_s ) + "' AND ZZZZZZ_TEST IN(' '" + ( z_n.equal_b( z_n.test_s, "TEST" ) ? ",'TEST')" : ")" ) + " AND Z_CANCEL=' '";
                if ( 0 != z_mt_n.sql_n.sql_dbo_zzzz( time_a, work_s ) ) { z_n.job_s = "????????"; err_v(); return; }
                if ( 1 != z_n.db_record_cnt ) { z_n.job_s = "????????"; z_n.err_s = "TIME (" + z_n.hh_s + ":" + z_n.mm_s + ") Error"; err_v(); return; }
                // The query concatenates the three menu columns, so index 0 of time_a holds the
                // job code that replaces "/".
                arg_sxi[8] = (string)z_n.get_n( time_a, 0 );
            }
            // For "TIMA500102" (length 10) the parts are TIMA, 50, 01 and 02, and sw_menu3_b is
            // set. "TIMA5001" leaves menu3 unset. A 2-character code "AB" gives menu0 "ZZAB".
            i = z_n.length( arg_sxi[8] );
            if ( 3 < i ) menu0_s = z_n.to_upper_s( z_n.substring_s( arg_sxi[8], 0, 4 ) );
            else if ( 3 == i ) menu0_s = "Z" + z_n.to_upper_s( arg_sxi[8] );
            else if ( 2 == i ) menu0_s = "ZZ" + z_n.to_upper_s( arg_sxi[8] );
            else if ( 1 == i ) menu0_s = "ZZZ" + z_n.to_upper_s( arg_sxi[8] );
            if ( 5 < i ) menu1_s = z_n.to_upper_s( z_n.substring_s( arg_sxi[8], 4, 2 ) );
            if ( 7 < i ) menu2_s = z_n.to_upper_s( z_n.substring_s( arg_sxi[8], 6, 2 ) );
            if ( 9 < i ) { menu3_s = z_n.to_upper_s( z_n.substring_s( arg_sxi[8], 8, 2 ) ); sw_menu3_b = true; }
            z_mt_n.jobg_job_s = arg_sxi[8];
        }
        if ( 9 < z_n.count( arg_sxi ) ) opt_s = z_n.to_upper_s( arg_sxi[9] );
        // The nested if sets the trace file only when an eleventh argument exists and is not "-"
        // or "--". Its first character is dropped, so "?TIME" becomes "_TRACE_TIME.TXT".
        if ( 10 < z_n.count( arg_sxi ) )
        if ( !z_n.equal_b( arg_sxi[10], "-", "--" ) ) z_n.trace_file_s = "_TRACE_" + z_n.to_upper_s( z_n.substring_s( arg_sxi[10], 1 ) ) + ".TXT";
        if ( 0 == z_n.sw_cgi ) z_n.job_s = jobg_s = menu0_s + menu1_s + menu2_s + menu3_s;
        else
        {
            // In CGI mode the job code set by the request is split 4/2/2/2. The option follows the
            // mode: TRACE for TEST, ONE for REAL.
            menu0_s = z_n.substring_s( z_n.job_s, 0, 4 );
            menu1_s = z_n.substring_s( z_n.job_s, 4, 2 );
            menu2_s = z_n.substring_s( z_n.job_s, 6, 2 );
            menu3_s = z_n.substring_s( z_n.job_s, 8, 2 ); sw_menu3_b = true;
            opt_s = z_n.equal_b( z_n.test_s, "TEST" ) ? "TRACE" : "ONE";
        }
        // This is the only path that sets rc, so only here does err99_v write an ERROR_<job>.TXT
        // log.
        if ( !z_mt_n.program_n.read_etc_b() ) { rc = 9; err9_v(); return; }
        if ( z_n.equal_b( opt_s, "TRACE" ) || z_n.equal_b( z_n.test_s, "TEST" ) )
        {
            z_n.sw_trace_s = "1";
            z_mt_n.trace_v( 0, "TIME_TRACE(" + z_n.job_s + ")" );
        }
        // step_s is placed before "=" in the MENU3 condition. ALL or AT gives ">=", so that step
        // and every later one run; ONE or TRACE gives "=", so only that step runs.
        if ( z_n.equal_b( opt_s, "ALL", "AT" ) ) step_s = ">";
        else if ( z_n.equal_b( opt_s, "ONE", "TRACE" ) ) step_s = "";
        else
        {
            // TIME and RUN set step_s to "*", but every branch here ends the run through err_v
            // before the query is built.
            if ( z_n.equal_b( opt_s, "TIME", "RUN" ) ) { z_n.err_s = "STATUS(" + opt_s + ") Error"; step_s = "*"; }
            else if ( z_n.equal_b( opt_s, "START_TIME" ) ) z_n.err_s = "[START TIME < NOW+2]";
            else z_n.err_s = "OPTION(" + opt_s + ") Error";
            err_v();
            return;
        }
        // Any menu1 below "50" is refused, e.g. "TIME4001". The unset default "??" is refused too,
        // since '?' sorts before '5'.
        if ( z_n.get_c( menu1_s, 0 ) < '5' ) { z_n.err_s = "menu1<'50'"; err_v(); return; }
        // Without a step number every step above "00" is taken. TRACE drops the test-row filter,
        // and TEST also admits rows marked TEST. ORDER BY 1 runs the steps in number order.
        work_s = "SELECT ZZZZZZ_MENU3,ZZZZZZ_MENU FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_MENU_TABLE WHERE ZZZZZZ_LANG='" + sql_quote_s( z_n.lang_system_s ) + "' AND ZZZZZZ_MENU0='" + sql_quote_s( menu0_s ) + "' AND  ZZZZZZ_MENU1='" + sql_quote_s( menu1_s ) + "' AND  ZZZZZZ_MENU2='" + sql_quote_s( menu2_s ) + "' AND  ZZZZZZ_MENU3" + ( sw_menu3_b ? step_s + "='" + sql_quote_s( menu3_s ) + "' " : ">'00'" ) + ( z_n.equal_b( opt_s, "TRACE" ) ? "" : " AND ZZZZZZ_TEST IN(' '" + ( z_n.equal_b( z_n.test_s, "TEST" ) ? ",'TEST')" : ")" ) ) + " AND Z_CANCEL=' ' ORDER BY 1";
        if ( 0 != z_mt_n.sql_n.sql_dbo_zzzz( menu_a, work_s ) ) { err_v(); return; }
        if ( 0 == z_n.db_record_cnt ) { z_n.err_s = "JOB NOT FOUND(" + z_n.job_s + ")"; err_v(); return; }
        // One program-list entry is added here and replaced at the start of each step, so the list
        // holds one entry per run.
        z_mt_n.program_list_n.add_last_v();
        for ( i = 0; z_n.count( menu_a ) > i; i += 2 )
        {
            z_mt_n.begin_time_s = z_n.date_time_s( z_n.date_time_now_s(), 0 );
            z_mt_n.program_list_n.del_last_v();
            z_mt_n.program_list_n.add_last_v();
            z_n.real_test_s = z_n.test_s;
            z_n.job_s = menu0_s + menu1_s + menu2_s + (string)z_n.get_n( menu_a, i );
            z_n.job_name_s = (string)z_n.get_n( menu_a, i + 1 );
            // The first step that runs is recorded as the job's begin step and name.
            if ( z_n.equal_b( z_mt_n.jobg_begin_job_s, "" ) )
            {
                z_mt_n.jobg_begin_job_s = z_n.job_s;
                z_mt_n.jobg_begin_menu_s = z_n.job_name_s;
            }
            z_mt_n.update_time( "RUN", "" );
            // BEGIN is sent once per run, before the first START row.
            if ( sw1_b ) { sw1_b = false; z_mt_n.time_send_v( "", z_mt_n.jobg_job_s, "BEGIN", opt_s ); }
            z_mt_n.insert_time_log( "", z_n.job_s, "START", z_n.job_name_s );
            if ( !z_mt_n.read_program_b() ) { err_v(); return; }
            if ( !z_mt_n.program_n.fetch_b() ) { err_v(); return; }
            // A failing BEGIN section ends the whole job through err_v, so later steps never run
            // and no STOP or END row is written.
            if ( 0 != z_mt_n.program_n.section( "BEGIN", z_mt_n.program_n.BEGIN ) ) { err_v(); return; }
            z_mt_n.use_job( 1 );
            z_mt_n.insert_time_log( z_mt_n.begin_time_s, z_n.job_s, "STOP", z_n.job_name_s );
            // ONE and TRACE stop after the first step selected.
            if ( !z_n.equal_b( opt_s, "ALL", "AT" ) ) break;
        }
        // The group code is restored so the END report names the job rather than its last step.
        z_n.job_s = jobg_s;
        z_mt_n.update_time( "", "" );
        z_mt_n.time_send_v( z_mt_n.jobg_begin_time_s, z_n.job_s, "END", opt_s );
        // Clearing err_s lets tests treat an empty err_s as success.
        z_n.err_s = "";
        fin_v();
    }

    void err_v()
    {
        // The three error parts are joined with spaces and fitted to 200 characters. The result
        // becomes the time table's ERROR message, a "(ERROR):" trace line and the ERROR report.
        z_mt_n.end_time_s = z_n.date_time_s( z_n.date_time_now_s(), 0 );
        w_err_s = z_n.set_form_length_s( z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s, 200 );
        z_mt_n.update_time( "ERROR", w_err_s );
        z_mt_n.trace_v( 1, "(ERROR):" + w_err_s );
        z_mt_n.time_send_v( z_mt_n.jobg_begin_time_s, z_n.job_s, "ERROR", w_err_s );
        fin_v();
    }
    void fin_v() { err99_v(); }
    void err9_v()
    {
        w_err_s = z_n.set_form_length_s( z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s, 200 );
        err99_v();
    }
    void err99_v()
    {
        // This ends the CGI response only when a request was started.
        if ( 0 != rc ) z_n.log_file_v( 0, "ERROR(" + z_n.job_s + ")" + w_err_s, "ERROR_" + z_n.job_s + ".TXT" );
        if ( null != z_mt_n.cgi_n ) z_mt_n.cgi_n.end_v();
    }
}
}
