/*
 * A scrollable Windows Forms control that runs text-screen programs. The constructor reads the
 * command-line arguments: a language code, timeouts, program files, a four-letter menu code with
 * two-digit sub-levels, and name=value options. It then loads program text, measures the font,
 * sizes the window and starts execution through main_v. Keyboard, mouse, timer and context-menu
 * events are turned into key codes and fed back into main_v, which steps z_mt_n.program_n through
 * a staged loop and pops finished programs off program_list_n. Handlers share the switches in z_n
 * and z_mt_n (sw_err, sw_program, sw_keyboard, sw_mouse) and check them before acting. Errors are
 * reported through Finish, which calls err_v and closes the form on abort.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class ScreenControl : System.Windows.Forms.ScrollableControl
{
	/// <summary>
	/// Built in the constructor with 'X' and 'Y'; resize_v shows, hides and sizes them, and
	/// keyboard_scroll_v moves them to keep the caret in view.
	/// </summary>
	public ii_scroll_l x_scroll_n, y_scroll_n;
	string[] arg_sx;

	/// <summary>
	/// x_mouse_down and y_mouse_down are 1-based character cells taken at mouse-down. x_mouse_start
	/// and x_mouse_stop bound a drag selection inside one paint item. line_cnt, column_cnt and cnt
	/// hold the record a list click maps to.
	/// </summary>
	int line_cnt=0,column_cnt=0,cnt=0,x_mouse_down=0,x_mouse_start=0,x_mouse_stop=0,x_offset=0,y_mouse_down=0,y_offset=0;
	System.Drawing.Point point;
	ixmenu_l form_n;
	/// <summary>
	/// Set from ZZZZZZ_ARG_SLEEP and ZZZZZZ_ARG_RETRY; a value of "0" is stored as empty. err_v
	/// uses both to relaunch the job after a delay.
	/// </summary>
	public string zzzz_arg_sleep_s="";
	public string zzzz_arg_retry_s="";
	ii_z_l z_n;
	ii_z_mt_l z_mt_n;
	ii_read_l read_n;
	private System.ComponentModel.Container Container_n=null;

	/// <summary>
	/// sw_abort stays true unless some argument equals ZZZZZZ_ABORT=NO in any case; when false,
	/// err_v appends errors to a temp file instead of retrying or showing a dialog. sw_err_msg_b
	/// blocks re-entry into err_v and Finish. sw_key_down_single_b marks a key_down_single_v call
	/// in progress.
	/// </summary>
	bool sw_load_b=false,sw_err_msg_b=false,sw_key_down_single_b=false,sw_abort=true;
	/// <summary>
	/// Captured on every PreviewKeyDown; control_b also makes key_press_v ignore characters, so
	/// Ctrl shortcuts insert no text.
	/// </summary>
	bool control_b=false,alt_b=false,shift_b=false;
	/// <summary>
	/// Timer_n sends an automatic Return after z_n.timer milliseconds. Timer_udp_n polls every
	/// millisecond, cancels the socket receive and sends Return. Both are bound to the form in the
	/// constructor so Elapsed runs on the UI thread.
	/// </summary>
	System.Timers.Timer Timer_n=new System.Timers.Timer();
	System.Timers.Timer Timer_udp_n=new System.Timers.Timer();

    /// <summary>
    /// Stage numbers for main_v. Each block there runs when its stage is greater than or equal to
    /// goto_i, so starting at a low stage falls through every later block in order, and `continue`
    /// jumps to a chosen stage.
    /// </summary>
    readonly int MAIN=1,ERROR_LOOP=2,NEXT=3,FETCH=4,MODORI=5,ERROR=6;

	private System.Windows.Forms.ContextMenu popup_menu_n=new System.Windows.Forms.ContextMenu();

    /// <summary>
    /// Order matters here: z_mt_n must exist before the program list, scroll bars and list box that
    /// take it. Input handlers are attached before any abort_v call, and the program starts only
    /// after all arguments are parsed.
    /// </summary>
    public ScreenControl(string[] arg_sxi,ii_z_l z_ni,ixmenu_l form_ni)
	{
		z_n=z_ni;
		form_n=form_ni;
		arg_sx=arg_sxi;
		// The abort flag is scanned over every argument first, so it applies no matter where it
		// appears.
		for(int a=0;a<z_n.count(arg_sx);a++)
		 if(z_n.equal_b(z_n.to_upper_s(arg_sx[a]),"ZZZZZZ_ABORT=NO"))
		  sw_abort=false;
		z_mt_n=new ii_z_mt_l(this,form_n,z_n);
		sw_load_b=true;
		z_mt_n.program_list_n=new ii_program_list_l(z_n,z_mt_n);
		Timer_n.Elapsed+=new System.Timers.ElapsedEventHandler(on_timer_v);
		Timer_udp_n.Elapsed+=new System.Timers.ElapsedEventHandler(on_timer_udp_v);
		// Without a SynchronizingObject the System.Timers events would fire on a pool thread and
		// touch the control from there.
		Timer_n.SynchronizingObject=Timer_udp_n.SynchronizingObject=form_n;
		x_scroll_n=new ii_scroll_l('X',z_mt_n,z_n);
		y_scroll_n=new ii_scroll_l('Y',z_mt_n,z_n);
		read_n=new ii_read_l(z_n);
		z_mt_n.listbox_n=new ii_listbox_l(z_n,z_mt_n);
		// With two or more arguments and a first argument exactly two characters long, that
		// argument is the language code and the positional arguments below apply. Otherwise the
		// control runs in 'F' mode, treating the first argument as a program file.
		if(1 < z_n.count(arg_sx) && 2 == z_n.length(arg_sx[0])) {
			z_n.lang_s=z_n.to_upper_s(arg_sx[0]);
		} else {
			z_mt_n.program_c='F';
			z_n.server_name_s=z_n.to_upper_s(z_n.machine_name_s());
			if(0 < z_n.count(arg_sx)) {
				// Takes a language code from a file-name suffix. For "PROG_EN.TXT" the last '.' is
				// at 7 and index 4 is '_', so substring(5,2) gives "EN". A name with no '.' uses
				// its full length as the cut point.
				int a=z_n.last_index(arg_sx[0],'.');
				if(-1 == a) a=z_n.length(arg_sx[0]);
				if(2 < a && '_' == z_n.get_c(arg_sx[0],a-3)) z_n.lang_s=z_n.to_upper_s(z_n.substring_s(arg_sx[0],a-2,2));
				if(z_n.starts_with_b(z_n.to_upper_s(arg_sx[0]),"TRACE_")) z_n.sw_trace_s="1";
			}
		}
		// A failed language check only sets the abort switch here; abort_v runs further down once
		// the handlers are attached.
		if(!z_mt_n.lang_b()) z_mt_n.sw_err=z_n.SW_ABORT;
		z_mt_n.program_n.msg_data_n.Font_n=z_n.Font_n=z_n.font_n(z_n.font_org_s,z_mt_n.font_org_i);
		z_mt_n.program_n.msg_data_n.font_s=z_n.font_org_s;
		z_n.Graphics_n=this.CreateGraphics();
		// The font counts as fixed-pitch only when both "W" and "i" measure exactly X_WIDTH.
		if(z_n.X_WIDTH == z_mt_n.font_width("W") && z_n.X_WIDTH == z_mt_n.font_width("i")) z_mt_n.sw_font_fix=true;
		z_n.x_font2=z_n.x_font_size("X");
		// Desktop size in cells, less a margin of 10 columns (5 rows for height), but never below
		// X_MAX or Y_MAX. For example, 1920 px at 8 px per cell gives 240-10=230 columns.
		z_mt_n.form_x_desktop=z_mt_n.x_desktop_size()/z_n.X_WIDTH-10;
		if(z_n.X_MAX > z_mt_n.form_x_desktop) z_mt_n.form_x_desktop=z_n.X_MAX;
		z_mt_n.form_y_desktop=z_mt_n.y_desktop_size()/z_n.Y_HIGH-5;
		if(z_n.Y_MAX > z_mt_n.form_y_desktop) z_mt_n.form_y_desktop=z_n.Y_MAX;
		// The initial client area is X_MAX+1 columns wide by Y_MAX rows high.
		z_mt_n.window_size_v(z_n.X_WIDTH*(z_n.X_MAX+1),z_n.Y_HIGH*z_n.Y_MAX);
		//
		this.MouseWheel+=new MouseEventHandler(mouse_wheel_v);
		this.MouseDown+=new MouseEventHandler(mouse_down_v);
		this.MouseMove+=new MouseEventHandler(mouse_move_v);
		this.MouseUp+=new MouseEventHandler(mouse_up_v);
		//
		this.PreviewKeyDown+=new System.Windows.Forms.PreviewKeyDownEventHandler(key_down_v);
		this.KeyPress+=new KeyPressEventHandler(key_press_v);

		if(z_n.SW_OFF != z_mt_n.sw_err)	{
			abort_v();
		} else {
			z_mt_n.common_counter_v();
			z_n.add_v(z_n.common_a,new ii_data_l("!",z_n));
			if('F' == z_mt_n.program_c) {
				// With no arguments at all, 'F' mode reads "I.TXT".
				string f_s=z_n.count(arg_sx)==0 ? "I.TXT" : arg_sx[0];
				if(!program_b(f_s)) {
					abort_v();
					return;
				}
			}
			string s="",security_s="";
			// Index 0 was handled above. In non-'F' mode, indices 1 to 4 are positional; every
			// later index, and every index once 'F' mode is set, goes to the name=value branch.
			for(int a=1;a<z_n.count(arg_sx);a++) {
				if('F' != z_mt_n.program_c && 5 > a) {
					if(1 == a) {
						// Argument 1 is split on '/': field 0 sets the connect timeout, field 1
						// the SQL timeout, and field 2 equal to TRACE turns tracing on. For
						// example "60/1200/TRACE".
						z_n.exe_param_s=z_n.to_upper_s(arg_sx[1]);
						z_n.parameter_sx=z_n.split_sx(z_n.to_upper_s(arg_sx[1]),'/');
						if(0 < z_n.count(z_n.parameter_sx)) z_n.timeout_connect=z_n.to_int(z_n.parameter_sx[0],'+',30,0);
						if(1 < z_n.count(z_n.parameter_sx)) z_n.timeout_sql=z_n.to_int(z_n.parameter_sx[1],'+',600,0);
						if(2 < z_n.count(z_n.parameter_sx)) if(z_n.equal_b(z_n.parameter_sx[2],"TRACE")) z_n.sw_trace_s="1";	// TRACE
					} else if(2==a) {
						// Argument 2, when longer than two characters and not ending in ".I", is
						// read as a program file and switches to 'F' mode. Anything else goes to
						// option_b.
						if(2 < z_n.length(arg_sx[a]) && !z_n.equal_b(z_n.to_upper_s(z_n.substring_s(arg_sx[a],z_n.length(arg_sx[a])-2)),".I")) {
						   // Only the exact path I_SERVER<dir>SET_I.TXT, and only while sw_setup
						   // is 0, marks setup as pending with -1; program_b promotes it to 1 when
						   // the file's first line matches.
						   if(z_n.equal_b(z_n.to_upper_s(arg_sx[a]),"I_SERVER"+z_n.dir_s+"SET_I.TXT") && 0==z_n.sw_setup) z_n.sw_setup=-1;
						   z_mt_n.program_c='F';
						   z_n.server_name_s=z_n.to_upper_s(z_n.machine_name_s());
						   if(!program_b(arg_sx[a])) {
							abort_v();
							return;
						   }
						} else {
						   if(!z_mt_n.option_b(arg_sx[a])) {
							abort_v();
							return;
						   }
						}
					} else if(3==a) {
						if(0 < z_n.length(arg_sx[a])) {
							// Pads the menu code to four characters with leading 'Z' and keeps
							// only the first four of a longer one. "AB" becomes "ZZAB"; "ABCDE01"
							// keeps "ABCD".
							if(3 < z_n.length(arg_sx[a])) z_mt_n.menu0_s=z_n.to_upper_s(z_n.substring_s(arg_sx[a],0,4));
							else if(3 == z_n.length(arg_sx[a])) z_mt_n.menu0_s="Z"  +z_n.to_upper_s(arg_sx[a]);
							else if(2 == z_n.length(arg_sx[a])) z_mt_n.menu0_s="ZZ" +z_n.to_upper_s(arg_sx[a]);
							else if(1 == z_n.length(arg_sx[a])) z_mt_n.menu0_s="ZZZ"+z_n.to_upper_s(arg_sx[a]);
							// All four menu0 characters must be uppercase A to Z after
							// upper-casing, or the run aborts with err_s naming the bad value.
							if('A' > z_n.get_c(z_mt_n.menu0_s,0) || 'Z' < z_n.get_c(z_mt_n.menu0_s,0) ||
							   'A' > z_n.get_c(z_mt_n.menu0_s,1) || 'Z' < z_n.get_c(z_mt_n.menu0_s,1) ||
							   'A' > z_n.get_c(z_mt_n.menu0_s,2) || 'Z' < z_n.get_c(z_mt_n.menu0_s,2) ||
							   'A' > z_n.get_c(z_mt_n.menu0_s,3) || 'Z' < z_n.get_c(z_mt_n.menu0_s,3)) {
								z_n.err_s="MENU0("+z_mt_n.menu0_s+")";
								abort_v();
								return;
							}
						}
						// Characters 4-5, 6-7 and 8-9 are menu1, menu2 and menu3. Each must be two
						// digits from 00 to 40: first digit 0 to 4, and 0 after a 4. "ABCD0102"
						// sets menu1 "01" and menu2 "02".
						if(5 < z_n.length(arg_sx[a])) {
							z_mt_n.menu1_s=z_n.substring_s(arg_sx[a],4,2);
							if('0' > z_n.get_c(z_mt_n.menu1_s,0) || '4' < z_n.get_c(z_mt_n.menu1_s,0) ||
							   '0' > z_n.get_c(z_mt_n.menu1_s,1) || '9' < z_n.get_c(z_mt_n.menu1_s,1) || '4' == z_n.get_c(z_mt_n.menu1_s,0) && '0' != z_n.get_c(z_mt_n.menu1_s,1)) {
								z_n.err_s="MENU1("+z_mt_n.menu1_s+")";
								abort_v();
								return;
							}
						}
						if(7 < z_n.length(arg_sx[a])) {
							z_mt_n.menu2_s=z_n.substring_s(arg_sx[a],6,2);
							if('0' > z_n.get_c(z_mt_n.menu2_s,0) || '4' < z_n.get_c(z_mt_n.menu2_s,0) ||
							   '0' > z_n.get_c(z_mt_n.menu2_s,1) || '9' < z_n.get_c(z_mt_n.menu2_s,1) || '4' == z_n.get_c(z_mt_n.menu2_s,0) && '0' != z_n.get_c(z_mt_n.menu2_s,1)) {
								z_n.err_s="menu2("+z_mt_n.menu2_s+")";
								abort_v();
								return;
							}
						}
						if(9 < z_n.length(arg_sx[a])) {
							z_mt_n.menu3_s=z_n.substring_s(arg_sx[a],8,2);
							if('0' > z_n.get_c(z_mt_n.menu3_s,0) || '4' < z_n.get_c(z_mt_n.menu3_s,0) ||
							   '0' > z_n.get_c(z_mt_n.menu3_s,1) || '9' < z_n.get_c(z_mt_n.menu3_s,1) || '4' == z_n.get_c(z_mt_n.menu3_s,0) && '0' != z_n.get_c(z_mt_n.menu3_s,1)) {
								z_n.err_s="menu3("+z_mt_n.menu3_s+")";
								abort_v();
								return;
							}
						}
						// job_s joins the four menu parts, so a full code such as "ABCD010203" is
						// ten characters.
						z_n.job_s=z_mt_n.menu0_s+z_mt_n.menu1_s+z_mt_n.menu2_s+z_mt_n.menu3_s;
					} else if(4 == a) {
						s=z_n.to_upper_s(arg_sx[a]);
						// Argument 4 turns on test mode when it starts with TEST and tracing when
						// it ends with TRACE; both can apply at once.
						if(z_n.starts_with_b(s,"TEST")) z_n.test_s=z_n.real_test_s="TEST";
						if(z_n.ends_with_b(s,"TRACE")) z_n.sw_trace_s="1";	// TRACE
					}
				} else {
					// A later argument is read as name=value when it holds '=' or the mode is not
					// 'F'. Otherwise it is loaded as one more program file.
					if(-1 != z_n.index(arg_sx[a],'=') || 'F' != z_mt_n.program_c) {
						ii_zz_l zz_s=new ii_zz_l();
						ii_zz_l data_s=new ii_zz_l();
						z_mt_n.name_value_b(zz_s,data_s,arg_sx[a]);
						data_s.s=z_n.arg_get_s(data_s.s);
						if(z_n.equal_b(zz_s.s,"ZZZZZZ_ARG_PASS")) {
							// Keeps 14 characters of the current date-time. The first eight go to
							// pass_date_s and the last six are the time part stepped back one
							// second per try. The pass matches if it equals pass_menu_s for the
							// current second or any of the nine before, so security_s must come
							// from an earlier ZZZZZZ_ARG_SECURITY argument.
							string wk_s=z_n.substring_s(z_n.date_time_s(z_n.date_time_now_s(),0),0,14);
							z_mt_n.pass_date_s=z_n.substring_s(wk_s,0,8);
							wk_s=z_n.substring_s(wk_s,8);
							for(int wk_i=0;10 > wk_i;wk_i++) {
								if(z_n.equal_b(data_s.s,z_mt_n.pass_menu_s(security_s,wk_s)+arg_sx[3])) {
									z_n.person_security_s=security_s;
									z_mt_n.program_n.display_v(z_n.person_name_s,1,1,16,'N');
									break;
						 		}
						 		wk_s=z_n.before_one_sec_s(wk_s);
							}
						} else {
							if(z_n.equal_b(zz_s.s,"ZZZZZZ_ARG_PERSON")) {
								((ii_data_l)z_n.get_n(z_n.security_a,z_mt_n.program_n.PERSON)).data_s=z_n.person_s=data_s.s;
							} else if(z_n.equal_b(zz_s.s,"ZZZZZZ_ARG_PERSON_NAME")) {
								 z_n.person_name_s =data_s.s;
							} else if(z_n.equal_b(zz_s.s,"ZZZZZZ_ARG_PERMISSION")) {
							     z_n.person_permission_s=data_s.s;
							} else if(z_n.equal_b(zz_s.s,"ZZZZZZ_ARG_SECURITY")) {
							     security_s=data_s.s;
							} else if(z_n.equal_b(zz_s.s,"ZZZZZZ_ARG_RETRY")) {
							    zzzz_arg_retry_s=z_n.equal_b(data_s.s,"0") ? "" : data_s.s;
							} else if(z_n.equal_b(zz_s.s,"ZZZZZZ_ARG_SLEEP")) {
							    zzzz_arg_sleep_s=z_n.equal_b(data_s.s,"0") ? "" : data_s.s;
							}
							// Every name other than ZZZZZZ_ARG_PASS, including the ones handled
							// just above, is also stored through common_set_data_n.
							z_mt_n.common_set_data_n(zz_s.s,data_s.s);
						}
					} else {
						if(!program_b(arg_sx[a])) {
							abort_v();
							return;
						}
					}
				}
			}
			context_menu_v();
			// A job code whose characters 8-9 are not "00" (for example "ABCD010203") runs as job
			// mode 'J' with sw_exe 9 and loads its extra data first.
			if(!z_n.equal_b(z_n.substring_s(z_n.job_s,8,2),"00")) {
				z_mt_n.program_c='J';z_n.sw_exe=9;
				if(!read_etc_b()) {
					abort_v();
					return;
				}
			}
			if('F' != z_mt_n.program_c) {
				// A failed window_begin_b ends setup quietly with only a caret update and no
				// abort. init_fix_b is skipped in 'J' mode.
				if(!z_mt_n.window_begin_b()) {
					caret_set_v();
					return;
				}
				if('J' != z_mt_n.program_c)
				if(!z_mt_n.init_fix_b()) {
					abort_v();
					return;
				}
				if(!z_mt_n.read_program_b()) {
					abort_v();
					return;
				}
			}

			// sw_ii -1 makes main_v start at FETCH, so the first program is fetched before any key
			// is handled.
			main_v(Keys.None,false,-1);
		}

	}
	/// <summary>
	/// sw_program -9 makes Finish close the form even in 'J' mode, where an abort alone would not.
	/// </summary>
	private void abort_v()
	{
		z_mt_n.sw_err = z_n.SW_ABORT;
		z_n.sw_program = -9;
		Finish();
	}
	/// <summary>
	/// Appends the file to program_name_a and each of its lines to program_a as three entries: file
	/// index, line index, text. For the second file, its third line adds "1", "2" and the text.
	/// program_a_max counts entries, not lines. An open failure sets the abort switch and returns
	/// false.
	/// </summary>
	public bool program_b(string s_si)
	{
		z_n.add_v(z_n.program_name_a,s_si);
		string num_s=z_n.to_string_s(z_n.count(z_n.program_name_a)-1);
		if(!read_n.open_b(s_si,"")) {
			z_mt_n.sw_err=z_n.SW_ABORT;
			return false;
		} else {
			for(int a=0;0==read_n.read();a++) {
				// Setup mode is confirmed only when setup is pending (-1) and the file's first
				// line is exactly this marker; person_s is then replaced with " (SETUP)".
				if(0==a && z_n.equal_b(read_n.data_s,"* SET_I.TXT TALVONOR") && -1==z_n.sw_setup) {z_n.sw_setup=1;z_n.person_s=" (SETUP)";}
				z_n.add_v(z_n.program_a,num_s);
				z_n.add_v(z_n.program_a,z_n.to_string_s(a));
				z_n.add_v(z_n.program_a,read_n.data_s);
			}
			z_n.program_a_max=z_n.count(z_n.program_a);
			read_n.close_v();
			return true;
		}
	}
	/// <summary>
	/// Drives the running program until it waits for input. sw_ii -1 starts at FETCH; key and click
	/// paths pass 1. z_n.sw_program steers the stages: -1 stops, -2 pushes a new program, and a
	/// value of zero or more is the list depth to return to. Every exit through the end of the loop
	/// rolls back with mode 1.
	/// </summary>
	public void main_v(Keys Keys_ni,bool shift_bi,int sw_ii)
	{
	    int goto_i=MAIN;
	    if(-1==sw_ii) goto_i=FETCH;

	    while(true) {
	      if(MAIN>=goto_i) {
		// MAIN hands the key to the current program, unless an abort is pending.
		if(z_n.SW_ABORT!=z_mt_n.sw_err) {
			z_mt_n.program_n.display_msg_v((string)z_n.get_n(z_n.lang_a,z_mt_n.txt_run));
			z_mt_n.program_n.main_v(Keys_ni,shift_bi,sw_ii);
		}
	      }

	      if(ERROR_LOOP>=goto_i) {
		// ERROR_LOOP reports any error through Finish and resets sw_program to 0, so a failed step
		// returns to the top program level.
		if(z_n.SW_OFF!=z_mt_n.sw_err)	{
			Finish();
			z_n.sw_program=0;
		}
		if(-1==z_n.sw_program) {
			break;
		}
		z_n.real_test_s=z_n.test_s;
	     }

		if(NEXT>=goto_i) {
			// NEXT acts only on -2. It pushes a new list entry, repaints and falls into FETCH; any
			// other value jumps to MODORI.
			if(-2!=z_n.sw_program) {
			    goto_i=MODORI;continue;
			}
			z_n.sw_program=0;
			z_mt_n.program_list_n.add_last_v();
			z_mt_n.form_n.repaint_v();
		}

		if(FETCH>=goto_i) {
			// FETCH sends errors to ERROR_LOOP and a new-program request to NEXT, and stops the
			// loop on -1. Otherwise it resizes and falls into MODORI.
			z_mt_n.program_n.fetch_b();
			if(z_n.SW_OFF!=z_mt_n.sw_err) {
                           goto_i=ERROR_LOOP;continue;
			}
			if(-2==z_n.sw_program) {
			    goto_i=NEXT;continue;
			}
			resize_v(1);
		     if(-1==z_n.sw_program) {
			break;
		     }
		}

		if(MODORI>=goto_i) {
                   // In 'M' mode a return to depth 1 becomes 'S' mode at depth 0, so the branch
                   // below starts the next program rather than closing.
                   if('M'==z_mt_n.program_c && 1==z_n.sw_program) {
			z_mt_n.program_c='S'; z_n.sw_program=0;
                   }
		   // Pops and ends programs until the list is no deeper than sw_program. After the first
		   // pop, end_b may have lowered sw_program, and a lower target is then adopted once. With
		   // 3 entries and sw_program 1, two are popped.
		   int wk_i=z_n.sw_program;bool revice_b=false;
		   while(z_n.count(z_mt_n.program_list_n.a)>wk_i) {
			z_mt_n.program_n.end_b();
			z_mt_n.program_list_n.del_last_v();
			if(!revice_b) {
                          revice_b=true;
                          if(z_n.count(z_mt_n.program_list_n.a)>z_n.sw_program) wk_i=z_n.sw_program;
                        }
			timer_v(0);
			z_mt_n.title_bar_v();
		   }
		   z_n.sw_program=wk_i;

		   // With nothing left, modes 'F' and 'M', or sw_exe 9, roll back and close the form.
		   // Other modes go on to chain the next program.
		   if(0==z_n.count(z_mt_n.program_list_n.a)) {
			z_mt_n.use_job(0);
			if(z_n.equal_b(z_mt_n.program_c,'F','M') || 9==z_n.sw_exe) {
				z_mt_n.sql_n.sql_close_v(z_n.ROLLBACK,0);
				form_n.close_v();
				z_n.sw_program=wk_i;
				return;
			}
			z_mt_n.title_bar_v();
		   }
		   resize_v(1);

		   if(1==z_n.sw_return_sql) z_n.sw_return_sql=2;
			if(0 < z_n.count(z_mt_n.program_list_n.a)) {
				z_n.sw_program=0;
			} else {
				z_n.sw_program=1;
				// An empty list chains programs: 'S' becomes 'J', and 'J' becomes 'M' with the
				// job's last two characters set to "00" ("ABCD010203" becomes "ABCD010200"). A
				// fresh entry is then pushed and reloaded, and any load failure goes to ERROR.
				if(z_n.equal_b(z_mt_n.program_c,'S','J')) {
					if('S'==z_mt_n.program_c) z_mt_n.program_c='J';
					else {
					  z_mt_n.program_c='M';
					  z_n.job_s=z_n.substring_s(z_n.job_s,0,8)+"00";
					}
					z_n.sw_program=0;
					z_mt_n.program_list_n.add_last_v();
					z_mt_n.form_n.repaint_v();
					if(!read_etc_b()) {
					    goto_i=ERROR;continue;
					}
					if(!z_mt_n.read_program_b()) {
					    goto_i=ERROR;continue;
					}
					z_mt_n.title_bar_v();
					goto_i=FETCH;continue;
				}
			}
		    // Loops back to MAIN with no key and sw_ii 0, so the current program runs once more.
		    // If it leaves sw_program at -1, the ERROR_LOOP check ends the loop.
		    z_n.sw_program=-1;
		    Keys_ni=Keys.None;sw_ii=0;
		    if(1==z_n.sw_return_sql) z_n.sw_return_sql=0;
		    z_mt_n.program_n.paint_list_n.on_paint_v(z_n,z_mt_n);

		    goto_i=MAIN;
		} else if(ERROR>=goto_i) {
		  z_mt_n.sw_err=z_n.SW_ERROR;
		  goto_i=ERROR_LOOP;
		}
	    }
	    z_mt_n.sql_n.sql_close_v(z_n.ROLLBACK,1);
	}
	private void caret_set_v()
	{
		// Exceptions are swallowed so caret updates also work before program_n or keyboard_n
		// exist.
		try {
			z_mt_n.program_n.keyboard_n.caret_set_v();
		} catch (System.Exception) {
		}
	}
	private void key_down_v(object o_i,System.Windows.Forms.PreviewKeyDownEventArgs e_ni)
	{
		// sw_keyboard 0 means input is not accepted, so the key only beeps. It is set to 2 while
		// the key is handled.
		if(0 == z_mt_n.sw_keyboard) {
		    z_n.beep_v();return;
		}
		z_mt_n.sw_keyboard=2;
		z_mt_n.program_n.keyboard_n.caret_v(0);

		control_b=e_ni.Control;
		shift_b=e_ni.Shift;
		alt_b=e_ni.Alt;

		// Ctrl+V pastes, Ctrl+A copies the screen text, Ctrl+P prints and Ctrl+C calls copy_all_v.
		// None of these reaches the program.
		if(control_b) {
			if(Keys.V==e_ni.KeyCode) {
				paste_v();
				caret_set_v();
				return;
			}
			if(Keys.A==e_ni.KeyCode) {
				copy_v();
				caret_set_v();
				return;
			}
			if(Keys.P==e_ni.KeyCode) {
				print_v();
				caret_set_v();
				return;
			}
			if(Keys.C==e_ni.KeyCode) {
				z_mt_n.program_n.keyboard_n.copy_all_v();
				caret_set_v();
				return;
			}
		}

		key_down_v(e_ni.KeyCode,shift_b,control_b,alt_b); caret_set_v();
	}
	/// <summary>
	/// The switch either lets a key through (break) or handles or drops it (return); keys not
	/// listed, Space included, are dropped here and typed characters arrive through KeyPress
	/// instead. wk_b marks keys that finish a field: Tab, Return, Down, PageUp, PageDown, and Right
	/// at the field end. The completion list can take such a key first.
	/// </summary>
	private void key_down_v(Keys Keys_ni,bool shift_bi,bool control_bi,bool alt_bi)
	{
	    bool wk_b=false;
		switch(Keys_ni) {
		case Keys.Tab:
			// Tab finishes a field only outside the START state and without Shift.
			if(!z_n.equal_b(z_mt_n.program_n.now_kind_s,"START")) if(!shift_bi) wk_b=true;
			break;
		case Keys.None:
			break;
		case Keys.Back:
			break;
		case Keys.Return:
			wk_b=true;
			break;
		case Keys.Escape:
			// Escape passes only when the program allows it, the state is JUDGE, or the state is
			// DATA in an INPUT program; otherwise it beeps.
			if(!z_mt_n.program_n.sw_esc_b)
			if(!z_n.equal_b(z_mt_n.program_n.now_kind_s,"JUDGE")) 
			if(!z_n.equal_b(z_mt_n.program_n.now_kind_s,"DATA") || !z_n.equal_b(z_mt_n.program_n.program_s,"INPUT") ) { 
				z_n.beep_v();return;
			}
			break;
		case Keys.Up:
			// Ctrl with an arrow key moves the window instead of the caret; see form_move_v.
			if(control_bi) {
				form_move_v(0,-1,shift_bi);
				return;
			}
			break;
		case Keys.Down:
			if(control_bi) {
				form_move_v(0,1,shift_bi);
				return;
			} else {
				if(!z_n.equal_b(z_mt_n.program_n.now_kind_s,"START")) wk_b=true;
			}
			break;
		case Keys.Left:
			if(control_bi) {
				form_move_v(-1,0,shift_bi);
				return;
			}
			break;
		case Keys.Right:
			if(control_bi) {
				form_move_v(1,0,shift_bi);
				return;
			} else {
			    // Right at the end of a field, without Shift and outside START, is turned into Tab
			    // so the field is finished.
			    if(!z_n.equal_b(z_mt_n.program_n.now_kind_s,"START") && z_mt_n.program_n.keyboard_n.end_position_b() && !shift_bi) { wk_b=true;Keys_ni=Keys.Tab;
			    }
			}
			break;
		case Keys.Insert:
			if(shift_bi) {
				paste_v();
				return;
			}
			break;
		case Keys.Delete:
			// Shift+Delete behaves as Backspace.
			if(shift_bi) Keys_ni=Keys.Back;
			break;
		case Keys.PageDown:
			wk_b=true;
			break;
		case Keys.PageUp:
			wk_b=true;
			break;
		case Keys.Home:
			break;
		case Keys.End:
			break;
		case Keys.F1:
			help_v();
			return;
		case Keys.F2:
			menu_v();
			return;
		case Keys.F3:
		    prog_v();
		    return;
		case Keys.F4:
			// Alt+F4 does not open the job list.
			if(alt_bi) return;
		    job_v();
		    return;
		case Keys.F5:
			if(shift_bi) z_mt_n.program_n.scroll_y_line_up_v(2);
			else z_mt_n.program_n.scroll_y_page_up_v(2);
			if(z_n.SW_ABORT == z_mt_n.sw_err) Finish();
		    return;
		case Keys.F6:
			if(shift_bi) z_mt_n.program_n.scroll_y_line_down_v(2);
			else z_mt_n.program_n.scroll_y_page_down_v(2);
			if(z_n.SW_ABORT == z_mt_n.sw_err) Finish();
		    return;
		case Keys.F7:
			if(shift_bi) z_mt_n.program_n.scroll_x_line_up_v();
			else z_mt_n.program_n.scroll_x_page_up_v();
		    return;
		case Keys.F8:
			if(shift_bi) z_mt_n.program_n.scroll_x_line_down_v();
			else z_mt_n.program_n.scroll_x_page_down_v();
		    return;
		case Keys.IMEConvert:
		case Keys.IMENonconvert:
		case Keys.IMEAccept:
		case Keys.IMEModeChange:
		case Keys.Space:
		case Keys.Select:
		case Keys.Print:
		case Keys.Execute:
		case Keys.Snapshot:
		default:
		    return;
		}
		// When the completion list is shown and key_down_b returns false, the list has consumed
		// the key.
		if(wk_b) if(0!=z_mt_n.listbox_n.showState) if(!z_mt_n.listbox_n.key_down_b(Keys_ni)) return; 	// 候補から補完

		// A nonzero result means keyboard_n handled the key inside the field, so the program is
		// not run. Up is still passed on to main_v.
		if(0!=z_mt_n.program_n.keyboard_n.key_down_v(Keys_ni,shift_bi,control_bi)) {
			if(0!=z_mt_n.listbox_n.showState) z_mt_n.listbox_n.position_b();
			if(Keys_ni != Keys.Up) return;
		}
		main_v(Keys_ni,shift_bi,1);
		keyboard_scroll_v();
	}
	private void key_down_single_v(Keys Keys_ni,bool shift_bi,bool control_bi,bool alt_bi)
	{
		// Waits in one-second sleeps, up to 10 tries through the shared z_n.sleep_count, while
		// another simulated key is in progress or the keyboard is not idle (sw_keyboard 1). It
		// then proceeds either way.
		while((sw_key_down_single_b || 1 != z_mt_n.sw_keyboard) && z_n.sleep_count < 10) {
			z_n.sleep_count++;
			z_n.sleep_v(1000);
		}
		z_n.sleep_count=0;
		sw_key_down_single_b=true;
		key_down_v(Keys_ni,shift_bi,control_bi,alt_bi);
		sw_key_down_single_b=false;
	}
	private void key_press_v(object o_i,System.Windows.Forms.KeyPressEventArgs e_ni)
	{
		// Characters are ignored while input is disabled or Ctrl is down, so Ctrl shortcuts type
		// nothing.
		if(0 == z_mt_n.sw_keyboard || control_b) {
		    return;
		}
		key_press_v(e_ni.KeyChar);
		e_ni.Handled=true;
		try {
			// When keyboard_n reports sw_surrogate 1, scrolling and the caret update are skipped
			// for this character.
			if(1 == z_mt_n.program_n.keyboard_n.sw_surrogate) return;
		} catch (System.Exception) {
			
		}

		keyboard_scroll_v();caret_set_v();
	}
	private void key_press_v(char c_ci)
	{
		// Enter, Tab, Backspace, Escape, Delete and line feed are handled on the key-down path,
		// not here.
		if(z_n.equal_b((int)c_ci,13,9,8,27,127,10)) return;
		int sw_i=z_mt_n.program_n.keyboard_n.key_press_v(c_ci);
		if(1==z_mt_n.program_n.keyboard_n.sw_surrogate) return;
		// When the completion list cannot be placed and input has become disabled, sw_on_keyboard
		// is set and only the caret is redrawn.
		if(0!=z_mt_n.listbox_n.showState) {
			if(!z_mt_n.listbox_n.position_b()) {
				if(0 == z_mt_n.sw_keyboard) {
					z_mt_n.sw_on_keyboard=1;
					z_mt_n.program_n.keyboard_n.caret_v();
					return;
				}
			}
		}
		// keyboard_n returns 0 when the character ends the field, which runs the program.
		if(0 == sw_i) key_press_v();
	}
	public void keyboard_scroll_v()
	{
		if(z_mt_n.program_n == null || !z_n.equal_b(z_mt_n.program_n.now_kind_s,"DATA","START")) return;
		
		int caret_i=0,wk_i=0,wk2_i=0;
		if(1 == z_mt_n.program_n.sw_y_scroll) {
		    caret_i=z_mt_n.program_n.keyboard_n.caret_line()-z_mt_n.program_n.scroll_y_line_top;
		    if(0 > caret_i) caret_i=0;
		    if(z_mt_n.program_n.scroll_y_offset > caret_i) {
		       wk2_i=1;
		       z_mt_n.program_n.scroll_y_offset=z_mt_n.program_n.record_start_cnt=caret_i;
		       y_scroll_n.set_value_v(caret_i);
		    } else {
		      caret_i=z_mt_n.program_n.keyboard_n.caret_line()-z_mt_n.program_n.form_y_max;
		      if(z_mt_n.program_n.scroll_y_offset < caret_i) {
		       wk2_i=1;
		       z_mt_n.program_n.scroll_y_offset=z_mt_n.program_n.record_start_cnt=caret_i;
		       y_scroll_n.set_value_v(caret_i);
                      }
		    }
		}
		if(1 == z_mt_n.program_n.sw_x_scroll) {
		    caret_i=z_mt_n.program_n.keyboard_n.caret_column()-1;
		    if(z_mt_n.program_n.scroll_x_offset > caret_i) {
			if(z_n.equal_b(z_mt_n.program_n.now_kind_s,"START")) caret_i=0;
			wk2_i=1;
			x_scroll_n.set_value_v(z_mt_n.program_n.scroll_x_offset=caret_i);
		    } else {
		      caret_i=z_mt_n.program_n.keyboard_n.caret_column_end()-1-z_mt_n.program_n.form_x_max;
		      if(z_mt_n.program_n.scroll_x_offset < caret_i) {
			if(z_n.equal_b(z_mt_n.program_n.now_kind_s,"START")) caret_i=0;
			wk2_i=1;
			x_scroll_n.set_value_v(z_mt_n.program_n.scroll_x_offset=caret_i);
		      }
		    }
		}
		if(1==wk2_i) z_mt_n.program_n.paint_list_n.on_paint_v(z_n,z_mt_n);
	}
	public bool read_etc_b()
	{
		return z_mt_n.program_n.read_etc_b();
	}
	/// <summary>
	/// Moves the window one cell per step with Shift or ten without. With an 8 px cell, Ctrl+Right
	/// moves 80 px. The window may go off the left or top edge until two cells remain visible. Its
	/// left edge stays at least five columns inside the desktop's right side, and its top edge at
	/// least two rows above the bottom.
	/// </summary>
	public void form_move_v(int x_ii,int y_ii,bool shift_bi)
	{
		point=z_mt_n.window_point_n();
		if(0 != x_ii) {
		    point.X+=x_ii*z_n.X_WIDTH*(shift_bi ? 1 : 10);
		    int x=z_n.X_WIDTH+z_n.X_WIDTH - z_mt_n.x_window_size;
		    if(point.X < x) point.X=x;
		    else {
		    	x=z_mt_n.x_desktop_size() - z_n.X_WIDTH-z_n.X_WIDTH-z_n.X_WIDTH-z_n.X_WIDTH-z_n.X_WIDTH;
		    	if(point.X > x) point.X=x;
		    }
		}
		if(0 != y_ii) {
		    point.Y+=y_ii*z_n.Y_HIGH*(shift_bi ? 1 : 10);
		    int y=z_n.Y_HIGH+z_n.Y_HIGH - z_mt_n.y_window_size;
		    if(point.Y < y) point.Y=y;
		    else {
		    	y=z_mt_n.y_desktop_size() - z_n.Y_HIGH-z_n.Y_HIGH;
		    	if(point.Y > y) point.Y=y;
		    }
		}
		try {
			form_n.SetDesktopLocation(point.X,point.Y);
		} catch (System.Exception) {
		}
	}
	/// <summary>
	/// Runs the program after a field ends. START, or SET with now_cnt 0, passes no key; every
	/// other state passes Tab.
	/// </summary>
	public void key_press_v()
	{
		main_v(
			z_n.equal_b(z_mt_n.program_n.now_kind_s,"START") || z_n.equal_b(z_mt_n.program_n.now_kind_s,"SET") && 0==z_mt_n.program_n.now_cnt ? Keys.None : Keys.Tab
		,false,1);
		
	}
	/// <summary>
	/// Rolls back, traces any DB and SQL error and the message, then reports it once; sw_err_msg_b
	/// blocks re-entry. Messages are shortened to 512/128/128. The error log is written only for a
	/// REAL run whose job is not ZZZZ000000.
	/// </summary>
	private void err_v()
	{
		z_mt_n.sql_n.sql_close_v(z_n.ROLLBACK,1);
		if(!z_n.equal_b(z_n.db_error_s,"")) {
			z_mt_n.trace_v(1,"(DB_ERROR);"+z_n.db_error_s);
			z_mt_n.trace_v(1,"(SQL_ERROR);"+z_n.sql_s);
		}
		z_mt_n.trace_v(1,"(ERROR);"+z_n.err_s+" "+z_n.err2_s+" "+z_n.err3_s);
		if(sw_err_msg_b) return;
		sw_err_msg_b=true;
		if(z_n.length(z_n.err_s) > 512) z_n.err_s=z_n.set_form_length_s(z_n.err_s,512);
		if(z_n.length(z_n.err2_s) > 128) z_n.err2_s=z_n.set_form_length_s(z_n.err2_s,128);
		if(z_n.length(z_n.err3_s) > 128) z_n.err3_s=z_n.set_form_length_s(z_n.err3_s,128);
		timer_v(0);
		if(z_n.equal_b(z_n.test_s,"REAL") && !z_n.equal_b(z_n.job_s,"ZZZZ000000")) {
		  z_mt_n.error_log_v((z_n.equal_b(z_n.db_error_s,"") ? "" : "DB["+z_n.db_error_s+"]")+z_n.err_s+" "+z_n.err2_s+" "+z_n.err3_s);
		}
		if(sw_abort) {
			// Retry relaunches the same job after ZZZZZZ_ARG_SLEEP seconds with the count lowered
			// by one. "3" passes 2, and "1" passes 0, which the new run stores as empty, so it
			// stops retrying. This path returns early with sw_err_msg_b still set and the messages
			// kept.
			if(!z_n.equal_b(zzzz_arg_retry_s,"")) {
				int arg_sleep_i=0;
				int arg_retry_i=0;

				arg_retry_i=z_n.to_int(zzzz_arg_retry_s);

				--arg_retry_i;
				arg_sleep_i=z_n.to_int(zzzz_arg_sleep_s);
				try {
					z_n.sleep_v(arg_sleep_i*1000);
				} catch (System.Exception) {
				}
				z_mt_n.process_i(z_n.job_s,(z_n.equal_b(zzzz_arg_sleep_s,"") ? "" : "ZZZZZZ_ARG_SLEEP="+zzzz_arg_sleep_s)+" ZZZZZZ_ARG_RETRY="+arg_retry_i+" ","REAL");
				return;
			} else {
				// Without retry, the error is shown in a dialog and sw_err is cleared, so the
				// program can go on.
				z_mt_n.sql_n.sql_close_v(z_n.ROLLBACK,1);
				z_n.dialog_box_error_v((z_n.equal_b(z_n.db_error_s,"") ? "" : "DB["+z_n.db_error_s+"]")+z_n.err_s+z_n.new_line_s()+z_n.err2_s+z_n.new_line_s()+z_n.err3_s,this.Text);
				z_mt_n.sw_err=z_n.SW_OFF;
			}
		} else {
			// With ZZZZZZ_ABORT=NO, the message is appended to ZZZZZZ_ABORT.TXT as UTF-8 and
			// sw_err is left unchanged.
			ii_write_l wk_n=new ii_write_l(z_n);
			if(wk_n.open_b(z_mt_n.get_tmp_file_s("ZZZZZZ_ABORT.TXT"),"ADD","UTF-8,W")) {
				wk_n.write_b(z_n.err_s+" "+z_n.err2_s+" "+z_n.err3_s);
				wk_n.close_v();
			}
		}
		z_n.err3_s=z_n.err2_s=z_n.err_s="";
		sw_err_msg_b=false;
		// sw_mouse 2 makes the next mouse-up a no-op, so a click that was pending when the error
		// came is dropped.
		z_n.sw_mouse=2;
	}
	/// <summary>
	/// These four launch other jobs through process_i and do nothing in 'F' mode. menu_v passes the
	/// first eight characters of job_s.
	/// </summary>
	private void menu_v() {if('F' != z_mt_n.program_c) z_mt_n.process_i(z_n.substring_s(z_n.job_s,0,8),"","REAL");}
	private void prog_v() {if('F' != z_mt_n.program_c) z_mt_n.process_i("ZZZZ010201","ZZZZZZ_ARG_BEGIN_ENTER=BEGIN_ENTER ZZZZZZ_ARG_JOB="+z_n.job_s+" ","REAL");}
	private void job_v() {if('F' != z_mt_n.program_c) z_mt_n.process_i("ZZZZ010111","","REAL");}
	private void help_v() {if('F' != z_mt_n.program_c) z_mt_n.process_i("ZZZZ010101","ZZZZZZ_ARG_BEGIN_ENTER=BEGIN_ENTER ZZZZZZ_ARG_JOB="+z_n.job_s+" ","REAL");}

	/// <summary>
	/// Rebuilds the screen as plain text for the clipboard: the title, then each paint item in list
	/// order. Row gaps become line breaks and column gaps become spaces. An item "AB" at row 1,
	/// column 5 adds four spaces and "AB", and x moves to 7. The order only comes out right when
	/// paint_a is sorted by row then column.
	/// </summary>
	private void copy_v()
	{
		string wk_s=z_mt_n.text_s+z_n.new_line_s();
		int y=1,x=1;

		for(int a=0;a<z_n.count(z_mt_n.program_n.paint_list_n.paint_a);a++) {
			ii_paint_l paint_n=(ii_paint_l)z_n.get_n(z_mt_n.program_n.paint_list_n.paint_a,a);
			if(paint_n.row > y) {
				for(;paint_n.row > y;y++) wk_s+=z_n.new_line_s();
				x=1;
			}
			if(paint_n.column > x) wk_s+=z_n.pad_end_s("",paint_n.column - x);
			x=paint_n.column;
			wk_s+=paint_n.data_s;
			x+=z_n.form_length(paint_n.data_s);
		}
		z_n.set_clipboard_v(wk_s+z_n.new_line_s());
	}
	private void paste_v()
	{
		// sw_keyboard is checked again after auto_v, so a paste that ends the input also runs the
		// program.
		if(0 != z_mt_n.sw_keyboard)
		  if(!z_n.equal_b(z_n.get_clipboard_s(),"")) z_mt_n.program_n.keyboard_n.auto_v(0,z_n.get_clipboard_s());
		if(0 == z_mt_n.sw_keyboard) key_press_v();
	}
	/// <summary>
	/// Scales the screen to the printable margins. The cell width is margin width / form_x_max, the
	/// half-row height is margin height / (2 × rows), and the smaller of the two is used. For 650
	/// px across 80 columns (8.125) and 900 px over 25 rows (18), the cell is 8 and a row is 16.
	/// The title goes on the top row and the screen starts one row below; NOT programs print
	/// line_max rows.
	/// </summary>
	private void print_v(object o_ni,System.Drawing.Printing.PrintPageEventArgs e_ni)
	{
		System.Drawing.Graphics gra_n=e_ni.Graphics;

		float x_geta_f=(float)e_ni.MarginBounds.Width / (float)z_mt_n.program_n.form_x_max;
		int y_max_i=z_n.equal_b(z_mt_n.program_n.program_s,"NOT") ? z_mt_n.program_n.line_max : z_mt_n.program_n.form_y_max;
		float y_geta_f=e_ni.MarginBounds.Height/(2f*y_max_i);
		float y_pos_f=e_ni.MarginBounds.Top,x_pos_f=e_ni.MarginBounds.Left;

		float font_geta_f=x_geta_f<y_geta_f ? x_geta_f : y_geta_f;
		// y_geta_printer is set only while the font is created and cleared right after; sw_printer
		// is on only while painting to the printer.
		z_mt_n.y_geta_printer=(int)font_geta_f;
		System.Drawing.Font Font_n=z_n.font_n(z_n.font_org_s,z_mt_n.y_geta_printer);
		z_mt_n.y_geta_printer=0;
		z_mt_n.sw_printer=1;
		z_mt_n.fill_rect_geta_v(gra_n,z_n.Brush_nx[z_n.BACKCOLOR],x_pos_f,y_pos_f,font_geta_f*z_mt_n.program_n.form_x_max,font_geta_f*2f*y_max_i);
		z_mt_n.program_n.paint_list_n.on_paint_v(z_n,z_mt_n,gra_n,1,(int)font_geta_f,(int)font_geta_f*2,Font_n,x_pos_f,y_pos_f+(int)font_geta_f*2,x_pos_f+font_geta_f*z_mt_n.program_n.form_x_max);
		z_mt_n.draw_string_geta_v(gra_n,z_mt_n.text_s,Font_n,System.Drawing.Brushes.Black,x_pos_f,y_pos_f);
		z_mt_n.sw_printer=0;
	}
	private void mouse_wheel_v(object o_ni,System.Windows.Forms.MouseEventArgs e_ni)
	{
		// A positive Delta (wheel away from the user) scrolls up two lines; any other scrolls
		// down.
		if(0 < e_ni.Delta) z_mt_n.program_n.scroll_y_line_up_v(2);
		else z_mt_n.program_n.scroll_y_line_down_v(2);
		caret_set_v();
	}
	private int x_mouse_i=0,y_mouse_i=0,mouse_button=0;
	/// <summary>
	/// Converts a pixel y to a 1-based row; pixels 0 to Y_HIGH-1 give row 1.
	/// </summary>
	private int y_mouse(int y_ii)
	{
		int a=y_ii/z_n.Y_HIGH+1;
		if(1 > a) a=1;
		return a;
	}
	/// <summary>
	/// Rounds a pixel x to the nearest cell boundary, at least 1. With an 8 px cell, x=13 gives
	/// (13+4)/8=2.
	/// </summary>
	private int x_mouse(int x_ii)
	{
		int a=(x_ii+z_n.X_WIDTH/2)/z_n.X_WIDTH;
		if(1 > a) a=1;
		return a;
	}
	private void mouse_point_v(System.Windows.Forms.MouseEventArgs e_ni)
	{
		x_mouse_i=e_ni.X;
		y_mouse_i=e_ni.Y;
		// Maps buttons to 1 (left), 2 (middle), 3 (right) and 0 (other).
		if(System.Windows.Forms.MouseButtons.Left == e_ni.Button) mouse_button=1;
		else if(System.Windows.Forms.MouseButtons.Middle == e_ni.Button) mouse_button=2;
		else if(System.Windows.Forms.MouseButtons.Right == e_ni.Button) mouse_button=3;
		else mouse_button=0;
	}
	private void mouse_down_v(object o_ni,System.Windows.Forms.MouseEventArgs e_ni)
	{
		mouse_point_v(e_ni);
		x_mouse_down=x_mouse(x_mouse_i);
		y_mouse_down=y_mouse(y_mouse_i);
		
		// The first click after focus returns only completes the focus change and redraws the
		// caret. sw_mouse becomes 1, a pending click, only once focus is fully on.
		if(z_n.FOCUS_ON_TO_ON > z_mt_n.sw_focus) {
			z_mt_n.sw_focus = z_n.FOCUS_ON_TO_ON;
			if(0 != z_mt_n.sw_keyboard) {
				z_mt_n.program_n.keyboard_n.caret_v();
			}
		} else z_n.sw_mouse=1;
	}
	private void mouse_move_v(object o_ni,System.Windows.Forms.MouseEventArgs e_ni)
	{
		int wk_i;
		mouse_point_v(e_ni);
		if(1 != mouse_button) return;	// マウスがクリックされてドラッグされている

		// Moving to another column turns a pending click into a drag (2). Dragging right of the
		// start then looks for the paint item under the start cell and, when found, begins
		// selection (3).
		if(z_n.equal_b(z_n.sw_mouse,0,1))
		  if(x_mouse_down != x_mouse(x_mouse_i)) {
			z_n.sw_mouse=2;
		  }
		if(2 == z_n.sw_mouse && x_mouse_down < x_mouse(x_mouse_i))
		{
			// Clears the highlight left by the previous selection before a new item is picked.
			if(null != z_mt_n.mouse_paint_n) {
				z_mt_n.mouse_paint_n.on_paint_v(z_n,z_mt_n);
				z_mt_n.mouse_paint_n=null;
			}
			y_offset=z_mt_n.program_n.offset_y_i(y_mouse_down,x_mouse_down);
			x_offset=z_mt_n.program_n.offset_x_i(y_mouse_down);
			//
			for(int a=0;a<z_n.count(z_mt_n.program_n.paint_list_n.paint_a);a++) {
				z_mt_n.mouse_paint_n=(ii_paint_l)z_n.get_n(z_mt_n.program_n.paint_list_n.paint_a,a);
				if(z_mt_n.mouse_paint_n.row-y_offset > y_mouse_down) {
					break;
				}
				if(z_mt_n.mouse_paint_n.row-y_offset == y_mouse_down
				 && z_mt_n.mouse_paint_n.column-x_offset <= x_mouse_down && z_mt_n.mouse_paint_n.column+z_mt_n.mouse_paint_n.length-x_offset > x_mouse_down) {
					z_n.sw_mouse=3;
					wk_i=x_mouse_down-z_mt_n.mouse_paint_n.column+x_offset;
					// Moves the start back to a character boundary with form_position_code, then
					// stores the position inside the item's text that the start and stop begin
					// from.
					x_mouse_down-=z_n.form_position_code(z_mt_n.mouse_paint_n.data_s,wk_i);
					wk_i=x_mouse_down-z_mt_n.mouse_paint_n.column+x_offset;
					x_mouse_stop=x_mouse_start=z_n.form_position(z_mt_n.mouse_paint_n.data_s,wk_i);
					break;
				}
			}
		}
		if(3 == z_n.sw_mouse) mouse_copy_v(x_mouse(x_mouse_i));
	}
	/// <summary>
	/// Grows the selection to column x_ii, clipped to the item's end. The stop only moves right, so
	/// dragging back never shrinks it. The chosen text is highlighted and copied to the clipboard
	/// on every move.
	/// </summary>
	private void mouse_copy_v(int x_ii)
	{
		int position_i=0;
		if(null == z_mt_n.mouse_paint_n) return;

		y_offset=z_mt_n.program_n.offset_y_i(y_mouse_down,x_mouse_down);
		x_offset=z_mt_n.program_n.offset_x_i(y_mouse_down);
		int wk_i=z_mt_n.mouse_paint_n.column+z_mt_n.mouse_paint_n.length-x_offset;	// 入力末尾
		if(wk_i < x_ii) x_ii=wk_i;
		wk_i=x_ii-z_mt_n.mouse_paint_n.column+x_offset;
		x_ii+=z_n.form_position_code(z_mt_n.mouse_paint_n.data_s,wk_i);
		if(x_mouse_stop < x_ii) x_mouse_stop=x_ii;
		position_i=z_n.form_position(z_mt_n.mouse_paint_n.data_s,x_mouse_stop-z_mt_n.mouse_paint_n.column+x_offset);
		if(position_i <= x_mouse_start) return;
		string data_s=z_n.substring_s(z_mt_n.mouse_paint_n.data_s,x_mouse_start,position_i-x_mouse_start);
		if(!z_mt_n.text_renderer_b(z_n.Graphics_n,data_s,x_mouse_down,y_mouse_down,z_mt_n.mouse_paint_n.Font_n,System.Drawing.Color.Black,z_n.Brush_n('D'),0f,0f,0)) return;
		z_n.set_clipboard_v(data_s);
	}
	/// <summary>
	/// Only the left button makes a click. A release during selection does a final copy. A drag
	/// without selection, or a release while input is disabled, is dropped.
	/// </summary>
	private void mouse_up_v(object o_ni,System.Windows.Forms.MouseEventArgs e_ni)
	{
		mouse_point_v(e_ni);
		if(1 != mouse_button) {
			mouse_fin_v();
			return;
		}
		if(3 == z_n.sw_mouse) {
			z_n.sw_mouse = 0;
			mouse_copy_v(x_mouse(x_mouse_i));
			return;
		}

		if(2 == z_n.sw_mouse || 0 == z_mt_n.sw_keyboard)
		{
			z_n.sw_mouse=0;
			return;
		}
		y_offset=z_mt_n.program_n.offset_y_i(y_mouse_down,x_mouse_down);
		x_offset=z_mt_n.program_n.offset_x_i(y_mouse_down);
		if(1!=z_n.sw_mouse) return;
		z_n.sw_mouse=0;
		// Clicking row 1 acts as Escape. Clicking the caret cell, or the second cell of a two-cell
		// caret, pastes.
		if(1 == y_mouse_down) {
			key_down_single_v(Keys.Escape,false,false,false);
			mouse_fin_v();
		} else if(y_mouse_down == z_mt_n.program_n.keyboard_n.caret_line()-y_offset && (x_mouse_down == z_mt_n.program_n.keyboard_n.caret_column_form()-x_offset ||
		   x_mouse_down == z_mt_n.program_n.keyboard_n.caret_column_form()-x_offset+1 && 2 == z_mt_n.program_n.keyboard_n.caret_length())) {
			paste_v();mouse_fin_v();
		} else if(z_n.equal_b(z_mt_n.program_n.now_kind_s,"START","SET")) {
			// In list states, the top and bottom data rows page up and down. Paging down stops at
			// the last record when the OUTPUT (C_0) or INPUT (C_2) control is set.
			if(z_mt_n.program_n.click_data_top == y_mouse_down) {
				z_mt_n.program_n.scroll_y_page_up_v(1);mouse_fin_v();
			} else if(z_mt_n.program_n.click_data_bottom == y_mouse_down) {
				if(z_n.equal_b(z_mt_n.program_n.program_s,"OUTPUT") && z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_0] != 0
				|| z_n.equal_b(z_mt_n.program_n.program_s,"INPUT") && 0 != z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_2])
				if(z_mt_n.program_n.line_now+z_mt_n.program_n.page_now*z_mt_n.program_n.form_max+1 > z_mt_n.program_n.record_max) {
					mouse_fin_v();return;
				}
				z_mt_n.program_n.scroll_y_page_down_v(1);mouse_fin_v();
			} else {
				line_cnt=y_mouse_down - z_mt_n.program_n.line_start+1;
				if(1 < z_mt_n.program_n.line_offset) line_cnt=(line_cnt + z_mt_n.program_n.line_offset)/(1>z_mt_n.program_n.line_offset?1:z_mt_n.program_n.line_offset);
				column_cnt=x_mouse_down/(1>z_mt_n.program_n.column_offset?1:z_mt_n.program_n.column_offset) + 1;
				if(column_cnt > z_mt_n.program_n.column_occurs) column_cnt=z_mt_n.program_n.column_occurs;
				cnt=line_cnt + (column_cnt - 1)*z_mt_n.program_n.line_occurs;
				if(z_n.equal_b(z_mt_n.program_n.program_s,"OUTPUT") && z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_0] != 0
				|| z_n.equal_b(z_mt_n.program_n.program_s,"INPUT") && 0 != z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_2])
				  if(cnt+(z_mt_n.program_n.page_now-1)*z_mt_n.program_n.form_max > z_mt_n.program_n.record_max) {
					mouse_ng_v(e_ni);
					return;
				}
				// Rows outside 1 to line_occurs are handed to mouse_ng_v as field clicks.
				if(1 > line_cnt || z_mt_n.program_n.line_occurs < line_cnt) {
					mouse_ng_v(e_ni);
				} else {
					z_mt_n.program_n.click_line_cnt=line_cnt;
					z_mt_n.program_n.click_column_cnt=column_cnt;
					if(z_n.equal_b(z_mt_n.program_n.now_kind_s,"SET")) {
                                        // In SET, a record click counts only when input sits at
                                        // set_input_start, for non-OUTPUT programs or OUTPUT with
                                        // C_0 set; it then sends Left.
                                        if(z_mt_n.program_n.set_input_start == z_mt_n.program_n.now_cnt && (!z_n.equal_b(z_mt_n.program_n.program_s,"OUTPUT") || 0!=z_mt_n. program_n.CONTROL_IX[z_mt_n.program_n.C_0])) {
                                              key_down_single_v(Keys.Left,false,false,false);
					} else { mouse_fin_v();return; }
					} else if(z_mt_n.program_n.line_cnt == z_mt_n.program_n.click_line_cnt && z_mt_n.program_n.column_cnt == z_mt_n.program_n.click_column_cnt) {
						// A second click on the selected record types '0' for OUTPUT lists or
						// INPUT lists with C_0 set; other programs go to mouse_ng_v.
						if(!z_n.equal_b(z_mt_n.program_n.program_s,"INPUT") || 0 == z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_0])
						if(!z_n.equal_b(z_mt_n.program_n.program_s,"OUTPUT")) { mouse_ng_v(e_ni);return; }
						key_press_v('0');mouse_fin_v();
						return;
                                   }
                                   // Another record is chosen through sw_click_program_b and a
                                   // keyless run; only OUTPUT programs then also get '0'.
                                   z_mt_n.program_n.sw_click_program_b=true;
                                   key_down_single_v(Keys.None,false,false,false);
				   if(!z_n.equal_b(z_mt_n.program_n.program_s,"OUTPUT")) { mouse_ng_v(e_ni);return; }
				   key_press_v('0');mouse_fin_v();
				}
			}
		}
		else mouse_ng_v(e_ni);
	}
	/// <summary>
	/// Handles clicks that are not list records. In START, a click below row 1 and above the data
	/// area sends Left. In SET, clicks inside the set rows are matched against set_a; in DATA,
	/// against data_a, with the y offset shifted by the current line block and the scroll top.
	/// </summary>
	private void mouse_ng_v(System.Windows.Forms.MouseEventArgs e_ni)
	{
		if(z_n.equal_b(z_mt_n.program_n.now_kind_s,"START") && 1 < y_mouse_down && z_mt_n.program_n.click_data_top > y_mouse_down) {
			key_down_single_v(Keys.Left,false,false,false);
			mouse_fin_v();
		} else {
		    if(z_n.equal_b(z_mt_n.program_n.now_kind_s,"SET")) {
			if(z_mt_n.program_n.click_set_top <= y_mouse_down && z_mt_n.program_n.click_set_bottom >= y_mouse_down) {
				mouse_move_v(z_mt_n.program_n.set_a,x_mouse_i,0,0);
				mouse_fin_v();return;
			}
		    }
		    if(z_n.equal_b(z_mt_n.program_n.now_kind_s,"DATA")) {
			mouse_move_v(z_mt_n.program_n.data_a,x_mouse_i,x_offset,y_offset+(z_n.equal_b(z_mt_n.program_n.program_s,"NOT") ? 0 : 1)-(z_mt_n.program_n.line_cnt-1)*z_mt_n.program_n.line_offset-1 - z_mt_n.program_n.scroll_y_line_top);
		    }
		    mouse_fin_v();
		}
	}
	/// <summary>
	/// Ends each click path with a caret update and reports any abort the click caused.
	/// </summary>
	private void mouse_fin_v()
	{
                caret_set_v();
		if(z_n.SW_ABORT == z_mt_n.sw_err) Finish();
	}
	/// <summary>
	/// Finds the clicked field in three passes. First it walks back from now_cnt along left_cnt
	/// links, skipping index 0. Then it scans forward from now_cnt to the end, then from 1 up to
	/// now_cnt with sw 0. The first match ends the search.
	/// </summary>
	private void mouse_move_v(System.Collections.ArrayList a_ai,int x_ii,int x_offset_ii,int y_offset_ii)
	{
		int a;
		for(a=z_mt_n.program_n.now_cnt;-1!=a;a=((ii_data_l)z_n.get_n(a_ai,a)).left_cnt) {
			if(0 < a && z_n.count(a_ai) > a) {
				if(mouse_move2_b(a,1,(ii_data_l)z_n.get_n(a_ai,a),x_ii,x_offset_ii,y_offset_ii)) return;
			}
		}
		for(a=z_mt_n.program_n.now_cnt;a<z_n.count(a_ai);a++) if(mouse_move2_b(a,1,(ii_data_l)z_n.get_n(a_ai,a),x_ii,x_offset_ii,y_offset_ii)) return;
		for(a=1;a<z_mt_n.program_n.now_cnt;a++) if(mouse_move2_b(a,0,(ii_data_l)z_n.get_n(a_ai,a),x_ii,x_offset_ii,y_offset_ii)) return;
	}
	private bool mouse_move2_b(int i_ii,int sw_ii,ii_data_l data_ni,int x_ii,int x_offset_ii,int y_offset_ii)
	{
		// Fields marked 'N' are never clickable. 'O' fields run their CLICK section in NOT
		// programs or the SET state, then run the program if the section asked or raised an error.
		if('N'==data_ni.mark2_c) return false;
		if(mouse_point_b(x_ii,data_ni,x_offset_ii,y_offset_ii)) {
			if('O'==data_ni.mark2_c) {
	    		      if(z_n.equal_b(z_mt_n.program_n.program_s,"NOT") || z_n.equal_b(z_mt_n.program_n.now_kind_s,"SET")) {
				z_mt_n.program_n.section_n.section("CLICK",data_ni,0);
				if(z_n.sw_click_b || z_n.SW_OFF != z_mt_n.sw_err) {z_n.sw_click_b=false;key_press_v();}
	    		      }
				return true;
			} else if(i_ii==z_mt_n.program_n.now_cnt && z_n.equal_b(z_mt_n.program_n.now_kind_s,"SET")) {
				key_down_single_v(Keys.Return,false,false,false);
				return true;
			} else if(x_ii==z_mt_n.program_n.now_cnt || 0==sw_ii) return true;
			else {
				// A field before the current one becomes now_cnt; a later one is set as skip_cnt,
				// the target of the keyless run that follows.
				if(i_ii<z_mt_n.program_n.now_cnt) z_mt_n.program_n.now_cnt=i_ii;
				else z_mt_n.program_n.skip_cnt=i_ii;
				key_down_single_v(Keys.None,false,false,false);

				return true;
			}
		} else return false;
	}
	/// <summary>
	/// A hit needs the mouse-down row and a pixel x inside the field. For column 5, offset 0,
	/// length0 3 and 8 px cells, that is 31 up to but not including 63.
	/// </summary>
	private bool mouse_point_b(int x_ii,ii_data_l data_ni,int x_offset_ii,int y_offset_ii)
	{
		if(y_mouse_down==data_ni.line-y_offset_ii && x_ii>=(data_ni.column-x_offset_ii-1)*z_n.X_WIDTH-1 && x_ii<(data_ni.column-x_offset_ii+data_ni.length0)*z_n.X_WIDTH-1) return true;
		else return false;
	}
	/// <summary>
	/// Sizes the window to the program: columns+1 cells wide, plus Y_HIGH for a vertical bar, and
	/// rows high plus one row for a horizontal bar. It acts only when sw_ii is 1 or the size or bar
	/// switches differ from the values cached in z_n.
	/// </summary>
	public void resize_v(int sw_ii)
	{
		if(null == z_mt_n.program_n) return;
		int x_i=z_n.X_WIDTH*(z_mt_n.program_n.form_x_max+1) + (0==z_mt_n.program_n.sw_y_scroll ? 0 : 1)*z_n.Y_HIGH;
		int y_i=z_n.Y_HIGH*z_mt_n.program_n.form_y_max+z_mt_n.program_n.sw_x_scroll*z_n.Y_HIGH;
		point=z_mt_n.window_point_n();
		if(1==sw_ii || z_mt_n.program_n.sw_x_scroll!=z_n.scroll_x_now || z_mt_n.program_n.sw_y_scroll!=z_n.scroll_y_now || x_i!=z_n.x_now || y_i!=z_n.y_now) {
			if(y_i != z_n.y_now || x_i != z_n.x_now) z_mt_n.window_size_v(x_i,y_i);
			if(1==sw_ii || z_mt_n.program_n.sw_x_scroll!=z_n.scroll_x_now || x_i!=z_n.x_now) {
				// Moves the window back to one cell from the edge when the new width does not fit
				// in x_window_size minus the current X and a five-row margin; the same is done for
				// height below.
				if(z_mt_n.x_window_size-point.X-z_n.Y_HIGH*5 < x_i) point.X=z_n.X_WIDTH;
				if(0==z_mt_n.program_n.sw_x_scroll) x_scroll_n.hide_v();
				else {
					z_mt_n.program_n.scroll_cnt=0;
					x_scroll_n.set_value_v(0);
					// Rounds the horizontal range up to whole pages of form_x_max+1 columns. With
					// form_right_max 200 and 80-column pages, 200/80 is 2 plus 1 for the
					// remainder, so the maximum is 3×80-1=239 and the large change is 80.
					x_scroll_n.set_max_large_v((z_mt_n.program_n.form_right_max/(z_mt_n.program_n.form_x_max+1) + (0==z_mt_n.program_n.form_right_max%(z_mt_n.program_n.form_x_max+1) ? 0 : 1))*(z_mt_n.program_n.form_x_max+1)-1,z_mt_n.program_n.form_x_max+1);
					x_scroll_n.scroll_n.Size=new System.Drawing.Size(z_n.X_WIDTH*z_mt_n.program_n.form_x_max,z_n.Y_HIGH);
					x_scroll_n.scroll_n.Dock=DockStyle.Bottom;
					x_scroll_n.show_v();
				}
				z_n.scroll_x_now=z_mt_n.program_n.sw_x_scroll;
			}
			if(1==sw_ii || z_mt_n.program_n.sw_y_scroll!=z_n.scroll_y_now || y_i!=z_n.y_now) {
				if(z_mt_n.y_window_size-point.Y-z_n.Y_HIGH*5 < y_i) point.Y=z_n.Y_HIGH;
				if(0==z_mt_n.program_n.sw_y_scroll) y_scroll_n.hide_v();
				else {
					z_mt_n.program_n.scroll_cnt=0;
					y_scroll_n.set_value_v(0);
					y_scroll_n.set_max_large_v(z_mt_n.program_n.y_maximum,z_mt_n.program_n.y_largechange);
					y_scroll_n.scroll_n.Size=new System.Drawing.Size(z_n.Y_HIGH,z_n.Y_HIGH*z_mt_n.program_n.form_y_max);
					y_scroll_n.scroll_n.Dock=DockStyle.Right;
					y_scroll_n.show_v();
				}
				z_n.scroll_y_now=z_mt_n.program_n.sw_y_scroll;
			}
			z_n.y_now=y_i;
			z_n.x_now=x_i;
			try {
				form_n.SetDesktopLocation(point.X,point.Y);
			} catch (System.Exception) {
			}
		}
	}
	protected override void OnResize(EventArgs e_i)
	{
		// sw_load_b blocks resizes before the constructor has built the objects resize_v reads.
		if(sw_load_b) resize_v(1);
	}
	protected override void OnPaint(PaintEventArgs e_i)
	{
		// The first paint after focus returns completes the focus change, so the next mouse-down
		// counts as a click. Paint errors are ignored, and each paint also runs Finish so pending
		// errors are reported.
		if(z_n.FOCUS_OFF_TO_ON == z_mt_n.sw_focus) z_mt_n.sw_focus=z_n.FOCUS_ON_TO_ON;
		try {
			z_mt_n.program_n.paint_list_n.on_paint_v(z_n,z_mt_n);
		} catch (System.Exception) {
		}
		Finish();
		caret_set_v();
	}
	/// <summary>
	/// Does nothing while an error message is being handled. An abort closes the form except in job
	/// mode 'J'; sw_program -9 closes it in every mode.
	/// </summary>
	public void Finish()
	{
		if(sw_err_msg_b) return;
		if(z_n.SW_OFF != z_mt_n.sw_err) err_v();
		if(z_n.SW_ABORT == z_mt_n.sw_err && 'J'!=z_mt_n.program_c || -9==z_n.sw_program) {
			form_n.close_v();
		}
	}
	protected override void OnLostFocus(System.EventArgs e_ni)
	{
		try {
			z_mt_n.sw_focus=z_n.FOCUS_OFF;
			if(0 != z_mt_n.sw_keyboard) {
				z_mt_n.program_n.keyboard_n.caret_v();
			}
		} catch (System.Exception) {
		}
	}
	protected override void OnGotFocus(System.EventArgs e_i)
	{
		// Only FOCUS_START and FOCUS_OFF move to the half-on state; OnPaint and mouse_down_v
		// complete it.
		if(z_n.equal_b(z_mt_n.sw_focus,z_n.FOCUS_START,z_n.FOCUS_OFF)) z_mt_n.sw_focus=z_n.FOCUS_OFF_TO_ON;
		caret_set_v();
	}
	private void print_v()
	{
		try {
			System.Drawing.Printing.PrintDocument PrintDocument_n=new System.Drawing.Printing.PrintDocument();
			System.Windows.Forms.PrintDialog PrintDialog_n=new System.Windows.Forms.PrintDialog();
			PrintDialog_n.Document=PrintDocument_n;
			// The page handler is attached only after the dialog returns OK; any printing failure
			// is shown in a dialog titled Print.
			System.Windows.Forms.DialogResult DialogResult_n=PrintDialog_n.ShowDialog();
			if(DialogResult_n == System.Windows.Forms.DialogResult.OK) {
				PrintDocument_n.PrintPage+=new System.Drawing.Printing.PrintPageEventHandler(print_v);
				PrintDocument_n.Print();
			}
		} catch (System.Exception e_n) {
			z_n.dialog_box_error_v(z_n.message_s(e_n),"Print");
		}
	}
	/// <summary>
	/// 0 stops the auto-Return timer and clears a pending beep (sw_beep 1). Any other value is the
	/// interval in milliseconds with AutoReset on, so timer_v(5000) sends Return five seconds
	/// later.
	/// </summary>
	public void timer_v(int i_ii)
	{
		z_n.timer=i_ii;
		if(0 == z_n.timer) {
			if(1 == z_n.sw_beep) z_n.sw_beep=0;
			Timer_n.Stop();Timer_n.Close();
		} else {
			Timer_n.Interval=z_n.timer;
			Timer_n.AutoReset=true;
			Timer_n.Start();
		}
	}
	public void timer_udp_v()
	{
		Timer_udp_n.Interval=1;
		Timer_udp_n.AutoReset=true;
		Timer_udp_n.Start();
	}
	private void context_menu_v()
	{
	    // The first four items launch other jobs and are left out in 'F' mode.
	    if('F' != z_mt_n.program_c) {
		menu_item_v("Help (F1)"                   ,new System.EventHandler(help_vn));
		menu_item_v("Menu (F2)"                   ,new System.EventHandler(menu_vn));
		menu_item_v("Program Source (F3)"         ,new System.EventHandler(prog_vn));
		menu_item_v("Menu List (F4)"              ,new System.EventHandler(job_vn));
	    }
		menu_item_v("Scroll Up Page (F5)"        ,new System.EventHandler(scroll_y_page_up_vn));
		menu_item_v("Scroll Up Line (Shift+F5)"   ,new System.EventHandler(scroll_y_line_up_vn));
		menu_item_v("Scroll Down Page (F6)"       ,new System.EventHandler(scroll_y_page_down_vn));
		menu_item_v("Scroll Down Line (Shift+F6)" ,new System.EventHandler(scroll_y_line_down_vn));
		menu_item_v("Scroll Rigth Page (F7)"     ,new System.EventHandler(scroll_x_page_up_vn));
		menu_item_v("Scroll Rigth Line (Shift+F7)",new System.EventHandler(scroll_x_line_up_vn));
		menu_item_v("Scroll Left Page (F8)"     ,new System.EventHandler(scroll_x_page_down_vn));
		menu_item_v("Scroll Left Line (Shift+F8)",new System.EventHandler(scroll_x_line_down_vn));
		menu_item_v("Print (Ctrl+P)"              ,new System.EventHandler(print_vn));
		menu_item_v("Copy Page (Ctrl+A)"         ,new System.EventHandler(copy_vn));
		menu_item_v("Paste (Ctrl+V)"              ,new System.EventHandler(paste_vn));
		menu_item_v("On  IME"                     ,new System.EventHandler(ime_on_vn));
		menu_item_v("Off IME"                     ,new System.EventHandler(ime_off_vn));
		this.ContextMenu=popup_menu_n;
	}
	private void menu_item_v(string si,System.EventHandler e_ni)
	{
		popup_menu_n.MenuItems.Add(new System.Windows.Forms.MenuItem(si,e_ni));
	}
	private void help_vn(object o_ni,System.EventArgs e_ni) {help_v();}
	private void menu_vn(object o_ni,System.EventArgs e_ni) {menu_v();}
	private void prog_vn(object o_ni,System.EventArgs e_ni) {prog_v();}
	private void job_vn(object o_ni,System.EventArgs e_ni) {job_v();}
	private void scroll_y_page_up_vn(object o_ni,System.EventArgs e_ni) {scroll_y_page_up_v();}
	private void scroll_y_page_up_v()
	{
		z_mt_n.program_n.scroll_y_page_up_v(2);
		if(z_n.SW_ABORT == z_mt_n.sw_err) Finish();
		caret_set_v();
	}
	private void scroll_y_page_down_vn(object o_ni,System.EventArgs e_ni) {scroll_y_page_down_v();}
	private void scroll_y_page_down_v()
	{
		z_mt_n.program_n.scroll_y_page_down_v(2);
		if(z_n.SW_ABORT == z_mt_n.sw_err) Finish();
		caret_set_v();
	}
	private void scroll_y_line_up_vn(object o_ni,System.EventArgs e_ni) {scroll_y_line_up_v();}
	private void scroll_y_line_up_v()
	{
		z_mt_n.program_n.scroll_y_line_up_v(2);
		if(z_n.SW_ABORT == z_mt_n.sw_err) Finish();
		caret_set_v();
	}
	private void scroll_y_line_down_vn(object o_ni,System.EventArgs e_ni) {scroll_y_line_down_v();}
	private void scroll_y_line_down_v()
	{
		z_mt_n.program_n.scroll_y_line_down_v(2);
		if(z_n.SW_ABORT == z_mt_n.sw_err) Finish();
		caret_set_v();
	}
	private void scroll_x_page_up_vn(object o_ni,System.EventArgs e_ni) {scroll_x_page_up_v();}
	private void scroll_x_page_up_v() {z_mt_n.program_n.scroll_x_page_up_v();}
	private void scroll_x_page_down_vn(object o_ni,System.EventArgs e_ni) {scroll_x_page_down_v();}
	private void scroll_x_page_down_v() {z_mt_n.program_n.scroll_x_page_down_v();}
	private void scroll_x_line_up_vn(object o_ni,System.EventArgs e_ni) {scroll_x_line_up_v();}
	private void scroll_x_line_up_v() {z_mt_n.program_n.scroll_x_line_up_v();}
	private void scroll_x_line_down_vn(object o_ni,System.EventArgs e_ni) {scroll_x_line_down_v();}
	private void scroll_x_line_down_v() {z_mt_n.program_n.scroll_x_line_down_v();}
	private void copy_vn(object o_ni,System.EventArgs e_ni) {copy_v();}
	private void paste_vn(object o_ni,System.EventArgs e_ni) {paste_v();caret_set_v();}
	private void print_vn(object o_ni,System.EventArgs e_ni) {print_v();}
	private void ime_on_vn(object o_ni,System.EventArgs e_ni) {ime_on_v();}
	private void ime_on_v() {z_mt_n.on_ime_v();}
	private void ime_off_vn(object o_ni,System.EventArgs e_ni) {ime_off_v();}
	private void ime_off_v() {z_mt_n.off_ime_v();}
	protected override void Dispose(bool disposing)
	{
		// Ends and pops every running program and stops its timer before the job and window are
		// released.
		while(0<z_n.count(z_mt_n.program_list_n.a)) {
			z_mt_n.program_n.end_b();
			z_mt_n.program_list_n.del_last_v();
			timer_v(0);
		}
		z_mt_n.use_job(0);
		z_mt_n.window_end_v();
		if (disposing)
		if(Container_n!=null) {
			Container_n.Dispose();
			Container_n=null;
		}
		base.Dispose(disposing);
	}
	private void on_timer_v(object o_ni,System.Timers.ElapsedEventArgs e_i)
	{
		// Fires again on each interval until the keyboard is idle (sw_keyboard 1). It then stops
		// itself, so one timer_v call yields one automatic Return.
		if(1 != z_mt_n.sw_keyboard) return;
		Timer_n.Stop();Timer_n.Close();
		if(0 != z_mt_n.Screen.z_n.sw_beep) z_mt_n.Screen.z_n.beep_v();
		key_down_single_v(Keys.Return,false,false,false);
		z_mt_n.form_n.repaint_v();
	}
	private void on_timer_udp_v(object o_ni,System.Timers.ElapsedEventArgs e_i)
	{
		// Same waiting rule as on_timer_v; the pending socket receive is cancelled before Return
		// is sent.
		if(1 != z_mt_n.sw_keyboard) return;
		Timer_udp_n.Stop();Timer_udp_n.Close();
		z_mt_n.socket_n.receive_cancel();
		if(0 != z_mt_n.Screen.z_n.sw_beep_udp) z_mt_n.Screen.z_n.beep_v();
		key_down_single_v(Keys.Return,false,false,false);
		z_mt_n.form_n.repaint_v();
	}
}
