/*
 * Interprets one script section. It picks the script text for the event kind, substitutes the
 * counter markers and indexes the labels. It then reads commands written as NAME{op1}{op2}... and
 * runs data assignments, conditions, jumps, SQL, file, process, serial-port, socket and mail
 * actions. All control runs through step_i, whose stages are tested as "stage >= step_i", so
 * entering a low stage falls through every later stage block in order. Exit codes above STEP_LAST
 * leave the loop and cascade the same way through the closing block. Operands are read one at a
 * time, and a command is matched in the switch that follows its last operand.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Management;
using System.Net.Mail;

public partial class ii_section_l
{
    /// <summary>
    /// Doubles every single quote so the value can be placed inside a quoted SQL literal built by
    /// concatenation, and turns null into an empty string; for example it's becomes it''s.
    /// </summary>
    private static string sql_quote_s(string value_s)
    {
        return null == value_s ? "" : value_s.Replace("'", "''");
    }

    /// <summary>
    /// Runs the script chosen by kind_si for the item data_ni, starting the reader at text position
    /// prog_i. Returns 0 on a normal end, 1 after any ERR_ exit, or 9 when LINK_SET cannot resolve
    /// its target name. Messages are left in the shared err_s, err2_s and err3_s fields and in
    /// sw_err. Kind "?" is the only kind allowed to use EXIT{+1}, and it clears receive_sw_s when
    /// the method returns.
    /// </summary>
    public int section(string kind_si, ii_data_l data_ni, int prog_i)
    {
        // Stage numbers for step_i. Any value up to STEP_LAST keeps the main loop running. Setting
        // a low stage runs each following stage block that tests ">= step_i". For example,
        // STEP_SKIP resets the skip state, then STEP_NEXT rereads the counter, STEP_COUNTER
        // refreshes the expanded text and STEP_COMMAND parses the next command, all in one pass.
        const int STEP_SKIP = 1;
        const int STEP_NEXT = 2;
        const int STEP_COUNTER = 3;
        const int STEP_COMMAND = 4;
        const int STEP_IF_END = 5;
        const int STEP_SERVER = 6;
        const int STEP_SQL_OPEN = 7;
        const int STEP_SQL_FETCH = 8;
        const int STEP_DB_RESULT = 9;
        const int STEP_RESULT = 10;
        const int STEP_NULL1 = 11;
        const int STEP_NULL2 = 12;
        const int STEP_NULL3 = 13;
        const int STEP_NULL4 = 14;
        const int STEP_FAIL = 15;
        const int STEP_LAST = 16;
        // Codes from ERR_BRACE upward end the loop. The closing block tests them in ascending
        // order, so each specific error sets its message, becomes ERR_STOP and then flows through
        // the abort, name and return steps. END_NORMAL skips all of the error steps, and
        // END_RETURN skips everything, including the normal-end reset.
        const int ERR_BRACE = 17;
        const int ERR_SET = 18;
        const int ERR_JOB = 19;
        const int ERR_COMMAND = 20;
        const int ERR_TABLE_SPACE = 21;
        const int ERR_OBJECT_SPACE = 22;
        const int ERR_MENU = 23;
        const int ERR_STOP = 24;
        const int ERR_ABORT = 25;
        const int ERR_ERROR = 26;
        const int ERR_NAME = 27;
        const int ERR_RETURN = 28;
        const int END_NORMAL = 29;
        const int END_RETURN = 30;

        // Phases of the SET loop, run as a cascade. SET_NAME resolves the target, SET_PLUS seeds
        // the value for "+=", SET_VALUE reads and stores the value pieces, SET_TRACE logs the
        // result and SET_NEXT moves to the next name=value pair. A case reaches a later phase by
        // assigning set_phase_i and continuing the loop.
        const int SET_NAME = 1;
        const int SET_PLUS = 2;
        const int SET_VALUE = 3;
        const int SET_TRACE = 4;
        const int SET_NEXT = 5;

        // IF_LEFT evaluates a new left operand. IF_RIGHT keeps the previous left value and type
        // when a further comma-separated condition leaves its left side empty.
        const int IF_LEFT = 1;
        const int IF_RIGHT = 2;

        // States of the SPLIT_CHAR scanner: at the start of a piece, scanning inside a piece, and
        // storing the finished piece.
        const int SPLIT_START = 0;
        const int SPLIT_SCAN = 1;
        const int SPLIT_STORE = 2;

        // type_c_n receives the type letter that set_data_b reports for an evaluated operand.
        // type_cx keeps that letter for the left operand ([0]) and the right operand ([1]) of the
        // current comparison.
        ii_zz_l type_c_n = new ii_zz_l();
        ArrayList sql_a = new ArrayList();
        ArrayList csv_a = new ArrayList();
        ArrayList type_a = new ArrayList();
        // label_a and label_pos_a are parallel lists. They hold the upper-cased label names and
        // the reader position after each label word, are built by the label scan, and are searched
        // by JUMP and BACK.
        ArrayList label_a = new ArrayList();
        ArrayList label_pos_a = new ArrayList();
        ArrayList values_a;
        char[] type_cx;
        // sw_label_b records that the label lists match the current expanded text. It is cleared
        // when counter substitution changes text lengths, so the positions are rebuilt.
        bool sw_label_b = false;
        // Becomes true only after SET{_PASSWORD64_CHECK=...} yields "OK", and from then on lets
        // SET{_PASSWORD=...} compute a value for the rest of this call.
        bool sw_pass_b = false;
        bool not_b = false;
        bool fail_b;
        bool found_b;
        int i = 0;
        int i1 = 0;
        int x = 0;
        int k = 0;
        int width_i = 0;
        int rtn_i = 0;
        int reserve_i = 0;
        int quote_i = 0;
        int flag_i = 0;
        int sql_i = 0;
        int column_i = 0;
        int set_sw_i = 0;
        int type_side_i = 0;
        int cnt_i = 0;
        int repeat_i = 0;
        int greater_i = 0;
        int equal_i = 0;
        int less_i = 0;
        int read_i = 0;
        int drop_i = 0;
        int port_i = 0;
        int set_phase_i = 0;
        int if_phase_i = 0;
        int split_phase_i = 0;
        int step_i;
        string values_s = "";
        string names_s = "";
        string section_s = "";
        string set_message_s = "";
        string server_file_s = "";
        string server_dir_s = "";
        string insert_s = "";
        string select_s = "";
        string attr_s = "";
        string unit_s = "";
        string match_op_s = "";
        string sep_s = "";
        string column_s = "";
        string value_s = "";
        string err_text_s = "";
        string db_error_s = "";
        string db_i_error_s = "";
        string person_q_s = "";
        string security_q_s = "";
        string permission_q_s = "";
        string plus_s = "";
        string case_s = "";
        string[] result_sx;
        string[] temp_sx;
        string[] declare_sx;
        object reg_value_o;
        // One of four states. NOT_SKIP_NORMAL runs commands and SKIP_NORMAL skips them until ';'.
        // NOT_SKIP_IF and SKIP_IF hold an IF result that the next '{' command turns into
        // NOT_SKIP_NORMAL or SKIP_NORMAL.
        int if_skip_i = NOT_SKIP_NORMAL;

        // Both operand types start as a space until an operand evaluation fills them in.
        type_cx = new char[2];
        type_cx[0] = ' ';
        type_cx[1] = ' ';
        // Clears slots 1 to 6 of both operand text arrays so no text from an earlier run carries
        // over into text_sx, which is copied from opt_org_sx before each command. Slot 0 is left
        // as it is.
        for (i = 1; i < 7; i++)
        {
            z_mt_n.program_n.text_sx[i] = "";
            z_mt_n.program_n.opt_org_sx[i] = "";
        }

        // The reader starts at prog_i, so a caller can resume a section part-way through. A
        // nonzero start also makes the counter refresh remap this position.
        z_n.prog_n.i = prog_i;

        ii_zz_l c1_n = new ii_zz_l();
        ii_zz_l result_data_n = new ii_zz_l();
        ii_zz_l program_data_n = new ii_zz_l();
        ii_zz_l opt1_n = new ii_zz_l();
        ii_zz_l op_n;
        ii_zz_l command_n;
        ii_zz_l edit_n;
        ii_zz_l table_n;

        // prog_cmd holds the text position where the current command starts. ERR_NAME uses it to
        // put the rest of the script into err3_s.
        prog_cmd = 0;
        // CLICK and INPUT events run their own script text. Every other kind runs section1_s
        // followed by section2_s.
        if (z_n.equal_b(kind_si, "CLICK"))
            section_s = data_ni.click_s;
        else if (z_n.equal_b(kind_si, "INPUT"))
            section_s = data_ni.input_s;
        else
            section_s = data_ni.section1_s + data_ni.section2_s;

        // An empty script sets END_NORMAL at once. That value is above STEP_LAST, so the loop body
        // never runs and the method returns 0.
        if (z_n.equal_b(section_s, ""))
            step_i = END_NORMAL;
        else
        {
            // The counter starts at 1 and is also written as "1" into the first common data item,
            // from which STEP_NEXT rereads it while sw_counter_b is set.
            counter = 1;
            sw_counter_b = true;
            ((ii_data_l)z_n.get_n(z_n.common_a, 0)).data_s = "1";
            // Starting at STEP_COUNTER builds the expanded text and then falls through into
            // command parsing in the same pass.
            step_i = STEP_COUNTER;
        }

        // Each pass handles one stage group. Every branch either assigns a new step_i and
        // continues, or falls through to the next stage block.
        while (STEP_LAST >= step_i)
        {
            // fail_b is reset on every pass. Inner loops set it to tell their enclosing loop to
            // stop, because a break inside a switch case only leaves the switch.
            fail_b = false;
            // Arriving at STEP_SKIP means the last command succeeded, so the remaining commands of
            // the same statement are skipped until ';' resets the state.
            if (STEP_SKIP >= step_i)
                if_skip_i = SKIP_NORMAL;
            if (STEP_NEXT >= step_i)
            {
                // The counter is reread from the first common data item only while sw_counter_b is
                // set. The same flag then triggers the text refresh below, which clears it.
                if (sw_counter_b)
                {
                    counter = z_n.to_int(((ii_data_l)z_n.get_n(z_n.common_a, 0)).data_s, '+', 1, 0);
                }
            }
            if (STEP_COUNTER >= step_i)
            {
                if (sw_counter_b)
                {
                    sw_counter_b = false;
                    // Decimal lengths of counter, counter-1 and counter+1; for counter 10 they are
                    // 2, 1 and 2. A change in any of them shifts positions in the expanded text.
                    counter_len_0 = z_n.length("" + counter);
                    counter_len_m = z_n.length("" + (counter - 1));
                    counter_len_p = z_n.length("" + (counter + 1));
                    // When the reader is inside the text and a length has changed, its position in
                    // the old expansion is mapped to the same place in the new one. At position 0
                    // there is nothing to map.
                    if (z_n.prog_n.i != 0 && (counter_len_0 != counter_len_old_0 || counter_len_m != counter_len_old_m || counter_len_p != counter_len_old_p))
                    {
                        // i walks the raw section text, i1 the old expanded text and x the new
                        // one. The loop stops once i1 reaches the old reader position.
                        i = i1 = x = 0;
                        for (; i1 < z_n.prog_n.i; i++, i1++, x++)
                        {
                            // Each two-character marker ($$, $- or $+) stands for one expanded
                            // number. The raw index skips the marker's second character, while i1
                            // and x advance by the old and new number lengths minus one; the loop
                            // increment adds the last one. Example: "A$$B" going from counter 9 to
                            // 10 maps old position 2 (the B in "A9B") to 3 (the B in "A10B").
                            if ('$' == z_n.get_c(section_s, i) && i + 1 < z_n.length(section_s))
                            {
                                if ('$' == z_n.get_c(section_s, i + 1))
                                {
                                    i++;
                                    i1 += counter_len_old_0 - 1;
                                    x += counter_len_0 - 1;
                                }
                                else if ('-' == z_n.get_c(section_s, i + 1))
                                {
                                    i++;
                                    i1 += counter_len_old_m - 1;
                                    x += counter_len_m - 1;
                                }
                                else if ('+' == z_n.get_c(section_s, i + 1))
                                {
                                    i++;
                                    i1 += counter_len_old_p - 1;
                                    x += counter_len_p - 1;
                                }
                            }
                        }
                        // The mapped position replaces the old one. The stored label positions are
                        // now stale, so the label scan is forced to run again.
                        z_n.prog_n.i = x;
                        sw_label_b = false;
                    }
                    // Builds the executable text by replacing $$ with the counter, $- with
                    // counter-1 and $+ with counter+1. With counter 5, "A$$B$-C$+" becomes
                    // "A5B4C6".
                    z_n.prog_s_n.s = z_n.replace_s(z_n.replace_s(z_n.replace_s(section_s, "$$", "" + counter), "$-", "" + (counter - 1)), "$+", "" + (counter + 1));
                    // The lengths are kept so the next counter change can be compared against this
                    // expansion.
                    counter_len_old_0 = counter_len_0;
                    counter_len_old_m = counter_len_m;
                    counter_len_old_p = counter_len_p;
                }
            }
            if (STEP_COMMAND >= step_i)
            {
                // The label index is built once per expansion. The scan reads words from position
                // 0, and the reader position is restored afterwards.
                if (!sw_label_b)
                {
                    i = z_n.prog_n.i;
                    z_n.clear_v(label_a);
                    z_n.clear_v(label_pos_a);
                    z_n.prog_n.i = 0;
                    // Words end at one of { } : ; *. A non-empty word ended by ':' is a label.
                    // After '{' the text is read up to '}', so a colon inside operands is not
                    // taken for a label.
                    while (z_n.prog_word_b(cmd_s_n, "{}:;*"))
                    {
                        if (':' == z_n.prog_c_n.c && !z_n.equal_b(cmd_s_n.s, ""))
                        {
                            z_n.add_v(label_a, z_n.to_upper_s(cmd_s_n.s));
                            z_n.add_v(label_pos_a, z_n.prog_n.i);
                        }
                        if ('{' == z_n.prog_c_n.c)
                            z_n.prog_word_b(cmd_s_n, "}");
                    }
                    // Errors raised while scanning are cleared so they do not show up as the
                    // message of a later command.
                    z_n.err_s = "";
                    sw_label_b = true;
                    z_n.prog_n.i = i;
                }
                prog_cmd = z_n.prog_n.i;
                // The next command word ends at '{', ':', ';' or '*'. If no terminator is found,
                // an empty or newline-only remainder is the normal end of the script, and any
                // other leftover text gives ERR_COMMAND.
                if (!z_n.prog_word_b(cmd_s_n, "{:;*"))
                {
                    if (z_n.equal_b(cmd_s_n.s, "", z_n.new_line_s()))
                        step_i = END_NORMAL;
                    else
                        step_i = ERR_COMMAND;
                    continue;
                }
                cmd_s_n.s = z_n.to_upper_s(cmd_s_n.s);
                // A word ended by ':' is a label, already indexed, and a word ended by '*' is
                // passed over in the same way; neither one runs anything.
                if (z_n.equal_b(z_n.prog_c_n.c, ':', '*'))
                {
                    step_i = STEP_NEXT;
                    continue;
                }
                // ';' closes a statement. An IF result still pending here means IF{...} had no
                // command before the ';', and the script stops. Otherwise any skipping ends and
                // the next statement runs normally.
                if (';' == z_n.prog_c_n.c)
                {
                    if (z_n.equal_b(if_skip_i, NOT_SKIP_IF, SKIP_IF))
                    {
                        z_n.err_s = "IF...{...}; SEMICOLON is found ";
                        step_i = ERR_STOP;
                        continue;
                    }
                    if_skip_i = NOT_SKIP_NORMAL;
                }
                // Without '{' the word is not a command. Blank text just moves on, and any other
                // text is reported through err_s as the stray word.
                if ('{' != z_n.prog_c_n.c)
                {
                    if (z_n.equal_b(cmd_s_n.s, "", "\n"))
                        step_i = STEP_NEXT;
                    else
                    {
                        z_n.err_s = cmd_s_n.s;
                        step_i = ERR_STOP;
                    }
                    continue;
                }
                // A '{' with no name before it is an error. The message shows the rest of the text
                // from the reader position.
                if (z_n.equal_b(cmd_s_n.s, ""))
                {
                    z_n.err_s = "COMMAND IS SPACE {" + z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i);
                    step_i = ERR_STOP;
                    continue;
                }
                // A '{' confirms that a command follows, so a pending IF result becomes the run or
                // skip state for this command and the rest of its statement.
                if (NOT_SKIP_IF == if_skip_i)
                    if_skip_i = NOT_SKIP_NORMAL;
                else if (SKIP_IF == if_skip_i)
                    if_skip_i = SKIP_NORMAL;
                // If the previous command left sw_text_b set, its raw operands are copied to
                // text_sx[1..6] before this command overwrites opt_org_sx. SQL_REAL_TEST later
                // re-expands text_sx[1].
                if (z_mt_n.program_n.sw_text_b)
                {
                    for (cnt_i = 1; cnt_i < 7; cnt_i++)
                    {
                        z_mt_n.program_n.text_sx[cnt_i] = z_mt_n.program_n.opt_org_sx[cnt_i];
                    }
                }

                // Reads the first operand; the argument is true only for HEAD and BODY. A parse
                // failure stops the script only when the command would actually run, so a
                // malformed operand in a skipped branch is passed over.
                if (!prog_edit1_b(z_n.equal_b(cmd_s_n.s, "HEAD", "BODY")))
                {
                    if (NOT_SKIP_NORMAL == if_skip_i)
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                }
                // opt1_s receives the evaluated first operand, and opt_org_sx[1] receives its raw
                // text.
                opt1_s = prog_edit_s_n.s;
                z_mt_n.program_n.opt_org_sx[1] = prog_edit_org_s_n.s;

                // Only commands that actually run are traced.
                if (NOT_SKIP_NORMAL == if_skip_i)
                    z_mt_n.trace_v(0, cmd_s_n.s + "{" + opt1_s + "}");

                // A DBO_, LOGIN_ or OUT_ prefix selects the user context passed to SQL calls and
                // is stripped to get the command name, so "DBO_SQL" runs SQL under "DBO". The
                // length test makes a bare prefix count as a plain command. Prefixed commands must
                // also pass menu_check_b.
                if (4 < z_n.length(cmd_s_n.s) && z_n.starts_with_b(cmd_s_n.s, "DBO_"))
                {
                    usr_s = "DBO";
                    cmd2_s = z_n.substring_s(cmd_s_n.s, 4);
                    if (!z_mt_n.menu_check_b(cmd_s_n.s + "{"))
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                }
                else if (6 < z_n.length(cmd_s_n.s) && z_n.starts_with_b(cmd_s_n.s, "LOGIN_"))
                {
                    usr_s = "LOGIN";
                    cmd2_s = z_n.substring_s(cmd_s_n.s, 6);
                    if (!z_mt_n.menu_check_b(cmd_s_n.s + "{"))
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                }
                else if (4 < z_n.length(cmd_s_n.s) && z_n.starts_with_b(cmd_s_n.s, "OUT_"))
                {
                    usr_s = "OUT";
                    cmd2_s = z_n.substring_s(cmd_s_n.s, 4);
                    if (!z_mt_n.menu_check_b(cmd_s_n.s + "{"))
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                }
                else
                {
                    // Unprefixed commands run in the context held in inp_out_s.
                    cmd2_s = cmd_s_n.s;
                    usr_s = z_n.inp_out_s;
                }

                // For REPLACE commands, the prefix later substituted for "*O*." in operand 5 is
                // prepared here from operand 1. Database 'P' uses operand 1 itself, 'F' uses its
                // last dot-separated part ("S.T" gives "T."), and the others use "O.".
                if (z_n.starts_with_b(cmd2_s, "REPLACE"))
                {
                    z_mt_n.program_n.o_o_s = ('P' == z_n.db_c ? opt1_s : "O") + ".";
                    if ('F' == z_n.db_c)
                    {
                        temp_sx = z_n.split_sx(opt1_s, '.');
                        z_mt_n.program_n.o_o_s = temp_sx[z_n.count(temp_sx) - 1] + ".";
                    }
                }
                if (z_n.equal_b(cmd2_s, ""))
                {
                    z_n.err_s = "COMMAND IS SPACE " + z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i);
                    step_i = ERR_STOP;
                    continue;
                }
                // Commands mark their operands as text for the next command's text_sx copy by
                // default. Most cases that do not need this clear the flag again.
                z_mt_n.program_n.sw_text_b = true;

                // Commands with one operand. Inside this switch, continue starts the next pass of
                // the main loop, while break, or no matching case, falls through to reading a
                // second operand.
                switch (cmd2_s)
                {

                // SET{name=value,name+=value,...} assigns to data items, to item attributes
                // written as name@ATTR, or to reserved names. When commands are being skipped,
                // nothing is evaluated.
                case "SET":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // set_sw_i and set_message_s keep only the first storage error of the
                    // statement. That error becomes the command result when '}' is reached.
                    set_sw_i = z_n.SW_OFF;
                    set_message_s = "";
                    // Reads the first target name, which ends at '+' or '='.
                    if (!edit_word_b(result_data_n, "+="))
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                    set_phase_i = SET_NAME;
                    for (; ; )
                    {
                        if (SET_NAME >= set_phase_i)
                        {
                            attr_s = "";
                            // Names in RESERV_SX skip the data lookup and go straight to the
                            // value. reserve_i keeps their index; it stays -1 for ordinary names,
                            // which selects the data-store branch below.
                            if (-1 != (reserve_i = z_n.index(RESERV_SX, z_n.to_upper_s(result_data_n.s))))
                            {
                                set_phase_i = SET_PLUS;
                                continue;
                            }
                            // Names in RESERV2_SX are reserved as well, but are accepted only when
                            // program_c is 'F'; anywhere else the statement ends with ERR_SET.
                            if (-1 != (reserve_i = z_n.index(RESERV2_SX, z_n.to_upper_s(result_data_n.s))))
                            {
                                if ('F' == z_mt_n.program_c)
                                {
                                    set_phase_i = SET_PLUS;
                                    continue;
                                }
                                step_i = ERR_SET;
                                break;
                            }
                            // An '@' from the second character on splits name@ATTR into a data
                            // name and an attribute. An '@' in the first position belongs to the
                            // name itself.
                            if (!z_n.equal_b(result_data_n.s, "") && -1 != (i = z_n.index(result_data_n.s, '@', 1)))
                            {
                                attr_s = z_n.substring_s(result_data_n.s, i);
                                unit_s = z_n.substring_s(result_data_n.s, 0, i);
                            }
                            else
                                unit_s = result_data_n.s;
                            // _DATA targets the item that owns this section. Any other name is
                            // resolved by w_set_name_b, which sets w_data_n and w_kind_s.
                            if (z_n.equal_b(unit_s, "_DATA"))
                            {
                                w_data_n = data_ni;
                                w_kind_s = z_mt_n.program_n.now_kind_s;
                            }
                            else if (!w_set_name_b(unit_s))
                            {
                                step_i = ERR_STOP;
                                break;
                            }
                            // A plain assignment to an item of kind DATA is refused from any event
                            // other than DATA, START, SQL, a STOP kind or COLOR, unless program_s
                            // is "NOT". Attribute assignments pass this check.
                            if
                                (
                                    !z_n.equal_b(z_mt_n.program_n.program_s, "NOT")
                                    && z_n.equal_b(w_kind_s, "DATA")
                                    && !z_n.equal_b(z_mt_n.program_n.now_kind_s, "DATA", "START", "SQL")
                                    && !z_n.starts_with_b(z_mt_n.program_n.now_kind_s, "STOP")
                                    && !z_n.equal_b(kind_si, "COLOR")
                                    && z_n.equal_b(attr_s, "")
                                )
                            {
                                z_n.err_s = "\"" + w_data_n.name_s + "\" is not right(SET{...=)";
                                step_i = ERR_STOP;
                                break;
                            }
                            // The resolved item name replaces the typed name for the reserved-name
                            // switch and for the trace.
                            result_data_n.s = w_data_n.name_s;
                        }
                        if (SET_PLUS >= set_phase_i)
                        {
                            // For "name+=", edit_left_b consumes the '=' and the item's current
                            // value seeds the result, so the new value is appended. For "=" the
                            // value starts empty.
                            if ('+' == edit_c)
                            {
                                if (!edit_left_b("="))
                                {
                                    step_i = ERR_STOP;
                                    break;
                                }
                                program_data_n.s = w_data_n.data_s;
                            }
                            else
                                program_data_n.s = "";
                        }
                        if (SET_VALUE >= set_phase_i)
                        {
                            // Reads one value piece, ending at '+', ',' or '}', and resolves it
                            // through set_data_b into c1_n. A '+' after the piece loops back here,
                            // so a value can be built from several pieces.
                            if (!edit_word_b(c1_n, "+,}"))
                            {
                                step_i = ERR_STOP;
                                break;
                            }
                            if (!set_data_b(c1_n, type_c_n, c1_n.s))
                            {
                                step_i = ERR_STOP;
                                break;
                            }
                            type_cx[0] = type_c_n.c;
                            if ('+' == edit_c)
                            {
                                program_data_n.s += c1_n.s;
                                set_phase_i = SET_VALUE;
                                continue;
                            }
                            // The reserved names in this switch use the earlier pieces
                            // (program_data_n) and the last piece (c1_n) as two separate
                            // arguments. Each handled case jumps to SET_TRACE and bypasses the
                            // general store below; names not listed leave through default.
                            switch (z_n.to_upper_s(result_data_n.s))
                            {

                            case "_PART":

                                // _PART accepts only a two-character value, and only when
                                // program_c is 'F'.
                                if ('F' != z_mt_n.program_c || 2 != z_n.length(c1_n.s))
                                {
                                    step_i = ERR_STOP;
                                    fail_b = true;
                                    break;
                                }
                                opt1_n.s = z_n.part_s = c1_n.s;
                                set_phase_i = SET_TRACE;
                                continue;

                            case "_JOB_PERMISSION":

                                // Permission values are checked with check_permission_b before
                                // they are kept. A refusal ends with ERR_ERROR, which sets the
                                // error switch.
                                if (!z_mt_n.check_permission_b(c1_n.s, cmd2_s + "{" + z_n.to_upper_s(result_data_n.s) + "="))
                                {
                                    step_i = ERR_ERROR;
                                    fail_b = true;
                                    break;
                                }
                                opt1_n.s = z_mt_n.program_n.job_permission_s = c1_n.s;
                                set_phase_i = SET_TRACE;
                                continue;

                            case "_SQL_PERMISSION":

                                if (!z_mt_n.check_permission_b(c1_n.s, cmd2_s + "{" + z_n.to_upper_s(result_data_n.s) + "="))
                                {
                                    step_i = ERR_ERROR;
                                    fail_b = true;
                                    break;
                                }
                                opt1_n.s = z_mt_n.program_n.sql_permission_s = c1_n.s;
                                set_phase_i = SET_TRACE;
                                continue;

                            case "_WMI":

                                // _WMI reads a property: the earlier pieces give the management
                                // object path and the last piece the property name. Any exception,
                                // such as an unknown path, produces an empty result instead of an
                                // error.
                                try
                                {
                                    opt1_n.s = new ManagementObject(program_data_n.s)[c1_n.s].ToString();
                                }
                                catch (Exception)
                                {
                                    opt1_n.s = "";
                                }
                                z_mt_n.program_n.wmi_s = opt1_n.s;
                                set_phase_i = SET_TRACE;
                                continue;

                            case "_REGISTRY":

                                // _REGISTRY reads the value named by the last piece under the
                                // HKEY_LOCAL_MACHINE subkey given by the earlier pieces. On any
                                // exception the message becomes the SET result and the remembered
                                // key is set to empty. The key path is kept in registry_key_s for
                                // _REGISTRY_WRITE.
                                try
                                {
                                    RegistryKey key = Registry.LocalMachine.OpenSubKey(program_data_n.s);
                                    opt1_n.s = z_n.registry_s = key.GetValue(c1_n.s).ToString();
                                    if (null == opt1_n.s)
                                        opt1_n.s = z_n.registry_s = "";
                                }
                                catch (Exception e)
                                {
                                    set_sw_i = z_n.SW_ERROR;
                                    set_message_s = e.Message;
                                    program_data_n.s = "";
                                }
                                z_n.registry_key_s = program_data_n.s;
                                set_phase_i = SET_TRACE;
                                continue;

                            case "_REGISTRY_WRITE":

                                // _REGISTRY_WRITE is allowed only when sw_setup is 1. It writes
                                // under the subkey remembered by the last _REGISTRY, using the
                                // earlier pieces as the value name and the last piece as the data.
                                if (1 != z_n.sw_setup)
                                {
                                    z_n.err_s = "NOT SETUP";
                                    step_i = ERR_STOP;
                                    fail_b = true;
                                    break;
                                }
                                opt1_n.s = program_data_n.s + "+" + c1_n.s;
                                try
                                {
                                    // Data that parses as a 32-bit integer is written as a number.
                                    // Anything else, including digits out of Int32 range (which
                                    // throw), is written as a string.
                                    reg_value_o = Convert.ToInt32(c1_n.s);
                                }
                                catch (Exception)
                                {
                                    reg_value_o = c1_n.s;
                                }
                                try
                                {
                                    // CreateSubKey opens the key or creates it. Failures become
                                    // the SET result instead of stopping the script.
                                    RegistryKey key = Registry.LocalMachine.CreateSubKey(z_n.registry_key_s);
                                    key.SetValue(program_data_n.s, reg_value_o);
                                }
                                catch (Exception e)
                                {
                                    set_sw_i = z_n.SW_ERROR;
                                    set_message_s = e.Message;
                                }
                                set_phase_i = SET_TRACE;
                                continue;

                            case "_UPPER":

                                // _UPPER and _LOWER convert the earlier pieces and the last piece
                                // and keep the joined result in a program field.
                                opt1_n.s = z_mt_n.program_n.upper_s = z_n.to_upper_s(program_data_n.s) + z_n.to_upper_s(c1_n.s);
                                set_phase_i = SET_TRACE;
                                continue;

                            case "_LOWER":

                                opt1_n.s = z_mt_n.program_n.lower_s = z_n.to_lower_s(program_data_n.s) + z_n.to_lower_s(c1_n.s);
                                set_phase_i = SET_TRACE;
                                continue;

                            case "_PERSON":

                                opt1_n.s = z_n.person_s = c1_n.s;
                                set_phase_i = SET_TRACE;
                                continue;

                            case "_PASSWORD":

                                // _PASSWORD is computed only after a successful _PASSWORD64_CHECK
                                // in this call or for the two listed job codes; otherwise it is
                                // set to empty.
                                if (sw_pass_b || z_n.equal_b(z_n.job_s, "ZZZZ010121", "ZZZZ010124"))
                                    opt1_n.s = z_n.password_s = ii_password_l.pwd_s(program_data_n.s, z_n.setup_s, c1_n.s, z_n);
                                else
                                    opt1_n.s = z_n.password_s = "";
                                set_phase_i = SET_TRACE;
                                continue;

                            case "_LANG_SYSTEM":

                                opt1_n.s = z_n.lang_system_s = program_data_n.s + c1_n.s;
                                set_phase_i = SET_TRACE;
                                continue;

                            // _FIND_CHAR gives the 1-based position of the first character of the
                            // earlier pieces that appears in the set given by the last piece, or 0
                            // when none does. "ABCA" with set "C" gives 3.
                            case "_FIND_CHAR":

                                for (i = 0; z_n.length(program_data_n.s) > i; i++)
                                {
                                    for (i1 = 0; z_n.length(c1_n.s) > i1; i1++)
                                        if (z_n.get_c(program_data_n.s, i) == z_n.get_c(c1_n.s, i1))
                                            break;
                                    if (z_n.length(c1_n.s) > i1)
                                        break;
                                }
                                // Running off the end leaves i equal to the length; turning that
                                // into -1 makes the result 0.
                                if (z_n.length(program_data_n.s) == i)
                                    i = -1;
                                opt1_n.s = z_mt_n.program_n.find_char_s = z_n.to_string_s(i + 1);
                                set_phase_i = SET_TRACE;
                                continue;

                            // _FIND_CHAR_NOT finds the first character that is not in the set.
                            // "AAB" with set "A" gives 3, and text made only of set characters
                            // gives 0.
                            case "_FIND_CHAR_NOT":

                                for (i = 0; z_n.length(program_data_n.s) > i; i++)
                                {
                                    for (i1 = 0; z_n.length(c1_n.s) > i1; i1++)
                                        if (z_n.get_c(program_data_n.s, i) == z_n.get_c(c1_n.s, i1))
                                            break;
                                    if (z_n.length(c1_n.s) == i1)
                                        break;
                                }
                                if (z_n.length(program_data_n.s) == i)
                                    i = -1;
                                opt1_n.s = z_mt_n.program_n.find_char_not_s = z_n.to_string_s(i + 1);
                                set_phase_i = SET_TRACE;
                                continue;

                            // _FIND_CHAR_LAST scans from the end. When nothing matches the loop
                            // leaves i at -1, so the result is 0 without a special case; "ABCA"
                            // with set "A" gives 4.
                            case "_FIND_CHAR_LAST":

                                for (i = z_n.length(program_data_n.s) - 1; 0 <= i; i--)
                                {
                                    for (i1 = 0; z_n.length(c1_n.s) > i1; i1++)
                                        if (z_n.get_c(program_data_n.s, i) == z_n.get_c(c1_n.s, i1))
                                            break;
                                    if (z_n.length(c1_n.s) > i1)
                                        break;
                                }
                                opt1_n.s = z_mt_n.program_n.find_char_last_s = z_n.to_string_s(i + 1);
                                set_phase_i = SET_TRACE;
                                continue;

                            // _FIND_CHAR_LAST_NOT gives the position of the last character that is
                            // not in the set, or 0 when every character is in it.
                            case "_FIND_CHAR_LAST_NOT":

                                for (i = z_n.length(program_data_n.s) - 1; 0 <= i; i--)
                                {
                                    for (i1 = 0; z_n.length(c1_n.s) > i1; i1++)
                                        if (z_n.get_c(program_data_n.s, i) == z_n.get_c(c1_n.s, i1))
                                            break;
                                    if (z_n.length(c1_n.s) == i1)
                                        break;
                                }
                                opt1_n.s = z_mt_n.program_n.find_char_last_not_s = z_n.to_string_s(i + 1);
                                set_phase_i = SET_TRACE;
                                continue;

                            // _FIND_STRING gives index+1 of the last piece inside the earlier
                            // pieces, and 0 when either of them is empty.
                            case "_FIND_STRING":

                                opt1_n.s = z_mt_n.program_n.find_string_s = z_n.to_string_s((!z_n.equal_b(c1_n.s, "") && !z_n.equal_b(program_data_n.s, "")) ? z_n.index(program_data_n.s, c1_n.s) + 1 : 0);
                                set_phase_i = SET_TRACE;
                                continue;

                            // _FIND_STRING_NOT steps through the text in blocks of the pattern
                            // length and gives the 1-based start of the first block that differs.
                            // "ABABX" with "AB" gives 5 and "ABAB" gives 0. Empty text gives 0,
                            // and an empty or longer pattern gives 1.
                            case "_FIND_STRING_NOT":

                                if (z_n.equal_b(program_data_n.s, ""))
                                    i = -1;
                                else if (z_n.equal_b(c1_n.s, "") || z_n.length(c1_n.s) > z_n.length(program_data_n.s))
                                    i = 0;
                                else
                                {
                                    // i1 is the number of start positions where a full block fits.
                                    // A shorter tail ends the loop and counts as differing, unless
                                    // the text ends exactly on a block boundary.
                                    i1 = z_n.length(program_data_n.s) - z_n.length(c1_n.s) + 1;
                                    for (i = 0; i1 > i; i += z_n.length(c1_n.s))
                                        if (!z_n.equal_b(z_n.substring_s(program_data_n.s, i, z_n.length(c1_n.s)), c1_n.s))
                                            break;
                                    if (z_n.length(program_data_n.s) == i)
                                        i = -1;
                                    else if (z_n.length(program_data_n.s) < i)
                                        i -= z_n.length(c1_n.s);
                                }
                                opt1_n.s = z_mt_n.program_n.find_string_not_s = z_n.to_string_s(i + 1);
                                set_phase_i = SET_TRACE;
                                continue;

                            case "_FIND_STRING_LAST":

                                // _FIND_STRING_LAST gives last_index+1 of the pattern, and 0 when
                                // either text is empty.
                                opt1_n.s = z_mt_n.program_n.find_string_last_s = z_n.to_string_s((!z_n.equal_b(c1_n.s, "") && !z_n.equal_b(program_data_n.s, "")) ? z_n.last_index(program_data_n.s, c1_n.s) + 1 : 0);
                                set_phase_i = SET_TRACE;
                                continue;

                            // _FIND_STRING_LAST_NOT steps backward in blocks from the last full
                            // block and gives the start of the last block that differs. "XABAB"
                            // with "AB" gives 1 and "ABAB" gives 0. An empty pattern gives the
                            // text length, a longer pattern gives 1, and empty text gives 0.
                            case "_FIND_STRING_LAST_NOT":

                                if (z_n.equal_b(c1_n.s, ""))
                                    i = z_n.length(program_data_n.s) - 1;
                                else if (z_n.length(c1_n.s) > z_n.length(program_data_n.s))
                                    i = 0;
                                else
                                {
                                    for (i = z_n.length(program_data_n.s) - z_n.length(c1_n.s); 0 <= i; i -= z_n.length(c1_n.s))
                                        if (z_n.substring_s(program_data_n.s, i, z_n.length(c1_n.s)) != c1_n.s)
                                            break;
                                    if (0 == i + z_n.length(c1_n.s))
                                        i = -1;
                                    else if (0 > i)
                                        i = 0;
                                }
                                opt1_n.s = z_mt_n.program_n.find_string_last_not_s = z_n.to_string_s(z_n.equal_b(program_data_n.s, "") ? 0 : i + 1);
                                set_phase_i = SET_TRACE;
                                continue;

                            default:
                                break;
                            }
                            // A refused reserved name leaves the switch with fail_b set, and this
                            // break then leaves the phase loop; the break inside the case alone
                            // would only leave the switch.
                            if (fail_b)
                                break;
                            // For all other names the last piece is appended, completing the whole
                            // value.
                            program_data_n.s += c1_n.s;
                            if (-1 == reserve_i)
                            {
                                if (z_n.equal_b(attr_s, ""))
                                {
                                    // Plain data names are stored with w_data_set_i. A failure
                                    // does not stop the SET, but the first one becomes its error
                                    // result.
                                    if (0 != w_data_set_i(program_data_n.s) && z_n.SW_OFF == set_sw_i)
                                    {
                                        set_sw_i = z_n.SW_ERROR;
                                        set_message_s = z_n.err_s;
                                    }
                                    set_phase_i = SET_NEXT;
                                    continue;
                                }
                                // Attributes change properties of the resolved item. opt1_n takes
                                // the stored form, which is what the trace shows.
                                opt1_n.s = program_data_n.s;
                                switch (z_n.to_upper_s(attr_s))
                                {

                                case "@MARK2":

                                    // @MARK2 accepts "", " ", "/", "!" or "O", with empty stored
                                    // as a space. It is refused for items whose current mark is
                                    // 'N'.
                                    if ('N' == w_data_n.mark2_c || !z_n.equal_b(program_data_n.s, "", " ", "/", "!", "O"))
                                    {
                                        z_n.err_s = "SET{..@MARK2='" + program_data_n.s + "' is not right";
                                        fail_b = true;
                                        break;
                                    }
                                    opt1_n.s = z_n.equal_b(program_data_n.s, "") ? " " : program_data_n.s;
                                    w_data_n.mark2_c = z_n.get_c(opt1_n.s, 0);
                                    break;

                                case "@MARK3":

                                    // @MARK3 accepts blank or one of the comparison operators; a
                                    // single space is stored as empty.
                                    if (!z_n.equal_b(program_data_n.s, "", " ", "=", "<", ">", "<=", ">=", "<>"))
                                    {
                                        z_n.err_s = "SET{..@MARK3='" + program_data_n.s + "'  is not right";
                                        fail_b = true;
                                        break;
                                    }
                                    opt1_n.s = z_n.equal_b(program_data_n.s, " ") ? "" : program_data_n.s;
                                    w_data_n.mark3_s = opt1_n.s;
                                    break;

                                case "@MARK4":

                                    // @MARK4 accepts empty, a space or G; a space is stored as
                                    // empty.
                                    if (!z_n.equal_b(program_data_n.s, "", " ", "G"))
                                    {
                                        z_n.err_s = "SET{..@MARK4='" + program_data_n.s + "'  is not right";
                                        fail_b = true;
                                        break;
                                    }
                                    opt1_n.s = z_n.equal_b(program_data_n.s, " ") ? "" : program_data_n.s;
                                    w_data_n.mark4_s = opt1_n.s;
                                    break;

                                case "@TYPE1":

                                    // @TYPE1 stores an empty value as a space, so the later
                                    // first-character checks always find a character.
                                    opt1_n.s = z_n.equal_b(program_data_n.s, "") ? " " : program_data_n.s;
                                    w_data_n.type1_s = opt1_n.s;
                                    break;

                                case "@TYPE2":

                                    // The @TYPE2 rules depend on TYPE1. If TYPE1 starts with '+'
                                    // or '-', the new letter must stay in the same group as the
                                    // current one, either space/Z or C/E. Otherwise it must be one
                                    // of space, I, L, K, * or X.
                                    opt1_n.s = z_n.equal_b(program_data_n.s, "") ? " " : program_data_n.s;
                                    if (z_n.find_char_b(z_n.get_c(w_data_n.type1_s, 0), "+-"))
                                    {
                                        if ((!z_n.find_char_b(w_data_n.type2_c, " Z") || !z_n.find_char_b(z_n.get_c(opt1_n.s, 0), " Z"))
                                            && (!z_n.find_char_b(w_data_n.type2_c, "CE") || !z_n.find_char_b(z_n.get_c(opt1_n.s, 0), "CE")))
                                        {
                                            z_n.err_s = "SET{..@TYPE2='" + opt1_n.s + "'  is not right";
                                            fail_b = true;
                                            break;
                                        }
                                    }
                                    else if (!z_n.find_char_b(z_n.get_c(opt1_n.s, 0), " ILK*X"))
                                    {
                                        z_n.err_s = "SET{..@TYPE2='" + opt1_n.s + "'  is not right";
                                        fail_b = true;
                                        break;
                                    }
                                    w_data_n.type2_c = z_n.get_c(opt1_n.s, 0);
                                    break;

                                case "@LENGTH0":

                                    // @LENGTH0 and @LENGTH1 apply only to items whose name starts
                                    // with W. The value must convert with to_int, whose failure is
                                    // read from return_b.
                                    if (!z_n.starts_with_b(w_data_n.name_s, "W"))
                                    {
                                        z_n.err_s = "\"" + w_data_n.name_s + "@LENGTH0\" is not right(W...)";
                                        fail_b = true;
                                        break;
                                    }
                                    w_data_n.length0 = z_n.to_int(program_data_n.s, '+', 0, 1);
                                    if (!z_n.return_b)
                                        fail_b = true;
                                    break;

                                case "@LENGTH1":

                                    if (!z_n.starts_with_b(w_data_n.name_s, "W"))
                                    {
                                        z_n.err_s = "\"" + w_data_n.name_s + "@LENGTH1\"  is not right(W...)";
                                        fail_b = true;
                                        break;
                                    }
                                    w_data_n.length1 = z_n.to_int(program_data_n.s, '+', 0, 1);
                                    if (!z_n.return_b)
                                        fail_b = true;
                                    break;

                                case "@LENGTH2":

                                    // @LENGTH2 is refused when TYPE1 is exactly "+" or "-".
                                    if (z_n.equal_b(w_data_n.type1_s, "+", "-"))
                                    {
                                        z_n.err_s = "\"" + w_data_n.name_s + "@LENGTH2\"  is not right(TYPE1!='+','-')";
                                        fail_b = true;
                                        break;
                                    }
                                    w_data_n.length2 = z_n.to_int(program_data_n.s, '+', 0, 1);
                                    if (!z_n.return_b)
                                        fail_b = true;
                                    break;

                                case "@COLOR":

                                    // @COLOR takes effect only in the MENU program for items of
                                    // kind SET or DATA, which are recoloured and redisplayed;
                                    // elsewhere it is accepted and does nothing.
                                    if (z_n.equal_b(z_n.main_program_s, "MENU") && z_n.equal_b(w_kind_s, "SET", "DATA"))
                                    {
                                        w_data_n.color_v(program_data_n.s, z_n);
                                        z_mt_n.program_n.display_v(2, w_data_n, w_kind_s);
                                    }
                                    break;

                                case "@WHERE":

                                    // @WHERE and @SELECT store the text unchanged on the item.
                                    w_data_n.where_s = program_data_n.s;
                                    break;

                                case "@SELECT":

                                    w_data_n.select_s = program_data_n.s;
                                    break;

                                // An unknown attribute stops the script, and the message names it.
                                default:

                                    z_n.err_s = "\".." + attr_s + "\" is not right";
                                    fail_b = true;
                                    break;
                                }
                                if (fail_b)
                                {
                                    step_i = ERR_STOP;
                                    break;
                                }
                            }
                            else
                            {
                                // Reserved names set program or shared fields from the whole
                                // value. A name with no case here is reported as PROGRAM MISS and
                                // stops the script.
                                switch (z_n.to_upper_s(result_data_n.s))
                                {

                                // _CLICK passes the value to the keyboard auto-input and, inside a
                                // CLICK event, also sets sw_click_b.
                                case "_CLICK":

                                    opt1_n.s = program_data_n.s;
                                    z_mt_n.program_n.keyboard_n.auto_v(1, program_data_n.s);
                                    if (z_n.equal_b(kind_si, "CLICK"))
                                        z_n.sw_click_b = true;
                                    break;

                                case "_CODE":

                                    // _CODE gives "1" for an empty value and otherwise the
                                    // kind_code of its first character.
                                    opt1_n.s = z_mt_n.program_n.code_s = z_n.equal_b(program_data_n.s, "") ? "1" : "" + z_n.kind_code(z_n.get_c(program_data_n.s, 0));
                                    break;

                                case "_CODE39":

                                    opt1_n.s = z_mt_n.program_n.code39_s = z_n.code39_s(program_data_n.s);
                                    break;

                                case "_DIGIT11":

                                    opt1_n.s = z_mt_n.program_n.digit11_s = z_n.digit11_s(program_data_n.s);
                                    break;

                                case "_DATE":

                                    opt1_n.s = z_mt_n.program_n.date_s = z_n.date_good_s(program_data_n.s, 0);
                                    break;

                                case "_DATE_GOOD":

                                    opt1_n.s = z_mt_n.program_n.date_good_s = z_n.date_good_s(program_data_n.s, 0);
                                    break;

                                case "_DATETIME":

                                    opt1_n.s = z_mt_n.program_n.date_time_s = z_n.date_time_edit_s(program_data_n.s, 2);
                                    break;

                                case "_DATETIME_GOOD":

                                    opt1_n.s = z_mt_n.program_n.date_time_good_s = z_n.date_time_good_s(program_data_n.s);
                                    break;

                                case "_EDIT":

                                    if (!z_mt_n.edit_b(opt1_n, program_data_n.s))
                                    {
                                        set_sw_i = z_n.SW_ERROR;
                                        set_message_s = z_n.err_s;
                                    }
                                    z_mt_n.program_n.edit_s = opt1_n.s;
                                    break;

                                case "_EDIT_ERROR":

                                    z_mt_n.edit_b(opt1_n, program_data_n.s);
                                    z_mt_n.program_n.edit_error_s = opt1_n.s;
                                    break;

                                case "_ENVIRONMENT":

                                    z_mt_n.program_n.environment_s = opt1_n.s = z_n.environment_s(program_data_n.s);
                                    break;

                                case "_ESC":

                                    z_mt_n.program_n.sw_esc_b = z_n.equal_b(program_data_n.s, "1");
                                    opt1_n.s = program_data_n.s;
                                    break;

                                case "_FULL_SIZE":

                                    opt1_n.s = z_mt_n.program_n.full_size_s = z_n.full_size_s(program_data_n.s);
                                    break;

                                case "_RETURN_SQL":

                                    z_n.sw_return_sql = z_n.equal_b(program_data_n.s, "1") ? 1 : 0;
                                    opt1_n.s = program_data_n.s;
                                    break;

                                case "_SPACE":

                                    // _SPACE replaces every character below a space with a space;
                                    // "A", tab, "B" becomes "A B".
                                    opt1_n.s = "";
                                    for (x = 0; x < z_n.length(program_data_n.s); x++)
                                        opt1_n.s = opt1_n.s + (' ' > z_n.get_c(program_data_n.s, x) ? ' ' : z_n.get_c(program_data_n.s, x));
                                    z_mt_n.program_n.space_s = opt1_n.s;
                                    break;

                                case "_HAVING":

                                    // _HAVING trims the value and adds "HAVING " in front unless
                                    // the value is empty or already starts with it; " X>1 " gives
                                    // "HAVING X>1".
                                    program_data_n.s = z_n.trim_s(program_data_n.s);
                                    opt1_n.s = z_mt_n.program_n.having_s = ((z_n.equal_b(program_data_n.s, "") || z_n.starts_with_b(program_data_n.s, "HAVING ")) ? "" : "HAVING ") + program_data_n.s;
                                    break;

                                case "_JAN":

                                    opt1_n.s = z_mt_n.program_n.jan_s = z_n.jan_s(program_data_n.s);
                                    break;

                                case "_NEXT":

                                    opt1_n.s = z_mt_n.program_n.next_s = z_n.next_s(program_data_n.s);
                                    break;

                                case "_REAL_TEST":

                                    // _REAL_TEST "ALTER" swaps test_s between REAL and TEST, but
                                    // only for one job code. Other values are honoured only for
                                    // the listed job prefixes, setup mode or menu permission
                                    // "ZZZZ": "REAL" sets REAL only when test_s is already REAL,
                                    // and anything else sets TEST. real_test_s is reset from
                                    // test_s when this method returns.
                                    if (z_n.equal_b(program_data_n.s, "ALTER"))
                                    {
                                        if (z_n.equal_b(z_n.job_s, "ZZZZ010220"))
                                        {
                                            if (z_n.equal_b(z_n.test_s, "REAL"))
                                                opt1_n.s = z_n.real_test_s = z_n.test_s = "TEST";
                                            else
                                                opt1_n.s = z_n.real_test_s = z_n.test_s = "REAL";
                                            z_mt_n.init_fix_b();
                                        }
                                    }
                                    else if (z_n.starts_with_b(z_n.job_s, "ZZZZ01") || z_n.starts_with_b(z_n.job_s, "ZZZZ99") || 1 == z_n.sw_setup || z_n.equal_b(z_n.menu_permission_s, "ZZZZ"))
                                    {
                                        if (z_n.equal_b(program_data_n.s, "REAL"))
                                        {
                                            if (z_n.equal_b(z_n.test_s, "REAL"))
                                                opt1_n.s = z_n.real_test_s = "REAL";
                                        }
                                        else
                                            opt1_n.s = z_n.real_test_s = "TEST";
                                    }
                                    break;

                                case "_SQL_LIMIT":

                                    // _SQL_LIMIT stores a one-shot limit. The next SQL1, SQL2,
                                    // SQL_FILE or SQL_FILE2 copies it into sql_limit and resets it
                                    // to 0.
                                    z_mt_n.program_n.sql_limit_org = z_n.to_int(program_data_n.s, '+', 0, 0);
                                    opt1_n.s = program_data_n.s;
                                    break;

                                case "_TRACE":

                                    // _TRACE switches tracing only on a real change between "0"
                                    // and "1". A repeat or any other value leaves it as it is and
                                    // traces an empty value.
                                    if (z_n.equal_b(z_n.sw_trace_s, "0") && z_n.equal_b(program_data_n.s, "1"))
                                        opt1_n.s = z_n.sw_trace_s = "1";
                                    else if (z_n.equal_b(z_n.sw_trace_s, "1") && z_n.equal_b(program_data_n.s, "0"))
                                        opt1_n.s = z_n.sw_trace_s = "0";
                                    else
                                        opt1_n.s = "";
                                    break;

                                case "_TRIM":

                                    z_n.trim_trim_s = z_n.trim_s(program_data_n.s);
                                    break;

                                case "_JOB":

                                    // _JOB is allowed only when program_c is M or F, and it
                                    // refreshes the title bar; anywhere else it stops the script.
                                    // _HEAD and _TITLE below do nothing outside M and F.
                                    if (z_n.equal_b(z_mt_n.program_c, 'M', 'F'))
                                    {
                                        opt1_n.s = z_n.job_s = program_data_n.s;
                                        z_mt_n.title_bar_v();
                                    }
                                    else
                                    {
                                        z_n.err_s = "_JOB is not right(NOT Menu,File)";
                                        fail_b = true;
                                    }
                                    break;

                                case "_HEAD":

                                    if (z_n.equal_b(z_mt_n.program_c, 'M', 'F'))
                                    {
                                        opt1_n.s = z_n.job_name_s = program_data_n.s;
                                        z_mt_n.title_bar_v();
                                    }
                                    break;

                                case "_PAGE_SW":

                                    opt1_n.s = z_n.page_sw_s = program_data_n.s;
                                    break;

                                case "_TITLE":

                                    if (z_n.equal_b(z_mt_n.program_c, 'M', 'F'))
                                    {
                                        opt1_n.s = z_n.title_s = program_data_n.s;
                                        z_mt_n.title_bar_v();
                                        z_mt_n.program_n.display_v("[" + z_n.title_s + "]", 1, 28, 34, z_n.head_c);
                                    }
                                    break;

                                case "_ARG":

                                    z_mt_n.program_n.arg_s = opt1_n.s = z_n.arg_set_s(program_data_n.s);
                                    break;

                                case "_SETUP":

                                    if (1 == z_n.sw_setup)
                                        opt1_n.s = z_n.setup_s = program_data_n.s;
                                    break;

                                case "_DB_SOFT":

                                    opt1_n.s = program_data_n.s;
                                    z_mt_n.set_db_soft_v(opt1_n.s);
                                    break;

                                case "_INSTANCE":

                                    opt1_n.s = z_n.instance_s = program_data_n.s;
                                    // Setting the instance also calls sql_close_v with COMMIT,
                                    // ending the current SQL work.
                                    z_mt_n.sql_n.sql_close_v(z_n.COMMIT, 0);
                                    break;

                                case "_LOGIN_PASSWORD":

                                    opt1_n.s = z_mt_n.program_n.login_password_s = program_data_n.s;
                                    break;

                                case "_LOGIN_ID":

                                    opt1_n.s = z_mt_n.program_n.login_id_s = program_data_n.s;
                                    break;

                                case "_SERVER_NAME":

                                    // _SERVER_NAME and _SYSTEM both call set_db_v after storing
                                    // the new name.
                                    opt1_n.s = z_n.server_name_s = program_data_n.s;
                                    z_mt_n.set_db_v();
                                    break;

                                case "_SYSTEM":

                                    opt1_n.s = z_n.system_s = program_data_n.s;
                                    z_mt_n.set_db_v();
                                    if (z_n.equal_b(z_mt_n.program_c, 'M', 'F'))
                                        z_mt_n.title_bar_v();
                                    // exe_option_s is rebuilt from exe_param_s, the server and the
                                    // system. With server S1 and system AB it becomes exe_param_s
                                    // followed by " S1_AB.I".
                                    z_n.exe_option_s = z_n.exe_param_s + " " + z_n.server_name_s + "_" + z_n.system_s + ".I";
                                    break;

                                case "_SYSTEM_NAME":

                                    opt1_n.s = z_n.system_name_s = program_data_n.s;
                                    break;

                                case "_PASSWORD_LINK":

                                    // The three stored database passwords are set only in setup
                                    // mode, through pwddb_s with the item name and "IN". Outside
                                    // setup the traced value is empty.
                                    if (1 == z_n.sw_setup)
                                        opt1_n.s = z_n.password_link_s = ii_password_l.pwddb_s(program_data_n.s, result_data_n.s, z_n, "IN");
                                    else
                                        opt1_n.s = "";
                                    break;

                                case "_PASSWORD_REAL":

                                    if (1 == z_n.sw_setup)
                                        opt1_n.s = z_n.password_real_s = ii_password_l.pwddb_s(program_data_n.s, result_data_n.s, z_n, "IN");
                                    else
                                        opt1_n.s = "";
                                    break;

                                case "_PASSWORD_TEST":

                                    if (1 == z_n.sw_setup)
                                        opt1_n.s = z_n.password_test_s = ii_password_l.pwddb_s(program_data_n.s, result_data_n.s, z_n, "IN");
                                    else
                                        opt1_n.s = "";
                                    break;

                                case "_PASSWORD64_CHECK":

                                    // _PASSWORD64_CHECK pads the value to 64 characters and checks
                                    // it with pwd64_s. Only setup mode with a non-empty value can
                                    // produce "OK", which unlocks _PASSWORD for the rest of this
                                    // call.
                                    opt1_n.s = z_n.password64_check_s = (1 == z_n.sw_setup && !z_n.equal_b(program_data_n.s, "")) ? ii_password_l.pwd64_s(z_n.pad_end_s(program_data_n.s, 64), z_n) : "NG";
                                    if (z_n.equal_b(z_n.password64_check_s, "OK"))
                                        sw_pass_b = true;
                                    break;

                                case "_X":

                                    opt1_n.s = z_n.x_s = program_data_n.s;
                                    break;

                                case "_SET":

                                    opt1_n.s = z_n.set_s = program_data_n.s;
                                    break;

                                default:

                                    z_n.err_s = "PROGRAM MISS [" + z_n.to_upper_s(result_data_n.s) + "]";
                                    fail_b = true;
                                    break;
                                }
                                if (fail_b)
                                {
                                    step_i = ERR_STOP;
                                    break;
                                }
                            }
                        }
                        if (SET_TRACE >= set_phase_i)
                        {
                            // Traces the name, the attribute and the stored value. Any name
                            // containing PASSWORD is traced as ***** instead.
                            z_mt_n.trace_v(0, result_data_n.s + z_n.to_upper_s(attr_s) + "=\""
                                + (-1 != z_n.index(z_n.to_upper_s(result_data_n.s), "PASSWORD") ? "*****" : opt1_n.s) + "\"");
                        }
                        if (SET_NEXT >= set_phase_i)
                        {
                            // '}' ends the SET. Its result code is the first storage error, if
                            // there was one, and STEP_RESULT turns that into a skip or into
                            // failure handling.
                            if ('}' == edit_c)
                            {
                                rtn_i = set_sw_i;
                                z_n.err_s = set_message_s;
                                step_i = STEP_RESULT;
                                break;
                            }
                            // After ',' the next name is read. An empty name, as in ",+=x", skips
                            // name resolution, so w_data_n from the previous pair stays the
                            // target.
                            if (!edit_word_b(result_data_n, "+="))
                            {
                                step_i = ERR_STOP;
                                break;
                            }
                            set_phase_i = z_n.equal_b(result_data_n.s, "") ? SET_PLUS : SET_NAME;
                        }
                    }
                    // Every exit from the phase loop has already set step_i, so this goes back to
                    // the main loop.
                    continue;

                // IF{a=b,c<d,...} tests its conditions left to right as alternatives: the first
                // true one marks the next command to run, and if all are false that command is
                // skipped. The _NOT forms are inverted at STEP_IF_END.
                case "IF":

                case "IF_NOT":

                    z_mt_n.program_n.sw_text_b = false;
                    // In a skipped region the condition is not evaluated, but the command attached
                    // to it must still be skipped, so SKIP_IF is set.
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        if_skip_i = SKIP_IF;
                        step_i = STEP_NEXT;
                        continue;
                    }
                    not_b = false;
                    // A '!' before the left operand that is not part of "!=" is kept as a "!"
                    // prefix on the operand text given to set_data_b.
                    if (z_n.length(edit_s) > edit + 2 && '!' == z_n.get_c(edit_s, edit) && '=' != z_n.get_c(edit_s, edit + 1))
                    {
                        edit++;
                        not_b = true;
                    }
                    // The left operand ends at one of the operator characters = > < ! / %.
                    if (!edit_word_b(c1_n, "=><!/%"))
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                    if (not_b)
                        c1_n.s = "!" + c1_n.s;
                    if_phase_i = IF_LEFT;
                    for (; ; )
                    {
                        if (IF_LEFT >= if_phase_i)
                        {
                            if (!set_data_b(result_data_n, type_c_n, c1_n.s))
                            {
                                step_i = ERR_STOP;
                                break;
                            }
                            type_cx[0] = type_c_n.c;
                            type_side_i = 0;
                            // type_side_i picks which operand's type letter rules the comparison.
                            // It is the right one when the left text, after an optional '$',
                            // starts with '#', '!' or '@', and the left one otherwise. For "$#X",
                            // i1 is 1 and '#' selects the right side.
                            if (z_n.length(c1_n.s) > 1)
                            {
                                if ('$' == z_n.get_c(c1_n.s, 0))
                                    i1 = 1;
                                else
                                    i1 = 0;
                                if (z_n.equal_b(z_n.get_c(c1_n.s, i1), '#', '!', '@'))
                                    type_side_i = 1;
                            }
                        }
                        greater_i = 0;
                        equal_i = 0;
                        less_i = 0;
                        match_op_s = "";
                        // The flags say which outcomes count as true. "!<" means greater or equal,
                        // "!>" less or equal and "!=" greater or less. "<", "<>", "<=", ">", "><"
                        // and ">=" combine the flags in the same way, "/" is starts-with and "%"
                        // is ends-with, and '!' negates the last two.
                        if ('!' == edit_c)
                        {
                            if (edit_left_b("<"))
                                greater_i = equal_i = 1;
                            else if (edit_left_b(">"))
                                equal_i = less_i = 1;
                            else if (edit_left_b("="))
                                greater_i = less_i = 1;
                            else if (edit_left_b("/"))
                                match_op_s = "/";
                            else if (edit_left_b("%"))
                                match_op_s = "%";
                            else
                            {
                                step_i = ERR_STOP;
                                break;
                            }
                        }
                        else if ('=' == edit_c)
                            equal_i = 1;
                        else if ('/' == edit_c)
                        {
                            equal_i = 1;
                            match_op_s = "/";
                        }
                        else if ('%' == edit_c)
                        {
                            equal_i = 1;
                            match_op_s = "%";
                        }
                        else if ('<' == edit_c)
                        {
                            less_i = 1;
                            if (edit_left_b(">"))
                                greater_i = 1;
                            else if (edit_left_b("="))
                                equal_i = 1;
                        }
                        else
                        {
                            greater_i = 1;
                            if (edit_left_b("<"))
                                less_i = 1;
                            else if (edit_left_b("="))
                                equal_i = 1;
                        }
                        // The right operand ends at ',' when another alternative follows, or at
                        // '}' for the last one.
                        if (!edit_word_b(c1_n, ",}"))
                        {
                            step_i = ERR_STOP;
                            break;
                        }
                        if (!set_data_b(program_data_n, type_c_n, c1_n.s))
                        {
                            step_i = ERR_STOP;
                            break;
                        }
                        type_cx[1] = type_c_n.c;
                        // compare returns 0 for true, 9 for an error and any other value for
                        // false. op_n passes opt1_n in, and its text after the call is what the
                        // trace shows.
                        if (z_n.equal_b(match_op_s, ""))
                        {
                            op_n = new ii_zz_l();
                            op_n.s = opt1_n.s;
                            rtn_i = z_n.compare(op_n, result_data_n.s, type_cx[type_side_i], greater_i, equal_i, less_i, program_data_n.s);
                            opt1_n.s = op_n.s;
                        }
                        else
                        {
                            // Starts-with and ends-with give 0 when they hold. equal_i 0 marks the
                            // negated forms, which invert the result, so "ABC" !/ "AB" is false.
                            if (z_n.equal_b(match_op_s, "/"))
                                rtn_i = z_n.starts_with_b(result_data_n.s, program_data_n.s) ? 0 : 1;
                            else
                                rtn_i = z_n.ends_with_b(result_data_n.s, program_data_n.s) ? 0 : 1;
                            if (0 == equal_i)
                                rtn_i = 0 == rtn_i ? 1 : 0;
                            opt1_n.s = (0 == equal_i ? "!" : "") + match_op_s;
                        }
                        z_mt_n.trace_v
                        (
                          0, ""
                        + type_cx[type_side_i] + "\"" + z_n.replace_s(result_data_n.s, "\"", "\"\"") + "\""
                        + opt1_n.s
                        + (0 == rtn_i ? "(True)" : "(False)")
                        + "\"" + z_n.replace_s(program_data_n.s, "\"", "\"\"") + "\""
                        );
                        // The first true alternative decides the IF, and the later alternatives
                        // are not evaluated.
                        if (0 == rtn_i)
                        {
                            if_skip_i = NOT_SKIP_IF;
                            step_i = STEP_IF_END;
                            break;
                        }
                        // A comparison error (9) stops the script.
                        if (9 == rtn_i)
                        {
                            step_i = ERR_STOP;
                            break;
                        }
                        // A false condition followed by '}' means none matched, so the attached
                        // command will be skipped.
                        if ('}' == edit_c)
                        {
                            if_skip_i = SKIP_IF;
                            step_i = STEP_IF_END;
                            break;
                        }
                        not_b = false;
                        if (z_n.length(edit_s) > edit + 2 && '!' == z_n.get_c(edit_s, edit) && '=' != z_n.get_c(edit_s, edit + 1))
                        {
                            edit++;
                            not_b = true;
                        }
                        if (!edit_word_b(c1_n, "=><!/%"))
                        {
                            step_i = ERR_STOP;
                            break;
                        }
                        if (not_b)
                            c1_n.s = "!" + c1_n.s;
                        // An empty left side keeps the previous left value and type, so IF{A=1,=2}
                        // tests A against 1 and then against 2.
                        if_phase_i = z_n.equal_b(c1_n.s, "") ? IF_RIGHT : IF_LEFT;
                    }
                    continue;

                // JUMP{label} moves the reader to the first label of that name after the current
                // position; BACK below searches backward. Labels are compared in upper case.
                case "JUMP":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (z_n.equal_b(opt1_s, ""))
                    {
                        step_i = STEP_NULL1;
                        continue;
                    }
                    opt1_s = z_n.to_upper_s(opt1_s);
                    found_b = false;
                    // Only labels after the reader count. With labels L at positions 10 and 50 and
                    // the reader at 30, JUMP{L} goes to 50 and BACK{L} goes to 10.
                    for (i = 0; z_n.count(label_a) > i; i++)
                        if (z_n.equal_b(opt1_s, (string)z_n.get_n(label_a, i)) && (int)z_n.get_n(label_pos_a, i) > z_n.prog_n.i)
                        {
                            z_n.prog_n.i = (int)z_n.get_n(label_pos_a, i);
                            found_b = true;
                            break;
                        }
                    if (found_b)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    z_n.err_s = "TAG \"" + opt1_s + ":\" is not found";
                    step_i = ERR_STOP;
                    continue;

                // BACK takes the nearest matching label before the reader, searching the list from
                // the end; if no such label exists, the error names it.
                case "BACK":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (z_n.equal_b(opt1_s, ""))
                    {
                        step_i = STEP_NULL1;
                        continue;
                    }
                    opt1_s = z_n.to_upper_s(opt1_s);
                    found_b = false;
                    for (i = z_n.count(label_a) - 1; 0 <= i; i--)
                        if (z_n.equal_b(opt1_s, (string)z_n.get_n(label_a, i)) && (int)z_n.get_n(label_pos_a, i) < z_n.prog_n.i)
                        {
                            z_n.prog_n.i = (int)z_n.get_n(label_pos_a, i);
                            found_b = true;
                            break;
                        }
                    if (found_b)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    z_n.err_s = "TAG \"" + opt1_s + ":\" is not found";
                    step_i = ERR_STOP;
                    continue;

                // COMPUTE and COMPUTE_CUT call compute with mode 0 or 1, and its return value is
                // handled like any other command result.
                case "COMPUTE":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    rtn_i = compute(0);
                    step_i = STEP_RESULT;
                    continue;

                case "COMPUTE_CUT":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    rtn_i = compute(1);
                    step_i = STEP_RESULT;
                    continue;

                case "EXIT":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // EXIT with no operand ends this section normally.
                    if (z_n.equal_b(opt1_s, ""))
                    {
                        step_i = END_NORMAL;
                        continue;
                    }
                    opt1_s = z_n.to_upper_s(opt1_s);
                    // _END sets sw_program to the index of the last entry in the program list.
                    if (z_n.equal_b(opt1_s, "_END"))
                    {
                        z_n.sw_program = z_n.count(z_mt_n.program_list_n.a) - 1;
                        step_i = END_NORMAL;
                        continue;
                    }
                    // A leading sign is removed before conversion. The sign then selects the form:
                    // "+1", "-n" or a plain number n.
                    if (z_n.equal_b(z_n.get_c(opt1_s, 0), '-', '+'))
                        i = 1;
                    else
                        i = 0;
                    i = z_n.to_int(z_n.substring_s(opt1_s, i), '+', 0, 0);
                    if (z_n.return_b)
                    {
                        // EXIT{+1} is accepted only with exactly 1, only for kind "?", and not
                        // while the current kind is END or SQL. It sets sw_program to -2.
                        if ('+' == z_n.get_c(opt1_s, 0))
                        {
                            if (1 != i)
                            {
                                z_n.err_s = "EXIT NUMBER [" + i + "]";
                                step_i = ERR_STOP;
                                continue;
                            }
                            if (!z_n.equal_b(kind_si, "?"))
                            {
                                z_n.err_s = "EXIT{+1}; NG [" + kind_si + "]";
                                step_i = ERR_STOP;
                                continue;
                            }
                            if (z_n.equal_b(z_mt_n.program_n.now_kind_s, "END", "SQL"))
                            {
                                z_n.err_s = "EXIT{+1}; NG [" + z_mt_n.program_n.now_kind_s + "]";
                                step_i = ERR_STOP;
                                continue;
                            }
                            z_n.sw_program = -2;
                            step_i = END_NORMAL;
                            continue;
                        }
                        // EXIT{-n} counts back from the end of the program list and is clamped at
                        // 0: with 5 entries, -2 gives 3 and -9 gives 0. A plain n must not be
                        // greater than the list count.
                        if ('-' == z_n.get_c(opt1_s, 0))
                        {
                            z_n.sw_program = z_n.count(z_mt_n.program_list_n.a) - i;
                            if (0 > z_n.sw_program)
                                z_n.sw_program = 0;
                        }
                        else
                        {
                            if (i > z_n.count(z_mt_n.program_list_n.a))
                            {
                                z_n.err_s = "EXIT NUMBER [" + i + "]";
                                step_i = ERR_STOP;
                                continue;
                            }
                            z_n.sw_program = i;
                        }
                        step_i = END_NORMAL;
                        continue;
                    }
                    // A non-numeric operand goes to exit_b. EXIT, EXIT2 and EXIT3 differ in the
                    // value left in sw_exit: 1, 2 or 3.
                    if (!z_mt_n.program_n.exit_b(opt1_s, cmd2_s))
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                    z_mt_n.sw_exit = 1;
                    step_i = END_NORMAL;
                    continue;

                case "EXIT2":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    opt1_s = z_n.to_upper_s(opt1_s);
                    if (!z_mt_n.program_n.exit_b(opt1_s, cmd2_s))
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                    z_mt_n.sw_exit = 2;
                    step_i = END_NORMAL;
                    continue;

                case "EXIT3":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    opt1_s = z_n.to_upper_s(opt1_s);
                    if (!z_mt_n.program_n.exit_b(opt1_s, cmd2_s))
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                    z_mt_n.sw_exit = 3;
                    step_i = END_NORMAL;
                    continue;

                // SQL runs opt1_s in the selected user context and keeps the affected row count in
                // sql_count_123. Menu programs ('M') may not use it.
                case "SQL":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    rtn_i = z_mt_n.sql_n.sql_usr(opt1_s, usr_s);
                    z_n.sql_count_123 = z_n.db_affected_cnt;
                    step_i = STEP_DB_RESULT;
                    continue;

                // SQL1 and SQL2 read their query results into sql1_a or sql2_a through
                // STEP_SQL_OPEN. sql_i selects the slot in the per-cursor arrays.
                case "SQL1":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    sql_i = 1;
                    sql_a = z_mt_n.program_n.sql1_a;
                    step_i = STEP_SQL_OPEN;
                    continue;

                // SQL1_MENU builds the menu query for the current job code and runs it into cursor
                // 1. Unlike SQL1, it is also allowed in menu programs.
                case "SQL1_MENU":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // The level comes from job_s: "00" at characters 4-5 gives level 1, "00" at
                    // characters 6-7 gives level 2, and otherwise level 3. opt1_s is quoted and
                    // compared with <= on the column of that level.
                    if (z_n.equal_b(z_n.substring_s(z_n.job_s, 4, 2), "00"))
                    {
                        result_data_n.s = "1";
                        program_data_n.s = "<='" + sql_quote_s(opt1_s)
                        + "' AND ZZZZZZ_MENU2='00' AND ZZZZZZ_MENU3='00'";
                    }
                    else if (z_n.equal_b(z_n.substring_s(z_n.job_s, 6, 2), "00"))
                    {
                        result_data_n.s = "2";
                        program_data_n.s = "='" + z_n.substring_s(z_n.job_s, 4, 2) + "' "
                        + "AND ZZZZZZ_MENU2<='" + sql_quote_s(opt1_s) + "' AND ZZZZZZ_MENU3='00'";
                    }
                    else
                    {
                        result_data_n.s = "3";
                        program_data_n.s = "='" + z_n.substring_s(z_n.job_s, 4, 2) + "' "
                        + "AND ZZZZZZ_MENU2 in('00','" + z_n.substring_s(z_n.job_s, 6, 2) + "') "
                        + "AND ZZZZZZ_MENU3<='" + sql_quote_s(opt1_s) + "'";
                    }
                    // Values taken from the current person are quoted with sql_quote_s before
                    // being placed in the query text.
                    person_q_s = sql_quote_s(z_n.person_s);
                    security_q_s = sql_quote_s(z_n.person_security_s);
                    permission_q_s = sql_quote_s(z_n.person_permission_s);
                    // plus_s adds a '+' branch to the CASE only outside REAL mode and only when
                    // the person's security is not GUEST.
                    plus_s =
                        (!z_n.equal_b(z_n.test_s, "REAL") && !z_n.equal_b(z_n.person_security_s, "GUEST"))
                      ? "WHEN ('" + permission_q_s + "' IN ('ZZZZ',ZZZZZZ_PERMISSION) "
                      + "OR ZZZZZZ_PERMISSION IN('ZZZZ','" + permission_q_s + "')) "
                      + "AND ('A'<>ZZZZZZ_SECURITY OR 'ADMIN'='" + security_q_s + "') THEN '+' "
                      : "";
                    // For databases other than 'H' the access check uses EXISTS subqueries. For
                    // 'H' the same checks use LEFT OUTER JOINs on the security tables, where a
                    // match shows up as a non-null joined job. With no person security the flag
                    // column is the constant '='.
                    if ('H' != z_n.db_c)
                    {
                        if (z_n.equal_b(z_n.person_security_s, ""))
                            case_s = "'='";
                        else
                            case_s = "CASE WHEN ZZZZZZ_SECURITY IN('X',' ') "
                            + "OR ('" + security_q_s + "'='ADMIN' OR ZZZZZZ_SECURITY='P' AND '" + security_q_s + "'='PERSON') "
                            + "AND ZZZZZZ_PERMISSION IN('ZZZZ','" + permission_q_s + "') "
                            + "OR (EXISTS "
                             + "(SELECT 'A' FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_J_TABLE X2 "
                              + "WHERE " + z_mt_n.Db.cl_s + "ZZZZZZ_MENU0" + z_mt_n.Db.c_s
                              + "ZZZZZZ_MENU1" + z_mt_n.Db.c_s
                              + "ZZZZZZ_MENU2" + z_mt_n.Db.c_s
                              + "ZZZZZZ_MENU3" + z_mt_n.Db.cr_s
                              + "=ZZZZZZ_JOB AND ZZZZZZ_PERSON='" + person_q_s + "' "
                              + "AND X2.Z_CANCEL=' ' "
                               + "AND (ZZZZZZ_END_DATE=' ' OR ZZZZZZ_END_DATE>=" + z_mt_n.Db.now8_s + ") "
                               + "AND (ZZZZZZ_BEGIN_DATE=' ' OR ZZZZZZ_BEGIN_DATE<=" + z_mt_n.Db.now8_s + ")) "
                            + "OR EXISTS (SELECT 'A' FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_G_J_TABLE X2 "
                              + "WHERE " + z_mt_n.Db.cl_s + "ZZZZZZ_MENU0" + z_mt_n.Db.c_s
                              + "ZZZZZZ_MENU1" + z_mt_n.Db.c_s
                              + "ZZZZZZ_MENU2" + z_mt_n.Db.c_s
                              + "ZZZZZZ_MENU3" + z_mt_n.Db.cr_s + "=ZZZZZZ_JOB "
                              + " AND X2.Z_CANCEL=' ' AND EXISTS (SELECT 'A' FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_G_TABLE X3 "
                                 + "WHERE X3.ZZZZZZ_GROUP=X2.ZZZZZZ_GROUP AND X3.ZZZZZZ_PERSON='" + person_q_s + "' "
                                 + "AND X3.Z_CANCEL=' ' "
                                  + "AND (ZZZZZZ_END_DATE=' ' OR ZZZZZZ_END_DATE>=" + z_mt_n.Db.now8_s + ") "
                                  + "AND (ZZZZZZ_BEGIN_DATE=' ' OR ZZZZZZ_BEGIN_DATE<=" + z_mt_n.Db.now8_s + ")))) "
                            + "THEN '-' "
                            + plus_s
                            + "ELSE '*' END";
                        // Selects the level column, the three menu columns, ZZZZZZ_MENU, the
                        // security and the flag. Rows must match the language and the first four
                        // characters of job_s, entries 98 and 99 of the top level are included,
                        // cancelled rows are left out, TEST rows appear only outside REAL mode,
                        // and the result is ordered by the menu columns.
                        opt1_n.s = "SELECT ZZZZZZ_MENU" + result_data_n.s + ",ZZZZZZ_MENU1,ZZZZZZ_MENU2,ZZZZZZ_MENU3,ZZZZZZ_MENU"
                        + ",ZZZZZZ_SECURITY,"
                        + case_s
                        + " FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_MENU_TABLE X1 "
                        + "WHERE ZZZZZZ_LANG='" + z_n.lang_s + "' "
                        + "AND (ZZZZZZ_MENU0='" + z_n.substring_s(z_n.job_s, 0, 4) + "' "
                         + "AND (ZZZZZZ_MENU1" + program_data_n.s + " OR ZZZZZZ_MENU1='00' AND ZZZZZZ_MENU2='00') "
                        + "OR ZZZZZZ_MENU0='" + z_n.substring_s(z_n.job_s, 0, 4) + "' "
                         + "AND ZZZZZZ_MENU1='00' AND ZZZZZZ_MENU2='00' AND ZZZZZZ_MENU3 IN('98','99')) "
                        + "AND ZZZZZZ_TEST IN(' '" + (z_n.equal_b(z_n.test_s, "REAL") ? "" : ",'TEST'") + ") "
                        + "AND Z_CANCEL=' ' ORDER BY 2,3,4";
                    }
                    else
                    {
                        if (z_n.equal_b(z_n.person_security_s, ""))
                            case_s = "'='";
                        else
                            case_s = "CASE WHEN ZZZZZZ_SECURITY IN('X',' ') "
                            + "OR ('" + security_q_s + "'='ADMIN' OR ZZZZZZ_SECURITY='P' AND '" + security_q_s + "'='PERSON') "
                            + "AND ZZZZZZ_PERMISSION IN('ZZZZ','" + permission_q_s + "') "
                            + "OR X2.ZZZZZZ_JOB IS NOT NULL OR X3.ZZZZZZ_JOB IS NOT NULL THEN '-' "
                            + plus_s
                            + "ELSE '*' END";
                        opt1_n.s = "SELECT ZZZZZZ_MENU" + result_data_n.s + ",ZZZZZZ_MENU1,ZZZZZZ_MENU2,ZZZZZZ_MENU3,ZZZZZZ_MENU"
                        + ",ZZZZZZ_SECURITY,"
                        + case_s
                        + " FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_MENU_TABLE X1 "
                        + "LEFT OUTER JOIN " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_J_TABLE X2 ON "
                        + z_mt_n.Db.cl_s + "ZZZZZZ_MENU0" + z_mt_n.Db.c_s
                        + "ZZZZZZ_MENU1" + z_mt_n.Db.c_s
                        + "ZZZZZZ_MENU2" + z_mt_n.Db.c_s
                        + "ZZZZZZ_MENU3" + z_mt_n.Db.cr_s + "=X2.ZZZZZZ_JOB AND X2.ZZZZZZ_PERSON='" + person_q_s + "' "
                        + "AND X2.Z_CANCEL=' ' "
                         + "AND (X2.ZZZZZZ_END_DATE=' '   OR X2.ZZZZZZ_END_DATE  >=" + z_mt_n.Db.now8_s + ") "
                         + "AND (X2.ZZZZZZ_BEGIN_DATE=' ' OR X2.ZZZZZZ_BEGIN_DATE<=" + z_mt_n.Db.now8_s + ") "
                        + " LEFT OUTER JOIN " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_G_J_TABLE X3 ON "
                        + z_mt_n.Db.cl_s + "ZZZZZZ_MENU0" + z_mt_n.Db.c_s
                        + "ZZZZZZ_MENU1" + z_mt_n.Db.c_s
                        + "ZZZZZZ_MENU2" + z_mt_n.Db.c_s
                        + "ZZZZZZ_MENU3" + z_mt_n.Db.cr_s + "=X3.ZZZZZZ_JOB "
                        + " AND X3.Z_CANCEL=' ' AND EXISTS "
                         + "(SELECT 'A' FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_G_TABLE X4 "
                          + "WHERE X4.ZZZZZZ_GROUP=X3.ZZZZZZ_GROUP AND X4.ZZZZZZ_PERSON='" + person_q_s + "' "
                          + "AND X4.Z_CANCEL=' ' "
                           + "AND (X4.ZZZZZZ_END_DATE=' '   OR X4.ZZZZZZ_END_DATE>=" + z_mt_n.Db.now8_s + ") "
                           + "AND (X4.ZZZZZZ_BEGIN_DATE=' ' OR X4.ZZZZZZ_BEGIN_DATE<=" + z_mt_n.Db.now8_s + ")) "
                        + " WHERE ZZZZZZ_LANG='" + z_n.lang_s + "' "
                        + "AND (ZZZZZZ_MENU0='" + z_n.substring_s(z_n.job_s, 0, 4) + "' "
                         + "AND (ZZZZZZ_MENU1" + program_data_n.s + " OR ZZZZZZ_MENU1='00' AND ZZZZZZ_MENU2='00') "
                        + "OR ZZZZZZ_MENU0='" + z_n.substring_s(z_n.job_s, 0, 4) + "' "
                         + "AND ZZZZZZ_MENU1='00' AND ZZZZZZ_MENU2='00' AND ZZZZZZ_MENU3 IN('98','99')) "
                        + "AND ZZZZZZ_TEST IN(' '" + (z_n.equal_b(z_n.test_s, "REAL") ? "" : ",'TEST'") + ") "
                        + "AND X1.Z_CANCEL=' ' ORDER BY 2,3,4";
                    }
                    // The built query replaces opt1_s and runs into cursor 1, which is marked open
                    // so SQL1_FIRST and SQL1_NEXT can use it.
                    opt1_s = opt1_n.s;
                    sql_i = 1;
                    sql_a = z_mt_n.program_n.sql1_a;
                    z_mt_n.program_n.sw_sql_ix[sql_i] = 1;
                    z_mt_n.program_n.sql_cnt_ix[sql_i] = 0;
                    rtn_i = z_mt_n.sql_n.sql_dbo_zzzz(sql_a, opt1_s);
                    z_mt_n.program_n.sql_record_cnt_ix[sql_i] = z_n.db_record_cnt;
                    z_mt_n.program_n.sql_column_cnt_ix[sql_i] = z_n.db_column_cnt;
                    step_i = STEP_RESULT;
                    continue;

                case "SQL1_FIRST":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // SQL1_FIRST rewinds cursor 1 to its first value, and a cursor never opened
                    // gives ERR_BRACE. It continues with STEP_NEXT, so a chained command after it
                    // still runs.
                    if (1 != z_mt_n.program_n.sw_sql_ix[1])
                    {
                        step_i = ERR_BRACE;
                        continue;
                    }
                    sql_i = 1;
                    z_mt_n.program_n.sql_cnt_ix[sql_i] = 0;
                    step_i = STEP_NEXT;
                    continue;

                case "SQL1_NEXT":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // SQL1_NEXT needs an open cursor 1 and fetches its next row into the names in
                    // operand 1 through STEP_SQL_FETCH.
                    if (1 != z_mt_n.program_n.sw_sql_ix[1])
                    {
                        step_i = ERR_BRACE;
                        continue;
                    }
                    sql_i = 1;
                    sql_a = z_mt_n.program_n.sql1_a;
                    step_i = STEP_SQL_FETCH;
                    continue;

                case "SQL2":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    sql_i = 2;
                    sql_a = z_mt_n.program_n.sql2_a;
                    step_i = STEP_SQL_OPEN;
                    continue;

                case "SQL2_FIRST":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (1 != z_mt_n.program_n.sw_sql_ix[2])
                    {
                        step_i = ERR_BRACE;
                        continue;
                    }
                    sql_i = 2;
                    z_mt_n.program_n.sql_cnt_ix[sql_i] = 0;
                    step_i = STEP_NEXT;
                    continue;

                case "SQL2_NEXT":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (1 != z_mt_n.program_n.sw_sql_ix[2])
                    {
                        step_i = ERR_BRACE;
                        continue;
                    }
                    sql_i = 2;
                    sql_a = z_mt_n.program_n.sql2_a;
                    step_i = STEP_SQL_FETCH;
                    continue;

                case "DROP_TABLE":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // The table name must be non-empty and contain no space after trimming.
                    // CASCADE is added for databases P and F and WITH PROGRAM for H. A NOT_EXIST
                    // error counts as success.
                    opt1_s = z_n.trim_s(opt1_s);
                    if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                    {
                        step_i = ERR_TABLE_SPACE;
                        continue;
                    }
                    rtn_i = z_mt_n.sql_n.sql_usr("DROP TABLE " + opt1_s + (z_n.equal_b(z_n.db_c, 'P', 'F') ? " CASCADE" : "") + ('H' == z_n.db_c ? " WITH PROGRAM" : ""), usr_s);
                    if (z_n.equal_b(z_n.db_i_error_s, "NOT_EXIST"))
                    {
                        z_n.db_error_s = "";
                        rtn_i = 0;
                    }
                    step_i = STEP_DB_RESULT;
                    continue;

                case "SLEEP":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // The operand is in seconds, and a value that is not a number stops the
                    // script.
                    i1 = z_n.to_int(opt1_s, '+', 0, 0);
                    if (!z_n.return_b)
                    {
                        z_n.err_s = "[" + opt1_s + "] NOT NUMERIC";
                        step_i = ERR_STOP;
                        continue;
                    }
                    z_n.sleep_v(i1 * 1000);
                    step_i = STEP_NEXT;
                    continue;

                case "COMMAND":

                    // COMMAND is refused in time jobs ('T'). The text passes through
                    // set_password_v and line breaks become spaces before it runs. A nonzero
                    // result without a message gets a default message, and the MENU form is
                    // repainted afterwards.
                    if ('T' == z_mt_n.program_c)
                    {
                        step_i = ERR_JOB;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    command_n = new ii_zz_l();
                    command_n.s = opt1_s;
                    z_mt_n.set_password_v(command_n);
                    rtn_i = z_n.command(z_n.replace_s(z_n.replace_s(command_n.s, '\r', ' '), '\n', ' '));
                    if (rtn_i != 0 && "" == z_n.err_s)
                        z_n.err_s = "COMMAND{" + opt1_s + "}";
                    if (z_n.equal_b(z_n.main_program_s, "MENU"))
                        z_mt_n.form_n.repaint_v();
                    step_i = STEP_RESULT;
                    continue;

                case "DIR":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // DIR and DIR_DIR open a listing of files ('F') or of directories ('D') for
                    // the path from get_tmp_file_s. A failure gives result 5 and the usual failure
                    // handling.
                    if (z_mt_n.program_n.dir_n.open_b(z_mt_n.get_tmp_file_s(opt1_s), 'F'))
                        rtn_i = 0;
                    else
                        rtn_i = 5;
                    step_i = STEP_RESULT;
                    continue;

                case "DIR_DIR":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (z_mt_n.program_n.dir_dir_n.open_b(z_mt_n.get_tmp_file_s(opt1_s), 'D'))
                        rtn_i = 0;
                    else
                        rtn_i = 5;
                    step_i = STEP_RESULT;
                    continue;

                case "DIR_DIR_NEXT":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // When the listing is exhausted the command goes to STEP_NEXT instead of
                    // STEP_SKIP, so a chained command after it runs. Only one target name is
                    // allowed, and the entry is stored when a name is given.
                    if (!z_mt_n.program_n.dir_dir_n.next_b())
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (!edit_word_b(result_data_n, ",}"))
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                    if (',' == edit_c)
                    {
                        z_n.err_s = "\",\" is found";
                        step_i = ERR_STOP;
                        continue;
                    }
                    if (!z_n.equal_b(result_data_n.s, ""))
                    {
                        if (!w_set_name_b(result_data_n.s))
                        {
                            step_i = ERR_STOP;
                            continue;
                        }
                        w_data_set_i(z_mt_n.program_n.dir_dir_n.dir_file_s);
                    }
                    step_i = STEP_SKIP;
                    continue;

                // DIR_NEXT also accepts a second name, which receives the entry's last write time.
                case "DIR_NEXT":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (!z_mt_n.program_n.dir_n.next_b())
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (!edit_word_b(result_data_n, ",}"))
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                    if (!z_n.equal_b(result_data_n.s, ""))
                    {
                        if (!w_set_name_b(result_data_n.s))
                        {
                            step_i = ERR_STOP;
                            continue;
                        }
                        w_data_set_i(z_mt_n.program_n.dir_n.dir_file_s);
                    }
                    if ('}' == edit_c)
                    {
                        step_i = STEP_SKIP;
                        continue;
                    }
                    if (!edit_word_b(result_data_n, ",}"))
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                    if (',' == edit_c)
                    {
                        z_n.err_s = "\",\" is found";
                        step_i = ERR_STOP;
                        continue;
                    }
                    if (!z_n.equal_b(result_data_n.s, ""))
                    {
                        if (!w_set_name_b(result_data_n.s))
                        {
                            step_i = ERR_STOP;
                            continue;
                        }
                        w_data_set_i(z_mt_n.program_n.dir_n.last_write_time_s);
                    }
                    step_i = STEP_SKIP;
                    continue;

                case "ERASE_FILE":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // The file name is relative to the temporary path. A failed delete reports the
                    // full path.
                    if (!z_n.delete_file_b(z_n.get_tmp_path_s(z_n.dir_s) + opt1_s, cmd2_s + "{"))
                    {
                        z_n.err_s = "ERASE_FILE{" + z_n.get_tmp_path_s(z_n.dir_s) + opt1_s + "} is not right";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    step_i = STEP_SKIP;
                    continue;

                // ERROR rolls back the open SQL work and keeps opt1_s, or the current err_s when
                // opt1_s is empty, as the message. It returns 1 through ERR_RETURN, which bypasses
                // the item and text details added by ERR_NAME.
                case "ERROR":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    err_text_s = !z_n.equal_b(opt1_s, "") ? opt1_s : z_n.err_s;
                    z_mt_n.sql_n.sql_close_v(z_n.ROLLBACK, 1);
                    z_n.err_s = err_text_s;
                    z_mt_n.sw_err = z_n.SW_ERROR;
                    step_i = ERR_RETURN;
                    continue;

                case "IF_FILE":

                case "IF_FILE_NOT":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        if_skip_i = SKIP_IF;
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // IF_FILE tests whether the file opens with mode "/" and closes it again
                    // either way. IF_FILE_NOT is inverted at STEP_IF_END.
                    if (read_n.open_b(z_mt_n.get_tmp_file_s(opt1_s), "/"))
                    {
                        read_n.close_v();
                        if_skip_i = NOT_SKIP_IF;
                    }
                    else
                    {
                        read_n.close_v();
                        if_skip_i = SKIP_IF;
                    }
                    step_i = STEP_IF_END;
                    continue;

                case "IF_NAME":

                case "IF_NAME_NOT":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        if_skip_i = SKIP_IF;
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // IF_NAME is true when set_data_b with flag 1 accepts operand 1.
                    if (z_mt_n.program_n.set_data_b(result_data_n, type_c_n, opt1_s, 1))
                    {
                        type_cx[0] = type_c_n.c;
                        if_skip_i = NOT_SKIP_IF;
                    }
                    else
                        if_skip_i = SKIP_IF;
                    step_i = STEP_IF_END;
                    continue;

                case "IF_TABLE":

                case "IF_TABLE_NOT":

                    z_mt_n.program_n.sw_text_b = false;
                    // The table name is checked before the skip test, so a malformed name stops
                    // the script even in a skipped branch. get_table returns 0 when the table is
                    // found, 1 when it is missing and anything else for an error; when found, its
                    // table list is cleared and table_found_v records the name.
                    opt1_s = z_n.trim_s(opt1_s);
                    if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                    {
                        step_i = ERR_TABLE_SPACE;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        if_skip_i = SKIP_IF;
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (0 == (rtn_i = z_mt_n.sql_n.get_table(opt1_s, 0, usr_s)))
                    {
                        z_n.clear_v(z_mt_n.sql_n.table_a);
                        table_found_v(opt1_s);
                        if_skip_i = NOT_SKIP_IF;
                    }
                    else if (1 == rtn_i)
                        if_skip_i = SKIP_IF;
                    else
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                    step_i = STEP_IF_END;
                    continue;

                case "MAKE_DIR":

                    // MAKE_DIR is allowed only in file jobs ('F').
                    if ('F' != z_mt_n.program_c)
                    {
                        step_i = ERR_JOB;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (!z_n.make_directory_b(opt1_s, cmd2_s + "{"))
                    {
                        step_i = STEP_FAIL;
                        continue;
                    }
                    step_i = STEP_SKIP;
                    continue;

                case "MESSAGE":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // Shows opt1_s, or err_s when it is empty, with line breaks turned into
                    // spaces. Only the MENU program displays it, and the command continues with
                    // STEP_NEXT.
                    if (z_n.equal_b(z_n.main_program_s, "MENU"))
                        z_mt_n.program_n.display_msg_v(z_n.equal_b(opt1_s, "") ? z_n.err_s : z_n.replace_s(z_n.replace_s(opt1_s, '\r', ' '), '\n', ' '));
                    step_i = STEP_NEXT;
                    continue;

                // NOP does nothing, even in a skipped region, and continues with STEP_NEXT without
                // changing the skip state.
                case "NOP":

                    z_mt_n.program_n.sw_text_b = false;
                    step_i = STEP_NEXT;
                    continue;

                case "OUTPUT_CLEAR":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    output_clear_i();
                    step_i = STEP_NEXT;
                    continue;

                case "OUTPUT":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // output() returns the result code, and STEP_DB_RESULT traces the database
                    // error when it is nonzero.
                    rtn_i = output();
                    step_i = STEP_DB_RESULT;
                    continue;

                case "READ1_CLOSE":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    z_mt_n.program_n.read1_n.close_v();
                    step_i = STEP_NEXT;
                    continue;

                case "READ1_NEXT":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // read returns 0 for a record, which ends the statement. It returns 1 at end
                    // of file (STEP_NEXT, so a chained command runs) and 5 for an error routed to
                    // ERR_ERROR; any other value stops the script.
                    if (0 == (rtn_i = read(z_mt_n.program_n.read1_n)))
                        step_i = STEP_SKIP;
                    else if (1 == rtn_i)
                        step_i = STEP_NEXT;
                    else if (5 == rtn_i)
                        step_i = ERR_ERROR;
                    else
                        step_i = ERR_STOP;
                    continue;

                case "READ2_CLOSE":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    z_mt_n.program_n.read2_n.close_v();
                    step_i = STEP_NEXT;
                    continue;

                case "READ2_NEXT":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (0 == (rtn_i = read(z_mt_n.program_n.read2_n)))
                        step_i = STEP_SKIP;
                    else if (1 == rtn_i)
                        step_i = STEP_NEXT;
                    else if (5 == rtn_i)
                        step_i = ERR_ERROR;
                    else
                        step_i = ERR_STOP;
                    continue;

                case "SET_DICTIONARY":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // Fills the program table list through set_dictionary using operand 1.
                    rtn_i = z_mt_n.sql_n.set_dictionary(z_mt_n.program_n.table_a, opt1_s, usr_s);
                    step_i = STEP_RESULT;
                    continue;

                case "SQL_REAL_TEST":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // SQL_REAL_TEST runs opt1_s. When both test_s and real_test_s are REAL, it
                    // re-expands the raw text in text_sx[1] with real_test_s set to TEST, runs it
                    // a second time and then restores REAL. The second statement's result becomes
                    // the command result.
                    if (0 != (rtn_i = z_mt_n.sql_n.sql_usr(opt1_s, usr_s)))
                    {
                        step_i = STEP_DB_RESULT;
                        continue;
                    }
                    z_n.sql_count_123 = z_n.db_affected_cnt;
                    if (z_n.equal_b(z_n.test_s, "REAL") && z_n.equal_b(z_n.real_test_s, "REAL"))
                    {
                        z_n.real_test_s = "TEST";
                        edit_n = new ii_zz_l();
                        if (!z_mt_n.edit_b(edit_n, z_mt_n.program_n.text_sx[1]))
                        {
                            step_i = ERR_STOP;
                            continue;
                        }
                        opt1_s = edit_n.s;
                        rtn_i = z_mt_n.sql_n.sql_usr(opt1_s, usr_s);
                        z_n.real_test_s = "REAL";
                    }
                    step_i = STEP_DB_RESULT;
                    continue;

                case "TIMER_BEEP":

                    if ('T' == z_mt_n.program_c)
                    {
                        step_i = ERR_JOB;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // TIMER_BEEP sets sw_beep to 1 and continues in the TIMER case, which repeats
                    // the checks.
                    z_n.sw_beep = 1;
                    goto case "TIMER";

                case "TIMER":

                    if ('T' == z_mt_n.program_c)
                    {
                        step_i = ERR_JOB;
                        continue;
                    }
                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // The operand is in seconds and is passed to timer_v in milliseconds.
                    i = z_n.to_int(opt1_s, '-', 0, 0);
                    if (!z_n.return_b)
                    {
                        z_n.err_s = cmd_s_n.s + "{" + opt1_s + "} is not numeric";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    z_mt_n.Screen.timer_v(i * 1000);
                    step_i = STEP_NEXT;
                    continue;

                case "WRITE_SYSTEM":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // WRITE_SYSTEM works only in setup mode and only when the server's .CFG file
                    // under BIN exists, which is tested by opening and closing it. With an operand
                    // that pwd64_s accepts after padding to 64, it writes one tab-separated line
                    // of the current language, server, system, db_soft_s, setup, instance, system
                    // name, the three stored passwords and a pwd32set_s value to the .I file.
                    // Every refusal ends with STEP_SKIP instead of an error.
                    if (1 != z_n.sw_setup)
                    {
                        step_i = STEP_SKIP;
                        continue;
                    }
                    if
                    (
                        !z_mt_n.program_n.read1_n.open_b(
                      z_n.server_file_path_s()
                    + z_n.dir_s + "BIN" + z_n.dir_s + z_n.server_name_s + "_" + z_n.system_s + ".CFG", "/"))
                    {
                        step_i = STEP_SKIP;
                        continue;
                    }
                    z_mt_n.program_n.read1_n.close_v();
                    opt1_s = z_n.pad_end_s(opt1_s, 64);
                    if (z_n.equal_b(ii_password_l.pwd64_s(opt1_s, z_n), "OK"))
                    {
                        if
                        (
                            !z_mt_n.program_n.write1_n.open_b(
                          z_n.server_file_path_s()
                        + z_n.dir_s + "BIN" + z_n.dir_s + z_n.server_name_s + "_" + z_n.system_s + ".I", "", "UTF-8,W"))
                        {
                            step_i = STEP_SKIP;
                            continue;
                        }
                        z_mt_n.program_n.write1_n.write_b(
                      z_n.lang_s + "\t" + z_n.server_name_s + "\t" + z_n.system_s + "\t" + z_n.db_soft_s + "\t"
                    + z_n.setup_s + "\t"
                    + z_n.instance_s + "\t"
                    + z_n.system_name_s + "\t"
                    + z_n.password_real_s + "\t"
                    + z_n.password_test_s + "\t"
                    + z_n.password_link_s + "\t"
                    + ii_password_l.pwd32set_s(opt1_s, z_n)
                        );
                        z_mt_n.program_n.write1_n.close_v();
                    }
                    step_i = STEP_SKIP;
                    continue;

                case "WRITE1":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // write_i returns 0 on success and 5 for a failure handled like a command
                    // failure; any other value stops the script.
                    if (0 == (rtn_i = write_i(z_mt_n.program_n.write1_n)))
                        step_i = STEP_SKIP;
                    else if (5 == rtn_i)
                        step_i = STEP_FAIL;
                    else
                        step_i = ERR_STOP;
                    continue;

                case "WRITE1_CLOSE":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    z_mt_n.program_n.write1_n.close_v();
                    // close_v reports through return_b, and a failed close is a command failure.
                    step_i = z_n.return_b ? STEP_NEXT : STEP_FAIL;
                    continue;

                case "WRITE2":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (0 == (rtn_i = write_i(z_mt_n.program_n.write2_n)))
                        step_i = STEP_SKIP;
                    else if (5 == rtn_i)
                        step_i = STEP_FAIL;
                    else
                        step_i = ERR_STOP;
                    continue;

                case "WRITE2_CLOSE":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    z_mt_n.program_n.write2_n.close_v();
                    step_i = z_n.return_b ? STEP_NEXT : STEP_FAIL;
                    continue;

                case "SERIALPORT1_CLOSE":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // Closes and drops the port object so SERIALPORT1_OPEN can create a new one.
                    // Closing a port that was never opened does nothing.
                    if (null != z_mt_n.program_n.serialport1_n)
                    {
                        z_mt_n.program_n.serialport1_n.close_v();
                        z_mt_n.program_n.serialport1_n = null;
                    }
                    step_i = STEP_NEXT;
                    continue;

                case "SERIALPORT1_WRITE":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (!set_data_b(result_data_n, type_c_n, opt1_s))
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                    type_cx[0] = type_c_n.c;
                    // The operand is resolved with set_data_b, and its value is written to the
                    // port.
                    z_mt_n.program_n.serialport1_n.write_b(result_data_n.s);
                    step_i = STEP_NEXT;
                    continue;

                case "SERIALPORT2_CLOSE":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (null != z_mt_n.program_n.serialport2_n)
                    {
                        z_mt_n.program_n.serialport2_n.close_v();
                        z_mt_n.program_n.serialport2_n = null;
                    }
                    step_i = STEP_NEXT;
                    continue;

                case "SERIALPORT2_WRITE":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (!set_data_b(result_data_n, type_c_n, opt1_s))
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                    type_cx[0] = type_c_n.c;
                    z_mt_n.program_n.serialport2_n.write_b(result_data_n.s);
                    step_i = STEP_NEXT;
                    continue;

                case "SERVER_PUT":

                    // SERVER_PUT sends the file named in opt1_s with an empty directory, which
                    // STEP_SERVER replaces with TMP. Time and menu jobs may not use it.
                    if ('T' == z_mt_n.program_c)
                    {
                        step_i = ERR_JOB;
                        continue;
                    }
                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    server_dir_s = "";
                    server_file_s = opt1_s;
                    step_i = STEP_SERVER;
                    continue;

                case "RECEIVE_BEEP":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    z_n.sw_beep = 2;
                    goto case "RECEIVE";

                case "RECEIVE":

                    if ('T' == z_mt_n.program_c)
                    {
                        step_i = ERR_JOB;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // Outside the MENU program RECEIVE does nothing and succeeds. In MENU it
                    // cancels a pending receive and then receives on the number in opt1_s, which
                    // must be 1 to 99 and is passed through to_string_s(i, 2).
                    if (z_n.equal_b(z_n.main_program_s, "MENU"))
                    {
                        z_mt_n.socket_n.receive_cancel();
                        i = z_n.to_int(opt1_s, '-', 0, 0);
                        if (!z_n.return_b)
                        {
                            z_n.err_s = cmd_s_n.s + "{" + opt1_s + "} is not numrric ";
                            step_i = STEP_FAIL;
                            continue;
                        }
                        if (1 > i || 99 < i)
                        {
                            z_n.err_s = cmd_s_n.s + "{" + opt1_s + "} Number";
                            step_i = STEP_FAIL;
                            continue;
                        }
                        if (0 != z_mt_n.socket_n.receive(z_n.to_string_s(i, 2), z_n, z_mt_n))
                        {
                            step_i = STEP_FAIL;
                            continue;
                        }
                    }
                    step_i = STEP_SKIP;
                    continue;

                // BEEP sounds and continues with STEP_NEXT, so a chained command still runs.
                case "BEEP":

                    z_mt_n.program_n.sw_text_b = false;
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    z_n.beep_v();
                    step_i = STEP_NEXT;
                    continue;

                // Names not matched here leave the switch and read a second operand.
                default:

                    break;
                }

                // Reads the next operand. As with the first one, a parse error matters only when
                // the command would run.
                if (!prog_edit2_b())
                {
                    if (NOT_SKIP_NORMAL == if_skip_i)
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                }
                opt2_s = prog_edit_s_n.s;
                z_mt_n.program_n.opt_org_sx[2] = prog_edit_org_s_n.s;

                switch (cmd2_s)
                {

                // SQL_SET and SQL_REPEAT run the query in operand 2 into sql3_a and fetch into the
                // names listed in operand 1. SQL_SET fetches one row. SQL_REPEAT fetches every row
                // and adds the row number to each name, so {A,B} over two rows fills A1, B1, A2
                // and B2.
                case "SQL_REPEAT":

                case "SQL_SET":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    rtn_i = z_mt_n.sql_n.sql_usr(z_mt_n.program_n.sql3_a, opt2_s, usr_s);
                    // A failed query goes to result handling when there is no database error text,
                    // and always for SQL_REPEAT. SQL_SET with an error message stops the script.
                    if (0 != rtn_i)
                    {
                        if (z_n.equal_b(z_n.db_error_s, "") || z_n.equal_b(cmd2_s, "SQL_REPEAT"))
                            step_i = STEP_DB_RESULT;
                        else
                            step_i = ERR_STOP;
                        continue;
                    }
                    sql_a = z_mt_n.program_n.sql3_a;
                    sql_i = 4;
                    if (z_n.equal_b(cmd2_s, "SQL_REPEAT"))
                        sql_i = 5;
                    z_mt_n.program_n.sql_record_cnt_ix[sql_i] = z_n.db_record_cnt;
                    z_mt_n.program_n.sql_column_cnt_ix[sql_i] = z_n.db_column_cnt;
                    z_mt_n.program_n.sql_cnt_ix[sql_i] = 0;
                    // The operand reader is pointed back at the start of operand 1, so
                    // STEP_SQL_FETCH reads the target names from it. Slot 4 holds the counts for
                    // SQL_SET and slot 5 those for SQL_REPEAT.
                    edit_s = opt1_s;
                    edit = 0;
                    repeat_i = 1;
                    step_i = STEP_SQL_FETCH;
                    continue;

                case "BAT_SERVER":

                    // BAT_SERVER is only for time jobs ('T'). It runs a file from the server's BAT
                    // directory named by opt1_s, followed by bat_param_s and opt2_s, with line
                    // breaks turned into spaces.
                    if ('T' != z_mt_n.program_c)
                    {
                        step_i = ERR_JOB;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    rtn_i = z_n.command(z_n.server_file_path_s()
                            + z_n.dir_s + "BAT" + z_n.dir_s
                            + z_n.replace_s(z_n.replace_s(opt1_s, '\r', ' '), '\n', ' ')
                            + z_mt_n.bat_param_s() + z_n.replace_s(z_n.replace_s(opt2_s, '\r', ' '), '\n', ' '));
                    step_i = STEP_RESULT;
                    continue;

                case "COPY_FILE":

                    if ('T' == z_mt_n.program_c)
                    {
                        step_i = ERR_JOB;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // copy_file_b receives operand 2 first and operand 1 second. A failure is a
                    // command failure, and success skips the rest of the statement.
                    if (!z_n.copy_file_b(opt2_s, opt1_s, cmd2_s + "{"))
                    {
                        step_i = STEP_FAIL;
                        continue;
                    }
                    step_i = STEP_SKIP;
                    continue;

                case "DROP_OBJECT":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    opt1_s = z_n.trim_s(opt1_s);
                    if (z_n.equal_b(opt1_s, ""))
                    {
                        step_i = STEP_NULL1;
                        continue;
                    }
                    // The object name may contain spaces only inside parentheses, so "F(A B)"
                    // passes but "F A" does not; i1 marks being inside. The type must be one of
                    // the listed kinds, and a missing object counts as success.
                    found_b = false;
                    for (i = 0, i1 = 0; i < z_n.length(opt1_s); i++)
                    {
                        if (0 == i1 && ' ' == z_n.get_c(opt1_s, i))
                            found_b = true;
                        else if ('(' == z_n.get_c(opt1_s, i))
                            i1 = 1;
                        else if (')' == z_n.get_c(opt1_s, i))
                            i1 = 0;
                    }
                    if (found_b)
                    {
                        step_i = ERR_OBJECT_SPACE;
                        continue;
                    }
                    if (!z_n.equal_b(opt2_s, "VIEW", "FUNCTION", "PROCEDURE", "TRIGGER", "FUNC", "PROC", "TRIG"))
                    {
                        z_n.err_s = "OBJECT [" + opt2_s + "]";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    rtn_i = z_mt_n.sql_n.drop_object(opt1_s, opt2_s, usr_s);
                    if (z_n.equal_b(z_n.db_i_error_s, "NOT_EXIST"))
                        rtn_i = 0;
                    step_i = STEP_DB_RESULT;
                    continue;

                case "DROP_INDEX":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    opt1_s = z_n.trim_s(opt1_s);
                    if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                    {
                        step_i = ERR_TABLE_SPACE;
                        continue;
                    }
                    // With no operand 2, drop_index is called without a number and a missing index
                    // is ignored. Otherwise operand 2 must be a number no greater than 9, and this
                    // form keeps any error it gets.
                    if (z_n.equal_b(opt2_s, ""))
                    {
                        rtn_i = z_mt_n.sql_n.drop_index(opt1_s, 1, usr_s);
                        if (z_n.equal_b(z_n.db_i_error_s, "NOT_EXIST"))
                            rtn_i = 0;
                        step_i = STEP_DB_RESULT;
                        continue;
                    }
                    i = z_n.to_int(opt2_s, '+', 0, 1);
                    if (!z_n.return_b)
                    {
                        step_i = STEP_FAIL;
                        continue;
                    }
                    if (9 < i)
                    {
                        z_n.err_s = "INDEX [" + opt2_s + "]";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    rtn_i = z_mt_n.sql_n.drop_index(opt1_s, i, 1, usr_s);
                    step_i = STEP_DB_RESULT;
                    continue;

                case "EXE":

                    if ('T' == z_mt_n.program_c)
                    {
                        step_i = ERR_JOB;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // EXE and EXE_WAIT differ only in the last flag passed to process. EXE_I
                    // passes test_s to process_i. All three are refused in time jobs.
                    rtn_i = z_n.process(opt1_s, opt2_s, false);
                    step_i = STEP_RESULT;
                    continue;

                case "EXE_I":

                    if ('T' == z_mt_n.program_c)
                    {
                        step_i = ERR_JOB;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    rtn_i = z_mt_n.process_i(opt1_s, opt2_s, z_n.test_s);
                    step_i = STEP_RESULT;
                    continue;

                case "EXE_WAIT":

                    if ('T' == z_mt_n.program_c)
                    {
                        step_i = ERR_JOB;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    rtn_i = z_n.process(opt1_s, opt2_s, true);
                    step_i = STEP_RESULT;
                    continue;

                case "INSERT":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // INSERT needs a table name without spaces; insert builds the statement from
                    // operand 2.
                    opt1_s = z_n.trim_s(opt1_s);
                    if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                    {
                        step_i = ERR_TABLE_SPACE;
                        continue;
                    }
                    rtn_i = insert(opt1_s, opt2_s);
                    step_i = STEP_DB_RESULT;
                    continue;

                case "READ1_OPEN":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // Operand 2 is passed to open_b as the open mode. A failure gives result 5.
                    if (z_mt_n.program_n.read1_n.open_b(z_mt_n.get_tmp_file_s(opt1_s), opt2_s))
                        rtn_i = 0;
                    else
                        rtn_i = 5;
                    step_i = STEP_RESULT;
                    continue;

                case "READ2_OPEN":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (z_mt_n.program_n.read2_n.open_b(z_mt_n.get_tmp_file_s(opt1_s), opt2_s))
                        rtn_i = 0;
                    else
                        rtn_i = 5;
                    step_i = STEP_RESULT;
                    continue;

                case "SERIALPORT1_OPEN":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // Only one port object is allowed per slot, and an existing one gives
                    // "SERIALPORT1_OPEN USE". The new object is kept even when opening fails, so
                    // SERIALPORT1_CLOSE has to run before a retry.
                    if (null != z_mt_n.program_n.serialport1_n)
                    {
                        z_n.err_s = "SERIALPORT1_OPEN USE";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    z_mt_n.program_n.serialport1_n = new ii_serialport_l(z_n);
                    if (z_mt_n.program_n.serialport1_n.open_b(opt1_s, opt2_s))
                        rtn_i = 0;
                    else
                        rtn_i = 5;
                    step_i = STEP_RESULT;
                    continue;

                case "SERIALPORT1_READ":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // Resolves the target name first, then reads the count from operand 2,
                    // receives and stores the data. A failure at any step is a command failure.
                    if (!w_set_name_b(opt1_s))
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                    i = z_n.to_int(opt2_s, '0', 0, 1);
                    if (!z_n.return_b)
                    {
                        step_i = STEP_FAIL;
                        continue;
                    }
                    if (0 != z_mt_n.program_n.serialport1_n.read(i))
                    {
                        step_i = STEP_FAIL;
                        continue;
                    }
                    if (0 != w_data_set_i(z_mt_n.program_n.serialport1_n.data_s))
                    {
                        step_i = STEP_FAIL;
                        continue;
                    }
                    step_i = STEP_NEXT;
                    continue;

                case "SERIALPORT2_OPEN":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (null != z_mt_n.program_n.serialport2_n)
                    {
                        z_n.err_s = "SERIALPORT2_OPEN USE";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    z_mt_n.program_n.serialport2_n = new ii_serialport_l(z_n);
                    if (z_mt_n.program_n.serialport2_n.open_b(opt1_s, opt2_s))
                        rtn_i = 0;
                    else
                        rtn_i = 5;
                    step_i = STEP_RESULT;
                    continue;

                case "SERIALPORT2_READ":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (!w_set_name_b(opt1_s))
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                    i = z_n.to_int(opt2_s, '0', 0, 1);
                    if (!z_n.return_b)
                    {
                        step_i = STEP_FAIL;
                        continue;
                    }
                    if (0 != z_mt_n.program_n.serialport2_n.read(i))
                    {
                        step_i = STEP_FAIL;
                        continue;
                    }
                    if (0 != w_data_set_i(z_mt_n.program_n.serialport2_n.data_s))
                    {
                        step_i = STEP_FAIL;
                        continue;
                    }
                    step_i = STEP_NEXT;
                    continue;

                // SERVER_BAT and SERVER_GET are refused for menu and file jobs. They hand a
                // directory and a file to STEP_SERVER; for SERVER_BAT the file part has its line
                // breaks turned into spaces.
                case "SERVER_BAT":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if ('F' == z_mt_n.program_c)
                    {
                        step_i = ERR_JOB;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    server_dir_s = opt1_s;
                    server_file_s = z_n.replace_s(z_n.replace_s(opt2_s, '\r', ' '), '\n', ' ');
                    step_i = STEP_SERVER;
                    continue;

                case "SERVER_GET":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if ('F' == z_mt_n.program_c)
                    {
                        step_i = ERR_JOB;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    server_dir_s = opt1_s;
                    server_file_s = opt2_s;
                    step_i = STEP_SERVER;
                    continue;

                case "SET_TABLE":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // The table name goes through alias_s and is passed with a leading '&', and
                    // operand 2 is expanded with edit_b first.
                    opt1_s = z_mt_n.alias_s(z_n.trim_s(opt1_s));
                    table_n = new ii_zz_l();
                    z_mt_n.edit_b(table_n, opt2_s);
                    opt2_s = table_n.s;
                    rtn_i = z_mt_n.sql_n.set_table(z_mt_n.program_n.table_a, "&" + opt1_s, opt2_s, usr_s);
                    step_i = STEP_RESULT;
                    continue;

                default:

                    break;
                }

                // Reads the third operand, with the same rule for skipped commands.
                if (!prog_edit2_b())
                {
                    if (NOT_SKIP_NORMAL == if_skip_i)
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                }
                opt3_s = prog_edit_s_n.s;
                z_mt_n.program_n.opt_org_sx[3] = prog_edit_org_s_n.s;
                switch (cmd2_s)
                {

                // CREATE_TABLE and CREATE_TABLE2 pass both names and cmd2_s to create_table, which
                // tells the two forms apart.
                case "CREATE_TABLE2":

                case "CREATE_TABLE":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    opt1_s = z_n.trim_s(opt1_s);
                    if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                    {
                        step_i = ERR_TABLE_SPACE;
                        continue;
                    }
                    rtn_i = z_mt_n.sql_n.create_table(opt1_s, opt2_s, opt3_s, "", usr_s, cmd2_s);
                    step_i = STEP_DB_RESULT;
                    continue;

                // COPY_TABLE loads the definition of the table in operand 2 and creates the table
                // in operand 1 from it. Unless operand 3 is NOT, it copies the rows with an INSERT
                // INTO ... SELECT * FROM built by link_set_s, passing "" for a blank operand 3 and
                // "I" with the text otherwise.
                case "COPY_TABLE":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    opt1_s = z_n.trim_s(opt1_s);
                    if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                    {
                        step_i = ERR_TABLE_SPACE;
                        continue;
                    }
                    if (0 != (rtn_i = z_mt_n.sql_n.get_table(opt2_s, 1, usr_s)))
                    {
                        step_i = STEP_DB_RESULT;
                        continue;
                    }
                    if (0 != (rtn_i = z_mt_n.sql_n.create_table(opt1_s, "", usr_s)))
                    {
                        step_i = STEP_DB_RESULT;
                        continue;
                    }
                    if (!z_n.equal_b(opt3_s, "NOT"))
                        rtn_i = z_mt_n.sql_n.sql_usr("INSERT INTO " + opt1_s + " " + z_mt_n.sql_n.link_set_s
                        ("SELECT * FROM",
                          opt2_s, z_n.equal_b(opt3_s, "", " ") ? "" : "I", opt3_s), usr_s);
                    step_i = STEP_DB_RESULT;
                    continue;

                case "GRANT":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // Operand 3 must be PUBLIC, empty or LINK. define_table_b runs before
                    // grant_all.
                    if (!z_n.equal_b(opt3_s, "PUBLIC", "", "LINK"))
                    {
                        z_n.err_s = "GRANT{}{}{" + opt3_s + "}";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    opt1_s = z_n.trim_s(opt1_s);
                    if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                    {
                        step_i = ERR_TABLE_SPACE;
                        continue;
                    }
                    z_mt_n.sql_n.define_table_b(opt1_s, usr_s);
                    rtn_i = z_mt_n.sql_n.grant_all(opt1_s, opt2_s, opt3_s, usr_s, 1);
                    step_i = STEP_DB_RESULT;
                    continue;

                case "CREATE_OBJECT":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    opt1_s = z_n.trim_s(opt1_s);
                    if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                    {
                        step_i = ERR_OBJECT_SPACE;
                        continue;
                    }
                    // CREATE_OBJECT applies the same name and kind rules as DROP_OBJECT, except
                    // that no space at all is allowed in the name.
                    if (!z_n.equal_b(opt2_s, "VIEW", "FUNCTION", "PROCEDURE", "TRIGGER", "FUNC", "PROC", "TRIG"))
                    {
                        z_n.err_s = "OBJECT [" + opt2_s + "]";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    rtn_i = z_mt_n.sql_n.create_object(opt1_s, opt2_s, opt3_s, "", usr_s);
                    step_i = STEP_DB_RESULT;
                    continue;

                case "SEND":

                    if ('F' == z_mt_n.program_c)
                    {
                        step_i = ERR_JOB;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // SEND uses numbers 1 to 99 like RECEIVE and is refused for file jobs. It
                    // waits half a second after sending, whether the send succeeded or not.
                    i = z_n.to_int(opt1_s, '-', 0, 0);
                    if (!z_n.return_b)
                    {
                        z_n.err_s = cmd_s_n.s + "{" + opt1_s + "} is not numeic";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    if (1 > i || 99 < i)
                    {
                        z_n.err_s = cmd_s_n.s + "{" + opt1_s + "} Number";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    if (0 != z_mt_n.socket_n.send(z_n.to_string_s(i, 2), opt2_s, opt3_s, z_n))
                    {
                        z_n.sleep_v(500);
                        step_i = STEP_FAIL;
                        continue;
                    }
                    z_n.sleep_v(500);
                    step_i = STEP_SKIP;
                    continue;

                case "SPLIT_CHAR":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // SPLIT_CHAR splits operand 2 at any character of operand 3 (a space by
                    // default) into items named operand 1 plus 1, 2, ...; split_count keeps the
                    // number stored. Text inside single quotes is not split and keeps its quotes,
                    // so "'A,B',C" with "," gives 'A,B' and C.
                    z_n.split_count = 0;
                    if (z_n.equal_b(opt3_s, ""))
                        opt3_s = " ";
                    if (z_n.equal_b(opt1_s, ""))
                    {
                        step_i = STEP_NULL1;
                        continue;
                    }
                    // i scans and i1 marks the start of the piece. x is the index of the separator
                    // last tested, flag_i records that the piece has non-space content, and
                    // quote_i records an open quote.
                    i = i1 = x = flag_i = quote_i = 0;
                    split_phase_i = SPLIT_START;
                    for (; ; )
                    {
                        // Empty text goes straight to storing an empty piece.
                        if (SPLIT_START == split_phase_i && !(i < z_n.length(opt2_s)))
                        {
                            program_data_n.s = "";
                            split_phase_i = SPLIT_STORE;
                            continue;
                        }
                        if (SPLIT_STORE != split_phase_i)
                        {
                            if (i < z_n.length(opt2_s) && '\'' == z_n.get_c(opt2_s, i))
                            {
                                if (0 == quote_i)
                                    flag_i = quote_i = 1;
                                else
                                    quote_i = 0;
                            }
                            // The end of the text or an unquoted separator closes the piece, which
                            // is trimmed; the next piece starts after the separator.
                            if (i >= z_n.length(opt2_s) || (0 == quote_i && -1 != (x = z_n.index(opt3_s, z_n.get_c(opt2_s, i)))))
                            {
                                if (!(i < i1))
                                    program_data_n.s = z_n.trim_s(z_n.substring_s(opt2_s, i1, i - i1));
                                i1 = i = i + 1;
                                flag_i = 0;
                                split_phase_i = SPLIT_STORE;
                            }
                            else
                            {
                                // Spaces before any content move the piece start forward.
                                if (0 == quote_i && 0 == flag_i && ' ' == z_n.get_c(opt2_s, i))
                                    i1 = i + 1;
                                else
                                    flag_i = 1;
                                i++;
                                split_phase_i = SPLIT_SCAN;
                            }
                        }
                        else
                        {
                            // With the space separator, empty pieces are dropped, so a run of
                            // spaces counts once. With other separators empty pieces are kept, so
                            // "A,,B" gives A, "" and B.
                            if (!z_n.equal_b(opt3_s, " ") || !z_n.equal_b(program_data_n.s, ""))
                            {
                                if (!w_set_name_b(opt1_s + (++z_n.split_count)))
                                {
                                    step_i = STEP_FAIL;
                                    break;
                                }
                                if (0 != w_data_set_i(program_data_n.s))
                                {
                                    step_i = STEP_FAIL;
                                    break;
                                }
                            }
                            // At the end, text that ends with a non-space separator adds one more
                            // empty item, so "A,B," gives A, B and "". Empty text with "," stores
                            // one empty item, and with the space separator it stores none.
                            if (!(i < z_n.length(opt2_s)))
                            {
                                if (-1 != x && 0 < i && ' ' != z_n.get_c(opt3_s, x))
                                {
                                    if (!w_set_name_b(opt1_s + (++z_n.split_count)))
                                    {
                                        step_i = STEP_FAIL;
                                        break;
                                    }
                                    if (0 != w_data_set_i(""))
                                    {
                                        step_i = STEP_FAIL;
                                        break;
                                    }
                                }
                                step_i = STEP_SKIP;
                                break;
                            }
                            split_phase_i = SPLIT_START;
                        }
                    }
                    continue;

                case "SPLIT_FORM":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // SPLIT_FORM cuts operand 2 into lines no wider than operand 3 (80 by default,
                    // resolved with set_data_b so a data name works) and stores them in operand 1
                    // plus 1, 2, .... Width is measured both in characters and in display width
                    // from form_length.
                    z_n.split_count = 0;
                    i = 0;
                    if (z_n.equal_b(opt3_s, ""))
                        opt3_s = "80";
                    if (!set_data_b(c1_n, type_c_n, opt3_s))
                    {
                        step_i = STEP_FAIL;
                        continue;
                    }
                    width_i = z_n.to_int(c1_n.s, '+', 0, 1);
                    if (!z_n.return_b)
                    {
                        step_i = STEP_FAIL;
                        continue;
                    }
                    if (z_n.equal_b(opt1_s, ""))
                    {
                        step_i = STEP_NULL1;
                        continue;
                    }
                    for (; ; )
                    {
                        x = 0;
                        cnt_i = i1 = i;
                        // A surrogate pair advances two characters, and characters of kind UNION
                        // stay with the character before them. The character that overflows is
                        // left for the next line, so width 4 on "ABCDEF" gives "ABCD" and "EF".
                        for (; i < z_n.length(opt2_s); i = cnt_i)
                        {
                            x += z_n.form_length(z_n.get_c(opt2_s, cnt_i));
                            if (cnt_i < z_n.length(opt2_s) && z_n.SURROGATE == z_n.kind_code(z_n.get_c(opt2_s, cnt_i)))
                                cnt_i += 2;
                            else
                            {
                                cnt_i++;
                                while (cnt_i < z_n.length(opt2_s) && z_n.UNION == z_n.kind_code(z_n.get_c(opt2_s, cnt_i)))
                                    cnt_i++;
                            }
                            if (cnt_i - i1 > width_i || x > width_i)
                                break;
                        }
                        // No progress means a single character wider than the limit, which is an
                        // error. Empty text instead stores one empty line.
                        if (i == i1)
                        {
                            if (0 != z_n.length(opt2_s))
                            {
                                z_n.err_s = "length==0 is found";
                                step_i = STEP_FAIL;
                                break;
                            }
                            program_data_n.s = "";
                        }
                        else
                            program_data_n.s = z_n.substring_s(opt2_s, i1, i - i1);
                        if (!w_set_name_b(opt1_s + (++z_n.split_count)))
                        {
                            step_i = STEP_FAIL;
                            break;
                        }
                        if (0 != w_data_set_i(program_data_n.s))
                        {
                            step_i = STEP_FAIL;
                            break;
                        }
                        if (!(i < z_n.length(opt2_s)))
                        {
                            step_i = STEP_SKIP;
                            break;
                        }
                    }
                    continue;

                case "WRITE1_OPEN":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // Time jobs may not use file names containing any character of FILE_CX.
                    // Operand 2 must be empty, ADD or OT, and operand 3 is passed to open_b as
                    // well.
                    if ('T' == z_mt_n.program_c && -1 != z_n.index_any(opt1_s, FILE_CX))
                    {
                        z_n.err_s = "File name \"" + new string(FILE_CX) + "\" is found";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    if (!z_n.equal_b(opt2_s, "", "ADD", "OT"))
                    {
                        z_n.err_s = "(Space) or ADD or OT";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    if (z_mt_n.program_n.write1_n.open_b(z_mt_n.get_tmp_file_s(opt1_s), opt2_s, opt3_s))
                        rtn_i = 0;
                    else
                        rtn_i = 5;
                    step_i = STEP_RESULT;
                    continue;

                case "WRITE2_OPEN":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (!z_n.equal_b(opt2_s, "", "ADD", "OT"))
                    {
                        z_n.err_s = "(NULL) or ADD or OT";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    if ('T' == z_mt_n.program_c && -1 != z_n.index_any(opt1_s, FILE_CX))
                    {
                        z_n.err_s = "File name \"" + new string(FILE_CX) + "\" is found";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    if (z_mt_n.program_n.write2_n.open_b(z_mt_n.get_tmp_file_s(opt1_s), opt2_s, opt3_s))
                        rtn_i = 0;
                    else
                        rtn_i = 5;
                    step_i = STEP_RESULT;
                    continue;

                default:

                    break;
                }

                // Reads the fourth operand, with the same rule for skipped commands.
                if (!prog_edit2_b())
                {
                    if (NOT_SKIP_NORMAL == if_skip_i)
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                }
                opt4_s = prog_edit_s_n.s;
                z_mt_n.program_n.opt_org_sx[4] = prog_edit_org_s_n.s;
                switch (cmd2_s)
                {

                // define_table_b runs before create_index, which receives operands 2 to 4.
                case "CREATE_INDEX":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    opt1_s = z_n.trim_s(opt1_s);
                    if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                    {
                        step_i = ERR_TABLE_SPACE;
                        continue;
                    }
                    z_mt_n.sql_n.define_table_b(opt1_s, usr_s);
                    rtn_i = z_mt_n.sql_n.create_index(opt1_s, opt2_s, opt3_s, opt4_s, usr_s);
                    step_i = STEP_DB_RESULT;
                    continue;

                case "SQL_FILE":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (!z_n.equal_b(opt2_s, "", "ADD", "OT"))
                    {
                        z_n.err_s = "(NULL) or ADD or OT";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    // The one-shot limit from SET{_SQL_LIMIT=} applies to this query and is then
                    // cleared. The output file is placed in the temporary path, named from job_s,
                    // hh_s, mm_s and operand 1. The record and column counts are kept for the
                    // script.
                    z_n.sql_limit = z_mt_n.program_n.sql_limit_org;
                    z_mt_n.program_n.sql_limit_org = 0;
                    rtn_i = z_mt_n.sql_n.sql(z_mt_n.sql_n.sql_a, "FILE", z_n.real_test_s, usr_s, "", opt4_s,
                        z_n.get_tmp_path_s(z_n.dir_s) + z_n.job_s + z_n.hh_s + z_n.mm_s + opt1_s, opt2_s, opt3_s);
                    z_mt_n.program_n.file_record_cnt = z_n.db_record_cnt;
                    z_mt_n.program_n.file_column_cnt = z_n.db_column_cnt;
                    step_i = STEP_DB_RESULT;
                    continue;

                case "SQL_FILE2":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if ('T' == z_mt_n.program_c)
                    {
                        step_i = ERR_JOB;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (!z_n.equal_b(opt2_s, "", "ADD", "OT"))
                    {
                        z_n.err_s = "(NULL) or ADD or OT";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    z_n.sql_limit = z_mt_n.program_n.sql_limit_org;
                    z_mt_n.program_n.sql_limit_org = 0;
                    // SQL_FILE2 uses operand 1 as the whole file name and is refused for time
                    // jobs.
                    rtn_i = z_mt_n.sql_n.sql(z_mt_n.sql_n.sql_a, "FILE2", z_n.real_test_s, usr_s, "", opt4_s, opt1_s, opt2_s, opt3_s);
                    z_mt_n.program_n.file_record_cnt = z_n.db_record_cnt;
                    z_mt_n.program_n.file_column_cnt = z_n.db_column_cnt;
                    step_i = STEP_DB_RESULT;
                    continue;

                case "REVOKE_PERMISSION":

                case "GRANT_PERMISSION":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // Operand 4 must be empty, LNK or L, and operand 3 is required; define_table_b
                    // runs before grant_permission.
                    if (!z_n.equal_b(opt4_s, "", "LNK", "L"))
                    {
                        z_n.err_s = cmd_s_n.s + "{}{}{}{" + opt4_s + "}";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    if (z_n.equal_b(opt3_s, ""))
                    {
                        step_i = STEP_NULL3;
                        continue;
                    }
                    opt1_s = z_n.trim_s(opt1_s);
                    if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                    {
                        step_i = ERR_TABLE_SPACE;
                        continue;
                    }
                    z_mt_n.sql_n.define_table_b(opt1_s, usr_s);
                    rtn_i = z_mt_n.sql_n.grant_permission(cmd2_s, opt1_s, opt2_s, opt3_s, opt4_s, usr_s);
                    step_i = STEP_DB_RESULT;
                    continue;

                case "INSERT_FILE":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    opt1_s = z_n.trim_s(opt1_s);
                    if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                    {
                        step_i = ERR_TABLE_SPACE;
                        continue;
                    }
                    if (z_n.equal_b(opt2_s, ""))
                    {
                        step_i = STEP_NULL2;
                        continue;
                    }
                    if (z_n.equal_b(opt3_s, ""))
                    {
                        step_i = STEP_NULL3;
                        continue;
                    }
                    // INSERT_FILE loads a text file into the table in operand 1. Operand 2 lists
                    // the target column for each field in order, and an empty entry skips that
                    // field. Each name is looked up in table_a, which holds name and type in
                    // pairs, to get its type.
                    result_sx = z_n.split_sx(opt2_s, ',');
                    names_s = "";
                    values_s = "";
                    z_n.clear_v(type_a);
                    if (0 != (rtn_i = z_mt_n.sql_n.get_table(opt1_s, 0, usr_s)))
                    {
                        step_i = STEP_DB_RESULT;
                        continue;
                    }
                    flag_i = 0;
                    for (k = 0; k < z_n.count(result_sx); k++)
                    {
                        column_s = z_n.dot_string_s(result_sx[k]);
                        if (z_n.equal_b(column_s, ""))
                            z_n.add_v(type_a, "");
                        else
                        {
                            for (i = 0; ; i += 2)
                            {
                                if (z_n.count(z_mt_n.sql_n.table_a) <= i)
                                {
                                    z_n.err_s = cmd_s_n.s + "{} Table data name \"" + column_s + "\" is not found";
                                    fail_b = true;
                                    break;
                                }
                                if (z_n.equal_b(column_s, (string)z_n.get_n(z_mt_n.sql_n.table_a, i)))
                                {
                                    z_n.add_v(type_a, z_n.type_s((string)z_n.get_n(z_mt_n.sql_n.table_a, i + 1)));
                                    names_s = names_s + (z_n.equal_b(names_s, "") ? "" : ",") + column_s;
                                    flag_i = 1;
                                    break;
                                }
                            }
                            if (fail_b)
                                break;
                        }
                    }
                    if (fail_b)
                    {
                        step_i = STEP_FAIL;
                        continue;
                    }
                    // At least one field must map to a column.
                    if (0 == flag_i)
                    {
                        z_n.err_s = cmd_s_n.s + "{.}{} DATA NAME IS NULL";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    // Audit columns present in the table are added to every row: Z_ADD gets
                    // now17_s, while Z_ADD_PERSON, Z_LAST_COMPUTER and Z_LAST_JOB get the quoted
                    // person, computer and job, or a space when empty. values_s starts with a
                    // comma because it follows the field values.
                    for (i = 0; z_n.count(z_mt_n.sql_n.table_a) > i; i += 2)
                    {
                        column_s = (string)z_n.get_n(z_mt_n.sql_n.table_a, i);
                        if (z_n.equal_b(column_s, "Z_ADD"))
                        {
                            names_s = names_s + (z_n.equal_b(names_s, "") ? "" : ",") + column_s;
                            values_s = values_s + "," + z_mt_n.Db.now17_s;
                        }
                        else if (z_n.equal_b(column_s, "Z_ADD_PERSON"))
                        {
                            names_s = names_s + (z_n.equal_b(names_s, "") ? "" : ",") + column_s;
                            values_s = values_s + ",'" + (z_n.equal_b(z_n.person_s, "") ? " " : sql_quote_s(z_n.person_s)) + "'";
                        }
                        else if (z_n.equal_b(column_s, "Z_LAST_COMPUTER"))
                        {
                            names_s = names_s + (z_n.equal_b(names_s, "") ? "" : ",") + column_s;
                            values_s = values_s + ",'" + (z_n.equal_b(z_n.computer_s, "") ? " " : sql_quote_s(z_n.computer_s)) + "'";
                        }
                        else if (z_n.equal_b(column_s, "Z_LAST_JOB"))
                        {
                            names_s = names_s + (z_n.equal_b(names_s, "") ? "" : ",") + column_s;
                            values_s = values_s + ",'" + (z_n.equal_b(z_n.job_s, "") ? " " : sql_quote_s(z_n.job_s)) + "'";
                        }
                    }
                    z_n.clear_v(z_mt_n.sql_n.table_a);
                    if (!read_n.open_b(z_mt_n.get_tmp_file_s(opt3_s), opt4_s))
                    {
                        step_i = STEP_FAIL;
                        continue;
                    }
                    insert_s = "";
                    select_s = "SELECT ";
                    read_i = 0;
                    cnt_i = 0;
                    // Rows are sent in batches as one INSERT whose source is SELECT ... UNION ALL
                    // SELECT .... The batch is flushed before a row is added when 63 rows are
                    // pending (1 for database F) or when reading stops. A line read while the
                    // batch was full is still processed after the flush, so no line is lost.
                    for (; ; )
                    {
                        if (!(0 == (read_i = read_n.read()) && 63 != cnt_i && ('F' != z_n.db_c || 1 != cnt_i)))
                        {
                            if (!z_n.equal_b(insert_s, ""))
                            {
                                if (0 != (rtn_i = z_mt_n.sql_n.sql_usr("INSERT INTO " + opt1_s + "(" + names_s + ")" + z_n.new_line_s() + insert_s, usr_s)))
                                {
                                    read_n.close_v();
                                    fail_b = true;
                                    break;
                                }
                            }
                            if (0 != read_i)
                                break;
                            select_s = "SELECT ";
                            insert_s = "";
                            cnt_i = 0;
                        }
                        z_n.csv_in_v(csv_a, read_n.data_s, opt3_s);
                        for (i = 0; z_n.count(type_a) > i; i++)
                        {
                            value_s = z_n.count(csv_a) <= i ? "" : (string)z_n.get_n(csv_a, i);
                            // Fields are formatted by column type. " " goes through sql_char_s and
                            // "/" through sql_nchar_s, "E" is edited as a date-time and then
                            // quoted, and any other type is inserted as given, with empty becoming
                            // 0. Missing CSV fields count as empty, and fields mapped to "" are
                            // left out.
                            switch ((string)z_n.get_n(type_a, i))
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
                                if (z_n.equal_b(value_s, ""))
                                    value_s = "0";
                                break;
                            }
                            insert_s = insert_s + select_s + value_s;
                            select_s = ",";
                        }
                        // Each row ends with the audit values and the clause from Db.from_dual_s,
                        // whose '*' is replaced by system_s and the first letter of real_test_s.
                        insert_s = insert_s + values_s + " " + z_n.replace_s(z_mt_n.Db.from_dual_s, "*", z_n.system_s + z_n.substring_s(z_n.real_test_s, 0, 1));
                        select_s = z_n.new_line_s() + "UNION ALL SELECT ";
                        cnt_i++;
                    }
                    z_n.clear_v(type_a);
                    z_n.clear_v(z_mt_n.sql_n.sql_a);
                    read_n.close_v();
                    step_i = fail_b ? STEP_FAIL : STEP_SKIP;
                    continue;

                case "PROGRAM":

                case "PROGRAM2":

                    // PROGRAM and PROGRAM2 check operand 4: a digit 0-3 followed by up to two
                    // letters, E (not with 0), P (only with 1 or 3) or N; "1EP" sets E and P.
                    // Digit 3 requires operand 3. Keys from operand 2, and data from operand 3
                    // when given, are split with split_data_sx, then program() runs.
                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    sw_e_program_b = sw_p_program_b = sw_n_program_b = false;
                    opt1_s = z_n.trim_s(opt1_s);
                    if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                    {
                        step_i = ERR_TABLE_SPACE;
                        continue;
                    }
                    if (z_n.equal_b(opt2_s, ""))
                    {
                        step_i = STEP_NULL2;
                        continue;
                    }
                    key_sx = new string[1];
                    data_sx = new string[1];
                    key_sx[0] = "";
                    data_sx[0] = "";
                    if (z_n.equal_b(opt4_s, ""))
                    {
                        step_i = STEP_NULL4;
                        continue;
                    }
                    if (z_n.equal_b(opt3_s, ""))
                    {
                        sw_data_b = false;
                        if ('3' == z_n.get_c(opt4_s, 0))
                        {
                            z_n.err_s = "OPERAND3 IS NULL [CHANGE]";
                            step_i = STEP_FAIL;
                            continue;
                        }
                    }
                    else
                        sw_data_b = true;
                    if (('0' != z_n.get_c(opt4_s, 0) && '1' != z_n.get_c(opt4_s, 0) && '2' != z_n.get_c(opt4_s, 0) && '3' != z_n.get_c(opt4_s, 0)) || 3 < z_n.length(opt4_s))
                    {
                        z_n.err_s = "OPERAND4 {" + opt4_s + "} is not right";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    for (i = 1; i < z_n.length(opt4_s); i++)
                    {
                        if ('E' == z_n.get_c(opt4_s, i) && '0' != z_n.get_c(opt4_s, 0))
                            sw_e_program_b = true;
                        else if ('P' == z_n.get_c(opt4_s, i) && z_n.equal_b(z_n.get_c(opt4_s, 0), '1', '3'))
                            sw_p_program_b = true;
                        else if ('N' == z_n.get_c(opt4_s, i))
                            sw_n_program_b = true;
                        else
                        {
                            z_n.err_s = "OPERAND4 {" + z_n.get_c(opt4_s, i) + "}  is not right";
                            fail_b = true;
                            break;
                        }
                    }
                    if (fail_b)
                    {
                        step_i = STEP_FAIL;
                        continue;
                    }
                    key_sx = split_data_sx(key_a, opt2_s);
                    if (!split_data_b)
                    {
                        step_i = STEP_FAIL;
                        continue;
                    }
                    if (sw_data_b)
                    {
                        data_sx = split_data_sx(data_a, opt3_s);
                        if (!split_data_b)
                        {
                            step_i = STEP_FAIL;
                            continue;
                        }
                    }
                    rtn_i = program();
                    step_i = STEP_DB_RESULT;
                    continue;

                case "SQL_CURSOR":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // SQL_CURSOR builds one block from the Db fragments: the declarations in
                    // operand 1 split at ';', the cursor query in operand 2, and operands 3 and 4
                    // placed after the fetch and loop fragments.
                    if ('H' == z_n.db_c)
                    {
                        // For database H the block is a stored procedure. A previous one with the
                        // same name is dropped first, a missing one being ignored; then it is
                        // created, called and dropped again. The first error from create or call
                        // is kept across the final drop; otherwise the result of the drop counts.
                        c1_n.s = "DROP PROCEDURE " + z_mt_n.program_n._pmx_wp_s() + "__";
                        rtn_i = z_mt_n.sql_n.sql_usr(c1_n.s, usr_s);
                        if (0 != rtn_i)
                        {
                            if (z_n.equal_b(z_n.db_i_error_s, "NOT_EXIST"))
                            {
                                z_n.db_error_s = "";
                                z_n.db_i_error_s = "";
                                rtn_i = 0;
                            }
                            else
                            {
                                step_i = STEP_DB_RESULT;
                                continue;
                            }
                        }
                    }
                    c1_n.s = z_mt_n.Db.cursor_begin1_s
                        + (z_n.equal_b(z_mt_n.Db.cursor_begin2_s, "") ? "" : z_mt_n.program_n._pmx_wp_s() + z_mt_n.Db.cursor_begin2_s)
                        + (z_n.equal_b(z_mt_n.Db.cursor_begin3_s, "") ? "" : z_mt_n.program_n._pmx_wp_s() + z_mt_n.Db.cursor_begin3_s)
                        + z_mt_n.Db.object_begin_s
                        + z_mt_n.Db.cursor_begin9_s;
                    declare_sx = z_n.split_sx(opt1_s, ';');
                    for (i = 0; i < z_n.count(declare_sx); i++)
                        c1_n.s = c1_n.s + (0 == i ? "" : z_mt_n.Db.o_declare_s) + z_n.new_line_s() + declare_sx[i];
                    c1_n.s = c1_n.s
                        + z_mt_n.Db.cursor_cursor_s + z_n.new_line_s() + opt2_s
                        + z_mt_n.Db.cursor_start_s
                        + z_mt_n.Db.object_main_s
                        + z_mt_n.Db.cursor_fetch_s + z_n.new_line_s() + opt3_s
                        + z_mt_n.Db.cursor_loop_s + z_n.new_line_s() + opt4_s
                        + z_mt_n.Db.cursor_stop_s
                        + z_mt_n.Db.cursor_end0_s
                        + z_mt_n.Db.object_end_s
                        + z_mt_n.Db.cursor_end1_s
                        + (z_n.equal_b(z_mt_n.Db.cursor_end2_s, "") ? "" : z_mt_n.program_n._pmx_wp_s() + z_mt_n.Db.cursor_end2_s)
                        + (z_n.equal_b(z_mt_n.Db.cursor_end3_s, "") ? "" : z_mt_n.program_n._pmx_wp_s() + z_mt_n.Db.cursor_end3_s);
                    rtn_i = z_mt_n.sql_n.sql_usr(c1_n.s, usr_s);
                    if ('H' == z_n.db_c)
                    {
                        if (0 == rtn_i)
                        {
                            c1_n.s = "CALL " + z_mt_n.program_n._pmx_wp_s() + "__()";
                            rtn_i = z_mt_n.sql_n.sql_usr(c1_n.s, usr_s);
                        }
                        db_error_s = "";
                        db_i_error_s = "";
                        if (0 != rtn_i)
                        {
                            db_error_s = z_n.db_error_s;
                            db_i_error_s = z_n.db_i_error_s;
                        }
                        c1_n.s = "DROP PROCEDURE " + z_mt_n.program_n._pmx_wp_s() + "__";
                        drop_i = z_mt_n.sql_n.sql_usr(c1_n.s, usr_s);
                        if (0 != rtn_i)
                        {
                            z_n.db_error_s = db_error_s;
                            z_n.db_i_error_s = db_i_error_s;
                        }
                        else
                            rtn_i = drop_i;
                    }
                    step_i = STEP_DB_RESULT;
                    continue;

                case "UPDATE":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    opt1_s = z_n.trim_s(opt1_s);
                    if (-1 != z_n.index(opt1_s, ' ') || z_n.equal_b(opt1_s, ""))
                    {
                        step_i = ERR_TABLE_SPACE;
                        continue;
                    }
                    if (z_n.equal_b(opt2_s, ""))
                    {
                        step_i = STEP_NULL2;
                        continue;
                    }
                    if (z_n.equal_b(opt3_s, ""))
                    {
                        step_i = STEP_NULL3;
                        continue;
                    }
                    if (z_n.equal_b(opt4_s, ""))
                    {
                        step_i = STEP_NULL4;
                        continue;
                    }
                    // UPDATE sets the columns in operand 2 from the values in operand 3, using the
                    // source in operand 4. The counts must match, so 2 names and 3 values fail.
                    // The shape of the statement depends on db_c.
                    temp_sx = z_n.split_sx(opt2_s, ',');
                    values_a = z_n.split_comma_a(opt3_s);
                    sep_s = " ";
                    if (z_n.count(temp_sx) != z_n.count(values_a))
                    {
                        z_n.err_s = "name_count=" + z_n.count(temp_sx) + ",values_count=" + z_n.count(values_a);
                        step_i = STEP_FAIL;
                        continue;
                    }
                    c1_n.s =
                      "UPDATE" + ('M' == z_n.db_c ? "" : " " + opt1_s)
                    + ('F' == z_n.db_c ? "" : " O")
                    + " SET "
                    + (
                        z_n.equal_b(z_n.db_c, 'O', 'I', 'H')
                      ? (1 == z_n.count(temp_sx) ? "" : "(") + opt2_s + (1 == z_n.count(temp_sx) ? "" : ")")
                      + "=(SELECT " + opt3_s + " FROM " + opt4_s + ")"
                      : ""
                      );
                    // P and M list name=value pairs and add FROM source, M also putting the table
                    // with alias O into that FROM. L and D give each column its own subquery and
                    // get WHERE EXISTS. For P, table T, names A,B, values X.A,X.B and source S X,
                    // the result is UPDATE T O SET A=X.A,B=X.B FROM S X, with each name first
                    // passed through dot_string_s.
                    if (z_n.equal_b(z_n.db_c, 'P', 'M'))
                    {
                        for (i = 0; i < z_n.count(temp_sx); i++)
                        {
                            c1_n.s = c1_n.s + sep_s + z_n.dot_string_s(temp_sx[i]) + "=" + z_n.get_n(values_a, i);
                            sep_s = ",";
                        }
                        c1_n.s += " FROM ";
                        if ('M' == z_n.db_c)
                            c1_n.s = c1_n.s + opt1_s + " O,";
                        c1_n.s += opt4_s;
                    }
                    else if (z_n.equal_b(z_n.db_c, 'L', 'D'))
                    {
                        for (i = 0; i < z_n.count(temp_sx); i++)
                        {
                            c1_n.s = c1_n.s + sep_s + z_n.dot_string_s(temp_sx[i]) + "=(SELECT " + z_n.get_n(values_a, i) + " FROM " + opt4_s + ")";
                            sep_s = ",";
                        }
                    }
                    c1_n.s = c1_n.s
                    + (
                        z_n.equal_b(z_n.db_c, 'O', 'I', 'L', 'D', 'H')
                      ? " WHERE EXISTS(SELECT " + opt3_s + " FROM " + opt4_s + ")"
                      : ""
                      );
                    rtn_i = z_mt_n.sql_n.sql_usr(c1_n.s, usr_s);
                    z_n.sql_count_123 = z_n.db_affected_cnt;
                    step_i = STEP_DB_RESULT;
                    continue;

                default:

                    break;
                }

                if (!prog_edit2_b())
                {
                    if (NOT_SKIP_NORMAL == if_skip_i)
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                }
                opt5_s = prog_edit_s_n.s;
                z_mt_n.program_n.opt_org_sx[5] = prog_edit_org_s_n.s;
                // LINK_SET needs exactly five operands and stores link_set_s of operands 2 to 5 in
                // the item named by operand 1. An unknown name returns 9 at once through
                // END_RETURN, skipping every error step.
                if (z_n.equal_b(cmd2_s, "LINK_SET"))
                {
                    if (NOT_SKIP_NORMAL != if_skip_i)
                        step_i = STEP_NEXT;
                    else if (!w_set_name_b(opt1_s))
                    {
                        rtn_i = 9;
                        step_i = END_RETURN;
                    }
                    else
                    {
                        w_data_n.data_s = z_mt_n.sql_n.link_set_s(opt2_s, opt3_s, opt4_s, opt5_s);
                        step_i = STEP_NEXT;
                    }
                    continue;
                }
                // REPLACE commands replace each "*O*." in operand 5 with the prefix prepared from
                // operand 1.
                if (z_n.starts_with_b(cmd2_s, "REPLACE"))
                    opt5_s = z_n.replace_s(opt5_s, "*O*.", z_mt_n.program_n.o_o_s);
                if (!prog_edit2_b())
                {
                    if (NOT_SKIP_NORMAL == if_skip_i)
                    {
                        step_i = ERR_STOP;
                        continue;
                    }
                }
                opt6_s = prog_edit_s_n.s;
                z_mt_n.program_n.opt_org_sx[6] = prog_edit_org_s_n.s;
                switch (cmd2_s)
                {

                // All REPLACE forms are handled by replace_i, which reads the six operands itself.
                case "REPLACE_ALL2":

                case "REPLACE_PART":

                case "REPLACE_PART2":

                case "REPLACE_PART_ADD":

                case "REPLACE_PART_ADD2":

                case "REPLACE_PART_CHANGE":

                case "REPLACE_PART_CHANGE2":

                case "REPLACE_PART_CANCEL":

                case "REPLACE_ALL":

                    if ('M' == z_mt_n.program_c)
                    {
                        step_i = ERR_MENU;
                        continue;
                    }
                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    rtn_i = replace_i();
                    step_i = STEP_DB_RESULT;
                    continue;

                case "SMTP":

                    if (NOT_SKIP_NORMAL != if_skip_i)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    // SMTP{server}{port}{to}{from}{subject}{body}. An empty server or port is
                    // taken from the fixed items ZZZZZZ_SMTP_SERVER and ZZZZZZ_SMTP_PORT, and the
                    // server and addresses are lowercased.
                    if (z_n.equal_b(opt3_s, ""))
                    {
                        step_i = STEP_NULL3;
                        continue;
                    }
                    if (z_n.equal_b(opt4_s, ""))
                    {
                        step_i = STEP_NULL4;
                        continue;
                    }
                    if (z_n.equal_b(opt1_s, ""))
                    {
                        z_mt_n.program_n.find_name_i = 0;
                        if (!z_mt_n.program_n.find_name_b("ZZZZZZ_SMTP_SERVER", z_n.fix_a))
                        {
                            z_n.err_s = "\"@ZZZZZZ_SMTP_SERVER\" is not found";
                            step_i = STEP_FAIL;
                            continue;
                        }
                        opt1_s = z_n.to_lower_s(z_mt_n.program_n.find_name_data_n.data_s);
                    }
                    opt1_s = z_n.to_lower_s(opt1_s);
                    port_i = 0;
                    if (z_n.equal_b(opt2_s, ""))
                    {
                        z_mt_n.program_n.find_name_i = 0;
                        if (!z_mt_n.program_n.find_name_b("ZZZZZZ_SMTP_PORT", z_n.fix_a))
                        {
                            z_n.err_s = "\"@ZZZZZZ_SMTP_PORT\" is not found";
                            step_i = STEP_FAIL;
                            continue;
                        }
                        opt2_s = z_n.to_lower_s(z_mt_n.program_n.find_name_data_n.data_s);
                    }
                    port_i = z_n.to_int(opt2_s, '-', 0, 0);
                    if (!z_n.return_b)
                    {
                        z_n.err_s = "PORT NOT NUMERIC";
                        step_i = STEP_FAIL;
                        continue;
                    }
                    opt3_s = z_n.to_lower_s(opt3_s);
                    opt4_s = z_n.to_lower_s(opt4_s);
                    // Outside REAL mode, subject and body are marked with "*(TEST)*".
                    if (!z_n.equal_b(z_n.real_test_s, "REAL"))
                    {
                        opt5_s = "*(TEST)*" + opt5_s;
                        opt6_s = "*(TEST)*" + opt6_s;
                    }
                    // In the MENU program the user must confirm the message unless the SMTP
                    // control flag is set. Declining ends the statement as a success.
                    if (z_n.equal_b(z_n.main_program_s, "MENU"))
                    {
                        if (0 == z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_SMTP])
                        {
                            if (!z_n.dialog_box_yes_no_b(
                          "To=" + opt3_s
                        + "\nFrom=" + opt4_s
                        + "\nSubject=" + opt5_s
                        + "\nBody=" + opt6_s, "SMTP"))
                            {
                                step_i = STEP_SKIP;
                                continue;
                            }
                        }
                    }
                    // Recipients are split at ';' and each gets its own message; pieces before a
                    // ';' are trimmed, and empty ones are skipped. The loop ends when no ';' is
                    // left or the ';' is the last character, and the first exception stops it with
                    // its message.
                    i = 0;
                    for (; ; )
                    {
                        i1 = z_n.index(opt3_s, ';', i);
                        if (-1 == i1)
                            c1_n.s = z_n.substring_s(opt3_s, i);
                        else
                            c1_n.s = z_n.trim_s(z_n.substring_s(opt3_s, i, i1 - i));
                        try
                        {
                            if (!z_n.equal_b(c1_n.s, ""))
                            {
                                MailMessage msg = new MailMessage(opt4_s, c1_n.s, opt5_s, opt6_s);
                                SmtpClient client = new SmtpClient(opt1_s, port_i);
                                client.Send(msg);
                            }
                        }
                        catch (Exception ex)
                        {
                            z_n.err_s = ex.Message;
                            fail_b = true;
                            break;
                        }
                        i = i1 + 1;
                        if (-1 == i1 || z_n.length(opt3_s) <= i)
                            break;
                    }
                    step_i = fail_b ? STEP_FAIL : STEP_SKIP;
                    continue;

                default:

                    break;
                }
                // A name that matched no switch after six operands is not a known command.
                z_n.err_s = "COMMAND \"" + cmd_s_n.s + "\" is not right";
                step_i = ERR_STOP;
                continue;
            }
            else if (STEP_IF_END >= step_i)
            {
                // _NOT commands invert the result just set, so a true test becomes SKIP_IF and a
                // false one NOT_SKIP_IF.
                if (z_n.ends_with_b(cmd2_s, "_NOT"))
                    if_skip_i = SKIP_IF == if_skip_i ? NOT_SKIP_IF : SKIP_IF;
                step_i = STEP_NEXT;
            }
            else if (STEP_SERVER >= step_i)
            {
                // The directory may not contain spaces, and both names must pass dot_dot_check_b.
                // socket_n.client then handles the request named by cmd2_s.
                if (-1 != z_n.index(server_dir_s, ' '))
                {
                    z_n.err_s = "Space is found [" + server_dir_s + "]";
                    step_i = STEP_FAIL;
                }
                else if (!z_n.dot_dot_check_b(server_dir_s))
                    step_i = STEP_FAIL;
                else if (!z_n.dot_dot_check_b(server_file_s))
                    step_i = STEP_FAIL;
                else
                {
                    if (z_n.equal_b(server_dir_s, ""))
                        server_dir_s = "TMP";
                    if (0 != z_mt_n.socket_n.client(cmd2_s, server_dir_s, server_file_s, z_n, z_mt_n))
                        step_i = STEP_FAIL;
                    else
                        step_i = STEP_SKIP;
                }
            }
            else if (STEP_SQL_OPEN >= step_i)
            {
                // Marks the cursor open, applies and clears the one-shot limit, rewinds the cursor
                // and runs the query. The record and column counts guide STEP_SQL_FETCH.
                z_mt_n.program_n.sw_sql_ix[sql_i] = 1;
                z_n.sql_limit = z_mt_n.program_n.sql_limit_org;
                z_mt_n.program_n.sql_limit_org = 0;
                z_mt_n.program_n.sql_cnt_ix[sql_i] = 0;
                rtn_i = z_mt_n.sql_n.sql_usr(sql_a, opt1_s, usr_s);
                z_mt_n.program_n.sql_record_cnt_ix[sql_i] = z_n.db_record_cnt;
                z_mt_n.program_n.sql_column_cnt_ix[sql_i] = z_n.db_column_cnt;
                step_i = STEP_RESULT;
            }
            else if (STEP_SQL_FETCH >= step_i)
            {
                // The fetch reads target names from the operand list and takes values from the
                // flat result list, where sql_cnt_ix is the index of the next value. An empty name
                // consumes a column without storing it. Names past the column count get empty
                // values without consuming any, and unread columns of the row are skipped
                // afterwards; with 3 columns and names A,B, the third value is skipped.
                column_i = 0;
                for (; ; )
                {
                    // When no values are left, the fetch ends in STEP_NEXT instead of STEP_SKIP,
                    // so a chained command after it runs. In MENU it also puts the not-found text
                    // into err_s.
                    if (z_n.count(sql_a) <= z_mt_n.program_n.sql_cnt_ix[sql_i])
                    {
                        if (z_n.equal_b(z_n.main_program_s, "MENU"))
                            z_n.err_s = (string)z_n.get_n(z_n.lang_a, z_mt_n.txt_not_found);
                        step_i = STEP_NEXT;
                        fail_b = true;
                        break;
                    }
                    if (!edit_word_b(c1_n, ",}"))
                    {
                        step_i = ERR_STOP;
                        fail_b = true;
                        break;
                    }
                    if (!z_n.equal_b(c1_n.s, ""))
                    {
                        // SQL_REPEAT adds the current row number to each name.
                        if (z_n.equal_b(cmd2_s, "SQL_REPEAT"))
                            c1_n.s = c1_n.s + repeat_i;
                        if (!w_set_name_b(c1_n.s))
                        {
                            step_i = ERR_STOP;
                            fail_b = true;
                            break;
                        }
                    }
                    column_i++;
                    if (z_n.count(sql_a) <= z_mt_n.program_n.sql_cnt_ix[sql_i] || column_i > z_mt_n.program_n.sql_column_cnt_ix[sql_i])
                        program_data_n.s = "";
                    else
                        program_data_n.s = (string)z_n.get_n(sql_a, z_mt_n.program_n.sql_cnt_ix[sql_i]++);
                    if (!z_n.equal_b(c1_n.s, "") && 0 != w_data_set_i(program_data_n.s))
                    {
                        step_i = ERR_STOP;
                        fail_b = true;
                        break;
                    }
                    if (',' != edit_c)
                        break;
                }
                if (fail_b)
                    continue;
                if (column_i < z_mt_n.program_n.sql_column_cnt_ix[sql_i])
                    z_mt_n.program_n.sql_cnt_ix[sql_i] += z_mt_n.program_n.sql_column_cnt_ix[sql_i] - column_i;
                // SQL_REPEAT rewinds the name list and loops until the result list is used up.
                if (z_n.equal_b(cmd2_s, "SQL_REPEAT"))
                {
                    edit = 0;
                    repeat_i++;
                    step_i = STEP_SQL_FETCH;
                }
                else
                    step_i = STEP_SKIP;
            }
            else
            {
                // A nonzero database result is traced with its message before it is judged.
                if (STEP_DB_RESULT >= step_i && 0 != rtn_i)
                    z_mt_n.trace_v(0, "db_error=" + z_n.db_error_s);
                if (STEP_RESULT >= step_i)
                {
                    // 0 is success and skips the rest of the statement, 9 is an abort, and any
                    // other value is a failure.
                    if (0 == rtn_i)
                    {
                        step_i = STEP_SKIP;
                        continue;
                    }
                    if (9 == rtn_i)
                    {
                        step_i = ERR_ABORT;
                        continue;
                    }
                    step_i = STEP_FAIL;
                }
                // A missing operand sets its message and becomes a failure on the next pass.
                if (STEP_NULL1 >= step_i)
                {
                    z_n.err_s = " OPERAND1 IS NULL";
                    step_i = STEP_FAIL;
                }
                else if (STEP_NULL2 >= step_i)
                {
                    z_n.err_s = " OPERAND2 IS NULL";
                    step_i = STEP_FAIL;
                }
                else if (STEP_NULL3 >= step_i)
                {
                    z_n.err_s = " OPERAND3 IS NULL";
                    step_i = STEP_FAIL;
                }
                else if (STEP_NULL4 >= step_i)
                {
                    z_n.err_s = " OPERAND4 IS NULL";
                    step_i = STEP_FAIL;
                }
                else
                {
                    // On failure the text up to the next ';' is searched. If a '{' comes first,
                    // another command follows in the same statement, so the failure is dropped and
                    // that command runs as a fallback. Otherwise the script stops, with ERR_ERROR
                    // when CONTROL_IX[C_ERROR] is 1.
                    rtn_i = 0;
                    found_b = false;
                    for (i = z_n.prog_n.i; z_n.length(z_n.prog_s_n.s) > i; i++)
                    {
                        if (';' == z_n.get_c(z_n.prog_s_n.s, i))
                            break;
                        if ('{' == z_n.get_c(z_n.prog_s_n.s, i))
                        {
                            found_b = true;
                            break;
                        }
                    }
                    if (found_b)
                    {
                        step_i = STEP_NEXT;
                        continue;
                    }
                    if (1 == z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_ERROR])
                        step_i = ERR_ERROR;
                    else
                        step_i = ERR_STOP;
                }
            }
        }

        // ERR_BRACE, used by the FIRST and NEXT commands on a cursor that was never opened, names
        // the command and then continues as ERR_STOP.
        if (ERR_BRACE >= step_i)
        {
            z_n.err_s = "\"" + cmd_s_n.s + "{\" is not right";
            step_i = ERR_STOP;
        }
        if (ERR_SET >= step_i)
        {
            z_n.err_s = "\"SET{" + result_data_n.s + "=...}\" is not right";
            step_i = ERR_STOP;
        }
        // ERR_JOB names the job type from program_c: M for menu, T for time, anything else for
        // file.
        if (ERR_JOB >= step_i)
        {
            if ('M' == z_mt_n.program_c)
                z_n.err_s = "MENU JOB COMMAND \"" + cmd_s_n.s + "\" is not right";
            else if ('T' == z_mt_n.program_c)
                z_n.err_s = "TIME JOB COMMAND \"" + cmd_s_n.s + "\" is not right";
            else
                z_n.err_s = "FILE JOB COMMAND \"" + cmd_s_n.s + "\" is not right";
            step_i = ERR_STOP;
        }
        if (ERR_COMMAND >= step_i)
        {
            z_n.err_s = "COMMAND[" + cmd_s_n.s + "]";
            step_i = ERR_STOP;
        }
        if (ERR_TABLE_SPACE >= step_i)
        {
            z_n.err_s = "Table name space is found [" + cmd_s_n.s + "{" + opt1_s + "}]";
            step_i = ERR_STOP;
        }
        if (ERR_OBJECT_SPACE >= step_i)
        {
            z_n.err_s = "Object name space is found [" + cmd_s_n.s + "{" + opt1_s + "}]";
            step_i = ERR_STOP;
        }
        if (ERR_MENU >= step_i)
        {
            z_n.err_s = "MENU NOT USE (" + cmd_s_n.s + "{})";
            step_i = ERR_STOP;
        }
        // ERR_STOP clears db_error_s, which lets ERR_NAME below add err3_s. It then continues into
        // the abort step and sets SW_ABORT.
        if (ERR_STOP >= step_i)
            z_n.db_error_s = "";
        if (ERR_ABORT >= step_i)
        {
            z_mt_n.sw_err = z_n.SW_ABORT;
            step_i = ERR_NAME;
        }
        // ERR_ERROR enters the cascade here, so it sets SW_ERROR instead of SW_ABORT.
        if (ERR_ERROR >= step_i)
            z_mt_n.sw_err = z_n.SW_ERROR;
        // err2_s names the item whose script failed. err3_s shows the script from the failing
        // command, but only when there is no database error and sw_cgi is 0.
        if (ERR_NAME >= step_i)
        {
            z_n.err2_s = "[" + data_ni.name_s + "]";
            if (z_n.equal_b(z_n.db_error_s, "") && 0 == z_n.sw_cgi)
                z_n.err3_s = z_n.substring_s(z_n.prog_s_n.s, prog_cmd);
        }
        // Every ERR_ code reaches this step and returns 1.
        if (ERR_RETURN >= step_i)
        {
            rtn_i = 1;
            step_i = END_RETURN;
        }
        // A normal end returns 0 and clears all error texts.
        if (END_NORMAL >= step_i)
        {
            rtn_i = 0;
            z_n.err_s = "";
            z_n.db_error_s = "";
            z_n.db_i_error_s = "";
        }
        // Per-call settings are restored on every exit: the job permission goes back to its
        // default and real_test_s to test_s, and kind "?" clears receive_sw_s.
        z_mt_n.program_n.job_permission_s = z_mt_n.program_n.job_permission_default_s;
        z_n.real_test_s = z_n.test_s;
        if (z_n.equal_b(kind_si, "?"))
            z_n.receive_sw_s = "";
        return (rtn_i);
    }
}
