/*
 * Reads the screen script held in displayHelper.program_a and turns it into section text,
 * DATA/SET/WORK field descriptors, form lines, joins and switch settings, then lays out the screen
 * and hands control on. The whole method is one step machine: every block is guarded by
 * step<=CONSTANT, so a `continue` with a smaller step re-enters at that block, and a block that
 * does not continue falls through to the later blocks. The current statement sits in
 * displayHelper.prog_s_n.s and the cursor is displayHelper.prog_n.i; prog_left_b and prog_word_b
 * read from that cursor and move it. COPY and the REPEAT commands move program_cnt back or
 * sideways, using the stacks copy_save_a and copy_end_a and the repeat counters. Most results go
 * to fields of the partial class and of displayHelper, which other members such as form_data_b,
 * display_v and begin2_v then read. Errors leave the loop with an error step, and the code after
 * the loop turns that step into messages.
 */
using System.Windows.Forms;
public partial class ii_program_l
{
    /// <summary>
    /// Returns true once the script has been read and control has passed on: to the sign-on prompt
    /// through main_v, to begin2_v, or early for a TIME run or a program_list entry not reached.
    /// Returns false after an error, with err_s, err2_s and host.sw_err set. It also returns false
    /// when form_data_b fails.
    /// </summary>
    public bool fetch_b()
    {
        // The numeric order of these constants is part of the control flow. A block guarded by
        // step<=X is entered for every step up to X, so jumping to a step runs that block and
        // every later one unless one of them continues. Every value from STEP_ERROR upward counts
        // as an error.
        const int STEP_FETCH=1;
        const int STEP_LEFT=2;
        const int STEP_CONDITION=3;
        const int STEP_CONDITION_TRUE=4;
        const int STEP_CONDITION_FALSE=5;
        const int STEP_COMMAND=6;
        const int STEP_COMMAND_ERROR=7;
        // The steps from STEP_DATA_MARK to STEP_DATA_END parse the rest of a DATA=, SET= or WORK=
        // line in this order: the optional mark group, the name and size group, the optional
        // single-brace groups, an optional {{...}} section, and then the trailing title text.
        const int STEP_DATA_MARK=8;
        const int STEP_DATA_NAME=9;
        const int STEP_DATA_CHECK=10;
        const int STEP_SECTION1_START=11;
        const int STEP_SECTION1_SCAN=12;
        const int STEP_DATA_END=13;
        // STEP_NEXT advances by one triple and falls into STEP_COPY_RETURN. The three repeat steps
        // set program_cnt back to a loop start instead.
        const int STEP_NEXT=14;
        const int STEP_COPY_RETURN=15;
        const int STEP_REPEAT_NEXT=16;
        const int STEP_REPEAT0_NEXT=17;
        const int STEP_REPEAT2_NEXT=18;
        const int STEP_PROGRAM_END=19;
        const int STEP_BEGIN2=20;
        // STEP_ERROR and the five specific error steps after it all end the loop. The specific
        // steps only decide which message is built after the loop.
        const int STEP_ERROR=21;
        const int STEP_NAME_ERROR=22;
        const int STEP_TYPE1_ERROR=23;
        const int STEP_TYPE2_ERROR=24;
        const int STEP_MARK_ERROR=25;
        const int STEP_FILLER_ERROR=26;
        // Holds the dot_string_s form of the current field name. It must survive from
        // STEP_DATA_NAME to STEP_DATA_END, where it is tested for the Z_ prefix and added to the
        // key and data name lists.
        string dot_name_s="";
        // Out parameters that receive the type character returned along with a resolved $ value.
        ii_zz_l set_type_n=new ii_zz_l();
        ii_zz_l old_type_n=new ii_zz_l();
        // Tracks '|' chains of conditions on one line. The value 0 means no chain, 1 means every
        // alternative so far was false, and 2 means an earlier alternative was true, so a later
        // false one is ignored.
        int bar_state=0;
        // A % condition ends at the first '+' or '-', and that sign also states the switch value
        // the condition expects.
        char[] sign_chars={'+','-'};
        string file_no_s="";
        string switch_s="";
        string form_s="";
        // General scratch index. Several branches also store sw_check_i results in it. The mark
        // error message relies on it still holding the position of the rejected mark character.
        int idx=0;
        int idx2=0;
        // Cursor positions inside the current line. They cut a {{...}} section out of the line and
        // restore the cursor after a tentative second-brace match.
        int section_end=0;
        int brace_pos=0;
        int section_start=0;
        // Parts of a SET label: '+' for key fields or '*' otherwise, then '#' for enterable fields
        // or '='.
        string key_mark_s="";
        string input_mark_s="";
        string label_s="";
        int data_cnt=0;
        int set_cnt=0;
        int pos=0;
        int tab_pos=0;
        int label_len=0;
        int set_column=1;
        int set_line=4;
        // Each flag stays zero until the first CHECK1, CHECK2, TITLE or MESSAGE line of the
        // current section. That first line replaces the section's text and later lines append to
        // it.
        int check1_flag=0;
        int check2_flag=0;
        int title_flag=0;
        int message_flag=0;
        int step=0;
        bool ok=false;
        ii_zz_l temp_n;
        // Set to 9 when a dictionary field's table is its own, or when no & alias was found. A
        // value of 9 later clears the field's checks and its section.
        int dict_state=0;
        ii_zz_l sya_n;
        ii_zz_l at_n;
        ii_zz_l ast_n;
        ii_zz_l amp_n;
        ii_zz_l dict_table_n;
        ii_zz_l own_table_n;
        ii_zz_l table_value_n;
        ii_zz_l table_type_n;
        // Stays true until the first '@' field of the forms is met. That field fixes the line of
        // the START item, data_a[0], and is where indent is applied.
        bool first_tab=true;
        // Minimum starting column for the first form field: 13 for INPUT, 2 for OUTPUT with C_0,
        // otherwise 0. It is zeroed once it has been used.
        int indent=0;
        int form_column=0;
        int field_length=0;
        string form_line_s="";
        int blank_cnt=0;
        ii_data_l form_item_n;
        ii_data_l field_n;
        // Counts the non-digit columns taken out of an '@' run when a numeric field gets its width
        // from the form.
        int edit_cnt=0;
        int line_no=0;
        string copy_sql_s="";
        // Every piece of per-run state is reset here, so each call starts at begin_line with no
        // open section, no loops, no copies and default screen geometry.
        displayHelper.prog_save_s="";
        sw_data=SW_NON;
        sw_comment=0;
        sw_comment2=0;
        column=0;
        line=begin_line;
        name_start=0;
        name2_start=0;
        repeat_start=0;
        repeat_max=0;
        repeat_cnt=0;
        repeat2_start=0;
        repeat2_max=0;
        repeat2_cnt=0;
        repeat0_start=0;
        repeat0_max=0;
        repeat0_cnt=0;
        program_cnt=0;
        set_input_start=0;
        // In these chained assignments -1 means "no such item yet". Later code tests for -1 before
        // indexing with these values.
        keyboard_start_cnt=keyboard_cnt=-1;
        now_cnt=0;
        sw_program_next=0;
        // data_input_end_cnt and set_input_end_cnt stay -1 unless an enterable DATA or SET field
        // is defined. The fixup at program end checks for -1 before it uses them.
        data_key_cnt=data_input_end_cnt=set_input_end_cnt=-1;
        set_input_start=0;
        click_set_top=-1;
        click_set_bottom=-1;
        click_data_top=-1;
        click_data_bottom=-1;
        sw_x_scroll=0;
        line_start=4;
        line_occurs=0;
        line_offset=1;
        column_max=0;
        column_occurs=0;
        form_column_offset=0;
        column_offset=0;
        scroll_cnt_start=0;
        // Both scroll tops start at max_value, so no line counts as scrollable until a layout
        // branch sets a real top.
        scroll_x_line_top=scroll_y_line_top=displayHelper.max_value();
        record_max=sw_y_scroll=0;
        record_start_cnt=record_cnt=1;
        sw_set_input_b=false;
        sw_set_key_input_b=false;
        page_now=0;
        page_max=0;
        line_now=1;
        // Screen bounds start at the helper's Y_MAX and X_MAX. form_high_v, form_width_v and the
        // list layout adjust them once the forms are known.
        line_max=form_y_max=displayHelper.Y_MAX;
        column_max=form_x_max=form_right_max=scroll_cnt_max=displayHelper.X_MAX;
        program_s="";
        w_data_dummy_s_n.s="";
        wmi_s="";
        code39_s="";
        digit11_s="";
        jan_s="";
        full_size_s="";
        page_s="";
        displayHelper.sw_program=-1;
        sw_resize_b=false;
        sw_form=0;
        sw_caret_keep=0;
        form_occurs_start=-1;
        data_start=1;
        set_start=0;
        // Host program kinds 'M' and 'T' have no PROGRAM= selection. program_no starts at 1 and
        // program_s at NOT, so commands that are skipped while program_s is empty run from the
        // first line.
        if(displayHelper.equal_b(host.program_c,'M','T'))
        {
            program_no=1;
            program_s="NOT";
        }
        else
        {
            program_no=0;
        }
        // 'T' runs also open the BEGIN section at once, with menu permissions, so '=' lines have a
        // target without any section keyword.
        if('T'==host.program_c)
        {
            job_permission_default_s=job_permission_s=sql_permission_s=displayHelper.menu_permission_s;
            sw_data=SW_ETC;
            section_data_n=w_data_n=(ii_data_l)displayHelper.get_n(EtcItems,BEGIN);
            program_s="NOT";
        }
        step=0;
        // The loop ends only through a break with an error step or through a return. Each pass
        // either continues with a new step or falls through the step blocks down to the next
        // fetch.
        while(true)
        {
            // Loads the triple at program_cnt. bar_state is cleared here so that an OR chain never
            // reaches across two lines.
            if(step<=STEP_FETCH)
            {
                bar_state=0;
                // The script ends when no COPY is active and program_cnt has reached
                // program_a_max. Rows that COPY=@ appends to program_a lie beyond that bound and
                // are reached only through a copy jump. A pending join is closed first so that
                // join_after_v also runs for the last join.
                if(0==displayHelper.count(copy_end_a)&&program_cnt>=displayHelper.program_a_max)
                {
                    if(!displayHelper.equal_b(join_cmd_s,""))
                    {
                        join_after_v();
                    }
                    displayHelper.prog_s_n.s=seq_s=file_no_s="";
                    step=STEP_PROGRAM_END;
                    continue;
                }
                // program_cnt is past the physical end of program_a. The code goes straight to
                // STEP_NEXT, whose copy-return check can resume an active COPY.
                if(!(program_cnt<displayHelper.count(displayHelper.program_a)))
                {
                    step=STEP_NEXT;
                    continue;
                }
                // program_a holds flat triples of file number, sequence number and statement text.
                // This is why program_cnt always moves in steps of 3 and saved positions are
                // written as program_cnt+3.
                file_no_s=(string)displayHelper.get_n(displayHelper.program_a,program_cnt);
                seq_s=displayHelper.trim_s((string)displayHelper.get_n(displayHelper.program_a,program_cnt+1));
                displayHelper.prog_s_n.s=displayHelper.trim_s((string)displayHelper.get_n(displayHelper.program_a,program_cnt+2));
                // Inside a REPEAT0 loop, '$$', '$-' and '$+' become repeat0_cnt, one less, and one
                // more. Otherwise they use repeat2_cnt. With repeat0_cnt 3, 'A$$B$+' becomes
                // 'A3B4'.
                if(0!=repeat0_cnt)
                {
                    displayHelper.prog_s_n.s=displayHelper.replace_s(displayHelper.replace_s(displayHelper.replace_s(displayHelper.prog_s_n.s,"$$",""+repeat0_cnt),"$-",""+(repeat0_cnt-1)),"$+",""+(repeat0_cnt+1));
                }
                else if(0!=repeat2_cnt)
                {
                    displayHelper.prog_s_n.s=displayHelper.replace_s(displayHelper.replace_s(displayHelper.replace_s(displayHelper.prog_s_n.s,"$$",""+repeat2_cnt),"$-",""+(repeat2_cnt-1)),"$+",""+(repeat2_cnt+1));
                }
                // '##', '#-' and '#+' use repeat_cnt and are applied on top of the $ forms, so one
                // line can use both loop levels.
                if(0!=repeat_cnt)
                {
                    displayHelper.prog_s_n.s=displayHelper.replace_s(displayHelper.replace_s(displayHelper.replace_s(displayHelper.prog_s_n.s,"##",""+repeat_cnt),"#-",""+(repeat_cnt-1)),"#+",""+(repeat_cnt+1));
                }
                // '~~' is replaced first, so text such as '~~+' yields the menu permission
                // followed by a plain '+' rather than permission plus part_s.
                displayHelper.prog_s_n.s=displayHelper.replace_s(displayHelper.prog_s_n.s,"~~",displayHelper.menu_permission_s);
                displayHelper.prog_s_n.s=displayHelper.replace_s(displayHelper.prog_s_n.s,"~+",displayHelper.menu_permission_s+displayHelper.part_s);
                displayHelper.prog_s_n.s=displayHelper.replace_s(displayHelper.prog_s_n.s,"~-",displayHelper.part_s);
                // Parsing starts again at the beginning of the new statement.
                displayHelper.prog_n.i=0;
            }
            // This block runs for each new line and again after every condition prefix that was
            // passed. Line markers are therefore recognised after a condition as well as at the
            // start of the line.
            if(step<=STEP_LEFT)
            {
                // Lines starting with '*' are comments.
                if(displayHelper.prog_left_b("*"))
                {
                    step=STEP_NEXT;
                    continue;
                }
                // COMMENT_BEGIN and COMMENT2_BEGIN open block comments. COMMENT_END closes both
                // kinds, COMMENT2_END only the second. The marker lines themselves may carry
                // condition prefixes.
                if(displayHelper.prog_left_b("COMMENT_BEGIN"))
                {
                    sw_comment=1;
                    step=STEP_NEXT;
                    continue;
                }
                if(displayHelper.prog_left_b("COMMENT2_BEGIN"))
                {
                    sw_comment2=1;
                    step=STEP_NEXT;
                    continue;
                }
                if(displayHelper.prog_left_b("COMMENT_END"))
                {
                    sw_comment=0;
                    sw_comment2=0;
                    step=STEP_NEXT;
                    continue;
                }
                if(displayHelper.prog_left_b("COMMENT2_END"))
                {
                    sw_comment2=0;
                    step=STEP_NEXT;
                    continue;
                }
                // Inside a comment block the line goes to condition parsing only. The condition
                // step then sends it to STEP_NEXT, so '=' lines and commands are never run there.
                if(1==sw_comment||1==sw_comment2)
                {
                    step=STEP_CONDITION;
                    continue;
                }
                // An '=' line continues the current section: the rest of the line plus a line
                // break is appended to section2_s of section_data_n. Such lines are ignored before
                // a program is selected and are an error before any section has been opened.
                if(displayHelper.prog_left_b("="))
                {
                    if(displayHelper.equal_b(program_s,""))
                    {
                        step=STEP_NEXT;
                        continue;
                    }
                    if(SW_NON==sw_data)
                    {
                        displayHelper.err_s="Not after DATA=,SET=,SQL=,START,STOP_BEFORE,STOP_AFTER,BEGIN_END,END";
                        step=STEP_ERROR;
                        break;
                    }
                    section_data_n.section2_s=section_data_n.section2_s+displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i)+displayHelper.new_line_s();
                    // A BEGIN_END section writes each continuation line into both the BEGIN item,
                    // which is section_data_n, and the END item.
                    if(SW_BEGIN_END==sw_data)
                    {
                        ii_data_l end_n=(ii_data_l)displayHelper.get_n(EtcItems,END);
                        end_n.section2_s=end_n.section2_s+displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i)+displayHelper.new_line_s();
                    }
                    step=STEP_NEXT;
                    continue;
                }
            }
            if(step<=STEP_CONDITION)
            {
                // '%NAME+' or '%NAME-' tests switch NAME in displayHelper.sw_a. A missing sign or
                // an empty name is an error. A stored '-' is kept, and any other stored value or
                // an unknown name counts as '+'. The test is true when the written sign matches:
                // with NAME stored as '-', '%NAME-' is true and '%NAME+' is false.
                if(displayHelper.prog_left_b("%"))
                {
                    idx=displayHelper.index_any(displayHelper.prog_s_n.s,sign_chars,displayHelper.prog_n.i);
                    if(displayHelper.equal_b(idx,-1,displayHelper.prog_n.i))
                    {
                        step=STEP_ERROR;
                        break;
                    }
                    switch_s=displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i,idx-displayHelper.prog_n.i);
                    if(host.get_name_b(displayHelper.sw_a,switch_s))
                    {
                        switch_s=host.get_name_data_n.data_s;
                        if(!displayHelper.equal_b(switch_s,"-"))
                        {
                            switch_s="+";
                        }
                    }
                    else
                    {
                        switch_s="+";
                    }
                    // The cursor moves past the sign so the next marker is read from there.
                    displayHelper.prog_n.i=idx+1;
                    if(displayHelper.get_c(displayHelper.prog_s_n.s,idx)==displayHelper.get_c(switch_s,0))
                    {
                        step=STEP_CONDITION_TRUE;
                    }
                    else
                    {
                        step=STEP_CONDITION_FALSE;
                    }
                }
                else
                {
                    // A leading run of digits is checked by sw_check_i, with the run's length and
                    // repeat_cnt rendered at that length. A result of 2 routes to the true branch
                    // and 1 to the false branch. Any other result means this prefix did not apply,
                    // and the next kind of test is tried.
                    idx=displayHelper.prog_n.i;
                    while(displayHelper.length(displayHelper.prog_s_n.s)>idx&&'0'<=displayHelper.get_c(displayHelper.prog_s_n.s,idx)&&!('9'<displayHelper.get_c(displayHelper.prog_s_n.s,idx)))
                    {
                        idx++;
                    }
                    if(idx!=displayHelper.prog_n.i)
                    {
                        // idx is reused to hold the sw_check_i result, which is what the test for
                        // 1 below reads.
                        if(2==(idx=sw_check_i(idx-displayHelper.prog_n.i,""+displayHelper.to_string_s(repeat_cnt,idx-displayHelper.prog_n.i),"")))
                        {
                            step=STEP_CONDITION_TRUE;
                            continue;
                        }
                        if(1==idx)
                        {
                            step=STEP_CONDITION_FALSE;
                            continue;
                        }
                    }
                    // '$digits' works the same way, against repeat0_cnt while a REPEAT0 loop runs
                    // and otherwise against repeat2_cnt.
                    if(displayHelper.prog_left_b("$"))
                    {
                        idx=displayHelper.prog_n.i;
                        while(displayHelper.length(displayHelper.prog_s_n.s)>idx&&'0'<=displayHelper.get_c(displayHelper.prog_s_n.s,idx)&&!('9'<displayHelper.get_c(displayHelper.prog_s_n.s,idx)))
                        {
                            idx++;
                        }
                        if(idx!=displayHelper.prog_n.i)
                        {
                            if(0!=repeat0_cnt)
                            {
                                if(2==(idx=sw_check_i(idx-displayHelper.prog_n.i,""+displayHelper.to_string_s(repeat0_cnt,idx-displayHelper.prog_n.i),"")))
                                {
                                    step=STEP_CONDITION_TRUE;
                                    continue;
                                }
                            }
                            else if(2==(idx=sw_check_i(idx-displayHelper.prog_n.i,""+displayHelper.to_string_s(repeat2_cnt,idx-displayHelper.prog_n.i),"")))
                            {
                                step=STEP_CONDITION_TRUE;
                                continue;
                            }
                            if(1==idx)
                            {
                                step=STEP_CONDITION_FALSE;
                                continue;
                            }
                        }
                    }
                    // The remaining prefix tests go through sw_check_i with fixed codes and, in
                    // turn, os_c with db_c, lang_s, program_s, test_s and the menu kind. Each
                    // else-if runs only when the previous call returned neither 1 nor 2, so the
                    // first test that decides wins.
                    if(2==(idx=sw_check_i(1,""+displayHelper.os_c,""+displayHelper.db_c)))
                    {
                        step=STEP_CONDITION_TRUE;
                    }
                    else if(1==idx)
                    {
                        step=STEP_CONDITION_FALSE;
                    }
                    else if(2==(idx=sw_check_i(2,displayHelper.lang_s,"")))
                    {
                        step=STEP_CONDITION_TRUE;
                    }
                    else if(1==idx)
                    {
                        step=STEP_CONDITION_FALSE;
                    }
                    else if(2==(idx=sw_check_i(3,program_s,"")))
                    {
                        step=STEP_CONDITION_TRUE;
                    }
                    else if(1==idx)
                    {
                        step=STEP_CONDITION_FALSE;
                    }
                    else if(2==(idx=sw_check_i(4,displayHelper.test_s,"")))
                    {
                        step=STEP_CONDITION_TRUE;
                    }
                    else if(1==idx)
                    {
                        step=STEP_CONDITION_FALSE;
                    }
                    else if(2==(idx=sw_check_i(5,program_s,"")))
                    {
                        step=STEP_CONDITION_TRUE;
                    }
                    else if(1==idx)
                    {
                        step=STEP_CONDITION_FALSE;
                    }
                    else if(2==(idx=sw_check_i(6,program_s,"")))
                    {
                        step=STEP_CONDITION_TRUE;
                    }
                    else if(1==idx)
                    {
                        step=STEP_CONDITION_FALSE;
                    }
                    else if(2==(idx=sw_check_i(10,"MENU_"+displayHelper.menu_kind_s,"")))
                    {
                        step=STEP_CONDITION_TRUE;
                    }
                    else if(1==idx)
                    {
                        step=STEP_CONDITION_FALSE;
                    }
                    else if(2==(idx=sw_check_i(11,"MENU_"+displayHelper.menu_kind_s,"")))
                    {
                        step=STEP_CONDITION_TRUE;
                    }
                    else if(1==idx)
                    {
                        step=STEP_CONDITION_FALSE;
                    }
                    else if(1==sw_comment||1==sw_comment2||1==bar_state)
                    {
                        step=STEP_NEXT;
                    }
                    else
                    {
                        step=STEP_COMMAND;
                    }
                }
            }
            else if(step<=STEP_CONDITION_TRUE)
            {
                // After a true test, a following '|' sets bar_state to 2 so the next alternative
                // can no longer reject the line. Without '|' the chain ends. Either way the rest
                // of the line is parsed again from STEP_LEFT.
                if(displayHelper.prog_left_b("|"))
                {
                    bar_state=2;
                }
                else
                {
                    bar_state=0;
                }
                step=STEP_LEFT;
            }
            else if(step<=STEP_CONDITION_FALSE)
            {
                // After a false test there are three cases. A following '|' keeps the chain alive,
                // with bar_state 1 if nothing was true yet. If an earlier alternative was true
                // (bar_state 2), this false one is ignored. Otherwise the whole line is skipped.
                // Example: for 'A|B CMD', CMD runs when A is false and B is true, and is skipped
                // when both are false.
                if(displayHelper.prog_left_b("|"))
                {
                    if(0==bar_state)
                    {
                        bar_state=1;
                    }
                    step=STEP_LEFT;
                }
                else if(2==bar_state)
                {
                    bar_state=0;
                    step=STEP_LEFT;
                }
                else
                {
                    step=STEP_NEXT;
                }
            }
            else
            {
                if(step<=STEP_COMMAND)
                {
                    // In a MENU script with a program selected, bare section keywords point
                    // section_data_n, the target of '=' lines, at a fixed item. prog_left_b
                    // matches prefixes, so BEGIN_END is tried before BEGIN and STOP_BEFORE before
                    // STOP. START is taken from data_a, the others from EtcItems.
                    if(displayHelper.equal_b(displayHelper.main_program_s,"MENU")&&!displayHelper.equal_b(program_s,""))
                    {
                        if(displayHelper.prog_left_b("START"))
                        {
                            sw_data=SW_START;
                            section_data_n=w_data_n=(ii_data_l)displayHelper.get_n(data_a,START);
                            step=STEP_NEXT;
                            continue;
                        }
                        if(displayHelper.prog_left_b("STOP_BEFORE"))
                        {
                            sw_data=SW_ETC;
                            section_data_n=w_data_n=(ii_data_l)displayHelper.get_n(EtcItems,STOP_BEFORE);
                            step=STEP_NEXT;
                            continue;
                        }
                        if(displayHelper.prog_left_b("STOP_AFTER")||displayHelper.prog_left_b("STOP"))
                        {
                            sw_data=SW_ETC;
                            section_data_n=w_data_n=(ii_data_l)displayHelper.get_n(EtcItems,STOP_AFTER);
                            step=STEP_NEXT;
                            continue;
                        }
                        if(displayHelper.prog_left_b("BEGIN_END"))
                        {
                            sw_data=SW_BEGIN_END;
                            section_data_n=w_data_n=(ii_data_l)displayHelper.get_n(EtcItems,BEGIN);
                            step=STEP_NEXT;
                            continue;
                        }
                        if(displayHelper.prog_left_b("BEGIN"))
                        {
                            sw_data=SW_ETC;
                            section_data_n=w_data_n=(ii_data_l)displayHelper.get_n(EtcItems,BEGIN);
                            step=STEP_NEXT;
                            continue;
                        }
                        if(displayHelper.prog_left_b("END"))
                        {
                            sw_data=SW_ETC;
                            section_data_n=w_data_n=(ii_data_l)displayHelper.get_n(EtcItems,END);
                            step=STEP_NEXT;
                            continue;
                        }
                        if(displayHelper.prog_left_b("COLOR"))
                        {
                            sw_data=SW_ETC;
                            section_data_n=w_data_n=(ii_data_l)displayHelper.get_n(EtcItems,COLOR);
                            step=STEP_NEXT;
                            continue;
                        }
                    }
                    // Every other command has the form NAME=value. The word before '=' becomes
                    // cmd_s and the value is read from the cursor onward. A line without such a
                    // word is ignored before a program is selected and otherwise goes to the
                    // command error step.
                    ok=displayHelper.prog_word_b(statement,"=");
                    cmd_s=statement.s;
                    if(!ok)
                    {
                        if(displayHelper.equal_b(program_s,""))
                        {
                            step=STEP_NEXT;
                            continue;
                        }
                        step=STEP_COMMAND_ERROR;
                        continue;
                    }
                    cmd_s=displayHelper.to_upper_s(cmd_s);
                    // JOIN_KEY needs an open join of a kind other than COMMA. Its text is appended
                    // to join_key_s without a separator, and the comma-separated total may not
                    // have more parts than join_key_my_a holds keys.
                    if(displayHelper.equal_b(cmd_s,"JOIN_KEY"))
                    {
                        if(displayHelper.equal_b(program_s,""))
                        {
                            step=STEP_NEXT;
                            continue;
                        }
                        if(displayHelper.equal_b(join_cmd_s,"","COMMA"))
                        {
                            displayHelper.err_s="\"INNER=,LEFT=,RIGHT=,FULL=\" is not found";
                            step=STEP_ERROR;
                            break;
                        }
                        join_key_s+=displayHelper.trim_s(displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i));
                        keyParts=displayHelper.split_sx(join_key_s,',');
                        if(displayHelper.count(keyParts)>displayHelper.count(join_key_my_a))
                        {
                            displayHelper.err_s="INDEX COUNT("+displayHelper.count(join_key_my_a)+") OVER";
                            step=STEP_ERROR;
                            break;
                        }
                        step=STEP_NEXT;
                        continue;
                    }
                    // JOIN_ON and JOIN_WHERE lines share join_on_s and are joined with line
                    // breaks.
                    if(displayHelper.equal_b(cmd_s,"JOIN_ON","JOIN_WHERE"))
                    {
                        if(displayHelper.equal_b(program_s,""))
                        {
                            step=STEP_NEXT;
                            continue;
                        }
                        if(displayHelper.equal_b(join_cmd_s,"","COMMA"))
                        {
                            displayHelper.err_s="\"INNER=,LEFT=,RIGHT=,FULL=\" is not found";
                            step=STEP_ERROR;
                            break;
                        }
                        join_on_s=join_on_s+(displayHelper.equal_b(join_on_s,"")?"":displayHelper.new_line_s())+displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i);
                        step=STEP_NEXT;
                        continue;
                    }
                    // Any command other than JOIN_KEY, JOIN_ON or JOIN_WHERE ends the join being
                    // defined, including a new join command, so join_after_v runs once per join.
                    if(!displayHelper.equal_b(join_cmd_s,""))
                    {
                        join_after_v();
                    }
                    // STEP_COMMAND acts as a marker here. Every case below replaces it, so a step
                    // still equal to STEP_COMMAND after the switch means cmd_s was not one of
                    // these commands. Inside this switch, break only leaves the switch.
                    step=STEP_COMMAND;
                    switch(cmd_s)
                    {
                        // COPY=name runs a NAME= block, or a stored '@' block, like a subroutine
                        // call. The value passes through host.edit_b, is read into name_copy_s_n,
                        // and is trimmed by space_cut_v before the lookup.
                        case "COPY":
                        {
                            host.edit_b(displayHelper.prog_s_n,displayHelper.prog_s_n.s);
                            if(!data_set_b(name_copy_s_n))
                            {
                                step=STEP_ERROR;
                                break;
                            }
                            host.space_cut_v(name_copy_s_n);
                            if(-1==(idx=displayHelper.index(name_a,name_copy_s_n.s)))
                            {
                                // '@' names that were not defined by NAME= are loaded once from
                                // the database. They are cached in copy_etc_name_a together with
                                // their start and end positions in program_a.
                                if(displayHelper.starts_with_b(name_copy_s_n.s,"@"))
                                {
                                    if(-1==(idx=displayHelper.index(displayHelper.copy_etc_name_a,name_copy_s_n.s)))
                                    {
                                        // The query selects the rows for the name without its '@',
                                        // with single quotes doubled for the SQL literal.
                                        // host.db_n supplies the substring syntax, and TRIM gets
                                        // an 'R' prefix unless db_c is 'F'. Three values are
                                        // selected per row, matching the triple layout of
                                        // program_a.
                                        copy_sql_s="SELECT '9',"+host.db_n.substr_s+"(ZZZZZZ_KEY2"+host.db_n.from_s+"26"+host.db_n.for_s+"5),ZZZZZZ_ETC FROM "+host.sql_n.m_real_dbo_zzzzzz_s()+"_ETC_TABLE WHERE ZZZZZZ_KEY1='ZZZZZZ_COPY' AND "+('F'==displayHelper.db_c?"":"R")+"TRIM("+host.db_n.substr_s+"(ZZZZZZ_KEY2"+host.db_n.from_s+"1"+host.db_n.for_s+"25))='"+displayHelper.replace_s(displayHelper.substring_s(name_copy_s_n.s,1),"'","''")+"' AND Z_CANCEL=' ' ORDER BY 2";
                                        if(0!=host.sql_n.sql_dbo_zzzz(copy_sql_s))
                                        {
                                            displayHelper.err_s="REAL ZZZZZZ_ETC_TABLE(ZZZZZZ_COPY)\""+displayHelper.substring_s(name_copy_s_n.s,1)+"\" is program error";
                                            step=STEP_ERROR;
                                            break;
                                        }
                                        if(0==displayHelper.count(host.sql_n.sql_a))
                                        {
                                            displayHelper.err_s="REAL ZZZZZZ_ETC_TABLE(ZZZZZZ_COPY)\""+displayHelper.substring_s(name_copy_s_n.s,1)+"\" is not found";
                                            step=STEP_ERROR;
                                            break;
                                        }
                                        // The fetched values are appended after everything else in
                                        // program_a, and their start and end are recorded. idx is
                                        // then set to the new cache entry.
                                        displayHelper.add_v(displayHelper.copy_etc_name_a,name_copy_s_n.s);
                                        displayHelper.add_v(displayHelper.copy_etc_start_a,displayHelper.count(displayHelper.program_a));
                                        for(idx=0;idx<displayHelper.count(host.sql_n.sql_a);idx++)
                                        {
                                            displayHelper.add_v(displayHelper.program_a,displayHelper.get_n(host.sql_n.sql_a,idx));
                                        }
                                        displayHelper.clear_v(host.sql_n.sql_a);
                                        displayHelper.add_v(displayHelper.copy_etc_end_a,displayHelper.count(displayHelper.program_a));
                                        idx=displayHelper.count(displayHelper.copy_etc_end_a)-1;
                                    }
                                    // Whether freshly loaded or cached, the '@' block is also
                                    // registered in name_a, so later COPY lines find it directly.
                                    // idx then points at that entry.
                                    displayHelper.add_v(name_a,displayHelper.get_n(displayHelper.copy_etc_name_a,idx));
                                    displayHelper.add_v(name_start_a,displayHelper.get_n(displayHelper.copy_etc_start_a,idx));
                                    displayHelper.add_v(name_end_a,displayHelper.get_n(displayHelper.copy_etc_end_a,idx));
                                    idx=displayHelper.count(name_end_a)-1;
                                }
                                else
                                {
                                    displayHelper.err_s="\"NAME="+name_copy_s_n.s+"\" is not found";
                                    step=STEP_ERROR;
                                    break;
                                }
                            }
                            // A block whose end is not after its start has no lines and is
                            // skipped.
                            if(!((int)displayHelper.get_n(name_end_a,idx)>(int)displayHelper.get_n(name_start_a,idx)))
                            {
                                step=STEP_NEXT;
                                break;
                            }
                            displayHelper.add_v(copy_save_a,program_cnt+3);
                            displayHelper.add_v(copy_end_a,(int)displayHelper.get_n(name_end_a,idx));
                            program_cnt=(int)displayHelper.get_n(name_start_a,idx);
                            step=STEP_FETCH;
                            break;
                        }
                        // DICTIONARY=table loads dictionary entries into table_a through
                        // host.sql_n.set_dictionary. A nonzero result is an error.
                        case "DICTIONARY":
                        {
                            if(displayHelper.equal_b(program_s,""))
                            {
                                step=STEP_NEXT;
                                break;
                            }
                            host.edit_b(displayHelper.prog_s_n,displayHelper.prog_s_n.s);
                            if(!data_set_b(statement))
                            {
                                step=STEP_ERROR;
                                break;
                            }
                            if(0!=host.sql_n.set_dictionary(table_a,statement.s,displayHelper.inp_out_s))
                            {
                                step=STEP_ERROR;
                                break;
                            }
                            step=STEP_NEXT;
                            break;
                        }
                        // Each FORM0 or FORM1 line adds one screen line to form_a. The first FORM0
                        // records in form_occurs_start where the repeated record part of the form
                        // begins. sw_form=1 lets a later FORM2 extend this line.
                        case "FORM0":
                        case "FORM1":
                        {
                            if(displayHelper.equal_b(program_s,""))
                            {
                                step=STEP_NEXT;
                                break;
                            }
                            if('T'==host.program_c)
                            {
                                displayHelper.err_s="time not use";
                                step=STEP_ERROR;
                                break;
                            }
                            if(displayHelper.equal_b(cmd_s,"FORM0")&&-1==form_occurs_start)
                            {
                                form_occurs_start=displayHelper.count(form_a);
                            }
                            displayHelper.add_v(form_a,displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i));
                            sw_form=1;
                            step=STEP_NEXT;
                            break;
                        }
                        // FORM2 appends its text to the last form line, so a long line can be
                        // split. It needs an earlier FORM0 or FORM1 that has not been extended
                        // yet, and it clears sw_form so only one FORM2 extends each line.
                        case "FORM2":
                        {
                            if(displayHelper.equal_b(program_s,""))
                            {
                                step=STEP_NEXT;
                                break;
                            }
                            if('T'==host.program_c)
                            {
                                displayHelper.err_s="time not use";
                                step=STEP_ERROR;
                                break;
                            }
                            if(1!=sw_form)
                            {
                                displayHelper.err_s="Not after FORM0,FORM1 =";
                                step=STEP_ERROR;
                                break;
                            }
                            displayHelper.set_v(form_a,displayHelper.count(form_a)-1,(string)displayHelper.get_n(form_a,displayHelper.count(form_a)-1)+displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i));
                            sw_form=0;
                            step=STEP_NEXT;
                            break;
                        }
                        // LINE=n sets line_default, which the list layout later uses as the upper
                        // limit for line_occurs.
                        case "LINE":
                        {
                            if(displayHelper.equal_b(program_s,""))
                            {
                                step=STEP_NEXT;
                                break;
                            }
                            if('T'==host.program_c)
                            {
                                displayHelper.err_s="time not use";
                                step=STEP_ERROR;
                                break;
                            }
                            host.edit_b(displayHelper.prog_s_n,displayHelper.prog_s_n.s);
                            if(!data_set_b(statement))
                            {
                                step=STEP_ERROR;
                                break;
                            }
                            line_default=displayHelper.to_int(statement.s,'0',0,1);
                            // to_int reports through return_b whether the conversion was accepted.
                            if(!displayHelper.return_b)
                            {
                                step=STEP_ERROR;
                                break;
                            }
                            step=STEP_NEXT;
                            break;
                        }
                        // NAME=x starts a named block on the next line, and the next NAME or NAME2
                        // line closes it. An open NAME2 block and an open NAME block are both
                        // closed here, with the current line as their exclusive end. Blocks with
                        // no lines and duplicate names are rejected, and a NAME line with an empty
                        // name only closes blocks. Example: NAME=A at 9 and NAME= at 21 register A
                        // as 12..21.
                        case "NAME":
                        {
                            if(0!=name2_start)
                            {
                                if(name2_start==program_cnt)
                                {
                                    displayHelper.err_s="NAME="+name2_name_n.s+" is Space";
                                    step=STEP_ERROR;
                                    break;
                                }
                                displayHelper.add_v(name_a,name2_name_n.s);
                                displayHelper.add_v(name_start_a,name2_start);
                                displayHelper.add_v(name_end_a,program_cnt);
                                name2_start=0;
                            }
                            if(0!=name_start)
                            {
                                if(name_start==program_cnt)
                                {
                                    displayHelper.err_s="NAME="+name_name_n.s+" is Space";
                                    step=STEP_ERROR;
                                    break;
                                }
                                displayHelper.add_v(name_a,name_name_n.s);
                                displayHelper.add_v(name_start_a,name_start);
                                displayHelper.add_v(name_end_a,program_cnt);
                                name_start=0;
                            }
                            host.edit_b(displayHelper.prog_s_n,displayHelper.prog_s_n.s);
                            if(!data_set_b(name_name_n))
                            {
                                step=STEP_ERROR;
                                break;
                            }
                            host.space_cut_v(name_name_n);
                            if(-1!=displayHelper.index(name_a,name_name_n.s))
                            {
                                displayHelper.err_s="Same NAME="+name_name_n.s+" is found";
                                step=STEP_ERROR;
                                break;
                            }
                            if(!displayHelper.equal_b(name_name_n.s,""))
                            {
                                name_start=program_cnt+3;
                            }
                            step=STEP_NEXT;
                            break;
                        }
                        // NAME2 works like NAME but is ignored while a COPY runs, closes only an
                        // open NAME2 block, and may not reuse the current NAME block's name.
                        case "NAME2":
                        {
                            if(displayHelper.count(copy_save_a)>0)
                            {
                                step=STEP_NEXT;
                                break;
                            }
                            if(0!=name2_start)
                            {
                                if(name2_start==program_cnt)
                                {
                                    displayHelper.err_s="NAME="+name2_name_n.s+" is Space";
                                    step=STEP_ERROR;
                                    break;
                                }
                                displayHelper.add_v(name_a,name2_name_n.s);
                                displayHelper.add_v(name_start_a,name2_start);
                                displayHelper.add_v(name_end_a,program_cnt);
                                name2_start=0;
                            }
                            host.edit_b(displayHelper.prog_s_n,displayHelper.prog_s_n.s);
                            if(!data_set_b(name2_name_n))
                            {
                                step=STEP_ERROR;
                                break;
                            }
                            host.space_cut_v(name2_name_n);
                            if(-1!=displayHelper.index(name_a,name2_name_n.s)||!displayHelper.equal_b(name2_name_n.s,"")&&displayHelper.equal_b(name_name_n.s,name2_name_n.s))
                            {
                                displayHelper.err_s="Same name="+name2_name_n.s+" is found";
                                step=STEP_ERROR;
                                break;
                            }
                            if(!displayHelper.equal_b(name2_name_n.s,""))
                            {
                                name2_start=program_cnt+3;
                            }
                            step=STEP_NEXT;
                            break;
                        }
                        // Once host.check_permission_b accepts the value, it replaces the job,
                        // default and SQL permission strings. Not allowed in menu ('M') or time
                        // ('T') scripts.
                        case "PERMISSION":
                        case "JOB_PERMISSION":
                        {
                            if(displayHelper.equal_b(program_s,""))
                            {
                                step=STEP_NEXT;
                                break;
                            }
                            if('M'==host.program_c)
                            {
                                displayHelper.err_s="i?_menu.txt not use";
                                step=STEP_ERROR;
                                break;
                            }
                            if('T'==host.program_c)
                            {
                                displayHelper.err_s="time not use";
                                step=STEP_ERROR;
                                break;
                            }
                            host.edit_b(displayHelper.prog_s_n,displayHelper.prog_s_n.s);
                            if(!data_set_b(statement))
                            {
                                step=STEP_ERROR;
                                break;
                            }
                            if(!host.check_permission_b(statement.s,cmd_s+"="))
                            {
                                step=STEP_ERROR;
                                break;
                            }
                            job_permission_default_s=job_permission_s=sql_permission_s=statement.s;
                            step=STEP_NEXT;
                            break;
                        }
                        // Only the PROGRAM= section whose ordinal equals the count of
                        // host.program_list_n.a is compiled. Earlier sections only increase
                        // program_no and leave program_s empty, so most of their commands are
                        // skipped. The next PROGRAM line after the selected one ends the script.
                        // With two list entries, the first PROGRAM line is skipped, the second is
                        // configured, and a third stops at STEP_PROGRAM_END.
                        case "PROGRAM":
                        {
                            if('M'==host.program_c)
                            {
                                displayHelper.err_s="i?_menu.txt not use";
                                step=STEP_ERROR;
                                break;
                            }
                            if('T'==host.program_c)
                            {
                                displayHelper.err_s="time not use";
                                step=STEP_ERROR;
                                break;
                            }
                            if(program_no==displayHelper.count(host.program_list_n.a))
                            {
                                sw_program_next=1;
                                step=STEP_PROGRAM_END;
                                break;
                            }
                            program_no++;
                            if(program_no<displayHelper.count(host.program_list_n.a))
                            {
                                step=STEP_NEXT;
                                break;
                            }
                            // The selected program starts from the menu permission, with BEGIN as
                            // the open section.
                            job_permission_default_s=job_permission_s=sql_permission_s=displayHelper.menu_permission_s;
                            keyParts=displayHelper.split_sx(displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i),',');
                            // The first value is the program kind, which defaults to menu_kind_s.
                            // Only OUTPUT, INPUT and NOT are accepted. INPUT sets data_start to 0,
                            // so the fixed-form display loop also shows data_a[0].
                            program_s=displayHelper.to_upper_s(displayHelper.trim_s(keyParts[0]));
                            if(displayHelper.equal_b(program_s,""))
                            {
                                program_s=displayHelper.menu_kind_s;
                            }
                            if(!displayHelper.equal_b(program_s,"OUTPUT","INPUT","NOT"))
                            {
                                displayHelper.err_s="Not in['OUTPUT','INPUT','NOT']";
                                step=STEP_ERROR;
                                break;
                            }
                            if(displayHelper.equal_b(program_s,"INPUT"))
                            {
                                data_start=0;
                            }
                            sw_data=SW_ETC;
                            section_data_n=w_data_n=(ii_data_l)displayHelper.get_n(EtcItems,BEGIN);
                            sel_inp_out_s=displayHelper.inp_out_s;
                            // Default switches: OUTPUT programs get Z_CANCEL_SELECT '-' and
                            // Z_CANCEL_WHERE '+', other kinds the reverse, and every ZZZZZZ_SQL_
                            // switch starts at '+'. MINUS and PLUS can change them and %NAME
                            // conditions test them.
                            host.set_name_data_b(displayHelper.sw_a,"Z_CANCEL_SELECT",displayHelper.equal_b(program_s,"OUTPUT")?"-":"+");
                            host.set_name_data_b(displayHelper.sw_a,"Z_CANCEL_WHERE",displayHelper.equal_b(program_s,"OUTPUT")?"+":"-");
                            host.set_name_data_b(displayHelper.sw_a,"ZZZZZZ_SQL_SELECT","+");
                            host.set_name_data_b(displayHelper.sw_a,"ZZZZZZ_SQL_FROM","+");
                            host.set_name_data_b(displayHelper.sw_a,"ZZZZZZ_SQL_LEFT","+");
                            host.set_name_data_b(displayHelper.sw_a,"ZZZZZZ_SQL_WHERE","+");
                            host.set_name_data_b(displayHelper.sw_a,"ZZZZZZ_SQL_GROUP","+");
                            host.set_name_data_b(displayHelper.sw_a,"ZZZZZZ_SQL_HAVING","+");
                            host.set_name_data_b(displayHelper.sw_a,"ZZZZZZ_SQL_ORDER","+");
                            // An optional alias and table name register the base table. Its alias
                            // heads join_alias_my_a with an empty partner, join_a gets its FROM
                            // clause, and keep_alias_a and keep_table_a record it for duplicate
                            // checks. Aliases that host.alias_s maps to a name starting with 'S'
                            // are refused.
                            if(2<displayHelper.count(keyParts))
                            {
                                table_alias_s=host.alias_s(displayHelper.trim_s(keyParts[1]));
                                table_s=displayHelper.trim_s(keyParts[2]);
                                if(displayHelper.starts_with_b(table_alias_s,"S"))
                                {
                                    displayHelper.err_s="\""+table_alias_s+"\" is not right(S...)";
                                    step=STEP_ERROR;
                                    break;
                                }
                                displayHelper.add_v(join_alias_my_a,table_alias_s);
                                displayHelper.add_v(join_alias_other_a,"");
                                displayHelper.add_v(join_a,"FROM "+table_s+" "+table_alias_s);
                                displayHelper.add_v(keep_alias_a,table_alias_s);
                                displayHelper.add_v(keep_table_a,table_s);
                                if(0!=host.sql_n.set_table(table_a,"&"+table_alias_s,host.edit_s(table_s),displayHelper.inp_out_s))
                                {
                                    step=STEP_ERROR;
                                    break;
                                }
                                // When set_table leaves "0" in z_value_sx[0], Z_CANCEL_WHERE is
                                // switched to '-'.
                                if(displayHelper.equal_b(host.sql_n.z_value_sx[0],"0"))
                                {
                                    host.set_name_data_b(displayHelper.sw_a,"Z_CANCEL_WHERE","-");
                                }
                            }
                            step=STEP_NEXT;
                            break;
                        }
                        // A REPEAT line both closes and opens loops. If the inner REPEAT2 loop or
                        // this REPEAT loop has iterations left, the line acts as the loop end and
                        // jumps back. Otherwise the finished counters are cleared and repeat_set_b
                        // reads the line as a new loop start.
                        case "REPEAT":
                        {
                            if(repeat2_cnt<repeat2_max)
                            {
                                step=STEP_REPEAT2_NEXT;
                                break;
                            }
                            repeat2_start=repeat2_max=repeat2_cnt=0;
                            if(repeat_cnt<repeat_max)
                            {
                                step=STEP_REPEAT_NEXT;
                                break;
                            }
                            repeat_start=repeat_max=repeat_cnt=0;
                            if(!repeat_set_b(i_n,j_n))
                            {
                                step=STEP_ERROR;
                                break;
                            }
                            // A loop starts only if the first value is not below the second. The
                            // counter starts at the second value and runs up to the first, and the
                            // body begins on the next line. Example: values 3 and 1 run the body
                            // with counts 1, 2 and 3, and at 3 the closing line is read as a
                            // possible new start.
                            if(!(i_n.i<j_n.i))
                            {
                                repeat_max=i_n.i;
                                repeat_cnt=j_n.i;
                                repeat_start=program_cnt+3;
                            }
                            step=STEP_NEXT;
                            break;
                        }
                        // REPEAT0 is the outermost level. Before its own loop it closes a pending
                        // REPEAT2 loop, then a pending REPEAT loop.
                        case "REPEAT0":
                        {
                            if(repeat2_cnt<repeat2_max)
                            {
                                step=STEP_REPEAT2_NEXT;
                                break;
                            }
                            repeat2_start=repeat2_max=repeat2_cnt=0;
                            if(repeat_cnt<repeat_max)
                            {
                                step=STEP_REPEAT_NEXT;
                                break;
                            }
                            repeat_start=repeat_max=repeat_cnt=0;
                            if(repeat0_cnt<repeat0_max)
                            {
                                step=STEP_REPEAT0_NEXT;
                                break;
                            }
                            repeat0_start=repeat0_max=repeat0_cnt=0;
                            if(!repeat_set_b(i_n,j_n))
                            {
                                step=STEP_ERROR;
                                break;
                            }
                            if(!(i_n.i<j_n.i))
                            {
                                repeat0_max=i_n.i;
                                repeat0_cnt=j_n.i;
                                repeat0_start=program_cnt+3;
                            }
                            step=STEP_NEXT;
                            break;
                        }
                        // REPEAT2 is the innermost level, and only its own counters decide whether
                        // it jumps back.
                        case "REPEAT2":
                        {
                            if(repeat2_cnt<repeat2_max)
                            {
                                step=STEP_REPEAT2_NEXT;
                                break;
                            }
                            repeat2_start=repeat2_max=repeat2_cnt=0;
                            if(!repeat_set_b(i_n,j_n))
                            {
                                step=STEP_ERROR;
                                break;
                            }
                            if(!(i_n.i<j_n.i))
                            {
                                repeat2_max=i_n.i;
                                repeat2_cnt=j_n.i;
                                repeat2_start=program_cnt+3;
                            }
                            step=STEP_NEXT;
                            break;
                        }
                        // TABLE=alias,table registers an extra table. The join commands do the
                        // same and also record a join made of alias, table, an optional partner
                        // alias (default: the base alias) and an optional index number (default 0,
                        // '*' for none). Joins need the base alias from PROGRAM=.
                        case "FULL":
                        case "FULL2":
                        case "LEFT":
                        case "LEFT2":
                        case "RIGHT":
                        case "RIGHT2":
                        case "INNER2":
                        case "INNER":
                        case "COMMA":
                        case "TABLE":
                        {
                            if(displayHelper.equal_b(program_s,""))
                            {
                                step=STEP_NEXT;
                                break;
                            }
                            if(!displayHelper.equal_b(cmd_s,"TABLE"))
                            {
                                join_cmd_s=cmd_s;
                                if(displayHelper.equal_b(table_alias_s,""))
                                {
                                    displayHelper.err_s="\"PROGRAM=...TABLE\" is not found";
                                    step=STEP_ERROR;
                                    break;
                                }
                            }
                            keyParts=displayHelper.split_sx(displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i),',');
                            // At least an alias and a table are required.
                            if(2>displayHelper.count(keyParts))
                            {
                                displayHelper.err_s="\",\" is not found";
                                step=STEP_ERROR;
                                break;
                            }
                            statement.s=host.alias_s(displayHelper.trim_s(keyParts[0]));
                            if(displayHelper.starts_with_b(statement.s,"S"))
                            {
                                displayHelper.err_s="\"&S...\" is not right";
                                step=STEP_ERROR;
                                break;
                            }
                            // The break inside this loop leaves only the loop, so the error is
                            // checked again right after it. The same pattern follows each search
                            // loop in this case.
                            for(idx=0;idx<displayHelper.count(keep_alias_a);idx++)
                            {
                                if(displayHelper.equal_b(statement.s,(string)displayHelper.get_n(keep_alias_a,idx)))
                                {
                                    displayHelper.err_s="Alias name\"&"+statement.s+"\" is found";
                                    step=STEP_ERROR;
                                    break;
                                }
                            }
                            if(STEP_ERROR==step)
                            {
                                break;
                            }
                            displayHelper.add_v(keep_alias_a,statement.s);
                            displayHelper.add_v(keep_table_a,displayHelper.trim_s(keyParts[1]));
                            if(0!=host.sql_n.set_table(table_a,"&"+statement.s,host.edit_s(displayHelper.trim_s(keyParts[1])),displayHelper.inp_out_s))
                            {
                                step=STEP_ERROR;
                                break;
                            }
                            if(!displayHelper.equal_b(join_cmd_s,""))
                            {
                                for(idx=0;idx<displayHelper.count(join_alias_my_a);idx++)
                                {
                                    if(displayHelper.equal_b(statement.s,(string)displayHelper.get_n(join_alias_my_a,idx)))
                                    {
                                        displayHelper.err_s="Alias name \"&"+statement.s+"\" is found";
                                        step=STEP_ERROR;
                                        break;
                                    }
                                }
                                if(STEP_ERROR==step)
                                {
                                    break;
                                }
                                displayHelper.add_v(join_alias_my_a,statement.s);
                                join_table_s=displayHelper.trim_s(keyParts[1]);
                                // An empty partner alias defaults to the first entry, the base
                                // alias. Any other partner must already be a joined alias.
                                statement.s=2<displayHelper.count(keyParts)?host.alias_s(displayHelper.trim_s(keyParts[2])):"";
                                if(displayHelper.equal_b(statement.s,""))
                                {
                                    statement.s=(string)displayHelper.get_n(join_alias_my_a,0);
                                }
                                else
                                {
                                    for(idx=0;idx<displayHelper.count(join_alias_my_a);idx++)
                                    {
                                        if(displayHelper.equal_b(statement.s,(string)displayHelper.get_n(join_alias_my_a,idx)))
                                        {
                                            break;
                                        }
                                    }
                                    // The loop ran to its end without a break, so the partner
                                    // alias is unknown.
                                    if(idx==displayHelper.count(join_alias_my_a))
                                    {
                                        displayHelper.err_s="Alias name \"&"+statement.s+"\" is not found";
                                        step=STEP_ERROR;
                                        break;
                                    }
                                }
                                displayHelper.add_v(join_alias_other_a,statement.s);
                                // The index part defaults to "0". '*' or a COMMA join skips the
                                // key lookup. Any other value must convert through to_int and may
                                // not exceed 9.
                                statement.s=3<displayHelper.count(keyParts)?displayHelper.trim_s(keyParts[3]):"0";
                                if(!displayHelper.equal_b(statement.s,"*")&&!displayHelper.equal_b(join_cmd_s,"COMMA"))
                                {
                                    if(displayHelper.equal_b(statement.s,""))
                                    {
                                        statement.s="0";
                                    }
                                    idx=displayHelper.to_int(statement.s,'+',0,0);
                                    if(!displayHelper.return_b)
                                    {
                                        displayHelper.err_s="Index\""+statement.s+"\" is not right(not plus)";
                                        step=STEP_ERROR;
                                        break;
                                    }
                                    if(9<idx)
                                    {
                                        displayHelper.err_s="INDEX("+statement.s+")>9";
                                        step=STEP_ERROR;
                                        break;
                                    }
                                    // host.sql_n.index_a is read as triples. For each triple whose
                                    // first value equals the index text, its third value is added
                                    // to both key lists. Finding none is an error.
                                    for(idx=0;idx<displayHelper.count(host.sql_n.index_a);idx+=3)
                                    {
                                        if(displayHelper.equal_b(statement.s,(string)displayHelper.get_n(host.sql_n.index_a,idx)))
                                        {
                                            displayHelper.add_v(join_key_my_a,displayHelper.get_n(host.sql_n.index_a,idx+2));
                                            displayHelper.add_v(join_key_othor_a,displayHelper.get_n(host.sql_n.index_a,idx+2));
                                        }
                                    }
                                    if(0==displayHelper.count(join_key_my_a))
                                    {
                                        displayHelper.err_s="Index\""+statement.s+"\" is not found";
                                        step=STEP_ERROR;
                                        break;
                                    }
                                }
                            }
                            step=STEP_NEXT;
                            break;
                        }
                        // MINUS=%NAME and PLUS=%NAME set switch NAME in sw_a to '-' or '+', the
                        // values that %NAME conditions test. The value must be '%' followed by at
                        // least one character.
                        case "MINUS":
                        case "PLUS":
                        {
                            host.edit_b(displayHelper.prog_s_n,displayHelper.prog_s_n.s);
                            if(!data_set_b(statement))
                            {
                                step=STEP_ERROR;
                                break;
                            }
                            host.space_cut_v(statement);
                            if(displayHelper.length(statement.s)<2||'%'!=displayHelper.get_c(statement.s,0))
                            {
                                step=STEP_ERROR;
                                break;
                            }
                            host.set_name_data_b(displayHelper.sw_a,displayHelper.substring_s(statement.s,1),displayHelper.equal_b(cmd_s,"MINUS")?"-":"+");
                            step=STEP_NEXT;
                            break;
                        }
                    }
                    // The breaks inside the switch only left the switch, so error steps leave the
                    // loop here.
                    if(STEP_ERROR<=step)
                    {
                        break;
                    }
                    // A handled command has chosen its next step.
                    if(STEP_COMMAND!=step)
                    {
                        continue;
                    }
                    // The remaining commands only apply inside a selected program.
                    if(displayHelper.equal_b(program_s,""))
                    {
                        step=STEP_NEXT;
                        continue;
                    }
                    switch(cmd_s)
                    {
                        // WORK= adds a field to work_a without making it section_data_n, so the
                        // current DATA or SET section stays the target of section lines. sw_data
                        // is saved here and restored at STEP_DATA_END.
                        case "WORK":
                        {
                            sw_data_save=sw_data;
                            sw_data=SW_WORK;
                            w_data_n=new ii_data_l(displayHelper);
                            displayHelper.add_v(work_a,w_data_n);
                            step=STEP_DATA_MARK;
                            break;
                        }
                        // CHECK1 is only valid while sw_data shows a DATA, SET or WORK section.
                        // The first CHECK1 of a section clears check1_s and later ones append.
                        // Text is kept only for non-OUTPUT programs or SET sections, and writing
                        // CHECK1 clears check2_s, so whichever of the two was written last
                        // remains.
                        case "CHECK1":
                        {
                            if('T'==host.program_c)
                            {
                                displayHelper.err_s="time not use";
                                step=STEP_ERROR;
                                break;
                            }
                            if(!displayHelper.equal_b(sw_data,SW_DATA,SW_SET,SW_WORK))
                            {
                                displayHelper.err_s="Not after DATA= or SET=";
                                step=STEP_ERROR;
                                break;
                            }
                            if(0==check1_flag)
                            {
                                check1_flag=1;
                                section_data_n.check1_s="";
                            }
                            if(!displayHelper.equal_b(program_s,"OUTPUT")||SW_SET==sw_data)
                            {
                                section_data_n.check1_s+=displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i);
                                section_data_n.check2_s="";
                            }
                            step=STEP_NEXT;
                            break;
                        }
                        // CHECK2 follows the CHECK1 rules for check2_s. Pieces are joined with a
                        // space unless nothing is stored yet or the new piece starts with ','.
                        case "CHECK2":
                        {
                            if('T'==host.program_c)
                            {
                                displayHelper.err_s="time not use";
                                step=STEP_ERROR;
                                break;
                            }
                            if(!displayHelper.equal_b(sw_data,SW_DATA,SW_SET,SW_WORK))
                            {
                                displayHelper.err_s="Not after DATA= or SET=";
                                step=STEP_ERROR;
                                break;
                            }
                            if(0==check2_flag)
                            {
                                check2_flag=1;
                                section_data_n.check2_s="";
                            }
                            if(!displayHelper.equal_b(program_s,"OUTPUT")||SW_SET==sw_data)
                            {
                                section_data_n.check2_s=section_data_n.check2_s+((!displayHelper.starts_with_b(displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i),",")&&!displayHelper.equal_b(section_data_n.check2_s,""))?" ":"")+displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i);
                                section_data_n.check1_s="";
                            }
                            step=STEP_NEXT;
                            break;
                        }
                        case "CLICK":
                        {
                            if('T'==host.program_c)
                            {
                                displayHelper.err_s="time not use";
                                step=STEP_ERROR;
                                break;
                            }
                            if(!displayHelper.equal_b(sw_data,SW_DATA,SW_SET,SW_WORK))
                            {
                                displayHelper.err_s="Not after DATA= or SET=";
                                step=STEP_ERROR;
                                break;
                            }
                            // CLICK and INPUT text simply accumulates; unlike CHECK, MESSAGE and
                            // TITLE, no flag resets it.
                            section_data_n.click_s+=displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i);
                            step=STEP_NEXT;
                            break;
                        }
                        case "DATA":
                        {
                            if('T'==host.program_c)
                            {
                                displayHelper.err_s="time not use";
                                step=STEP_ERROR;
                                break;
                            }
                            // DATA= opens a new field in data_a that also becomes the section
                            // target. The rest of the line is parsed from STEP_DATA_MARK.
                            sw_data=SW_DATA;
                            section_data_n=w_data_n=new ii_data_l(displayHelper);
                            displayHelper.add_v(data_a,w_data_n);
                            step=STEP_DATA_MARK;
                            break;
                        }
                        case "INPUT":
                        {
                            if('T'==host.program_c)
                            {
                                displayHelper.err_s="time not use";
                                step=STEP_ERROR;
                                break;
                            }
                            if(!displayHelper.equal_b(sw_data,SW_DATA,SW_SET,SW_WORK))
                            {
                                displayHelper.err_s="Not after DATA= or SET=";
                                step=STEP_ERROR;
                                break;
                            }
                            section_data_n.input_s+=displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i);
                            step=STEP_NEXT;
                            break;
                        }
                        case "SET":
                        {
                            if('T'==host.program_c)
                            {
                                displayHelper.err_s="time not use";
                                step=STEP_ERROR;
                                break;
                            }
                            // SET= works like DATA= but adds the field to set_a.
                            sw_data=SW_SET;
                            section_data_n=w_data_n=new ii_data_l(displayHelper);
                            displayHelper.add_v(set_a,w_data_n);
                            step=STEP_DATA_MARK;
                            break;
                        }
                        case "SQL":
                        {
                            if('M'==host.program_c)
                            {
                                displayHelper.err_s="i?_menu.txt not use";
                                step=STEP_ERROR;
                                break;
                            }
                            if('T'==host.program_c)
                            {
                                displayHelper.err_s="time not use";
                                step=STEP_ERROR;
                                break;
                            }
                            // The value becomes one line of sql_s, and the SQL item becomes the
                            // section so that following '=' lines also go to it.
                            sql_s=sql_s+displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i)+displayHelper.new_line_s();
                            sw_data=SW_ETC;
                            section_data_n=w_data_n=(ii_data_l)displayHelper.get_n(EtcItems,SQL);
                            step=STEP_NEXT;
                            break;
                        }
                        case "SQL_SELECT":
                        {
                            if('M'==host.program_c)
                            {
                                displayHelper.err_s="i?_menu.txt not use";
                                step=STEP_ERROR;
                                break;
                            }
                            if('T'==host.program_c)
                            {
                                displayHelper.err_s="time not use";
                                step=STEP_ERROR;
                                break;
                            }
                            // SQL_SELECT pieces are joined with line breaks.
                            sql_select_s=sql_select_s+(displayHelper.equal_b(sql_select_s,"")?"":displayHelper.new_line_s())+displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i);
                            step=STEP_NEXT;
                            break;
                        }
                        // CONTROL= reads a tab-terminated, comma-separated list of flags in upper
                        // case. Blank entries are skipped and unknown ones are errors. Each known
                        // flag sets its CONTROL_IX slot to 1. The SQL-related flags also need
                        // host.menu_check_b and choose sel_inp_out_s (DBO, OUT or LOGIN) or set
                        // sel_test_s to TEST.
                        case "CONTROL":
                        {
                            host.edit_b(displayHelper.prog_s_n,displayHelper.prog_s_n.s);
                            displayHelper.prog_word_b(statement,"\t");
                            keyParts=displayHelper.split_sx(displayHelper.to_upper_s(statement.s),',');
                            for(idx=0;displayHelper.count(keyParts)>idx;idx++)
                            {
                                if(displayHelper.equal_b(displayHelper.trim_s(keyParts[idx]),""))
                                {
                                    continue;
                                }
                                if(-1==(idx2=displayHelper.index(CONTROL_SX,displayHelper.trim_s(keyParts[idx]))))
                                {
                                    displayHelper.err_s="CONTROL=\""+displayHelper.trim_s(keyParts[idx])+"\" is not right";
                                    step=STEP_ERROR;
                                    break;
                                }
                                CONTROL_IX[idx2]=1;
                                if(displayHelper.equal_b(idx2,C_SQL_DBO,C_SQL_D,C_SQL_OUT,C_SQL_O,C_SQL_LOGIN,C_SQL_TEST))
                                {
                                    if(!host.menu_check_b("CONTROL="+displayHelper.trim_s(keyParts[idx])))
                                    {
                                        step=STEP_ERROR;
                                        break;
                                    }
                                    if(displayHelper.equal_b(idx2,C_SQL_DBO,C_SQL_D))
                                    {
                                        sel_inp_out_s="DBO";
                                    }
                                    else if(displayHelper.equal_b(idx2,C_SQL_OUT,C_SQL_O))
                                    {
                                        sel_inp_out_s="OUT";
                                    }
                                    else if(idx2==C_SQL_LOGIN)
                                    {
                                        sel_inp_out_s="LOGIN";
                                    }
                                    else if(idx2==C_SQL_TEST)
                                    {
                                        sel_test_s="TEST";
                                    }
                                }
                            }
                            // The break inside the loop left only the loop, so STEP_ERROR is kept
                            // if it was set.
                            if(STEP_ERROR!=step)
                            {
                                step=STEP_NEXT;
                            }
                            break;
                        }
                        case "MESSAGE":
                        {
                            if('T'==host.program_c)
                            {
                                displayHelper.err_s="time not use";
                                step=STEP_ERROR;
                                break;
                            }
                            if(!displayHelper.equal_b(sw_data,SW_DATA,SW_SET,SW_WORK))
                            {
                                displayHelper.err_s="Not after DATA=,SET=";
                                step=STEP_ERROR;
                                break;
                            }
                            // The first MESSAGE of a section replaces the section's message_s, and
                            // later ones append.
                            if(0==message_flag)
                            {
                                message_flag=1;
                                section_data_n.message_s="";
                            }
                            section_data_n.message_s+=displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i);
                            step=STEP_NEXT;
                            break;
                        }
                        case "TITLE":
                        {
                            if('T'==host.program_c)
                            {
                                displayHelper.err_s="time not use";
                                step=STEP_ERROR;
                                break;
                            }
                            if(!displayHelper.equal_b(sw_data,SW_DATA,SW_SET,SW_WORK))
                            {
                                displayHelper.err_s="Not after DATA=,SET=";
                                step=STEP_ERROR;
                                break;
                            }
                            if(0==title_flag)
                            {
                                title_flag=1;
                                section_data_n.title_s="";
                            }
                            // Each piece is appended, and the whole title is then passed through
                            // host.edit_b again.
                            section_data_n.title_s+=displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i);
                            temp_n=new ii_zz_l();
                            temp_n.s=section_data_n.title_s;
                            host.edit_b(temp_n,section_data_n.title_s);
                            section_data_n.title_s=temp_n.s;
                            step=STEP_NEXT;
                            break;
                        }
                        case "SELECT":
                        {
                            if('T'==host.program_c)
                            {
                                displayHelper.err_s="time not use";
                                step=STEP_ERROR;
                                break;
                            }
                            // SELECT is allowed only in DATA and SET sections, and its pieces are
                            // joined with line breaks.
                            if(!displayHelper.equal_b(sw_data,SW_DATA,SW_SET))
                            {
                                displayHelper.err_s="Not after DATA=,SET=";
                                step=STEP_ERROR;
                                break;
                            }
                            section_data_n.select_s=section_data_n.select_s+(displayHelper.equal_b(section_data_n.select_s,"")?"":displayHelper.new_line_s())+displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i);
                            step=STEP_NEXT;
                            break;
                        }
                    }
                    if(STEP_ERROR<=step)
                    {
                        break;
                    }
                }
                // Reached from the explicit error step, or because no case changed STEP_COMMAND,
                // which means cmd_s is not a known command. An empty cmd_s, or one starting with a
                // NUL character, is skipped instead.
                if(step<=STEP_COMMAND_ERROR)
                {
                    if(displayHelper.equal_b(cmd_s,"")||(0<displayHelper.length(cmd_s)&&'\0'==displayHelper.get_c(cmd_s,0)))
                    {
                        step=STEP_NEXT;
                        continue;
                    }
                    displayHelper.err_s="COMMAND ERROR["+cmd_s+"]";
                    step=STEP_ERROR;
                    break;
                }
                if(step<=STEP_DATA_MARK)
                {
                    // In MENU scripts a new DATA or SET field resets the CHECK1, CHECK2, TITLE and
                    // MESSAGE flags, so its first such line replaces text rather than appending.
                    if(displayHelper.equal_b(displayHelper.main_program_s,"MENU")&&!displayHelper.equal_b(cmd_s,"WORK"))
                    {
                        message_flag=title_flag=check2_flag=check1_flag=0;
                    }
                    host.edit_b(displayHelper.prog_s_n,displayHelper.prog_s_n.s);
                    // Without a leading '{' there is no {marks,alias,filler,color} group. keyParts
                    // is built from an empty string so the mark step finds nothing to read.
                    if(!displayHelper.prog_left_b("{"))
                    {
                        keyParts=displayHelper.split_sx("",',');
                        step=STEP_DATA_NAME;
                        continue;
                    }
                    if(!displayHelper.prog_word_b(statement,"}"))
                    {
                        step=STEP_ERROR;
                        break;
                    }
                    if(!host.edit_b(statement,statement.s))
                    {
                        step=STEP_ERROR;
                        break;
                    }
                    keyParts=displayHelper.split_sx(statement.s,',');
                }
                if(step<=STEP_DATA_NAME)
                {
                    // Each mark character fills one slot, and each slot may be set only once. 'K'
                    // or '*' go to mark1_c. 'O', 'N', '/', '!' and '#' go to mark2_c, and 'O' also
                    // sets color "L". mark3_s may be '=', '<=', '>=', '>', '<>' or one of '<',
                    // 'L', 'I', 'E', 'A', 'C', 'D'. 'G' goes to mark4_s and a digit from 1 to 9 to
                    // mark5. Example: "K<=3" gives 'K', "<=" and 3.
                    statement.s=displayHelper.to_upper_s(displayHelper.trim_s(keyParts[0]));
                    if(!displayHelper.equal_b(displayHelper.trim_s(keyParts[0]),""))
                    {
                        for(idx=0;displayHelper.length(statement.s)>idx;idx++)
                        {
                            if(displayHelper.equal_b(displayHelper.get_c(statement.s,idx),'K','*'))
                            {
                                if(' '==w_data_n.mark1_c)
                                {
                                    w_data_n.mark1_c=displayHelper.get_c(statement.s,idx);
                                }
                                else
                                {
                                    step=STEP_MARK_ERROR;
                                    break;
                                }
                            }
                            else if(displayHelper.equal_b(displayHelper.get_c(statement.s,idx),'O','N','/','!','#'))
                            {
                                if(' '==w_data_n.mark2_c)
                                {
                                    w_data_n.mark2_c=displayHelper.get_c(statement.s,idx);
                                    if('O'==displayHelper.get_c(statement.s,idx))
                                    {
                                        w_data_n.org_color_v("L",displayHelper);
                                    }
                                }
                                else
                                {
                                    step=STEP_MARK_ERROR;
                                    break;
                                }
                            }
                            else if('='==displayHelper.get_c(statement.s,idx))
                            {
                                if(displayHelper.equal_b(w_data_n.mark3_s,"","<",">"))
                                {
                                    w_data_n.mark3_s=w_data_n.mark3_s+displayHelper.get_c(statement.s,idx);
                                }
                                else
                                {
                                    step=STEP_MARK_ERROR;
                                    break;
                                }
                            }
                            else if('>'==displayHelper.get_c(statement.s,idx))
                            {
                                if(displayHelper.equal_b(w_data_n.mark3_s,"","<"))
                                {
                                    w_data_n.mark3_s=w_data_n.mark3_s+displayHelper.get_c(statement.s,idx);
                                }
                                else
                                {
                                    step=STEP_MARK_ERROR;
                                    break;
                                }
                            }
                            else if(displayHelper.equal_b(displayHelper.get_c(statement.s,idx),'<','L','I','E','A','C','D'))
                            {
                                if(displayHelper.equal_b(w_data_n.mark3_s,""))
                                {
                                    w_data_n.mark3_s=w_data_n.mark3_s+displayHelper.get_c(statement.s,idx);
                                }
                                else
                                {
                                    step=STEP_MARK_ERROR;
                                    break;
                                }
                            }
                            else if('G'==displayHelper.get_c(statement.s,idx))
                            {
                                if(displayHelper.equal_b(w_data_n.mark4_s,""))
                                {
                                    w_data_n.mark4_s=w_data_n.mark4_s+displayHelper.get_c(statement.s,idx);
                                }
                                else
                                {
                                    step=STEP_MARK_ERROR;
                                    break;
                                }
                            }
                            else if('1'<=displayHelper.get_c(statement.s,idx)&&'9'>=displayHelper.get_c(statement.s,idx))
                            {
                                if(0==w_data_n.mark5)
                                {
                                    w_data_n.mark5=displayHelper.to_int(displayHelper.get_c(statement.s,idx));
                                }
                                else
                                {
                                    step=STEP_MARK_ERROR;
                                    break;
                                }
                            }
                            else
                            {
                                step=STEP_MARK_ERROR;
                                break;
                            }
                        }
                        // The break above left only the for loop, so a mark error is passed out of
                        // the main loop here.
                        if(STEP_MARK_ERROR==step)
                        {
                            break;
                        }
                    }
                    if(displayHelper.equal_b(displayHelper.main_program_s,"MENU"))
                    {
                        // In MENU scripts, order_count records the index of a DATA field marked
                        // 'K' with mark3 other than "C", or with mark3 "A" or "D". A later field
                        // of that kind overwrites it.
                        if(SW_DATA==sw_data&&('K'==w_data_n.mark1_c&&!displayHelper.equal_b(w_data_n.mark3_s,"C")||displayHelper.equal_b(w_data_n.mark3_s,"A","D")))
                        {
                            order_count=displayHelper.count(data_a)-1;
                        }
                    }
                    // The optional second, third and fourth parts set the alias, the filler and
                    // the color. A filler that to_int rejects is an error.
                    if(1<displayHelper.count(keyParts)&&!displayHelper.equal_b(displayHelper.trim_s(keyParts[1]),""))
                    {
                        w_data_n.alias_s=displayHelper.trim_s(keyParts[1]);
                    }
                    if(2<displayHelper.count(keyParts)&&!displayHelper.equal_b(displayHelper.trim_s(keyParts[2]),""))
                    {
                        w_data_n.filler=displayHelper.to_int(displayHelper.trim_s(keyParts[2]),'+',0,1);
                        if(!displayHelper.return_b)
                        {
                            step=STEP_FILLER_ERROR;
                            break;
                        }
                    }
                    if(3<displayHelper.count(keyParts)&&!displayHelper.equal_b(displayHelper.trim_s(keyParts[3]),""))
                    {
                        w_data_n.org_color_v(displayHelper.trim_s(keyParts[3]),displayHelper);
                    }
                    // The name runs up to the '{' of the size group. If no '{' is found, the rest
                    // of the line is taken as the name.
                    if(!displayHelper.prog_word_b(statement,"{"))
                    {
                        if(displayHelper.length(displayHelper.prog_s_n.s)>displayHelper.prog_n.i)
                        {
                            statement.s=displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i);
                            displayHelper.prog_n.i=displayHelper.length(displayHelper.prog_s_n.s);
                        }
                    }
                    statement.s=displayHelper.to_upper_s(statement.s);
                    // Names may not start with '_', '#', '&', '@', '!' or '^'.
                    if(displayHelper.starts_with_b(statement.s,"_")||displayHelper.starts_with_b(statement.s,"#")||displayHelper.starts_with_b(statement.s,"&")||displayHelper.starts_with_b(statement.s,"@")||displayHelper.starts_with_b(statement.s,"!")||displayHelper.starts_with_b(statement.s,"^"))
                    {
                        displayHelper.err_s="Data name \""+statement.s+"\" is not right(_,#,&,@,!,^...)";
                        step=STEP_ERROR;
                        break;
                    }
                    // A '$NAME' field takes its value from set_old_data_data_b, and BEGIN's
                    // section1_s gets "SET{NAME=$NAME};". This is allowed for SET and WORK fields,
                    // and for DATA fields only in NOT programs.
                    if(displayHelper.starts_with_b(statement.s,"$"))
                    {
                        statement.s=displayHelper.trim_s(displayHelper.substring_s(statement.s,1));
                        if(displayHelper.equal_b(program_s,"NOT")&&displayHelper.equal_b(cmd_s,"DATA")||!displayHelper.equal_b(cmd_s,"DATA"))
                        {
                            ok=set_old_data_data_b(statement.s);
                            w_data_n.data_s=set_data_data_s;
                            old_type_n.c=set_data_type_c;
                            if(!ok)
                            {
                                step=STEP_NAME_ERROR;
                                break;
                            }
                            ii_data_l begin_n=(ii_data_l)displayHelper.get_n(EtcItems,BEGIN);
                            begin_n.section1_s=begin_n.section1_s+"SET{"+statement.s+"=$"+statement.s+"};";
                        }
                        else
                        {
                            step=STEP_NAME_ERROR;
                            break;
                        }
                    }
                    // Field names must be unique.
                    if(find_name_b(statement.s))
                    {
                        displayHelper.err_s="Same data name["+statement.s+"]";
                        step=STEP_ERROR;
                        break;
                    }
                    w_data_n.name_s=statement.s;
                    dot_name_s=displayHelper.dot_string_s(w_data_n.name_s);
                    // The default title is the dotted name with a leading job permission prefix
                    // cut off at fixed points. The cut is after 4 characters, or 5 when an
                    // underscore sits at 4. When part_s follows the prefix, it is after 6, or 7
                    // when an underscore sits at 6.
                    if(displayHelper.length(dot_name_s)>3&&displayHelper.starts_with_b(dot_name_s,job_permission_s))
                    {
                        idx=displayHelper.index(dot_name_s,'_');
                        if(displayHelper.length(dot_name_s)>5&&displayHelper.starts_with_b(dot_name_s,job_permission_s+displayHelper.part_s))
                        {
                            if(6==idx)
                            {
                                idx=7;
                            }
                            else
                            {
                                idx=6;
                            }
                        }
                        else if(4==idx)
                        {
                            idx=5;
                        }
                        else
                        {
                            idx=4;
                        }
                        w_data_n.title_s=displayHelper.substring_s(dot_name_s,idx);
                    }
                    else
                    {
                        w_data_n.title_s=dot_name_s;
                    }
                    // The size group {length1,length2,type1,type2} must close with '}'.
                    if(!displayHelper.prog_word_b(statement,"}"))
                    {
                        step=STEP_ERROR;
                        break;
                    }
                    if(!host.edit_b(statement,statement.s))
                    {
                        step=STEP_ERROR;
                        break;
                    }
                    keyParts=displayHelper.split_sx(statement.s,',');
                    // Parts starting with '$' are replaced by values from set_data_b before any of
                    // them is converted.
                    for(idx=0;displayHelper.count(keyParts)>idx;idx++)
                    {
                        statement.s=displayHelper.trim_s(keyParts[idx]);
                        if(!displayHelper.equal_b(statement.s,"")&&'$'==displayHelper.get_c(statement.s,0))
                        {
                            temp_n=new ii_zz_l();
                            ok=set_data_b(temp_n,set_type_n,statement.s);
                            keyParts[idx]=temp_n.s;
                            if(!ok)
                            {
                                step=STEP_ERROR;
                                break;
                            }
                        }
                    }
                    if(STEP_ERROR==step)
                    {
                        break;
                    }
                    // length1 is required and must be accepted by to_int. length2 is optional.
                    w_data_n.length1=displayHelper.to_int(displayHelper.trim_s(keyParts[0]),'+',0,1);
                    if(!displayHelper.return_b)
                    {
                        step=STEP_ERROR;
                        break;
                    }
                    if(1<displayHelper.count(keyParts))
                    {
                        w_data_n.length2=displayHelper.to_int(displayHelper.trim_s(keyParts[1]),'+',0,1);
                        if(!displayHelper.return_b)
                        {
                            step=STEP_ERROR;
                            break;
                        }
                    }
                    if(2<displayHelper.count(keyParts))
                    {
                        // An empty type1 becomes a single blank. A type1 longer than one character
                        // may not contain '+', '-', 'D', 'F', 'T' or 'E'.
                        w_data_n.type1_s=displayHelper.equal_b(displayHelper.trim_s(keyParts[2]),"")?" ":displayHelper.trim_s(keyParts[2]);
                        if(1<displayHelper.length(w_data_n.type1_s))
                        {
                            if(-1!=displayHelper.index(w_data_n.type1_s,'+'))
                            {
                                step=STEP_TYPE1_ERROR;
                                break;
                            }
                            if(-1!=displayHelper.index(w_data_n.type1_s,'-'))
                            {
                                step=STEP_TYPE1_ERROR;
                                break;
                            }
                            if(-1!=displayHelper.index(w_data_n.type1_s,'D'))
                            {
                                step=STEP_TYPE1_ERROR;
                                break;
                            }
                            if(-1!=displayHelper.index(w_data_n.type1_s,'F'))
                            {
                                step=STEP_TYPE1_ERROR;
                                break;
                            }
                            if(-1!=displayHelper.index(w_data_n.type1_s,'T'))
                            {
                                step=STEP_TYPE1_ERROR;
                                break;
                            }
                            if(-1!=displayHelper.index(w_data_n.type1_s,'E'))
                            {
                                step=STEP_TYPE1_ERROR;
                                break;
                            }
                        }
                    }
                    if(3<displayHelper.count(keyParts))
                    {
                        statement.s=displayHelper.trim_s(keyParts[3]);
                        if(!displayHelper.equal_b(statement.s,""))
                        {
                            // For '+' and '-' types, type2 must be 'C', 'Z' or 'E'. For every
                            // other type it must be 'I', 'L', 'K', 'X' or '*'.
                            if(displayHelper.equal_b(w_data_n.type1_s,"+","-"))
                            {
                                if(displayHelper.equal_b(statement.s,"C","Z","E"))
                                {
                                    w_data_n.type2_c=displayHelper.get_c(statement.s,0);
                                }
                                else
                                {
                                    step=STEP_TYPE2_ERROR;
                                    break;
                                }
                            }
                            else if(displayHelper.equal_b(statement.s,"I","L","K","X","*"))
                            {
                                w_data_n.type2_c=displayHelper.get_c(statement.s,0);
                            }
                            else
                            {
                                step=STEP_TYPE2_ERROR;
                                break;
                            }
                        }
                    }
                    // mark5 widens the field. length0, the screen width, starts equal to length1.
                    // A width of 0 is kept so that the form can supply it later.
                    w_data_n.length1+=w_data_n.mark5;
                    w_data_n.length0=w_data_n.length1;
                    if(0==w_data_n.length0)
                    {
                        step=STEP_DATA_CHECK;
                        continue;
                    }
                    // The screen width is capped at 80 unless mark2 is 'N'.
                    if('N'!=w_data_n.mark2_c&&80<w_data_n.length1)
                    {
                        w_data_n.length0=80;
                    }
                    switch(displayHelper.get_c(w_data_n.type1_s,0))
                    {
                        // Numeric widths add one column for '-' types and one for decimals. Unless
                        // type2 is 'C' or 'E', they add one column for every three integer digits
                        // after the first. They add one more when every digit is a decimal.
                        // Example: '-' with 7 and 2 and type2 'Z' gives 7+1+1+(7-1-2)/3 = 10.
                        case '-':
                        case '+':
                        {
                            if('-'==displayHelper.get_c(w_data_n.type1_s,0))
                            {
                                w_data_n.length0++;
                            }
                            if(0<w_data_n.length2)
                            {
                                w_data_n.length0+=1;
                            }
                            if(!displayHelper.equal_b(w_data_n.type2_c,'C','E'))
                            {
                                w_data_n.length0+=(w_data_n.length1-1-w_data_n.length2)/3;
                            }
                            if(w_data_n.length1==w_data_n.length2)
                            {
                                w_data_n.length0+=1;
                            }
                            break;
                        }
                        // 'D' widths of 8 or 9 become 10.
                        case 'D':
                        {
                            if(7<w_data_n.length0&&10>w_data_n.length0)
                            {
                                w_data_n.length0=10;
                            }
                            break;
                        }
                        // 'E' and 'T' widths of 8 or 9 become 10. Widths 12 and 13 become 16, 14
                        // to 16 become 19, and 17 to 22 become 23. For example, 14 becomes 19.
                        case 'E':
                        case 'T':
                        {
                            if(7<w_data_n.length0&&10>w_data_n.length0)
                            {
                                w_data_n.length0=10;
                            }
                            if(11<w_data_n.length0&&14>w_data_n.length0)
                            {
                                w_data_n.length0=16;
                            }
                            else if(13<w_data_n.length0&&17>w_data_n.length0)
                            {
                                w_data_n.length0=19;
                            }
                            else if(16<w_data_n.length0&&23>w_data_n.length0)
                            {
                                w_data_n.length0=23;
                            }
                            break;
                        }
                    }
                }
                // Up to six single-brace groups may follow, in this fixed order: check1, check2,
                // message, dictionary check, dictionary table and dictionary left. Each
                // first-brace match is followed by a test for a second '{'. If it is there, the
                // {{...}} section starts. If not, the cursor goes back to just after the single
                // brace and the group is read up to '}'.
                if(step<=STEP_DATA_CHECK)
                {
                    if(displayHelper.prog_left_b("{"))
                    {
                        section_start=displayHelper.prog_n.i;
                        if(displayHelper.prog_left_b("{"))
                        {
                            step=STEP_SECTION1_START;
                            continue;
                        }
                        displayHelper.prog_n.i=section_start;
                        if(!displayHelper.prog_word_b(statement,"}"))
                        {
                            step=STEP_ERROR;
                            break;
                        }
                        w_data_n.check1_s=statement.s;
                    }
                    if(displayHelper.prog_left_b("{"))
                    {
                        section_start=displayHelper.prog_n.i;
                        if(displayHelper.prog_left_b("{"))
                        {
                            step=STEP_SECTION1_START;
                            continue;
                        }
                        displayHelper.prog_n.i=section_start;
                        if(!displayHelper.prog_word_b(statement,"}"))
                        {
                            step=STEP_ERROR;
                            break;
                        }
                        w_data_n.check2_s=statement.s;
                    }
                    if(displayHelper.prog_left_b("{"))
                    {
                        section_start=displayHelper.prog_n.i;
                        if(displayHelper.prog_left_b("{"))
                        {
                            step=STEP_SECTION1_START;
                            continue;
                        }
                        displayHelper.prog_n.i=section_start;
                        if(!displayHelper.prog_word_b(statement,"}"))
                        {
                            step=STEP_ERROR;
                            break;
                        }
                        w_data_n.message_s=statement.s;
                    }
                    if(displayHelper.prog_left_b("{"))
                    {
                        section_start=displayHelper.prog_n.i;
                        if(displayHelper.prog_left_b("{"))
                        {
                            step=STEP_SECTION1_START;
                            continue;
                        }
                        displayHelper.prog_n.i=section_start;
                        if(!displayHelper.prog_word_b(statement,"}"))
                        {
                            step=STEP_ERROR;
                            break;
                        }
                        w_data_n.dictionary_check_s=statement.s;
                    }
                    if(displayHelper.prog_left_b("{"))
                    {
                        section_start=displayHelper.prog_n.i;
                        if(displayHelper.prog_left_b("{"))
                        {
                            step=STEP_SECTION1_START;
                            continue;
                        }
                        displayHelper.prog_n.i=section_start;
                        if(!displayHelper.prog_word_b(statement,"}"))
                        {
                            step=STEP_ERROR;
                            break;
                        }
                        w_data_n.dictionary_table_s=statement.s;
                    }
                    if(displayHelper.prog_left_b("{"))
                    {
                        section_start=displayHelper.prog_n.i;
                        if(displayHelper.prog_left_b("{"))
                        {
                            step=STEP_SECTION1_START;
                            continue;
                        }
                        displayHelper.prog_n.i=section_start;
                        if(!displayHelper.prog_word_b(statement,"}"))
                        {
                            step=STEP_ERROR;
                            break;
                        }
                        w_data_n.dictionary_left_s=statement.s;
                    }
                    // After the six groups a {{ may still start the section. Otherwise the cursor
                    // is restored and parsing goes on with the trailing title.
                    section_start=displayHelper.prog_n.i;
                    if(displayHelper.prog_left_b("{")&&displayHelper.prog_left_b("{"))
                    {
                        step=STEP_SECTION1_START;
                        continue;
                    }
                    displayHelper.prog_n.i=section_start;
                    step=STEP_DATA_END;
                }
                else
                {
                    if(step<=STEP_SECTION1_START)
                    {
                        // The section text starts just after '{{'.
                        section_start=displayHelper.prog_n.i;
                    }
                    if(step<=STEP_SECTION1_SCAN)
                    {
                        // The text is read up to each '}' until another '}' follows directly, so
                        // single braces inside the section stay part of it. The -1 drops the first
                        // of the two closing braces. Example: "{{SET{X=1};}}" yields "SET{X=1};".
                        if(!displayHelper.prog_word_b(statement,"}"))
                        {
                            step=STEP_ERROR;
                            break;
                        }
                        section_end=displayHelper.prog_n.i;
                        if(!displayHelper.prog_left_b("}"))
                        {
                            step=STEP_SECTION1_SCAN;
                            continue;
                        }
                        w_data_n.section1_s=displayHelper.trim_s(displayHelper.substring_s(displayHelper.prog_s_n.s,section_start,section_end-section_start-1));
                    }
                    if(step<=STEP_DATA_END)
                    {
                        // Text left after the groups replaces the derived title.
                        if(displayHelper.length(displayHelper.prog_s_n.s)>displayHelper.prog_n.i)
                        {
                            w_data_n.title_s=displayHelper.substring_s(displayHelper.prog_s_n.s,displayHelper.prog_n.i);
                        }
                        // Z_ fields without a mark1 become '*' and, if mark2 is also blank, 'O'.
                        if(' '==w_data_n.mark1_c&&displayHelper.starts_with_b(dot_name_s,"Z_"))
                        {
                            w_data_n.mark1_c='*';
                            if(' '==w_data_n.mark2_c)
                            {
                                w_data_n.mark2_c='O';
                            }
                        }
                        // Key fields other than WORK fields join the comma list
                        // program_name_key_s. DATA key fields also set data_key_cnt. Unmarked DATA
                        // fields join program_name_data_s and reset a CONTROL_IX[C_3] value of 2.
                        if('K'==w_data_n.mark1_c&&!displayHelper.equal_b(cmd_s,"WORK"))
                        {
                            if(displayHelper.equal_b(cmd_s,"DATA"))
                            {
                                data_key_cnt=displayHelper.count(data_a)-1;
                            }
                            program_name_key_s=program_name_key_s+program_name_key_sep_s+dot_name_s;
                            program_name_key_sep_s=",";
                        }
                        else if(' '==w_data_n.mark1_c&&displayHelper.equal_b(cmd_s,"DATA"))
                        {
                            program_name_data_s=program_name_data_s+program_name_data_sep_s+dot_name_s;
                            program_name_data_sep_s=",";
                            if(2==CONTROL_IX[C_3])
                            {
                                CONTROL_IX[C_3]=0;
                            }
                        }
                        if(displayHelper.equal_b(cmd_s,"DATA"))
                        {
                            data_name_all_s=data_name_all_s+data_name_all_sep_s+w_data_n.name_s;
                            data_name_all_sep_s=",";
                        }
                        // data_input_end_cnt and set_input_end_cnt track the last DATA or SET
                        // field whose mark2 is blank, '/', '!' or '#'. The program-end fixup reads
                        // them.
                        if(displayHelper.equal_b(w_data_n.mark2_c,' ','/','!','#'))
                        {
                            if(displayHelper.equal_b(cmd_s,"DATA"))
                            {
                                data_input_end_cnt=displayHelper.count(data_a)-1;
                            }
                            else if(displayHelper.equal_b(cmd_s,"SET"))
                            {
                                set_input_end_cnt=displayHelper.count(set_a)-1;
                            }
                        }
                        dict_state=0;
                        sya_n=new ii_zz_l();
                        at_n=new ii_zz_l();
                        ast_n=new ii_zz_l();
                        amp_n=new ii_zz_l();
                        // host.alias_s fills the four flags and returns the alias that x_s keeps
                        // for the "&alias.TABLE" lookup.
                        displayHelper.x_s=host.alias_s(sya_n,at_n,ast_n,amp_n,w_data_n);
                        dict_table_n=new ii_zz_l();
                        own_table_n=new ii_zz_l();
                        table_value_n=new ii_zz_l();
                        table_type_n=new ii_zz_l();
                        // Fields whose dictionary check is SECTION1, SECTION2 or LISTBOX... are
                        // compared with their table. A dictionary table equal to the own table
                        // while C_SAME is unset, or no & flag from alias_s, sets dict_state 9.
                        // Otherwise the aliased table must match the dictionary table, or an error
                        // follows.
                        if(displayHelper.equal_b(w_data_n.dictionary_check_s,"SECTION1","SECTION2")||displayHelper.starts_with_b(w_data_n.dictionary_check_s,"LISTBOX"))
                        {
                            host.edit_b(dict_table_n,w_data_n.dictionary_table_s);
                            host.edit_b(own_table_n,table_s);
                            if(displayHelper.equal_b(dict_table_n.s,own_table_n.s)&&0==CONTROL_IX[C_SAME]||0==amp_n.i)
                            {
                                dict_state=9;
                                w_data_n.section1_s="";
                            }
                            else if(set_data_b(table_value_n,table_type_n,"&"+displayHelper.x_s+".TABLE"))
                            {
                                host.edit_b(own_table_n,table_value_n.s);
                                if(!displayHelper.equal_b(dict_table_n.s,own_table_n.s))
                                {
                                    displayHelper.err_s="(&"+displayHelper.x_s+")!='"+displayHelper.dot_string_s(dict_table_n.s)+"' Table name is not equal";
                                    step=STEP_ERROR;
                                    break;
                                }
                                // With the flags from alias_s or an 'O'/'N' mark2, LISTBOX and
                                // 'O'/'N' fields lose section1_s. A SECTION2 "SQL_SET{...}" keeps
                                // only its frame: "SQL_SET{A,B}X" becomes "SQL_SET{}X".
                                if(ast_n.i!=0||sya_n.i!=0||displayHelper.equal_b(w_data_n.mark2_c,'O','N'))
                                {
                                    if(displayHelper.starts_with_b(w_data_n.dictionary_check_s,"LISTBOX")||displayHelper.equal_b(w_data_n.mark2_c,'O','N'))
                                    {
                                        w_data_n.section1_s="";
                                    }
                                    else if(displayHelper.equal_b(w_data_n.dictionary_check_s,"SECTION2")&&displayHelper.starts_with_b(w_data_n.section1_s,"SQL_SET{")&&7<(brace_pos=displayHelper.index(w_data_n.section1_s,'}')))
                                    {
                                        w_data_n.section1_s=displayHelper.substring_s(w_data_n.section1_s,0,8)+displayHelper.substring_s(w_data_n.section1_s,brace_pos);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Fields without a dictionary check drop a check2 that starts with
                            // "SELECT ". When the at_n flag is set they also drop their section
                            // and both checks.
                            if(displayHelper.starts_with_b(displayHelper.trim_s(displayHelper.to_upper_s(w_data_n.check2_s)),"SELECT "))
                            {
                                w_data_n.check2_s="";
                            }
                            if(0!=at_n.i)
                            {
                                w_data_n.section1_s=w_data_n.check1_s=w_data_n.check2_s="";
                            }
                        }
                        if(9==dict_state)
                        {
                            w_data_n.check1_s=w_data_n.check2_s=w_data_n.section1_s="";
                        }
                        // A WORK line restores the section kind that was active before it.
                        if(displayHelper.equal_b(cmd_s,"WORK"))
                        {
                            sw_data=sw_data_save;
                        }
                    }
                    if(step<=STEP_NEXT)
                    {
                        // Moves to the next triple.
                        program_cnt+=3;
                    }
                    if(step<=STEP_COPY_RETURN)
                    {
                        // Pops each COPY whose end program_cnt has reached. Looping on
                        // STEP_COPY_RETURN unwinds nested copies that end on the same line before
                        // the next fetch.
                        if(displayHelper.count(copy_end_a)>0&&!((int)displayHelper.get_n(copy_end_a,displayHelper.count(copy_end_a)-1)>program_cnt))
                        {
                            program_cnt=(int)displayHelper.get_n(copy_save_a,displayHelper.count(copy_save_a)-1);
                            displayHelper.remove_v(copy_end_a,displayHelper.count(copy_end_a)-1);
                            displayHelper.remove_v(copy_save_a,displayHelper.count(copy_save_a)-1);
                            step=STEP_COPY_RETURN;
                            continue;
                        }
                        step=STEP_FETCH;
                    }
                    else if(step<=STEP_REPEAT_NEXT)
                    {
                        // Each loop level increases its counter and jumps back to the line after
                        // its opening command.
                        repeat_cnt++;
                        program_cnt=repeat_start;
                        step=STEP_FETCH;
                    }
                    else if(step<=STEP_REPEAT0_NEXT)
                    {
                        repeat0_cnt++;
                        program_cnt=repeat0_start;
                        step=STEP_FETCH;
                    }
                    else if(step<=STEP_REPEAT2_NEXT)
                    {
                        repeat2_cnt++;
                        program_cnt=repeat2_start;
                        step=STEP_FETCH;
                    }
                    else
                    {
                        if(step<=STEP_PROGRAM_END)
                        {
                            // At the end of the script, pending loops are rewound first, innermost
                            // first.
                            if(repeat2_cnt<repeat2_max)
                            {
                                step=STEP_REPEAT2_NEXT;
                                continue;
                            }
                            if(repeat_cnt<repeat_max)
                            {
                                step=STEP_REPEAT_NEXT;
                                continue;
                            }
                            if(repeat0_cnt<repeat0_max)
                            {
                                step=STEP_REPEAT0_NEXT;
                                continue;
                            }
                            // A TIME run stops here without any screen layout.
                            if(displayHelper.equal_b(displayHelper.main_program_s,"TIME"))
                            {
                                return(true);
                            }
                            // The script had fewer PROGRAM sections than program_list entries.
                            // sw_program is set to the last list index and the method returns
                            // without a layout.
                            if(program_no<displayHelper.count(host.program_list_n.a))
                            {
                                displayHelper.sw_program=displayHelper.count(host.program_list_n.a)-1;
                                return(true);
                            }
                            // SET fields are laid out from index 1 in reading order. 'N' fields
                            // get no label; a zero width for them becomes 80. Each other label is
                            // title, key mark and input mark. Numeric type2 blank becomes 'Z' and
                            // 'C' becomes 'E'.
                            for(idx=1;idx<displayHelper.count(set_a);idx++)
                            {
                                w_data_n=(ii_data_l)displayHelper.get_n(set_a,idx);
                                if('K'==w_data_n.mark1_c&&'O'!=w_data_n.mark2_c)
                                {
                                    sw_set_key_input_b=true;
                                }
                                if('K'==w_data_n.mark1_c)
                                {
                                    key_mark_s="+";
                                }
                                else
                                {
                                    key_mark_s="*";
                                }
                                if(displayHelper.equal_b(w_data_n.mark2_c,' ','!','/','#'))
                                {
                                    sw_set_input_b=true;
                                    input_mark_s="#";
                                    if(0==set_start)
                                    {
                                        set_input_start=idx;
                                    }
                                    set_start=1;
                                }
                                else
                                {
                                    if('N'==w_data_n.mark2_c)
                                    {
                                        if(0==w_data_n.length0)
                                        {
                                            w_data_n.length0=80;
                                        }
                                        continue;
                                    }
                                    input_mark_s="=";
                                }
                                temp_n=new ii_zz_l();
                                host.edit_b(temp_n,w_data_n.title_s);
                                w_data_n.title_s=temp_n.s;
                                label_s=w_data_n.title_s+key_mark_s+input_mark_s;
                                label_len=displayHelper.form_length(label_s);
                                if(displayHelper.equal_b(w_data_n.type1_s,"+","-"))
                                {
                                    if(' '==w_data_n.type2_c)
                                    {
                                        w_data_n.type2_c='Z';
                                    }
                                    else if('C'==w_data_n.type2_c)
                                    {
                                        w_data_n.type2_c='E';
                                    }
                                }
                                // A SET field without a width fills the rest of its 80-column
                                // line. If nothing is left, it takes 79 minus the label.
                                if(0==w_data_n.length0)
                                {
                                    idx2=80-(set_column+label_len);
                                    if(1>idx2)
                                    {
                                        idx2=79-label_len;
                                    }
                                    w_data_n.length0=idx2;
                                    w_data_n.length1=idx2;
                                }
                                if(-1==click_set_top)
                                {
                                    click_set_top=set_line;
                                }
                                // A label wraps to a new line when label plus field would pass
                                // column 80. The field counts only if the two fit within 80
                                // together. The field alone wraps if it no longer fits after the
                                // label.
                                if(80<set_column+label_len+(81>label_len+w_data_n.length0?w_data_n.length0:0))
                                {
                                    set_line++;
                                    set_column=1;
                                }
                                display_v(label_s,set_line,set_column,label_len,'N');
                                set_column+=label_len;
                                if(80<set_column+w_data_n.length0)
                                {
                                    set_line++;
                                    set_column=1;
                                }
                                if(13<set_line)
                                {
                                    displayHelper.err_s="[set=]Display 10 Line over";
                                    step=STEP_ERROR;
                                    break;
                                }
                                w_data_n.line=set_line;
                                // The field starts one column after its label unless it wrapped to
                                // column 1. The next label follows after a gap of 1 plus filler.
                                // Example: at column 1, label "QTY+#" (5) with width 6 puts the
                                // field at column 7, and the next label at 13.
                                w_data_n.column=set_column+(1==set_column?0:1);
                                set_column+=w_data_n.length0;
                                set_column+=(1+w_data_n.filler);
                                click_set_bottom=set_line;
                            }
                            if(STEP_ERROR==step)
                            {
                                break;
                            }
                            if(-1==click_set_top)
                            {
                                click_set_top=click_set_bottom=2;
                            }
                            // The last enterable DATA field, if its mark2 is blank, gets '/', and
                            // the last SET field gets '#'.
                            if(-1!=data_input_end_cnt&&' '==((ii_data_l)displayHelper.get_n(data_a,data_input_end_cnt)).mark2_c)
                            {
                                ((ii_data_l)displayHelper.get_n(data_a,data_input_end_cnt)).mark2_c='/';
                            }
                            if(-1!=set_input_end_cnt&&' '==((ii_data_l)displayHelper.get_n(set_a,set_input_end_cnt)).mark2_c)
                            {
                                ((ii_data_l)displayHelper.get_n(set_a,set_input_end_cnt)).mark2_c='#';
                            }
                            first_tab=true;
                            indent=0;
                            if(displayHelper.equal_b(program_s,"INPUT"))
                            {
                                indent=13;
                            }
                            else if(displayHelper.equal_b(program_s,"OUTPUT")&&1==CONTROL_IX[C_0])
                            {
                                indent=2;
                            }
                            idx=idx2=data_cnt=0;
                            // Each form line has its tabs turned into spaces first, so that the
                            // '\t' inserted below can only be a field marker. Every run of '@'
                            // becomes '\t' followed by a character whose code is the run length:
                            // "No.@@@@@ Name" becomes "No.\t" plus char 5 plus " Name".
                            for(;idx<displayHelper.count(form_a);idx++)
                            {
                                form_column=1;
                                form_line_s=displayHelper.replace_s((string)displayHelper.get_n(form_a,idx),'\t',' ');
                                form_s="";
                                pos=tab_pos=0;
                                for(;pos<displayHelper.length(form_line_s);pos=idx2)
                                {
                                    if(-1==(tab_pos=displayHelper.index(form_line_s,'@',pos)))
                                    {
                                        form_s+=displayHelper.substring_s(form_line_s,pos);
                                        break;
                                    }
                                    for(idx2=tab_pos;idx2<displayHelper.length(form_line_s);idx2++)
                                    {
                                        if('@'!=displayHelper.get_c(form_line_s,idx2))
                                        {
                                            break;
                                        }
                                    }
                                    form_s=form_s+displayHelper.substring_s(form_line_s,pos,tab_pos-pos)+'\t'+(char)(idx2-tab_pos);
                                }
                                temp_n=new ii_zz_l();
                                host.edit_b(temp_n,form_s);
                                form_s=temp_n.s;
                                pos=tab_pos=0;
                                // The encoded line is walked segment by segment. Text before each
                                // marker becomes a literal item in form_data_a, and each marker
                                // places the next DATA field.
                                while(pos<displayHelper.length(form_s))
                                {
                                    if(-1==(tab_pos=displayHelper.index(form_s,'\t',pos)))
                                    {
                                        tab_pos=displayHelper.length(form_s);
                                    }
                                    else
                                    {
                                        if(-1==form_occurs_start)
                                        {
                                            form_occurs_start=idx;
                                        }
                                        // At the first marker of all the forms, data_a[0] takes
                                        // this form line. When indent is set, leading blanks are
                                        // added so the first non-blank sits at column indent: with
                                        // indent 13 and text at 4, 9 spaces are added.
                                        if(first_tab)
                                        {
                                            first_tab=false;
                                            if(0<indent)
                                            {
                                                ((ii_data_l)displayHelper.get_n(data_a,0)).line=idx;
                                                for(blank_cnt=0;blank_cnt<displayHelper.length(form_s);blank_cnt++)
                                                {
                                                    if(' '==displayHelper.get_c(form_s,blank_cnt))
                                                    {
                                                        continue;
                                                    }
                                                    if(blank_cnt<indent)
                                                    {
                                                        blank_cnt=indent-blank_cnt;
                                                        form_s=displayHelper.pad_end_s("",blank_cnt,' ')+form_s;
                                                        tab_pos+=blank_cnt;
                                                    }
                                                    break;
                                                }
                                                indent=0;
                                            }
                                        }
                                    }
                                    while(displayHelper.length(form_s)>pos&&' '==displayHelper.get_c(form_s,pos))
                                    {
                                        pos++;
                                        form_column++;
                                    }
                                    if(pos<tab_pos)
                                    {
                                        form_item_n=new ii_data_l(displayHelper);
                                        form_item_n.data_s=displayHelper.substring_s(form_s,pos,tab_pos-pos);
                                        form_item_n.line=idx;
                                        form_item_n.column=form_column;
                                        // One gap column is counted when the text touches the
                                        // marker. form_length gives the width that advances the
                                        // column; trailing blanks are then trimmed, and empty
                                        // items are not stored.
                                        if(0<tab_pos&&' '!=displayHelper.get_c(form_s,tab_pos-1))
                                        {
                                            form_column++;
                                        }
                                        form_column+=displayHelper.form_length(form_item_n.data_s);
                                        form_item_n.data_s=displayHelper.trim_end_s(form_item_n.data_s);
                                        form_item_n.length0=displayHelper.form_length(form_item_n.data_s);
                                        form_item_n.length1=displayHelper.form_length(form_item_n.data_s);
                                        form_item_n.org_color_v("N",displayHelper);
                                        if(0<form_item_n.length0)
                                        {
                                            displayHelper.add_v(form_data_a,form_item_n);
                                        }
                                        if(form_x_max<form_column)
                                        {
                                            form_width_v(form_column);
                                        }
                                    }
                                    if(tab_pos==displayHelper.length(form_s))
                                    {
                                        break;
                                    }
                                    // Fields marked 'N' get no place on the form, and the walk
                                    // stops when data_a has no fields left.
                                    data_cnt++;
                                    while(data_cnt<displayHelper.count(data_a)&&'N'==((ii_data_l)displayHelper.get_n(data_a,data_cnt)).mark2_c)
                                    {
                                        data_cnt++;
                                    }
                                    if(!(data_cnt<displayHelper.count(data_a)))
                                    {
                                        break;
                                    }
                                    field_n=(ii_data_l)displayHelper.get_n(data_a,data_cnt);
                                    // A field's line and column stay as preset if they are
                                    // nonzero. Otherwise they come from the form.
                                    if(0==field_n.line)
                                    {
                                        field_n.line=idx;
                                    }
                                    if(0==field_n.column)
                                    {
                                        field_n.column=form_column;
                                    }
                                    field_length=displayHelper.get_c(form_s,tab_pos+1);
                                    // A field without a width takes the '@' run length. For
                                    // numeric types, length1 drops the sign, point and a column
                                    // per four remaining. Example: a run of 10 for '-' with 2
                                    // decimals and 'Z' gives 1+1+(10-2-2)/4 = 3, so length1 is 7,
                                    // which the earlier rule widens back to 10.
                                    if(0==field_n.length0)
                                    {
                                        field_n.length0=field_length;
                                        field_n.length1=field_n.length0;
                                        if(displayHelper.equal_b(displayHelper.get_c(field_n.type1_s,0),'+','-'))
                                        {
                                            edit_cnt=0;
                                            if('-'==displayHelper.get_c(field_n.type1_s,0))
                                            {
                                                edit_cnt++;
                                            }
                                            if(0<field_n.length2)
                                            {
                                                edit_cnt++;
                                            }
                                            if(!displayHelper.equal_b(field_n.type2_c,'C','E'))
                                            {
                                                edit_cnt+=(field_n.length1-edit_cnt-field_n.length2)/4;
                                            }
                                            field_n.length1=field_n.length1-edit_cnt;
                                        }
                                    }
                                    // The cursor skips the marker and its length character. A run
                                    // longer than the field adds its spare columns. A wider field
                                    // uses up to its excess in following blanks, plus one gap
                                    // column if text follows.
                                    pos=tab_pos+2;
                                    form_column+=field_n.length0;
                                    if(field_length>field_n.length0)
                                    {
                                        form_column+=field_length-field_n.length0;
                                    }
                                    else
                                    {
                                        for(idx2=field_n.length0-field_length;0<idx2&&pos<displayHelper.length(form_s);idx2--,pos++)
                                        {
                                            if(' '!=displayHelper.get_c(form_s,pos))
                                            {
                                                break;
                                            }
                                        }
                                        if(pos<displayHelper.length(form_s)&&' '!=displayHelper.get_c(form_s,pos))
                                        {
                                            form_column++;
                                        }
                                    }
                                    if(form_x_max<form_column)
                                    {
                                        form_width_v(form_column);
                                    }
                                }
                            }
                            // data_cnt points at the last field placed. Each remaining non-'N'
                            // field gets its own new blank form line, at column indent+1 for the
                            // first one and column 1 after that.
                            if(0!=displayHelper.count(form_a))
                            {
                                data_cnt++;
                                for(;data_cnt<displayHelper.count(data_a);data_cnt++)
                                {
                                    field_n=(ii_data_l)displayHelper.get_n(data_a,data_cnt);
                                    if('N'==field_n.mark2_c)
                                    {
                                        continue;
                                    }
                                    if(first_tab)
                                    {
                                        first_tab=false;
                                        ((ii_data_l)displayHelper.get_n(data_a,0)).line=idx;
                                        if(-1==form_occurs_start)
                                        {
                                            form_occurs_start=idx;
                                        }
                                    }
                                    if(0==field_n.line)
                                    {
                                        field_n.line=idx;
                                    }
                                    if(0==field_n.column)
                                    {
                                        field_n.column=indent+1;
                                    }
                                    indent=0;
                                    displayHelper.add_v(form_a,"");
                                    idx++;
                                }
                            }
                            if(0==displayHelper.count(form_a))
                            {
                                // Without FORM lines the layout is left to ii_format_l.format.
                                ii_format_l.format(displayHelper,host);
                            }
                            else if('M'==host.program_c||displayHelper.equal_b(program_s,"NOT"))
                            {
                                // Menu and NOT programs show the form once: literal items and then
                                // fields from data_start. The form height grows through
                                // form_high_v, or shrinks to line_max unless C_HIGH is set.
                                scroll_y_line_top=4;
                                for(idx=0;displayHelper.count(form_data_a)>idx;idx++)
                                {
                                    display_v(1,(ii_data_l)displayHelper.get_n(form_data_a,idx),(line_offset+line_start)-1,column_offset);
                                }
                                line_max=(line_start+displayHelper.count(form_a))-1;
                                if(line_max>form_y_max)
                                {
                                    form_high_v(line_max);
                                }
                                else if(0==CONTROL_IX[C_HIGH])
                                {
                                    form_y_max=line_max;
                                    sw_resize_b=true;
                                }
                                for(idx=data_start;displayHelper.count(data_a)>idx;idx++)
                                {
                                    display_v(1,(ii_data_l)displayHelper.get_n(data_a,idx),(line_offset+line_start)-1,column_offset);
                                }
                            }
                            else
                            {
                                // Other programs show a list. Rows before form_occurs_start are a
                                // header. The record part, line_offset lines long, repeats
                                // line_occurs times below the SET area, between two '=' rules at
                                // click_data_top and click_data_bottom.
                                sw_y_scroll=2;
                                sw_resize_b=true;
                                y_largechange=0;
                                y_maximum=0;
                                if(-1==line_start)
                                {
                                    line_offset=1;
                                    line_start=3;
                                }
                                else
                                {
                                    line_offset=displayHelper.count(form_a)-form_occurs_start;
                                    if(4>click_set_bottom)
                                    {
                                        line_start=5;
                                    }
                                    else
                                    {
                                        line_start=click_set_bottom+2;
                                    }
                                    click_data_top=line_start-1;
                                    if(line_offset!=0&&!displayHelper.equal_b(program_s,"NOT"))
                                    {
                                        // The number of records is the free height divided by the
                                        // record height, capped by LINE=, and at least 1. Example:
                                        // height 30, click_data_top 4, form_occurs_start 0 and
                                        // line_offset 2 give (30-4-1-0)/2 = 12.
                                        line_occurs=((CONTROL_IX[C_HIGH]==0?host.form_y_desktop:form_y_max)-click_data_top-1-form_occurs_start)/line_offset;
                                        if(line_default!=0&&line_occurs>line_default)
                                        {
                                            line_occurs=line_default;
                                        }
                                    }
                                    if(0<form_occurs_start)
                                    {
                                        form_display_v(0,form_occurs_start-1,line_start);
                                    }
                                    if(0==line_occurs)
                                    {
                                        line_occurs=1;
                                    }
                                    line_no=line_start;
                                    for(idx=0;idx<line_occurs;idx++)
                                    {
                                        form_display_v(form_occurs_start,displayHelper.count(form_a),line_no);
                                        line_no+=line_offset;
                                    }
                                    statement.s=displayHelper.pad_end_s("",displayHelper.X_MAX,'=');
                                    paint_list_n.add_v(statement.s,click_data_top,1,displayHelper.X_MAX,displayHelper.font_s,displayHelper.Font_n,displayHelper.Brush_nx[host.BACKCOLOR],displayHelper,host);
                                    line_no+=form_occurs_start;
                                    form_y_max=line_no+1;
                                    click_data_bottom=line_no;
                                    paint_list_n.add_v(statement.s,click_data_bottom,1,displayHelper.X_MAX,displayHelper.font_s,displayHelper.Font_n,displayHelper.Brush_nx[host.BACKCOLOR],displayHelper,host);
                                    column_occurs=1;
                                }
                            }
                            if(!form_data_b(0))
                            {
                                return(false);
                            }
                            // Each visible SET field gets a blank paint entry at its position and
                            // width.
                            for(set_cnt=1;displayHelper.count(set_a)>set_cnt;set_cnt++)
                            {
                                w_data_n=(ii_data_l)displayHelper.get_n(set_a,set_cnt);
                                if('N'!=w_data_n.mark2_c&&0!=w_data_n.length0)
                                {
                                    paint_list_n.add_v("",w_data_n.line,w_data_n.column,w_data_n.length0,w_data_n.font_s,w_data_n.Font_n,w_data_n.org_Brush_n,displayHelper,host);
                                }
                            }
                            form_max=line_occurs*column_occurs;
                            record_limit=record_down_limit=0;
                            displayHelper.clear_v(sql0_a);
                            // INPUT programs keep one msg_a entry of -1 per record and three empty
                            // sql0_a strings per DATA field per record. With 12 records and 5
                            // fields that is 180 strings. record_down_limit equals record_limit
                            // only when neither C_2 nor C_MAX is set.
                            if(displayHelper.equal_b(program_s,"INPUT"))
                            {
                                ((ii_data_l)displayHelper.get_n(data_a,0)).column=12;
                                displayHelper.clear_v(msg_a);
                                record_limit=form_max;
                                if(CONTROL_IX[C_2]==0&&0==CONTROL_IX[C_MAX])
                                {
                                    record_down_limit=record_limit;
                                }
                                for(idx=0;form_max>idx;idx++)
                                {
                                    displayHelper.add_v(msg_a,-1);
                                    for(idx2=0;displayHelper.count(data_a)>idx2;idx2++)
                                    {
                                        displayHelper.add_v(sql0_a,"");
                                        displayHelper.add_v(sql0_a,"");
                                        displayHelper.add_v(sql0_a,"");
                                    }
                                }
                            }
                            else
                            {
                                ((ii_data_l)displayHelper.get_n(data_a,0)).column=1;
                            }
                            ((ii_data_l)displayHelper.get_n(data_a,0)).length0=1;
                            ((ii_data_l)displayHelper.get_n(data_a,0)).length1=1;
                            ((ii_data_l)displayHelper.get_n(data_a,0)).title_s="_START";
                            if(1==sw_y_scroll)
                            {
                                sw_resize_b=true;
                                scroll_y_line_top=4;
                                if(0==CONTROL_IX[C_HIGH])
                                {
                                    form_y_max=host.form_y_desktop;
                                }
                                y_largechange=(form_max=form_y_max-scroll_y_line_top+1);
                                y_maximum=line_max-scroll_y_line_top+1;
                                y_maximum=((y_maximum/y_largechange+(y_maximum%y_largechange==0?0:1))*y_largechange)-1;
                                scroll_cnt_start=0;
                                scroll_cnt_max=line_max-form_y_max;
                            }
                            if(sw_resize_b)
                            {
                                host.sc_n.resize_v(1);
                            }
                            host.title_bar_v();
                            if(displayHelper.equal_b(displayHelper.test_s,"TEST"))
                            {
                                display_v("****[ TEST ]****",1,1,16,'R');
                                displayHelper.head_c='R';
                            }
                            else
                            {
                                display_v(displayHelper.person_name_s,1,1,16,'N');
                                displayHelper.head_c='N';
                            }
                            display_v('M'==host.program_c?"["+displayHelper.title_s+"]":"("+displayHelper.job_name_s+")",1,28,32,displayHelper.head_c);
                            // Sign-on applies only to the first program of a run other than 'M' or
                            // 'F', and not when menu_security_s is "X". A pass_date_s that differs
                            // from the first eight characters of the current date_time_s clears
                            // person_security_s.
                            if(!displayHelper.equal_b(displayHelper.menu_security_s,"X")&&'M'!=host.program_c&&'F'!=host.program_c&&1==program_no)
                            {
                                if(displayHelper.equal_b(host.pass_date_s,"")||!displayHelper.equal_b(host.pass_date_s,displayHelper.substring_s(displayHelper.date_time_s(displayHelper.date_time_now_s(),0),0,8)))
                                {
                                    displayHelper.person_security_s="";
                                }
                                // Unless security is "A", a stored person_security_s is offered to
                                // password_b. If password_b succeeds, the prompt is skipped and
                                // begin2_v runs.
                                if(!displayHelper.equal_b(displayHelper.menu_security_s,"A")&&!displayHelper.equal_b(displayHelper.person_security_s,""))
                                {
                                    if(password_b(1))
                                    {
                                        step=STEP_BEGIN2;
                                        continue;
                                    }
                                }
                                // Otherwise the person and password prompt is drawn. The password
                                // is cleared and the person is prefilled, and main_v takes over
                                // input with the person field current.
                                column=line=0;
                                display_v((string)displayHelper.get_n(displayHelper.lang_a,host.txt_person),2,4,host.txt_person_cnt,'N');
                                display_v((string)displayHelper.get_n(displayHelper.lang_a,host.txt_password),2,14+host.txt_person_cnt,host.txt_password_cnt,'N');
                                now_a=displayHelper.security_a;
                                now_kind_s="PASSWORD";
                                now_n=(ii_data_l)displayHelper.get_n(displayHelper.security_a,PASSWORD);
                                now_n.data_s="";
                                display_v(2);
                                now_cnt=PERSON;
                                now_n=(ii_data_l)displayHelper.get_n(now_a,now_cnt);
                                now_n.data_s=displayHelper.person_s;
                                display_v(2);
                                main_v(Keys.None,false,0);
                                return(true);
                            }
                        }
                        if(step<=STEP_BEGIN2)
                        {
                            // Reached when no sign-on applies, or after password_b succeeded.
                            begin2_v();
                            return(true);
                        }
                    }
                }
            }
        }
        // The specific error steps only choose the message. STEP_MARK_ERROR reports the character
        // at idx from the mark parsing.
        if(STEP_NAME_ERROR==step)
        {
            displayHelper.err_s="name["+statement.s+"] error";
        }
        else if(STEP_TYPE1_ERROR==step)
        {
            displayHelper.err_s="type1["+displayHelper.trim_s(keyParts[2])+"] error";
        }
        else if(STEP_TYPE2_ERROR==step)
        {
            displayHelper.err_s="type2["+displayHelper.trim_s(keyParts[3])+"] error";
        }
        else if(STEP_MARK_ERROR==step)
        {
            displayHelper.err_s="mark["+displayHelper.get_c(keyParts[0],idx)+"] error";
        }
        else if(STEP_FILLER_ERROR==step)
        {
            displayHelper.err_s="filler["+displayHelper.trim_s(keyParts[2])+"] not numeric or < 1";
        }
        if(STEP_ERROR<=step)
        {
            // err2_s names where the error happened: the program name for the file number (0
            // counts as 9, and a number beyond program_name_a gives "copy=@..."), the sequence
            // padded to six digits with '0', and the statement text.
            if(displayHelper.equal_b(file_no_s,""))
            {
                displayHelper.err2_s="";
            }
            else
            {
                idx=displayHelper.to_int(file_no_s);
                if(0==idx)
                {
                    idx=9;
                }
                displayHelper.err2_s=((displayHelper.count(displayHelper.program_name_a)>idx)?(string)displayHelper.get_n(displayHelper.program_name_a,idx):"copy=@...")+" ["+displayHelper.pad_start_s(seq_s,6,'0')+"] "+displayHelper.prog_s_n.s;
            }
            displayHelper.err3_s="";
            host.sw_err=displayHelper.SW_ABORT;
        }
        return false;
    }
}
