/// <summary>
/// Downloads the resource at the URL in the second argument into the file named by the first, then
/// writes a one-line status to a status file. A loop that runs once lets bad arguments break out
/// early. status_s is set before each step, so if an exception is thrown the status names the
/// failed step and adds the exception message. A successful run leaves "!!!" as the status.
/// </summary>
class igeturl_l {

    public static void Main(string[] arg_sxi) {

        string status_s = "??? ";
        string status_file_s = "\\I\\TMP\\IGETURL.TXT";

        byte[] buffer_yx = new byte[2048];
        int    length_i;

        try {
            // Every path through this body ends in break or an exception, so it runs once.
            while (true) {
                // With fewer than two arguments, the usage text is appended to the initial "??? "
                // and written to the default status file.
                if (2 > arg_sxi.Length) {
                    status_s += " OUTPUT_FILE INPUT_URL [ERROR_FILE(!!!=OK) [PROXY_SERVER(ADDRESS:PORT)]]";
                    break;
                }

                if (2 < arg_sxi.Length) {
                    status_file_s = arg_sxi[2];
                }

                status_s = "??? WebRequest.Create(" + arg_sxi[1] + ")";
                System.Net.HttpWebRequest    request_n;
                request_n = (System.Net.HttpWebRequest)System.Net.WebRequest.Create (arg_sxi[1]);

                if (3 < arg_sxi.Length) {
                    status_s = "??? WebProxy(" + arg_sxi[3] + ")";
                    // Passing true bypasses the proxy for local addresses.
                    request_n.Proxy = new System.Net.WebProxy(arg_sxi[3], true);
                }

                status_s = "??? GetResponse()";
                System.Net.HttpWebResponse   response_n;
                response_n = (System.Net.HttpWebResponse)request_n.GetResponse();

                status_s = "??? GetResponseStream()";
                System.IO.Stream             stream_n;
                stream_n = response_n.GetResponseStream();

                status_s = "??? FileStream(" + arg_sxi[0] + ")";
                System.IO.FileStream         output_n;
                // FileMode.Create empties any existing output file before the copy.
                output_n = new System.IO.FileStream (arg_sxi[0], System.IO.FileMode.Create);

                status_s = "??? Read & Write";
                while (true) {
                    length_i = stream_n.Read(buffer_yx, 0, buffer_yx.Length);
                    // Read returns 0 only at the end of the stream, and each chunk is at most 2048
                    // bytes.
                    if (0 == length_i) {
                        break;
                    }

                    output_n.Write(buffer_yx, 0, length_i);
                }

                status_s = "??? Colse()";
                stream_n.Close();
                response_n.Close();
                output_n.Close();

                status_s = "!!!";
                break;
            }
        } catch (System.Exception e_n) {
            status_s = status_s + " " + e_n.Message;
        }

        // Errors while writing the status are caught and ignored, so the status file may not be
        // written.
        try {
            System.IO.FileStream            status_stream_n;
            status_stream_n = new System.IO.FileStream (status_file_s, System.IO.FileMode.Create);
            System.IO.StreamWriter          status_writer_n;
            status_writer_n = new System.IO.StreamWriter (status_stream_n, System.Text.Encoding.UTF8);
            status_writer_n.WriteLine (status_s);
            status_writer_n.Close();
            status_stream_n.Close();
        } catch (System.Exception) {
        }

    }

}
