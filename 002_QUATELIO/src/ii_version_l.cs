/// <summary>
/// Answers a command line of exactly VERSION VERSION, in any case, by overwriting I, TMP,
/// VERSION_&lt;main_program_s&gt;.TXT on os_drive_s, joined by dir_s, with 6 for IPRINT, or
/// otherwise 11, a tab and 1.
/// </summary>
public class ii_version_l
{
    public static readonly int VERSION2 = 1;
    public static readonly int VERSION1 = 11;
    public static readonly int PRINT_VERSION = 6;                       // IPRINT

    // === VERSION_

    public static bool version_b( string[] arg_sxi, ii_z_l z_ni )
    {
        if ( 2 != z_ni.count( arg_sxi ) ||
           !z_ni.equal_b( z_ni.to_upper_s( arg_sxi[0] ), "VERSION" ) ||
           !z_ni.equal_b( z_ni.to_upper_s( arg_sxi[1] ), "VERSION" ) ) return false;

        string file_s = z_ni.os_drive_s + z_ni.dir_s + "I" + z_ni.dir_s + "TMP" + z_ni.dir_s + "VERSION_" + z_ni.main_program_s + ".TXT";
        ii_write_l write_n = new ii_write_l( z_ni );
        if ( write_n.open_b( file_s, "OT" ,"/") )
        {

            write_n.write_b( "" +
                ( ( z_ni.equal_b( z_ni.main_program_s, "IPRINT" ) ) ? "" + PRINT_VERSION : ( VERSION1 + "\t" + VERSION2 ) )
            );

            write_n.close_v();
        }
        // True whenever the arguments matched, even if the file could not be opened.
        return true;
    }
} // version_l
