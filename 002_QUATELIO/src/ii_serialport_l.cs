using System;
using System.IO.Ports;

    public class ii_serialport_l{
        ii_z_l z_n;
        System.IO.Ports.SerialPort SerialPort_n = null;
        public string file_s = "";
        public string data_s = "";
        public ii_serialport_l(ii_z_l z_ni){
            z_n = z_ni;
        }
        public bool write_b(string data_si){
            if (null == SerialPort_n)
                {z_n.err_s = "Write/Not Open";
                return false;}
            try{
                SerialPort_n.Write(data_si);
            }
            catch (System.Exception l_e){
                z_n.err_s = "write_b(" + file_s + ")" + l_e.Message;
                this.close_v();
                return false;
            }
            return true;
        }
        public int read(int i_ii){
            if (null == SerialPort_n)
                {z_n.err_s = "serialport/Not Open";
                return 5;}
            try{
                char[] l_cs;
                l_cs = new char[i_ii];
                int l_i = SerialPort_n.Read(l_cs, 0, i_ii);
                data_s = new string(l_cs, 0, l_i);
            }
            catch (System.Exception l_e){
                z_n.err_s = "serialport(" + file_s + ")" + l_e.Message;
                this.close_v();
                return 5;
            }
            return 0;
        }
        public bool open_b(string s1_si, string s2_si){
            if (!(null == SerialPort_n))
                {z_n.err_s = "serialport(" + file_s + ")/serialporty open";
                return false;}
            string[] l_s2_ns;
            l_s2_ns = z_n.split_sx(s1_si, ',');
            file_s = l_s2_ns[0];
            int l_i;
            l_i = 9600;
            if (1 < z_n.count(l_s2_ns))
            {
                l_i = z_n.to_int(l_s2_ns[1], '-', 0, 1);
                if (!z_n.return_b)
                    return false;
            }
            System.IO.Ports.Parity l_x;
            string l_s;
            l_s = 2 < z_n.count(l_s2_ns) ? z_n.to_upper_s(l_s2_ns[2]) : "NONE";
            switch (l_s){
                case "EVEN":
                    l_x = System.IO.Ports.Parity.Even;
                    break;
                case "MARK":
                    l_x = System.IO.Ports.Parity.Mark;
                    break;
                case "NONE":
                    l_x = System.IO.Ports.Parity.None;
                    break;
                case "ODD":
                    l_x = System.IO.Ports.Parity.Odd;
                    break;
                case "SPACE":
                    l_x = System.IO.Ports.Parity.Space;
                    break;
                default:
                    z_n.err_s = "serialport(Parity=" + l_s2_ns[2] + ")(EVEN,MARK,NONE,ODD,SPACE) Error";
                    return false;}
            int l_i2;
            l_i2 = 8;
            if (3 < z_n.count(l_s2_ns))
            {
                l_i2 = z_n.to_int(l_s2_ns[3], '-', 0, 1);
                if (!z_n.return_b)
                    return false;
            }
            System.IO.Ports.StopBits l_x2;
            l_s = 4 < z_n.count(l_s2_ns) ? z_n.to_upper_s(l_s2_ns[4]) : "ONE";
            switch (l_s){
                case "NONE":
                    l_x2 = System.IO.Ports.StopBits.None;
                    break;
                case "ONE":
                    l_x2 = System.IO.Ports.StopBits.One;
                    break;
                case "ONEPOINTFIVE":
                    l_x2 = System.IO.Ports.StopBits.OnePointFive;
                    break;
                case "TWO":
                    l_x2 = System.IO.Ports.StopBits.Two;
                    break;
                default:
                    z_n.err_s = "serialport(StopBits=" + l_s2_ns[4] + ")(NONE,ONE,ONEPOINTFIVE,TWO) Error";
                    return false;}
            try{
                SerialPort_n = new System.IO.Ports.SerialPort(file_s, l_i, l_x, l_i2, l_x2);
                if (!z_n.equal_b(s2_si, ""))
                    SerialPort_n.Encoding = z_n.Encoding_n(s2_si);
                SerialPort_n.Open();
                SerialPort_n.DtrEnable = true;
                SerialPort_n.RtsEnable = true;
            }
            catch (System.Exception l_e){
                z_n.err_s = "serialport(" + file_s + ")" + l_e.Message;
                this.close_v();
                SerialPort_n = null;
                return false;
            }
            return true;
        }
        public void close_v(){
            try{
                if (!(null == SerialPort_n)){
                    SerialPort_n.Close();
                    SerialPort_n.Dispose();
                    SerialPort_n = null;}
            }
            catch (System.Exception){}
        }
    }
