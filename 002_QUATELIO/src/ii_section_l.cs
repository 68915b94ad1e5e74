/*
 * Interprets one script section of a data item, chosen by kind_si, after expanding its $$, $- and
 * $+ counter tokens. A single state value, goto_i, drives a loop in which each stage runs when
 * goto_i is at most that stage's constant, so a jump enters one stage and then falls through the
 * later ones; values above GOTO_LOOP_END leave the loop for a cascade of exit handlers. Commands
 * of the form NAME{...}{...} are matched in tiers: a name no tier has matched reads one more
 * operand and tries the next switch. Within a ';' statement, success skips the remaining commands
 * and failure runs the next one as an alternative.
 */
using System;
using System.Collections;

public partial class ii_section_l
{
    public int section(string kind_si, ii_data_l data_ni, int prog_i)
    {
        #region goto
        // Jump targets for goto_i. Every stage inside the loop tests goto_i against its own
        // constant with "not above", so the numbers fix the order: a state enters its stage and
        // then passes through each higher-numbered stage. For example GOTO_NEXT (1) sets the skip
        // state, reloads the counter, rebuilds the expanded text and then reads the next command.
        // Renumbering any of these changes which stages run.
        const int GOTO_NEXT = 1;
        const int GOTO_SECTION_LOOP = 2;
        const int GOTO_COUNTER = 3;
        const int GOTO_COMMAND = 4;
        const int GOTO_IF_NOT = 5;
        const int GOTO_SERVER = 6;
        const int GOTO_SQL_OPEN = 7;
        const int GOTO_SQL_READ = 8;
        const int GOTO_RETURN_TRACE = 9;
        const int GOTO_RETURN = 10;
        const int GOTO_OPERAND1_NULL = 11;
        const int GOTO_OPERAND2_NULL = 12;
        const int GOTO_OPERAND3_NULL = 13;
        const int GOTO_OPERAND4_NULL = 14;
        const int GOTO_RETURN_ERROR = 15;
        const int GOTO_LOOP_END = 16;
        // Values from here upward end the while loop, whose condition keeps only states up to
        // GOTO_LOOP_END. The handlers after the loop use the same "not above" cascade, so each
        // message handler hands on to GOTO_EXIT_ERROR2 and from there through abort, error name
        // and return 1.
        const int GOTO_EXIT_SQL_OPERAND = 17;
        const int GOTO_EXIT_SET = 18;
        const int GOTO_EXIT_JOB = 19;
        const int GOTO_EXIT_COMMAND = 20;
        const int GOTO_EXIT_TABLE_SPACE = 21;
        const int GOTO_EXIT_OBJECT_SPACE = 22;
        const int GOTO_EXIT_MENU = 23;
        const int GOTO_EXIT_ERROR2 = 24;
        const int GOTO_EXIT_ABORT = 25;
        const int GOTO_EXIT_ERROR = 26;
        const int GOTO_EXIT_ERROR_NAME = 27;
        const int GOTO_EXIT_RETURN1 = 28;
        const int GOTO_EXIT_NORMAL = 29;
        const int GOTO_EXIT_END = 30;

        // Steps of the SET{...} loop. step_i starts at 0, so the first assignment runs name, add,
        // data, trace and next in turn; later assignments restart at GOTO_SET_NAME or, for an
        // empty name, at GOTO_SET_ADD, and each '+' piece jumps back to GOTO_SET_DATA.
        const int GOTO_SET_NAME = 1;
        const int GOTO_SET_ADD = 2;
        const int GOTO_SET_DATA = 3;
        const int GOTO_SET_TRACE = 4;
        const int GOTO_SET_NEXT = 5;

        // Steps of the IF{...} loop: a condition with its own left operand starts at GOTO_IF_LEFT,
        // while one written with an empty left side starts at GOTO_IF_JUDGE and compares against
        // the left value already held in part_l.
        const int GOTO_IF_LEFT = 1;
        const int GOTO_IF_JUDGE = 2;

        // States of the SPLIT_CHAR scanner: look for the end of the input, scan characters up to a
        // separator, then store one field. Unlike the other step sets these start at 0.
        const int GOTO_SPLIT_CHAR1 = 0;
        const int GOTO_SPLIT_CHAR2 = 1;
        const int GOTO_SPLIT_CHAR3 = 2;
        #endregion goto

        // Receives the type character reported by each set_data_b call; it is copied into type_cx
        // before the next call overwrites it.
        ii_zz_l type_c_n = new ii_zz_l();
        ArrayList sql_a = new ArrayList();
        ArrayList csv_a = new ArrayList();
        ArrayList type_a = new ArrayList();
        ArrayList label_a = new ArrayList();
        ArrayList label_i_a = new ArrayList();
        // Type characters of the left (index 0) and right (index 1) operands of a comparison; IF
        // picks one of them through type_side_i.
        char[] type_cx;
        Boolean sw_label_b = false;
        // Set by SET{_PASSWORD64_CHECK=...} when the check returns OK; while it is set,
        // SET{_PASSWORD=...} computes a value whatever job_s holds. Being local, it lasts only for
        // this call.
        Boolean sw_password64_b = false;
        Boolean not_b = false;
        // Set just before a break out of an inner while or for loop, so the code after that loop
        // knows to continue the outer loop with the goto_i just chosen; the outer loop clears it
        // at the top of every pass.
        Boolean sw_s_b = false;
        int i_i = 0;
        int i_i1 = 0;
        int i_i2 = 0;
        int width_i = 0;
        int reserve_i = 0;
        int quote_i = 0;
        int flag_i = 0;
        int column_i = 0;
        int type_side_i = 0;
        int i_i9 = 0;
        int rtn_i = 0;
        int sql_i = 0;
        int sw_error_i = 0;
        // Current step of whichever inner state machine (SET, IF or SPLIT_CHAR) is running; each
        // one resets it to 0 before it starts.
        int step_i = 0;
        string values_s = "";
        string names_s = "";
        string section_s = "";
        string set_message_s = "";
        string server_file_s = "";
        string server_dir_s = "";
        string insert_s = "";
        string select_s = "";
        string attr_s = "";
        string set_name_s = "";
        string[] name_sx;
        // Skip state for the statement being read: NOT_SKIP_NORMAL runs commands, SKIP_NORMAL
        // skips them until ';', and NOT_SKIP_IF or SKIP_IF hold an IF result that the next command
        // turns into one of the first two.
        int sw_skip_e = NOT_SKIP_NORMAL;

        type_cx = new char[2];
        type_cx[0] = ' ';
        type_cx[1] = ' ';

        // Clears slots 1 to 6 of the per-command operand texts, one for each of the six operands a
        // command can take; slot 0 is left as it is.
        for (i_i = 1; 7 > i_i; i_i++)
        {
            z_mt_n.program_n.text_sx[i_i] = "";
            z_mt_n.program_n.opt_org_sx[i_i] = "";
        }
        // Reading starts at prog_i. A nonzero value is a position in text expanded by an earlier
        // call, and it is remapped below when the counter widths differ.
        z_n.prog_n.i = prog_i;

        ii_zz_l set_l = new ii_zz_l();
        ii_zz_l part_l = new ii_zz_l();
        ii_zz_l set2_l = new ii_zz_l();
        ii_zz_l value_l = new ii_zz_l();

        // prog_cmd marks where the current command began; on an error exit the script text from
        // there on becomes err3_s.
        prog_cmd = 0;

        // CLICK and INPUT select their own script text; any other kind, such as "?" or COLOR, runs
        // the two section parts joined together.
        if (z_n.equal_b(kind_si, "CLICK")) section_s = data_ni.click_s;
        else if (z_n.equal_b(kind_si, "INPUT")) section_s = data_ni.input_s;
        else section_s = data_ni.section1_s + data_ni.section2_s;

        int goto_i;
        // An empty script ends at once through the normal exit, which returns 0 and clears the
        // error texts.
        if (z_n.equal_b(section_s, ""))
        {
            goto_i = GOTO_EXIT_NORMAL;
        }
        else
        {
            // The counter starts at 1 and its text is stored in the first entry of common_a, from
            // which the reload stage reads it on later passes while sw_counter_b is set. Entering
            // at GOTO_COUNTER skips that reload, since counter already holds 1.
            counter = 1;
            sw_counter_b = true;
            ((ii_data_l)z_n.get_n(z_n.common_a, 0)).data_s = "1";
            goto_i = GOTO_COUNTER;
        }

        // Runs while goto_i is at most GOTO_LOOP_END; any exit state ends the loop.
        while (!(GOTO_LOOP_END < goto_i))
        {
            sw_s_b = false;
            // GOTO_NEXT follows a command that succeeded: SKIP_NORMAL makes the remaining commands
            // of the same statement be skipped until the next ';'.
            if (!(GOTO_NEXT < goto_i)) sw_skip_e = SKIP_NORMAL;
            // Stage GOTO_SECTION_LOOP and below: when sw_counter_b is set, counter is reloaded
            // from the text held in the first common_a entry.
            if (!(GOTO_SECTION_LOOP < goto_i))
            {
                if (sw_counter_b)
                {
                    counter = z_n.to_int(((ii_data_l)z_n.get_n(z_n.common_a, 0)).data_s, '+', 1, 0);
                }
            }
            // Stage GOTO_COUNTER and below: rebuilds the expanded script only when sw_counter_b
            // asks for it, then clears the flag so later passes reuse the text.
            if (!(GOTO_COUNTER < goto_i))
            {
                if (sw_counter_b)
                {
                    sw_counter_b = false;
                    // Widths in characters of counter, counter-1 and counter+1, the values that
                    // replace $$, $- and $+. A change in any width shifts every later position in
                    // the expanded text.
                    counter_len_0 = z_n.length("" + counter);
                    counter_len_m = z_n.length("" + (counter - 1));
                    counter_len_p = z_n.length("" + (counter + 1));
                    // The read position needs remapping only when it is past the start and some
                    // width differs from the width used for the text it points into; going from 9
                    // to 10, for example, widens each $$ by one character.
                    if (0 != z_n.prog_n.i
                        && (counter_len_0 != counter_len_old_0
                        || counter_len_m != counter_len_old_m
                        || counter_len_p != counter_len_old_p))
                    {
                        i_i = 0;
                        i_i1 = 0;
                        i_i2 = 0;
                        // Walks the raw text (i_i), the old expansion (i_i1) and the new one
                        // (i_i2) together until the old position is reached; each token moves i_i
                        // by two and the others by its old and new widths. Example: raw "X{$$}Y"
                        // at counter 9 is "X{9}Y" with position 4 on 'Y'; after the walk i_i2 is
                        // 5, which is 'Y' in "X{10}Y".
                        for (; i_i1 < z_n.prog_n.i; i_i++, i_i1++, i_i2++)
                        {
                            if ('$' == z_n.get_c(section_s, i_i) && i_i + 1 < z_n.length(section_s))
                            {
                                if ('$' == z_n.get_c(section_s, i_i + 1))
                                {
                                    i_i++;
                                    i_i1 += counter_len_old_0 - 1;
                                    i_i2 += counter_len_0 - 1;
                                }
                                else if ('-' == z_n.get_c(section_s, i_i + 1))
                                {
                                    i_i++;
                                    i_i1 += counter_len_old_m - 1;
                                    i_i2 += counter_len_m - 1;
                                }
                                else if ('+' == z_n.get_c(section_s, i_i + 1))
                                {
                                    i_i++;
                                    i_i1 += counter_len_old_p - 1;
                                    i_i2 += counter_len_p - 1;
                                }
                            }
                        }
                        // The remapped position is kept and the label table is marked stale, since
                        // label positions were taken in the old expansion.
                        z_n.prog_n.i = i_i2;
                        sw_label_b = false;
                    }
                    // Expands the tokens, replacing $$ first so "$$-" becomes the counter followed
                    // by '-'. Example with counter 5: "A$-B$+" gives "A4B6".
                    z_n.prog_s_n.s = z_n.replace_s(z_n.replace_s(z_n.replace_s(section_s, "$$", "" + counter), "$-", "" + (counter - 1)), "$+", "" + (counter + 1));
                    // Remembers the widths used for this text so the next rebuild can tell whether
                    // positions shift.
                    counter_len_old_0 = counter_len_0;
                    counter_len_old_m = counter_len_m;
                    counter_len_old_p = counter_len_p;
                }
            }
            // Stage GOTO_COMMAND: reads and runs one command. Every path through it sets goto_i
            // and continues the loop.
            if (!(GOTO_COMMAND < goto_i))
            {
                // Labels are collected once per expansion: the scan runs from position 0 and puts
                // the read position back afterwards.
                if (!sw_label_b)
                {
                    i_i = z_n.prog_n.i;
                    z_n.clear_v(label_a);
                    z_n.clear_v(label_i_a);
                    z_n.prog_n.i = 0;
                    // A word ending in ':' is a label; its upper-cased name and the read position
                    // reached after the colon go into the parallel lists used by JUMP and BACK.
                    while (z_n.prog_word_b(cmd_s_n, "{}:;*"))
                    {
                        if (':' == z_n.prog_c_n.c)
                        {
                            if (!z_n.equal_b(cmd_s_n.s, ""))
                            {
                                z_n.add_v(label_a, z_n.to_upper_s(cmd_s_n.s));
                                z_n.add_v(label_i_a, z_n.prog_n.i);
                            }
                        }
                        // After a '{' the scan reads on to '}', so a colon inside an operand is
                        // not taken for a label.
                        if ('{' == z_n.prog_c_n.c) z_n.prog_word_b(cmd_s_n, "}");
                    }
                    // The scan reads to the end of the text, so any message it leaves in err_s is
                    // cleared.
                    z_n.err_s = "";
                    sw_label_b = true;
                    z_n.prog_n.i = i_i;
                }

                // Remembered for err3_s in case this command ends the section with an error.
                prog_cmd = z_n.prog_n.i;

                // Reads the command name up to '{', ':', ';' or '*'. When none of these follows,
                // trailing text that is empty or only a new line ends the section normally, and
                // anything else is reported as a bad command.
                if (!z_n.prog_word_b(cmd_s_n, "{:;*"))
                {
                    if (z_n.equal_b(cmd_s_n.s, "", z_n.new_line_s()))
                    {
                        goto_i = GOTO_EXIT_NORMAL;

                        continue;
                    }
                    else
                    {
                        goto_i = GOTO_EXIT_COMMAND;

                        continue;
                    }
                }

                cmd_s_n.s = z_n.to_upper_s(cmd_s_n.s);
                // A word ended by ':' is a label, already recorded, and one ended by '*' is not
                // run either; the loop goes on to the next word.
                if (z_n.equal_b(z_n.prog_c_n.c, ':', '*'))
                {
                    goto_i = GOTO_SECTION_LOOP;

                    continue;
                }
                // ';' ends a statement. Right after an IF it is an error, because the IF result
                // would have no command to act on; otherwise skipping stops here.
                if (';' == z_n.prog_c_n.c)
                {
                    if (z_n.equal_b(sw_skip_e, NOT_SKIP_IF, SKIP_IF))
                    {
                        z_n.err_s = "IF...{...}; SEMICOLON is found ";
                        goto_i = GOTO_EXIT_ERROR2;

                        continue;
                    }

                    sw_skip_e = NOT_SKIP_NORMAL;
                }
                // Only a word followed by '{' is a command. An empty word or a bare new line
                // before ';' is ignored, and any other text there becomes the error message.
                if ('{' != z_n.prog_c_n.c)
                {
                    if (z_n.equal_b(cmd_s_n.s, "", "\n"))
                    {
                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                    }
                    z_n.err_s = cmd_s_n.s;
                    goto_i = GOTO_EXIT_ERROR2;

                    continue;
                }
                // A '{' with no name before it is an error; the message shows the text that
                // follows.
                if (z_n.equal_b(cmd_s_n.s, ""))
                {
                    z_n.err_s = "COMMAND IS SPACE {" + z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i);
                    goto_i = GOTO_EXIT_ERROR2;

                    continue;
                }
                // The command right after an IF turns its result into a normal state: NOT_SKIP_IF
                // lets it run, and SKIP_IF makes it and the rest of the statement be skipped.
                if (NOT_SKIP_IF == sw_skip_e)
                {
                    sw_skip_e = NOT_SKIP_NORMAL;
                }
                else if (SKIP_IF == sw_skip_e)
                {
                    sw_skip_e = SKIP_NORMAL;
                }
                // When the previous command left sw_text_b set, its original operand texts in
                // opt_org_sx move to text_sx before this command stores its own; SET, IF, JUMP and
                // the other cases that clear the flag do not replace text_sx.
                if (z_mt_n.program_n.sw_text_b)
                {
                    for (i_i9 = 1; 7 > i_i9; i_i9++)
                    {
                        z_mt_n.program_n.text_sx[i_i9] = z_mt_n.program_n.opt_org_sx[i_i9];
                    }
                }
                // Reads operand 1, passing true for HEAD and BODY. A failed read stops the script
                // only when the command would run, so skipped commands still go through operand
                // reading.
                if (!prog_edit1_b(z_n.equal_b(cmd_s_n.s, "HEAD", "BODY")))
                {
                    if (NOT_SKIP_NORMAL == sw_skip_e)
                    {
                        goto_i = GOTO_EXIT_ERROR2;

                        continue;
                    }
                }
                opt1_s = prog_edit_s_n.s;
                z_mt_n.program_n.opt_org_sx[1] = prog_edit_org_s_n.s;
                // Only commands that will run are traced, as name{operand 1}.
                if (NOT_SKIP_NORMAL == sw_skip_e)
                {
                    z_mt_n.trace_v(0, cmd_s_n.s + "{" + opt1_s + "}");
                }
                // The DBO_, LOGIN_ and OUT_ prefixes pick the user for SQL calls (usr_s) and are
                // stripped to give cmd2_s; the length tests stop a bare prefix from matching.
                // menu_check_b is given the full prefixed name.
                if (4 < z_n.length(cmd_s_n.s) && z_n.starts_with_b(cmd_s_n.s, "DBO_"))
                {
                    usr_s = "DBO";
                    cmd2_s = z_n.substring_s(cmd_s_n.s, 4);
                    if (!z_mt_n.menu_check_b(cmd_s_n.s + "{"))
                    {
                        goto_i = GOTO_EXIT_ERROR2;

                        continue;
                    }
                }
                else if (6 < z_n.length(cmd_s_n.s) && z_n.starts_with_b(cmd_s_n.s, "LOGIN_"))
                {
                    usr_s = "LOGIN";
                    cmd2_s = z_n.substring_s(cmd_s_n.s, 6);
                    if (!z_mt_n.menu_check_b(cmd_s_n.s + "{"))
                    {
                        goto_i = GOTO_EXIT_ERROR2;

                        continue;
                    }
                }
                else if (4 < z_n.length(cmd_s_n.s) && z_n.starts_with_b(cmd_s_n.s, "OUT_"))
                {
                    usr_s = "OUT";
                    cmd2_s = z_n.substring_s(cmd_s_n.s, 4);
                    if (!z_mt_n.menu_check_b(cmd_s_n.s + "{"))
                    {
                        goto_i = GOTO_EXIT_ERROR2;

                        continue;
                    }
                }
                else
                {
                    cmd2_s = cmd_s_n.s;
                    // Without a prefix, usr_s comes from inp_out_s.
                    usr_s = z_n.inp_out_s;
                }

                // For REPLACE commands, o_o_s is the qualifier later put in place of "*O*." in
                // operand 5: operand 1 plus a dot for db_c 'P', the last dot-separated part of
                // operand 1 plus a dot for 'F' (e.g. "A.B.C" gives "C."), and "O." otherwise.
                if (z_n.starts_with_b(cmd2_s, "REPLACE"))
                {
                    z_mt_n.program_n.o_o_s = ('P' == z_n.db_c ? opt1_s : "O") + ".";
                    if ('F' == z_n.db_c)
                    {
                        string[] replace_sx = z_n.split_sx(opt1_s, '.');
                        z_mt_n.program_n.o_o_s = replace_sx[z_n.count(replace_sx) - 1] + ".";
                    }
                }
                if (z_n.equal_b(cmd2_s, ""))
                {
                    z_n.err_s = "COMMAND IS SPACE " + z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i);
                    goto_i = GOTO_EXIT_ERROR2;

                    continue;
                }

                // Commands default to leaving sw_text_b set; the cases that should not replace
                // text_sx clear it first thing.
                z_mt_n.program_n.sw_text_b = true;

                // First tier: commands that take one operand.
                switch (cmd2_s)
                {
                    // SET{name=value,...} assigns data items, their attributes or reserved names.
                    // As in most cases, a command in a skipped statement only moves on to the next
                    // word.
                    case "SET":
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        // Assignment failures are recorded here without stopping the SET; the
                        // recorded code and message become the SET's result when '}' is reached.
                        sw_error_i = z_n.SW_OFF;
                        set_message_s = "";

                        #region SET{
                        // Reads the first name up to '+' or '='; edit_c is then tested for which
                        // of the two ended it.
                        if (!edit_word_b(part_l, "+="))
                        {
                            goto_i = GOTO_EXIT_ERROR2;

                            continue;
                        }
                        step_i = 0;
                        // Each pass handles one name=value pair, cascading through the steps from
                        // step_i; any failure sets goto_i and sw_s_b and breaks out.
                        while (true)
                        {
                            if (!(GOTO_SET_NAME < step_i))
                            {
                                attr_s = "";
                                // A name in RESERV_SX skips target lookup and keeps reserve_i at
                                // its index, which later routes the value to the reserved-name
                                // switch.
                                if (-1 != (reserve_i = z_n.index(RESERV_SX, z_n.to_upper_s(part_l.s))))
                                {
                                    step_i = GOTO_SET_ADD;

                                    continue;
                                }
                                // Names in RESERV2_SX count as reserved only for program_c 'F';
                                // any other program stops with the SET error message.
                                if (-1 != (reserve_i = z_n.index(RESERV2_SX, z_n.to_upper_s(part_l.s))))
                                {
                                    if ('F' == z_mt_n.program_c)
                                    {
                                        step_i = GOTO_SET_ADD;

                                        continue;
                                    }
                                    goto_i = GOTO_EXIT_SET;
                                    sw_s_b = true;
                                    break;
                                }
                                // A name such as NAME@ATTR sets an attribute of NAME. The search
                                // starts at index 1, so a leading '@' stays part of the name.
                                if (!z_n.equal_b(part_l.s, "")
                                    && -1 != (i_i = z_n.index(part_l.s, '@', 1)))
                                {
                                    attr_s = z_n.substring_s(part_l.s, i_i);
                                    set_name_s = z_n.substring_s(part_l.s, 0, i_i);
                                }
                                else
                                {
                                    set_name_s = part_l.s;
                                }
                                // _DATA targets the data item this section belongs to; any other
                                // name goes through w_set_name_b, after which w_data_n and
                                // w_kind_s are read as the target.
                                if (z_n.equal_b(set_name_s, "_DATA"))
                                {
                                    w_data_n = data_ni;
                                    w_kind_s = z_mt_n.program_n.now_kind_s;
                                }
                                else if (!w_set_name_b(set_name_s))
                                {
                                    goto_i = GOTO_EXIT_ERROR2;
                                    sw_s_b = true;
                                    break;
                                }
                                // When the target is a DATA item and the running program's kind is
                                // not DATA, START, SQL or one starting with STOP, outside COLOR
                                // sections and unless program_s is NOT, only an attribute may be
                                // set, not the value.
                                if (!z_n.equal_b(z_mt_n.program_n.program_s, "NOT")
                                    && z_n.equal_b(w_kind_s, "DATA")
                                    && !z_n.equal_b(z_mt_n.program_n.now_kind_s, "DATA", "START", "SQL")
                                    && !z_n.starts_with_b(z_mt_n.program_n.now_kind_s, "STOP")
                                    && !z_n.equal_b(kind_si, "COLOR"))
                                {
                                    if (z_n.equal_b(attr_s, ""))
                                    {
                                        z_n.err_s = "\"" + w_data_n.name_s + "\" is not right(SET{...=)";
                                        goto_i = GOTO_EXIT_ERROR2;
                                        sw_s_b = true;
                                        break;
                                    }
                                }
                                // From here part_l carries the target's own name, which the
                                // switches and the trace use.
                                part_l.s = w_data_n.name_s;
                            }
                            // Add step: with '+' the operator must be "+=" and the value starts
                            // from the target's current data, so SET{A+=x} appends; with '=' it
                            // starts empty.
                            if (!(GOTO_SET_ADD < step_i))
                            {
                                set2_l.s = "";
                                if ('+' == edit_c)
                                {
                                    if (!edit_left_b("="))
                                    {
                                        goto_i = GOTO_EXIT_ERROR2;
                                        sw_s_b = true;
                                        break;
                                    }

                                    set2_l.s = w_data_n.data_s;
                                }
                                else
                                {
                                    set2_l.s = "";
                                }
                            }

                            // Data step: each piece up to '+', ',' or '}' is evaluated by
                            // set_data_b into set_l.
                            if (!(GOTO_SET_DATA < step_i))
                            {
                                if (!edit_word_b(set_l, "+,}"))
                                {
                                    goto_i = GOTO_EXIT_ERROR2;
                                    sw_s_b = true;
                                    break;
                                }
                                if (!set_data_b(set_l, type_c_n, set_l.s))
                                {
                                    goto_i = GOTO_EXIT_ERROR2;
                                    sw_s_b = true;
                                    break;
                                }
                                type_cx[0] = type_c_n.c;

                                // A '+' joins pieces: everything before the last piece collects in
                                // set2_l and the last stays in set_l. Some reserved names use the
                                // two parts as separate arguments, so SET{_FIND_CHAR=a+b} searches
                                // a for the characters of b.
                                if ('+' == edit_c)
                                {
                                    set2_l.s += set_l.s;
                                    step_i = GOTO_SET_DATA;

                                    continue;
                                }

                                // Reserved names handled before the pieces are joined; each stores
                                // its result in value_l and goes to the trace step.
                                switch (z_n.to_upper_s(part_l.s))
                                {
                                    // _PART takes exactly two characters and only in program_c
                                    // 'F'; only the last '+' piece is used.
                                    case "_PART":
                                        if ('F' != z_mt_n.program_c
                                            || 2 != z_n.length(set_l.s))
                                        {
                                            goto_i = GOTO_EXIT_ERROR2;
                                            sw_s_b = true;
                                            break;
                                        }
                                        value_l.s = z_n.part_s = set_l.s;

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    // The permission value is checked by check_permission_b
                                    // against "SET{_JOB_PERMISSION=" (or the SQL form) before it
                                    // is stored; a refusal ends the section through
                                    // GOTO_EXIT_ERROR rather than the abort path.
                                    case "_JOB_PERMISSION":
                                        if (!z_mt_n.check_permission_b(set_l.s, cmd2_s + "{" + z_n.to_upper_s(part_l.s) + "="))
                                        {
                                            goto_i = GOTO_EXIT_ERROR;
                                            sw_s_b = true;
                                            break;
                                        }
                                        value_l.s = z_mt_n.program_n.job_permission_s = set_l.s;

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    case "_SQL_PERMISSION":
                                        if (!z_mt_n.check_permission_b(set_l.s, cmd2_s + "{" + z_n.to_upper_s(part_l.s) + "="))
                                        {
                                            goto_i = GOTO_EXIT_ERROR;
                                            sw_s_b = true;
                                            break;
                                        }
                                        value_l.s = z_mt_n.program_n.sql_permission_s = set_l.s;

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    // _WMI reads the property named by set_l from the WMI object
                                    // whose path is set2_l; any exception gives an empty value
                                    // instead of an error.
                                    case "_WMI":
                                        try
                                        {
                                            value_l.s = new System.Management.ManagementObject(set2_l.s)[set_l.s].ToString();
                                        }
                                        catch (Exception)
                                        {
                                            value_l.s = "";
                                        }
                                        z_mt_n.program_n.wmi_s = value_l.s;

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    // _REGISTRY reads value set_l under the local-machine key
                                    // set2_l. On an exception the SET is marked failed and the key
                                    // kept is empty; registry_key_s is the key _REGISTRY_WRITE
                                    // later writes under.
                                    case "_REGISTRY":
                                        try
                                        {
                                            Microsoft.Win32.RegistryKey wkRegKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(set2_l.s);
                                            value_l.s = z_n.registry_s = wkRegKey.GetValue(set_l.s).ToString();
                                            if (null == value_l.s)
                                            {
                                                value_l.s = z_n.registry_s = "";
                                            }
                                        }
                                        catch (Exception wkErr)
                                        {
                                            sw_error_i = z_n.SW_ERROR;
                                            set_message_s = wkErr.Message;
                                            set2_l.s = "";
                                        }
                                        z_n.registry_key_s = set2_l.s;

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    // _REGISTRY_WRITE works only in setup mode. It writes under
                                    // the key kept by the last _REGISTRY read, with set2_l as
                                    // value name and set_l as data; the trace shows name+data.
                                    case "_REGISTRY_WRITE":
                                        if (1 != z_n.sw_setup)
                                        {
                                            z_n.err_s = "NOT SETUP";
                                            goto_i = GOTO_EXIT_ERROR2;
                                            sw_s_b = true;
                                            break;
                                        }
                                        value_l.s = set2_l.s + "+" + set_l.s;
                                        i_i = 0;
                                        object wk_object;
                                        // Data that parses as an Int32 is stored as a number and
                                        // anything else as a string; e.g. "10" becomes 10 while
                                        // "1a" stays text.
                                        try
                                        {
                                            wk_object = Convert.ToInt32(set_l.s);
                                        }
                                        catch (Exception)
                                        {
                                            wk_object = set_l.s;
                                        }
                                        try
                                        {
                                            Microsoft.Win32.RegistryKey wkRegKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(z_n.registry_key_s);
                                            wkRegKey.SetValue(set2_l.s, wk_object);
                                        }
                                        catch (Exception wkErr)
                                        {
                                            sw_error_i = z_n.SW_ERROR;
                                            set_message_s = wkErr.Message;
                                        }

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    // _UPPER and _LOWER convert both parts and join them, so for
                                    // these names '+' still acts as concatenation.
                                    case "_UPPER":
                                        value_l.s = z_mt_n.program_n.upper_s
                                            = z_n.to_upper_s(set2_l.s) + z_n.to_upper_s(set_l.s);

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    case "_LOWER":
                                        value_l.s = z_mt_n.program_n.lower_s
                                            = z_n.to_lower_s(set2_l.s) + z_n.to_lower_s(set_l.s);

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    // _PERSON keeps only the last '+' piece.
                                    case "_PERSON":
                                        value_l.s = z_n.person_s = set_l.s;

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    // _PASSWORD computes a value from set2_l, setup_s and set_l
                                    // only after a successful _PASSWORD64_CHECK in this call or
                                    // for the two job codes listed; otherwise it becomes empty.
                                    // The trace masks it because the name contains PASSWORD.
                                    case "_PASSWORD":
                                        if (sw_password64_b || z_n.equal_b(z_n.job_s, "ZZZZ010121", "ZZZZ010124"))
                                        {
                                            value_l.s = z_n.password_s = ii_password_l.pwd_s(set2_l.s, z_n.setup_s, set_l.s, z_n);
                                        }
                                        else
                                        {
                                            value_l.s = z_n.password_s = "";
                                        }

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    // _LANG_SYSTEM joins both parts.
                                    case "_LANG_SYSTEM":
                                        value_l.s = z_n.lang_system_s = set2_l.s + set_l.s;

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    // _FIND_CHAR gives the 1-based position in set2_l of the first
                                    // character found anywhere in set_l, or 0. Example: "ABCD"
                                    // with "DC" stops at 'C', index 2, giving "3".
                                    case "_FIND_CHAR":
                                        for (i_i = 0; z_n.length(set2_l.s) > i_i; i_i++)
                                        {
                                            for (i_i1 = 0; z_n.length(set_l.s) > i_i1; i_i1++)
                                            {
                                                if (z_n.get_c(set2_l.s, i_i) == z_n.get_c(set_l.s, i_i1))
                                                {
                                                    break;
                                                }
                                            }
                                            if (z_n.length(set_l.s) > i_i1)
                                            {
                                                break;
                                            }
                                        }
                                        if (z_n.length(set2_l.s) == i_i)
                                        {
                                            i_i = -1;
                                        }
                                        value_l.s = z_mt_n.program_n.find_char_s = z_n.to_string_s(i_i + 1);

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    // _FIND_CHAR_NOT gives the 1-based position of the first
                                    // character of set2_l that is not in set_l, or 0 when all are
                                    // in it. An empty set_l matches nothing, so a non-empty set2_l
                                    // gives "1".
                                    case "_FIND_CHAR_NOT":
                                        for (i_i = 0; z_n.length(set2_l.s) > i_i; i_i++)
                                        {
                                            for (i_i1 = 0; z_n.length(set_l.s) > i_i1; i_i1++)
                                            {
                                                if (z_n.get_c(set2_l.s, i_i) == z_n.get_c(set_l.s, i_i1))
                                                {
                                                    break;
                                                }
                                            }
                                            if (z_n.length(set_l.s) == i_i1)
                                            {
                                                break;
                                            }
                                        }
                                        if (z_n.length(set2_l.s) == i_i)
                                        {
                                            i_i = -1;
                                        }
                                        value_l.s = z_mt_n.program_n.find_char_not_s = z_n.to_string_s(i_i + 1);

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    // _FIND_CHAR_LAST scans from the end; when nothing matches the
                                    // loop leaves i_i at -1 and the result is "0". Example: "ABCB"
                                    // with "B" gives "4".
                                    case "_FIND_CHAR_LAST":
                                        for (i_i = z_n.length(set2_l.s) - 1; 0 <= i_i; i_i--)
                                        {
                                            for (i_i1 = 0; z_n.length(set_l.s) > i_i1; i_i1++)
                                            {
                                                if (z_n.get_c(set2_l.s, i_i) == z_n.get_c(set_l.s, i_i1))
                                                {
                                                    break;
                                                }
                                            }
                                            if (z_n.length(set_l.s) > i_i1)
                                            {
                                                break;
                                            }
                                        }
                                        value_l.s = z_mt_n.program_n.find_char_last_s = z_n.to_string_s(i_i + 1);

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    // _FIND_CHAR_LAST_NOT gives the 1-based position of the last
                                    // character not in set_l, or 0. Example: "ABXX" with "X" gives
                                    // "2".
                                    case "_FIND_CHAR_LAST_NOT":
                                        for (i_i = z_n.length(set2_l.s) - 1; 0 <= i_i; i_i--)
                                        {
                                            for (i_i1 = 0; z_n.length(set_l.s) > i_i1; i_i1++)
                                            {
                                                if (z_n.get_c(set2_l.s, i_i) == z_n.get_c(set_l.s, i_i1))
                                                {
                                                    break;
                                                }
                                            }
                                            if (z_n.length(set_l.s) == i_i1)
                                            {
                                                break;
                                            }
                                        }
                                        value_l.s = z_mt_n.program_n.find_char_last_not_s = z_n.to_string_s(i_i + 1);

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    // _FIND_STRING is the index of set_l in set2_l plus one, so a
                                    // -1 result gives 0; either part empty gives 0 without
                                    // searching.
                                    case "_FIND_STRING":
                                        value_l.s = z_mt_n.program_n.find_string_s = z_n.to_string_s(!z_n.equal_b(set_l.s, "") && !z_n.equal_b(set2_l.s, "") ? (z_n.index(set2_l.s, set_l.s) + 1) : 0);

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    // _FIND_STRING_NOT finds where set2_l stops being repeats of
                                    // set_l from the start. An empty set2_l gives 0, and an empty
                                    // or longer set_l gives 1.
                                    case "_FIND_STRING_NOT":
                                        if (z_n.equal_b(set2_l.s, ""))
                                        {
                                            i_i = -1;
                                        }
                                        else if (z_n.equal_b(set_l.s, "")
                                            || z_n.length(set_l.s) > z_n.length(set2_l.s))
                                        {
                                            i_i = 0;
                                        }
                                        else
                                        {
                                            // Compares set_l-sized chunks at 0, L, 2L and so on
                                            // while a full chunk fits. Example: "ABXAB" with "AB"
                                            // stops at 2, giving "3"; "ABABA" with "AB" runs out
                                            // at 4, giving "5" for the leftover 'A'.
                                            i_i1 = z_n.length(set2_l.s) - z_n.length(set_l.s) + 1;
                                            for (i_i = 0; i_i1 > i_i; i_i += z_n.length(set_l.s))
                                            {
                                                if (!z_n.equal_b(z_n.substring_s(set2_l.s, i_i, z_n.length(set_l.s)), set_l.s))
                                                {
                                                    break;
                                                }
                                            }
                                            // When the chunks cover set2_l exactly, as "ABAB" with
                                            // "AB", there is no such position and the result is 0.
                                            if (z_n.length(set2_l.s) == i_i)
                                            {
                                                i_i = -1;
                                            }
                                            else if (z_n.length(set2_l.s) < i_i)
                                            {
                                                i_i -= z_n.length(set_l.s);
                                            }
                                        }
                                        value_l.s = z_mt_n.program_n.find_string_not_s = z_n.to_string_s(i_i + 1);

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    // _FIND_STRING_LAST uses last_index the same way: its result
                                    // plus one, or 0 when either part is empty.
                                    case "_FIND_STRING_LAST":
                                        value_l.s = z_mt_n.program_n.find_string_last_s = z_n.to_string_s(!z_n.equal_b(set_l.s, "") && !z_n.equal_b(set2_l.s, "") ? (z_n.last_index(set2_l.s, set_l.s) + 1) : 0);

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                    // _FIND_STRING_LAST_NOT works backwards, finding where the
                                    // trailing repeats of set_l begin. An empty set_l gives the
                                    // length of set2_l, and a longer set_l gives 1.
                                    case "_FIND_STRING_LAST_NOT":
                                        if (z_n.equal_b(set_l.s, ""))
                                        {
                                            i_i = z_n.length(set2_l.s) - 1;
                                        }
                                        else if (z_n.length(set_l.s) > z_n.length(set2_l.s))
                                        {
                                            i_i = 0;
                                        }
                                        else
                                        {
                                            // Compares chunks ending at the end of set2_l,
                                            // stepping back by L. Example: "AABAB" with "AB"
                                            // matches at 3 and 1, then stops at -1.
                                            i_i = z_n.length(set2_l.s) - z_n.length(set_l.s);
                                            for (; 0 <= i_i; i_i -= z_n.length(set_l.s))
                                            {
                                                if (z_n.substring_s(set2_l.s, i_i, z_n.length(set_l.s)) != set_l.s)
                                                {
                                                    break;
                                                }
                                            }
                                            // Stopping at exactly -L means the chunks covered all
                                            // of set2_l, giving 0; any other negative stop leaves
                                            // a shorter head, reported as 1. For "AABAB" the stop
                                            // at -1 gives 1.
                                            if (0 == i_i + z_n.length(set_l.s))
                                            {
                                                i_i = -1;
                                            }
                                            else if (0 > i_i)
                                            {
                                                i_i = 0;
                                            }
                                        }
                                        // An empty set2_l gives 0 whatever set_l holds.
                                        value_l.s = z_mt_n.program_n.find_string_last_not_s = z_n.to_string_s(z_n.equal_b(set2_l.s, "") ? 0 : (i_i + 1));

                                        step_i = GOTO_SET_TRACE;

                                        continue;
                                }
                                // A break inside the switch only leaves the switch; sw_s_b carries
                                // it out of the SET loop.
                                if (sw_s_b)
                                {
                                    break;
                                }

                                // From here every piece is joined into set2_l, so SET{A=x+y}
                                // stores x followed by y.
                                set2_l.s += set_l.s;

                                // An ordinary data item rather than a reserved name.
                                if (-1 == reserve_i)
                                {
                                    // Without an attribute the joined value goes to w_data_set_i.
                                    // A failure is noted once, keeping the first message, and the
                                    // SET carries on; this path skips the trace step.
                                    if (z_n.equal_b(attr_s, ""))
                                    {
                                        if (0 != w_data_set_i(set2_l.s) && z_n.SW_OFF == sw_error_i)
                                        {
                                            sw_error_i = z_n.SW_ERROR;
                                            set_message_s = z_n.err_s;
                                        }
                                        step_i = GOTO_SET_NEXT;

                                        continue;
                                    }

                                    // Attribute assignments check set2_l and store it on the
                                    // target, with value_l holding what is traced.
                                    value_l.s = set2_l.s;
                                    switch (z_n.to_upper_s(attr_s))
                                    {
                                        // @MARK2 takes "", " ", "/", "!" or "O" and is refused
                                        // when the item's mark2_c is 'N'; empty is stored as a
                                        // space.
                                        case "@MARK2":
                                            if ('N' == w_data_n.mark2_c
                                                || !z_n.equal_b(set2_l.s, "", " ", "/", "!", "O"))
                                            {
                                                z_n.err_s = "SET{..@MARK2='" + set2_l.s + "' is not right";
                                                goto_i = GOTO_EXIT_ERROR2;
                                                sw_s_b = true;
                                                break;
                                            }
                                            value_l.s = z_n.equal_b(set2_l.s, "") ? " " : set2_l.s;
                                            w_data_n.mark2_c = z_n.get_c(value_l.s, 0);

                                            step_i = GOTO_SET_TRACE;

                                            continue;
                                        // @MARK3 takes a comparison operator or blank, with a
                                        // single space stored as empty.
                                        case "@MARK3":
                                            if (!z_n.equal_b(set2_l.s, "", " ", "=", "<", ">", "<=", ">=", "<>"))
                                            {
                                                z_n.err_s = "SET{..@MARK3='" + set2_l.s + "'  is not right";
                                                goto_i = GOTO_EXIT_ERROR2;
                                                sw_s_b = true;
                                                break;
                                            }
                                            value_l.s = z_n.equal_b(set2_l.s, " ") ? "" : set2_l.s;
                                            w_data_n.mark3_s = value_l.s;

                                            step_i = GOTO_SET_TRACE;

                                            continue;
                                        // @MARK4 takes "", " " or "G", with a space stored as
                                        // empty.
                                        case "@MARK4":
                                            if (!z_n.equal_b(set2_l.s, "", " ", "G"))
                                            {
                                                z_n.err_s = "SET{..@MARK4='" + set2_l.s + "'  is not right";
                                                goto_i = GOTO_EXIT_ERROR2;
                                                sw_s_b = true;
                                                break;
                                            }
                                            value_l.s = z_n.equal_b(set2_l.s, " ") ? "" : set2_l.s;
                                            w_data_n.mark4_s = value_l.s;

                                            step_i = GOTO_SET_TRACE;

                                            continue;
                                        // @TYPE1 stores the text, with empty turned into a single
                                        // space.
                                        case "@TYPE1":
                                            value_l.s = z_n.equal_b(set2_l.s, "") ? " " : set2_l.s;
                                            w_data_n.type1_s = value_l.s;

                                            step_i = GOTO_SET_TRACE;

                                            continue;
                                        // @TYPE2 depends on type1_s: when it starts with '+' or
                                        // '-', the change must stay within ' ' and 'Z' or within
                                        // 'C' and 'E' (so 'Z' to ' ' is allowed but 'Z' to 'C' is
                                        // not); otherwise the first character must be one of "
                                        // ILK*X". Only that first character is stored.
                                        case "@TYPE2":
                                            value_l.s = z_n.equal_b(set2_l.s, "") ? " " : set2_l.s;
                                            if (z_n.find_char_b(z_n.get_c(w_data_n.type1_s, 0), "+-"))
                                            {
                                                if ((!z_n.find_char_b(w_data_n.type2_c, " Z")
                                                    || !z_n.find_char_b(z_n.get_c(value_l.s, 0), " Z"))
                                                    && (!z_n.find_char_b(w_data_n.type2_c, "CE")
                                                    || !z_n.find_char_b(z_n.get_c(value_l.s, 0), "CE")))
                                                {
                                                    z_n.err_s = "SET{..@TYPE2='" + value_l.s + "'  is not right";
                                                    goto_i = GOTO_EXIT_ERROR2;
                                                    sw_s_b = true;
                                                    break;
                                                }
                                            }
                                            else if (!z_n.find_char_b(z_n.get_c(value_l.s, 0), " ILK*X"))
                                            {
                                                z_n.err_s = "SET{..@TYPE2='" + value_l.s + "'  is not right";
                                                goto_i = GOTO_EXIT_ERROR2;
                                                sw_s_b = true;
                                                break;
                                            }

                                            w_data_n.type2_c = z_n.get_c(value_l.s, 0);

                                            step_i = GOTO_SET_TRACE;

                                            continue;
                                        // @LENGTH0 and @LENGTH1 apply only to items whose name
                                        // starts with 'W'; the number comes from to_int, and a
                                        // false return_b stops the section.
                                        case "@LENGTH0":
                                            if (!z_n.starts_with_b(w_data_n.name_s, "W"))
                                            {
                                                z_n.err_s = "\"" + w_data_n.name_s + "@LENGTH0\" is not right(W...)";
                                                goto_i = GOTO_EXIT_ERROR2;
                                                sw_s_b = true;
                                                break;
                                            }
                                            w_data_n.length0 = z_n.to_int(set2_l.s, '+', 0, 1);
                                            if (!z_n.return_b)
                                            {
                                                goto_i = GOTO_EXIT_ERROR2;
                                                sw_s_b = true;
                                                break;
                                            }

                                            step_i = GOTO_SET_TRACE;

                                            continue;
                                        case "@LENGTH1":
                                            if (!z_n.starts_with_b(w_data_n.name_s, "W"))
                                            {
                                                z_n.err_s = "\"" + w_data_n.name_s + "@LENGTH1\"  is not right(W...)";
                                                goto_i = GOTO_EXIT_ERROR2;
                                                sw_s_b = true;
                                                break;
                                            }
                                            w_data_n.length1 = z_n.to_int(set2_l.s, '+', 0, 1);
                                            if (!z_n.return_b)
                                            {
                                                goto_i = GOTO_EXIT_ERROR2;
                                                sw_s_b = true;
                                                break;
                                            }

                                            step_i = GOTO_SET_TRACE;

                                            continue;
                                        // @LENGTH2 is refused when type1_s is exactly "+" or "-".
                                        case "@LENGTH2":
                                            if (z_n.equal_b(w_data_n.type1_s, "+", "-"))
                                            {
                                                z_n.err_s = "\"" + w_data_n.name_s + "@LENGTH2\"  is not right(TYPE1!='+','-')";
                                                goto_i = GOTO_EXIT_ERROR2;
                                                sw_s_b = true;
                                                break;
                                            }
                                            w_data_n.length2 = z_n.to_int(set2_l.s, '+', 0, 1);
                                            if (!z_n.return_b)
                                            {
                                                goto_i = GOTO_EXIT_ERROR2;
                                                sw_s_b = true;
                                                break;
                                            }

                                            step_i = GOTO_SET_TRACE;

                                            continue;
                                        // @COLOR is accepted and traced, but nothing is stored
                                        // here.
                                        case "@COLOR":
                                            step_i = GOTO_SET_TRACE;

                                            continue;
                                        // @WHERE and @SELECT store the text on the target
                                        // unchecked.
                                        case "@WHERE":
                                            w_data_n.where_s = set2_l.s;

                                            step_i = GOTO_SET_TRACE;

                                            continue;
                                        case "@SELECT":
                                            w_data_n.select_s = set2_l.s;

                                            step_i = GOTO_SET_TRACE;

                                            continue;
                                        // Any other attribute stops the section with its name in
                                        // the message.
                                        default:
                                            z_n.err_s = "\".." + attr_s + "\" is not right";
                                            goto_i = GOTO_EXIT_ERROR2;
                                            sw_s_b = true;
                                            break;
                                    }
                                }
                                else
                                {
                                    // Reserved names that take the joined value. Each case sets
                                    // value_l for the trace; the cases that stop the section set
                                    // sw_s_b, which is checked after the switch.
                                    switch (z_n.to_upper_s(part_l.s))
                                    {
                                        // _CODE is the kind_code of the first character, or "1"
                                        // for empty input.
                                        case "_CODE":
                                            value_l.s = z_mt_n.program_n.code_s = z_n.equal_b(set2_l.s, "")
                                                ? "1" : ("" + z_n.kind_code(z_n.get_c(set2_l.s, 0)));
                                            break;
                                        case "_CODE39":
                                            value_l.s = z_mt_n.program_n.code39_s = z_n.code39_s(set2_l.s);
                                            break;
                                        case "_DIGIT11":
                                            value_l.s = z_mt_n.program_n.digit11_s = z_n.digit11_s(set2_l.s);
                                            break;
                                        // _DATE and _DATE_GOOD make the same call and differ only
                                        // in where the result is kept.
                                        case "_DATE":
                                            value_l.s = z_mt_n.program_n.date_s = z_n.date_good_s(set2_l.s, 0);
                                            break;
                                        case "_DATE_GOOD":
                                            value_l.s = z_mt_n.program_n.date_good_s = z_n.date_good_s(set2_l.s, 0);
                                            break;
                                        case "_DATETIME":
                                            value_l.s = z_mt_n.program_n.date_time_s = z_n.date_time_edit_s(set2_l.s, 2);
                                            break;
                                        case "_DATETIME_GOOD":
                                            value_l.s = z_mt_n.program_n.date_time_good_s = z_n.date_time_good_s(set2_l.s);
                                            break;
                                        // _EDIT edits set2_l into value_l; a failure marks the SET
                                        // failed with err_s as its message, and the result is
                                        // stored either way. _EDIT_ERROR does the same without
                                        // recording the failure.
                                        case "_EDIT":
                                            if (!z_mt_n.edit_b(value_l, set2_l.s))
                                            {
                                                sw_error_i = z_n.SW_ERROR;
                                                set_message_s = z_n.err_s;
                                            }
                                            z_mt_n.program_n.edit_s = value_l.s;
                                            break;
                                        case "_EDIT_ERROR":
                                            z_mt_n.edit_b(value_l, set2_l.s);
                                            z_mt_n.program_n.edit_error_s = value_l.s;
                                            break;
                                        case "_ENVIRONMENT":
                                            value_l.s = z_mt_n.program_n.environment_s = z_n.environment_s(set2_l.s);
                                            break;
                                        // _ESC and _RETURN_SQL are switched on only by the exact
                                        // text "1"; any other text turns them off.
                                        case "_ESC":
                                            z_mt_n.program_n.sw_esc_b = z_n.equal_b(set2_l.s, "1");
                                            value_l.s = set2_l.s;
                                            break;
                                        case "_FULL_SIZE":
                                            value_l.s = z_mt_n.program_n.full_size_s = z_n.full_size_s(set2_l.s);
                                            break;
                                        case "_RETURN_SQL":
                                            z_n.sw_return_sql = z_n.equal_b(set2_l.s, "1") ? 1 : 0;
                                            value_l.s = set2_l.s;
                                            break;
                                        // _SPACE replaces every character below ' ' with a space;
                                        // e.g. "A\tB\r" gives "A B ".
                                        case "_SPACE":
                                            value_l.s = "";
                                            for (i_i2 = 0; i_i2 < z_n.length(set2_l.s); i_i2++)
                                            {
                                                value_l.s += (' ' > z_n.get_c(set2_l.s, i_i2) ? ' ' : z_n.get_c(set2_l.s, i_i2));
                                            }
                                            z_mt_n.program_n.space_s = value_l.s;
                                            break;
                                        // _HAVING trims the text and adds "HAVING " unless it is
                                        // empty or already starts with it; e.g. "COUNT(*)>1"
                                        // becomes "HAVING COUNT(*)>1".
                                        case "_HAVING":
                                            set2_l.s = z_n.trim_s(set2_l.s);
                                            value_l.s = z_mt_n.program_n.having_s = (z_n.equal_b(set2_l.s, "") || z_n.starts_with_b(set2_l.s, "HAVING ") ? "" : "HAVING ") + set2_l.s;
                                            break;
                                        case "_JAN":
                                            value_l.s = z_mt_n.program_n.jan_s = z_n.jan_s(set2_l.s);
                                            break;
                                        case "_NEXT":
                                            value_l.s = z_mt_n.program_n.next_s = z_n.next_s(set2_l.s);
                                            break;
                                        // _REAL_TEST=ALTER flips test_s between REAL and TEST only
                                        // for one job code, then calls init_fix_b. Other values
                                        // need a job starting with one of the two prefixes, setup
                                        // mode or a particular menu permission: REAL is taken only
                                        // while test_s is REAL, and any other value selects TEST.
                                        // real_test_s goes back to test_s when this call ends.
                                        case "_REAL_TEST":
                                            if (z_n.equal_b(set2_l.s, "ALTER"))
                                            {
                                                if (z_n.equal_b(z_n.job_s, "ZZZZ010220"))
                                                {
                                                    if (z_n.equal_b(z_n.test_s, "REAL"))
                                                    {
                                                        value_l.s = z_n.real_test_s = z_n.test_s = "TEST";
                                                    }
                                                    else
                                                    {
                                                        value_l.s = z_n.real_test_s = z_n.test_s = "REAL";
                                                    }
                                                    z_mt_n.init_fix_b();
                                                }
                                            }
                                            else if (z_n.starts_with_b(z_n.job_s, "ZZZZ01")
                                                || z_n.starts_with_b(z_n.job_s, "ZZZZ99")
                                                || 1 == z_n.sw_setup
                                                || z_n.equal_b(z_n.menu_permission_s, "ZZZZ"))
                                            {
                                                if (z_n.equal_b(set2_l.s, "REAL"))
                                                {
                                                    if (z_n.equal_b(z_n.test_s, "REAL"))
                                                    {
                                                        value_l.s = z_n.real_test_s = "REAL";
                                                    }
                                                }
                                                else
                                                {
                                                    value_l.s = z_n.real_test_s = "TEST";
                                                }
                                            }
                                            break;
                                        // _SQL_LIMIT is kept in sql_limit_org and used once: the
                                        // next SQL1 or SQL2 open, SQL_FILE or SQL_FILE2 moves it
                                        // into sql_limit and resets it to 0.
                                        case "_SQL_LIMIT":
                                            z_mt_n.program_n.sql_limit_org = z_n.to_int(set2_l.s, '+', 0, 0);
                                            value_l.s = set2_l.s;
                                            break;
                                        // _TRACE only switches between "0" and "1"; asking for the
                                        // state already set leaves it alone and traces an empty
                                        // value.
                                        case "_TRACE":
                                            if (z_n.equal_b(z_n.sw_trace_s, "0") && z_n.equal_b(set2_l.s, "1"))
                                            {
                                                value_l.s = z_n.sw_trace_s = "1";
                                            }
                                            else if (z_n.equal_b(z_n.sw_trace_s, "1") && z_n.equal_b(set2_l.s, "0"))
                                            {
                                                value_l.s = z_n.sw_trace_s = "0";
                                            }
                                            else
                                            {
                                                value_l.s = "";
                                            }
                                            break;
                                        case "_TRIM":
                                            z_n.trim_trim_s = z_n.trim_s(set2_l.s);
                                            break;
                                        // _JOB may be set only in program_c 'M' or 'F', as the
                                        // message states.
                                        case "_JOB":
                                            if (z_n.equal_b(z_mt_n.program_c, 'M', 'F'))
                                            {
                                                value_l.s = z_n.job_s = set2_l.s;
                                            }
                                            else
                                            {
                                                z_n.err_s = "_JOB is not right(NOT Menu,File)";
                                                goto_i = GOTO_EXIT_ERROR2;
                                                sw_s_b = true;
                                            }
                                            break;
                                        case "_ARG":
                                            value_l.s = z_mt_n.program_n.arg_s = z_n.arg_set_s(set2_l.s);
                                            break;
                                        // _SETUP takes effect only in setup mode.
                                        case "_SETUP":
                                            if (1 == z_n.sw_setup)
                                            {
                                                value_l.s = z_n.setup_s = set2_l.s;
                                            }
                                            break;
                                        case "_DB_SOFT":
                                            value_l.s = set2_l.s;
                                            z_mt_n.set_db_soft_v(value_l.s);
                                            break;
                                        // After storing the instance, the current SQL session is
                                        // closed with COMMIT before the script goes on.
                                        case "_INSTANCE":
                                            value_l.s = z_n.instance_s = set2_l.s;
                                            z_mt_n.sql_n.sql_close_v(z_n.COMMIT, 0);
                                            break;
                                        case "_LOGIN_PASSWORD":
                                            value_l.s = z_mt_n.program_n.login_password_s = set2_l.s;
                                            break;
                                        case "_LOGIN_ID":
                                            value_l.s = z_mt_n.program_n.login_id_s = set2_l.s;
                                            break;
                                        // _SERVER_NAME and _SYSTEM call set_db_v after storing the
                                        // name; _SYSTEM also rebuilds exe_option_s as exe_param_s,
                                        // a space and server_system.I, e.g. "P SRV_SYS.I" for
                                        // parameter P, server SRV and system SYS.
                                        case "_SERVER_NAME":
                                            value_l.s = z_n.server_name_s = set2_l.s;
                                            z_mt_n.set_db_v();
                                            break;
                                        case "_SYSTEM":
                                            value_l.s = z_n.system_s = set2_l.s;
                                            z_mt_n.set_db_v();
                                            z_n.exe_option_s = z_n.exe_param_s + " " + z_n.server_name_s + "_" + z_n.system_s + ".I";
                                            break;
                                        case "_SYSTEM_NAME":
                                            value_l.s = z_n.system_name_s = set2_l.s;
                                            break;
                                        // _PASSWORD_LINK, _PASSWORD_REAL and _PASSWORD_TEST are
                                        // set only in setup mode, through pwddb_s with "IN";
                                        // outside it nothing is stored and the traced value is
                                        // empty.
                                        case "_PASSWORD_LINK":
                                            if (1 == z_n.sw_setup)
                                            {
                                                value_l.s = z_n.password_link_s = ii_password_l.pwddb_s(set2_l.s, part_l.s, z_n, "IN");
                                            }
                                            else
                                            {
                                                value_l.s = "";
                                            }
                                            break;
                                        case "_PASSWORD_REAL":
                                            if (1 == z_n.sw_setup)
                                            {
                                                value_l.s = z_n.password_real_s = ii_password_l.pwddb_s(set2_l.s, part_l.s, z_n, "IN");
                                            }
                                            else
                                            {
                                                value_l.s = "";
                                            }
                                            break;
                                        case "_PASSWORD_TEST":
                                            if (1 == z_n.sw_setup)
                                            {
                                                value_l.s = z_n.password_test_s = ii_password_l.pwddb_s(set2_l.s, part_l.s, z_n, "IN");
                                            }
                                            else
                                            {
                                                value_l.s = "";
                                            }
                                            break;
                                        // _PASSWORD64_CHECK pads the text to 64 characters and
                                        // asks pwd64_s, but only in setup mode and for non-empty
                                        // input; otherwise the result is "NG". An OK enables
                                        // _PASSWORD for the rest of this call.
                                        case "_PASSWORD64_CHECK":
                                            value_l.s = z_n.password64_check_s = (1 == z_n.sw_setup && !z_n.equal_b(set2_l.s, ""))
                                                ? ii_password_l.pwd64_s(z_n.pad_end_s(set2_l.s, 64), z_n) : "NG";
                                            if (z_n.equal_b(z_n.password64_check_s, "OK"))
                                                sw_password64_b = true;
                                            break;
                                        case "_X":
                                            value_l.s = z_n.x_s = set2_l.s;
                                            break;
                                        case "_SET":
                                            value_l.s = z_n.set_s = set2_l.s;
                                            break;
                                        // An unknown reserved name stops the section with PROGRAM
                                        // MISS.
                                        default:
                                            z_n.err_s = "PROGRAM MISS [" + z_n.to_upper_s(part_l.s) + "]";
                                            goto_i = GOTO_EXIT_ERROR2;
                                            sw_s_b = true;
                                            break;
                                    }
                                }
                            }

                            // Carries a break from either switch out of the SET loop.
                            if (sw_s_b)
                            {
                                break;
                            }
                            // Trace step: prints NAME@ATTR="value", showing "*" for any name
                            // containing PASSWORD.
                            if (!(GOTO_SET_TRACE < step_i))
                            {
                                z_mt_n.trace_v(0, part_l.s + z_n.to_upper_s(attr_s) + "=\"" + (-1 != z_n.index(z_n.to_upper_s(part_l.s), "PASSWORD") ? "*" : value_l.s) + "\"");
                            }
                            // Next step: '}' ends the SET. Its result is sw_error_i with the
                            // recorded message, handled by GOTO_RETURN, so the SET counts as
                            // successful only when that value is 0.
                            if (!(GOTO_SET_NEXT < step_i))
                            {
                                if ('}' == edit_c)
                                {
                                    rtn_i = sw_error_i;
                                    z_n.err_s = set_message_s;
                                    goto_i = GOTO_RETURN;
                                    sw_s_b = true;
                                    break;
                                }

                                // Otherwise ',' was read and the next name follows.
                                if (!edit_word_b(part_l, "+="))
                                {
                                    goto_i = GOTO_EXIT_ERROR2;
                                    sw_s_b = true;
                                    break;
                                }
                                // An empty name, as in SET{A=1,=2}, skips the lookup and reuses
                                // the previous target, attribute and reserved index.
                                if (z_n.equal_b(part_l.s, "")) step_i = GOTO_SET_ADD;
                                else step_i = GOTO_SET_NAME;
                            }
                        }
                        #endregion SET{

                        // The SET loop set goto_i before breaking out; continue acts on it.
                        continue;
                    // IF{cond,cond,...} is true when any condition holds; IF_NOT inverts the
                    // result afterwards in the GOTO_IF_NOT stage.
                    case "IF":
                    case "IF_NOT":
                        z_mt_n.program_n.sw_text_b = false;
                        // In a skipped statement the IF is not evaluated and counts as false, so
                        // the command after it stays skipped. This is also why IF{a}IF{b}X{...}
                        // runs X only when both hold.
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            sw_skip_e = SKIP_IF;
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        not_b = false;
                        // A '!' before the left operand that is not part of "!=" is taken out of
                        // the text and put back in front of the operand piece, so set_data_b
                        // receives "!name"; the same check runs before each later condition.
                        if (z_n.length(edit_s) > (edit + 2)
                            && '!' == z_n.get_c(edit_s, edit)
                            && '=' != z_n.get_c(edit_s, edit + 1))
                        {
                            edit++;
                            not_b = true;
                        }
                        // Reads the left operand up to an operator character.
                        if (!edit_word_b(set_l, "=><!/%"))
                        {
                            goto_i = GOTO_EXIT_ERROR2;

                            continue;
                        }
                        if (not_b)
                        {
                            set_l.s = "!" + set_l.s;
                        }

                        #region IF{
                        // One pass per condition; a true or failed comparison breaks out with
                        // goto_i set.
                        step_i = 0;
                        while (true)
                        {
                            if (!(GOTO_IF_LEFT < step_i))
                            {
                                // Evaluates the left operand into part_l and records its type.
                                if (!set_data_b(part_l, type_c_n, set_l.s))
                                {
                                    goto_i = GOTO_EXIT_ERROR2;
                                    sw_s_b = true;
                                    break;
                                }
                                type_cx[0] = type_c_n.c;
                                // The right operand's type decides the comparison when the left
                                // text, after an optional leading '$', starts with '#', '!' or
                                // '@'; otherwise the left type does. One-character texts keep the
                                // left type.
                                type_side_i = 0;
                                if (1 < z_n.length(set_l.s))
                                {
                                    if ('$' == z_n.get_c(set_l.s, 0)) i_i1 = 1;
                                    else i_i1 = 0;
                                    if (z_n.equal_b(z_n.get_c(set_l.s, i_i1), '#', '!', '@'))
                                    {
                                        type_side_i = 1;
                                    }
                                }
                            }
                            // Each flag marks an outcome (greater, equal, less) that counts as
                            // true, so "<=" sets lt and eq; match_op_s is "/" for starts-with or
                            // "%" for ends-with.
                            int judge_gt_i = 0;
                            int judge_eq_i = 0;
                            int judge_lt_i = 0;
                            string match_op_s = "";
                            // '!' before an operator negates it: "!<" is greater or equal, "!>" is
                            // equal or less, "!=" is greater or less, and "!/" or "!%" is a
                            // non-match. Anything else after '!' is an error.
                            if ('!' == edit_c)
                            {
                                if (edit_left_b("<"))
                                {
                                    judge_gt_i = judge_eq_i = 1;
                                }
                                else if (edit_left_b(">"))
                                {
                                    judge_eq_i = judge_lt_i = 1;
                                }
                                else if (edit_left_b("="))
                                {
                                    judge_gt_i = judge_lt_i = 1;
                                }
                                else if (edit_left_b("/"))
                                {
                                    match_op_s = "/";
                                }
                                else if (edit_left_b("%"))
                                {
                                    match_op_s = "%";
                                }
                                else
                                {
                                    goto_i = GOTO_EXIT_ERROR2;
                                    sw_s_b = true;
                                    break;
                                }
                            }
                            else if ('=' == edit_c)
                            {
                                judge_eq_i = 1;
                            }
                            else if ('/' == edit_c)
                            {
                                // '/' tests whether the left starts with the right, '%' whether it
                                // ends with it.
                                judge_eq_i = 1;
                                match_op_s = "/";
                            }
                            else if ('%' == edit_c)
                            {
                                judge_eq_i = 1;
                                match_op_s = "%";
                            }
                            else if ('<' == edit_c)
                            {
                                // '<' alone is less; "<>" adds greater, giving not-equal, and "<="
                                // adds equal.
                                judge_lt_i = 1;
                                if (edit_left_b(">"))
                                {
                                    judge_gt_i = 1;
                                }
                                else if (edit_left_b("="))
                                {
                                    judge_eq_i = 1;
                                }
                            }
                            else
                            {
                                // The remaining operator is '>': alone it is greater, "><" is
                                // greater or less and ">=" is greater or equal.
                                judge_gt_i = 1;
                                if (edit_left_b("<"))
                                {
                                    judge_lt_i = 1;
                                }
                                else if (edit_left_b("="))
                                {
                                    judge_eq_i = 1;
                                }
                            }

                            // The right operand runs to ',' when another condition follows or to
                            // '}' for the last one.
                            if (!edit_word_b(set_l, ",}"))
                            {
                                goto_i = GOTO_EXIT_ERROR2;
                                sw_s_b = true;
                                break;
                            }
                            if (!set_data_b(set2_l, type_c_n, set_l.s))
                            {
                                goto_i = GOTO_EXIT_ERROR2;
                                sw_s_b = true;
                                break;
                            }
                            type_cx[1] = type_c_n.c;

                            // Ordinary comparisons go to compare with the chosen type and flags; 0
                            // means true, 9 an error, and by the checks below any other value
                            // false. value_l goes in and comes back through op_n, and is traced
                            // between the operands.
                            if (z_n.equal_b(match_op_s, ""))
                            {
                                ii_zz_l op_n = new ii_zz_l();
                                op_n.s = value_l.s;
                                rtn_i = z_n.compare(op_n, part_l.s, type_cx[type_side_i], judge_gt_i, judge_eq_i, judge_lt_i, set2_l.s);
                                value_l.s = op_n.s;
                            }
                            else
                            {
                                // Prefix and suffix tests give 0 on a match and 1 otherwise.
                                if (z_n.equal_b(match_op_s, "/"))
                                {
                                    if (z_n.starts_with_b(part_l.s, set2_l.s))
                                    {
                                        rtn_i = 0;
                                    }
                                    else
                                    {
                                        rtn_i = 1;
                                    }
                                }
                                else
                                {
                                    if (z_n.ends_with_b(part_l.s, set2_l.s))
                                    {
                                        rtn_i = 0;
                                    }
                                    else
                                    {
                                        rtn_i = 1;
                                    }
                                }

                                // With judge_eq_i 0 (the '!' forms) the result is inverted; e.g.
                                // "!/" with left "ABC" and right "AB" is false.
                                if (0 == judge_eq_i)
                                {
                                    if (0 == rtn_i) rtn_i = 1;
                                    else rtn_i = 0;
                                }

                                // value_l becomes the operator text for the trace, such as "!/".
                                value_l.s = (0 == judge_eq_i ? "!" : "") + match_op_s;
                            }
                            z_mt_n.trace_v(0, "" + type_cx[type_side_i] + "\"" + z_n.replace_s(part_l.s, "\"", "\"\"") + "\"" + value_l.s + (0 == rtn_i ? "(True)" : "(False)") + "\"" + z_n.replace_s(set2_l.s, "\"", "\"\"") + "\"");
                            // Conditions are OR-ed: the first true one sets NOT_SKIP_IF and the
                            // rest are not evaluated.
                            if (0 == rtn_i)
                            {
                                sw_skip_e = NOT_SKIP_IF;
                                goto_i = GOTO_IF_NOT;
                                sw_s_b = true;
                                break;
                            }

                            // 9 from compare is an evaluation error and stops the section.
                            if (9 == rtn_i)
                            {
                                goto_i = GOTO_EXIT_ERROR2;
                                sw_s_b = true;
                                break;
                            }

                            // Reaching '}' with every condition false sets SKIP_IF.
                            if ('}' == edit_c)
                            {
                                sw_skip_e = SKIP_IF;
                                goto_i = GOTO_IF_NOT;
                                sw_s_b = true;
                                break;
                            }
                            // After ',' the next condition is read the same way, with its own
                            // optional '!'.
                            not_b = false;
                            if (z_n.length(edit_s) > (edit + 2)
                                && '!' == z_n.get_c(edit_s, edit)
                                && '=' != z_n.get_c(edit_s, edit + 1))
                            {
                                edit++;
                                not_b = true;
                            }
                            if (!edit_word_b(set_l, "=><!/%"))
                            {
                                goto_i = GOTO_EXIT_ERROR2;
                                sw_s_b = true;
                                break;
                            }
                            if (not_b)
                            {
                                set_l.s = "!" + set_l.s;
                            }
                            // An empty left side, as in IF{A=1,=2}, skips the left step and
                            // compares the previous left value again; that example is true when A
                            // is 1 or 2.
                            if (!z_n.equal_b(set_l.s, "")) step_i = GOTO_IF_LEFT;
                            else step_i = GOTO_IF_JUDGE;
                        }
                        #endregion IF{

                        continue;
                    // JUMP{label} moves forward to the first label of that name after the current
                    // position; labels behind are ignored, and none ahead is an error. Names
                    // compare upper-cased.
                    case "JUMP":
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        if (z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_OPERAND1_NULL;

                            continue;
                        }
                        opt1_s = z_n.to_upper_s(opt1_s);

                        for (i_i = 0; z_n.count(label_a) > i_i; i_i++)
                        {
                            if (z_n.equal_b(opt1_s, (string)z_n.get_n(label_a, i_i))
                                && (int)z_n.get_n(label_i_a, i_i) > z_n.prog_n.i)
                            {
                                z_n.prog_n.i = (int)z_n.get_n(label_i_a, i_i);

                                goto_i = GOTO_SECTION_LOOP;
                                sw_s_b = true;
                                break;
                            }
                        }
                        if (sw_s_b)
                        {
                            continue;
                        }
                        z_n.err_s = "TAG \"" + opt1_s + ":\" is not found";

                        goto_i = GOTO_EXIT_ERROR2;

                        continue;
                    // BACK{label} moves to the nearest earlier label of that name, searching the
                    // list from its end.
                    case "BACK":
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        if (z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_OPERAND1_NULL;

                            continue;
                        }
                        opt1_s = z_n.to_upper_s(opt1_s);

                        for (i_i = (z_n.count(label_a) - 1); 0 <= i_i; i_i--)
                        {
                            if (z_n.equal_b(opt1_s, (string)z_n.get_n(label_a, i_i))
                                && (int)z_n.get_n(label_i_a, i_i) < z_n.prog_n.i)
                            {
                                z_n.prog_n.i = (int)z_n.get_n(label_i_a, i_i);

                                goto_i = GOTO_SECTION_LOOP;
                                sw_s_b = true;
                                break;
                            }
                        }
                        if (sw_s_b)
                        {
                            continue;
                        }
                        z_n.err_s = "TAG \"" + opt1_s + ":\" is not found";

                        goto_i = GOTO_EXIT_ERROR2;

                        continue;
                    // COMPUTE and COMPUTE_CUT call compute with 0 or 1; the result passes through
                    // GOTO_RETURN, so 0 skips the rest of the statement and any other value tries
                    // the next command.
                    case "COMPUTE":
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        rtn_i = compute(0);

                        goto_i = GOTO_RETURN;

                        continue;
                    case "COMPUTE_CUT":
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        rtn_i = compute(1);

                        goto_i = GOTO_RETURN;

                        continue;
                    // EXIT{}: an empty operand ends this section normally; _END, a number or a
                    // name choose what runs next through sw_program or sw_exit.
                    case "EXIT":
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_EXIT_NORMAL;

                            continue;
                        }
                        opt1_s = z_n.to_upper_s(opt1_s);
                        // _END sets sw_program to the last index of program_list_n.a.
                        if (z_n.equal_b(opt1_s, "_END"))
                        {
                            z_n.sw_program = z_n.count(z_mt_n.program_list_n.a) - 1;

                            goto_i = GOTO_EXIT_NORMAL;

                            continue;
                        }

                        // A leading sign is skipped before the number is parsed and then tested on
                        // opt1_s again.
                        if (z_n.equal_b(z_n.get_c(opt1_s, 0), '-', '+')) i_i = 1;
                        else i_i = 0;

                        i_i = z_n.to_int(z_n.substring_s(opt1_s, i_i), '+', 0, 0);

                        if (z_n.return_b)
                        {
                            // "+1" is the only plus form, allowed only in sections run with kind
                            // "?" and not while now_kind_s is END or SQL; it sets sw_program to
                            // -2.
                            if ('+' == z_n.get_c(opt1_s, 0))
                            {
                                if (1 != i_i)
                                {
                                    z_n.err_s = "EXIT NUMBER [" + i_i + "]";
                                    goto_i = GOTO_EXIT_ERROR2;

                                    continue;
                                }
                                if (!z_n.equal_b(kind_si, "?"))
                                {
                                    z_n.err_s = "EXIT{+1}; NG [" + kind_si + "]";
                                    goto_i = GOTO_EXIT_ERROR2;

                                    continue;
                                }
                                if (z_n.equal_b(z_mt_n.program_n.now_kind_s, "END", "SQL"))
                                {
                                    z_n.err_s = "EXIT{+1}; NG [" + z_mt_n.program_n.now_kind_s + "]";
                                    goto_i = GOTO_EXIT_ERROR2;

                                    continue;
                                }
                                z_n.sw_program = -2;

                                goto_i = GOTO_EXIT_NORMAL;

                                continue;
                            }
                            else if ('-' == z_n.get_c(opt1_s, 0))
                            {
                                // "-n" counts back from the number of programs, not below 0; e.g.
                                // with 5 programs EXIT{-2} gives 3 and EXIT{-9} gives 0.
                                z_n.sw_program = z_n.count(z_mt_n.program_list_n.a) - i_i;
                                if (0 > z_n.sw_program) z_n.sw_program = 0;
                            }
                            else
                            {
                                // An unsigned number may not exceed the program count.
                                if (i_i > z_n.count(z_mt_n.program_list_n.a))
                                {
                                    z_n.err_s = "EXIT NUMBER [" + i_i + "]";
                                    goto_i = GOTO_EXIT_ERROR2;

                                    continue;
                                }
                                z_n.sw_program = i_i;
                            }

                            goto_i = GOTO_EXIT_NORMAL;

                            continue;
                        }

                        // A non-numeric operand is handed to exit_b, and sw_exit records which
                        // EXIT form was used: 1 here, 2 for EXIT2 and 3 for EXIT3.
                        if (!z_mt_n.program_n.exit_b(opt1_s, cmd2_s))
                        {
                            goto_i = GOTO_EXIT_ERROR2;

                            continue;
                        }
                        z_mt_n.sw_exit = 1;

                        goto_i = GOTO_EXIT_NORMAL;

                        continue;
                    // EXIT2 and EXIT3 go through exit_b even with an empty operand.
                    case "EXIT2":
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        opt1_s = z_n.to_upper_s(opt1_s);
                        if (!z_mt_n.program_n.exit_b(opt1_s, cmd2_s))
                        {
                            goto_i = GOTO_EXIT_ERROR2;

                            continue;
                        }
                        z_mt_n.sw_exit = 2;

                        goto_i = GOTO_EXIT_NORMAL;

                        continue;
                    case "EXIT3":
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        opt1_s = z_n.to_upper_s(opt1_s);
                        if (!z_mt_n.program_n.exit_b(opt1_s, cmd2_s))
                        {
                            goto_i = GOTO_EXIT_ERROR2;

                            continue;
                        }
                        z_mt_n.sw_exit = 3;

                        goto_i = GOTO_EXIT_NORMAL;

                        continue;
                    // SQL{statement} runs through sql_usr and keeps the affected row count in
                    // sql_count_123; menu programs may not use it.
                    case "SQL":
                        //SQL{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        rtn_i = z_mt_n.sql_n.sql_usr(opt1_s, usr_s);
                        z_n.sql_count_123 = z_n.db_affected_cnt;

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    // SQL1{query} opens result slot 1 with sql1_a as its value list; the work is
                    // done in the GOTO_SQL_OPEN stage shared with SQL2.
                    case "SQL1":
                        //SQL1{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        sql_i = 1;
                        sql_a = z_mt_n.program_n.sql1_a;

                        goto_i = GOTO_SQL_OPEN;

                        continue;
                    // SQL1_MENU{level} builds and runs a menu query into slot 1. Every value put
                    // into the SQL text has its single quotes doubled.
                    case "SQL1_MENU":
                        //SQL1_MENU{...}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        string person_q_s = z_n.replace_s(z_n.person_s, "'", "''");
                        string security_q_s = z_n.replace_s(z_n.person_security_s, "'", "''");
                        string permission_q_s = z_n.replace_s(z_n.person_permission_s, "'", "''");
                        string menu_q_s = z_n.replace_s(opt1_s, "'", "''");
                        string lang_q_s = z_n.replace_s(z_n.lang_s, "'", "''");

                        // The depth comes from job_s: the two characters at index 4 being "00"
                        // selects level 1, else the two at index 6 being "00" selects level 2,
                        // else level 3. part_l holds the level and set2_l the matching condition;
                        // the first four characters of job_s pick the menu group.
                        if (z_n.equal_b(z_n.substring_s(z_n.job_s, 4, 2), "00"))
                        {
                            part_l.s = "1";
                            set2_l.s = "<='" + menu_q_s + "' AND ZZZZZZ_MENU2='00' AND ZZZZZZ_MENU3='00'";
                        }
                        else if (z_n.equal_b(z_n.substring_s(z_n.job_s, 6, 2), "00"))
                        {
                            part_l.s = "2";
                            set2_l.s = "='" + z_n.replace_s(z_n.substring_s(z_n.job_s, 4, 2), "'", "''") + "' AND ZZZZZZ_MENU2<='" + menu_q_s + "' AND ZZZZZZ_MENU3='00'";
                        }
                        else
                        {
                            part_l.s = "3";
                            set2_l.s = "='" + z_n.replace_s(z_n.substring_s(z_n.job_s, 4, 2), "'", "''") + "' AND ZZZZZZ_MENU2 in('00','" + z_n.replace_s(z_n.substring_s(z_n.job_s, 6, 2), "'", "''") + "') AND ZZZZZZ_MENU3<='" + menu_q_s + "'";
                        }
                        string menu0_q_s = z_n.replace_s(z_n.substring_s(z_n.job_s, 0, 4), "'", "''");
                        // Two forms of one query: for db_c 'H' the security lookups are LEFT OUTER
                        // JOINs tested for non-null, for the others EXISTS subqueries. The last
                        // column is '-', '+' or '*' from a CASE when person_security_s is set, or
                        // '=' without one; TEST rows are included unless test_s is REAL.
                        if ('H' != z_n.db_c)
                        {
                            value_l.s = "SELECT ZZZZZZ_MENU" + part_l.s + ",ZZZZZZ_MENU1,ZZZZZZ_MENU2,ZZZZZZ_MENU3,ZZZZZZ_MENU,ZZZZZZ_SECURITY,"
                            + (!z_n.equal_b(z_n.person_security_s, "") ? "CASE WHEN ZZZZZZ_SECURITY IN('X',' ') OR ('" + security_q_s + "'='ADMIN' OR ZZZZZZ_SECURITY='P' AND '" + security_q_s + "'='PERSON') AND ZZZZZZ_PERMISSION IN('ZZZZ','" + permission_q_s + "') OR (EXISTS (SELECT 'A' FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_J_TABLE X2 WHERE " + z_mt_n.db_n.cl_s + "ZZZZZZ_MENU0" + z_mt_n.db_n.c_s + "ZZZZZZ_MENU1" + z_mt_n.db_n.c_s + "ZZZZZZ_MENU2" + z_mt_n.db_n.c_s + "ZZZZZZ_MENU3" + z_mt_n.db_n.cr_s + "=ZZZZZZ_JOB AND ZZZZZZ_PERSON='" + person_q_s + "' AND X2.Z_CANCEL=' ' AND (ZZZZZZ_END_DATE=' ' OR ZZZZZZ_END_DATE>=" + z_mt_n.db_n.now8_s + ") AND (ZZZZZZ_BEGIN_DATE=' ' OR ZZZZZZ_BEGIN_DATE<=" + z_mt_n.db_n.now8_s + ")) OR EXISTS (SELECT 'A' FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_G_J_TABLE X2 WHERE " + z_mt_n.db_n.cl_s + "ZZZZZZ_MENU0" + z_mt_n.db_n.c_s + "ZZZZZZ_MENU1" + z_mt_n.db_n.c_s + "ZZZZZZ_MENU2" + z_mt_n.db_n.c_s + "ZZZZZZ_MENU3" + z_mt_n.db_n.cr_s + "=ZZZZZZ_JOB  AND X2.Z_CANCEL=' ' AND EXISTS (SELECT 'A' FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_G_TABLE X3 WHERE X3.ZZZZZZ_GROUP=X2.ZZZZZZ_GROUP AND X3.ZZZZZZ_PERSON='" + person_q_s + "' AND X3.Z_CANCEL=' ' AND (ZZZZZZ_END_DATE=' ' OR ZZZZZZ_END_DATE>=" + z_mt_n.db_n.now8_s + ") AND (ZZZZZZ_BEGIN_DATE=' ' OR ZZZZZZ_BEGIN_DATE<=" + z_mt_n.db_n.now8_s + ")))) THEN '-' "
                            + (!z_n.equal_b(z_n.test_s, "REAL") && !z_n.equal_b(z_n.person_security_s, "GUEST") ? "WHEN ('" + permission_q_s + "' IN ('ZZZZ',ZZZZZZ_PERMISSION) OR ZZZZZZ_PERMISSION IN('ZZZZ','" + permission_q_s + "')) AND ('A'<>ZZZZZZ_SECURITY OR 'ADMIN'='" + security_q_s + "') THEN '+' " : "")
                            + "ELSE '*' END" : "'='")
                            + " FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_MENU_TABLE X1 WHERE ZZZZZZ_LANG='" + lang_q_s + "' AND (ZZZZZZ_MENU0='" + menu0_q_s + "' AND (ZZZZZZ_MENU1" + set2_l.s + " OR ZZZZZZ_MENU1='00' AND ZZZZZZ_MENU2='00') OR ZZZZZZ_MENU0='" + menu0_q_s + "' AND ZZZZZZ_MENU1='00' AND ZZZZZZ_MENU2='00' AND ZZZZZZ_MENU3 IN('98','99')) AND ZZZZZZ_TEST IN(' '" + (z_n.equal_b(z_n.test_s, "REAL") ? "" : ",'TEST'") + ") AND Z_CANCEL=' ' ORDER BY 2,3,4";
                        }
                        else
                        {
                            value_l.s = "SELECT ZZZZZZ_MENU" + part_l.s + ",ZZZZZZ_MENU1,ZZZZZZ_MENU2,ZZZZZZ_MENU3,ZZZZZZ_MENU,ZZZZZZ_SECURITY,"
                            + (!z_n.equal_b(z_n.person_security_s, "") ? "CASE WHEN ZZZZZZ_SECURITY IN('X',' ') OR ('" + security_q_s + "'='ADMIN' OR ZZZZZZ_SECURITY='P' AND '" + security_q_s + "'='PERSON') AND ZZZZZZ_PERMISSION IN('ZZZZ','" + permission_q_s + "') OR X2.ZZZZZZ_JOB IS NOT NULL OR X3.ZZZZZZ_JOB IS NOT NULL THEN '-' "
                            + (!z_n.equal_b(z_n.test_s, "REAL") && !z_n.equal_b(z_n.person_security_s, "GUEST") ? "WHEN ('" + permission_q_s + "' IN ('ZZZZ',ZZZZZZ_PERMISSION) OR ZZZZZZ_PERMISSION IN('ZZZZ','" + permission_q_s + "')) AND ('A'<>ZZZZZZ_SECURITY OR 'ADMIN'='" + security_q_s + "') THEN '+' " : "")
                            + "ELSE '*' END" : "'='")
                            + " FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_MENU_TABLE X1 LEFT OUTER JOIN " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_J_TABLE X2 ON " + z_mt_n.db_n.cl_s + "ZZZZZZ_MENU0" + z_mt_n.db_n.c_s + "ZZZZZZ_MENU1" + z_mt_n.db_n.c_s + "ZZZZZZ_MENU2" + z_mt_n.db_n.c_s + "ZZZZZZ_MENU3" + z_mt_n.db_n.cr_s + "=X2.ZZZZZZ_JOB AND X2.ZZZZZZ_PERSON='" + person_q_s + "' AND X2.Z_CANCEL=' ' AND (X2.ZZZZZZ_END_DATE=' '   OR X2.ZZZZZZ_END_DATE  >=" + z_mt_n.db_n.now8_s + ") AND (X2.ZZZZZZ_BEGIN_DATE=' ' OR X2.ZZZZZZ_BEGIN_DATE<=" + z_mt_n.db_n.now8_s + ")  LEFT OUTER JOIN " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_G_J_TABLE X3 ON " + z_mt_n.db_n.cl_s + "ZZZZZZ_MENU0" + z_mt_n.db_n.c_s + "ZZZZZZ_MENU1" + z_mt_n.db_n.c_s + "ZZZZZZ_MENU2" + z_mt_n.db_n.c_s + "ZZZZZZ_MENU3" + z_mt_n.db_n.cr_s + "=X3.ZZZZZZ_JOB  AND X3.Z_CANCEL=' ' AND EXISTS (SELECT 'A' FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_G_TABLE X4 WHERE X4.ZZZZZZ_GROUP=X3.ZZZZZZ_GROUP AND X4.ZZZZZZ_PERSON='" + person_q_s + "' AND X4.Z_CANCEL=' ' AND (X4.ZZZZZZ_END_DATE=' '   OR X4.ZZZZZZ_END_DATE>=" + z_mt_n.db_n.now8_s + ") AND (X4.ZZZZZZ_BEGIN_DATE=' ' OR X4.ZZZZZZ_BEGIN_DATE<=" + z_mt_n.db_n.now8_s + "))  WHERE ZZZZZZ_LANG='" + lang_q_s + "' AND (ZZZZZZ_MENU0='" + menu0_q_s + "' AND (ZZZZZZ_MENU1" + set2_l.s + " OR ZZZZZZ_MENU1='00' AND ZZZZZZ_MENU2='00') OR ZZZZZZ_MENU0='" + menu0_q_s + "' AND ZZZZZZ_MENU1='00' AND ZZZZZZ_MENU2='00' AND ZZZZZZ_MENU3 IN('98','99')) AND ZZZZZZ_TEST IN(' '" + (z_n.equal_b(z_n.test_s, "REAL") ? "" : ",'TEST'") + ") AND X1.Z_CANCEL=' ' ORDER BY 2,3,4";
                        }
                        // The query becomes opt1_s, slot 1 is marked open with its position at 0,
                        // and the row and column counts are kept for SQL1_NEXT.
                        opt1_s = value_l.s;
                        sql_i = 1;
                        sql_a = z_mt_n.program_n.sql1_a;
                        z_mt_n.program_n.sw_sql_ix[sql_i] = 1;
                        z_mt_n.program_n.sql_cnt_ix[sql_i] = 0;

                        rtn_i = z_mt_n.sql_n.sql_dbo_zzzz(sql_a, opt1_s);
                        z_mt_n.program_n.sql_record_cnt_ix[sql_i] = z_n.db_record_cnt;
                        z_mt_n.program_n.sql_column_cnt_ix[sql_i] = z_n.db_column_cnt;

                        goto_i = GOTO_RETURN;

                        continue;
                    // SQL1_FIRST rewinds slot 1 to its first value; the slot must have been
                    // opened, else the section stops.
                    case "SQL1_FIRST":
                        //SQL1_FIRST{}
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        if (1 != z_mt_n.program_n.sw_sql_ix[1])
                        {
                            goto_i = GOTO_EXIT_SQL_OPERAND;

                            continue;
                        }
                        sql_i = 1;
                        z_mt_n.program_n.sql_cnt_ix[sql_i] = 0;

                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                    // SQL1_NEXT{A,B,...} reads the next row of slot 1 into the named items in the
                    // GOTO_SQL_READ stage.
                    case "SQL1_NEXT":
                        //SQL1_NEXT{}READ;
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        if (1 != z_mt_n.program_n.sw_sql_ix[1])
                        {
                            goto_i = GOTO_EXIT_SQL_OPERAND;

                            continue;
                        }
                        sql_i = 1;
                        sql_a = z_mt_n.program_n.sql1_a;
                        goto_i = GOTO_SQL_READ;

                        continue;
                    // SQL2, SQL2_FIRST and SQL2_NEXT do the same for slot 2 and sql2_a.
                    case "SQL2":
                        //SQL2{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        sql_i = 2;
                        sql_a = z_mt_n.program_n.sql2_a;

                        goto_i = GOTO_SQL_OPEN;

                        continue;
                    case "SQL2_FIRST":
                        //SQL2_FIRST{};
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        if (1 != z_mt_n.program_n.sw_sql_ix[2])
                        {
                            goto_i = GOTO_EXIT_SQL_OPERAND;

                            continue;
                        }
                        sql_i = 2;
                        z_mt_n.program_n.sql_cnt_ix[sql_i] = 0;

                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                    case "SQL2_NEXT":
                        //SQL2_NEXT{}READ;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        if (1 != z_mt_n.program_n.sw_sql_ix[2])
                        {
                            goto_i = GOTO_EXIT_SQL_OPERAND;

                            continue;
                        }
                        sql_i = 2;
                        sql_a = z_mt_n.program_n.sql2_a;

                        goto_i = GOTO_SQL_READ;

                        continue;
                    // DROP_TABLE{name}: the name must be non-empty and without spaces. "CASCADE"
                    // is added for db_c 'P' or 'F' and "WITH PROGRAM" for 'H'; a table that does
                    // not exist counts as success.
                    case "DROP_TABLE":
                        //DROP_TABLE{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        opt1_s = z_n.trim_s(opt1_s);
                        if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_EXIT_TABLE_SPACE;

                            continue;
                        }

                        rtn_i = z_mt_n.sql_n.sql_usr("DROP TABLE " + opt1_s + (z_n.equal_b(z_n.db_c, 'P', 'F') ? " CASCADE" : "") + ('H' == z_n.db_c ? " WITH PROGRAM" : ""), usr_s);
                        if (z_n.equal_b(z_n.db_i_error_s, "NOT_EXIST"))
                        {
                            z_n.db_error_s = "";
                            rtn_i = 0;
                        }

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    // SLEEP{n} waits n seconds; a non-numeric operand stops the section.
                    case "SLEEP":
                        //SLEEP{}
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        i_i1 = z_n.to_int(opt1_s, '+', 0, 0);

                        if (!z_n.return_b)
                        {
                            z_n.err_s = "[" + opt1_s + "] NOT NUMERIC";
                            goto_i = GOTO_EXIT_ERROR2;

                            continue;
                        }

                        z_n.sleep_v(i_i1 * 1000);

                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                    // COMMAND{text} runs the text through command after set_password_v has edited
                    // it and CR or LF became spaces; not for time programs. A failure that left no
                    // message gets one naming the command.
                    case "COMMAND":
                        if ('T' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_JOB;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        ii_zz_l command_l = new ii_zz_l();
                        command_l.s = opt1_s;
                        z_mt_n.set_password_v(command_l);
                        rtn_i = z_n.command(z_n.replace_s(z_n.replace_s(command_l.s, '\r', ' '), '\n', ' '));
                        if (rtn_i != 0 && "" == z_n.err_s) z_n.err_s = "COMMAND{" + opt1_s + "}";

                        goto_i = GOTO_RETURN;

                        continue;
                    // DIR and DIR_DIR open a listing of the path in mode 'F' or 'D'; a failure
                    // gives 5 and is handled like any failed command.
                    case "DIR":
                        //DIR{...}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (z_mt_n.program_n.dir_n.open_b(z_mt_n.get_tmp_file_s(opt1_s), 'F')) rtn_i = 0;
                        else rtn_i = 5;

                        goto_i = GOTO_RETURN;

                        continue;
                    case "DIR_DIR":
                        //DIR_DIR{...}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (z_mt_n.program_n.dir_dir_n.open_b(z_mt_n.get_tmp_file_s(opt1_s), 'D')) rtn_i = 0;
                        else rtn_i = 5;

                        goto_i = GOTO_RETURN;

                        continue;
                    // DIR_DIR_NEXT{name} stores the next entry of the DIR_DIR listing in one item.
                    // With no entry left, the next command of the statement runs instead, which is
                    // how a listing loop ends.
                    case "DIR_DIR_NEXT":
                        //DIR_DIR_NEXT{}
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (!z_mt_n.program_n.dir_dir_n.next_b())
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (!edit_word_b(part_l, ",}"))
                        {
                            goto_i = GOTO_EXIT_ERROR2;

                            continue;
                        }
                        // Only one target is allowed here, so ',' is an error.
                        if (',' == edit_c)
                        {
                            z_n.err_s = "\",\" is found";
                            goto_i = GOTO_EXIT_ERROR2;

                            continue;
                        }
                        if (!z_n.equal_b(part_l.s, ""))
                        {
                            if (!w_set_name_b(part_l.s))
                            {
                                goto_i = GOTO_EXIT_ERROR2;

                                continue;
                            }
                            w_data_set_i(z_mt_n.program_n.dir_dir_n.dir_file_s);
                        }

                        goto_i = GOTO_NEXT;

                        continue;
                    // DIR_NEXT{name,time} stores the next file name and, when a second name is
                    // given, its last write time.
                    case "DIR_NEXT":
                        //DIR_NEXT{...}
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (!z_mt_n.program_n.dir_n.next_b())
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (!edit_word_b(part_l, ",}"))
                        {
                            goto_i = GOTO_EXIT_ERROR2;

                            continue;
                        }
                        if (!z_n.equal_b(part_l.s, ""))
                        {
                            if (!w_set_name_b(part_l.s))
                            {
                                goto_i = GOTO_EXIT_ERROR2;

                                continue;
                            }
                            w_data_set_i(z_mt_n.program_n.dir_n.dir_file_s);
                        }
                        if ('}' == edit_c)
                        {
                            goto_i = GOTO_NEXT;

                            continue;
                        }

                        if (!edit_word_b(part_l, ",}"))
                        {
                            goto_i = GOTO_EXIT_ERROR2;

                            continue;
                        }
                        if (',' == edit_c)
                        {
                            z_n.err_s = "\",\" is found";
                            goto_i = GOTO_EXIT_ERROR2;

                            continue;
                        }
                        if (!z_n.equal_b(part_l.s, ""))
                        {
                            if (!w_set_name_b(part_l.s))
                            {
                                goto_i = GOTO_EXIT_ERROR2;

                                continue;
                            }
                            w_data_set_i(z_mt_n.program_n.dir_n.last_write_time_s);
                        }

                        goto_i = GOTO_NEXT;

                        continue;
                    // ERASE_FILE deletes the file in the temporary path; a failure goes to
                    // GOTO_RETURN_ERROR so the next command can handle it.
                    case "ERASE_FILE":
                        //ERASE_FILE{}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (!z_n.delete_file_b(z_n.get_tmp_path_s(z_n.dir_s) + opt1_s, cmd2_s + "{"))
                        {
                            z_n.err_s = "ERASE_FILE{" + z_n.get_tmp_path_s(z_n.dir_s) + opt1_s + "} is not right";
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }
                        goto_i = GOTO_NEXT;

                        continue;
                    // ERROR{message} rolls back and closes the SQL session, marks SW_ERROR and
                    // returns 1. An empty operand keeps the current err_s, which is saved before
                    // the close and put back after it.
                    case "ERROR":
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        string wk_error_s;

                        wk_error_s = (!z_n.equal_b(opt1_s, "") ? opt1_s : z_n.err_s);
                        z_mt_n.sql_n.sql_close_v(z_n.ROLLBACK, 1);
                        z_n.err_s = wk_error_s;
                        z_mt_n.sw_err = z_n.SW_ERROR;

                        goto_i = GOTO_EXIT_RETURN1;

                        continue;
                    // IF_FILE{path} is true when the file opens; it is closed again at once in
                    // both cases.
                    case "IF_FILE":
                    case "IF_FILE_NOT":
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            sw_skip_e = SKIP_IF;
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        if (read_n.open_b(z_mt_n.get_tmp_file_s(opt1_s), "/"))
                        {
                            read_n.close_v();
                            sw_skip_e = NOT_SKIP_IF;
                        }
                        else
                        {
                            read_n.close_v();
                            sw_skip_e = SKIP_IF;
                        }

                        goto_i = GOTO_IF_NOT;

                        continue;
                    // IF_NAME{name} is true when set_data_b succeeds for the name with 1 as its
                    // last argument.
                    case "IF_NAME":
                    case "IF_NAME_NOT":
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            sw_skip_e = SKIP_IF;
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (z_mt_n.program_n.set_data_b(part_l, type_c_n, opt1_s, 1))
                        {
                            type_cx[0] = type_c_n.c;
                            sw_skip_e = NOT_SKIP_IF;
                        }
                        else sw_skip_e = SKIP_IF;

                        goto_i = GOTO_IF_NOT;

                        continue;
                    // IF_TABLE{name} checks the name even in a skipped statement, since that check
                    // comes before the skip test. get_table 0 means found, and table_found_v then
                    // runs on a cleared table_a; 1 means not found, and anything else stops the
                    // section.
                    case "IF_TABLE":
                    case "IF_TABLE_NOT":
                        z_mt_n.program_n.sw_text_b = false;
                        opt1_s = z_n.trim_s(opt1_s);

                        if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_EXIT_TABLE_SPACE;

                            continue;
                        }
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            sw_skip_e = SKIP_IF;

                            goto_i = GOTO_SECTION_LOOP;
                            continue;
                        }

                        if (0 == (rtn_i = z_mt_n.sql_n.get_table(opt1_s, 0, usr_s)))
                        {
                            z_n.clear_v(z_mt_n.sql_n.table_a);
                            table_found_v(opt1_s);
                            sw_skip_e = NOT_SKIP_IF;
                        }
                        else if (1 == rtn_i) sw_skip_e = SKIP_IF;
                        else
                        {
                            goto_i = GOTO_EXIT_ERROR2;
                            continue;
                        }

                        goto_i = GOTO_IF_NOT;

                        continue;
                    // MAKE_DIR is allowed only for program_c 'F'.
                    case "MAKE_DIR":
                        //MAKE_DIR{}
                        if ('F' != z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_JOB;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (!z_n.make_directory_b(opt1_s, cmd2_s + "{"))
                        {
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        goto_i = GOTO_NEXT;

                        continue;
                    // MESSAGE{text} is written to the time log only when main_program_s is TIME,
                    // logging err_s when the text is empty; elsewhere it does nothing.
                    case "MESSAGE":
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (z_n.equal_b(z_n.main_program_s, "TIME"))
                            z_mt_n.insert_time_log("", z_n.job_s, "", z_n.equal_b(opt1_s, "") ? z_n.err_s : z_n.replace_s(z_n.replace_s(opt1_s, '\r', ' '), '\n', ' '));

                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                    // NOP does nothing and lets the next command of the statement run.
                    case "NOP":
                        //NOP
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                    // OUTPUT_CLEAR resets the output and OUTPUT writes it; only OUTPUT's result
                    // passes through GOTO_RETURN_TRACE.
                    case "OUTPUT_CLEAR":
                        //OUTPUT_CLEAR
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        output_clear_i();

                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                    case "OUTPUT":
                        //OUTPUT
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        rtn_i = output();

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    case "READ1_CLOSE":
                        //READ1_CLOSE
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        z_mt_n.program_n.read1_n.close_v();

                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                    // READ1_NEXT reads one line through read: 0 skips the rest of the statement, 1
                    // runs the next command, 5 ends with GOTO_EXIT_ERROR and any other value with
                    // GOTO_EXIT_ERROR2.
                    case "READ1_NEXT":
                        //READ1_NEXT
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (0 == (rtn_i = read(z_mt_n.program_n.read1_n)))
                        {
                            goto_i = GOTO_NEXT;

                            continue;
                        }
                        else if (1 == rtn_i)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        else if (5 == rtn_i)
                        {
                            goto_i = GOTO_EXIT_ERROR;

                            continue;
                        }

                        goto_i = GOTO_EXIT_ERROR2;

                        continue;
                    // READ2_CLOSE and READ2_NEXT mirror the READ1 commands with read2_n.
                    case "READ2_CLOSE":
                        //READ2_CLOSE
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        z_mt_n.program_n.read2_n.close_v();

                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                    case "READ2_NEXT":
                        //READ2_NEXT
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (0 == (rtn_i = read(z_mt_n.program_n.read2_n)))
                        {
                            goto_i = GOTO_NEXT;

                            continue;
                        }
                        else if (1 == rtn_i)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        else if (5 == rtn_i)
                        {
                            goto_i = GOTO_EXIT_ERROR;

                            continue;
                        }

                        goto_i = GOTO_EXIT_ERROR2;

                        continue;
                    // SET_DICTIONARY fills program_n.table_a from the operand through
                    // set_dictionary.
                    case "SET_DICTIONARY":
                        //SET_DICTIONARY{}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        rtn_i = z_mt_n.sql_n.set_dictionary(z_mt_n.program_n.table_a, opt1_s, usr_s);

                        goto_i = GOTO_RETURN;

                        continue;
                    // SQL_REAL_TEST runs the statement; then, when both test_s and real_test_s are
                    // REAL, it switches real_test_s to TEST, edits text_sx[1] again, runs the
                    // edited text too and sets REAL back. A failing first run skips the second.
                    case "SQL_REAL_TEST":
                        //SQL_REAL_TEST{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (0 != (rtn_i = z_mt_n.sql_n.sql_usr(opt1_s, usr_s)))
                        {
                            goto_i = GOTO_RETURN_TRACE;

                            continue;
                        }

                        z_n.sql_count_123 = z_n.db_affected_cnt;

                        if (z_n.equal_b(z_n.test_s, "REAL") && z_n.equal_b(z_n.real_test_s, "REAL"))
                        {
                            z_n.real_test_s = "TEST";
                            ii_zz_l sql_test_l = new ii_zz_l();
                            if (!z_mt_n.edit_b(sql_test_l, z_mt_n.program_n.text_sx[1]))
                            {
                                goto_i = GOTO_EXIT_ERROR2;
                                continue;
                            }

                            opt1_s = sql_test_l.s;

                            rtn_i = z_mt_n.sql_n.sql_usr(opt1_s, usr_s);
                            z_n.real_test_s = "REAL";

                            goto_i = GOTO_RETURN_TRACE;

                            continue;
                        }
                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    // WRITE_SYSTEM{key} does nothing outside setup mode or when the
                    // server_system.CFG file under BIN cannot be opened; each of these cases, and
                    // a failed key check, ends as success.
                    case "WRITE_SYSTEM":
                        //WRITE_SYSTEM{}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (1 != z_n.sw_setup)
                        {
                            goto_i = GOTO_NEXT;

                            continue;
                        }

                        if (!z_mt_n.program_n.read1_n.open_b(z_n.server_file_path_s() + z_n.dir_s + "BIN" + z_n.dir_s + z_n.server_name_s + "_" + z_n.system_s + ".CFG", "/"))
                        {
                            goto_i = GOTO_NEXT;

                            continue;
                        }
                        z_mt_n.program_n.read1_n.close_v();

                        // The key is padded to 64 characters and must pass pwd64_s before the
                        // server_system.I file is rewritten.
                        opt1_s = z_n.pad_end_s(opt1_s, 64);
                        if (z_n.equal_b(ii_password_l.pwd64_s(opt1_s, z_n), "OK"))
                        {
                            if (!z_mt_n.program_n.write1_n.open_b(z_n.server_file_path_s() + z_n.dir_s + "BIN" + z_n.dir_s + z_n.server_name_s + "_" + z_n.system_s + ".I", "", "UTF-8,W"))
                            {
                                goto_i = GOTO_NEXT;

                                continue;
                            }
                            // One tab-separated line: language, server, system, DB software,
                            // setup, instance, system name, the three stored passwords and a value
                            // derived from the key.
                            z_mt_n.program_n.write1_n.write_b(z_n.lang_s + "\t" + z_n.server_name_s + "\t" + z_n.system_s + "\t" + z_n.db_soft_s + "\t" + z_n.setup_s + "\t" + z_n.instance_s + "\t" + z_n.system_name_s + "\t" + z_n.password_real_s + "\t" + z_n.password_test_s + "\t" + z_n.password_link_s + "\t" + ii_password_l.pwd32set_s(opt1_s, z_n));
                            z_mt_n.program_n.write1_n.close_v();
                        }

                        goto_i = GOTO_NEXT;

                        continue;
                    // WRITE1 writes through write_i: 0 skips the rest of the statement, 5 runs the
                    // next command as an alternative and other values stop the section. WRITE2
                    // does the same with write2_n.
                    case "WRITE1":
                        //WRITE1{}
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (0 == (rtn_i = write_i(z_mt_n.program_n.write1_n)))
                        {
                            goto_i = GOTO_NEXT;

                            continue;
                        }
                        else if (5 == rtn_i)
                        {
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        goto_i = GOTO_EXIT_ERROR2;

                        continue;
                    // After the close, a false return_b makes the close count as a failed command.
                    case "WRITE1_CLOSE":
                        //WRITE1_CLOSE
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        z_mt_n.program_n.write1_n.close_v();

                        goto_i = z_n.return_b ? GOTO_SECTION_LOOP : GOTO_RETURN_ERROR;

                        continue;
                    case "WRITE2":
                        //WRITE2{}
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (0 == (rtn_i = write_i(z_mt_n.program_n.write2_n)))
                        {
                            goto_i = GOTO_NEXT;

                            continue;
                        }
                        else if (5 == rtn_i)
                        {
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        goto_i = GOTO_EXIT_ERROR2;

                        continue;
                    case "WRITE2_CLOSE":
                        //WRITE2_CLOSE
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        z_mt_n.program_n.write2_n.close_v();

                        goto_i = z_n.return_b ? GOTO_SECTION_LOOP : GOTO_RETURN_ERROR;

                        continue;
                    // Closes the serial port and drops it so SERIALPORT1_OPEN can open one again;
                    // when none is open nothing happens.
                    case "SERIALPORT1_CLOSE":
                        //SERIALPORT1_CLOSE
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (null != z_mt_n.program_n.serialport1_n)
                        {
                            z_mt_n.program_n.serialport1_n.close_v();
                            z_mt_n.program_n.serialport1_n = null;
                        }

                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                    // SERIALPORT1_WRITE evaluates the operand with set_data_b and writes the
                    // result to the port.
                    case "SERIALPORT1_WRITE":
                        //SERIALPORT1_WRITE
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (!set_data_b(part_l, type_c_n, opt1_s))
                        {
                            goto_i = GOTO_EXIT_ERROR2;

                            continue;
                        }
                        type_cx[0] = type_c_n.c;

                        z_mt_n.program_n.serialport1_n.write_b(part_l.s);

                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                    case "SERIALPORT2_CLOSE":
                        //SERIALPORT2_CLOSE
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (null != z_mt_n.program_n.serialport2_n)
                        {
                            z_mt_n.program_n.serialport2_n.close_v();
                            z_mt_n.program_n.serialport2_n = null;
                        }

                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                    case "SERIALPORT2_WRITE":
                        //SERIALPORT2_WRITE
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (!set_data_b(part_l, type_c_n, opt1_s))
                        {
                            goto_i = GOTO_EXIT_ERROR2;

                            continue;
                        }
                        type_cx[0] = type_c_n.c;

                        z_mt_n.program_n.serialport2_n.write_b(part_l.s);

                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                    // SERVER_PUT{file} goes to the GOTO_SERVER stage with an empty directory,
                    // which becomes TMP there; time and menu programs may not use it.
                    case "SERVER_PUT":
                        //SERVER_PUT{}{}
                        if ('T' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_JOB;

                            continue;
                        }

                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        server_dir_s = "";
                        server_file_s = opt1_s;

                        goto_i = GOTO_SERVER;

                        continue;
                    // RECEIVE_BEEP sets sw_beep to 2 when it would run; both forms then refuse
                    // time programs and otherwise count as success with nothing else done here.
                    case "RECEIVE_BEEP":
                    case "RECEIVE":
                        //RECEIVE{}
                        if (z_n.equal_b(cmd2_s, "RECEIVE_BEEP"))
                        {
                            if (NOT_SKIP_NORMAL != sw_skip_e)
                            {
                                goto_i = GOTO_SECTION_LOOP;

                                continue;
                            }

                            z_n.sw_beep = 2;
                        }
                        if ('T' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_JOB;

                            continue;
                        }
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        goto_i = GOTO_NEXT;

                        continue;
                    case "BEEP":
                        //BEEP
                        z_mt_n.program_n.sw_text_b = false;
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        z_n.beep_v();

                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                    // HEAD{text} and BODY{text} write the operand to the console, BODY calling
                    // body_v first; not for menu programs.
                    case "BODY":
                    case "HEAD":
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        if (z_n.equal_b(cmd2_s, "BODY")) z_mt_n.cgi_n.body_v();
                        z_mt_n.cgi_n.console_write_v(opt1_s);

                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                }

                // Reads operand 2 for commands not matched above.
                if (!prog_edit2_b())
                {
                    if (NOT_SKIP_NORMAL == sw_skip_e)
                    {
                        goto_i = GOTO_EXIT_ERROR2;

                        continue;
                    }
                }
                opt2_s = prog_edit_s_n.s;
                z_mt_n.program_n.opt_org_sx[2] = prog_edit_org_s_n.s;
                switch (cmd2_s)
                {
                    // SQL_SET{names}{query} and SQL_REPEAT{names}{query} run the query into sql3_a
                    // and read it into the items listed in operand 1.
                    case "SQL_REPEAT":
                    case "SQL_SET":
                        //SQL_REPEAT{..}{}{...}
                        //SQL_SET{..}{}{...}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        rtn_i = z_mt_n.sql_n.sql_usr(z_mt_n.program_n.sql3_a, opt2_s, usr_s);

                        // A failure runs the next command, except that SQL_SET with a database
                        // error message stops the section.
                        if (0 != rtn_i)
                        {
                            if (z_n.equal_b(z_n.db_error_s, "")
                                || z_n.equal_b(cmd2_s, "SQL_REPEAT"))
                            {
                                goto_i = GOTO_RETURN_TRACE;

                                continue;
                            }
                            goto_i = GOTO_EXIT_ERROR2;

                            continue;
                        }

                        // Slot 4 is SQL_SET and slot 5 SQL_REPEAT. The edit reader is pointed at
                        // operand 1 so GOTO_SQL_READ reads the names from it, and i_i starts the
                        // row number at 1.
                        sql_a = z_mt_n.program_n.sql3_a;
                        sql_i = 4;
                        if (z_n.equal_b(cmd2_s, "SQL_REPEAT")) sql_i = 5;

                        z_mt_n.program_n.sql_record_cnt_ix[sql_i] = z_n.db_record_cnt;
                        z_mt_n.program_n.sql_column_cnt_ix[sql_i] = z_n.db_column_cnt;
                        z_mt_n.program_n.sql_cnt_ix[sql_i] = 0;
                        edit_s = opt1_s;
                        edit = 0;
                        i_i = 1;

                        goto_i = GOTO_SQL_READ;

                        continue;
                    // BAT_SERVER{file}{args} is only for time programs: it runs the BAT directory
                    // path plus the file, then bat_param_s, then the arguments, with CR or LF
                    // turned into spaces.
                    case "BAT_SERVER":
                        //BAT_SERVER{}{}
                        if ('T' != z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_JOB;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        rtn_i = z_n.command(z_n.server_file_path_s() + z_n.dir_s + "BAT" + z_n.dir_s + z_n.replace_s(z_n.replace_s(opt1_s, '\r', ' '), '\n', ' ') + z_mt_n.bat_param_s() + z_n.replace_s(z_n.replace_s(opt2_s, '\r', ' '), '\n', ' '));

                        goto_i = GOTO_RETURN;

                        continue;
                    // COPY_FILE passes operand 2 then operand 1 to copy_file_b; not for time
                    // programs.
                    case "COPY_FILE":
                        //COPY_FILE{}{}
                        if ('T' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_JOB;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        if (!z_n.copy_file_b(opt2_s, opt1_s, cmd2_s + "{"))
                        {
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        goto_i = GOTO_NEXT;

                        continue;
                    // DROP_OBJECT{name}{type}: spaces are allowed only between '(' and ')', so
                    // "F(A, B)" passes while "F G" or "F (A)" does not, and the type must be one
                    // of the listed words. A missing object counts as success.
                    case "DROP_OBJECT":
                        //DROP_OBJECT{}{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        opt1_s = z_n.trim_s(opt1_s);
                        if (z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_OPERAND1_NULL;

                            continue;
                        }

                        i_i1 = 0;
                        for (i_i = 0; i_i < z_n.length(opt1_s); i_i++)
                        {
                            if (0 == i_i1 && ' ' == z_n.get_c(opt1_s, i_i))
                            {
                                goto_i = GOTO_EXIT_OBJECT_SPACE;
                                sw_s_b = true;
                                break;
                            }
                            else if ('(' == z_n.get_c(opt1_s, i_i)) i_i1 = 1;
                            else if (')' == z_n.get_c(opt1_s, i_i)) i_i1 = 0;
                        }
                        if (sw_s_b)
                        {
                            continue;
                        }

                        if (!z_n.equal_b(opt2_s, "VIEW", "FUNCTION", "PROCEDURE", "TRIGGER", "FUNC", "PROC", "TRIG"))
                        {
                            z_n.err_s = "OBJECT [" + opt2_s + "]";
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }
                        rtn_i = z_mt_n.sql_n.drop_object(opt1_s, opt2_s, usr_s);
                        if (z_n.equal_b(z_n.db_i_error_s, "NOT_EXIST"))
                        {
                            rtn_i = 0;
                        }

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    // DROP_INDEX{table}{n}: without n, drop_index is called with 1; otherwise n
                    // must be a number no greater than 9.
                    case "DROP_INDEX":
                        //DROP_INDEX{}{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        opt1_s = z_n.trim_s(opt1_s);
                        if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_EXIT_TABLE_SPACE;

                            continue;
                        }

                        if (z_n.equal_b(opt2_s, ""))
                        {
                            rtn_i = z_mt_n.sql_n.drop_index(opt1_s, 1, usr_s);

                            if (z_n.equal_b(z_n.db_i_error_s, "NOT_EXIST"))
                            {
                                rtn_i = 0;
                            }

                            goto_i = GOTO_RETURN_TRACE;

                            continue;
                        }

                        i_i = z_n.to_int(opt2_s, '+', 0, 1);
                        if (!z_n.return_b)
                        {
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }
                        if (9 < i_i)
                        {
                            z_n.err_s = "INDEX [" + opt2_s + "]";
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        rtn_i = z_mt_n.sql_n.drop_index(opt1_s, i_i, 1, usr_s);

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    // EXE and EXE_WAIT call process with false or true as the third argument, and
                    // EXE_I passes test_s to process_i; none is allowed in time programs.
                    case "EXE":
                        //EXE{N}
                        if ('T' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_JOB;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        rtn_i = z_n.process(opt1_s, opt2_s, false);

                        goto_i = GOTO_RETURN;

                        continue;
                    case "EXE_I":
                        //EXE_I{N}
                        if ('T' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_JOB;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        rtn_i = z_mt_n.process_i(opt1_s, opt2_s, z_n.test_s);

                        goto_i = GOTO_RETURN;

                        continue;
                    case "EXE_WAIT":
                        //EXE_WAIT{}
                        if ('T' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_JOB;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        rtn_i = z_n.process(opt1_s, opt2_s, true);

                        goto_i = GOTO_RETURN;

                        continue;
                    // INSERT{table}{...} hands both operands to insert after checking the table
                    // name.
                    case "INSERT":
                        //INSERT{}{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        opt1_s = z_n.trim_s(opt1_s);
                        if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_EXIT_TABLE_SPACE;

                            continue;
                        }
                        rtn_i = insert(opt1_s, opt2_s);

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    // READ1_OPEN and READ2_OPEN open a file from the temporary path with operand 2
                    // as options; a failure gives 5.
                    case "READ1_OPEN":
                        //READ1_OPEN{}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (z_mt_n.program_n.read1_n.open_b(z_mt_n.get_tmp_file_s(opt1_s), opt2_s)) rtn_i = 0;
                        else rtn_i = 5;

                        goto_i = GOTO_RETURN;

                        continue;
                    case "READ2_OPEN":
                        //READ2_OPEN{}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (z_mt_n.program_n.read2_n.open_b(z_mt_n.get_tmp_file_s(opt1_s), opt2_s)) rtn_i = 0;
                        else rtn_i = 5;

                        goto_i = GOTO_RETURN;

                        continue;
                    // One port per slot: opening while one is held is an error. The object is
                    // created before open_b, so after a failed open it is still held until
                    // SERIALPORT1_CLOSE.
                    case "SERIALPORT1_OPEN":
                        //SERIALPORT1_OPEN{...}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (null != z_mt_n.program_n.serialport1_n)
                        {
                            z_n.err_s = "SERIALPORT1_OPEN USE";
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }
                        z_mt_n.program_n.serialport1_n = new ii_serialport_l(z_n);

                        if (z_mt_n.program_n.serialport1_n.open_b(opt1_s, opt2_s)) rtn_i = 0;
                        else rtn_i = 5;

                        goto_i = GOTO_RETURN;

                        continue;
                    // SERIALPORT1_READ{name}{n} resolves the target first, then reads with the
                    // count from operand 2 and stores data_s in it.
                    case "SERIALPORT1_READ":
                        //SERIALPORT1_READ{...}{N}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (!w_set_name_b(opt1_s))
                        {
                            goto_i = GOTO_EXIT_ERROR2;

                            continue;
                        }

                        i_i = z_n.to_int(opt2_s, '0', 0, 1);
                        if (!z_n.return_b)
                        {
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        if (0 != z_mt_n.program_n.serialport1_n.read(i_i))
                        {
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        if (0 != w_data_set_i(z_mt_n.program_n.serialport1_n.data_s))
                        {
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                    case "SERIALPORT2_OPEN":
                        //SERIALPORT2_OPEN{...}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (null != z_mt_n.program_n.serialport2_n)
                        {
                            z_n.err_s = "SERIALPORT2_OPEN USE";
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }
                        z_mt_n.program_n.serialport2_n = new ii_serialport_l(z_n);

                        if (z_mt_n.program_n.serialport2_n.open_b(opt1_s, opt2_s)) rtn_i = 0;
                        else rtn_i = 5;

                        goto_i = GOTO_RETURN;

                        continue;
                    case "SERIALPORT2_READ":
                        //SERIALPORT2_READ{...}{N}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (!w_set_name_b(opt1_s))
                        {
                            goto_i = GOTO_EXIT_ERROR2;

                            continue;
                        }

                        i_i = z_n.to_int(opt2_s, '0', 0, 1);
                        if (!z_n.return_b)
                        {
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        if (0 != z_mt_n.program_n.serialport2_n.read(i_i))
                        {
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        if (0 != w_data_set_i(z_mt_n.program_n.serialport2_n.data_s))
                        {
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                    // SERVER_BAT and SERVER_GET pass operand 1 as directory and operand 2 as file
                    // to the GOTO_SERVER stage; menu and file programs may not use them.
                    case "SERVER_BAT":
                        //SERVER_BAT{}{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if ('F' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_JOB;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        server_dir_s = opt1_s;
                        server_file_s = z_n.replace_s(z_n.replace_s(opt2_s, '\r', ' '), '\n', ' ');

                        goto_i = GOTO_SERVER;

                        continue;
                    case "SERVER_GET":
                        //SERVER_GET{}{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if ('F' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_JOB;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        server_dir_s = opt1_s;
                        server_file_s = opt2_s;

                        goto_i = GOTO_SERVER;

                        continue;
                    // SET_TABLE{alias}{definition} resolves the alias, edits the definition and
                    // passes the alias with a leading '&'.
                    case "SET_TABLE":
                        //SET_TABLE{&...}{...}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        opt1_s = z_mt_n.alias_s(z_n.trim_s(opt1_s));
                        ii_zz_l table_n = new ii_zz_l();
                        z_mt_n.edit_b(table_n, opt2_s);
                        opt2_s = table_n.s;
                        rtn_i = z_mt_n.sql_n.set_table(z_mt_n.program_n.table_a, "&" + opt1_s, opt2_s, usr_s);

                        goto_i = GOTO_RETURN;

                        continue;
                }

                // Reads operand 3.
                if (!prog_edit2_b())
                {
                    if (NOT_SKIP_NORMAL == sw_skip_e)
                    {
                        goto_i = GOTO_EXIT_ERROR2;

                        continue;
                    }
                }
                opt3_s = prog_edit_s_n.s;
                z_mt_n.program_n.opt_org_sx[3] = prog_edit_org_s_n.s;
                switch (cmd2_s)
                {
                    // CREATE_TABLE and CREATE_TABLE2 pass the three operands and the command name
                    // to create_table.
                    case "CREATE_TABLE2":
                    case "CREATE_TABLE":
                        //CREATE_TABLE{}{}{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        opt1_s = z_n.trim_s(opt1_s);
                        if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_EXIT_TABLE_SPACE;

                            continue;
                        }

                        rtn_i = z_mt_n.sql_n.create_table(opt1_s, opt2_s, opt3_s, "", usr_s, cmd2_s);

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    // COPY_TABLE{new}{source}{option}: reads the source definition, creates the
                    // new table, then copies rows with INSERT INTO new and link_set_s("SELECT *
                    // FROM", ...) unless operand 3 is NOT; a blank operand 3 passes "" and any
                    // other value passes "I".
                    case "COPY_TABLE":
                        //COPY_TABLE{}{}{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        opt1_s = z_n.trim_s(opt1_s);
                        if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_EXIT_TABLE_SPACE;

                            continue;
                        }

                        if (0 != (rtn_i = z_mt_n.sql_n.get_table(opt2_s, 1, usr_s)))
                        {
                            goto_i = GOTO_RETURN_TRACE;

                            continue;
                        }
                        if (0 != (rtn_i = z_mt_n.sql_n.create_table(opt1_s, "", usr_s)))
                        {
                            goto_i = GOTO_RETURN_TRACE;

                            continue;
                        }

                        if (!z_n.equal_b(opt3_s, "NOT")) rtn_i = z_mt_n.sql_n.sql_usr("INSERT INTO " + opt1_s + " " + z_mt_n.sql_n.link_set_s("SELECT * FROM", opt2_s, (z_n.equal_b(opt3_s, "", " ") ? "" : "I"), opt3_s), usr_s);

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    // GRANT{table}{who}{kind}: kind must be PUBLIC, LINK or empty, and
                    // define_table_b runs before grant_all.
                    case "GRANT":
                        //GRANT{}{}{}{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (!z_n.equal_b(opt3_s, "PUBLIC", "", "LINK"))
                        {
                            z_n.err_s = "GRANT{}{}{" + opt3_s + "}";
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        opt1_s = z_n.trim_s(opt1_s);
                        if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_EXIT_TABLE_SPACE;

                            continue;
                        }
                        z_mt_n.sql_n.define_table_b(opt1_s, usr_s);
                        rtn_i = z_mt_n.sql_n.grant_all(opt1_s, opt2_s, opt3_s, usr_s, 1);

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    // CREATE_OBJECT{name}{type}{body}: the name may contain no space and the type
                    // must be one of the listed words.
                    case "CREATE_OBJECT":
                        //CREATE_OBJECT{}{}{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;
                            continue;
                        }

                        opt1_s = z_n.trim_s(opt1_s);
                        if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_EXIT_OBJECT_SPACE;

                            continue;
                        }

                        if (!z_n.equal_b(opt2_s, "VIEW", "FUNCTION", "PROCEDURE", "TRIGGER", "FUNC", "PROC", "TRIG"))
                        {
                            z_n.err_s = "OBJECT [" + opt2_s + "]";
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        rtn_i = z_mt_n.sql_n.create_object(opt1_s, opt2_s, opt3_s, "", usr_s);

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    // SEND{n}{...}{...} sends to number n, 1 to 99, formatted by to_string_s with
                    // width 2; not for file programs. Both outcomes wait 500 ms.
                    case "SEND":
                        //SEND
                        if ('F' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_JOB;

                            continue;
                        }
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        i_i = z_n.to_int(opt1_s, '-', 0, 0);
                        if (!z_n.return_b)
                        {
                            z_n.err_s = cmd_s_n.s + "{" + opt1_s + "} is not numeic";
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        if (1 > i_i || 99 < i_i)
                        {
                            z_n.err_s = cmd_s_n.s + "{" + opt1_s + "} Number";
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }
                        if (0 != z_mt_n.socket_n.send(z_n.to_string_s(i_i, 2), opt2_s, opt3_s, z_n))
                        {
                            z_n.sleep_v(500);

                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }
                        z_n.sleep_v(500);

                        goto_i = GOTO_NEXT;

                        continue;
                    // SPLIT_CHAR{prefix}{text}{separators} stores the fields of text in prefix1,
                    // prefix2 and so on and leaves their count in split_count. Any character of
                    // operand 3 separates, a single space by default; text inside single quotes is
                    // not split, and fields are trimmed.
                    case "SPLIT_CHAR":
                        //SPLIT_CHAR{V}{V}{V}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        z_n.split_count = 0;
                        if (z_n.equal_b(opt3_s, "")) opt3_s = " ";
                        if (z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_OPERAND1_NULL;

                            continue;
                        }

                        // i_i is the scan position, i_i1 the start of the current field, i_i2
                        // where the last character was found in opt3_s, flag_i whether the field
                        // has begun and quote_i whether the scan is inside quotes.
                        i_i = 0;
                        i_i1 = 0;
                        i_i2 = 0;
                        flag_i = 0;
                        quote_i = 0;

                        step_i = 0;
                        while (true)
                        {
                            // At the end of the text the field stored is empty.
                            if (!(GOTO_SPLIT_CHAR1 < step_i))
                            {
                                if (!(i_i < z_n.length(opt2_s)))
                                {
                                    set2_l.s = "";
                                    step_i = GOTO_SPLIT_CHAR3;

                                    continue;
                                }
                            }
                            // A quote toggles quote_i, and an opening one also marks the field as
                            // begun.
                            if (!(GOTO_SPLIT_CHAR2 < step_i))
                            {
                                if (i_i < z_n.length(opt2_s))
                                {
                                    if ('\'' == z_n.get_c(opt2_s, i_i))
                                    {
                                        if (0 == quote_i) flag_i = quote_i = 1;
                                        else quote_i = 0;
                                    }
                                }
                                // The field ends at the end of the text or at a separator outside
                                // quotes, and scanning restarts after it.
                                if (i_i >= z_n.length(opt2_s)
                                    || 0 == quote_i
                                    && -1 != (i_i2 = z_n.index(opt3_s, z_n.get_c(opt2_s, i_i))))
                                {
                                    if (!(i_i < i_i1)) set2_l.s = z_n.trim_s(z_n.substring_s(opt2_s, i_i1, i_i - i_i1));
                                    i_i1 = i_i = i_i + 1;
                                    flag_i = 0;
                                    step_i = GOTO_SPLIT_CHAR3;
                                }
                                else
                                {
                                    if (i_i < z_n.length(opt2_s))
                                    {
                                        // Leading spaces move the field start until a non-space or
                                        // a quote begins the field.
                                        if (0 == quote_i && 0 == flag_i && z_n.get_c(opt2_s, i_i) == ' ')
                                            i_i1 = i_i + 1;
                                        else flag_i = 1;
                                    }

                                    if (!(i_i < z_n.length(opt2_s)))
                                    {
                                        set2_l.s = "";
                                        step_i = GOTO_SPLIT_CHAR3;
                                    }
                                    else
                                    {
                                        i_i++;
                                        step_i = GOTO_SPLIT_CHAR2;
                                    }
                                }
                            }
                            else
                            {
                                // With the default space separator empty fields are dropped, so a
                                // run of spaces counts once; with other separators every field is
                                // stored. Example with ',': "a,,b" gives a, "" and b.
                                if (!z_n.equal_b(opt3_s, " ") || !z_n.equal_b(set2_l.s, ""))
                                {
                                    if (!w_set_name_b(opt1_s + (++z_n.split_count)))
                                    {
                                        goto_i = GOTO_RETURN_ERROR;
                                        sw_s_b = true;
                                        break;
                                    }

                                    if (0 != w_data_set_i(set2_l.s))
                                    {
                                        goto_i = GOTO_RETURN_ERROR;
                                        sw_s_b = true;
                                        break;
                                    }
                                }
                                // When the text ends right after a separator other than space, one
                                // more empty field is stored, so "a,b," gives a, b and "". Empty
                                // text gives one empty field with ',' and none with space, which
                                // the 0 < i_i test ensures.
                                if (!(i_i < z_n.length(opt2_s)))
                                {
                                    if (-1 != i_i2
                                        && 0 < i_i
                                        && ' ' != z_n.get_c(opt3_s, i_i2))
                                    {
                                        if (!w_set_name_b(opt1_s + (++z_n.split_count)))
                                        {
                                            goto_i = GOTO_RETURN_ERROR;
                                            sw_s_b = true;
                                            break;
                                        }

                                        if (0 != w_data_set_i(""))
                                        {
                                            goto_i = GOTO_RETURN_ERROR;
                                            sw_s_b = true;
                                            break;
                                        }
                                    }

                                    goto_i = GOTO_NEXT;
                                    sw_s_b = true;
                                    break;
                                }
                                step_i = GOTO_SPLIT_CHAR1;
                            }
                        }

                        continue;
                    // SPLIT_FORM{prefix}{text}{width} cuts the text into pieces no wider than
                    // width (80 by default) and stores them in prefix1, prefix2 and so on; operand
                    // 3 is evaluated by set_data_b first.
                    case "SPLIT_FORM":
                        //SPLIT_FORM{V}{V}{V}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        z_n.split_count = 0;
                        i_i = 0;
                        if (z_n.equal_b(opt3_s, "")) opt3_s = "80";
                        if (!set_data_b(set_l, type_c_n, opt3_s))
                        {
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }
                        width_i = z_n.to_int(set_l.s, '+', 0, 1);
                        if (!z_n.return_b)
                        {
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        if (z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_OPERAND1_NULL;

                            continue;
                        }

                        // Example with width 5 and a form_length of 1 per character: "ABCDEFGH"
                        // gives "ABCDE" and "FGH".
                        while (true)
                        {
                            i_i2 = 0;
                            // Adds one character at a time: a surrogate pair moves two chars at
                            // once and following UNION characters stay with the one before. A
                            // piece stops before the character that would make its length in chars
                            // or its form_length total exceed width.
                            for (i_i9 = i_i1 = i_i; i_i < z_n.length(opt2_s); i_i = i_i9)
                            {
                                i_i2 += z_n.form_length(z_n.get_c(opt2_s, i_i9));
                                if (i_i9 < z_n.length(opt2_s)
                                    && z_n.SURROGATE == z_n.kind_code(z_n.get_c(opt2_s, i_i9)))
                                {
                                    i_i9 += 2;
                                }
                                else
                                {
                                    i_i9++;
                                    while (i_i9 < z_n.length(opt2_s)
                                        && z_n.UNION == z_n.kind_code(z_n.get_c(opt2_s, i_i9)))
                                    {
                                        i_i9++;
                                    }
                                }

                                if (i_i9 - i_i1 > width_i || i_i2 > width_i)
                                {
                                    break;
                                }
                            }
                            // If not even one character fits, the section fails, except for empty
                            // text, which stores a single empty piece.
                            if (i_i == i_i1)
                            {
                                if (0 != z_n.length(opt2_s))
                                {
                                    z_n.err_s = "length==0 is found";
                                    goto_i = GOTO_RETURN_ERROR;
                                    sw_s_b = true;
                                    break;
                                }
                                set2_l.s = "";
                            }
                            else set2_l.s = z_n.substring_s(opt2_s, i_i1, i_i - i_i1);

                            if (!w_set_name_b(opt1_s + (++z_n.split_count)))
                            {
                                goto_i = GOTO_RETURN_ERROR;
                                sw_s_b = true;
                                break;
                            }

                            if (0 != w_data_set_i(set2_l.s))
                            {
                                goto_i = GOTO_RETURN_ERROR;
                                sw_s_b = true;
                                break;
                            }
                            if (!(i_i < z_n.length(opt2_s)))
                            {
                                goto_i = GOTO_NEXT;
                                sw_s_b = true;
                                break;
                            }
                        }

                        continue;
                    // WRITE1_OPEN{file}{mode}{...}: in time programs the name may not contain any
                    // FILE_CX character, and the mode must be empty, ADD or OT.
                    case "WRITE1_OPEN":
                        //WRITE1_OPEN{}{}{}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if ('T' == z_mt_n.program_c)
                        {
                            if (-1 != z_n.index_any(opt1_s, FILE_CX))
                            {
                                z_n.err_s = "File name \"" + new string(FILE_CX) + "\" is found";
                                goto_i = GOTO_RETURN_ERROR;

                                continue;
                            }
                        }

                        if (!z_n.equal_b(opt2_s, "", "ADD", "OT"))
                        {
                            z_n.err_s = "(Space) or ADD or OT";
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        if (z_mt_n.program_n.write1_n.open_b(z_mt_n.get_tmp_file_s(opt1_s), opt2_s, opt3_s)) rtn_i = 0;
                        else rtn_i = 5;

                        goto_i = GOTO_RETURN;

                        continue;
                    // WRITE2_OPEN makes the same checks in the other order for write2_n.
                    case "WRITE2_OPEN":
                        //WRITE2_OPEN{}{}{}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (!z_n.equal_b(opt2_s, "", "ADD", "OT"))
                        {
                            z_n.err_s = "(NULL) or ADD or OT";
                            goto_i = GOTO_RETURN_ERROR;
                            continue;
                        }

                        if ('T' == z_mt_n.program_c)
                        {
                            if (-1 != z_n.index_any(opt1_s, FILE_CX))
                            {
                                z_n.err_s = "File name \"" + new string(FILE_CX) + "\" is found";
                                goto_i = GOTO_RETURN_ERROR;

                                continue;
                            }
                        }

                        if (z_mt_n.program_n.write2_n.open_b(z_mt_n.get_tmp_file_s(opt1_s), opt2_s, opt3_s)) rtn_i = 0;
                        else rtn_i = 5;

                        goto_i = GOTO_RETURN;

                        continue;
                }

                // Reads operand 4.
                if (!prog_edit2_b())
                {
                    if (NOT_SKIP_NORMAL == sw_skip_e)
                    {
                        goto_i = GOTO_EXIT_ERROR2;

                        continue;
                    }
                }
                opt4_s = prog_edit_s_n.s;
                z_mt_n.program_n.opt_org_sx[4] = prog_edit_org_s_n.s;
                switch (cmd2_s)
                {
                    // CREATE_INDEX runs define_table_b on the table before create_index.
                    case "CREATE_INDEX":
                        //CREATE_INDEX{}{}{}{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        opt1_s = z_n.trim_s(opt1_s);
                        if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_EXIT_TABLE_SPACE;

                            continue;
                        }

                        z_mt_n.sql_n.define_table_b(opt1_s, usr_s);
                        rtn_i = z_mt_n.sql_n.create_index(opt1_s, opt2_s, opt3_s, opt4_s, usr_s);

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    // SQL_FILE{file}{mode}{...}{query} writes query results to a file in the
                    // temporary path named from job_s, hh_s, mm_s and operand 1; the one-use
                    // _SQL_LIMIT is applied and cleared, and the counts kept in file_record_cnt
                    // and file_column_cnt.
                    case "SQL_FILE":
                        //SQL_FILE{}{}{}{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (!z_n.equal_b(opt2_s, "", "ADD", "OT"))
                        {
                            z_n.err_s = "(NULL) or ADD or OT";
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }
                        z_n.sql_limit = z_mt_n.program_n.sql_limit_org;
                        z_mt_n.program_n.sql_limit_org = 0;
                        rtn_i = z_mt_n.sql_n.sql(z_mt_n.sql_n.sql_a, "FILE", z_n.real_test_s, usr_s, "", opt4_s, z_n.get_tmp_path_s(z_n.dir_s) + z_n.job_s + z_n.hh_s + z_n.mm_s + opt1_s, opt2_s, opt3_s);
                        z_mt_n.program_n.file_record_cnt = z_n.db_record_cnt;
                        z_mt_n.program_n.file_column_cnt = z_n.db_column_cnt;

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    // SQL_FILE2 works the same with operand 1 as the whole path, and is not for
                    // time programs.
                    case "SQL_FILE2":
                        //SQL_FILE2{}{}{}{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if ('T' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_JOB;

                            continue;
                        }
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (!z_n.equal_b(opt2_s, "", "ADD", "OT"))
                        {
                            z_n.err_s = "(NULL) or ADD or OT";
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }
                        z_n.sql_limit = z_mt_n.program_n.sql_limit_org;
                        z_mt_n.program_n.sql_limit_org = 0;
                        rtn_i = z_mt_n.sql_n.sql(z_mt_n.sql_n.sql_a, "FILE2", z_n.real_test_s, usr_s, "", opt4_s, opt1_s, opt2_s, opt3_s);
                        z_mt_n.program_n.file_record_cnt = z_n.db_record_cnt;
                        z_mt_n.program_n.file_column_cnt = z_n.db_column_cnt;

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    // GRANT_PERMISSION and REVOKE_PERMISSION: operand 4 must be empty, LNK or L,
                    // and operand 3 is required.
                    case "REVOKE_PERMISSION":
                    case "GRANT_PERMISSION":
                        //REVOKE_PERMISSION{}{}{}{}
                        //GRANT_PERMISSION{}{}{}{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (!z_n.equal_b(opt4_s, "", "LNK", "L"))
                        {
                            z_n.err_s = cmd_s_n.s + "{}{}{}{" + opt4_s + "}";
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        if (z_n.equal_b(opt3_s, ""))
                        {
                            goto_i = GOTO_OPERAND3_NULL;

                            continue;
                        }

                        opt1_s = z_n.trim_s(opt1_s);
                        if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_EXIT_TABLE_SPACE;

                            continue;
                        }

                        z_mt_n.sql_n.define_table_b(opt1_s, usr_s);
                        rtn_i = z_mt_n.sql_n.grant_permission(cmd2_s, opt1_s, opt2_s, opt3_s, opt4_s, usr_s);

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    // INSERT_FILE{table}{columns}{file}{options} loads a delimited file into a
                    // table with batched INSERT ... SELECT statements.
                    case "INSERT_FILE":
                        //INSERT_FILE{}{V}{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        opt1_s = z_n.trim_s(opt1_s);
                        if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_EXIT_TABLE_SPACE;

                            continue;
                        }

                        if (z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_OPERAND1_NULL;

                            continue;
                        }

                        if (z_n.equal_b(opt2_s, ""))
                        {
                            goto_i = GOTO_OPERAND2_NULL;

                            continue;
                        }

                        if (z_n.equal_b(opt3_s, ""))
                        {
                            goto_i = GOTO_OPERAND3_NULL;

                            continue;
                        }

                        // Operand 2 lists the target column of each file field in order; an empty
                        // entry skips that field, so "A,,B" loads fields 1 and 3 into A and B.
                        name_sx = z_n.split_sx(opt2_s, ',');

                        names_s = "";
                        values_s = "";

                        z_n.clear_v(type_a);

                        if (0 != (rtn_i = z_mt_n.sql_n.get_table(opt1_s, 0, usr_s)))
                        {
                            goto_i = GOTO_RETURN_TRACE;

                            continue;
                        }

                        flag_i = 0;

                        // Each named column is looked up in table_a, read as name and type pairs,
                        // and its converted type kept in type_a at the same position as its field.
                        for (int name_i = 0; name_i < z_n.count(name_sx); name_i++)
                        {
                            string column_s = z_n.dot_string_s(name_sx[name_i]);
                            if (z_n.equal_b(column_s, "")) z_n.add_v(type_a, "");
                            else
                            {
                                for (i_i = 0; ; i_i += 2)
                                {
                                    if (!(z_n.count(z_mt_n.sql_n.table_a) > i_i))
                                    {
                                        z_n.err_s = cmd_s_n.s + "{} Table data name \"" + column_s + "\" is not found";
                                        goto_i = GOTO_RETURN_ERROR;
                                        sw_s_b = true;
                                        break;
                                    }

                                    if (z_n.equal_b(column_s, (string)z_n.get_n(z_mt_n.sql_n.table_a, i_i)))
                                    {
                                        z_n.add_v(type_a, z_n.type_s((string)z_n.get_n(z_mt_n.sql_n.table_a, i_i + 1)));
                                        names_s += (z_n.equal_b(names_s, "") ? "" : ",") + column_s;

                                        flag_i = 1;

                                        break;
                                    }
                                }
                            }
                            if (sw_s_b)
                            {
                                break;
                            }
                        }
                        if (sw_s_b)
                        {
                            continue;
                        }

                        // At least one named column is required.
                        if (0 == flag_i)
                        {
                            z_n.err_s = cmd_s_n.s + "{.}{} DATA NAME IS NULL";
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        // Audit columns present in the table are added with set values: Z_ADD
                        // takes now17_s, and Z_ADD_PERSON, Z_LAST_COMPUTER and Z_LAST_JOB take the
                        // person, computer and job quoted, or a space when empty. values_s is
                        // appended to every row.
                        for (i_i = 0; z_n.count(z_mt_n.sql_n.table_a) > i_i; i_i += 2)
                        {
                            if (z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.table_a, i_i), "Z_ADD"))
                            {
                                names_s += (z_n.equal_b(names_s, "") ? "" : ",") + (string)z_n.get_n(z_mt_n.sql_n.table_a, i_i);
                                values_s += "," + z_mt_n.db_n.now17_s;
                            }
                            else if (z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.table_a, i_i), "Z_ADD_PERSON"))
                            {
                                names_s += (z_n.equal_b(names_s, "") ? "" : ",") + (string)z_n.get_n(z_mt_n.sql_n.table_a, i_i);
                                values_s += ",'" + (z_n.equal_b(z_n.person_s, "") ? " " : z_n.replace_s(z_n.person_s, "'", "''")) + "'";
                            }
                            else if (z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.table_a, i_i), "Z_LAST_COMPUTER"))
                            {
                                names_s += (z_n.equal_b(names_s, "") ? "" : ",") + (string)z_n.get_n(z_mt_n.sql_n.table_a, i_i);
                                values_s += ",'" + (z_n.equal_b(z_n.computer_s, "") ? " " : z_n.replace_s(z_n.computer_s, "'", "''")) + "'";
                            }
                            else if (z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.table_a, i_i), "Z_LAST_JOB"))
                            {
                                names_s += (z_n.equal_b(names_s, "") ? "" : ",") + (string)z_n.get_n(z_mt_n.sql_n.table_a, i_i);
                                values_s += ",'" + (z_n.equal_b(z_n.job_s, "") ? " " : z_n.replace_s(z_n.job_s, "'", "''")) + "'";
                            }
                        }

                        z_n.clear_v(z_mt_n.sql_n.table_a);

                        if (!read_n.open_b(z_mt_n.get_tmp_file_s(opt3_s), opt4_s))
                        {
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        insert_s = "";

                        select_s = "SELECT ";

                        int read_rtn_i = 0;
                        i_i9 = 0;

                        // Rows are batched: each becomes SELECT values plus a FROM part, joined
                        // with UNION ALL. A batch is sent when the file ends, when it holds 63
                        // rows, or after each row for db_c 'F'. The next line is read before the
                        // flush, and that line starts the new batch.
                        while (true)
                        {
                            if (!((read_rtn_i = read_n.read()) == 0
                                && 63 != i_i9
                                && ('F' != z_n.db_c || !(1 == i_i9))))
                            {
                                if (!z_n.equal_b(insert_s, ""))
                                {
                                    if (0 != (rtn_i = z_mt_n.sql_n.sql_usr("INSERT INTO " + opt1_s + "(" + names_s + ")" + z_n.new_line_s() + insert_s, usr_s)))
                                    {
                                        read_n.close_v();
                                        goto_i = GOTO_RETURN_ERROR;
                                        sw_s_b = true;
                                        break;
                                    }
                                }

                                // After the last flush a non-zero read result ends the loop; a
                                // failed INSERT closes the file and goes to GOTO_RETURN_ERROR.
                                if (0 != read_rtn_i)
                                {
                                    break;
                                }
                                select_s = "SELECT ";
                                insert_s = "";
                                i_i9 = 0;
                            }
                            z_n.csv_in_v(csv_a, read_n.data_s, opt3_s);

                            for (i_i = 0; z_n.count(type_a) > i_i; i_i++)
                            {
                                // Missing trailing fields become empty.
                                string value_s = z_n.count(csv_a) <= i_i ? "" : (string)z_n.get_n(csv_a, i_i);
                                // Type "" skips the field; " " and "/" quote it as char or nchar;
                                // "E" edits it as a date-time first; other types are numbers, with
                                // empty sent as 0.
                                switch ((string)z_n.get_n(type_a, i_i))
                                {
                                    case "":
                                        continue;
                                    case " ":
                                        value_s = z_mt_n.sql_char_s(value_s);
                                        break;
                                    case "/":
                                        value_s = z_mt_n.sql_nchar_s(value_s);
                                        break;
                                    case "E":
                                        value_s = z_mt_n.sql_char_s(z_n.date_time_edit_s(value_s, 2));
                                        break;
                                    default:
                                        if (z_n.equal_b(value_s, "")) value_s = "0";
                                        break;
                                }

                                insert_s += select_s + value_s;

                                select_s = ",";
                            }

                            // from_dual_s has '*' replaced by system_s and the first letter of
                            // real_test_s.
                            insert_s += values_s + " " + z_n.replace_s(z_mt_n.db_n.from_dual_s, "*", z_n.system_s + z_n.substring_s(z_n.real_test_s, 0, 1));

                            // Every later row starts with a new line and UNION ALL SELECT.
                            select_s = z_n.new_line_s() + "UNION ALL SELECT ";

                            i_i9++;
                        }
                        if (sw_s_b)
                        {
                            continue;
                        }

                        // Clears the column and result lists and closes the file; success skips
                        // the rest of the statement.
                        z_n.clear_v(type_a);
                        z_n.clear_v(z_mt_n.sql_n.sql_a);

                        read_n.close_v();

                        goto_i = GOTO_NEXT;

                        continue;
                    // PROGRAM{table}{keys}{data}{mode}: checks the operands, fills key_sx and
                    // data_sx, then calls program.
                    case "PROGRAM":
                    case "PROGRAM2":
                        //PROGRAM{}{}{}
                        //PROGRAM2{}{}{}{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        // The E, P and N options are cleared before operand 4 is parsed.
                        sw_n_program_b = sw_p_program_b = sw_e_program_b = false;

                        opt1_s = z_n.trim_s(opt1_s);
                        if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_EXIT_TABLE_SPACE;

                            continue;
                        }

                        if (z_n.equal_b(opt2_s, ""))
                        {
                            goto_i = GOTO_OPERAND2_NULL;

                            continue;
                        }
                        key_sx = new string[1];
                        data_sx = new string[1];
                        key_sx[0] = "";
                        data_sx[0] = "";

                        if (z_n.equal_b(opt4_s, ""))
                        {
                            goto_i = GOTO_OPERAND4_NULL;

                            continue;
                        }

                        // An empty operand 3 means no data list, which mode 3 does not allow.
                        if (z_n.equal_b(opt3_s, ""))
                        {
                            sw_data_b = false;
                            if ('3' == z_n.get_c(opt4_s, 0))
                            {
                                z_n.err_s = "OPERAND3 IS NULL [CHANGE]";
                                goto_i = GOTO_RETURN_ERROR;

                                continue;
                            }
                        }
                        else sw_data_b = true;

                        // The mode is the first character, 0 to 3, followed by at most two option
                        // letters: E (not for mode 0), P (modes 1 and 3 only) and N. Example:
                        // "1PN" sets P and N, while "0E" is an error.
                        if (('0' != z_n.get_c(opt4_s, 0)
                            && '1' != z_n.get_c(opt4_s, 0)
                            && '2' != z_n.get_c(opt4_s, 0)
                            && '3' != z_n.get_c(opt4_s, 0))
                            || 3 < z_n.length(opt4_s))
                        {
                            z_n.err_s = "OPERAND4 {" + opt4_s + "} is not right";
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }
                        for (i_i = 1; i_i < z_n.length(opt4_s); i_i++)
                        {
                            if ('E' == z_n.get_c(opt4_s, i_i) && '0' != z_n.get_c(opt4_s, 0)) sw_e_program_b = true;
                            else if ('P' == z_n.get_c(opt4_s, i_i) && z_n.equal_b(z_n.get_c(opt4_s, 0), '1', '3')) sw_p_program_b = true;
                            else if ('N' == z_n.get_c(opt4_s, i_i)) sw_n_program_b = true;
                            else
                            {
                                z_n.err_s = "OPERAND4 {" + z_n.get_c(opt4_s, i_i) + "}  is not right";
                                goto_i = GOTO_RETURN_ERROR;
                                sw_s_b = true;
                                break;
                            }
                        }
                        if (sw_s_b)
                        {
                            continue;
                        }
                        // Keys and data are split by split_data_sx into key_a and data_a, with
                        // split_data_b reporting failure.
                        key_sx = split_data_sx(key_a, opt2_s);
                        if (!split_data_b)
                        {
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }
                        if (sw_data_b)
                        {
                            data_sx = split_data_sx(data_a, opt3_s);
                            if (!split_data_b)
                            {
                                goto_i = GOTO_RETURN_ERROR;

                                continue;
                            }
                        }

                        rtn_i = program();

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    // SQL_CURSOR{declarations}{query}{fetch}{body} wraps a cursor loop in text
                    // from db_n for the current database and runs it; declarations in operand 1
                    // are separated by ';'.
                    case "SQL_CURSOR":
                        //SQL_CURSOR{}{}{}{}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        // For db_c 'H' the loop is a procedure named from _pmx_wp_s with "__"; one
                        // left over is dropped first, a missing one being fine.
                        if ('H' == z_n.db_c)
                        {
                            set_l.s = "DROP PROCEDURE " + z_mt_n.program_n._pmx_wp_s() + "__";
                            if (0 != (rtn_i = z_mt_n.sql_n.sql_usr(set_l.s, usr_s)))
                            {
                                if (z_n.equal_b(z_n.db_i_error_s, "NOT_EXIST"))
                                {
                                    z_n.db_error_s = "";
                                    z_n.db_i_error_s = "";
                                    rtn_i = 0;
                                }
                                else
                                {
                                    goto_i = GOTO_RETURN_TRACE;

                                    continue;
                                }
                            }
                        }
                        set_l.s = z_mt_n.db_n.cursor_begin1_s
                            + (z_n.equal_b(z_mt_n.db_n.cursor_begin2_s, "") ? "" : (z_mt_n.program_n._pmx_wp_s() + z_mt_n.db_n.cursor_begin2_s))
                            + (z_n.equal_b(z_mt_n.db_n.cursor_begin3_s, "") ? "" : (z_mt_n.program_n._pmx_wp_s() + z_mt_n.db_n.cursor_begin3_s))
                            + z_mt_n.db_n.object_begin_s + z_mt_n.db_n.cursor_begin9_s;
                        string[] cursor_sx = z_n.split_sx(opt1_s, ';');
                        for (i_i = 0; i_i < z_n.count(cursor_sx); i_i++) set_l.s += (i_i == 0 ? "" : z_mt_n.db_n.o_declare_s) + z_n.new_line_s() + cursor_sx[i_i];

                        // The order is cursor header, query, start, fetch target, loop body, then
                        // the end pieces; empty begin or end pieces add nothing, so each database
                        // uses only what db_n supplies.
                        set_l.s += z_mt_n.db_n.cursor_cursor_s + z_n.new_line_s() + opt2_s + z_mt_n.db_n.cursor_start_s
                            + z_mt_n.db_n.object_main_s + z_mt_n.db_n.cursor_fetch_s + z_n.new_line_s() + opt3_s + z_mt_n.db_n.cursor_loop_s + z_n.new_line_s()
                            + opt4_s
                            + z_mt_n.db_n.cursor_stop_s + z_mt_n.db_n.cursor_end0_s + z_mt_n.db_n.object_end_s
                            + z_mt_n.db_n.cursor_end1_s
                            + (z_n.equal_b(z_mt_n.db_n.cursor_end2_s, "") ? "" : (z_mt_n.program_n._pmx_wp_s() + z_mt_n.db_n.cursor_end2_s))
                            + (z_n.equal_b(z_mt_n.db_n.cursor_end3_s, "") ? "" : (z_mt_n.program_n._pmx_wp_s() + z_mt_n.db_n.cursor_end3_s));
                        rtn_i = z_mt_n.sql_n.sql_usr(set_l.s, usr_s);
                        // For 'H' the created procedure is called and then dropped whatever
                        // happened. An earlier error is kept over the drop's; with no earlier
                        // error the drop's result counts.
                        if ('H' == z_n.db_c)
                        {
                            if (0 == rtn_i)
                            {
                                set_l.s = "CALL " + z_mt_n.program_n._pmx_wp_s() + "__()";
                                rtn_i = z_mt_n.sql_n.sql_usr(set_l.s, usr_s);
                            }

                            string db_error_s = "";
                            string db_i_error_s = "";
                            int drop_rtn_i = 0;
                            if (0 != rtn_i)
                            {
                                db_error_s = z_n.db_error_s;
                                db_i_error_s = z_n.db_i_error_s;
                            }
                            set_l.s = "DROP PROCEDURE " + z_mt_n.program_n._pmx_wp_s() + "__";
                            drop_rtn_i = z_mt_n.sql_n.sql_usr(set_l.s, usr_s);
                            if (0 != rtn_i) { z_n.db_error_s = db_error_s; z_n.db_i_error_s = db_i_error_s; }
                            else rtn_i = drop_rtn_i;
                        }

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    // UPDATE{table}{columns}{values}{from}: all four operands are required.
                    case "UPDATE":
                        //UPDATE{}{...}{...}{...}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }
                        opt1_s = z_n.trim_s(opt1_s);
                        if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                        {
                            goto_i = GOTO_EXIT_TABLE_SPACE;

                            continue;
                        }

                        if (z_n.equal_b(opt2_s, ""))
                        {
                            goto_i = GOTO_OPERAND2_NULL;

                            continue;
                        }

                        if (z_n.equal_b(opt3_s, ""))
                        {
                            goto_i = GOTO_OPERAND3_NULL;

                            continue;
                        }

                        if (z_n.equal_b(opt4_s, ""))
                        {
                            goto_i = GOTO_OPERAND4_NULL;

                            continue;
                        }

                        string[] wk_key_sx = z_n.split_sx(opt2_s, ',');
                        // Values are split with split_comma_a and columns on plain commas; the two
                        // counts must match.
                        ArrayList value_a = z_n.split_comma_a(opt3_s);
                        string sep_s = " ";
                        if (z_n.count(wk_key_sx) != z_n.count(value_a))
                        {
                            z_n.err_s = "name_count=" + z_n.count(wk_key_sx) + ",values_count=" + z_n.count(value_a);
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }
                        // Builds the dialect's form. For db_c 'O', 'I' or 'H': UPDATE T O SET
                        // (A,B)=(SELECT x,y FROM S) WHERE EXISTS(SELECT x,y FROM S), without
                        // parentheses for a single column. 'F' omits the alias O, and 'M' omits
                        // the table name after UPDATE.
                        set_l.s = "UPDATE" + ('M' == z_n.db_c ? "" : (" " + opt1_s)) + ('F' == z_n.db_c ? "" : " O") + " SET " + (!z_n.equal_b(z_n.db_c, 'O', 'I', 'H') ? "" : (((1 == z_n.count(wk_key_sx) ? "" : "(") + opt2_s + (1 == z_n.count(wk_key_sx) ? "" : ")") + "=(SELECT " + opt3_s + " FROM " + opt4_s + ")")));
                        // For 'P' and 'M' each column is set directly and a FROM clause follows,
                        // e.g. UPDATE T O SET A=x FROM S; 'M' names the table there instead, as
                        // FROM T O,S.
                        if (z_n.equal_b(z_n.db_c, 'P', 'M'))
                        {
                            for (i_i = 0; i_i < z_n.count(wk_key_sx); i_i++)
                            {
                                set_l.s += sep_s + z_n.dot_string_s(wk_key_sx[i_i]) + "=" + z_n.get_n(value_a, i_i);
                                sep_s = ",";
                            }
                            set_l.s += " FROM ";
                            if ('M' == z_n.db_c) set_l.s += opt1_s + " O,";
                            set_l.s += opt4_s;
                        }
                        else if (z_n.equal_b(z_n.db_c, 'L', 'D'))
                        {
                            // For 'L' and 'D' each column gets its own subquery, e.g. SET
                            // A=(SELECT x FROM S),B=(SELECT y FROM S), and the WHERE EXISTS below
                            // is added.
                            for (i_i = 0; i_i < z_n.count(wk_key_sx); i_i++)
                            {
                                set_l.s += sep_s + z_n.dot_string_s(wk_key_sx[i_i]) + "=(SELECT " + z_n.get_n(value_a, i_i) + " FROM " + opt4_s + ")";
                                sep_s = ",";
                            }
                        }
                        set_l.s += (!z_n.equal_b(z_n.db_c, 'O', 'I', 'L', 'D', 'H') ? "" : (" WHERE EXISTS(SELECT " + opt3_s + " FROM " + opt4_s + ")"));
                        rtn_i = z_mt_n.sql_n.sql_usr(set_l.s, usr_s);
                        z_n.sql_count_123 = z_n.db_affected_cnt;

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                }

                // Reads operand 5.
                if (!prog_edit2_b())
                {
                    if (NOT_SKIP_NORMAL == sw_skip_e)
                    {
                        goto_i = GOTO_EXIT_ERROR2;

                        continue;
                    }
                }
                opt5_s = prog_edit_s_n.s;
                z_mt_n.program_n.opt_org_sx[5] = prog_edit_org_s_n.s;
                // LINK_SET{name}{...}{...}{...}{...} stores link_set_s of operands 2 to 5 into the
                // named item. A bad name returns 9 at once, skipping the error messages and flags;
                // success lets the next command of the statement run.
                if (z_n.equal_b(cmd2_s, "LINK_SET"))
                {
                    if (NOT_SKIP_NORMAL != sw_skip_e)
                    {
                        goto_i = GOTO_SECTION_LOOP;

                        continue;
                    }

                    if (!w_set_name_b(opt1_s))
                    {
                        rtn_i = 9;
                        goto_i = GOTO_EXIT_END;

                        continue;
                    }
                    w_data_n.data_s = z_mt_n.sql_n.link_set_s(opt2_s, opt3_s, opt4_s, opt5_s);

                    goto_i = GOTO_SECTION_LOOP;
                    continue;
                }

                // REPLACE commands put o_o_s, chosen at the start of the command, in place of
                // every "*O*." in operand 5.
                if (z_n.starts_with_b(cmd2_s, "REPLACE"))
                    opt5_s = z_n.replace_s(opt5_s, "*O*.", z_mt_n.program_n.o_o_s);

                // Reads operand 6.
                if (!prog_edit2_b())
                {
                    if (NOT_SKIP_NORMAL == sw_skip_e)
                    {
                        goto_i = GOTO_EXIT_ERROR2;
                        continue;
                    }
                }
                opt6_s = prog_edit_s_n.s;
                z_mt_n.program_n.opt_org_sx[6] = prog_edit_org_s_n.s;
                switch (cmd2_s)
                {
                    // The REPLACE_ commands are all handled by replace_i.
                    case "REPLACE_ALL2":
                    case "REPLACE_PART":
                    case "REPLACE_PART2":
                    case "REPLACE_PART_ADD":
                    case "REPLACE_PART_ADD2":
                    case "REPLACE_PART_CHANGE":
                    case "REPLACE_PART_CHANGE2":
                    case "REPLACE_PART_CANCEL":
                    case "REPLACE_ALL":
                        //REPLACE_...{}{}{}{}{}{}
                        if ('M' == z_mt_n.program_c)
                        {
                            goto_i = GOTO_EXIT_MENU;

                            continue;
                        }

                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        rtn_i = replace_i();

                        goto_i = GOTO_RETURN_TRACE;

                        continue;
                    // SMTP{server}{port}{to}{from}{subject}{body}: an empty server or port is
                    // looked up with find_name_b, and recipients and sender are required.
                    case "SMTP":
                        //SMTP{...}{...}{...}{...}{...}{...}
                        if (NOT_SKIP_NORMAL != sw_skip_e)
                        {
                            goto_i = GOTO_SECTION_LOOP;

                            continue;
                        }

                        if (z_n.equal_b(opt3_s, ""))
                        {
                            goto_i = GOTO_OPERAND3_NULL;

                            continue;
                        }
                        if (z_n.equal_b(opt4_s, ""))
                        {
                            goto_i = GOTO_OPERAND4_NULL;

                            continue;
                        }
                        if (z_n.equal_b(opt1_s, ""))
                        {
                            z_mt_n.program_n.find_name_i = 0;
                            if (!z_mt_n.program_n.find_name_b("ZZZZZZ_SMTP_SERVER", z_n.fix_a))
                            {
                                z_n.err_s = "\"@ZZZZZZ_SMTP_SERVER\" is not found";
                                goto_i = GOTO_RETURN_ERROR;

                                continue;
                            }

                            opt1_s = z_n.to_lower_s(z_mt_n.program_n.find_name_data_n.data_s);
                        }
                        opt1_s = z_n.to_lower_s(opt1_s);

                        int port_i = 0;
                        if (z_n.equal_b(opt2_s, ""))
                        {
                            z_mt_n.program_n.find_name_i = 0;
                            if (!z_mt_n.program_n.find_name_b("ZZZZZZ_SMTP_PORT", z_n.fix_a))
                            {
                                z_n.err_s = "\"@ZZZZZZ_SMTP_PORT\" is not found";
                                goto_i = GOTO_RETURN_ERROR;

                                continue;
                            }

                            opt2_s = z_n.to_lower_s(z_mt_n.program_n.find_name_data_n.data_s);
                        }
                        port_i = z_n.to_int(opt2_s, '-', 0, 0);
                        if (!z_n.return_b)
                        {
                            z_n.err_s = "PORT NOT NUMERIC";
                            goto_i = GOTO_RETURN_ERROR;

                            continue;
                        }

                        opt3_s = z_n.to_lower_s(opt3_s);
                        opt4_s = z_n.to_lower_s(opt4_s);
                        // Outside REAL, subject and body are prefixed with *(TEST)*.
                        if (!z_n.equal_b(z_n.real_test_s, "REAL"))
                        {
                            opt5_s = "*(TEST)*" + opt5_s;
                            opt6_s = "*(TEST)*" + opt6_s;
                        }

                        i_i = 0;

                        // Sends one message per ';'-separated recipient, skipping empty entries;
                        // the first failure stops with the exception message.
                        while (true)
                        {
                            i_i1 = z_n.index(opt3_s, ';', i_i);
                            set_l.s = -1 == i_i1 ? z_n.substring_s(opt3_s, i_i) : z_n.trim_s(z_n.substring_s(opt3_s, i_i, i_i1 - i_i));
                            try
                            {
                                if (!z_n.equal_b(set_l.s, ""))
                                {
                                    System.Net.Mail.MailMessage msg = new System.Net.Mail.MailMessage(opt4_s, set_l.s, opt5_s, opt6_s);
                                    var sc = new System.Net.Mail.SmtpClient(opt1_s, port_i);
                                    sc.Send(msg);
                                }
                            }
                            catch (Exception cex)
                            {
                                z_n.err_s = cex.Message;
                                goto_i = GOTO_RETURN_ERROR;
                                sw_s_b = true;
                                break;
                            }

                            // Stops when no ';' is left or the text ends right after one.
                            i_i = i_i1 + 1;
                            if (-1 == i_i1 || z_n.length(opt3_s) <= i_i)
                            {
                                break;
                            }
                        }
                        if (sw_s_b)
                        {
                            continue;
                        }
                        goto_i = GOTO_NEXT;

                        continue;
                }

                // A name no tier matched is an unknown command.
                z_n.err_s = "COMMAND \"" + cmd_s_n.s + "\" is not right";
                goto_i = GOTO_EXIT_ERROR2;

                continue;
            }
            else if (!(GOTO_IF_NOT < goto_i))
            {
                // GOTO_IF_NOT: the *_NOT forms swap NOT_SKIP_IF and SKIP_IF before reading goes
                // on.
                if (z_n.ends_with_b(cmd2_s, "_NOT"))
                    sw_skip_e = (SKIP_IF == sw_skip_e ? NOT_SKIP_IF : SKIP_IF);

                goto_i = GOTO_SECTION_LOOP;
            }
            else if (!(GOTO_SERVER < goto_i))
            {
                // GOTO_SERVER: rejects a directory with spaces and checks both names with
                // dot_dot_check_b, then calls socket_n.client with the command name. An empty
                // directory becomes TMP.
                if (-1 != z_n.index(server_dir_s, ' '))
                {
                    z_n.err_s = "Space is found [" + server_dir_s + "]";
                    goto_i = GOTO_RETURN_ERROR;
                }
                else if (!z_n.dot_dot_check_b(server_dir_s))
                {
                    goto_i = GOTO_RETURN_ERROR;
                }
                else if (!z_n.dot_dot_check_b(server_file_s))
                {
                    goto_i = GOTO_RETURN_ERROR;
                }
                else
                {
                    if (z_n.equal_b(server_dir_s, "")) server_dir_s = "TMP";

                    if (0 != z_mt_n.socket_n.client(cmd2_s, server_dir_s, server_file_s, z_n, z_mt_n))
                    {
                        goto_i = GOTO_RETURN_ERROR;
                    }
                    else goto_i = GOTO_NEXT;
                }
            }
            else if (!(GOTO_SQL_OPEN < goto_i))
            {
                // GOTO_SQL_OPEN: marks the slot open, applies and clears the one-use limit,
                // rewinds, runs operand 1 into sql_a and keeps its row and column counts.
                z_mt_n.program_n.sw_sql_ix[sql_i] = 1;
                z_n.sql_limit = z_mt_n.program_n.sql_limit_org;
                z_mt_n.program_n.sql_limit_org = 0;
                z_mt_n.program_n.sql_cnt_ix[sql_i] = 0;
                rtn_i = z_mt_n.sql_n.sql_usr(sql_a, opt1_s, usr_s);
                z_mt_n.program_n.sql_record_cnt_ix[sql_i] = z_n.db_record_cnt;
                z_mt_n.program_n.sql_column_cnt_ix[sql_i] = z_n.db_column_cnt;

                goto_i = GOTO_RETURN;
            }
            else if (!(GOTO_SQL_READ < goto_i))
            {
                // GOTO_SQL_READ: sql_a is read as a flat list with sql_column_cnt_ix values per
                // row, and the slot's counter points at the next value. When no value is left the
                // next command of the statement runs, which ends read loops.
                column_i = 0;
                while (true)
                {
                    if (!(z_n.count(sql_a) > z_mt_n.program_n.sql_cnt_ix[sql_i]))
                    {
                        goto_i = GOTO_SECTION_LOOP;
                        sw_s_b = true;
                        break;
                    }

                    if (!edit_word_b(set_l, ",}"))
                    {
                        goto_i = GOTO_EXIT_ERROR2;
                        sw_s_b = true;
                        break;
                    }
                    if (!z_n.equal_b(set_l.s, ""))
                    {
                        // SQL_REPEAT appends the row number to each name, so {A,B} fills A1 and
                        // B1, then A2 and B2, and so on.
                        if (z_n.equal_b(cmd2_s, "SQL_REPEAT"))
                        {
                            set_l.s += i_i;
                        }
                        if (!w_set_name_b(set_l.s))
                        {
                            goto_i = GOTO_EXIT_ERROR2;
                            sw_s_b = true;
                            break;
                        }
                    }

                    column_i++;
                    // Names past the column count get an empty value without moving the counter.
                    if (z_n.count(sql_a) <= z_mt_n.program_n.sql_cnt_ix[sql_i]
                        || column_i > z_mt_n.program_n.sql_column_cnt_ix[sql_i]) set2_l.s = "";
                    else set2_l.s = (string)z_n.get_n(sql_a, z_mt_n.program_n.sql_cnt_ix[sql_i]++);

                    if (!z_n.equal_b(set_l.s, ""))
                    {
                        if (0 != w_data_set_i(set2_l.s))
                        {
                            goto_i = GOTO_EXIT_ERROR2;
                            sw_s_b = true;
                            break;
                        }
                    }

                    if (',' != edit_c)
                    {
                        break;
                    }
                }
                if (sw_s_b)
                {
                    continue;
                }

                // With fewer names than columns the counter skips the rest of the row. Example: 3
                // columns and {A,B} read values 0 and 1, then move from 2 to 3.
                if (column_i < z_mt_n.program_n.sql_column_cnt_ix[sql_i])
                    z_mt_n.program_n.sql_cnt_ix[sql_i] += z_mt_n.program_n.sql_column_cnt_ix[sql_i] - column_i;

                // SQL_REPEAT rewinds the name list and reads the next row until sql_a runs out;
                // the other forms skip the rest of the statement.
                if (z_n.equal_b(cmd2_s, "SQL_REPEAT"))
                {
                    edit = 0;
                    i_i++;
                    goto_i = GOTO_SQL_READ;
                }
                else goto_i = GOTO_NEXT;
            }
            else
            {
                // GOTO_RETURN_TRACE traces db_error_s on failure, then falls into GOTO_RETURN.
                if (!(GOTO_RETURN_TRACE < goto_i))
                {
                    if (0 != rtn_i)
                    {
                        z_mt_n.trace_v(0, "db_error=" + z_n.db_error_s);
                    }
                }

                // GOTO_RETURN: 0 skips the rest of the statement, 9 aborts and any other value
                // goes on as GOTO_RETURN_ERROR.
                if (!(GOTO_RETURN < goto_i))
                {
                    if (0 == rtn_i)
                    {
                        goto_i = GOTO_NEXT;

                        continue;
                    }
                    if (9 == rtn_i)
                    {
                        goto_i = GOTO_EXIT_ABORT;

                        continue;
                    }

                    goto_i = GOTO_RETURN_ERROR;
                }

                // The missing-operand states set their message and go on as GOTO_RETURN_ERROR on
                // the next pass.
                if (!(GOTO_OPERAND1_NULL < goto_i))
                {
                    z_n.err_s = " OPERAND1 IS NULL";
                    goto_i = GOTO_RETURN_ERROR;
                }
                else if (!(GOTO_OPERAND2_NULL < goto_i))
                {
                    z_n.err_s = " OPERAND2 IS NULL";
                    goto_i = GOTO_RETURN_ERROR;
                }
                else if (!(GOTO_OPERAND3_NULL < goto_i))
                {
                    z_n.err_s = " OPERAND3 IS NULL";
                    goto_i = GOTO_RETURN_ERROR;
                }
                else if (!(GOTO_OPERAND4_NULL < goto_i))
                {
                    z_n.err_s = " OPERAND4 IS NULL";
                    goto_i = GOTO_RETURN_ERROR;
                }
                else
                {
                    // GOTO_RETURN_ERROR: a command failed. If another '{' comes before the next
                    // ';', the next command of the statement runs as the alternative and the
                    // result is reset to 0; otherwise the section stops, with SW_ERROR when
                    // CONTROL_IX[C_ERROR] is 1 and by the abort path otherwise.
                    rtn_i = 0;

                    for (i_i = z_n.prog_n.i; z_n.length(z_n.prog_s_n.s) > i_i; i_i++)
                    {
                        if (';' == z_n.get_c(z_n.prog_s_n.s, i_i))
                        {
                            break;
                        }

                        if ('{' == z_n.get_c(z_n.prog_s_n.s, i_i))
                        {
                            goto_i = GOTO_SECTION_LOOP;
                            sw_s_b = true;
                            break;
                        }
                    }
                    if (sw_s_b)
                    {
                        continue;
                    }
                    if (1 == z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_ERROR])
                    {
                        goto_i = GOTO_EXIT_ERROR;
                    }
                    else goto_i = GOTO_EXIT_ERROR2;
                }
            }
        }

        // Exit cascade: each message handler sets err_s and moves to GOTO_EXIT_ERROR2, whose path
        // clears db_error_s, sets SW_ABORT, records the data name and returns 1. GOTO_EXIT_ERROR
        // skips the abort and sets SW_ERROR; GOTO_EXIT_RETURN1 only returns 1; GOTO_EXIT_NORMAL
        // returns 0 and clears the errors; GOTO_EXIT_END keeps rtn_i.
        if (!(GOTO_EXIT_SQL_OPERAND < goto_i))
        {
            z_n.err_s = "\"" + cmd_s_n.s + "{\" is not right";
            goto_i = GOTO_EXIT_ERROR2;
        }
        if (!(GOTO_EXIT_SET < goto_i))
        {
            z_n.err_s = "\"SET{" + part_l.s + "=...}\" is not right";
            goto_i = GOTO_EXIT_ERROR2;
        }
        if (!(GOTO_EXIT_JOB < goto_i))
        {
            if ('M' == z_mt_n.program_c) z_n.err_s = "MENU JOB COMMAND \"" + cmd_s_n.s + "\" is not right";
            else if ('T' == z_mt_n.program_c) z_n.err_s = "TIME JOB COMMAND \"" + cmd_s_n.s + "\" is not right";
            else z_n.err_s = "FILE JOB COMMAND \"" + cmd_s_n.s + "\" is not right";
            goto_i = GOTO_EXIT_ERROR2;
        }
        if (!(GOTO_EXIT_COMMAND < goto_i))
        {
            z_n.err_s = "COMMAND[" + cmd_s_n.s + "]";
            goto_i = GOTO_EXIT_ERROR2;
        }
        if (!(GOTO_EXIT_TABLE_SPACE < goto_i))
        {
            z_n.err_s = "Table name space is found [" + cmd_s_n.s + "{" + opt1_s + "}]";
            goto_i = GOTO_EXIT_ERROR2;
        }
        if (!(GOTO_EXIT_OBJECT_SPACE < goto_i))
        {
            z_n.err_s = "Object name space is found [" + cmd_s_n.s + "{" + opt1_s + "}]";
            goto_i = GOTO_EXIT_ERROR2;
        }
        if (!(GOTO_EXIT_MENU < goto_i))
        {
            z_n.err_s = "MENU NOT USE (" + cmd_s_n.s + "{})";
            goto_i = GOTO_EXIT_ERROR2;
        }
        // Messages made by the script replace any database message.
        if (!(GOTO_EXIT_ERROR2 < goto_i)) z_n.db_error_s = "";
        if (!(GOTO_EXIT_ABORT < goto_i))
        {
            z_mt_n.sw_err = z_n.SW_ABORT;
            goto_i = GOTO_EXIT_ERROR_NAME;
        }
        if (!(GOTO_EXIT_ERROR < goto_i)) z_mt_n.sw_err = z_n.SW_ERROR;
        // err2_s names the data item; when there is no database message and CGI is off, err3_s
        // keeps the script text from the failing command onward.
        if (!(GOTO_EXIT_ERROR_NAME < goto_i))
        {
            z_n.err2_s = "[" + data_ni.name_s + "]";
            if (z_n.equal_b(z_n.db_error_s, "") && 0 == z_n.sw_cgi) z_n.err3_s = z_n.substring_s(z_n.prog_s_n.s, prog_cmd);
        }
        if (!(GOTO_EXIT_RETURN1 < goto_i))
        {
            rtn_i = 1;
            goto_i = GOTO_EXIT_END;
        }
        // A normal end returns 0 with every error text cleared.
        if (!(GOTO_EXIT_NORMAL < goto_i))
        {
            rtn_i = 0;
            z_n.err_s = "";
            z_n.db_error_s = "";
            z_n.db_i_error_s = "";
        }
        // Every exit restores the default job permission and real_test_s, so
        // SET{_JOB_PERMISSION=...} and SET{_REAL_TEST=...} last only for this call; sections run
        // with kind "?" also clear receive_sw_s.
        z_mt_n.program_n.job_permission_s = z_mt_n.program_n.job_permission_default_s;
        z_n.real_test_s = z_n.test_s;
        if (z_n.equal_b(kind_si, "?")) z_n.receive_sw_s = "";
        return rtn_i;
    }
}
