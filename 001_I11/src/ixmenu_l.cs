/*
 * Starts a Windows Forms window titled by an ii_z_l built from "MENU", unless
 * ii_version_l.version_b returns true. Otherwise it runs a form whose client area is filled by a
 * ScreenControl given the arguments, the ii_z_l and the form, and offers wrappers to repaint,
 * focus and close it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

public class ixmenu_l : Form
{
  [STAThread]
  public static void Main(
    String[] arg_sxi
  )
  {
    ii_z_l z_n = new ii_z_l(
      "MENU"
    );
    // A true result ends the program without opening a window.
    if (ii_version_l.version_b(
      arg_sxi,
      z_n
    ))
    {
      ;
    }
    else
    {
      try
      {
        // Run blocks until the form closes; any exception escaping it is caught and the process
        // exits quietly.
        Application.Run(
          new ixmenu_l(
            arg_sxi,
            z_n
          )
        );
      }
      catch (Exception)
      {
        ;
      }
    }
  }

  public void repaint_v()
  {
    Refresh();
  }
  public void set_focus_v()
  {
    Focus();
  }
  public void close_v()
  {
    try
    {
      Close();
    }
    catch (Exception)
    {
      ;
    }
  }

  public ixmenu_l(
    String[] arg_sxi, 
    ii_z_l  z_ni)
  {
    ComponentResourceManager r_res = new ComponentResourceManager(
      typeof(ixmenu_l)
    );

    Icon = (System.Drawing.Icon)r_res.GetObject(
      "$this.Icon"
    );

    ScreenControl screen_n = new ScreenControl(
      arg_sxi,
      z_ni,
      this
    );
    screen_n.Dock             = DockStyle.Fill;
    // One value on all three channels gives a grey, so 240 yields (240,240,240); FromArgb throws
    // outside 0 to 255.
    BackColor = Color.FromArgb(z_ni.N_COLOR,z_ni.N_COLOR,z_ni.N_COLOR);
    Controls.Add(screen_n);
  }
}
