// A stand-in for the vendor's "I" file/batch server on the DB host, which SERVER_PUT, SERVER_GET and SERVER_BAT talk to.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

// Written from the client side, ii_socket_l.client/read/write. Every message is one TCP send in UTF-8.
// Request:  "0" + pwd15 + "0" + cmd + " " + path + " IX <lang_system> <real_test> <system> <job> " + file,
//           pwd15 = pwd15_server_name_s(message + the client's HHmmss), message being what follows it.
// Reply:    "0" is right; any other first byte is an error, the text after it the client's err_s.
// PUT:      reply; then chunks "0" + up to 1024 bytes, each answered "0", "0" alone ends and is answered
//           "0", then one more reply; a chunk not starting with '0' is the client's own error.
// GET:      no reply: the file comes as chunks "0" + up to 1024 bytes, each answered "0", "0" alone ends.
// BAT:      runs <root>/BAT/<path> with the rest of the request, as ii_z_l.command runs a local BAT; one reply.
public static class IServer
{
    static string root_s;
    static readonly string[] name_sx = { Environment.MachineName.ToUpperInvariant(), Environment.MachineName, "localhost", "LOCALHOST", "127.0.0.1" };
    static readonly bool win_b = '\\' == Path.DirectorySeparatorChar;

    public static int Main( string[] arg_sxi )
    {
        root_s = Path.GetFullPath( 0 < arg_sxi.Length ? arg_sxi[0] : Path.Combine( win_b
            ? Path.GetPathRoot( Environment.SystemDirectory ) : Environment.GetFolderPath( Environment.SpecialFolder.UserProfile ), "I" ) );
        int port_i = 1 < arg_sxi.Length ? int.Parse( arg_sxi[1] ) : 65400;
        TcpListener listener_n = new TcpListener( IPAddress.Loopback, port_i );
        listener_n.Start();
        Console.WriteLine( "IServer " + root_s + " 127.0.0.1:" + port_i );
        for ( ; ; )
        {
            Socket s = listener_n.AcceptSocket();
            new Thread( () => serve_v( s ) ) { IsBackground = true }.Start();
        }
    }

    static void serve_v( Socket s )
    {
        byte[] b = new byte[65536];
        string log_s = "?";
        try
        {
            s.ReceiveTimeout = 60000;
            int n = s.Receive( b );
            while ( b.Length > n && 0 < s.Available ) n += s.Receive( b, n, b.Length - n, SocketFlags.None );
            string head_s = Encoding.UTF8.GetString( b, 0, n ), msg_s = 16 < head_s.Length ? head_s.Substring( 16 ) : "";
            string[] f = msg_s.Split( new[] { ' ' }, 8 );               // 0cmd path IX lang real_test system job file
            log_s = msg_s;
            if ( 8 > f.Length || '0' != head_s[0] || !known_b( head_s.Substring( 1, 15 ), msg_s ) )
                throw new IOException( "password is not right" );
            string cmd_s = f[0].Substring( 1 ), path_s = f[1], file_s = f[7];
            foreach ( string x in new[] { path_s, file_s } )
                if ( x.Contains( ".." ) ) throw new IOException( "\"..\" is found [" + x + "]" );
            if ( "SERVER_PUT" == cmd_s ) put_v( s, b, under_s( path_s, file_s ) );
            else if ( "SERVER_GET" == cmd_s ) get_v( s, b, under_s( path_s, file_s ) );
            else if ( "SERVER_BAT" == cmd_s ) bat_v( s, under_s( "BAT", path_s ), msg_s.Substring( f[0].Length + 1 + path_s.Length ) );
            else throw new IOException( "COMMAND \"" + cmd_s + "\" is not right" );
            Console.WriteLine( "0 " + log_s );
        }
        catch ( Exception e )
        {
            Console.WriteLine( "9 " + log_s + " : " + e.Message );
            try { send_v( s, "9" + e.Message ); } catch ( Exception ) { }
        }
        try { s.Shutdown( SocketShutdown.Both ); } catch ( Exception ) { }
        s.Close();
    }

    // <root>/<path>/<file>, refused if it leaves the root.
    static string under_s( string path_si, string file_si )
    {
        string full_s = Path.GetFullPath( Path.Combine( root_s, path_si.Replace( '\\', '/' ), file_si.Replace( '\\', '/' ) ) );
        if ( "" == file_si || !full_s.StartsWith( root_s + Path.DirectorySeparatorChar ) ) throw new IOException( "[" + path_si + " " + file_si + "] is not right" );
        return full_s;
    }

    static void put_v( Socket s, byte[] b, string file_si )
    {
        Directory.CreateDirectory( Path.GetDirectoryName( file_si ) );
        bool done_b = false;
        FileStream fs = new FileStream( file_si, FileMode.Create, FileAccess.Write, FileShare.Read );
        try
        {
            send_v( s, "0" );
            for ( ; ; )
            {
                int n = s.Receive( b, 0, 1026, SocketFlags.None );
                client_v( b, n );
                if ( 1 == n ) break;
                fs.Write( b, 1, n - 1 );
                send_v( s, "0" );
            }
            fs.Close();
            done_b = true;
            send_v( s, "0" );
            send_v( s, "0" );
        }
        finally
        {
            fs.Close();
            if ( !done_b ) File.Delete( file_si );
        }
    }

    static void get_v( Socket s, byte[] b, string file_si )
    {
        if ( !File.Exists( file_si ) ) throw new IOException( "FILE{" + file_si.Substring( root_s.Length + 1 ) + "} is not found" );
        using ( FileStream fs = new FileStream( file_si, FileMode.Open, FileAccess.Read, FileShare.Read ) )
            for ( ; ; )
            {
                b[0] = (byte)'0';
                int n = fs.Read( b, 1, 1024 ) + 1;
                s.Send( b, n, SocketFlags.None );
                if ( 1 == n ) return;
                client_v( b, s.Receive( b, 0, 1026, SocketFlags.None ) );
            }
    }

    static void bat_v( Socket s, string bat_si, string param_si )
    {
        if ( !File.Exists( bat_si ) ) throw new IOException( "BAT{" + bat_si.Substring( root_s.Length + 1 ) + "} is not found" );
        string command_s = ( win_b ? "\"" + bat_si + "\"" : "'" + bat_si + "'" ) + param_si;
        ProcessStartInfo p = win_b ? new ProcessStartInfo( "cmd", "/c " + command_s )
            : new ProcessStartInfo( "/bin/sh", "-c '" + command_s.Replace( "'", "'\\''" ) + "'" );
        p.UseShellExecute = false;
        p.WorkingDirectory = root_s;
        using ( Process pr = Process.Start( p ) )
        {
            pr.WaitForExit();
            if ( 0 != pr.ExitCode ) throw new IOException( "BAT{" + bat_si.Substring( root_s.Length + 1 ) + "} exit code " + pr.ExitCode );
        }
        send_v( s, "0" );
    }

    // The client's end of the connection or its own error ("9" + err_s) where a chunk or "0" is due.
    static void client_v( byte[] b, int n )
    {
        if ( 0 == n ) throw new IOException( "the client closed the connection" );
        if ( '0' != b[0] ) throw new IOException( "the client's error: " + Encoding.UTF8.GetString( b, 1, n - 1 ) );
    }

    static void send_v( Socket s, string s_si )
    {
        byte[] b = Encoding.UTF8.GetBytes( s_si );
        s.Send( b, b.Length, SocketFlags.None );
    }

    // The password, for each name the client may know this host by, within five minutes of this host's clock.
    static bool known_b( string pwd_si, string msg_si )
    {
        DateTime now_n = DateTime.Now;
        for ( int d = -300; 300 >= d; d++ )
            foreach ( string name_s in name_sx )
                if ( pwd_si == pwd15_s( "rozaminte", name_s, msg_si + now_n.AddSeconds( d ).ToString( "HHmmss" ) ) ) return true;
        return false;
    }

    // ii_password_l.pwd15_s, the key both sides share.
    static string pwd15_s( string work1_si, string work2_si, string s_si )
    {
        int i, j, work_i = 0;
        int[] work1_aii = new int[15], work5_aii = new int[15], work3_aii = new int[15], work4_aii = new int[15];
        int point_i = 9, seisu_i = 15, jyo_i = 5;
        char[] work_c = new char[15];
        work1_si = work1_si + "brandel";
        s_si = s_si + "selwynmoor4270318";
        work2_si = work2_si + "corvane";
        for ( j = i = 0; s_si.Length > j; i++, j++ )
        {
            if ( 9 < i ) { i = 0; work_i = 1; }
            work5_aii[i] = s_si[j] * ( i + 1 ) * ( j + 2 ) * ( 0 == work_i ? i : work5_aii[i] + 2 );
            point_i += work5_aii[i] * ( j + 3 );
        }
        for ( i = j = 0; 15 > i; i++, j++ )
        {
            if ( work1_si.Length <= j ) j = 0;
            work1_aii[i] = work1_si[j] * ( i + 4 ) * ( j + 5 );
            seisu_i += work1_aii[i] * ( j + 6 );
        }
        for ( i = j = 0; 15 > i; i++, j++ )
        {
            if ( work2_si.Length <= j ) j = 0;
            work3_aii[i] += work2_si[j] * ( i + 7 ) * ( j + 8 );
            jyo_i += work3_aii[j] - i - j;
        }
        for ( i = 0; 15 > i; i++ )
            for ( j = 0; 15 > j; j++ )
            {
                work4_aii[i] = work1_aii[j] * ( point_i + j ) / 5 - work5_aii[j] * ( seisu_i + i ) / 6 + work3_aii[j] * ( jyo_i + i + j ) / 7;
                point_i += work5_aii[j] * ( -i - j + 3 );
                jyo_i += work3_aii[j] * ( i - j + 4 );
                seisu_i += work1_aii[j] * ( i + j + 5 );
            }
        for ( i = 0; 15 > i; i++ )
        {
            work4_aii[i] = ( work4_aii[i] & 255 ) >> 1;
            if ( 32 > work4_aii[i] ) work4_aii[i] = work4_aii[i] + 32;
            if ( 127 == work4_aii[i] ) work4_aii[i] = ( 0 < i ) ? work4_aii[i - 1] : 126;
            work_c[i] = (char)work4_aii[i];
            if ( '\\' == work_c[i] ) work_c[i] = 'y';
        }
        return new string( work_c );
    }
}
