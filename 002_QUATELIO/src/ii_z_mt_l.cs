public partial class ii_z_mt_l {
  public ii_z_l z_n { get { return Session; } }
  public ScreenControl sc_n { get { return Screen; } }

public ii_db_l db_n=new ii_db_l();
public ii_cgi_l cgi_n=null;
public string jobg_begin_time_s="";
public string jobg_begin_job_s="";
public string jobg_begin_menu_s="";
public string status_s="";
public string begin_time_s="";
public string end_time_s="";
public string message_s="";
public string jobg_job_s="";
/// <summary>
/// Each old_ field holds the last value written by update_time, which adds a column to the UPDATE
/// only when the current value differs from it.
/// </summary>
private string old_jobg_begin_time_s="";
private string old_jobg_begin_job_s="";
private string old_jobg_begin_menu_s="";
private string old_end_time_s="";
private string old_end_job_s="";
private string old_end_menu_s="";
/// <summary>
/// Starts as "*" while the other old_ fields start empty, so the first update_time compares its
/// message against "*" rather than against an empty string.
/// </summary>
private string old_message_s="*";
private string now_time="";
/// <summary>
/// Pre-incremented for each inserted row, so the first log row of this instance gets count 1.
/// </summary>
private int countup=0;
public ii_z_mt_l(ii_z_l z_ni) { set_v(z_ni); }

public int insert_time_log(string start_time_si, string job_si, string mark_si, string log_si) {
    //============================================================== INSERT
    now_time=z_n.date_time_s(z_n.date_time_now_s(),0);
    // now_time is already refreshed above even when this returns 0 without inserting, in TEST mode
    // or when sw_cgi is nonzero.
    if(z_n.equal_b(z_n.test_s,"TEST") || 0!=z_n.sw_cgi) return 0;
    // ZZZZZZ_MENU0 takes the first four characters of job_si, while ZZZZZZ_JOB takes the whole
    // string.
    return(sql_n.sql_dbo_zzzz("INSERT INTO "+sql_n.m_real_dbo_zzzzzz_s()+"_I_TIME_LOG_TABLE("+
z_insert_name_s()+",ZZZZZZ_NOW_TIME,ZZZZZZ_HH,ZZZZZZ_MIN,ZZZZZZ_MENU0,ZZZZZZ_COUNT,ZZZZZZ_BEGIN_TIME,"+
"ZZZZZZ_START_TIME,ZZZZZZ_JOB,ZZZZZZ_MARK,ZZZZZZ_LOG)VALUES("+
z_insert_value_s()+",'"+now_time+"','"+z_n.hh_s+"',"+sql_char_s(z_n.mm_s)+",'"+sql_string_s(z_n.substring_s(job_si,0,4))+"',"+(++countup)+","+sql_char_s(jobg_begin_time_s)+","+
sql_char_s(start_time_si)+",'"+sql_string_s(job_si)+"',"+sql_char_s(mark_si)+","+sql_nchar_s(log_si)+")"));
}

public int update_time(string status_si, string message_si) {
  string s;
  if(0 != z_n.sw_cgi) {
      // In CGI mode no table update is made; only an "ERROR" status has an effect, passing the
      // message to cgi_n.abort_v.
      if(z_n.equal_b(status_si,"ERROR")) cgi_n.abort_v(message_si);
      return 0;
  }

 //================================================================= UPDATE
  s="UPDATE "+sql_n.m_real_dbo_zzzzzz_s()+"_I_TIME_TABLE SET ZZZZZZ_"+z_n.test_s+"_STATUS="+sql_char_s(status_si);
  // Each assignment inside the concatenation updates the cache while the statement is built,
  // before it is executed.
  if(!z_n.equal_b(old_jobg_begin_time_s,jobg_begin_time_s))
      s+=",ZZZZZZ_"+z_n.test_s+"_BEGIN_TIME="+sql_char_s(old_jobg_begin_time_s=jobg_begin_time_s);
  if(!z_n.equal_b(old_jobg_begin_job_s,jobg_begin_job_s))
      s+=",ZZZZZZ_"+z_n.test_s+"_BEGIN_JOB="+sql_char_s(old_jobg_begin_job_s=jobg_begin_job_s);
  if(!z_n.equal_b(old_jobg_begin_menu_s,jobg_begin_menu_s))
      s+=",ZZZZZZ_"+z_n.test_s+"_BEGIN_MENU="+sql_nchar_s(old_jobg_begin_menu_s=jobg_begin_menu_s);
  if(!z_n.equal_b(old_end_time_s,end_time_s)) 
      s+=",ZZZZZZ_"+z_n.test_s+"_END_TIME="+sql_char_s(old_end_time_s=end_time_s);
  if(!z_n.equal_b(old_end_job_s,z_n.job_s)) 
      s+=",ZZZZZZ_"+z_n.test_s+"_END_JOB="+sql_char_s(old_end_job_s=z_n.job_s);
  if(!z_n.equal_b(old_end_menu_s,z_n.job_name_s))
      s+=",ZZZZZZ_"+z_n.test_s+"_END_MENU="+sql_nchar_s(old_end_menu_s=z_n.job_name_s);
  if(!z_n.equal_b(old_message_s,message_si))
      s+=",ZZZZZZ_"+z_n.test_s+"_MESSAGE="+sql_nchar_s(old_message_s=message_si);
  // The target row is picked by the session's hour and minute, and every column name embeds
  // test_s.
  return(sql_n.sql_dbo_zzzz(s+" WHERE ZZZZZZ_HH="+sql_char_s(z_n.hh_s)+" AND ZZZZZZ_MIN="+sql_char_s(z_n.mm_s)));
}

public void time_send_v(string start_time_si, string job_si, string mark_si, string log_si) {
 insert_time_log(start_time_si,job_si,mark_si,log_si);
 // The log row is still attempted in CGI mode, but the socket send and the sleep_v(3000) pause are
 // skipped.
 if(0 != z_n.sw_cgi) return;
 socket_n.send("99","",log_si,z_n); // SOCKET PRINT
 z_n.sleep_v(3000);
}

}
