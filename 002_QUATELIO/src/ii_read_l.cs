/// <summary>
/// Reads a text file line by line: open_b must succeed before read, and close_v releases the file
/// and allows a new open. read returns 0 with the line in data_s, 1 at end of file with data_s set
/// to "", or 5 with the message in z_n.err_s.
/// </summary>
public class ii_read_l {
	//Required(ii_z_l)//Recommend(z_n)
	private ii_z_l z_n;//Injection

	/// <summary>
	/// Set to 1 only by a successful open_b and back to 0 by close_v; read and open_b check it.
	/// </summary>
	private int sw=0;//run_off/on
	private System.IO.FileStream FileStream_n=null;
	private System.IO.StreamReader StreamReader_n=null;
	//property
	public string file_s="";
	public string data_s="";//none

	public int read(){
		if(0==this.sw){
			this.z_n.err_s="READ?_OPEN is not found";
			return 5;//Error
		}else{
			try{
			for(;;)
			{
				// At end of file ReadLine gives null, so data_s is reset to "" rather than left
				// null.
				if(null==(this.data_s=this.StreamReader_n.ReadLine())){
					this.data_s="";
					return 1;//nothing.
				}
				//a line holding only EOF (ASCII 26) is skipped
				if(1==this.z_n.length(this.data_s)&&26==this.z_n.get_c(this.data_s,0)){
				}else{
					break;
				}
			}
			}catch(System.Exception e){
				this.z_n.err_s="READ?_NEXT("+this.file_s+") is not right ("+this.z_n.message_s(e)+")";
				// After a read failure the file is closed, so further read calls report that it is
				// not open.
				this.close_v();
				return 5;//Error
			}
			return 0;//OK
		}
	}

	public ii_read_l(ii_z_l z_ni){
		this.z_n=z_ni;
	}

	//true/false
	public bool open_b(string file_si,string encoding_si){
		if(1==this.sw){
			this.z_n.err_s="READ?_OPEN{"+this.file_s+"} is not right (Already open)";
			return false;
		}else{
			this.file_s=file_si;
			try{
				// A "/" encoding is looked up as ""; a null result aborts the open.
				System.Text.Encoding Encoding_n=this.z_n.Encoding_n(this.z_n.equal_b(encoding_si,"/")?"":encoding_si);
				if(null==Encoding_n)return false;//err

				// FileShare.ReadWrite lets other handles keep reading and writing the file while
				// it is open here.
				this.FileStream_n=System.IO.File.Open(this.file_s,System.IO.FileMode.Open,System.IO.FileAccess.Read,System.IO.FileShare.ReadWrite);

				// An empty encoding, or "/" when os_c is not 'W', uses StreamReader's default
				// UTF-8 with byte-order-mark detection; otherwise the looked-up encoding is used.
				if(this.z_n.equal_b(encoding_si,"")||(this.z_n.equal_b(encoding_si,"/")&&'W'!=this.z_n.os_c))
					this.StreamReader_n=new System.IO.StreamReader(this.FileStream_n);
				else this.StreamReader_n=new System.IO.StreamReader(this.FileStream_n,Encoding_n);
			}catch(System.Exception e){
				this.z_n.err_s="READ?_OPEN{"+this.file_s+"} is not right ("+this.z_n.message_s(e)+")";
				// Releases the FileStream if it opened but the StreamReader could not be built.
				this.close_v();
				return false;
			}
			this.sw=1;//run_on
			return true;
		}
	}

	/// <summary>
	/// Each close sits in its own try, so a failing reader close still lets the stream close; it
	/// also works when nothing is open.
	/// </summary>
	public void close_v(){
		try{
			if(null!=this.StreamReader_n){
				this.StreamReader_n.Close();
				this.StreamReader_n=null;
			}
		}catch(System.Exception e){}
		try{
			if(null!=this.FileStream_n){
				this.FileStream_n.Close();
				this.FileStream_n=null;
			}
		}catch(System.Exception e){}
		this.sw=0;//run_off
	}
}
