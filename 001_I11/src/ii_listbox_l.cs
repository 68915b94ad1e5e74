/*
 * Shows a borderless owned window holding a ListBox of allowed values for the field being typed,
 * and writes the chosen value back into the keyboard buffer. listbox() builds data_a from the
 * field's check2_s or check1_s: a comma list, a SELECT result or a parenthesised range. It sizes
 * and places the window and sets offset to the number of data_a entries per row: 1 for value only,
 * 2 for value and comment, 0 for a range check with no window. key_down_b, position_b and the
 * mouse and key handlers then move the selection and call set_b, which checks the length and
 * writes the value. clear_v runs before each new list so a shown window is hidden and focus
 * counting restarts.
 */
using System;
using System.Collections; // ArrayList
using System.Drawing; // Size
using System.Windows.Forms;

/// <summary>
/// ListBox that, for its first focus_count focus events after each reset of sw_listbox_focus, sets
/// focus back on the main form and sets sw_focus and sw_mouse.
/// </summary>
internal class ii_listbox2_l : ListBox
{
	private ii_z_l z_n;
	private ii_z_mt_l z_mt_n;
	private int focus_count = 1;
	public int sw_listbox_focus = 0; //0:first,1:ok
	//========================================
	public ii_listbox2_l(ii_z_l z_ni,ii_z_mt_l z_mt_ni)
	{
		z_n = z_ni;
		z_mt_n = z_mt_ni;
		// One redirected focus event when os_c is 'W', three otherwise.
		focus_count = 'W' == z_n.os_c ? 1 : 3;
	}
	protected override void OnGotFocus(EventArgs e_ni)
	{//ListBoxがfocusを得たときに
		// Once sw_listbox_focus reaches focus_count, later focus events are left alone until the
		// owner sets the counter back to 0.
		if(focus_count > sw_listbox_focus){
			sw_listbox_focus++;
			z_mt_n.form_n.set_focus_v();
			z_mt_n.sw_focus = z_n.FOCUS_ON_TO_ON;
			z_n.sw_mouse = 2;
		}
	}
}

//================================================================
public class ii_listbox_l : Form
{
	private ii_z_l z_n;
	private ii_z_mt_l z_mt_n;
	private int x;
	private int xl;
	private int y;
	private int yl;
	private int length_max;
	private int check_cnt;
	private char check_c;
	private Point point;
	private ii_listbox2_l listbox2_n; //配置したListBox
	private int col = 0;
	/// <summary>
	/// Widest display length seen in the value column [0] and the comment column [1]; these set the
	/// window width and the padding before '='.
	/// </summary>
	private int[] length_max_ix = new int[2];
	/// <summary>
	/// Flat list with offset entries per row: the value, then its comment when offset is 2; "\0"
	/// stands in for a row when a SELECT returns nothing.
	/// </summary>
	public ArrayList data_a = new ArrayList();
	/// <summary>
	/// -1 before a list is built, 0 for a range check with no window, otherwise 1 or 2 entries per
	/// row.
	/// </summary>
	public int offset = -1;
	/// <summary>
	/// Row number, not data_a index, of the current selection; PageUp and PageDown step it.
	/// </summary>
	public int now_cnt = -1;
	/// <summary>
	/// 0 nothing built, 1 range check held in check1_s, 2 window built.
	/// </summary>
	public int showState = 0;
	public string comment_s = ""; 
	public string check1_s = ""; //showState=1
	//========================================
	public ii_listbox_l(ii_z_l z_ni,ii_z_mt_l z_mt_ni)
	{
		z_n = z_ni;
		z_mt_n = z_mt_ni;
		listbox2_n = new ii_listbox2_l(z_ni,z_mt_ni);
		
		ShowInTaskbar = false;
		listbox2_n.BorderStyle = BorderStyle.None; //close the border
		listbox2_n.Location = new Point(0,1); 
		listbox2_n.ItemHeight = z_n.Y_HIGH - z_mt_n.geta_font_high;			    //item height
		listbox2_n.Name = "LISTBOX";
		listbox2_n.TabIndex = 0;
		ControlBox = false; //close the フォーム閉じるなど
		ShowIcon = false; //本当は残りのアイコンも消したいが
		MaximizeBox = false;
		MinimizeBox = false;
		Controls.Add(listbox2_n); //listbox is put in
		ResumeLayout();
		//
		z_mt_n.form_n.AddOwnedForm(this);
		listbox2_n.MouseDown +=new MouseEventHandler(listbox_mouse_down_v);
		listbox2_n.KeyUp += new KeyEventHandler(listbox_key_up_v);
	}
	private void listbox_mouse_down_v(Object o_ni,MouseEventArgs e_ni)
	{
		// A click commits the clicked row as Enter on START and JUDGE steps and as Tab elsewhere;
		// a failing caret reset is ignored.
		set_b(z_n.equal_b(z_mt_n.program_n.now_kind_s,"START","JUDGE") ? Keys.Enter : Keys.Tab);
		try{
			z_mt_n.program_n.keyboard_n.caret_set_v();
		}catch(Exception){;}
	}
	private void listbox_key_up_v(Object o_ni,KeyEventArgs e_ni)
	{
		Keys k = Keys.None;
		k = e_ni.KeyCode;
		// Escape gives focus back to the main form and leaves the field as it is; Enter commits
		// the row, and any other released key writes it with Keys.None.
		if(Keys.Escape == k){	//"ESC"
			z_mt_n.form_n.set_focus_v();
			z_mt_n.sw_focus = z_n.FOCUS_ON_TO_ON;
			return;
		}
		set_b(Keys.Enter == k ? Keys.Enter : Keys.None);
	}
	//----------------------------------------
	public bool key_down_b(Keys Keys_ni)
	{//	"ESC" only caret back
		// Escape is passed to the main screen whatever the list state.
		if(Keys.Escape == Keys_ni){
			z_mt_n.Screen.main_v(Keys_ni,false,1);
			return true;
		}
		// No list built yet, so the caller handles the key.
		if(0 > offset){
			return false;
		}
		// Range mode has no rows, so every key just rechecks the typed text.
		if(0 == offset){
			return check_b();
		}
		int i;
		if(Keys.Next == Keys_ni){		//"PageDown"
			// Steps one row forward; past the end it wraps to row 0.
			i = ++now_cnt * offset;
			if(z_n.count(data_a) <= i){
				i = now_cnt = 0;
			}
		}
		else if(Keys.Prior == Keys_ni){		//"PageUp"
			// Example: with 5 rows and offset 2, data_a has 10 entries, so stepping back from row
			// 0 gives i = 10 - 2 = 8 and now_cnt = 4, the last row.
			i = --now_cnt * offset;
			if(0 > i){
				i = z_n.count(data_a) - offset;
				now_cnt = i / offset;
			}
		}
		else if(Keys.Enter == Keys_ni || Keys.Tab == Keys_ni || Keys.Down == Keys_ni){
			return set_b(Keys_ni);
		}
		else{
			// Any other key selects the first row and writes it through set_b without forwarding a
			// key.
			set_index_v(0);
			return set_b(Keys.None);
		}
		// When the entry at now_cnt is the "\0" placeholder, the selection is left as is and the
		// key counts as handled.
		if(false == z_n.equal_b((string)z_n.get_n(data_a,now_cnt),"\0")){ //not Comment
			set_index_v(now_cnt);
		}
		else{
			return true;
		}
		return set_b(Keys.None);
	}
	//--------------------
	public bool position_b()
	{//check key position
		int i;
		string s = z_mt_n.program_n.keyboard_n.key_s();
		comment_s = "";
		// In range mode the typed text is checked against check1_s instead of looked up.
		if(1 == showState) return check_b();
		// Steps over value entries only; the first exact match selects its row and, for two-column
		// lists, sets comment_s.
		for(i=0;i<z_n.count(data_a);i += offset){
			if(true == z_n.equal_b((string)z_n.get_n(data_a,i),s)){
				set_index_v(now_cnt = i / offset);
				if(2 == offset && z_n.count(data_a) > (i + 1))comment_s = (string)z_n.get_n(data_a,i+1);
				return true;
			}
		}
		// No match clears the highlight on row 0; the exception from an empty list is ignored.
		try{
			listbox2_n.SetSelected(0,false);
		}catch(Exception){;}		
		return false; //not
	}
	//--------------------
	public bool set_b(Keys Keys_ni)
	{//Data set
		// SelectedIndex -1 gives a negative index and starts a search by the typed text; a miss
		// leaves i equal to the entry count and fails below.
		int i = get_index() * offset;
		string s;
		if(0 > i){ //select not
			s = z_mt_n.program_n.keyboard_n.key_s();
			for(i=0;i<z_n.count(data_a);i += offset){
				if(true == z_n.equal_b(s,(string)z_n.get_n(data_a,i)))break;
			}
		}
		if(0 > i || z_n.count(data_a) <= i)return false; //No find
		if(2 == offset && z_n.count(data_a) > (i + 1)){
			comment_s = (string)z_n.get_n(data_a,i+1);
		}
		else{
			comment_s = "";
		}
		// Rejects values longer than the field's length0, or shorter than length2 unless type1_s
		// is +, - or F.
		if(z_n.length((string)z_n.get_n(data_a,i)) > z_mt_n.program_n.now_n.length0)return false; //define over
		if(0 < z_mt_n.program_n.now_n.length2 && z_n.length((string)z_n.get_n(data_a,i)) < z_mt_n.program_n.now_n.length2 && true != z_n.equal_b(z_mt_n.program_n.now_n.type1_s,"+","-","F")){
			return false; //define lack
		}
		// Writes the value into the keyboard buffer; keys other than Enter also set
		// sw_on_keyboard.
		z_mt_n.program_n.keyboard_n.auto_v(1,(string)z_n.get_n(data_a,i));
		if(Keys.Enter != Keys_ni)
		{
			z_mt_n.sw_on_keyboard=1;
		}
		// Reading the buffer back confirms the write; a mismatch returns false.
		if(true != z_n.equal_b((string)z_n.get_n(data_a,i),z_mt_n.program_n.keyboard_n.key_s()))return false; //data set not
		// Tab, Enter and other keys go on to the main screen and return false; true comes back
		// only for Keys.None and Keys.Down after a successful write.
		if(Keys.None != Keys_ni && Keys.Down != Keys_ni){
			z_mt_n.Screen.main_v(Keys_ni,false,1);
			return false;
		}
		return true;
	}
	//----------------------------------------
	public void clear_v()
	{
		// Only a built window (state 2) is hidden and resets sw_mouse; focus counting always
		// restarts.
		if(2 == showState){
			hide_v();
			z_n.sw_mouse = 2;
		}
		showState = 0;
		listbox2_n.sw_listbox_focus = 0;
	}
	public int listbox(int line ,int column ,Keys Keys_ni)
	{
		int i,ii;
		ii_zz_l zzs = new ii_zz_l();
		clear_v();
		z_n.clear_v(data_a);
		comment_s = "";
		check1_s = "";
		offset = now_cnt = -1;
		length_max_ix[0] = length_max_ix[1] = 0;
		//select data (type1=+ or -,next prosess)
		try{
			// check2_s is tried first; edit_b leaves the expanded text in zzs.s. Returns 9 on a
			// pattern or DBMS error, 1 when no window is needed, 0 when the window is built.
			if(false == z_mt_n.edit_b(zzs,z_mt_n.program_n.now_n.check2_s))return 9;
		}
		catch(Exception){
			return 9; //not pattern
		}
		while( true ){
			// Empty check2_s falls back to check1_s, except on the START step, which always takes
			// the check2_s branch.
			if(true == z_n.equal_b(zzs.s,"") && false == z_n.equal_b(z_mt_n.program_n.now_kind_s,"START")){
				if(false == z_mt_n.edit_b(zzs,z_mt_n.program_n.now_n.check1_s)) return 9; 
				if(true == z_n.equal_b(zzs.s,""))return 1; //next process
				// A '(' marks a range such as (1,2): the text gets a closing '}' for check_b and
				// no window is shown.
				if(-1 != z_n.index(zzs.s,'(')){
					check1_s = zzs.s + "}";
					showState = 1;
					offset = 0; //..(1,2..)
					return 1; //window not
				}
				offset = 1; //check1 only
			}
			else{
				offset = 2; //select sql
				// A SELECT result supplies the rows directly; its one or two columns decide
				// offset.
				if(true == z_n.equal_left_b("SELECT ",zzs.s)){
					if(0 != z_mt_n.sql_n.sql_usr(data_a,zzs.s,z_n.inp_out_s)) return 9; //DBMS error
					// No records adds one "\0" row (two entries for two columns), which the
					// display loop skips and the row count treats as zero.
					if(0 == z_n.db_record_cnt){ //no record
						z_n.add_v(data_a,"\0");
						if(2 == z_n.db_column_cnt)z_n.add_v(data_a,"\0");
					}
					if(1 > z_n.db_column_cnt || 2 < z_n.db_column_cnt){ //over column
						z_n.err_s = "CHECK=SELECT ...Row count(1 or 2)";
						return 9;
					}
					offset = z_n.db_column_cnt;
					break;
				}
			}
			// Any other text is a comma list; each trimmed item is one data_a entry, read as value
			// and comment pairs when offset is 2.
			string[] items_sx = z_n.split_sx(zzs.s,',');
			for(i=0;i<z_n.count(items_sx);i++) z_n.add_v(data_a,z_n.trim_s(items_sx[i])); //offset = 1
			break;
		}
		//count
		i = ii = 0;
		// ii tracks the column within a row so length_max_ix gets per-column maxima; a value equal
		// to the field's current data_s presets now_cnt.
		while(i < z_n.count(data_a)){
			length_max = z_n.form_length((string)z_n.get_n(data_a,i));
			if(0 == ii && (string)z_n.get_n(data_a,i) == z_mt_n.program_n.now_n.data_s)now_cnt = i / offset;
			if(length_max_ix[ii] < length_max){
				length_max_ix[ii] = length_max;
			}
			if(++ii >= offset)ii = 0;
			i++;
		}
		// Width in characters: both columns plus the '=' separator, at least 12 and at most X_MAX;
		// xl adds one character.
		length_max = length_max_ix[0] + length_max_ix[1] + 1; //length1  length2
		if(12 > length_max)length_max = 12; //min
		if(z_n.X_MAX < length_max)length_max = z_n.X_MAX; //equal window max
		xl = z_n.X_WIDTH * (length_max + 1);
			i = z_n.count(data_a) / offset;
			if(0 < i && z_n.equal_b((string)z_n.get_n(data_a,0),"\0"))i = 0; //contents1 not
		// More than 21 rows shows 22 and widens by two characters; fewer than 3 still shows 3
		// lines.
		if(21 < (i)){
			col = 22;
			xl += z_n.X_WIDTH * 2;
		}
		else if(3 > (i)){ //min line 3
			col = 3;
		}
		else{
			col = i;
		}
		y = z_n.Y_HIGH;
		yl = z_n.Y_HIGH * (col) + 1;
		// Right-aligned when the list fits right of the field's column (less scroll_y_offset) or
		// col + 3 < line, else at x = 0. Example: X_MAX 80, length_max 20 and column 30 with no
		// offset gives 60 > 30, so right-aligned.
		if(z_n.X_MAX - length_max > column - z_mt_n.program_n.scroll_y_offset || col + 3 < line)x = z_n.X_WIDTH * z_n.X_MAX - xl;else x = 0;
		listbox2_n.Items.Clear();
		// Each row shows the value padded to length_max_ix[0], then '=' and the comment for
		// two-column lists.
		for(i = 0 ; i < z_n.count(data_a) ; i += offset){
			if(true != z_n.equal_b((string)z_n.get_n(data_a,i),"\0"))listbox2_n.Items.Add(z_n.get_n(data_a,i)
												     + z_n.pad_end_s("",length_max_ix[0] - z_n.form_length((string)z_n.get_n(data_a,i)))
				 						     + ((1 == offset || z_n.count(data_a) <= (i + 1)) ? "" : "="  + z_n.get_n(data_a,i + 1)));
		}
		listbox2_n.Font = z_n.Font_n;
		Text = z_mt_n.program_n.now_n.title_s;
		window_size_v(xl,yl);
		point = z_mt_n.window_point_n();
		// sw_on_listbox_b is true only while the window is placed and shown.
		z_mt_n.sw_on_listbox_b = true;
		SetDesktopLocation(point.X + x,point.Y + y);
		showState = 2;
		// With Keys.Down the window is placed but not shown; otherwise it is shown, the current
		// row selected, and size and location applied again after Show.
		if(Keys.Down != Keys_ni){ //All selected
			show_v();
			if(0 <= now_cnt)set_index_v(now_cnt);
			window_size_v(xl,yl);
			//--------------------
			point = z_mt_n.window_point_n();
			SetDesktopLocation(point.X + x,point.Y + y);
		}
		z_mt_n.sw_on_listbox_b = false;
		return 0;
	}
	private void show_v()
	{
		Show();
	}
	private void hide_v()
	{
		Hide();
	}
	private int get_index()
	{
		// Errors from SelectedIndex read as row 0.
		try{
			return listbox2_n.SelectedIndex;
		}
		catch(Exception){
			return 0;
		}
	}
	private void set_index_v(int ii)
	{
		try{
			listbox2_n.SetSelected(ii,true);
		}
		catch(Exception){;}
	}
	//--------------------
	public void move_v()
	{
		// Keeps the window at the same offset when the main window moves; skipped while no list is
		// active.
		if(0 == showState) return;
		point = z_mt_n.window_point_n();
		SetDesktopLocation(point.X + x,point.Y + y);
	}
	private bool check_word_b(ii_zz_l s_ni,string s_si)
	{
		int i;
		i = check_cnt;
		// Finds the next delimiter in check1_s from check_cnt; the text before it goes to s_ni.s,
		// the delimiter to check_c, and check_cnt moves past it. False when none remain.
		if(-1 == (check_cnt = z_n.index_any(check1_s,z_n.to_char_array(s_si),i)))return false;
		check_c = z_n.get_c(check1_s,check_cnt);
		s_ni.s = z_n.substring_s(check1_s,i,check_cnt - i);
		check_cnt++;
		return true;
	}
	private bool check_b()
	{//check1 + check2 check
		int i,ii;
		ii_zz_l zzck = new ii_zz_l();
		ii_zz_l zzw = new ii_zz_l();
		check_c = ' ';
		check_cnt = 0;
		// check1_s is a list of alternatives closed by '}': a plain word is compared with the
		// typed text, a (low,high) group through bound comparisons; a compare result of 0 accepts
		// and 9 is an error.
		if(true == z_n.equal_b(check1_s,""))return true;
		// ii 2 means the last alternative was a group, so text after its ')' must be empty.
		ii = 2;	//(1,2) case
		while(true){
		while(true){
			if(false == check_word_b(zzw,"(,}")) return false; //word_get get
			if('(' == check_c){ //(1,2) case?
				// Text between a delimiter and '(' is rejected with err_s set.
				if(false == z_n.equal_b(zzw.s,"")){
					z_n.err_s = "not Space " + zzw.s + "(";
					return false;	//check1 (?)
				}
				if(false == check_word_b(zzw,",)")) return false;
				if(false == z_n.equal_b(zzw.s,"")){	//zzw.s TYPE IS "number"
					// Lower bound; on 0 the rest of the group up to ')' is skipped.
					if(0 == (i = z_n.compare(zzck,z_mt_n.program_n.keyboard_n.key_s(),z_n.get_c(z_mt_n.program_n.now_n.type1_s,0),0,0,1,zzw.s))){ //ok
						if(false == check_word_b(zzw,")")) return false;
						break;
					}
					if(9 == i)return false; //error 
				}
				// Upper bound; an empty one accepts.
				if(',' == check_c){	//(1,?)
					if(false == check_word_b(zzw,")")) return false;
					if(false ==z_n.equal_b(zzw.s,"")){ //zzw.s TYPE IS "number"
						if(0 == (i = z_n.compare(zzck,z_mt_n.program_n.keyboard_n.key_s(),z_n.get_c(z_mt_n.program_n.now_n.type1_s,0),1,0,0,zzw.s))){ //ok
							break;
						}
						if(9 == i)return false; //error 
					}
					return true;	//(1,) ok
				}
				break;
			}
			else{ //not (1,2) case
				// Plain word: a match accepts; after ',' the next alternative is tried, after '}'
				// the check fails.
				if(0 == (i = z_n.compare(zzck,z_mt_n.program_n.keyboard_n.key_s(),z_n.get_c(z_mt_n.program_n.now_n.type1_s,0),0,1,0,zzw.s)))return true;
				if(9 == i)return false; //error 
				if(',' == check_c){
					ii = 0; //check1 ,?
					break;
				}
				else return false; //}
			}
		}
		if(2 == ii){	//check1 (1,2)
			if(false == check_word_b(zzw,",}")) return false; //word_get get
			if(false == z_n.equal_b(zzw.s,"")){
				z_n.err_s = "not Space(" + zzw.s + ")";
				return false; //check1 (1,2) ?
			}
		}
		}
	}
	public void window_size_v(int x,int y)
	{//set size
		ClientSize = new Size(x,y);
		// The ListBox gets the same client size as the form.
		listbox2_n.ClientSize = new Size(x,y);
	}
	//--------------------
}
