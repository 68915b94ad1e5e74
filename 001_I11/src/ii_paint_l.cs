/*
 * Keeps the text cells drawn on the main screen and repaints them, also for printing when
 * printer_ii is 1. ii_paint_list_l holds ii_paint_l cells in paint_a, ordered by row then column;
 * each cell stores its position, length, text, font and brush and paints itself when created or
 * rewritten. A full repaint walks the cells in order and passes three shared ii_zz_l holders, so
 * each cell fills the background gap after the previous cell's right edge. On screen it then
 * clears the rows left down to form_y_max.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

public class ii_paint_l
{
	private Brush Brush_n;
	public Font Font_n;
	//----------------------------------------
	public string font_s;
	//--------------------
	public void on_paint_v(ii_z_l z_ni,ii_z_mt_l z_mt_ni)
	{
		ii_zz_l old_xx_f = new ii_zz_l();
		ii_zz_l old_yy_f = new ii_zz_l();
		ii_zz_l old_x_f = new ii_zz_l();
		// -1 in old_xx_f skips the gap filling, so painting one cell draws only that cell.
		old_xx_f.f = old_yy_f.f = -1f;
		old_x_f.f = -1f;
		float end_x = -1f;
		on_paint_v(
			z_ni,z_mt_ni,
			old_xx_f,old_yy_f,old_x_f,
			end_x,
			z_ni.Graphics_n,0,z_ni.X_WIDTH,z_ni.Y_HIGH,
			Font_n, 0f,0f,0f
			);
	}
	public void on_paint_v(
		ii_z_l z_ni,ii_z_mt_l z_mt_ni,
		ii_zz_l old_xx_f_ni,ii_zz_l old_yy_f_ni,ii_zz_l old_x_f_ni,
		float end_x,
		Graphics Graphics_ni,int printer_ii,float xx_fi,float yy_fi,
		Font Font_ni,float left_fi,float top_fi,float right_fi)
	{
		if(null == Font_ni)Font_ni = Font_n;
		//
		ii_zz_l x_lz_i = new ii_zz_l();
		ii_zz_l y_lz_i = new ii_zz_l();
		x_lz_i.i = column;
		y_lz_i.i = row;
		// scroll_set_b may shift the grid position, and false means the cell is scrolled out of
		// view.
		if(z_ni.equal_b(1,z_mt_ni.program_n.sw_y_scroll,z_mt_ni.program_n.sw_x_scroll)){
			if(false == z_mt_ni.program_n.scroll_set_b(x_lz_i,y_lz_i)){
				return;
			}
			if(y_lz_i.i > z_mt_ni.program_n.form_y_max){
				// Rows below form_y_max are drawn only when printing and program_s is "NOT".
				if(0 == printer_ii || true != z_ni.equal_b(z_mt_ni.program_n.program_s,"NOT"))return;
			}
			if(x_lz_i.i > z_mt_ni.program_n.form_x_max){
				return;
			}
		}
		float x_f,length_f;
		// Fills each whole row from the previous cell's row up to this one, from old_x_f to end_x,
		// then the gap before this cell. When printing only the clipped length is computed.
		if(-1f != old_xx_f_ni.f){
		while(true){
			if(old_yy_f_ni.f < (y_lz_i.i)){
				x_f = old_x_f_ni.f + left_fi;
				length_f = end_x - old_x_f_ni.f;
				if(1 == printer_ii){
					if(length_f + x_f > right_fi){
						length_f = right_fi -  x_f;
					}
				}
				else{
					z_mt_ni.fill_rect_geta_v(Graphics_ni,z_ni.Brush_nx[z_ni.BACKCOLOR],x_f,(yy_fi) * (old_yy_f_ni.f - 1f) - 1f + top_fi,length_f,yy_fi);
				}
				old_x_f_ni.f = 0f;
				old_yy_f_ni.f++;
			}
			else{
				break;
			}
		}
			// Only gaps of at least one pixel are filled.
			if(1f <= (length_f = (xx_fi * (x_lz_i.i - 1)) - 1f - old_x_f_ni.f)){
				x_f = old_x_f_ni.f + left_fi;
				if(1 == printer_ii){
					if(length_f + x_f > right_fi){
						length_f = right_fi -  x_f;
					}
				}
				else{
					z_mt_ni.fill_rect_geta_v(Graphics_ni,z_ni.Brush_nx[z_ni.BACKCOLOR],x_f,(yy_fi) * (old_yy_f_ni.f - 1f) - 1f + top_fi,length_f,yy_fi);
				}
			}
		}
		x_f = xx_fi * (x_lz_i.i - 1) - 1f + left_fi;
		length_f = xx_fi * (this.length + 1) - 1f;
		// Printing clips the width at right_fi.
		if(1 == printer_ii)if(length_f + x_f > right_fi)length_f = right_fi - x_f;
		// Right edge of this cell and start of the next gap. Example: xx_fi 8, column 3, length 4
		// gives 8*2-1 + 8*5-1 = 15 + 39 = 54.
		old_x_f_ni.f = (xx_fi * (x_lz_i.i - 1)) - 1f + (xx_fi * (this.length + 1)) - 1f;
		z_mt_ni.text_renderer_b(printer_ii,Graphics_ni,data_s,x_lz_i.i,y_lz_i.i,Font_ni,Color.Black,Brush_n,left_fi,top_fi,this.length,(int)xx_fi,(int)yy_fi);
	}
	//--------------------
	public void set_b(
		int y_ii,int x_ii,int length_ii,string data_si,string font_si,Font Font_ni,Brush Brush_ni,
		ii_z_l z_ni,ii_z_mt_l z_mt_ni)
	{
		column = x_ii;
		row = y_ii;
		length = length_ii;
		data_s = data_si;
		font_s = font_si;
		// The cell keeps clones of the font and brush and is painted at once.
		Brush_n = (Brush)Brush_ni.Clone();
		Font_n = (Font)Font_ni.Clone();
		on_paint_v(z_ni,z_mt_ni);
	}
	public int column = 0;
	public int row = 0;
	public int length = 0;
	public string data_s = "";
	//----------------------------------------
	public ii_paint_l(
		int y_ii,int x_ii,int length_ii,string data_si,string font_si,Font Font_ni,Brush Brush_ni,
		ii_z_l z_ni,ii_z_mt_l z_mt_ni)
	{
		set_b(y_ii,x_ii,length_ii,data_si,font_si,Font_ni,Brush_ni,z_ni,z_mt_ni);
	}
	
}
//================================================================
public class ii_paint_list_l
{//paint alldata
	public ArrayList paint_a = new ArrayList();
	public void on_paint_v(ii_z_l z_ni,ii_z_mt_l z_mt_ni)
	{
		// Screen repaint: a new Graphics from the main screen is stored in z_ni.Graphics_n and
		// used for every cell.
		z_ni.Graphics_n = z_mt_ni.Screen.CreateGraphics();
		on_paint_v(z_ni,z_mt_ni,z_ni.Graphics_n,0,z_ni.X_WIDTH,z_ni.Y_HIGH,null,0f,0f,0f);
	}
	public void on_paint_v(ii_z_l z_ni,ii_z_mt_l z_mt_ni,Graphics Graphics_ni,int printer_ii,float xx_fi,float yy_fi,Font Font_ni,float left_fi,float top_fi,float right_fi) //printer
	{
		ii_zz_l old_xx_f = new ii_zz_l();
		ii_zz_l old_yy_f = new ii_zz_l();
		ii_zz_l old_x_f = new ii_zz_l();
		// Right limit for row fills: form_x_max columns of xx_fi + 1 pixels.
		float end_x = z_mt_ni.program_n.form_x_max * (xx_fi + 1f);
		for (int ii = 0;z_ni.count(paint_a) > ii;ii++) {
			((ii_paint_l)z_ni.get_n(paint_a,ii)).on_paint_v(z_ni,z_mt_ni,old_xx_f,old_yy_f,old_x_f,end_x,Graphics_ni,printer_ii,xx_fi,yy_fi,Font_ni,left_fi,top_fi,right_fi);//printer
		}
		// On screen, rows after the last cell down to form_y_max are cleared to the back color.
		while(printer_ii == 0 && old_yy_f.f <= z_mt_ni.program_n.form_y_max){
			z_mt_ni.fill_rect_geta_v(Graphics_ni,z_ni.Brush_nx[z_ni.BACKCOLOR],old_x_f.f + left_fi,(yy_fi) * (old_yy_f.f - 1f) - 1f + top_fi,end_x - old_x_f.f,yy_fi);
			old_x_f.f = 0f;//done until,loop
			old_yy_f.f++;
		}
		z_mt_ni.program_n.keyboard_n.caret_v(); //Caret blink
	}
	//--------------------
	public void remove_v(int y_ii,ii_z_l z_ni)
	{//y_ii
		for (int ii = 0;z_ni.count(paint_a) > ii;ii++) {
			if(y_ii == ((ii_paint_l)z_ni.get_n(paint_a,ii)).row){
				z_ni.remove_v(paint_a,ii);
				// Steps back so the entry moved into this index is checked too.
				ii--;
			}
		}
	}
	//--------------------
	public void add_v(
		string data_si,int y_ii,int x_ii,int length_ii,string font_si,Font Font_ni,Brush Brush_ni,
		ii_z_l z_ni,ii_z_mt_l z_mt_ni)
	{//same rewrite
		// Tabs and line breaks become '?' so a cell is one line of text.
		data_si = z_ni.replace_s(data_si,'\t','?');
		data_si = z_ni.replace_s(data_si,'\r','?');
		data_si = z_ni.replace_s(data_si,'\n','?');
		for (int ii = 0;z_ni.count(paint_a) > ii;ii++) {
			ii_paint_l paint_n = (ii_paint_l)z_ni.get_n(paint_a,ii);
			// Keeps paint_a sorted: a cell at the same row and column is rewritten in place,
			// otherwise the new cell goes before the first later one, or at the end. Every path
			// paints the cell at once.
			if(y_ii < paint_n.row || (y_ii == paint_n.row && x_ii <= paint_n.column)){
				if(y_ii == paint_n.row && x_ii == paint_n.column)paint_n.set_b(y_ii,x_ii,length_ii,data_si,font_si,Font_ni,Brush_ni,z_ni,z_mt_ni);
				else z_ni.insert_v(paint_a,ii,new ii_paint_l(y_ii,x_ii,length_ii,data_si,font_si,Font_ni,Brush_ni,z_ni,z_mt_ni));
				return;
			}
		}
		z_ni.add_v(paint_a,new ii_paint_l(y_ii,x_ii,length_ii,data_si,font_si,Font_ni,Brush_ni,z_ni,z_mt_ni));
	}
	//--------------------
	public void clear_v(ii_z_l z_ni)
	{
		z_ni.clear_v(paint_a);
	}
}
