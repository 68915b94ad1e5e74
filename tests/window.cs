using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

// The menu's window, built in the test process with the program's own classes (ixmenu_l, ScreenControl)
// and driven through ScreenControl's own key handlers, as the window's key events drive it.
public sealed class window : IDisposable
{
    public readonly ii_z_l z;
    public readonly ixmenu_l form;
    public readonly ScreenControl screen;

    public window( ii_z_l z_ni, params string[] arg_sxi )
    {
        // An X display must exist before the first Form is created.
        display.ensure();
        z = z_ni;
        // This call clears abort files left by earlier tests, so errors() later reports only this
        // window.
        errors();
        form = new ixmenu_l( arg_sxi, z );
        // The screen is taken to be the form's first control.
        screen = (ScreenControl)form.Controls[0];
        if ( !form.IsDisposed ) { form.Show(); form.repaint_v(); }   // the first paint ends with ScreenControl.Finish: the error path
        pump();
    }

    /// <summary>
    /// The private field is read by reflection. If the field is renamed, GetField returns null and
    /// this throws.
    /// </summary>
    public ii_z_mt_l mt { get { return (ii_z_mt_l)typeof( ScreenControl ).GetField( "z_mt_n", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( screen ); } }
    public ii_data_l now { get { return mt.program_n.now_n; } }

    // a key: PreviewKeyDown (ScreenControl.key_down_v); a text: each character's key down and KeyPress (key_press_v)
    public window key( Keys keys_ni )
    {
        handler( "key_down_v", typeof( PreviewKeyDownEventArgs ) ).Invoke( screen, new object[] { screen, new PreviewKeyDownEventArgs( keys_ni ) } );
        pump();
        return this;
    }

    public window type( string s_si )
    {
        foreach ( char c in s_si )
        {
            // Letters and ASCII digits map to the Keys of the same code ('A' is Keys.A, '0' is
            // Keys.D0). Any other character sends Space on key down and arrives only through
            // KeyPress.
            key( char.IsLetterOrDigit( c ) && 128 > c ? (Keys)char.ToUpper( c ) : Keys.Space );
            handler( "key_press_v", typeof( KeyPressEventArgs ) ).Invoke( screen, new object[] { screen, new KeyPressEventArgs( c ) } );
            pump();
        }
        return this;
    }

    static MethodInfo handler( string name_si, Type args_ti )
    {
        // The exact parameter types pick the (object, args) handler. With no match, GetMethod
        // returns null.
        return typeof( ScreenControl ).GetMethod( name_si, BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof( object ), args_ti }, null );
    }

    // line 1..Y_MAX of the screen as painted (ii_paint_list_l)
    public string line( int row_ii )
    {
        var s = new StringBuilder( new string( ' ', 2 * z.X_MAX ) );
        foreach ( ii_paint_l p in mt.program_n.paint_list_n.paint_a )
        {
            if ( row_ii != p.row || null == p.data_s ) continue;
            // Columns are 1-based, so column 1 writes index 0. Later paints overwrite earlier
            // ones, and characters past the buffer are dropped.
            for ( int i = 0; p.data_s.Length > i && s.Length > p.column - 1 + i; i++ ) s[p.column - 1 + i] = p.data_s[i];
        }
        return s.ToString().TrimEnd();
    }

    // what the program reported (ZZZZZZ_ABORT=NO: the errors go to ZZZZZZ_ABORT.TXT, not to a dialog)
    public string errors()
    {
        string s = "";
        foreach ( string f in new string[] { "ZZZZZZ_ABORT.TXT", z.get_tmp_path_s( z.dir_s ) + "ZZZZZZ_ABORT.TXT" } )
            if ( File.Exists( f ) ) { s += File.ReadAllText( f ); File.Delete( f ); }
        return s;
    }

    public static void pump()
    {
        // Three rounds of DoEvents with 10 ms sleeps let queued messages run before the test looks
        // at the screen.
        for ( int i = 0; 3 > i; i++ ) { Application.DoEvents(); System.Threading.Thread.Sleep( 10 ); }
    }

    public void Dispose()
    {
        // A rollback keeps a test's database changes from lasting past it.
        mt.sql_n.sql_close_v( z.ROLLBACK, 0 );
        if ( !form.IsDisposed ) form.Dispose();
        pump();
    }
}

// An X display for the windows: the one of DISPLAY (xvfb-run), or an Xvfb of our own. That one ends when its last
// client does (-terminate): this process, which holds its connection from the start (Mono's X11 driver keeps it).
public static class display
{
    static Process xvfb_n;

    [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]   // tests of two classes may ask at once
    public static void ensure()
    {
        if ( !string.IsNullOrEmpty( Environment.GetEnvironmentVariable( "DISPLAY" ) ) ) return;
        // -displayfd 1 makes Xvfb pick a free display number and print it on standard output.
        var p = new ProcessStartInfo( "Xvfb", "-displayfd 1 -terminate -screen 0 1280x1024x24 -nolisten tcp" );
        p.UseShellExecute = false;
        p.RedirectStandardOutput = true;
        p.RedirectStandardError = true;
        xvfb_n = Process.Start( p );
        // Standard error is drained so a full pipe cannot block Xvfb.
        xvfb_n.ErrorDataReceived += ( o, e ) => { };
        xvfb_n.BeginErrorReadLine();
        // DISPLAY is set before any form exists, so Windows Forms connects to this server.
        Environment.SetEnvironmentVariable( "DISPLAY", ":" + xvfb_n.StandardOutput.ReadLine().Trim() );
        Application.DoEvents();
    }
}
