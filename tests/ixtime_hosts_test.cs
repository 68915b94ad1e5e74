/*
 * Runs single-step programs through rule() against real peers, as a CGI step of job TIMR800101.
 * Each peer is started first: IServer.exe under mono, a python3 aiosmtpd mailbox server, a bare
 * TcpListener that drops the connection mid-file, or ixmenu's UDP receiver. start() polls until
 * the peer's port accepts a connection. The program's BODY output or error text is then compared,
 * and each test kills its process and deletes its folders in a finally block. The refusal tests
 * also check that a refused command left no file behind in TMP.
 */
extern alias ixtime;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace ixtime_tests
{
// Issue 7's commands in programs that ixtime runs (ixtime_steps, CGI step TIMR800101): the file server
// (stubs/IServer), BAT_SERVER, SMTP (Debian's aiosmtpd), SEND to ixmenu's own receiver, CSV files, folders,
// the registry and WMI, and the commands a time job refuses. Same class as ixtime_test: one run at a time.
[Collection( "port 65400 and I/TMP" )]
public partial class ixtime_test
{
    /// <summary>
    /// ixtime's temp folder, with "/" as separator. Tests append file names straight onto it (TMP +
    /// "TIMB.TXT"), so the value ends with the separator.
    /// </summary>
    static readonly string TMP = new ixtime::ii_z_l( "TIME" ).get_tmp_path_s( "/" );

    /// <summary>
    /// Stdout and stderr go to pipes, not to the test console. The call returns the process whether
    /// or not ready() ever became true, so a peer that never comes up shows as a failed assertion
    /// later.
    /// </summary>
    static Process start( string exe, string arg, Func<bool> ready )
    {
        ProcessStartInfo p = new ProcessStartInfo( exe, arg );
        p.UseShellExecute = false;
        p.RedirectStandardOutput = p.RedirectStandardError = true;
        Process pr = Process.Start( p );
        // The wait is at most 300 polls × 100 ms, about 30 seconds.
        for ( int i = 0; i < 300 && !ready(); i++ ) Thread.Sleep( 100 );
        return pr;
    }

    static bool listens( int port )
    {
        // A completed connect means something listens on the port; the client is disposed at once.
        // Only a SocketException counts as "not listening".
        try { using ( TcpClient c = new TcpClient( "127.0.0.1", port ) ) return true; } catch ( SocketException ) { return false; }
    }

    [Fact]
    public void server_get_and_bat_through_the_file_server()
    {
        // A fresh GUID makes the server root and the file name unique per run, e.g. name = "TIMR_"
        // plus 8 hex digits.
        string root = Path.Combine( Path.GetTempPath(), "iserver_" + Guid.NewGuid().ToString( "N" ) ), name = "TIMR_" + Guid.NewGuid().ToString( "N" ).Substring( 0, 8 );
        Directory.CreateDirectory( Path.Combine( root, "TMP" ) );
        Directory.CreateDirectory( Path.Combine( root, "BAT" ) );
        File.WriteAllText( Path.Combine( root, "TMP", name ), "a,b\n" );
        // The script writes all its arguments into TMP/$6 under the server root. In the first
        // assertion the arguments are IX JA REAL SALES TIMR800101 <name>.OUT, so $6 is the output
        // name given to SERVER_BAT.
        File.WriteAllText( Path.Combine( root, "BAT", "MAKE.BAT" ), "#!/bin/sh\necho \"$@\" > TMP/$6\n" );
        // Without the execute bit the server could not run the script.
        Process.Start( "chmod", "+x " + Path.Combine( root, "BAT", "MAKE.BAT" ) ).WaitForExit();
        using ( Process server = start( "mono", "\"" + run.bin_s( "IServer.exe" ) + "\" \"" + root + "\" 65400", () => listens( 65400 ) ) )
            try
            {
                // The file is fetched, then the BAT is run remotely, then its output is fetched.
                // After that, the first line of each local copy is read into WA and WC. The two
                // BODY lines join as "a,b|IX JA ...".
                Assert.Equal( "a,b|IX JA REAL SALES TIMR800101 " + name + ".OUT", rule( "=SERVER_GET{TMP}{" + name + "};\n=SERVER_BAT{MAKE.BAT}{" + name + ".OUT};\n=SERVER_GET{}{" + name + ".OUT};\n"
                    + "=READ1_OPEN{" + name + "}{UTF-8};READ1_NEXT{WA};READ1_CLOSE{};\n=READ1_OPEN{" + name + ".OUT}{UTF-8};READ1_NEXT{WC};READ1_CLOSE{};\n=BODY{?WA?};BODY{?WC?};" ) );
                // The error reports the missing file as folder/name relative to the server root.
                Assert.Equal( "ERROR FILE{TMP/" + name + ".NONE} is not found", rule( "=SERVER_GET{TMP}{" + name + ".NONE};" ) );
                Assert.Equal( "ERROR BAT{BAT/NONE.BAT} is not found", rule( "=SERVER_BAT{NONE.BAT}{x};" ) );
            }
            finally
            {
                // The kill and wait free port 65400 before the TcpListener below binds to it.
                server.Kill();
                server.WaitForExit();
                Directory.Delete( root, true );
                // This removes the local copies that SERVER_GET left in ixtime's TMP, all of which
                // start with name.
                foreach ( string f in Directory.GetFiles( TMP, name + "*" ) ) File.Delete( f );
            }
        // a server that ends the connection in the middle of a file: the part that came is not kept as the file
        TcpListener listener = new TcpListener( System.Net.IPAddress.Loopback, 65400 );
        listener.Start();
        // The peer accepts one connection, reads the request, and sends only part of a reply. Its
        // second Receive blocks until the client closes; then the socket is disposed.
        Thread peer = new Thread( () => { using ( Socket s = listener.AcceptSocket() ) { byte[] b = new byte[1100]; s.Receive( b ); s.Send( System.Text.Encoding.ASCII.GetBytes( "0a,b" ) ); s.Receive( b ); } } );
        peer.Start();
        // The failed transfer ends the step as a program error, so the text of BODY{got} is not
        // what is checked.
        Assert.Contains( "( program error )", rule( "=SERVER_GET{TMP}{" + name + "};\n=BODY{got};" ) );
        // No partial local file may remain under the requested name.
        Assert.False( File.Exists( TMP + name ) );
        // Joining after the assertions lets the peer finish once ixtime has closed its side.
        peer.Join();
        listener.Stop();
        // With the listener stopped, nothing listens on the port, so the connect itself fails.
        Assert.Equal( "ERROR Connect(localhost)", rule( "=SERVER_GET{TMP}{" + name + "};" ) );
    }

    [Fact]
    public void bat_server_runs_a_local_bat_and_waits_for_it()
    {
        string bat = TMP + "../BAT/TIMB.BAT";
        Directory.CreateDirectory( TMP + "../BAT" );
        // The script sleeps one second before writing, so the READ1_OPEN right after BAT_SERVER
        // only finds the file if BAT_SERVER waited for the script to end.
        File.WriteAllText( bat, "#!/bin/sh\nsleep 1\necho \"$@\" > " + TMP + "$6\n" );
        Process.Start( "chmod", "+x " + bat ).WaitForExit();
        // A file left by an earlier run could otherwise satisfy the final assertion.
        File.Delete( TMP + "TIMB.TXT" );
        // Step 01 runs the BAT and reads its output; step 02 names a BAT that does not exist.
        job( "TIMB", "50", "=BAT_SERVER{TIMB.BAT}{TIMB.TXT};\n=READ1_OPEN{TIMB.TXT}{UTF-8};READ1_NEXT{WC};READ1_CLOSE{};\n=MESSAGE{?WC?};", "=BAT_SERVER{TIMB_NONE.BAT}{};" );
        time_row( "97", "03", null );
        // The arguments are language, connect timeout, SQL timeout, REAL, system, an unused "-",
        // hour 97, minute 03, the job and option ALL.
        new ixtime_steps( "JA", "30", "600", "REAL", "SALES", "-", "97", "03", "TIMB5001", "ALL" );
        // Step 02 fails, so it has no STOP row and the job has no END row. The ERROR row's LOG
        // begins with a space, so the first of the three parts that err_v joins was empty.
        Assert.Equal( "BEGIN TIMB5001|START TIMB500101| TIMB500101|STOP TIMB500101|START TIMB500102|ERROR TIMB500102  [BEGIN] BAT_SERVER{TIMB_NONE.BAT}{};", time_log( "03" ) );
        // echo adds the trailing newline. The arguments are the same six the file-server BAT
        // receives, with the step's job code and the output name.
        Assert.Equal( "IX JA REAL SALES TIMB500101 TIMB.TXT\n", File.ReadAllText( TMP + "TIMB.TXT" ) );
    }

    [Fact]
    public void smtp_sends_to_each_address_and_reports_a_server_that_is_not_there()
    {
        string box = Path.Combine( Path.GetTempPath(), "smtp_" + Guid.NewGuid().ToString( "N" ) );
        // The Mailbox handler stores each received message as one file under box/new.
        using ( Process server = start( "/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:65425 -c aiosmtpd.handlers.Mailbox " + box, () => listens( 65425 ) ) )
            try
            {
                // Two recipients, separated by "; " and in mixed case, must become two messages.
                // ?_JOB? in the subject expands to the step's job code.
                Assert.Equal( "sent", rule( "=SMTP{127.0.0.1}{65425}{To1@Example.com; to2@example.com}{from@example.com}{Report ?_JOB?}{Line 1, line 2};\n=BODY{sent};" ) );
                string[] mail = Directory.GetFiles( Path.Combine( box, "new" ) );
                Assert.Equal( 2, mail.Length );
                // Directory order is not fixed, so both messages are searched as one text.
                string all = File.ReadAllText( mail[0] ) + File.ReadAllText( mail[1] );
                Assert.Contains( "To: to1@example.com", all );
                Assert.Contains( "To: to2@example.com", all );
                Assert.Contains( "From: from@example.com", all );
                Assert.Contains( "Subject: Report TIMR800101", all );
                // The body follows the blank line after the headers; CRs are removed so CRLF and
                // LF both match.
                Assert.Contains( "\n\nLine 1, line 2", all.Replace( "\r", "" ) );
            }
            finally
            {
                server.Kill();
                if ( Directory.Exists( box ) ) Directory.Delete( box, true );
            }
        // With no server and port given, the error names @ZZZZZZ_SMTP_SERVER as not found.
        Assert.Equal( "ERROR \"@ZZZZZZ_SMTP_SERVER\" is not found", rule( "=SMTP{}{}{to@example.com}{from@example.com}{s}{b};" ) );
        // The SMTP server was killed above, so this send cannot connect.
        Assert.Equal( "ERROR Message could not be sent.", rule( "=SMTP{127.0.0.1}{65425}{to@example.com}{from@example.com}{s}{b};" ) );
    }

    [Theory]
    [InlineData( "COMMAND{echo x > ~/I/TMP/TIMR_CMD.TXT}" )]
    [InlineData( "EXE{/bin/sh}{-c 'echo x > ~/I/TMP/TIMR_CMD.TXT'}" )]
    [InlineData( "EXE_WAIT{/bin/sh}{-c 'echo x > ~/I/TMP/TIMR_CMD.TXT'}" )]
    [InlineData( "SERVER_PUT{TIMR.CSV}" )]
    [InlineData( "COPY_FILE{TIMR_CMD.TXT}{TIMR.CSV}" )]
    [InlineData( "MAKE_DIR{TIMR_CMD.TXT}" )]
    [InlineData( "SQL_FILE2{TIMR_CMD.TXT}{OT}{UTF-8}{SELECT 1}" )]
    public void commands_of_the_menu_and_file_modes_are_refused_in_a_time_job( string cmd )
    {
        // The marker file is deleted first so only this row's run could create it.
        File.Delete( TMP + "TIMR_CMD.TXT" );
        // The expected message names the text before the first '{', e.g. "EXE_WAIT" for the third
        // row.
        Assert.Equal( "ERROR TIME JOB COMMAND \"" + cmd.Substring( 0, cmd.IndexOf( '{' ) ) + "\" is not right", rule( "=" + cmd + ";" ) );
        // This pause gives any process that EXE started without waiting time to write the marker
        // before the check.
        Thread.Sleep( 200 );
        Assert.False( File.Exists( TMP + "TIMR_CMD.TXT" ) );
    }

    [Fact]
    public void sql_file_writes_a_select_and_insert_file_reads_it_back()
    {
        // SQL_FILE names its file after the job code, so old TIMR800101*.CSV files are removed and
        // the [0] below picks this run's file.
        foreach ( string f in Directory.GetFiles( TMP, "TIMR800101*.CSV" ) ) File.Delete( f );
        // SQL_FILE writes the two rows and sets _SQL_FILE_COUNT to 2. _SQL_FILE holds the file
        // name without ".CSV", which INSERT_FILE appends. The rows are then deleted and loaded
        // back from the file before being listed.
        Assert.Equal( "2|TIMR1=1.5|TIMR2=2|end", rule( "=SQL{INSERT INTO TT(W_KEY, W2N) VALUES('TIMR1', 1.5), ('TIMR2', 2)};\n=SQL_FILE{.CSV}{OT}{UTF-8}{SELECT W_KEY, W2N FROM TT WHERE W_KEY LIKE 'TIMR%' ORDER BY 1};\n"
            + "=BODY{?_SQL_FILE_COUNT?};SQL{DELETE FROM TT WHERE W_KEY LIKE 'TIMR%'};\n=INSERT_FILE{TT}{W_KEY,W2N}{?_SQL_FILE?.CSV}{UTF-8};\n"
            + "=SQL1{SELECT W_KEY, W2N FROM TT WHERE W_KEY LIKE 'TIMR%' ORDER BY 1};\n=L:SQL1_NEXT{W_KEY,W2N}JUMP{E};\n=BODY{?W_KEY?=?W2N?};BACK{L};\n=E:BODY{end};" ) );
        // The file starts with a UTF-8 BOM, writes decimals with two places and ends lines with LF
        // only.
        Assert.Equal( "\uFEFFTIMR1,1.50\nTIMR2,2.00\n", System.Text.Encoding.UTF8.GetString( File.ReadAllBytes( Directory.GetFiles( TMP, "TIMR800101*.CSV" )[0] ) ) );
        // Mode NEW is refused; the message lists the modes SQL_FILE accepts.
        Assert.Equal( "ERROR (NULL) or ADD or OT", rule( "=SQL_FILE{.CSV}{NEW}{UTF-8}{SELECT 1};" ) );
        Assert.Equal( "ERROR INSERT_FILE{} Table data name \"W_NONE\" is not found", rule( "=INSERT_FILE{TT}{W_KEY,W_NONE}{TIMR.CSV}{UTF-8};" ) );
        // an empty name skips its field of the file
        Assert.Equal( "TIMR3=3", rule( "=WRITE1_OPEN{TIMR.CSV}{OT}{UTF-8};WRITE1{'x','TIMR3',3};WRITE1_CLOSE{};\n=INSERT_FILE{TT}{,W_KEY,W2N}{TIMR.CSV}{UTF-8};\n"
            + "=SQL1{SELECT W_KEY, W2N FROM TT WHERE W_KEY='TIMR3'};SQL1_NEXT{W_KEY,W2N};\n=BODY{?W_KEY?=?W2N?};SQL{DELETE FROM TT WHERE W_KEY='TIMR3'};" ) );
    }

    [Fact]
    public void dir_if_file_and_erase_file_on_a_folder()
    {
        string dir = TMP + "TIMR_DIR";
        // A folder left by an aborted run is removed first.
        if ( Directory.Exists( dir ) ) Directory.Delete( dir, true );
        Directory.CreateDirectory( dir );
        // B.TXT is written before A.TXT, yet the assertion expects A first, so DIR_NEXT's order
        // does not follow creation order.
        File.WriteAllText( dir + "/B.TXT", "b" );
        File.WriteAllText( dir + "/A.TXT", "a" );
        // Each entry is a name plus a 17-digit time starting with 20. IF_FILE takes the full path,
        // while ERASE_FILE's "TIMR_DIR/A.TXT" is taken relative to TMP.
        Assert.Matches( @"^A\.TXT 20\d{15}\|B\.TXT 20\d{15}\|yes\|no$", rule( "=DIR{" + dir + "};\n=L:DIR_NEXT{WN,WT}JUMP{E};\n=BODY{?WN? ?WT?};BACK{L};\n"
            + "=E:IF_FILE{" + dir + "/A.TXT}BODY{yes};\n=ERASE_FILE{TIMR_DIR/A.TXT};\n=IF_FILE_NOT{" + dir + "/A.TXT}BODY{no};" ) );
        Assert.Equal( "ERROR DIR{<TMP>/TIMR_DIR/NONE/*} is not right (Could not find a part of the path '<TMP>/TIMR_DIR/NONE'.)", rule( "=DIR{" + dir + "/NONE/*};" ) );
        // ERASE_FILE refuses a folder, reported with its path under <TMP>.
        Assert.Equal( "ERROR ERASE_FILE{<TMP>/TIMR_DIR} is not right", rule( "=ERASE_FILE{TIMR_DIR};" ) );
        Directory.Delete( dir, true );
    }

    // ixmenu's receiver as RECEIVE{nn} starts it (the window it tells is a stand-in: its UDP timer only)
    static string receive( string setup, string program )
    {
        // This ii_z_l and the types used with it carry no ixtime alias, unlike the TMP field, so
        // the receiver comes from the other assembly referenced here.
        ii_z_l z = new ii_z_l( "MENU" );
        ii_z_mt_l mt = new ii_z_mt_l( z );
        z.setup_s = setup;
        z.test_s = "REAL";
        // The screen object is made without running its constructor, and its finalizer is
        // suppressed so it never runs over unset fields.
        ScreenControl screen = (ScreenControl)System.Runtime.Serialization.FormatterServices.GetUninitializedObject( typeof( ScreenControl ) );
        GC.SuppressFinalize( screen );
        System.Timers.Timer timer = new System.Timers.Timer();
        ManualResetEvent told = new ManualResetEvent( false );
        // The timer is placed in the private Timer_udp_n field. The event is set only if the
        // receiver starts this timer and it elapses, which is how the test sees a message arrive.
        timer.Elapsed += ( o, e ) => { timer.Stop(); told.Set(); };
        typeof( ScreenControl ).GetField( "Timer_udp_n", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).SetValue( screen, timer );
        mt.Screen = screen;
        // Starting the receiver on number "31" must return 0 before the program sends to it.
        Assert.Equal( 0, mt.socket_n.receive( "31", z, mt ) );
        string result = rule( program );
        // The test waits at most 3 seconds. receive_cancel then stops the receiver so the next
        // call can start it again.
        bool got = told.WaitOne( 3000 );
        mt.socket_n.receive_cancel();
        // On receipt this returns six fields joined by commas, the last being the message text;
        // otherwise it returns "|none".
        return result + ( got ? "|" + z.receive_lang_s + "," + z.receive_system_s + "," + z.receive_job_s + "," + z.receive_person_s + "," + z.receive_computer_name_s + "," + z.receive_s : "|none" );
    }

    [Fact]
    public void send_reaches_ixmenus_receiver_unless_the_setup_key_differs()
    {
        // Language, system, job code, person "(CGI)", upper-cased machine name, then the message.
        string who = "JA,SALES,TIMR800101,(CGI)," + Environment.MachineName.ToUpper() + ",";
        Assert.Equal( "sent|" + who + "hello", receive( "SETUP-OF-THIS-TEST", "=SEND{31}{}{hello};\n=BODY{sent};" ) );
        Assert.Equal( "sent|" + who + "hi", receive( "SETUP-OF-THIS-TEST", "=SEND{31}{localhost}{hi};\n=BODY{sent};" ) );
        // A receiver set up with another setup key takes nothing, yet SEND still reports success.
        Assert.Equal( "sent|none", receive( "ANOTHER-SETUP", "=SEND{31}{}{hello};\n=BODY{sent};" ) );
        Assert.Equal( "ERROR SEND{100} Number", rule( "=SEND{100}{}{x};" ) );
        // The .invalid top-level domain is reserved and never resolves, so the host lookup fails.
        Assert.Equal( "ERROR (no-such-host.invalid)Could not resolve host 'no-such-host.invalid'", rule( "=SEND{31}{no-such-host.invalid}{x};" ) );
    }

    // SET{_REGISTRY...} is for the file mode only (RESERV2_SX); Mono's WMI throws NotImplementedException: ""
    [Fact]
    public void registry_is_refused_and_wmi_gives_nothing_under_mono()
    {
        Assert.Equal( "ERROR \"SET{_REGISTRY=...}\" is not right", rule( "=SET{_REGISTRY='SOFTWARE\\I11'+'NAME'};" ) );
        // The brackets show that ?_WMI? expands to an empty value instead of an error.
        Assert.Equal( "[]", rule( "=SET{_WMI='Win32_OperatingSystem=@'+'Caption'};\n=BODY{[?_WMI?]};" ) );
    }
}
}
