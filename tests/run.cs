/*
 * Runs a built program under mono, each argument wrapped in double quotes, optionally in a given
 * working directory, and returns its exit code.
 */
using System;
using System.Diagnostics;
using System.IO;

// Starts one of the product's programs under mono, as a user does, and waits for it.
public static class run
{
    public static string bin_s( string exe_si )
    {
        return Path.Combine( AppDomain.CurrentDomain.BaseDirectory, exe_si );
    }

    public static int exe( string exe_si, params string[] arg_sxi )
    {
        return exe_in( null, exe_si, arg_sxi );
    }

    public static int exe_in( string dir_si, string exe_si, params string[] arg_sxi )
    {
        var p = new ProcessStartInfo( "mono" );
        p.Arguments = "\"" + bin_s( exe_si ) + "\"";
        foreach ( string a in arg_sxi ) p.Arguments += " \"" + a + "\"";
        p.UseShellExecute = false;
        if ( null != dir_si ) p.WorkingDirectory = dir_si;
        using ( Process pr = Process.Start( p ) )
        {
            // Waits at most 60 seconds; a hung program is killed and reported as a
            // TimeoutException carrying its name.
            if ( !pr.WaitForExit( 60000 ) ) { pr.Kill(); throw new TimeoutException( exe_si ); }
            return pr.ExitCode;
        }
    }
}
