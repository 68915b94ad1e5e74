    /// <summary>
    /// Wraps System.IO.Ports.SerialPort in the program's error convention: failures set z_n.err_s
    /// and return false or 5 instead of throwing. open_b has to succeed before write_b or read. An
    /// exception in either closes the port, and later calls then report it as not open until open_b
    /// runs again. data_s holds the text of the last read, and file_s holds the port name taken
    /// from the settings.
    /// </summary>
    public class ii_serialport_l{
        ii_z_l z_n;
        System.IO.Ports.SerialPort SerialPort_n = null;
        public string file_s = "";
        public string data_s = "";
        public ii_serialport_l(ii_z_l z_ni){
            z_n = z_ni;
        }
        /// <summary>
        /// Sends the string through the port's encoding with no line ending added.
        /// </summary>
        public bool write_b(string data_si){
            if (null == SerialPort_n)
                {z_n.err_s = "Write/Not Open";
                return false;}
            try{
                SerialPort_n.Write(data_si);
            }
            catch (System.Exception e_ni){
                z_n.err_s = "write_b(" + file_s + ")" + e_ni.Message;
                this.close_v();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads at most i_ii characters into data_s. SerialPort.Read returns what is available,
        /// which may be fewer than i_ii, and waits until at least one character arrives or
        /// ReadTimeout passes.
        /// </summary>
        public int read(int i_ii){
            if (null == SerialPort_n)
                {z_n.err_s = "serialport/Not Open";
                return 5;}
            try{
                char[] buffer_cx;
                buffer_cx = new char[i_ii];
                int read_i = SerialPort_n.Read(buffer_cx, 0, i_ii);
                data_s = new string(buffer_cx, 0, read_i);
            }
            catch (System.Exception e_ni){
                z_n.err_s = "serialport(" + file_s + ")" + e_ni.Message;
                this.close_v();
                return 5;
            }
            return 0;
        }
        /// <summary>
        /// settings_si is "port,baud,parity,databits,stopbits", and missing trailing fields default
        /// to 9600, NONE, 8 and ONE. For example, "COM1,19200" opens at 19200 baud with no parity,
        /// 8 data bits and one stop bit. Calling open_b while a port is already open fails.
        /// </summary>
        public bool open_b(string settings_si, string encoding_si){
            if (!(null == SerialPort_n))
                {z_n.err_s = "serialport(" + file_s + ")/serialporty open";
                return false;}
            string[] settings_sx;
            settings_sx = z_n.split_sx(settings_si, ',');
            file_s = settings_sx[0];
            int baud_rate_i;
            baud_rate_i = 9600;
            if (1 < z_n.count(settings_sx))
            {
                baud_rate_i = z_n.to_int(settings_sx[1], '-', 0, 1);
                if (!z_n.return_b)
                    return false;
            }
            System.IO.Ports.Parity parity_n;
            string word_s;
            // Parity and stop-bit words are upper-cased, so "even" is accepted.
            word_s = 2 < z_n.count(settings_sx) ? z_n.to_upper_s(settings_sx[2]) : "NONE";
            switch (word_s){
                case "EVEN":
                    parity_n = System.IO.Ports.Parity.Even;
                    break;
                case "MARK":
                    parity_n = System.IO.Ports.Parity.Mark;
                    break;
                case "NONE":
                    parity_n = System.IO.Ports.Parity.None;
                    break;
                case "ODD":
                    parity_n = System.IO.Ports.Parity.Odd;
                    break;
                case "SPACE":
                    parity_n = System.IO.Ports.Parity.Space;
                    break;
                // Reached only when a third field was given, since the "NONE" default matches, so
                // settings_sx[2] is in range here; the same holds for settings_sx[4] below.
                default:
                    z_n.err_s = "serialport(Parity=" + settings_sx[2] + ")(EVEN,MARK,NONE,ODD,SPACE) Error";
                    return false;}
            int data_bits_i;
            data_bits_i = 8;
            if (3 < z_n.count(settings_sx))
            {
                data_bits_i = z_n.to_int(settings_sx[3], '-', 0, 1);
                if (!z_n.return_b)
                    return false;
            }
            System.IO.Ports.StopBits stop_bits_n;
            word_s = 4 < z_n.count(settings_sx) ? z_n.to_upper_s(settings_sx[4]) : "ONE";
            switch (word_s){
                case "NONE":
                    stop_bits_n = System.IO.Ports.StopBits.None;
                    break;
                case "ONE":
                    stop_bits_n = System.IO.Ports.StopBits.One;
                    break;
                case "ONEPOINTFIVE":
                    stop_bits_n = System.IO.Ports.StopBits.OnePointFive;
                    break;
                case "TWO":
                    stop_bits_n = System.IO.Ports.StopBits.Two;
                    break;
                default:
                    z_n.err_s = "serialport(StopBits=" + settings_sx[4] + ")(NONE,ONE,ONEPOINTFIVE,TWO) Error";
                    return false;}
            try{
                SerialPort_n = new System.IO.Ports.SerialPort(file_s, baud_rate_i, parity_n, data_bits_i, stop_bits_n);
                // An empty encoding name keeps the SerialPort default.
                if (!z_n.equal_b(encoding_si, ""))
                    SerialPort_n.Encoding = z_n.Encoding_n(encoding_si);
                SerialPort_n.Open();
                // DTR and RTS are raised only after Open succeeds.
                SerialPort_n.DtrEnable = true;
                SerialPort_n.RtsEnable = true;
            }
            catch (System.Exception e_ni){
                z_n.err_s = "serialport(" + file_s + ")" + e_ni.Message;
                this.close_v();
                // Cleared here as well, because close_v leaves the field set when Close or Dispose
                // throws.
                SerialPort_n = null;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Exceptions from Close or Dispose are ignored, and in that case SerialPort_n keeps its
        /// value.
        /// </summary>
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
