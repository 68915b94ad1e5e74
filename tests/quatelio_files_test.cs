/*
 * Exercises the file and password jobs of the classes named in the comment below, each test with
 * its own ii_z_l, checking return codes, written bytes and the text left in z.err_s. Writers run
 * open_b, write_b, close_v in that order, and the file is then read back with ii_read_l open_b,
 * repeated read and close_v.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

// The QUATELIO file jobs run through the first commit's own classes: VERSION VERSION,
// WRITEn/READn (ii_write_l, ii_read_l) and the DB password cipher (ii_password_l).
public class quatelio_files_test
{
    /// <summary>
    /// Each call makes a new directory named by a GUID in its 32-digit form without hyphens, so
    /// concurrent tests do not share a file; the directory is left behind.
    /// </summary>
    static string tmp_s( string name_si )
    {
        string dir = Path.Combine( Path.GetTempPath(), "quatelio_" + Guid.NewGuid().ToString( "N" ) );
        Directory.CreateDirectory( dir );
        return Path.Combine( dir, name_si );
    }

    [Fact]
    public void version_version_writes_the_version_file_where_the_helper_says()
    {
        ii_z_l z = new ii_z_l( "TIME" );
        // The path is built from the ii_z_l drive and separator fields, and any earlier file is
        // deleted so the File.Exists check below sees only this run.
        string dir = z.os_drive_s + z.dir_s + "I" + z.dir_s + "TMP";
        Directory.CreateDirectory( dir );
        string file = dir + z.dir_s + "VERSION_TIME.TXT";
        File.Delete( file );

        Assert.False( ii_version_l.version_b( new string[] { "VERSION" }, z ) );
        Assert.False( ii_version_l.version_b( new string[] { "VERSION", "NOW" }, z ) );
        Assert.False( File.Exists( file ) );

        // Only this argument pair returns true, and the file must then hold exactly the asserted
        // text, tab and newline included.
        Assert.True( ii_version_l.version_b( new string[] { "version", "VERSION" }, z ) );
        Assert.Equal( "11\t1\n", File.ReadAllText( file ) );
    }

    [Fact]
    public void written_lines_read_back_in_utf8_and_shift_jis()
    {
        ii_z_l z = new ii_z_l( "TIME" );
        foreach ( string enc in new string[] { "UTF-8", "SHIFT_JIS" } )
        {
            string file = tmp_s( "DATA.TXT" );
            ii_write_l w = new ii_write_l( z );
            Assert.True( w.open_b( file, "OT", enc ), z.err_s );
            Assert.True( w.write_b( "A1,B2" ) );
            Assert.True( w.write_b( "日本語の行ｶﾅ" ) );
            w.close_v();
            w = new ii_write_l( z );
            // The second writer reopens the same file with ADD and the encoding plus ,W; the
            // expected bytes below keep the first two lines with bare newlines and end this one
            // with a carriage return and newline.
            Assert.True( w.open_b( file, "ADD", enc + ",W" ), z.err_s );
            Assert.True( w.write_b( "LAST" ) );
            w.close_v();

            Encoding e = Encoding.GetEncoding( enc );
            Assert.Equal( e.GetBytes( "A1,B2\n日本語の行ｶﾅ\nLAST\r\n" ), strip_bom( File.ReadAllBytes( file ), e ) );

            ii_read_l r = new ii_read_l( z );
            Assert.True( r.open_b( file, enc ) );
            // read returns 0 while a line is delivered into data_s without its line end, and 1
            // once the file is exhausted.
            Assert.Equal( 0, r.read() ); Assert.Equal( "A1,B2", r.data_s );
            Assert.Equal( 0, r.read() ); Assert.Equal( "日本語の行ｶﾅ", r.data_s );
            Assert.Equal( 0, r.read() ); Assert.Equal( "LAST", r.data_s );
            Assert.Equal( 1, r.read() );
            r.close_v();
        }
    }

    static byte[] strip_bom( byte[] b, Encoding e )
    {
        int n = e.GetPreamble().Length;
        // Only the first preamble byte is compared. Arguments evaluate left to right, so the
        // source is the old array and the final b.Length is the new one: a 10-byte UTF-8 file with
        // its 3-byte preamble becomes 7 bytes. Shift_JIS has no preamble, so n is 0.
        if ( 0 < n && b.Length >= n && b[0] == e.GetPreamble()[0] ) Array.Copy( b, n, b = new byte[b.Length - n], 0, b.Length );
        return b;
    }

    [Fact]
    public void file_errors_come_back_in_err_s()
    {
        ii_z_l z = new ii_z_l( "TIME" );
        string file = tmp_s( "NEW.TXT" );
        ii_write_l w = new ii_write_l( z );
        Assert.False( w.write_b( "x" ) );
        Assert.Equal( "WRITE?_OPEN is not found", z.err_s );
        Assert.True( w.open_b( file, "", "" ) );
        w.close_v();
        // An empty mode opens the new file but is refused once it exists, and an unknown encoding
        // name is refused too.
        Assert.False( new ii_write_l( z ).open_b( file, "", "" ) );
        Assert.StartsWith( "WRITE?_OPEN{" + file + "} is not right (", z.err_s );
        Assert.False( new ii_write_l( z ).open_b( file, "OT", "NO-SUCH-CODE" ) );

        ii_read_l r = new ii_read_l( z );
        // read before open_b returns 5 rather than throwing.
        Assert.Equal( 5, r.read() );
        Assert.Equal( "READ?_OPEN is not found", z.err_s );
        Assert.False( r.open_b( file + ".none", "" ) );
        Assert.StartsWith( "READ?_OPEN{" + file + ".none} is not right (", z.err_s );
    }

    [Fact]
    public void db_passwords_decrypt_and_person_hashes_are_stable()
    {
        ii_z_l z = new ii_z_l( "MENU" );
        z.system_s = "SALES";
        z.server_name_s = "DBHOST";
        z.setup_s = "SETUP-OF-THIS-TEST";
        foreach ( string kind in new string[] { "_PASSWORD_REAL", "_PASSWORD_TEST", "_PASSWORD_LINK" } )
        {
            // Each kind must round-trip through IN and OUT; any other kind gives an empty string.
            string enc = ii_password_l.pwddb_s( "Pass#01", kind, z, "IN" );
            Assert.NotEqual( "Pass#01", z.trim_end_s( enc ) );
            Assert.Equal( "Pass#01", ii_password_l.pwddb_s( enc, kind, z, "OUT" ) );
        }
        Assert.Equal( "", ii_password_l.pwddb_s( "Pass#01", "_PASSWORD_OTHER", z, "IN" ) );

        // pwd_s must be deterministic, 16 characters long, and change with either the password or
        // the person code.
        string hash = ii_password_l.pwd_s( "P0001", z.setup_s, "secret", z );
        Assert.Equal( 16, hash.Length );
        Assert.Equal( hash, ii_password_l.pwd_s( "P0001", z.setup_s, "secret", z ) );
        Assert.NotEqual( hash, ii_password_l.pwd_s( "P0001", z.setup_s, "secreX", z ) );
        Assert.NotEqual( hash, ii_password_l.pwd_s( "P0002", z.setup_s, "secret", z ) );
    }
}
