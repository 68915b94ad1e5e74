using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Media;

public class ixmenu_l : Form
{
  [STAThread]
  public static void Main(
    String[] arg_sxi
  )
  {
    ii_z_l i_zl = new ii_z_l(
      "MENU"
    );
    if (ii_version_l.version_b(
      arg_sxi,
      i_zl
    ))
    {
      ;
    }
    else
    {
      try
      {
        Application.Run(
          new ixmenu_l(
            arg_sxi,
            i_zl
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

    ScreenControl ip_c = new ScreenControl(
      arg_sxi,
      z_ni,
      this
    );
    ip_c.Dock             = DockStyle.Fill;
    BackColor = Color.FromArgb(z_ni.N_COLOR,z_ni.N_COLOR,z_ni.N_COLOR);
    Controls.Add(ip_c);
  }
}
