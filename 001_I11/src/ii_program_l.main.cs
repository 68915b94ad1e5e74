/*
 * main_v takes one key event for the current item of the work unit and moves the cursor through
 * the item lists (now_a, now_cnt, now_n) until it reaches an item that waits for input or the call
 * must return. A first loop and a switch on now_kind_s turn the key, the shift flag and any saved
 * resume state (modori_prog) into a step code. The second loop treats that code as an entry point
 * into ordered stages, and a `continue` with a new step jumps to another entry point. The state it
 * shares with unshown members includes host.sw_err, host.sw_exit, displayHelper.sw_program and the
 * record, line and column counters. display_page_v formats the status line for the current item.
 */
using System.Windows.Forms;

//-------------------- 作業単位のプログラム --------------------
public partial class ii_program_l
{
	//-------------------- PublicMethod --------------------
	public void main_v( Keys keys_ni, bool shift_bi, int sw_ii )
	{
		// The stage blocks in the second loop test `step <= CONSTANT`, so these values fix their
		// order. A smaller step runs more stages in a row: NEXT runs from Next onward, while CARET
		// reaches only the Next2 part of the final else branch.
		const int
			NEXT			= 1 ,
			BACK			= 2 ,
			END				= 3 ,
			DATA			= 4 ,
			MAIN			= 5 ,
			MODORI			= 6 ,
			IF_TEST			= 7 ,
			IF_ERROR		= 8 ,
			POST			= 9 ,
			KEYBOARD		= 10 ,
			PAGE			= 11 ,
			PERSONAL		= 12 ,
			SET				= 13 ,
			CANCEL			= 14 ,
			ADVANCE			= 15 ,
			THIRD_EYE		= 16 ,
			CARET			= 17 ;
		// Zero means no stage has been chosen yet; each later dispatch runs only while step is
		// still 0, and 0 also passes every `step <= NEXT` test.
		int step = 0 ;

		//-------------------- DefinitionOfLocalVariable --------------------
		int i, j ;
		string d ;

		//-------------------- ModoriCheck --------------------
		sw_caret_keep = 0 ;
		// A positive modori_prog is a resume: the Back stage saved it together with
		// modori_now_kind_s and modori_keys before returning when a section set sw_program to -2.
		// The saved kind picks where to re-enter.
		if ( modori_prog > 0 )
		{
			section_nld_kind_s = "" ;
			if ( displayHelper.equal_b( modori_now_kind_s, "DATA", "SET", "START" ) )
			{
				// The key saved before the interrupted section is restored, so the resumed BACK
				// stage and later stages act as if that key had just been pressed.
				keys_ni = modori_keys ;
				step = BACK ;
			}
			else if ( displayHelper.equal_b( modori_now_kind_s, "BEGIN" ) )
			{
				begin2_v( ) ;
				return ;
			}
			else if ( displayHelper.ends_with_b( modori_now_kind_s, "TEST" ) )
			{
				step = MODORI ;
			}
			else if ( displayHelper.starts_with_b( modori_now_kind_s, "STOP" ) )
			{
				step = IF_ERROR ;
			}
			// Any other saved kind leaves step 0, so the resume is dropped and the key is handled
			// normally.
			if ( step == 0 )
				modori_prog = 0 ;
		}

		// The loop body runs at most once, because every path ends in break or return; the loop
		// exists so that break can leave early.
		if ( step == 0 )
		for ( ;; )
		{
			//-------------------- Listbox --------------------
			if ( host.listbox_n.showState != 0 )
				host.listbox_n.clear_v( ) ;

			//-------------------- ReturnProgram --------------------
			if ( sw_ii == 0 )
			{
				// With sw_ii 0, only sw_return_sql equal to 2 goes on past this point: it resets
				// the SET area, switches to PAGE mode and is then treated as Return.
				if ( displayHelper.sw_return_sql != 2 )
				{
					step = MAIN ;
					break ;
				}
				displayHelper.sw_return_sql = 0 ;
				if ( displayHelper.equal_b( program_s, "NOT" ) )
				{
					step = MAIN ;
					break ;
				}
				begin_set_b( set_start ) ;
				page_s = "PAGE" ;
				keys_ni = Keys.Return ;
			}

			//-------------------- Display --------------------
			display_v( 2 ) ;

			//-------------------- KeyReturn --------------------
			if ( Keys.Return == keys_ni )
			{
				// Return always starts the whole stage chain at Next for the current item.
				step = NEXT ;
				break ;
			}

			//-------------------- KeyEscape --------------------
			if ( Keys.Escape == keys_ni )
			{
				// Escape on an INPUT DATA item uses PAGE, which discards the entered data and goes
				// back to the START item.
				if ( displayHelper.equal_b( program_s, "INPUT" ) && displayHelper.equal_b( now_kind_s, "DATA" ) )
				{
					step = PAGE ;
					break ;
				}
				// Escape on the JUDGE item: INPUT cancels the data and goes back to START through
				// PERSONAL. Other programs restart data entry when data_input_end_cnt is set.
				if ( displayHelper.equal_b( now_kind_s, "JUDGE" ) )
				{
					if ( displayHelper.equal_b( program_s, "INPUT" ) )
					{
						data_cancel_v( "DATA" ) ;
						display_v( "", 2, 1, 2, 'N' ) ;
						step = PERSONAL ;
						break ;
					}
					if ( data_input_end_cnt != -1 )
					{
						begin_data_v( ) ;
						step = MAIN ;
						break ;
					}
				}
				// With program_c 'M', Escape types "00" into the keyboard and then advances like
				// Return.
				if ( host.program_c == 'M' )
				{
					keyboard_n.auto_v( 1, "00" ) ;
					step = NEXT ;
					break ;
				}
				// Otherwise sw_program is pointed at the last program in the list, and main_v
				// returns before the SQL close at the end.
				displayHelper.sw_program = displayHelper.count( host.program_list_n.a ) - 1 ;
				return ;
			}

			// Any other key on the JUDGE item only puts the cursor back on it through ADVANCE.
			if ( displayHelper.equal_b( now_kind_s, "JUDGE" ) )
			{
				step = ADVANCE ;
				break ;
			}
			if ( Keys.Tab == keys_ni && shift_bi == false && displayHelper.equal_b( now_kind_s, "SET", "DATA" ) )
			{
				step = NEXT ;
				break ;
			}
			break ;
		}

		//-------------------- KeepKeyValue --------------------

		Keys advance_keys ;

		// This per-kind handling of navigation keys runs only when the first loop left step at 0.
		if ( step == 0 )
		switch( now_kind_s )
		{
		//-------------------- Set --------------------
		case "SET":
			// On a SET item other than set_input_start, any key is handled by the DATA case.
			if ( keys_ni != 0 && now_cnt != set_input_start )
				goto case "DATA" ;
			// Up
			if ( Keys.Up == keys_ni )
			{
				// Without shift in PAGE mode, Up scrolls a page; in LINE mode or with shift it
				// scrolls one line. An abort raised by the scroll ends the call at once.
				if ( displayHelper.equal_b( page_s, "LINE" ) == false && shift_bi == false )
					scroll_y_page_up_v( 1 ) ;
				else
					scroll_y_line_up_v( 1 ) ;
				if ( displayHelper.SW_ABORT == host.sw_err )
					return ;
				step = ADVANCE ;
				break ;
			}
			// Down
			if ( Keys.Down == keys_ni )
			{
				if ( displayHelper.equal_b( page_s, "LINE" ) == false && shift_bi == false )
					scroll_y_page_down_v( 1 ) ;
				else
					scroll_y_line_down_v( 1 ) ;
				if ( displayHelper.SW_ABORT == host.sw_err )
					return ;
				step = ADVANCE ;
				break ;
			}
			// Left
			if ( Keys.Left == keys_ni )
			{
				if ( displayHelper.equal_b( program_s, "INPUT" ) )
				{
					// Left on SET leaves the SET area through SET, which returns to the START
					// item, when records exist. This holds when 1 matches CONTROL_IX[C_2] or
					// CONTROL_IX[C_MAX], or in INPUT when sql_column_cnt_ix[0] is positive.
					if ( displayHelper.equal_b( 1, CONTROL_IX[C_2], CONTROL_IX[C_MAX] ) )
					{
						if ( 0 < record_max )
							step = SET ;
						else
							step = ADVANCE ;
						break ;
					}
					if ( 0 < sql_column_cnt_ix[0] )
					{
						step = SET ;
						break ;
					}
				}
				else
				{
					if ( displayHelper.equal_b( program_s, "OUTPUT" ) && 1 == CONTROL_IX[C_0] )
					{
						if ( 0 < record_max )
							step = SET ;
						else
							step = ADVANCE ;
						break ;
					}
					// In other programs Left switches page_s between PAGE and LINE, which decides
					// whether Up and Down scroll by page or by line.
					if ( displayHelper.equal_b( page_s, "LINE" ) )
						page_s = "PAGE" ;
					else
						page_s = "LINE" ;
				}
				step = ADVANCE ;
				break ;
			}
			// None
			if ( Keys.None == keys_ni )
			{
				step = ADVANCE ;
				break ;
			}
			// Any other key on SET sends the cursor back to the first keyboard item of this pass.
			if ( keyboard_start_cnt != -1 )
			{
				now_cnt = keyboard_start_cnt ;
				step = MAIN ;
				break ;
			}
			break ;

		//-------------------- Data --------------------
		case "DATA":
			if ( Keys.Up == keys_ni )
			{
				if ( keyboard_start_cnt != -1 )
				{
					now_cnt = keyboard_start_cnt ;
					step = MAIN ;
					break ;
				}
			}
			// `&&` binds tighter than `||`, so this means Left, or Tab with shift. Both follow
			// now_n.left_cnt, the link that SystemProcessing sets to the item entered before this
			// one.
			if ( Keys.Left == keys_ni || Keys.Tab  == keys_ni && shift_bi == true )
			{
				if ( now_n.left_cnt != -1 )
					now_cnt = now_n.left_cnt ;
				step = ADVANCE ;
				break ;
			}
			if ( Keys.None == keys_ni )
			{
				step = ADVANCE ;
				break ;
			}
			break ;

		//-------------------- START処理 --------------------
		case "START":
			// Without a key and without a click, START acts as Return: the switch ends with step
			// 0, so the Next stage runs.
			if ( keys_ni == 0 && sw_click_program_b == false )
			{
				keys_ni = Keys.Return ;
				break ;
			}
			now_n.data_s = "" ;
			display_v( 0 ) ;

			// Tab, Right
			if ( Keys.Tab == keys_ni || Keys.Right == keys_ni )
			{
				if ( 1 < column_occurs )
				{
					if ( shift_bi == false )
					{
						// Tab without shift wraps to column 1 at the last column. In OUTPUT, or
						// when 1 matches C_2 or C_MAX, it also wraps when the next column would
						// start past record_max. Example: line_occurs 10, record_cnt 15,
						// record_max 20 gives 25 > 20, so column_cnt becomes 1.
						if ( column_cnt == column_occurs ||
							( displayHelper.equal_b( program_s, "OUTPUT" ) || displayHelper.equal_b( 1, CONTROL_IX[C_2], CONTROL_IX[C_MAX] ) )
							&& record_cnt + line_occurs > record_max )
							column_cnt = 1 ;
						else
							column_cnt ++ ;
					}
					else
						if ( 1 < column_cnt )
							column_cnt -- ;
						else
						{
							// Shift+Tab at column 1 wraps to the last column that still holds
							// records. Example: column_occurs 3, line_occurs 10, record_cnt 3,
							// record_max 18: i=3 gives 23 > 18, and i=2 gives 13, so column 2 is
							// chosen.
							i = column_occurs ;
							if ( displayHelper.equal_b( program_s, "OUTPUT" )
								|| displayHelper.equal_b( 1, CONTROL_IX[C_2], CONTROL_IX[C_MAX] ) )
							{
								i = column_occurs ;
								while ( record_cnt + line_occurs * ( i - column_cnt ) > record_max )
									i -- ;
								// If no later column holds records, this break leaves the switch
								// with step still 0, so the key goes on to the Next stage.
								if ( i == column_cnt )
									break ;
							}
							column_cnt = i ;
						}
					set_record_cnt_v( ) ;
				}
				step = CANCEL ;
				break ;
			}

			// ClickProgram
			if ( sw_click_program_b == true )
			{
				// A click on the list moves the cursor straight to the clicked line and column.
				sw_click_program_b = false ;
				line_cnt = click_line_cnt ;
				column_cnt = click_column_cnt ;
				set_record_cnt_v( ) ;
				step = CANCEL ;
				break ;
			}

			if ( Keys.Down == keys_ni )
			{
				// Down
				if ( record_down_limit <= record_cnt )
				{
					step = ADVANCE ;
					break ;
				}
				record_cnt ++ ;
				if ( line_cnt < line_occurs )
					line_cnt ++ ;
				else
					if ( column_cnt < column_occurs )
					{
						line_cnt = 1 ;
						column_cnt ++ ;
					}
					else
						if ( sql_cnt_ix[0] + sql_column_cnt_ix[0] < displayHelper.count( sql0_a ) - 1 )
						{
							scroll_y_line_down_v( 0 ) ;
							if ( displayHelper.SW_ABORT == host.sw_err ) return ;
						}
				step = CANCEL ;
				break ;
			}

			// Up mirrors Down: it does nothing at record 1, and at the first cell it scrolls back
			// while sql_cnt_ix[0] is positive.
			if ( Keys.Up == keys_ni )
			{
				// Up
				if ( 1 == record_cnt )
				{
					step = ADVANCE ;
					break ;
				}
				record_cnt -- ;
				if ( 1 < line_cnt )
					line_cnt -- ;
				else
					if ( 1 < column_cnt )
					{
						line_cnt = line_occurs ;
						column_cnt -- ;
					}
					else
						if ( 0 < sql_cnt_ix[0] )
						{
							scroll_y_line_up_v( 0 ) ;
							if ( displayHelper.SW_ABORT == host.sw_err ) return ;
						}
				step = CANCEL ;
				break ;
			}

			// Left
			if ( Keys.Left == keys_ni )
			{
				// Left leaves the START list for the SET area, reset through begin_set_b, in PAGE
				// mode.
				begin_set_b( set_start ) ;
				page_s = "PAGE" ;
				step = ADVANCE ;
				break ;
			}

			// Home
			if ( Keys.Home == keys_ni )
			{
				set_record_cnt_first_v( ) ;
				step = CANCEL ;
				break ;
			}

			// End
			if ( Keys.End == keys_ni )
			{
				// End moves to the last cell of the current form. Example: form_max 20, page_now
				// 2, line_now 1 gives 20+1+19 = 40.
				record_cnt = form_max * ( page_now - 1 ) + line_now + form_max - 1 ;
				if ( record_cnt <= record_max || displayHelper.equal_b( program_s, "INPUT" ) )
				{
					line_cnt = line_occurs ;
					column_cnt = column_occurs ;
				}
				else
				{
					record_cnt = record_max - form_max * ( page_now - 1 ) - line_now ;
					line_cnt = record_cnt % line_occurs + 1 ;
					column_cnt = record_cnt / line_occurs + 1 ;
					record_cnt = record_max ;
				}
				step = CANCEL ;
				break ;
			}
			break ;

		//-------------------- Password --------------------
		case "PASSWORD":
			// Up
			if ( Keys.Up == keys_ni || Keys.Left == keys_ni )
			{
				// Up or Left on the password item goes back to the PERSON item.
				now_cnt = PERSON ;
				step = ADVANCE ;
				break ;
			}

			// None
			if ( Keys.None == keys_ni )
			{
				step = ADVANCE ;
				break ;
			}
			break ;
		}

		//-------------------- BackCheck --------------------
		for ( ;; )
		{
		 	//-------------------- Next --------------------
			if ( step <= NEXT )
			{
				// A pending error switch skips Next and Back and goes straight to the Seek stage.
				if ( displayHelper.SW_OFF != host.sw_err )
				{
					step = END ;
					continue ;
				}
				displayHelper.err_s = "" ;
				display_msg_v( 0 ) ;
				if ( displayHelper.equal_b( now_kind_s, "START" ) )
				{
					// The selected record's columns are copied from sql0_a into data_a items 1
					// onward, and any item beyond the column count gets "". Example: 3 columns and
					// record_cnt 2 make j start at 3, so items 1 to 3 get rows 3 to 5.
					j = ( record_cnt - 1 ) * sql_column_cnt_ix[0] ;
					for ( i = 1 ; displayHelper.count( data_a ) > i ; i ++, j ++ )
						( ( ii_data_l ) displayHelper.get_n( data_a, i ) ).data_s =
							sql_column_cnt_ix[0] >= i && displayHelper.count( sql0_a ) > j ?
							( string ) displayHelper.get_n( sql0_a, j ) : "" ;
					if ( 0 != section( "SQL", SQL ) )
						return ;
					if ( displayHelper.equal_b( ( ( ii_data_l ) displayHelper.get_n( data_a, START ) ).data_s, "2", "3" ) )
						data_save_v( "DATA" ) ;
					// For choice "1", a nonzero table_1 result, when not an abort, sends the
					// cursor back to the current item.
					if ( displayHelper.equal_b( ( ( ii_data_l ) displayHelper.get_n( data_a, START ) ).data_s, "1" ) && 0 != CONTROL_IX[C_1_TABLE] &&
						0 != host.sql_n.table_1( program_name_key_s, table_s ) )
					{
						if ( displayHelper.SW_ABORT == host.sw_err )
							return ;
						skip_cnt = -1 ;
						step = ADVANCE ;
						continue ;
					}
				}
				// Aliases are converted for the current item. A where clause is built only when
				// w_ast_n.i is 0 and the item's trimmed data is not empty.
				displayHelper.x_s = host.alias_s( w_sya_n, w_at_n, w_ast_n, w_amp_n, ( ii_data_l ) displayHelper.get_n( now_a, now_cnt ) ) ;
				( ( ii_data_l ) displayHelper.get_n( now_a, now_cnt ) ).where_s =
					w_ast_n.i == 0 && ! displayHelper.equal_b( displayHelper.trim_s( ( ( ii_data_l ) displayHelper.get_n( now_a, now_cnt ) ).data_s ), "" ) ?
					host.set_where_s( ( ii_data_l ) displayHelper.get_n( now_a, now_cnt ) ) : "" ;
			}

			//-------------------- Back --------------------
			if ( step <= BACK )
			{
				// The item's section runs from modori_prog, which is 0 unless this is a resume.
				// After that the resume marker is always cleared.
				rc = section_n.section( modori_prog ) ;
				modori_prog = 0 ;
				// A section that sets sw_program to -2 is interrupted: kind, key and position are
				// saved, and the next call re-enters at BACK.
				if ( displayHelper.sw_program == -2 )
				{
					modori_prog = displayHelper.prog_n.i ;
					modori_now_kind_s = now_kind_s ;
					modori_keys = keys_ni ;
					return ;
				}
				// A failed section that is not an abort keeps the cursor on the same item through
				// ADVANCE.
				if ( rc != 0 )
				{
					if ( displayHelper.SW_ABORT == host.sw_err ) return ;
					skip_cnt = -1 ;
					step = ADVANCE ;
					continue ;
				}
				// This ends the program: a START choice of "0" with no error and sw_exit from 0 to
				// 3, while sw_program is negative or equals the program count.
				if ( ( displayHelper.equal_b( now_kind_s, "START" ) &&
					displayHelper.equal_b( ( ( ii_data_l ) displayHelper.get_n( data_a, START ) ).data_s, "0" ) && displayHelper.SW_OFF == host.sw_err &&
					displayHelper.equal_b( host.sw_exit, 0, 1, 2, 3 ) ||
					displayHelper.sw_program == -2 ) &&
					( displayHelper.sw_program < 0 || displayHelper.sw_program == displayHelper.count( host.program_list_n.a ) ) )
				{
					host.sw_exit = 0 ;
					displayHelper.sw_program = -2 ;
					return ;
				}
				if ( 0 != section_color( ) )
					return ;
			}

			//-------------------- Seek --------------------
			if ( step <= END )
			{
				// On the data key item of a DATA list, a select is run when no table action for
				// choice 2 is set. If rows come back and the first value is empty, the lang_a text
				// at host.txt_ng_find is set as an error.
				if ( data_key_cnt == now_cnt && displayHelper.equal_b( now_kind_s, "DATA" ) &&
					displayHelper.equal_b( ( ( ii_data_l ) displayHelper.get_n( data_a, START ) ).data_s, "2", "" ) &&
					CONTROL_IX[C_2] == 0 && CONTROL_IX[C_2_KEY] == 0 &&
					! displayHelper.equal_b( table_s, "" ) && ! displayHelper.equal_b( ( ( ii_data_l ) displayHelper.get_n( now_a, now_cnt ) ).mark2_c, 'O', 'N' ) )
				{
					if ( 0 != host.sql_n.sql_usr( get_sql_select_s( "Z_CANCEL", 0 ), displayHelper.inp_out_s ) )
						host.sw_err = displayHelper.SW_ERROR ;
					else
						if ( displayHelper.db_record_cnt != 0 && displayHelper.equal_b( ( string ) displayHelper.get_n( host.sql_n.sql_a, 0 ), "" ) )
						{
							displayHelper.err_s = displayHelper.substring_s( ( string ) displayHelper.get_n( displayHelper.lang_a, host.txt_ng_find ), 1 ) ;
							host.sw_err = displayHelper.SW_ERROR ;
						}
				}
			}

			//-------------------- Data --------------------
			if ( step <= DATA )
			{
				// An error returns to the last keyboard item if there is one, or to START for
				// INPUT DATA items. Otherwise it becomes an abort.
				if ( displayHelper.SW_ERROR == host.sw_err )
				{
					skip_cnt = -1 ;
					if ( keyboard_cnt != -1 )
					{
						step = THIRD_EYE ;
						continue ;
					}
					if ( displayHelper.equal_b( program_s, "INPUT" ) && displayHelper.equal_b( now_kind_s, "DATA" ) )
					{
						step = PAGE ;
						continue ;
					}
					host.sw_err = displayHelper.SW_ABORT ;
				}
				// From here on, any error or any sw_program other than -1 ends the call, with
				// sw_exit cleared.
				if ( displayHelper.SW_OFF != host.sw_err || displayHelper.sw_program != -1 )
				{
					host.sw_exit = 0 ;
					return ;
				}
				if ( displayHelper.sw_program >= 0 && displayHelper.sw_program != displayHelper.count( host.program_list_n.a ) )
					return ;
				// MainLoop
				if ( displayHelper.equal_b( now_kind_s, "START" ) )
				{
					keyboard_cnt = -1 ;
					if ( displayHelper.equal_b( ( ( ii_data_l ) displayHelper.get_n( data_a, START ) ).data_s, "2", "3" ) )
					{
						if ( 0 != sw_y_scroll )
							host.Screen.y_scroll_n.set_max_large_v( 0, 0 ) ;
						now_kind_s = "DATA" ;
						if ( 0 == host.sw_exit )
							now_cnt ++ ;
						else
							now_cnt = exit_cnt ;
						keyboard_start_cnt = -1 ;
					}
					else
						if ( displayHelper.equal_b( ( ( ii_data_l ) displayHelper.get_n( data_a, START ) ).data_s, "1" ) )
						{
							data_save_v( "DATA" ) ;
							if ( 0 != sw_y_scroll )
								host.Screen.y_scroll_n.set_max_large_v( 0, 0 ) ;
							now_a = EtcItems ;
							now_kind_s = "JUDGE" ;
							line = 0 ;
							column = 0 ;
							now_n = ( ii_data_l ) displayHelper.get_n( EtcItems, JUDGE ) ;
							now_cnt = JUDGE ;
							now_n.check2_s = "1," + displayHelper.lang_find_s( "STOP_1" ) ;
							now_n.data_s = "" ;
						}
					host.sw_exit = 0 ;
					step = MAIN ;
					continue ;
				}
				// sw_exit picks the next item. 0 is the following item. 1 jumps to exit_cnt and
				// drops the key if the cursor is already there. 2 jumps there and runs Next at
				// once. 3 jumps but keeps the flag set.
				if ( host.sw_exit == 0 )
					now_cnt ++ ;
				else
					//-------------------- Not_Exit --------------------
					if ( host.sw_exit == 1 )
					{
						if ( now_cnt == exit_cnt )
							keys_ni = Keys.None ;
						now_cnt = exit_cnt ;
						host.sw_exit = 0 ;
					}
					else
					//-------------------- Exit2 --------------------
						if ( host.sw_exit == 2 )
						{
							now_cnt = exit_cnt ;
							host.sw_exit = 0 ;
							now_n = ( ii_data_l ) displayHelper.get_n( now_a, now_cnt ) ;
							host.trace_v( 0, "*=*=*("+now_kind_s+"="+now_n.name_s+")*=*=*"+"(SECTION,EXIT2)" ) ;
							step = NEXT ;
							continue ;
						}
			 		else
			 		//-------------------- Exit3 --------------------
						if ( host.sw_exit == 3 )
						{
							now_cnt = exit_cnt ;
						}
			}

			//-------------------- JudgeCaptionData --------------------
			if ( step <= MAIN )
			{
				// While now_cnt is inside the current list, the item is shown; past the end, the
				// list is finished.
				if ( now_cnt < displayHelper.count( now_a ) )
				{
					step = CARET ;
					continue ;
				}
				// A finished DATA list in a NOT program with a table moves to the JUDGE item. The
				// offered choice is the first of C_2, C_3 and C_1 whose control value is 0, and
				// START's data is preset to it. check2_s holds "code,text" pairs.
				if ( displayHelper.equal_b( now_kind_s, "DATA" ) && displayHelper.equal_b( program_s, "NOT" ) && ! displayHelper.equal_b( table_s, "" ) &&
					 CONTROL_IX[C_PROGRAM] == 0 )
				{
					now_a = EtcItems ;
					now_kind_s = "JUDGE" ;
					line = 0 ;
					column = 0 ;
					now_n = ( ii_data_l ) displayHelper.get_n( EtcItems, JUDGE ) ;
					now_cnt = JUDGE ;
					if ( CONTROL_IX[C_2] == 0 )
					{
						now_n.check2_s = "2," + displayHelper.lang_find_s( "STOP_2" ) ;
						( ( ii_data_l ) displayHelper.get_n( data_a, START ) ).data_s = "2" ;
					}
					else
						if ( CONTROL_IX[C_3] == 0 )
						{
							now_n.check2_s = "3," + displayHelper.lang_find_s( "STOP_3" ) ;
							( ( ii_data_l ) displayHelper.get_n( data_a, START ) ).data_s = "3" ;
						}
						else
			 				if ( CONTROL_IX[C_1] == 0 )
			 				{
								now_n.check2_s = "1," + displayHelper.lang_find_s( "STOP_1" ) ;
								( ( ii_data_l ) displayHelper.get_n( data_a, START ) ).data_s = "1" ;
							}
							else
								( ( ii_data_l ) displayHelper.get_n( data_a, START ) ).data_s = "" ;
					now_n.data_s = "" ;
					// With CONTROL_IX[C_JUDGE] 0 the judge screen is only shown and the stages run
					// again from MAIN.
					if ( CONTROL_IX[C_JUDGE] == 0 )
					{
						//-------------------- STOP画面で入力しない時の画面 --------------------
						display_v( 0 ) ;
						step = MAIN ;
						continue ;
					}
				}

				//-------------------- Program --------------------
				if ( ! displayHelper.equal_b( now_kind_s, "JUDGE", "DATA" ) || displayHelper.equal_b( program_s, "OUTPUT" ) )
				{
					step = KEYBOARD ;
					continue ;
				}

				//-------------------- ProgramTest --------------------
				rc = 0 ;
				if ( displayHelper.equal_b( now_kind_s, "JUDGE" ) )
					display_v( "", 2, 1, 2, 'N' ) ;
				// ProgramTestがない
				if ( CONTROL_IX[C_PROGRAM_TEST] == 0 || ! displayHelper.equal_b( displayHelper.test_s, "REAL" ) ||
					! displayHelper.equal_b( displayHelper.real_test_s, "REAL" ) )
				{
					step = IF_TEST ;
					continue ;
				}
			}

			//-------------------- ProgramTestFunction --------------------
			if ( step <= MODORI )
			{
				// When the test call interrupts with sw_program -2, the "_TEST" suffix makes the
				// next call resume at MODORI.
				rc = program_i( 1, "TEST" ) ;
				if ( displayHelper.sw_program == -2 )
				{
					modori_now_kind_s += "_TEST" ;
					return ;
				}
				if ( rc != displayHelper.SW_OFF )
					if ( displayHelper.SW_ABORT == host.sw_err )
						return ;
			}

			//-------------------- CheckError --------------------
			if ( step <= IF_TEST )
			{
				// A failed test skips the error program and goes straight to Post.
				if ( rc != 0 )
				{
					step = POST ;
					continue ;
				}
			}

			//-------------------- ProgramError --------------------
			if ( step <= IF_ERROR )
			{
				rc = program_i( CONTROL_IX[C_PROGRAM_ERROR], displayHelper.test_s ) ;
				if ( displayHelper.sw_program == -2 )
					return ;
				if ( rc != 0 )
				{
					if ( displayHelper.SW_ABORT == host.sw_err )
						return ;
					// A failing error program that left sw_err off turns it into an error.
					if ( displayHelper.SW_OFF == host.sw_err )
						host.sw_err = displayHelper.SW_ERROR ;
				}
			}

			//-------------------- Start_Post --------------------
			if ( step <= POST )
			{
				// This block has no continue. The new step (PERSONAL or CARET) is taken up on the
				// next pass through the final else branch.
				if ( displayHelper.equal_b( host.program_c, 'J' ) )
					host.sw_use_job = 1 ;
				( ( ii_data_l ) displayHelper.get_n( data_a, START ) ).data_s = "" ;

				if ( displayHelper.equal_b( program_s, "INPUT" ) )
					step = PERSONAL ;
				else
				{
					//-------------------- Output --------------------
					if ( sw_program_next != 0 )
					{
						displayHelper.sw_program = -2 ;
						now_cnt = data_start ;
						return ;
					}
					if ( data_input_end_cnt == -1 )
					{
						displayHelper.sw_program = displayHelper.count( host.program_list_n.a ) - 1 ;
						return ;
					}
					begin_data_v( ) ;
					data_save_v( "DATA" ) ;
					step = CARET ;
				}
			}
			//-------------------- KeyboardInput --------------------
			else if ( step <= KEYBOARD )
			{
				// A wrong password puts the cursor back on PERSON; a correct one calls begin2_v
				// and ends the call.
				if ( displayHelper.equal_b( now_kind_s, "PASSWORD" ) )
				{
					if ( ! password_b(0) )
					{
						now_cnt = PERSON ;
						step = CARET ;
						continue ;
					}
					begin2_v( ) ;
					return ;
				}
				// A key on a SET item runs the SQL, resets the SET area and shows it again with no
				// key pending.
				if ( displayHelper.equal_b( now_kind_s, "SET" ) && Keys.None != keys_ni )
				{
					if ( ! run_sql_b( ) )
						if ( displayHelper.SW_ABORT == host.sw_err )
							return ;
					if ( displayHelper.equal_b( host.program_c, 'J' ) )
						host.sw_use_job = 1 ;
					begin_set_b( set_start ) ;
					keys_ni = Keys.None ;
					step = CARET ;
				}
				else
				{
					now_cnt = set_start ;
					step = ADVANCE ;
				}
			}
			else
			{
				//-------------------- PageInput --------------------
				if ( step <= PAGE )
					data_cancel_v( "DATA" ) ;

				//-------------------- KeyReturn --------------------
				if ( step <= PERSONAL )
				{
					now_kind_s = "START" ;
					now_a = data_a ;
					now_cnt = START ;
					if ( 0 != sw_y_scroll )
						host.Screen.y_scroll_n.set_max_large_v( y_maximum, y_largechange ) ;
					step = CANCEL ;
				}

				//-------------------- KeyEscape --------------------
				if ( step <= SET )
				{
					data_cancel_v( "SET" ) ;
					now_kind_s = "START" ;
					now_a = data_a ;
					now_cnt = START ;
					// With C_0 set, returning to START offers choice 0 on the START item.
					if ( 0 != CONTROL_IX[C_0] )
					{
						( ( ii_data_l ) displayHelper.get_n( now_a, START ) ).check2_s = "0," + displayHelper.lang_find_s( "START_0" ) ;
					}
					page_s = "LINE" ;
				}

				//-------------------- SetLineColumn --------------------
				if ( step <= CANCEL )
				{
					set_line_column_v( ) ;
				}

				if ( step <= ADVANCE )
				{
					keys_ni = Keys.None ;
					step = CARET ;
				}

				//-------------------- SetThirdEye --------------------
				if ( step <= THIRD_EYE )
				{
					// THIRD_EYE goes back to the last keyboard item, and Down there becomes an
					// unshifted Tab so the keyboard moves on.
					host.sw_exit = 0 ;
					now_cnt = keyboard_cnt ;
					sw_caret_keep = sw_ii ;

					if ( Keys.Down == keys_ni )
					{
		 				 keys_ni = Keys.Tab ;
						 shift_bi = false ;
					}
				}

		 		//-------------------- Next2 --------------------
				now_n = ( ii_data_l ) displayHelper.get_n( now_a, now_cnt ) ;
				host.trace_v( 0, "*=*=*("+now_kind_s+"="+now_n.name_s+")*=*=*" ) ;

				//-------------------- AliasConvert --------------------
				section_nld_kind_s = "" ;
				displayHelper.x_s = host.alias_s( w_sya_n, w_at_n, w_ast_n, w_amp_n, now_n ) ;
				displayHelper.set_s = displayHelper.equal_b( now_kind_s, "SET" ) ? "S" : "" ;

				//-------------------- Check --------------------
				if ( ! displayHelper.equal_b( ( ( ii_data_l ) displayHelper.get_n( now_a, now_cnt ) ).mark2_c, ' ', '!', '/', '#' ) && host.sw_exit != 3 )
				{
					step = NEXT ;
				}
				//-------------------- ThirdEye --------------------
				else if ( ( ( ii_data_l ) displayHelper.get_n( now_a, now_cnt ) ).mark1_c == 'K' &&
					displayHelper.equal_b( ( ( ii_data_l ) displayHelper.get_n( data_a, START ) ).data_s, "3" ) )
				{
					step = DATA ;
				}
				else
				{
					if ( displayHelper.equal_b( now_n.mark2_c, '/', '#' ) && Keys.Down == keys_ni || host.program_c == 'M' )
						keys_ni = Keys.None ;

					//-------------------- SystemProcessing --------------------
					display_msg_v( 1 ) ;

			 		// Moving forward records the previous keyboard item in left_cnt, which DATA
			 		// Left and Shift+Tab follow. keyboard_start_cnt keeps the first keyboard item
			 		// of the pass.
			 		if ( keyboard_cnt < now_cnt )
						now_n.left_cnt = keyboard_cnt ;
					if ( keyboard_start_cnt == -1 )
						keyboard_start_cnt = now_cnt ;
					keyboard_cnt = now_cnt ;
					host.sw_err = displayHelper.SW_OFF ;
					displayHelper.err_s = "" ;

					// A pending exit moves to exit_cnt and runs Next instead of waiting for input.
					if ( host.sw_exit != 0 )
					{
						now_cnt = exit_cnt ;
						host.sw_exit = 0 ;
						step = NEXT ;
					}
					else
					{
						//-------------------- Scroll --------------------
						if ( 2 == sw_y_scroll )
						{
							// The scroll bar follows the cursor row, clamped to the range from 0
							// to its maximum. Example: page_now 2, line_occurs 10, line_now 3
							// gives 12.
							i = ( page_now - 1 ) * line_occurs + line_now - 1 ;
							if ( i < 0 ) i = 0 ;
							else
								if ( host.Screen.y_scroll_n.get_max() < i ) i = host.Screen.y_scroll_n.get_max() ;
							host.Screen.y_scroll_n.set_value_v( i ) ;
						}

						// DisplayPage
						display_page_v( ) ;

						//-------------------- Message --------------------
						if ( sw_msg != -1 )
						 	if ( displayHelper.equal_b( program_s, "INPUT" ) )
							{
								displayHelper.set_v( msg_a, record_cnt, sw_msg ) ;
								display_v( displayHelper.substring_s( ( string ) displayHelper.get_n( displayHelper.lang_a, sw_msg ), 1 ), line +
									( ( ii_data_l ) displayHelper.get_n( data_a, START ) ).line, 1 + column, 10, 'L' ) ;
								sw_msg = -1 ;
							}
							else
							{
								msg_data_n.data_s = displayHelper.substring_s( ( string ) displayHelper.get_n( displayHelper.lang_a, sw_msg ), 1 ) ;
								display_msg_v( -1 ) ;
								sw_msg = -1 ;
							}

						// StartDataCheck
						if ( displayHelper.equal_b( now_kind_s, "START" ) && displayHelper.equal_b( program_s, "INPUT" ) )
						{
							now_n.check2_s = "" ;
							d = "" ;
							if ( displayHelper.count( msg_a ) > record_cnt )
							{
								// NG
								if ( ( int ) displayHelper.get_n( msg_a, record_cnt ) == -2 ||
									( int ) displayHelper.get_n( msg_a, record_cnt ) > -1 &&
									displayHelper.get_c( ( string ) displayHelper.get_n( displayHelper.lang_a, ( int ) displayHelper.get_n( msg_a, record_cnt ) ), 0 ) == '2' )
								{
									if ( CONTROL_IX[C_0] != 0 )
									{
										now_n.check2_s += "0," + displayHelper.lang_find_s( "START_0" ) ;
										d = "," ;
									}
									if ( CONTROL_IX[C_1] == 0 )
									{
										now_n.check2_s += d + "1," + displayHelper.lang_find_s( "START_1" ) ;
										d = "," ;
									}
								}
								if ( CONTROL_IX[C_2] == 0 )
								{
									now_n.check2_s += d + "2," + displayHelper.lang_find_s( "START_2" ) ;
									d = "," ;
								}
								// NG
								if ( ( int ) displayHelper.get_n( msg_a, record_cnt ) == -2 ||
									( int ) displayHelper.get_n( msg_a, record_cnt ) > -1 &&
									displayHelper.get_c( ( string ) displayHelper.get_n( displayHelper.lang_a, ( int ) displayHelper.get_n( msg_a, record_cnt ) ), 0 ) == '2' )
								{
									if ( CONTROL_IX[C_3] == 0 )
									{
										now_n.check2_s += d + "3," + displayHelper.lang_find_s( "START_3" ) ;
										d = "," ;
									}
								}
							}
						}

						//-------------------- Keyboard --------------------
						switch ( host.listbox_n.listbox( line, column, keys_ni ) )
						{
						// Listbox result 9 raises SW_ON; every result then reaches the keyboard
						// call.
						case 9:
							host.sw_err = displayHelper.SW_ON ;
							goto default ;
						default:
							keyboard_n.keyboard_v( now_n, line, column, 0, sw_caret_keep, now_kind_s ) ;
							host.Screen.keyboard_scroll_v( ) ;
							break ;
						}

						//-------------------- AutomaticCaret --------------------
						if ( 2 == host.listbox_n.showState &&	//ListboxOperationUnderway
							displayHelper.count( host.listbox_n.data_a ) == host.listbox_n.offset &&
							! displayHelper.equal_b( ( string ) displayHelper.get_n( host.listbox_n.data_a, 0 ), "\0" ) &&	//CaretNotLocated
							displayHelper.equal_b( now_kind_s, "DATA", "SET" ) &&	//TheKindOfInput
							now_n.length1 >= displayHelper.length( ( string ) displayHelper.get_n( host.listbox_n.data_a, 0 ) ) &&	//JudgePossibleCaretAutomatically
							( now_n.length2 <= 0 || displayHelper.length( ( string ) displayHelper.get_n( host.listbox_n.data_a, 0 ) )
							>= now_n.length2 || displayHelper.equal_b( now_n.type1_s, "+", "-", "F" ) ) )  //TheKindOfOperator
						{
							keyboard_n.caret_v( 0 ) ;
							keyboard_n.auto_v( 1, ( string ) displayHelper.get_n( host.listbox_n.data_a, 0 ) ) ;
						}

						//-------------------- KeyAdvance --------------------
						if ( displayHelper.equal_b( now_kind_s,
							"DATA", "SET" ) && Keys.Down == keys_ni ||
							( displayHelper.equal_b( now_kind_s, "SET", "START" ) ||	//InputKind,KeyAdvance
							( displayHelper.equal_b( now_kind_s, "DATA" ) &&	//InputKind
							displayHelper.equal_b( program_s, "NOT" ) && sw_data_first_b ) ) &&	//ProgramSort,FirstData
							Keys.Return == keys_ni ||	//ReturnKeyIsEntered
							skip_cnt > now_cnt ||	//SearchIsArrived
							host.sw_exit != 0	)	//ExitOfAreaChaser
						{
							host.sw_exit = 0 ;
							advance_keys = Keys.None ;
							// Tab is the advance key, except on the first DATA item of a NOT
							// program, which uses Return once.
							advance_keys = Keys.Tab ;
							if ( displayHelper.equal_b( now_kind_s, "DATA" ) && displayHelper.equal_b( program_s, "NOT" ) && sw_data_first_b )
							{
								advance_keys = Keys.Return ;
								sw_data_first_b = false ;
								keyboard_n.caret_v( 0 ) ;
								host.form_n.repaint_v( ) ;
							}

							//-------------------- ListBoxSection --------------------
							if ( host.listbox_n.showState != 0 )
							{
								// An open listbox handles the key itself; if it does not accept
								// it, the call ends and waits for the next key.
								if ( ! host.listbox_n.key_down_b( keys_ni ) )
								{
									if ( displayHelper.SW_OFF == host.sw_err )
										host.listbox_n.listbox( line, column, Keys.None ) ;
									skip_cnt = -1 ;
									return ;
								}
							}
							else
								if ( 0 != keyboard_n.key_down_v( advance_keys, false, false ) )
							 	{
									skip_cnt = -1 ;
									return ;
								}

							display_v( 2 ) ;
							host.sw_on_keyboard = host.sw_keyboard = 0 ;
							step = NEXT ;
						}
						else
						{
							//-------------------- NextCursolJump --------------------
					 		if ( displayHelper.equal_b( now_kind_s, "DATA" ) )
								sw_data_first_b = false ;

							// Without an advance, the skip target is cleared and the loop ends, so
							// the item now waits for a key, unless an exit is pending.
							skip_cnt = -1 ;
							if ( host.sw_exit != 0 )
							{
								host.sw_exit = 0 ;
								step = NEXT ;
							}
							else
								break ;
						}
					}
				}
			}
		}

		//-------------------- EndOfLoop --------------------
	  	host.sql_n.sql_close_v( displayHelper.COMMIT, 1 ) ;

	 	switch ( displayHelper.sw_return_sql )
	 	{
	 	case 2:
	 		displayHelper.sw_return_sql = 0 ;
	 		// The flag is cleared before the call, so the nested call's first loop takes MAIN.
	 		main_v( Keys.Return, false, 0 ) ;
	 		return ;
		}
	}

	//-------------------- display_page_v --------------------
	public void display_page_v( )
	{
		msg_data_n.org_Brush_n = displayHelper.Brush_n( 'N' ) ;
		msg_data_n.data_s =
			"{" +
			( ! displayHelper.equal_b( page_s, "" ) ? page_s + " " + page_now + "(" + line_now + ")/" + page_max + " " + record_cnt + "/" + record_max : "" ) +
			"}{" + now_n.length1 + "," + ( now_n.length2 == 0 ? "" : displayHelper.to_string_s( now_n.length2 ) ) + "," + now_n.type1_s +
				( ' ' == now_n.type2_c ? "" : "," + displayHelper.to_string_s( now_n.type2_c ) ) +
			"}{" + host.edit_s( now_n.check1_s ) +
			"}" +
				now_n.title_s ;
		display_v( 0, msg_data_n, 3, 1 ) ;
	}
}
