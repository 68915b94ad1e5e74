/*
 * Runs one scheduled job group, either from command-line arguments or, when PATH_INFO is set, from
 * a CGI request that ii_cgi_l parses and answers with HTML on standard output. The job code is
 * split into four menu parts, or first looked up by hour and minute in the time table, and the
 * matching menu-table rows are run in order through the program object, with status updates and
 * start/stop log rows around each one. Failures flow err_v, fin_v, err99_v, fine_v, and the normal
 * end joins that chain at fin_v, so the CGI page is closed last. ii_data_l holds one field's
 * display and format attributes, and set_i checks a value against its type and lengths.
 */
using System;
using System.Collections;
using System.IO;
internal class ixtime_l
{
	/// <summary>
	/// All state is static and shared by the error helpers, so time_v must assign z_n and z_mt_n
	/// before any of them runs.
	/// </summary>
	static ii_z_l	z_n;
	static ii_z_mt_l	z_mt_n;
	static ArrayList	menu_a = new ArrayList();
	static ArrayList	time_a = new ArrayList();
	/// <summary>
	/// Reused both as the job-code length and as the row index of the job loop.
	/// </summary>
	static int	i = 0;
	/// <summary>
	/// A non-zero value makes err99_v write an ERROR_&lt;job&gt;.TXT log file.
	/// </summary>
	static int	rc = 0;
	/// <summary>
	/// Set once a fourth menu part is known; the menu query then matches that part exactly, or from
	/// it onward, instead of taking every part above '00'.
	/// </summary>
	static bool	sw_menu3_b = false;
	static string	jobg_s = "";
	static string	step_s = "";
	/// <summary>
	/// Placeholders that stay in the job code when the given code is too short to fill a part.
	/// </summary>
	static string	menu0_s = "????";
	static string	menu1_s = "??";
	static string	menu2_s = "??";
	static string	menu3_s = "  ";
	/// <summary>
	/// Run mode: ALL or AT run every matching row, ONE or TRACE run only the first, and any other
	/// value ends with an error.
	/// </summary>
	static string	opt_s = "ALL";
	static string	work_s;
	/// <summary>
	/// Becomes "ERROR" in err_v, which makes fin_v keep the error texts for the client message.
	/// </summary>
	static string	end_s = " ";
	static string	client_s = "";
	static string	net_send_s = "End";
	static string	time_job_s = "??-??";
	static string	w_err_s = "";
	public static void Main(string[] arg_sxi)
	{	time_v(arg_sxi, new ii_z_l("TIME"));
	}
	/// <summary>
	/// Doubles single quotes so a value can sit inside a quoted SQL literal; null is returned
	/// unchanged.
	/// </summary>
	static string sql_quote_s(string s_si)
	{	return (null == (object)s_si) ? s_si : s_si.Replace("'", "''");
	}
	public static void time_v(string[] arg_sxi, ii_z_l z_ni)
	{	z_n = z_ni;
		z_mt_n = new ii_z_mt_l(z_n);
		bool		sw1_b = true;
		// Taken before any check, so the ERROR and END messages can carry the group's start time.
		z_mt_n.jobg_begin_time_s = z_n.date_time_s(z_n.date_time_now_s(), 0);
		if(ii_version_l.version_b(arg_sxi, z_n)) 
		{	fine_v();
			return;
		}
		z_n.person_s = " (TIME)";
		z_mt_n.common_counter_v();
		// With fewer than two arguments the run may be a CGI request; a single argument is the
		// system name whose option file must load first.
		if(2 > z_n.count(arg_sxi))
		{	z_n.job_s = "CGI";
			if(1 == z_n.count(arg_sxi)) 
			{	z_n.system_s = arg_sxi[0];
				if(!z_mt_n.option_b(z_n.server_name_s + "_" + z_n.system_s + ".I"))
				{	rc = 9;
					err9_v();
					return;
				}
			}
			// No arguments at all is a hard error; rc 9 also makes err99_v write the error file.
			if(0 == z_n.count(arg_sxi)) {	z_n.err_s = "ARG. length=0"; rc = 9; err9_v(); return;	}
			string	s1_s = z_n.environment_s("PATH_INFO");
			if(null == (object)s1_s) s1_s = "";
			// A CGI handler is created only for a non-empty PATH_INFO; if begin_b rejects the
			// request, the run ends through fin_v.
			if(!z_n.equal_b(s1_s, ""))
			{	z_mt_n.cgi_n = new ii_cgi_l(z_n, z_mt_n);
				if(!z_mt_n.cgi_n.begin_b(s1_s, arg_sxi)) {	fin_v();	return;	}
			}
		}
		z_mt_n.program_list_n = new ii_program_list_l(z_n, z_mt_n);
		z_mt_n.program_c = 'T';
		// The two unbraced ifs nest, so the language comes from argument 0 only outside CGI mode.
		if(0 == z_n.sw_cgi)
		if(0 < z_n.count(arg_sxi)) z_n.lang_system_s = z_n.lang_s = z_n.to_upper_s(arg_sxi[0]);
		// Argument order used here: 0 language, 1 connect timeout (default 30), 2 SQL timeout
		// (default 600), 3 REAL/TEST, 4 system, 6 hour, 7 minute, 8 job code, 9 option, 10 client.
		if(1 < z_n.count(arg_sxi)) z_n.timeout_connect  = z_n.to_int(arg_sxi[1], '+', 30, 0);
		if(2 < z_n.count(arg_sxi)) z_n.timeout_sql  = z_n.to_int(arg_sxi[2], '+', 600, 0);
		if(3 < z_n.count(arg_sxi)) z_n.test_s        = z_n.to_upper_s(arg_sxi[3]);
		// Any value other than REAL, including none, runs in TEST mode.
		if(!z_n.equal_b(z_n.test_s, "REAL"))       z_n.test_s = "TEST";
		if(4 < z_n.count(arg_sxi)) z_n.system_s      = z_n.to_upper_s(arg_sxi[4]);
		string	s2_s;
		s2_s = z_n.server_name_s + "_" + z_n.system_s + ".I";
		if(0 == z_n.sw_cgi)
		if(!z_mt_n.option_b(s2_s))
		{	rc = 9;
			err9_v();
			return;
		}
		if(6 < z_n.count(arg_sxi)) z_n.hh_s = z_n.to_upper_s(arg_sxi[6]);
		if(7 < z_n.count(arg_sxi)) z_n.mm_s = z_n.to_upper_s(arg_sxi[7]);
		if(8 < z_n.count(arg_sxi))
		{	if(z_n.equal_b(arg_sxi[8], "/"))
			{	work_s = "SELECT " +z_mt_n.db_n.cl_s+"ZZZZZZ_MENU0"+z_mt_n.db_n.c_s+"ZZZZZZ_MENU1"+z_mt_n.db_n.c_s+"ZZZZZZ_MENU2"+z_mt_n.db_n.cr_s+" FROM "+z_mt_n.sql_n.m_real_dbo_zzzzzz_s()+"_I_TIME_TABLE WHERE ZZZZZZ_HH='"+sql_quote_s(z_n.hh_s)+"' AND  ZZZZZZ_MIN='"+sql_quote_s(z_n.mm_s)+"' AND ZZZZZZ_TEST IN(' '" + (z_n.equal_b(z_n.test_s, "TEST") ? ",'TEST')" : ")") + " AND Z_CANCEL=' '";
				if(0    != z_mt_n.sql_n.sql_dbo_zzzz(time_a, work_s))
				{	z_n.job_s = "????????";
					err_v();
					return;
				}
				// The hour and minute must select exactly one row; its first value then replaces
				// argument 8 as the job code.
				if(1 != z_n.db_record_cnt)
				{	z_n.job_s = "????????";
					z_n.err_s = "TIME ("+z_n.hh_s+":"+z_n.mm_s+") Error";
					err_v();
					return;
				}
				arg_sxi[8] = (string)z_n.get_n(time_a, 0);
			}
			{	i = z_n.length(arg_sxi[8]);
				if(       3 < i)  menu0_s  = z_n.to_upper_s(z_n.substring_s(arg_sxi[8], 0, 4));
				else if( 3 == i)  menu0_s  = "Z" + z_n.to_upper_s(arg_sxi[8]);
				else if( 2 == i)  menu0_s  = "ZZ"+ z_n.to_upper_s(arg_sxi[8]);
				else if( 1 == i)  menu0_s  = "ZZZ"+z_n.to_upper_s(arg_sxi[8]);
				if(       5 < i)  menu1_s = z_n.to_upper_s(z_n.substring_s(arg_sxi[8], 4, 2));
				if(       7 < i)  menu2_s = z_n.to_upper_s(z_n.substring_s(arg_sxi[8], 6, 2));
				if(       9 < i) {menu3_s = z_n.to_upper_s(z_n.substring_s(arg_sxi[8], 8, 2)); sw_menu3_b=true;}
				z_mt_n.jobg_job_s = arg_sxi[8];
			}
		}
		if(9 < z_n.count(arg_sxi)) opt_s  = z_n.to_upper_s(arg_sxi[9]);
		// A client of "-" or "--" means none; otherwise the first character is dropped, so "/PC1"
		// gives "PC1", which also names the trace file.
		if(10< z_n.count(arg_sxi))
		if(!z_n.equal_b(arg_sxi[10], "-", "--"))
		{	client_s = z_n.to_upper_s(z_n.substring_s(arg_sxi[10], 1));
			z_n.trace_file_s = "_TRACE_"+client_s+".TXT";
		}
		// Outside CGI the job code is built from the parts; in CGI mode job_b already set it and
		// it is split back into parts here.
		if(0 == z_n.sw_cgi)
		{	z_n.job_s   = jobg_s = menu0_s + menu1_s + menu2_s + menu3_s;
			time_job_s  = z_n.hh_s + "-" + z_n.mm_s;
		}
		else
		{	menu0_s = z_n.substring_s(z_n.job_s, 0, 4);
			menu1_s = z_n.substring_s(z_n.job_s, 4, 2);
			menu2_s = z_n.substring_s(z_n.job_s, 6, 2);
			menu3_s = z_n.substring_s(z_n.job_s, 8, 2); sw_menu3_b=true;
			opt_s	= z_n.equal_b(z_n.test_s, "TEST") ? "TRACE" : "ONE";
		}
		// Settings must load before any job runs; failure sets rc 9 so the error is logged.
		if(!z_mt_n.program_n.read_etc_b()) {	rc = 9;	err9_v();	return;	}
		if(z_n.equal_b(opt_s, "TRACE") || z_n.equal_b(z_n.test_s, "TEST"))
		{	z_n.sw_trace_s = "1";
			z_mt_n.trace_v(0, "TIME_TRACE(" + z_n.job_s + ")");
		}
		// Outside ALL/AT and ONE/TRACE every option only sets an error message and ends the run.
		if     (z_n.equal_b(opt_s, "ALL", "AT"))     step_s = ">";
		else if(z_n.equal_b(opt_s, "ONE", "TRACE"))  step_s = "";
		else
		{	if    (z_n.equal_b(opt_s, "TIME", "RUN")) {	z_n.err_s = "STATUS("+opt_s+") Error";	step_s = "*";	}
			else if(z_n.equal_b(opt_s, "START_TIME")) z_n.err_s = "[START TIME < NOW+2]";
			else                                      z_n.err_s = "OPTION("+opt_s+") Error";
			err_v();
			return;
		}
		// Only codes whose second part starts at '5' or higher are run; "49" is rejected, "50"
		// passes.
		if(z_n.get_c(menu1_s, 0) < '5')
		{	z_n.err_s = "menu1<'50'";
			err_v();
			return;
		}
		// With a fourth part, step_s turns the match into ">=" for ALL/AT or "=" for ONE/TRACE;
		// TRACE drops the TEST filter, and ORDER BY 1 runs the rows in fourth-part order.
		work_s = "SELECT ZZZZZZ_MENU3,ZZZZZZ_MENU FROM "+z_mt_n.sql_n.m_real_dbo_zzzzzz_s()+"_I_MENU_TABLE WHERE ZZZZZZ_LANG='"+sql_quote_s(z_n.lang_system_s)+"' AND ZZZZZZ_MENU0='"+sql_quote_s(menu0_s)+"' AND  ZZZZZZ_MENU1='"+sql_quote_s(menu1_s)+"' AND  ZZZZZZ_MENU2='"+sql_quote_s(menu2_s)+"' AND  ZZZZZZ_MENU3"+(sw_menu3_b ? step_s+"='"+sql_quote_s(menu3_s)+"' " : ">'00'") + (z_n.equal_b(opt_s, "TRACE") ? "" : " AND ZZZZZZ_TEST IN(' '" + (z_n.equal_b(z_n.test_s, "TEST") ? ",'TEST')" : ")")) + " AND Z_CANCEL=' ' ORDER BY 1";
		if(0    != z_mt_n.sql_n.sql_dbo_zzzz(menu_a, work_s)) {	err_v();	return;	}
		// An empty result is reported as JOB NOT FOUND rather than treated as success.
		if(0    == z_n.db_record_cnt)                         {	z_n.err_s = "JOB NOT FOUND(" + z_n.job_s + ")";	err_v();	return;	}
		// Adds the entry that the first del_last_v inside the loop removes.
		z_mt_n.program_list_n.add_last_v();
		// menu_a holds two values per row, fourth part then name, so the index steps by 2.
		for(i=0; z_n.count(menu_a) > i; i+=2)
		{	z_mt_n.begin_time_s = z_n.date_time_s(z_n.date_time_now_s(), 0);
			z_mt_n.program_list_n.del_last_v();
			z_mt_n.program_list_n.add_last_v();
			z_n.real_test_s = z_n.test_s;
			z_n.job_s       = menu0_s + menu1_s + menu2_s + (string)z_n.get_n(menu_a, i);
			z_n.job_name_s  = (string)z_n.get_n(menu_a, i+1);
			// The first job actually run is kept as the group's begin job and menu.
			if(z_n.equal_b(z_mt_n.jobg_begin_job_s, ""))
			{	z_mt_n.jobg_begin_job_s  = z_n.job_s;
				z_mt_n.jobg_begin_menu_s = z_n.job_name_s;
			}
			z_mt_n.update_time("RUN", "");
			// The BEGIN message goes out once, just before the first job.
			if(sw1_b)
			{	sw1_b = false;
				z_mt_n.time_send_v("", z_mt_n.jobg_job_s, "BEGIN", opt_s);
			}
			z_mt_n.insert_time_log("", z_n.job_s, "START", z_n.job_name_s);
			// Each job must read, fetch and pass its BEGIN section; any failure stops the whole
			// group.
			if(!z_mt_n.read_program_b()) {   err_v();   return;	}
			if(!z_mt_n.program_n.fetch_b())                  		{	err_v();	return;	}
			if(0   != z_mt_n.program_n.section("BEGIN", z_mt_n.program_n.BEGIN))									{	err_v();	return;	}
			z_mt_n.use_job(1);
			z_mt_n.insert_time_log(z_mt_n.begin_time_s, z_n.job_s, "STOP", z_n.job_name_s);
			// ONE and TRACE leave after the first row.
			if(!z_n.equal_b(opt_s, "ALL", "AT")) break;
		}
		// Restores the group code so the final status and END message name the group, not the last
		// job.
		z_n.job_s = jobg_s;
		z_mt_n.update_time("", "");
		z_mt_n.time_send_v(z_mt_n.jobg_begin_time_s, z_n.job_s, "END", opt_s);
		z_n.err_s = "";
		fin_v();
	}
	/// <summary>
	/// Formats the three error texts to length 200, marks the time status ERROR, traces and sends
	/// the ERROR message, then finishes through fin_v.
	/// </summary>
	static void err_v()
	{	z_mt_n.end_time_s = z_n.date_time_s(z_n.date_time_now_s(), 0);
		w_err_s = z_n.set_form_length_s(z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s, 200);
		z_mt_n.update_time("ERROR", w_err_s);
		end_s = "ERROR";
		net_send_s = "ERROR";
		z_mt_n.trace_v(1, "(ERROR):"+ w_err_s);
		z_mt_n.time_send_v(z_mt_n.jobg_begin_time_s, z_n.job_s, "ERROR", w_err_s);
		fin_v();
	}
	/// <summary>
	/// With a client set, sends it a MSG command on Windows only; success clears the error texts
	/// first.
	/// </summary>
	static void fin_v()
	{	if(!z_n.equal_b(client_s, ""))
		{	if(!z_n.equal_b(end_s, "ERROR"))  z_n.err_s = z_n.err2_s = z_n.err3_s = "";
			work_s = "MSG * /SERVER:"+client_s+" /TIME:0 (I) "+net_send_s+" "+z_n.server_name_s+"/"+z_n.system_s+" "+time_job_s+"/"+z_n.job_s+" " + w_err_s;
			// Shell-special characters become '?' and the command is cut to 120 characters.
			work_s = z_n.replace_s(z_n.replace_s(z_n.replace_s(z_n.replace_s(work_s, '>', '?'), '<', '?'), '|', '?'), '&', '?');
			if(120 < z_n.length(work_s)) work_s = z_n.substring_s(work_s, 0, 120);
			if('W' == z_n.os_c) z_n.command(work_s);
		}
		err99_v();
	}
	/// <summary>
	/// Formats the error text without updating status or sending messages, for failures before any
	/// job started.
	/// </summary>
	static void err9_v()
	{	w_err_s = z_n.set_form_length_s(z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s, 200);
		err99_v();
	}
	static void err99_v()
	{	if(0 != rc) z_n.log_file_v(0, "ERROR(" + z_n.job_s + ")"+w_err_s, "ERROR_" + z_n.job_s + ".TXT");
		fine_v();
	}
	/// <summary>
	/// Closes the CGI page if a handler was created; outside CGI it does nothing.
	/// </summary>
	static void fine_v()
	{	if(null != z_mt_n.cgi_n) z_mt_n.cgi_n.end_v();
	}
}
public class ii_cgi_l
{	ii_z_l	z_n;
	ii_z_mt_l	z_mt_n;
	public void console_write_v(string si)
	{	System.Console.WriteLine(si);
	}
	/// <summary>
	/// Writes the CGI header, a blank line and the HTML head once, then parses PATH_INFO and the
	/// request data; false means an abort message was already written.
	/// </summary>
	public bool begin_b(string s_si, string[] arg_sxi)
	{	int		i, j;
		StreamWriter	StreamWriter_n;
		if(0 == z_n.sw_cgi)
		{	z_n.sw_cgi = 1;
			// Output goes to an auto-flushing stdout writer so each line is written as soon as it
			// is produced.
			StreamWriter_n = new StreamWriter(Console.OpenStandardOutput());
			StreamWriter_n.AutoFlush = true;
			Console.SetOut(StreamWriter_n);
			console_write_v("Content-Type: text/html;");
			console_write_v("");
			console_write_v("<!DOCTYPE html><html><head><meta charset=\"UTF-8\">");
			console_write_v("<style type=\"text/css\"><!--");
			console_write_v(".bold,.BOLD{font-weight:bold}");
			console_write_v(".black,.BLACK{color:white;background:black}");
			console_write_v(".silver,.SILVER{color:black;background:silver}");
			console_write_v(".gray,.GRAY{color:white;background:gray}");
			console_write_v(".white,.WHITE{color:black;background:white}");
			console_write_v(".maroon,.MAROON{color:white;background:maroon}");
			console_write_v(".red,.RED{color:white;background:red}");
			console_write_v(".purple,PURPLE{color:white;background:purple}");
			console_write_v(".fuchsia,.FUCHSIA{color:black;background:fuchsia}");
			console_write_v(".green,.GREEN{color:white;background:green}");
			console_write_v(".lime,.LIME{color:black;background:lime}");
			console_write_v(".olive,.OLIVE{color:white;background:olive}");
			console_write_v(".yellow,.YELLOW{color:black;background:yellow}");
			console_write_v(".navy,.NAVY{color:white;background:navy}");
			console_write_v(".blue,.BLUE{color:white;background:blue}");
			console_write_v(".teal,.TEAL{color:white;background:teal}");
			console_write_v(".aqua,.AQUA{color:black;background:aqua}");
			console_write_v("--></style>");
		}
		int		a, c;
		string	f = "???";
		z_n.person_s = " (CGI)";
		// A CGI call must carry exactly one argument, the system name.
		if(1 != z_n.count(arg_sxi)) {	abort_v("(CGI) ....exe SYSTEM_NAME");	return false;	}
		z_n.system_s	= z_n.to_upper_s(arg_sxi[0]);
		z_n.cgi_info_s = s_si;
		// The last path segment must read real_ or test_, a two-letter language, '_', a
		// ten-character job code, then the extension; "/x/test_EN_ABCD800123.htm" gives TEST, EN,
		// ABCD800123 and ".htm".
		i = z_n.last_index(s_si, '/');
		i++;
		j = z_n.last_index(s_si, '.');
		// The one-pass loop lets each failed check break to the single abort below, with f naming
		// that check.
		do
		{	if(-1 == j) break;
			// Fewer than 18 characters between the segment start and the last '.' cannot hold
			// prefix and job code.
			if(i + 18 > j) {	f = "length";	break;	}
			z_n.cgi_info_begin_s	= z_n.substring_s(s_si, 0, i+8);
			z_n.cgi_info_job_s	= z_n.to_upper_s(z_n.substring_s(s_si, i + 8, 10));
			z_n.cgi_info_end_s	= z_n.substring_s(s_si, j);
			if     (z_n.equal_b("real_", z_n.substring_s(z_n.cgi_info_begin_s, i, 5)))  z_n.test_s = "REAL";
			else if(z_n.equal_b("test_", z_n.substring_s(z_n.cgi_info_begin_s, i, 5)))  z_n.test_s = "TEST";
			else {	f = "real/test";	break;	}
			if(!('_'==z_n.get_c(z_n.cgi_info_begin_s, i+7))) {	f = "not(_)";		break;	}
			z_n.lang_s = z_n.to_upper_s(z_n.substring_s(z_n.cgi_info_begin_s, i+5, 2));
			if(!job_b(z_n.cgi_info_job_s)) {	f = "JOB";			break;	}
			string	query_s = "";
			// GET requests read QUERY_STRING; any other method reads CONTENT_LENGTH characters
			// from standard input, keeping whatever was read if a read throws.
			string	s1_s = z_n.environment_s("REQUEST_METHOD");
			if(null == (object)s1_s) s1_s = "";
			if(z_n.equal_b(s1_s, "GET"))
			{	query_s = z_n.environment_s("QUERY_STRING");
				if(null == (object)query_s) query_s = "";
			}
			else
			{	string	sc_s = z_n.environment_s("CONTENT_LENGTH");
				if(null == (object)sc_s) sc_s = "";
				if(!z_n.equal_b(sc_s, ""))
				{	i = z_n.to_int(sc_s);
					try
					{	for(a=0; a<i; a++) query_s = query_s + ""+(char)Console.Read();
					}
					catch(Exception){}
				}
			}
			if(!z_n.equal_b(query_s, ""))
			{	string[]	is_sx;
				ii_zz_l	n_zz	= new ii_zz_l();
				ii_zz_l	v_zz	= new ii_zz_l();
				is_sx = z_n.split_sx(query_s, '&');
				for(a=0; a<z_n.count(is_sx); a++)
				{	if(!z_mt_n.name_value_b(n_zz, v_zz, is_sx[a])) {abort_v("NAME=VALUE[" + is_sx[a] + "]");	return false;}
					if(!decode_b(n_zz, n_zz.s)) {abort_v("ENCODE NAME[" + is_sx[a] + "]");			return false;}
					if(!decode_b(v_zz, v_zz.s)) {abort_v("ENCODE VALUE[" + is_sx[a] + "]");			return false;}
					// A decoded name without '=' is stored upper-cased; a name containing '=' is
					// split on ',' and each "name=value" piece is stored as given.
					if(-1 == z_n.index(n_zz.s, '='))
					{	if(!common_set_data_b(z_n.to_upper_s(n_zz.s), v_zz.s)) return false;
					}
					else
					{	string[]	is2_sx;
						is2_sx = z_n.split_sx(n_zz.s, ',');
						for(c=0; c<z_n.count(is2_sx); c++)
						{	z_mt_n.name_value_b(n_zz, v_zz, is2_sx[c]);
							if(!common_set_data_b(n_zz.s, v_zz.s)) return false;
						}
					}
				}
			}
			return true;
		}
		while(false);
		abort_v("PATH_INFO(" + f + ")");	return false;
	}
	/// <summary>
	/// _JOB must pass job_b and replaces the job code; every other name is passed on to the shared
	/// settings.
	/// </summary>
	bool common_set_data_b(string name_si, string value_si)
	{	if(z_n.equal_b(name_si, "_JOB"))
		{	value_si = z_n.to_upper_s(value_si);
			if(!job_b(value_si)) {	abort_v("_JOB["+value_si+"]"); return false;	}
			z_n.job_s = value_si;
		}
		else						z_mt_n.common_set_data_n(name_si, value_si);
		return true;
	}
	public ii_cgi_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
	{	z_n	= z_ni;
		z_mt_n	= z_mt_ni;
	}
	/// <summary>
	/// Accepts exactly ten characters: four letters A-Z whose first is not W, X or Y, then "80",
	/// then four digits; "ABCD800123" passes and also becomes the job code.
	/// </summary>
	public bool job_b(string s_si)
	{	int		a = 0;
		if(10 != z_n.length(s_si)) return false;
		if('V' < z_n.get_c(s_si, 0) && 'Z' > z_n.get_c(s_si, 0)) return false;
		for(a=0; a<4; a++) if('A' > z_n.get_c(s_si, a) || 'Z' < z_n.get_c(s_si, a)) return false;
		if('8' != z_n.get_c(s_si, 4) || '0' != z_n.get_c(s_si, 5)) return false;
		for(a=6; a<10; a++) if('0' > z_n.get_c(s_si, a) || '9' < z_n.get_c(s_si, a)) return false;
		z_n.job_s = s_si;
		return true;
	}
	/// <summary>
	/// URL-decodes into bytes, '+' to a space and %XX to one byte, then reads them as UTF-8 and
	/// trims; "%41%42+c" gives "AB c".
	/// </summary>
	bool decode_b(ii_zz_l zz_ni, string s_si)
	{	int				a = 0;
		int				c;
		System.Text.Encoding	e	= System.Text.Encoding.GetEncoding("UTF-8");
		ArrayList				i_a	= new ArrayList();
		while(a < z_n.length(s_si))
		{	if('%' != z_n.get_c(s_si, a))
			{	z_n.add_v(i_a, (byte)(('+'==z_n.get_c(s_si, a)) ? 32 : z_n.get_c(s_si, a)));
				a++;
			}
			else
			{	a += 3;
				// An escape cut short at the end of the text makes the whole decode fail.
				if(a <= z_n.length(s_si)) z_n.add_v(i_a, (byte)z_n.to_int(z_n.substring_s(s_si, a-2, 2), 16));
				else return false;
			}
		}
		byte[]	o_yx = new byte[z_n.count(i_a)];
		for(c=0; c<z_n.count(i_a); c++) o_yx[c] = (byte)z_n.get_n(i_a, c);
		zz_ni.s = z_n.trim_s(e.GetString(o_yx));
		return true;
	}
	public void test_v()
	{	if(!z_n.equal_b(z_n.test_s, "REAL"))
		{	console_write_v("<div class=\"purple\">");
			console_write_v("*(test)*(test)*(test)*(test)*(test)*(test)*(test)*(test)*(test)*(test)*<br>");
			console_write_v("*(test)*(test)*(test)*(test)*(test)*(test)*(test)*(test)*(test)*(test)*</div>");
		}
	}
	/// <summary>
	/// sw_cgi tracks the page: 1 head written, 2 body open, 3 closed; body and close are each
	/// written only once.
	/// </summary>
	public void body_v()
	{	if(1 == z_n.sw_cgi)
		{	z_n.sw_cgi = 2;
			console_write_v("</head><body>");
			test_v();
		}
	}
	public void end_v()
	{	body_v();
		if(2 == z_n.sw_cgi)
		{	z_n.sw_cgi = 3;
			test_v();
			console_write_v("</body></html>");
		}
	}
	public void error_v(string s_si)
	{	body_v();
		console_write_v("<br><div class=\"red\">" + s_si + "</div>");
	}
	/// <summary>
	/// Ensures the body is open, writes the HTML-encoded message in a red block and passes it to
	/// the error log.
	/// </summary>
	public void abort_v(string s_si)
	{	body_v();
		console_write_v("<div class=\"red\">");
		console_write_v("********************************************************************************<br>");
		console_write_v("**********************( program error )********************************************<br>");
		console_write_v(System.Net.WebUtility.HtmlEncode(s_si) + "<br>");
		console_write_v("********************************************************************************<br>");
		console_write_v("********************************************************************************</div>");
		z_mt_n.error_log_v(s_si);
	}
}
/// <summary>
/// One field's value, name, type code, screen position and lengths, with font and brushes taken
/// from the shared ii_z_l object.
/// </summary>
public class ii_data_l
{	public string	font_s;
	public System.Drawing.Font	Font_n = null;
	public System.Drawing.Brush	Brush_n = null;
	public System.Drawing.Brush	org_Brush_n = null;
	public string	data_s = "";
	public string	data_save_s = "";
	public string	name_s = "";
	public string	title_s = "";
	public string	select_s = "";
	public string	section1_s = "";
	public string	section2_s = "";
	public string	check1_s = "";
	public string	check2_s = "";
	public string	click_s = "";
	public string	message_s = "";
	public string	type1_s = " ";
	public string	alias_s = "";
	public string	where_s = "";
	public int		line = 0;
	public int		column = 0;
	public int		length0 = 0;
	public int		length1 = 0;
	public int		length2 = 0;
	public int		filler = 1;
	public int		left_cnt = -1;
	public char		mark1_c = ' ';
	public char		mark2_c = ' ';
	public string	mark3_s = "";
	public string	mark4_s = "";
	public int		mark5 = 0;
	public string	dictionary_check_s = "";
	public string	dictionary_table_s = "";
	public string	dictionary_left_s = "";
	public string	input_s = "";
	public char		type2_c = ' ';
	public ii_data_l(){}
	public ii_data_l(ii_z_l z_ni)
	{	init_v(z_ni);
	}
	public ii_data_l(string s_si, ii_z_l z_ni)
	{	init_v(z_ni);
		name_s = z_ni.to_upper_s(s_si);
	}
	public ii_data_l(string s1_si, string s2_si, string s_si, ii_z_l z_ni)
	{	init_v(z_ni);
		name_s = z_ni.to_upper_s(s1_si);
		data_s = s2_si;
		type1_s = z_ni.equal_b(s_si, "") ? " " : s_si;
	}
	public ii_data_l(string s1_si, string s2_si, string s_si, int line_ii, int column_ii, int length0_ii, int length1_ii, int length2_ii, ii_z_l z_ni)
	{	init_v(z_ni);
		name_s = z_ni.to_upper_s(s1_si);
		data_s = s2_si;
		type1_s = z_ni.equal_b(s_si, "") ? " " : s_si;
		line = line_ii;
		column = column_ii;
		length0 = length0_ii;
		length1 = length1_ii;
		length2 = length2_ii;
	}
	void init_v(ii_z_l z_ni)
	{
		font_s = z_ni.font_s;
		Font_n = z_ni.Font_n;
		org_color_v("N", z_ni);
	}
	/// <summary>
	/// Sets both the current and the original brush from the first letter of the trimmed code;
	/// color_v changes only the current one.
	/// </summary>
	public void org_color_v(string s_si, ii_z_l z_ni)
	{
		Brush_n = org_Brush_n = z_ni.Brush_n(z_ni.get_c(z_ni.trim_s(s_si), 0));
	}
	public void color_v(string s_si, ii_z_l z_ni)
	{	Brush_n = z_ni.Brush_n(z_ni.get_c(z_ni.trim_s(s_si), 0));
	}
	/// <summary>
	/// True when the value compares equal to data_save_s under this field's type code.
	/// </summary>
	public bool compare_save_b(string s_si, ii_z_l z_ni)
	{	ii_zz_l	w_zz = new ii_zz_l();
		if(0 == z_ni.compare(w_zz, s_si, z_ni.get_c(type1_s, 0), 0, 1, 0, data_save_s)) return true;
		return false;
	}
	int under_flow(string s_si, ii_z_l z_ni)
	{	z_ni.err_s = "Under Flow[" + name_s + "=" + s_si + "]" + length2;
		return 5;
	}
	/// <summary>
	/// For "+" or "-" types, a number with more decimals than length2 is cut and returns 5, and too
	/// many digits return 9; "F" parses a double with no length check; other types must fit length1
	/// unchanged.
	/// </summary>
	public int set_i(string s_si, ii_z_l z_ni)
	{	int		i = 0;
		int		rc = 0;
		do
		{	if(z_ni.equal_b(type1_s, "+", "-"))
			{	decimal	dd;
				dd	= z_ni.to_decimal_d(s_si, z_ni.get_c(type1_s, 0), z_ni.decimal_d(0), 1); if(!z_ni.return_b) return 9;
				data_s	= z_ni.numeric_revision_s(z_ni.to_string_s(dd));
				// i counts the characters before the decimal point, or the whole text when there
				// is none.
				if(-1 == (i = z_ni.index(data_s, '.')))
				{	i = z_ni.length(data_s);
					break;
				}
				if(0 == length2)
				{	data_s = z_ni.substring_s(data_s, 0, i);
					rc = under_flow(s_si, z_ni);
					break;
				}
				// With length2 2 and normalized text "123.456", the text is cut to "123.45" and 5
				// is returned unless the overflow check below fails.
				if(length2 < z_ni.length(data_s) - (i + 1))
				{	data_s = z_ni.substring_s(data_s, 0, i + 1 + length2);
					rc = under_flow(s_si, z_ni);
					break;
				}
				break;
			}
			if(z_ni.equal_b(type1_s, "F"))
			{	double	f;
				f	= z_ni.to_double_o(s_si, 1, 0); if(!z_ni.return_b) return 9;
				data_s	= z_ni.to_string_s(f);
				break;
			}
			data_s	= s_si;
			if(0 == length1) return 0;
			data_s	= z_ni.set_form_length_s(s_si, length1);
			if(!z_ni.equal_b(s_si, data_s)) {	z_ni.err_s = "Length Over[" + name_s + "=" + s_si + "]";	return 5;	}
			return 0;
		}
		while(false);
		// The width check counts the decimals as well and does not count a leading minus sign;
		// "123.45" with length1 5 and length2 2 gives 3 + 2 = 5, which fits.
		if(0 != length2) i += length2;
		if(z_ni.starts_with_b(s_si, "-")) i--;
		if(0 != length1) if(i > length1)
		{	z_ni.err_s = "Over Flow[" + name_s + "=" + s_si + "]" + length1; return 9;
		}
		return rc;
	}
}
