public partial class ii_program_l
{
    public bool set_data_b(ii_zz_l s_ni, ii_zz_l type_c_ni, string s_si, int sw_ii)
    {
        // Cleared first, so every failure leaves an empty value with a blank type.
        s_ni.s = "";
        type_c_ni.c = ' ';
        ii_data_l data_n;
        ii_zz_l start_ni, length_ni, pos_ni, word_n, delim_n;
        ii_zz_l x_ni;
        int data_length_i;
        int bracket_i;
        int code_i;
        bool found_b;
        string tmp1_s, tmp2_s;
        string s_s = "";
        string y_s;

        data_n = new ii_data_l();
        start_ni = new ii_zz_l();
        length_ni = new ii_zz_l();
        start_ni.i = -1;
        length_ni.i = -1;
        // Stays 1 unless the slice is written with ';;', in which case set_unicode_s receives 0.
        data_length_i = 1;
        string x_s = "";
        pos_ni = new ii_zz_l();
        word_n = new ii_zz_l();
        delim_n = new ii_zz_l();

        data_n = new ii_data_l();

        // p_kind_i for the comparison form: 0 puts the aliased column on the left, 1 is later
        // replaced by the index of the last '.', and -9 means no left side.
        int p_kind_i = 0;
        string column_alias0_s = "";
        string column_alias1_s = "";
        // column_alias_x_s and column_alias_x2_s are the two characters of the comparison
        // operator.
        string column_alias_x_s = "";
        string column_alias_x2_s = "";

        // Empty name: empty value, success.
        if (displayHelper.equal_b(s_si, ""))
        {
            s_ni.s = "";
            return true;
        }

        // A text wrapped in single quotes is a literal: the quotes are removed and doubled quotes
        // undone, with no lookup.
        if (1 < displayHelper.length(s_si) && '\'' == displayHelper.get_c(s_si, 0) && '\'' == displayHelper.get_c(s_si, displayHelper.length(s_si) - 1))
        {
            s_ni.s = displayHelper.replace_s(displayHelper.substring_s(s_si, 1, displayHelper.length(s_si) - 2), "''", "'");
            return true;
        }


        // Upper-cased and trimmed, so all names below match case-insensitively.
        y_s = displayHelper.trim_s(displayHelper.to_upper_s(s_si));

        // Stages by number: 8 means s_ni is already final; 7 means s_s (and data_n) are final and
        // only slicing and the @suffix remain; 4 and 3 still fetch an item's value; 5 and 6 carry
        // a system value, 5 also forcing type '+'; 2 or less falls back to a DATA=/SET=/WORK=
        // lookup. Each tail block runs when the stage is at or below its number.
        int IDATA_NOT_GET = 0;
        int IDATA_NORMAL = 1;
        int IDATA_ALPHA = 2;
        int IDATA_NUMBER = 3;
        int IDATA_COLOR = 8;
        int IDATA_GO_SET = 4;
        int IDATA_GO_SET_EDIT = 7;
        int IDATA_MODULE = 6;
        int IDATA_SWITCH = 5;

        int IDATA = IDATA_NOT_GET;

        // A '[' after at least one character starts a slice, NAME[start] or NAME[start;length]; a
        // '[' at position 0, or none, is no slice.
        pos_ni.i = bracket_i = displayHelper.index(s_si, '[');
        if (IDATA_NOT_GET < bracket_i)
        {
            for (; ; )
            {
                // y_s becomes the name before '[', which the loop below resolves.
                y_s = displayHelper.to_upper_s(displayHelper.trim_s(displayHelper.substring_s(s_si, 0, pos_ni.i)));
                pos_ni.i++;
                // Only blanks before '[': the whole text is treated as a plain name.
                if (displayHelper.equal_b(y_s, ""))
                {
                    y_s = displayHelper.trim_s(displayHelper.to_upper_s(s_si));
                    pos_ni.i = 0;
                    break;
                }
                // Reads the start expression, which ends at ';' or ']'.
                if (!displayHelper.word_b(word_n, pos_ni, delim_n, s_si, ";]", 1))
                    return false;
                if (';' == delim_n.c)
                {
                    // Skips control characters after ';'; a second ';' sets data_length_i to 0.
                    while (true)
                        if (displayHelper.length(s_si) > pos_ni.i && ' ' > displayHelper.get_c(s_si, pos_ni.i))
                            pos_ni.i++;
                        else
                            break;
                    if (displayHelper.length(s_si) > pos_ni.i && ';' == displayHelper.get_c(s_si, pos_ni.i))
                    {
                        data_length_i = 0;
                        pos_ni.i++;
                    }
                }
                if (!compute_b(start_ni, word_n.s))
                    return false;
                // A start of 0 is refused; a missing length stays -1.
                if (0 == start_ni.i)
                {
                    displayHelper.err_s = "\"(" + word_n.s + ")=0\" is not right(Zero,Position)";
                    return false;
                }
                if (';' == delim_n.c)
                {
                    if (!displayHelper.word_b(word_n, pos_ni, delim_n, s_si, "]", 1))
                        return false;
                    if (!compute_b(length_ni, word_n.s))
                        return false;
                }
                // Slice read: stage 1 keeps the loop below running to resolve the name part.
                IDATA = IDATA_NORMAL;
                break;
            }
        }

        // No slice: a number is returned unchanged with type '-'.
        if (IDATA_NOT_GET == IDATA)
        {
            code_i = 0;
            while (true)
            {
                // Accepted as decimal, or else as floating point; either way the text itself is
                // the result (stage 8).
                displayHelper.to_decimal_d(s_si, '-', displayHelper.decimal_d(0), 0);
                if (displayHelper.return_b)
                {
                    s_ni.s = s_si;
                    type_c_ni.c = '-';
                    IDATA = IDATA_COLOR;
                    break;
                }

                // A text the decimal parse refuses is tried again as floating point.
                displayHelper.to_double_o(s_si, 0.0, 0);
                if (displayHelper.return_b)
                {
                    s_ni.s = s_si;
                    type_c_ni.c = '-';
                    IDATA = IDATA_COLOR;
                    break;
                }

                // 数値変換対応
                s_s = displayHelper.to_upper_s(s_si);
                // '0X' plus one to four hex digits gives one character by code: '0X41' sums to 4 *
                // 16 + 1 = 65; the scan stops at the first character that is not a hex digit.
                if (displayHelper.starts_with_b(s_s, "0X") && 3 <= displayHelper.length(s_s) && 6 >= displayHelper.length(s_s))
                {
                    // displayIndex is reused here as the digit position.
                    for (displayIndex = 2; displayHelper.length(s_s) > displayIndex; displayIndex++)
                    {
                        if (-1 == displayHelper.hex(displayHelper.get_c(s_s, displayIndex)))
                        {
                            break;
                        }
                        code_i = code_i * 16 + displayHelper.hex(displayHelper.get_c(s_s, displayIndex));
                    }
                    // That character is the whole result; stage 8 returns it with a blank type.
                    s_ni.s = displayHelper.to_string_s((char)code_i);
                    IDATA = IDATA_COLOR;
                    break;
                }
                break;
            }

        }

        // Runs once: every path ends in break or return; it resolves y_s for stages 0 and 1.
        while (!(IDATA_NORMAL < IDATA))
        {
            // Names longer than 2 characters may carry an @suffix after position 0: 'CODE@LENGTH'
            // splits into 'CODE' and '@LENGTH', while a leading '@' stays part of the name.
            if (displayHelper.length(y_s) > 2)
            {
                if ((displayIndex = displayHelper.index(y_s, '@', 1)) != -1)
                {
                    x_s = displayHelper.to_upper_s(displayHelper.substring_s(y_s, displayIndex));
                    y_s = displayHelper.to_upper_s(displayHelper.substring_s(y_s, 0, displayIndex));
                }
            }

            // System variables: the fixed names in two switches first, then numbered and patterned
            // names.
            if (displayHelper.starts_with_b(y_s, "_"))
            {
                switch (y_s)
                {
                    // '_' is a single blank; the short names _A, _L, _R, _S, _Q, _YEN and _TT
                    // likewise stand for single characters or fixed strings.
                    case "_":
                        s_s = " ";
                        IDATA = IDATA_MODULE;
                        break;
                    case "_A":
                        s_s = "@";
                        IDATA = IDATA_MODULE;
                        break;
                    case "_ARG":
                        s_s = arg_s;
                        IDATA = IDATA_MODULE;
                        break;
                    // _C, _CL, _CR, _D, _E, _EC, _N and the _CURSOR_, _FUNC_, _O_, _OBJECT_, _PROC
                    // and _SQL_ type names read dialect strings from host.db_n, so their text
                    // follows the DB in use.
                    case "_C":
                        s_s = host.db_n.c_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CGI_INFO":
                        s_s = displayHelper.cgi_info_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CGI_INFO_BEGIN":
                        s_s = displayHelper.cgi_info_begin_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CGI_INFO_JOB":
                        s_s = displayHelper.cgi_info_job_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CGI_INFO_END":
                        s_s = displayHelper.cgi_info_end_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CHECK1_TYPE":
                        s_s = host.db_n.CHECK1_TYPE_S;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CHECK2_TYPE1":
                        // _CHECK2_TYPE1 joins five type-1 codes (char, nchar, decimal, datetime,
                        // float) with commas.
                        s_s = displayHelper.CHECK2_TYPE1_CHAR_S + "," + displayHelper.CHECK2_TYPE1_NCHAR_S + "," + displayHelper.CHECK2_TYPE1_DECIMAL_S + "," + displayHelper.CHECK2_TYPE1_DATETIME_S + "," + displayHelper.CHECK2_TYPE1_FLOAT_S;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CHECK2_TYPE1_CHAR":
                        s_s = displayHelper.CHECK2_TYPE1_CHAR_S;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CHECK2_TYPE1_NCHAR":
                        s_s = displayHelper.CHECK2_TYPE1_NCHAR_S;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CHECK2_TYPE1_DECIMAL":
                        s_s = displayHelper.CHECK2_TYPE1_DECIMAL_S;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CHECK2_TYPE1_FLOAT":
                        s_s = displayHelper.CHECK2_TYPE1_FLOAT_S;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CHECK2_TYPE1_DATETIME":
                        s_s = displayHelper.CHECK2_TYPE1_DATETIME_S;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CHECK2_TYPE1_INT":
                        s_s = displayHelper.CHECK2_TYPE1_INT_S;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CHECK2_TYPE2_CHAR":
                        s_s = displayHelper.CHECK2_TYPE2_CHAR_S;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CHECK2_TYPE2_NCHAR":
                        s_s = displayHelper.CHECK2_TYPE2_NCHAR_S;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CHECK2_TYPE2_DECIMAL":
                        s_s = displayHelper.CHECK2_TYPE2_DECIMAL_S;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CL":
                        s_s = host.db_n.cl_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CODE":
                        s_s = code_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CODE39":
                        s_s = code39_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_COMPUTER":
                        // _COMPUTER is the upper-case machine name with '-' changed to '_';
                        // _COMPUTER_NAME keeps the '-'.
                        s_s = displayHelper.replace_s(displayHelper.to_upper_s(displayHelper.machine_name_s()), '-', '_');
                        IDATA = IDATA_MODULE;
                        break;
                    case "_COMPUTER_NAME":
                        s_s = displayHelper.to_upper_s(displayHelper.machine_name_s());
                        IDATA = IDATA_MODULE;
                        break;
                    case "_COUNTER":
                        // _COUNTER is the first entry of the common list, together with its type
                        // letter.
                        s_s = ((ii_data_l)displayHelper.get_n(displayHelper.common_a, 0)).data_s;
                        type_c_ni.c = displayHelper.get_c(((ii_data_l)displayHelper.get_n(displayHelper.common_a, 0)).type1_s, 0);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CR":
                        s_s = host.db_n.cr_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CURSOR_BEGIN":
                        s_s = host.db_n.cursor_begin9_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CURSOR_CURSOR":
                        s_s = host.db_n.cursor_cursor_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CURSOR_END":
                        s_s = host.db_n.cursor_end0_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CURSOR_FETCH":
                        s_s = host.db_n.cursor_fetch_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CURSOR_LOOP":
                        s_s = host.db_n.cursor_loop_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CURSOR_START":
                        s_s = host.db_n.cursor_start_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_CURSOR_STOP":
                        s_s = host.db_n.cursor_stop_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_D":
                        s_s = host.db_n.d_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_DATA":
                        // _DATA stands for the current input item and goes through stage 4, so it
                        // reads that item's value and type and may take item @suffixes; outside
                        // input it is reported as not found.
                        if (now_kind_b())
                        {
                            data_n = now_n;
                            IDATA = IDATA_GO_SET;
                            break;
                        }
                        return set_data_err_b(s_si);
                    case "_GROUP_COUNT":
                    case "_LEFT_COUNT":
                    case "_SELECT_COUNT":
                    case "_DATA_COUNT":
                        // _DATA_COUNT and its aliases count the DATA= items without the START
                        // item, typed '+'.
                        s_s = "" + (displayHelper.count(data_a) - 1);
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_DATA_ALL":
                        s_s = data_name_all_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_DATE":
                        s_s = date_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_DATE_GOOD":
                        s_s = date_good_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_DATETIME":
                        s_s = date_time_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_DATETIME_GOOD":
                        s_s = date_time_good_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_DIGIT11":
                        s_s = digit11_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_DB":
                        // _DB is the one-letter DB code as text.
                        s_s = "" + displayHelper.db_c;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_DB_ERROR":
                        s_s = displayHelper.db_error_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_DB_HEADER":
                        // _DB_HEADER: for any DB code other than 'D' the prefix is 'I', the
                        // separator, the system and the separator again, then the first letter of
                        // real_test_s; it is lower-cased for 'P'.
                        s_s = ('D' == displayHelper.db_c ? "" : "I" + host.db_n.user_sep_s + displayHelper.system_s + host.db_n.user_sep_s) + displayHelper.substring_s(displayHelper.real_test_s, 0, 1);
                        if ('P' == displayHelper.db_c)
                            s_s = displayHelper.to_lower_s(s_s);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_DB_I_ERROR":
                        s_s = displayHelper.db_i_error_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_DB_SOFT":
                        s_s = displayHelper.db_soft_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_DRIVES":
                        s_s = displayHelper.drives_s();
                        IDATA = IDATA_MODULE;
                        break;
                    case "_E":
                        s_s = host.db_n.e_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_EC":
                        s_s = host.db_n.ec_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_EDIT":
                        s_s = edit_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_EDIT_ERROR":
                        s_s = edit_error_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_ENVIRONMENT":
                        s_s = environment_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_ERROR":
                        s_s = displayHelper.err_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_EXE_NAME":
                        s_s = displayHelper.exe_name_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_EXE_OPTION":
                        s_s = displayHelper.exe_option_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_EXE_PARAM":
                        s_s = displayHelper.exe_param_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_EXE_PATH":
                        s_s = displayHelper.exe_path_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_FIND_CHAR":
                        // The _FIND_ results are stored text but typed '+' (stage 5), like the
                        // other counts.
                        s_s = find_char_s;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_FIND_CHAR_NOT":
                        s_s = find_char_not_s;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_FIND_CHAR_LAST":
                        s_s = find_char_last_s;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_FIND_CHAR_LAST_NOT":
                        s_s = find_char_last_not_s;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_FIND_STRING":
                        s_s = find_string_s;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_FIND_STRING_NOT":
                        s_s = find_string_not_s;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_FIND_STRING_LAST":
                        s_s = find_string_last_s;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_FIND_STRING_LAST_NOT":
                        s_s = find_string_last_not_s;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_FOR":
                        s_s = host.db_n.for_s;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_FROM":
                        s_s = host.db_n.from_s;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_PART":
                        s_s = displayHelper.part_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SETUP":
                        s_s = displayHelper.setup_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SPACE":
                        s_s = space_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SQL":
                        s_s = displayHelper.sql_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SQL_FILE":
                        // _SQL_FILE: the job name followed by hour and minute.
                        s_s = displayHelper.job_s + displayHelper.hh_s + displayHelper.mm_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SQL_FILE_COUNT":
                        s_s = "" + file_record_cnt;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_SQL_FILE_COLUMN":
                        s_s = "" + file_column_cnt;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_SQL_OLD":
                        s_s = displayHelper.sql_old_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_FONT":
                        s_s = "" + displayHelper.font_org_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_FONT_SIZE":
                        s_s = "" + host.font_org_i;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_FRAMEWORK":
                        s_s = "" + displayHelper.FRAMEWORK_C;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_FROM_WORK":
                        s_s = "";
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_FROM_COUNT":
                        s_s = "" + displayHelper.count(join_a);
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_FROM_DUAL":
                        // _FROM_DUAL: '*' in the dialect's text is replaced by the system name
                        // plus the first letter of real_test_s.
                        s_s = displayHelper.replace_s(host.db_n.from_dual_s, "*", displayHelper.system_s + displayHelper.substring_s(displayHelper.real_test_s, 0, 1));
                        IDATA = IDATA_MODULE;
                        break;
                    case "_FULL_SIZE":
                        s_s = full_size_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_FUNC_BEGIN":
                        s_s = host.db_n.func_begin_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_FUNC_END":
                        s_s = host.db_n.func_end_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_FUNC_RETURNS":
                        s_s = host.db_n.func_returns_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_HAVING":
                        s_s = having_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_HHMM":
                        s_s = displayHelper.hh_s + displayHelper.mm_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_IPRINT":
                        // _IPRINT: a file name in the program's bin folder built from the OS and
                        // framework codes.
                        s_s = displayHelper.get_bin_path_s() + "IPRINT" + displayHelper.os_c + displayHelper.FRAMEWORK_C + ".EXE";
                        IDATA = IDATA_MODULE;
                        break;
                    case "_IPRINT2":
                        s_s = "";
                        IDATA = IDATA_MODULE;
                        break;
                    case "_INP_OUT":
                        s_s = displayHelper.inp_out_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_INPUT":
                        s_s = displayHelper.to_string_s(displayHelper.input_c);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_INSTANCE":
                        s_s = displayHelper.instance_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_I":
                        s_s = displayHelper.get_bin_path_s();
                        IDATA = IDATA_MODULE;
                        break;
                    case "_IDB_L":
                        s_s = displayHelper.to_lower_s("I_" + displayHelper.system_s + "_" + displayHelper.real_test_s);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_IV":
                        s_s = displayHelper.iv_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_JAN":
                        s_s = jan_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_JOB":
                        s_s = displayHelper.job_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_JOB_NAME":
                        s_s = displayHelper.job_name_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_JOB_PERMISSION":
                        s_s = job_permission_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SQL_PERMISSION":
                        s_s = sql_permission_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_L":
                        s_s = "{";
                        IDATA = IDATA_MODULE;
                        break;
                    case "_LANG":
                        s_s = displayHelper.lang_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_LANG_SYSTEM":
                        s_s = displayHelper.lang_system_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_LIST_BOX_COMMENT":
                        s_s = host.listbox_n.comment_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_LOCK1":
                        s_s = host.db_n.lock1_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_LOCK2":
                        s_s = host.db_n.lock2_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_LOGIN_ID":
                        s_s = login_id_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_LOGIN_ID_ADMIN":
                        s_s = host.db_n.admin_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_LOWER":
                        s_s = lower_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_M":
                    case "_MM":
                    case "_MX":
                        // _M, _MM and _MX: master schema head for the job's permission on the
                        // current DB.
                        s_s = _pmx_s(y_s, displayHelper.real_test_s, "", job_permission_s);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_M_REAL":
                    case "_M_TEST":
                        // _M_REAL/_M_TEST take characters 3 to 6, and _MM_REAL/_MM_TEST characters
                        // 4 to 7, as REAL or TEST.
                        s_s = _pmx_s(y_s, displayHelper.substring_s(y_s, 3, 4), "", job_permission_s);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_MM_REAL":
                    case "_MM_TEST":
                        s_s = _pmx_s(y_s, displayHelper.substring_s(y_s, 4, 4), "", job_permission_s);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_MENU_KIND":
                        s_s = displayHelper.menu_kind_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_MENU_PERMISSION":
                        s_s = displayHelper.menu_permission_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_MENU_SECURITY":
                        s_s = displayHelper.menu_security_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_N":
                        s_s = host.db_n.n_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_NAME":
                        // _NAME is the current input item's name; outside input nothing matches
                        // here and the name goes on to the later checks.
                        if (now_kind_b())
                        {
                            s_s = now_n.name_s;
                            IDATA = IDATA_MODULE;
                            break;
                        }
                        break;
                    case "_NEXT":
                        s_s = next_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_NEW_LINE":
                        s_s = displayHelper.new_line_s();
                        IDATA = IDATA_MODULE;
                        break;
                    case "_NOW_DATE":
                        s_s = host.db_n.now_date_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_NOW0":
                        s_s = host.db_n.now0_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_NOW8":
                        s_s = host.db_n.now8_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_NOW17":
                        s_s = host.db_n.now17_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_O":
                        s_s = o_o_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_O_DATA":
                        s_s = host.db_n.o_data_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_O_DATA_SQL":
                        s_s = host.db_n.o_data_sql_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_O_DEFAULT":
                        s_s = host.db_n.o_default_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_O_END":
                        s_s = host.db_n.o_end_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_O_END_IF":
                        s_s = host.db_n.o_end_if_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_O_EQUAL":
                        s_s = host.db_n.o_equal_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_O_IF":
                        s_s = host.db_n.o_if_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_O_IN1":
                        s_s = host.db_n.o_in1_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_O_IN2":
                        s_s = host.db_n.o_in2_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_O_NEW":
                        s_s = host.db_n.o_new_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_O_OLD":
                        s_s = host.db_n.o_old_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_O_DECLARE":
                        s_s = host.db_n.o_declare_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_O_SET":
                        s_s = host.db_n.o_set_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_O_THEN":
                        s_s = host.db_n.o_then_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_OBJECT_AS":
                        s_s = host.db_n.object_as_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_OBJECT_BEGIN":
                        s_s = host.db_n.object_begin_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_OBJECT_END":
                        s_s = host.db_n.object_end_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_OBJECT_MAIN":
                        s_s = host.db_n.object_main_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_ORDER_COUNT":
                        // _ORDER_COUNT is order_count, or every DATA= item when order_count is 0.
                        s_s = "" + (order_count == 0 ? displayHelper.count(data_a) - 1 : order_count);
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_OS":
                        s_s = "" + displayHelper.os_c;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_OS_DRIVE":
                        s_s = displayHelper.os_drive_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_OS_VERSION":
                        s_s = displayHelper.os_ver_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_P":
                        s_s = displayHelper.dir_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_PASS_DAY":
                        // _PASS_DAY: characters 7 and 8 of the login date, empty before any login
                        // in this run.
                        s_s = displayHelper.equal_b(host.pass_date_s, "") ? "" : displayHelper.substring_s(host.pass_date_s, 6, 2);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_PASSWORD":
                        s_s = displayHelper.password_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_PASSWORD64_CHECK":
                        s_s = displayHelper.password64_check_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_PASSWORD_LINK":
                        s_s = displayHelper.password_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_PAGE_SW":
                        s_s = displayHelper.page_sw_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_PATH":
                        s_s = displayHelper.get_tmp_path_s("");
                        IDATA = IDATA_MODULE;
                        break;
                    case "_PERMISSION":
                        // The person values (_PERMISSION, _PERSON, _SECURITY, _PERSON_NAME,
                        // _PERSON_ADMIN) are refused until sw_security_b is set.
                        if (!sw_security_b)
                        {
                            displayHelper.err_s = "NOT READY(" + y_s + ")";
                            return false;
                        }
                        s_s = displayHelper.person_permission_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_PERSON":
                        if (!sw_security_b)
                        {
                            displayHelper.err_s = "NOT READY(" + y_s + ")";
                            return false;
                        }
                        s_s = displayHelper.person_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SECURITY":
                        if (!sw_security_b)
                        {
                            displayHelper.err_s = "NOT READY(" + y_s + ")";
                            return false;
                        }
                        s_s = displayHelper.person_security_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_PERSON_NAME":
                        if (!sw_security_b)
                        {
                            displayHelper.err_s = "NOT READY(" + y_s + ")";
                            return false;
                        }
                        s_s = displayHelper.person_name_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_PROC":
                        s_s = host.db_n.proc_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_PROC_L":
                        s_s = host.db_n.proc_l_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_PROC_R":
                        s_s = host.db_n.proc_r_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_PROGRAM_COUNT":
                        s_s = "" + sql_record_cnt_ix[3];
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_PROGRAM_DATA":
                        s_s = program_name_data_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_PROGRAM_KEY":
                        s_s = program_name_key_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_PROGRAM_NO":
                        // _PROGRAM_NO: how many programs are on the stack.
                        s_s = "" + displayHelper.count(host.program_list_n.a);
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_Q":
                        s_s = "?";
                        IDATA = IDATA_MODULE;
                        break;
                    case "_R":
                        s_s = "}";
                        IDATA = IDATA_MODULE;
                        break;
                    case "_READ1_DATA":
                        s_s = read1_n.data_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_READ2_DATA":
                        s_s = read2_n.data_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_REAL_TEST":
                        s_s = displayHelper.real_test_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_REAL_TEST_L":
                        s_s = displayHelper.to_lower_s(displayHelper.real_test_s);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_RECEIVE_LANG":
                        s_s = displayHelper.receive_lang_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_RECEIVE_SYSTEM":
                        s_s = displayHelper.receive_system_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_RECEIVE_JOB":
                        s_s = displayHelper.receive_job_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_RECEIVE_PERSON":
                        s_s = displayHelper.receive_person_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_RECEIVE_COMPUTER_NAME":
                        s_s = displayHelper.receive_computer_name_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_RECEIVE":
                        s_s = displayHelper.receive_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_RECEIVE_SW":
                        s_s = displayHelper.receive_sw_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_REGISTRY":
                        s_s = displayHelper.registry_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_REPEAT":
                        s_s = host.db_n.repeat_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_S":
                        s_s = "#";
                        IDATA = IDATA_MODULE;
                        break;
                    case "_PERSON_ADMIN":
                        if (!sw_security_b)
                        {
                            displayHelper.err_s = "NOT READY(" + y_s + ")";
                            return false;
                        }
                        // _PERSON_ADMIN gives the security class for PERSON or ADMIN when the
                        // menu's permission is the ZZZZ value or theirs, and for GUEST always;
                        // otherwise it is empty.
                        if (displayHelper.equal_b(displayHelper.person_security_s, "PERSON", "ADMIN") && displayHelper.equal_b(displayHelper.menu_permission_s, "ZZZZ", displayHelper.person_permission_s) || displayHelper.equal_b(displayHelper.person_security_s, "GUEST"))
                            s_s = displayHelper.person_security_s;
                        else
                            s_s = "";
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_SERVER":
                        s_s = displayHelper.replace_s(displayHelper.server_name_s, '-', '_');
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SERVER_NAME":
                        s_s = displayHelper.server_name_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SET":
                        s_s = displayHelper.set_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_WHERE_COUNT":
                    case "_SET_COUNT":
                        // _SET_COUNT and _WHERE_COUNT exclude the SET= head.
                        s_s = "" + (displayHelper.count(set_a) - 1);
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_SET1":
                        s_s = "" + host.db_n.set1_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SET2":
                        s_s = "" + host.db_n.set2_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SPLIT_COUNT":
                        s_s = "" + displayHelper.split_count;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_SQL_1_UPDATE":
                        s_s = "" + displayHelper.db_record_cnt;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_SQL_CHAR_SET":
                        s_s = host.db_n.sql_char_set_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SQL_COUNT":
                        s_s = "" + sql_record_cnt_ix[0];
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_SQL_COUNT_123":
                        s_s = "" + displayHelper.sql_count_123;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_SQL_COLUMN":
                        s_s = "" + sql_column_cnt_ix[0];
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_SQL_DATETIME":
                        s_s = host.db_n.sql_date_time_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SQL_LENGTH":
                        s_s = "" + host.db_n.sql_length_s;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_SQL_NCHAR":
                        s_s = host.db_n.sql_nchar_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SQL_NULL":
                        s_s = host.db_n.sql_null_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SQL_NVARCHAR":
                        s_s = host.db_n.sql_nvarchar_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SQL_REPEAT_COUNT":
                        s_s = "" + sql_record_cnt_ix[5];
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_SQL_REPEAT_COLUMN":
                        s_s = "" + sql_column_cnt_ix[5];
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_SQL_SET_COUNT":
                        s_s = "" + sql_record_cnt_ix[4];
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_SQL_SET_COLUMN":
                        s_s = "" + sql_column_cnt_ix[4];
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_SQL_VARCHAR":
                        s_s = host.db_n.sql_varchar_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SQL1_COUNT":
                        s_s = "" + sql_record_cnt_ix[1];
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_SQL1_COLUMN":
                        s_s = "" + sql_column_cnt_ix[1];
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_SQL2_COUNT":
                        s_s = "" + sql_record_cnt_ix[2];
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_SQL2_COLUMN":
                        s_s = "" + sql_column_cnt_ix[2];
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_START":
                        s_s = ((ii_data_l)displayHelper.get_n(data_a, START)).data_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_STRING_0_9":
                        s_s = "0123456789";
                        IDATA = IDATA_MODULE;
                        break;
                    case "_STRING_A_Z":
                        s_s = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SUBSTR":
                        s_s = host.db_n.substr_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SYSTEM":
                        s_s = displayHelper.system_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SYSTEM_L":
                        s_s = displayHelper.to_lower_s(displayHelper.system_s);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_SYSTEM_NAME":
                        s_s = displayHelper.system_name_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_T":
                        // _T and _TABLE need the program's table alias or table name and return it
                        // passed through host.edit_b.
                        if (displayHelper.equal_b(table_alias_s, ""))
                            return set_data_err_b(s_si);
                        host.edit_b(word_n, table_alias_s);
                        s_s = word_n.s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_TT":
                        s_s = "~~";
                        IDATA = IDATA_MODULE;
                        break;
                    case "_TABLE":
                        if (displayHelper.equal_b(table_s, ""))
                            return set_data_err_b(s_si);
                        host.edit_b(word_n, table_s);
                        s_s = word_n.s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_TIMEOUT_CONNECT":
                        s_s = "" + displayHelper.timeout_connect;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_TIMEOUT_SQL":
                        s_s = "" + displayHelper.timeout_sql;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_TMP":
                        s_s = "" + displayHelper.get_tmp_path_s(displayHelper.dir_s);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_TODAY":
                        s_s = host.sql_n.sql_date_s();
                        IDATA = IDATA_MODULE;
                        break;
                    case "_TODAY_CLIENT":
                        // Client-side date (first 8 characters) and date-time (first 17), unlike
                        // _TODAY and _TODAY_TIME, which come from the SQL side.
                        s_s = displayHelper.substring_s(displayHelper.date_time_s(displayHelper.date_time_now_s(), 0), 0, 8);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_TODAY_TIME":
                        s_s = host.sql_n.sql_time_s();
                        IDATA = IDATA_MODULE;
                        break;
                    case "_TODAY_TIME_CLIENT":
                        s_s = displayHelper.substring_s(displayHelper.date_time_s(displayHelper.date_time_now_s(), 0), 0, 17);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_TRIM":
                        s_s = displayHelper.trim_trim_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_UPPER":
                        s_s = upper_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_USER":
                        s_s = displayHelper.user_name_s();
                        IDATA = IDATA_MODULE;
                        break;
                    case "_USER_DOMAIN":
                        s_s = System.Environment.UserDomainName;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_UTF8_GET":
                        s_s = displayHelper.to_string_s(host.db_n.utf8_get);
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_UTF8_SET":
                        s_s = displayHelper.to_string_s(host.db_n.utf8_set);
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_VERSION1":
                        s_s = "" + ii_version_l.VERSION1;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_VERSION2":
                        s_s = "" + ii_version_l.VERSION2;
                        IDATA = IDATA_SWITCH;
                        break;
                    case "_W":
                    case "_WW":
                    case "_WX":
                        // _W, _WW and _WX: work schema head, with the owner taken from inp_out_s.
                        s_s = _pmx_s(y_s, displayHelper.real_test_s, displayHelper.inp_out_s, job_permission_s);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_W_I":
                    case "_W_INP":
                    case "_W_O":
                    case "_W_OUT":
                        // '_W_I' and '_W_INP' both pass 'I' (character 3); '_W_O' and '_W_OUT'
                        // pass 'O'.
                        s_s = _pmx_s(y_s, displayHelper.real_test_s, displayHelper.substring_s(y_s, 3, 1), job_permission_s);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_W_REAL":
                    case "_W_TEST":
                        s_s = _pmx_s(y_s, displayHelper.substring_s(y_s, 3, 4), displayHelper.inp_out_s, job_permission_s);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_W_REAL_I":
                    case "_W_REAL_INP":
                    case "_W_REAL_O":
                    case "_W_REAL_OUT":
                    case "_W_TEST_I":
                    case "_W_TEST_INP":
                    case "_W_TEST_O":
                    case "_W_TEST_OUT":
                        // '_W_TEST_INP' passes characters 3 to 6, 'TEST', and character 8, 'I'.
                        s_s = _pmx_s(y_s, displayHelper.substring_s(y_s, 3, 4), displayHelper.substring_s(y_s, 8, 1), job_permission_s);
                        IDATA = IDATA_MODULE;
                        break;
                }

                // The fixed names are split over two switches; a hit in the first skips the
                // second.
                if (IDATA > IDATA_NORMAL)
                {
                    break;
                }
                switch (y_s)
                {
                    case "_WW_I":
                    case "_WW_INP":
                    case "_WW_O":
                    case "_WW_OUT":
                        // The _WW_ forms read the same parts as the _W_ forms, one position
                        // further right: the owner letter is character 4, or character 9 after
                        // REAL/TEST.
                        s_s = _pmx_s(y_s, displayHelper.real_test_s, displayHelper.substring_s(y_s, 4, 1), job_permission_s);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_WW_REAL":
                    case "_WW_TEST":
                        s_s = _pmx_s(y_s, displayHelper.substring_s(y_s, 4, 4), displayHelper.inp_out_s, job_permission_s);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_WW_REAL_I":
                    case "_WW_REAL_INP":
                    case "_WW_REAL_O":
                    case "_WW_REAL_OUT":
                    case "_WW_TEST_I":
                    case "_WW_TEST_INP":
                    case "_WW_TEST_O":
                    case "_WW_TEST_OUT":
                        s_s = _pmx_s(y_s, displayHelper.substring_s(y_s, 4, 4), displayHelper.substring_s(y_s, 9, 1), job_permission_s);
                        IDATA = IDATA_MODULE;
                        break;
                    case "_WHERE_AND":
                        // _WHERE_AND returns the current joiner (WHERE before any condition) and
                        // switches it to AND.
                        s_s = where_and_s;
                        where_and_s = "AND";
                        IDATA = IDATA_MODULE;
                        break;
                    case "_WINDOW":
                        s_s = host.window_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_WMI":
                        s_s = wmi_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_WORK":
                        // _WORK: job permission, '__', the first letter of inp_out_s, 'M', the
                        // computer and the window.
                        s_s = job_permission_s + "__" + displayHelper.substring_s(displayHelper.inp_out_s, 0, 1) + "M" + displayHelper.computer_s + host.window_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_WORK_TABLE":
                        // _WORK_TABLE is the same text that _pmx_wp_s builds.
                        s_s = _pmx_s("_WP", displayHelper.real_test_s, displayHelper.inp_out_s, job_permission_s) + "M" + displayHelper.computer_s + host.window_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_X":
                        s_s = displayHelper.x_s;
                        IDATA = IDATA_MODULE;
                        break;
                    case "_YEN":
                        s_s = "\\";
                        IDATA = IDATA_MODULE;
                        break;
                    case "_Z_ALL_NAME":
                        // _Z_ALL_NAME passes an empty string to host.z_all_name_s,
                        // _Z_ALL_NAME_VALUE a single quote.
                        s_s = host.z_all_name_s("");
                        IDATA = IDATA_MODULE;
                        break;
                    case "_Z_ALL_NAME_VALUE":
                        s_s = host.z_all_name_s("'");
                        IDATA = IDATA_MODULE;
                        break;
                    case "_Z_CREATE":
                        s_s = host.z_create_s();
                        IDATA = IDATA_MODULE;
                        break;
                    case "_Z_INSERT_NAME":
                        s_s = host.z_insert_name_s();
                        IDATA = IDATA_MODULE;
                        break;
                    case "_Z_INSERT_VALUE":
                        s_s = host.z_insert_value_s();
                        IDATA = IDATA_MODULE;
                        break;
                    case "_Z_UPDATE_ADD":
                        // _Z_UPDATE_ADD, _CANCEL and _CHANGE give the same stamp texts that
                        // program_table_i writes for add, cancel and change.
                        s_s = host.z_update_s("ADD", "", "");
                        IDATA = IDATA_MODULE;
                        break;
                    case "_Z_UPDATE_CANCEL":
                        s_s = host.z_update_s("CANCEL", "", "");
                        IDATA = IDATA_MODULE;
                        break;
                    case "_Z_UPDATE_CHANGE":
                        s_s = host.z_update_s("CHANGE", "", "");
                        IDATA = IDATA_MODULE;
                        break;
                }

                if (IDATA > IDATA_NORMAL)
                {
                    break;
                }

                displayIndex = 1;
                if (0 < displayHelper.index(y_s, '&'))
                {
                    if (!(displayIndex < displayHelper.length(y_s)))
                        return set_data_err_b(s_si);
                    if (displayHelper.equal_b(displayHelper.get_c(y_s, displayIndex), 'L', 'I', 'E'))
                    {
                        column_alias0_s = "?";
                        column_alias_x_s = " LIKE ";
                        column_alias1_s = "" + displayHelper.get_c(y_s, displayIndex);
                    }
                    else if ('N' == displayHelper.get_c(y_s, displayIndex))
                        p_kind_i = 1;
                    else if ('V' == displayHelper.get_c(y_s, displayIndex))
                        column_alias0_s = "?";
                    else return set_data_err_b(s_si);
                    // A kind letter must be followed by more text.
                    if (!(++displayIndex < displayHelper.length(y_s)))
                        return set_data_err_b(s_si);
                    if ('R' == displayHelper.get_c(y_s, displayIndex))
                        if (0 == p_kind_i)
                        {
                            p_kind_i = 1;
                            displayIndex++;
                        }
                        else
                            return set_data_err_b(s_si);
                    if ('C' == displayHelper.get_c(y_s, displayIndex))
                    {
                        p_kind_i = -9;
                        displayIndex++;
                    }
                    if (displayIndex > displayHelper.length(y_s))
                        return set_data_err_b(s_si);
                    if (displayHelper.equal_b(column_alias_x_s, ""))
                        if ('E' == displayHelper.get_c(y_s, displayIndex))
                        {
                            column_alias_x_s = "=";
                            displayIndex++;
                        }
                        else if ('G' == displayHelper.get_c(y_s, displayIndex))
                        {
                            column_alias_x_s = ">";
                            if (++displayIndex < displayHelper.length(y_s))
                                if ('E' == displayHelper.get_c(y_s, displayIndex))
                                {
                                    column_alias_x2_s = "=";
                                    displayIndex++;
                                }
                        }
                        else if ('L' == displayHelper.get_c(y_s, displayIndex))
                        {
                            column_alias_x_s = "<";
                            if (++displayIndex < displayHelper.length(y_s))
                                if ('E' == displayHelper.get_c(y_s, displayIndex))
                                {
                                    column_alias_x2_s = "=";
                                    displayIndex++;
                                }
                                else if ('G' == displayHelper.get_c(y_s, displayIndex))
                                {
                                    column_alias_x2_s = ">";
                                    displayIndex++;
                                }
                        }
                    // The '&' must follow the operator directly.
                    if (!(displayIndex < displayHelper.length(y_s)))
                        return set_data_err_b(s_si);
                    if (!('&' == displayHelper.get_c(y_s, displayIndex)))
                        return set_data_err_b(s_si);
                    displayIndex++;
                    tmp1_s = displayHelper.substring_s(y_s, displayIndex);
                    tmp2_s = displayHelper.substring_s(y_s, displayIndex);
                    // N or R: remembers where the last '.' is, so only the column part stays on
                    // the left.
                    if (1 == p_kind_i)
                        p_kind_i = displayHelper.last_index(tmp1_s, '.');

                    int found_i = 0;
                    // Value comparison: the name is looked up ($NAME in older programs, else
                    // DATA=, SET=, WORK=) and formatted as an SQL value.
                    if (displayHelper.equal_b(column_alias0_s, "?"))
                    {
                        if (displayHelper.starts_with_b(tmp1_s, "$"))
                            if (set_old_data_data_b(displayHelper.substring_s(tmp1_s, 1)))
                                found_i = 1;
                        if (0 == found_i)
                            if (set_data_data_b(tmp1_s, data_a))
                                found_i = 1;
                            else if (set_data_data_b(tmp1_s, set_a))
                                found_i = 1;
                            else if (set_data_data_b(tmp1_s, work_a))
                                found_i = 1;
                            else return set_data_err_b(s_si);
                    }

                    else
                        tmp2_s = host.set_alias_column_name_s(tmp2_s);

                    // '_VE&CODE' with CODE found gives CODE's aliased column, '=', and CODE's
                    // value formatted by sql_data_s.
                    if (1 == found_i)
                    {
                        data_n = set_data_data_n;
                        tmp2_s = set_data_data_s;
                        type_c_ni.c = set_data_type_c;
                        tmp2_s = host.sql_data_s(data_n, column_alias1_s);
                    }
                    if (0 == p_kind_i)
                        tmp1_s = host.set_alias_column_name_s(tmp1_s);

                    string dot_s;

                    // C leaves no left side; R or N keep the text after the last '.'; otherwise
                    // the left side is the aliased column.
                    if (-9 != p_kind_i)
                        dot_s = displayHelper.substring_s(tmp1_s, 1 <= p_kind_i ? ++p_kind_i : 0);
                    else
                        dot_s = "";
                    s_s = dot_s + column_alias_x_s + column_alias_x2_s + tmp2_s;
                    // Stage 7: slicing and the @suffix still apply, with data_n as the found item.
                    IDATA = IDATA_MODULE + 1;
                    break;

                }
                // _A_x with one letter gives its position in the alphabet: _A_C is 3, typed '+'.
                if (displayHelper.starts_with_b(y_s, "_A_"))
                {
                    s_s = "";
                    if (4 == displayHelper.length(y_s))
                        if ('A' <= displayHelper.get_c(y_s, 3) && 'Z' >= displayHelper.get_c(y_s, 3))
                        {
                            s_s = displayHelper.to_string_s(displayHelper.get_c(y_s, 3) - 'A' + 1);
                            IDATA = IDATA_SWITCH;
                            break;
                        }
                    return set_data_err_b(s_si);
                }
                // _An gives the nth letter for n from 1 to 26, so _A2 is 'B'; any other _A name
                // that gets this far is an error.
                if (displayHelper.starts_with_b(y_s, "_A") && 2 < displayHelper.length(y_s))
                {
                    s_s = "";
                    displayIndex = displayHelper.to_int(displayHelper.substring_s(y_s, 2), '-', 0, 1);
                    if (displayHelper.length(y_s) > 2 && displayHelper.return_b)
                        if (0 < displayIndex && 27 > displayIndex)
                        {
                            s_s = "" + ((char)('A' + displayIndex - 1));
                            IDATA = IDATA_MODULE;
                            break;
                        }
                    return set_data_err_b(s_si);

                }
                // _SELECTn: item n's edited SELECT= expression or its aliased column; _SELECT1
                // starts with 'SELECT ' and the edited sql_select_s, later ones with ','.
                // _SELECT## stands alone as SELECT ' '.
                if (displayHelper.starts_with_b(y_s, "_SELECT"))
                {
                    if (displayHelper.equal_b(y_s, "_SELECT##", "_SELECT$$"))
                    {
                        s_s = "SELECT ' '";
                        IDATA = IDATA_MODULE;
                        break;
                    }
                    // n must name an existing DATA= item, from 1 to count - 1.
                    displayIndex = displayHelper.to_int(displayHelper.substring_s(y_s, 7), '-', 0, 1);
                    if (displayHelper.length(y_s) > 7 && displayHelper.return_b)
                    {
                        if (1 > displayIndex || displayHelper.count(data_a) <= displayIndex)
                        {
                            displayHelper.err_s = "data count[" + displayIndex + "]";
                            return false;
                        }
                    }
                    else
                        return set_data_err_b(s_si);

                    // An item with SELECT= contributes its edited expression instead of a column.
                    if (displayHelper.equal_b(displayHelper.trim_s(((ii_data_l)displayHelper.get_n(data_a, displayIndex)).select_s), ""))
                        s_s = host.set_alias_column_name_s(((ii_data_l)displayHelper.get_n(data_a, displayIndex)).name_s);
                    else
                        s_s = host.edit_s(displayHelper.trim_s(((ii_data_l)displayHelper.get_n(data_a, displayIndex)).select_s));

                    s_s = (displayHelper.equal_b(y_s, "_SELECT1") ? "SELECT " + (displayHelper.equal_b(sql_select_s, "") ? "" : host.edit_s(sql_select_s) + " ") : ",") + s_s;
                    IDATA = IDATA_MODULE;
                    break;
                }

                x_ni = new ii_zz_l();
                // _TEXT1 to _TEXT6 expand text_sx through host.edit_b; other numbers are errors.
                if (displayHelper.starts_with_b(y_s, "_TEXT"))
                {
                    s_s = "";
                    displayIndex = displayHelper.to_int(displayHelper.substring_s(y_s, 5), '-', 0, 1);
                    if (displayHelper.length(y_s) > 5 && displayHelper.return_b)
                        if (0 < displayIndex && 7 > displayIndex)
                        {
                            host.edit_b(x_ni, text_sx[displayIndex]);
                            s_s = x_ni.s;
                            IDATA = IDATA_MODULE;
                            break;
                        }
                    return set_data_err_b(s_si);
                }
                // _EXE_PARAMETERn: the nth command-line parameter, 1-based; out of range or not a
                // number gives an empty value, never an error.
                if (displayHelper.starts_with_b(y_s, "_EXE_PARAMETER"))
                {
                    s_s = "";
                    displayIndex = displayHelper.to_int(displayHelper.substring_s(y_s, 14), '-', 0, 1);
                    if (displayHelper.return_b)
                        if (0 < displayIndex && null != displayHelper.parameter_sx && displayIndex - 1 < displayHelper.count(displayHelper.parameter_sx))
                            s_s = displayHelper.parameter_sx[displayIndex - 1];
                    IDATA = IDATA_MODULE;
                    break;
                }
                if (displayHelper.starts_with_b(y_s, "_ORDER_BY"))
                {
                    // _ORDER_BY1 gives 'ORDER BY 1', _ORDER_BY## a blank, and _ORDER_BYn ',n'.
                    s_s = displayHelper.equal_b(y_s, "_ORDER_BY1") ? "ORDER BY 1" : displayHelper.equal_b(y_s, "_ORDER_BY##", "_ORDER_BY$$") ? " " : "," + displayHelper.substring_s(y_s, 9);
                    IDATA = IDATA_MODULE;
                    break;
                }
                // _ORDERn appends column position n to the ORDER BY opened by _ORDER## or _ORDER1:
                // ?_ORDER##??_ORDER1??_ORDER3? with item 3 marked D gives ' ORDER BY 1,3 DESC'.
                if (displayHelper.starts_with_b(y_s, "_ORDER"))
                {
                    if (displayHelper.equal_b(y_s, "_ORDER##", "_ORDER$$"))
                    {
                        s_s = " ";
                        order_by_s = "ORDER BY ";
                        IDATA = IDATA_MODULE;
                        break;
                    }
                    // A non-numeric tail leaves this block, and the name goes on to the later
                    // checks.
                    displayIndex = displayHelper.to_int(displayHelper.substring_s(y_s, 6), '-', 0, 1);
                    if (displayHelper.length(y_s) > 6 && displayHelper.return_b)
                    {
                        if (1 == displayIndex)
                            order_by_s = "ORDER BY ";

                        string desc;
                        desc = "";
                        if (displayHelper.count(data_a) > displayIndex)
                        {
                            // Items marked C add nothing and leave the joiner as it was.
                            if (displayHelper.equal_b(((ii_data_l)displayHelper.get_n(data_a, displayIndex)).mark3_s, "C"))
                            {
                                s_s = "";
                                IDATA = IDATA_MODULE;
                                break;
                            }
                            if (displayHelper.equal_b(((ii_data_l)displayHelper.get_n(data_a, displayIndex)).mark3_s, "D"))
                                desc = " DESC";
                        }
                        s_s = order_by_s + displayHelper.substring_s(y_s, 6) + desc;
                        order_by_s = ",";
                        IDATA = IDATA_MODULE;
                        break;
                    }
                }
                // _GROUPn works the same way for items marked G in mark4_s, using the item name or
                // its SELECT= expression in parentheses; items not marked G add nothing.
                if (displayHelper.starts_with_b(y_s, "_GROUP"))
                {
                    if (displayHelper.equal_b(y_s, "_GROUP##", "_GROUP$$"))
                    {
                        s_s = " ";
                        group_by_s = "GROUP BY ";
                        IDATA = IDATA_MODULE;
                        break;
                    }
                    displayIndex = displayHelper.to_int(displayHelper.substring_s(y_s, 6), '-', 0, 1);
                    if (displayHelper.length(y_s) > 6 && displayHelper.return_b)
                    {
                        if (1 == displayIndex)
                            group_by_s = "GROUP BY ";
                        if (displayHelper.count(data_a) > displayIndex)
                            if (!displayHelper.equal_b(((ii_data_l)displayHelper.get_n(data_a, displayIndex)).mark4_s, "G"))
                            {
                                s_s = "";
                                IDATA = IDATA_MODULE;
                                break;
                            }
                        if (displayHelper.equal_b(displayHelper.trim_s(((ii_data_l)displayHelper.get_n(data_a, displayIndex)).select_s), ""))
                            s_s = ((ii_data_l)displayHelper.get_n(data_a, displayIndex)).name_s;
                        else
                            s_s = "(" + host.edit_s(displayHelper.trim_s(((ii_data_l)displayHelper.get_n(data_a, displayIndex)).select_s)) + ")";
                        s_s = group_by_s + s_s;
                        group_by_s = ",";
                        IDATA = IDATA_MODULE;
                        break;
                    }
                }

                // _SQL_VALUE_n: the nth value of sql0_a counted across rows, typed by its item;
                // with 4 columns, n 6 reads sql0_a[5] and item 1 + 5 % 4 = 2.
                if (displayHelper.starts_with_b(y_s, "_SQL_VALUE_"))
                {
                    displayIndex = displayHelper.to_int(displayHelper.substring_s(y_s, 11), '-', 0, 1);
                    if (displayHelper.length(y_s) > 11 && displayHelper.return_b)
                    {
                        if (1 > displayIndex)
                        {
                            displayHelper.err_s = "_SQL_VALUE_[" + (displayIndex) + "]";
                            return false;
                        }
                    }
                    else
                        return set_data_err_b(s_si);
                    // n beyond the list gives an empty value, but the type is still taken from the
                    // matching item.
                    if (displayHelper.count(sql0_a) < displayIndex)
                        s_s = "";
                    else
                        s_s = (string)displayHelper.get_n(sql0_a, --displayIndex);
                    displayIndex = 1 + displayIndex % sql_column_cnt_ix[0];
                    if (displayHelper.count(data_a) > displayIndex)
                        type_c_ni.c = displayHelper.get_c(((ii_data_l)displayHelper.get_n(data_a, displayIndex)).type1_s, 0);
                    IDATA = IDATA_MODULE;
                    break;
                }
                // Schema heads for another permission, read by the name's length: _MP_pppp (8) and
                // _MP_TEST_pppp (13), and for work kinds also _WP_I_pppp (10), _WP_INP_pppp (12),
                // _WP_TEST_I_pppp (15) and _WP_TEST_INP_pppp (17).
                if (displayHelper.starts_with_b(y_s, "_MP_") || displayHelper.starts_with_b(y_s, "_MX_") || displayHelper.starts_with_b(y_s, "_WP_") || displayHelper.starts_with_b(y_s, "_WX_"))
                {
                    if (8 == displayHelper.length(y_s))
                    {
                        s_s = _pmx_s(y_s, displayHelper.real_test_s, displayHelper.inp_out_s, displayHelper.substring_s(y_s, 4, 4));
                        IDATA = IDATA_MODULE;
                        break;
                    }
                    if (13 == displayHelper.length(y_s) && '_' == displayHelper.get_c(y_s, 8))
                    {
                        s_s = _pmx_s(y_s, displayHelper.substring_s(y_s, 4, 4), displayHelper.inp_out_s, displayHelper.substring_s(y_s, 9, 4));
                        IDATA = IDATA_MODULE;
                        break;
                    }
                    // Master kinds have no owner part, so the longer forms below are only for _WP_
                    // and _WX_.
                    if ('M' == displayHelper.get_c(y_s, 2))
                        return set_data_err_b(s_si);
                    if (10 == displayHelper.length(y_s) && '_' == displayHelper.get_c(y_s, 5))
                    {
                        s_s = _pmx_s(y_s, displayHelper.real_test_s, displayHelper.substring_s(y_s, 4, 1), displayHelper.substring_s(y_s, 6, 4));
                        IDATA = IDATA_MODULE;
                        break;
                    }
                    if (12 == displayHelper.length(y_s) && '_' == displayHelper.get_c(y_s, 7))
                    {
                        s_s = _pmx_s(y_s, displayHelper.real_test_s, displayHelper.substring_s(y_s, 4, 3), displayHelper.substring_s(y_s, 8, 4));
                        IDATA = IDATA_MODULE;
                        break;
                    }
                    if (15 == displayHelper.length(y_s) && '_' == displayHelper.get_c(y_s, 8) && '_' == displayHelper.get_c(y_s, 10))
                    {
                        s_s = _pmx_s(y_s, displayHelper.substring_s(y_s, 4, 4), displayHelper.substring_s(y_s, 9, 1), displayHelper.substring_s(y_s, 11, 4));
                        IDATA = IDATA_MODULE;
                        break;
                    }
                    if (17 == displayHelper.length(y_s) && '_' == displayHelper.get_c(y_s, 8) && '_' == displayHelper.get_c(y_s, 12))
                    {
                        s_s = _pmx_s(y_s, displayHelper.substring_s(y_s, 4, 4), displayHelper.substring_s(y_s, 9, 3), displayHelper.substring_s(y_s, 13, 4));
                        IDATA = IDATA_MODULE;
                        break;
                    }
                    return set_data_err_b(s_si);
                }
                if (displayHelper.starts_with_b(y_s, "_UNION_ALL"))
                {
                    // _UNION_ALL1 (and ##, $$) is empty and every later one gives 'UNION ALL',
                    // joining numbered SELECTs; it is checked before _UNION so the longer name
                    // wins.
                    if (displayHelper.equal_b(y_s, "_UNION_ALL1", "_UNION_ALL##", "_UNION_ALL$$"))
                        s_s = "";
                    else
                        s_s = "UNION ALL";
                    IDATA = IDATA_MODULE;
                    break;
                }
                if (displayHelper.starts_with_b(y_s, "_UNION"))
                {
                    if (displayHelper.equal_b(y_s, "_UNION1", "_UNION##", "_UNION$$"))
                        s_s = "";
                    else
                        s_s = "UNION";
                    IDATA = IDATA_MODULE;
                    break;
                }
                // _FROMn: the nth entry of join_a, edited after displayHelper.x_s is set to that
                // entry's alias, the value _X returns.
                if (displayHelper.starts_with_b(y_s, "_FROM"))
                {
                    if (displayHelper.equal_b(y_s, "_FROM##", "_FROM$$"))
                    {
                        s_s = " ";
                        IDATA = IDATA_MODULE;
                        break;
                    }
                    displayIndex = displayHelper.to_int(displayHelper.substring_s(y_s, 5), '-', 0, 1);
                    if (displayHelper.length(y_s) > 5 && displayHelper.return_b)
                    {
                        // n must lie within join_a, 1-based.
                        if (1 > displayIndex || displayHelper.count(join_a) < displayIndex)
                        {
                            displayHelper.err_s = "_FROM" + displayIndex + " _FROM_COUNT(" + displayHelper.count(join_a) + ") OVER";
                            return false;
                        }
                        // The alias comes from the parallel list join_alias_my_a.
                        displayHelper.x_s = host.alias_s((string)displayHelper.get_n(join_alias_my_a, displayIndex - 1));
                        s_s = (string)displayHelper.get_n(join_a, displayIndex - 1);
                        host.edit_b(x_ni, s_s);
                        s_s = x_ni.s;
                        IDATA = IDATA_MODULE;
                        break;
                    }
                }

                // _WHERE## resets the joiner; _WHEREn adds SET= item n's condition in parentheses
                // after WHERE or AND, _WHERE1 first resetting the joiner to WHERE. Items with no
                // condition add nothing and leave the joiner.
                if (displayHelper.starts_with_b(y_s, "_WHERE"))
                {
                    if (displayHelper.equal_b(y_s, "_WHERE##", "_WHERE$$"))
                    {
                        s_s = " ";
                        where_and_s = "WHERE";
                        IDATA = IDATA_MODULE;
                        break;
                    }
                    displayIndex = displayHelper.to_int(displayHelper.substring_s(y_s, 6), '-', 0, 1);
                    if (displayHelper.length(y_s) > 6 && displayHelper.return_b)
                    {
                        // n must be a SET= item, from 1 to count - 1; index 0 is the head.
                        if (1 > displayIndex || displayHelper.count(set_a) <= displayIndex)
                        {
                            displayHelper.err_s = "_WHERE" + displayIndex + " _SET_COUNT(" + (displayHelper.count(set_a) - 1) + ") OVER";
                            return false;
                        }
                        if (1 == displayIndex)
                            where_and_s = "WHERE";
                        if (displayHelper.equal_b(displayHelper.trim_s(((ii_data_l)displayHelper.get_n(set_a, displayIndex)).where_s), ""))
                            s_s = "";
                        else
                        {
                            // After AND, two blanks are written before '('.
                            s_s = " " + where_and_s + (displayHelper.equal_b(where_and_s, "AND") ? "  " : "") + "(" + displayHelper.trim_s(((ii_data_l)displayHelper.get_n(set_a, displayIndex)).where_s) + ")";
                            where_and_s = "AND";
                        }
                        IDATA = IDATA_MODULE;
                        break;
                    }
                }


                // _LEFTn: a LEFT OUTER JOIN to item n's dictionary table; ?_X? in the text reads
                // displayHelper.x_s, set just before to the item's alias.
                if (displayHelper.starts_with_b(y_s, "_LEFT"))
                {
                    if (displayHelper.equal_b(y_s, "_LEFT##", "_LEFT$$"))
                    {
                        s_s = " ";
                        IDATA = IDATA_MODULE;
                        break;
                    }
                    displayIndex = displayHelper.to_int(displayHelper.substring_s(y_s, 5), '-', 0, 1);
                    if (displayHelper.length(y_s) > 5 && displayHelper.return_b)
                    {
                        if (1 > displayIndex || displayHelper.count(data_a) <= displayIndex)
                        {
                            displayHelper.err_s = "_LEFT" + displayIndex + " _DATA_COUNT(" + (displayHelper.count(data_a) - 1) + ") OVER";
                            return false;
                        }

                        ii_zz_l sya_n = new ii_zz_l();
                        ii_zz_l at_n = new ii_zz_l();
                        ii_zz_l ast_n = new ii_zz_l();
                        ii_zz_l amp_n = new ii_zz_l();

                        displayHelper.x_s = host.alias_s(sya_n, at_n, ast_n, amp_n, (ii_data_l)displayHelper.get_n(data_a, displayIndex));

                        // Only an item for which host.alias_s reports amp_n and none of sya_n,
                        // at_n or ast_n gets a join; others give an empty value.
                        if (ast_n.i != 0 || amp_n.i == 0 || at_n.i != 0 || 0 != sya_n.i)
                        {
                            s_s = "";
                            IDATA = IDATA_MODULE;
                            break;
                        }

                        if (!displayHelper.starts_with_b(((ii_data_l)displayHelper.get_n(data_a, displayIndex)).dictionary_check_s, "SECTION2") && !displayHelper.starts_with_b(((ii_data_l)displayHelper.get_n(data_a, displayIndex)).dictionary_check_s, "LISTBOX2"))
                        {
                            s_s = "";
                            IDATA = IDATA_MODULE;
                            break;
                        }

                        s_s = "LEFT OUTER JOIN " + ((ii_data_l)displayHelper.get_n(data_a, displayIndex)).dictionary_table_s + " ?_X?" + displayHelper.new_line_s() + " ON  " + host.set_alias_s(displayHelper.trim_s(((ii_data_l)displayHelper.get_n(data_a, displayIndex)).name_s)) + "." + displayHelper.dot_string_s(((ii_data_l)displayHelper.get_n(data_a, displayIndex)).name_s) + "=?_X?." + ((ii_data_l)displayHelper.get_n(data_a, displayIndex)).dictionary_left_s;

                        host.edit_b(x_ni, s_s);
                        s_s = x_ni.s;
                        IDATA = IDATA_MODULE;
                        break;
                    }
                }
                // _n: the aliased column name of DATA= item n.
                displayIndex = displayHelper.to_int(displayHelper.substring_s(y_s, 1), '-', 0, 1);
                if (displayHelper.length(y_s) > 1 && displayHelper.return_b)
                {
                    if (1 > displayIndex || displayHelper.count(data_a) <= displayIndex)
                    {
                        displayHelper.err_s = "data count[" + displayIndex + "]";
                        return false;
                    }
                    s_s = host.set_alias_column_name_s(((ii_data_l)displayHelper.get_n(data_a, displayIndex)).name_s);
                    IDATA = IDATA_MODULE;
                    break;
                }
            }

            // No system variable matched: go on to the prefixed names, or to an item lookup for
            // one-character names.
            displayIndex = 0;
            if (displayHelper.length(y_s) < 2)
            {
                IDATA = IDATA_ALPHA;
                break;
            }

            int alias;

            alias = 0;
            // ^NAME builds a LINK fixed-value name: '^NAME' looks up @ZZZZZZ_LINK_NAME_ plus the
            // first letter of real_test_s, '_' and the job permission; the value found is prefixed
            // with 'I_', the system and '_'.
            if (displayHelper.starts_with_b(y_s, "^"))
            {
                alias = 1;
                int under_bar;
                // An underscore at position 2 or later that is not the last character splits off
                // the permission: '^AB_pppp' uses pppp.
                if (2 > (under_bar = displayHelper.index(y_s, '_')) || under_bar + 1 == displayHelper.length(y_s))
                    y_s = "@ZZZZZZ_LINK_" + displayHelper.substring_s(y_s, 1) + "_" + displayHelper.substring_s(displayHelper.real_test_s, 0, 1) + '_' + job_permission_s;
                else
                    y_s = "@ZZZZZZ_LINK_" + displayHelper.substring_s(y_s, 1, under_bar - 1) + "_" + displayHelper.substring_s(displayHelper.real_test_s, 0, 1) + '_' + displayHelper.substring_s(y_s, under_bar + 1);

            }

            if (displayHelper.starts_with_b(y_s, "@"))
            {

                // @NAME: a fixed value from fix_a; not allowed in an 'F' program.
                if ('F' == host.program_c)
                {
                    displayHelper.err_s = "FILE JOB Data name \"" + s_si + "\" is not right(@...)";
                    return false;
                }
                find_name_i = displayIndex;
                // fix_a is searched from displayIndex (0), so the first matching fixed value wins.
                found_b = find_name_b(displayHelper.substring_s(y_s, 1), displayHelper.fix_a);
                displayIndex = find_name_i;
                data_n = find_name_data_n;
                if (found_b)
                {
                    if (1 == alias)
                    {
                        s_s = "I_" + displayHelper.system_s + "_" + data_n.data_s;
                        IDATA = IDATA_MODULE;
                        break;
                    }

                    IDATA = IDATA_GO_SET;
                    break;

                }
                // With CONTROL=ERROR given, a missing fixed value is empty instead of an error.
                if (CONTROL_IX[C_ERROR] != 0)
                {
                    s_s = "";
                    IDATA = IDATA_MODULE;
                    break;
                }
                return set_data_err_b(s_si);
            }
            if (displayHelper.starts_with_b(y_s, "&"))
            {
                find_name_i = displayIndex;
                // &NAME searches table_a; '&.COL' is read as '&', the table alias and '.COL'.
                found_b = find_name_b(displayHelper.starts_with_b(y_s, "&.") ? "&" + table_alias_s + displayHelper.substring_s(y_s, 1) : y_s, table_a);
                displayIndex = find_name_i;
                data_n = find_name_data_n;
                if (found_b)
                {
                    IDATA = IDATA_GO_SET;
                    break;
                }
                return set_data_err_b(s_si);
            }
            if (displayHelper.starts_with_b(y_s, "$"))
            {
                // $NAME: the value from the nearest program below that has the name; not allowed
                // in a 'T' program.
                if ('T' == host.program_c)
                {
                    displayHelper.err_s = "TIME Data name \"" + s_si + "\" is not right($...)";
                    return false;
                }
                // $ values keep the found item's type, but data_n stays unset, so item @suffixes
                // on $ names fail.
                found_b = set_old_data_data_b(displayHelper.substring_s(y_s, 1));
                s_s = set_data_data_s;
                type_c_ni.c = set_data_type_c;
                if (found_b)
                {
                    IDATA = IDATA_MODULE;
                    break;
                }
                // $_SQL_COUNT, $_SQL_COLUMN and $_SQL_VALUE_n read the list of the nearest program
                // below that is not a NOT program; with none, the counts are 0 and the value
                // empty.
                if (displayHelper.equal_b(y_s, "$_SQL_COUNT", "$_SQL_COLUMN") || displayHelper.starts_with_b(y_s, "$_SQL_VALUE_"))
                {
                    if (displayHelper.equal_b(y_s, "$_SQL_COUNT", "$_SQL_COLUMN"))
                    {
                        s_s = "0";
                        IDATA = IDATA_SWITCH;
                    }
                    else
                    {
                        s_s = "";
                        IDATA = IDATA_MODULE;
                    }
                    // Starts one below the top of the stack.
                    for (int program_i = displayHelper.count(host.program_list_n.a) - 2; 0 <= program_i; program_i--)
                    {
                        if (displayHelper.equal_b(((ii_program_l)displayHelper.get_n(host.program_list_n.a, program_i)).program_s, "NOT"))
                            continue;
                        if (displayHelper.starts_with_b(y_s, "$_SQL_VALUE_"))
                        {
                            displayIndex = displayHelper.to_int(displayHelper.substring_s(y_s, 12), '-', 0, 1);
                            if (displayHelper.length(y_s) > 12 && displayHelper.return_b)
                            {
                                if (1 > displayIndex)
                                    return set_data_err_b(s_si);
                            }
                            else
                                return set_data_err_b(s_si);
                            // Counted from 0 after the decrement; an n past the end keeps the
                            // empty default.
                            if (!(displayHelper.count(((ii_program_l)displayHelper.get_n(host.program_list_n.a, program_i)).sql0_a) < displayIndex))
                                s_s = (string)displayHelper.get_n(((ii_program_l)displayHelper.get_n(host.program_list_n.a, program_i)).sql0_a, --displayIndex);
                            displayIndex = 1 + displayIndex % ((ii_program_l)displayHelper.get_n(host.program_list_n.a, program_i)).sql_column_cnt_ix[0];
                            if (displayHelper.count(((ii_program_l)displayHelper.get_n(host.program_list_n.a, program_i)).data_a) > displayIndex)
                                type_c_ni.c = displayHelper.get_c(((ii_data_l)displayHelper.get_n(((ii_program_l)displayHelper.get_n(host.program_list_n.a, program_i)).data_a, displayIndex)).type1_s, 0);
                            break;
                        }
                        if (displayHelper.equal_b(y_s, "$_SQL_COUNT"))
                        {
                            s_s = "" + ((ii_program_l)displayHelper.get_n(host.program_list_n.a, program_i)).sql_record_cnt_ix[0];
                            IDATA = IDATA_SWITCH;
                            break;
                        }
                        if (displayHelper.equal_b(y_s, "$_SQL_COLUMN"))
                        {
                            s_s = "" + ((ii_program_l)displayHelper.get_n(host.program_list_n.a, program_i)).sql_column_cnt_ix[0];
                            IDATA = IDATA_SWITCH;
                            break;
                        }
                    }
                    break;
                }
                return set_data_err_b(s_si);
            }
            if (displayHelper.starts_with_b(y_s, "#"))
            {
                // #NAME: a common value; a 'T' program may use it only when sw_cgi is set. A
                // missing name is an error with sw_ii 1 and empty otherwise.
                if ('T' == host.program_c && 0 == displayHelper.sw_cgi)
                {
                    displayHelper.err_s = "TIME Data name \"" + s_si + "\" is not right(#...)";
                    return false;
                }
                find_name_i = displayIndex;
                found_b = find_name_b(displayHelper.substring_s(y_s, 1), displayHelper.common_a);
                displayIndex = find_name_i;
                data_n = find_name_data_n;
                if (found_b)
                {
                    IDATA = IDATA_GO_SET;
                    break;
                }
                if (1 == sw_ii)
                {
                    displayHelper.err_s = "\"#" + s_si + "\" is not found";
                    return false;
                }
                else
                {
                    s_s = "";
                    IDATA = IDATA_MODULE;
                    break;
                }
            }
            if (displayHelper.starts_with_b(y_s, "!"))
            {
                if ('T' == host.program_c)
                {
                    displayHelper.err_s = "TIME Data name \"" + s_si + "\" is not right(!...)";
                    return false;
                }
                // !NAME reads the row now in the table through get_keep; it is refused in 'T'
                // programs and in STOP sections.
                if (displayHelper.starts_with_b(now_kind_s, "STOP"))
                {
                    displayHelper.err_s = "STOP Data name \"" + s_si + "\" is not right(!...)";
                    return false;
                }
                // get_keep's return code is not used; the result is judged by what sql_a holds.
                get_keep(displayHelper.substring_s(y_s, 1));
                // Only a found row with a blank Z_CANCEL gives a value; a failure or a cancelled
                // row gives empty, and any err_s from get_keep is left as it is.
                if (2 == displayHelper.count(host.sql_n.sql_a) && displayHelper.equal_b((string)displayHelper.get_n(host.sql_n.sql_a, 1), ""))
                    s_s = (string)displayHelper.get_n(host.sql_n.sql_a, 0);
                else
                    s_s = "";
                IDATA = IDATA_MODULE;
                break;
            }
            break;
        }

        if (!(IDATA_ALPHA < IDATA))
        {
            // Plain names are searched in DATA=, SET= and WORK= in that order; a miss is an error.
            if (set_data_data_b(y_s, data_a))
                IDATA = IDATA_NUMBER;
            else if (set_data_data_b(y_s, set_a))
                IDATA = IDATA_NUMBER;
            else if (set_data_data_b(y_s, work_a))
                IDATA = IDATA_NUMBER;
            else return set_data_err_b(s_si);
        }

        if (!(IDATA_NUMBER < IDATA))
        {
            // The found item supplies its value and type.
            data_n = set_data_data_n;
            s_s = set_data_data_s;
            type_c_ni.c = set_data_type_c;
            IDATA = IDATA_GO_SET_EDIT;
        }

        if (!(IDATA_GO_SET < IDATA))
        {
            // Stage 4 names (_DATA, @, &, #) take their value and type from data_n.
            s_s = data_n.data_s;
            type_c_ni.c = 1 > displayHelper.length(data_n.type1_s) ? ' ' : displayHelper.get_c(data_n.type1_s, 0);
            IDATA = IDATA_GO_SET_EDIT;
        }

        if (!(IDATA_SWITCH < IDATA)) // SWITCH +
            type_c_ni.c = '+';

        // System values have no item, so item-based @suffixes on them are errors below.
        if (!(IDATA_MODULE < IDATA))
            data_n = null;

        if (!(IDATA_GO_SET_EDIT < IDATA))
        {
            // No slice gives the whole value; otherwise set_unicode_s cuts it by start, length and
            // data_length_i.
            if (-1 == start_ni.i)
            {
                s_ni.s = s_s;
            }
            else
            {
                s_ni.s = displayHelper.set_unicode_s(s_s, start_ni.i, length_ni.i, data_length_i);
            }



            if (!displayHelper.equal_b(x_s, ""))
            {
                // @COUNT, @FORM_LENGTH and @LENGTH measure the sliced value and work on any name.
                if (displayHelper.equal_b(x_s, "@COUNT"))
                {
                    s_ni.s = displayHelper.to_string_s(displayHelper.unicode_length(s_ni.s));
                    type_c_ni.c = '+';
                }
                else if (displayHelper.equal_b(x_s, "@FORM_LENGTH"))
                {
                    s_ni.s = displayHelper.to_string_s(displayHelper.form_length(s_ni.s));
                    type_c_ni.c = '+';
                }
                else if (displayHelper.equal_b(x_s, "@LENGTH"))
                {
                    s_ni.s = displayHelper.to_string_s(displayHelper.length(s_ni.s));
                    type_c_ni.c = '+';
                }
                else
                {
                    // The other suffixes read the item itself.
                    if (null == data_n)
                        return set_data_err2_b(x_s);
                    if (displayHelper.equal_b(x_s, "@ARG"))
                    {
                        s_ni.s = displayHelper.arg_set_s(data_n.data_s);
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@CODE"))
                    {
                        // @CODE: the kind code of the first character, or 1 for an empty value.
                        s_ni.s = displayHelper.equal_b(data_n.data_s, "") ? "1" : "" + displayHelper.kind_code(displayHelper.get_c(data_n.data_s, 0));
                        type_c_ni.c = '+';
                    }
                    else if (displayHelper.equal_b(x_s, "@CODE39"))
                    {
                        s_ni.s = displayHelper.code39_s(data_n.data_s);
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@DATE_GOOD"))
                    {
                        s_ni.s = displayHelper.date_good_s(data_n.data_s, 0);
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@DATETIME"))
                    {
                        s_ni.s = displayHelper.date_time_edit_s(data_n.data_s, 2);
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@DATETIME_GOOD"))
                    {
                        s_ni.s = displayHelper.date_time_good_s(data_n.data_s);
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@DIGIT11"))
                    {
                        s_ni.s = displayHelper.digit11_s(data_n.data_s);
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@EDIT_ERROR"))
                    {
                        // @EDIT_ERROR writes the edited value straight into s_ni.
                        host.edit_b(s_ni, data_n.data_s);
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@FULL_SIZE"))
                    {
                        s_ni.s = displayHelper.full_size_s(data_n.data_s);
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@JAN"))
                    {
                        s_ni.s = displayHelper.jan_s(data_n.data_s);
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@LENGTH0"))
                    {
                        s_ni.s = displayHelper.to_string_s(data_n.length0);
                        type_c_ni.c = '+';
                    }
                    else if (displayHelper.equal_b(x_s, "@LENGTH1"))
                    {
                        s_ni.s = displayHelper.to_string_s(data_n.length1);
                        type_c_ni.c = '+';
                    }
                    else if (displayHelper.equal_b(x_s, "@LENGTH2"))
                    {
                        s_ni.s = displayHelper.to_string_s(data_n.length2);
                        type_c_ni.c = '+';
                    }
                    else if (displayHelper.equal_b(x_s, "@LOWER"))
                    {
                        // @LOWER and @UPPER convert the sliced value; the other item suffixes
                        // start from the item's whole value.
                        s_ni.s = displayHelper.to_lower_s(s_ni.s);
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@MARK1"))
                    {
                        s_ni.s = displayHelper.to_string_s(data_n.mark1_c);
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@MARK2"))
                    {
                        s_ni.s = displayHelper.to_string_s(data_n.mark2_c);
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@MARK3"))
                    {
                        s_ni.s = data_n.mark3_s;
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@MARK4"))
                    {
                        s_ni.s = data_n.mark4_s;
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@NEXT"))
                    {
                        s_ni.s = displayHelper.next_s(data_n.data_s);
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@OLD"))
                    {
                        // @OLD is the value saved by data_save_v, typed like the item.
                        s_ni.s = data_n.data_save_s;
                        type_c_ni.c = 1 > displayHelper.length(data_n.type1_s) ? ' ' : displayHelper.get_c(data_n.type1_s, 0);
                    }
                    else if (displayHelper.equal_b(x_s, "@SELECT"))
                    {
                        s_ni.s = data_n.select_s;
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@SPACE"))
                    {
                        s_ni.s = "";
                        // @SPACE turns control characters into blanks and keeps the type.
                        for (displayIndex = 0; displayIndex < displayHelper.length(data_n.data_s); displayIndex++)
                            s_ni.s += ' ' > displayHelper.get_c(data_n.data_s, displayIndex) ? ' ' : displayHelper.get_c(data_n.data_s, displayIndex);
                    }
                    else if (displayHelper.equal_b(x_s, "@TRIM"))
                    {
                        s_ni.s = displayHelper.trim_s(data_n.data_s);
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@TITLE"))
                    {
                        s_ni.s = data_n.title_s;
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@TYPE1"))
                    {
                        s_ni.s = data_n.type1_s;
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@TYPE2"))
                    {
                        s_ni.s = displayHelper.to_string_s(data_n.type2_c);
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@UPPER"))
                    {
                        s_ni.s = displayHelper.to_upper_s(s_ni.s);
                        type_c_ni.c = ' ';
                    }
                    else if (displayHelper.equal_b(x_s, "@WHERE"))
                    {
                        s_ni.s = data_n.where_s;
                        type_c_ni.c = ' ';
                    }
                    else return set_data_err2_b(x_s);
                }
            }
        }
        // Stage 8 values were placed in s_ni before the loop and reach here untouched.
        return true;
    }
}
