/*
 * Runs igeturl.exe as a separate process against a local HttpListener and checks the output and
 * status files it leaves. Each test makes its own temp folder and a free loopback port. A
 * background thread answers one request through serve, so the listener must be started before
 * igeturl runs, and the thread must be joined before the listener is closed. The status file holds
 * "!!!" on success, or "??? " followed by the failing step; a byte-order mark and line ends are
 * trimmed before comparing.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

// igeturl started as a user starts it: mono igeturl.exe OUTPUT_FILE INPUT_URL [STATUS_FILE [PROXY]]
public class igeturl_test
{
    /// <summary>
    /// A fresh GUID-named folder for each test, so the tests do not share output or status files.
    /// </summary>
    static string dir_s()
    {
        string s = Path.Combine( Path.GetTempPath(), "igeturl_" + Guid.NewGuid().ToString( "N" ) );
        Directory.CreateDirectory( s );
        return s;
    }

    /// <summary>
    /// Binding port 0 lets the OS pick a free port, which is read back and then released; it is
    /// only likely to stay free until the listener binds it.
    /// </summary>
    static int free_port()
    {
        var l = new System.Net.Sockets.TcpListener( IPAddress.Loopback, 0 );
        l.Start();
        int port = ( (IPEndPoint)l.LocalEndpoint ).Port;
        l.Stop();
        return port;
    }

    /// <summary>
    /// Blocks until one request arrives, answers it with the given status and body, and closes the
    /// response so the client sees the end of the body.
    /// </summary>
    static void serve( HttpListener listener, int status, byte[] body )
    {
        HttpListenerContext c = listener.GetContext();
        c.Response.StatusCode = status;
        c.Response.ContentLength64 = body.Length;
        c.Response.OutputStream.Write( body, 0, body.Length );
        c.Response.Close();
    }

    [Fact]
    public void downloads_a_page_longer_than_one_buffer()
    {
        string dir = dir_s();
        // 5000 bytes, so igeturl must read in a loop; the pattern i*7+3, wrapped to a byte, makes
        // a lost or repeated chunk show up in the byte comparison.
        byte[] body = new byte[5000];
        for ( int i = 0; i < body.Length; i++ ) body[i] = (byte)( i * 7 + 3 );
        int port = free_port();
        var listener = new HttpListener();
        listener.Prefixes.Add( "http://127.0.0.1:" + port + "/" );
        listener.Start();
        var t = new Thread( () => serve( listener, 200, body ) );
        t.Start();

        int rc = run.exe( "igeturl.exe", Path.Combine( dir, "OUT.BIN" ), "http://127.0.0.1:" + port + "/page", Path.Combine( dir, "STATUS.TXT" ) );
        // The join is limited to 10 seconds, so a request that never came does not hang the test.
        t.Join( 10000 );
        listener.Close();

        Assert.Equal( 0, rc );
        Assert.Equal( body, File.ReadAllBytes( Path.Combine( dir, "OUT.BIN" ) ) );
        Assert.Equal( "!!!", File.ReadAllText( Path.Combine( dir, "STATUS.TXT" ) ).Trim( '\uFEFF', '\r', '\n' ) );
    }

    [Fact]
    public void a_404_and_a_closed_port_leave_the_failing_step()
    {
        string dir = dir_s();
        int port = free_port();
        var listener = new HttpListener();
        listener.Prefixes.Add( "http://127.0.0.1:" + port + "/" );
        listener.Start();
        var t = new Thread( () => serve( listener, 404, Encoding.ASCII.GetBytes( "no" ) ) );
        t.Start();
        run.exe( "igeturl.exe", Path.Combine( dir, "OUT.BIN" ), "http://127.0.0.1:" + port + "/none", Path.Combine( dir, "S404.TXT" ) );
        t.Join( 10000 );
        listener.Close();
        string s404 = File.ReadAllText( Path.Combine( dir, "S404.TXT" ) );
        Assert.StartsWith( "??? GetResponse()", s404.TrimStart( '\uFEFF' ) );
        Assert.Contains( "404", s404 );

        // Nothing listens on a port just freed, so the connection is refused and GetResponse is
        // again the reported step.
        run.exe( "igeturl.exe", Path.Combine( dir, "OUT.BIN" ), "http://127.0.0.1:" + free_port() + "/", Path.Combine( dir, "SCLOSED.TXT" ) );
        Assert.StartsWith( "??? GetResponse()", File.ReadAllText( Path.Combine( dir, "SCLOSED.TXT" ) ).TrimStart( '\uFEFF' ) );
    }

    [Fact]
    public void too_few_arguments_write_the_usage()
    {
        string dir = dir_s();
        // the status file is the default \I\TMP\IGETURL.TXT, so run where that name is a plain relative file
        run.exe_in( dir, "igeturl.exe", "ONLY_ONE" );
        // In the fresh folder the only file can be the default status file, so Assert.Single also
        // shows nothing else was written.
        string[] files = Directory.GetFiles( dir );
        Assert.Single( files );
        Assert.Contains( "OUTPUT_FILE INPUT_URL", File.ReadAllText( files[0] ) );
    }
}
