    /*
     * Holds the menu program's shared runtime state and its helpers for drawing, SQL text and
     * session setup. The constructor binds a session, an SQL helper and a socket, then builds an
     * 11-entry brush palette and a default font inside that session. lang_b loads the language
     * file into parallel name and value lists and records the index of each required message.
     * job_program_b and read_program_b turn a job code into a list of program rows through the SQL
     * helper, and window_begin_b and window_end_v claim and release a numbered temp-file slot. The
     * remaining methods build SQL fragments, such as quoted literals, WHERE terms and audit Z_
     * columns, from session settings and Db.
     */
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using System.Drawing;
    public partial class ii_z_mt_l {
        /// <summary>
        /// Stores the session first and creates the SQL helper bound to it and to this object,
        /// because every later constructor step reads Session.
        /// </summary>
        private void set_v( ii_z_l z_ni ) {
            Session = z_ni;
            sql_n = new ii_sql_l(  Session , this );
            socket_n = new ii_socket_l();
        }
     public ii_program_list_l program_list_n;
     public ii_program_l program_n;
     private ii_write_l window_write_n;
     public ii_listbox_l listbox_n;
     /// <summary>
     /// Result holder shared with get_name_b: each lookup overwrites it with the entry found or
     /// added, or with null on a miss, so callers must read it right after the lookup.
     /// </summary>
     public ii_data_l get_name_data_n = new ii_data_l();
     /// <summary>
     /// Read-only access to db_n. The SQL builders below take the national-string prefix, the
     /// current-timestamp text and the dual-table text from it.
     /// </summary>
     public ii_db_l Db { get { return db_n; } }
     /// <summary>
     /// Mode letter: read_program_b loads the menu file only when this is 'M', and get_tmp_file_s
     /// leaves names without the temp path when it is 'F'.
     /// </summary>
     public char program_c = 'M';
     /// <summary>
     /// window_begin_b sets this to 9 when all 100 window slots are taken.
     /// </summary>
     public int sw_err = 0;
     public int sw_exit = 0;
     /// <summary>
     /// Flag read by use_job: when it is 0, a call with sw_ii 0 does nothing, and any call that
     /// gets past that check resets it to 0.
     /// </summary>
     public int sw_use_job = 0;
     /// <summary>
     /// Two-digit slot number claimed by window_begin_b. title_bar_v places it at the head of the
     /// window title.
     /// </summary>
     public string window_s = "00";
     /// <summary>
     /// Mixed into the inner pwd15_s input in pass_menu_s.
     /// </summary>
     public string pass_date_s = "";
     public ii_socket_l socket_n = null;
     /// <summary>
     /// Vertical pixel offset added to y by text_renderer2_b. lang_b sets it from the third field
     /// of the FONT entry.
     /// </summary>
     public int geta_font_high = 0;
     /// <summary>
     /// When true, text_renderer_b draws a screen string in one call instead of placing it cell by
     /// cell.
     /// </summary>
     public bool sw_font_fix = false;
     /// <summary>
     /// Default StringFormat created in the constructor and shared by every DrawString call in this
     /// class.
     /// </summary>
     private System.Drawing.StringFormat StringFormat_n;
     public bool sw_on_listbox_b = false;
     public ii_paint_l mouse_paint_n = null;
     public ii_sql_l sql_n;
     public ii_z_l Session;
     public ScreenControl Screen;
     public ixmenu_l form_n;
     public int sw_focus = -2;
     /// <summary>
     /// Font point size, 12 until lang_b reads a size from the FONT entry.
     /// </summary>
     public int font_org_i = 12;
     public int font_height;
     public int form_x_desktop;
     public int form_y_desktop;
     public int sw_keyboard = 0;
     public int sw_on_keyboard = 0;
     /// <summary>
     /// The txt_ fields below hold indexes into Session.lang_a for each message key. lang_b fills
     /// them and returns false if any key is absent.
     /// </summary>
     public int txt_xx_1 = 0;
     public int txt_ok_0 = 0;
     public int txt_ok_1 = 0;
     public int txt_ok_2 = 0;
     public int txt_ok_3 = 0;
     public int txt_ng_1 = 0;
     public int txt_xx_none = 0;
     public int txt_ng_none = 0;
     public int txt_ng_same = 0;
     public int txt_ng_xxxx = 0;
     public int txt_ng_find = 0;
     public int txt_ng_data = 0;
     public int txt_person = 0;
     /// <summary>
     /// Display widths of the PERSON and PASSWORD labels. lang_b uses them to place the login input
     /// columns.
     /// </summary>
     public int txt_person_cnt = 0;
     public int txt_password = 0;
     public int txt_password_cnt = 0;
     public int txt_start_0 = 0;
     public int txt_start_1 = 0;
     public int txt_start_2 = 0;
     public int txt_start_3 = 0;
     public int txt_run = 0;
     public int txt_not_found = 0;
     public int x_window_size = 0;
     public int y_window_size = 0;
     public string text_s = "";
     public string time_s = "";
     public int db_reacord_cnt = 0;
     public string menu0_s = "ZZZZ";
     public string menu1_s = "00";
     public string menu2_s = "00";
     public string menu3_s = "00";
     /// <summary>
     /// Indexes into Session.Brush_nx. Slots 9 and 10 are filled in the constructor but have no
     /// named constant.
     /// </summary>
     public readonly int WHITE = 0;
     public readonly int LIGHTGRAY = 1;
     public readonly int BACKCOLOR = 2;
     public readonly int DARKGRAY = 3;
     public readonly int BLACK = 4;
     public readonly int YELOW = 5;
     public readonly int RED = 6;
     public readonly int GREEN = 7;
     public readonly int BLUE = 8;
     public int db_attr_cnt = 0;
     private string window_file_s = "";
     /// <summary>
     /// While sw_printer is nonzero, get_y_geta_f returns y_geta_printer; otherwise it returns 0.
     /// </summary>
     public int sw_printer = 0;
     public int y_geta_printer = 0;
     /// <summary>
     /// set_v must run first because the writer, the desktop size and the palette all read Session.
     /// The font is built from Session.font_org_s and font_org_i, which is 12 at this point, and
     /// lang_b may rebuild it later.
     /// </summary>
     public ii_z_mt_l( ScreenControl sc_ni , ixmenu_l form_ni , ii_z_l z_ni ) {
      set_v( z_ni );
      StringFormat_n = new StringFormat();
      window_write_n = new ii_write_l( Session );
      form_x_desktop = Session.X_MAX;
      form_y_desktop = Session.Y_MAX;
      Screen = sc_ni;
      form_n = form_ni;
      Session.Font_n = new Font(Session.font_org_s,font_org_i);
      Session.font_s = Session.font_org_s;
      Session.Brush_nx = new Brush[11];
      Session.Brush_nx[WHITE] = new SolidBrush(Color.FromArgb(255,255,255));
      Session.Brush_nx[LIGHTGRAY] = new SolidBrush(Color.FromArgb(224,224,224));
      // The background brush is a gray whose red, green and blue all equal Session.N_COLOR.
      Session.Brush_nx[BACKCOLOR] = new SolidBrush(Color.FromArgb(Session.N_COLOR,Session.N_COLOR,Session.N_COLOR));
      Session.Brush_nx[DARKGRAY] = new SolidBrush(Color.FromArgb(128,128,128));
      Session.Brush_nx[BLACK] = new SolidBrush(Color.FromArgb(0,0,0));
      Session.Brush_nx[YELOW] = new SolidBrush(Color.FromArgb(255,255,128));
      Session.Brush_nx[RED] = new SolidBrush(Color.FromArgb(255,128,192));
      Session.Brush_nx[GREEN] = new SolidBrush(Color.FromArgb(128,255,128));
      Session.Brush_nx[BLUE] = new SolidBrush(Color.FromArgb(128,192,255));
      Session.Brush_nx[9] = new SolidBrush(Color.FromArgb(255,191,127));
      Session.Brush_nx[10] = new SolidBrush(Color.FromArgb(192,128,255));
     }
     /// <summary>
     /// Returns the form's desktop position, or (0,0) if reading it throws.
     /// </summary>
     public Point window_point_n() {
      try {
       return form_n.DesktopLocation;
      }
      catch ( System.Exception ) {
       return new Point( 0 , 0 );
      };
     }
     /// <summary>
     /// Records the requested client size before applying it, so x_window_size and y_window_size
     /// always mirror the last request.
     /// </summary>
     public void window_size_v( int x , int y ) {
      x_window_size = x;
      y_window_size = y;
      form_n.ClientSize = new System.Drawing.Size( x_window_size , y_window_size );
     }
     /// <summary>
     /// Uses the size of a maximized window on the primary monitor, not the full screen bounds.
     /// </summary>
     public int x_desktop_size() {
      return SystemInformation.PrimaryMonitorMaximizedWindowSize.Width;
     }
     public int y_desktop_size() {
      return SystemInformation.PrimaryMonitorMaximizedWindowSize.Height;
     }
     /// <summary>
     /// Screen overload: passes printer flag 0 and the session's cell size, Session.X_WIDTH by
     /// Session.Y_HIGH.
     /// </summary>
     public bool text_renderer_b( Graphics Graphics_ni , string s_si , int x_ii , int y_ii , Font Font_ni , Color Color_ni , Brush Brush_ni , float left_fi , float top_fi , int len_ii ) {
      return text_renderer_b( 0 , Graphics_ni ,  s_si ,  x_ii ,  y_ii ,  Font_ni , Color_ni , Brush_ni , left_fi , top_fi , len_ii , Session.X_WIDTH , Session.Y_HIGH );
     }
     /// <summary>
     /// Draws a string on a grid of 1-based cells that are xx_ii wide and yy_ii high. It fills the
     /// background first, then draws either the whole string or one draw unit at a time. Example:
     /// x_ii 3, xx_ii 8 and left_fi 10 put the text at 26.
     /// </summary>
     public bool text_renderer_b( int printer_ii , Graphics Graphics_ni , string s_si , int x_ii , int y_ii , Font Font_ni , Color Color_ni , Brush Brush_ni , float left_fi , float top_fi , int len_ii , int xx_ii , int yy_ii ) {
      int length;
      float xText = ( x_ii - 1 ) * xx_ii + left_fi;
      float yTop = ( y_ii - 1 ) * yy_ii + top_fi;
      float yText = yTop + 1;
      float fillWidth,fillLeft;
      length = Session.form_length( s_si );
      // With len_ii 0, the fill starts half a cell in minus 2 and covers as many cells as the
      // string's form width, at least one. Example: 26 + 4 - 2 = 28. With len_ii n, it starts one
      // pixel left of the cell and spans n+1 cells minus one pixel. Example: len_ii 5 gives left
      // 25 and width 47.
      if ( 0 == len_ii ) {
       fillLeft = xx_ii * ( x_ii - 1 ) + xx_ii / 2 - 2 + left_fi;
       fillWidth = xx_ii * ( 0 == length ? 1 : length );
      }
      else {
       fillLeft = xx_ii * ( x_ii - 1 ) - 1 + left_fi;
       fillWidth = xx_ii * ( len_ii + 1 ) - 1;
      };
      bool result = true;
      fill_rect_geta_v( Graphics_ni , Brush_ni , fillLeft , yTop , fillWidth , yy_ii - 1 );
      // An empty string still gets its background filled and reports success.
      if ( Session.equal_b( s_si , "" ) ) return true;
      else {
       // In fixed-font mode on screen, cell alignment is skipped and the text is drawn in one
       // call.
       if ( sw_font_fix && 0 == printer_ii ) return text_renderer2_b( Graphics_ni , s_si , xText , yText , Font_ni , Color_ni );
       else {
        int pos = 0 , offset = 0;
        // Each draw unit from Session.draw_string_len is measured in cells by form_length, and the
        // pen then moves xx_ii times that count.
        for ( length = 1 ; Session.length( s_si ) > pos ; pos += length , length = 1 ) {
         length = Session.draw_string_len( s_si , pos );
         string chunk = Session.substring_s( s_si , pos , length );
         int chunkWidth = Session.form_length( chunk );
         // A one-cell unit other than a space is centered in its cell: offset = (xx_ii - glyph
         // width) / 2, floored at 0. Example: xx_ii 8 and a glyph 5 wide give (8-5)/2 = 1.
         if ( 1 < chunkWidth || Session.equal_b( chunk , " " ) ) offset = 0;
         else {
          offset = ( xx_ii - font_width( chunk ) ) / 2;
          if ( 0 > offset ) offset = 0;
         };
         // Screen output uses the caller's color. Printer output always uses black through
         // draw_string_geta_v.
         if ( 0 == printer_ii ) result = text_renderer2_b( Graphics_ni , chunk , xText + offset , yText , Font_ni , Color_ni );
         else {
          draw_string_geta_v( Graphics_ni , chunk , Font_ni , Brushes.Black , xText + offset , yText );
         };
         xText += xx_ii * chunkWidth;
        };
        return result;
       };
      };
     }
     /// <summary>
     /// When Session.os_c is not 'W', the text is drawn with DrawString using a black brush only
     /// for Color.Black and white otherwise. On 'W', TextRenderer draws with the exact color, and
     /// NoPrefix keeps '&amp;' from being treated as a mnemonic. Both paths add geta_font_high to
     /// y, and a thrown exception returns false.
     /// </summary>
     public bool text_renderer2_b( Graphics Graphics_ni , string s_si , float x_left_text_fi , float y_top_text_fi , Font Font_ni , Color Color_ni ) {
      try {
       if ( 'W' != Session.os_c ) Graphics_ni.DrawString( s_si , Font_ni , ( Color.Black == Color_ni ? Brushes.Black : Brushes.White ) , x_left_text_fi , y_top_text_fi + geta_font_high , StringFormat_n );
       else TextRenderer.DrawText( Graphics_ni , s_si , Font_ni , new Point( (int) x_left_text_fi , (int) ( y_top_text_fi + geta_font_high ) ) , Color_ni , TextFormatFlags.NoPrefix );
       return true;
      }
      catch ( System.Exception ) {
       return false;
      };
     }
     /// <summary>
     /// Both offset methods return 0, so fill_rect_geta_v passes its coordinates through unchanged.
     /// </summary>
     public int x_geta_java() {
      return 0;
     }
     public int y_geta_java() {
      return 0;
     }
     public void fill_rect_geta_v( Graphics Graphics_ni , Brush Brush_ni , float x_left_fi , float y_left_fi , float x_len_fi , float y_len_fi ) {
      Session.fill_rect_v( Graphics_ni , Brush_ni , x_left_fi + x_geta_java() , y_left_fi + y_geta_java() , x_len_fi , y_len_fi );
     }
     public float get_y_geta_f() {
      if ( 0 != sw_printer ) return y_geta_printer;
      else return 0;
     }
     /// <summary>
     /// Exceptions from drawing are swallowed so that one bad glyph does not stop the caller's
     /// loop.
     /// </summary>
     public void draw_string_geta_v( Graphics Graphics_ni , string s_si , Font Font_ni , Brush Brush_ni , float x_left_fi , float y_left_fi ) {
      try {
       Graphics_ni.DrawString( s_si , Font_ni , Brush_ni , x_left_fi , y_left_fi , StringFormat_n );
      }
      catch ( System.Exception ) {
      };
     }
     /// <summary>
     /// Measures the string doubled minus the string once, so any fixed margin the measurement adds
     /// per call cancels out. Example: (2w + m) - (w + m) = w.
     /// </summary>
     public int font_width( string s_si ) {
      return Session.x_font_size( s_si + s_si ) - Session.x_font_size( s_si );
     }
     /// <summary>
     /// Reads the language file &lt;bin path&gt;&lt;iv_s&gt;LANG&lt;lang_s&gt;&lt;os_c&gt;.TXT.
     /// Each line containing '=' is split at its first '=' into a name in lang_name_a and a value
     /// in lang_a at the same index; other lines are ignored. Reading goes on while read() returns
     /// 0, and only an end code of 1 counts as success.
     /// </summary>
     public bool lang_b() {
      ii_read_l reader = new ii_read_l( Session );
      int readResult,pos;
      string fileName,errHead,errTail;
      string[] fontParts;
      fileName = Session.get_bin_path_s() + Session.iv_s + "LANG" + Session.lang_s + Session.os_c + ".TXT";
      errHead = "Tool lang file is not found(";
      errTail = "=) ";
      if ( ! reader.open_b( fileName , "" ) ) return false;
      else {
       while ( 0 == ( readResult = reader.read() ) ) if ( -1 != ( pos = Session.index( reader.data_s , '=' ) ) ) {
        Session.add_v( Session.lang_name_a , Session.substring_s( reader.data_s , 0 , pos ) );
        Session.add_v( Session.lang_a , Session.substring_s( reader.data_s , pos + 1 ) );
       };
       reader.close_v();
       if ( 1 != readResult ) return false;
       else {
        // The FONT value has comma fields name, size and vertical offset, and a blank field keeps
        // the current setting. Example: " ,14,2" keeps the font name and sets size 14 and offset
        // 2. The font is then rebuilt.
        if ( -1 != ( pos = Session.index( Session.lang_name_a , "FONT" ,0) ) ) {
         fontParts = Session.split_sx( (string) Session.get_n( Session.lang_a , pos ) , ',' );
         if ( 0 < Session.count( fontParts ) && ! Session.equal_b( Session.trim_s( fontParts[0] ) , "" ) ) Session.font_org_s = Session.trim_s( fontParts[0] );
         if ( 1 < Session.count( fontParts ) && ! Session.equal_b( Session.trim_s( fontParts[1] ) , "" ) ) font_org_i = Session.to_int( Session.trim_s( fontParts[1] ) );
         if ( 2 < Session.count( fontParts ) && ! Session.equal_b( Session.trim_s( fontParts[2] ) , "" ) ) geta_font_high = Session.to_int( Session.trim_s( fontParts[2] ) );
         Session.Font_n = new Font(Session.font_org_s,font_org_i);
         Session.font_s = Session.font_org_s;
        };
        // Adds the person (8 long) and password (16 long) login fields. Later code reaches them as
        // indexes 0 and 1, which assumes security_a started empty. The password gets type2_c '*'.
        Session.add_v( Session.security_a , new ii_data_l( "ZZZZZZ_PERSON" , "" , "S" , 2 , 0 , 8 , 8 , 1 , Session ) );
        Session.add_v( Session.security_a , new ii_data_l( "ZZZZZZ_PASSWORD" , "" , "S" , 2 , 0 , 16 , 16 , 1 , Session ) );
        ((ii_data_l) Session.get_n( Session.security_a , 1 ) ).type2_c = '*';
        // Each required key is looked up in turn. The first missing one sets err_s to name the key
        // and the file and returns false, and the entries already added remain.
        if ( -1 == ( txt_start_0 = Session.index( Session.lang_name_a , "START_0" ,0) ) ) {
         Session.err_s = errHead + "SATRT_0" + errTail + fileName;
         return false;
        };
        if ( -1 == ( txt_start_1 = Session.index( Session.lang_name_a , "START_1" ,0) ) ) {
         Session.err_s = errHead + "SATRT_1" + errTail + fileName;
         return false;
        };
        if ( -1 == ( txt_start_2 = Session.index( Session.lang_name_a , "START_2" ,0) ) ) {
         Session.err_s = errHead + "SATRT_2" + errTail + fileName;
         return false;
        };
        if ( -1 == ( txt_start_3 = Session.index( Session.lang_name_a , "START_3" ,0) ) ) {
         Session.err_s = errHead + "SATRT_3" + errTail + fileName;
         return false;
        };
        if ( -1 == ( txt_xx_1 = Session.index( Session.lang_name_a , "XX_1" ,0) ) ) {
         Session.err_s = errHead + "XX_1" + errTail + fileName;
         return false;
        };
        if ( -1 == ( txt_ok_0 = Session.index( Session.lang_name_a , "OK_0" ,0) ) ) {
         Session.err_s = errHead + "OK_0" + errTail + fileName;
         return false;
        };
        if ( -1 == ( txt_ok_1 = Session.index( Session.lang_name_a , "OK_1" ,0) ) ) {
         Session.err_s = errHead + "OK_1" + errTail + fileName;
         return false;
        };
        if ( -1 == ( txt_ok_2 = Session.index( Session.lang_name_a , "OK_2" ,0) ) ) {
         Session.err_s = errHead + "OK_2" + errTail + fileName;
         return false;
        };
        if ( -1 == ( txt_ok_3 = Session.index( Session.lang_name_a , "OK_3" ,0) ) ) {
         Session.err_s = errHead + "OK_3" + errTail + fileName;
         return false;
        };
        if ( -1 == ( txt_ng_1 = Session.index( Session.lang_name_a , "NG_1" ,0) ) ) {
         Session.err_s = errHead + "NG_1" + errTail + fileName;
         return false;
        };
        if ( -1 == ( txt_xx_none = Session.index( Session.lang_name_a , "XX_NONE" ,0) ) ) {
         Session.err_s = errHead + "XX_NONE" + errTail + fileName;
         return false;
        };
        if ( -1 == ( txt_ng_none = Session.index( Session.lang_name_a , "NG_NONE" ,0) ) ) {
         Session.err_s = errHead + "NG_NONE" + errTail + fileName;
         return false;
        };
        if ( -1 == ( txt_ng_same = Session.index( Session.lang_name_a , "NG_SAME" ,0) ) ) {
         Session.err_s = errHead + "NG_SAME" + errTail + fileName;
         return false;
        };
        if ( -1 == ( txt_ng_xxxx = Session.index( Session.lang_name_a , "NG_XXXX" ,0) ) ) {
         Session.err_s = errHead + "NG_XXXX" + errTail + fileName;
         return false;
        };
        if ( -1 == ( txt_ng_find = Session.index( Session.lang_name_a , "NG_FIND" ,0) ) ) {
         Session.err_s = errHead + "NG_FIND" + errTail + fileName;
         return false;
        };
        if ( -1 == ( txt_ng_data = Session.index( Session.lang_name_a , "NG_DATA" ,0) ) ) {
         Session.err_s = errHead + "NG_DATA" + errTail + fileName;
         return false;
        };
        if ( -1 == ( txt_run = Session.index( Session.lang_name_a , "RUN" ,0) ) ) {
         Session.err_s = errHead + "RUN" + errTail + fileName;
         return false;
        };
        if ( -1 == ( txt_person = Session.index( Session.lang_name_a , "PERSON" ,0) ) ) {
         Session.err_s = errHead + "PERSON" + errTail + fileName;
         return false;
        };
        // txt_person is known to be at least 0 here, so the width always comes from the label. The
        // person field starts 5 columns after the PERSON label width, and the password field at
        // both label widths plus 15. Example: widths 6 and 8 give columns 11 and 29.
        txt_person_cnt = -1 < txt_person ? Session.form_length( (string) Session.get_n( Session.lang_a , txt_person ) ) : 0;
        ((ii_data_l) Session.get_n( Session.security_a , 0 ) ).column = txt_person_cnt + 5;
        if ( -1 == ( txt_password = Session.index( Session.lang_name_a , "PASSWORD" ,0) ) ) {
         Session.err_s = errHead + "PASSWORD" + errTail + fileName;
         return false;
        };
        txt_password_cnt = -1 < txt_password ? Session.form_length( (string) Session.get_n( Session.lang_a , txt_password ) ) : 0;
        ((ii_data_l) Session.get_n( Session.security_a , 1 ) ).column = txt_person_cnt + txt_password_cnt + 15;
        if ( -1 == ( txt_not_found = Session.index( Session.lang_name_a , "NOT_FOUND" ,0) ) ) {
         Session.err_s = errHead + "NOT_FOUND" + errTail + fileName;
         return false;
        };
        return true;
       };
      };
     }
     /// <summary>
     /// Cuts the executable path after the later of the last directory separator (the first
     /// character of Session.dir_s) and the last space. Example: a path ending in \bin\run.exe
     /// yields run.exe. The title then joins the slot number, the program count and the job,
     /// system, server[\instance] and language, with the job name in () and the title in [] only
     /// when set. It reads program_list_n, so that must be assigned first.
     /// </summary>
     public void title_bar_v() {
      string exeName = Session.exe_name_s;
      int sepPos = Session.last_index( Session.exe_name_s , Session.get_c( Session.dir_s , 0 ) );
      int spacePos = Session.last_index( Session.exe_name_s , ' ' );
      if ( sepPos < spacePos ) sepPos = spacePos;
      if ( 0 < sepPos ) exeName = Session.substring_s( Session.exe_name_s , sepPos + 1 );
      text_s = window_s + " " + Session.to_string_s( Session.count( program_list_n.a ) ) + "/" + Session.job_s + "/" + Session.system_s + "/" + Session.server_name_s + ( ! Session.equal_b( Session.instance_s , "" ) ? "\\" + Session.instance_s : "" ) + "/" + Session.lang_s + " " + ( Session.equal_b( Session.job_name_s , "" ) ? "" : "(" + Session.job_name_s + ")" ) + ( Session.equal_b( Session.title_s , "" ) ? "" : "[" + Session.title_s + "]" ) + " I " + Session.version_s + " " + exeName;
      try {
       form_n.Text = text_s;
      }
      catch ( System.Exception ) {
      };
     }
     /// <summary>
     /// Tries slots 00 to 99 in order. A slot is taken when Session.read on its $WINDOWnn$.$$$ file
     /// returns more than 1 and the writer can open that file. The writer stays open until
     /// window_end_v.
     /// </summary>
     public bool window_begin_b() {
      int number;
      string fileName,numberText;
      ii_zz_l buffer = new ii_zz_l();
      for ( number = 0 ; 100 > number ; number ++ ) {
       numberText = Session.to_string_s( number , 2 );
       fileName = Session.get_tmp_path_s( Session.dir_s ) + "$WINDOW" + numberText + "$.$$$";
       if ( 1 < Session.read( fileName , "" , buffer ) ) if ( window_write_n.open_b( fileName , "" , "" ) ) {
        window_s = numberText;
        window_file_s = fileName;
        return true;
       };
      };
      Session.err_s = "window 99 orver";
      sw_err = 9;
      return false;
     }
     /// <summary>
     /// Cancels the socket receive first. The slot file is closed and deleted only if
     /// window_begin_b claimed one.
     /// </summary>
     public void window_end_v() {
      socket_n.receive_cancel();
      if ( ! Session.equal_b( window_file_s , "" ) ) {
       window_write_n.close_v();
       Session.delete_file_b( window_write_n.file_s , "" );
      };
     }
     /// <summary>
     /// One-shot write: returns false if the file cannot be opened, and otherwise closes it even
     /// when the write fails, returning the write result.
     /// </summary>
     public bool write_b( string file_si , string append_si , string encoding_si , string data_si ) {
      bool ok;
      ii_write_l writer = new ii_write_l( Session );
      if ( ! writer.open_b( file_si , append_si , encoding_si ) ) return false;
      else {
       ok = writer.write_b( data_si );
       writer.close_v();
       return ok;
      };
     }
     /// <summary>
     /// Places each character at x_fi and advances by its form width times width_fi. A width of 0
     /// becomes the average width of 'X' over ten characters. A character whose kind_code is UNION
     /// is drawn at the previous character's position so it overlays it. Example: width 7 puts two
     /// one-cell characters at x and x+7.
     /// </summary>
     public void draw_string_v( Graphics Graphics_ni , float width_fi , string s_si , Font Font_ni , Brush Brush_ni , float x_fi , float y_fi ) {
      string ch = "";
      float prevX = x_fi;
      if ( 0 == width_fi ) width_fi = Graphics_ni.MeasureString( "XXXXXXXXXX" , Font_ni ).Width / 10;
      for ( int index = 0 ; Session.length( s_si ) > index ; index ++ ) {
       ch = "" + Session.get_c( s_si , index );
       // A high surrogate is joined with the next char, and index is advanced inside the call so
       // the low surrogate is not drawn again.
       if ( Session.is_surrogate_b( Session.get_c( s_si , index ) ) && Session.length( s_si ) > index + 1 ) ch += Session.get_c( s_si , index = ( index + 1 ) );
       try {
        Graphics_ni.DrawString( ch , Font_ni , Brush_ni , ( Session.UNION == Session.kind_code( Session.get_c( ch , 0 ) ) ? prevX : x_fi ) , y_fi , StringFormat_n );
       }
       catch ( System.Exception ) {
       };
       prevX = x_fi;
       x_fi += Session.form_length( Session.get_c( ch , 0 ) ) * width_fi;
      };
     }
     public void on_ime_v() {
      Screen.ImeMode = ImeMode.On;
     }
     public void off_ime_v() {
      Screen.ImeMode = ImeMode.Off;
     }
     /// <summary>
     /// Prefixes the temp directory unless program_c is 'F' or the name already contains ':', '\'
     /// or '/'. Example: "A.TXT" gets the prefix, "C:\A.TXT" is returned unchanged.
     /// </summary>
     public string get_tmp_file_s( string si ) {
      return ( 'F' == program_c || -1 != Session.index_any( si , new char[]{ ':' , '\\' , '/' } ) ? "" : Session.get_tmp_path_s( Session.dir_s ) ) + si;
     }
     /// <summary>
     /// Passes at once when the menu permission is "ZZZZ". Otherwise it passes only when the main
     /// program is MENU and the menu security is "A". Any other main program fails with the
     /// permission error.
     /// </summary>
     public bool menu_check_b( string op_si ) {
      if ( ! Session.equal_b( Session.menu_permission_s , "ZZZZ" ) ) if ( Session.equal_b( Session.main_program_s , "MENU" ) ) {
       if ( ! Session.equal_b( Session.menu_security_s , "A" ) ) {
        Session.err_s = "(" + op_si + ") _MENU_SECURITY!='A'";
        return false;
       };
      }
      else {
       Session.err_s = "(" + op_si + ") _MENU_PERMISSION!='ZZZZ'";
       return false;
      };
      return true;
     }
     /// <summary>
     /// Checks in order: the menu permission must be "ZZZZ", and permission_si must be exactly 4
     /// characters. Under the MENU main program, security "X" is rejected, and a permission other
     /// than "ZZZZ" needs the person permission to be "ZZZZ" or equal to it. Example: permission
     /// "AB01" with person permission "AB01" passes.
     /// </summary>
     public bool check_permission_b( string permission_si , string op_si ) {
      if ( ! Session.equal_b( Session.menu_permission_s , "ZZZZ" ) ) {
       Session.err_s = "(" + op_si + ") _MENU_PERMISSION!='ZZZZ'";
       return false;
      };
      if ( 4 != Session.length( permission_si ) ) {
       Session.err_s = "(" + op_si + ") @LENGTH!=4 (" + permission_si + ")";
       return false;
      };
      if ( Session.equal_b( Session.main_program_s , "MENU" ) ) {
       if ( Session.equal_b( Session.menu_security_s , "X" ) ) {
        Session.err_s = "(" + op_si + ") _MENU_SECURITY='X'";
        return false;
       };
       if ( ! Session.equal_b( permission_si , "ZZZZ" ) ) if ( ! Session.equal_b( Session.person_permission_s , "ZZZZ" , permission_si ) ) {
        Session.err_s = "(" + op_si + ") _PERSON_PERMISSION!='" + permission_si + "'";
        return false;
       };
      };
      return true;
     }
     /// <summary>
     /// Clears the program and copy lists before loading, so a failure leaves them empty and
     /// program_a_max at 0. In menu mode under the MENU main program, the list comes from
     /// _MENU.TXT; otherwise job_program_b builds the UNION query that the SQL helper runs into
     /// program_a.
     /// </summary>
     public bool read_program_b() {
      Session.clear_v( Session.program_name_a );
      Session.clear_v( Session.program_a );
      Session.program_a_max = 0;
      Session.clear_v( Session.copy_etc_name_a );
      Session.clear_v( Session.copy_etc_start_a );
      Session.clear_v( Session.copy_etc_end_a );
      if ( Session.equal_b( Session.main_program_s , "MENU" ) && 'M' == program_c ) {
       Session.inp_out_s = "OUT";
       if ( ! Screen.program_b( Session.get_bin_path_s() + Session.iv_s + "_MENU.TXT" ) ) return false;
      }
      else {
       if ( ! job_program_b() ) return false;
       if ( 0 != sql_n.sql_dbo_zzzz( Session.program_a , Session.sql_program_s ) ) return false;
      };
      if ( 0 == Session.count( Session.program_a ) ) {
       Session.err_s = "PROGRAM IS NULL";
       return false;
      };
      Session.program_a_max = Session.count( Session.program_a );
      return true;
     }
     /// <summary>
     /// Drops one leading '&amp;' and one trailing '.'. Example: "&amp;T1." becomes "T1".
     /// </summary>
     public string alias_s( string alias_si ) {
      int head = 0 , tail = 0;
      if ( Session.starts_with_b( alias_si , "&" ) ) head = 1;
      if ( Session.ends_with_b( alias_si , "." ) ) tail = 1;
      return Session.substring_s( alias_si , head , Session.length( alias_si ) - head - tail );
     }
     /// <summary>
     /// The result has a leading and a trailing space so it can be spliced between other arguments.
     /// </summary>
     public string bat_param_s() {
      return " " + Session.iv_s + " " + Session.lang_system_s + " " + Session.real_test_s + " " + Session.system_s + " " + Session.job_s + " ";
     }
     /// <summary>
     /// Takes the alias from a dotted name. With exactly two parts whose first starts with 'S', the
     /// alias is that part without the 'S'; otherwise it is the second-to-last part. Examples:
     /// "S1.COL" gives "1", "A.B.COL" gives "B". A name with no dot falls back to
     /// program_n.table_alias_s.
     /// </summary>
     public string set_alias_s( string name_si ) {
      string[] parts = Session.split_sx( name_si , '.' );
      string alias = "";
      if ( 1 < Session.count( parts ) ) alias = ( 2 == Session.count( parts ) && Session.starts_with_b( Session.trim_s( parts[0] ) , "S" ) ? Session.substring_s( Session.trim_s( parts[0] ) , 1 ) : Session.trim_s( parts[ Session.count( parts ) - 2 ] ) );
      return ( Session.equal_b( alias , "" ) ? program_n.table_alias_s : alias );
     }
     /// <summary>
     /// Omits the dot when no alias can be found, so the bare column text is returned.
     /// </summary>
     public string set_alias_column_name_s( string name_si ) {
      string alias = set_alias_s( name_si );
      return alias + ( Session.equal_b( alias , "" ) ? "" : "." ) + Session.dot_string_s( name_si );
     }
     /// <summary>
     /// Each comma-separated name goes through Session.dot_string_s and is rejoined with commas.
     /// Only the whole string is trimmed, and blank input gives "".
     /// </summary>
     public string set_column_names_s( string names_si ) {
      names_si = Session.trim_s( names_si );
      if ( Session.equal_b( names_si , "" ) ) return "";
      else {
       string[] names = Session.split_sx( names_si , ',' );
       string result = "" , sep = "";
       for ( int index = 0 ; index < Session.count( names ) ; index ++ ) {
        result += sep + Session.dot_string_s( names[index] );
        sep = ",";
       };
       return result;
      };
     }
     /// <summary>
     /// Resets the four counters, then counts the leading '@', '*', '&amp;' and '#' marks of
     /// data_ni.alias_s, stopping at the first other character. Example: "@@&amp;T." gives 2 '@', 1
     /// '&amp;' and the alias "T".
     /// </summary>
     public string alias_s( ii_zz_l sya_ni , ii_zz_l at_ni , ii_zz_l ast_ni , ii_zz_l amp_ni , ii_data_l data_ni ) {
      int pos;
      string alias;
      amp_ni.i = at_ni.i = ast_ni.i = sya_ni.i = 0;
      for ( pos = 0 ; Session.length( data_ni.alias_s ) > pos ; pos ++ ) if ( '@' == Session.get_c( data_ni.alias_s , pos ) ) at_ni.i ++;
      else if ( '*' == Session.get_c( data_ni.alias_s , pos ) ) ast_ni.i ++;
      else if ( '&' == Session.get_c( data_ni.alias_s , pos ) ) amp_ni.i ++;
      else if ( '#' == Session.get_c( data_ni.alias_s , pos ) ) sya_ni.i ++;
      else {
       break;
      };
      // The rest, minus a trailing '.', is the alias. If it is empty, the alias is derived from
      // the field name.
      alias = Session.substring_s( data_ni.alias_s , pos , Session.length( data_ni.alias_s ) - pos - ( Session.ends_with_b( data_ni.alias_s , "." ) ? 1 : 0 ) );
      if ( Session.equal_b( alias , "" ) ) alias = set_alias_s( data_ni.name_s );
      return ( Session.equal_b( alias , "" ) ? set_alias_s( data_ni.name_s ) : alias );
     }
     public string set_where_s( ii_data_l data_ni ) {
      string op;
      string likeMode = "";
      string data = data_ni.data_s;
      if ( Session.equal_b( Session.get_c( data_ni.type1_s , 0 ) , '+' , '-' , 'F' ) ) {
       op = ">=";
       if ( Session.equal_b( data , "" ) ) data = "0";
      }
      else if ( 'E' == Session.get_c( data_ni.type1_s , 0 ) ) {
       // Data shorter than 8 characters becomes the fixed value 17530101. For db_c 'I' it is
       // rewritten as YYYY-MM-DD 00:00:00.
       if ( Session.length( data ) < 8 ) data = "17530101";
       if ( 'I' == Session.db_c ) data = Session.substring_s( data , 0 , 4 ) + "-" + Session.substring_s( data , 4 , 2 ) + "-" + Session.substring_s( data , 6 , 2 ) + " 00:00:00";
       op = ">=";
      }
      else {
       op = " LIKE ";
       likeMode = "L";
      };
      if ( 'O' == data_ni.mark2_c ) {
       op = "=";
       likeMode = "";
      };
      if ( ! Session.equal_b( data_ni.mark3_s , "" ) ) {
       op = data_ni.mark3_s;
       likeMode = "";
      };
      if ( Session.equal_b( data_ni.mark3_s , "L" , "I" , "E" ) ) {
       op = " LIKE ";
       likeMode = data_ni.mark3_s;
      };
      // A non-empty select_s replaces the column name, after its ?name? placeholders are filled by
      // edit_s.
      return ( Session.equal_b( data_ni.select_s , "" ) ? set_alias_column_name_s( data_ni.name_s ) : edit_s( data_ni.select_s ) ) + op + sql_data_s( data_ni , likeMode );
     }
     public string check_and_s( string check_si , string check63_si , string check64_si , string check65_si , string check66_si ) {
      // check63_si is left out for SECTION2 and LISTBOX2 checks. An all-blank result adds nothing;
      // otherwise the result is wrapped as " AND(...)" plus a newline.
      string cond = Session.trim_s( ( Session.starts_with_b( check_si , "SECTION2" ) || Session.starts_with_b( check_si , "LISTBOX2" ) ? "" : check63_si ) + check64_si + check65_si + check66_si );
      return ( Session.equal_b( cond , "" ) ? "" : " AND(" + cond + ")" + Session.new_line_s() );
     }
     /// <summary>
     /// Configures index 0 of common_a, which assumes _COUNTER is the first entry added.
     /// </summary>
     public void common_counter_v() {
      Session.add_v( Session.common_a , new ii_data_l( "_COUNTER" , Session ) );
      ((ii_data_l) Session.get_n( Session.common_a , 0 ) ).length0 = 3;
      ((ii_data_l) Session.get_n( Session.common_a , 0 ) ).length1 = 3;
      ((ii_data_l) Session.get_n( Session.common_a , 0 ) ).type1_s = "+";
     }
     /// <summary>
     /// Updates the first entry named s1_si, or appends a new one, and returns that entry either
     /// way.
     /// </summary>
     public ii_data_l common_set_data_n( string s1_si , string s2_si ) {
      int index;
      for ( index = 0 ; Session.count( Session.common_a ) > index ; index ++ ) if ( Session.equal_b( s1_si , ((ii_data_l) Session.get_n( Session.common_a , index ) ).name_s ) ) {
       ((ii_data_l) Session.get_n( Session.common_a , index ) ).data_s = s2_si;
       break;
      };
      if ( Session.count( Session.common_a ) <= index ) {
       Session.add_v( Session.common_a , new ii_data_l( s1_si , s2_si , "" , Session ) );
       index = Session.count( Session.common_a ) - 1;
      };
      return (ii_data_l) Session.get_n( Session.common_a , index );
     }
     /// <summary>
     /// Splits at the first '='. The name is trimmed and upper-cased, and the value is only
     /// trimmed. Example: " a = b " gives "A" and "b". Without '=', the whole string becomes the
     /// name and the result is false.
     /// </summary>
     public bool name_value_b( ii_zz_l name_ni , ii_zz_l value_ni , string s_si ) {
      int pos;
      if ( -1 == ( pos = Session.index( s_si , '=' ) ) ) {
       name_ni.s = Session.to_upper_s( Session.trim_s( s_si ) );
       value_ni.s = "";
       return false;
      };
      name_ni.s = Session.to_upper_s( Session.trim_s( Session.substring_s( s_si , 0 , pos ) ) );
      value_ni.s = Session.trim_s( Session.substring_s( s_si , pos + 1 ) );
      return true;
     }
     /// <summary>
     /// Returns the expanded text whether or not expansion succeeded. A failure shows only in
     /// Session.err_s.
     /// </summary>
     public string edit_s( string s_si ) {
      ii_zz_l buffer = new ii_zz_l();
      edit_b( buffer , s_si );
      return buffer.s;
     }
     /// <summary>
     /// Replaces each ?name? in the template with the value program_n.set_data_b gives for that
     /// name. A single quote in the template toggles quote state, and values inside quotes are
     /// escaped, so "A='?X?'" with X = O'K becomes A='O''K'. An empty name or a failed lookup keeps
     /// the placeholder text and records only the first error, and scanning continues.
     /// </summary>
     public bool edit_b( ii_zz_l s_ni , string s_si ) {
      bool ok = true;
      int start = 0, pos, inQuote = 0;
      string dataName = "" , errText = "";
      s_ni.s = "";
      ii_zz_l value = new ii_zz_l();
      ii_zz_l type = new ii_zz_l();
      pos = 0;
      while ( Session.length( s_si ) > pos ) {
       if ( '\'' == Session.get_c( s_si , pos ) ) {
        if ( 0 == inQuote ) inQuote = 1;
        else inQuote = 0;
       }
       else if ( '?' == Session.get_c( s_si , pos ) ) {
        s_ni.s += Session.substring_s( s_si , start , pos - start );
        start = pos;
        // An opening '?' without a closing one stops scanning, and the rest is copied unchanged by
        // the tail step below.
        if ( -1 == ( pos = Session.index( s_si , '?' , start + 1 ) ) ) {
         if ( Session.equal_b( errText , "" ) ) errText = "? not Even";
         ok = false;
         break;
        };
        dataName = Session.substring_s( s_si , start + 1 , pos - start - 1 );
        if ( Session.equal_b( dataName , "" ) || ! program_n.set_data_b( value , type , dataName ) ) {
         if ( Session.equal_b( errText , "" ) ) if ( Session.equal_b( dataName , "" ) ) errText = "data name is space";
         else errText = Session.err_s;
         ok = false;
         s_ni.s += Session.substring_s( s_si , start , pos - start + 1 );
        }
        else {
         // An empty numeric value becomes "0". An empty value directly between two quotes becomes
         // one space, so '?N?' yields ' '.
         if ( Session.equal_b( value.s , "" ) && Session.equal_b( type.c , '+' , '-' ) ) value.s = "0";
         if ( Session.equal_b( value.s , "" ) && 0 < Session.length( s_ni.s ) && '\'' == Session.get_c( s_ni.s , Session.length( s_ni.s ) - 1 ) && pos + 1 < Session.length( s_si ) && '\'' == Session.get_c( s_si , pos + 1 ) ) value.s = " ";
         s_ni.s += ( 1 == inQuote ? sql_string_s( value.s ) : value.s );
        };
        // Moves start past the closing '?'. The loop's increment then resumes scanning after it,
        // and a placeholder at the very end ends the loop.
        if ( ( start = pos + 1 ) >= Session.length( s_si ) ) {
         break;
        };
       };
       pos ++;
      };
      if ( start < Session.length( s_si ) ) s_ni.s += Session.substring_s( s_si , start );
      if ( ! ok ) Session.err_s = errText;
      return ok;
     }
     /// <summary>
     /// Loads Session.fix_a with the "@" selection and succeeds only when the SQL helper returns 0.
     /// </summary>
     public bool init_fix_b() {
      if ( 0 != sql_n.select_etc( Session.fix_a , "@" ) ) return false;
      else return true;
     }
     /// <summary>
     /// Returns true when a value changed or a new entry was appended, and false when the existing
     /// entry already holds data_si. After an append, get_name_data_n is null, because the
     /// preceding lookup missed.
     /// </summary>
     public bool set_name_data_b( ArrayList a_ai , string name_si , string data_si ) {
      if ( get_name_b( a_ai , name_si ) ) {
       if ( Session.equal_b( data_si , get_name_data_n.data_s ) ) return false;
       else {
        get_name_data_n.data_s = data_si;
        return true;
       };
      };
      Session.add_v( a_ai , new ii_data_l( name_si , data_si , "" , Session ) );
      return true;
     }
     public bool get_name_add_b( ArrayList a_ai , string name_si ) {
      return get_name_b( a_ai , name_si , 1 );
     }
     public bool get_name_b( ArrayList a_ai , string name_si ) {
      return get_name_b( a_ai , name_si , 0 );
     }
     /// <summary>
     /// Searches linearly and keeps the first name match. With sw_ii 1, a miss appends an empty
     /// entry and reports it as found.
     /// </summary>
     private bool get_name_b( ArrayList a_ai , string name_si , int sw_ii ) {
      for ( int index = 0 ; Session.count( a_ai ) > index ; index ++ ) if ( Session.equal_b( name_si , ((ii_data_l) Session.get_n( a_ai , index ) ).name_s ) ) {
       get_name_data_n = (ii_data_l) Session.get_n( a_ai , index );
       return true;
      };
      if ( 1 == sw_ii ) {
       Session.add_v( a_ai , get_name_data_n = new ii_data_l( name_si , "" , "" , Session ) );
       return true;
      };
      get_name_data_n = null;
      return false;
     }
     /// <summary>
     /// Loads Session.sw_a with the "%" selection and succeeds only when the SQL helper returns 0.
     /// </summary>
     public bool init_sw_b() {
      if ( 0 != sql_n.select_etc( Session.sw_a , "%" ) ) return false;
      else return true;
     }
     /// <summary>
     /// Splits job_s as 4+2+2+2 characters into MENU0 to MENU3 and reads that menu row for the
     /// current language. Cancelled rows are skipped, and in REAL mode so are test rows. Row
     /// columns 0 to 4 are COPY1 to COPY5, and 5 to 9 are permission, part, security, kind and
     /// name. program_n must be set, because the permission default is written to it.
     /// </summary>
     public bool job_program_b() {
      Session.sql_program_s = "";
      string unionSep = "";
      string sql;
      int copyCount;
      string copyJob;
      int index;
      sql = "SELECT ZZZZZZ_COPY1,ZZZZZZ_COPY2,ZZZZZZ_COPY3,ZZZZZZ_COPY4,ZZZZZZ_COPY5,ZZZZZZ_PERMISSION,ZZZZZZ_PART,ZZZZZZ_SECURITY,ZZZZZZ_PROGRAM_KIND,ZZZZZZ_MENU FROM " + sql_n.m_real_dbo_zzzzzz_s() + "_I_MENU_TABLE WHERE ZZZZZZ_LANG=" + sql_char_s( Session.lang_s ) + " AND ZZZZZZ_MENU0='" + sql_string_s( Session.substring_s( Session.job_s , 0 , 4 ) ) + "' AND ZZZZZZ_MENU1='" + sql_string_s( Session.substring_s( Session.job_s , 4 , 2 ) ) + "' AND ZZZZZZ_MENU2='" + sql_string_s( Session.substring_s( Session.job_s , 6 , 2 ) ) + "' AND ZZZZZZ_MENU3='" + sql_string_s( Session.substring_s( Session.job_s , 8 , 2 ) ) + "'" + ( Session.equal_b( Session.test_s , "REAL" ) ? " AND ZZZZZZ_TEST=' '" : "" ) + " AND Z_CANCEL=' '";
      if ( 0 != sql_n.sql_dbo_zzzz( sql ) ) return false;
      else if ( 0 == Session.db_record_cnt ) {
       Session.err_s = "Menu \"" + Session.job_s + "\" is not found";
       return false;
      }
      else {
       // Permission, part, security, kind and job name come from the requested job's row, even
       // when the copy chain below replaces the row.
       Session.menu_permission_s = (string) Session.get_n( sql_n.sql_a , 5 );
       program_n.job_permission_default_s = Session.menu_permission_s;
       Session.part_s = (string) Session.get_n( sql_n.sql_a , 6 );
       Session.menu_security_s = (string) Session.get_n( sql_n.sql_a , 7 );
       Session.menu_kind_s = (string) Session.get_n( sql_n.sql_a , 8 );
       Session.inp_out_s = ( Session.equal_b( Session.menu_kind_s , "INPUT" ) ? "INP" : "OUT" );
       Session.job_name_s = (string) Session.get_n( sql_n.sql_a , 9 );
       Session.add_v( Session.program_name_a , Session.job_s );
       // While COPY2 holds "ZZZZZZZZZZ", COPY1 names another job whose row replaces the current
       // one, and each hop is listed in program_name_a. Five hops succeed; a sixth fails with the
       // 5 OVER error.
       for ( copyCount = 0 ; Session.equal_b( (string) Session.get_n( sql_n.sql_a , 1 ) , "ZZZZZZZZZZ" ) ; copyCount ++ ) {
        copyJob = Session.trim_s( (string) Session.get_n( sql_n.sql_a , 0 ) );
        Session.add_v( Session.program_name_a , copyJob );
        sql = "SELECT ZZZZZZ_COPY1,ZZZZZZ_COPY2,ZZZZZZ_COPY3,ZZZZZZ_COPY4,ZZZZZZ_COPY5,ZZZZZZ_PERMISSION,ZZZZZZ_PART,ZZZZZZ_SECURITY,ZZZZZZ_PROGRAM_KIND,ZZZZZZ_MENU FROM " + sql_n.m_real_dbo_zzzzzz_s() + "_I_MENU_TABLE WHERE ZZZZZZ_LANG=" + sql_char_s( Session.lang_s ) + " AND ZZZZZZ_MENU0='" + sql_string_s( Session.substring_s( copyJob , 0 , 4 ) ) + "' AND ZZZZZZ_MENU1='" + sql_string_s( Session.substring_s( copyJob , 4 , 2 ) ) + "' AND ZZZZZZ_MENU2='" + sql_string_s( Session.substring_s( copyJob , 6 , 2 ) ) + "' AND ZZZZZZ_MENU3='" + sql_string_s( Session.substring_s( copyJob , 8 , 2 ) ) + "'" + ( Session.equal_b( Session.test_s , "REAL" ) ? " AND ZZZZZZ_TEST=' '" : "" ) + " AND Z_CANCEL=' '";
        if ( 0 != sql_n.sql_dbo_zzzz( sql ) ) return false;
        else if ( 0 == Session.db_record_cnt ) {
         Session.err_s = "Copy Menu \"" + copyJob + "(" + Session.job_s + ")\" is not found";
         return false;
        }
        else if ( 5 <= copyCount ) {
         Session.err_s = "MENU 'ZZZZZZZZZZ' 5 OVER (" + copyJob + "(" + Session.job_s + "))";
         return false;
        };
       };
       // The final row's five copy columns are appended after the job and its hops. Blank names
       // are kept in the list but skipped in the query.
       for ( index = 0 ; index < 5 ; index ++ ) Session.add_v( Session.program_name_a , Session.trim_s( (string) Session.get_n( sql_n.sql_a , index ) ) );
       for ( index = 0 ; index < Session.count( Session.program_name_a ) ; index ++ ) if ( ! Session.equal_b( (string) Session.get_n( Session.program_name_a , index ) , "" ) ) {
        // Each non-blank name gets its own SELECT tagged with its list position, and lines whose
        // program starts with '*' are left out. ORDER BY 1,2 sorts by that tag, then by sequence.
        // Example: names [job, "A", "", "", "", ""] give two SELECTs tagged '0' and '1'.
        Session.sql_program_s += unionSep + "SELECT '" + index + "',ZZZZZZ_SEQ,ZZZZZZ_PROGRAM FROM " + sql_n.m_real_dbo_zzzzzz_s() + "_I_PROGRAM_TABLE WHERE ZZZZZZ_JOB='" + sql_string_s( (string) Session.get_n( Session.program_name_a , index ) ) + "' AND Z_CANCEL=' ' AND ZZZZZZ_PROGRAM NOT LIKE '*%'";
        unionSep = " UNION ";
       };
       Session.sql_program_s += " ORDER BY 1,2";
       return true;
      };
     }
     /// <summary>
     /// Always traces the message with CR and LF turned into spaces, but writes to the error table
     /// only in REAL mode. The stored text is cut so that its running form width stays at most
     /// 49998. The insert's result is not checked.
     /// </summary>
     public void error_log_v( string msg_si ) {
      int width = 0;
      ii_zz_l pos = new ii_zz_l();
      trace_v( 0 , Session.replace_s( Session.replace_s( msg_si , '\r' , ' ' ) , '\n' , ' ' ) );
      if ( ! Session.equal_b( Session.test_s , "REAL" ) ) return;
      width = 0;
      pos.i = 0;
      for ( ; pos.i < Session.length( msg_si ) ; width += Session.form_length( pos , Session.get_c( msg_si , pos.i ) ) , pos.i ++ ) if ( 49998 < width + Session.form_length( pos , Session.get_c( msg_si , pos.i ) ) ) {
       break;
      };
      sql_n.sql_dbo_zzzz( "INSERT INTO " + sql_n.m_real_dbo_zzzzzz_s() + "_I_ERROR_TABLE(" + z_insert_name_s() + ",ZZZZZZ_TIME,ZZZZZZ_JOB,ZZZZZZ_COMPUTER,ZZZZZZ_ERROR) VALUES(" + z_insert_value_s() + "," + Db.now17_s + "," + sql_char_s( Session.job_s ) + "," + sql_char_s( Session.computer_s ) + "," + sql_nchar_s( Session.substring_s( msg_si , 0 , pos.i ) ) + ")" );
     }
     /// <summary>
     /// exe_option_s is set before the file is read, so it changes even when this returns false.
     /// The first line must hold exactly 11 tab-separated fields. Fields 0 to 6 are trimmed, and 7
     /// to 9 are kept as they are. Field 10 must pass pwd32check_b. All session fields are
     /// overwritten before that check runs.
     /// </summary>
     public bool option_b( string s2_si ) {
      string[] fields;
      ii_read_l reader = new ii_read_l( Session );
      Session.exe_option_s = Session.exe_param_s + " " + s2_si;
      if ( ! reader.open_b( Session.get_bin_path_s() + s2_si , "" ) ) return false;
      else if ( 0 != reader.read() ) {
       reader.close_v();
       return false;
      }
      else {
       reader.close_v();
       fields = Session.split_sx( reader.data_s , '\t' );
       if ( 11 == Session.count( fields ) ) {
        Session.lang_system_s = Session.trim_s( fields[0] );
        Session.server_name_s = Session.trim_s( fields[1] );
        Session.system_s = Session.trim_s( fields[2] );
        // Applies the database setting at once: the Db object is reconfigured and the SQL
        // connection is closed before the remaining fields are read.
        set_db_soft_v( Session.trim_s( fields[3] ) );
        Session.setup_s = Session.trim_s( fields[4] );
        Session.instance_s = Session.trim_s( fields[5] );
        Session.system_name_s = Session.trim_s( fields[6] );
        Session.password_real_s = fields[7];
        Session.password_test_s = fields[8];
        Session.password_link_s = fields[9];
        if ( ii_password_l.pwd32check_b( fields[10] , Session ) ) return true;;;;
       };
       Session.err_s = Session.get_bin_path_s() + s2_si + " Error";
       return false;;
      };
     }
     public void java_exe_name_v() {
     }
     /// <summary>
     /// On os_c 'U', runs "mono" with the executable as its first argument; otherwise runs the
     /// executable directly. The arguments are the language, the saved options, s1_si, test_si,
     /// then s2_si. When person_security_s is set, person, permission, name, security and pass
     /// arguments come before s2_si. The pass uses six characters from index 8 of the current
     /// formatted date-time, followed by s1_si.
     /// </summary>
     public int process_i( string s1_si , string s2_si , string test_si ) {
      return Session.process( ( 'U' == Session.os_c ? "mono" : Session.exe_name_s ) , ( 'U' == Session.os_c ? Session.exe_name_s + " " : "" ) + Session.lang_s + " " + Session.exe_option_s + " " + s1_si + " " + test_si + " " + ( ! Session.equal_b( Session.person_security_s , "" ) ? "ZZZZZZ_ARG_PERSON=" + Session.arg_set_s( Session.person_s ) + " ZZZZZZ_ARG_PERMISSION=" + Session.arg_set_s( Session.person_permission_s ) + " ZZZZZZ_ARG_PERSON_NAME=" + Session.arg_set_s( Session.person_name_s ) + " ZZZZZZ_ARG_SECURITY=" + Session.person_security_s + " ZZZZZZ_ARG_PASS=" + Session.arg_set_s( pass_menu_s( Session.person_security_s , Session.substring_s( Session.date_time_s( Session.date_time_now_s() , 0 ) , 8 , 6 ) ) + s1_si ) + " " : "" ) + s2_si , false );
     }
     /// <summary>
     /// Nests two pwd15_s calls: the inner one combines computer, system, person, pass_date_s and
     /// i2_s, and the outer one combines permission plus i1_s, setup and the inner result.
     /// </summary>
     public string pass_menu_s( string i1_s , string i2_s ) {
      return ii_password_l.pwd15_s( Session.person_permission_s + i1_s , Session.setup_s , ii_password_l.pwd15_s( Session.computer_s , Session.system_s , Session.person_s + pass_date_s + i2_s , Session ) , Session );;
     }
     /// <summary>
     /// Maps the database setting to db_c: empty gives 'M', MYSQL or MRDB prefixes give 'L', a SYMF
     /// prefix gives 'F', and anything else gives its first character, so "P90" gives 'P'.
     /// </summary>
     public void set_db_soft_v( string db_soft_si ) {
      Session.db_soft_s = db_soft_si;
      Session.db_c = ( 0 == Session.length( Session.db_soft_s ) ? 'M' : ( Session.starts_with_b( Session.db_soft_s , "MYSQL" ) || Session.starts_with_b( Session.db_soft_s , "MRDB" ) ? 'L' : ( Session.starts_with_b( Session.db_soft_s , "SYMF" ) ? 'F' : Session.get_c( Session.db_soft_s , 0 ) ) ) );
      set_db_v();
     }
     /// <summary>
     /// Reconfigures Db for the current db_c and system, then closes the SQL connection with COMMIT
     /// so the next statement uses the new settings.
     /// </summary>
     public void set_db_v() {
      Db.set_b( Session.db_c , Session.system_s , Session.db_soft_s , Session );
      sql_n.sql_close_v( Session.COMMIT , 0 );
     }
     /// <summary>
     /// Acts only for job ZZZZ010540 in REAL mode when the server name equals this machine's
     /// upper-cased name. It then replaces the *REAL*, *TEST* and *LINK* markers with the pwddb_s
     /// output for each stored password, and otherwise leaves the text unchanged.
     /// </summary>
     public void set_password_v( ii_zz_l s_ni ) {
      if ( Session.equal_b( Session.job_s , "ZZZZ010540" ) && Session.equal_b( Session.test_s , "REAL" ) && Session.equal_b( Session.server_name_s , Session.to_upper_s( Session.machine_name_s() ) ) ) {
       s_ni.s = Session.replace_s( s_ni.s , "*REAL*" , ii_password_l.pwddb_s( Session.password_real_s , "_PASSWORD_REAL" , Session , "OUT" ) );
       s_ni.s = Session.replace_s( s_ni.s , "*TEST*" , ii_password_l.pwddb_s( Session.password_test_s , "_PASSWORD_TEST" , Session , "OUT" ) );
       s_ni.s = Session.replace_s( s_ni.s , "*LINK*" , ii_password_l.pwddb_s( Session.password_link_s , "_PASSWORD_LINK" , Session , "OUT" ) );;
      };
     }
     public string sql_nchar_s( string s_si ) {
      return Db.n_s + sql_char_s( s_si );
     }
     /// <summary>
     /// Doubles single quotes. For db_soft "P90", a "P8" prefix or db_c 'L', it also doubles
     /// backslashes. Example: O'K\ becomes O''K\\ there.
     /// </summary>
     public string sql_string_s( string s_si ) {
      return ( Session.equal_b( Session.db_soft_s , "P90" ) || Session.starts_with_b( Session.db_soft_s , "P8" ) || 'L' == Session.db_c ? Session.replace_s( Session.replace_s( s_si , "'" , "''" ) , "\\" , "\\\\" ) : Session.replace_s( s_si , "'" , "''" ) );
     }
     public string sql_data_s( ii_data_l data_ni , string s_si ) {
      int index = 0;
      string quote = "'";
      string data = data_ni.data_s;
      if ( Session.equal_b( s_si , "" ) && Session.equal_b( data_ni.type1_s , "+" , "-" , "F" ) ) {
       quote = "";
       if ( Session.equal_b( data_ni.data_s , "" ) ) data = "0";
       for ( index = 0 ; index < Session.length( data ) ; index ++ ) if ( '0' != Session.get_c( data , index ) && '+' != Session.get_c( data , index ) && '-' != Session.get_c( data , index ) && '.' != Session.get_c( data , index ) ) {
        break;
       };
       if ( index == Session.length( data ) ) data = "0";
      }
      else if ( Session.equal_b( data_ni.type1_s , "E" ) ) {
       data = Session.date_time_edit_s( data , 2 );
       quote = "'";
      }
      else if ( Session.equal_b( s_si , "" ) && Session.equal_b( data_ni.data_s , "" ) ) data = " ";
      else data = sql_string_s( data );
      // Quoted values of national-character fields get Db's prefix.
      return ( Session.equal_b( quote , "'" ) && ! Session.equal_b( sql_nchar_s( data_ni ) , "" ) ? Db.n_s : "" ) + quote + ( Session.equal_b( s_si , "I" , "E" ) ? "%" : "" ) + data + ( Session.equal_b( s_si , "L" , "I" ) ? "%" : "" ) + quote;
     }
     public string sql_nchar_s( ii_data_l data_ni ) {
      // A field is national when the first character of its type1 is in TYPE1_NCHAR_S or its
      // type2_c is in TYPE2_NCHAR_S.
      return ( -1 == Session.index( Session.TYPE1_NCHAR_S , Session.get_c( data_ni.type1_s , 0 ) ) && -1 == Session.index( Session.TYPE2_NCHAR_S , data_ni.type2_c ) ? "" : Db.n_s );
     }
     /// <summary>
     /// Falls back to "ZZZZ" when reading the permission throws, as when program_n is null.
     /// </summary>
     public string sql_permission_s() {
      try {
       return program_n.job_permission_s;
      }
      catch ( System.Exception ) {
       return "ZZZZ";
      };
     }
     /// <summary>
     /// With sw_trace_s "1", every level is written. With "0", only sw_ii 1 is written. After the
     /// first write, trace_add_s becomes "ADD", so later writes use "ADD" mode.
     /// </summary>
     public void trace_v( int sw_ii , string s_si ) {
      if ( Session.equal_b( Session.sw_trace_s , "1" ) || Session.equal_b( Session.sw_trace_s , "0" ) && 1 == sw_ii ) {
       Session.write_b( Session.get_tmp_path_s( Session.dir_s ) + Session.trace_file_s , Session.trace_add_s , "UTF-8,W" , s_si );
       Session.trace_add_s = "ADD";
      };
     }
     /// <summary>
     /// Counts one use per month, job, computer and person, storing '?' for an empty person. It
     /// inserts a zero row when none exists, though for db_c 'L' the NOT EXISTS guard is left out.
     /// It then increments the count and clears Z_CANCEL. It returns 5 if either statement fails,
     /// and does nothing in TEST mode.
     /// </summary>
     public int use_job( int sw_ii ) {
      string where , table = sql_n.m_real_dbo_zzzzzz_s() + "_I_USE_TABLE";
      if ( sw_ii == 0 && 0 == sw_use_job ) return 0;
      sw_use_job = 0;
      if ( Session.equal_b( Session.test_s , "TEST" ) ) return 0;
      where = " WHERE ZZZZZZ_YEAR_MONTH=" + Db.sql_yyyymm_s + " AND ZZZZZZ_JOB=" + sql_char_s( Session.job_s ) + " AND ZZZZZZ_COMPUTER=" + sql_char_s( Session.computer_s ) + " AND ZZZZZZ_PERSON='" + ( Session.equal_b( Session.person_s , "" ) ? "?" : sql_string_s( Session.person_s ) ) + "'";
      if ( 0 != sql_n.sql_dbo_zzzz( "INSERT INTO  " + table + "(Z_ADD,ZZZZZZ_YEAR_MONTH,ZZZZZZ_JOB,ZZZZZZ_COMPUTER,ZZZZZZ_PERSON,ZZZZZZ_USE)SELECT " + Db.now17_s + "," + Db.sql_yyyymm_s + "," + sql_char_s( Session.job_s ) + "," + sql_char_s( Session.computer_s ) + ",'" + ( Session.equal_b( Session.person_s , "" ) ? "?" : sql_string_s( Session.person_s ) ) + "',0 " + Session.replace_s( Db.from_dual_s , "*" , Session.system_s + Session.substring_s( Session.real_test_s , 0 , 1 ) ) + ( 'L' == Session.db_c ? "" : " WHERE NOT EXISTS(SELECT ZZZZZZ_YEAR_MONTH FROM " + table + where + ")" ) ) ) return 5;
      else if ( 0 != sql_n.sql_dbo_zzzz( "UPDATE " + table + " SET ZZZZZZ_USE=ZZZZZZ_USE+1,Z_CANCEL=' '" + where ) ) return 5;
      else return 0;
     }
     /// <summary>
     /// Column definitions: Z_CANCEL, Z_CHANGE and Z_ADD are CHAR(17), each with an 8-character
     /// _PERSON column, followed by Z_LAST_COMPUTER(15) and Z_LAST_JOB(10), all defaulting to a
     /// space and NOT NULL.
     /// </summary>
     public string z_create_s() {
      return z_create_s( "CANCEL" ) + "," + z_create_s( "CHANGE" ) + "," + z_create_s( "ADD" ) + ",Z_LAST_COMPUTER" + z_char_s( "15" ) + ",Z_LAST_JOB" + z_char_s( "10" );
     }
     private string z_char_s( string s_si ) {
      return " CHAR(" + s_si + ") DEFAULT ' ' NOT NULL";
     }
     /// <summary>
     /// Lists Z_ADD, Z_ADD_PERSON, Z_LAST_COMPUTER and Z_LAST_JOB in the same order as
     /// z_insert_value_s gives timestamp, person, computer and job.
     /// </summary>
     public string z_insert_name_s() {
      return z_z_s( "ADD" , "" ) + "," + z_last_s( "" );
     }
     public string z_insert_value_s() {
      return Db.now17_s + "," + sql_char_s( Session.person_s ) + "," + sql_char_s( Session.computer_s ) + "," + sql_char_s( Session.job_s );
     }
     /// <summary>
     /// "ADD_CHANGE1" gives only the column list, "ADD_CHANGE2" only the matching value list, and
     /// any other ADD_CHANGE text gives col=value pairs. The values keep Z_ADD and stamp Z_CHANGE
     /// when the row's Z_CANCEL is blank, and re-stamp Z_ADD when it is not. Other inputs stamp
     /// Z_&lt;s&gt;, and "ADD" also blanks Z_CHANGE and Z_CANCEL. Example: "CHANGE" with alias "T."
     /// gives T.Z_CHANGE=&lt;now&gt;,T.Z_CHANGE_PERSON='p',T.Z_LAST_COMPUTER='c',T.Z_LAST_JOB='j'.
     /// </summary>
     public string z_update_s( string s_si , string head_si , string out_alias_si ) {
      int mode = 0;
      string eq = "=";
      if ( Session.equal_b( s_si , "ADD_CHANGE1" ) ) {
       mode = 1;
       eq = "";
      }
      else if ( Session.equal_b( s_si , "ADD_CHANGE2" ) ) {
       mode = 2;
       eq = "";
      }
      else if ( Session.starts_with_b( s_si , "ADD_CHANGE" ) ) mode = 3;
      return ( 0 != mode ? ( 2 == mode ? "" : out_alias_si + "Z_ADD" ) + eq + ( 1 == mode ? "" : "CASE WHEN " + head_si + "Z_CANCEL=' ' THEN " + head_si + "Z_ADD ELSE " + Db.now17_s + " END" ) + "," + ( 2 == mode ? "" : out_alias_si + "Z_ADD_PERSON" ) + eq + ( 1 == mode ? "" : "CASE WHEN " + head_si + "Z_CANCEL=' ' THEN " + head_si + "Z_ADD_PERSON ELSE " + sql_char_s( Session.person_s ) + " END" ) + "," + ( 2 == mode ? "" : out_alias_si + "Z_CHANGE" ) + eq + ( 1 == mode ? "" : "CASE WHEN " + head_si + "Z_CANCEL=' ' THEN " + Db.now17_s + " ELSE " + head_si + "Z_CHANGE END" ) + "," + ( 2 == mode ? "" : out_alias_si + "Z_CHANGE_PERSON" ) + eq + ( 1 == mode ? "" : "CASE WHEN " + head_si + "Z_CANCEL=' ' THEN " + sql_char_s( Session.person_s ) + " ELSE " + head_si + "Z_CHANGE_PERSON END" ) + "," + ( 2 == mode ? "" : out_alias_si + "Z_CANCEL" ) + eq + ( 1 == mode ? "" : "CAST(' ' AS CHAR(17))" ) : out_alias_si + "Z_" + s_si + "=" + Db.now17_s + "," + out_alias_si + "Z_" + s_si + "_PERSON=" + sql_char_s( Session.person_s ) + ( ! Session.equal_b( s_si , "ADD" ) ? "" : "," + out_alias_si + "Z_CHANGE=CAST(' ' AS CHAR(17))," + out_alias_si + "Z_CANCEL=CAST(' ' AS CHAR(17))" ) ) + "," + ( 2 == mode ? "" : out_alias_si + "Z_LAST_COMPUTER" ) + eq + ( 1 == mode ? "" : sql_char_s( Session.computer_s ) ) + "," + ( 2 == mode ? "" : out_alias_si + "Z_LAST_JOB" ) + eq + ( 1 == mode ? "" : sql_char_s( Session.job_s ) );
     }
     private string z_last_s( string sep_si ) {
      return sep_si + "Z_LAST_COMPUTER" + sep_si + "," + sep_si + "Z_LAST_JOB" + sep_si;
     }
     /// <summary>
     /// Wraps each produced name in sep_si on both sides, so an empty separator gives bare names.
     /// </summary>
     private string z_z_s( string s_si , string sep_si ) {
      return sep_si + "Z_" + s_si + sep_si + "," + sep_si + "Z_" + s_si + "_PERSON" + sep_si;
     }
     public string z_all_name_s( string sep_si ) {
      return z_z_s( "CANCEL" , sep_si ) + "," + z_z_s( "CHANGE" , sep_si ) + "," + z_z_s( "ADD" , sep_si ) + "," + z_last_s( sep_si );
     }
     private string z_create_s( string s_si ) {
      return "Z_" + s_si + " " + z_char_s( "17" ) + ",Z_" + s_si + "_PERSON" + z_char_s( "8" );
     }
     /// <summary>
     /// An empty string becomes ' ', one quoted space, rather than ''.
     /// </summary>
     public string sql_char_s( string s_si ) {
      return "'" + ( Session.equal_b( s_si , "" ) ? " " : sql_string_s( s_si ) ) + "'";
     }
     /// <summary>
     /// Cuts the text at its first space and leaves it unchanged when there is none.
     /// </summary>
     public void space_cut_v( ii_zz_l s_ni ) {
      int pos = 0;
      if ( -1 != ( pos = Session.index( s_ni.s , ' ' ) ) ) s_ni.s = Session.substring_s( s_ni.s , 0 , pos );
     }
    }
