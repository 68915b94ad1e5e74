/// <summary>
/// Writes text records to one file at a time, adding a line end to each. open_b must succeed before
/// write_b. close_v releases the file and reports through the shared return_b flag whether the
/// close worked, and a failed open or write closes the file itself.
/// </summary>
public class ii_write_l
{
    // VARIABLES

    int sw = 0;
    private ii_z_l z_n;
    private readonly string UNIX_RECORD_END_S = "\n";
    private readonly string WINDOWS_RECORD_END_S = "\r\n";
    private string record_end_s;
    public string file_s = "";

    System.IO.FileStream FileStream_n = null;
    System.IO.StreamWriter StreamWriter_n = null;

    // CONSTRUCTOR

    public ii_write_l( ii_z_l z_ni )
    {
        z_n = z_ni;
    } // write_l( z_n )



    public bool write_b( string data_si )
    {
        if ( 0 == sw )
        {
            z_n.err_s = "WRITE?_OPEN is not found";
            return false;
        }

        int i1 = 0;
        try
        {
            StreamWriter_n.Write( data_si + record_end_s );
        }
        catch ( System.Exception e_ni )
        {
            // A failed write closes the file, so later write_b calls fail until open_b runs again.
            z_n.err_s = "WRITE?(" + file_s + ") is not right (" + z_n.message_s( e_ni ) + "/" + i1 + ")";
            close_v();
            return false;
        }
        return true;

    } // write(

    // === open_


    public bool open_b( string file_si, string append_si, string encoding_si )
    {
        // encoding_si may be NAME,LETTER, e.g. NAME,U gives encoding NAME and Unix line ends;
        // without a comma, the whole text is the encoding name.
        string[] encodings_sx = z_n.split_sx( encoding_si, ',' );
        string bom_s = "";
        if ( 1 < z_n.count( encodings_sx ) )
        {
            encoding_si = z_n.trim_s( encodings_sx[0] );
            bom_s = z_n.trim_s( z_n.to_upper_s( encodings_sx[1] ) );
        }
        if ( 1 == sw )
        {
            z_n.err_s = "WRITE?_OPEN{" + file_si + "} is not right (Already open)";
            return false;
        }
        // The line end is \n for letter U, or for no letter when os_c is not W; every other case,
        // including other letters, gives \r\n.
        if ( ( z_n.equal_b( bom_s, "" ) && 'W' != z_n.os_c ) || z_n.equal_b( bom_s, "U" ) ) record_end_s = UNIX_RECORD_END_S; else record_end_s = WINDOWS_RECORD_END_S;
        file_s = file_si;
        System.Text.Encoding encoding = z_n.Encoding_n( ( z_n.equal_b( encoding_si, "/" ) ) ? "" : encoding_si );
        // A null encoding from Encoding_n fails the open.
        if ( null == encoding ) return false;
        try
        {
            // ADD appends, OT truncates or creates, and anything else creates and fails if the
            // file exists; others may read the file meanwhile.
            FileStream_n = System.IO.File.Open( file_s, ( z_n.equal_b( append_si, "ADD" ) ) ? System.IO.FileMode.Append : ( ( z_n.equal_b( append_si, "OT" ) ) ? System.IO.FileMode.Create : System.IO.FileMode.CreateNew ), System.IO.FileAccess.Write, System.IO.FileShare.Read );
            // An empty name, or / when os_c is not W, uses the StreamWriter default encoding.
            if ( z_n.equal_b( encoding_si, "" ) || ( z_n.equal_b( encoding_si, "/" ) && 'W' != z_n.os_c ) ) StreamWriter_n = new System.IO.StreamWriter( FileStream_n ); else StreamWriter_n = new System.IO.StreamWriter( FileStream_n, encoding );
        }
        catch ( System.Exception e_ni )
        {
            z_n.err_s = "WRITE?_OPEN{" + file_s + "} is not right (" + z_n.message_s( e_ni ) + ")";
            close_v();
            return false;
        }
        sw = 1;
        return true;

    } // open_()

    // === close_

    public void close_v()
    {
        // return_b turns false only if closing the writer throws; fin in the SQL classes reads it.
        z_n.return_b = true;
        try
        {
            if ( null != StreamWriter_n )
            {
                StreamWriter_n.Close();
                StreamWriter_n = null;
            }
        }
        catch ( System.Exception e_ni ) { z_n.err_s = "WRITE?(" + file_s + ") is not right (" + z_n.message_s( e_ni ) + ")"; z_n.return_b = false; }
        try
        {
            if ( null != FileStream_n )
            {
                FileStream_n.Close();
                FileStream_n = null;
            }
        }
        catch ( System.Exception ) { }
        sw = 0;

    } // close_()

} // write_l
