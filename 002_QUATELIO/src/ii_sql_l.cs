/// <summary>
/// Turns SQL text into calls on one of several database-specific executors, and on top of that
/// builds table, index, object and grant statements and per-table dictionary entries. Every
/// statement goes through the nine-argument sql. It works out a login id and password from the side
/// (REAL/TEST), the role (DBO, INP, OUT, LOGIN or a literal login) and the permission, lets z_mt_n
/// rewrite the text, binds the executor from z_n.db_c on first use and returns the executor's code.
/// define_table_b parses a dotted table name into the define_table_* fields that the catalog, DDL
/// and grant methods read afterwards, so it must run for the intended table first. get_table,
/// get_index, get_dictionary and get_permission replace the shared lists table_a and index_a, which
/// create_table, set_table and set_dictionary2 then walk by fixed row widths. Errors come back as
/// nonzero return codes, with the text in z_n.err_s.
/// </summary>
public class ii_sql_l
{
    /// <summary>
    /// One executor field per database kind. Only the one for z_n.db_c is constructed, by its
    /// preparer method, when the first statement is prepared; the others stay unset.
    /// </summary>
    private ii_sql2m_l sql2m_n;
    private ii_sql2p_l sql2p_n;
    private ii_sql2o_l sql2o_n;
    private ii_sql2i_l sql2i_n;
    private ii_sql2l_l sql2l_n;
    private ii_sql2x_l sql2x_n;
    private ii_sql2h_l sql2h_n;
    private ii_sql2d_l sql2d_n;
    /// <summary>
    /// Helper objects handed in by the constructor. Settings such as db_c, real_test_s, system_s
    /// and the language are read through them, and errors are reported by writing z_n.err_s and
    /// z_n.db_error_s.
    /// </summary>
    private ii_z_l z_n;
    private ii_z_mt_l z_mt_n;
    /// <summary>
    /// Delegates bound by the preparer methods to the chosen executor's sql and close_v. The
    /// nine-argument sql calls sql_g and sql_close_v calls close_g, so both are null until a
    /// preparer has run. sw_sql below stays 0 until then.
    /// </summary>
    private sql sql_g = null;
    private close_v close_g = null;
    // --- SQLステートメント終了確認用 ---
    private int sw_sql = 0;
    // --- 辞書ファイルで固定領域 ---
    public readonly int ZZZZZZ_DATA_NAME = 0;
    /// <summary>
    /// Offsets of each value inside one 23-value dictionary row of table_a, the layout returned by
    /// get_dictionary and by get_table with sw_ii 2. The row starting at i holds DATA_NAME at i+0
    /// and DICTIONARY_LENGTH2 at i+22. Offsets 0 to 6 also fit the 7-value rows that get_table
    /// returns with sw_ii 1.
    /// </summary>
    public readonly int ZZZZZZ_DEFAULT_TYPE = 1;
    public readonly int ZZZZZZ_DEFAULT_LENGTH1 = 2;
    public readonly int ZZZZZZ_DEFAULT_LENGTH2 = 3;
    public readonly int ZZZZZZ_DEFAULT = 4;
    public readonly int ZZZZZZ_NULL = 5;
    public readonly int ZZZZZZ_NO = 6;
    public readonly int ZZZZZZ_TYPE1 = 7;
    public readonly int ZZZZZZ_TYPE2 = 8;
    public readonly int ZZZZZZ_LENGTH1 = 9;
    public readonly int ZZZZZZ_LENGTH2 = 10;
    public readonly int ZZZZZZ_TITLE = 11;
    public readonly int ZZZZZZ_MESSAGE = 12;
    public readonly int ZZZZZZ_CHECK = 13;
    public readonly int ZZZZZZ_CHECK61 = 14;
    public readonly int ZZZZZZ_CHECK62 = 15;
    public readonly int ZZZZZZ_CHECK63 = 16;
    public readonly int ZZZZZZ_CHECK64 = 17;
    public readonly int ZZZZZZ_CHECK65 = 18;
    public readonly int ZZZZZZ_CHECK66 = 19;
    public readonly int ZZZZZZ_DICTIONARY_TYPE = 20;
    public readonly int ZZZZZZ_DICTIONARY_LENGTH1 = 21;
    public readonly int ZZZZZZ_DICTIONARY_LENGTH2 = 22;
    // --- テーブル名の分解 ---
    private string define_table_top_s = "";
    /// <summary>
    /// Parsed pieces of the table name last passed to define_table_b: the prefix with and without
    /// its trailing dot, the catalog-view prefix, an MSSQL database for USE, REAL/TEST, MAST/WORK,
    /// the bare name, a user letter, a four-character permission and the name after the second-last
    /// dot. Each call overwrites them, so later catalog, DDL, drop and grant calls act on whatever
    /// name was parsed last.
    /// </summary>
    private string define_table_top2_s = "";
    private string define_table_top_sys_s = "";
    private string define_table_use_s = "";
    /// <summary>
    /// Starts as REAL, so the Oracle/HirDB routing test in get_index and get_table sees REAL until
    /// define_table_b first runs.
    /// </summary>
    private string define_table_real_test_s = "REAL";
    private string define_table_mast_work_s = "";
    private string define_table_name_s = "";
    private string define_table_user_s = "";
    private string define_table_permission_s = "";
    private string define_table_name_user_s = "";
    // ---
    private string usr_s = "";
    /// <summary>
    /// user_s collects the comma-separated grantee list built by add_user_v, which grant_sql_v
    /// consumes. grant_revoke_s and grant_s hold the verb and privilege text for the next
    /// grant_sql_v call.
    /// </summary>
    private string user_s = "";
    private string grant_revoke_s = "";
    private string grant_s = "";
    /// <summary>
    /// Keep the error of the latest failed grant_sql_v. grant_sql_v clears z_n's copies so that
    /// later grants start clean, and grant_permission and grant_all copy these back at the end.
    /// </summary>
    private string err_s = "";
    private string db_error_s = "";
    /// <summary>
    /// Kind normalized by kind_s, set by create_object, drop_object and the grant methods and read
    /// by grant_sql_v.
    /// </summary>
    private string object_kind_s = "";
    /// <summary>
    /// Both are set on every nine-argument sql call. real_s is the side only for DBO, INP and OUT
    /// logins and empty otherwise, and that choice decides where the password comes from.
    /// </summary>
    private string login_id_s = "";
    private string real_s = "";
    /// <summary>
    /// Types that define_s and get_create_s write with a length in parentheses. DECIMAL alone also
    /// gets a scale.
    /// </summary>
    private string[] char_decimal_sx = new string[]{"CHAR","DECIMAL","VARCHAR","VARCHAR2","NCHAR","NVARCHAR","NVARCHAR2","MCHAR","MVARCHAR"};
    // --- Zでスタートするフィールド ---
    private readonly string[] Z_NAME_SX = new string[]{"Z_CANCEL","Z_CANCEL_PERSON","Z_CHANGE","Z_CHANGE_PERSON","Z_ADD","Z_ADD_PERSON","Z_LAST_COMPUTER","Z_LAST_JOB"};
    /// <summary>
    /// Parallel to Z_NAME_SX. set_table resets every entry to "0", sets "1" for each Z_ column the
    /// table has, and then publishes the flags as numeric entries.
    /// </summary>
    public string[] z_value_sx = new string[]{"0","0","0","0","0","0","0","0"};
    // --- dictionaryindex ---
    public System.Collections.ArrayList table_a = new System.Collections.ArrayList();
    /// <summary>
    /// index_a holds flat triples (index number, column position, column name), ordered by index
    /// and then position, filled by get_index. table_a holds the current column or permission rows
    /// and is replaced whole by the get_ methods. sql_a is the result list for the overloads that
    /// take no list argument.
    /// </summary>
    public System.Collections.ArrayList index_a = new System.Collections.ArrayList();
    // --- SELECT出力 ---
    public System.Collections.ArrayList sql_a = new System.Collections.ArrayList();
    // ---CHAR_decimal
    public System.Collections.ArrayList types_a = new System.Collections.ArrayList();
    /// <summary>
    /// Only stores the helpers. No executor is created until the first sql call.
    /// </summary>
    public ii_sql_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
    {
        z_n = z_ni;
        z_mt_n = z_mt_ni;
    }
    /// <summary>
    /// Always runs on the REAL side as the DBO login with permission ZZZZ, whatever the current
    /// side is. Results go to sql_a.
    /// </summary>
    public int sql_dbo_zzzz(string sql_si)
    {
        int i = 0;
        i = this.sql(sql_a, "SQL", "REAL", "DBO", "ZZZZ", sql_si, "", "", "");
        return i;
    }
    /// <summary>
    /// Same as above but into a caller-supplied list. get_index and get_table use it on Oracle and
    /// HirDB when a TEST side is involved.
    /// </summary>
    public int sql_dbo_zzzz(System.Collections.ArrayList a_ai, string sql_si)
    {
        int i = 0;
        i = this.sql(a_ai, "SQL", "REAL", "DBO", "ZZZZ", sql_si, "", "", "");
        return i;
    }
    /// <summary>
    /// Connects as DBO/ZZZZ on whichever side z_n.test_s names. select_etc reads the ETC table of
    /// that side through it.
    /// </summary>
    public int sql_dbo_zzzz_real_test(string sql_si)
    {
        int i = 0;
        i = this.sql(sql_a, "SQL", z_n.test_s, "DBO", "ZZZZ", sql_si, "", "", "");
        return i;
    }
    /// <summary>
    /// Runs as the given role (DBO, INP, OUT, LOGIN or a literal login) on the current
    /// z_n.real_test_s side with the default permission, into sql_a.
    /// </summary>
    public int sql_usr(string sql_si, string usr_si)
    {
        int i = sql_usr(sql_a, sql_si, usr_si);
        return i;
    }
    public int sql_usr(System.Collections.ArrayList a_ai, string sql_si, string usr_si)
    {
        int i = 0;
        i = this.sql(a_ai, "SQL", z_n.real_test_s, usr_si, "", sql_si, "", "", "");
        return i;
    }
    /// <summary>
    /// The argument order here is list, user, SQL. The four-argument overload below takes list,
    /// SQL, side, user instead.
    /// </summary>
    public int sql(System.Collections.ArrayList a_ai, string usr_si, string sql_si)
    {
        int i = 0;
        i = this.sql(a_ai, "SQL", z_n.real_test_s, usr_si, "", sql_si, "", "", "");
        return i;
    }
    /// <summary>
    /// For program selects. An empty test_si means the current side, and the permission comes from
    /// the program instead of the default.
    /// </summary>
    public int sql_sel(System.Collections.ArrayList a_ai, string usr_si, string test_si, string sql_si)
    {
        int i = 0;
        i = this.sql(a_ai, "SQL", z_n.equal_b(test_si, "") ? z_n.real_test_s : test_si, usr_si, z_mt_n.program_n.sql_permission_s, sql_si, "", "", "");
        return i;
    }
    public int sql(System.Collections.ArrayList a_ai, string sql_si, string real_test_si, string usr_si)
    {
        int i = 0;
        i = this.sql(a_ai, "SQL", real_test_si, usr_si, "", sql_si, "", "", "");
        return i;
    }
    // ---SQL実行関数ポインタ---
    public int sql(System.Collections.ArrayList a_ai, string option_si, string real_si, string usr_si, string permission_si, string sql_si, string file_si, string add_si, string encode_si)
    {
        // There are three login modes. DBO, INP and OUT build an id from side, role initial and
        // permission (an empty permission falls back to z_mt_n.sql_permission_s()) and set real_s.
        // LOGIN uses the program's login id, or the database admin id when that is empty. Any
        // other usr_si is itself the login id. The last two modes leave real_s empty.
        if (z_n.equal_b(usr_si, "DBO", "INP", "OUT"))
        {
            login_id_s = get_login_id_s(real_si, usr_si, z_n.equal_b(permission_si, "") ? z_mt_n.sql_permission_s() : permission_si);
            real_s = real_si;
        }
        else
        {
            login_id_s = z_n.equal_b(usr_si, "LOGIN") ? !z_n.equal_b(z_mt_n.program_n.login_id_s, "") ? z_mt_n.program_n.login_id_s : z_mt_n.db_n.admin_s : usr_si;
            real_s = "";
        }
        z_mt_n.trace_v(0, "#sql(" + login_id_s + "):" + sql_si);
        string option_s = z_n.to_upper_s(option_si);
        // An empty statement is rejected with 9 only when the option starts with SQL. Other
        // options reach the executor even with empty text.
        if (z_n.equal_b(sql_si, "") && z_n.starts_with_b(option_s, "SQL"))
        {
            z_n.err_s = "SQL IS NULL";
            return 9;
        }
        // --- パスワード処理 or SQL記述チェック ---
        ii_zz_l password_l = new ii_zz_l();
        password_l.s = sql_si;
        z_mt_n.set_password_v(password_l);
        sql_si = password_l.s;
        // --- RDBMS準備(左記以外はODBC) ---
        try
        {
            // Preparation happens once. For any db_c except a space, sw_sql is set to 1 before the
            // preparer runs. With db_c ' ' the ODBC executor is bound but sw_sql stays 0, so the
            // not-ready check below returns 5 every time.
            if (0 == sw_sql)
            {
                if (!(' ' == z_n.db_c)) sw_sql = 1;
                if ('M' == z_n.db_c) sql_mssql(); else if ('O' == z_n.db_c) sql_oracle(); else if ('I' == z_n.db_c) sql_ibmdb2(); else if ('P' == z_n.db_c) sql_postgresql(); else if ('L' == z_n.db_c) sql_mysql(); else if ('H' == z_n.db_c) sql_hirdb(); else if ('D' == z_n.db_c) sql_firebird(); else sql_odbc();
            }
        }
        catch (System.Exception e)
        {
            // Any exception while constructing the executor is reported together with the db_c
            // letter and returns 5.
            z_n.err_s = "RDBMS(" + z_n.db_c + ")" + z_n.message_s(e);
            return 5;
        }
        // --- 準備できていない ---
        if (0 == sw_sql)
        {
            z_n.err_s = "SQL Error(RDBMS NOT READY)";
            return 5;
        }
        int rc = 0;
        try
        {
            // With real_s empty (LOGIN or a literal login), the program's login password is
            // passed. Otherwise pwddb_s derives the password from the REAL or TEST secret, tagged
            // _PASSWORD_REAL or _PASSWORD_TEST. An exception from the executor becomes code 5 with
            // its message in z_n.err_s; otherwise the executor's own code is returned.
            rc = sql_g(a_ai, option_si, login_id_s,
                z_n.equal_b(real_s, "") ? z_mt_n.program_n.login_password_s :
                ii_password_l.pwddb_s(z_n.equal_b(real_s, "REAL") ? z_n.password_real_s : z_n.password_test_s, "_PASSWORD_" + real_s, z_n, "OUT"),
                sql_si, file_si, add_si, encode_si);
        }
        catch (System.Exception e)
        {
            z_n.err_s = "SQL Error(" + z_n.message_s(e) + ")";
            rc = 5;
        }
        return rc;
    }
    // --- MSSQL準備 ---
    private void sql_mssql()
    {
        // Each preparer constructs its executor with the shared helpers and binds sql_g and
        // close_g to it. The mapping is M MSSQL, O Oracle, I IBM-DB2, P PostgreSQL, L MySQL, H
        // HirDB, D Firebird, and anything else ODBC.
        sql2m_n = new ii_sql2m_l(z_n, z_mt_n);
        sql_g = new sql(sql2m_n.sql);
        close_g = new close_v(sql2m_n.close_v);
    }
    // --- Oracle準備 ---
    private void sql_oracle()
    {
        sql2o_n = new ii_sql2o_l(z_n, z_mt_n);
        sql_g = new sql(sql2o_n.sql);
        close_g = new close_v(sql2o_n.close_v);
    }
    // --- IBM-DB2準備 ---
    private void sql_ibmdb2()
    {
        sql2i_n = new ii_sql2i_l(z_n, z_mt_n);
        sql_g = new sql(sql2i_n.sql);
        close_g = new close_v(sql2i_n.close_v);
    }
    // --- postgresql準備 ---
    private void sql_postgresql()
    {
        sql2p_n = new ii_sql2p_l(z_n, z_mt_n);
        sql_g = new sql(sql2p_n.sql);
        close_g = new close_v(sql2p_n.close_v);
    }
    // --- mysql準備 ---
    private void sql_mysql()
    {
        sql2l_n = new ii_sql2l_l(z_n, z_mt_n);
        sql_g = new sql(sql2l_n.sql);
        close_g = new close_v(sql2l_n.close_v);
    }
    // --- ODBC準備 ---
    private void sql_odbc()
    {
        sql2x_n = new ii_sql2x_l(z_n, z_mt_n);
        sql_g = new sql(sql2x_n.sql);
        close_g = new close_v(sql2x_n.close_v);
    }
    // --- Hirdb準備 ---
    private void sql_hirdb()
    {
        sql2h_n = new ii_sql2h_l(z_n, z_mt_n);
        sql_g = new sql(sql2h_n.sql);
        close_g = new close_v(sql2h_n.close_v);
    }
    // --- Firebird準備 ---
    private void sql_firebird()
    {
        sql2d_n = new ii_sql2d_l(z_n, z_mt_n);
        sql_g = new sql(sql2d_n.sql);
        close_g = new close_v(sql2d_n.close_v);
    }
    // --- 現在の日付取得 ---
    public string sql_date_s()
    {
        // Takes the first eight characters of sql_time_s, so a failed time query yields eight
        // question marks.
        return z_n.substring_s(sql_time_s(), 0, 8);
    }
    // --- 現在の日時取得 ---
    public string sql_time_s()
    {
        // --- 通常関数 ---
        if (0 == sw_sql) return z_n.date_time_s(z_n.date_time_now_s(), 0);
        // Before any executor exists, z_n's local date and time is used. Otherwise the database
        // clock is read through the role in z_n.inp_out_s, with '*' in the dual-table text
        // replaced by system_s plus the first letter of real_test_s. The first result is used if
        // it has at least eight characters; any failure returns sixteen '?' characters.
        if (0 == sql_usr("SELECT " + z_mt_n.db_n.now17_s + " " + z_n.replace_s(z_mt_n.db_n.from_dual_s, "*", z_n.system_s + z_n.substring_s(z_n.real_test_s, 0, 1)), z_n.inp_out_s))
            if (0 < z_n.count(sql_a) && 8 <= z_n.length((string)z_n.get_n(sql_a, 0))) return (string)z_n.get_n(sql_a, 0);
        return "????????????????";
    }
    // --- テーブル作成(dictionaryindex無時に注意) ---
    public int create_table(string table_si, string key_si, string data_si, string public_si, string usr_si, string cmd2_si)
    {
        // Builds one CREATE TABLE from comma lists of key and data column specs, then adds index 0
        // as UNIQUE over the key names collected in keys_l. It returns 9 when define_table_b
        // rejects the name, and otherwise the first nonzero code of the steps. The table name must
        // already be parsed for the 'F' DSO/DSI step and for create_index.
        int i = 0;
        ii_zz_l keys_l = new ii_zz_l();
        // --- 作成 ---
        ii_zz_l sql_l = new ii_zz_l();
        ii_zz_l comma_l = new ii_zz_l();
        // --- テーブル名分解 ---
        if (!define_table_b(table_si, usr_si)) return 9;
        // --- スタート ---
        sql_l.s = "CREATE TABLE " + table_si + "(";
        // CREATE_TABLE2 leaves out the z_mt_n.z_create_s() columns, so the first user column needs
        // no leading comma. In the normal case those columns come first and a comma precedes the
        // next one.
        if (z_n.equal_b(cmd2_si, "CREATE_TABLE2"))
        {
            comma_l.s = "";
        }
        else
        {
            sql_l.s += z_mt_n.z_create_s();
            comma_l.s = ",";
        }
        // --- キー・データ作成 ---
        if (!z_n.equal_b(key_si, ""))
            if (!(0 == (i = create_table(sql_l, keys_l, z_n.split_sx(key_si, ','), "K", usr_si, comma_l)))) return i;
        // Keys go first (the call just above, with marker K, so their names also land in keys_l),
        // then the data columns. Both calls share sql_l and comma_l, so the separator carries over
        // from one call to the other.
        if (!z_n.equal_b(data_si, ""))
            if (!(0 == (i = create_table(sql_l, keys_l, z_n.split_sx(data_si, ','), "", usr_si, comma_l)))) return i;
        // --- END ---
        sql_l.s = sql_l.s + ") " + z_mt_n.db_n.rd_data_s;
        if (!(0 == (i = sql_usr(sql_l.s, usr_si)))) return i;
        // With db_c 'F' the table also gets its DSO and DSI before any index is created.
        if ('F' == z_n.db_c)
            if (!(0 == (i = f_table_dso_dsi(table_si, usr_si)))) return i;
        // --- キー設定 ---
        if (!z_n.equal_b(keys_l.s, "")) return create_index(table_si, "0", keys_l.s, "UNIQUE", usr_si);
        return i;
    }
    /// <summary>
    /// Issues two follow-up statements named from the bare table name plus DSO or DSI, allocated in
    /// the schema part of the name (define_table_top2_s). It stops at the first failure.
    /// </summary>
    private int f_table_dso_dsi(string table_si, string usr_si)
    {
        string sql_s;
        int i = 0;
        sql_s = "CREATE DSO " + define_table_name_s + "DSO FROM " + table_si + " TYPE SEQUENTIAL(PAGESIZE(16),ORDER(1))";
        if (!(0 == (i = sql_usr(sql_s, usr_si)))) return i;
        sql_s = "CREATE DSI " + define_table_name_s + "DSI DSO " + define_table_name_s + "DSO ALLOCATE DATA ON " + define_table_top2_s + " SIZE 400K,FORMAT";
        if (!(0 == (i = sql_usr(sql_s, usr_si)))) return i;
        return 0;
    }
    /// <summary>
    /// Walks a flat spec array where each column takes a variable number of entries: name and type,
    /// then a length for character types, or a length and a scale for DECIMAL. Example:
    /// {CODE,C,10,AMT,D,9,2,QTY,I} advances 3, 4 and 2 entries and gives CODE CHAR(10), AMT
    /// DECIMAL(9,2) and QTY INT. Each column is appended to sql_s_ni after sep_s_ni, and with k_si
    /// non-empty its name is also added to keys_s_ni.
    /// </summary>
    private int create_table(ii_zz_l sql_s_ni, ii_zz_l keys_s_ni, string[] s_sxi, string k_si, string usr_si, ii_zz_l sep_s_ni)
    {
        int ii = 0;
        int i_c = 0;
        int i_ii = 0;
        string type_s = "";
        for (ii = 0; ii < z_n.count(s_sxi); ii += i_c)
        {
            System.Collections.ArrayList a_ial = new System.Collections.ArrayList();
            string length_s = "";
            string default_s = "";
            //--- キー群 ---
            if (!z_n.equal_b(k_si, "")) keys_s_ni.s = keys_s_ni.s + (z_n.equal_b(keys_s_ni.s, "") ? "" : ",") + z_n.dot_string_s(s_sxi[ii]);
            // The type is the next entry, expanded by get_type_long_s. A name in the last position
            // gets an empty type and then fails the count check below.
            type_s = ii + 1 < z_n.count(s_sxi) ? get_type_long_s(z_n.trim_s(s_sxi[ii + 1])) : "";
            // Entry counts: DECIMAL takes 4, the character types 3, and everything else 2 (name
            // and type).
            if (z_n.equal_b(type_s, "DECIMAL")) i_c = 4; else if (z_n.equal_b(type_s, "CHAR", "VARCHAR", "VARCHAR2", "NCHAR", "NVARCHAR", "NVARCHAR2", "MCHAR", "MVARCHAR"))
            {
                i_c = 3;
            }
            else
            {
                i_c = 2;
                // ---辞書名指定の場合
                if (z_n.equal_b(type_s, "*"))
                {
                    string sql_s;
                    // A '*' type takes its type, length and scale from the dictionary row of that
                    // name in the system language. Exactly three values must come back, otherwise
                    // the method returns 5. The column is appended at once with '*' default and
                    // null markers, skipping the checks below.
                    sql_s = "SELECT ZZZZZZ_DEFAULT_TYPE,ZZZZZZ_DEFAULT_LENGTH1,ZZZZZZ_DEFAULT_LENGTH2 FROM " + m_real_dbo_zzzzzz_s() + "_I_DICTIONARY_TABLE WHERE ZZZZZZ_DATA_NAME=" + z_mt_n.db_n.n_s + "'" + z_n.trim_s(s_sxi[ii]) + "' AND ZZZZZZ_LANG='" + z_n.lang_system_s + "' AND Z_CANCEL=' '";
                    i_ii = this.sql(a_ial, "SQL", "REAL", usr_si, "", sql_s, "", "", "");
                    if (i_ii != 0 || 3 != z_n.count(a_ial))
                    {
                        z_n.err_s = "Dictionary \"" + s_sxi[ii] + "\" is not found";
                        return 5;
                    }
                    type_s = (string)z_n.get_n(a_ial, 0);
                    length_s = (string)z_n.get_n(a_ial, 1);
                    default_s = (string)z_n.get_n(a_ial, 2);
                    sql_s_ni.s = sql_s_ni.s + sep_s_ni.s + define_s(z_n.dot_string_s(s_sxi[ii]), type_s, length_s, default_s, "*", "*");
                    sep_s_ni.s = ",";
                    continue;
                }
                // ---数値指定はNCHAR
                z_n.to_int(type_s, '0', 0, 0);
                // A type entry that to_int accepts as a number means NCHAR with that number as the
                // length, so {NAME,20} becomes an NCHAR column of length 20.
                if (z_n.return_b)
                {
                    type_s = "NCHAR";
                    length_s = ii + 1 < z_n.count(s_sxi) ? z_n.trim_s(s_sxi[ii + 1]) : "0";
                }
            }
            // --- エラー・チェック ---
            if (ii + i_c > z_n.count(s_sxi))
            {
                // Not enough entries remain for the type's count; for example {AMT,D,9} needs
                // four.
                z_n.err_s = "table(" + define_table_name_s + ") define count miss";
                return 5;
            }
            // An empty or blank column name is rejected.
            if (z_n.equal_b(z_n.trim_s(s_sxi[ii]), ""))
            {
                z_n.err_s = "define_s(" + define_table_name_s + ")[" + ii + "]data name is null";
                return 5;
            }
            // --- 桁数 ---
            if (2 < i_c)
            {
                // The length entry must pass to_int with the '0' option (the message reports "not
                // digit or zero"). The scale below uses the '+' option instead.
                z_n.to_int(z_n.trim_s(s_sxi[ii + 2]), '0', 0, 0);
                if (!z_n.return_b)
                {
                    z_n.err_s = "define_s(" + define_table_name_s + ")[" + ii + "]not digit or zero(" + z_n.trim_s(s_sxi[ii + 2]) + ")";
                    return 5;
                }
                length_s = z_n.trim_s(s_sxi[ii + 2]);
            }
            // --- 小数点桁数 ---
            if (3 < i_c)
            {
                z_n.to_int(z_n.trim_s(s_sxi[ii + 3]), '+', 0, 0);
                if (!z_n.return_b)
                {
                    z_n.err_s = "define_s(" + define_table_name_s + ")[" + ii + "]not digit(" + z_n.trim_s(s_sxi[ii + 3]) + ")";
                    return 5;
                }
                // Here default_s holds the scale; it goes into define_s's length2 position, while
                // the real default passed is '*'.
                default_s = z_n.trim_s(s_sxi[ii + 3]);
            }
            // --- データ作成 ---
            sql_s_ni.s = sql_s_ni.s + sep_s_ni.s + define_s(z_n.dot_string_s(s_sxi[ii]), type_s, length_s, default_s, "*", "*");
            sep_s_ni.s = ",";
        }
        return 0;
    }
    /// <summary>
    /// Recreates a table from table_a and index_a. table_a must hold 7-value rows (the layout of
    /// get_table with sw_ii 1), and index_a triples from get_index. Each column definition comes
    /// from define_s using the stored type, lengths, default and null flag; then one index is
    /// created per index number.
    /// </summary>
    public int create_table(string table_si, string public_si, string usr_si)
    {
        // --- テーブル作成 ---
        int i = 0;
        string sql_s;
        string length_s = "";
        string unique_s = "";
        string key_s = "";
        // --- テーブル名分解 ---
        if (!define_table_b(table_si, usr_si)) return 9;
        // --- 変数 ---
        string sep_s = "";
        sql_s = "CREATE TABLE " + table_si + "(";
        z_n.clear_v(types_a);
        // Stepping by 7 relies on table_a holding the 7-value layout.
        for (i = 0; i < z_n.count(table_a); i += 7)
        {
            // --- キー ---
            if (!z_n.equal_b((string)z_n.get_n(table_a, i + ZZZZZZ_NO), "")) key_s = key_s + (z_n.equal_b(key_s, "") ? "" : ",") + (string)z_n.get_n(table_a, i);
            //---
            sql_s = sql_s + sep_s + define_s((string)z_n.get_n(table_a, i + ZZZZZZ_DATA_NAME), (string)z_n.get_n(table_a, i + ZZZZZZ_DEFAULT_TYPE), (string)z_n.get_n(table_a, i + ZZZZZZ_DEFAULT_LENGTH1), (string)z_n.get_n(table_a, i + ZZZZZZ_DEFAULT_LENGTH2), (string)z_n.get_n(table_a, i + ZZZZZZ_DEFAULT), (string)z_n.get_n(table_a, i + ZZZZZZ_NULL));
            sep_s = ",";
        }
        sql_s += ")";
        if (!(0 == (i = sql_usr(sql_s, usr_si)))) return i;
        if ('F' == z_n.db_c)
            if (!(0 == (i = f_table_dso_dsi(table_si, usr_si)))) return i;
        // --- キー設定 ---
        key_s = "";
        // index_a triples are grouped by their first value. When the index number changes or the
        // list ends, the gathered columns are sent to create_index. The first row of a group
        // decides UNIQUE, from a position of "0". Example: (0,1,A),(0,2,B),(1,0,C),(1,1,D) gives
        // index 0 on A,B and UNIQUE index 1 on C,D; any failed index returns 5.
        for (i = 0; ; )
        {
            if (z_n.count(index_a) <= i || !z_n.equal_b(length_s, (string)z_n.get_n(index_a, i)))
            {
                if (!z_n.equal_b(key_s, ""))
                    if (!(0 == create_index(table_si, length_s, key_s, unique_s, usr_si))) return 5;
                if (!(i < z_n.count(index_a))) break;
                length_s = (string)z_n.get_n(index_a, i);
                unique_s = z_n.equal_b((string)z_n.get_n(index_a, i + 1), "0") ? "UNIQUE" : "";
                key_s = (string)z_n.get_n(index_a, i + 2);
            }
            else key_s = key_s + "," + (string)z_n.get_n(index_a, i + 2);
            i += 3;
        }
        return 0;
    }
    // ---インデックス・テーブル検索---
    private int get_index(string usr_si)
    {
        // Loads index_a for the table parsed by define_table_b. Outside db_c 'F' it reads the
        // INDEX_VIEW under the system prefix, whose name carries a MAST/WORK letter and the
        // permission; the view is lower-cased for MySQL and wrapped by link_set_s for linked MSSQL
        // names. With 'F' it reads the RDBII_SYSTEM catalog and takes the index number from the
        // last character of the index name.
        string sql_s;
        if (!('F' == z_n.db_c))
        {
            sql_s = link_set_s("SELECT ZZZZZZ_IX,ZZZZZZ_NO,ZZZZZZ_DATA_NAME FROM", ('L' == z_n.db_c ? z_n.to_lower_s(define_table_top_sys_s) : define_table_top_sys_s) + "ZZZZZZ_" + z_n.substring_s(define_table_mast_work_s, 0, 1) + "_" + define_table_permission_s + "_INDEX_VIEW", "XX", "WHERE ZZZZZZ_NAME='" + define_table_name_s + "'") + (!z_n.equal_b(define_table_user_s, "") ? " AND ZZZZZZ_USER='" + define_table_user_s + "'" : "") + " ORDER BY ZZZZZZ_IX,ZZZZZZ_NO";
        }
        else
        {
            sql_s = "SELECT SUBSTRING(REVERSE(TRIM(I.INDEX_DSO_NAME)) FROM 1 FOR 1),U.ORDINAL_POSITION,C.COLUMN_NAME" + f_column_view_s() + f_index_view_s() + " WHERE T.TABLE_NAME='" + define_table_name_s + "'" + f_where_db_schema_s() + " AND U.ORDINAL_POSITION IS NOT NULL ORDER BY 1,2";
        }
        // On Oracle and HirDB, if either the current side or the table's side is not REAL, the
        // query runs as DBO/ZZZZ on REAL; otherwise it runs as usr_si on REAL.
        if (z_n.equal_b(z_n.db_c, 'O', 'H') && (!z_n.equal_b(z_n.real_test_s, "REAL") || !z_n.equal_b(define_table_real_test_s, "REAL")))
            return sql_dbo_zzzz(index_a, sql_s);
        else
            return this.sql(index_a, "SQL", "REAL", usr_si, "", sql_s, "", "", "");
    }
    /// <summary>
    /// Wraps a query in OPENQUERY on MSSQL when the table has four dotted parts (server, database,
    /// schema, table), doubling single quotes and reapplying the alias outside. Example: 'SELECT A
    /// FROM', L.D.S.T, XX and WHERE N='Q' give SELECT * FROM OPENQUERY(L,'SELECT A FROM D.S.T XX
    /// WHERE N=''Q''') AS XX. Otherwise the four pieces are joined with spaces.
    /// </summary>
    public string link_set_s(string select_si, string table_si, string alias_si, string where_si)
    {
        string[] a;
        a = z_n.split_sx(table_si, '.');
        if ('M' == z_n.db_c && 4 == z_n.count(a))
            return "SELECT * FROM OPENQUERY(" + a[0] + ",'" + z_n.replace_s(select_si + " " + a[1] + (z_n.equal_b(a[1], "") ? "" : ".") + a[2] + (z_n.equal_b(a[2], "") ? "" : ".") + a[3] + " " + alias_si + " " + where_si, "'", "''") + "') " + (z_n.equal_b(alias_si, "") ? "" : "AS ") + alias_si;
        else
            return select_si + " " + table_si + " " + alias_si + " " + where_si;
    }
    // --- テーブル一覧 ---
    public int get_table(string table_si, int sw_ii, string usr_si)
    {
        // Parses the name, loads columns into table_a at detail level sw_ii (0, 1 or 2) and, for a
        // nonzero sw_ii, also loads index_a. With sw_ii 0, index_a is left as it was.
        int i = 0;
        define_table_b(table_si, usr_si);
        if (!(0 == (i = get_table(sw_ii, usr_si)))) return i;
        if (!(0 == sw_ii)) i = get_index(usr_si);
        return i;
    }
    // --- START 1 (CONTROL=1_TABLE): プログラムのキー = テーブルの主キー ---
    public int table_1(string key_si, string table_si)
    {
        // Succeeds only when key_si names exactly the columns of index 0, in any order and
        // compared upper-cased. Example: key b,a against index 0 on A,B passes; A fails on the
        // count; A,C fails because B is not listed. On failure err_s shows both lists.
        int i;
        int n = 0;
        bool b = true;
        string key_s = "";
        string[] a = z_n.split_sx(z_n.to_upper_s(key_si), ',');
        if (!define_table_b(table_si, z_n.inp_out_s)) return 9;
        if (!(0 == (i = get_index(z_n.inp_out_s)))) return i;
        for (i = 0; z_n.count(index_a) > i; i += 3)
        {
            if (!z_n.equal_b(z_n.trim_s((string)z_n.get_n(index_a, i)), "0")) continue;
            key_s = key_s + (z_n.equal_b(key_s, "") ? "" : ",") + z_n.trim_s((string)z_n.get_n(index_a, i + 2));
            if (-1 == z_n.index(a, z_n.to_upper_s(z_n.trim_s((string)z_n.get_n(index_a, i + 2))))) b = false;
            n++;
        }
        if (!b || 0 == n || z_n.count(a) != n)
        {
            z_n.err_s = "1_TABLE(" + table_si + ") KEY{" + key_si + "}!={" + key_s + "}";
            return 5;
        }
        return 0;
    }
    // --- dictionary検索 ---
    private int get_dictionary(string data_name_si, string usr_si)
    {
        // Reads the dictionary row for data_name_si in the 23-value layout. NULL is fixed to '0'
        // and NO to ' '. The DEFAULT slot is derived from the type: (0) for numbers, the database
        // now expression for dates, and a quoted space otherwise. TITLE and MESSAGE come from the
        // T1 join in z_n.lang_s when that differs from the system language.
        int i;
        System.Collections.ArrayList a_ial;
        a_ial = new System.Collections.ArrayList();
        string sql_s = "";
        sql_s = "SELECT T.ZZZZZZ_DATA_NAME,T.ZZZZZZ_DEFAULT_TYPE,T.ZZZZZZ_DEFAULT_LENGTH1,T.ZZZZZZ_DEFAULT_LENGTH2,CASE WHEN T.ZZZZZZ_DEFAULT_TYPE IN('INT','DECIMAL','FLOAT') THEN '(0)' WHEN T.ZZZZZZ_DEFAULT_TYPE IN('DATETIME','TIMESTAMP') THEN '" + z_mt_n.db_n.now0_s + "' WHEN T.ZZZZZZ_DEFAULT_TYPE IN('DATE') THEN '" + z_mt_n.db_n.now_date_s + "' ELSE ''' ''' END,'0',' ',T.ZZZZZZ_TYPE1,T.ZZZZZZ_TYPE2,T.ZZZZZZ_LENGTH1,T.ZZZZZZ_LENGTH2,T" + (z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "" : "1") + ".ZZZZZZ_TITLE,T" + (z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "" : "1") + ".ZZZZZZ_MESSAGE,T.ZZZZZZ_CHECK,T.ZZZZZZ_CHECK61,T.ZZZZZZ_CHECK62,T.ZZZZZZ_CHECK63,T.ZZZZZZ_CHECK64,T.ZZZZZZ_CHECK65,T.ZZZZZZ_CHECK66,T.ZZZZZZ_DEFAULT_TYPE,T.ZZZZZZ_DEFAULT_LENGTH1,T.ZZZZZZ_DEFAULT_LENGTH2 FROM  " + m_real_dbo_zzzzzz_s() + "_I_DICTIONARY_TABLE T" + (z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "" : " LEFT JOIN " + m_real_dbo_zzzzzz_s() + "_I_DICTIONARY_TABLE T1 ON T1.ZZZZZZ_LANG='" + z_n.lang_s + "' AND T1.ZZZZZZ_DATA_NAME=T.ZZZZZZ_DATA_NAME AND T1.Z_CANCEL=' '") + " WHERE T.ZZZZZZ_LANG='" + z_n.lang_system_s + "' AND T.ZZZZZZ_DATA_NAME=" + z_mt_n.db_n.n_s + "'" + data_name_si + "' AND T.Z_CANCEL=' '";
        i = this.sql(a_ial, "SQL", "REAL", usr_si, "", sql_s, "", "", "");
        if (!(0 == i)) return i;
        // Not-found is decided by z_n.db_record_cnt, not by the list size. In that case the method
        // returns 1 with the not-found code and table_a keeps its old rows.
        if (0 == z_n.db_record_cnt)
        {
            z_n.db_error_s = z_mt_n.db_n.not_found_s;
            z_n.err_s = "Dictionary \"" + data_name_si + "\" is not found";
            return 1;
        }
        table_a = a_ial;
        return 0;
    }
    // --- テーブル検索 ---
    private int get_table(int sw_ii, string usr_si)
    {
        // Detail by sw_ii: 0 gives name and type (2 values per column); 1 adds the lengths,
        // default, null flag and the index-0 position (7 values); 2 adds the 16 dictionary values
        // (23 values). On PostgreSQL the dictionary is always joined, and above level 0 a column
        // length of 0 falls back to the dictionary lengths. Rows come in column sequence order.
        int i;
        System.Collections.ArrayList a_ial;
        a_ial = new System.Collections.ArrayList();
        string sql_s = "";
        bool linked_b = false;
        string[] a;
        string linked_s = define_table_top_sys_s;
        a = z_n.split_sx(linked_s, '.');
        // A four-part MSSQL system prefix means a linked server. The catalog prefix is cut to
        // database.schema., and the finished query is wrapped in OPENQUERY with its quotes
        // doubled.
        if ('M' == z_n.db_c && 4 == z_n.count(a))
        {
            linked_b = true;
            linked_s = a[1] + (z_n.equal_b(a[1], "") ? "" : ".") + a[2] + ".";
        }
        if (!('F' == z_n.db_c))
        {
            sql_s = "SELECT C.ZZZZZZ_DATA_NAME,C.ZZZZZZ_DEFAULT_TYPE" + (0 == sw_ii ? "" : ('P' != z_n.db_c ? ",C.ZZZZZZ_DEFAULT_LENGTH1,C.ZZZZZZ_DEFAULT_LENGTH2" : ",CASE WHEN C.ZZZZZZ_DEFAULT_LENGTH1>0 THEN C.ZZZZZZ_DEFAULT_LENGTH1 ELSE COALESCE(T.ZZZZZZ_DEFAULT_LENGTH1,0) END,CASE WHEN C.ZZZZZZ_DEFAULT_LENGTH1>0 THEN C.ZZZZZZ_DEFAULT_LENGTH2 ELSE COALESCE(T.ZZZZZZ_DEFAULT_LENGTH2,0) END") + ",C.ZZZZZZ_DEFAULT,C.ZZZZZZ_NULL,I.ZZZZZZ_NO") + (2 == sw_ii ? ",T.ZZZZZZ_TYPE1,T.ZZZZZZ_TYPE2,T.ZZZZZZ_LENGTH1,T.ZZZZZZ_LENGTH2,T" + (z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "" : "1") + ".ZZZZZZ_TITLE,T" + (z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "" : "1") + ".ZZZZZZ_MESSAGE,T.ZZZZZZ_CHECK,T.ZZZZZZ_CHECK61,T.ZZZZZZ_CHECK62,T.ZZZZZZ_CHECK63,T.ZZZZZZ_CHECK64,T.ZZZZZZ_CHECK65,T.ZZZZZZ_CHECK66,T.ZZZZZZ_DEFAULT_TYPE,T.ZZZZZZ_DEFAULT_LENGTH1,T.ZZZZZZ_DEFAULT_LENGTH2" : "") + " FROM " + ('L' == z_n.db_c ? z_n.to_lower_s(linked_s) : linked_s) + "ZZZZZZ_" + z_n.substring_s(define_table_mast_work_s, 0, 1) + "_" + define_table_permission_s + "_COLUMN_VIEW  C" + (0 != sw_ii ? " LEFT JOIN " + ('L' == z_n.db_c ? z_n.to_lower_s(linked_s) : linked_s) + "ZZZZZZ_" + z_n.substring_s(define_table_mast_work_s, 0, 1) + "_" + define_table_permission_s + "_INDEX_VIEW I ON C.ZZZZZZ_NAME=I.ZZZZZZ_NAME AND C.ZZZZZZ_USER=I.ZZZZZZ_USER AND I.ZZZZZZ_IX='0' AND C.ZZZZZZ_DATA_NAME=I.ZZZZZZ_DATA_NAME" : "") + (2 == sw_ii || 'P' == z_n.db_c ? " LEFT JOIN " + m_real_dbo_zzzzzz_s() + "_I_DICTIONARY_TABLE T ON T.ZZZZZZ_LANG='" + z_n.lang_system_s + "' AND T.ZZZZZZ_DATA_NAME=C.ZZZZZZ_DATA_NAME AND T.Z_CANCEL=' '" + (z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "" : " LEFT JOIN " + m_real_dbo_zzzzzz_s() + "_I_DICTIONARY_TABLE T1 ON T1.ZZZZZZ_LANG='" + z_n.lang_s + "' AND T1.ZZZZZZ_DATA_NAME=C.ZZZZZZ_DATA_NAME AND T1.Z_CANCEL=' '") : "") + " WHERE C.ZZZZZZ_NAME='" + define_table_name_s + "'" + (!z_n.equal_b(define_table_user_s, "") ? " AND C.ZZZZZZ_USER='" + define_table_user_s + "'" : "") + " ORDER BY C.ZZZZZZ_SEQ";
            if (linked_b) sql_s = "SELECT * FROM OPENQUERY(" + a[0] + ",'" + z_n.replace_s(sql_s, "'", "''") + "')";
        }
        else
        {
            // For db_c 'F' the RDBII_SYSTEM catalog is read instead. Two-letter type codes are
            // spelled out; lengths are fixed at 8 for dates, 17 for timestamps and 9 for INT and
            // FLOAT; nullable YES becomes '1'; and only rows for index 0, or rows with no index,
            // are kept.
            sql_s = "SELECT C.COLUMN_NAME,CASE C.DATA_TYPE WHEN 'CH' THEN 'CHAR' WHEN 'CV' THEN 'VARCHAR' WHEN 'DE' THEN 'DECIMAL' WHEN 'IN' THEN 'INT' WHEN 'FL' THEN 'FLOAT' WHEN 'DT' THEN 'DATE' WHEN 'TM' THEN 'TIMESTAMP' ELSE C.DATA_TYPE END" + (0 == sw_ii ? "" : ",CASE C.DATA_TYPE WHEN 'DE' THEN C.NUMERIC_PRECISION WHEN 'DT' THEN 8 WHEN 'TM' THEN 17 ELSE CASE WHEN C.DATA_TYPE IN('IN','FL') THEN 9 ELSE C.CHAR_MAX_LENGTH END END,CASE C.DATA_TYPE WHEN 'DE' THEN C.NUMERIC_SCALE ELSE 0 END,C.DEFAULT_VALUE,CASE C.NULLABLE WHEN 'YES' THEN '1' ELSE '0' END,U.ORDINAL_POSITION") + (2 == sw_ii ? ",T.ZZZZZZ_TYPE1,T.ZZZZZZ_TYPE2,T.ZZZZZZ_LENGTH1,T.ZZZZZZ_LENGTH2,T" + (z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "" : "1") + ".ZZZZZZ_TITLE,T" + (z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "" : "1") + ".ZZZZZZ_MESSAGE,T.ZZZZZZ_CHECK,T.ZZZZZZ_CHECK61,T.ZZZZZZ_CHECK62,T.ZZZZZZ_CHECK63,T.ZZZZZZ_CHECK64,T.ZZZZZZ_CHECK65,T.ZZZZZZ_CHECK66,T.ZZZZZZ_DEFAULT_TYPE,T.ZZZZZZ_DEFAULT_LENGTH1,T.ZZZZZZ_DEFAULT_LENGTH2" : "") + f_column_view_s() + (0 == sw_ii ? "" : f_index_view_s()) + (2 == sw_ii || 'P' == z_n.db_c ? " LEFT JOIN " + m_real_dbo_zzzzzz_s() + "_I_DICTIONARY_TABLE T ON T.ZZZZZZ_LANG='" + z_n.lang_system_s + "' AND T.ZZZZZZ_DATA_NAME=C.COLUMN_NAME AND T.Z_CANCEL=' '" + (z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "" : " LEFT JOIN " + m_real_dbo_zzzzzz_s() + "_I_DICTIONARY_TABLE T1 ON T1.ZZZZZZ_LANG='" + z_n.lang_s + "' AND T1.ZZZZZZ_DATA_NAME=C.COLUMN_NAME AND T1.Z_CANCEL=' '") : "") + " WHERE T.TABLE_NAME='" + define_table_name_s + "'" + f_where_db_schema_s() + (0 == sw_ii ? "" : " AND(SUBSTRING(REVERSE(TRIM(I.INDEX_DSO_NAME)) FROM 1 FOR 1)='0' OR I.INDEX_DSO_NAME IS NULL)") + " ORDER BY C.ORDINAL_POSITION";
        }
        if (z_n.equal_b(z_n.db_c, 'O', 'H') && (!z_n.equal_b(z_n.real_test_s, "REAL") || !z_n.equal_b(define_table_real_test_s, "REAL")))
        {
            if (!(0 == (i = sql_dbo_zzzz(a_ial, sql_s)))) return i;
        }
        else if (!(0 == (i = this.sql(a_ial, "SQL", "REAL", usr_si, "", sql_s, "", "", "")))) return i;
        // An empty result is reported as not found with code 1, and table_a is replaced only when
        // rows were found.
        if (0 == z_n.db_record_cnt)
        {
            z_n.db_error_s = z_mt_n.db_n.not_found_s;
            z_n.err_s = "Table \"" + define_table_name_s + "\" is not found";
            return 1;
        }
        table_a = a_ial;
        return 0;
    }
    /// <summary>
    /// FROM clause over the RDBII_SYSTEM catalog joining database, schema, column and table. The
    /// schema join carries the database and schema filters, so it depends on define_table_top2_s.
    /// </summary>
    public string f_column_view_s()
    {
        return " FROM RDBII_SYSTEM.RDBII_DATABASE D LEFT JOIN RDBII_SYSTEM.RDBII_SCHEMA S ON S.DB_CODE=D.DB_CODE" + f_where_db_schema_s() + " LEFT JOIN RDBII_SYSTEM.RDBII_COLUMN C ON C.DB_CODE=D.DB_CODE AND C.SCHEMA_CODE=S.SCHEMA_CODE LEFT JOIN RDBII_SYSTEM.RDBII_TABLE T ON T.DB_CODE=C.DB_CODE AND T.SCHEMA_CODE=C.SCHEMA_CODE AND T.TABLE_CODE=C.TABLE_CODE";
    }
    /// <summary>
    /// Adds the column-usage and index joins. Callers read U.ORDINAL_POSITION as the position
    /// within the index and the last character of I.INDEX_DSO_NAME as the index number.
    /// </summary>
    public string f_index_view_s()
    {
        return " LEFT JOIN RDBII_SYSTEM.RDBII_COLUMN_USAGE U ON U.DB_CODE=C.DB_CODE AND U.SCHEMA_CODE=C.SCHEMA_CODE AND U.TABLE_CODE=C.TABLE_CODE AND U.COLUMN_CODE=C.COLUMN_CODE LEFT JOIN RDBII_SYSTEM.RDBII_INDEX I ON I.DB_CODE=C.DB_CODE AND I.SCHEMA_CODE=C.SCHEMA_CODE AND I.TABLE_CODE=C.TABLE_CODE AND I.INDEX_DSO_CODE=U.OBJECT_CODE";
    }
    /// <summary>
    /// Filters on the database I_ plus system_s and on the schema equal to the parsed table prefix.
    /// </summary>
    public string f_where_db_schema_s()
    {
        return " AND D.DB_NAME='I_" + z_n.system_s + "' AND S.SCHEMA_NAME='" + define_table_top2_s + "'";
    }
    // ---パーミッション一覧---
    private int get_permission(string usr_si)
    {
        // Loads (permission, user) pairs for the parsed table name into table_a, ordered by
        // permission; grant_all walks them in steps of 2. Unlike get_table, an empty result still
        // returns 0.
        int i;
        System.Collections.ArrayList a_ial;
        a_ial = new System.Collections.ArrayList();
        string sql_s = "";
        sql_s = "SELECT ZZZZZZ_PERMISSION,ZZZZZZ_USER FROM " + m_real_dbo_zzzzzz_s() + "_I_PERMISSION_TABLE WHERE ZZZZZZ_NAME=" + z_mt_n.db_n.n_s + "'" + define_table_name_s + "' AND Z_CANCEL=' ' ORDER BY 1";
        i = this.sql(a_ial, "SQL", "REAL", usr_si, "", sql_s, "", "", "");
        if (!(0 == i)) return i;
        table_a = a_ial;
        return 0;
    }
    // ---テーブル情報追加
    private void set_table_add_v(System.Collections.ArrayList a_ai, string name_si, string data_si, string type1_si)
    {
        // Upsert by exact name. An existing entry gets the new data and type1 (an empty type1 is
        // stored as a single space); otherwise a new ii_data_l is appended. Rebuilding a table's
        // entries in the same list therefore overwrites them instead of adding duplicates.
        int ii = 0;
        ii = 0;
        for (; z_n.count(a_ai) > ii; ii++)
            if (z_n.equal_b(name_si, ((ii_data_l)z_n.get_n(a_ai, ii)).name_s))
            {
                ((ii_data_l)z_n.get_n(a_ai, ii)).data_s = data_si;
                ((ii_data_l)z_n.get_n(a_ai, ii)).type1_s = z_n.equal_b(type1_si, "") ? " " : type1_si;
                return;
            }
        z_n.add_v(a_ai, new ii_data_l(name_si, data_si, type1_si, z_n));
    }
    // ---テーブル辞書を作る← dictionaryindex が前提
    public int set_dictionary2(System.Collections.ArrayList a_ai, int i, string name_si, string usr_si)
    {
        // Turns the 23-value row at offset i of table_a into named entries in a_ai, each keyed as
        // name_si, a tag, '&' and the column name. TYPE1, LENGTH1 and LENGTH2 are normalized in
        // table_a itself first, so later readers of the row see the changed values. The tags in s
        // line up with offsets 0 to 22 in ZZZZZZ_ order.
        int ii;
        int u_c, l_ii, l2_ii;
        string[] s =
            {
            "NANE", "TABLE_TYPE", "TABLE_LENGTH1", "TABLE_LENGTH2", "DEFAULT", "NULL", "NO", "TYPE1", "TYPE2", "LENGTH1", "LENGTH2", "TITLE",
            "MESSAGE", "CHECK", "CHECK61", "CHECK62", "CHECK63", "CHECK64", "CHECK65", "CHECK66",
            "DICTIONARY_TYPE", "DICTIONARY_LENGTH1", "DICTIONARY_LENGTH2"
            };
        string check_l_s = "";
        string check1_s = "";
        string check2_s = "";
        string section_s = "";
        string and_s = "";
        string type_s = "";
        string def_s = "";
        // CHECK1, CHECK2 and SECTION keep their check text in the six CHECK6x fields, which are
        // concatenated into check_l_s.
        if (z_n.equal_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "CHECK1", "CHECK2", "SECTION"))
        {
            check_l_s = (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK61) + (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK62) + (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK63) + (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK64) + (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK65) + (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK66);
        }
        else
        {
            // Names starting with ?_MP_, the job permission and ? are shortened to ?_M plus the
            // rest from the tenth character, so the program table and CHECK61 are compared in the
            // same form.
            string table_s = z_n.starts_with_b(z_mt_n.program_n.table_s, "?_MP_" + z_mt_n.program_n.job_permission_s + "?") ? "?_M" + z_n.substring_s(z_mt_n.program_n.table_s, 9) : z_mt_n.program_n.table_s;
            string check61_s = z_n.starts_with_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK61), "?_MP_" + z_mt_n.program_n.job_permission_s + "?") ? "?_M" + z_n.substring_s((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK61), 9) : (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK61);
            // ---設定テーブルでない時
            if (!z_n.equal_b(check61_s, table_s, ""))
            {
                // Only when CHECK61 names another table, listbox SQL or section text is built
                // selecting from it with alias ?_X? and the conditions from check_and_s. LISTBOX1
                // selects one column and the other LISTBOX kinds two. LISTBOX22 orders by the
                // second column, and a kind ending in D sorts descending.
                section_s = "";
                // SECTION1 and SECTION2 produce an SQL_SET block that looks ?_DATA? up in CHECK62,
                // and SECTION2 also sets the CHECK63 value. Any LISTBOX2 kind then replaces
                // section_s with a SET from the list-box comment.
                and_s = z_mt_n.check_and_s((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK63), (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK64), (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK65), (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK66));
                // ---ﾘｽﾄﾎﾞｯｸｽ
                if (z_n.starts_with_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "LISTBOX")) check_l_s = "SELECT DISTINCT ?_X?." + (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK62) + (z_n.starts_with_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "LISTBOX1") ? "" : ",?_X?." + (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK63)) + " FROM " + check61_s + " ?_X?" + z_n.new_line_s() + " WHERE ?_X?.Z_CANCEL=' ' " + z_n.new_line_s() + and_s + " ORDER BY " + (z_n.starts_with_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "LISTBOX22") ? "2" : "1") + (z_n.ends_with_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "D") ? " DESC" : "");
                // ---設定ﾃﾞｰﾀｺｰﾄﾞ
                if (z_n.equal_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "SECTION1", "SECTION2")) section_s = "SQL_SET{" + (z_n.equal_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "SECTION1") ? "" : "?_SET??_X?." + (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK63)) + "}{SELECT DISTINCT " + (z_n.equal_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "SECTION1") ? "' '" : "?_X?." + (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK63)) + " FROM " + check61_s + " ?_X?" + z_n.new_line_s() + " WHERE ?_X?." + (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK62) + "='?_DATA?'" + z_n.new_line_s() + and_s + " AND ?_X?.Z_CANCEL=' '}ERROR{};";
                // ---固定値ﾘｽﾄﾎﾞｯｸｽ
                if (z_n.starts_with_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "LISTBOX2")) section_s = "SET{?_SET??_X?." + (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK63) + "=_LIST_BOX_COMMENT};";
            }
        }
        // --- ii_secitionはCHECK化するかもしれないので、ここへ ---
        if (z_n.equal_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "SECTION")) section_s = z_n.trim_s(check_l_s);
        /* --- 桁数指定(DECIMALの整数部も想定して大きい方の数値で制約) --- */
        l_ii = z_n.to_int((string)z_n.get_n(table_a, i + ZZZZZZ_LENGTH1), '+', 0, 0);
        // The display length is the smaller of LENGTH1 and DEFAULT_LENGTH1, where a LENGTH1 of 0
        // means take the default; for FLOAT only a 0 is filled in. Example: LENGTH1 20 with
        // default 10 gives 10, 0 gives 10, and 5 stays 5.
        l2_ii = z_n.to_int((string)z_n.get_n(table_a, i + ZZZZZZ_DEFAULT_LENGTH1), '+', 0, 0);
        if (z_n.equal_b((string)z_n.get_n(table_a, i + ZZZZZZ_DEFAULT_TYPE), "FLOAT"))
        {
            if (0 == l_ii) l_ii = l2_ii;
        }
        else if (l_ii > l2_ii || 0 == l_ii) l_ii = l2_ii;
        // --- 型指定(日付→E、数値→+(f/x)、CHAR→無) ---
        switch ((string)z_n.get_n(table_a, i + ZZZZZZ_DEFAULT_TYPE))
        {
            // Type codes written to TYPE1: dates become E; INT and BIGINT keep + or else become -,
            // with scale 0; DECIMAL does the same plus the scale clamp; FLOAT becomes F. Other
            // types turn a numeric or date TYPE1 (F, -, + or E) into 9 or T.
            case "DATETIME":
            case "DATE":
            case "TIMESTAMP":
                z_n.set_v(table_a, i + ZZZZZZ_TYPE1, "E");
                break;
            case "BIGINT":
            case "INT":
                if (!z_n.equal_b((string)z_n.get_n(table_a, i + ZZZZZZ_TYPE1), "+"))
                {
                    z_n.set_v(table_a, i + ZZZZZZ_TYPE1, "-");
                }
                z_n.set_v(table_a, i + ZZZZZZ_LENGTH2, "0");
                break;
            case "DECIMAL":
                if (!z_n.equal_b((string)z_n.get_n(table_a, i + ZZZZZZ_TYPE1), "+"))
                {
                    z_n.set_v(table_a, i + ZZZZZZ_TYPE1, "-");
                }
                //--- 小数桁数指定 ---
                l2_ii = z_n.to_int((string)z_n.get_n(table_a, i + ZZZZZZ_DEFAULT_LENGTH2), '+', 0, 0);
                u_c = z_n.to_int((string)z_n.get_n(table_a, i + ZZZZZZ_LENGTH2), '+', 0, 0);
                // Mirrors the length clamp: a LENGTH2 above DEFAULT_LENGTH2, or 0, becomes
                // DEFAULT_LENGTH2. For example, 4 with a default of 2 gives 2.
                if (u_c > l2_ii || 0 == u_c)
                {
                    u_c = l2_ii;
                    z_n.set_v(table_a, i + ZZZZZZ_LENGTH2, "" + u_c);
                }
                break;
            case "FLOAT":
                z_n.set_v(table_a, i + ZZZZZZ_TYPE1, "F");
                z_n.set_v(table_a, i + ZZZZZZ_LENGTH2, "0");
                break;
            default:
                switch ((string)z_n.get_n(table_a, i + ZZZZZZ_TYPE1))
                {
                    case "F":
                    case "-":
                    case "+": z_n.set_v(table_a, i + ZZZZZZ_TYPE1, "9"); break;
                    case "E": z_n.set_v(table_a, i + ZZZZZZ_TYPE1, "T"); break;
                }
                break;
        }
        // Written back after the switch, so every type ends with LENGTH1 equal to the clamped
        // l_ii.
        z_n.set_v(table_a, i + ZZZZZZ_LENGTH1, "" + l_ii);
        //---ｽﾍﾟｰｽ扱いのｺｰﾄﾞ
        for (ii = 0; 23 > ii; ii++)
        {
            // A single space counts as empty and is also cleared in table_a. Each of the 23 values
            // is stored under its tag, for example &TITLE&CODE when name_si is '&'.
            if (z_n.equal_b((string)z_n.get_n(table_a, i + ii), " ")) z_n.set_v(table_a, i + ii, "");
            set_table_add_v(a_ai, name_si + s[ii] + "&" + (string)z_n.get_n(table_a, i), (string)z_n.get_n(table_a, i + ii), "");
        }
        char c1, c2;
        // First letters of TYPE1 and DEFAULT_TYPE, or a space when the value is empty.
        c1 = z_n.length((string)z_n.get_n(table_a, i + ZZZZZZ_TYPE1)) == 0 ? ' ' : z_n.get_c((string)z_n.get_n(table_a, i + ZZZZZZ_TYPE1), 0);
        c2 = z_n.length((string)z_n.get_n(table_a, i + ZZZZZZ_DEFAULT_TYPE)) == 0 ? ' ' : z_n.get_c((string)z_n.get_n(table_a, i + ZZZZZZ_DEFAULT_TYPE), 0);
        //--- テーブル作成用 ---
        type_s = type_set_s(i);
        def_s = get_create_s(i, type_s);
        set_table_add_v(a_ai, name_si + "C&" + (string)z_n.get_n(table_a, i + ZZZZZZ_DATA_NAME), (string)z_n.get_n(table_a, i + ZZZZZZ_DATA_NAME) + "," + z_n.substring_s(def_s, 1), "");
        set_table_add_v(a_ai, name_si + "C2&" + (string)z_n.get_n(table_a, i + ZZZZZZ_DATA_NAME), z_n.substring_s(def_s, 1), "");
        set_table_add_v(a_ai, name_si + "C3&" + (string)z_n.get_n(table_a, i + ZZZZZZ_DATA_NAME), (string)z_n.get_n(table_a, i + ZZZZZZ_DEFAULT_TYPE) + (z_n.equal_b(c2, 'C', 'N', 'V', 'D') ? "(" + (string)z_n.get_n(table_a, i + ZZZZZZ_DEFAULT_LENGTH1) + ('D' == c2 ? "," + (string)z_n.get_n(table_a, i + ZZZZZZ_DEFAULT_LENGTH2) : "") + ")" : ""), "");
        // --- ﾁｪｯｸﾘｽﾄ・接続ﾃｰﾌﾞﾙ追加 ---
        if (z_n.equal_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "CHECK1")) check1_s = z_n.trim_s(check_l_s);
        // CHECK1 fills check1_s; CHECK2 and the LISTBOX1 and LISTBOX2 kinds fill check2_s. The
        // CHECK2 entry keeps it only for CHECK2 itself, while the listbox SQL still reaches the
        // DATA entries below.
        if (z_n.equal_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "CHECK2") || z_n.starts_with_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "LISTBOX1") || z_n.starts_with_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "LISTBOX2")) check2_s = z_n.trim_s(check_l_s);
        // The CHECK1, CHECK2 and SECTION entries are always written, empty when the kind does not
        // match, so values left by an earlier call are overwritten.
        set_table_add_v(a_ai, name_si + "CHECK1&" + (string)z_n.get_n(table_a, i + ZZZZZZ_DATA_NAME), check1_s, "");
        set_table_add_v(a_ai, name_si + "CHECK2&" + (string)z_n.get_n(table_a, i + ZZZZZZ_DATA_NAME), z_n.equal_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "CHECK2") ? check2_s : "", "");
        set_table_add_v(a_ai, name_si + "SECTION&" + (string)z_n.get_n(table_a, i + ZZZZZZ_DATA_NAME), z_n.equal_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "SECTION") ? section_s : "", "");
        //--- 定義特定依存性を避けるためと「桁数」「型」の数値が「空白」の場合にはここで処理 ---
        string define_s = (string)z_n.get_n(table_a, i + ZZZZZZ_LENGTH1) + "," + (string)z_n.get_n(table_a, i + ZZZZZZ_LENGTH2) + "," + (string)z_n.get_n(table_a, i + ZZZZZZ_TYPE1) + "," + (string)z_n.get_n(table_a, i + ZZZZZZ_TYPE2);
        // Built only for the LISTBOX2 and SECTION2 kinds: CHECK62, then the check_and_s
        // conditions, then the Z_CANCEL filter on ?_X?, separated by new lines.
        string default_set_s = z_n.starts_with_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "LISTBOX2") || z_n.starts_with_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "SECTION2") ? (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK62) + z_n.new_line_s() + z_mt_n.check_and_s((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK63), (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK64), (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK65), (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK66)) + z_n.new_line_s() + " AND ?_X?.Z_CANCEL=' '" : "";
        //--- ﾌﾟﾛｸﾞﾗﾑ処理用 ---
        set_table_add_v(a_ai, name_si + "LEFT&" + (string)z_n.get_n(table_a, i + ZZZZZZ_DATA_NAME), default_set_s, "");
        //--- FORM作成用 ---
        string data_s = "{" + define_s + "}{" + z_n.trim_s(check1_s) + "}{" + z_n.trim_s(check2_s) + "}{" + (string)z_n.get_n(table_a, i + ZZZZZZ_MESSAGE) + "}{" + (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK) + "}{" + (z_n.equal_b((string)z_n.get_n(table_a, i + ZZZZZZ_CHECK), "SECTION", "CHECK1", "CHECK2") ? "" : (string)z_n.get_n(table_a, i + ZZZZZZ_CHECK61)) + "}{" + default_set_s + "}{{" + section_s + "}}" + (string)z_n.get_n(table_a, i + ZZZZZZ_TITLE);
        // DATA puts the column name in front of the brace groups; DATA2 is the same text without
        // it.
        set_table_add_v(a_ai, name_si + "DATA&" + (string)z_n.get_n(table_a, i + ZZZZZZ_DATA_NAME), (string)z_n.get_n(table_a, i + ZZZZZZ_DATA_NAME) + data_s, "");
        set_table_add_v(a_ai, name_si + "DATA2&" + (string)z_n.get_n(table_a, i + ZZZZZZ_DATA_NAME), data_s, "");
        data_s = "," + (z_n.equal_b(c1, '+', '-') ? (string)z_n.get_n(table_a, i + ZZZZZZ_LENGTH2) : "") + "," + (z_n.equal_b(c1, '+', '-', 'E', 'F', '!') ? (string)z_n.get_n(table_a, i + ZZZZZZ_TYPE1) : -1 == z_n.index(z_n.TYPE1_NCHAR_S, c1) ? "H" : "/") + "," + (z_n.equal_b((string)z_n.get_n(table_a, i + ZZZZZZ_TYPE2), "I", "X") ? "" : (string)z_n.get_n(table_a, i + ZZZZZZ_TYPE2)) + "}" + (string)z_n.get_n(table_a, i + ZZZZZZ_TITLE);
        // SET shows a LENGTH1 of 1 as 2; SET2 leaves the length out.
        set_table_add_v(a_ai, name_si + "SET&" + (string)z_n.get_n(table_a, i + ZZZZZZ_DATA_NAME), (string)z_n.get_n(table_a, i + ZZZZZZ_DATA_NAME) + "{" + (z_n.equal_b((string)z_n.get_n(table_a, i + ZZZZZZ_LENGTH1), "1") ? "2" : (string)z_n.get_n(table_a, i + ZZZZZZ_LENGTH1)) + data_s, "");
        set_table_add_v(a_ai, name_si + "SET2&" + (string)z_n.get_n(table_a, i + ZZZZZZ_DATA_NAME), (string)z_n.get_n(table_a, i + ZZZZZZ_DATA_NAME) + "{" + data_s, "");
        set_table_add_v(a_ai, name_si + "DEFINE&" + (string)z_n.get_n(table_a, i + ZZZZZZ_DATA_NAME), define_s, "");
        return 0;
    }
    /// <summary>
    /// Loads each comma-separated data name from the dictionary and publishes its entries under the
    /// prefix '&amp;', stopping at the first failed lookup. Each lookup replaces table_a, so only
    /// the last row remains there. The usr_s field passed on is not read by set_dictionary2.
    /// </summary>
    public int set_dictionary(System.Collections.ArrayList a_ai, string data_names_si, string usr_si)
    {
        int i = 0;
        int ii;
        string[] s;
        s = z_n.split_sx(data_names_si, ',');
        for (ii = 0; ii < z_n.count(s); ii++)
        {
            // --- 辞書検索 ---
            if (!(0 == (i = get_dictionary(s[ii], usr_si)))) return i;
            set_dictionary2(a_ai, 0, "&", usr_s);
        }
        return 0;
    }
    // --- テーブル辞書を作る ---
    public int set_table(System.Collections.ArrayList a_ai, string name_si, string table_si, string usr_si)
    {
        // Publishes a full description of a table into a_ai: per-column entries from
        // set_dictionary2; numbered ALL_, WORK_, KEY_ and DATA_ items; comma lists; per-index
        // column lists INDEX_0 to INDEX_9; counts; and flags for the Z_ columns. It needs the
        // 23-value rows of get_table at level 2 and the index_a triples from get_index.
        int i_c = 0;
        int i = 0;
        int ii;
        int i_ii;
        int key_c = 0;
        int data_c = 0;
        int ii_ii = 0;
        int index_c = -1;
        string key2_s = "";
        string key_s = "";
        string key_name_s = "";
        string all_s = "";
        string data_s = "";
        string table_key_s = "";
        string table_data_s = "";
        string table_create_work_s = "";
        string table_create_work_data_s = "";
        string table_create_work_key_s = "";
        string key_create_s = "";
        string data_create_s = "";
        string index_unique_s = "";
        string type_s = "";
        string type_short_s = "";
        // --- 準備 ---
        if (z_n.equal_b(name_si, "")) name_si = "&";
        else
        {
            // Prefix normalization: empty becomes &, X becomes &X., and &X becomes &X.. Every
            // entry name starts with this prefix.
            if (!z_n.starts_with_b(name_si, "&")) name_si = "&" + name_si;
            name_si += ".";
        }
        // --- テーブル分解 ---
        define_table_b(table_si, usr_si);
        // --- テーブル一覧 ---
        if (!(0 == (i = get_table(2, usr_si)))) return i;
        // --- インデックス一覧 ---
        if (!(0 == (i = get_index(usr_si)))) return i;
        // --- テーブル情報 ---
        set_table_add_v(a_ai, name_si + "TABLE", table_si, "");
        // The Z flags are reset on each call because z_value_sx is a shared field.
        for (ii = 0; ii < z_n.count(z_value_sx); ii++) z_value_sx[ii] = "0";
        ii = 0;
        i_ii = 1;
        //---
        while (z_n.count(table_a) > ii)
        {
            // --- Z系フィールド ---
            if (z_n.starts_with_b((string)z_n.get_n(table_a, ii), "Z_"))
            {
                // Z_ columns only set their flag and get no other entries. A Z_ name that is not
                // in Z_NAME_SX is skipped.
                if (!(-1 == (i_ii = z_n.index(Z_NAME_SX, (string)z_n.get_n(table_a, ii))))) z_value_sx[i_ii] = "1";
            }
            // --- データ情報 ---
            else
            {
                // i_c counts the non-Z columns and numbers ALL_ and WORK_ from 1.
                i_c++;
                all_s = all_s + (z_n.equal_b(all_s, "") ? "" : ",") + (string)z_n.get_n(table_a, ii);
                type_s = type_set_s(ii);
                type_short_s = get_type_short_s(type_s);
                // Work-column code: W, a type letter, a dot and the name. DECIMAL uses its scale,
                // INT 0, VARCHAR C, and other types the first letter of the short type. Examples:
                // AMT DECIMAL(9,2) gives W2.AMT, QTY INT gives W0.QTY, CODE CHAR gives WC.CODE,
                // and NAME NVARCHAR (short NV) gives WN.NAME.
                table_data_s = "W" + (z_n.equal_b(type_short_s, "D") ? (string)z_n.get_n(table_a, ii + ZZZZZZ_DEFAULT_LENGTH2) : z_n.equal_b(type_short_s, "I") ? "0" : z_n.equal_b(type_short_s, "V") ? "C" : z_n.substring_s(type_short_s, 0, 1)) + "." + (string)z_n.get_n(table_a, ii);
                table_create_work_s = table_create_work_s + (z_n.equal_b(table_create_work_s, "") ? "" : ",") + table_data_s;
                key2_s = get_create_s(ii, type_s);
                // An empty NO means the column is not in index 0, so it is data; otherwise it is a
                // key. key_c is the running number within its own group, giving KEY_1, KEY_2 and
                // DATA_1, DATA_2 separately.
                if (z_n.equal_b((string)z_n.get_n(table_a, ii + ZZZZZZ_NO), ""))
                {
                    // --- KEYとDATA分類 ---
                    key_c = data_c = data_c + 1;
                    key_s = "";
                    key_name_s = "DATA_";
                    data_s = data_s + (z_n.equal_b(data_s, "") ? "" : ",") + (string)z_n.get_n(table_a, ii);
                    data_create_s = data_create_s + (z_n.equal_b(data_create_s, "") ? "" : ",") + (string)z_n.get_n(table_a, ii) + key2_s;
                    table_create_work_data_s = table_create_work_data_s + (z_n.equal_b(table_create_work_data_s, "") ? "" : ",") + table_data_s;
                }
                else
                {
                    key_c = ii_ii = ii_ii + 1;
                    key_s = "K";
                    key_name_s = "KEY_";
                    table_key_s = table_key_s + (z_n.equal_b(table_key_s, "") ? "" : ",") + (string)z_n.get_n(table_a, ii);
                    key_create_s = key_create_s + (z_n.equal_b(key_create_s, "") ? "" : ",") + (string)z_n.get_n(table_a, ii) + key2_s;
                    table_create_work_key_s = table_create_work_key_s + (z_n.equal_b(table_create_work_key_s, "") ? "" : ",") + table_data_s;
                }
                //--- テーブル情報追加 ---
                set_dictionary2(a_ai, ii, name_si, usr_s);
                //--- ＫＥＹ名リスト ---
                set_table_add_v(a_ai, name_si + "KEY&" + (string)z_n.get_n(table_a, ii), key_s, "");
                set_table_add_v(a_ai, name_si + "ALL_" + i_c, (string)z_n.get_n(table_a, ii), "");
                set_table_add_v(a_ai, name_si + "WORK_" + i_c, table_data_s, "");
                // Group items use key_name_s and key_c, for example &X.KEY_1, &X.KEY_KEY_1
                // (holding K for keys, empty for data) and &X.KEY_CREATE_1.
                set_table_add_v(a_ai, name_si + key_name_s + key_c, (string)z_n.get_n(table_a, ii), "");
                set_table_add_v(a_ai, name_si + key_name_s + "KEY_" + key_c, key_s, "");
                set_table_add_v(a_ai, name_si + key_name_s + "CREATE_" + key_c, (string)z_n.get_n(table_a, ii) + key2_s, "");
                set_table_add_v(a_ai, name_si + "C&" + (string)z_n.get_n(table_a, ii), (string)z_n.get_n(table_a, ii) + "," + z_n.substring_s(key2_s, 1), "");
                set_table_add_v(a_ai, name_si + "C2&" + (string)z_n.get_n(table_a, ii), z_n.substring_s(key2_s, 1), "");
                set_table_add_v(a_ai, name_si + "C3&" + (string)z_n.get_n(table_a, ii), type_s + (!('C' != z_n.get_c(type_s, 0) && 'N' != z_n.get_c(type_s, 0) && 'V' != z_n.get_c(type_s, 0) && 'D' != z_n.get_c(type_s, 0)) ? "(" + (string)z_n.get_n(table_a, ii + ZZZZZZ_DEFAULT_LENGTH1) + ('D' == z_n.get_c(type_s, 0) ? "," + (string)z_n.get_n(table_a, ii + ZZZZZZ_DEFAULT_LENGTH2) : "") + ")" : ""), "");
            }
            i_ii++;
            // Each step moves past one 23-value row.
            ii += 23;
        }
        // --- リスト等 ---
        set_table_add_v(a_ai, name_si + "ALL", all_s, "");
        set_table_add_v(a_ai, name_si + "WORK", table_create_work_s, "");
        set_table_add_v(a_ai, name_si + "WORK_DATA", table_create_work_data_s, "");
        set_table_add_v(a_ai, name_si + "WORK_KEY", table_create_work_key_s, "");
        set_table_add_v(a_ai, name_si + "KEY", table_key_s, "");
        set_table_add_v(a_ai, name_si + "DATA", data_s, "");
        set_table_add_v(a_ai, name_si + "KEY_CREATE", key_create_s, "");
        set_table_add_v(a_ai, name_si + "DATA_CREATE", data_create_s, "");
        // --- インデックス名一覧 ---
        index_unique_s = "";
        key2_s = "";
        key_s = "";
        ii = 0;
        // Groups index_a triples by index number. Missing numbers are filled with empty entries,
        // so INDEX_n always means index number n. Example: groups 0 and 2 write INDEX_0, an empty
        // INDEX_1 and INDEX_2, then empty INDEX_3 to INDEX_9, and index_c ends at 2.
        for (; ; )
        {
            if (z_n.count(index_a) <= ii || !z_n.equal_b(key2_s, (string)z_n.get_n(index_a, ii)))
            {
                if (!z_n.equal_b(key2_s, ""))
                {
                    // i_ii is the group's index number; index_c, starting at -1, is advanced up to
                    // it, writing blanks for each number skipped.
                    i_ii = z_n.to_int(key2_s);
                    for (index_c++; i_ii > index_c; index_c++)
                    {
                        set_table_add_v(a_ai, name_si + "INDEX_" + index_c, "", "");
                        set_table_add_v(a_ai, name_si + "INDEX_UNIQUE_" + index_c, "", "");
                    }
                    set_table_add_v(a_ai, name_si + "INDEX_" + index_c, key_s, "");
                    set_table_add_v(a_ai, name_si + "INDEX_UNIQUE_" + index_c, index_unique_s, "");
                }
                // The loop ends only after the last group has been written.
                if (!(z_n.count(index_a) > ii)) break;
                key2_s = (string)z_n.get_n(index_a, ii);
                key_s = index_unique_s = "";
            }
            // Unlike create_table, any row with position 0 marks the whole group UNIQUE.
            if (z_n.equal_b((string)z_n.get_n(index_a, ii + 1), "0")) index_unique_s = "UNIQUE";
            key_s = key_s + (z_n.equal_b(key_s, "") ? "" : ",") + (string)z_n.get_n(index_a, ii + 2);
            ii += 3;
        }
        // Blank entries fill the range up to INDEX_9, matching create_index's limit of 9.
        for (ii = index_c + 1; 10 > ii; ii++)
        {
            set_table_add_v(a_ai, name_si + "INDEX_" + ii, "", "");
            set_table_add_v(a_ai, name_si + "INDEX_UNIQUE_" + ii, "", "");
        }
        //--- テーブル情報(+は数値フォーム項目) ---
        set_table_add_v(a_ai, name_si + "ALL_COUNT", "" + i_c, "+");
        set_table_add_v(a_ai, name_si + "KEY_COUNT", "" + ii_ii, "+");
        set_table_add_v(a_ai, name_si + "DATA_COUNT", "" + data_c, "+");
        // INDEX_COUNT holds the highest index number found, or -1 when the table has none. The
        // counts and Z flags carry type1 + as numeric items.
        set_table_add_v(a_ai, name_si + "INDEX_COUNT", "" + index_c, "+");
        for (ii = 0; ii < z_n.count(z_value_sx); ii++) set_table_add_v(a_ai, name_si + Z_NAME_SX[ii], "" + z_value_sx[ii], "+");
        //---
        return 0;
    }
    private string get_type_long_s(string type_si)
    {
        type_si = z_n.to_upper_s(type_si);
        if (z_n.equal_b(type_si, "", "C")) type_si = "CHAR";
        else if (z_n.equal_b(type_si, "D")) type_si = "DECIMAL";
        else if (z_n.equal_b(type_si, "I")) type_si = "INT";
        else if (z_n.equal_b(type_si, "V")) type_si = z_mt_n.db_n.sql_varchar_s;
        else if (z_n.equal_b(type_si, "N")) type_si = "NCHAR";
        else if (z_n.equal_b(type_si, "NV")) type_si = "NVARCHAR";
        else if (z_n.equal_b(type_si, "F")) type_si = "FLOAT";
        else if (z_n.equal_b(type_si, "T")) type_si = z_mt_n.db_n.sql_date_time_s;
        else if (z_n.equal_b(type_si, "E")) type_si = z_mt_n.db_n.sql_date_time_s;
        return type_si;
    }
    /// <summary>
    /// Reverse mapping for exact upper-case names: MCHAR and NCHAR give N, VARCHAR and VARCHAR2
    /// give V, the national varchars give NV, DATE stays DATE, and TIMESTAMP and DATETIME give E.
    /// Unknown names, BIGINT included, fall back to N.
    /// </summary>
    private string get_type_short_s(string type_long_si)
    {
        string short_s = "N";
        switch (type_long_si)
        {
            case "CHAR": short_s = "C"; break;
            case "MCHAR":
            case "NCHAR": short_s = "N"; break;
            case "DECIMAL": short_s = "D"; break;
            case "INT": short_s = "I"; break;
            case "FLOAT": short_s = "F"; break;
            case "VARCHAR":
            case "VARCHAR2": short_s = "V"; break;
            case "MVARCHAR":
            case "NVARCHAR2":
            case "NVARCHAR": short_s = "NV"; break;
            case "DATE": short_s = "DATE"; break;
            case "TIMESTAMP":
            case "DATETIME": short_s = "E"; break;
            default: short_s = "N"; break;
        }
        return short_s;
    }
    /// <summary>
    /// Produces one column definition: name, database type, optional length and scale, optional
    /// character set, optional DEFAULT and the null clause. A default of '*' means the type's
    /// natural default: a quoted space for character types, the date or timestamp now expression
    /// for dates, and 0 otherwise. An empty or single-space default means no DEFAULT clause.
    /// null_si '1' gives the database null text; anything else gives NOT NULL.
    /// </summary>
    private string define_s(string name_si, string type_si, string length_si, string length2_si, string default_si, string null_si)
    {
        string char_s = "";
        // Common current-time spellings are rewritten to z_mt_n.db_n.now0_s before the type
        // checks.
        if (z_n.equal_b(z_n.to_upper_s(default_si), "GETDATE()", "NOW()", "CURRENT TIMESTAMP", "SYSDATE")) default_si = z_mt_n.db_n.now0_s;
        type_si = get_type_long_s(type_si);
        string type_short_s = z_n.type_s(type_si);
        // Date types: for DATE, the usual current-date spellings and the zero date become '*';
        // other E types switch to the database datetime type. MySQL ('L') always gets a fixed zero
        // date or timestamp default, replacing whatever was given.
        if (z_n.equal_b(type_short_s, "E")) if (z_n.equal_b(type_si, "DATE"))
            {
                if (z_n.equal_b(z_n.to_upper_s(default_si), "GETDATE()", "CURRENT_DATE", "CURRENT DATE", "SYSDATE", "'0001-01-01'")) default_si = "*";
                if ('L' == z_n.db_c) default_si = "'0001-01-01'";
            }
            else
            {
                type_si = z_mt_n.db_n.sql_date_time_s;
                if (z_n.equal_b(z_n.to_upper_s(default_si), "GETDATE()", "NOW()", "CURRENT TIMESTAMP", "SYSDATE", "'0001-01-01 00:00:00'")) default_si = "*";
                if ('L' == z_n.db_c) default_si = "'0001-01-01 00:00:00'";
            }
        else if (z_n.equal_b(type_short_s, "/"))
        {
            // National character types (class '/') map to the database NCHAR or NVARCHAR spelling.
            // On DB2 the length is multiplied by utf8_set, so 10 with a factor of 3 becomes 30.
            if (z_n.equal_b(type_si, "NCHAR", "MCHAR")) type_si = z_mt_n.db_n.sql_nchar_s;
            else type_si = z_mt_n.db_n.sql_nvarchar_s;
            // db_c 'D' adds the database character set after the type.
            if ('D' == z_n.db_c) char_s = " " + z_mt_n.db_n.sql_char_set_s + " ";
            if ('I' == z_n.db_c) length_si = z_n.to_string_s(z_n.to_int(length_si) * z_mt_n.db_n.utf8_set);
        }
        else if (z_n.equal_b(type_short_s, " ")) if (!z_n.equal_b(type_si, "CHAR")) type_si = z_mt_n.db_n.sql_varchar_s;
        // Only types listed in char_decimal_sx get parentheses, so the database spellings chosen
        // above must appear there to carry a length. If z_n.type_s puts CHAR in the ' ' class,
        // define_s("CODE","C","10","","*","") gives CODE CHAR(10) DEFAULT ' ' NOT NULL.
        return name_si + " " + type_si + (-1 != z_n.index(char_decimal_sx, type_si) ? "(" + length_si + (z_n.equal_b(type_si, "DECIMAL") ? "," + length2_si : "") + ")" : "") + char_s + (z_n.equal_b(default_si, " ", "") ? "" : " DEFAULT " + (!z_n.equal_b(default_si, "*") ? default_si : z_n.equal_b(type_short_s, " ", "/") ? "' '" : z_n.equal_b(type_short_s, "E") ? z_n.equal_b(type_si, "DATE") ? z_mt_n.db_n.now_date_s : z_mt_n.db_n.now0_s : "0")) + " " + (z_n.equal_b(null_si, "1") ? z_mt_n.db_n.sql_null_s : "NOT NULL");
    }
    /// <summary>
    /// Short creation code for the row at i_ii: a comma and the short type (left out for NCHAR and
    /// MCHAR), then the length for types in char_decimal_sx and the scale for DECIMAL. Examples:
    /// DECIMAL 9,2 gives ,D,9,2; NCHAR 20 gives ,20; INT gives ,I.
    /// </summary>
    private string get_create_s(int i_ii, string type_si)
    {
        return (z_n.equal_b(type_si, "NCHAR", "MCHAR") ? "" : "," + get_type_short_s(type_si)) + (-1 != z_n.index(char_decimal_sx, type_si) ? "," + z_n.get_n(table_a, i_ii + ZZZZZZ_DEFAULT_LENGTH1) : "") + (z_n.equal_b(type_si, "DECIMAL") ? "," + z_n.get_n(table_a, i_ii + ZZZZZZ_DEFAULT_LENGTH2) : "");
    }
    /// <summary>
    /// Chooses between the dictionary type and the table's actual type. The dictionary wins when
    /// the two match, or when it says NCHAR over CHAR or MCHAR, or NVARCHAR over VARCHAR or
    /// MVARCHAR; otherwise the table type wins. Example: dictionary NCHAR over table CHAR gives
    /// NCHAR; dictionary CHAR over table NCHAR gives NCHAR; dictionary NCHAR over table VARCHAR
    /// gives VARCHAR.
    /// </summary>
    private string type_set_s(int i_ii)
    {
        string type_s = (string)z_n.get_n(table_a, i_ii + ZZZZZZ_DEFAULT_TYPE);
        string dictionary_type_s = (string)z_n.get_n(table_a, i_ii + ZZZZZZ_DICTIONARY_TYPE);
        // ---CHAR←→NCHAR 移行ですが辞書を優先
        string set_type_s = dictionary_type_s;
        if (!z_n.equal_b(dictionary_type_s, type_s) && (!z_n.equal_b(dictionary_type_s, "NCHAR") || !z_n.equal_b(type_s, "CHAR", "MCHAR")) && (!z_n.equal_b(dictionary_type_s, "NVARCHAR") || !z_n.equal_b(type_s, "VARCHAR", "MVARCHAR")))
            set_type_s = type_s;
        return set_type_s;
    }
    // --- INDEX TE-BURUSAKUSEI ---
    public int create_index(string table_si, string index_si, string keys_si, string unique_si, string usr_si)
    {
        // Creates index number index_si (0 to 9) on keys_si for the table parsed by
        // define_table_b. The name is the bare table name plus the digit; on Firebird it is the
        // full name plus the digit, and on DB2 a searched free name. Number 0 becomes a
        // primary-key constraint except on HirDB, other numbers a plain or UNIQUE index, and db_c
        // 'F' uses DSO/DSI statements. Every failure returns 5.
        string name_s = "";
        string sql_s = "";
        int i = 0;
        int kk = 0;
        // Column names are normalized by z_mt_n.set_column_names_s before the empty check.
        keys_si = z_mt_n.set_column_names_s(keys_si);
        if (z_n.equal_b(index_si, ""))
        {
            z_n.err_s = "INDEX(" + index_si + ") NULL";
            return 5;
        }
        // The number must parse with the '+' option and be at most 9, so 3 passes and 10 fails.
        kk = z_n.to_int(index_si, '+', 0, 1);
        if (!z_n.return_b) return 5;
        if (9 < kk)
        {
            z_n.err_s = "INDEX(" + index_si + ") 9 Over";
            return 5;
        }
        //---firebirdはindex名の作り方を替える。
        name_s = ('D' == z_n.db_c ? table_si : define_table_name_s) + kk;
        // Accepted unique values are empty, UNIQUE or U, in any case. Any non-empty value becomes
        // the keyword UNIQUE.
        if (!z_n.equal_b(z_n.to_upper_s(unique_si), "", "UNIQUE", "U"))
        {
            z_n.err_s = "Space or UNIQUE(" + unique_si + ")";
            return 5;
        }
        if (!z_n.equal_b(unique_si, "")) unique_si = "UNIQUE";
        int found_i = 0;
        // A DB2 name is X, the digit, the table name fitted to 11 positions and a counter. The
        // first name not found in SYSIBM.SYSINDEXES (read back through sql_a) is used, trying
        // counters 0 to 9998.
        if ('I' == z_n.db_c)
        {
            for (i = 0; 9999 > i; i++)
            {
                name_s = "X" + kk + "" + z_n.set_form_length_s(define_table_name_s, 11) + i;
                if (!(0 == sql_usr("SELECT TBNAME FROM SYSIBM.SYSINDEXES WHERE NAME='" + name_s + "'", usr_si))) return 5;
                if (0 == z_n.count(sql_a))
                {
                    found_i = 1;
                    break;
                }
            }
            if (!(1 == found_i))
            {
                z_n.err_s = "Index Name Over(" + define_table_name_s + ")";
                return 5;
            }
        }	// --- KEYSを接続 ---
        if (z_n.equal_b(keys_si, ""))
        {
            z_n.err_s = "INDEX KEYS NULL";
            return 5;
        }
        if (!('F' == z_n.db_c))
        {
            // On success the statement ends with db_n.rd_index_s. An O1408 database error is not
            // treated as a failure.
            if (0 == kk && !z_n.equal_b(z_n.db_c, 'H', 'F'))
                sql_s = "ALTER TABLE " + table_si + " ADD CONSTRAINT " + name_s + " PRIMARY KEY";
            else
                sql_s = "CREATE " + unique_si + (z_n.equal_b(unique_si, "") ? "" : " ") + "INDEX " + name_s + " ON " + table_si;
            sql_s = sql_s + "(" + keys_si + ")" + z_mt_n.db_n.rd_index_s;
            if (!(0 == sql_usr(sql_s, usr_si)))
                if (!z_n.equal_b(z_n.db_error_s, "O1408")) return 5;
        }
        else
        {
            if (!(0 == f_index_dso_dsi(kk, keys_si, table_si, usr_si))) return 5;
        }
        return 0;
    }
    /// <summary>
    /// Index pair for db_c 'F': a BTREE DSO named by the table name plus the number, and its DSI
    /// allocated in the schema from define_table_top2_s.
    /// </summary>
    private int f_index_dso_dsi(int ix_ii, string keys_si, string table_si, string usr_si)
    {
        string sql_s;
        sql_s = "CREATE DSO " + define_table_name_s + ix_ii + " INDEX ON " + table_si + "(" + keys_si + ") TYPE BTREE(PAGESIZE1(16),PAGESIZE2(8),REALIGNMENT)";
        if (!(0 == sql_usr(sql_s, usr_si))) return 5;
        sql_s = "CREATE DSI " + define_table_name_s + ix_ii + "DSI INDEX DSO " + define_table_name_s + ix_ii + " ALLOCATE BASE ON " + define_table_top2_s + " SIZE 400K,INDEX ON " + define_table_top2_s + " SIZE 200K";
        if (!(0 == sql_usr(sql_s, usr_si))) return 5;
        return 0;
    }
    // ---objectを作る
    public int create_object(string object_si, string kind_si, string param_si, string public_si, string usr_si)
    {
        string sql_s = "";
        int i = 0;
        // --- テーブル名分解 ---
        define_table_b(object_si, usr_si);
        // --- MSSQLの時だけ
        object_kind_s = kind_s(kind_si);
        if ('M' == z_n.db_c)
        {
            if (!(0 == (i = use_on(usr_si)))) return i;
        }
        string trig_s = "";
        if (z_n.equal_b(object_kind_s, "TRIGGER"))
        {
            trig_s = z_mt_n.db_n.o_trig1_s + z_mt_n.sql_n.trig_table_s(object_si) + z_mt_n.db_n.o_trig2_s + (z_n.equal_b(z_mt_n.db_n.o_trig3_s, "") ? "" : object_si) + z_mt_n.db_n.o_trig3_s;
            if (z_n.ends_with_b(object_si, "U")) if ('M' == z_n.db_c) trig_s = z_n.replace_s(trig_s, "UPDATE,INSERT,DELETE", "UPDATE");
                else trig_s = z_n.replace_s(trig_s, "UPDATE OR INSERT OR DELETE", "UPDATE");
            if (z_n.ends_with_b(object_si, "I"))
            {
                if ('M' == z_n.db_c) trig_s = z_n.replace_s(trig_s, "UPDATE,INSERT,DELETE", "INSERT");
                else trig_s = z_n.replace_s(trig_s, "UPDATE OR INSERT OR DELETE", "INSERT");
                // An insert trigger has no old row and a delete trigger no new row, so those alias
                // clauses are removed from the template.
                trig_s = z_n.replace_s(trig_s, " OLD ROW AS XOLD", "");
            }
            if (z_n.ends_with_b(object_si, "D"))
            {
                if ('M' == z_n.db_c) trig_s = z_n.replace_s(trig_s, "UPDATE,INSERT,DELETE", "DELETE");
                else trig_s = z_n.replace_s(trig_s, "UPDATE OR INSERT OR DELETE", "DELETE");
                trig_s = z_n.replace_s(trig_s, " NEW ROW AS XNEW", "");
            }
        }
        // On PostgreSQL a trigger is created as a trigger function named after the object first.
        // The CREATE TRIGGER under the bare name follows below.
        if (z_n.equal_b(object_kind_s, "TRIGGER") && 'P' == z_n.db_c)
            sql_s = "CREATE FUNCTION " + object_si + "() RETURNS TRIGGER " + param_si;
        else sql_s = "CREATE " + object_kind_s + " " + ('M' == z_n.db_c ? define_table_name_s : object_si) + " " + trig_s + " " + param_si;
        if (!(0 == (i = sql_usr(sql_s, usr_si)))) return i;
        if (z_n.equal_b(object_kind_s, "TRIGGER") && 'P' == z_n.db_c)
        {
            sql_s = "CREATE TRIGGER " + define_table_name_s + " " + trig_s;
            if (!(0 == (i = sql_usr(sql_s, usr_si)))) return i;
        }
        // use_off runs after every successful create; outside MSSQL it issues nothing.
        if (!(0 == (i = use_off(usr_si)))) return i;
        return i;
    }
    // ---objectを削除する
    public int drop_object(string object_si, string kind_si, string usr_si)
    {
        // Drops an object, inside USE on MSSQL as in create_object; the for loop is only a block
        // left with break. On PostgreSQL and HirDB a FUNCTION whose name has no parentheses gets
        // its parameter list from the OBJECT_VIEW, or () when none is found. A PostgreSQL trigger
        // is dropped from its table, with NOT_EXIST counting as success, before its function is
        // dropped. db_c 'F' adds CASCADE.
        string sql_s = "";
        int i = 0;
        // --- テーブル名分解 ---
        define_table_b(object_si, usr_si);
        // --- MSSQLの時だけ
        object_kind_s = kind_s(kind_si);
        if ('M' == z_n.db_c)
        {
            if (!(0 == (i = use_on(usr_si)))) return i;
        }
        string params_s = "";
        for (; ; )
        {
            // --- 関数の時は引数を取ってくる（定義を取るのは機能しないので注意) ---
            if (z_n.equal_b(z_n.db_c, 'P', 'H'))
            {
                if (z_n.equal_b(object_kind_s, "FUNCTION") && !z_n.ends_with_b(object_si, ")"))
                {
                    sql_s = "SELECT ZZZZZZ_TYPES FROM " + define_table_top_sys_s + "ZZZZZZ_" + z_n.substring_s(define_table_mast_work_s, 0, 1) + "_" + define_table_permission_s + "_OBJECT_VIEW WHERE ZZZZZZ_NAME='" + define_table_name_s + "'";
                    System.Collections.ArrayList a_ial;
                    a_ial = new System.Collections.ArrayList();
                    if (sql_usr(a_ial, sql_s, usr_si) == 0 && z_n.count(a_ial) > 0) params_s = (string)z_n.get_n(a_ial, 0);
                    else params_s = "()";
                }
                else if ('P' == z_n.db_c && z_n.equal_b(object_kind_s, "TRIGGER"))
                {
                    sql_s = "DROP " + object_kind_s + " " + define_table_name_s + " ON " + trig_table_s(object_si);
                    i = sql_usr(sql_s, usr_si);
                    if (z_n.equal_b(z_n.db_i_error_s, "NOT_EXIST")) i = 0;
                    if (!(0 == i)) return i;
                    sql_s = "DROP FUNCTION " + object_si + "()";
                    break;
                }
            }
            // MSSQL drops by the bare name after USE; the other databases use the full name plus
            // any parameter list found above.
            sql_s = "DROP " + object_kind_s + " " + ('M' == z_n.db_c ? define_table_name_s : object_si + params_s) + ('F' == z_n.db_c ? " CASCADE" : "");
            break;
        }
        if (!(0 == (i = sql_usr(sql_s, usr_si)))) return i;
        if (!(0 == (i = use_off(usr_si)))) return i;
        return i;
    }
    /// <summary>
    /// Tries to drop indexes 0 to 9, continuing past failures and returning 5 if any of them
    /// failed. With sw_ii 1 the name is parsed once here.
    /// </summary>
    public int drop_index(string table_si, int sw_ii, string usr_si)
    {
        if (1 == sw_ii) define_table_b(table_si, usr_si);
        int i;
        int i_c = 0;
        for (i = 0; 10 > i; i++)
            if (!(0 == drop_index(table_si, i, 0, usr_si))) i_c = 5;
        return i_c;
    }
    /// <summary>
    /// Drops one numbered index. On DB2 the real name is looked up by the prefix X plus the number
    /// under creator c_s (the part before the first dot, or a schema name built from system, side,
    /// MAST/WORK and usr_si); if none exists the method returns 0. MSSQL always re-parses the name
    /// and runs inside USE.
    /// </summary>
    public int drop_index(string table_si, int index_ii, int sw_ii, string usr_si)
    {
        string sql_s = "";
        string c_s = "";
        int i;
        int i_ii = 0;
        if (1 == sw_ii || 'M' == z_n.db_c) define_table_b(table_si, usr_si);
        if ('I' == z_n.db_c)
        {
            i = z_n.index(table_si, '.');
            if (0 < i) c_s = z_n.substring_s(table_si, 0, i);
            else c_s = "I_" + z_n.system_s + "_" + z_n.substring_s(define_table_real_test_s, 0, 1) + (z_n.equal_b(define_table_mast_work_s, "MAST") ? "_D_" : "_I_") + usr_si;
            if (!(0 == sql_usr("SELECT NAME FROM SYSIBM.SYSINDEXES WHERE TBNAME='" + define_table_name_s + "' AND NAME LIKE 'X" + index_ii + "%' AND TBCREATOR='" + c_s + "'", usr_si))) return 5;
            if (0 == z_n.count(sql_a)) return 0;
        }
        // Numbers other than 0, and every index on HirDB, are dropped by name: MSSQL as
        // table.tableN, DB2 by the looked-up name, MySQL as nameN on the table, others as the full
        // name plus the number. Index 0 elsewhere uses ALTER TABLE: MySQL drops the primary key,
        // DB2 the looked-up constraint, others the constraint named by the table plus 0.
        if (0 != index_ii || 'H' == z_n.db_c) sql_s = "DROP INDEX " + ('M' == z_n.db_c ? define_table_name_s + "." + define_table_name_s + index_ii : 'I' == z_n.db_c ? (string)z_n.get_n(sql_a, 0) : 'L' == z_n.db_c ? define_table_name_s + index_ii + " on " + table_si : table_si + index_ii);
        else sql_s = "ALTER TABLE " + ('M' == z_n.db_c ? define_table_name_s : table_si) + ('L' == z_n.db_c ? " DROP PRIMARY KEY" : " DROP CONSTRAINT " + ('I' == z_n.db_c ? (string)z_n.get_n(sql_a, 0) : ('D' == z_n.db_c ? table_si : define_table_name_s) + "0"));
        if (!(0 == (i_ii = use_on(usr_si)))) return i_ii;
        if (!(0 == (i_ii = sql_usr(sql_s, usr_si)))) return i_ii;
        if (!(0 == (i_ii = use_off(usr_si)))) return i_ii;
        return i_ii;
    }
    /// <summary>
    /// Switches database only on MSSQL and only when the parsed name had a database part; otherwise
    /// it returns 0 without a statement.
    /// </summary>
    private int use_on(string usr_si)
    {
        if ('M' != z_n.db_c || z_n.equal_b(define_table_use_s, "")) return 0;
        return sql_usr("USE " + define_table_use_s, usr_si);
    }
    /// <summary>
    /// Switches back to the job's own database, built from the system, the side letter, M and the
    /// job permission.
    /// </summary>
    private int use_off(string usr_si)
    {
        if ('M' != z_n.db_c || z_n.equal_b(define_table_use_s, "")) return 0;
        return sql_usr(" USE I_" + z_n.system_s + "_" + z_n.substring_s(z_n.real_test_s, 0, 1) + "_M_" + z_mt_n.program_n.job_permission_s, usr_si);
    }
    // ---ログインID←ここを変更したらほかも変更
    private string get_login_id_s(string real_test_si, string usr_si, string permission_si)
    {
        // Login id format: I, system, side initial, role initial and permission, joined by
        // db_n.user_sep_s. Example: separator _, system ABC, REAL, INP and ABCD give
        // I_ABC_R_I_ABCD. An empty side or role adds nothing between its separators.
        return "I" + z_mt_n.db_n.user_sep_s + z_n.system_s + z_mt_n.db_n.user_sep_s + (0 < z_n.length(real_test_si) ? z_n.substring_s(real_test_si, 0, 1) : "") + z_mt_n.db_n.user_sep_s + (0 < z_n.length(usr_si) ? z_n.substring_s(usr_si, 0, 1) : "") + z_mt_n.db_n.user_sep_s + permission_si;
    }
    // --- TABLE種類名変更 ---
    public string kind_s(string kind_si)
    {
        // FUNC, PROC/PROCEDURE and TRIG are expanded; PostgreSQL treats procedures as functions.
        // Any other kind is returned unchanged.
        switch (kind_si)
        {
            case "FUNC": return "FUNCTION";
            case "PROC":
            case "PROCEDURE":
                if ('P' == z_n.db_c) return "FUNCTION";
                return "PROCEDURE";
            case "TRIG": return "TRIGGER";
        }
        return kind_si;
    }
    // ---パーミッションを設定する Usrパーミッション LNKリンク
    public int grant_permission(string grant_revoke_si, string table_si, string kind_si, string permission_si, string user_si, string usr_si)
    {
        // Grants or revokes on one table for one permission. Only the first character is tested: G
        // grants what get_grant_s gives for SELECT, and anything else revokes ALL PRIVILEGES. An
        // empty user_si adds the DBO, INP and OUT logins, any other value the LNK login. An error
        // kept by grant_sql_v is copied back into z_n.
        ii_zz_l i_l = new ii_zz_l();
        grant_s = "";
        object_kind_s = kind_s(kind_si);
        if ('G' == z_n.get_c(grant_revoke_si, 0))
        {
            grant_revoke_s = "GRANT";
            grant_s = get_grant_s(kind_si, "SELECT");
        }
        else
        {
            grant_revoke_s = "REVOKE";
            grant_s = "ALL PRIVILEGES";
        }
        user_s = "";
        // user_s is cleared first, so only this call's logins are granted.
        add_user2_permission_v(user_si, permission_si, usr_si);
        grant_sql_v(i_l, table_si, usr_si);
        if (!(0 == i_l.i))
        {
            z_n.err_s = err_s;
            z_n.db_error_s = db_error_s;
        }
        return i_l.i;
    }
    /// <summary>
    /// Privilege text by kind: tables get db_n.grant_add_s plus the requested privileges; SELECT or
    /// VIEW kinds get it plus SELECT; everything else gets EXECUTE.
    /// </summary>
    private string get_grant_s(string kind_si, string grant_si)
    {
        return z_n.equal_b(kind_si, "", "TABLE") ? z_mt_n.db_n.grant_add_s + grant_si : (z_n.equal_b(kind_si, "SELECT") || z_n.equal_b(kind_si, "VIEW")) ? z_mt_n.db_n.grant_add_s + "SELECT" : "EXECUTE";
    }
    /// <summary>
    /// Sets the standard grants on an object; triggers return 0 at once. With sw_ii_revoke 1, all
    /// privileges are first revoked from PUBLIC unless public_si is PUBLIC, and from the LNK logins
    /// unless it is LINK. Then DBO gets everything, INP select, insert and update, and OUT select,
    /// each for the object's permission and for ZZZZ. PUBLIC and LNK are granted when public_si
    /// asks for them.
    /// </summary>
    public int grant_all(string table_si, string kind_si, string public_si, string usr_si, int sw_ii_revoke)
    {
        grant_s = "";
        int rc_i = 0;
        // ---
        ii_zz_l i_l = new ii_zz_l();
        err_s = "";
        db_error_s = "";
        object_kind_s = kind_s(kind_si);
        if (z_n.equal_b(object_kind_s, "TRIGGER")) return 0;
        grant_s = "ALL PRIVILEGES";
        // DB2 functions and procedures skip the revokes and role grants and get only the PUBLIC
        // grant below.
        if (!('I' == z_n.db_c && z_n.equal_b(object_kind_s, "FUNCTION", "PROCEDURE"))) if (1 == sw_ii_revoke)
            {
                grant_revoke_s = "REVOKE";
                if (!z_n.equal_b(public_si, "PUBLIC"))
                {
                    user_s = "PUBLIC" + ('L' == z_n.db_c ? "@'%'" : "");
                    grant_sql_v(i_l, table_si, usr_si);
                }
                if (!z_n.equal_b(public_si, "LINK"))
                {
                    user_s = "";
                    add_user4_v("LNK", usr_si);
                    grant_sql_v(i_l, table_si, usr_si);
                }
            }
        grant_revoke_s = "GRANT";
        user_s = "";
        grant_s = get_grant_s(kind_si, "ALL PRIVILEGES");
        if (!('I' == z_n.db_c && z_n.equal_b(object_kind_s, "FUNCTION", "PROCEDURE")))
        {
            add_user4_v("DBO", usr_si);
            grant_sql_v(i_l, table_si, usr_si);
            grant_s = get_grant_s(kind_si, "SELECT,INSERT,UPDATE");
            user_s = "";
            add_user4_v("INP", usr_si);
            grant_sql_v(i_l, table_si, usr_si);
            grant_s = get_grant_s(kind_si, "SELECT");
            user_s = "";
            add_user4_v("OUT", usr_si);
            grant_sql_v(i_l, table_si, usr_si);
        }
        if (z_n.equal_b(public_si, "PUBLIC") || ('I' == z_n.db_c && z_n.equal_b(object_kind_s, "FUNCTION", "PROCEDURE")))
        {
            user_s = "PUBLIC";
            grant_sql_v(i_l, table_si, usr_si);
        }
        for (; ; )
        {
            if (!('I' == z_n.db_c && z_n.equal_b(object_kind_s, "FUNCTION", "PROCEDURE")))
            {
                if (z_n.equal_b(public_si, "LINK"))
                {
                    user_s = "";
                    add_user4_v("LNK", usr_si);
                    grant_sql_v(i_l, table_si, usr_si);
                }
                // Per-permission grants from the permission table happen only for MAST objects
                // that are not PUBLIC, and only while no grant has failed. rc_i 1 means the method
                // stopped early; rc_i 2 means the permission lookup failed, and then its error
                // stays in z_n instead of being replaced.
                if (z_n.equal_b(public_si, "PUBLIC") || z_n.equal_b(define_table_mast_work_s, "WORK") || 0 != i_l.i)
                {
                    rc_i = 1;
                    break;
                }
                if (!(0 == (i_l.i = get_permission(usr_si))))
                {
                    rc_i = 2;
                    break;
                }
                user_s = "";
                // Each permission row adds the DBO, INP and OUT logins when its user is empty, or
                // the LNK login otherwise, and one statement then grants to all of them.
                for (int i = 0; i < z_n.count(table_a); i += 2) add_user2_permission_v((string)z_n.get_n(table_a, i + 1), (string)z_n.get_n(table_a, i), usr_si);
                grant_sql_v(i_l, table_si, usr_si);
            }
            break;
        }
        if (!(1 < rc_i))
            if (!(0 == i_l.i))
            {
                z_n.err_s = err_s;
                z_n.db_error_s = db_error_s;
            }
        return i_l.i;
    }
    /// <summary>
    /// Runs one GRANT or REVOKE for the grantees in user_s. It does nothing when the list is empty,
    /// or for procedures and functions on HirDB and PostgreSQL. A failure is stored in rc_ni.i and
    /// in the err_s and db_error_s fields, overwriting any earlier one.
    /// </summary>
    private void grant_sql_v(ii_zz_l rc_ni, string table_si, string usr_si)
    {
        if (z_n.equal_b(user_s, "")) return;
        if (z_n.equal_b(z_n.db_c, 'H', 'P') && z_n.equal_b(object_kind_s, "PROCEDURE", "FUNCTION")) return;
        int ii = 0;
        int c = 0;
        // --- mysqlの対応 ---
        if ('L' == z_n.db_c && z_n.equal_b(user_s, "PUBLIC"))
        {
            // On MySQL, PUBLIC expands to PUBLIC@'%' plus each account whose name starts with I_,
            // the system and _R, and also _T when the parsed side is TEST or the table is the
            // dictionary table named here. Each account is added for the hosts %, LOCALHOST and
            // the server name. len_i is the prefix length, so 3 + 4 = 7 for system ABC.
            int len_i = z_n.length(z_n.system_s) + 4;
            sql_usr("SELECT DISTINCT user FROM mysql.user WHERE LEFT(user," + len_i + ") IN('I_" + z_n.system_s + "_R'" + (!(!z_n.equal_b(define_table_real_test_s, "REAL") || z_n.equal_b(table_si, "i_" + z_n.to_lower_s(z_n.system_s) + "_r_m_zzzz.ZZZZZZ_I_DICTIONARY_TABLE")) ? "" : ",'I_" + z_n.system_s + "_T'") + ")", usr_si);
            user_s = "PUBLIC@'%'";
            c = 0;
            for (; c < z_n.count(sql_a); c++) user_s = user_s + "," + (string)z_n.get_n(sql_a, c) + "@'%'," + (string)z_n.get_n(sql_a, c) + "@'LOCALHOST'," + (string)z_n.get_n(sql_a, c) + "@'" + z_n.server_name_s + "'";
        }
        if (0 == (ii = use_on(usr_si)))
        {
            // Statement shape: verb; privileges (EXECUTE for a DB2 procedure REVOKE ALL, which
            // also ends with RESTRICT); ON; an object keyword for routines on DB2 and MySQL and
            // for Firebird grants; the object (MSSQL uses the name after the second-last dot); TO
            // or FROM; a kind keyword for Firebird triggers and procedures; then the grantees.
            // use_off runs only after success.
            if (0 == (ii = sql_usr(grant_revoke_s + " " + (!('I' != z_n.db_c || !z_n.equal_b(object_kind_s, "PROCEDURE") || !z_n.equal_b(grant_revoke_s, "REVOKE") || !z_n.equal_b(grant_s, "ALL PRIVILEGES")) ? "EXECUTE" : grant_s) + " ON " + ((z_n.equal_b(z_n.db_c, 'I', 'L') || ('D' == z_n.db_c && z_n.equal_b(grant_revoke_s, "GRANT"))) && z_n.equal_b(object_kind_s, "FUNCTION", "PROCEDURE") ? object_kind_s + " " : "") + ('M' == z_n.db_c ? define_table_name_user_s : table_si) + " " + (z_n.equal_b(grant_revoke_s, "GRANT") ? "TO" : "FROM") + ('D' == z_n.db_c && z_n.equal_b(object_kind_s, "TRIGGER", "PROCEDURE") ? " " + object_kind_s + " " : " ") + user_s + ('I' == z_n.db_c && z_n.equal_b(object_kind_s, "PROCEDURE") && z_n.equal_b(grant_revoke_s, "REVOKE") && z_n.equal_b(grant_s, "ALL PRIVILEGES") ? " RESTRICT" : ""), usr_si))) use_off(usr_si);
        }
        // These error codes count as success and their text is cleared.
        if (!(0 == ii)) if (z_n.equal_b(z_n.db_error_s, "F-3505", "F-3512", "I-556", "L1144", "L1147", "L1403"))
            {
                ii = 0;
                z_n.err_s = "";
                z_n.db_error_s = "";
            }
        // z_n's error text is cleared after being saved, so the next grant statement starts
        // without it.
        if (!(0 == ii))
        {
            rc_ni.i = ii;
            err_s = z_n.err_s;
            db_error_s = z_n.db_error_s;
            z_n.err_s = "";
            z_n.db_error_s = "";
        }
    }
    /// <summary>
    /// Adds the role's logins for the parsed permission and, unless that is already ZZZZ, for ZZZZ
    /// as well.
    /// </summary>
    private void add_user4_v(string dbo_inp_out_lnk_si, string usr_si)
    {
        if (!z_n.equal_b(define_table_permission_s, "ZZZZ")) add_user2_v(dbo_inp_out_lnk_si, "ZZZZ", usr_si);
        add_user2_v(dbo_inp_out_lnk_si, define_table_permission_s, usr_si);
    }
    /// <summary>
    /// An empty lnk_si stands for the three roles DBO, INP and OUT; otherwise only LNK is added.
    /// </summary>
    private void add_user2_permission_v(string lnk_si, string permission_si, string usr_si)
    {
        if (z_n.equal_b(lnk_si, ""))
        {
            add_user2_v("DBO", permission_si, usr_si);
            add_user2_v("INP", permission_si, usr_si);
            add_user2_v("OUT", permission_si, usr_si);
        }
        else add_user2_v("LNK", permission_si, usr_si);
    }
    private void add_user2_v(string dbo_inp_out_lnk_si, string usr_si)
    {
        add_user2_v(define_table_real_test_s, dbo_inp_out_lnk_si, define_table_permission_s, usr_si);
    }
    private void add_user2_v(string dbo_inp_out_lnk_si, string permission_si, string usr_si)
    {
        add_user2_v(define_table_real_test_s, dbo_inp_out_lnk_si, permission_si, usr_si);
    }
    /// <summary>
    /// A TEST side also grants to the REAL login of the same role, adding the REAL one first.
    /// </summary>
    private void add_user2_v(string real_test_si, string dbo_inp_out_lnk_si, string permission_si, string usr_si)
    {
        if (!z_n.equal_b(real_test_si, "REAL")) add_user_v("REAL", dbo_inp_out_lnk_si, permission_si, usr_si);
        add_user_v(real_test_si, dbo_inp_out_lnk_si, permission_si, usr_si);
    }
    /// <summary>
    /// Skips the login of the current connection: same side, same role initial as usr_si and same
    /// default permission. On MySQL each login is added for the hosts %, the server name and
    /// LOCALHOST.
    /// </summary>
    private void add_user_v(string real_test_si, string dbo_inp_out_lnk_si, string permission_si, string usr_si)
    {
        if (z_n.equal_b(z_n.real_test_s, real_test_si) && z_n.substring_s(usr_si, 0, 1) == (0 < z_n.length(dbo_inp_out_lnk_si) ? z_n.substring_s(dbo_inp_out_lnk_si, 0, 1) : "*") && z_mt_n.sql_permission_s() == permission_si) return;
        string login_id_s = get_login_id_s(real_test_si, dbo_inp_out_lnk_si, permission_si);
        user_s = user_s + (z_n.equal_b(user_s, "") ? "" : ",") + login_id_s;
        // ---mysqlはホストを付ける
        if ('L' == z_n.db_c) user_s = user_s + "@'%'," + login_id_s + "@'" + z_n.server_name_s + "'," + login_id_s + "@'LOCALHOST'";
    }
    // --- テーブル名分解後には必ずここに記入する ---
    public bool define_table_b(string table_si, string usr_si)
    {
        // Parses a possibly dotted table name into the define_table_* fields, resetting them
        // first. The part after the last dot is the bare name, upper-cased. The part before it is
        // the prefix, from which side, MAST/WORK, user letter and permission are read at fixed
        // positions from its end. Returns false only for an over-long name, and the fields are
        // filled even then.
        int i, j;
        bool b = true;
        i = -1;
        j = -1;
        // --- 初期化 ---
        define_table_top_s = "";
        define_table_top2_s = "";
        define_table_top_sys_s = "";
        define_table_use_s = "";
        define_table_real_test_s = z_n.real_test_s;
        define_table_mast_work_s = "MAST";
        define_table_user_s = "";
        // Without a dot, the whole input is both the bare name and the user name, the side is the
        // current one and MAST is assumed.
        define_table_name_s = define_table_name_user_s = table_si;
        // Names ending in _TABLE, or in the 実-based suffix tested below, may have a form length of
        // at most 28; all others at most 30.
        if (!z_n.equal_b(table_si, "") && -1 != (i = z_n.last_index(table_si, '.')))
        {
            define_table_top_s = z_n.to_upper_s(z_n.substring_s(table_si, 0, i + 1));
            define_table_top2_s = z_n.to_upper_s(z_n.substring_s(table_si, 0, i));
            define_table_name_s = z_n.to_upper_s(z_n.substring_s(table_si, i + 1));
            // --- TABLE名長制限28桁 ---
            if ((z_n.ends_with_b(z_n.to_upper_s(define_table_name_s), "_TABLE") || z_n.ends_with_b(define_table_name_s, "実" + 34920)) && z_n.form_length(define_table_name_s) > 28)
            {
                z_n.err_s = "NAME Form length > 28 (" + define_table_name_s + ")";
                b = false;
            }
            else
            {
                if (z_n.form_length(define_table_name_s) > 30)
                {
                    z_n.err_s = "NAME Form length > 30 (" + define_table_name_s + ")";
                    b = false;
                }
            }
            define_table_top_sys_s = define_table_top_s;
        }
        // The default permission is the first four characters of the bare name, or ZZZZ for
        // shorter names.
        define_table_permission_s = 3 < z_n.length(define_table_name_s) ? z_n.substring_s(define_table_name_s, 0, 4) : "ZZZZ";
        // With two or more dots, define_table_name_user_s becomes the part after the second-last
        // dot, so DB.SCH.T gives SCH.T.
        if (!(-1 == i)) if (!(-1 == (j = z_n.last_index(table_si, '.', i - 1)))) define_table_name_user_s = z_n.to_upper_s(z_n.substring_s(table_si, j + 1));
        //--- X_US.DBO.Y はSCHEMA扱いにします。末尾はK,M,Wいづれか
        string c = "M";
        // A prefix ending in .DBO. and longer than 13 characters has its permission, MAST/WORK
        // letter and REAL/TEST letter at 9, 11 and 13 positions from the end. Example:
        // I_S_R_M_ABCD.DBO. gives ABCD, MAST, REAL and the system prefix I_S_R_M_ZZZZ.DBO..
        if (z_n.ends_with_b(define_table_top_s, ".DBO."))
        {
            if (z_n.length(define_table_top_s) > 13)
            {
                define_table_permission_s = z_n.substring_s(define_table_top_s, z_n.length(define_table_top_s) - 9, 4);
                define_table_mast_work_s = 'M' == z_n.get_c(define_table_top_s, z_n.length(define_table_top_s) - 11) ? "MAST" : "WORK";
                define_table_real_test_s = 'R' == z_n.get_c(define_table_top_s, z_n.length(define_table_top_s) - 13) ? "REAL" : "TEST";
                define_table_top_sys_s = z_n.substring_s(define_table_top_s, 0, z_n.length(define_table_top_s) - 11) + "M_ZZZZ" + z_n.substring_s(define_table_top_s, z_n.length(define_table_top_s) - 5);
            }
        }
        else
        {
            // Other prefixes over 9 characters: the character 7 from the end is M or W in the
            // MAST/WORK form, so I_S_R_M_ABCD. gives ABCD, MAST, REAL and I_S_R_M_ZZZZ.. Any other
            // letter there is a user letter: D means MAST with the permission taken from the bare
            // name, other letters mean WORK with the permission from the prefix, and the system
            // prefix uses D_ZZZZ.
            if (z_n.length(define_table_top_s) > 9)
            {
                if (z_n.equal_b(z_n.get_c(define_table_top_s, z_n.length(define_table_top_s) - 7), 'M', 'W'))
                {
                    define_table_permission_s = z_n.substring_s(define_table_top_s, z_n.length(define_table_top_s) - 5, 4);
                    define_table_mast_work_s = 'M' == z_n.get_c(define_table_top_s, z_n.length(define_table_top_s) - 7) ? "MAST" : "WORK";
                }
                else
                {
                    c = "D";
                    define_table_user_s = z_n.substring_s(define_table_top_s, z_n.length(define_table_top_s) - 7, 1);
                    if (z_n.equal_b(define_table_user_s, "D"))
                    {
                        if (3 < z_n.length(define_table_name_s)) define_table_permission_s = z_n.substring_s(define_table_name_s, 0, 4);
                        else define_table_permission_s = "ZZZZ";
                        define_table_mast_work_s = "MAST";
                    }
                    else
                    {
                        // ---5桁時
                        define_table_permission_s = z_n.substring_s(define_table_top_s, z_n.length(define_table_top_s) - 5, 4);
                        define_table_mast_work_s = "WORK";
                    }
                }
                define_table_real_test_s = 'R' == z_n.get_c(define_table_top_s, z_n.length(define_table_top_s) - 9) ? "REAL" : "TEST";
                define_table_top_sys_s = z_n.substring_s(define_table_top_s, 0, z_n.length(define_table_top_s) - 7) + c + "_ZZZZ" + z_n.substring_s(define_table_top_s, z_n.length(define_table_top_s) - 1);
            }
            else if (z_n.equal_b(z_mt_n.db_n.user_sep_s, "") && 9 == z_n.length(define_table_top_s))
            {
                // Without separators, a 9-character prefix is read the same way one position
                // closer to the end, so ISRDABCD. gives user D, MAST, REAL and ISRDZZZZ..
                c = "D";
                define_table_user_s = z_n.substring_s(define_table_top_s, z_n.length(define_table_top_s) - 6, 1);
                if (z_n.equal_b(define_table_user_s, "D"))
                {
                    if (3 < z_n.length(define_table_name_s)) define_table_permission_s = z_n.substring_s(define_table_name_s, 0, 4);
                    else define_table_permission_s = "ZZZZ";
                    define_table_mast_work_s = "MAST";
                }
                else
                {
                    // ---5桁時
                    define_table_permission_s = z_n.substring_s(define_table_top_s, z_n.length(define_table_top_s) - 5, 4);
                    define_table_mast_work_s = "WORK";
                }
                define_table_real_test_s = 'R' == z_n.get_c(define_table_top_s, z_n.length(define_table_top_s) - 7) ? "REAL" : "TEST";
                define_table_top_sys_s = z_n.substring_s(define_table_top_s, 0, z_n.length(define_table_top_s) - 6) + c + "ZZZZ" + z_n.substring_s(define_table_top_s, z_n.length(define_table_top_s) - 1);
            }
        }
        if (z_n.equal_b(define_table_real_test_s, "")) define_table_real_test_s = z_n.real_test_s;
        // The part before the second-last dot is the MSSQL database used by use_on, so DB for
        // DB.SCH.T.
        if (0 < j) define_table_use_s = z_n.substring_s(table_si, 0, j);
        // --- FIREBIRDだけ ---
        if ('D' == z_n.db_c && 1 < z_n.length(table_si))
        {
            // For db_c 'D' the name itself carries the codes: the first letter R or T gives the
            // side, a second letter D gives MAST (anything else WORK), the next four give the
            // permission, and the bare name starts at the third character. So RDABCDX gives REAL,
            // MAST, ABCD and the name ABCDX.
            define_table_top_s = define_table_top2_s = z_n.substring_s(table_si, 0, 2);
            if (5 < z_n.length(table_si)) define_table_permission_s = z_n.substring_s(table_si, 2, 4);
            define_table_real_test_s = 'R' == z_n.get_c(table_si, 0) ? "REAL" : "TEST";
            define_table_mast_work_s = 'D' == z_n.get_c(table_si, 1) ? "MAST" : "WORK";
            define_table_top_sys_s = z_n.substring_s(define_table_top_s, 0, 1) + "D";
            define_table_name_s = z_n.substring_s(table_si, 2);
        }
        // Oracle and HirDB default the user letter to D, which the catalog queries then filter on.
        if (z_n.equal_b(z_n.db_c, 'H', 'O') && z_n.equal_b(define_table_user_s, "")) define_table_user_s = "D";
        return b;
    }
    // --- 情報テーブル検索 ---
    public int select_etc(System.Collections.ArrayList a_ai, string head_si)
    {
        // Clears a_ai and fills it with KEY2/ETC pairs for the key ZZZZZZ_ plus head_si, from the
        // REAL or TEST dictionary database according to z_n.test_s; any query failure returns 1.
        // For head @, the row ZZZZZZ_DATE_ plus the language also sets the date order (Y, M or D,
        // anything else becomes Y) and the separator (its second character, default -). So md/
        // gives M and /.
        int i = 0;
        int i_c;
        string sql_s = "";
        z_n.clear_v(a_ai);
        // --- ETC展開テーブル ---
        sql_s = "SELECT ZZZZZZ_KEY2,ZZZZZZ_ETC FROM " + (z_n.equal_b(z_n.test_s, "REAL") ? m_real_dbo_zzzzzz_s() : m_test_dbo_zzzzzz_s()) + "_ETC_TABLE WHERE ZZZZZZ_KEY1='ZZZZZZ_" + head_si + "' AND Z_CANCEL=' ' ORDER BY 1";
        // i is 0 here, so this tests the query for success. Results arrive in sql_a as flat pairs.
        if (!(i == sql_dbo_zzzz_real_test(sql_s))) return 1;
        for (i_c = 0; z_n.count(sql_a) > i_c; i_c += 2)
        {
            z_n.add_v(a_ai, new ii_data_l((string)z_n.get_n(sql_a, i_c), (string)z_n.get_n(sql_a, i_c + 1), "", z_n));
            // --- 日付変換 ---
            if (z_n.equal_b(head_si, "@"))
                if ("ZZZZZZ_DATE_" + z_n.lang_s == (string)z_n.get_n(sql_a, i_c))
                {
                    sql_s = z_n.to_upper_s((string)z_n.get_n(sql_a, i_c + 1));
                    z_n.date_ymd_s = 0 < z_n.length(sql_s) ? z_n.substring_s(sql_s, 0, 1) : "Y";
                    if (!z_n.equal_b(z_n.date_ymd_s, "M", "D")) z_n.date_ymd_s = "Y";
                    z_n.date_sep_s = 1 < z_n.length(sql_s) ? z_n.substring_s(sql_s, 1, 1) : "-";
                }
        }
        return 0;
    }
    /// <summary>
    /// Closes through the bound executor with commit_ii, ignoring any exception, then sets sw_sql
    /// to sw_ii. With 0 the next sql call prepares a new executor; with a nonzero value it skips
    /// preparation. Nothing happens if no executor was prepared.
    /// </summary>
    public void sql_close_v(int commit_ii, int sw_ii)
    {
        if (0 == sw_sql) return;
        try
        {
            close_g(commit_ii);
        }
        catch (System.Exception)
        {
        }
        sw_sql = sw_ii;
    }
    /// <summary>
    /// Name of the REAL-side database or schema holding the dictionary objects, built by db_n.db_s
    /// for the current db_c. Queries append table names such as _I_DICTIONARY_TABLE to it.
    /// </summary>
    public string m_real_dbo_zzzzzz_s()
    {
        return z_mt_n.db_n.db_s("_MM", "REAL", "DBO", "ZZZZ", "ZZ", z_n.db_c, z_n);
    }
    /// <summary>
    /// The same for the TEST side; select_etc picks it when z_n.test_s is not REAL.
    /// </summary>
    public string m_test_dbo_zzzzzz_s()
    {
        return z_mt_n.db_n.db_s("_MM", "TEST", "DBO", "ZZZZ", "ZZ", z_n.db_c, z_n);
    }
    // --- トリガー名からテーブル名 ---
    public string trig_table_s(string trig_si)
    {
        if (z_n.ends_with_b(trig_si, "_TRIG")) return z_n.substring_s(trig_si, 0, z_n.length(trig_si) - 4) + "TABLE";
        else if (z_n.ends_with_b(trig_si, "_TRIGU") || z_n.ends_with_b(trig_si, "_TRIGI") || z_n.ends_with_b(trig_si, "_TRIGD")) return z_n.substring_s(trig_si, 0, z_n.length(trig_si) - 5) + "TABLE";
        else if (z_n.ends_with_b(trig_si, "引金")) return z_n.substring_s(trig_si, 0, z_n.length(trig_si) - 2) + "実" + 34920;
        else if (z_n.ends_with_b(trig_si, "引金U") || z_n.ends_with_b(trig_si, "引金I") || z_n.ends_with_b(trig_si, "引金D")) return z_n.substring_s(trig_si, 0, z_n.length(trig_si) - 3) + "実" + 34920;
        return trig_si + "_TABLE";
    }
}
