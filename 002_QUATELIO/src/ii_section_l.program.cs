// 命令の処理(PROGRAM & PROGRAM2 対応)
public partial class ii_section_l
{
    // 外部クラスI/F
    private ii_z_l          z_n;                // 汎用処理
    private ii_z_mt_l        z_mt_n;              // 個別処理

    // 構造体
    ii_zz_l                 cmd_s_n = new ii_zz_l();
    private ii_data_l       w_data_n;                            // 処理中データ名
    ii_zz_l                 w_s_n = new ii_zz_l();
    private ii_read_l       read_n;

    /// <summary>
    /// These four constants are not read by any of the methods here.
    /// </summary>
    private readonly int NOT_SKIP_IF     = -1;
    private readonly int NOT_SKIP_NORMAL = 0;
    private readonly int SKIP_NORMAL     = 1;
    private readonly int SKIP_IF         = 2;

    // 作業用変数
    bool            sw_counter_b = true;
    /// <summary>
    /// In program(), this switch lets modes '1' and '3' treat a missing row as success instead of
    /// the "DATA COUNT[0]" error. It also lets mode '3' insert a new row when none exists.
    /// </summary>
    bool            sw_e_program_b;         // PROGRAM2 用 0件許可
    /// <summary>
    /// When set, program() skips the rule that more than one matching row is an error. It also adds
    /// " AND Z_CANCEL=' '" to the first SELECT and to the mode-'3' UPDATE.
    /// </summary>
    bool            sw_p_program_b;         // PROGRAM2 用 2件以上許可
    /// <summary>
    /// When set, program() returns 0 early in two cases: in mode '2' when a row already exists with
    /// an empty first column, and in modes '1' and '3' when there is no row or the first column is
    /// not empty.
    /// </summary>
    bool            sw_n_program_b;         // PROGRAM2 用 文字項目[ ]許可
    int             counter = 1;
    int             counter_len_0 = 1;
    int             counter_len_m = 1;
    int             counter_len_p = 1;
    int             counter_len_old_0 = 1;
    int             counter_len_old_m = 1;
    int             counter_len_old_p = 1;
    /// <summary>
    /// Decides whether the data_sx/data_a pairs are added to the INSERT column and value lists and
    /// to the UPDATE SET and change-test clauses.
    /// </summary>
    bool            sw_data_b = false;
    /// <summary>
    /// Character position inside edit_s. prog_edit1_b and prog_edit2_b reset it to 0.
    /// edit_equal_left_b and edit_word_b move it forward past whatever they consume.
    /// </summary>
    int             edit = 0;
    string          edit_s;
    int             prog_cmd = 0;
    readonly string[] RESERV_SX = { "_PART",    "_JOB_PERMISSION", "_SQL_PERMISSION",
                        "_WMI",     "_CLICK",       "_CODE",        "_CODE39",      "_DATE",
                        "_DATE_GOOD", "_DIGIT11",   "_EDIT",        "_DATETIME",    "_DATETIME_GOOD",
                        "_EDIT_ERROR", "_ENVIRONMENT", "_SPACE",    "_ESC",
                        "_RETURN_SQL", "_FULL_SIZE", "_JAN", "_NEXT", "_REAL_TEST", "_TRACE", "_JOB", "_HEAD", "_TITLE", "_PASSWORD", "_SQL_LIMIT", "_PAGE_SW", "_LOGIN_PASSWORD", "_LOGIN_ID", "_UPPER", "_LOWER", "_X", "_SET", "_DATA", "_TRIM", "_HAVING", "_ARG", "_FIND_CHAR", "_FIND_CHAR_NOT", "_FIND_CHAR_LAST", "_FIND_CHAR_LAST_NOT", "_FIND_STRING", "_FIND_STRING_NOT", "_FIND_STRING_LAST", "_FIND_STRING_LAST_NOT" };
    readonly string[] RESERV2_SX = { "_SETUP",   "_DB_SOFT",     "_INSTANCE",    "_SYSTEM",      "_SYSTEM_NAME", "_SERVER_NAME", "_PASSWORD_LINK", "_PASSWORD_REAL", "_PASSWORD_TEST", "_PASSWORD64_CHECK", "_REGISTRY", "_REGISTRY_WRITE", "_LANG_SYSTEM", "_PERSON" };
    readonly char[] FILE_CX  = { ':', '/', '\\'};

    char            edit_c = (char)0;
    /// <summary>
    /// program() uses opt1_s as the table name in every statement. It uses only the first character
    /// of opt4_s to pick the mode: '0' read, '1' delete, '2' add, '3' add or update.
    /// </summary>
    string          opt1_s = "";
    string          opt2_s = "";
    string          opt3_s = "";
    string          opt4_s = "";
    string          opt5_s = "";
    string          opt6_s = "";
    /// <summary>
    /// key_sx and data_sx hold column names that pair by index with the values in key_a and data_a.
    /// They start as one empty element, which program() treats as the check-only case.
    /// </summary>
    string[]        key_sx = new string[1];
    string[]        data_sx = new string[1];
    string          cmd2_s;
    string          usr_s;
    /// <summary>
    /// split_data_sx fills these lists with SQL value text, one entry per name it resolves.
    /// </summary>
    System.Collections.ArrayList key_a = new System.Collections.ArrayList();
    System.Collections.ArrayList data_a = new System.Collections.ArrayList();
    string          w_kind_s;
    ii_zz_l         prog_edit_s_n = new ii_zz_l();
    ii_zz_l         prog_edit_org_s_n = new ii_zz_l();
    /// <summary>
    /// Set by split_data_sx: true only when every name in the list was found.
    /// </summary>
    bool            split_data_b = false;


    //
    //  生成
    //
    public ii_section_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
    {
        // This gives data_sx[0] an element before the arrays are replaced, so the data_sx[0] read
        // in program() has something to read.
        key_sx[0] = "";
        data_sx[0] = "";
        z_n = z_ni;
        z_mt_n = z_mt_ni;
        read_n = new ii_read_l(z_n);
    }

    //  左一致[文字列と、スペースと続けて...]
    public bool edit_equal_left_b(string s1_si, string s2_si)
    {
        int         i;

        // Skips characters at or below space, starting from the current edit position.
        for (i = edit; z_n.length(s2_si) > i; ++i)
        {
            if (' ' < z_n.get_c(s2_si, i))
            {
                break;
            }
        }
        if (z_n.length(s2_si) <= i)
        {
            return false;
        }

        // The comparison ignores case and is a prefix test with no word-boundary check. For
        // example, with edit=0, s2=" ADD x" and s1="add": i=1, "ADD X" starts with "ADD", and edit
        // becomes 4. A remaining text of "ADDX" would also match.
        string      s1 = z_n.to_upper_s(z_n.substring_s(s2_si, i));

        if (!z_n.starts_with_b(s1, z_n.to_upper_s(s1_si)))
        {
            return false;
        }
        // edit moves only on a match. A failed test leaves the position unchanged, so the caller
        // can try another keyword.
        edit = i + z_n.length(s1_si);
        return true;
    }

    // S81310 SQL_INSERT文
    public string sql_insert_s(bool sw_program2_bi)
    {
        string      sep_s = "";
        int         j;
        string      sql_data_s = "(";

        if (sw_program2_bi)
        {
            sql_data_s = sql_data_s + z_mt_n.z_insert_name_s();
            sep_s = ",";
        }
        for (j = 0; j < z_n.count(key_sx); ++j)
        {
            // sep_s makes the first element come out with no leading comma, whether or not the
            // prefix column was written.
            sql_data_s = sql_data_s + sep_s + z_n.dot_string_s(key_sx[j]);
            sep_s = ",";
        }
        // S81130 key値 = data値 の重複を解消するため***
        if (sw_data_b)
        {
            for (j = 0; j < z_n.count(data_sx); ++j)
            {
                sql_data_s = sql_data_s + sep_s + z_n.dot_string_s(data_sx[j]);
                sep_s = ",";
            }
        }
        // The separator is reset so that the value list follows the same leading-comma rule as the
        // column list.
        sep_s = "";
        sql_data_s = sql_data_s + ")VALUES(";
        if (sw_program2_bi)
        {
            sql_data_s = sql_data_s + z_mt_n.z_insert_value_s();
            sep_s = ",";
        }
        for (j = 0; j < z_n.count(key_a); ++j)
        {
            sql_data_s = sql_data_s + sep_s + (string)z_n.get_n(key_a, j);
            sep_s = ",";
        }
        if (sw_data_b)
        {
            for (j = 0; j < z_n.count(data_a); ++j)
            {
                sql_data_s = sql_data_s + "," + (string)z_n.get_n(data_a, j);
            }
        }
        return sql_data_s + ")";
    }

    //
    //  PROGRAM & PROGRAM2 のメドル
    //  return= 0: 正常, !0: NG
    //
    public int program()
    {
        string      sql_zz_s;
        string      cond_add_s = "";
        // Slot 3 of the program_n counters is where this command records its row count.
        int         sql_i = 3;
        bool        sw_cancel_b = true;

        // sw_cancel_b is true for every command except PROGRAM2. It chooses soft delete through
        // the Z_CANCEL column rather than a real DELETE, and it adds the z_mt_n audit columns.
        if (z_n.equal_b(cmd2_s, "PROGRAM2"))
        {
            sw_cancel_b = false;
        }
        z_mt_n.program_n.sql_cnt_ix[sql_i] = 0;            // 件数クリア

        // For modes other than '0', or when the only data name is blank, the query fetches just
        // Z_CANCEL (or a blank literal for PROGRAM2). The row count and that first column are all
        // the later logic needs.
        if ('0' != z_n.get_c(opt4_s, 0) ||              // [opt4_s]!='0'
            z_n.equal_b(z_n.trim_s(data_sx[0]), "") &&  // {name}=''
                1 == z_n.count(data_sx))
        {
            // The " AND Z_CANCEL=' '" filter is added only when sw_cancel_b is true and either the
            // mode is '0' or sw_p_program_b is set. So PROGRAM in modes 1–3 also sees cancelled
            // rows and can tell them apart through the fetched Z_CANCEL value.
            sql_zz_s = "SELECT " +
                (sw_cancel_b ? "Z_CANCEL" : "' '") +
                " FROM " + opt1_s + z_mt_n.db_n.lock1_s +
                sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a) +
                (!('0' != z_n.get_c(opt4_s, 0) && !sw_p_program_b ||
                !sw_cancel_b) ? " AND Z_CANCEL=' '" : "") +
                z_mt_n.db_n.lock2_s;
        }
        else
        {
            // SELECT文作成
            sql_zz_s = "SELECT " + sql_data_s("", ",", data_sx) +
                " FROM " + opt1_s + z_mt_n.db_n.lock1_s +
                sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a) +
                (!('0' != z_n.get_c(opt4_s, 0) && !sw_p_program_b ||
                        !sw_cancel_b) ? " AND Z_CANCEL=' '" : "") +
                z_mt_n.db_n.lock2_s;
        }

        // SQL SELECT 実行
        if (0 != z_mt_n.sql_n.sql_usr(sql_zz_s, usr_s))
        {
            return 1;
        }

        // The count is stored before any branch, so even the check-only return at the next test
        // leaves it available.
        z_mt_n.program_n.sql_record_cnt_ix[sql_i] = z_n.db_record_cnt;     // レコード数
        if ('0' == z_n.get_c(opt4_s, 0))        // [opt4_s]= '0' : 項目取得
        {
            if (z_n.equal_b(z_n.trim_s(data_sx[0]), "") &&
                    1 == z_n.count(data_sx))        // {name}= '' : チェック用
            {
                return 0;
            }
            for (int i = 0; i < z_n.count(data_sx); ++i)        // name値をセット
            {
                // Each name is resolved in order through w_set_name_b, then gets the column at the
                // same position in sql_a, or "" when no row matched. Either step failing returns
                // 9.
                if (!w_set_name_b(z_n.trim_s(data_sx[i])))
                {
                    return 9;
                }
                if (0 !=
                    w_data_set_i(z_n.db_record_cnt == 0 ? "" : (string)z_n.get_n(z_mt_n.sql_n.sql_a, i)))
                {
                    return 9;
                }
            }
        }
        else
        {
            if (sw_n_program_b)         // PROGRAM2 用 文字項目[ ]許可
            {
                // This condition reads "no row, or the first fetched column is not empty". For
                // PROGRAM that column is Z_CANCEL, so the condition covers a missing row and a
                // cancelled row alike.
                if (z_n.db_record_cnt == 0 || !z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a, 0), ""))
                {
                    if (z_n.equal_b(z_n.get_c(opt4_s, 0), '1', '3'))    // [opt4_s]= '1': 項目存在=    削除, '3': 項目存在=だが一部のみ削除
                    {
                        return 0;       // PROGRAM2 用 0件許可[ALL DELETE]
                    }
                }
                else
                {
                    if ('2' == z_n.get_c(opt4_s, 0))    // [opt4_s]= '2': 項目無い    追加
                    {
                        return 0;       // PROGRAM2 用 0件許可[ALL INSERT]
                    }
                }
            }
            // Without sw_p_program_b, this is an error: more than one row, or in mode '2' (without
            // sw_e_program_b) a row whose first column is empty. The message reports the count,
            // e.g. "DATA COUNT[2]".
            if (!sw_p_program_b &&      // PROGRAM2 用 2件以上許可
                (1 < z_n.db_record_cnt ||
                 (0 < z_n.db_record_cnt &&  // [opt4_s]= '2': 項目無い    追加
                  '2' == z_n.get_c(opt4_s, 0) && !sw_e_program_b &&     // PROGRAM2 用 0件許可
                  z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a, 0), ""))))
            {
                z_n.err_s = "DATA COUNT[" + z_n.db_record_cnt + "]";
                return 1;
            }

            if ((z_n.db_record_cnt == 0 || !z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a, 0), "")) &&    // PROGRAM2 用 文字項目[ ]許可
                z_n.equal_b(z_n.get_c(opt4_s, 0), '1', '3'))    // [項目存在=    削除, '3': 項目存在=だが一部のみ削除
            {
                if (!sw_e_program_b)    // PROGRAM2 用 0件許可
                {
                    z_n.err_s = "DATA COUNT[0]";
                    return 1;
                }
                // With sw_e_program_b set, mode '1' ends here with 0. Mode '3' ends here only when
                // sw_p_program_b is also set; otherwise it falls through to the INSERT or UPDATE
                // choice below.
                if ('1' == z_n.get_c(opt4_s, 0) ||
                    '3' == z_n.get_c(opt4_s, 0) && sw_p_program_b && sw_e_program_b)
                {
                    return 0;        // データ無し[すること無い]
                }
            }

            if ('1' == z_n.get_c(opt4_s, 0))        // DELETE
            {
                // PROGRAM marks live matching rows through z_update_s("CANCEL",...). PROGRAM2
                // physically deletes them.
                if (sw_cancel_b)
                {
                    sql_zz_s = "UPDATE " + opt1_s + " SET " + z_mt_n.z_update_s("CANCEL","","") +
                    sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a) +
                    " AND Z_CANCEL=' '";
                }
                else
                {
                    sql_zz_s = "DELETE FROM " + opt1_s +
                    sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a);
                }
            }
            else
            {
                // INSERT is used only when no row matched, in mode '2', or in mode '3' with
                // sw_e_program_b.
                if (z_n.db_record_cnt == 0 &&       // [opt4_s]= '2': 項目無い    追加
                    ('2' == z_n.get_c(opt4_s, 0) ||
                     '3' == z_n.get_c(opt4_s, 0) && sw_e_program_b))   // PROGRAM2 用 0件許可
                {
                    sql_zz_s = "INSERT INTO " + opt1_s + sql_insert_s(sw_cancel_b);
                }
                else
                {
                    // UPDATE runs when there are data columns to set, or when the matched row has
                    // a non-empty first column. If neither INSERT nor UPDATE applies, sql_zz_s
                    // still holds the SELECT built above, and that SELECT is run again.
                    if (sw_data_b ||                    // {name},
                        0 < z_n.db_record_cnt &&
                        !z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a, 0), ""))     // PROGRAM2 用 文字項目[ ]許可
                    {
                        sql_zz_s = "UPDATE " + opt1_s + " SET ";
                        if (sw_cancel_b)
                        {
                            sql_zz_s = sql_zz_s + z_mt_n.z_update_s("ADD_CHANGE_PROGRAM","","");
                            cond_add_s = ",";
                        }
                        // When data columns are present, the WHERE also requires "AND(col1<>v1 OR
                        // col2<>v2 ...)", plus "OR Z_CANCEL<>' '" for PROGRAM. Only rows that
                        // differ or are cancelled get updated. The Z_CANCEL=' ' filter here
                        // applies only in mode '3' with sw_p_program_b under PROGRAM.
                        sql_zz_s = sql_zz_s + (sw_data_b ? sql_data_s(cond_add_s, ",", data_sx, "=", data_a) : "") +
                         sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a) +
                         (!('3' != z_n.get_c(opt4_s, 0) || !sw_p_program_b ||     // PROGRAM2 用 2件以上許可
                    !sw_cancel_b) ? " AND Z_CANCEL=' '" : "") +
                         (sw_data_b ? sql_data_s(" AND(", " OR ", data_sx, "<>", data_a) +
                         (sw_cancel_b ? " OR Z_CANCEL<>' '" : "") + ")" : "");
                    }
                }
            }
            // The return code of sql_usr becomes the result of program(), so 0 means the change
            // statement succeeded.
            return z_mt_n.sql_n.sql_usr(sql_zz_s, usr_s);
        }

        return 0;

    }                       // end of program()

    // {...} を編集[b_bi= true: 小文字化]
    private bool prog_edit1_b(bool b_bi)
    {
        bool        rv;

        // Both the cursor and the output buffer are reset. If prog_word_b fails, edit_s therefore
        // ends up "".
        edit = 0;
        prog_edit_s_n.s = "";
        rv = z_n.prog_word_b(prog_edit_org_s_n, "}");
        if (rv)
        {
            // Lowercasing is applied to the raw text before z_mt_n.edit_b expands it, not to the
            // expanded result.
            rv = z_mt_n.edit_b(prog_edit_s_n, b_bi ? z_n.to_lower_s(prog_edit_org_s_n.s) : prog_edit_org_s_n.s);
        }
        edit_s = prog_edit_s_n.s;
        return rv;
    }

    // '{' 確認後 {...} を編集
    private bool prog_edit2_b()
    {
        bool        rv;

        edit = 0;
        prog_edit_s_n.s = "";
        // Unlike prog_edit1_b, this requires an opening '{' first, and it never lowercases. The
        // error message quotes the current command from cmd_s_n.
        rv = z_n.prog_left_b("{");
        if (!rv)
        {
            z_n.err_s = "'{' is not found [" + cmd_s_n.s + "]";
        }
        else
        {
            rv = z_n.prog_word_b(prog_edit_org_s_n, "}");
            if (rv)
            {
                rv = z_mt_n.edit_b(prog_edit_s_n, prog_edit_org_s_n.s);
            }
        }
        edit_s = prog_edit_s_n.s;
        return rv;
    }

    // 左一致[
    public bool edit_left_b(string s_si)
    {
        return edit_equal_left_b(s_si, edit_s);
    }

    // 語句を切り出し(文字列対象)
    private bool edit_word_b(ii_zz_l s_ni, string s_si)
    {
        ii_zz_l     i_n = new ii_zz_l();
        ii_zz_l     zz_n = new ii_zz_l();

        // The scan starts at the shared edit cursor. A '}' is appended to edit_s so the word scan
        // always has a terminator, even when the text lacks one.
        i_n.i = edit;
        bool        rv = z_n.word_b(s_ni, i_n, zz_n,
            edit_s + "}", s_si, 1);
        // The end position is written back so the next call resumes after this word. The delimiter
        // found is kept in edit_c.
        edit = i_n.i;
        edit_c = zz_n.c;
        return rv;
    }

    private bool set_data_b(ii_zz_l s_ni, ii_zz_l c_ni, string s_si)
    {
        bool        rv;

        rv = z_mt_n.program_n.set_data_b(s_ni, c_ni, s_si);
        return rv;
    }

    //
    //  name名のrecordを指定
    //      w_data_nに、ポイント、w_kind_sに {WORK,SESSION...} がセットされる
    //
    private bool w_set_name_b(string s_si)
    {
        // スペース対応
        if (!z_n.equal_b(s_si, "")) // スペース対応
        {
            if (z_n.equal_b(s_si, "_COUNTER"))
            {
                sw_counter_b = true;
                // "_COUNTER" always maps to the first entry of z_n.common_a, treated as WORK.
                w_data_n = (ii_data_l)z_n.get_n(z_n.common_a, 0);
                w_kind_s = "WORK";

                return true;
            }
            if (z_mt_n.program_n.find_name_b(s_si))
            {
                w_data_n = z_mt_n.program_n.find_name_data_n;
                w_kind_s = z_mt_n.program_n.find_name_kind_s;
                return true;
            }

            // Only the first letter is case-folded. The type letters after it are compared as
            // written, so "WE" gets type "E" but "We" gets "!".
            if ('W' == z_n.to_upper_c(z_n.get_c(s_si, 0)))  //'W' WORK 作成
            {
                z_n.add_v(z_mt_n.program_n.work_a, new ii_data_l(s_si, z_n));
                w_data_n = (ii_data_l)z_n.get_n(z_mt_n.program_n.work_a, z_n.count(z_mt_n.program_n.work_a) - 1);
                if (z_n.length(s_si) > 1 &&
                    '0' <= z_n.get_c(s_si, 1) && '9' >= z_n.get_c(s_si, 1))     // W9 の場合
                {
                    int i;
                    // This reads the run of digits after the W. For "W12X", i stops at 3,
                    // Substring(1,2) is "12", length2 becomes 12, and type1_s becomes "-".
                    for (i = 2;
                        z_n.length(s_si) > i &&
                             '0' <= z_n.get_c(s_si, i) && '9' >= z_n.get_c(s_si, i);
                        ++i) ;

                    w_data_n.length2 = z_n.to_int(s_si.Substring(1, i - 1));
                    w_data_n.type1_s = "-";
                }
                else if (z_n.equal_b(z_n.get_c(s_si, 1), 'E', 'F'))
                {
                    w_data_n.type1_s = "" + z_n.get_c(s_si, 1);
                }
                else if (!('C' == z_n.get_c(s_si, 1)))
                {
                    w_data_n.type1_s = "!";
                }

                w_kind_s = "WORK";

                return true;
            }
            else
            {
                if (2 > z_n.length(s_si))
                {
                    // NG  --->
                }
                else if (z_n.starts_with_b(s_si, "#"))       // '#': TIME JOB共通項目
                {
                    // In a TIME JOB ('T'), '#' names are rejected unless z_n.sw_cgi is nonzero.
                    // The name is passed on without its '#'.
                    if ('T' == z_mt_n.program_c)    // TIME JOB
                    {
                        if (0 == z_n.sw_cgi)
                        {
                            z_n.err_s = "TIME JOB Data name \"" + s_si + "\" is not right(#...)";

                            return false;
                        }
                    }
                    w_data_n = z_mt_n.common_set_data_n(s_si.Substring(1), "");
                    w_kind_s = "COMMON";

                    return true;
                }
                else if (z_n.starts_with_b(s_si, "%"))  // '%': SW
                {
                    // get_name_add_b looks up the name in the switch list z_n.sw_a, keeping the
                    // name without its '%', and the result is read from get_name_data_n.
                    z_mt_n.get_name_add_b(z_n.sw_a, s_si.Substring(1));
                    w_data_n = z_mt_n.get_name_data_n;
                    w_kind_s = "SW";

                    return true;
                }
                else if (z_n.starts_with_b(s_si, "!"))  // '!': KEEP
                {
                    if ('T' == z_mt_n.program_c)    // TIME JOB
                    {
                        z_n.err_s = "TIME JOB Data name [" + s_si + "] is not right";
                        return false;
                    }
                    if (z_n.starts_with_b(z_mt_n.program_n.now_kind_s, "STOP"))
                    {
                        z_n.err_s = "STOP_... Data name [" + s_si + "] is not right";

                        return false;
                    }
                    // Every '!' name shares the second entry of z_n.common_a. Its name_s is
                    // overwritten with the latest name resolved.
                    w_data_n = (ii_data_l)z_n.get_n(z_n.common_a, 1);
                    w_data_n.name_s = s_si;
                    w_kind_s = "KEEP";

                    return true;
                }
                else if (z_n.starts_with_b(s_si, "@")) {    // '@': Data name SET
                    z_n.err_s = "Data name SET [" + s_si + "] is not right";

                    return false;
                }

            }
        }
        z_n.err_s = "Data name \"" + s_si + "\" is not found";

            return false;
    }

    //  --> main()
    public int section(int prog_i)
    {
        // The current record is the now_a entry at index now_cnt, and "?" is passed as the first
        // argument of the three-argument overload.
        return section("?", (ii_data_l)z_n.get_n(z_mt_n.program_n.now_a, z_mt_n.program_n.now_cnt), prog_i);
    }                       // end of int section(int record_i)

    //
    //  コンマ区切り[文字列],,[文字列]
    //
    private string[] split_data_sx(System.Collections.ArrayList data_ai, string s_si)
    {
        // Newlines are removed before splitting on commas. The pieces are returned untrimmed, so
        // "A, B" gives {"A"," B"}, while the lookups use the trimmed names.
        string[] sx = z_n.split_sx(z_n.replace_s(s_si,z_n.new_line_s(),""),',');    // S81130 改行削除のため追加***

        z_n.clear_v(data_ai);
        for (int i = 0; i < z_n.count(sx); ++i)
        {
            // On the first unknown name, data_ai keeps the values added so far, split_data_b is
            // false, and err_s names the missing item.
            if (!z_mt_n.program_n.find_name_b(z_n.trim_s(sx[i])))
            {
                z_n.err_s = "NAME [" + z_n.trim_s(sx[i]) + "] is not found";
                split_data_b = false;
                return sx;
            }
            z_n.add_v(data_ai, z_mt_n.sql_data_s(z_mt_n.program_n.find_name_data_n, ""));
        }
        split_data_b = true;
        return sx;
    }

    //
    //  コンマ区切り[文字列],,[文字列]
    //
    private string sql_data_s(string sep1_si, string sep2_si,
                              string[] name_sxi, string pat_si,
                              System.Collections.ArrayList data_ai)
    {
        int         i;
        string      s1 = "";

        for (i = 0; i < z_n.count(name_sxi); ++i)
        {
            // sep1 goes before the first pair and sep2 between the rest. For example, (" WHERE ","
            // AND ",{K1,K2},"=",{v1,v2}) gives " WHERE K1=v1 AND K2=v2", with names as rendered by
            // dot_string_s. An empty name array gives "". data_ai is indexed in parallel with the
            // names.
            s1 = s1 + (i == 0 ? sep1_si : sep2_si) + z_n.dot_string_s(name_sxi[i]) + pat_si + z_n.get_n(data_ai, i);
        }

        return s1;
    }

    //
    //  コンマ区切り[文字列],,[文字列]
    //
    private string sql_data_s(string sep1_si, string sep2_si, string[] name_sxi)
    {
        int         i;
        string      s1 = "";

        for (i = 0; i < z_n.count(name_sxi); ++i)
        {
            // This is the same joining without values. program() uses it for the SELECT column
            // list, e.g. ("",",",{A,B}) gives "A,B".
            s1 = s1 + (i == 0 ? sep1_si : sep2_si) + z_n.dot_string_s(name_sxi[i]);
        }

        return s1;
    }
}
