/// <summary>
/// Lays out the fields in program_n.data_a on a character grid: it gives each field a line and
/// column, queues titles and rule strings on paint_list_n, and sets form size, scroll and
/// click-area values on program_n. A state value picks the layout: 1 stacks titles above a block of
/// line_occurs rows, which can repeat across the width, and 2 writes each label inline before its
/// field and repeats the record downward. Mode 1 falls back to mode 2 when a field passes X_MAX and
/// scrolling is off or the program is "NOT". Mode 2 can turn on C_SCROLL and rerun in mode 1 when
/// rows pass Y_MAX.
/// </summary>
class ii_format_l
{
    public static int format(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
    {
        ii_z_l z_n = z_ni;
        ii_z_mt_l z_mt_n = z_mt_ni;
        // ix is never changed after this, so the method always returns 0; results are reported
        // through program_n fields and sw_resize_b.
        int ix = 0;
        int i, j, n, x, y, x_next, x_title;
        int line_p = 0;
        int line_m;
        int line_max = 0;
        int p, p2;
        int n_x_col = 0;
        int n_x_line, n_x_col_next, n_x_line_next;
        int prev_line, prev_column;
        int height;
        bool sw_resize = false;
        string sx, sx2, sx3, sx4;
        ii_data_l set_data_n, set0_data_n;
        // Holds the next free column for each title row, indexed 0 to line_p, where line_p is the
        // row just above the data; titles are packed into these rows left to right with a
        // one-column gap.
        int[] n_x_nextx = new int[6];

        // 1 selects the stacked-title layout, 2 the inline-label layout, and 9 ends the outer
        // loop; every outer pass restarts from fresh per-pass values.
        int sw_format = 1;

        while (sw_format != 9)
        {
            ix = 0;
            n_x_col_next = 0;
            prev_line = 0;
            prev_column = 0;
            n_x_line_next = 0;
            x_next = 1;
            sw_resize = false;
            sx4 = "";
            sx3 = "";
            p = 0;
            // Element 0 is read without a count check, so data_a must hold at least one element;
            // it is the marker column and gets its width and title from the program kind below.
            set_data_n = (ii_data_l)z_n.get_n(z_mt_n.program_n.data_a, p);
            set_data_n.filler = 1; // space between fields
            // line_m is the number of lines from click_set_top to click_set_bottom inclusive, or 0
            // when click_set_bottom is -1; for example top 2 and bottom 4 give 3.
            if (-1 == z_mt_n.program_n.click_set_bottom) line_m = 0;
            else line_m = z_mt_n.program_n.click_set_bottom
                                      - z_mt_n.program_n.click_set_top + 1;

            // The marker column is 12 wide for "INPUT", 1 wide with title "*" when the C_0 control
            // entry is nonzero, and otherwise takes no width, so later fields start at column 1.
            if (z_n.equal_b(z_mt_n.program_n.program_s, "INPUT"))
            {
                set_data_n.length0 = 12;
                set_data_n.length1 = 12;
                set_data_n.title_s = "MESSAGE    *";
            }
            else
            {
                set_data_n.title_s = "";
                if (0 != z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_0])
                {
                    set_data_n.length0 = 1;
                    set_data_n.length1 = 1;
                    set_data_n.title_s = "*";
                }
                else
                {
                    set_data_n.length0 = 0;
                    set_data_n.length1 = 0;
                }
            }

            // Every title is passed through edit_b and replaced by the edited text before any
            // width is measured, so form_length below sees the edited titles; this runs again on
            // every outer pass.
            p = 0;
            while (z_n.count( z_mt_n.program_n.data_a) > p)
            {
                set_data_n = (ii_data_l)z_n.get_n( z_mt_n.program_n.data_a, p);
                ii_zz_l zz = new ii_zz_l();
                z_mt_n.edit_b( zz, set_data_n.title_s);
                set_data_n.title_s = zz.s;

                p++;
            }
            p = 0;
            // Width pass: each field not marked 'N' takes the larger of its capped length and its
            // title length, and its right edge x + x_next - 1 is checked against X_MAX. Example:
            // x_next 75, length0 10 and a 4-column title give x 10 and edge 84, which passes an
            // X_MAX of 80.
            while (z_n.count( z_mt_n.program_n.data_a) > p)
            {
                set_data_n = (ii_data_l)z_n.get_n( z_mt_n.program_n.data_a, p);
                if ('N' != set_data_n.mark2_c)
                {
                    if (z_n.X_MAX < set_data_n.length0) n = z_n.X_MAX;
                    else n = set_data_n.length0;
                    x = n;
                    if (z_n.form_length( set_data_n.title_s) > x)
                        x = z_n.form_length( set_data_n.title_s);
                    // On overflow, the layout switches to mode 2 without C_SCROLL or for "NOT".
                    // Otherwise the form widens to the edge when the desktop fits it and C_WIDTH
                    // is 0, or horizontal scrolling is turned on with the width clamped to the
                    // desktop.
                    if (z_n.X_MAX < x + x_next - 1)
                    {
                        if (0 == z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_SCROLL] ||
                            z_n.equal_b(z_mt_n.program_n.program_s, "NOT"))
                        {
                            sw_format = 2;
                            break;
                        }
                        if (z_mt_n.form_x_desktop >= x + x_next - 1 &&
                            0 == z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_WIDTH])
                        {
                            z_mt_n.program_n.form_x_max = x + x_next - 1;
                            if (sw_resize == false) sw_resize = true;
                        }
                        else
                        {
                            z_mt_n.program_n.sw_x_scroll = 1;
                            if (0 == z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_WIDTH])
                                z_mt_n.program_n.form_x_max = z_mt_n.form_x_desktop;
                            if (sw_resize == false) sw_resize = true;
                        }
                    }
                    // form_right_max only grows, to x + x_next, so it ends as the widest right
                    // edge seen plus one; later passes use form_right_max + 1 as the last usable
                    // column.
                    if (z_mt_n.program_n.form_right_max + 1 < x + x_next)
                    {
                        z_mt_n.program_n.form_right_max = x + x_next;
                    }
                    // Zero-length fields take no space; any other field moves the next start n
                    // plus filler columns on.
                    if (0 != set_data_n.length0)
                        x_next = x_next + n + set_data_n.filler;
                }
                p = p + 1;
            }

            // Mode 1 sizing: the height starts at the desktop height unless C_HIGH is set, and the
            // vertical scroll values are reset.
            if (1 == sw_format)
            {
                if (!z_n.equal_b( z_mt_n.program_n.program_s, "NOT"))
                {
                    if (0 == z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_HIGH]) z_mt_n.program_n.form_y_max = z_mt_n.form_y_desktop;

                    z_mt_n.program_n.sw_y_scroll = 2;
                    if (sw_resize == false) sw_resize = true;
                    z_mt_n.program_n.y_largechange = 1;
                    z_mt_n.program_n.y_maximum = 0;
                }
                // The data rows available are the form height less line_m and a fixed 11 lines;
                // for example form_y_max 40 and line_m 3 give 26.
                i = (z_mt_n.program_n.form_y_max - line_m - 11
                    );
                // A nonzero line_default that fits is used as the row count, and without C_HIGH
                // the height shrinks to match; otherwise every available row is used.
                if (0 != z_mt_n.program_n.line_default && i >=
                                         z_mt_n.program_n.line_default)
                {
                    z_mt_n.program_n.line_occurs =
                                              z_mt_n.program_n.line_default;
                    if (0 == z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_HIGH])
                        z_mt_n.program_n.form_y_max = z_mt_n.program_n.line_occurs
                                                + line_m + 11;

                }
                else z_mt_n.program_n.line_occurs = i;
                // Five title rows above the data are assumed at first; the dry run below counts
                // how many are needed and gives back the rest. "NOT" always gets one data row.
                line_p = 5;
                if (z_n.equal_b(z_mt_n.program_n.program_s, "NOT")) {
                    z_mt_n.program_n.line_occurs = 1;
                }

                x_next = 1;
                n_x_line_next = 0;
                p = 0;
                while (z_n.count( z_mt_n.program_n.data_a) > p)
                {
                    set_data_n = (ii_data_l)z_n.get_n( z_mt_n.program_n.data_a, p);
                    if ('N' != set_data_n.mark2_c)
                    {
                        if (z_n.X_MAX < set_data_n.length0) n = z_n.X_MAX;
                        else n = set_data_n.length0;

                        if (z_mt_n.program_n.form_right_max + 1 < n + x_next)
                        {
                            n_x_line_next = n_x_line_next +
                                            line_p + 3
                                            + z_mt_n.program_n.line_occurs;
                            x_next = 1;
                        }
                        set_data_n.line = n_x_line_next;
                        set_data_n.column = x_next;
                        if (0 != set_data_n.length0)
                            x_next = x_next + n + set_data_n.filler;
                    }
                    p = p + 1;

                }

                // y will hold how many title rows above the lowest one are in use, and line_max is
                // the line of the top title row, 4 + line_m. Every row starts free from column 1.
                y = 0;
                line_max = 4 + line_m;
                n_x_nextx[3] = n_x_nextx[4] = n_x_nextx[5] = 1;
                n_x_nextx[0] = n_x_nextx[1] = n_x_nextx[2] = 1;

                set0_data_n = (ii_data_l)z_n.get_n( z_mt_n.program_n.data_a, 0);
                p = 0;
                // Dry run of title placement with no painting, used only to count the title rows
                // needed before the real paint pass.
                while (1 == sw_format)
                {
                    // After the last field, y is raised by one unless each of the bottom y + 1
                    // title rows (indexes 5 down) already reaches past x_next, the column after
                    // the last placed field; for y of 5 it is always raised. The index list
                    // assumes line_p is still 5 here.
                    if (p >= z_n.count( z_mt_n.program_n.data_a))
                    {
                        if (0 == y &&
                           n_x_nextx[5] > x_next) { }
                        else if (1 == y &&
                           n_x_nextx[5] > x_next && n_x_nextx[4] > x_next) { }
                        else if (2 == y &&
                           n_x_nextx[5] > x_next && n_x_nextx[4] > x_next && n_x_nextx[3] > x_next) { }
                        else if (3 == y &&
    n_x_nextx[5] > x_next && n_x_nextx[4] > x_next && n_x_nextx[3] > x_next &&
    n_x_nextx[2] > x_next) { }
                        else if (4 == y &&
    n_x_nextx[5] > x_next && n_x_nextx[4] > x_next && n_x_nextx[3] > x_next &&
    n_x_nextx[2] > x_next && n_x_nextx[1] > x_next) { }
                        else y++;
                        // Unused title rows are handed back: with no line_default they become
                        // extra data rows, and otherwise the form height shrinks. Example: y 2
                        // with line_p 5 adds 3 to line_occurs and leaves line_p at 2.
                        if (line_p > y &&
                            !z_n.equal_b( z_mt_n.program_n.program_s, "NOT"))
                        {
                            if (0 == z_mt_n.program_n.line_default)
                                z_mt_n.program_n.line_occurs =
                                                  (z_mt_n.program_n.line_occurs +
                                                line_p - y);
                            else
                                z_mt_n.program_n.form_y_max =
                                                  (z_mt_n.program_n.form_y_max -
                                                line_p + y);
                            line_p = y;
                        }
                        break;
                    }
                    set_data_n = (ii_data_l)z_n.get_n( z_mt_n.program_n.data_a, p);
                    if (set_data_n.length0 != 0 && 'N' != set_data_n.mark2_c)
                    {
                        set0_data_n = set_data_n;
                        // x is the field's own column, clamped so the title starts no further left
                        // than column 1 and ends no further right than form_right_max + 1.
                        n = z_n.form_length( set_data_n.title_s);
                        x = (z_mt_n.program_n.form_column_offset +
                                  set_data_n.column);
                        if (x < 1) x = 1;
                        if (x + n > z_mt_n.program_n.form_right_max + 1)
                            x = z_mt_n.program_n.form_right_max + 1 - n;
                        // Rows are searched from the lowest (line_p) upward for the first whose
                        // next free column is at or left of x, so a title sits as low and as close
                        // above its field as the rows allow.
                        for (i = line_p; 0 <= i; i--) if (x >= n_x_nextx[i]) break;
                        // No row was free at x, so the title goes on whichever row has the
                        // leftmost free column, shifted right to that column; ties keep the lower
                        // row because a row replaces the choice only with a strictly smaller
                        // value.
                        if (0 > i)
                        {
                            i = line_p;
                            x = z_mt_n.program_n.form_right_max + 1;
                            for (j = line_p; 0 <= j; j--)
                                if (x > n_x_nextx[j])
                                {
                                    x = n_x_nextx[j];
                                    i = j;
                                }
                        }
                        // A title that would still pass form_right_max + 1 is not placed and
                        // leaves the rows unchanged; a placed one reserves its width plus a
                        // one-column gap, and y records the largest distance of a used row above
                        // the lowest row.
                        if (z_mt_n.program_n.form_right_max + 1 >= x + n)
                        {
                            n_x_nextx[i] = x + n + 1;
                            if (line_p - i > y) y = line_p - i;
                        }
                    }
                    p++;
                }
            }
            if (1 == sw_format)
            {
                // Data starts six lines plus the reserved and title lines down; for example line_m
                // 3 and line_p 2 give line_start 11.
                z_mt_n.program_n.line_start = 6 + (
                                          line_m +
                                          line_p);
                x_next = 1;
                n_x_line_next = 0;
                p = 0;
                // Second placement with the final line_p, so band heights match the title rows
                // actually kept; it uses the same wrap rule as the first pass.
                while (z_n.count( z_mt_n.program_n.data_a) > p)
                {
                    set_data_n = (ii_data_l)z_n.get_n( z_mt_n.program_n.data_a, p);
                    if ('N' != set_data_n.mark2_c)
                    {
                        if (z_n.X_MAX < set_data_n.length0) n = z_n.X_MAX;
                        else n = set_data_n.length0;

                        if (z_mt_n.program_n.form_right_max + 1 < n + x_next)
                        {
                            n_x_line_next = n_x_line_next +
                                            (line_p + 3
                                           + z_mt_n.program_n.line_occurs);
                            x_next = 1;
                        }
                        set_data_n.line = n_x_line_next;
                        set_data_n.column = x_next;
                        if (0 != set_data_n.length0)
                            x_next = x_next + n + set_data_n.filler;
                    }
                    p = p + 1;

                }

                // Offsets and title rows are reset so the paint pass below starts from the left
                // edge with empty title rows.
                z_mt_n.program_n.form_column_offset = 0;
                x_next = 1;
                line_max = 4 + line_m;
                n_x_nextx[3] = n_x_nextx[4] = n_x_nextx[5] = 1;
                n_x_nextx[0] = n_x_nextx[1] = n_x_nextx[2] = 1;

            }

            // Paint pass, repeated once per horizontal copy of the layout, each copy shifted right
            // by column_offset; n_x_nextx is not reset between copies, so titles of later copies
            // pack after earlier ones on the same rows.
            while (1 == sw_format)
            {
                set0_data_n = (ii_data_l)z_n.get_n( z_mt_n.program_n.data_a, 0);
                p = 0;
                while (1 == sw_format)
                {
                    if (p >= z_n.count( z_mt_n.program_n.data_a))  break;
                    set_data_n = (ii_data_l)z_n.get_n( z_mt_n.program_n.data_a, p);
                    if (0 == p)
                    {
                        // The clickable data area runs from the rule line under the titles to the
                        // rule line under the last data row.
                        z_mt_n.program_n.click_data_top = (line_max +
                                    line_p + 1);
                        z_mt_n.program_n.click_data_bottom = (line_max +
                                    line_p + 2 +
                                    z_mt_n.program_n.line_occurs);
                    }
                    if (set_data_n.length0 != 0 &&
                        'N' != set_data_n.mark2_c)
                    {
                        set0_data_n = set_data_n;
                        sx = "";
                        // Top rule: element 0 gets "*" ("********** *" for "INPUT", filling its 12
                        // columns); other fields get length0 copies of '+' for mark1 'K', '*' for
                        // mark1 '*', or '-' otherwise.
                        if (0 == p)
                        {
                            if (z_n.equal_b(z_mt_n.program_n.program_s, "INPUT"))
                                sx = "********** ";
                            sx = sx + '*';
                        }
                        else sx = z_n.pad_end_s("", set_data_n.length0, 'K' ==
                                             set_data_n.mark1_c ? '+' : '*' ==
                                             set_data_n.mark1_c ? '*' : '-');
                        z_mt_n.program_n.scroll_y_line_top = line_max +
                                                   line_p + 2;
                        z_mt_n.program_n.paint_list_n.add_v( sx, (line_max +
                                          line_p + 1), z_mt_n.program_n.form_column_offset + set_data_n.column,
                                          set_data_n.length0, z_n.font_s, z_n.Font_n,
                                          z_n.Brush_nx[z_mt_n.BACKCOLOR], z_n, z_mt_n);
                        // column_max keeps the rightmost field end painted so far, across all
                        // copies; the horizontal scroll limits below are measured against it.
                        if (z_mt_n.program_n.column_max <
                            z_mt_n.program_n.form_column_offset + set_data_n.column +
                            set_data_n.length0)
                            z_mt_n.program_n.column_max =
                                                          (z_mt_n.program_n.form_column_offset +
                                                        set_data_n.column +
                                                        set_data_n.length0);
                        sx = "";
                        // Bottom rule, line_occurs lines below the top rule: element 0 gets "#"
                        // ("========== #" for "INPUT"), and other fields get '=' when mark2 is 'O'
                        // or the program is "OUTPUT", and '#' otherwise.
                        if (0 == p)
                        {
                            if (z_n.equal_b(z_mt_n.program_n.program_s, "INPUT"))
                                sx = "========== ";
                            sx = sx + '#';
                        }
                        else sx = z_n.pad_end_s("", set_data_n.length0, 'O' ==
                                             set_data_n.mark2_c ||
                                             z_n.equal_b(z_mt_n.program_n.program_s,
                                                         "OUTPUT") ? '=' : '#');
                        z_mt_n.program_n.paint_list_n.add_v( sx, (line_max +
                                       z_mt_n.program_n.line_occurs +
                                       line_p + 2), z_mt_n.program_n.form_column_offset +
                                       set_data_n.column, set_data_n.length0,
                                       z_n.font_s, z_n.Font_n,
                                       z_n.Brush_nx[z_mt_n.BACKCOLOR], z_n, z_mt_n);
                        // Runs the same title placement as the dry run, now painting each placed
                        // title on row line_max + i.
                        n = z_n.form_length( set_data_n.title_s);
                        x = (z_mt_n.program_n.form_column_offset +
                                  set_data_n.column);
                        if (x < 1) x = 1;
                        if (x + n > z_mt_n.program_n.form_right_max + 1)
                            x = z_mt_n.program_n.form_right_max + 1 - n;
                        for (i = line_p; 0 <= i; i--) if (x >= n_x_nextx[i]) break;
                        if (0 > i)
                        {
                            i = line_p;
                            x = z_mt_n.program_n.form_right_max + 1;
                            for (j = line_p; 0 <= j; j--)
                                if (x > n_x_nextx[j])
                                {
                                    x = n_x_nextx[j];
                                    i = j;
                                }
                        }
                        if (z_mt_n.program_n.form_right_max + 1 >= x + n)
                        {
                            z_mt_n.program_n.paint_list_n.add_v( set_data_n.title_s,
                               line_max + i, x,
                               n, z_n.font_s, z_n.Font_n,
                               z_n.Brush_nx[z_mt_n.BACKCOLOR],
                                              z_n, z_mt_n);
                            n_x_nextx[i] = x + n + 1;

                        }
                        // scroll_x_line_top is lowered to one line above each title's chosen row,
                        // so it ends above the highest row chosen.
                        if (z_mt_n.program_n.scroll_x_line_top > line_max + i - 1)
                            z_mt_n.program_n.scroll_x_line_top = line_max + i - 1;
                    }
                    p = p + 1;
                }
                // With horizontal scrolling, scroll_cnt_max becomes the index of the first visible
                // field from whose column the rest, up to column_max, fits in X_MAX. For example
                // column_max 150 and X_MAX 80 stop at the first field whose offset plus column is
                // 70 or more; if none fits, it is the last visible field.
                if (1 == z_mt_n.program_n.sw_x_scroll)
                {
                    if (z_n.equal_b(z_mt_n.program_n.program_s, "OUTPUT") &&
                        0 == z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_0])
                        z_mt_n.program_n.scroll_cnt_start = 1;
                    else z_mt_n.program_n.scroll_cnt_start = 0;
                    p = 0;
                    while (z_n.count( z_mt_n.program_n.data_a) > p)
                    {
                        set_data_n = (ii_data_l)z_n.get_n( z_mt_n.program_n.data_a, p);
                        if (set_data_n.length0 != 0 && 'N' != set_data_n.mark2_c)
                        {
                            z_mt_n.program_n.scroll_cnt_max = p;
                            if (z_n.X_MAX >= z_mt_n.program_n.column_max -
                                             (z_mt_n.program_n.form_column_offset +
                                              set_data_n.column)) break;
                        }
                        p = p + 1;
                    }
                }
                // The copy count is decided once, while n_x_col is 0. Under 10 data rows there is
                // one copy; otherwise the copy width is the last painted field's column + length0
                // + filler + 1, and X_MAX divided by that width, at least 1, gives the count.
                if (0 == n_x_col)
                {
                    if (10 > z_mt_n.program_n.line_occurs)
                    {
                        n_x_col_next = 0;
                        z_mt_n.program_n.column_occurs = 1;
                    }
                    else
                    {
                        // Example: a last field at column 10 with length0 8 and filler 1 gives a
                        // copy width of 20, so an X_MAX of 80 gives 4 copies.
                        z_mt_n.program_n.column_offset = (set0_data_n.column +
                                                 set0_data_n.length0 +
                                                 set0_data_n.filler);
                        z_mt_n.program_n.column_offset = (
                            z_mt_n.program_n.column_offset + 1);
                        z_mt_n.program_n.column_occurs =
                            z_n.X_MAX / z_mt_n.program_n.column_offset;
                        n_x_col_next = z_mt_n.program_n.column_occurs;
                        if (0 == z_mt_n.program_n.column_occurs)
                            z_mt_n.program_n.column_occurs = 1;
                    }
                }
                n_x_col = 1;
                // The counter is decremented before testing, so a count of 4 with width 20 paints
                // copies at offsets 0, 20, 40 and 60, then stops; a count of 0 or 1 paints one.
                if (0 < (n_x_col_next = n_x_col_next - 1))
                    z_mt_n.program_n.form_column_offset = (
                             z_mt_n.program_n.form_column_offset +
                             z_mt_n.program_n.column_offset);
                else
                {
                    // For "NOT" the height is fitted to the title rows, the single data row and
                    // both rule lines, unless C_HIGH is set.
                    if (z_n.equal_b(z_mt_n.program_n.program_s, "NOT"))
                    {
                        z_mt_n.program_n.begin_line = z_mt_n.program_n.line_start;
                        if (0 == z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_HIGH])
                        {
                            z_mt_n.program_n.form_y_max = line_max +
                                                    line_p +
                                                    z_mt_n.program_n.line_occurs +
                                                    2;
                            if (sw_resize == false) sw_resize = true;
                        }
                    }
                    sw_format = 9;
                    break;
                }

            }

            // Mode 2: while n_x_line is 0 the one-time setup runs before the first record; it is
            // set to 1 when further records are added, so that setup is skipped.
            n_x_line = 0;
            while (2 == sw_format)
            {
                if (0 == n_x_line)
                {
                    p = 0;
                    set_data_n = (ii_data_l)z_n.get_n( z_mt_n.program_n.data_a, 0);
                    z_mt_n.program_n.line_occurs = 1;
                    z_mt_n.program_n.column_offset =
                              z_mt_n.program_n.form_column_offset = 0;
                    z_mt_n.program_n.column_occurs = 1;
                    if (z_n.equal_b(z_mt_n.program_n.program_s, "NOT"))
                    {
                        z_mt_n.program_n.line_start = 4;

                    }
                    else
                    {
                        z_mt_n.program_n.line_start = line_m + 5;
                    }
                    z_mt_n.program_n.click_data_top = (
                                          z_mt_n.program_n.line_start -
                                          1);
                    line_max = z_mt_n.program_n.line_start;
                    // The marker column gets no title here for "INPUT" or when C_0 is set.
                    if (z_n.equal_b(z_mt_n.program_n.program_s, "INPUT") ||
                        0 != z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_0])
                        set_data_n.title_s = "";
                }

                n_x_line_next = 0;
                sx4 = "";
                sx3 = "";
                // From the second pass on, an X_MAX-wide '=' rule is painted just above each
                // record, except for "NOT".
                if (1 == n_x_col && !z_n.equal_b(z_mt_n.program_n.program_s, "NOT"))
                {
                    sx = z_n.pad_end_s("", z_n.X_MAX, '=');
                    z_mt_n.program_n.paint_list_n.add_v( sx, (line_max -
                           1), 1, z_n.X_MAX, z_n.font_s, z_n.Font_n,
                           z_n.Brush_nx[z_mt_n.BACKCOLOR], z_n, z_mt_n);
                }
                // The marker column is reset on every pass: for "INPUT" fields start after column
                // 11, with C_0 at column 0, and otherwise at 1 with the marker taking no width.
                if (z_n.equal_b(z_mt_n.program_n.program_s, "INPUT"))
                {
                    x_next = 11;
                    ( (ii_data_l)z_n.get_n( z_mt_n.program_n.data_a, 0)).length0 = 1;
                    ((ii_data_l)z_n.get_n(z_mt_n.program_n.data_a, 0)).length1 = 1;
                }
                else if (0 != z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_0])
                {
                    x_next = 0;
                    ((ii_data_l)z_n.get_n(z_mt_n.program_n.data_a, 0)).length0 = 1;
                    ((ii_data_l)z_n.get_n(z_mt_n.program_n.data_a, 0)).length1 = 1;
                }
                else
                {
                    x_next = 1;

                    ((ii_data_l)z_n.get_n(z_mt_n.program_n.data_a, 0)).length0 = 0;
                    ((ii_data_l)z_n.get_n(z_mt_n.program_n.data_a, 0)).length1 = 0;
                }
                set0_data_n = (ii_data_l)z_n.get_n( z_mt_n.program_n.data_a, 0);
                p = 0;
                while (z_n.count( z_mt_n.program_n.data_a) > p)
                {
                    set_data_n = (ii_data_l)z_n.get_n( z_mt_n.program_n.data_a, p);
                    // A zero-length field takes the line and column of the field before it, except
                    // at index 1, which keeps its own; either way it becomes the reference for the
                    // next field.
                    if (0 == set_data_n.length0)
                    {
                        if (1 != p)
                        {
                            set_data_n.line = prev_line;
                            set_data_n.column = prev_column;
                        }
                        prev_line = set_data_n.line;
                        prev_column = set_data_n.column;
                    }
                    else
                    {
                        prev_line = set_data_n.line;
                        prev_column = set_data_n.column;
                        if (set_data_n.length0 != 0 &&
                            'N' != set_data_n.mark2_c)
                        {
                            // Lengths over X_MAX are cut to X_MAX in the element itself, so the
                            // cap stays after this call.
                            if (z_n.X_MAX < set_data_n.length0)
                            {
                                set_data_n.length0 = n = z_n.X_MAX;
                                set_data_n.length1 = n = z_n.X_MAX;
                            }
                            else n = set_data_n.length0;

                            // The inline label is the title followed by the mark1 symbol ('+', '*'
                            // or '-') and the mark2 symbol ('=' or '#'), chosen as for the mode 1
                            // rules; element 0 gets no label.
                            if (0 != p)
                            {
                                sx4 = 'K' == set_data_n.mark1_c ? "+" : '*' ==
                                    set_data_n.mark1_c ? "*" : "-";
                                sx3 = 'O' == set_data_n.mark2_c ||
                                      z_n.equal_b(z_mt_n.program_n.program_s,
                                                  "OUTPUT") ? "=" : "#";
                                sx2 = set_data_n.title_s + sx4 + sx3;
                                n = z_n.form_length( sx2);
                            }
                            else
                            {
                                n = 0;
                                sx2 = "";
                            }

                            // p2 is the record line the label is painted on and x_title is its
                            // column; if the label alone passes X_MAX, both move to the start of
                            // the next line.
                            p2 = n_x_line_next;
                            x_title = x_next;
                            x_next = x_next + n;
                            if (z_n.X_MAX < x_next)
                            {
                                n_x_line_next++;
                                x_next = 1;
                                p2 = n_x_line_next;
                                x_title = x_next;
                                x_next = x_next + n;
                            }
                            // When label, field and two columns don't fit in what is left of the
                            // line, the field goes on the next line: with its label at column 1 if
                            // the pair fits a line, else at column 1 with the label left where it
                            // was. Example: X_MAX 80, x_next 66 after a 6-column label and length0
                            // 20 give 88, so the label moves to column 1 and the field to column
                            // 8.
                            if (z_n.X_MAX < x_next + set_data_n.length0 + 2)
                            {
                                if (z_n.X_MAX > n + set_data_n.length0 + 2)
                                {
                                    x_title = 1;
                                    x_next = 1 + n;
                                    p2 = n_x_line_next + 1;
                                }
                                else x_next = 0;
                                n_x_line_next++;
                                // A record taller than Y_MAX allows turns on C_SCROLL, sets mode 1
                                // and leaves the field loop; on the first pass the mode 2 loop
                                // then ends and the outer loop lays the form out again in mode 1.
                                if (z_n.Y_MAX < z_mt_n.program_n.line_start +
                                    n_x_line_next + 2)
                                {
                                    if (!z_n.equal_b(z_mt_n.program_n.program_s, "NOT"))
                                    {
                                        z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_SCROLL] = 1;
                                        sw_format = 1;
                                        break;
                                    }

                                }
                            }

                            // Field positions are relative to the record: the line counts from 0,
                            // and the column is one past x_next, which leaves a space after the
                            // label.
                            set_data_n.line = n_x_line_next;
                            set_data_n.column = x_next + 1;

                            x_next = (x_next + set_data_n.length0 +
                                                 set_data_n.filler + 1);
                            // Labels are painted only on the second and later passes, at the
                            // record's top line plus p2, one column wider than the label.
                            if (1 == n_x_col && !z_n.equal_b( sx2, "")) z_mt_n.program_n.paint_list_n.add_v( sx2, line_max + p2,
                                             x_title, n + 1, z_n.font_s,
                                             z_n.Font_n, z_n.Brush_nx[z_mt_n.BACKCOLOR],
                                                            z_n, z_mt_n);
                        }
                    }
                    p = p + 1;
                }
                // The first pass only measures: it resets the vertical scroll values, fits the
                // height to the desktop when no line_default or C_HIGH applies, and then reruns
                // the setup with painting turned on.
                if (0 == n_x_col)
                {
                    if (!z_n.equal_b(z_mt_n.program_n.program_s, "NOT"))
                    {
                        z_mt_n.program_n.y_largechange = 1;
                        z_mt_n.program_n.y_maximum = 0;
                        if (0 == z_mt_n.program_n.line_default)
                        {
                            if (0 == z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_HIGH])
                                z_mt_n.program_n.form_y_max = z_mt_n.form_y_desktop;
                            if (sw_resize == false) sw_resize = true;
                        }
                    }
                    n_x_col = 1;
                    n_x_line = 0;
                }
                else
                {
                    // When the data lines reach Y_MAX, the form is capped at the available height
                    // with vertical scrolling on if line_start plus the lines exceeds it;
                    // otherwise the height fits the lines, unless C_HIGH is set.
                    if (z_n.Y_MAX <= z_mt_n.program_n.line_start + n_x_line_next)
                    {
                        z_mt_n.program_n.line_max = (
                                                z_mt_n.program_n.line_start +
                                                n_x_line_next);
                        height = z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_HIGH] == 0
                                ? z_mt_n.form_y_desktop : z_n.Y_MAX;
                        if (z_mt_n.program_n.line_max > height)
                        {
                            z_mt_n.program_n.form_y_max = height;
                            z_mt_n.program_n.scroll_y_line_top = (
                                z_mt_n.program_n.line_start);
                            z_mt_n.program_n.sw_y_scroll = 1;
                        }
                        else
                        {
                            if (0 == z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_HIGH])
                                z_mt_n.program_n.form_y_max = (
                                                        z_mt_n.program_n.line_max + 1
                                                               );
                            if (sw_resize == false) sw_resize = true;
                        }
                    }
                    else
                    {
                        z_mt_n.program_n.scroll_y_line_top = (
                                                    z_mt_n.program_n.line_start);
                    }
                    // line_max moves past this record and a two-line gap, so it becomes the top
                    // line of the next record.
                    line_max = line_max + n_x_line_next + 2;
                    if (!z_n.equal_b(z_mt_n.program_n.program_s, "NOT"))
                    {

                        if (line_max + n_x_line_next <
                            z_mt_n.program_n.form_y_max - 1)
                        {
                            if (z_mt_n.program_n.line_default == 0 ||
                                z_mt_n.program_n.line_occurs <
                                z_mt_n.program_n.line_default)
                            {
                                z_mt_n.program_n.line_occurs =
                                    z_mt_n.program_n.line_occurs + 1;
                                sx = z_n.pad_end_s("", z_n.X_MAX, '-');
                                n_x_line = 1;
                                continue;
                            }
                        }
                        // Once no more records fit, line_offset is the line step per record, a
                        // closing '=' rule is painted, and the click area and, without C_HIGH, the
                        // form height end at that rule.
                        z_mt_n.program_n.line_offset = n_x_line_next + 2;
                        sx = z_n.pad_end_s("", z_n.X_MAX, '=');
                        z_mt_n.program_n.paint_list_n.add_v( sx, line_max - 1,
                                      1, z_n.X_MAX, z_n.font_s, z_n.Font_n,
                                      z_n.Brush_nx[z_mt_n.BACKCOLOR], z_n, z_mt_n);
                        z_mt_n.program_n.click_data_bottom = line_max - 1;

                        if (z_mt_n.program_n.form_y_max !=
                            z_mt_n.program_n.click_data_bottom + 1)
                            if (0 == z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_HIGH])
                            {
                                z_mt_n.program_n.form_y_max = (
                                       z_mt_n.program_n.click_data_bottom + 1);
                                if (sw_resize == false) sw_resize = true;
                            }
                        z_mt_n.program_n.sw_y_scroll = 2;
                    }
                    else
                        if (0 == z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_HIGH])
                        {
                            // For "NOT" the height is just the data start plus the record's lines,
                            // unless C_HIGH is set.
                            z_mt_n.program_n.form_y_max = (z_mt_n.program_n.line_start +
                                                    n_x_line_next);
                            if (sw_resize == false) sw_resize = true;
                        }
                    sw_format = 9;
                    break;
                }
            }
        }
        // Hands the resize flag collected above to program_n; the width, height and scroll
        // branches set it, though not every height change above does.
        z_mt_n.program_n.sw_resize_b = sw_resize;
        return ix;
    }
}
