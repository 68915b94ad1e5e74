/*
 * Runs small file-mode programs in a window and checks what they report, mostly through begin.
 * begin wraps a BEGIN section and returns W_END's value, or the first error text when the program
 * closed the form. Child processes started by EXE or EXE_I are found in /proc by a GUID mark on
 * their command line, and files they write are polled for within time limits. The server class
 * starts IServer on port 65400 and runs ixmenu against it; it shares its collection with the other
 * ixmenu tests, so these tests do not run in parallel with them.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Xunit;

// Issue 7's commands that only ixmenu offers, in program files that ixmenu runs in file mode: processes and
// shell commands, EXE_I's child ixmenu, CSV files and folders, RECEIVE from a SEND, and Mono's registry.
public partial class ixmenu_test
{
    /// <summary>
    /// DB is SALES from its first "=SET" onward: the server, system and database settings without
    /// SALES's PROGRAM and BEGIN lines, ready to put inside begin.
    /// </summary>
    static readonly string DB = SALES.Substring( SALES.IndexOf( "=SET" ) );   // SALES's server, system and database

    // the BEGIN of a file-mode program; then it waits in W_END: W_END's value, or what it reported
    static string begin( string begin_si )
    {
        // Splitting at " [BEGIN]" with a count of 2 keeps only the failing statement and its
        // message, before the first occurrence.
        using ( window w = new window( behind_option_b(), file( "PROGRAM=NOT\nBEGIN\n" + begin_si + "\nDATA=W_END{40}\n" ), "ZZZZZZ_ABORT=NO" ) )
            return w.form.IsDisposed ? w.errors().Trim( '\uFEFF' ).Split( new string[] { " [BEGIN]" }, 2, 0 )[0] : w.now.data_s;
    }

    [Fact]
    public void command_and_exe_wait_wait_for_the_child_exe_does_not_and_a_missing_program_is_reported()
    {
        string d = Path.GetDirectoryName( file( "" ) ) + "/";
        // COMMAND and EXE_WAIT finish before IF_FILE checks their files, while EXE returns at once
        // and its child is still sleeping, so the result is "CW-".
        Assert.Equal( "CW-", begin( "=COMMAND{sleep 1; echo c > " + d + "C.TXT};\n=EXE_WAIT{/bin/sh}{-c 'sleep 1; echo w > " + d + "W.TXT'};\n"
            + "=EXE{/bin/sh}{-c 'sleep 1; echo e > " + d + "E.TXT'};\n=IF_FILE{" + d + "C.TXT}SET{W_END+='C'};\n=IF_FILE{" + d + "W.TXT}SET{W_END+='W'};\n"
            + "=IF_FILE_NOT{" + d + "E.TXT}SET{W_END+='-'};" ) );
        // Polls up to 50 times, 100 ms apart, for the EXE child to write its file.
        for ( int i = 0; 50 > i && !File.Exists( d + "E.TXT" ); i++ ) Thread.Sleep( 100 );
        Assert.True( File.Exists( d + "E.TXT" ), "EXE did not start its program" );
        // IF_FILE on a missing file is not an error, so the first statement reported is COMMAND
        // with its nonzero exit code.
        Assert.Equal( "COMMAND{exit 3}", begin( "=IF_FILE{" + d + "NONE.TXT}NOP{};\n=COMMAND{exit 3};" ) );    // no earlier error reported
        // job ZZZZ010540 on the database's own host: the error shows *REAL*, not the password it stands for
        ii_z_l z = behind_option_b();
        z.server_name_s = Environment.MachineName.ToUpper();
        z.password_real_s = ii_password_l.pwddb_s( "sales_real", "_PASSWORD_REAL", z, "IN" );
        using ( window w = new window( z, file( "PROGRAM=NOT\nBEGIN\n=SET{_SYSTEM='SALES'};\n=SET{_DB_SOFT='P15'};\n=SET{_JOB='ZZZZ010540'};\n=COMMAND{exit 3 *REAL*};\n" ), "ZZZZZZ_ABORT=NO" ) )
            Assert.StartsWith( "COMMAND{exit 3 *REAL*} [BEGIN]", w.errors().Trim( '\uFEFF' ) );
        // Both EXE and EXE_WAIT report a program that cannot be started under the name PROCESS.
        Assert.Equal( "PROCESS{/no/such/program}{x} is not right (Cannot find the specified file)", begin( "=EXE{/no/such/program}{x};" ) );
        Assert.Equal( "PROCESS{/no/such/program}{x} is not right (Cannot find the specified file)", begin( "=EXE_WAIT{/no/such/program}{x};" ) );
    }

    // a file-mode program started as the setup program is (LANG TIMEOUTS FILE), whose option file SET{_SYSTEM} names;
    // _EXE_PARAMETER1 and 2 are the TIMEOUTS' pieces
    [Fact]
    public void exe_i_starts_ixmenu_on_the_job_with_the_option_file_which_reports_it_is_not_there()
    {
        display.ensure();
        // mark is a GUID passed as the last argument to the child, so the /proc watch picks out
        // that process only; abort is the tmp file where the child's failure is written.
        string dir = Path.GetDirectoryName( file( "" ) ), mark = "T7=" + Guid.NewGuid().ToString( "N" ), abort = behind_option_b().get_tmp_path_s( "/" ) + "ZZZZZZ_ABORT.TXT";
        File.WriteAllText( Path.Combine( dir, "P.TXT" ), "PROGRAM=NOT\nBEGIN\n=SET{_SERVER_NAME='LOCALHOST'};\n=SET{_SYSTEM='SALES'};\n=WRITE1_OPEN{OUT.TXT}{OT}{UTF-8};WRITE1{'?_EXE_PARAMETER1?,?_EXE_PARAMETER2?'};WRITE1_CLOSE{};\n=EXE_I{TSIX010101}{ZZZZZZ_ABORT=NO " + mark + "};\n=EXIT{_END};\n" );
        // Deleted first, so only this run's child can make the file appear.
        File.Delete( abort );
        string[] child = null;
        Thread watch = new Thread( () =>
        {
            // Scans /proc up to 3000 times, 5 ms apart; reading a process that ends meanwhile
            // throws, and that exception is ignored.
            for ( int i = 0; 3000 > i && null == child; i++, Thread.Sleep( 5 ) )
                foreach ( string p in Directory.GetDirectories( "/proc" ) )
                    try { string[] a = File.ReadAllText( p + "/cmdline" ).TrimEnd( '\0' ).Split( '\0' ); if ( mark == a[a.Length - 1] ) { a[0] = Path.GetFileName( a[0] ); child = a; } } catch ( Exception ) { }
        } );
        watch.Start();
        Assert.Equal( 0, run.exe_in( dir, "ixmenu.exe", "JA", "30/600", "P.TXT", "ZZZZZZ_ABORT=NO" ) );
        watch.Join();
        // The child gets LANG and TIMEOUTS as given, the option file LOCALHOST_SALES.I built from
        // _SERVER_NAME and _SYSTEM, the job, REAL, and the parameters of EXE_I.
        Assert.Equal( new string[] { "mono", run.bin_s( "ixmenu.exe" ), "JA", "30/600", "LOCALHOST_SALES.I", "TSIX010101", "REAL", "ZZZZZZ_ABORT=NO", mark }, child );
        // Waits up to 10 seconds until the abort file exists and is not empty, since the child may
        // still be writing to it.
        for ( int i = 0; 100 > i && ( !File.Exists( abort ) || 0 == new FileInfo( abort ).Length ); i++ ) Thread.Sleep( 100 );
        Assert.StartsWith( "READ?_OPEN{" + run.bin_s( "LOCALHOST_SALES.I" ) + "} is not right", File.ReadAllText( abort ).Trim( '\uFEFF' ) );
        // Waits up to 10 seconds for the marked child to leave /proc.
        for ( int i = 0; 100 > i && Directory.GetDirectories( "/proc" ).Any( p => { try { return File.ReadAllText( p + "/cmdline" ).TrimEnd( '\0' ).EndsWith( mark ); } catch ( Exception ) { return false; } } ); i++ ) Thread.Sleep( 100 );
        File.Delete( abort );                                            // the child has ended: nothing more of it comes into the next test
        // TIMEOUTS "30/600" split at '/' gives 30 and 600.
        Assert.Equal( "30,600", File.ReadAllText( Path.Combine( dir, "OUT.TXT" ) ).Trim( '\uFEFF', '\n' ) );
    }

    [Fact]
    public void sql_file2_copy_file_and_make_dir_on_a_folder_and_their_errors()
    {
        string d = Path.GetDirectoryName( file( "" ) ) + "/";
        // SQL_FILE2 writes two rows and sets _SQL_FILE_COUNT to 2; MAKE_DIR makes both levels, and
        // COPY_FILE takes the target first and the source second.
        Assert.Equal( "2 copied", begin( DB + "=SQL_FILE2{" + d + "S.CSV}{OT}{UTF-8}{SELECT 'A', 1.5 UNION ALL SELECT 'B', 2 ORDER BY 1};\n"
            + "=MAKE_DIR{" + d + "D1/D2};\n=COPY_FILE{" + d + "D1/D2/C.CSV}{" + d + "S.CSV};\n=SET{W_END='?_SQL_FILE_COUNT? copied'};" ) );
        // The copy keeps the UTF-8 byte-order mark and the comma separators of a .CSV file.
        Assert.Equal( "\uFEFFA,1.5\nB,2\n", System.Text.Encoding.UTF8.GetString( File.ReadAllBytes( d + "D1/D2/C.CSV" ) ) );
        // A mode other than ADD or OT is refused before any database work, which is why this call
        // runs without DB.
        Assert.Equal( "(NULL) or ADD or OT", begin( "=SQL_FILE2{" + d + "S.CSV}{NEW}{UTF-8}{SELECT 1};" ) );
        Assert.StartsWith( "WRITE?_OPEN{" + d + "NONE/S.CSV} is not right", begin( DB + "=SQL_FILE2{" + d + "NONE/S.CSV}{OT}{UTF-8}{SELECT 1};" ) );
        // A missing source is reported with the source's path in .NET's file-not-found text.
        Assert.Equal( "COPY_FILE{" + d + "X.CSV}{" + d + "NONE.CSV} is not right (Could not find file \"" + d + "NONE.CSV\")", begin( "=COPY_FILE{" + d + "X.CSV}{" + d + "NONE.CSV};" ) );
        // A folder cannot be made under a path that is a file.
        Assert.StartsWith( "MAKE_DIR{" + d + "S.CSV/D} is not right", begin( "=MAKE_DIR{" + d + "S.CSV/D};" ) );
    }

    // the Return that TIMER presses, and the one of a message that RECEIVE took, come through the window's own thread as a key's
    [Fact]
    public void timer_and_receive_press_return_in_the_windows_thread_and_receive_takes_a_sent_message_unless_its_setup_key_differs()
    {
        using ( window w = new window( new ii_z_l( "MENU" ), file( "PROGRAM=NOT\nBEGIN\n=TIMER{1};\nDATA=W_A{1}\nDATA=W_B{1}\n" ), "ZZZZZZ_ABORT=NO" ) )
        {
            // During the sleep the window's thread is not pumped, so the timer's Return waits and
            // the cursor stays in W_A.
            Thread.Sleep( 2000 );
            Assert.Equal( "W_A", w.now.name_s );                         // the window's thread has been busy all the time
            // Pumps up to 100 times until the queued Return moves the cursor to W_B.
            for ( int i = 0; 100 > i && "W_A" == w.now.name_s; i++ ) window.pump();
            Assert.Equal( "W_B", w.now.name_s );
        }
        string got = "DATA=W_END{1}\n=SET{W_GOT='?_RECEIVE_SW?|?_RECEIVE_LANG?|?_RECEIVE_SYSTEM?|?_RECEIVE_JOB?|?_RECEIVE_COMPUTER_NAME?|?_RECEIVE?'};\nDATA=W_GOT{80}\n";
        using ( window w = new window( behind_option_b(), file( "PROGRAM=NOT\nBEGIN\n=RECEIVE_BEEP{32};\n" + got ), "ZZZZZZ_ABORT=NO" ) )
        {
            Assert.Equal( 1, w.z.sw_beep_udp );                          // the window beeps when the message comes
            ii_z_l z = behind_option_b();
            z.job_s = "TSND010101";
            z.setup_s = "ANOTHER-SETUP";
            // A message sent under a different setup_s is ignored: after pumping, the window is
            // still in W_END. send returns 0 in both cases.
            Assert.Equal( 0, new ii_socket_l().send( "32", "", "not this", z ) );
            for ( int i = 0; 60 > i; i++ ) window.pump();
            Assert.Equal( "W_END", w.now.name_s );
            z.setup_s = w.z.setup_s;
            Assert.Equal( 0, new ii_socket_l().send( "32", "", "hello", z ) );
            // Even with a matching setup key, nothing happens until the window's thread is pumped.
            Thread.Sleep( 2000 );
            Assert.Equal( "W_END", w.now.name_s );
            for ( int i = 0; 300 > i && "W_END" == w.now.name_s; i++ ) window.pump();
            // The fields are sw 1, then the sender's language, system, job and computer name, then
            // the text.
            Assert.Equal( "1|JA|SALES|TSND010101|" + Environment.MachineName.ToUpper() + "|hello", w.now.data_s );
        }
        // Bad arguments to RECEIVE and RECEIVE_BEEP are reported with the statement and a short
        // message.
        Assert.Equal( "RECEIVE{100} Number", begin( "=RECEIVE{100};" ) );
        Assert.Equal( "RECEIVE_BEEP{A} is not numrric ", begin( "=RECEIVE_BEEP{A};" ) );
    }

    // LocalMachine of Mono's registry is /etc/mono/registry: the setup program (I_SERVER/SET_I.TXT, setup mode without
    // a key: WRITE_SYSTEM alone asks for one) reads a value the test wrote and writes it anew; outside setup it reads only.
    // WRITE_SYSTEM with a key that fails the check leaves no option file beside the system's .CFG
    [Fact]
    public void the_setup_program_reads_and_writes_monos_registry_and_a_wrong_key_writes_no_option_file()
    {
        display.ensure();
        // made records whether the registry folder was absent, so finally removes only what this
        // test made: the whole folder, or just the test key.
        bool made = !Directory.Exists( "/etc/mono/registry" );
        // A random system name keeps this run's .CFG and any .I apart from other runs.
        string dir = Path.GetDirectoryName( file( "" ) ), system = "T15" + Guid.NewGuid().ToString( "N" ).Substring( 0, 8 ).ToUpper();
        string bin = new ii_z_l( "MENU" ).server_file_path_s() + "/BIN/LOCALHOST_" + system;
        try
        {
            // Flush writes the value out before ixmenu, a separate process, reads it.
            using ( RegistryKey key = Registry.LocalMachine.CreateSubKey( @"SOFTWARE\I11_TEST" ) ) { key.SetValue( "NAME", "before" ); key.Flush(); }
            Directory.CreateDirectory( Path.Combine( dir, "I_SERVER" ) );
            Directory.CreateDirectory( Path.GetDirectoryName( bin ) );
            // An empty .CFG for the system, beside which WRITE_SYSTEM would write the .I.
            File.WriteAllText( bin + ".CFG", "" );
            File.WriteAllText( Path.Combine( dir, "I_SERVER", "SET_I.TXT" ), "* SET_I.TXT TALVONOR\nPROGRAM=NOT\nWORK=W_A{40}\nBEGIN\n=SET{_REGISTRY='SOFTWARE\\I11_TEST'+'NAME'};\n"
                + "=SET{W_A='?_REGISTRY?'};\n=SET{_REGISTRY_WRITE='NAME'+'after'};\n=SET{_REGISTRY='SOFTWARE\\I11_TEST'+'NAME'};\n"
                + "=WRITE1_OPEN{OUT.TXT}{OT}{UTF-8};WRITE1{'?W_A?,?_REGISTRY?'};WRITE1_CLOSE{};\n"
                + "=SET{_SERVER_NAME='LOCALHOST'};\n=SET{_SYSTEM='" + system + "'};\n=WRITE_SYSTEM{NOT-THE-KEY};\n=EXIT{_END};\n" );
            Assert.Equal( 0, run.exe_in( dir, "ixmenu.exe", "JA", "30/600", "I_SERVER/SET_I.TXT", "ZZZZZZ_ABORT=NO" ) );
            // W_A holds the value read before the write, and _REGISTRY the value read again after
            // it.
            Assert.Equal( "before,after", File.ReadAllText( Path.Combine( dir, "OUT.TXT" ) ).Trim( '\uFEFF', '\n' ) );
            Assert.False( File.Exists( bin + ".I" ), "WRITE_SYSTEM with a wrong key left " + bin + ".I" );
            // A value that does not exist is reported with the null-reference message.
            Assert.Equal( "Object reference not set to an instance of an object", begin( "=SET{_REGISTRY='SOFTWARE\\I11_TEST'+'NONE'};" ) );
            // Outside setup, _REGISTRY_WRITE is refused with NOT SETUP.
            Assert.Equal( "NOT SETUP", begin( "=SET{_REGISTRY_WRITE='NAME'+'x'};" ) );
        }
        finally
        {
            if ( made ) Directory.Delete( "/etc/mono/registry", true );
            else Registry.LocalMachine.DeleteSubKeyTree( @"SOFTWARE\I11_TEST", false );
            File.Delete( bin + ".CFG" );
            File.Delete( bin + ".I" );
        }
    }
}

// SERVER_PUT from a file-mode ixmenu to the file server's stand-in (stubs/IServer) on its port
[Collection( "port 65400 and I/TMP" )]
public class ixmenu_server_test
{
    [Fact]
    public void server_put_puts_a_file_of_tmp_and_one_that_is_not_there_is_refused()
    {
        display.ensure();
        // dir is both the server's root and ixmenu's working folder; a random name keeps the tmp
        // file to this test.
        string dir = Path.Combine( Path.GetTempPath(), "iserver_" + Guid.NewGuid().ToString( "N" ) ), name = "T7_" + Guid.NewGuid().ToString( "N" ).Substring( 0, 8 );
        string tmp = new ii_z_l( "MENU" ).get_tmp_path_s( "/" );
        Directory.CreateDirectory( dir );
        File.WriteAllText( tmp + name, "a,b\n" );
        File.WriteAllText( Path.Combine( dir, "P.TXT" ), "PROGRAM=NOT\nBEGIN\n=SET{_SERVER_NAME='localhost'};\n=SERVER_PUT{" + name + "};\n=SERVER_PUT{" + name + ".NONE};\n=EXIT{_END};\n" );
        // ready is set by IServer's first line of output, which the test takes as the sign that it
        // is listening.
        var ready = new ManualResetEvent( false );
        var p = new ProcessStartInfo( "mono", "\"" + run.bin_s( "IServer.exe" ) + "\" \"" + dir + "\" 65400" ) { UseShellExecute = false, RedirectStandardOutput = true };
        using ( Process server = Process.Start( p ) )
            try
            {
                server.OutputDataReceived += ( o, e ) => ready.Set();
                server.BeginOutputReadLine();
                Assert.True( ready.WaitOne( 30000 ), "IServer did not start" );
                Assert.Equal( 0, run.exe_in( dir, "ixmenu.exe", "P.TXT", "ZZZZZZ_ABORT=NO" ) );
                // The file put lands in TMP under the server's root, with the same content.
                Assert.Equal( "a,b\n", File.ReadAllText( Path.Combine( dir, "TMP", name ) ) );
                // The missing file stops the program with .NET's file-not-found text, and nothing
                // is put for it.
                Assert.StartsWith( "Could not find file \"" + tmp + name + ".NONE\" [BEGIN]", File.ReadAllText( Path.Combine( dir, "ZZZZZZ_ABORT.TXT" ) ).Trim( '\uFEFF' ) );
                Assert.False( File.Exists( Path.Combine( dir, "TMP", name + ".NONE" ) ) );
            }
            finally
            {
                // Killed in finally, so the server does not outlive the test when an assert fails.
                server.Kill();
                File.Delete( tmp + name );
                Directory.Delete( dir, true );
            }
    }
}
