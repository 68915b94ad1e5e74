class igeturl_l {

    public static void Main(string[] arg_sxi) {

        string req_strs = "??? ";
        string opt_strs = "\\I\\TMP\\IGETURL.TXT";

        byte[] rdat_sxi       = new byte[2048];
        int    rlen_sxi;

        try {
            while (true) {
                if (2 > arg_sxi.Length) {
                    req_strs += " OUTPUT_FILE INPUT_URL [ERROR_FILE(!!!=OK) [PROXY_SERVER(ADDRESS:PORT)]]";
                    break;
                }

                if (2 < arg_sxi.Length) {
                    opt_strs = arg_sxi[2];
                }

                req_strs = "??? WebRequest.Create(" + arg_sxi[1] + ")";
                System.Net.HttpWebRequest    req_http_sxi;
                req_http_sxi = (System.Net.HttpWebRequest)System.Net.WebRequest.Create (arg_sxi[1]);

                if (3 < arg_sxi.Length) {
                    req_strs = "??? WebProxy(" + arg_sxi[3] + ")";
                    System.Net.WebProxy          wpro_sxi;
                    wpro_sxi = new System.Net.WebProxy(arg_sxi[3], true);
                    req_http_sxi.Proxy = wpro_sxi;
                }

                req_strs = "??? GetResponse()";
                System.Net.HttpWebResponse   res_http_sxi;
                res_http_sxi = (System.Net.HttpWebResponse)req_http_sxi.GetResponse();

                req_strs = "??? GetResponseStream()";
                System.IO.Stream             rsm_tcp_sxi;
                rsm_tcp_sxi  = res_http_sxi.GetResponseStream();

                req_strs = "??? FileStream(" + arg_sxi[0] + ")";
                System.IO.FileStream         fsm_out_sxi;
                fsm_out_sxi  = new System.IO.FileStream (arg_sxi[0], System.IO.FileMode.Create);

                req_strs = "??? Read & Write";
                while (true) {
                    rlen_sxi = rsm_tcp_sxi.Read(rdat_sxi, 0, 2048);
                    if (0 == rlen_sxi) {
                        break;
                    }

                    fsm_out_sxi.Write(rdat_sxi, 0, rlen_sxi);
                }

                req_strs = "??? Colse()";
                rsm_tcp_sxi.Close();
                res_http_sxi.Close();
                fsm_out_sxi.Close();

                req_strs = "!!!";
                break;
            }
        } catch (System.Exception err_sxi) {
            req_strs = req_strs + " " + err_sxi.Message;
        }

        try {
            System.IO.FileStream            fsm_log_sxi;
            fsm_log_sxi = new System.IO.FileStream (opt_strs, System.IO.FileMode.Create);
            System.IO.StreamWriter          ofp_log_sxi;
            ofp_log_sxi = new System.IO.StreamWriter (fsm_log_sxi, System.Text.Encoding.GetEncoding (65001));
            ofp_log_sxi.WriteLine (req_strs);
            ofp_log_sxi.Close();
            fsm_log_sxi.Close();
        } catch (System.Exception) {
        }

    }

}
