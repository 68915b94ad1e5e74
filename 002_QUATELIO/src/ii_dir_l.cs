/// <summary>
/// Lists the files or subdirectories of a directory, optionally filtered by a * ? pattern, one
/// entry at a time. open_b reads and sorts the whole list by name, ignoring case. Each next_b then
/// hands out the following entry in dir_file_s, with its modification time in last_write_time_s. A
/// failed open leaves an empty list and an error text in z_n.err_s.
/// </summary>
public class ii_dir_l
{
    // VARIABLES

    private ii_z_l z_n;
    private System.IO.FileSystemInfo[] FileSystemInfo_nx = new System.IO.FileSystemInfo[0];
    private int next_i = 0;
    public string dir_file_s = "";
    public string last_write_time_s = "";

    // CONSTRUCTOR

    public ii_dir_l( ii_z_l z_ni )
    {
        z_n = z_ni;
    } // dir_l( z_n )

    // === open_ (path_si: a directory, or a directory and a name with * ?; kind_ci 'F' files, 'D' directories)

    public bool open_b( string path_si, char kind_ci )
    {
        string dir_s = path_si;
        string name_s = "*";
        FileSystemInfo_nx = new System.IO.FileSystemInfo[0];
        next_i = 0;
        dir_file_s = "";
        last_write_time_s = "";
        try
        {
            // A path that is not an existing directory is split into folder and pattern:
            // data\*.txt gives data and *.txt, and a bare *.txt gives . and *.txt.
            if ( !System.IO.Directory.Exists( path_si ) )
            {
                dir_s = System.IO.Path.GetDirectoryName( path_si );
                name_s = System.IO.Path.GetFileName( path_si );
                if ( z_n.equal_b( dir_s, "" ) ) dir_s = ".";
                if ( z_n.equal_b( name_s, "" ) ) name_s = "*";
            }
            System.IO.DirectoryInfo DirectoryInfo_n = new System.IO.DirectoryInfo( dir_s );
            if ( 'D' == kind_ci ) FileSystemInfo_nx = DirectoryInfo_n.GetDirectories( name_s ); else FileSystemInfo_nx = DirectoryInfo_n.GetFiles( name_s );
            string[] names_sx = new string[FileSystemInfo_nx.Length];
            for ( int i = 0; names_sx.Length > i; i++ ) names_sx[i] = FileSystemInfo_nx[i].Name;
            // Sorting the names reorders the entry array in step, so next_b returns entries in
            // case-insensitive ordinal order.
            System.Array.Sort( names_sx, FileSystemInfo_nx, System.StringComparer.OrdinalIgnoreCase );
        }
        catch ( System.Exception e_ni )
        {
            FileSystemInfo_nx = new System.IO.FileSystemInfo[0];
            z_n.err_s = ( 'D' == kind_ci ? "DIR_DIR{" : "DIR{" ) + path_si + "} is not right (" + z_n.message_s( e_ni ) + ")";
            return false;
        }
        return true;

    } // open_()

    // === next_ (dir_file_s: the name, last_write_time_s: yyyyMMddHHmmssfff)

    public bool next_b()
    {
        // Past the end both fields are cleared, and every further call returns false until open_b
        // is called again.
        if ( FileSystemInfo_nx.Length <= next_i )
        {
            dir_file_s = "";
            last_write_time_s = "";
            return false;
        }
        dir_file_s = FileSystemInfo_nx[next_i].Name;
        last_write_time_s = z_n.date_time_s( FileSystemInfo_nx[next_i].LastWriteTime, 0 );
        next_i++;
        return true;

    } // next_()

} // dir_l
