/*
 * Opens ii_serialport_l on one end of a socat pseudo-terminal pair and talks to it through the
 * other end as a plain FileStream. Calls before a successful open_b must fail with a reason in
 * z.err_s, and either outcome of opening is checked.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

// ii_serialport_l against a pseudo-terminal pair made by Debian's socat, the stand-in for a device.
public class serialport_test
{
    [Fact]
    public void a_pseudo_terminal_is_opened_or_refused_with_the_reason()
    {
        string dir = Path.Combine( Path.GetTempPath(), "serial_" + Guid.NewGuid().ToString( "N" ) );
        Directory.CreateDirectory( dir );
        string a = Path.Combine( dir, "ttyA" ), b = Path.Combine( dir, "ttyB" );
        var p = Process.Start( new ProcessStartInfo( "socat", "pty,raw,echo=0,link=" + a + " pty,raw,echo=0,link=" + b ) { UseShellExecute = false } );
        try
        {
            // Polls up to 100 times at 50 ms, about five seconds, for socat to create both links.
            for ( int i = 0; i < 100 && !( File.Exists( a ) && File.Exists( b ) ); i++ ) Thread.Sleep( 50 );
            ii_z_l z = new ii_z_l( "TIME" );
            ii_serialport_l s = new ii_serialport_l( z );

            Assert.False( s.write_b( "X" ) );
            Assert.Equal( "Write/Not Open", z.err_s );
            // The port spec follows the path, comma-separated; an unknown parity name must be
            // refused with an err_s naming it.
            Assert.False( s.open_b( a + ",9600,WRONG", "" ) );
            Assert.StartsWith( "serialport(Parity=WRONG)", z.err_s );

            if ( s.open_b( a + ",9600,NONE,8,ONE", "" ) )
            {
                using ( var other = new FileStream( b, FileMode.Open, FileAccess.ReadWrite ) )
                {
                    Assert.True( s.write_b( "HELLO\n" ) );
                    byte[] got = new byte[6];
                    Assert.Equal( 6, other.Read( got, 0, 6 ) );
                    Assert.Equal( "HELLO\n", System.Text.Encoding.ASCII.GetString( got ) );
                    other.Write( new byte[] { 0x4f, 0x4b }, 0, 2 );
                    other.Flush();
                    Assert.Equal( 0, s.read( 2 ) );
                    Assert.Equal( "OK", s.data_s );
                }
                s.close_v();
            }
            else
            {
                // Mono's SerialPort sets RTS/DTR through modem-control ioctls, which a pseudo-terminal refuses.
                Assert.Equal( "serialport(" + a + ")Inappropriate ioctl for device", z.err_s );
                // read on a port that never opened returns 5.
                Assert.Equal( 5, s.read( 1 ) );
                Assert.Equal( "serialport/Not Open", z.err_s );
            }
        }
        finally
        {
            // Ends socat whether or not an assertion failed, and waits so the process is reaped.
            p.Kill();
            p.WaitForExit();
        }
    }
}
