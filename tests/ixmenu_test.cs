/*
 * Drives ixmenu's window through window objects made in this process: it types text and keys, then
 * reads the current field, screen lines, list box and SALES tables. file writes a program into a
 * new temp folder, and behind_option_b fills an ii_z_l for SALES with its three passwords. dbo
 * runs statements as DBO and returns the last statement's rows, while items, menu and person put
 * rows into the item, menu, program and security tables before a window opens. Several tests
 * rewrite the same tables, so they rely on the shared collection, which keeps them from running in
 * parallel with the server test.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

// ixmenu's jobs: its window runs programs (file mode, data entry, list boxes, the menu and its log-in) and
// copies, pastes, prints and scrolls. The windows are made in this process (window.cs), one at a time, and
// write I/TMP/_TRACE.TXT as ixtime_test's programs do.
[Collection( "port 65400 and I/TMP" )]
public partial class ixmenu_test
{
    // --- files and the test system SALES (.ci/db): the state a successful ii_z_mt_l.option_b leaves (database_test.cs)

    // a program file named *_EN.TXT makes ixmenu read IXLANGENU.TXT
    static string file( string text_si, string name_si = "P.TXT" )
    {
        // A GUID folder for each program, so a program file and whatever it writes beside it stay
        // apart from other tests.
        string dir = Path.Combine( Path.GetTempPath(), "ixmenu_" + Guid.NewGuid().ToString( "N" ) );
        Directory.CreateDirectory( dir );
        File.WriteAllText( Path.Combine( dir, name_si ), text_si );
        return Path.Combine( dir, name_si );
    }

    static ii_z_l behind_option_b()
    {
        ii_z_l z = new ii_z_l( "MENU" );
        z.lang_system_s = "JA";
        z.server_name_s = "localhost";
        z.system_s = "SALES";
        z.setup_s = "SETUP-OF-THIS-TEST";
        z.instance_s = z.os_drive_s;
        z.system_name_s = "SALES";
        z.password_real_s = ii_password_l.pwddb_s( "sales_real", "_PASSWORD_REAL", z, "IN" );
        z.password_test_s = ii_password_l.pwddb_s( "sales_test", "_PASSWORD_TEST", z, "IN" );
        z.password_link_s = ii_password_l.pwddb_s( "sales_link", "_PASSWORD_LINK", z, "IN" );
        return z;
    }

    // the first program of a file that works on SALES: file mode sets the server, the system and the database itself
    const string SALES = "PROGRAM=NOT\nBEGIN\n=SET{_SERVER_NAME='localhost'};\n=SET{_SYSTEM='SALES'};\n=SET{_DB_SOFT='P15'};\n";
    /// <summary>
    /// M is the prefix placed before every SALES table name the tests read or write.
    /// </summary>
    const string M = "I_SALES_R_M_ZZZZ.";

    // statements as DBO; the rows of the last one
    static ArrayList dbo( params string[] sql_sxi )
    {
        ii_z_l z = behind_option_b();
        ii_z_mt_l mt = new ii_z_mt_l( z );
        mt.set_db_soft_v( "P15" );
        mt.program_list_n = new ii_program_list_l( z, mt );
        // Each statement must return 0; a failure shows err_s together with the statement.
        foreach ( string s in sql_sxi ) Assert.True( 0 == mt.sql_n.sql_dbo_zzzz( s ), z.err_s + " " + s );
        // Commits, so the rows are there for the window's own connection.
        mt.sql_n.sql_close_v( z.COMMIT, 0 );
        // A copy of sql_a, the rows of the last statement run.
        return new ArrayList( mt.sql_n.sql_a );
    }

    /// <summary>
    /// Columns every table here carries: 17-character stamps and persons for cancel, change and
    /// add, plus the last computer and job; item_s reads them back.
    /// </summary>
    static string z_columns_s = "Z_CANCEL CHAR(17) DEFAULT ' ' NOT NULL, Z_CANCEL_PERSON CHAR(8) DEFAULT ' ' NOT NULL, Z_CHANGE CHAR(17) DEFAULT ' ' NOT NULL,"
        + " Z_CHANGE_PERSON CHAR(8) DEFAULT ' ' NOT NULL, Z_ADD CHAR(17) DEFAULT ' ' NOT NULL, Z_ADD_PERSON CHAR(8) DEFAULT ' ' NOT NULL,"
        + " Z_LAST_COMPUTER CHAR(15) DEFAULT ' ' NOT NULL, Z_LAST_JOB CHAR(10) DEFAULT ' ' NOT NULL";

    // ScreenControl opens the menu (program_c 'M') only after option_b has read a licensed .I. Behind that check the
    // window starts in file mode, whose program sets the server, the system and the database, and then ends as a job
    // that a menu started (program_c 'J'): ScreenControl goes back to the menu of job_si, as it does after every job.
    static window menu( string job_si )
    {
        // Replaces the TSIX menu with the top menu, the Items submenu, the Item work menu and
        // three jobs with security X, blank and A; each job's program is PROGRAM=NOT with one
        // field.
        dbo( "DELETE FROM " + M + "ZZZZZZ_I_MENU_TABLE WHERE ZZZZZZ_MENU0='TSIX'",
            "INSERT INTO " + M + "ZZZZZZ_I_MENU_TABLE(ZZZZZZ_LANG,ZZZZZZ_MENU0,ZZZZZZ_MENU1,ZZZZZZ_MENU2,ZZZZZZ_MENU3,ZZZZZZ_SECURITY,ZZZZZZ_MENU) VALUES"
            + "('JA','TSIX','00','00','00','X','Test menu'),('JA','TSIX','01','00','00','X','Items'),('JA','TSIX','01','01','00','X','Item work'),"
            + "('JA','TSIX','01','01','01','X','Item job'),('JA','TSIX','01','01','02',' ','Log-in job'),('JA','TSIX','01','01','03','A','Admin job')",
            "DELETE FROM " + M + "ZZZZZZ_I_PROGRAM_TABLE WHERE ZZZZZZ_JOB LIKE 'TSIX%'",
            "INSERT INTO " + M + "ZZZZZZ_I_PROGRAM_TABLE(ZZZZZZ_JOB,ZZZZZZ_SEQ,ZZZZZZ_PROGRAM) VALUES('TSIX010101',1,'PROGRAM=NOT'),"
            + "('TSIX010101',2,'DATA=W_X{4}Answer'),('TSIX010102',1,'PROGRAM=NOT'),('TSIX010102',2,'DATA=W_Y{4}Answer'),"
            + "('TSIX010103',1,'PROGRAM=NOT'),('TSIX010103',2,'DATA=W_Y{4}Answer')" );
        // The program sets up SALES and waits in W_GO; setting program_c to 'J' and job_s before
        // Return makes its EXIT go back to the menu of job_si.
        window w = new window( behind_option_b(), file( SALES + "DATA=W_GO{1}\n=EXIT{_END};\n" ), "ZZZZZZ_ABORT=NO" );
        w.mt.program_c = 'J';
        w.z.job_s = job_si;
        // key returns the window, so the caller gets it already showing the menu.
        return w.key( Keys.Return );
    }

    // --- the jobs

    [Fact]
    public void version_version_writes_the_version_file_and_opens_no_window()
    {
        display.ensure();
        ii_z_l z = new ii_z_l( "MENU" );
        string version = z.get_tmp_path_s( z.dir_s ) + "VERSION_MENU.TXT";
        File.Delete( version );
        Assert.Equal( 0, run.exe( "ixmenu.exe", "VERSION", "VERSION" ) );     // a window would keep it running
        // Two values, 11 and 1, separated by a tab.
        Assert.Equal( "11\t1", File.ReadAllText( version ).Trim() );
    }

    [Fact]
    public void file_mode_runs_the_program_file_and_reports_one_that_is_not_there()
    {
        display.ensure();
        string dir = Path.GetDirectoryName( file( "" ) );
        string program = Path.Combine( dir, "WRITE.TXT" );
        File.WriteAllText( program, "PROGRAM=NOT\nWORK=W_TEXT{20}\nBEGIN\n=SET{W_TEXT='HELLO'};\n=SET{W_TEXT+=', I11'};\n"
            + "=WRITE1_OPEN{" + dir + "/OUT.TXT}{OT}{UTF-8};\n=WRITE1{W_TEXT};\n=WRITE1_CLOSE{};\n=EXIT{_END};\n" );
        // A clean run leaves no ZZZZZZ_ABORT.TXT; a missing program file still exits with 0 but
        // writes the failure there.
        Assert.Equal( 0, run.exe_in( dir, "ixmenu.exe", program, "ZZZZZZ_ABORT=NO" ) );
        Assert.Equal( "HELLO, I11", File.ReadAllText( Path.Combine( dir, "OUT.TXT" ) ).Trim() );
        Assert.False( File.Exists( Path.Combine( dir, "ZZZZZZ_ABORT.TXT" ) ) );

        Assert.Equal( 0, run.exe_in( dir, "ixmenu.exe", "NOT_THERE.TXT", "ZZZZZZ_ABORT=NO" ) );
        Assert.StartsWith( "READ?_OPEN{NOT_THERE.TXT} is not right", File.ReadAllText( Path.Combine( dir, "ZZZZZZ_ABORT.TXT" ) ).Trim( '\uFEFF' ) );
    }

    /// <summary>
    /// The first program sets up SALES and moves on with EXIT{+1} to a data-entry program on
    /// T6_ITEM_TABLE; ITEM_QTY must be in (1,500) with the message "1 TO 500", and ITEM_KIND must
    /// be A, B or C.
    /// </summary>
    const string ITEMS = SALES + "=EXIT{+1};\nPROGRAM=INPUT,A,?_M?T6_ITEM_TABLE\nDATA={K}ITEM_CODE{4}Code\nDATA=ITEM_NAME{20}Name\n"
        + "DATA=ITEM_QTY{3,0,+}{(1,500)}{}{1 TO 500}Qty\nDATA=ITEM_KIND{1}{A,B,C}Kind\n";

    static window items( string name_si = "P.TXT" )
    {
        // Creates the table when needed, grants access, empties it and adds two rows, so every
        // test starts from A001 and A002.
        dbo( "CREATE TABLE IF NOT EXISTS " + M + "T6_ITEM_TABLE(" + z_columns_s + ", ITEM_CODE CHAR(4) NOT NULL, ITEM_NAME VARCHAR(20) DEFAULT ' ' NOT NULL,"
                + " ITEM_QTY DECIMAL(3) DEFAULT 0 NOT NULL, ITEM_KIND CHAR(1) DEFAULT ' ' NOT NULL, CONSTRAINT T6_ITEM_TABLE0 PRIMARY KEY(ITEM_CODE))",
            "GRANT SELECT, INSERT, UPDATE ON " + M + "T6_ITEM_TABLE TO I_SALES_R_I_ZZZZ, I_SALES_R_O_ZZZZ",
            "DELETE FROM " + M + "T6_ITEM_TABLE",
            "INSERT INTO " + M + "T6_ITEM_TABLE(ITEM_CODE,ITEM_NAME,ITEM_QTY,ITEM_KIND) VALUES('A001','WIDGET',10,'A'),('A002','BOLT',20,'B')" );
        return new window( behind_option_b(), file( ITEMS, name_si ), "ZZZZZZ_ABORT=NO" );
    }

    static string item_s( string code_si )
    {
        ArrayList a = dbo( "SELECT ITEM_NAME,ITEM_QTY,ITEM_KIND,CASE WHEN Z_ADD=' ' THEN '-' ELSE 'ADD' END,CASE WHEN Z_CHANGE=' ' THEN '-' ELSE 'CHANGE' END,"
            + "CASE WHEN Z_CANCEL=' ' THEN '-' ELSE 'CANCEL' END,Z_LAST_JOB FROM " + M + "T6_ITEM_TABLE WHERE ITEM_CODE='" + code_si + "'" );
        // Joins the columns with "|" and drops every space, so CHAR padding does not matter; for
        // example "GADGET|25|C|-|CHANGE|-|ZZZZ000000".
        return string.Join( "|", a.ToArray() ).Replace( " ", "" );
    }

    [Fact]
    public void data_entry_changes_cancels_and_adds_rows_with_their_z_columns()
    {
        using ( window w = items() )
        {
            Assert.Equal( "_START", w.now.name_s );
            // The codes the row offers: 1 cancel, 2 add, 3 change.
            Assert.Equal( "1,取消,2,追加,3,変更", w.now.check2_s );       // a row read from the table
            // code 3 on the first row read from the table: the key stays, the rest is typed over
            w.type( "3" ).type( "GADGET" ).key( Keys.Return ).type( "25" ).key( Keys.Return ).type( "C" ).key( Keys.Return );
            // Only the change stamp is set, and Z_LAST_JOB reads ZZZZ000000.
            Assert.Equal( "GADGET|25|C|-|CHANGE|-|ZZZZ000000", item_s( "A001" ) );
            // code 1 on the second row, confirmed on the message line
            w.key( Keys.Down ).type( "1" );
            // Code 1 first moves to a JUDGE step, and the second 1 confirms it.
            Assert.Equal( "JUDGE", w.mt.program_n.now_kind_s );
            w.type( "1" ).key( Keys.Return );
            Assert.Equal( "BOLT|20|B|-|-|CANCEL|ZZZZ000000", item_s( "A002" ) );
            // code 2 on the empty row below
            w.key( Keys.Down );
            // An empty row offers only code 2.
            Assert.Equal( "2,追加", w.now.check2_s );
            w.type( "2" ).type( "A003" ).type( "NUT" ).key( Keys.Return ).type( "5" ).key( Keys.Return ).type( "A" ).key( Keys.Return );
            Assert.Equal( "NUT|5|A|ADD|-|-|ZZZZ000000", item_s( "A003" ) );
            Assert.StartsWith( "追加済み", w.line( 9 ) );
            Assert.Equal( "", w.errors() );
        }
        // code 1 in English: the question goes through edit_b as it stands in IXLANGENU.TXT
        using ( window w = items( "P_EN.TXT" ) )
        {
            w.type( "1" );
            Assert.Equal( new object[] { "1", "Cancel this row" }, w.mt.listbox_n.data_a.ToArray() );     // the list box asks
            w.type( "1" ).key( Keys.Return );
            Assert.Equal( "WIDGET|10|A|-|-|CANCEL|ZZZZ000000", item_s( "A001" ) );
            Assert.Equal( "", w.errors() );
        }
    }

    [Fact]
    public void a_value_outside_check1_is_refused_with_the_message_of_the_item()
    {
        using ( window w = items() )
        {
            // Typing "XY" then Back leaves "X" as the name; 999 is outside (1,500), so the cursor
            // stays on ITEM_QTY.
            w.key( Keys.Down ).key( Keys.Down ).type( "2" ).type( "A009" ).type( "XY" ).key( Keys.Back ).key( Keys.Return ).type( "999" ).key( Keys.Return );
            Assert.Equal( "ITEM_QTY", w.now.name_s );                   // the range (1,500)
            Assert.Contains( "1 TO 500", w.line( 2 ) );
            // Three Backs clear 999, and 9 is accepted; D is not in A,B,C, so the cursor stays on
            // ITEM_KIND.
            w.key( Keys.Back ).key( Keys.Back ).key( Keys.Back ).type( "9" ).key( Keys.Return ).type( "D" ).key( Keys.Return );
            Assert.Equal( "ITEM_KIND", w.now.name_s );                  // the list A,B,C
            w.key( Keys.Back ).type( "B" ).key( Keys.Return );
            Assert.Equal( "X|9|B|ADD|-|-|ZZZZ000000", item_s( "A009" ) );
        }
    }

    [Fact]
    public void a_list_box_puts_the_chosen_value_in_the_field()
    {
        using ( window w = new window( new ii_z_l( "MENU" ), file( "PROGRAM=NOT\nDATA=W_KIND{1}{}{A,KIND A,B,KIND B,C,KIND C}Kind\nDATA=W_NOTE{10}Note\n" ), "ZZZZZZ_ABORT=NO" ) )
        {
            Assert.Equal( 2, w.mt.listbox_n.showState );                 // shown beside the field
            Assert.True( w.mt.listbox_n.Visible );
            // Two PageDowns then Return choose B, which moves to W_NOTE and hides the list
            // (showState 0).
            w.key( Keys.PageDown ).key( Keys.PageDown ).key( Keys.Return );
            Assert.Equal( "W_NOTE", w.now.name_s );
            // data_a[1] is W_KIND here, as data_a[2] is the second field in the clipboard test;
            // the Count check turns a missing entry into a failed assert rather than an exception.
            Assert.Equal( "B", w.mt.program_n.data_a.Count > 1 ? ( (ii_data_l)w.mt.program_n.data_a[1] ).data_s : "" );
            Assert.Equal( 0, w.mt.listbox_n.showState );
        }
    }

    [Fact]
    public void the_menu_lists_its_rows_and_starts_the_job_chosen()
    {
        using ( window w = menu( "TSIX000000" ) )
        {
            Assert.Equal( 'M', w.mt.program_c );
            // At the top, only the menu's own row and Items are listed.
            Assert.Equal( new object[] { "00", "Test menu", "01", "Items" }, w.mt.listbox_n.data_a.ToArray() );
            w.type( "01" ).key( Keys.Return ).type( "01" ).key( Keys.Return );
            // 01 and then 01 go down two levels, to Item work, TSIX010100.
            Assert.Equal( "TSIX010100", w.z.job_s );
            Assert.Contains( "Item job", w.mt.listbox_n.data_a.ToArray() );
            Assert.Contains( "[Item work]", w.line( 1 ) );
            w.type( "00" ).key( Keys.Return );                          // the menu above
            Assert.Equal( "TSIX010000", w.z.job_s );
            w.type( "01" ).key( Keys.Return ).type( "01" ).key( Keys.Return );
            Assert.Equal( 'J', w.mt.program_c );
            // The third choice starts the job, whose only field, W_X, comes from the program
            // table.
            Assert.Equal( "TSIX010101", w.z.job_s );
            Assert.Equal( "W_X", w.now.name_s );
            Assert.Contains( "(Item job)", w.line( 1 ) );
            Assert.Equal( "", w.errors() );
        }
    }

    static void person( string security_si )
    {
        ii_z_l z = behind_option_b();
        dbo( "DELETE FROM " + M + "ZZZZZZ_I_SECURITY_TABLE WHERE ZZZZZZ_PERSON='T6USER'",
            "INSERT INTO " + M + "ZZZZZZ_I_SECURITY_TABLE(ZZZZZZ_PERSON,ZZZZZZ_PASSWORD,ZZZZZZ_SECURITY,ZZZZZZ_PERSON_NAME) VALUES('T6USER','"
            + ii_password_l.pwd_s( "T6USER", z.setup_s, "SECRET", z ).Replace( "'", "''" ) + "','" + security_si + "','Test person')" );
    }

    [Fact]
    public void the_log_in_checks_the_password_against_the_hash_of_the_person()
    {
        person( "PERSON" );
        using ( window w = menu( "TSIX010100" ) )
        {
            w.type( "02" ).key( Keys.Return );
            // Job 02 has blank security, so the person and password are asked first.
            Assert.Equal( "PASSWORD", w.mt.program_n.now_kind_s );
            w.type( "T6USER" ).key( Keys.Return ).type( "WRONG" ).key( Keys.Return );
            Assert.Equal( "ZZZZZZ_PERSON", w.now.name_s );
            Assert.Contains( "担当者かパスワードが違います", w.line( 2 ) );
            // Return keeps T6USER in the person field, and the right password then opens the job.
            w.key( Keys.Return ).type( "SECRET" ).key( Keys.Return );
            Assert.Equal( "W_Y", w.now.name_s );
            Assert.StartsWith( "Test person", w.line( 1 ) );
            Assert.Equal( "PERSON", w.z.person_security_s );
        }
    }

    [Theory]
    [InlineData( "PERSON", false )]
    [InlineData( "ADMIN", true )]
    public void a_job_of_menu_security_a_lets_in_an_admin_only( string security_si, bool in_bi )
    {
        person( security_si );
        using ( window w = menu( "TSIX010100" ) )
        {
            w.type( "03" ).key( Keys.Return ).type( "T6USER" ).key( Keys.Return ).type( "SECRET" ).key( Keys.Return );
            // Job 03 has security A: an ADMIN person gets in, while a PERSON gets the not-found
            // message and stays in the person field.
            Assert.Equal( in_bi ? "W_Y" : "ZZZZZZ_PERSON", w.now.name_s );
            if ( !in_bi ) Assert.Contains( "該当なし", w.line( 2 ) );
        }
    }

    [Fact]
    public void ctrl_c_and_ctrl_v_copy_a_field_through_the_clipboard()
    {
        using ( window w = new window( new ii_z_l( "MENU" ), file( "PROGRAM=NOT\nDATA=W_A{10}First\nDATA=W_B{10}Second\n" ), "ZZZZZZ_ABORT=NO" ) )
        {
            w.type( "abc" ).key( Keys.Home ).key( Keys.C | Keys.Control );
            // The field holds the typed text upper-cased, and Ctrl+C copies that.
            Assert.Equal( "ABC", Clipboard.GetText() );
            w.key( Keys.Return ).key( Keys.V | Keys.Control ).key( Keys.Return );
            // data_a[2] is W_B, filled by Ctrl+V.
            Assert.Equal( "ABC", ( (ii_data_l)w.mt.program_n.data_a[2] ).data_s );
        }
    }

    [Fact]
    public void ctrl_p_prints_the_page_through_mono_and_cups()
    {
        using ( window w = new window( new ii_z_l( "MENU" ), file( "PROGRAM=NOT\nDATA=W_A{10}First\n" ), "ZZZZZZ_ABORT=NO" ) )
        {
            // The last completed job number before printing; success shows as a higher number
            // afterwards.
            int job = cups_last_job();
            // Mono's print dialog is modal: its OK is pressed from the window's own timer
            var timer = new Timer { Interval = 500 };
            // The tick runs on the window's thread while the modal dialog's loop is running; it
            // presses AcceptButton on every form other than the window and the list box, or closes
            // the form if it has none.
            timer.Tick += ( o, e ) =>
            {
                // OpenForms is copied first because closing a form changes the collection during
                // the loop.
                foreach ( Form f in new ArrayList( Application.OpenForms ) )
                    if ( f != w.form && !( f is ii_listbox_l ) ) { if ( null != f.AcceptButton ) f.AcceptButton.PerformClick(); else f.Close(); }
            };
            timer.Start();
            w.key( Keys.P | Keys.Control );
            timer.Stop();
            // Gives CUPS up to 20 seconds to list the job as completed.
            for ( int i = 0; 40 > i && cups_last_job() == job; i++ ) System.Threading.Thread.Sleep( 500 );
            Assert.True( cups_last_job() > job, "no print job has been completed" );
        }
    }

    // the number of the last print job CUPS has completed (lines "PDF-12  root  17408  date")
    static int cups_last_job()
    {
        var p = new ProcessStartInfo( "lpstat", "-W completed -o" ) { UseShellExecute = false, RedirectStandardOutput = true };
        int n = 0;
        using ( Process pr = Process.Start( p ) )
            foreach ( string l in pr.StandardOutput.ReadToEnd().Split( '\n' ) )
            {
                // Takes the number after the last '-' of the first word, so "PDF-12" gives 12;
                // lines without a number are skipped, and n stays 0 when no job is listed.
                string[] w = l.Split( ' ' )[0].Split( '-' );
                int i;
                if ( int.TryParse( w[w.Length - 1], out i ) && i > n ) n = i;
            }
        return n;
    }

    [Fact]
    public void f5_to_f8_scroll_a_list_longer_and_wider_than_the_window()
    {
        // REPEAT0=60 repeats the OUTPUT 60 times, making more records than one page, and the two
        // 40-column fields make rows wider than the window.
        using ( window w = new window( new ii_z_l( "MENU" ), file( "PROGRAM=OUTPUT\nCONTROL=SCROLL,WIDTH\nDATA=W_N{3}No\nDATA=W_A{40}A\nDATA=W_B{40}B\n"
            + "BEGIN\nREPEAT0=60\n=OUTPUT{'$$','A$$','B$$'};\nREPEAT0=\n" ), "ZZZZZZ_ABORT=NO" ) )
        {
            ii_program_l p = w.mt.program_n;
            Assert.Equal( 60, p.record_max );
            Assert.Equal( 1, p.page_now );
            // F6 goes to the next page and F5 back; F8 scrolls right, and F7 returns to offset 0.
            w.key( Keys.F6 );
            Assert.Equal( 2, p.page_now );
            w.key( Keys.F5 );
            Assert.Equal( 1, p.page_now );
            w.key( Keys.F8 );
            Assert.True( 0 < p.scroll_x_offset );
            w.key( Keys.F7 );
            Assert.Equal( 0, p.scroll_x_offset );
        }
    }
}
