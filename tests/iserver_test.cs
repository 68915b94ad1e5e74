using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

// stubs/IServer, started on the port the client knows (ii_z_l.SERVICE_PORT_NO, 65400) with a temporary
// root, driven through the product's own client ii_socket_l.client as SERVER_PUT/GET/BAT call it.
[Collection( "port 65400" )]
public class iserver_test
{
    [Fact]
    public void put_get_bat_and_a_missing_file_through_ii_socket_l()
    {
        string root = Path.Combine( Path.GetTempPath(), "iserver_" + Guid.NewGuid().ToString( "N" ) );
        string bat = Path.Combine( root, "BAT", "MAKE.BAT" );
        Directory.CreateDirectory( Path.GetDirectoryName( bat ) );
        File.WriteAllText( bat, "#!/bin/sh\necho \"$@\" > TMP/$6\n" );
        Process.Start( "chmod", "+x " + bat ).WaitForExit();

        ii_z_l z = new ii_z_l( "TIME" );
        ii_z_mt_l mt = new ii_z_mt_l( z );
        z.server_name_s = "localhost";
        z.lang_system_s = "JA";
        z.system_s = "SALES";
        string name = "IS" + Guid.NewGuid().ToString( "N" ).Substring( 0, 12 ), local = z.get_tmp_path_s( z.dir_s ) + name;
        byte[] data = new byte[3000];
        new Random( 7 ).NextBytes( data );

        var ready = new ManualResetEvent( false );
        var p = new ProcessStartInfo( "mono", "\"" + run.bin_s( "IServer.exe" ) + "\" \"" + root + "\" " + z.SERVICE_PORT_NO );
        p.UseShellExecute = false;
        p.RedirectStandardOutput = true;
        using ( Process server = Process.Start( p ) )
            try
            {
                server.OutputDataReceived += ( o, e ) => ready.Set();
                server.BeginOutputReadLine();
                Assert.True( ready.WaitOne( 30000 ), "IServer did not start" );

                File.WriteAllBytes( local, data );
                Assert.Equal( 0, mt.socket_n.client( "SERVER_PUT", "TMP", name, z, mt ) );
                Assert.Equal( data, File.ReadAllBytes( Path.Combine( root, "TMP", name ) ) );

                File.Delete( local );
                Assert.Equal( 0, mt.socket_n.client( "SERVER_GET", "TMP", name, z, mt ) );
                Assert.Equal( data, File.ReadAllBytes( local ) );

                Assert.Equal( 0, mt.socket_n.client( "SERVER_BAT", "MAKE.BAT", name + ".OUT", z, mt ) );
                Assert.Equal( "IX JA REAL SALES ZZZZ000000 " + name + ".OUT\n", File.ReadAllText( Path.Combine( root, "TMP", name + ".OUT" ) ) );

                Assert.Equal( 1, mt.socket_n.client( "SERVER_GET", "TMP", name + ".NONE", z, mt ) );
                Assert.Equal( "FILE{TMP/" + name + ".NONE} is not found", z.err_s );
            }
            finally
            {
                server.Kill();
                File.Delete( local );
                File.Delete( local + ".NONE" );
                Directory.Delete( root, true );
            }
    }
}
