/// <summary>
/// Serves as the one shared object the program passes around. It holds public state for the
/// database, the session and menu, the character window and its drawing, dates and the script
/// cursor, plus helpers for text, numbers, check codes, dates, files and processes. The constructor
/// fixes the main-program tag and derives computer_s from the machine name; after that, helpers
/// read and write the public fields directly. Most text helpers turn null into "" and clamp bad
/// indexes, and width is counted in display columns (full-width and surrogate pairs 2, combining
/// marks 0), which the cutting and padding helpers build on. Results also travel through shared
/// fields: numeric parsers set return_b and may write err_s, file, process and parsing helpers
/// write err_s on failure, and the script parsers move the cursor in prog_n, so a caller must read
/// these right after the call that set them.
/// </summary>
public class ii_z_l
{
    // VARIABLES (DB state & SQL)

    public readonly int NOT_TRANSACTION = 0;                            // close without touching the transaction
    public readonly int COMMIT = 1;
    public readonly int ROLLBACK = 2;                                   // drivers roll back on anything but COMMIT/NOT_TRANSACTION
    public readonly string TYPE1_NCHAR_S = "J*/N:";                     // type1 letters that take full-width text (ii_keyboard_l.check_key_i)
    public readonly string TYPE2_NCHAR_S = "K";                         // type2 K = half-width kana
    /// <summary>
    /// Type-letter lists, one per column family and type position, each made of single letters
    /// separated by commas; the DECIMAL and INT lists for type1 hold the same letters.
    /// </summary>
    public readonly string CHECK2_TYPE1_CHAR_S = "9,A,B,C,H,I,M,S,U,V,Z,#,!";
    public readonly string CHECK2_TYPE1_NCHAR_S = "J,N,:,/,*";
    public readonly string CHECK2_TYPE1_DECIMAL_S = "+,-";
    public readonly string CHECK2_TYPE1_FLOAT_S = "F";
    public readonly string CHECK2_TYPE1_DATETIME_S = "D,T,E";
    public readonly string CHECK2_TYPE1_INT_S = "+,-";
    public readonly string CHECK2_TYPE2_CHAR_S = "I,L,X,*";
    public readonly string CHECK2_TYPE2_NCHAR_S = "I,L,K,X,*";
    public readonly string CHECK2_TYPE2_DECIMAL_S = "C,Z,E";

    public char db_c = 'M';                                             // db_soft_s "" is MS-SQL (set_db_soft_v)
    public string db_soft_s = "";
    public string db_error_s = "";
    public string db_i_error_s = "";
    public int db_column_cnt = 0;
    public int db_record_cnt = 0;
    public int db_affected_cnt = 0;
    public int db_cancel = -1;
    public int sql_limit = 0;
    public int sql_count_123 = 0;
    public int sw_return_sql = 0;
    public int timeout_connect = 30;
    public int timeout_sql = 600;
    public string server_name_s = "";                                   // upper-case machine name (constructor)
    public string instance_s = "";
    public string inp_out_s = "OUT";
    public string setup_s = "";
    public string sql_s = "";
    public string sql_old_s = "";
    public string sql_program_s = "";
    public string password_s = "";
    public string password_real_s = "";
    public string password_test_s = "";
    public string password_link_s = "";
    public string password64_check_s = "";

    // VARIABLES (program / session)

    public readonly int SW_OFF = 0;
    /// <summary>
    /// SW_ON and SW_ERROR share the value 1, so a switch read as 1 cannot be told apart from an
    /// error by its value alone.
    /// </summary>
    public readonly int SW_ON = 1;
    public readonly int SW_ERROR = 1;                                   // SET{} hands it on as IF result 1 (false), 9 stops
    public readonly int SW_ABORT = 9;                                   // ii_z_mt_l.window_begin_b sets sw_err = 9

    public readonly string main_program_s = "";                         // "MENU" / "TIME" (constructor)
    public readonly string computer_s = "";                             // machine name for SQL values and work-table names (constructor)
    /// <summary>
    /// Joined as VERSION1 "." VERSION2 when the object is built; readonly, so it stays fixed for
    /// the object's life.
    /// </summary>
    public readonly string version_s = ii_version_l.VERSION1 + "." + ii_version_l.VERSION2;

    /// <summary>
    /// Last error text: helpers in this class overwrite it on failure and command() clears it on
    /// entry, so it holds only the most recent message.
    /// </summary>
    public string err_s = "";
    public string err2_s = "";
    public string err3_s = "";
    /// <summary>
    /// Success flag of the last numeric parse (to_int, to_decimal_d, to_double_o); compare() reads
    /// it straight after each parse, because the next parse overwrites it.
    /// </summary>
    public bool return_b = false;
    public string job_s = "ZZZZ000000";                                 // ii_z_mt_l menu0_s..menu3_s
    public string job_name_s = "";
    public string test_s = "REAL";
    public string real_test_s = "REAL";
    public string lang_s = "JA";
    public string lang_system_s = "";
    public string system_s = "";
    public string system_name_s = "";
    public string person_s = "";
    public string person_name_s = "";
    public string person_security_s = "";
    public string person_permission_s = "";
    public string menu_permission_s = "ZZZZ";
    public string menu_security_s = "";
    public string menu_kind_s = "";
    public string part_s = "";
    public string title_s = "";
    public char head_c = 'N';
    public string x_s = "";
    public string set_s = "";
    public string trim_trim_s = "";
    public string page_sw_s = "";
    public string cgi_info_s = "";
    public string cgi_info_begin_s = "";
    public string cgi_info_job_s = "";
    public string cgi_info_end_s = "";
    public string receive_s = "";
    public string receive_sw_s = "";
    public string receive_lang_s = "";
    public string receive_system_s = "";
    public string receive_job_s = "";
    public string receive_person_s = "";
    public string receive_computer_name_s = "";
    public int sw_program = 0;
    public int sw_setup = 0;
    public int sw_cgi = 0;
    public int sw_exe = 0;
    public int split_count = 0;
    public int program_a_max = 0;
    public System.Collections.ArrayList common_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList fix_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList sw_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList security_a = new System.Collections.ArrayList();
    /// <summary>
    /// lang_find_s relies on lang_a and lang_name_a staying index-aligned: the name at position i
    /// in lang_name_a selects the text at position i in lang_a.
    /// </summary>
    public System.Collections.ArrayList lang_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList lang_name_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList program_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList program_name_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList copy_etc_name_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList copy_etc_start_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList copy_etc_end_a = new System.Collections.ArrayList();

    // VARIABLES (UI / graphics)

    public readonly int X_MAX = 80;                                     // columns of the character window
    public readonly int Y_MAX = 24;                                     // lines of the character window
    public readonly int X_WIDTH = 10;                                   // cell width: Courier New 12pt
    public readonly int Y_HIGH = 20;                                    // cell height
    public readonly int N_COLOR = 192;                                  // background grey, between LIGHTGRAY 224 and DARKGRAY 128
    public readonly int BACKCOLOR = 2;                                  // indexes into Brush_nx (ii_z_mt_l)
    public readonly int DARKGRAY = 3;
    public readonly int BLACK = 4;
    public readonly int FOCUS_START = -2;                               // ii_z_mt_l.sw_focus starts at -2
    public readonly int FOCUS_OFF = -1;
    public readonly int FOCUS_OFF_TO_ON = 0;
    public readonly int FOCUS_ON_TO_ON = 1;

    public string font_org_s = "Courier New";                           // LANG file FONT= overrides it
    public string font_s = "";
    /// <summary>
    /// While this is null, x_font_size measures with a new font built from font_org_s at 12 points.
    /// </summary>
    public System.Drawing.Font Font_n = null;
    /// <summary>
    /// While this is null, x_font_size measures on a throwaway 1x1 bitmap instead.
    /// </summary>
    public System.Drawing.Graphics Graphics_n = null;
    public System.Drawing.Brush[] Brush_nx = null;                      // made by ii_z_mt_l
    public int sw_mouse = 0;
    public bool sw_click_b = false;
    public int timer = 0;
    public int x_now = 0;
    public int y_now = 0;
    public int scroll_x_now = 0;
    public int scroll_y_now = 0;
    public int x_font2 = 0;
    public char input_c = ' ';

    // CONSTRUCTOR

    public ii_z_l( string main_program_si )
    {
        // A null tag becomes "", so main_program_s is never null; as a readonly field it can only
        // be set here.
        main_program_s = ( null == main_program_si ) ? "" : main_program_si;
        // Invariant upper-casing makes the result independent of the machine's current culture.
        server_name_s = to_upper_s( machine_name_s() );
        string s = "";
        // Copies at most 15 characters, turning each char that is neither a letter nor a digit
        // into '_'; for example a machine named "pc-01.lan" is first upper-cased to "PC-01.LAN"
        // and then becomes "PC_01_LAN".
        for ( int i = 0; length( server_name_s ) > i && 15 > length( s ); i++ )
        {
            char c = get_c( server_name_s, i );
            s += ( char.IsLetterOrDigit( c ) ) ? c : '_';             // _COMPUTER: '-' -> '_'
        }
        // computer_s is readonly, so this is its only assignment.
        computer_s = s;
    } // z_l( main_program )

    // === lang_find_

    public string lang_find_s( string key_si )
    {
        // Finds the first exact, case-sensitive match of the key in lang_name_a and returns lang_a
        // at the same index; a missing key, an index past the end of lang_a, or a null entry gives
        // "". A non-string entry in lang_a would throw on the cast.
        int i = index( lang_name_a, key_si, 0 );
        if ( 0 > i || count( lang_a ) <= i ) return "";
        string s = (string)get_n( lang_a, i );
        return ( null == s ) ? "" : s;
    }

    // === Brush_n

    public System.Drawing.Brush Brush_n( char color_ci )
    {
        int i;
        // The letter is upper-cased first, so 'r' and 'R' both pick slot 6; any letter not listed,
        // 'N' included, picks BACKCOLOR slot 2.
        switch ( to_upper_c( color_ci ) )
        {
            case 'W': i = 0; break;                                     // WHITE
            case 'L': i = 1; break;                                     // LIGHTGRAY
            case 'D': i = DARKGRAY; break;
            case 'K': i = BLACK; break;
            case 'Y': i = 5; break;                                     // YELOW
            case 'R': i = 6; break;                                     // RED
            case 'G': i = 7; break;                                     // GREEN
            case 'B': i = 8; break;                                     // BLUE
            case 'O': i = 9; break;                                     // orange
            case 'P': i = 10; break;                                    // purple
            default: i = BACKCOLOR; break;                              // 'N' normal
        }
        // The prepared brush is returned when Brush_nx has a non-null entry at that slot;
        // otherwise a new SolidBrush is built from the table below on every call, rather than the
        // shared cached one.
        if ( null != Brush_nx && Brush_nx.Length > i && null != Brush_nx[i] ) return Brush_nx[i];
        // The fallback colours are listed in slot order, so their positions must match the numbers
        // chosen in the switch above; slot 2 takes the N_COLOR grey.
        System.Drawing.Color[] Color_nx = {
            System.Drawing.Color.FromArgb( 255, 255, 255 ), System.Drawing.Color.FromArgb( 224, 224, 224 ),
            System.Drawing.Color.FromArgb( N_COLOR, N_COLOR, N_COLOR ), System.Drawing.Color.FromArgb( 128, 128, 128 ),
            System.Drawing.Color.FromArgb( 0, 0, 0 ), System.Drawing.Color.FromArgb( 255, 255, 128 ),
            System.Drawing.Color.FromArgb( 255, 128, 192 ), System.Drawing.Color.FromArgb( 128, 255, 128 ),
            System.Drawing.Color.FromArgb( 128, 192, 255 ), System.Drawing.Color.FromArgb( 255, 191, 127 ),
            System.Drawing.Color.FromArgb( 192, 128, 255 ) };
        return new System.Drawing.SolidBrush( Color_nx[i] );
    }

    // === font_

    public System.Drawing.Font font_n( string family_si, int size_ii )
    {
        // A size below 1, including 0 and negatives, is raised to 1 point so the Font constructor
        // always gets a positive size.
        float size_f = ( 1 > size_ii ) ? 1f : size_ii;
        try
        {
            // A null or empty family falls back to font_org_s, because equal_b treats null as "".
            return new System.Drawing.Font( equal_b( family_si, "" ) ? font_org_s : family_si, size_f );
        }
        catch ( System.Exception )
        {
            // When the Font constructor throws, a generic monospace font of the same size is
            // returned instead, so a caller always gets a font.
            return new System.Drawing.Font( System.Drawing.FontFamily.GenericMonospace, size_f );
        }
    }

    public int x_font_size( string s_si )
    {
        // Measures the pixel width of the text; empty or null text returns 0 before any graphics
        // object is made.
        if ( equal_b( s_si, "" ) ) return 0;
        // Uses the cached Font_n when it is set; otherwise a new font from font_org_s at 12
        // points.
        System.Drawing.Font Font_w = ( null != Font_n ) ? Font_n : font_n( font_org_s, 12 );
        System.Drawing.Bitmap Bitmap_w = null;
        System.Drawing.Graphics Graphics_w = Graphics_n;
        try
        {
            // With no shared Graphics_n, a 1x1 bitmap supplies a Graphics to measure on; the
            // finally block disposes both only in that case, leaving Graphics_n to whoever owns
            // it.
            if ( null == Graphics_w )
            {
                Bitmap_w = new System.Drawing.Bitmap( 1, 1 );
                Graphics_w = System.Drawing.Graphics.FromImage( Bitmap_w );
            }
            // On Windows, TextRenderer measures with no padding and no '&' prefix handling, inside
            // an unbounded box so the text never wraps.
            if ( 'W' == os_c ) return System.Windows.Forms.TextRenderer.MeasureText( Graphics_w, s_si, Font_w, new System.Drawing.Size( int.MaxValue, int.MaxValue ), System.Windows.Forms.TextFormatFlags.NoPrefix | System.Windows.Forms.TextFormatFlags.NoPadding ).Width;
            // Elsewhere a clone of the typographic format is used so the shared GenericTypographic
            // instance stays unchanged when the trailing-space flag is added; with that flag,
            // spaces at the end count toward the width.
            System.Drawing.StringFormat StringFormat_w = (System.Drawing.StringFormat)System.Drawing.StringFormat.GenericTypographic.Clone();
            StringFormat_w.FormatFlags |= System.Drawing.StringFormatFlags.MeasureTrailingSpaces;
            return (int)System.Math.Round( Graphics_w.MeasureString( s_si, Font_w, System.Drawing.PointF.Empty, StringFormat_w ).Width );
        }
        catch ( System.Exception )
        {
            // If measuring throws, the width is estimated as X_WIDTH pixels per display column;
            // "ab全" has 1 + 1 + 2 = 4 columns and gives 40.
            return X_WIDTH * form_length( s_si );
        }
        finally
        {
            if ( null != Bitmap_w )
            {
                if ( null != Graphics_w ) Graphics_w.Dispose();
                Bitmap_w.Dispose();
            }
        }
    }

    // === fill_rect_

    public void fill_rect_v( System.Drawing.Graphics Graphics_ni, System.Drawing.Brush Brush_ni, float x_fi, float y_fi, float width_fi, float height_fi )
    {
        // Returns without drawing for a null graphics or brush and for a zero or negative width or
        // height; drawing exceptions are caught and ignored, so a failed fill draws nothing.
        if ( null == Graphics_ni || null == Brush_ni || 0f >= width_fi || 0f >= height_fi ) return;
        try
        {
            Graphics_ni.FillRectangle( Brush_ni, x_fi, y_fi, width_fi, height_fi );
        }
        catch ( System.Exception )
        {
        }
    }

    // VARIABLES (kind_code の文字種)

    public readonly int UNION = 0;         // 合成文字 (幅 0)
    public readonly int HALF = 1;          // 半角 (幅 1)
    public readonly int FULL = 2;          // 全角 (幅 2)
    public readonly int KANA = 3;          // 半角カナ (幅 1)
    public readonly int SURROGATE = 4;     // サロゲート (上位・下位とも, ペアで幅 2)

    // === 文字列 / 文字

    // === equal_b (先頭が後続のいずれかと等しい, null は "")
    public bool equal_b( string s_si, params string[] a_sxi )
    {
        // Compares ordinally and case-sensitively with null on either side read as "", so
        // equal_b(null, "") is true; with no candidates the result is false.
        if ( null == s_si ) s_si = "";
        foreach ( string t_s in a_sxi ) if ( string.Equals( s_si, ( null == t_s ) ? "" : t_s, System.StringComparison.Ordinal ) ) return true;
        return false;
    }

    /// <summary>
    /// Like the char and int overloads, true on the first candidate equal to the first argument and
    /// false for an empty candidate list.
    /// </summary>
    public bool equal_b( char c_ci, params char[] a_cxi )
    {
        foreach ( char c in a_cxi ) if ( c_ci == c ) return true;
        return false;
    }

    public bool equal_b( int i_ii, params int[] a_ixi )
    {
        foreach ( int i in a_ixi ) if ( i_ii == i ) return true;
        return false;
    }

    // === equal_left_b (先頭の空白を飛ばし, 大文字小文字を区別せずに左一致)
    public bool equal_left_b( string head_si, string s_si )
    {
        // Only s_si loses its leading chars at or below ' ' (spaces and control characters); both
        // sides are then upper-cased invariantly, so head "sel" matches "  Select *" because
        // "SELECT *" starts with "SEL".
        int i = 0;
        while ( i < length( s_si ) && ' ' >= s_si[i] ) i++;
        return starts_with_b( to_upper_s( substring_s( s_si, i ) ), to_upper_s( head_si ) );
    }

    // === get_c (範囲外は '\0')
    public char get_c( string s_si, int i_ii )
    {
        if ( null == s_si || 0 > i_ii || s_si.Length <= i_ii ) return '\0';
        return s_si[i_ii];
    }

    // === length (UTF-16 単位)
    public int length( string s_si )
    {
        return ( null == s_si ) ? 0 : s_si.Length;
    }

    public int length( byte[] b_yxi )
    {
        return ( null == b_yxi ) ? 0 : b_yxi.Length;
    }

    // === unicode_length (文字数: サロゲートペアは 1)
    public int unicode_length( string s_si )
    {
        // Counts every UTF-16 unit except a low surrogate that directly follows a high surrogate,
        // so a valid pair counts once while an unpaired surrogate still counts as one character.
        int n = 0;
        for ( int i = 0; i < length( s_si ); i++ ) if ( !( char.IsLowSurrogate( s_si[i] ) && 0 < i && char.IsHighSurrogate( s_si[i - 1] ) ) ) n++;
        return n;
    }

    // === substring_s (範囲外は切り詰め, 例外なし)
    public string substring_s( string s_si, int start_ii )
    {
        // The whole length is passed as the count and the three-argument form clips it to whatever
        // remains after start_ii.
        return substring_s( s_si, start_ii, length( s_si ) );
    }

    public string substring_s( string s_si, int start_ii, int length_ii )
    {
        // A negative start is treated as 0; a start at or past the end, or a count of 0 or less,
        // gives "". For ("abcde", 3, 10) the count is clipped to 2 and the result is "de".
        if ( 0 > start_ii ) start_ii = 0;
        if ( length( s_si ) <= start_ii || 0 >= length_ii ) return "";
        if ( s_si.Length - start_ii < length_ii ) length_ii = s_si.Length - start_ii;
        return s_si.Substring( start_ii, length_ii );
    }

    // === trim_s / trim_end_s (' ' 以下の文字を空白とみなす)
    public string trim_s( string s_si )
    {
        // Tabs, CR, LF and other control characters are at or below ' ' and are trimmed with
        // spaces; the full-width space U+3000 is above ' ' and is kept. Null gives "".
        int i = 0, j = length( s_si );
        while ( i < j && ' ' >= s_si[i] ) i++;
        while ( j > i && ' ' >= s_si[j - 1] ) j--;
        return substring_s( s_si, i, j - i );
    }

    public string trim_end_s( string s_si )
    {
        int j = length( s_si );
        while ( 0 < j && ' ' >= s_si[j - 1] ) j--;
        return substring_s( s_si, 0, j );
    }

    // === starts_with_b / ends_with_b
    public bool starts_with_b( string s_si, string head_si )
    {
        // Ordinal comparison with null read as "", so an empty or null head or tail always
        // matches, and here and in ends_with_b case matters.
        return ( null == s_si ? "" : s_si ).StartsWith( null == head_si ? "" : head_si, System.StringComparison.Ordinal );
    }

    public bool ends_with_b( string s_si, string tail_si )
    {
        return ( null == s_si ? "" : s_si ).EndsWith( null == tail_si ? "" : tail_si, System.StringComparison.Ordinal );
    }

    // === to_upper_s / to_lower_s / to_upper_c
    public string to_upper_s( string s_si )
    {
        // Invariant upper- and lower-casing gives the same result whatever the machine's culture;
        // for example 'i' always becomes 'I'.
        return ( null == s_si ) ? "" : s_si.ToUpperInvariant();
    }

    public string to_lower_s( string s_si )
    {
        return ( null == s_si ) ? "" : s_si.ToLowerInvariant();
    }

    public char to_upper_c( char c_ci )
    {
        return char.ToUpperInvariant( c_ci );
    }

    // === index (-1: 見つからない)
    public int index( string s_si, char c_ci )
    {
        // Like the other index overloads, a null string or list gives -1 instead of throwing.
        return ( null == s_si ) ? -1 : s_si.IndexOf( c_ci );
    }

    public int index( string s_si, char c_ci, int start_ii )
    {
        // A negative start is raised to 0 and a start at or past the end gives -1, so IndexOf
        // never receives an out-of-range start.
        if ( 0 > start_ii ) start_ii = 0;
        return ( length( s_si ) <= start_ii ) ? -1 : s_si.IndexOf( c_ci, start_ii );
    }

    public int index( string s_si, string t_si )
    {
        // Ordinal search; an empty t_si is found at 0 in any non-null string.
        return ( null == s_si || null == t_si ) ? -1 : s_si.IndexOf( t_si, System.StringComparison.Ordinal );
    }

    public int index( string[] a_sxi, string s_si )
    {
        // Linear search with equal_b, so a null array entry matches a null or empty key.
        for ( int i = 0; null != a_sxi && i < a_sxi.Length; i++ ) if ( equal_b( a_sxi[i], s_si ) ) return i;
        return -1;
    }

    public int index( System.Collections.ArrayList a_ai, object o_oi )
    {
        // ArrayList.IndexOf matches with Equals, so a string key finds only an equal string, not
        // one that differs in case.
        return ( null == a_ai ) ? -1 : a_ai.IndexOf( o_oi );
    }

    public int index( System.Collections.ArrayList a_ai, string s_si, int start_ii )
    {
        if ( 0 > start_ii ) start_ii = 0;
        return ( null == a_ai || a_ai.Count <= start_ii ) ? -1 : a_ai.IndexOf( s_si, start_ii );
    }

    // === index_any
    public int index_any( string s_si, char[] c_cxi )
    {
        return index_any( s_si, c_cxi, 0 );
    }

    public int index_any( string s_si, char[] c_cxi, int start_ii )
    {
        if ( 0 > start_ii ) start_ii = 0;
        return ( length( s_si ) <= start_ii || null == c_cxi ) ? -1 : s_si.IndexOfAny( c_cxi, start_ii );
    }

    // === last_index (3 引数: start から後ろへ)
    public int last_index( string s_si, char c_ci )
    {
        return ( null == s_si ) ? -1 : s_si.LastIndexOf( c_ci );
    }

    public int last_index( string s_si, char c_ci, int start_ii )
    {
        // Searches backward from start_ii, pulling a start past the end back to the last char:
        // ("a.b.c", '.', 99) searches from 4 and returns 3.
        if ( 0 > start_ii || 0 == length( s_si ) ) return -1;
        if ( s_si.Length <= start_ii ) start_ii = s_si.Length - 1;
        return s_si.LastIndexOf( c_ci, start_ii );
    }

    public int last_index( string s_si, string t_si )
    {
        return ( null == s_si || null == t_si ) ? -1 : s_si.LastIndexOf( t_si, System.StringComparison.Ordinal );
    }

    // === find_char_b (c が set の中にある)
    public bool find_char_b( char c_ci, string set_si )
    {
        // A null or empty set gives false.
        return -1 != index( set_si, c_ci );
    }

    // === replace_s (全置換)
    public string replace_s( string s_si, string from_si, string to_si )
    {
        // Null source gives ""; a null or empty search string returns the source unchanged, since
        // String.Replace rejects an empty old value; a null replacement deletes every match.
        if ( null == s_si ) return "";
        if ( null == from_si || 0 == from_si.Length ) return s_si;
        return s_si.Replace( from_si, null == to_si ? "" : to_si );
    }

    public string replace_s( string s_si, char from_ci, char to_ci )
    {
        return ( null == s_si ) ? "" : s_si.Replace( from_ci, to_ci );
    }

    // === dot_string_s (最後の '.' より後: 別名・表名を除いた項目名)
    public string dot_string_s( string name_si )
    {
        // With no '.', last_index gives -1 and the whole trimmed name comes back; "t.col " gives
        // "col" and "a.b.c" gives "c".
        return trim_s( substring_s( name_si, last_index( name_si, '.' ) + 1 ) );
    }

    // === new_line_s
    public string new_line_s()
    {
        return System.Environment.NewLine;
    }

    // === message_s
    public string message_s( System.Exception e_ni )
    {
        return ( null == e_ni ) ? "" : e_ni.Message;
    }

    // === pad_start_s / pad_end_s (切り詰めない)
    public string pad_start_s( string s_si, int n_ii )
    {
        return pad_start_s( s_si, n_ii, ' ' );
    }

    public string pad_start_s( string s_si, int n_ii, char fill_ci )
    {
        if ( null == s_si ) s_si = "";
        // A string already at or past n_ii comes back unchanged, so nothing is ever cut and a
        // negative n_ii also returns the input; n_ii counts UTF-16 units, not display columns.
        return ( s_si.Length >= n_ii ) ? s_si : s_si.PadLeft( n_ii, fill_ci );
    }

    public string pad_end_s( string s_si, int n_ii )
    {
        return pad_end_s( s_si, n_ii, ' ' );
    }

    public string pad_end_s( string s_si, int n_ii, char fill_ci )
    {
        if ( null == s_si ) s_si = "";
        return ( s_si.Length >= n_ii ) ? s_si : s_si.PadRight( n_ii, fill_ci );
    }

    // === is_digit_b / is_letter_b / is_lower_b / is_surrogate_b
    public bool is_digit_b( char c_ci )
    {
        // Only ASCII '0' to '9'; full-width and other-script digits that char.IsDigit accepts give
        // false here.
        return '0' <= c_ci && '9' >= c_ci;
    }

    public bool is_letter_b( char c_ci )
    {
        return char.IsLetter( c_ci );
    }

    public bool is_lower_b( char c_ci )
    {
        return char.IsLower( c_ci );
    }

    public bool is_surrogate_b( char c_ci )
    {
        return char.IsSurrogate( c_ci );
    }

    // === to_char_array / to_utf8_s / to_utf8_yx
    public char[] to_char_array( string s_si )
    {
        return ( null == s_si ) ? new char[0] : s_si.ToCharArray();
    }

    public string to_utf8_s( byte[] b_yxi, int offset_ii, int count_ii )
    {
        // Null bytes or a count of 0 or less give ""; otherwise offset and count go straight to
        // the decoder, which throws when they fall outside the array.
        if ( null == b_yxi || 0 >= count_ii ) return "";
        return System.Text.Encoding.UTF8.GetString( b_yxi, offset_ii, count_ii );
    }

    public byte[] to_utf8_yx( string s_si )
    {
        return System.Text.Encoding.UTF8.GetBytes( null == s_si ? "" : s_si );
    }

    // === kind_code (文字種: UNION, HALF, FULL, KANA, SURROGATE)
    // 全角 = 東アジアの全角文字と, 日本語フォントで全角になる JIS X 0208 の記号・ギリシャ・キリル
    public int kind_code( char c_ci )
    {
        // Both halves of a surrogate pair return SURROGATE; string walkers such as
        // form_length(string, int) skip the low half so a pair is counted once.
        if ( char.IsSurrogate( c_ci ) ) return SURROGATE;
        System.Globalization.UnicodeCategory category_n = char.GetUnicodeCategory( c_ci );
        // Combining marks and zero-width format characters take no column, but the soft hyphen
        // U+00AD is kept out of UNION and falls through to the HALF rule below.
        if ( System.Globalization.UnicodeCategory.NonSpacingMark == category_n
            || System.Globalization.UnicodeCategory.EnclosingMark == category_n
            || ( System.Globalization.UnicodeCategory.Format == category_n && '\u00AD' != c_ci ) ) return UNION;
        // Half-width katakana U+FF61 to U+FF9F returns KANA, which form_length counts as one
        // column.
        if ( 0xFF61 <= c_ci && 0xFF9F >= c_ci ) return KANA;
        // Below U+0370 every char is HALF except the eight code points listed in the string, which
        // are FULL; for example 'A' and 'é' (U+00E9) both give HALF.
        if ( 0x0370 > c_ci ) return ( -1 == "\u00A7\u00A8\u00B0\u00B1\u00B4\u00B6\u00D7\u00F7".IndexOf( c_ci ) ) ? HALF : FULL;
        // Higher code points are FULL only inside these ranges, e.g. 'あ' (U+3042) lies in U+2E80
        // to U+A4CF; anything outside them, such as Thai or Arabic letters, falls to HALF.
        if ( ( 0x0391 <= c_ci && 0x03C9 >= c_ci ) || ( 0x0401 <= c_ci && 0x0451 >= c_ci )
            || ( 0x1100 <= c_ci && 0x115F >= c_ci ) || ( 0x2010 <= c_ci && 0x2027 >= c_ci )
            || ( 0x2030 <= c_ci && 0x203B >= c_ci ) || ( 0x2100 <= c_ci && 0x27BF >= c_ci )
            || ( 0x2E80 <= c_ci && 0xA4CF >= c_ci ) || ( 0xAC00 <= c_ci && 0xD7A3 >= c_ci )
            || ( 0xF900 <= c_ci && 0xFAFF >= c_ci ) || ( 0xFE10 <= c_ci && 0xFE19 >= c_ci )
            || ( 0xFE30 <= c_ci && 0xFE6F >= c_ci ) || ( 0xFF01 <= c_ci && 0xFF60 >= c_ci )
            || ( 0xFFE0 <= c_ci && 0xFFE6 >= c_ci ) ) return FULL;
        return HALF;
    }

    // === form_length (表示幅: 半角 1, 全角 2, 合成 0, サロゲートペア 2)
    public int form_length( char c_ci )
    {
        // KANA counts 1 column like HALF, and a lone surrogate half counts 2 just as a pair's high
        // half does.
        int kind_i = kind_code( c_ci );
        if ( UNION == kind_i ) return 0;
        return ( FULL == kind_i || SURROGATE == kind_i ) ? 2 : 1;
    }

    public int form_length( string s_si )
    {
        return form_length( s_si, length( s_si ) );
    }

    // 先頭 n_ii 単位 (UTF-16) の幅
    public int form_length( string s_si, int n_ii )
    {
        // n_ii limits the UTF-16 units scanned, not the columns; the low half of a pair adds
        // nothing, so "a😀" is 1 + 2 = 3 columns, and a limit that ends between the halves still
        // counts the high half as 2.
        int w = 0;
        for ( int i = 0; i < n_ii && i < length( s_si ); i++ )
        {
            if ( char.IsLowSurrogate( s_si[i] ) && 0 < i && char.IsHighSurrogate( s_si[i - 1] ) ) continue;
            w += form_length( s_si[i] );
        }
        return w;
    }

    // pos_ni.i の文字 c_ci の幅: ペアは上位で 2, 下位で 0 (pos_ni.i は動かさない)
    public int form_length( ii_zz_l pos_ni, char c_ci )
    {
        return char.IsLowSurrogate( c_ci ) ? 0 : form_length( c_ci );
    }

    // === draw_string_len (pos_ii から 1 文字分の単位数: ペア 2, 後続の合成文字を含む)
    public int draw_string_len( string s_si, int pos_ii )
    {
        // Takes a valid surrogate pair as 2 units and any other char as 1, then absorbs every
        // following UNION char; "e" + U+0301 + "x" from 0 returns 2. A position at or past the end
        // still returns 1.
        int i = pos_ii;
        if ( char.IsHighSurrogate( get_c( s_si, i ) ) && char.IsLowSurrogate( get_c( s_si, i + 1 ) ) ) i += 2;
        else i++;
        while ( i < length( s_si ) && UNION == kind_code( s_si[i] ) ) i++;
        return i - pos_ii;
    }

    // === set_form_length_s (幅 width_ii 以内に切り詰め, 文字を分割しない, 埋めない)
    public string set_form_length_s( string s_si, int width_ii )
    {
        // Walks whole display units and stops before the first unit that would push the running
        // width past width_ii; "ab全c" at width 3 keeps "ab", since adding the full-width char
        // would make 4. A negative width gives "".
        int i = 0, n, w = 0, w_i;
        for ( ; i < length( s_si ); i += n, w += w_i )
        {
            n = draw_string_len( s_si, i );
            w_i = form_length( substring_s( s_si, i, n ) );
            if ( width_ii < w + w_i ) break;
        }
        return substring_s( s_si, 0, i );
    }

    // === fix_form_length_s (幅 width_ii ちょうど: 切り詰めて空白で埋める)
    public string fix_form_length_s( string s_si, int width_ii )
    {
        // For width_ii of 0 or more the result is always exactly width_ii columns, because the pad
        // fills whatever the cut left; "全" at width 1 is cut to "" and padded to " ". A negative
        // width gives the cut text with no pad.
        string s = set_form_length_s( s_si, width_ii );
        return s + new string( ' ', System.Math.Max( 0, width_ii - form_length( s ) ) );
    }

    // === form_position (表示桁 column_ii を含む文字の位置 UTF-16)
    public int form_position( string s_si, int column_ii )
    {
        // Returns the start index of the unit that covers 0-based column_ii, or the string length
        // when the column lies past the end; for "a全b", columns 1 and 2 both give 1 and column 3
        // gives 2. A negative column gives 0.
        int i = 0, n, w = 0;
        for ( ; i < length( s_si ); i += n )
        {
            n = draw_string_len( s_si, i );
            w += form_length( substring_s( s_si, i, n ) );
            if ( column_ii < w ) break;
        }
        return i;
    }

    // === form_position_code (column_ii がその文字の何桁目か: 先頭 0, 全角の 2 桁目 1)
    public int form_position_code( string s_si, int column_ii )
    {
        // For "a全b", column 2 is the second half of '全', which starts at column 1, so the result
        // is 1; a unit's first column and columns past the end give 0.
        int i = 0, n, w = 0, w_i;
        for ( ; i < length( s_si ); i += n, w += w_i )
        {
            n = draw_string_len( s_si, i );
            w_i = form_length( substring_s( s_si, i, n ) );
            if ( column_ii < w + w_i ) return ( column_ii < w ) ? 0 : column_ii - w;
        }
        return 0;
    }

    // === set_unicode_s (NAME[start;len]: start は 1 から, len -1 は最後まで)
    // mode_ii 1: 文字数 (ペアは 1 文字), 0 ([start;;len]): 表示幅 (文字は分割しない)
    public string set_unicode_s( string s_si, int start_ii, int length_ii, int mode_ii )
    {
        // Runs one walk twice: pass 0 moves i to the unit that covers position start_ii, then pass
        // 1 restarts the count there and stops before the unit that would exceed length_ii, so the
        // result never splits a pair or a char from its combining marks.
        int i = 0, i1, n = 0, w = 0, w_i = 0;
        for ( int sw = 0; 2 > sw; sw++ )
        {
            for ( i1 = i, w = 0; i < length( s_si ); i += n, w += w_i )
            {
                // Mode 0 counts display columns over whole units; any other mode counts a
                // surrogate pair as one character and every other UTF-16 unit as one, so combining
                // marks count separately there.
                n = ( 0 == mode_ii ) ? draw_string_len( s_si, i ) : ( ( char.IsHighSurrogate( s_si[i] ) && char.IsLowSurrogate( get_c( s_si, i + 1 ) ) ) ? 2 : 1 );
                w_i = ( 0 == mode_ii ) ? form_length( substring_s( s_si, i, n ) ) : 1;
                // Example, mode 1 on "abcdef" with start 2 and length 3: pass 0 stops at index 1,
                // pass 1 stops at index 4, giving "bcd". A start of 0 or less begins at index 0.
                if ( 0 == sw && start_ii - 1 < w + w_i ) break;
                // A negative length_ii never stops pass 1, so the rest of the string from the
                // start position is returned.
                if ( 1 == sw && 0 <= length_ii && length_ii < w + w_i ) break;
            }
            if ( 1 == sw ) return substring_s( s_si, i1, i - i1 );
        }
        return "";
    }

    // === set_display_s (type2 '*' はパスワード: 表示幅を保って '*')
    public string set_display_s( char type2_ci, string s_si )
    {
        // Non-password text passes through with null as ""; a password becomes one '*' per display
        // column, so "全a" shows "***".
        if ( '*' != type2_ci ) return ( null == s_si ) ? "" : s_si;
        return new string( '*', form_length( s_si ) );
    }

    // === full_size_s (半角を全角に: 英数記号, 空白, 半角カナ (濁点・半濁点は結合))
    public string full_size_s( string s_si )
    {
        // Indexed by code minus 0xFF61, so the order must follow the half-width katakana block
        // exactly: 63 entries covering 0xFF61 to 0xFF9F.
        string kana_s = "。「」、・ヲァィゥェォャュョッーアイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワン゛゜";
        System.Text.StringBuilder s_n = new System.Text.StringBuilder();
        for ( int i = 0; i < length( s_si ); i++ )
        {
            char c = s_si[i];
            // Space becomes U+3000, and printable ASCII from '!' to '~' shifts by 0xFEE0 into the
            // full-width forms, e.g. 'A' (0x41) becomes 'Ａ' (0xFF21). Other chars are copied
            // unchanged.
            if ( ' ' == c ) c = '\u3000';
            else if ( '!' <= c && '~' >= c ) c = (char)( c + 0xFEE0 );
            else if ( 0xFF61 <= c && 0xFF9F >= c )
            {
                c = kana_s[c - 0xFF61];
                // A following sound mark U+FF9E or semi-sound mark U+FF9F is merged and skipped: ウ
                // becomes ヴ, the listed kana move to the next code point (カ to ガ), and the ハ row
                // moves two (ハ to パ). Any other kana keeps the mark, which the next pass turns
                // into its own full-width char.
                char next_c = get_c( s_si, i + 1 );
                if ( '\uFF9E' == next_c && 'ウ' == c ) { c = 'ヴ'; i++; }
                else if ( '\uFF9E' == next_c && -1 != index( "カキクケコサシスセソタチツテトハヒフヘホ", c ) ) { c++; i++; }
                else if ( '\uFF9F' == next_c && -1 != index( "ハヒフヘホ", c ) ) { c = (char)( c + 2 ); i++; }
            }
            s_n.Append( c );
        }
        return s_n.ToString();
    }

    // === arg_set_s / arg_get_s (コマンドラインの 1 語にする: 英数と -_.,:/@ 以外は %XX (UTF-8))
    public string arg_set_s( string s_si )
    {
        // Works on the UTF-8 bytes, so a space becomes %20 and each byte of a non-ASCII char gets
        // its own escape; 'あ' yields three escapes.
        System.Text.StringBuilder s_n = new System.Text.StringBuilder();
        foreach ( byte b in to_utf8_yx( s_si ) )
        {
            // Bytes 0x80 and above cast to chars outside every allowed range, so they are always
            // escaped.
            char c = (char)b;
            if ( ( 'A' <= c && 'Z' >= c ) || ( 'a' <= c && 'z' >= c ) || is_digit_b( c ) || find_char_b( c, "-_.,:/@" ) ) s_n.Append( c );
            else s_n.Append( "%" + b.ToString( "X2" ) );
        }
        return s_n.ToString();
    }

    public string arg_get_s( string s_si )
    {
        // Collects bytes first so that consecutive %XX escapes rebuild multi-byte UTF-8 characters
        // before a single decode at the end; other chars are re-encoded to UTF-8 and kept.
        System.Collections.Generic.List<byte> b_n = new System.Collections.Generic.List<byte>();
        for ( int i = 0; i < length( s_si ); i++ )
        {
            // A '%' not followed by two hex digits is kept as it is, so "50%" stays "50%"; hex
            // digits may be upper or lower case.
            if ( '%' == s_si[i] && -1 != hex( get_c( s_si, i + 1 ) ) && -1 != hex( get_c( s_si, i + 2 ) ) )
            {
                b_n.Add( (byte)( hex( s_si[i + 1] ) * 16 + hex( s_si[i + 2] ) ) );
                i += 2;
            }
            else if ( char.IsHighSurrogate( s_si[i] ) && char.IsLowSurrogate( get_c( s_si, i + 1 ) ) )
            {
                // The pair is encoded together, since encoding its halves one at a time would not
                // yield the character's UTF-8 bytes.
                b_n.AddRange( to_utf8_yx( s_si.Substring( i, 2 ) ) );
                i++;
            }
            else b_n.AddRange( to_utf8_yx( "" + s_si[i] ) );
        }
        return System.Text.Encoding.UTF8.GetString( b_n.ToArray() );
    }

    // === 数値変換 / コード生成

    // === to_int (sign_c '-': 負も可, '+': 0 以上, '0': 1 以上; 失敗は default, return_b=false; sw_error 1 は err_s も)
    public int to_int( string s_si, char sign_ci, int default_ii, int sw_error )
    {
        int i;
        // Accepts only an optional sign and digits after trim_s, so " -12 " gives -12 while "1.5",
        // "1,000" and values beyond the int range fail; with sign '0', "0" fails and default_ii
        // comes back.
        return_b = int.TryParse( trim_s( s_si ), System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out i )
            && ( '+' != sign_ci || 0 <= i ) && ( '0' != sign_ci || 0 < i );
        if ( return_b ) return i;
        // The message echoes the raw input: "-3" with sign '+' and sw_error 1 sets err_s to "[-3]
        // NOT NUMERIC(>=0)".
        if ( 1 == sw_error ) err_s = "[" + s_si + "] NOT NUMERIC" + ( '+' == sign_ci ? "(>=0)" : ( '0' == sign_ci ? "(>0)" : "" ) );
        return default_ii;
    }

    // 寛容: "" や数字でなければ 0
    public int to_int( string s_si )
    {
        // Signed, default 0 and no err_s, but return_b still reports whether the text parsed.
        return to_int( s_si, '-', 0, 0 );
    }

    public int to_int( string s_si, int radix_ii )
    {
        // Convert.ToInt32 accepts only radix 2, 8, 10 or 16; a bad radix or bad text throws, is
        // caught, and gives 0 with return_b false. With radix 16, "ff" gives 255.
        int i = 0;
        return_b = false;
        try
        {
            i = System.Convert.ToInt32( trim_s( s_si ), radix_ii );
            return_b = true;
        }
        catch ( System.Exception )
        {
        }
        return i;
    }

    // 数字の値 ('0'..'9' → 0..9, それ以外 0)
    public int to_int( char digit_ci )
    {
        return is_digit_b( digit_ci ) ? digit_ci - '0' : 0;
    }

    // === to_decimal_d (sign_c / sw_error / return_b は to_int と同じ; 空は 0)
    public decimal to_decimal_d( string s_si, char sign_ci, decimal default_d, int sw_error )
    {
        // Blank input succeeds as 0 and then meets the sign test, so with sign '0' an empty string
        // fails while with '+' it passes.
        decimal d = 0;
        string s = trim_s( s_si );
        // A sign and a decimal point are allowed but no thousands separators or exponent: "1.5"
        // gives 1.5 and "1e3" fails.
        return_b = equal_b( s, "" ) || decimal.TryParse( s, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint,
            System.Globalization.CultureInfo.InvariantCulture, out d );
        if ( return_b ) return_b = ( '+' != sign_ci || 0 <= d ) && ( '0' != sign_ci || 0 < d );
        if ( return_b ) return d;
        if ( 1 == sw_error ) err_s = "[" + s_si + "] NOT NUMERIC" + ( '+' == sign_ci ? "(>=0)" : ( '0' == sign_ci ? "(>0)" : "" ) );
        return default_d;
    }

    // === to_double_o (指数表記可; 空は 0)
    public double to_double_o( string s_si, double default_o, int sw_error )
    {
        // NumberStyles.Float allows a sign, a point, an exponent and surrounding white space, so
        // "1e3" gives 1000; NaN and infinity, including an overflowing value, count as failures.
        // Unlike to_decimal_d there is no sign test.
        double o = 0;
        string s = trim_s( s_si );
        return_b = equal_b( s, "" ) || ( double.TryParse( s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out o )
            && !double.IsNaN( o ) && !double.IsInfinity( o ) );
        if ( return_b ) return o;
        if ( 1 == sw_error ) err_s = "[" + s_si + "] NOT NUMERIC";
        return default_o;
    }

    // === decimal_d
    public decimal decimal_d( int i_ii )
    {
        return i_ii;
    }

    // === to_string_s (数値は '.' 区切り, char はその文字, ArrayList は要素の連結)
    public string to_string_s( int i_ii )
    {
        return i_ii.ToString( System.Globalization.CultureInfo.InvariantCulture );
    }

    public string to_string_s( int i_ii, int digits_ii )
    {
        // The "D" format pads with zeros to digits_ii and keeps the sign in front, so (-5, 3)
        // gives "-005"; a width below the value's length never cuts digits.
        return i_ii.ToString( "D" + System.Math.Max( 0, digits_ii ), System.Globalization.CultureInfo.InvariantCulture );
    }

    public string to_string_s( char c_ci )
    {
        return "" + c_ci;
    }

    public string to_string_s( decimal d_di )
    {
        return d_di.ToString( System.Globalization.CultureInfo.InvariantCulture );
    }

    public string to_string_s( double o_oi )
    {
        return o_oi.ToString( System.Globalization.CultureInfo.InvariantCulture );
    }

    public string to_string_s( System.Collections.ArrayList a_ai )
    {
        System.Text.StringBuilder s_n = new System.Text.StringBuilder();
        // Each element goes through StringBuilder.Append(object), so a null element adds nothing
        // and others use their ToString.
        if ( null != a_ai ) foreach ( object o in a_ai ) s_n.Append( o );
        return s_n.ToString();
    }

    // === numeric_revision_s (小数部の末尾 0 と '.' を除く, "-0" は "0")
    public string numeric_revision_s( string s_si )
    {
        // Zeros are trimmed only when a '.' is present, so "100" stays "100" while "1.500" gives
        // "1.5" and "2.000" gives "2"; "-0.00" is trimmed to "-0", which, like "" or ".0", becomes
        // "0".
        string s = ( null == s_si ) ? "" : s_si;
        if ( -1 != index( s, '.' ) ) s = s.TrimEnd( '0' ).TrimEnd( '.' );
        if ( equal_b( s, "-0", "" ) ) s = "0";
        return s;
    }

    // === hex (16 進数字の値, 違えば -1)
    public int hex( char c_ci )
    {
        if ( is_digit_b( c_ci ) ) return c_ci - '0';
        if ( 'A' <= c_ci && 'F' >= c_ci ) return c_ci - 'A' + 10;
        if ( 'a' <= c_ci && 'f' >= c_ci ) return c_ci - 'a' + 10;
        return -1;
    }

    // === max_value
    public int max_value()
    {
        return int.MaxValue;
    }

    // === code39_s (Code 39: '*' + データ + チェックキャラクタ (モジュラス 43) + '*', 使えない文字は "")
    public string code39_s( string s_si )
    {
        // A symbol's position in this set is its value, 0 to 42, so the order must stay fixed. The
        // input is upper-cased first and empty input or any char outside the set gives "". For
        // "AB": 10 + 11 = 21, set_s[21] is 'L', so the result is "*ABL*".
        string set_s = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
        string s = to_upper_s( s_si );
        int sum = 0;
        if ( equal_b( s, "" ) ) return "";
        for ( int i = 0; i < s.Length; i++ )
        {
            if ( -1 == index( set_s, s[i] ) ) return "";
            sum += index( set_s, s[i] );
        }
        return "*" + s + set_s[sum % 43] + "*";
    }

    // === jan_s (JAN/EAN: モジュラス 10 ウェイト 3・1 のチェックデジットを付けた全桁)
    // 12 桁・7 桁はチェックデジットを付加, 13 桁・8 桁は最終桁を計算し直す, 数字以外は ""
    public string jan_s( string s_si )
    {
        // Weights start from the rightmost data digit, which gets 3, then alternate 1, 3. For
        // "123456789012" the weighted sum is 92, so the check digit is (10 - 2) % 10 = 8 and the
        // result is "1234567890128". Input with a non-digit gives "".
        string s = trim_s( s_si );
        int sum = 0;
        if ( equal_b( s, "" ) ) return "";
        // A 13- or 8-digit input loses its last digit, so its check digit is recomputed rather
        // than verified; any other length, such as 5 digits, is extended as it stands.
        if ( 13 == s.Length || 8 == s.Length ) s = s.Substring( 0, s.Length - 1 );
        for ( int i = 0; i < s.Length; i++ )
        {
            if ( !is_digit_b( s[i] ) ) return "";
            sum += to_int( s[i] ) * ( ( s.Length - i ) % 2 == 1 ? 3 : 1 );
        }
        return s + (char)( '0' + ( 10 - sum % 10 ) % 10 );
    }

    // === digit11_s (モジュラス 11 ウェイト 2～7 のチェックデジットを付けた全桁: 余り 0,1 は 0, 数字以外は "")
    public string digit11_s( string s_si )
    {
        // Weights 2 to 7 start at the rightmost digit and repeat every six digits. For "123": 3*2
        // + 2*3 + 1*4 = 16, 16 % 11 = 5, check digit 11 - 5 = 6, result "1236".
        string s = trim_s( s_si );
        int sum = 0;
        if ( equal_b( s, "" ) ) return "";
        for ( int i = 0; i < s.Length; i++ )
        {
            if ( !is_digit_b( s[i] ) ) return "";
            sum += to_int( s[i] ) * ( ( s.Length - 1 - i ) % 6 + 2 );
        }
        return s + (char)( '0' + ( 1 >= sum % 11 ? 0 : 11 - sum % 11 ) );
    }

    // === next_s (次のコード: 右端の英数字から 1 加算し桁上がり, 英数字以外はそのまま)
    // "A9" → "B0", "AZZ" → "BAA", "99" → "100", "Z" → "AA"
    public string next_s( string s_si )
    {
        // Scans from the right, incrementing each letter or digit and passing over other chars
        // unchanged, so "A-9" gives "B-0"; digits, upper-case and lower-case letters each wrap
        // within their own range.
        char[] c_cx = to_char_array( s_si );
        // last_i stays -1 when the string holds no letter or digit, as in "" or "--", and "1" is
        // then appended, giving "1" or "--1".
        int last_i = -1;
        for ( int i = c_cx.Length - 1; 0 <= i; i-- )
        {
            char c = c_cx[i];
            if ( is_digit_b( c ) ) c_cx[i] = ( '9' == c ) ? '0' : (char)( c + 1 );
            else if ( 'A' <= c && 'Z' >= c ) c_cx[i] = ( 'Z' == c ) ? 'A' : (char)( c + 1 );
            else if ( 'a' <= c && 'z' >= c ) c_cx[i] = ( 'z' == c ) ? 'a' : (char)( c + 1 );
            else continue;
            // Wrapping to '0', 'A' or 'a' is a carry, so the scan continues leftward; last_i keeps
            // the leftmost position that wrapped.
            if ( !equal_b( c_cx[i], '0', 'A', 'a' ) ) return new string( c_cx );
            last_i = i;
        }
        // 最上位からの桁上がり
        if ( -1 == last_i ) return new string( c_cx ) + "1";
        // Every alphanumeric wrapped, so a new leading symbol goes in before the leftmost one: '1'
        // for a digit, the wrapped 'A' or 'a' for a letter. "99" gives "100", "zz" gives "aaa" and
        // "9Z" gives "10A".
        return new string( c_cx, 0, last_i ) + ( '0' == c_cx[last_i] ? '1' : c_cx[last_i] ) + new string( c_cx, last_i, c_cx.Length - last_i );
    }

    // VARIABLES (dates / times, script cursor)

    public string date_ymd_s = "Y";                                     // 日付の並び Y:年月日 M:月日年 D:日月年
    public string date_sep_s = "-";                                     // 日付の区切り
    /// <summary>
    /// hh_s and mm_s are captured once, when the object is built, and do not follow the clock
    /// afterward.
    /// </summary>
    public string hh_s = System.DateTime.Now.ToString( "HH", System.Globalization.CultureInfo.InvariantCulture );
    public string mm_s = System.DateTime.Now.ToString( "mm", System.Globalization.CultureInfo.InvariantCulture );

    public ii_zz_l prog_n = new ii_zz_l();                              // .i = 解析位置
    public ii_zz_l prog_s_n = new ii_zz_l();                            // .s = 解析中の命令
    public ii_zz_l prog_c_n = new ii_zz_l();                            // .c = 見つかった区切り
    public string prog_save_s = "";



    // ===================== Collections

    // === get_n (範囲外は null)

    public object get_n( System.Collections.ArrayList a_ai, int i_ii )
    {
        // A negative index, or one at or past Count, gives null; the list itself must not be null.
        if ( 0 > i_ii || a_ai.Count <= i_ii ) return null;
        return a_ai[i_ii];
    }

    // === count

    public int count( System.Collections.ArrayList a_ai )
    {
        return a_ai.Count;
    }

    public int count( string[] a_sxi )
    {
        return a_sxi.Length;
    }

    // === add_v / set_v / insert_v / remove_v / remove_range_v / clear_v

    public void add_v( System.Collections.ArrayList a_ai, object o_ni )
    {
        // The add, set, insert, remove and clear wrappers forward to ArrayList unchanged, so a bad
        // index throws as ArrayList does, unlike get_n.
        a_ai.Add( o_ni );
    }

    public void set_v( System.Collections.ArrayList a_ai, int i_ii, object o_ni )
    {
        a_ai[i_ii] = o_ni;
    }

    public void insert_v( System.Collections.ArrayList a_ai, int i_ii, object o_ni )
    {
        a_ai.Insert( i_ii, o_ni );
    }

    public void remove_v( System.Collections.ArrayList a_ai, int i_ii )
    {
        a_ai.RemoveAt( i_ii );
    }

    public void remove_range_v( System.Collections.ArrayList a_ai, int i_ii, int n_ii )
    {
        a_ai.RemoveRange( i_ii, n_ii );
    }

    public void clear_v( System.Collections.ArrayList a_ai )
    {
        a_ai.Clear();
    }

    // === split_sx (trimしない、"" は要素1個)

    public string[] split_sx( string s_si, char sep_ci )
    {
        // Separators next to each other give empty items: "a,,b" gives three items with "" in the
        // middle. Null splits like "" into one empty item.
        return ( null == s_si ? "" : s_si ).Split( sep_ci );
    }

    // === split_comma_a (括弧・引用符の外のカンマで分割: SELECT式の並び)

    public System.Collections.ArrayList split_comma_a( string s_si )
    {
        // s_si must not be null. Tracks one open quote char and a bracket depth, and splits only
        // at commas outside quotes at depth 0 or below; "a, f(b, c), 'x,y'" gives "a", " f(b, c)"
        // and " 'x,y'", untrimmed.
        System.Collections.ArrayList a = new System.Collections.ArrayList();
        int depth_i = 0;
        char quote_c = '\0';
        int start_i = 0;
        for ( int i = 0; s_si.Length > i; i++ )
        {
            char c = s_si[i];
            // Inside quotes only the same quote char ends them; a doubled quote such as 'it''s'
            // closes and reopens at once, leaving the state as it was.
            if ( '\0' != quote_c )
            {
                if ( quote_c == c ) quote_c = '\0';
            }
            else if ( '\'' == c || '"' == c ) quote_c = c;
            else if ( '(' == c ) depth_i++;
            else if ( ')' == c ) depth_i--;
            else if ( ',' == c && 0 >= depth_i )
            {
                a.Add( s_si.Substring( start_i, i - start_i ) );
                start_i = i + 1;
            }
        }
        // The text after the last split is always added, so "" gives one empty item and a trailing
        // comma gives a final empty item.
        a.Add( s_si.Substring( start_i ) );
        return a;
    }

    // === csv: 区切りはファイル名で決める (.CSV はカンマ、それ以外はタブ)

    private char csv_sep_c( string file_si )
    {
        // Invariant upper-casing lets ".csv" match too; a null name or any other extension selects
        // tab.
        return ( null != file_si && file_si.ToUpperInvariant().EndsWith( ".CSV" ) ) ? ',' : '\t';
    }

    // === csv_out_s (項目1個を出力形式に、後ろに付ける区切りを sep_no.s へ)

    public string csv_out_s( ii_zz_l sep_no, string value_si, string file_si )
    {
        // The separator is stored before the null check, so sep_no.s is set on every call, even
        // for a null value that returns "".
        char sep_c = csv_sep_c( file_si );
        sep_no.s = "" + sep_c;
        if ( null == value_si ) return "";
        // Quotes are added only when the value holds the separator, a double quote, CR or LF;
        // inner double quotes are doubled, so a"b is written as "a""b".
        if ( -1 == value_si.IndexOfAny( new char[] { sep_c, '"', '\r', '\n' } ) ) return value_si;
        return "\"" + value_si.Replace( "\"", "\"\"" ) + "\"";
    }

    // === csv_in_v (1行を項目に分解して out_a へ、out_a は先にクリア)

    public void csv_in_v( System.Collections.ArrayList out_ai, string line_si, string file_si )
    {
        // A field becomes quoted only when its first non-space char is '"'; inside quotes a
        // doubled quote yields one quote and the separator is kept as text. For a .csv name, the
        // line x,"a,b",y gives x, a,b and y.
        char sep_c = csv_sep_c( file_si );
        System.Text.StringBuilder field_n = new System.Text.StringBuilder();
        bool in_quote_b = false;
        bool quoted_b = false;
        out_ai.Clear();
        if ( null == line_si ) line_si = "";
        for ( int i = 0; line_si.Length > i; i++ )
        {
            char c = line_si[i];
            if ( in_quote_b )
            {
                if ( '"' != c ) field_n.Append( c );
                else if ( i + 1 < line_si.Length && '"' == line_si[i + 1] )
                {
                    field_n.Append( '"' );
                    i++;
                }
                else in_quote_b = false;
            }
            else if ( sep_c == c )
            {
                out_ai.Add( field_n.ToString() );
                field_n.Length = 0;
                quoted_b = false;
            }
            else if ( '"' == c && !quoted_b && 0 == field_n.ToString().Trim( ' ' ).Length )
            {
                // Spaces before the opening quote are dropped. quoted_b stops a later quote in the
                // same field from opening a new quoted part, so text after the closing quote is
                // appended as it is.
                field_n.Length = 0;
                in_quote_b = quoted_b = true;
            }
            else field_n.Append( c );
        }
        // The last field is added after the loop, so "" gives one empty field and "a," gives "a"
        // and ""; an unclosed quote keeps the rest of the line in the last field.
        out_ai.Add( field_n.ToString() );
    }

    // === type_s (SQLの型名→短いコード  日付:E  全角文字:/  整数・DECIMAL:-  FLOAT:F  文字:空白)

    public string type_s( string sql_type_si )
    {
        // Only the bare, trimmed, upper-cased type name matches, so a name carrying a size such as
        // "decimal(10,2)" or "nvarchar(20)" falls to the default " ".
        switch ( ( null == sql_type_si ? "" : sql_type_si ).Trim().ToUpperInvariant() )
        {
            case "DATE":
            case "DATETIME":
            case "DATETIME2":
            case "SMALLDATETIME":
            case "TIMESTAMP":
                return "E";
            case "NCHAR":
            case "MCHAR":
            case "NVARCHAR":
            case "MVARCHAR":
            case "NVARCHAR2":
                return "/";
            case "INT":
            case "INTEGER":
            case "BIGINT":
            case "SMALLINT":
            case "DECIMAL":
            case "NUMERIC":
            case "NUMBER":
                return "-";
            case "FLOAT":
            case "REAL":
            case "DOUBLE":
                return "F";
            default:
                return " ";
        }
    }



    // ===================== Dates / times

    // === date_time_now_s (yyyyMMddHHmmssfff)

    public string date_time_now_s()
    {
        return date_time_s( System.DateTime.Now, 0 );
    }

    // === date_time_s (kind 0: yyyyMMddHHmmssfff、それ以外は date_time_edit_s の形)

    public string date_time_s( System.DateTime d_ni, int kind_ii )
    {
        // The 17-digit form is always built first, so other kinds reach date_time_edit_s with
        // milliseconds; kind 2 therefore gives yyyy-MM-dd HH:mm:ss.fff.
        string s = d_ni.ToString( "yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture );
        return 0 == kind_ii ? s : date_time_edit_s( s, kind_ii );
    }

    public string date_time_s( string s_si, int kind_ii )
    {
        // Text holding only digits and the allowed separators, with 8, 12, 14 or 17 digits, is
        // zero-padded to 17 digits; an 8-digit date gains nine zeros, a midnight time.
        string d_s = date_digits_s( s_si );
        if ( 8 == d_s.Length || 12 == d_s.Length || 14 == d_s.Length || 17 == d_s.Length ) d_s = d_s.PadRight( 17, '0' );
        else
        {
            // Other text is tried as a free-form date, first with invariant rules and then with
            // the current culture; when both fail the input comes back unchanged.
            System.DateTime d;
            if ( System.DateTime.TryParse( s_si, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out d )
                || System.DateTime.TryParse( s_si, out d ) ) return date_time_s( d, kind_ii );
            return s_si;
        }
        return 0 == kind_ii ? d_s : date_time_edit_s( d_s, kind_ii );
    }

    // 数字と区切り(-/.: T)だけなら数字を返す、それ以外は ""
    private string date_digits_s( string s_si )
    {
        // Keeps the digits only while every other char is one of the listed separators, so "12:30"
        // gives "1230" and "12h30" gives "".
        if ( null == s_si ) return "";
        System.Text.StringBuilder d_n = new System.Text.StringBuilder();
        foreach ( char c in s_si )
        {
            if ( '0' <= c && '9' >= c ) d_n.Append( c );
            else if ( -1 == " -/.:T".IndexOf( c ) ) return "";
        }
        return d_n.ToString();
    }

    // === date_time_edit_s (8/12/14/17桁の日時を編集)
    //     kind 0: 区切りなし date_ymd_s の並び  1: 画面表示 date_ymd_s の並び + date_sep_s  2: SQL用 yyyy-MM-dd HH:mm:ss.fff

    public string date_time_edit_s( string s_si, int kind_ii )
    {
        string d_s = date_digits_s( s_si );
        // Other digit counts, and text holding any char outside the allowed separators, come back
        // untouched.
        if ( 8 != d_s.Length && 12 != d_s.Length && 14 != d_s.Length && 17 != d_s.Length ) return s_si;
        // The digits are read by position: 4 for the year, 2 each for month and day, then hour,
        // minute, second and 3 for milliseconds as far as the length goes. The values are not
        // range-checked here; date_time_good_s does that.
        string y_s = d_s.Substring( 0, 4 );
        string m_s = d_s.Substring( 4, 2 );
        string day_s = d_s.Substring( 6, 2 );
        string time_s = "";
        if ( 12 <= d_s.Length ) time_s = d_s.Substring( 8, 2 ) + ":" + d_s.Substring( 10, 2 );
        if ( 14 <= d_s.Length ) time_s += ":" + d_s.Substring( 12, 2 );
        if ( 17 == d_s.Length ) time_s += "." + d_s.Substring( 14, 3 );
        // Kind 2 ignores date_ymd_s and date_sep_s and always puts the year first, for SQL.
        if ( 2 == kind_ii ) return y_s + "-" + m_s + "-" + day_s + ( "" == time_s ? "" : " " + time_s );
        string sep_s = 0 == kind_ii ? "" : date_sep_s;
        string date_s;
        // With "M" and date_sep_s "/", kind 1 turns 14 digits into MM/dd/yyyy HH:mm:ss; any value
        // other than "M" or "D" puts the year first.
        if ( "M" == date_ymd_s ) date_s = m_s + sep_s + day_s + sep_s + y_s;
        else if ( "D" == date_ymd_s ) date_s = day_s + sep_s + m_s + sep_s + y_s;
        else date_s = y_s + sep_s + m_s + sep_s + day_s;
        // Kind 0 reorders only the date and appends the remaining time digits with no separators;
        // kinds other than 0 and 2 behave as kind 1.
        if ( 0 == kind_ii ) return date_s + d_s.Substring( 8 );
        return date_s + ( "" == time_s ? "" : " " + time_s );
    }

    // === date_good_s (yyyyMMdd が正しければそのまま、誤りは "")

    public string date_good_s( string s_si, int kind_ii )
    {
        System.DateTime d;
        // Requires exactly eight characters, all digits, that form a real calendar date, so a 31st
        // day in a 30-day month fails.
        if ( null != s_si && 8 == s_si.Length && 8 == date_digits_s( s_si ).Length
            && System.DateTime.TryParseExact( s_si, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out d ) ) return s_si;
        return "";
    }

    // === date_time_good_s (yyyyMMdd[HHmm[ss[fff]]] が正しければそのまま、誤りは "")

    public string date_time_good_s( string s_si )
    {
        System.DateTime d;
        string format_s;
        // Every char must be a digit, since a separator would make the filtered digit string
        // shorter than the input; the length then selects the exact format, and "" falls to the
        // default.
        if ( null == s_si || s_si.Length != date_digits_s( s_si ).Length ) return "";
        switch ( s_si.Length )
        {
            case 8: format_s = "yyyyMMdd"; break;
            case 12: format_s = "yyyyMMddHHmm"; break;
            case 14: format_s = "yyyyMMddHHmmss"; break;
            case 17: format_s = "yyyyMMddHHmmssfff"; break;
            default: return "";
        }
        // TryParseExact also rejects impossible values such as hour 24 or minute 60.
        if ( System.DateTime.TryParseExact( s_si, format_s, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out d ) ) return s_si;
        return "";
    }

    // === before_one_sec_s (HHmmss の1秒前、000000 → 235959)

    public string before_one_sec_s( string hhmmss_si )
    {
        System.DateTime d;
        // Anything that is not six digits forming a valid time comes back unchanged. The parsed
        // time carries a date, so stepping back from 000000 crosses into the previous day and the
        // time-only format shows 235959.
        if ( !System.DateTime.TryParseExact( hhmmss_si, "HHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out d ) ) return hhmmss_si;
        return d.AddSeconds( -1 ).ToString( "HHmmss", System.Globalization.CultureInfo.InvariantCulture );
    }



    // ===================== Script-interpreter cursor & parsing

    // 前後の空白・制御文字を除く
    private string word_trim_s( string s_si )
    {
        // Same rule as trim_s, chars at or below ' ' are blank, but s_si must not be null.
        int i = 0;
        int j = s_si.Length;
        while ( i < j && ' ' >= s_si[i] ) i++;
        while ( j > i && ' ' >= s_si[j - 1] ) j--;
        return s_si.Substring( i, j - i );
    }

    // === prog_left_b (prog_n.i から空白を飛ばして head で始まれば、その後ろへ進める。大文字小文字は区別しない)

    public bool prog_left_b( string head_si )
    {
        // Works on the statement in prog_s_n.s from cursor prog_n.i; on a match the cursor moves
        // just past head_si, and on a miss it stays where it was, before any leading blanks.
        string s = prog_s_n.s;
        int i = prog_n.i;
        while ( s.Length > i && ' ' >= s[i] ) i++;
        // Case-insensitive ordinal compare at the first non-blank char: at "  set x" the head
        // "SET" matches and the cursor ends after "set", before " x".
        if ( s.Length < i + head_si.Length ) return false;
        if ( 0 != string.Compare( s, i, head_si, 0, head_si.Length, System.StringComparison.OrdinalIgnoreCase ) ) return false;
        prog_n.i = i + head_si.Length;
        return true;
    }

    // === prog_word_b (prog_n.i から区切り文字まで: 語→word_no.s 区切り→prog_c_n.c、区切りの後ろへ進める)
    //     区切りがなければ word_no.s=残り、prog_n.i はそのまま、err_s を設定して false

    public bool prog_word_b( ii_zz_l word_no, string delimiters_si )
    {
        string s = prog_s_n.s;
        // The start is clamped into 0 to length so Substring always gets a valid start; every char
        // of delimiters_si counts as a delimiter, with no quote handling, unlike word_b.
        int start_i = 0 > prog_n.i ? 0 : prog_n.i;
        if ( s.Length < start_i ) start_i = s.Length;
        int i = s.IndexOfAny( delimiters_si.ToCharArray(), start_i );
        if ( -1 == i )
        {
            word_no.s = word_trim_s( s.Substring( start_i ) );
            prog_c_n.c = '\0';
            err_s = "'" + delimiters_si + "' is not found [" + word_no.s + "]";
            return false;
        }
        // The trimmed text before the delimiter becomes the word and the cursor moves one past it:
        // "a = b;" with delimiters ";=" from 0 gives "a", '=' and cursor 3.
        word_no.s = word_trim_s( s.Substring( start_i, i - start_i ) );
        prog_c_n.c = s[i];
        prog_n.i = i + 1;
        return true;
    }

    // === word_b (text の pos_nio.i から区切り文字まで: 語→word_no.s 区切り→delim_no.c、区切りの後ろへ進める)
    //     '…' の中の区切りは無視。区切りがなければ word_no.s=残り、pos はそのまま、sw_error=1 なら err_s を設定

    public bool word_b( ii_zz_l word_no, ii_zz_l pos_nio, ii_zz_l delim_no, string text_si, string delimiters_si, int sw_error )
    {
        // Same clamp as prog_word_b, but for any text and caller-owned cursor and result holders.
        int start_i = 0 > pos_nio.i ? 0 : pos_nio.i;
        if ( text_si.Length < start_i ) start_i = text_si.Length;
        bool quote_b = false;
        for ( int i = start_i; text_si.Length > i; i++ )
        {
            char c = text_si[i];
            // Each single quote toggles quoting and is kept in the word, so delimiters between
            // quotes are skipped: "'a,b',c" with "," returns "'a,b'" and moves the cursor to 6. A
            // doubled quote toggles twice and stays quoted.
            if ( '\'' == c ) quote_b = !quote_b;
            else if ( !quote_b && -1 != delimiters_si.IndexOf( c ) )
            {
                word_no.s = word_trim_s( text_si.Substring( start_i, i - start_i ) );
                delim_no.c = c;
                pos_nio.i = i + 1;
                return true;
            }
        }
        // The message in err_s shows the whole text, not only the part from the cursor.
        word_no.s = word_trim_s( text_si.Substring( start_i ) );
        delim_no.c = '\0';
        if ( 1 == sw_error ) err_s = "'" + delimiters_si + "' is not found [" + text_si + "]";
        return false;
    }

    // === compare (type_c '+','-': 数値  'F': 浮動小数  その他: 文字列)
    //     left と right の大小が gt/eq/lt の 1 のどれかなら 0(真)、違えば 1(偽)、数値の誤りは 9 (err_s)。op_nio.s に演算子

    public int compare( ii_zz_l op_nio, string left_si, char type_ci, int gt_ii, int eq_ii, int lt_ii, string right_si )
    {
        // The accepted relations are listed in the fixed order <, >, =: gt and eq set give ">=",
        // and all three give "<>=".
        op_nio.s = ( 1 == lt_ii ? "<" : "" ) + ( 1 == gt_ii ? ">" : "" ) + ( 1 == eq_ii ? "=" : "" );
        if ( null == left_si ) left_si = "";
        if ( null == right_si ) right_si = "";
        int c_i;
        // Blank sides count as 0 in the numeric modes; a non-numeric side ends the compare with 9,
        // with err_s already written by to_decimal_d or to_double_o. '+' and '-' both allow
        // negative values here.
        if ( '+' == type_ci || '-' == type_ci )
        {
            // return_b is checked straight after each side is parsed, because parsing the right
            // side overwrites it.
            decimal left_d = to_decimal_d( "" == left_si.Trim() ? "0" : left_si, '-', decimal_d( 0 ), 1 );
            if ( !return_b ) return 9;
            decimal right_d = to_decimal_d( "" == right_si.Trim() ? "0" : right_si, '-', decimal_d( 0 ), 1 );
            if ( !return_b ) return 9;
            c_i = left_d.CompareTo( right_d );
        }
        else if ( 'F' == type_ci )
        {
            double left_o = to_double_o( "" == left_si.Trim() ? "0" : left_si, 0, 1 );
            if ( !return_b ) return 9;
            double right_o = to_double_o( "" == right_si.Trim() ? "0" : right_si, 0, 1 );
            if ( !return_b ) return 9;
            c_i = left_o.CompareTo( right_o );
        }
        else c_i = string.CompareOrdinal( left_si, right_si );
        // Text mode compares UTF-16 code units ordinally, so "B" is less than "a" and "10" less
        // than "9". The sign picks one flag: numeric "5" against "3" with gt 1 gives 0, true.
        int flag_i = 0 < c_i ? gt_ii : ( 0 == c_i ? eq_ii : lt_ii );
        return 1 == flag_i ? 0 : 1;
    }

    // VARIABLES (files, paths, OS, process, environment, registry)

    public readonly char FRAMEWORK_C = '4';                             // .NET Framework 4.x
    public readonly int SERVICE_PORT_NO = 65400;                        // TCP I-service (UDP SEND/RECEIVE use 65401-65499)

    /// <summary>
    /// 'W' when the path separator is a backslash, otherwise 'U'; x_font_size, read and command
    /// branch on it.
    /// </summary>
    public readonly char os_c = ( '\\' == System.IO.Path.DirectorySeparatorChar ) ? 'W' : 'U';
    public readonly string dir_s = "" + System.IO.Path.DirectorySeparatorChar;
    /// <summary>
    /// On Windows this is the system drive root with its trailing separator trimmed, such as "C:";
    /// elsewhere it is the user's home folder, so the paths built below sit under home.
    /// </summary>
    public readonly string os_drive_s = ( ( '\\' == System.IO.Path.DirectorySeparatorChar )
        ? System.IO.Path.GetPathRoot( System.Environment.SystemDirectory )
        : System.Environment.GetFolderPath( System.Environment.SpecialFolder.UserProfile ) ).TrimEnd( System.IO.Path.DirectorySeparatorChar );
    /// <summary>
    /// Falls back to this class's own assembly when GetEntryAssembly returns null, so the location
    /// is still available.
    /// </summary>
    public readonly string exe_name_s = ( System.Reflection.Assembly.GetEntryAssembly() ?? typeof( ii_z_l ).Assembly ).Location;
    public readonly string exe_path_s = System.IO.Path.GetDirectoryName( ( System.Reflection.Assembly.GetEntryAssembly() ?? typeof( ii_z_l ).Assembly ).Location );
    public readonly string os_ver_s = System.Environment.OSVersion.VersionString;
    public readonly string iv_s = "IX";

    public string exe_param_s = "";
    public string exe_option_s = "";
    public string[] parameter_sx = null;
    public string sw_trace_s = "0";
    public string trace_file_s = "_TRACE.TXT";
    public string trace_add_s = "OT";
    public string registry_s = "";
    public string registry_key_s = "";
    public int sw_beep = 0;
    public int sw_beep_udp { get { return ( 2 == sw_beep ) ? 1 : 0; } }  // RECEIVE_BEEP asks for it with sw_beep = 2
    public int sleep_count = 0;

    // === paths

    public string server_file_path_s()
    {
        // With os_drive_s "C:" on Windows this gives "C:\I", and get_tmp_path_s(dir_s) then gives
        // "C:\I\TMP\".
        return os_drive_s + dir_s + "I";
    }

    public string get_tmp_path_s( string sep_si )
    {
        return server_file_path_s() + dir_s + "TMP" + sep_si;
    }

    public string get_bin_path_s()
    {
        return exe_path_s + dir_s;
    }

    public bool dot_dot_check_b( string path_si )
    {
        // Any path containing "..", even inside a name such as "a..b", is refused and recorded in
        // err_s.
        if ( -1 == index( path_si, ".." ) ) return true;
        err_s = "\"..\" is found [" + path_si + "]";
        return false;
    }

    // === machine, user, environment

    public string machine_name_s()
    {
        return System.Environment.MachineName;
    }

    public string user_name_s()
    {
        return System.Environment.UserName;
    }

    public string drives_s()
    {
        // Drive roots joined with commas, such as "C:\,D:\".
        return string.Join( ",", System.Environment.GetLogicalDrives() );
    }

    public string environment_s( string name_si )
    {
        return System.Environment.GetEnvironmentVariable( name_si );    // null when undefined
    }

    // === encoding

    public System.Text.Encoding Encoding_n( string name_si )
    {
        // A null or empty name gives Encoding.Default; an unknown name sets err_s and returns
        // null, which read turns into code 5.
        if ( equal_b( name_si, "" ) ) return System.Text.Encoding.Default;
        try
        {
            return System.Text.Encoding.GetEncoding( name_si );
        }
        catch ( System.Exception e_ni )
        {
            err_s = "ENCODING{" + name_si + "} is not right (" + message_s( e_ni ) + ")";
            return null;
        }
    }

    // === files

    public int read( string file_si, string encoding_si, ii_zz_l data_no )
    {
        // Return codes: 0 text read, 1 file read but empty, 5 bad encoding name or any open or
        // read error; data_no.s is cleared first so it is "" after every failure.
        data_no.s = "";
        // "/" resolves like an empty name, to Encoding.Default.
        System.Text.Encoding encoding = Encoding_n( equal_b( encoding_si, "/" ) ? "" : encoding_si );
        if ( null == encoding ) return 5;
        try
        {
            // The file is opened for reading while allowing others to read and write it. With an
            // empty encoding, or "/" outside Windows, the reader gets no explicit encoding and so
            // reads UTF-8 with byte-order-mark detection; otherwise the resolved encoding is used.
            using ( System.IO.FileStream FileStream_n = System.IO.File.Open( file_si, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite ) )
            using ( System.IO.StreamReader StreamReader_n = ( equal_b( encoding_si, "" ) || ( equal_b( encoding_si, "/" ) && 'W' != os_c ) ) ? new System.IO.StreamReader( FileStream_n ) : new System.IO.StreamReader( FileStream_n, encoding ) )
            {
                data_no.s = StreamReader_n.ReadToEnd();
            }
        }
        catch ( System.Exception )
        {
            return 5;                                                   // err_s untouched: ii_z_mt_l.window_begin_b probes free slots with it
        }
        return equal_b( data_no.s, "" ) ? 1 : 0;
    }

    public bool write_b( string file_si, string append_si, string encoding_si, string data_si )
    {
        // A new writer is opened, written and closed on each call; when open_b fails nothing is
        // written and false returns, otherwise the write result returns after close_v.
        ii_write_l write_n = new ii_write_l( this );
        if ( !write_n.open_b( file_si, append_si, encoding_si ) ) return false;
        bool ok_b = write_n.write_b( data_si );
        write_n.close_v();
        return ok_b;
    }

    public void log_file_v( int sw_ii, string data_si, string file_si )
    {
        // The mode passed is "ADD" when sw_ii is 0 and "OT" otherwise; each entry is the 17-digit
        // current timestamp, a space and the text, in the TMP folder.
        write_b( get_tmp_path_s( dir_s ) + file_si, ( 0 == sw_ii ) ? "ADD" : "OT", "UTF-8,W", date_time_s( date_time_now_s(), 0 ) + " " + data_si );
    }

    public bool copy_file_b( string from_si, string to_si, string err_head_si )
    {
        try
        {
            // An existing target is overwritten; on failure err_s shows the target before the
            // source, after err_head_si.
            System.IO.File.Copy( from_si, to_si, true );
        }
        catch ( System.Exception e_ni )
        {
            err_s = err_head_si + to_si + "}{" + from_si + "} is not right (" + message_s( e_ni ) + ")";
            return false;
        }
        return true;
    }

    public bool delete_file_b( string file_si, string err_head_si )
    {
        try
        {
            System.IO.File.Delete( file_si );
        }
        catch ( System.Exception e_ni )
        {
            // An empty err_head_si leaves err_s unchanged. File.Delete does not throw for an
            // absent file whose folder exists, so that case returns true.
            if ( !equal_b( err_head_si, "" ) ) err_s = err_head_si + file_si + "} is not right (" + message_s( e_ni ) + ")";
            return false;
        }
        return true;
    }

    public bool make_directory_b( string dir_si, string err_head_si )
    {
        try
        {
            // CreateDirectory builds every missing parent folder and succeeds when the folder
            // already exists.
            System.IO.Directory.CreateDirectory( dir_si );
        }
        catch ( System.Exception e_ni )
        {
            err_s = err_head_si + dir_si + "} is not right (" + message_s( e_ni ) + ")";
            return false;
        }
        return true;
    }

    // === process

    public int process( string exe_si, string arg_si, bool wait_bi )
    {
        try
        {
            // The exit code comes back only when waiting; without waiting, or when Start returns
            // no process object, the result is 0, and a start failure gives -1 with err_s set.
            // Disposing the Process object only releases its handle, so the program started keeps
            // running.
            using ( System.Diagnostics.Process Process_n = System.Diagnostics.Process.Start( exe_si, arg_si ) )
            {
                if ( wait_bi && null != Process_n )
                {
                    Process_n.WaitForExit();
                    return Process_n.ExitCode;
                }
            }
        }
        catch ( System.Exception e_ni )
        {
            err_s = "PROCESS{" + exe_si + "}{" + arg_si + "} is not right (" + message_s( e_ni ) + ")";
            return -1;
        }
        return 0;
    }

    public int command( string command_si )
    {
        // err_s is cleared first, so afterwards it is empty unless the shell itself could not be
        // started.
        err_s = "";
        // Windows passes the text to cmd /c; elsewhere it is wrapped in single quotes for /bin/sh
        // -c, each inner quote written as '\'' so the shell rebuilds it literally.
        System.Diagnostics.ProcessStartInfo ProcessStartInfo_n = ( 'W' == os_c )
            ? new System.Diagnostics.ProcessStartInfo( "cmd", "/c " + command_si )
            : new System.Diagnostics.ProcessStartInfo( "/bin/sh", "-c '" + replace_s( command_si, "'", "'\\''" ) + "'" );
        // No shell execute and no window: the command runs hidden, and the call below blocks until
        // it exits.
        ProcessStartInfo_n.UseShellExecute = false;
        ProcessStartInfo_n.CreateNoWindow = true;
        try
        {
            using ( System.Diagnostics.Process Process_n = System.Diagnostics.Process.Start( ProcessStartInfo_n ) )
            {
                Process_n.WaitForExit();
                return Process_n.ExitCode;                              // non-zero: caller sets err_s
            }
        }
        catch ( System.Exception e_ni )
        {
            err_s = "COMMAND{" + command_si + "} is not right (" + message_s( e_ni ) + ")";
            return -1;
        }
    }

    public void sleep_v( int ms_ii )
    {
        System.Threading.Thread.Sleep( ms_ii );
    }

    public void beep_v()
    {
        System.Media.SystemSounds.Beep.Play();
    }

    // === clipboard, dialogs

    public void set_clipboard_v( string s_si )
    {
        // The true flag keeps the text on the clipboard after the program exits; Windows Forms
        // clipboard calls need an STA thread.
        System.Windows.Forms.Clipboard.SetDataObject( s_si, true );
    }

    public string get_clipboard_s()
    {
        return System.Windows.Forms.Clipboard.GetText();
    }

    public void dialog_box_error_v( string message_si, string title_si )
    {
        System.Windows.Forms.MessageBox.Show( message_si, title_si, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
    }

    public bool dialog_box_yes_no_b( string message_si, string title_si )
    {
        // Only a Yes answer returns true.
        return System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show( message_si, title_si, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question );
    }
} // z_l
