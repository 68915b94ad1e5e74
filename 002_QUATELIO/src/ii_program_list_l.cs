/// <summary>
/// Keeps a stack of ii_program_l objects in list a, with z_mt_n.program_n set to the top one after
/// each add or delete. add_last_v builds a new program, passing the previous top (or null) to it,
/// and pushes it. del_last_v closes the current program's readers, writers and serial ports, pops
/// the last entry, and repoints program_n. The constructor pushes one program at once.
/// </summary>
public class ii_program_list_l {
	//Required(ii_z_l, ii_z_mt_l)//Recommend(z_n, z_mt_n)
	private ii_z_l z_n;//Injection
	private ii_z_mt_l z_mt_n;//Injection

	public System.Collections.ArrayList a=new System.Collections.ArrayList();

	public ii_program_list_l(ii_z_l z_ni,ii_z_mt_l z_mt_ni){
		this.z_n=z_ni;
		this.z_mt_n=z_mt_ni;

		this.add_last_v();
	}

	public void del_last_v(){
		if(0<this.z_n.count(this.a)){
			this.z_mt_n.program_n.read1_n.close_v();
			this.z_mt_n.program_n.read2_n.close_v();

			this.z_mt_n.program_n.write1_n.close_v();
			this.z_mt_n.program_n.write2_n.close_v();

			if(null!=this.z_mt_n.program_n.serialport1_n){
				this.z_mt_n.program_n.serialport1_n.close_v();
				this.z_mt_n.program_n.serialport1_n=null;
			}
			if(null!=this.z_mt_n.program_n.serialport2_n){
				this.z_mt_n.program_n.serialport2_n.close_v();
				this.z_mt_n.program_n.serialport2_n=null;
			}
			this.z_n.remove_v(this.a,this.z_n.count(this.a)-1);//del_last_ai
		}
		// This runs even when the list was already empty, leaving program_n null.
		this.z_mt_n.program_n=0<this.z_n.count(this.a)?(ii_program_l)this.z_n.get_n(this.a,this.z_n.count(this.a)-1):null;
	}

	public void add_last_v(){
		this.z_mt_n.program_n=new ii_program_l(this.z_n,this.z_mt_n,0<this.z_n.count(this.a)?(ii_program_l)this.z_n.get_n(this.a,this.z_n.count(this.a)-1):null);
		this.z_n.add_v(this.a,this.z_mt_n.program_n);
	}
}
