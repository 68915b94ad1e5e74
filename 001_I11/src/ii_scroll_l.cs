/*
 * Wraps one WinForms scroll bar, horizontal along the bottom or vertical along the right of the
 * screen control, and turns the user's arrow, track and thumb moves into scroll calls on the
 * screen's program object. The program side sets range and page size through set_max_large_v and
 * position through set_value_v. After each move the bar is left at the value it holds, not at the
 * one the user proposed.
 */
using System.Windows.Forms;

// === ii_scroll_l: 画面 (ScreenControl) のスクロールバー。'X' = 横 (下端)、'Y' = 縦 (右端)
//
// 値の単位は ii_program_l が決める: 横は桁 (scroll_x_offset)、縦は長い FORM なら行 (scroll_y_offset)、
// 一覧ならその先頭のレコード - 1。バーを動かすと ii_program_l のスクロールを呼び、画面を描き直す。
public class ii_scroll_l
{
    // VARIABLES

    public ScrollBar scroll_n;
    private char xy_c;
    private ii_z_mt_l z_mt_n;
    private ii_z_l z_n;

    // CONSTRUCTOR

    public ii_scroll_l( char xy_ci, ii_z_mt_l z_mt_ni, ii_z_l z_ni )
    {
        z_mt_n = z_mt_ni;
        z_n = z_ni;
        // Any letter other than X or x gives a vertical bar.
        xy_c = ( 'X' == xy_ci || 'x' == xy_ci ) ? 'X' : 'Y';
        if ( 'X' == xy_c ) scroll_n = new HScrollBar();
        else scroll_n = new VScrollBar();
        scroll_n.TabStop = false;
        // The bar starts hidden with range 0 to 0, so it shows nothing until set_max_large_v and
        // show_v are called.
        scroll_n.Minimum = 0;
        scroll_n.Maximum = 0;
        scroll_n.SmallChange = 1;
        scroll_n.LargeChange = 1;
        scroll_n.Visible = false;
        scroll_n.Scroll += new ScrollEventHandler( scroll_v );
        // With no screen yet, the bar is created but placed on no control.
        if ( null != z_mt_n.Screen ) z_mt_n.Screen.Controls.Add( scroll_n );
    } // ii_scroll_l( xy, z_mt, z )

    // === set_value_v

    public void set_value_v( int value_ii )
    {
        // Clamps into the current range before assigning, because ScrollBar.Value throws outside
        // Minimum..Maximum; with range 0..20, 25 becomes 20 and -3 becomes 0.
        if ( scroll_n.Minimum > value_ii ) value_ii = scroll_n.Minimum;
        if ( scroll_n.Maximum < value_ii ) value_ii = scroll_n.Maximum;
        if ( scroll_n.Value != value_ii ) scroll_n.Value = value_ii;
    }

    // === set_max_large_v (maximum_ii = 最後の値、large_change_ii = 1 画面。(0, 0) は動かせないバー)

    public void set_max_large_v( int maximum_ii, int large_change_ii )
    {
        if ( 0 > maximum_ii ) maximum_ii = 0;
        // Value is pulled down to the new maximum first, so it stays inside the range; Value 30
        // with a new maximum of 12 becomes 12.
        if ( scroll_n.Value > maximum_ii ) scroll_n.Value = maximum_ii;
        scroll_n.Maximum = maximum_ii;
        // A zero or negative page size is stored as 1 because LargeChange must not be negative,
        // yet the next line still disables the bar.
        scroll_n.LargeChange = ( 0 < large_change_ii ) ? large_change_ii : 1;
        scroll_n.Enabled = 0 < maximum_ii && 0 < large_change_ii;
    }

    // === get_max

    public int get_max()
    {
        return scroll_n.Maximum;
    }

    // === hide_v

    public void hide_v()
    {
        scroll_n.Hide();
    }

    // === show_v

    public void show_v()
    {
        scroll_n.Show();
    }

    // === scroll_v (バーを動かした: 矢印は 1 行 / 1 項目、バーの中は 1 画面、つまみはその位置)

    private void scroll_v( object o_ni, ScrollEventArgs e_ni )
    {
        ii_program_l program_n = z_mt_n.program_n;
        // When the user lets go, focus returns to the screen and no scroll call is made for this
        // event.
        if ( ScrollEventType.EndScroll == e_ni.Type )
        {
            // キーは画面で受ける
            if ( null != z_mt_n.Screen ) z_mt_n.Screen.Focus();
            return;
        }
        if ( null == program_n ) return;
        try
        {
            switch ( e_ni.Type )
            {
                case ScrollEventType.SmallDecrement:
                    if ( 'X' == xy_c ) program_n.scroll_x_line_up_v(); else program_n.scroll_y_line_up_v( 2 );
                    break;
                case ScrollEventType.SmallIncrement:
                    if ( 'X' == xy_c ) program_n.scroll_x_line_down_v(); else program_n.scroll_y_line_down_v( 2 );
                    break;
                case ScrollEventType.LargeDecrement:
                    if ( 'X' == xy_c ) program_n.scroll_x_page_up_v(); else program_n.scroll_y_page_up_v( 2 );
                    break;
                case ScrollEventType.LargeIncrement:
                    if ( 'X' == xy_c ) program_n.scroll_x_page_down_v(); else program_n.scroll_y_page_down_v( 2 );
                    break;
                default:
                    // First, Last, ThumbTrack and ThumbPosition land here and scroll straight to
                    // the proposed value.
                    if ( 'X' == xy_c ) program_n.scroll_x_value_v( e_ni.NewValue ); else program_n.scroll_y_value_v( e_ni.NewValue );
                    break;
            }
        }
        catch ( System.Exception e_n )
        {
            // 描き直しの失敗で画面を落とさない (OnPaint と同じ)。記録だけ残す
            z_mt_n.trace_v( 1, "(SCROLL_" + xy_c + ");" + z_n.message_s( e_n ) );
        }
        // WinForms applies NewValue to the bar after this handler, so the bar keeps its current
        // Value instead of the raw step or drag position, even when the program call failed.
        e_ni.NewValue = scroll_n.Value;
    }
}
