/*
 * Interprets statement bodies that end in a closing brace, working on named data items: compute
 * evaluates arithmetic assignments, read fills items from one CSV record, output appends values to
 * a shared list, write_i emits one CSV line, and insert and replace_i build SQL and run it through
 * sql_usr. Parsing is sequential: each method pulls words with edit_word_b and then checks the
 * delimiter left in edit_c, so the methods share the cursor state of the partial class.
 * Assignments go through w_data_set_i, which stores into whatever item w_set_name_b last made
 * current in w_data_n. Most methods return 0 on success, 9 when the text cannot be parsed or a
 * name is unknown, and 5 when a value fails conversion, reading or storing; SQL results are passed
 * through.
 */
using System.Collections;

public partial class ii_section_l{
    /// <summary>
    /// Evaluates assignments of the form target=a op b, or target op followed by b, each ending at
    /// a comma (another assignment follows) or a closing brace. The target's type decides the
    /// arithmetic: types "+" and "-" use decimal with length2 fraction digits, "F" uses double, and
    /// any other type uses decimal with no fraction handling. compute_cut_ii chooses the fraction
    /// handling: 0 rounds, 1 cuts the text, and any other value keeps full precision.
    /// </summary>
    int compute(int compute_cut_ii){
        ii_zz_l l = new ii_zz_l();
        ii_zz_l result_n = new ii_zz_l();
        ii_zz_l type_c_n = new ii_zz_l();
        char l_c;
        decimal value_d;
        decimal value2_d;
        double value_o;
        double value2_o;
        char type_c;
        int l_i;
        value_d = z_n.decimal_d(0);
        value2_d = z_n.decimal_d(0);
        value_o = 0;
        value2_o = 0;
        type_c = ' ';
        // Reads the first target name; the operator or '=' that ends it stays in edit_c and
        // decides below which form the statement has.
        if (!edit_word_b(l, "+-*=/%"))
            return 9;
        if (!w_set_name_b(l.s))
            return 9;
        while (true){
            if (z_n.equal_b(w_data_n.type1_s, "+", "-")){
                type_c = z_n.get_c(w_data_n.type1_s, 0);
                l_i = w_data_n.length2;
            } else{
                l_i = 0;
                // -1 matches neither the round case nor the cut case below, so these targets keep
                // full precision.
                compute_cut_ii = -1;
                if (z_n.equal_b(w_data_n.type1_s, "F"))
                    type_c = z_n.get_c(w_data_n.type1_s, 0);
                else
                    type_c = '+';
            }
            // Form target=a op b: the first operand is read and resolved through set_data_b, and
            // the operator that ends it becomes l_c.
            if (z_n.equal_b(edit_c, '=')){
                if (!edit_word_b(l, "+*-/%"))
                    return 9;
                if (!set_data_b(l, type_c_n, l.s))
                    return 9;
            }
            else{
                // When the name was followed by an operator, the target's current value is the
                // left operand, and edit_left_b has to find the '=' that follows.
                l.s = w_data_n.data_s;
                if (!edit_left_b("="))
                    return 9;}
            // Saved here because the next edit_word_b overwrites edit_c with ',' or '}'.
            l_c = edit_c;
            if (z_n.equal_b(type_c, 'F')){
                value_o = z_n.to_double_o(l.s, 1, 0);
            }
            else
                value_d = z_n.to_decimal_d(l.s, type_c, z_n.decimal_d(0), 1);
            // z_n.return_b reports whether the last conversion succeeded, so a non-numeric left
            // operand ends the statement with 5.
            if (!z_n.return_b)
                return 5;
            if (!edit_word_b(l, ",}"))
                return 9;
            if (!set_data_b(l, type_c_n, l.s))
                return 9;
            if (z_n.equal_b(type_c, 'F')){
                value2_o = z_n.to_double_o(l.s, 1, 0);
                if (!z_n.return_b)
                    return 5;
                // Any other value of l_c applies no operation, and the left operand is stored
                // unchanged.
                if (z_n.equal_b(l_c, '+'))
                    value_o += value2_o;
                else if (z_n.equal_b(l_c, '-'))
                    value_o -= value2_o;
                else if (z_n.equal_b(l_c, '*'))
                    value_o *= value2_o;
                else if (z_n.equal_b(l_c, '/'))
                    value_o /= value2_o;
                else if (z_n.equal_b(l_c, '%'))
                    value_o %= value2_o;
                result_n.s = z_n.to_string_s(value_o);
            }
            else{
                value2_d = z_n.to_decimal_d(l.s, '-', z_n.decimal_d(0), 1);
                if (!z_n.return_b)
                    return 5;
                if (z_n.equal_b(l_c, '+'))
                    value_d += value2_d;
                else if (z_n.equal_b(l_c, '-'))
                    value_d -= value2_d;
                else if (z_n.equal_b(l_c, '*'))
                    value_d *= value2_d;
                else if (z_n.equal_b(l_c, '/'))
                    value_d /= value2_d;
                else if (z_n.equal_b(l_c, '%'))
                    value_d %= value2_d;
                // decimal.Round defaults to banker's rounding: with l_i 2, 2.345 becomes 2.34 and
                // 2.355 becomes 2.36.
                if (z_n.equal_b(compute_cut_ii, 0))
                    value_d = decimal.Round(value_d, l_i);
                result_n.s = z_n.to_string_s(value_d);
                if (z_n.equal_b(compute_cut_ii, 1)){
                    int i_i;
                    // Cuts the text rather than the number, and only when the text has a '.'. For
                    // "12.3456" with l_i 2, the point is at 2, so i_i becomes 5 and the result is
                    // "12.34". With l_i 0 the point itself is dropped, giving "12".
                    if (!z_n.equal_b((i_i = z_n.index(result_n.s, '.')), -1)){
                        if (0 < l_i)
                            i_i = i_i + (l_i + 1);
                        result_n.s = z_n.substring_s(result_n.s, 0, i_i);
                    }
                }
            }
            // Stores the result into the current target; a failed store ends the statement with 5.
            if (!z_n.equal_b(w_data_set_i(result_n.s), 0))
                return 5;
            if (z_n.equal_b(edit_c, '}'))
                return 0;
            // After a comma, reads the next target name. An empty name keeps the current target,
            // so the next assignment writes to the same item.
            if (edit_word_b(l, "+*-/%=")){
                if (!z_n.equal_b(l.s, ""))
                    if (!w_set_name_b(l.s))
                        return 9;
            }
            else
                break;}
        // Reached only when no further assignment can be read after a comma.
        return 9;
    }
    /// <summary>
    /// Reads one record through read_ni, splits it as CSV, and assigns the fields by position to
    /// the names listed up to the closing brace.
    /// </summary>
    int read(ii_read_l read_ni){
        ii_zz_l l = new ii_zz_l();
        int l_i;
        int i_i;
	    ArrayList csv_a;
        csv_a = new ArrayList();
        // A read result of 1 is passed back unchanged; any other nonzero result becomes 5.
        if (!z_n.equal_b(l_i = read_ni.read(), 0))
            if (z_n.equal_b(l_i, 1))
                return 1;
            else
                return 5;
        z_n.csv_in_v(csv_a, read_ni.data_s, read_ni.file_s);
        i_i = 0;
        while (true){
            if (!edit_word_b(w_s_n, ",}"))
                return 9;
            // An empty name skips its field, because i_i still advances: names A, (empty), B
            // against fields x,y,z give A=x and B=z.
            if (!z_n.equal_b(w_s_n.s, "")){
                if (!w_set_name_b(w_s_n.s))
                    return 9;
                // Names beyond the last field get an empty string instead of failing.
                if (i_i < z_n.count(csv_a))
                    l.s = ((string)z_n.get_n(csv_a, i_i));
                else
                    l.s = "";
                if (!z_n.equal_b(w_data_set_i(l.s), 0))
                    return 5;}
            if (!z_n.equal_b(edit_c, ','))
                break;
            i_i++;
        }
        return 0;}
    /// <summary>
    /// Aligns the table in opt1_s (output, alias O) with the table in opt2_s (input, alias I). Rows
    /// are matched on the comma-separated key columns in opt3_s, and the columns in opt4_s are
    /// compared and copied; opt5_s and opt6_s add conditions on the output and input sides. A row
    /// counts as active when Z_CANCEL is ' '. Up to three statements run in order (cancel, update,
    /// insert); cmd2_s decides which of them run and whether cancelled input rows count. The first
    /// nonzero sql_usr result is returned.
    /// </summary>
    int replace_i(){
        string[] l_as;
        string[] l_bs;
        string l_s;
        string output_cond_s;
        string l_s2;
        string input_cond_s;
        ii_zz_l l_n = new ii_zz_l();
        int l_i;
        l_i = 0;
        if (z_n.equal_b(opt1_s, ""))
            {z_n.err_s = "OUTPUT TABLE NAME IS NULL";
            return 1;}
        if (z_n.equal_b(opt2_s, ""))
            {z_n.err_s = "INPUT TABLE NAME IS NULL";
            return 1;}
        if (z_n.equal_b(opt3_s, ""))
            {z_n.err_s = "KEYS NAME IS NULL";
            return 1;}
        // l_as[0] is the selected column of the EXISTS subqueries below, so opt3_s must yield at
        // least one key.
        l_as = z_n.split_sx(opt3_s, ',');
        l_bs = z_n.split_sx(opt4_s, ',');
        output_cond_s = "";
        // The extra conditions are wrapped in parentheses so that an OR inside them stays under
        // the AND.
        if (!z_n.equal_b(opt5_s, ""))
            output_cond_s = " AND (" + opt5_s + ")";
        input_cond_s = "";
        if (!z_n.equal_b(opt6_s, ""))
            input_cond_s = " AND (" + opt6_s + ")";
        string from_where_s;
        string column_s;
        // Cancel step. REPLACE_ALL and REPLACE_ALL2 cancel active output rows that have no
        // matching input row, and REPLACE_ALL counts only active input rows as matches.
        // REPLACE_PART and REPLACE_PART_CANCEL cancel active output rows whose matching input row
        // is cancelled.
        if (!z_n.equal_b(cmd2_s, "REPLACE_PART2", "REPLACE_PART_ADD", "REPLACE_PART_ADD2", "REPLACE_PART_CHANGE", "REPLACE_PART_CHANGE2")){
            // The 'M' dialect names the table after FROM and updates through alias O; 'P' and 'F'
            // give the table name with no alias.
            l_s = "UPDATE " + ('M' == z_n.db_c ? "" : opt1_s + " ") + (z_n.equal_b(z_n.db_c, 'P', 'F') ? "" : "O ") + " SET " + z_mt_n.z_update_s("CANCEL", "", "") + ('M' == z_n.db_c ? " FROM " + opt1_s + " O" : "") + " WHERE" + (z_n.equal_b(cmd2_s, "REPLACE_ALL", "REPLACE_ALL2") ? " NOT" : "") + " EXISTS(SELECT " + z_n.dot_string_s(l_as[0]) + " FROM " + opt2_s + " I";
            l_n.s = " WHERE ";
            l_i = 0;
            for (; l_i < z_n.count(l_as); l_i++){
                column_s = l_as[l_i];
                l_s = l_s + l_n.s + z_mt_n.program_n.o_o_s + z_n.dot_string_s(column_s) + "=I." + z_n.dot_string_s(column_s);
                l_n.s = " AND ";
            }
            if (z_n.equal_b(cmd2_s, "REPLACE_PART", "REPLACE_PART_CANCEL"))
                l_s = l_s + " AND I.Z_CANCEL<>' '";
            else if (z_n.equal_b(cmd2_s, "REPLACE_ALL"))
                l_s = l_s + " AND I.Z_CANCEL=' '";
            l_s = l_s + input_cond_s + ")AND " + z_mt_n.program_n.o_o_s + "Z_CANCEL=' '" + output_cond_s;
            if (!z_n.equal_b((l_i = z_mt_n.sql_n.sql_usr(l_s, usr_s)), 0))
                return l_i;
            // REPLACE_PART_CANCEL only cancels; no update or insert follows.
            if (z_n.equal_b(cmd2_s, "REPLACE_PART_CANCEL"))
                return l_i;
        }
        l_s = "";
        from_where_s = "";
        // Only the 'M' dialect lists the output table in this FROM; the other dialects refer to
        // the output row from outside.
        l_n.s = " FROM " + ('M' != z_n.db_c ? "" : opt1_s + " O,") + opt2_s + " I WHERE ";
        l_i = 0;
        for (; l_i < z_n.count(l_as); l_i++){
            column_s = l_as[l_i];
            l_s = l_s + l_n.s + z_mt_n.program_n.o_o_s + z_n.dot_string_s(column_s) + "=I." + z_n.dot_string_s(column_s);
            l_n.s = " AND ";
        }
        // from_where_s keeps only the key join and the input condition, for the per-column
        // subqueries of the generic dialect below.
        from_where_s = l_s + input_cond_s;
        if (!z_n.equal_b(z_n.trim_s(opt4_s), "")){
            l_n.s = " AND(";
            l_i = 0;
            for (; l_i < z_n.count(l_bs); l_i++){
                column_s = l_bs[l_i];
                // Null-aware inequality: a column differs when the two values differ or exactly
                // one of them is NULL. O.C NULL with I.C 5 matches the second term, while both
                // NULL matches no term.
                l_s = l_s + l_n.s + z_mt_n.program_n.o_o_s + z_n.dot_string_s(column_s) + "<>I." + z_n.dot_string_s(column_s) + " OR " + z_mt_n.program_n.o_o_s + z_n.dot_string_s(column_s) + " IS NULL AND I." + z_n.dot_string_s(column_s) + " IS NOT NULL OR " + z_mt_n.program_n.o_o_s + z_n.dot_string_s(column_s) + " IS NOT NULL AND I." + z_n.dot_string_s(column_s) + " IS NULL";
                l_n.s = " OR ";
            }
            // A cancelled output row is selected too, even when no compared column differs.
            l_s = l_s + " OR " + z_mt_n.program_n.o_o_s + "Z_CANCEL<>' ')";
        }
        else
            l_s = l_s + " AND " + z_mt_n.program_n.o_o_s + "Z_CANCEL<>' '";
        // Commands ending in "2" also accept input rows whose Z_CANCEL is not blank.
        if (!z_n.ends_with_b(cmd2_s, "2"))
            l_s = l_s + " AND I.Z_CANCEL=' '";
        // For dialects other than 'M', 'P', 'L' and 'F', this closes the EXISTS opened below, so
        // output_cond_s and the CHANGE/ADD filters apply to the outer UPDATE. 'L' and 'F' close
        // the EXISTS at the end instead, which keeps these filters inside the subquery.
        l_s = l_s + input_cond_s + (z_n.equal_b(z_n.db_c, 'M', 'P', 'L', 'F') ? "" : ")") + output_cond_s;
        // REPLACE_PART_CHANGE updates only active output rows, and REPLACE_PART_ADD only cancelled
        // ones; the other commands update both.
        if (z_n.equal_b(cmd2_s, "REPLACE_PART_CHANGE", "REPLACE_PART_CHANGE2"))
            l_s = l_s + " AND " + z_mt_n.program_n.o_o_s + "Z_CANCEL=' '";
        else if (z_n.equal_b(cmd2_s, "REPLACE_PART_ADD", "REPLACE_PART_ADD2"))
            l_s = l_s + " AND " + z_mt_n.program_n.o_o_s + "Z_CANCEL<>' '";
        l_s2 = "UPDATE " + ('M' == z_n.db_c ? "" : opt1_s) + (z_n.equal_b(z_n.db_c, 'P', 'F') ? "" : " O") + " SET ";
        // 'M' and 'P' update through a join and copy I's columns directly.
        if (z_n.equal_b(z_n.db_c, 'M', 'P')){
            l_s2 = l_s2 + z_mt_n.z_update_s("ADD_CHANGE", z_mt_n.program_n.o_o_s, "");
            if (!z_n.equal_b(z_n.trim_s(opt4_s), "")){
                l_i = 0;
                for (; l_i < z_n.count(l_bs); l_i++){
                    column_s = l_bs[l_i];
                    l_s2 = l_s2 + "," + z_n.dot_string_s(column_s) + "=I." + z_n.dot_string_s(column_s);
                }
            }
        }
        else{
            // 'O' and 'I' assign the whole column list from one correlated row subquery that
            // repeats the key join.
            if (z_n.equal_b(z_n.db_c, 'O', 'I')){
                l_s2 = l_s2 + "(" + z_mt_n.z_update_s("ADD_CHANGE1", z_mt_n.program_n.o_o_s, "");
                if (!z_n.equal_b(z_n.trim_s(opt4_s), "")){
                    l_i = 0;
                    for (; l_i < z_n.count(l_bs); l_i++){
                        column_s = l_bs[l_i];
                        l_s2 = l_s2 + "," + z_n.dot_string_s(column_s);
                    }
                }
                l_s2 = l_s2 + ")=(SELECT " + z_mt_n.z_update_s("ADD_CHANGE2", z_mt_n.program_n.o_o_s, "");
                if (!z_n.equal_b(z_n.trim_s(opt4_s), "")){
                    l_i = 0;
                    for (; l_i < z_n.count(l_bs); l_i++){
                        column_s = l_bs[l_i];
                        l_s2 = l_s2 + ",I." + z_n.dot_string_s(column_s);
                    }
                }
                l_n.s = " FROM " + opt2_s + " I WHERE ";
                l_i = 0;
                for (; l_i < z_n.count(l_as); l_i++){
                    column_s = l_as[l_i];
                    l_s2 = l_s2 + l_n.s + z_mt_n.program_n.o_o_s + z_n.dot_string_s(column_s) + "=I." + z_n.dot_string_s(column_s);
                    l_n.s = " AND ";
                }
                l_s2 = l_s2 + input_cond_s + ")";
            }
            else{
                // Other dialects fetch each copied column with its own correlated subquery built
                // from from_where_s.
                l_s2 = l_s2 + z_mt_n.z_update_s("ADD_CHANGE", z_mt_n.program_n.o_o_s, "");
                if (!z_n.equal_b(z_n.trim_s(opt4_s), "")){
                    l_i = 0;
                    for (; l_i < z_n.count(l_bs); l_i++){
                        column_s = l_bs[l_i];
                        l_s2 = l_s2 + "," + z_n.dot_string_s(column_s) + "=(SELECT I." + z_n.dot_string_s(column_s) + from_where_s + ")";
                    }
                }
            }
            l_s2 = l_s2 + " WHERE EXISTS(SELECT 'X' ";
        }
        l_s2 = l_s2 + l_s;
        if (z_n.equal_b(z_n.db_c, 'L', 'F'))
            l_s2 = l_s2 + ")";
        if (!z_n.equal_b((l_i = z_mt_n.sql_n.sql_usr(l_s2, usr_s)), 0))
            return l_i;
        // The CHANGE commands stop before inserting; REPLACE_PART_CANCEL has already returned
        // earlier.
        if (z_n.equal_b(cmd2_s, "REPLACE_PART_CHANGE", "REPLACE_PART_CHANGE2", "REPLACE_PART_CANCEL"))
            return l_i;
        // Insert step: copies input rows whose key has no row in the output table, with the key
        // columns and the compare columns.
        l_s2 = "INSERT INTO " + opt1_s + "(" + z_mt_n.z_insert_name_s();
        l_i = 0;
        for (; l_i < z_n.count(l_as); l_i++)
            l_s2 = l_s2 + "," + z_n.dot_string_s(l_as[l_i]);
        if (!z_n.equal_b(opt4_s, "")){
            l_i = 0;
            for (; l_i < z_n.count(l_bs); l_i++)
                l_s2 = l_s2 + "," + z_n.dot_string_s(l_bs[l_i]);
        }
        l_s2 = l_s2 + ")SELECT " + z_mt_n.z_insert_value_s();
        l_i = 0;
        for (; l_i < z_n.count(l_as); l_i++)
            l_s2 = l_s2 + "," + z_n.dot_string_s(l_as[l_i]);
        if (!z_n.equal_b(opt4_s, "")){
            l_i = 0;
            for (; l_i < z_n.count(l_bs); l_i++)
                l_s2 = l_s2 + "," + z_n.dot_string_s(l_bs[l_i]);
        }
        l_s2 = l_s2 + " FROM " + opt2_s + " I WHERE NOT EXISTS(SELECT " + z_n.dot_string_s(l_as[0]) + " FROM " + opt1_s;
        // 'P' gives the output table no O alias in this subquery.
        l_n.s = ('P' == z_n.db_c ? "" : " O") + " WHERE ";
        l_i = 0;
        for (; l_i < z_n.count(l_as); l_i++){
            column_s = l_as[l_i];
            l_s2 = l_s2 + l_n.s + z_mt_n.program_n.o_o_s + z_n.dot_string_s(column_s) + "=I." + z_n.dot_string_s(column_s);
            l_n.s = " AND ";
        }
        l_s2 = l_s2 + ")";
        // As in the update step, commands ending in "2" also insert cancelled input rows.
        if (!z_n.ends_with_b(cmd2_s, "2"))
            l_s2 = l_s2 + "AND I.Z_CANCEL=' '";
        l_s2 = l_s2 + input_cond_s;
        if (!z_n.equal_b((l_i = z_mt_n.sql_n.sql_usr(l_s2, usr_s)), 0))
            return l_i;
        return l_i;}
    /// <summary>
    /// Stores s_si into the current target item and traces the assignment as name="value" with
    /// quotes doubled, so a"b is traced as N="a""b". The trace is written even when set_i returns a
    /// failure code.
    /// </summary>
    int w_data_set_i(string s_si){
        int l_i;
	    l_i = 0;
        l_i = w_data_n.set_i(s_si, z_n);
        z_mt_n.trace_v(0, w_data_n.name_s + "=\"" + z_n.replace_s(w_data_n.data_s, "\"", "\"\"") + "\"");
        return l_i;
    }
    /// <summary>
    /// Empties the list that output appends to, and resets both counters.
    /// </summary>
    int output_clear_i(){
        z_mt_n.program_n.output_record_cnt = 0;
	    z_mt_n.program_n.output_column_cnt = 0;
	    z_n.clear_v(z_mt_n.program_n.sql0_a);
        return 0;}
    /// <summary>
    /// Resolves each comma-separated item up to the closing brace, appends it to sql0_a, and counts
    /// one record per call. output_column_cnt is reset on each call, but sql0_a and
    /// output_record_cnt keep growing until output_clear_i.
    /// </summary>
    int output(){
        ii_zz_l l = new ii_zz_l();
        ii_zz_l l_n = new ii_zz_l();
        ii_zz_l type_c_n = new ii_zz_l();
        z_mt_n.program_n.output_column_cnt = 0;
        while (true){
            if (!edit_word_b(l, ",}"))
                return 9;
            if (!set_data_b(l_n, type_c_n, l.s))
                return 9;
            z_n.add_v(z_mt_n.program_n.sql0_a, l_n.s);
            z_mt_n.program_n.output_column_cnt++;
            if (z_n.equal_b(edit_c, '}'))
                break;
        }
        z_mt_n.program_n.output_record_cnt++;
        return 0;
    }
    /// <summary>
    /// Builds one CSV line from the items up to the closing brace and writes it through write_ni; a
    /// failed write gives 5.
    /// </summary>
    int write_i(ii_write_l write_ni){
        ii_zz_l l = new ii_zz_l();
        ii_zz_l l_n = new ii_zz_l();
        ii_zz_l sep_n = new ii_zz_l();
        ii_zz_l line_n = new ii_zz_l();
        ii_zz_l type_c_n = new ii_zz_l();
        ii_zz_l next_sep_n = new ii_zz_l();
        while (true){
            if (!edit_word_b(l, ",}"))
                return 9;
            if (!set_data_b(l_n, type_c_n, l.s))
                return 9;
            // csv_out_s fills next_sep_n, and sep_n lags one value behind it, so each separator
            // goes before the following value and never after the last one.
            line_n.s = line_n.s + sep_n.s + z_n.csv_out_s(next_sep_n, l_n.s, write_ni.file_s);
            sep_n.s = next_sep_n.s;
            if (z_n.equal_b(edit_c, '}'))
                break;
        }
        if (!write_ni.write_b(line_n.s))
            return 5;
        return 0;
    }
    /// <summary>
    /// Records that table s_si was found, taking db_error_s from db_n.found_s.
    /// </summary>
    void table_found_v(string s_si){
        z_n.err_s = "Table \"" + s_si + "\" is found";
        z_n.db_error_s = z_mt_n.db_n.found_s;
    }
    /// <summary>
    /// Inserts one row into table_si whose columns are the names in datas_si, valued from the data
    /// items of the same names. Names are trimmed for lookup, and an unknown name stops with 9 and
    /// an error message before any SQL runs.
    /// </summary>
    public int insert(string table_si, string datas_si){
        string[] names_sx;
        string l_s;
        l_s = "";
        l_s = "INSERT INTO " + table_si + "(" + z_mt_n.z_insert_name_s();
        names_sx = z_n.split_sx(datas_si, ',');
        int l_i;
	    l_i = 0;
        for (; l_i < z_n.count(names_sx); l_i++)
            l_s = l_s + "," + z_n.dot_string_s(names_sx[l_i]);
        l_s = l_s + ")VALUES(" + z_mt_n.z_insert_value_s();
        l_i = 0;
        for (; l_i < z_n.count(names_sx); l_i++){
            if (!z_mt_n.program_n.find_name_b(z_n.trim_s(names_sx[l_i])))
                {z_n.err_s = "Data name (" + z_n.trim_s(names_sx[l_i]) + ") is not found";
                return 9;}
            // Each value is appended in the same position as its column name in the list above.
            l_s = l_s + "," + z_mt_n.sql_data_s(z_mt_n.program_n.find_name_data_n, "");
        }
        l_s = l_s + ")";
        return z_mt_n.sql_n.sql_usr(l_s, usr_s);
    }
}
