/*
 * Holds the state of one program on the program stack and drives it between inputs. The
 * constructor builds the fixed START, SET-head and section items and copies login rights from the
 * calling program. Lookups search DATA=, SET=, WORK= or the programs below on the stack. Section
 * runners save and restore now_a, now_cnt, now_n and now_kind_s, and an EXIT{+1} (sw_program -2)
 * leaves its resume point in modori_prog and modori_now_kind_s. run_sql_b fills sql0_a, a flat
 * row-major array of records, which the grid code maps onto line_occurs × column_occurs cells
 * through page_now and line_now; scrolling either shifts painted rows and columns or swaps the
 * records shown.
 */
using System.Collections;
using System.Windows.Forms;

// ii_program_l: the core of one program on the program stack (fields, constructor, name lookup,
// conditions of fetch_b, the system-variable helpers of set_data_b and the message line)
public partial class ii_program_l
{
    // VARIABLES

    // --- injected (constructor)
    private ii_z_l displayHelper;
    /// <summary>
    /// Host object used here for the program list (program_list_n), SQL access (sql_n), dialect
    /// strings (db_n), the error switch sw_err and the Screen; Screen may be null, so every screen
    /// call in this class checks it first.
    /// </summary>
    private ii_z_mt_l host;

    // --- EtcItems indexes (JUDGE last: after the JUDGE input main_v walks on to the end of EtcItems)
    public readonly int BEGIN = 0;
    public readonly int END = 1;
    public readonly int SQL = 2;
    public readonly int STOP_BEFORE = 3;
    public readonly int STOP_AFTER = 4;
    public readonly int COLOR = 5;
    public readonly int JUDGE = 6;

    // --- data_a index of the START item
    public readonly int START = 0;

    // --- z.security_a indexes (ii_z_mt_l.lang_b adds ZZZZZZ_PERSON, then ZZZZZZ_PASSWORD)
    public readonly int PERSON = 0;
    public readonly int PASSWORD = 1;

    // --- sw_data: what fetch_b is reading ("=" lines go to section_data_n)
    public readonly int SW_NON = 0;
    public readonly int SW_ETC = 1;
    public readonly int SW_START = 2;
    public readonly int SW_BEGIN_END = 3;
    public readonly int SW_DATA = 4;
    public readonly int SW_SET = 5;
    public readonly int SW_WORK = 6;

    // --- CONTROL= words; CONTROL_IX[i] = 1 when CONTROL_SX[i] is given (C_3 starts at 2: see constructor)
    public readonly string[] CONTROL_SX = new string[]
    {
        "0", "1", "2", "3", "1_TABLE", "2_KEY", "ERROR", "HIGH", "JUDGE", "MAX", "PROGRAM", "PROGRAM_ERROR",
        "PROGRAM_TEST", "SAME", "SCROLL", "SMTP", "SQL_D", "SQL_DBO", "SQL_LOGIN", "SQL_O", "SQL_OUT", "SQL_TEST", "WIDTH"
    };
    /// <summary>
    /// Each C_ constant must equal the position of its word in CONTROL_SX (C_WIDTH, 22, is the last
    /// of the 23 words); adding a word means shifting every later constant together with the array.
    /// </summary>
    public readonly int C_0 = 0;
    public readonly int C_1 = 1;
    public readonly int C_2 = 2;
    public readonly int C_3 = 3;
    public readonly int C_1_TABLE = 4;
    public readonly int C_2_KEY = 5;
    public readonly int C_ERROR = 6;
    public readonly int C_HIGH = 7;
    public readonly int C_JUDGE = 8;
    public readonly int C_MAX = 9;
    public readonly int C_PROGRAM = 10;
    public readonly int C_PROGRAM_ERROR = 11;
    public readonly int C_PROGRAM_TEST = 12;
    public readonly int C_SAME = 13;
    public readonly int C_SCROLL = 14;
    public readonly int C_SMTP = 15;
    public readonly int C_SQL_D = 16;
    public readonly int C_SQL_DBO = 17;
    public readonly int C_SQL_LOGIN = 18;
    public readonly int C_SQL_O = 19;
    public readonly int C_SQL_OUT = 20;
    public readonly int C_SQL_TEST = 21;
    public readonly int C_WIDTH = 22;
    /// <summary>
    /// Sized to CONTROL_SX in the constructor; the code here only tests entries against zero, so 0
    /// means the word was not given and any other value (C_3 starts at 2) means it was.
    /// </summary>
    public int[] CONTROL_IX;

    // --- sub-objects (constructor)
    public ii_section_l section_n;
    public ii_keyboard_l keyboard_n;
    public ii_paint_list_l paint_list_n;
    public ii_read_l read1_n;
    public ii_read_l read2_n;
    public ii_write_l write1_n;
    public ii_write_l write2_n;
    public ii_serialport_l serialport1_n = null;
    public ii_serialport_l serialport2_n = null;
    public ii_dir_l dir_n;
    public ii_dir_l dir_dir_n;

    // --- items
    public ii_data_l now_n;
    public ii_data_l msg_data_n;
    /// <summary>
    /// Result of the last find_name_b; it is reset to null at the start of each search, so read it
    /// only right after a true return.
    /// </summary>
    public ii_data_l find_name_data_n = null;
    public ii_data_l section_data_n;
    /// <summary>
    /// Result of set_data_data_b or set_old_data_data_b, together with set_data_data_s and
    /// set_data_type_c; all three are cleared at the start of each search.
    /// </summary>
    public ii_data_l set_data_data_n = null;
    public ii_data_l w_data_n;

    // --- lists
    public System.Collections.ArrayList EtcItems = new System.Collections.ArrayList();
    /// <summary>
    /// Points at one of the shared lists (data_a, set_a or EtcItems in this class) rather than a
    /// copy; exit_b compares it by reference with EtcItems.
    /// </summary>
    public System.Collections.ArrayList now_a;
    public System.Collections.ArrayList data_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList set_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList work_a = new System.Collections.ArrayList();
    /// <summary>
    /// Per-record message numbers indexed by record number, slot 0 unused: -2 marks a row read from
    /// the table, -1 no message, any other value an index into displayHelper.lang_a shown in the
    /// INPUT message column.
    /// </summary>
    public System.Collections.ArrayList msg_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList table_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList form_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList form_data_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList name_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList name_start_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList name_end_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList copy_save_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList copy_end_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList join_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList join_alias_my_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList join_alias_other_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList join_key_my_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList join_key_othor_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList keep_alias_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList keep_table_a = new System.Collections.ArrayList();
    /// <summary>
    /// List result in row-major order: the value of item i of record r sits at (r - 1) *
    /// sql_column_cnt_ix[0] + (i - 1); run_sql_b fills it, program_row_v patches one row, and
    /// form_data_b and _SQL_VALUE_n read it.
    /// </summary>
    public System.Collections.ArrayList sql0_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList sql1_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList sql2_a = new System.Collections.ArrayList();
    public System.Collections.ArrayList sql3_a = new System.Collections.ArrayList();

    // --- arrays (sql_*_ix: 0 list, 1 SQL1, 2 SQL2, 3 PROGRAM, 4 SQL_SET, 5 SQL_REPEAT; text_sx/opt_org_sx: 1..6)
    public int[] sql_cnt_ix = new int[6];
    public int[] sql_record_cnt_ix = new int[6];
    public int[] sql_column_cnt_ix = new int[6];
    public int[] sw_sql_ix = new int[6];
    /// <summary>
    /// Seven slots so that _TEXT1 to _TEXT6 index the array directly; set_data_b never reads slot
    /// 0.
    /// </summary>
    public string[] text_sx = new string[] { "", "", "", "", "", "", "" };
    public string[] opt_org_sx = new string[] { "", "", "", "", "", "", "" };
    public string[] keyParts = new string[0];

    // --- result boxes
    public ii_zz_l statement = new ii_zz_l();
    public ii_zz_l i_n = new ii_zz_l();
    public ii_zz_l j_n = new ii_zz_l();
    public ii_zz_l name_name_n = new ii_zz_l();
    public ii_zz_l name2_name_n = new ii_zz_l();
    public ii_zz_l name_copy_s_n = new ii_zz_l();
    public ii_zz_l w_data_dummy_s_n = new ii_zz_l();
    public ii_zz_l w_sya_n = new ii_zz_l();
    public ii_zz_l w_at_n = new ii_zz_l();
    public ii_zz_l w_ast_n = new ii_zz_l();
    public ii_zz_l w_amp_n = new ii_zz_l();

    // --- program, permission and SQL
    public string program_s = "";
    public string now_kind_s = "";
    /// <summary>
    /// Name of the section to resume (BEGIN, STOP_BEFORE or STOP_AFTER); program_i skips
    /// STOP_BEFORE and the table update only when this starts with STOP_AFTER.
    /// </summary>
    public string modori_now_kind_s = "";
    public string section_nld_kind_s = "";
    public string cmd_s = "";
    public string seq_s = "";
    public string page_s = "";
    public string table_s = "";
    public string table_alias_s = "";
    public string job_permission_s = "";
    public string job_permission_default_s = "";
    public string sql_permission_s = "";
    public string login_id_s = "";
    public string login_password_s = "";
    public string sql_s = "";
    public string sql_select_s = "";
    public string sel_inp_out_s = "";
    public string sel_test_s = "";
    public string where_and_s = "";
    public string order_by_s = "";
    public string group_by_s = "";
    public string having_s = "";
    public string o_o_s = "";
    public string program_name_key_s = "";
    public string program_name_key_sep_s = "";
    public string program_name_data_s = "";
    public string program_name_data_sep_s = "";
    public string data_name_all_s = "";
    public string data_name_all_sep_s = "";
    public string find_name_kind_s = "";
    public string set_data_data_s = "";
    /// <summary>
    /// First character of the found item's type1_s, or a space when type1_s is empty.
    /// </summary>
    public char set_data_type_c = ' ';

    // --- JOIN (fetch_b, join_after_v)
    public string join_cmd_s = "";
    public string join_table_s = "";
    public string join_key_s = "";
    public string join_on_s = "";

    // --- values of the SET{_X=...} system variables
    public string arg_s = "";
    public string code_s = "";
    public string code39_s = "";
    public string date_s = "";
    public string date_good_s = "";
    public string date_time_s = "";
    public string date_time_good_s = "";
    public string digit11_s = "";
    public string edit_s = "";
    public string edit_error_s = "";
    public string environment_s = "";
    public string find_char_s = "";
    public string find_char_not_s = "";
    public string find_char_last_s = "";
    public string find_char_last_not_s = "";
    public string find_string_s = "";
    public string find_string_not_s = "";
    public string find_string_last_s = "";
    public string find_string_last_not_s = "";
    public string full_size_s = "";
    public string jan_s = "";
    public string lower_s = "";
    public string next_s = "";
    public string space_s = "";
    public string upper_s = "";
    public string wmi_s = "";

    // --- where the program stands
    public int now_cnt = 0;
    public int line = 0;
    public int column = 0;
    public int rc = 0;
    /// <summary>
    /// Reading position inside the section text (displayHelper.prog_n.i at the EXIT{+1}) to restart
    /// from; 0 means run the section from its start, and each runner resets it to 0 once it has
    /// been used.
    /// </summary>
    public int modori_prog = 0;
    public System.Windows.Forms.Keys modori_keys = System.Windows.Forms.Keys.None;
    /// <summary>
    /// Index, inside the list exit_b searched, of the item that EXIT, EXIT2 or EXIT3 jumps to.
    /// </summary>
    public int exit_cnt = 0;
    /// <summary>
    /// -1 in skip_cnt, keyboard_cnt and keyboard_start_cnt is the reset value that each begin_*
    /// method writes when input starts afresh.
    /// </summary>
    public int skip_cnt = -1;
    public int keyboard_cnt = -1;
    public int keyboard_start_cnt = -1;
    /// <summary>
    /// First DATA= item to input; begin_data_v starts there, and 1 skips the START item at index 0.
    /// </summary>
    public int data_start = 1;
    public int set_start = 0;
    public int set_input_start = 0;
    public int data_key_cnt = -1;
    public int data_input_end_cnt = -1;
    public int set_input_end_cnt = -1;
    /// <summary>
    /// Index into displayHelper.lang_a of the message that display_msg_v(-1) colours; -1 means
    /// none, and a first character of '2' makes the message red.
    /// </summary>
    public int sw_msg = -1;
    public int sw_caret_keep = 0;
    public int sw_program_next = 0;
    /// <summary>
    /// Scratch index that set_data_b overwrites on many paths and also uses as the start of fix_a,
    /// table_a and common_a searches, so its value carries nothing between calls.
    /// </summary>
    public int displayIndex = 0;
    public int aliasIndex = 0;
    /// <summary>
    /// Start index for the two-argument find_name_b and, after it, the index found or -1; callers
    /// set it to 0 before a search from the top.
    /// </summary>
    public int find_name_i = 0;

    // --- fetch_b state
    public int sw_data = 0;
    public int sw_data_save = 0;
    public int sw_comment = 0;
    public int sw_comment2 = 0;
    public int sw_form = 0;
    public int program_cnt = 0;
    public int program_no = 0;
    public int name_start = 0;
    public int name2_start = 0;
    public int repeat_start = 0;
    public int repeat_max = 0;
    public int repeat_cnt = 0;
    public int repeat0_start = 0;
    public int repeat0_max = 0;
    public int repeat0_cnt = 0;
    public int repeat2_start = 0;
    public int repeat2_max = 0;
    public int repeat2_cnt = 0;
    public int order_count = 0;
    public int begin_line = 0;
    public int line_default = 0;

    // --- screen layout
    public int line_start = 4;
    public int line_offset = 1;
    /// <summary>
    /// Records per column of the list grid; with column_occurs it gives the cells per screen, and
    /// the code here treats a product below 1 as 1.
    /// </summary>
    public int line_occurs = 0;
    public int line_max = 0;
    public int line_now = 1;
    /// <summary>
    /// The cursor cell in the grid, 1-based: line_cnt counts down a column and column_cnt across
    /// columns.
    /// </summary>
    public int line_cnt = 0;
    public int column_offset = 0;
    public int column_occurs = 0;
    public int column_max = 0;
    public int column_cnt = 0;
    public int form_x_max = 0;
    public int form_y_max = 0;
    public int form_right_max = 0;
    public int form_column_offset = 0;
    public int form_occurs_start = -1;
    public int form_max = 0;
    public int click_set_top = -1;
    public int click_set_bottom = -1;
    public int click_data_top = -1;
    public int click_data_bottom = -1;
    public int click_line_cnt = 0;
    public int click_column_cnt = 0;

    // --- records, pages and scrolling
    public int record_cnt = 1;
    public int record_start_cnt = 1;
    /// <summary>
    /// Number of rows in the list; run_sql_b copies it from sql_record_cnt_ix[0].
    /// </summary>
    public int record_max = 0;
    public int record_limit = 0;
    /// <summary>
    /// Last record the cursor may reach; in an INPUT list that may add rows it can exceed
    /// record_max by one, or reach record_limit, leaving empty rows to fill.
    /// </summary>
    public int record_down_limit = 0;
    /// <summary>
    /// page_now and line_now place the first record on screen at (page_now - 1) * cells per screen
    /// + line_now.
    /// </summary>
    public int page_now = 0;
    public int page_max = 0;
    /// <summary>
    /// 0 means no scrolling; 1 shifts the painted columns or rows of a long FORM; sw_y_scroll 2
    /// instead pages through list records.
    /// </summary>
    public int sw_x_scroll = 0;
    public int sw_y_scroll = 0;
    public int scroll_cnt = 0;
    public int scroll_cnt_start = 0;
    public int scroll_cnt_max = 0;
    public int scroll_x_line_top = 0;
    public int scroll_y_line_top = 0;
    public int scroll_x_offset = 0;
    public int scroll_y_offset = 0;
    /// <summary>
    /// Range handed to the vertical scroll bar for lists: page_max * y_largechange - 1.
    /// </summary>
    public int y_maximum = 0;
    public int y_largechange = 0;

    // --- SQL counters
    public int sql_limit_org = 0;
    public int file_record_cnt = 0;
    public int file_column_cnt = 0;
    public int output_record_cnt = 0;
    public int output_column_cnt = 0;

    // --- switches
    public bool sw_security_b = false;
    public bool sw_data_first_b = true;
    public bool sw_click_program_b = false;
    public bool sw_esc_b = false;
    public bool sw_resize_b = false;
    public bool sw_set_input_b = false;
    public bool sw_set_key_input_b = false;
    public bool sw_text_b = false;

    // CONSTRUCTOR

    public ii_program_l( ii_z_l z_ni, ii_z_mt_l z_mt_ni, ii_program_l parent_ni )
    {
        displayHelper = z_ni;
        host = z_mt_ni;

        section_n = new ii_section_l( displayHelper, host );
        keyboard_n = new ii_keyboard_l( displayHelper, host );
        paint_list_n = new ii_paint_list_l();
        read1_n = new ii_read_l( displayHelper );
        read2_n = new ii_read_l( displayHelper );
        write1_n = new ii_write_l( displayHelper );
        write2_n = new ii_write_l( displayHelper );
        dir_n = new ii_dir_l( displayHelper );
        dir_dir_n = new ii_dir_l( displayHelper );

        // --- message line (line 2) and status line (line 3, display_page_v): one whole line
        msg_data_n = new ii_data_l( "_MESSAGE", "", "", 0, 0, displayHelper.X_MAX, displayHelper.X_MAX, 0, displayHelper );

        // --- data_a[START]: the action code 0/1/2/3 (fetch_b places it)
        ii_data_l start_n = new ii_data_l( "_START", "", "", 0, 1, 1, 1, 0, displayHelper );
        start_n.title_s = "_START";
        // Added first, so data_a[START] (index 0) is this item and DATA= items start at index 1,
        // which is why the loops over data_a in this class start at 1.
        displayHelper.add_v( data_a, start_n );

        // --- set_a[0]: head of the SET= items (_WHERE1.. and _SET_COUNT count from 1), never shown nor input
        ii_data_l set_head_n = new ii_data_l( "_SET", displayHelper );
        set_head_n.mark2_c = 'N';
        // Same rule for set_a: index 0 is this head, so _SET_COUNT and _WHERE_COUNT report count -
        // 1 and the loops over set_a start at 1.
        displayHelper.add_v( set_a, set_head_n );

        // --- EtcItems: the sections BEGIN, END, SQL, STOP_BEFORE, STOP_AFTER, COLOR and the JUDGE input
        string[] etc_sx = new string[7];
        // Each name is stored at its index constant, so the loop below appends the items in index
        // order and EtcItems[i] is the section named etc_sx[i].
        etc_sx[BEGIN] = "BEGIN";
        etc_sx[END] = "END";
        etc_sx[SQL] = "SQL";
        etc_sx[STOP_BEFORE] = "STOP_BEFORE";
        etc_sx[STOP_AFTER] = "STOP_AFTER";
        etc_sx[COLOR] = "COLOR";
        etc_sx[JUDGE] = "JUDGE";
        for ( int i = 0; displayHelper.count( etc_sx ) > i; i++ )
        {
            ii_data_l etc_n = new ii_data_l( etc_sx[i], displayHelper );
            // JUDGE is the only entry placed on screen, as one input character at the head of
            // screen row 2; the section entries get mark2_c 'N', which display_msg_line_v skips
            // and EXIT3 refuses.
            if ( JUDGE == i )
            {
                // STOP confirmation: one character at the head of the message line
                etc_n.line = 2;
                etc_n.column = 1;
                etc_n.length0 = 1;
                etc_n.length1 = 1;
            }
            else etc_n.mark2_c = 'N';
            displayHelper.add_v( EtcItems, etc_n );
        }

        // --- CONTROL=: C_3 = 2 until a DATA item that is not a key is read (fetch_b)
        CONTROL_IX = new int[displayHelper.count( CONTROL_SX )];
        // C_3 starts as given (2, nonzero); every other word starts at 0, not given.
        CONTROL_IX[C_3] = 2;

        // --- an empty screen, as fetch_b starts it
        line_max = form_y_max = displayHelper.Y_MAX;
        // Start from the base screen size; form_high_v and form_width_v enlarge form_y_max and
        // form_x_max later, and scroll_cnt_max bounds the long-FORM vertical offset.
        column_max = form_x_max = form_right_max = scroll_cnt_max = displayHelper.X_MAX;
        // max_value() is a not-yet-set marker: form_data_b and form_high_v replace the scroll tops
        // only while they still hold it.
        scroll_x_line_top = scroll_y_line_top = displayHelper.max_value();
        // Stand on the START item of data_a until fetch_b or begin2_v moves on.
        now_a = data_a;
        now_cnt = START;
        now_n = start_n;

        // --- inherited from the calling program (the one below on the stack)
        if ( null != parent_ni )
        {
            // Login and permission values are copied from the program below; later changes in this
            // program do not reach back to it.
            job_permission_s = parent_ni.job_permission_s;
            job_permission_default_s = parent_ni.job_permission_default_s;
            sql_permission_s = parent_ni.sql_permission_s;
            login_id_s = parent_ni.login_id_s;
            login_password_s = parent_ni.login_password_s;
            sw_security_b = parent_ni.sw_security_b;
        }
    } // ii_program_l( z_n, z_mt_n, parent_n )

    // === set_data_b (3 arguments: "#NAME" that is not found gives "")

    public bool set_data_b( ii_zz_l s_ni, ii_zz_l type_c_ni, string s_si )
    {
        return set_data_b( s_ni, type_c_ni, s_si, 0 );
    } // set_data_b( s, c, name )

    // === find_name_b (DATA=, SET=, WORK= of this program: find_name_data_n, find_name_kind_s)

    public bool find_name_b( string name_si )
    {
        // Searches DATA=, then SET=, then WORK=, so a name defined in more than one list resolves
        // to the DATA= item; find_name_i is reset before each list because the two-argument
        // overload starts from it.
        find_name_kind_s = "";
        find_name_i = 0;
        if ( find_name_b( name_si, data_a ) )
        {
            find_name_kind_s = "DATA";
            return true;
        }
        find_name_i = 0;
        if ( find_name_b( name_si, set_a ) )
        {
            find_name_kind_s = "SET";
            return true;
        }
        find_name_i = 0;
        if ( find_name_b( name_si, work_a ) )
        {
            find_name_kind_s = "WORK";
            return true;
        }
        return false;
    } // find_name_b( name )

    // === find_name_b (from find_name_i on: find_name_i = index found or -1, find_name_data_n)

    public bool find_name_b( string name_si, System.Collections.ArrayList a_ai )
    {
        // Both sides are trimmed and upper-cased before comparing, so ' code ' matches an item
        // named CODE.
        string name_s = displayHelper.to_upper_s( displayHelper.trim_s( name_si ) );
        find_name_data_n = null;
        if ( !displayHelper.equal_b( name_s, "" ) && null != a_ai )
        {
            // Starts at find_name_i, a negative value counting as 0; setting find_name_i past an
            // earlier hit continues the search from there.
            for ( int i = 0 > find_name_i ? 0 : find_name_i; displayHelper.count( a_ai ) > i; i++ )
            {
                ii_data_l data_n = displayHelper.get_n( a_ai, i ) as ii_data_l;
                // Entries that are not items are skipped instead of ending the search.
                if ( null == data_n ) continue;
                if ( displayHelper.equal_b( displayHelper.to_upper_s( displayHelper.trim_s( data_n.name_s ) ), name_s ) )
                {
                    find_name_i = i;
                    find_name_data_n = data_n;
                    return true;
                }
            }
        }
        // -1 on every miss, including an empty name or a null list, so callers must reset
        // find_name_i before the next search.
        find_name_i = -1;
        return false;
    } // find_name_b( name, a )

    // === set_data_data_b (item of a_ai: set_data_data_n, its value set_data_data_s and type set_data_type_c)

    public bool set_data_data_b( string name_si, System.Collections.ArrayList a_ai )
    {
        // Unlike find_name_b this always scans from index 0 and leaves find_name_i untouched.
        string name_s = displayHelper.to_upper_s( displayHelper.trim_s( name_si ) );
        set_data_data_n = null;
        set_data_data_s = "";
        set_data_type_c = ' ';
        if ( displayHelper.equal_b( name_s, "" ) || null == a_ai ) return false;
        for ( int i = 0; displayHelper.count( a_ai ) > i; i++ )
        {
            ii_data_l data_n = displayHelper.get_n( a_ai, i ) as ii_data_l;
            if ( null == data_n ) continue;
            if ( displayHelper.equal_b( displayHelper.to_upper_s( displayHelper.trim_s( data_n.name_s ) ), name_s ) )
            {
                set_data_data_n = data_n;
                set_data_data_s = data_n.data_s;
                // The type is the first character of type1_s, or a space for an item with no type.
                set_data_type_c = 1 > displayHelper.length( data_n.type1_s ) ? ' ' : displayHelper.get_c( data_n.type1_s, 0 );
                return true;
            }
        }
        return false;
    } // set_data_data_b( name, a )

    // === set_old_data_data_b ($NAME: the item of the programs below this one on the stack, nearest first)

    public bool set_old_data_data_b( string name_si )
    {
        string name_s = displayHelper.to_upper_s( displayHelper.trim_s( name_si ) );
        set_data_data_n = null;
        set_data_data_s = "";
        set_data_type_c = ' ';
        if ( displayHelper.equal_b( name_s, "" ) || null == host.program_list_n ) return false;
        System.Collections.ArrayList program_a = host.program_list_n.a;
        // Finds this program's place on the stack; if it is not in the list, every program there
        // counts as below it.
        int program_i = displayHelper.index( program_a, this );
        if ( -1 == program_i ) program_i = displayHelper.count( program_a );
        // Walks downward from the nearest program below, and within each program searches DATA=,
        // SET= and WORK= in that order, stopping at the first hit.
        for ( program_i--; 0 <= program_i; program_i-- )
        {
            ii_program_l program_n = displayHelper.get_n( program_a, program_i ) as ii_program_l;
            if ( null == program_n ) continue;
            if ( set_data_data_b( name_s, program_n.data_a ) || set_data_data_b( name_s, program_n.set_a ) || set_data_data_b( name_s, program_n.work_a ) ) return true;
        }
        return false;
    } // set_old_data_data_b( name )

    // === set_data_err_b (the name cannot be read)

    public bool set_data_err_b( string s_si )
    {
        // Returns false so callers can write return set_data_err_b(name); only err_s changes.
        displayHelper.err_s = "Data name \"" + s_si + "\" is not found";
        return false;
    } // set_data_err_b( name )

    // === set_data_err2_b (the @... after the name is not right)

    public bool set_data_err2_b( string s_si )
    {
        displayHelper.err_s = "\"" + s_si + "\" is not right(@...)";
        return false;
    } // set_data_err2_b( @... )

    // === compute_b (NAME[start;length]: a + - * / % b ... from the left, each term a number or a data name)

    public bool compute_b( ii_zz_l i_no, string s_si )
    {
        // Evaluates strictly left to right with no precedence: '2+3*4' runs 0+2=2, +3=5, *4=20.
        // Each term goes through set_data_b, so it may be a number, a data name or any other name
        // set_data_b accepts, and an empty value counts as 0.
        ii_zz_l term_n = new ii_zz_l();
        ii_zz_l type_n = new ii_zz_l();
        string s = displayHelper.trim_s( s_si );
        string term_s;
        decimal value_d = displayHelper.decimal_d( 0 );
        decimal term_d;
        char op_c = '+';
        // start_i is the first character of the current term; value_d starts at 0 and op_c at '+',
        // so the first term is simply added.
        int start_i = 0;
        int i;
        i_no.i = 0;
        i_no.s = "";
        if ( displayHelper.equal_b( s, "" ) )
        {
            displayHelper.err_s = "\"(" + s_si + ")\" is not right(Empty)";
            return false;
        }
        while ( true )
        {
            // term: up to the next operator; a sign at the head of the term belongs to it
            i = start_i;
            while ( displayHelper.length( s ) > i && ' ' >= displayHelper.get_c( s, i ) ) i++;
            // A sign right after an operator belongs to the term: in '2*-3' the second term is
            // '-3', giving 0+2=2, then 2*-3=-6.
            if ( displayHelper.equal_b( displayHelper.get_c( s, i ), '+', '-' ) ) i++;
            while ( displayHelper.length( s ) > i && !displayHelper.find_char_b( displayHelper.get_c( s, i ), "+-*/%" ) ) i++;
            // i now rests on the next operator or the end; the term is the text between start_i
            // and i.
            term_s = displayHelper.trim_s( displayHelper.substring_s( s, start_i, i - start_i ) );
            if ( displayHelper.equal_b( term_s, "" ) )
            {
                displayHelper.err_s = "\"(" + s_si + ")\" is not right(Empty)";
                return false;
            }
            if ( !set_data_b( term_n, type_n, term_s, 0 ) ) return false;
            // to_decimal_d reports through displayHelper.return_b; a term whose value is not
            // numeric ends the whole expression with an error naming the term and its value.
            term_d = displayHelper.to_decimal_d( displayHelper.equal_b( displayHelper.trim_s( term_n.s ), "" ) ? "0" : term_n.s, '-', displayHelper.decimal_d( 0 ), 1 );
            if ( !displayHelper.return_b )
            {
                displayHelper.err_s = "\"(" + s_si + ")\" " + term_s + "=[" + term_n.s + "] NOT NUMERIC";
                return false;
            }
            if ( '+' == op_c ) value_d += term_d;
            else if ( '-' == op_c ) value_d -= term_d;
            else if ( '*' == op_c ) value_d *= term_d;
            else
            {
                // '/' and '%' both reject a zero divisor before dividing; no other operator can
                // reach this branch because the scan stops only on + - * / %.
                if ( 0 == term_d )
                {
                    displayHelper.err_s = "\"(" + s_si + ")\" is not right(Zero divide)";
                    return false;
                }
                // Division keeps decimals until the end: '7/2*2' gives 3.5 and then 7, not 6.
                if ( '/' == op_c ) value_d /= term_d;
                else value_d %= term_d;
            }
            // The character at i is the operator joining this term to the next; a trailing
            // operator such as '3-' leaves an empty next term and fails.
            if ( displayHelper.length( s ) <= i ) break;
            op_c = displayHelper.get_c( s, i );
            start_i = i + 1;
        }
        // Truncated toward zero once at the end, then checked against the int range before the
        // cast.
        value_d = decimal.Truncate( value_d );
        if ( int.MinValue > value_d || int.MaxValue < value_d )
        {
            displayHelper.err_s = "\"(" + s_si + ")=" + displayHelper.to_string_s( value_d ) + "\" is not right(Over Flow)";
            return false;
        }
        i_no.i = (int)value_d;
        // Both the integer and its text form are returned, so callers may use either.
        i_no.s = displayHelper.to_string_s( i_no.i );
        return true;
    } // compute_b( i, s )

    // === get_keep (!NAME: the value now in the table of the item's alias, for the keys on the screen;
    //     host.sql_n.sql_a = { value, Z_CANCEL } when the row is there)

    public int get_keep( string name_si )
    {
        ii_zz_l sya_n = new ii_zz_l();
        ii_zz_l at_n = new ii_zz_l();
        ii_zz_l ast_n = new ii_zz_l();
        ii_zz_l amp_n = new ii_zz_l();
        // column_s is what dot_string_s returns for the name and is used as the column; the part
        // before the last '.' names the alias.
        string name_s = displayHelper.to_upper_s( displayHelper.trim_s( name_si ) );
        string column_s = displayHelper.dot_string_s( name_s );
        string alias_s = "";
        string keep_table_s = "";
        string where_s = "";
        string and_s = " WHERE ";
        System.Collections.ArrayList key_a = new System.Collections.ArrayList();
        int i = displayHelper.last_index( name_s, '.' );
        // Cleared first, so on any early return sql_a is empty and the '!' branch of set_data_b
        // yields an empty value.
        displayHelper.clear_v( host.sql_n.sql_a );
        // Without an alias part the program's own table alias is used.
        if ( -1 != i ) alias_s = host.alias_s( displayHelper.trim_s( displayHelper.substring_s( name_s, 0, i ) ) );
        if ( displayHelper.equal_b( alias_s, "" ) ) alias_s = table_alias_s;
        // keep_alias_a and keep_table_a are parallel lists; the first alias that matches
        // case-insensitively gives the table to read.
        for ( i = 0; displayHelper.count( keep_alias_a ) > i; i++ )
        {
            if ( displayHelper.equal_b( displayHelper.to_upper_s( (string)displayHelper.get_n( keep_alias_a, i ) ), displayHelper.to_upper_s( alias_s ) ) )
            {
                keep_table_s = (string)displayHelper.get_n( keep_table_a, i );
                break;
            }
        }
        if ( displayHelper.equal_b( column_s, "" ) || displayHelper.equal_b( keep_table_s, "" ) )
        {
            displayHelper.err_s = "Data name \"!" + name_si + "\" is not found(TABLE)";
            return 1;
        }
        // keys: the K items of DATA= and SET= that belong to the same alias
        System.Collections.ArrayList[] list_ax = { data_a, set_a };
        // Keys are gathered from DATA= and then SET=, skipping index 0 of each; a key name seen
        // twice is used once.
        foreach ( System.Collections.ArrayList list_a in list_ax )
        {
            for ( i = 1; displayHelper.count( list_a ) > i; i++ )
            {
                ii_data_l data_n = (ii_data_l)displayHelper.get_n( list_a, i );
                if ( 'K' != data_n.mark1_c ) continue;
                if ( !displayHelper.equal_b( displayHelper.to_upper_s( host.alias_s( sya_n, at_n, ast_n, amp_n, data_n ) ), displayHelper.to_upper_s( alias_s ) ) ) continue;
                string key_s = displayHelper.to_upper_s( displayHelper.dot_string_s( data_n.name_s ) );
                if ( -1 != displayHelper.index( key_a, key_s ) ) continue;
                displayHelper.add_v( key_a, key_s );
                // Builds ' WHERE A.K1=v1 AND A.K2=v2', with each value formatted by
                // host.sql_data_s from the item's current value.
                where_s += and_s + alias_s + "." + key_s + "=" + host.sql_data_s( data_n, "" );
                and_s = " AND ";
            }
        }
        if ( displayHelper.equal_b( where_s, "" ) )
        {
            displayHelper.err_s = "Data name \"!" + name_si + "\" has no key(&" + alias_s + ")";
            return 1;
        }
        // Returns sql_sel's code; the first selected column is the value and the second Z_CANCEL,
        // which set_data_b requires to be blank.
        return host.sql_n.sql_sel( host.sql_n.sql_a, displayHelper.equal_b( sel_inp_out_s, "" ) ? displayHelper.inp_out_s : sel_inp_out_s, sel_test_s,
            "SELECT " + alias_s + "." + column_s + "," + alias_s + ".Z_CANCEL FROM " + host.edit_s( keep_table_s ) + " " + alias_s + where_s );
    } // get_keep( name )

    // === now_kind_b (the program stands on an input item: _DATA, _NAME)

    public bool now_kind_b()
    {
        // True only while an input item is current; _DATA and _NAME in set_data_b depend on it,
        // and display_msg_v(1) checks it before reading now_n.message_s.
        if ( null == now_n ) return false;
        return displayHelper.equal_b( now_kind_s, "START", "DATA", "SET", "JUDGE", "PASSWORD" );
    } // now_kind_b()

    // === sw_check_i (fetch_b line head: len_ii characters and '+' (is) or '-' (is not);
    //     2 = true, 1 = false (prog_n.i after the sign), 0 = no such condition here)

    public int sw_check_i( int len_ii, string a_si, string b_si )
    {
        // Reads the line fetch_b is parsing directly from displayHelper.prog_s_n and prog_n, and
        // moves prog_n.i only when a condition is found.
        string s = displayHelper.prog_s_n.s;
        int i = displayHelper.prog_n.i;
        while ( displayHelper.length( s ) > i && ' ' >= displayHelper.get_c( s, i ) ) i++;
        // There must be len_ii characters plus one sign character left; otherwise there is no
        // condition here.
        if ( 1 > len_ii || displayHelper.length( s ) <= i + len_ii ) return 0;
        char sign_c = displayHelper.get_c( s, i + len_ii );
        if ( !displayHelper.equal_b( sign_c, '+', '-' ) ) return 0;
        for ( int j = i; i + len_ii > j; j++ )
        {
            char c = displayHelper.get_c( s, j );
            // Only letters, digits and '_' can form a condition word; anything else means this is
            // not a condition.
            if ( !( 'A' <= c && 'Z' >= c || 'a' <= c && 'z' >= c || displayHelper.is_digit_b( c ) || '_' == c ) ) return 0;
        }
        string word_s = displayHelper.to_upper_s( displayHelper.substring_s( s, i, len_ii ) );
        bool hit_b = displayHelper.equal_b( word_s, displayHelper.to_upper_s( a_si ) )
            || !displayHelper.equal_b( b_si, "" ) && displayHelper.equal_b( word_s, displayHelper.to_upper_s( b_si ) );
        displayHelper.prog_n.i = i + len_ii + 1;
        // With a_si 'SQL': 'SQL+' gives 2, 'SQL-' gives 1, 'SET-' gives 2 (not SQL, and '-' asks
        // for not) and 'SET+' gives 1.
        return ( hit_b == ( '+' == sign_c ) ) ? 2 : 1;
    } // sw_check_i( len, a, b )

    // === _pmx_s (?_M? ?_MM? ?_MX? ?_MP_pppp? ?_W...? ?_WW...? ?_WX...? ?_WP_...?: the schema head of the
    //     master (M, owner DBO) or work (W, owner INP/OUT) tables of a permission; names per DB: db_n.db_s)

    public string _pmx_s( string kind_si, string real_test_si, string inp_out_si, string permission_si )
    {
        string kind_s = displayHelper.to_upper_s( displayHelper.trim_s( kind_si ) );
        string usr_s;
        // Cuts the kind at the second '_': '_MP_pppp' becomes '_MP' and '_W_REAL_I' becomes '_W';
        // kinds such as '_M' or '_WW' stay whole.
        int i = displayHelper.index( kind_s, '_', 1 );
        if ( -1 != i ) kind_s = displayHelper.substring_s( kind_s, 0, i );
        // _MP_pppp / _WP_pppp are _M / _W of another permission
        if ( displayHelper.equal_b( kind_s, "_MP" ) ) kind_s = "_M";
        else if ( displayHelper.equal_b( kind_s, "_WP" ) ) kind_s = "_W";
        if ( 'M' == displayHelper.get_c( kind_s, 1 ) ) usr_s = "DBO";
        else if ( 'I' == displayHelper.to_upper_c( displayHelper.get_c( displayHelper.trim_s( inp_out_si ), 0 ) ) ) usr_s = "INP";
        else if ( 'O' == displayHelper.to_upper_c( displayHelper.get_c( displayHelper.trim_s( inp_out_si ), 0 ) ) ) usr_s = "OUT";
        else usr_s = displayHelper.to_upper_s( displayHelper.trim_s( inp_out_si ) );
        // Any real_test_si starting with T selects TEST and anything else REAL; the name itself is
        // built by db_n.db_s.
        return host.db_n.db_s( kind_s, displayHelper.starts_with_b( displayHelper.to_upper_s( real_test_si ), "T" ) ? "TEST" : "REAL", usr_s,
            displayHelper.to_upper_s( displayHelper.trim_s( permission_si ) ), "", displayHelper.db_c, displayHelper );
    } // _pmx_s( kind, real_test, inp_out, permission )

    // === _pmx_wp_s (work procedure of SQL_CURSOR: the ?_WORK_TABLE? name of this window)

    public string _pmx_wp_s()
    {
        // Same text as the _WORK_TABLE system variable: the _WP head for this job's permission,
        // then 'M', the computer and the window name.
        return _pmx_s( "_WP", displayHelper.real_test_s, displayHelper.inp_out_s, job_permission_s ) + "M" + displayHelper.computer_s + host.window_s;
    } // _pmx_wp_s()

    // === display_msg_v (line 2; 0: the error or blank, 1: the error or the MESSAGE= of the item,
    //     -1: msg_data_n.data_s as set, red when LANG text sw_msg is an NG ('2') text)

    public void display_msg_v( int sw_ii )
    {
        string s = "";
        char color_c = 'N';
        // -1 shows the text stored earlier in msg_data_n; it is red only when sw_msg points at a
        // LANG entry whose first character is '2'.
        if ( -1 == sw_ii )
        {
            s = msg_data_n.data_s;
            if ( 0 <= sw_msg && displayHelper.count( displayHelper.lang_a ) > sw_msg
                && '2' == displayHelper.get_c( (string)displayHelper.get_n( displayHelper.lang_a, sw_msg ), 0 ) ) color_c = 'R';
        }
        else if ( !displayHelper.equal_b( displayHelper.err_s, "" ) )
        {
            // A pending error wins over the item's MESSAGE= text and is shown in red.
            s = displayHelper.err_s;
            color_c = 'R';
        }
        else if ( 1 == sw_ii && now_kind_b() && !displayHelper.equal_b( now_n.message_s, "" ) )
        {
            ii_zz_l edit_n = new ii_zz_l();
            // The MESSAGE= text goes through host.edit_b; if editing fails, the raw text is shown
            // and the edit error is cleared, so it does not turn into a red error on the next
            // call.
            if ( host.edit_b( edit_n, now_n.message_s ) ) s = edit_n.s;
            else
            {
                s = now_n.message_s;
                displayHelper.err_s = "";
            }
        }
        // Stored before painting so a later display_msg_v(-1) repeats exactly this text; with sw 0
        // and no error both are blank, clearing the row.
        msg_data_n.data_s = s;
        display_msg_line_v( s, color_c );
    } // display_msg_v( sw )

    // === display_msg_v (line 2: a text; a LANG text keeps its class letter at the head, '2' = NG in red)

    public void display_msg_v( string s_si )
    {
        // A null text counts as empty.
        string s = null == s_si ? "" : s_si;
        char color_c = 'N';
        // Only a string identical to a lang_a entry is treated as a LANG text: its first character
        // is a class letter that is stripped and, if it is '2', turns the text red; other text is
        // shown as given.
        if ( 0 < displayHelper.length( s ) && -1 != displayHelper.index( displayHelper.lang_a, s ) )
        {
            if ( '2' == displayHelper.get_c( s, 0 ) ) color_c = 'R';
            s = displayHelper.substring_s( s, 1 );
        }
        msg_data_n.data_s = s;
        display_msg_line_v( s, color_c );
    } // display_msg_v( s )

    // === display_msg_line_v (paint line 2 behind the inputs that stand on it: JUDGE, PERSON/PASSWORD)

    private void display_msg_line_v( string s_si, char color_ci )
    {
        // Paints only when displayHelper.main_program_s is 'MENU'; otherwise only msg_data_n keeps
        // the text.
        if ( !displayHelper.equal_b( displayHelper.main_program_s, "MENU" ) ) return;
        int column_i = 1;
        // During JUDGE or PASSWORD input the message starts after the rightmost visible item on
        // screen row 2 plus a gap: the JUDGE item at column 1 with length 1 and base column 0
        // moves it to column 3.
        if ( displayHelper.equal_b( now_kind_s, "JUDGE", "PASSWORD" ) && null != now_a )
        {
            for ( int i = 0; displayHelper.count( now_a ) > i; i++ )
            {
                ii_data_l data_n = displayHelper.get_n( now_a, i ) as ii_data_l;
                if ( null == data_n || 'N' == data_n.mark2_c || 2 != line + data_n.line ) continue;
                if ( column_i < column + data_n.column + data_n.length0 + 1 ) column_i = column + data_n.column + data_n.length0 + 1;
            }
        }
        // Nothing is painted when the inputs fill the whole row.
        if ( displayHelper.X_MAX < column_i ) return;
        // Only a message starting at column 1 owns the whole row, so the earlier paint entries of
        // row 2 are dropped first.
        if ( 1 == column_i ) paint_list_n.remove_v( 2, displayHelper );
        // set_form_length_s fits the text to the width left between column_i and X_MAX.
        display_v( displayHelper.set_form_length_s( s_si, displayHelper.X_MAX - column_i + 1 ), 2, column_i, displayHelper.X_MAX - column_i + 1, color_ci );
    } // display_msg_line_v( s, color )

    // === ii_program_l: プログラムの流れ (節の実行、BEGIN/END、SET/DATA の始まり、一覧の検索、登録、ログイン)
    //
    // main_v (ii_program_l.main.cs) が呼ぶ。now_kind_s はいま実行している物:
    //   "BEGIN" "END" "SQL" "STOP_BEFORE" "STOP_AFTER" の節を実行している間はその名前
    //   (節の SET{} は STOP... と SQL の中でだけ DATA= 項目に入れられる)、入力は "SET" "START" "DATA" "JUDGE" "PASSWORD"。
    // 節が EXIT{+1} で次の PROGRAM= へ行く時 (sw_program == -2) は modori_prog に節の中の位置、
    // modori_now_kind_s にその節を残す。戻ってきた main_v が begin2_v / program_i を呼び直し、続きから実行する。

    // === section (EtcItems の節を実行: i_time の BEGIN、START で選んだ時の SQL=、END)

    public int section( string kind_si, int etc_ii )
    {
        // etc_ii indexes EtcItems; a missing entry is reported with both the kind and the index.
        ii_data_l etc_n = displayHelper.get_n( EtcItems, etc_ii ) as ii_data_l;
        if ( null == etc_n )
        {
            displayHelper.err_s = "SECTION " + kind_si + "(" + etc_ii + ") is not found";
            return 1;
        }
        // 実行している間は now_kind_s = 節の名前、終わったら元の入力に戻す
        string now_kind_save_s = now_kind_s;
        // While the section runs, set_data_b sees its name in now_kind_s (for example, '!' names
        // are refused in STOP sections); the saved kind is put back whatever rc_i is.
        now_kind_s = kind_si;
        host.trace_v( 0, "*=*=*(" + kind_si + ")*=*=*" );
        // Passes the section item directly instead of moving now_a and now_n to it, as begin2_v
        // and program_stop_i do.
        int rc_i = section_n.section( kind_si, etc_n, 0 );
        now_kind_s = now_kind_save_s;
        return rc_i;
    } // section( kind, etc )

    // === read_etc_b (ZZZZZZ_ETC_TABLE の %スイッチと @固定値を読み、版 @ZZZZZZ_VERSION1/2 を確かめる)

    public bool read_etc_b()
    {
        int ver_i = 0;
        // Switches (%) and fixed values (@) are loaded first, because the version checks below
        // read fix_a.
        if ( !host.init_sw_b() ) return false;
        if ( !host.init_fix_b() ) return false;
        // find_name_b starts at find_name_i, so it is reset before each search of fix_a.
        find_name_i = 0;
        if ( !find_name_b( "ZZZZZZ_VERSION1", displayHelper.fix_a ) )
        {
            displayHelper.err_s = "@ZZZZZZ_VERSION1 NOT FOUND";
            return false;
        }
        ver_i = displayHelper.to_int( find_name_data_n.data_s, '+', 0, 0 );
        if ( !displayHelper.return_b )
        {
            displayHelper.err_s = "@ZZZZZZ_VERSION1 NOT NUMERIC";
            return false;
        }
        // VERSION1 must match exactly; any other value stops here with both numbers in the error.
        if ( ver_i != ii_version_l.VERSION1 )
        {
            displayHelper.err_s = "@ZZZZZZ_VERSION1(" + ver_i + ") != " + ii_version_l.VERSION1 + " UNMATCH";
            return false;
        }
        // 版を上げる JOB と、メニュー (..00) は VERSION2 を見ない
        if ( !displayHelper.equal_b( displayHelper.job_s, "ZZZZ010511", "ZZZZ010531", "ZZZZ010121", "ZZZZ010137" ) && !displayHelper.ends_with_b( displayHelper.job_s, "00" ) )
        {
            find_name_i = 0;
            if ( !find_name_b( "ZZZZZZ_VERSION2", displayHelper.fix_a ) )
            {
                displayHelper.err_s = "@ZZZZZZ_VERSION2 NOT FOUND(ZZZZ010121,ZZZZ010137,ZZZZ010511,ZZZZ010531 SKIP)";
                return false;
            }
            ver_i = displayHelper.to_int( find_name_data_n.data_s, '+', 0, 0 );
            if ( !displayHelper.return_b )
            {
                displayHelper.err_s = "@ZZZZZZ_VERSION2 NOT NUMERIC(RUN ZZZZ010531)";
                return false;
            }
            // VERSION2 in the table may be equal to or lower than the program's, but not higher.
            if ( ver_i > ii_version_l.VERSION2 )
            {
                displayHelper.err_s = "@ZZZZZZ_VERSION2(" + ver_i + ") > " + ii_version_l.VERSION2 + " UNMATCH(RUN ZZZZ010511)";
                return false;
            }
        }
        return true;
    } // read_etc_b()

    // === end_b (プログラムを閉じる前に END= の節を実行。BEGIN まで進まなかったプログラムは何もしない)

    public bool end_b()
    {
        // now_kind_s: "" = fetch_b の途中で止まった、"PASSWORD" = ログインの途中
        if ( displayHelper.equal_b( now_kind_s, "", "PASSWORD" ) ) return true;
        // section() puts now_kind_s back afterwards, so a failed END leaves the program's kind
        // unchanged for the caller.
        if ( 0 != section( "END", END ) )
        {
            // 閉じる途中なので画面には出さず、誤りの記録だけ残す
            host.trace_v( 1, "(END);" + displayHelper.err_s + " " + displayHelper.err2_s + " " + displayHelper.err3_s );
            return false;
        }
        return true;
    } // end_b()

    // === exit_b (EXIT{名前} EXIT2{名前} EXIT3{名前}: 次に行く項目の番号を exit_cnt に)

    public bool exit_b( string name_si, string cmd_si )
    {
        string name_s = displayHelper.trim_s( name_si );
        ArrayList list_a = now_a;
        bool found_b;
        // BEGIN、SQL=、STOP... の節 (EtcItems) からは、その後で入力する DATA=、なければ SET= の項目へ
        if ( null == list_a || EtcItems == list_a ) list_a = data_a;
        find_name_i = 0;
        found_b = find_name_b( name_s, list_a );
        // The SET= fallback applies only from a section; from an input item only the current list
        // is searched.
        if ( !found_b && EtcItems == now_a )
        {
            list_a = set_a;
            find_name_i = 0;
            found_b = find_name_b( name_s, list_a );
        }
        if ( !found_b )
        {
            displayHelper.err_s = cmd_si + "{" + name_s + "} is not found";
            return false;
        }
        // EXIT3 は入力しない項目にも止まる。見えない項目 (N) には止まれない
        if ( displayHelper.equal_b( cmd_si, "EXIT3" ) && 'N' == find_name_data_n.mark2_c )
        {
            displayHelper.err_s = cmd_si + "{" + name_s + "} is not right(N)";
            return false;
        }
        // find_name_i holds the index inside the list that matched, so exit_cnt is relative to
        // data_a, set_a or now_a, whichever was searched last.
        exit_cnt = find_name_i;
        return true;
    } // exit_b( name, cmd )

    // === begin2_v (ログインの後: BEGIN の節を実行して、SET= か一覧か DATA= の入力を始める)

    public void begin2_v()
    {
        int rc_i;
        // Records whether this call follows the login, before now_kind_s is overwritten.
        bool login_b = displayHelper.equal_b( now_kind_s, "PASSWORD" );
        now_kind_s = "BEGIN";
        // modori_prog 0 means a fresh start, not a return from a later PROGRAM=; only then is the
        // login marked done and the login row cleared.
        if ( 0 == modori_prog )
        {
            sw_security_b = true;
            // ログインの行 (2 行目) を消す
            if ( login_b ) display_msg_v( 0 );
        }
        now_a = EtcItems;
        now_cnt = BEGIN;
        now_n = (ii_data_l)displayHelper.get_n( EtcItems, BEGIN );
        host.trace_v( 0, "*=*=*(BEGIN)*=*=*" );
        // Runs BEGIN from modori_prog, which is 0 on a fresh start; it is cleared right after, so
        // a later run does not resume at the old position again.
        rc_i = section_n.section( modori_prog );
        modori_prog = 0;
        // -2: the section jumped to the next PROGRAM=; the reading position is kept so BEGIN can
        // be finished by a later begin2_v call.
        if ( -2 == displayHelper.sw_program )
        {
            // EXIT{+1}: 次の PROGRAM= から戻ったら、ここから続ける
            modori_prog = displayHelper.prog_n.i;
            modori_now_kind_s = now_kind_s;
            return;
        }
        if ( 0 != rc_i )
        {
            // A failure that left no error state of its own is turned into SW_ERROR so the caller
            // sees it.
            if ( displayHelper.SW_OFF == host.sw_err ) host.sw_err = displayHelper.SW_ERROR;
            return;
        }
        // EXIT{_END}、EXIT{n} でプログラムを終わる
        if ( -1 != displayHelper.sw_program || displayHelper.SW_OFF != host.sw_err ) return;

        // A NOT program has no list: it goes straight to DATA= input and saves the initial values
        // as the cancel point.
        if ( displayHelper.equal_b( program_s, "NOT" ) )
        {
            begin_data_v();
            data_save_v( "DATA" );
        }
        else if ( sw_set_input_b )
        {
            // 検索の条件を入れてから一覧 (run_sql_b は SET= の最後で)
            begin_set_b( set_start );
        }
        else
        {
            // 条件がない: すぐに検索して一覧の START へ
            if ( !run_sql_b() && displayHelper.SW_ABORT == host.sw_err ) return;
            // A failed SELECT that is not an abort still opens START, on the empty list that
            // run_sql_b leaves behind.
            begin_start_v();
        }
        // All three paths hand control to main_v with no key, starting input at the item chosen
        // above.
        main_v( Keys.None, false, 0 );
    } // begin2_v()

    // === begin_start_v (一覧の START 欄に立つ: main_v の KeyEscape と同じ形)

    private void begin_start_v()
    {
        now_kind_s = "START";
        now_a = data_a;
        now_cnt = START;
        now_n = (ii_data_l)displayHelper.get_n( data_a, START );
        keyboard_cnt = -1;
        keyboard_start_cnt = -1;
        skip_cnt = -1;
        if ( 0 != CONTROL_IX[C_0] ) now_n.check2_s = "0," + displayHelper.lang_find_s( "START_0" );
        page_s = "LINE";
        // Restores the list scroll-bar range computed by run_sql_b when the screen exists.
        if ( 0 != sw_y_scroll && null != host.Screen ) host.Screen.y_scroll_n.set_max_large_v( y_maximum, y_largechange );
        // Places line and column on the cursor cell, so the START item is drawn there.
        set_line_column_v();
    } // begin_start_v()

    // === begin_data_v (DATA= の入力を最初の項目から始める: NOT の次の 1 件、STOP 画面の Esc)

    public void begin_data_v()
    {
        now_kind_s = "DATA";
        now_a = data_a;
        // Starts from data_start, not 1, so items before it are not input.
        now_cnt = data_start;
        keyboard_cnt = -1;
        keyboard_start_cnt = -1;
        skip_cnt = -1;
        // JUDGE で 0 にした行と桁を、いまのレコードの位置に戻す (STOP_AFTER の EXIT{名前} は sw_exit のまま main_v へ)
        set_line_column_v();
        // now_n is null when data_start is past the last item.
        now_n = ( displayHelper.count( data_a ) > now_cnt ) ? (ii_data_l)displayHelper.get_n( data_a, now_cnt ) : null;
        // Every DATA= item is redrawn with its current value, not only those from data_start on.
        for ( int i = 1; displayHelper.count( data_a ) > i; i++ )
        {
            display_v( 1, (ii_data_l)displayHelper.get_n( data_a, i ), "DATA" );
        }
    } // begin_data_v()

    // === begin_set_b (SET= の入力を start_ii 番目の項目から始める。入れる項目がなければ false)

    public bool begin_set_b( int start_ii )
    {
        now_kind_s = "SET";
        now_a = set_a;
        // A negative start counts as 0, the head, which is not input.
        now_cnt = ( 0 > start_ii ) ? 0 : start_ii;
        // SET= 項目は画面の決まった所にある
        line = 0;
        column = 0;
        keyboard_cnt = -1;
        keyboard_start_cnt = -1;
        skip_cnt = -1;
        // Past the end: park on the head and report that there is nothing to input.
        if ( displayHelper.count( set_a ) <= now_cnt )
        {
            now_cnt = 0;
            now_n = (ii_data_l)displayHelper.get_n( set_a, 0 );
            return false;
        }
        now_n = (ii_data_l)displayHelper.get_n( set_a, now_cnt );
        // Otherwise the result is just sw_set_input_b, so with SET input off the caller gets false
        // even though now_n has moved.
        return sw_set_input_b;
    } // begin_set_b( start )

    // === data_cancel_v (入れかけの値を取り消し、最後に data_save_v した値に戻して表示し直す: "DATA" / "SET")

    public void data_cancel_v( string kind_si )
    {
        ArrayList list_a = displayHelper.equal_b( kind_si, "SET" ) ? set_a : data_a;
        ii_data_l data_n;
        // 0 番目は START 欄 / SET= の頭で、値ではない
        for ( int i = 1; displayHelper.count( list_a ) > i; i++ )
        {
            data_n = (ii_data_l)displayHelper.get_n( list_a, i );
            // data_save_s holds the value from the last data_save_v; the same field answers @OLD
            // in set_data_b.
            data_n.data_s = data_n.data_save_s;
            display_v( 1, data_n, kind_si );
        }
    } // data_cancel_v( kind )

    // === data_save_v (いまの値を取り消しの戻り先 (@OLD) にする: "DATA" / "SET")

    public void data_save_v( string kind_si )
    {
        ArrayList list_a = displayHelper.equal_b( kind_si, "SET" ) ? set_a : data_a;
        ii_data_l data_n;
        for ( int i = 1; displayHelper.count( list_a ) > i; i++ )
        {
            data_n = (ii_data_l)displayHelper.get_n( list_a, i );
            // run_sql_b calls this for SET= after each SELECT, and begin2_v calls it for DATA= of
            // a NOT program, so cancelling returns to those values.
            data_n.data_save_s = data_n.data_s;
        }
    } // data_save_v( kind )

    // === data_set_b (fetch_b の KEY=値: '=' の後ろを TAB (その後はコメント) まで。'...' は中身)

    public bool data_set_b( ii_zz_l s_no )
    {
        // Takes the rest of the current fetch_b line from the reading position.
        string s = displayHelper.substring_s( displayHelper.prog_s_n.s, displayHelper.prog_n.i );
        int tab_i = displayHelper.index( s, '\t' );
        int quote_i = 0;
        if ( -1 != tab_i ) s = displayHelper.substring_s( s, 0, tab_i );
        s = displayHelper.trim_s( s );
        // Marks the whole line as read, even when the value is rejected below.
        displayHelper.prog_n.i = displayHelper.length( displayHelper.prog_s_n.s );
        // Counts every quote; an odd count means an unclosed literal.
        for ( int i = 0; displayHelper.length( s ) > i; i++ )
        {
            if ( '\'' == displayHelper.get_c( s, i ) ) quote_i++;
        }
        if ( 1 == quote_i % 2 )
        {
            displayHelper.err_s = "' is not Even [" + s + "]";
            s_no.s = s;
            return false;
        }
        // A value wholly inside quotes is unwrapped and doubled quotes are undone: 'it''s' gives
        // it's.
        if ( 1 < displayHelper.length( s ) && '\'' == displayHelper.get_c( s, 0 ) && '\'' == displayHelper.get_c( s, displayHelper.length( s ) - 1 ) )
        {
            s = displayHelper.replace_s( displayHelper.substring_s( s, 1, displayHelper.length( s ) - 2 ), "''", "'" );
        }
        s_no.s = s;
        return true;
    } // data_set_b( s )

    // === repeat_set_b (REPEAT= REPEAT0= REPEAT2=: "n" は 1～n、"a,b" は a～b。空は繰返しの終わり (max < cnt))

    public bool repeat_set_b( ii_zz_l max_no, ii_zz_l cnt_no )
    {
        ii_zz_l value_n = new ii_zz_l();
        string[] parts_sx;
        max_no.i = 0;
        // The defaults leave max 0 below cnt 1, the no-repetition state that an empty value
        // returns.
        cnt_no.i = 1;
        if ( !data_set_b( value_n ) ) return false;
        // The value may contain ?...? names, so it is edited by host.edit_b before splitting.
        if ( !host.edit_b( value_n, value_n.s ) ) return false;
        if ( displayHelper.equal_b( displayHelper.trim_s( value_n.s ), "" ) ) return true;
        parts_sx = displayHelper.split_sx( value_n.s, ',' );
        if ( 2 < displayHelper.count( parts_sx ) )
        {
            displayHelper.err_s = "REPEAT=" + value_n.s + " is not right(n or from,to)";
            return false;
        }
        // '3,7' sets cnt 3 and max 7; a single '5' leaves cnt 1 and sets max 5.
        if ( 2 == displayHelper.count( parts_sx ) )
        {
            cnt_no.i = displayHelper.to_int( parts_sx[0], '0', 1, 1 );
            if ( !displayHelper.return_b ) return false;
        }
        max_no.i = displayHelper.to_int( parts_sx[displayHelper.count( parts_sx ) - 1], '+', 0, 1 );
        if ( !displayHelper.return_b ) return false;
        return true;
    } // repeat_set_b( max, cnt )

    // === get_sql_select_s (表の 1 行を K 項目 (DATA=、SET=) で読む SELECT。sw_ii 1: 更新のため行を押さえる)

    public string get_sql_select_s( string column_si, int sw_ii )
    {
        // With an alias the columns are qualified and the alias follows the table name; without
        // one, both are left out.
        string alias_s = displayHelper.equal_b( table_alias_s, "" ) ? "" : table_alias_s + ".";
        string where_s = key_where_s( alias_s );
        // With no table or no key item no single row can be named, so the caller gets an empty
        // string and err_s.
        if ( displayHelper.equal_b( table_s, "" ) || displayHelper.equal_b( where_s, "" ) )
        {
            displayHelper.err_s = "PROGRAM=...,TABLE KEY(K) is not found [" + table_s + "]";
            return "";
        }
        // A nonzero sw_ii wraps the WHERE in the dialect's lock1_s and lock2_s texts: column
        // Z_CANCEL with alias T gives 'SELECT T.Z_CANCEL FROM <table> T' + lock1_s + ' WHERE
        // T.K1=...' + lock2_s.
        return "SELECT " + alias_s + column_si + " FROM " + host.edit_s( table_s ) + ( displayHelper.equal_b( alias_s, "" ) ? "" : " " + table_alias_s )
            + ( 0 != sw_ii ? host.db_n.lock1_s : "" ) + where_s + ( 0 != sw_ii ? host.db_n.lock2_s : "" );
    } // get_sql_select_s( column, sw )

    // === key_where_s (" WHERE 別名.K1=値 AND ...": PROGRAM= の表の K 項目、同じ名前は 1 度)

    private string key_where_s( string alias_si )
    {
        ii_zz_l sya_n = new ii_zz_l();
        ii_zz_l at_n = new ii_zz_l();
        ii_zz_l ast_n = new ii_zz_l();
        ii_zz_l amp_n = new ii_zz_l();
        ArrayList key_a = new ArrayList();
        // SET= is read first, then DATA=; when the same key is in both, the SET= item's value is
        // used.
        ArrayList[] list_ax = { set_a, data_a };
        ii_data_l data_n;
        string key_s;
        string where_s = "";
        string and_s = " WHERE ";
        foreach ( ArrayList list_a in list_ax )
        {
            for ( int i = 1; displayHelper.count( list_a ) > i; i++ )
            {
                data_n = (ii_data_l)displayHelper.get_n( list_a, i );
                if ( 'K' != data_n.mark1_c ) continue;
                if ( !table_item_b( data_n, sya_n, at_n, ast_n, amp_n ) ) continue;
                key_s = displayHelper.to_upper_s( displayHelper.dot_string_s( data_n.name_s ) );
                if ( -1 != displayHelper.index( key_a, key_s ) ) continue;
                displayHelper.add_v( key_a, key_s );
                // alias_si is either empty or already ends with '.', as get_sql_select_s and
                // program_table_i pass it.
                where_s += and_s + alias_si + key_s + "=" + host.sql_data_s( data_n, "" );
                and_s = " AND ";
            }
        }
        return where_s;
    } // key_where_s( alias )

    // === table_item_b (PROGRAM= の表の列か: 別名がその表の物で、SELECT= の式でない)

    private bool table_item_b( ii_data_l data_ni, ii_zz_l sya_ni, ii_zz_l at_ni, ii_zz_l ast_ni, ii_zz_l amp_ni )
    {
        // An item with a SELECT= expression is computed rather than stored, so it is never used as
        // a key or written back.
        if ( !displayHelper.equal_b( displayHelper.trim_s( data_ni.select_s ), "" ) ) return false;
        string alias_s = host.alias_s( sya_ni, at_ni, ast_ni, amp_ni, data_ni );
        return displayHelper.equal_b( displayHelper.to_upper_s( alias_s ), displayHelper.to_upper_s( table_alias_s ) );
    } // table_item_b( data )

    // === password_b (ログイン。0: 画面の PERSON/PASSWORD を _I_SECURITY_TABLE のハッシュと比べる、
    //     1: 前のプログラムから引き継いだ人 (ZZZZZZ_ARG_PASS) で、この JOB を使えるか確かめる)

    public bool password_b( int sw_ii )
    {
        ii_data_l person_n = (ii_data_l)displayHelper.get_n( displayHelper.security_a, PERSON );
        ii_data_l password_n = (ii_data_l)displayHelper.get_n( displayHelper.security_a, PASSWORD );
        // The first eight characters of the client's current date-time text; it is stored as
        // host.pass_date_s after a login.
        string today_s = displayHelper.substring_s( displayHelper.date_time_s( displayHelper.date_time_now_s(), 0 ), 0, 8 );
        string person_s;
        string select_s;
        if ( 0 == sw_ii )
        {
            // Mode 0 reads what was typed into the PERSON item; an empty person fails without a
            // query.
            person_s = displayHelper.trim_s( person_n.data_s );
            if ( displayHelper.equal_b( person_s, "" ) ) return password_ng_b( host.txt_ng_xxxx );
            // The row must be active today (blank or past begin date, blank or future end date)
            // and not cancelled.
            select_s = "SELECT ZZZZZZ_PASSWORD,ZZZZZZ_SECURITY,ZZZZZZ_PERMISSION,ZZZZZZ_PERSON_NAME FROM " + host.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_TABLE"
                + " WHERE ZZZZZZ_PERSON=" + host.sql_char_s( person_s )
                + " AND (ZZZZZZ_BEGIN_DATE=' ' OR ZZZZZZ_BEGIN_DATE<=" + host.db_n.now8_s + ")"
                + " AND (ZZZZZZ_END_DATE=' ' OR ZZZZZZ_END_DATE>=" + host.db_n.now8_s + ")"
                + " AND Z_CANCEL=' '";
            // A query failure is a hard error (SW_ERROR), not a wrong-password message.
            if ( 0 != host.sql_n.sql_dbo_zzzz( select_s ) )
            {
                host.sw_err = displayHelper.SW_ERROR;
                return false;
            }
            // 保存してあるのは ii_password_l.pwd_s( 人, setup, パスワード ) (SET{_PASSWORD=人+パスワード} で作る)
            if ( 1 != displayHelper.db_record_cnt
                || !displayHelper.equal_b( displayHelper.trim_end_s( (string)displayHelper.get_n( host.sql_n.sql_a, 0 ) ),
                    displayHelper.trim_end_s( ii_password_l.pwd_s( person_s, displayHelper.setup_s, password_n.data_s, displayHelper ) ) ) )
                return password_ng_b( host.txt_ng_xxxx );
            // Exactly one row whose stored value equals the value computed from person, setup and
            // typed password (trailing blanks ignored) passes; that row's security, permission and
            // name become the session's.
            displayHelper.person_security_s = displayHelper.trim_s( (string)displayHelper.get_n( host.sql_n.sql_a, 1 ) );
            displayHelper.person_permission_s = displayHelper.trim_s( (string)displayHelper.get_n( host.sql_n.sql_a, 2 ) );
            displayHelper.person_name_s = displayHelper.trim_s( (string)displayHelper.get_n( host.sql_n.sql_a, 3 ) );
            person_n.data_s = displayHelper.person_s = person_s;
            host.pass_date_s = today_s;
        }
        else if ( displayHelper.equal_b( displayHelper.person_security_s, "" ) )
        {
            // Mode 1 needs a person already logged in during this run; no row is read again.
            return false;
        }
        // Both modes then check the job rights; only mode 0 shows a message when they fail.
        if ( !password_job_b() )
        {
            if ( 0 == sw_ii ) return password_ng_b( host.txt_ng_none );
            return false;
        }
        // パスワードは覚えておかない
        password_n.data_s = "";
        sw_security_b = true;
        // The person's name is painted at the top left, 16 columns wide, unless test_s is 'TEST'.
        if ( !displayHelper.equal_b( displayHelper.test_s, "TEST" ) ) display_v( displayHelper.person_name_s, 1, 1, 16, 'N' );
        return true;
    } // password_b( sw )

    // === password_ng_b (ログインの誤り: LANG の文を出し、パスワードを消して PERSON から入れ直す)

    private bool password_ng_b( int txt_ii )
    {
        ii_data_l password_n = (ii_data_l)displayHelper.get_n( displayHelper.security_a, PASSWORD );
        // LANG texts begin with a class letter, which is cut off here.
        displayHelper.err_s = displayHelper.substring_s( (string)displayHelper.get_n( displayHelper.lang_a, txt_ii ), 1 );
        host.sw_err = displayHelper.SW_ERROR;
        password_n.data_s = "";
        // Redraws the emptied password item.
        display_v( 2, password_n, 0, 0 );
        return false;
    } // password_ng_b( txt )

    // === password_job_b (この JOB を使えるか: SQL1_MENU の一覧と同じ決まり)

    private bool password_job_b()
    {
        string menu_security_s = displayHelper.trim_s( displayHelper.menu_security_s );
        string security_s = displayHelper.person_security_s;
        string menu_permission_s = displayHelper.menu_permission_s;
        string permission_s = displayHelper.person_permission_s;
        string now8_s = host.db_n.now8_s;
        string m_s = host.sql_n.m_real_dbo_zzzzzz_s();
        string person_q_s = host.sql_char_s( displayHelper.person_s );
        string job_q_s = host.sql_char_s( displayHelper.job_s );
        // X と空白は誰でも、ADMIN (P は PERSON も) は同じ権限なら
        if ( displayHelper.equal_b( menu_security_s, "", "X" ) ) return true;
        // ADMIN, or PERSON on a 'P' menu, passes when the menu's permission is the ZZZZ value or
        // the person's own permission.
        if ( ( displayHelper.equal_b( security_s, "ADMIN" ) || displayHelper.equal_b( menu_security_s, "P" ) && displayHelper.equal_b( security_s, "PERSON" ) )
            && displayHelper.equal_b( menu_permission_s, "ZZZZ", permission_s ) ) return true;
        // TEST では GUEST 以外、権限が合えば (A は ADMIN だけ)
        if ( !displayHelper.equal_b( displayHelper.test_s, "REAL" ) && !displayHelper.equal_b( security_s, "GUEST" )
            && ( displayHelper.equal_b( permission_s, "ZZZZ", menu_permission_s ) || displayHelper.equal_b( menu_permission_s, "ZZZZ", permission_s ) )
            && ( !displayHelper.equal_b( menu_security_s, "A" ) || displayHelper.equal_b( security_s, "ADMIN" ) ) ) return true;
        // 人ごとの許可 _I_SECURITY_J_TABLE、グループの許可 _I_SECURITY_G_J_TABLE + _I_SECURITY_G_TABLE
        if ( 0 != host.sql_n.sql_dbo_zzzz( "SELECT ZZZZZZ_JOB FROM " + m_s + "_I_SECURITY_J_TABLE WHERE ZZZZZZ_PERSON=" + person_q_s + " AND ZZZZZZ_JOB=" + job_q_s
            + " AND Z_CANCEL=' ' AND (ZZZZZZ_END_DATE=' ' OR ZZZZZZ_END_DATE>=" + now8_s + ") AND (ZZZZZZ_BEGIN_DATE=' ' OR ZZZZZZ_BEGIN_DATE<=" + now8_s + ")" ) ) return false;
        // Any active per-person row for this job grants access.
        if ( 0 < displayHelper.db_record_cnt ) return true;
        if ( 0 != host.sql_n.sql_dbo_zzzz( "SELECT X2.ZZZZZZ_JOB FROM " + m_s + "_I_SECURITY_G_J_TABLE X2 WHERE X2.ZZZZZZ_JOB=" + job_q_s + " AND X2.Z_CANCEL=' '"
            + " AND EXISTS(SELECT 'A' FROM " + m_s + "_I_SECURITY_G_TABLE X3 WHERE X3.ZZZZZZ_GROUP=X2.ZZZZZZ_GROUP AND X3.ZZZZZZ_PERSON=" + person_q_s
            + " AND X3.Z_CANCEL=' ' AND (X3.ZZZZZZ_END_DATE=' ' OR X3.ZZZZZZ_END_DATE>=" + now8_s + ") AND (X3.ZZZZZZ_BEGIN_DATE=' ' OR X3.ZZZZZZ_BEGIN_DATE<=" + now8_s + "))" ) ) return false;
        // Otherwise access needs an active group row for the job and an active membership of the
        // person in that group; a query failure at either step denies access.
        return 0 < displayHelper.db_record_cnt;
    } // password_job_b()

    // === program_i (登録: STOP_BEFORE の節 → PROGRAM= の表の自動更新 → STOP_AFTER の節を test_si の DB で。
    //     test_si が test_s でない時は試し (最後に取り消す)。sw_ii 1: 誤りはそのレコードのメッセージにして続ける)

    public int program_i( int sw_ii, string test_si )
    {
        ArrayList now_save_a = now_a;
        int now_cnt_save = now_cnt;
        string now_kind_save_s = now_kind_s;
        ii_data_l now_save_n = now_n;
        string start_s = ( (ii_data_l)displayHelper.get_n( data_a, START ) ).data_s;
        // final_b: the run targets the DB named by test_s; any other test_si is a trial that is
        // rolled back at the end.
        bool final_b = displayHelper.equal_b( test_si, displayHelper.test_s );
        int prog_i = modori_prog;
        // Resuming after an EXIT{+1} inside STOP_AFTER: STOP_BEFORE and the table update have
        // already run and are skipped.
        bool after_b = 0 < prog_i && displayHelper.starts_with_b( modori_now_kind_s, "STOP_AFTER" );
        ii_zz_l msg_n = new ii_zz_l();
        int rc_i = 0;

        modori_prog = 0;
        msg_n.i = -1;
        if ( !after_b )
        {
            // prog_i is a resume point only for the first section run, so it is cleared after
            // STOP_BEFORE.
            rc_i = program_stop_i( STOP_BEFORE, "STOP_BEFORE", test_si, prog_i );
            prog_i = 0;
            // Each later step runs only if the previous one succeeded and did not jump to another
            // PROGRAM=.
            if ( 0 == rc_i && -2 != displayHelper.sw_program ) rc_i = program_table_i( start_s, test_si, msg_n );
        }
        if ( 0 == rc_i && -2 != displayHelper.sw_program ) rc_i = program_stop_i( STOP_AFTER, "STOP_AFTER", test_si, prog_i );

        // The sections moved now_*; the caller's position and kind are put back before any return,
        // and real_test_s returns to test_s.
        now_a = now_save_a;
        now_cnt = now_cnt_save;
        now_kind_s = now_kind_save_s;
        now_n = now_save_n;
        displayHelper.real_test_s = displayHelper.test_s;
        // EXIT{+1}: 次の PROGRAM= へ (更新はそのまま続く)
        if ( -2 == displayHelper.sw_program ) return rc_i;

        // On failure the partial updates are rolled back; the message is the one program_table_i
        // chose, or txt_ng_data.
        if ( 0 != rc_i )
        {
            // 途中までの更新を取り消す
            host.sql_n.sql_close_v( displayHelper.ROLLBACK, 1 );
            if ( displayHelper.SW_ABORT == host.sw_err ) return rc_i;
            sw_msg = ( -1 == msg_n.i ) ? host.txt_ng_data : msg_n.i;
            program_msg_v();
            // sw 1 turns the error into that record's message and clears sw_err so processing goes
            // on.
            if ( 1 == sw_ii ) host.sw_err = displayHelper.SW_OFF;
            return rc_i;
        }
        if ( !final_b )
        {
            // 試しの実行は残さない
            host.sql_n.sql_close_v( displayHelper.ROLLBACK, 1 );
            return 0;
        }
        // On a final success with a table update, the result message and the saved row are stored
        // for this record.
        if ( -1 != msg_n.i )
        {
            sw_msg = msg_n.i;
            program_msg_v();
            program_row_v( start_s );
        }
        return 0;
    } // program_i( sw, test )

    // === program_stop_i (STOP_BEFORE / STOP_AFTER の節: now_kind_s はその名前、EXIT{+1} なら戻る所を覚える)

    private int program_stop_i( int etc_ii, string kind_si, string test_si, int prog_ii )
    {
        int rc_i;
        now_a = EtcItems;
        now_cnt = etc_ii;
        now_n = (ii_data_l)displayHelper.get_n( EtcItems, etc_ii );
        now_kind_s = kind_si;
        // real_test_s is set to the target DB before the section and again after it, because the
        // section may change it.
        displayHelper.real_test_s = test_si;
        host.trace_v( 0, "*=*=*(" + kind_si + ")*=*=*" );
        rc_i = section_n.section( prog_ii );
        displayHelper.real_test_s = test_si;
        // Keeps the section's name so program_i knows which section to resume.
        if ( -2 == displayHelper.sw_program )
        {
            modori_prog = displayHelper.prog_n.i;
            modori_now_kind_s = kind_si;
        }
        return rc_i;
    } // program_stop_i( etc, kind, test, prog )

    // === program_table_i (PROGRAM=...,別名,表 の自動更新: START 1 = 取消 (Z_CANCEL)、2 = 追加、3 = 変更。
    //     CONTROL=PROGRAM の時と表がない時はしない。msg_no.i = 結果の LANG の文)

    private int program_table_i( string start_si, string test_si, ii_zz_l msg_no )
    {
        ii_zz_l sya_n = new ii_zz_l();
        ii_zz_l at_n = new ii_zz_l();
        ii_zz_l ast_n = new ii_zz_l();
        ii_zz_l amp_n = new ii_zz_l();
        ArrayList column_a = new ArrayList();
        ii_data_l data_n;
        string table_name_s;
        string where_s;
        string column_s;
        string names_s = "";
        string values_s = "";
        string sets_s = "";
        string update_s;
        bool live_b;
        bool dead_b;
        int i;

        // Nothing is written with no table, with CONTROL=PROGRAM given, in an OUTPUT program, or
        // when START is not 1, 2 or 3.
        if ( displayHelper.equal_b( table_s, "" ) || 0 != CONTROL_IX[C_PROGRAM] || displayHelper.equal_b( program_s, "OUTPUT" )
            || !displayHelper.equal_b( start_si, "1", "2", "3" ) ) return 0;
        displayHelper.real_test_s = test_si;
        table_name_s = host.edit_s( table_s );
        where_s = key_where_s( "" );
        // Cancel and change need the key to find the row; an add may go without one.
        if ( displayHelper.equal_b( where_s, "" ) && !displayHelper.equal_b( start_si, "2" ) )
        {
            displayHelper.err_s = "PROGRAM=...,TABLE KEY(K) is not found [" + table_s + "]";
            return 1;
        }

        // 列: K 項目と、そうでない DATA= の項目 (表の物だけ、同じ名前は 1 度)
        ArrayList[] list_ax = { set_a, data_a };
        foreach ( ArrayList list_a in list_ax )
        {
            for ( i = 1; displayHelper.count( list_a ) > i; i++ )
            {
                data_n = (ii_data_l)displayHelper.get_n( list_a, i );
                // SET= contributes only key (K) items, DATA= keys and plain items (mark1_c blank);
                // each must also be a column of this table.
                if ( 'K' != data_n.mark1_c && ( ' ' != data_n.mark1_c || set_a == list_a ) ) continue;
                if ( !table_item_b( data_n, sya_n, at_n, ast_n, amp_n ) ) continue;
                column_s = displayHelper.to_upper_s( displayHelper.dot_string_s( data_n.name_s ) );
                if ( -1 != displayHelper.index( column_a, column_s ) ) continue;
                displayHelper.add_v( column_a, column_s );
                names_s += "," + column_s;
                values_s += "," + host.sql_data_s( data_n, "" );
                // Keys go into names_s and values_s for INSERT but not into the SET list of an
                // UPDATE.
                if ( 'K' != data_n.mark1_c ) sets_s += "," + column_s + "=" + host.sql_data_s( data_n, "" );
            }
        }

        // いまの行: なし / あり (Z_CANCEL=' ') / 取り消した行
        live_b = dead_b = false;
        if ( !displayHelper.equal_b( where_s, "" ) )
        {
            // Reads the row's Z_CANCEL with the lock texts of get_sql_select_s; live_b means the
            // row exists with Z_CANCEL blank, dead_b that it exists but is cancelled.
            if ( 0 != host.sql_n.sql_usr( get_sql_select_s( "Z_CANCEL", 1 ), displayHelper.inp_out_s ) ) return 1;
            live_b = 0 < displayHelper.db_record_cnt && displayHelper.equal_b( displayHelper.trim_s( (string)displayHelper.get_n( host.sql_n.sql_a, 0 ) ), "" );
            dead_b = 0 < displayHelper.db_record_cnt && !live_b;
        }
        if ( displayHelper.equal_b( start_si, "2" ) )
        {
            if ( live_b )
            {
                msg_no.i = host.txt_ng_same;
                displayHelper.err_s = displayHelper.substring_s( (string)displayHelper.get_n( displayHelper.lang_a, host.txt_ng_same ), 1 ) + " [" + table_name_s + where_s + "]";
                return 1;
            }
            // Adding over a cancelled row revives it with an UPDATE and the ADD stamp instead of
            // inserting a second row with the same key.
            if ( dead_b ) update_s = "UPDATE " + table_name_s + " SET " + host.z_update_s( "ADD", "", "" ) + sets_s + where_s;
            else update_s = "INSERT INTO " + table_name_s + "(" + host.z_insert_name_s() + names_s + ")VALUES(" + host.z_insert_value_s() + values_s + ")";
        }
        else
        {
            if ( !live_b )
            {
                msg_no.i = host.txt_ng_none;
                displayHelper.err_s = displayHelper.substring_s( (string)displayHelper.get_n( displayHelper.lang_a, host.txt_ng_none ), 1 ) + " [" + table_name_s + where_s + "]";
                return 1;
            }
            // Cancel writes only the columns that z_update_s('CANCEL') gives; both UPDATEs add
            // Z_CANCEL=' ' so that only a live row changes.
            if ( displayHelper.equal_b( start_si, "1" ) ) update_s = "UPDATE " + table_name_s + " SET " + host.z_update_s( "CANCEL", "", "" ) + where_s + " AND Z_CANCEL=' '";
            else update_s = "UPDATE " + table_name_s + " SET " + host.z_update_s( "CHANGE", "", "" ) + sets_s + where_s + " AND Z_CANCEL=' '";
        }
        if ( 0 != host.sql_n.sql_usr( update_s, displayHelper.inp_out_s ) ) return 1;
        // Success message by START value: 1 cancel, 2 add, 3 change.
        msg_no.i = displayHelper.equal_b( start_si, "1" ) ? host.txt_ok_1 : displayHelper.equal_b( start_si, "2" ) ? host.txt_ok_2 : host.txt_ok_3;
        return 0;
    } // program_table_i( start, test, msg )

    // === program_msg_v (INPUT: main_v がレコードのメッセージを msg_a[record_cnt] に入れられるように)

    private void program_msg_v()
    {
        // Grows msg_a with -1 up to index record_cnt, so this record's message has a slot in INPUT
        // programs.
        if ( !displayHelper.equal_b( program_s, "INPUT" ) ) return;
        while ( displayHelper.count( msg_a ) <= record_cnt ) displayHelper.add_v( msg_a, -1 );
    } // program_msg_v()

    // === program_row_v (INPUT: 登録した値を一覧 sql0_a のそのレコードに入れる。追加なら件数も)

    private void program_row_v( string start_si )
    {
        if ( !displayHelper.equal_b( program_s, "INPUT" ) || 1 > record_cnt ) return;
        int count_i = displayHelper.count( data_a ) - 1;
        int cols_i = sql_column_cnt_ix[0];
        // When no SELECT has set a column count yet, one column per DATA= item is assumed and
        // remembered.
        if ( 0 == cols_i ) cols_i = sql_column_cnt_ix[0] = count_i;
        if ( 1 > cols_i ) return;
        // Row r starts at (r - 1) * columns: record 3 with 4 columns fills slots 8 to 11 with
        // items 1 to 4.
        int base_i = ( record_cnt - 1 ) * cols_i;
        while ( displayHelper.count( sql0_a ) < base_i + cols_i ) displayHelper.add_v( sql0_a, "" );
        for ( int i = 1; count_i >= i && cols_i >= i; i++ )
        {
            displayHelper.set_v( sql0_a, base_i + i - 1, ( (ii_data_l)displayHelper.get_n( data_a, i ) ).data_s );
        }
        // An add past the end becomes the new last row; in an INPUT list that may add, one empty
        // row is kept below it.
        if ( displayHelper.equal_b( start_si, "2" ) && record_max < record_cnt )
        {
            record_max = sql_record_cnt_ix[0] = record_cnt;
            if ( 0 == CONTROL_IX[C_2] && 0 == CONTROL_IX[C_MAX] && record_down_limit <= record_max ) record_down_limit = record_max + 1;
        }
    } // program_row_v( start )

    // === run_sql_b (一覧の SELECT を sql0_a へ: SQL= の文、なければ DATA=/SET= から組み立てる。
    //     SELECT がない時は節の OUTPUT{} で入れた行。1 ページ目を表示する)

    public bool run_sql_b()
    {
        string select_s;
        int rc_i = 0;
        int form_max_i;

        select_s = run_sql_text_s();
        // null means editing the SELECT text failed; the list is then emptied as for a failed
        // SELECT.
        if ( null == select_s )
        {
            rc_i = 1;
        }
        else if ( displayHelper.equal_b( displayHelper.trim_s( select_s ), "" ) )
        {
            // No SELECT: the rows were placed in the list by the section's OUTPUT{}, and only
            // their counts are recorded.
            sql_record_cnt_ix[0] = output_record_cnt;
            sql_column_cnt_ix[0] = output_column_cnt;
        }
        else
        {
            // SET{_SQL_LIMIT} はこの SELECT 1 回だけ
            displayHelper.sql_limit = sql_limit_org;
            sql_limit_org = 0;
            rc_i = host.sql_n.sql_sel( sql0_a, displayHelper.equal_b( sel_inp_out_s, "" ) ? displayHelper.inp_out_s : sel_inp_out_s, sel_test_s, select_s );
            sql_record_cnt_ix[0] = displayHelper.db_record_cnt;
            sql_column_cnt_ix[0] = displayHelper.db_column_cnt;
        }
        if ( 0 != rc_i )
        {
            displayHelper.clear_v( sql0_a );
            sql_record_cnt_ix[0] = sql_column_cnt_ix[0] = 0;
            // Return code 9 from the SQL layer is treated as an abort; any other nonzero code is
            // an ordinary error.
            host.sw_err = ( 9 == rc_i ) ? displayHelper.SW_ABORT : displayHelper.SW_ERROR;
        }

        // 一覧の先頭から
        form_max_i = ( 1 > line_occurs * column_occurs ) ? 1 : line_occurs * column_occurs;
        record_max = sql_record_cnt_ix[0];
        sql_cnt_ix[0] = 0;
        page_now = 1;
        line_now = 1;
        // Ceiling division: 25 records on 10 cells give (25 + 9) / 10 = 3 pages; an empty list
        // still has 1 page.
        page_max = ( record_max + form_max_i - 1 ) / form_max_i;
        if ( 1 > page_max ) page_max = 1;
        record_cnt = record_start_cnt = 1;
        line_cnt = column_cnt = 1;
        if ( displayHelper.equal_b( page_s, "" ) ) page_s = "PAGE";
        // An INPUT list that may add (neither CONTROL=2 nor MAX given) lets the cursor go one row
        // past the data, or to record_limit if that is larger; other lists stop at the last row.
        if ( displayHelper.equal_b( program_s, "INPUT" ) )
        {
            // 追加できる時は空いた行まで下りられる
            if ( 0 == CONTROL_IX[C_2] && 0 == CONTROL_IX[C_MAX] ) record_down_limit = ( record_limit > record_max ) ? record_limit : record_max + 1;
            else record_down_limit = record_max;
        }
        else record_down_limit = record_max;
        // -2: a row read from the table (START offers 1 and 3 for it, main_v), -1: no message
        displayHelper.clear_v( msg_a );
        // One slot per record from 0 up to the larger of record_down_limit and the cells per
        // screen: with 3 rows, limit 4 and 10 cells, slots 1 to 3 get -2 and slots 0 and 4 to 10
        // get -1.
        for ( int i = 0; ( ( record_down_limit > form_max_i ) ? record_down_limit : form_max_i ) >= i; i++ ) displayHelper.add_v( msg_a, 0 < i && record_max >= i ? -2 : -1 );
        if ( 2 == sw_y_scroll )
        {
            // The scroll bar counts grid rows: largechange is one column's height and the maximum
            // covers page_max pages.
            y_largechange = ( 1 > line_occurs ) ? 1 : line_occurs;
            y_maximum = page_max * y_largechange - 1;
            if ( null != host.Screen )
            {
                host.Screen.y_scroll_n.set_max_large_v( y_maximum, y_largechange );
                host.Screen.y_scroll_n.set_value_v( 0 );
            }
        }
        // この条件で検索した: SET= の取消しはここへ戻る
        data_save_v( "SET" );
        // Draws the first page, except in a 'T' program.
        if ( 'T' != host.program_c ) form_data_b( 0 );
        // True only when the SELECT and its text both succeeded.
        return 0 == rc_i;
    } // run_sql_b()

    // === run_sql_text_s (一覧の SELECT の文。SQL= があればそれ、なければ ?_SELECTn? ?_FROMn? ?_LEFTn? ?_WHEREn?
    //     ?_GROUPn? ?_HAVING? ?_ORDERn? から組み立てる (%ZZZZZZ_SQL_... が - の所は作らない)。誤りは null)

    private string run_sql_text_s()
    {
        ii_zz_l text_n = new ii_zz_l();
        ii_data_l data_n;
        string template_s = "";
        int count_i = displayHelper.count( data_a ) - 1;
        int i;

        // A written SQL= wins; it is still run through host.edit_b, so it may contain ?...? names.
        if ( !displayHelper.equal_b( displayHelper.trim_s( sql_s ), "" ) )
        {
            template_s = sql_s;
        }
        else if ( 0 < count_i && 0 < displayHelper.count( join_a ) )
        {
            // Building needs at least one DATA= item and one join_a entry, otherwise no SELECT is
            // made. Each piece is a chain of names such as ?_SELECT1??_SELECT2?, matching
            // set_data_b's _SELECTn, _FROMn, _LEFTn, _WHEREn, _GROUPn and _ORDERn cases.
            if ( run_sql_switch_b( "ZZZZZZ_SQL_SELECT" ) )
                for ( i = 1; count_i >= i; i++ ) template_s += "?_SELECT" + i + "?";
            if ( run_sql_switch_b( "ZZZZZZ_SQL_FROM" ) )
                for ( i = 1; displayHelper.count( join_a ) >= i; i++ ) template_s += displayHelper.new_line_s() + "?_FROM" + i + "?";
            if ( run_sql_switch_b( "ZZZZZZ_SQL_LEFT" ) )
                for ( i = 1; count_i >= i; i++ ) template_s += displayHelper.new_line_s() + "?_LEFT" + i + "?";
            if ( run_sql_switch_b( "ZZZZZZ_SQL_WHERE" ) )
            {
                // ?_WHERE##? comes first because it resets the WHERE/AND joiner; each ?_WHEREn?
                // adds ' WHERE(...)' or ' AND  (...)' only when that SET= item has a condition.
                template_s += displayHelper.new_line_s() + "?_WHERE##?";
                for ( i = 1; displayHelper.count( set_a ) > i; i++ ) template_s += "?_WHERE" + i + "?";
                // The cancelled-row filter uses ?_WHERE_AND?, which yields WHERE when no SET=
                // condition was added and AND otherwise.
                if ( run_sql_switch_b( "Z_CANCEL_WHERE" ) && !displayHelper.equal_b( table_alias_s, "" ) )
                    template_s += " ?_WHERE_AND? " + table_alias_s + ".Z_CANCEL=' '";
            }
            if ( run_sql_switch_b( "ZZZZZZ_SQL_GROUP" ) )
            {
                template_s += displayHelper.new_line_s() + "?_GROUP##?";
                for ( i = 1; count_i >= i; i++ ) template_s += "?_GROUP" + i + "?";
            }
            if ( run_sql_switch_b( "ZZZZZZ_SQL_HAVING" ) ) template_s += " ?_HAVING?";
            if ( run_sql_switch_b( "ZZZZZZ_SQL_ORDER" ) )
            {
                // 並びは K (C は除く) と A、D の項目の順 (order_count まで)
                template_s += displayHelper.new_line_s() + "?_ORDER##?";
                // Only items up to order_count take part; with order_count 0 only the ORDER##
                // marker is written and no ORDER BY results.
                for ( i = 1; order_count >= i && count_i >= i; i++ )
                {
                    data_n = (ii_data_l)displayHelper.get_n( data_a, i );
                    // Sorted on key items unless they are marked C, and on any item marked A or D.
                    if ( 'K' == data_n.mark1_c && !displayHelper.equal_b( data_n.mark3_s, "C" ) || displayHelper.equal_b( data_n.mark3_s, "A", "D" ) )
                        template_s += "?_ORDER" + i + "?";
                }
            }
        }
        // An empty template means no SELECT at all.
        if ( displayHelper.equal_b( template_s, "" ) ) return "";
        // null signals an edit error, kept distinct from the empty string.
        if ( !host.edit_b( text_n, template_s ) ) return null;
        return text_n.s;
    } // run_sql_text_s()

    // === run_sql_switch_b (%スイッチが - でない)

    private bool run_sql_switch_b( string name_si )
    {
        // A missing switch counts as on; only the value '-' turns a part off.
        if ( !host.get_name_b( displayHelper.sw_a, name_si ) ) return true;
        return !displayHelper.equal_b( host.get_name_data_n.data_s, "-" );
    } // run_sql_switch_b( name )

    // === set_record_cnt_v (画面の升目 line_cnt, column_cnt のレコード番号。OUTPUT は最後のレコードまで)

    public void set_record_cnt_v()
    {
        // First record on screen: with 10 cells per screen, page 2 and line_now 1 it is record 11.
        int top_i = ( 1 > page_now ? 0 : form_max * ( page_now - 1 ) ) + ( 1 > line_now ? 1 : line_now );
        int offset_i;
        if ( 1 > line_cnt ) line_cnt = 1;
        if ( 1 > column_cnt ) column_cnt = 1;
        record_cnt = top_i + ( column_cnt - 1 ) * line_occurs + line_cnt - 1;
        if ( !displayHelper.equal_b( program_s, "INPUT" ) && record_max < record_cnt && top_i <= record_max && 0 < line_occurs )
        {
            offset_i = record_max - top_i;
            line_cnt = offset_i % line_occurs + 1;
            column_cnt = offset_i / line_occurs + 1;
            record_cnt = record_max;
        }
    } // set_record_cnt_v()

    // === set_record_cnt_first_v (Home: 画面の最初の升目)

    public void set_record_cnt_first_v()
    {
        line_cnt = 1;
        column_cnt = 1;
        set_record_cnt_v();
    } // set_record_cnt_first_v()

    // === ii_program_l: 画面の位置とスクロール (FORM の割付け、一覧の表示、縦横スクロール)
    //
    // 画面の行 (row) と桁 (column) は 1 始まり。画面に置く物 (paint_list_n) は論理位置で持ち、
    // 描く時に scroll_set_b で画面の位置に直す。
    //   横 (sw_x_scroll == 1): scroll_x_line_top より下の行を scroll_x_offset 桁だけ左へずらす。
    //   縦 (sw_y_scroll == 1): scroll_y_line_top から下の行を scroll_y_offset 行だけ上へずらす
    //                          (NOT の長い FORM。上の 1～3 行目と SET 欄は動かない)。
    //   縦 (sw_y_scroll == 2): 一覧 (START 欄のある OUTPUT/INPUT)。画面は動かさず、表示する
    //                          レコードを替える。画面の先頭は (page_now - 1) * form_max + line_now 件目、
    //                          画面の升目 k (0 始まり、列ごとに上から下) は line_cnt = k % line_occurs + 1,
    //                          column_cnt = k / line_occurs + 1。レコード r の値は
    //                          sql0_a[(r - 1) * sql_column_cnt_ix[0] + (項目番号 - 1)]。
    // 引数 sw_ii: 0 = main_v の START で画面の端を越えた (record_cnt, line_cnt, column_cnt は呼んだ側が動かした)、
    //             1 = main_v の SET での Up/Down、マウスで一覧の上下の行を押した、
    //             2 = F5/F6、右クリックのメニュー、ホイール、スクロールバー (main_v の外)。

    // === offset_x_i

    public int offset_x_i( int y_ii )
    {
        // 画面の行 y_ii の横のずれ (桁)。FORM の上の固定行は 0
        if ( 1 != sw_x_scroll ) return 0;
        // The row is first corrected for the vertical shift, so the test uses the logical row.
        int line_i = y_ii + offset_y_i( y_ii, 1 );
        // Only rows below scroll_x_line_top shift sideways.
        return ( scroll_x_line_top < line_i ) ? scroll_x_offset : 0;
    }

    // === offset_y_i

    public int offset_y_i( int y_ii, int x_ii )
    {
        // 画面の (x_ii, y_ii) の縦のずれ (行)。固定行と FORM の外は 0
        if ( 1 != sw_y_scroll ) return 0;
        // Rows above scroll_y_line_top or below the FORM, and columns outside the FORM, do not
        // shift.
        if ( scroll_y_line_top > y_ii || form_y_max < y_ii ) return 0;
        if ( 1 > x_ii || form_x_max + 1 < x_ii ) return 0;
        return scroll_y_offset;
    }

    // === scroll_set_b

    public bool scroll_set_b( ii_zz_l x_ni, ii_zz_l y_ni )
    {
        // 論理位置 (桁 x_ni.i, 行 y_ni.i) を画面の位置に直す。
        // 左へはみ出した物は一部が見えるのでそのまま (描けば左端で切れる)。
        // 固定行の所まで上へ押し出された行は見えない: false
        if ( 1 == sw_x_scroll && scroll_x_line_top < y_ni.i )
        {
            // A negative result is kept: the item is drawn partly off the left edge.
            x_ni.i -= scroll_x_offset;
        }
        if ( 1 == sw_y_scroll && scroll_y_line_top <= y_ni.i )
        {
            // With top 4 and offset 3, logical row 8 shows at row 5; row 5 would show at row 2,
            // among the fixed rows, so it is hidden.
            y_ni.i -= scroll_y_offset;
            if ( scroll_y_line_top > y_ni.i ) return false;
        }
        return true;
    }

    // === scroll_y_line_up_v

    public void scroll_y_line_up_v( int sw_ii )
    {
        // Long FORM: shift by one row; list: make the first record on screen one earlier.
        if ( 1 == sw_y_scroll ) scroll_y_lines_v( -1 );
        else scroll_y_record_v( scroll_top_record_i() - 1, sw_ii, 0 );
    }

    // === scroll_y_line_down_v

    public void scroll_y_line_down_v( int sw_ii )
    {
        if ( 1 == sw_y_scroll ) scroll_y_lines_v( 1 );
        else scroll_y_record_v( scroll_top_record_i() + 1, sw_ii, 0 );
    }

    // === scroll_y_page_up_v

    public void scroll_y_page_up_v( int sw_ii )
    {
        // A page is one screen of FORM rows, or one screen of cells for a list.
        if ( 1 == sw_y_scroll ) scroll_y_lines_v( -scroll_y_page_i() );
        else scroll_y_record_v( scroll_top_record_i() - scroll_form_max_i(), sw_ii, 1 );
    }

    // === scroll_y_page_down_v

    public void scroll_y_page_down_v( int sw_ii )
    {
        if ( 1 == sw_y_scroll ) scroll_y_lines_v( scroll_y_page_i() );
        else scroll_y_record_v( scroll_top_record_i() + scroll_form_max_i(), sw_ii, 1 );
    }

    // === scroll_x_line_up_v (Shift+F7: 右へ送る、左の方が見える)

    public void scroll_x_line_up_v()
    {
        scroll_x_move_v( -1, false );
    }

    // === scroll_x_line_down_v (Shift+F8: 左へ送る、右の方が見える)

    public void scroll_x_line_down_v()
    {
        scroll_x_move_v( 1, false );
    }

    // === scroll_x_page_up_v (F7)

    public void scroll_x_page_up_v()
    {
        scroll_x_move_v( -1, true );
    }

    // === scroll_x_page_down_v (F8)

    public void scroll_x_page_down_v()
    {
        scroll_x_move_v( 1, true );
    }

    // === scroll_x_value_v (横のスクロールバーを動かした: value_ii 桁)

    public void scroll_x_value_v( int value_ii )
    {
        if ( 1 != sw_x_scroll ) return;
        if ( 0 > value_ii ) value_ii = 0;
        // Nothing to do if the offset is unchanged; otherwise the bar and the painted screen
        // follow the new offset.
        if ( value_ii == scroll_x_offset ) return;
        scroll_x_offset = value_ii;
        if ( null == host.Screen ) return;
        host.Screen.x_scroll_n.set_value_v( value_ii );
        paint_list_n.on_paint_v( displayHelper, host );
    }

    // === scroll_y_value_v (縦のスクロールバーを動かした: 長い FORM は行、一覧は先頭のレコード - 1)

    public void scroll_y_value_v( int value_ii )
    {
        // For a list the bar's value is the first record minus one; mode 2 clamps it to the last
        // record instead of refusing.
        if ( 1 == sw_y_scroll ) scroll_y_offset_v( value_ii );
        else scroll_y_record_v( value_ii + 1, 2, 2 );
    }

    // === form_data_b

    public bool form_data_b( int cell_ii )
    {
        // FORM を割り付けた後の仕上げと一覧の表示。
        // 1. 固定行: FORM より上 (1～3 行目、SET 欄、上の ===== 行) は横にも縦にも動かさない
        // 2. 画面に置けない DATA= 項目は誤り (false, err_s, SW_ABORT)
        // 3. 一覧の升目 cell_ii から後に、そこに当たるレコードの値を表示する (無ければ空欄)
        ii_data_l data_n;
        int i, j, k, record_i, line_i, column_i, width_i, msg_i, form_max_i, top_i, cols_i;
        string save_s;
        // Every program except NOT and the 'M' kind has a list, and only a list gets the grid part
        // below.
        bool list_b = !displayHelper.equal_b( program_s, "NOT" ) && 'M' != host.program_c;

        if ( 0 != displayHelper.count( form_a ) )
        {
            // The first FORM fixes the sideways-still rows: up to the row before the list
            // (line_start - 1) or, without a list, up to line_start + line_offset - 2; a list with
            // line_start 4 keeps rows 1 to 3 still.
            if ( 1 == sw_x_scroll && displayHelper.max_value() == scroll_x_line_top )
            {
                scroll_x_line_top = ( list_b ? line_start : line_start + line_offset - 1 ) - 1;
            }
            // Lists shift vertically from line_start, the first record row.
            if ( list_b && displayHelper.max_value() == scroll_y_line_top ) scroll_y_line_top = line_start;
        }

        // With sideways scrolling, items may reach the FORM's right edge instead of the window's.
        width_i = ( 1 == sw_x_scroll && form_right_max > form_x_max ) ? form_right_max : form_x_max;
        for ( i = 1; displayHelper.count( data_a ) > i; i++ )
        {
            data_n = (ii_data_l)displayHelper.get_n( data_a, i );
            // Hidden items and items of length 0 are not placed, so they are not checked.
            if ( 'N' == data_n.mark2_c || 0 == data_n.length0 ) continue;
            if ( 1 > data_n.column || width_i < data_n.column )
            {
                displayHelper.err_s = "DATA=\"" + data_n.name_s + "\" column(" + data_n.column + ") is out of the screen(1-" + width_i + ")";
                host.sw_err = displayHelper.SW_ABORT;
                return false;
            }
        }

        // Programs without a list, and empty grids, stop after the check.
        if ( !list_b || 1 > line_occurs || 1 > column_occurs ) return true;
        form_max_i = line_occurs * column_occurs;
        top_i = scroll_top_record_i();
        cols_i = sql_column_cnt_ix[0];
        for ( k = ( 0 > cell_ii ) ? 0 : cell_ii; form_max_i > k; k++ )
        {
            line_i = scroll_cell_line_i( k % line_occurs + 1 );
            column_i = scroll_cell_column_i( k / line_occurs + 1 );
            record_i = top_i + k;
            for ( i = 1; displayHelper.count( data_a ) > i; i++ )
            {
                data_n = (ii_data_l)displayHelper.get_n( data_a, i );
                if ( 'N' == data_n.mark2_c || 0 == data_n.length0 ) continue;
                // Slot of item i for this record: record 3 with 4 columns puts item 2 at slot 9;
                // items beyond the SELECT's columns, or rows beyond sql0_a, show blank.
                j = ( record_i - 1 ) * cols_i + i - 1;
                // The item's own value is swapped out only while its cell is drawn and then
                // restored, so the current input value is kept.
                save_s = data_n.data_s;
                data_n.data_s = ( cols_i >= i && 0 <= j && displayHelper.count( sql0_a ) > j ) ? (string)displayHelper.get_n( sql0_a, j ) : "";
                if ( null == data_n.data_s ) data_n.data_s = "";
                display_v( 1, data_n, line_i, column_i );
                data_n.data_s = save_s;
            }
            if ( displayHelper.equal_b( program_s, "INPUT" ) )
            {
                // INPUT の左端 10 桁はそのレコードのメッセージ
                data_n = (ii_data_l)displayHelper.get_n( data_a, START );
                // The record's message number from msg_a; -1, -2 or a value outside lang_a blanks
                // the 10-column area.
                msg_i = ( displayHelper.count( msg_a ) > record_i ) ? (int)displayHelper.get_n( msg_a, record_i ) : -1;
                if ( -1 < msg_i && displayHelper.count( displayHelper.lang_a ) > msg_i )
                    display_v( displayHelper.substring_s( (string)displayHelper.get_n( displayHelper.lang_a, msg_i ), 1 ), line_i + data_n.line, 1 + column_i, 10, 'L' );
                else
                    display_v( "", line_i + data_n.line, 1 + column_i, 10, 'N' );
            }
        }
        return true;
    }

    // === form_display_v

    public void form_display_v( int start_ii, int end_ii, int line_ii )
    {
        // FORM の文字 (form_data_a) のうち form_a の行 start_ii ～ end_ii にある物を、
        // 画面の行 line_ii + (form_a の行) に表示する。
        // 見出し: (0, form_occurs_start - 1, line_start)、繰返し: (form_occurs_start, 行数, 各レコードの先頭行)
        ii_data_l form_item_n;
        for ( int i = 0; displayHelper.count( form_data_a ) > i; i++ )
        {
            form_item_n = (ii_data_l)displayHelper.get_n( form_data_a, i );
            // Only FORM text whose FORM row lies in start_ii..end_ii is drawn, offset by line_ii
            // and column_offset.
            if ( start_ii > form_item_n.line || end_ii < form_item_n.line ) continue;
            display_v( 1, form_item_n, line_ii, column_offset );
        }
    }

    // === form_high_v

    public void form_high_v( int line_max_ii )
    {
        // 高さ: line_max_ii 行の FORM。CONTROL=HIGH でなければ画面を机上の高さまで伸ばし、
        // それでも入らない時は縦スクロール (sw_y_scroll = 1、scroll_y_line_top から下が動く)
        int high_i = ( 0 == CONTROL_IX[C_HIGH] ) ? host.form_y_desktop : form_y_max;
        if ( displayHelper.Y_MAX > high_i ) high_i = displayHelper.Y_MAX;
        // Too tall: keep the height and switch to vertical row scrolling from line_start, unless a
        // scroll top is already set.
        if ( high_i < line_max_ii )
        {
            form_y_max = high_i;
            sw_y_scroll = 1;
            if ( displayHelper.max_value() == scroll_y_line_top ) scroll_y_line_top = line_start;
        }
        else if ( 0 == CONTROL_IX[C_HIGH] )
        {
            // It fits: the window takes the FORM's height; under CONTROL=HIGH it keeps its size.
            form_y_max = line_max_ii;
        }
        // The resize flag is set in every case, even when nothing changed.
        sw_resize_b = true;
    }

    // === form_width_v

    public void form_width_v( int column_ii )
    {
        // 横幅: FORM の行が column_ii 桁目の手前まで使う。CONTROL=WIDTH でなければ画面を
        // 机上の幅まで広げ、それでも入らない時は横スクロール (sw_x_scroll = 1)
        int width_i = column_ii - 1;
        // form_right_max records the widest FORM row and bounds the sideways scroll.
        if ( form_right_max + 1 < column_ii ) form_right_max = column_ii;
        // Already wide enough: nothing more to do.
        if ( form_x_max >= width_i ) return;
        // Grow to the row's width if the desktop allows it and CONTROL=WIDTH is not given;
        // otherwise scroll sideways, first widening to the desktop width when CONTROL=WIDTH is not
        // given.
        if ( 0 == CONTROL_IX[C_WIDTH] && host.form_x_desktop >= width_i )
        {
            form_x_max = width_i;
        }
        else
        {
            sw_x_scroll = 1;
            if ( 0 == CONTROL_IX[C_WIDTH] && form_x_max < host.form_x_desktop ) form_x_max = host.form_x_desktop;
        }
        sw_resize_b = true;
    }

    // === section_color

    public int section_color()
    {
        // COLOR= 節: 入力の後に毎回実行して、項目の色 (@COLOR) を付け直す。
        // 0 以外を返すと main_v はそこで止まるので、誤りは sw_err に残す
        ii_data_l color_n = (ii_data_l)displayHelper.get_n( EtcItems, COLOR );
        // No COLOR= text: nothing to run, success.
        if ( null == color_n || displayHelper.equal_b( color_n.section1_s + color_n.section2_s, "" ) ) return 0;
        int rc_i = section_n.section( "COLOR", color_n, 0 );
        // A failure that left no error state gets a default text and SW_ERROR so it is reported.
        if ( 0 != rc_i && displayHelper.SW_OFF == host.sw_err )
        {
            if ( displayHelper.equal_b( displayHelper.err_s, "" ) ) displayHelper.err_s = "COLOR= section is not right";
            host.sw_err = displayHelper.SW_ERROR;
        }
        return rc_i;
    }

    // === set_line_column_v

    public void set_line_column_v()
    {
        // 一覧の升目 (line_cnt, column_cnt) から、その升目の項目を表示する基準の行 line と桁 column
        // (項目の位置 data.line / data.column に足す値) を求める
        if ( 1 > line_cnt ) line_cnt = 1;
        // line_cnt and column_cnt are clamped into the grid before use.
        if ( 0 < line_occurs && line_occurs < line_cnt ) line_cnt = line_occurs;
        if ( 1 > column_cnt ) column_cnt = 1;
        if ( 0 < column_occurs && column_occurs < column_cnt ) column_cnt = column_occurs;
        line = scroll_cell_line_i( line_cnt );
        column = scroll_cell_column_i( column_cnt );
    }

    // === scroll_cell_line_i (line_cnt 行目のレコードの基準行)

    private int scroll_cell_line_i( int line_cnt_ii )
    {
        // A line_offset below 1 counts as one row per record.
        return line_start + ( line_cnt_ii - 1 ) * ( 1 > line_offset ? 1 : line_offset );
    }

    // === scroll_cell_column_i (column_cnt 列目のレコードの基準桁)

    private int scroll_cell_column_i( int column_cnt_ii )
    {
        // Column 1 of the grid has base 0.
        return ( column_cnt_ii - 1 ) * column_offset;
    }

    // === scroll_form_max_i (一覧の 1 画面の件数)

    private int scroll_form_max_i()
    {
        int i = line_occurs * column_occurs;
        return ( 1 > i ) ? 1 : i;
    }

    // === scroll_top_record_i (画面の先頭のレコード、1 始まり)

    private int scroll_top_record_i()
    {
        int page_i = ( 1 > page_now ) ? 1 : page_now;
        int line_i = ( 1 > line_now ) ? 1 : line_now;
        // page_now and line_now below 1 count as 1, so the top is never before record 1.
        return ( page_i - 1 ) * scroll_form_max_i() + line_i;
    }

    // === scroll_last_record_i (一覧に出せる最後のレコード)

    private int scroll_last_record_i()
    {
        // In INPUT lists record_down_limit may exceed record_max, adding empty rows to scroll to.
        return ( record_down_limit > record_max ) ? record_down_limit : record_max;
    }

    // === scroll_y_page_i (長い FORM の 1 画面の行数)

    private int scroll_y_page_i()
    {
        // A long-FORM page is the bar's large change if set, else the rows from scroll_y_line_top
        // to the FORM's bottom.
        if ( 0 < y_largechange ) return y_largechange;
        int i = form_y_max - scroll_y_line_top + 1;
        return ( 1 > i ) ? 1 : i;
    }

    // === scroll_y_lines_v (長い FORM を delta_ii 行ずらす。下は最後の行が画面の下に来るまで)

    private void scroll_y_lines_v( int delta_ii )
    {
        int offset_i = scroll_y_offset + delta_ii;
        int max_i = ( 0 > scroll_cnt_max ) ? 0 : scroll_cnt_max;
        // Downward moves stop at scroll_cnt_max, but an offset already past it is not pulled back;
        // upward moves are clamped at 0 in scroll_y_offset_v.
        if ( 0 < delta_ii && max_i < offset_i ) offset_i = ( max_i > scroll_y_offset ) ? max_i : scroll_y_offset;
        scroll_y_offset_v( offset_i );
    }

    // === scroll_y_offset_v

    private void scroll_y_offset_v( int offset_ii )
    {
        if ( 1 != sw_y_scroll ) return;
        if ( 0 > offset_ii ) offset_ii = 0;
        if ( offset_ii == scroll_y_offset ) return;
        // For a long FORM the offset is also kept in scroll_cnt and record_start_cnt.
        scroll_y_offset = scroll_cnt = record_start_cnt = offset_ii;
        if ( null == host.Screen ) return;
        host.Screen.y_scroll_n.set_value_v( offset_ii );
        paint_list_n.on_paint_v( displayHelper, host );
    }

    // === scroll_y_record_v

    private void scroll_y_record_v( int top_ii, int sw_ii, int mode_ii )
    {
        // 一覧の先頭を top_ii 件目にして表示し直す。mode_ii: 0 = 1 行、1 = 1 画面、2 = スクロールバーの位置
        int form_max_i, top_i, last_i, end_i, k_i, value_i;
        // Only lists scroll by record; long FORMs, NOT programs and the 'M' kind return at once.
        if ( 1 == sw_y_scroll || displayHelper.equal_b( program_s, "NOT" ) || 'M' == host.program_c ) return;
        if ( 1 > line_occurs || 1 > column_occurs ) return;
        // Moves from keys or mouse (sw 1 and 2) are accepted only at START or SET, and sw 2 also
        // needs host.sw_keyboard set; a refused move beeps unless it came from the scroll bar.
        if ( 0 != sw_ii )
        {
            // レコードを選ぶ (START) か条件を入れる (SET) 時だけ。項目の入力中は動かさない
            if ( !displayHelper.equal_b( now_kind_s, "START", "SET" ) || 2 == sw_ii && 0 == host.sw_keyboard )
            {
                if ( 2 == sw_ii && 2 != mode_ii ) displayHelper.beep_v();
                return;
            }
        }
        form_max_i = scroll_form_max_i();
        top_i = scroll_top_record_i();
        last_i = scroll_last_record_i();
        if ( 2 == mode_ii )
        {
            // Scroll-bar position: clamp to the last record instead of refusing.
            if ( last_i < top_ii ) top_ii = last_i;
        }
        else if ( 0 != sw_ii && top_i < top_ii )
        {
            // 下へは、行送りは最後のレコードが画面の下に来るまで、ページ送りは次の画面に 1 件でもある時だけ
            end_i = ( 0 == mode_ii ) ? last_i - form_max_i + 1 : last_i;
            // A line move may bring the last record up to the bottom cell (last 25 with 10 cells
            // allows a top up to 16); a page move needs at least one record on the new screen (top
            // up to 25); beyond that nothing moves.
            if ( end_i < top_ii ) top_ii = top_i;
        }
        if ( 1 > top_ii ) top_ii = 1;
        // Same top: no redraw.
        if ( top_ii == top_i ) return;

        if ( 0 != sw_ii )
        {
            // カーソルは画面の同じ升目のまま。そこにレコードが無い時は最後のレコードへ
            record_cnt += top_ii - top_i;
            // The cursor keeps its cell; if that cell would lie past the last record shown, it
            // moves to that record, and never before the new top.
            end_i = top_ii + form_max_i - 1;
            if ( last_i < end_i && top_ii <= last_i ) end_i = last_i;
            if ( end_i < record_cnt ) record_cnt = end_i;
            if ( top_ii > record_cnt ) record_cnt = top_ii;
            k_i = record_cnt - top_ii;
            line_cnt = k_i % line_occurs + 1;
            column_cnt = k_i / line_occurs + 1;
        }
        page_now = ( top_ii - 1 ) / form_max_i + 1;
        line_now = ( top_ii - 1 ) % form_max_i + 1;
        record_start_cnt = top_ii;
        form_data_b( 0 );
        if ( null == host.Screen ) return;
        value_i = ( page_now - 1 ) * line_occurs + line_now - 1;
        if ( host.Screen.y_scroll_n.get_max() < value_i ) value_i = host.Screen.y_scroll_n.get_max();
        host.Screen.y_scroll_n.set_value_v( value_i );
        // sw 0 stops here, because the caller has already moved the cursor.
        if ( 0 == sw_ii ) return;
        // At START the input restarts empty in the cursor's new cell.
        if ( displayHelper.equal_b( now_kind_s, "START" ) && null != now_n )
        {
            set_line_column_v();
            now_n.data_s = "";
            keyboard_n.keyboard_v( now_n, line, column, 0, 0, now_kind_s );
            host.Screen.keyboard_scroll_v();
        }
        if ( null != now_n ) display_page_v();
        paint_list_n.on_paint_v( displayHelper, host );
    }

    // === scroll_x_field_b (横のずれを項目単位で送るか: ii_format_l が割り付けた一覧)

    private bool scroll_x_field_b()
    {
        // Field steps apply only without FORM lines and when scroll_cnt_start..scroll_cnt_max is a
        // valid range of DATA= indexes.
        return 0 == displayHelper.count( form_a ) && 0 <= scroll_cnt_start && scroll_cnt_start <= scroll_cnt_max && displayHelper.count( data_a ) > scroll_cnt_max;
    }

    // === scroll_x_field_offset_i (項目 field_ii が左端に来る横のずれ。-1 = 出さない項目)

    private int scroll_x_field_offset_i( int field_ii )
    {
        ii_data_l data_n = (ii_data_l)displayHelper.get_n( data_a, field_ii );
        // A hidden item has no position, except that the first scrollable item maps to offset 0.
        if ( null == data_n || 'N' == data_n.mark2_c || 0 == data_n.length0 ) return ( scroll_cnt_start == field_ii ) ? 0 : -1;
        if ( scroll_cnt_start >= field_ii ) return 0;
        // The offset that puts the item at the left edge: an item at column 31 with
        // form_column_offset 0 gives 30.
        return form_column_offset + data_n.column - 1;
    }

    // === scroll_x_move_v

    private void scroll_x_move_v( int direction_ii, bool page_bi )
    {
        // 横: 1 画面 (form_x_max + 1 桁) か 1 項目 (FORM の無い一覧) / 1 桁ずつ。
        // 右は一番右の桁が画面の右端に来るまで
        int i, offset_i, field_i, max_i;
        if ( 1 != sw_x_scroll ) return;
        // Right limit: the widest row's end at the screen's right edge; a right max of 200 with a
        // width of 80 gives 120.
        max_i = form_right_max - form_x_max;
        if ( 0 > max_i ) max_i = 0;
        offset_i = scroll_x_offset;
        if ( page_bi )
        {
            // A page is the screen width plus one column.
            offset_i += direction_ii * ( form_x_max + 1 );
        }
        else if ( scroll_x_field_b() )
        {
            field_i = -1;
            if ( 0 < direction_ii )
            {
                // 今の左端より右にある最初の項目
                for ( i = scroll_cnt_start; scroll_cnt_max >= i && -1 == field_i; i++ )
                {
                    if ( scroll_x_offset < scroll_x_field_offset_i( i ) ) field_i = i;
                }
            }
            else
            {
                // 今の左端より左にある最後の項目
                for ( i = scroll_cnt_max; scroll_cnt_start <= i && -1 == field_i; i-- )
                {
                    if ( -1 < scroll_x_field_offset_i( i ) && scroll_x_offset > scroll_x_field_offset_i( i ) ) field_i = i;
                }
            }
            // No further item in that direction: jump to the limit on the right, or to 0 on the
            // left.
            if ( -1 == field_i ) offset_i = ( 0 < direction_ii ) ? max_i : 0;
            else
            {
                scroll_cnt = field_i;
                offset_i = scroll_x_field_offset_i( field_i );
            }
        }
        else
        {
            offset_i += direction_ii;
        }
        // Right moves stop at the limit, but an offset already past it stays; offset 100 paged
        // right by 81 becomes 181 and is cut to 120.
        if ( 0 < direction_ii && max_i < offset_i ) offset_i = ( max_i > scroll_x_offset ) ? max_i : scroll_x_offset;
        if ( 0 > offset_i ) offset_i = 0;
        scroll_x_value_v( offset_i );
    }
} // ii_program_l
