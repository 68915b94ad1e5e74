public partial class ii_program_l {

    /// <summary>
    /// Uses the program's current line and column as the base position only when kind_si matches
    /// DATA or START; any other kind places the item at its own line and column from zero.
    /// </summary>
    public void display_v(int edit_ii, ii_data_l data_ni, string kind_si) {
        display_v(edit_ii, data_ni, displayHelper.equal_b(kind_si, "DATA", "START") ? line : 0,
            displayHelper.equal_b(kind_si, "DATA", "START") ? column : 0);
    }
    // ｱﾗｲﾒ/I:(paint_list_ni)str-表示形式,取扱ｸﾗｽ.int-行,int-開始列,int-文字数,chr-色
    public void display_v(string s_si, int line_ii, int column_ii, int length0_ii, char color_ci) {
        // Queues literal text with the helper's default font and a brush picked by the
        // one-character colour code, bypassing all per-item formatting.
        paint_list_n.add_v(s_si, line_ii, column_ii, length0_ii, displayHelper.font_s, displayHelper.Font_n, displayHelper.Brush_n(color_ci), displayHelper,
            host);
    }
    public void display_v(int edit_ii) {
        // Draws the current item now_n at the program's current line and column.
        display_v(edit_ii, now_n, line, column);
    }
    // ｱﾗｲﾒ/I: (paint_list_ni)int-編集 0:なし 1:あり 2:符号なしの変更のみ,ptr-表示内容,int-行,int-開始列
    public void display_v(int edit_ii, ii_data_l data_ni, int line_ii, int column_ii) {
        if (null == data_ni) return;
        int a, c;
        string d = data_ni.data_s;
        if ('N' == data_ni.mark2_c) return;
        // Editing is skipped for edit_ii 0 or an empty value; later steps still truncate the text
        // and queue it.
        if (edit_ii != 0 && !displayHelper.equal_b(d, "")) {
            if (displayHelper.equal_b(data_ni.type1_s, "+", "-")) {
                // Unless type2_c is Z or E, a value made only of 0, '.' and '-' (such as "-0.00")
                // becomes empty, so zero shows as blank.
                if (!displayHelper.equal_b(data_ni.type2_c, 'Z', 'E')) {
                    for (a = 0; a < displayHelper.length(d); a++)
                        if (displayHelper.equal_b(displayHelper.get_c(d, a), '0', '.', '-')) { }
                        else break;
                    if (a == displayHelper.length(d)) d = "";
                }
                if (!displayHelper.equal_b(d, "")) {
                    a = displayHelper.last_index(d, '.');
                    // length2 is the number of decimals: with "12.3" and length2 2, a is 2, one
                    // decimal exists, and one 0 is appended to give "12.30"; extra decimals are
                    // cut off instead of rounded.
                    if (0 != data_ni.length2) {
                        if (-1 == a) {
                            a = displayHelper.length(d);
                            d += ".";
                        }
                        if (displayHelper.length(d) - a - 1 < data_ni.length2)
                            d += displayHelper.pad_end_s("", data_ni.length2 - (displayHelper.length(d) - a - 1), '0');
                        else if (displayHelper.length(d) - a - 1 > data_ni.length2)
                            d = displayHelper.substring_s(d, 0, data_ni.length2 + a + 1);
                    }
                    else if (-1 != a) d = displayHelper.substring_s(d, 0, a);
                    else a = displayHelper.length(d);
                    if (!displayHelper.equal_b(data_ni.type2_c, 'C', 'E')) {
                        // A leading minus is not counted as a digit, so "-1234567" gives a = 7.
                        if (1 < displayHelper.length(d) && '-' == displayHelper.get_c(d, 0)) a--;
                        c = (a - 1) / 3;
                        // Commas are inserted only if all (a-1)/3 of them fit in the spare width
                        // length0 minus the text length; otherwise the digits stay ungrouped.
                        if (0 < c && c <= data_ni.length0 - displayHelper.length(d)) {
                            // c counts the digits before the first comma: for 7 digits it is 1,
                            // giving "-1,234,567"; the minus sign does not decrement it, and
                            // reaching the last digit or a '.' sets c to -1 to stop grouping.
                            c = a % 3;
                            if (0 == c) c = 3;
                            string f = d;
                            d = "";
                            for (a = 0; displayHelper.length(f) > a; a++) {
                                d += displayHelper.get_c(f, a);
                                if (a + 1 == displayHelper.length(f) || '.' == displayHelper.get_c(f, a + 1)) c = -1;
                                if (-1 != c && '-' != displayHelper.get_c(f, a)) c--;
                                if (0 == c) {
                                    d += ",";
                                    c = 3;
                                }
                            }
                        }
                    }
                }
                // Right-aligns to length0; text still longer than the field is replaced by a field
                // of '?' characters.
                d = displayHelper.pad_start_s(d, data_ni.length0);
                if (data_ni.length0 < displayHelper.length(d))
                    d = displayHelper.pad_start_s("", data_ni.length0, '?');
                else if (-1 != (a = displayHelper.last_index(d, '.'))) {
                    // Trailing zeros after the point are removed, and the point too once it is
                    // reached, e.g. "1,200.00" becomes "1,200".
                    for (a = displayHelper.length(d) - 1; 0 < a; a--)
                        if ('0' == displayHelper.get_c(d, a)) d = displayHelper.substring_s(d, 0, a);
                        else if ('.' == displayHelper.get_c(d, a)) {
                            d = displayHelper.substring_s(d, 0, a);
                            break;
                        } else break;
                }
            }
            if (displayHelper.equal_b(data_ni.type1_s, "D", "T", "E")
                && displayHelper.equal_b(displayHelper.length(d), 8, 12, 14, 17)) {
                int k = 0;
                // For type D a 17-digit value keeps only its first 8 digits.
                if (displayHelper.equal_b(data_ni.type1_s, "D") && 17 == displayHelper.length(d))
                    d = displayHelper.substring_s(d, 0, 8);
                // k becomes 1 only when length0 reaches the width paired with the digit count: 10
                // for 8, 16 for 12, 19 for 14, 23 for 17.
                if (8 == displayHelper.length(d) && 10 <= data_ni.length0
                    || 12 == displayHelper.length(d) && 16 <= data_ni.length0
                    || 14 == displayHelper.length(d) && 19 <= data_ni.length0
                    || 17 == displayHelper.length(d) && 23 <= data_ni.length0)
                    k = 1;
                d = displayHelper.date_time_edit_s(d, k);
            }
        }
        // Every call except edit 2 restores Brush_n from a copy of org_Brush_n; edit 2 keeps the
        // brush already set.
        if (2 != edit_ii) data_ni.Brush_n = (System.Drawing.Brush)data_ni.org_Brush_n.Clone();
        if (displayHelper.length(d) > data_ni.length0)
            d = displayHelper.substring_s(d, 0, data_ni.length0);
        // The item's own line and column are offsets from line_ii and column_ii.
        paint_list_n.add_v(
            displayHelper.set_display_s(data_ni.type2_c, d), line_ii + data_ni.line, column_ii + data_ni.column, data_ni.length0,
            data_ni.font_s, data_ni.Font_n, data_ni.Brush_n, displayHelper, host
        );
    }
    /// <summary>
    /// Builds one JOIN clause from the pending join fields, appends it to join_a and resets the
    /// command, key and ON fields for the next join; the table name and alias lists are left as
    /// they are.
    /// </summary>
    private void join_after_v() {
        // 表示の都合上、from文と同じ位置から記述
        string b = " ON  ";

        keyParts = displayHelper.split_sx(join_key_s, ',');
        for (displayIndex = 0; displayIndex < displayHelper.count(keyParts); displayIndex++) {
            // Each non-blank entry of join_key_s overwrites the other-side key at the same index;
            // blank entries keep the existing key.
            if (!displayHelper.equal_b(displayHelper.trim_s(keyParts[displayIndex]), "")) {
                displayHelper.remove_v(join_key_othor_a, displayIndex);
                displayHelper.insert_v(join_key_othor_a, displayIndex, displayHelper.trim_s(keyParts[displayIndex]));
            }
        }

        // The clause always uses the last alias pair added.
        aliasIndex = displayHelper.count(join_alias_my_a) - 1;
        string c = (string)displayHelper.get_n(join_alias_my_a, aliasIndex);
        statement.s = displayHelper.ends_with_b(join_cmd_s, "2") ? displayHelper.substring_s(join_cmd_s, 0, displayHelper.length(join_cmd_s) - 1) : join_cmd_s;
        // A trailing "2" is dropped before building the keyword, so LEFT2 gives "LEFT OUTER JOIN
        // table alias", INNER gives "INNER JOIN", and COMMA gives just ",".
        statement.s =
            (displayHelper.equal_b(join_cmd_s, "COMMA") ? "," : statement.s + (!displayHelper.equal_b(statement.s, "INNER") ? " OUTER" : "") + " JOIN ")
            + join_table_s
            + " "
            + c +
            displayHelper.new_line_s();
        if (!displayHelper.equal_b(join_cmd_s, "COMMA")) {
            // Keys are paired by index, so join_key_othor_a needs at least as many entries as
            // join_key_my_a; the first condition starts with ON and later ones with AND.
            for (displayIndex = 0; displayIndex < displayHelper.count(join_key_my_a); displayIndex++) {
                statement.s +=
                    b
                    + (string)displayHelper.get_n(join_alias_my_a, aliasIndex)
                    + "." + (string)displayHelper.get_n(join_key_my_a, displayIndex)
                    + "="
                    + (string)displayHelper.get_n(join_alias_other_a, aliasIndex)
                    + "."
                    + (string)displayHelper.get_n(join_key_othor_a, displayIndex)
                    + displayHelper.new_line_s();
                b = " AND ";
            }
            if (!displayHelper.equal_b(displayHelper.trim_s(join_on_s), "")) {
                statement.s += b + "(" + join_on_s + ")" + displayHelper.new_line_s();
                b = " AND ";
            }
            // Commands without the trailing "2" also restrict the joined table to rows whose
            // Z_CANCEL is a blank.
            if (!displayHelper.ends_with_b(join_cmd_s, "2")) {
                statement.s +=
                    b
                    + (string)displayHelper.get_n(join_alias_my_a, aliasIndex)
                    + ".Z_CANCEL=' '"
                    + displayHelper.new_line_s();
            }
        }
        displayHelper.add_v(join_a, statement.s);
        join_cmd_s = "";
        join_key_s = "";
        join_on_s = "";

        // The key lists are emptied so the next join's keys don't mix with this one's.
        displayHelper.clear_v(join_key_my_a);
        displayHelper.clear_v(join_key_othor_a);
    }
}
