/*
 * Moves short notices and files between machines over sockets. send puts a 15-character check
 * value, a fixed-width header and a message into one UDP datagram for each listed host. receive
 * binds a UDP port, and a background thread (receive_v) accepts the first datagram whose check
 * value and test field match, copies its fields onto the ii_z_l object and calls the screen's
 * timer. client opens a TCP connection to the configured server, sends a signed command line, then
 * hands the socket to read (upload) or write (download), which move 1024-byte chunks each prefixed
 * with '0' and acknowledged with '0'. receive, receive_v and receive_cancel share the receive
 * socket field, and clearing it stops the listener.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.IO;

public class ii_socket_l
{
  /// <summary>
  /// Sends to each ';'-separated name in name_si in turn, and an empty name resolves to this
  /// machine's host name. A failure on one target adds the target in parentheses and the reason to
  /// z_ni.err_s, then the loop moves on to the next name. So the result is 1 if any target failed,
  /// and 0 only when every send succeeded. The port is "654" followed by no2_si, so no2_si "01"
  /// gives port 65401.
  /// </summary>
  public int send(string no2_si, string name_si, string message_si, ii_z_l z_ni)
  {
    int return_i = 0;
    ii_z_l z_l = z_ni;
    Socket Socket_a = null;
    string ip_s;
    byte[]
      send_yx = new byte[1026];
    int port_i;
    string tmp_s = "";
    int i_i = 0;
    string[] name_sx = z_ni.split_sx(name_si, ';');
    z_ni.err_s = "";

    send_yx[0] = (byte) '0';

    // SEND_I does the work, ERR_I still shuts the socket down, and FINISH_I (set after a resolve
    // or setup exception) only closes it.
    const  int
      SEND_I = 0,
      ERR_I = 1,
      FINISH_I = 2;
    int step_i = SEND_I;
    while (true)
    {
      if (SEND_I == step_i)
      {
        ip_s = z_ni.trim_s(name_sx[i_i]);
        try
        {
          port_i = z_ni.to_int("654" + no2_si); 
          IPHostEntry HostEntry_a = Dns.GetHostEntry(
			  (z_ni.equal_b(ip_s, "")) ? Dns.GetHostName() : ip_s);
          // Addresses are tried from last to first, and the first socket that reports Connected is
          // kept. For UDP, Connect only fixes the default destination.
          for (int i = HostEntry_a.AddressList.Length - 1; 0 <= i; i--)
          {
            IPEndPoint ep = new IPEndPoint(HostEntry_a.AddressList[i], port_i);
            Socket s = new Socket(
                ep.AddressFamily,
                SocketType.Dgram,ProtocolType.Udp);
            s.Connect(ep);

            if (s.Connected)  
            {
              Socket_a = s;
              break;
            }
          }
        }
        catch(Exception e)
        {
          z_ni.err_s = z_ni.err_s + "(" + ip_s + ")" + z_ni.message_s(e);
          return_i = 1;
          step_i = FINISH_I;
          continue;
        }
        if ((null == Socket_a) || (!Socket_a.Connected))
        {
          z_ni.err_s = z_ni.err_s + "(" + ip_s + ")send{} Connect()";
          return_i = 1;
          step_i = ERR_I;
          continue;
        }

        // The header fields have widths 2, 4, 8, 10, 8 and 15 (47 characters), followed by the
        // message set to 128. receive_v cuts datagrams with the same widths, so a change on one
        // side needs the same change on the other.
        tmp_s = z_ni.fix_form_length_s(z_ni.lang_s, 2)
              + z_ni.fix_form_length_s(z_ni.test_s, 4)
              + z_ni.fix_form_length_s(z_ni.system_s, 8)
              + z_ni.fix_form_length_s(z_ni.job_s, 10)
              + z_ni.fix_form_length_s(z_ni.person_s, 8)
              + z_ni.fix_form_length_s(z_ni.to_upper_s(z_ni.machine_name_s()), 15)
              + z_ni.set_form_length_s(message_si, 128);
        // The 15-character value from pwd15_setup_s over the body goes in front. receive_v
        // recomputes it from everything after the first 15 characters and drops the datagram if
        // they differ.
        tmp_s = ii_password_l.pwd15_setup_s(z_l, tmp_s) + tmp_s;
        send_yx = z_ni.to_utf8_yx(tmp_s);
        try
        {
          Socket_a.Send(send_yx, send_yx.Length, SocketFlags.None);
        }
        catch(Exception e)
        {
          z_ni.err_s = z_ni.err_s + "(" + ip_s + ")" + z_ni.message_s(e);
          return_i = 1;
          step_i = ERR_I;
          continue;
        }
      }

      // Shutdown runs after a normal send or an ERR_I failure, but not after FINISH_I.
      if (ERR_I >= step_i)
      {
        if (null != Socket_a)
        {
          Socket_a.Shutdown(SocketShutdown.Both);
        }
      }

      if (null != Socket_a)
      {
        Socket_a.Close();
        Socket_a = null;
      }

      // i_i advances after every target, whatever the outcome, and the step resets so the next
      // name starts fresh.
      if(++i_i >= z_ni.count(name_sx))
      {
        break;
      }
      step_i = SEND_I;
    }
    return return_i;
  }
  /// <summary>
  /// Streams a local file to the peer. Each frame is a '0' byte plus up to 1024 file bytes, and the
  /// peer must reply starting with '0' before the next frame goes out. At end of file a frame of
  /// just '0' is sent. For example, a 2500-byte file goes out as frames of 1025, 1025 and 453
  /// bytes, then a 1-byte end frame. Returns 0 on success, -1 on a file error and 1 on a socket
  /// error or refusal, with the reason in z_ni.err_s.
  /// </summary>
  public int read(
    Socket Socket_ni,
    string file_si,
    ii_z_l z_ni)
  {

    FileStream FileStream_n = null;
    BinaryReader BinaryReader_n = null;
    byte[]
      recv_yx =  new byte[1026],
      send_yx = new byte[1026];
    int
      recv_i,
      head_size_i = 1,
      return_i = 0,
      open_err_i =0;

    // Byte 0 stays '0' in every frame, and file data always starts at offset 1.
    send_yx[0] = (byte) '0';

    try
    {
      FileStream_n = File.Open(
                      file_si,
                      FileMode.Open,
                      FileAccess.Read,
                      FileShare.Read
                      );
      BinaryReader_n = new BinaryReader(FileStream_n);
    }
    catch (Exception e)
    {
      z_ni.err_s = z_ni.message_s(e);
      return_i = -1;
      open_err_i =1;
    }
    while (0 == open_err_i)
    {
      try
      {
        head_size_i = BinaryReader_n.Read(send_yx, 1, 1024) + 1;
      }
      catch (Exception e)
      {
        z_ni.err_s = z_ni.message_s(e);
        return_i = -1;
        break;
      }
      try
      {
        Socket_ni.Send(send_yx, head_size_i, SocketFlags.None);
        recv_i = Socket_ni.Receive(recv_yx, recv_yx.Length, SocketFlags.None);
      }
      catch (Exception e)
      {
        z_ni.err_s = z_ni.message_s(e);
        return_i = 1;
        break;
      }
      // A closed connection or a reply not starting with '0' counts as a refusal, and any bytes
      // after the first are the peer's error text.
      if (0 == recv_i || '0' != recv_yx[0])
      {
        if (1 < recv_i)
          z_ni.err_s = z_ni.to_utf8_s(recv_yx, 1, recv_i - 1);
        else
          z_ni.err_s = "";

        return_i = 1;
        break;
      }
      // Stops only after the end frame has been acknowledged.
      if (1 == head_size_i)
      {
        break;
      }
    }

    try
    {
      if (null != BinaryReader_n)
        BinaryReader_n.Close();
      if (null != FileStream_n)
        FileStream_n.Close();
    }
    catch (Exception e)
    {
    }

    return return_i;
  }

  /// <summary>
  /// Receives a file, mirroring read. Each frame must start with '0', its remaining bytes are
  /// appended to file_si, and each data frame is answered with a single '0'. A one-byte frame ends
  /// the transfer without a reply. The file is created only when the first valid frame arrives, so
  /// an early refusal leaves no file. Return codes match read.
  /// </summary>
  public int write(
    Socket Socket_ni,
    string file_si,
    ii_z_l z_ni)
  {
    FileStream FileStream_n = null;
    BinaryWriter BinaryWriter_n = null;
    int
      recv_i,
      head_size_i = 1,
      return_i = 0;
    bool
      delete_file_b=false;

    byte[]
      recv_yx = new byte[1026],
      send_yx = new byte[1026];

    send_yx[0] = (byte) '0';

    while (0 == return_i)
    {
      try
      {
        recv_i = Socket_ni.Receive(recv_yx, recv_yx.Length, SocketFlags.None);
      }
      catch (Exception e)
      {
        z_ni.err_s = z_ni.message_s(e);
        return_i = 1;
        break;
      }

      if (0 == recv_i || '0' != recv_yx[0])
      {
        if (1 < recv_i)
          z_ni.err_s = z_ni.to_utf8_s(recv_yx, 1, recv_i - 1);
        else
          z_ni.err_s = "";

        return_i = 1;
        break;
      }

      if ( null == FileStream_n)
      {
        try
        {
          FileStream_n = new FileStream(
                      file_si,
                      FileMode.Create,
                      FileAccess.Write,
                      FileShare.Read
                      );
          BinaryWriter_n = new BinaryWriter(FileStream_n);
        }
        catch (Exception e)
        {
          z_ni.err_s = z_ni.message_s(e);
          return_i = -1;
          break;
        }
        // Records that this call created the file, so a failed transfer deletes the partial file
        // below.
        delete_file_b=true;
      }
      if (1 >= recv_i)
      {
        break;
      }

      try
      {
        BinaryWriter_n.Write(recv_yx, 1, recv_i - 1);
      }
      catch (Exception e)
      {
        z_ni.err_s = z_ni.message_s(e);
        return_i = -1;
        break;
      }

      try
      {
        Socket_ni.Send(send_yx, head_size_i, SocketFlags.None);
      }
      catch (Exception e)
      {
        z_ni.err_s = z_ni.message_s(e);
        return_i = 1;
        break;
      }
    }

    try
    {
      if (null != BinaryWriter_n)
        BinaryWriter_n.Close();
      if (null != FileStream_n)
        FileStream_n.Close();
      // A partial file is removed after any failure, but only if this call created it; close and
      // delete errors are ignored.
      if ((0 != return_i)&&(delete_file_b))
        z_ni.delete_file_b(file_si, "");
    }
    catch (Exception e)
    {
    }

    return return_i;
  }

  /// <summary>
  /// Runs one TCP exchange with z_ni.server_name_s on SERVICE_PORT_NO. The loop body runs once and
  /// uses break to jump to cleanup, and step_i decides whether the socket is shut down before
  /// closing. SERVER_PUT uploads the temp-dir file through read, SERVER_BAT only waits for
  /// acceptance, and any other command downloads into the temp-dir file through write.
  /// </summary>
  public int client(
    string cmd_si,
    string path_si,
    string file_si,
    ii_z_l z_ni,
    ii_z_mt_l z_mt_ni)
  {
    Socket Socket_a = null;
    byte[]
      recv_yx = new byte[1026],
      send_yx = new byte[1026];

    string
      file_a_s = "",
      socket_message_s = "";

    int
      recv_i,
      return_i = 0;
    int i;
    IPHostEntry HostEntry_a = null;

    send_yx[0] = (byte) '0';

    const  int
      TRY_I = 0,
      ERR_I = 1,
      FINISH_I=2;
    int step_i = TRY_I;
    while (true)
    {
      try
      {
        HostEntry_a = Dns.GetHostEntry(z_ni.server_name_s);
        // A refused connect moves on to the next address, and if none connects the loop leaves i
        // at -1.
        for (i = HostEntry_a.AddressList.Length - 1; 0 <= i ; i--)
        {
          IPEndPoint ep = new IPEndPoint(HostEntry_a.AddressList[i], z_ni.SERVICE_PORT_NO);
          Socket s = new Socket(
          ep.AddressFamily,
          SocketType.Stream, ProtocolType.Tcp);
          try
          {
            s.Connect(ep);
          }
          catch (Exception)
          {
            continue;
          }

          if (s.Connected)
          {
            Socket_a = s;
            break;
          }
        }
        if (0 > i)
        {
          z_ni.err_s = "Connect(" + z_ni.server_name_s + ")";
          return_i = 1;
          step_i = ERR_I;
          break;
        }
      }
      catch (Exception e)
      {
        z_ni.err_s = z_ni.message_s(e);
        return_i = 1;
        step_i = FINISH_I;
        break;
      }

      if ((null == Socket_a) || (!Socket_a.Connected))
      {
        z_ni.err_s = "Connected(" + HostEntry_a.AddressList[i] + ")";
        return_i = 1;
        step_i = ERR_I;
        break;
      }

      // The command line is "0", the command, a space, the path, bat_param_s() and the file name.
      // The check value is computed by pwd15_server_name_s over that line plus six characters of
      // sql_time_s() starting at index 8. It is placed after a leading "0", so the server receives
      // "0", then the check value, then the command line.
      socket_message_s = "0" + cmd_si + " " + path_si + z_mt_ni.bat_param_s() + file_si;
      socket_message_s =
          "0"
        + ii_password_l.pwd15_server_name_s(
              z_ni,socket_message_s + z_ni.substring_s(z_mt_ni.sql_n.sql_time_s(), 8, 6))
        + socket_message_s;

      send_yx = z_ni.to_utf8_yx(socket_message_s);
      try
      {
        Socket_a.Send(send_yx, send_yx.Length, SocketFlags.None);
      }
      catch (Exception e)
      {
        z_ni.err_s = z_ni.message_s(e);
        return_i = 1;
        step_i = ERR_I;
        break;
      }

      // For SERVER_PUT and SERVER_BAT the server must accept the command with a reply starting '0'
      // before any file data moves, and SERVER_BAT is complete at that point.
      if (z_ni.equal_b(cmd_si, "SERVER_PUT", "SERVER_BAT"))
      {
        try
        {
          recv_i = Socket_a.Receive(recv_yx, recv_yx.Length, SocketFlags.None);
        }
        catch (Exception e)
        {
          z_ni.err_s = z_ni.message_s(e);
          return_i = 1;
          step_i = ERR_I;
          break;
        }

        if (0 == recv_i || '0' != recv_yx[0])
        {
          if (1 < recv_i)
            z_ni.err_s = z_ni.to_utf8_s(recv_yx, 1, recv_i - 1);
          else
            z_ni.err_s = "";

          return_i = 1;
          step_i = ERR_I;
          break;
        }
        if (z_ni.equal_b(cmd_si, "SERVER_BAT"))
        {
          step_i = ERR_I;
          break;
        }
      }

      file_a_s = z_ni.get_tmp_path_s(z_ni.dir_s) + file_si;
      if (!z_ni.equal_b(cmd_si, "SERVER_PUT"))
        return_i = write(Socket_a, file_a_s, z_ni);
      else
        return_i = read(Socket_a, file_a_s, z_ni);

      // A local file error (-1) is reported to the server as "9" plus the message, and return_i
      // stays -1.
      if (-1 == return_i)
      {
        socket_message_s = "9" + z_ni.err_s;
        send_yx = z_ni.to_utf8_yx(socket_message_s);
        try
        {
          Socket_a.Send(send_yx, send_yx.Length, SocketFlags.None);
        }
        catch (Exception e)
        {
          z_ni.err_s = z_ni.message_s(e);
          return_i = 1;
          step_i = ERR_I;
          break;
        }
      }
      else if (z_ni.equal_b(cmd_si, "SERVER_PUT"))
      {
        try
        {
          // After an upload the server sends a final reply. A refusal there makes the result 1;
          // otherwise read's result is kept.
          recv_i = Socket_a.Receive(recv_yx, recv_yx.Length, SocketFlags.None);
        }
        catch (Exception e)
        {
          z_ni.err_s = z_ni.message_s(e);
          return_i = 1;
          step_i = ERR_I;
          break;
        }

        if (0 == recv_i || '0' != recv_yx[0])
        {
          if (1 < recv_i)
            z_ni.err_s = z_ni.to_utf8_s(recv_yx, 1, recv_i - 1);
          else
            z_ni.err_s = "";

          return_i = 1;
          step_i = ERR_I;
          break;
        }
      }
      step_i = ERR_I;
      break;
    }

    // Shutdown is skipped only after a resolve exception (FINISH_I), and its errors are ignored.
    if (ERR_I >= step_i)
    {
      try
      {
        Socket_a.Shutdown(SocketShutdown.Both);
      }
      catch (Exception e)
      {
      }
    }

    try
    {
      if (null != Socket_a)
      {
        Socket_a.Close();
        Socket_a = null;
      }
    }
    catch (Exception e)
    {
    }

    return return_i;
  }

  /// <summary>
  /// The socket the listener thread reads from. receive_v runs only while this field still holds
  /// its own socket, so setting it to null or to a new socket ends that thread.
  /// </summary>
  private Socket receive_Socket_a = null;

  /// <summary>
  /// Listens for send's datagrams on port "654" + no2_si, first closing any earlier listener. A
  /// dual-mode IPv6 socket also receives IPv4 traffic, and plain IPv4 is the fallback if it cannot
  /// bind. Returns 1 with the reason in z_ni.err_s if binding fails. Otherwise it starts a
  /// background thread, which does not keep the process alive, and returns 0.
  /// </summary>
  public int receive(string no2_si, ii_z_l z_ni, ii_z_mt_l mt_ni)
  {
    Socket s = null;
    receive_cancel();
    try
    {
      int port_i = z_ni.to_int("654" + no2_si);
      try
      {
        s = new Socket(AddressFamily.InterNetworkV6, SocketType.Dgram, ProtocolType.Udp);
        s.DualMode = true;
        s.Bind(new IPEndPoint(IPAddress.IPv6Any, port_i));
      }
      catch (Exception)
      {
        if (null != s) s.Close();
        s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        s.Bind(new IPEndPoint(IPAddress.Any, port_i));
      }
    }
    catch (Exception e)
    {
      if (null != s) s.Close();
      z_ni.err_s = "RECEIVE{" + no2_si + "}" + z_ni.message_s(e);
      return 1;
    }
    receive_Socket_a = s;
    System.Threading.Thread Thread_n = new System.Threading.Thread(() => receive_v(s, z_ni, mt_ni));
    Thread_n.IsBackground = true;
    Thread_n.Start();
    return 0;
  }

  /// <summary>
  /// Poll waits up to 200000 microseconds (0.2 s), so the loop rechecks receive_Socket_a regularly.
  /// Receive errors, including those from a socket closed by receive_cancel, just restart the loop.
  /// </summary>
  private void receive_v(Socket s, ii_z_l z_ni, ii_z_mt_l mt_ni)
  {
    byte[] recv_yx = new byte[65536];
    int[] width_ix = {2, 4, 8, 10, 8, 15};
    string[] head_sx = new string[6];
    while (s == receive_Socket_a)
    {
      string tmp_s;
      int recv_i, i;
      try
      {
        if (!s.Poll(200000, SelectMode.SelectRead)) continue;
        EndPoint ep = new IPEndPoint(AddressFamily.InterNetworkV6 == s.AddressFamily ? IPAddress.IPv6Any : IPAddress.Any, 0);
        recv_i = s.ReceiveFrom(recv_yx, ref ep);
      }
      catch (Exception)
      {
        continue;
      }
      tmp_s = z_ni.to_utf8_s(recv_yx, 0, recv_i);
      // Datagrams shorter than the 15-character check value, or whose check value does not match
      // pwd15_setup_s of the rest, are ignored.
      if (15 > z_ni.length(tmp_s)) continue;
      if (!z_ni.equal_b(z_ni.substring_s(tmp_s, 0, 15), ii_password_l.pwd15_setup_s(z_ni, z_ni.substring_s(tmp_s, 15)))) continue;
      tmp_s = z_ni.substring_s(tmp_s, 15);
      // Cuts the six header fields with send's widths. If form_length of a cut field differs from
      // its width, the cut stops and the datagram is dropped.
      for (i = 0; 6 > i; i++)
      {
        head_sx[i] = z_ni.set_form_length_s(tmp_s, width_ix[i]);
        if (width_ix[i] != z_ni.form_length(head_sx[i])) break;
        tmp_s = z_ni.substring_s(tmp_s, z_ni.length(head_sx[i]));
        head_sx[i] = z_ni.trim_s(head_sx[i]);
      }
      // Only datagrams whose test field equals this machine's trimmed test_s are accepted.
      if (6 > i || !z_ni.equal_b(head_sx[1], z_ni.trim_s(z_ni.test_s))) continue;
      // Checked again because receive_cancel or a new receive may have replaced the socket while
      // this datagram was being parsed.
      if (s != receive_Socket_a) break;
      // The listener stops after accepting one datagram, so receive must be called again to hear
      // the next one.
      receive_cancel();
      z_ni.receive_lang_s = head_sx[0];
      z_ni.receive_system_s = head_sx[2];
      z_ni.receive_job_s = head_sx[3];
      z_ni.receive_person_s = head_sx[4];
      z_ni.receive_computer_name_s = head_sx[5];
      z_ni.receive_s = tmp_s;
      // receive_s holds the text after the header, and receive_sw_s is set to "1" before the
      // screen's timer_udp_v is called.
      z_ni.receive_sw_s = "1";
      mt_ni.Screen.timer_udp_v();
    }
  }

  /// <summary>
  /// Clears the field before closing, so receive_v sees that its socket is no longer current;
  /// closing also ends a pending receive. Does nothing when no listener exists.
  /// </summary>
  public void receive_cancel()
  {
    Socket s = receive_Socket_a;
    receive_Socket_a = null;
    if (null == s) return;
    try
    {
      s.Close();
    }
    catch (Exception)
    {
    }
  }
}
