/*
 * Checks the helper methods of ii_z_l that the jobs rely on, one area per test. The areas are
 * display width in columns, cutting and padding to a width, index-safe character and substring
 * access, and number parsing under a sign rule. Date strings of 17 digits, and CSV or tab
 * splitting that is chosen by file name, are covered as well. Parsing calls report success in
 * return_b and, when asked to, a message in err_s, so each assert on those fields must come right
 * after the call it checks.
 */
using System;
using System.Collections;
using Xunit;

// The rules of the helper ii_z_l that the jobs rest on.
public class ii_z_l_rules_test
{
    /// <summary>
    /// xUnit makes a new instance for each test, so settings changed on z, such as date_ymd_s and
    /// date_sep_s, stay within their own test.
    /// </summary>
    ii_z_l z = new ii_z_l( "TIME" );

    [Fact]
    public void width_counts_full_width_as_two_and_a_surrogate_pair_as_two()
    {
        string pair = "\uD842\uDFB7";                                    // 𠮷
        // Columns: "ab" is 2, three full-width characters are 6, the surrogate pair is 2 and the
        // half-width kana is 1, which makes 11.
        Assert.Equal( 2 + 6 + 2 + 1, z.form_length( "ab日本語" + pair + "ｶ" ) );
        Assert.Equal( 2, z.form_length( "か\u3099" ) );                  // a combining mark takes no column
        Assert.Equal( 2, z.form_length( pair[0] ) );
        Assert.Equal( 2, z.form_length( pair[1] ) );
        Assert.Equal( z.SURROGATE, z.kind_code( pair[1] ) );
        Assert.Equal( z.KANA, z.kind_code( 'ｶ' ) );

        Assert.Equal( "日本", z.set_form_length_s( "日本語", 5 ) );       // cut by columns, no half character, no padding
        // With a width of 3, the pair would end at column 4, so it is left out whole rather than
        // split; with a width of 4 it fits.
        Assert.Equal( "ab", z.set_form_length_s( "ab" + pair + "c", 3 ) );
        Assert.Equal( "ab" + pair, z.set_form_length_s( "ab" + pair + "c", 4 ) );
        Assert.Equal( "日本 ", z.fix_form_length_s( "日本語", 5 ) );      // exact width: cut, then pad
        Assert.Equal( "ab  ", z.fix_form_length_s( "ab", 4 ) );
    }

    [Fact]
    public void get_c_and_substring_s_never_throw_past_the_end()
    {
        Assert.Equal( '\0', z.get_c( "W", 1 ) );
        Assert.Equal( '\0', z.get_c( "", -1 ) );
        Assert.Equal( "", z.substring_s( "abc", 5 ) );
        Assert.Equal( "bc", z.substring_s( "abc", 1, 10 ) );
        Assert.Equal( "", z.substring_s( "", 0, 1 ) );
    }

    [Fact]
    public void numbers_follow_their_sign_rule_and_report_in_return_b()
    {
        // Arguments are text, sign rule, default and sw_error; '-' allows negatives, and the
        // leading space is accepted.
        Assert.Equal( -12, z.to_int( " -12", '-', 0, 0 ) );
        Assert.True( z.return_b );

        z.err_s = "";
        Assert.Equal( 7, z.to_int( "-1", '+', 7, 0 ) );                  // '+': 0 or more
        Assert.False( z.return_b );
        Assert.Equal( "", z.err_s );                                     // sw_error 0: the caller writes the message
        Assert.Equal( 0, z.to_int( "0", '+', 7, 0 ) );
        Assert.True( z.return_b );

        // With sw_error 1, err_s gets "[text] NOT NUMERIC" plus the rule that failed, and the
        // default comes back.
        Assert.Equal( 30, z.to_int( "0", '0', 30, 1 ) );                 // '0': more than 0
        Assert.False( z.return_b );
        Assert.Equal( "[0] NOT NUMERIC(>0)", z.err_s );
        Assert.Equal( 1, z.to_int( "1x", '-', 1, 1 ) );
        Assert.Equal( "[1x] NOT NUMERIC", z.err_s );
        // With only the text given, an empty string gives 0.
        Assert.Equal( 0, z.to_int( "" ) );

        Assert.Equal( -1.25m, z.to_decimal_d( "-1.25", '-', 0m, 0 ) );
        Assert.True( z.return_b );
        Assert.Equal( 0m, z.to_decimal_d( "-1.25", '+', 0m, 1 ) );
        Assert.False( z.return_b );
        Assert.Equal( "[-1.25] NOT NUMERIC(>=0)", z.err_s );
        // A comma as the decimal mark is not accepted, so the default 5 is returned and return_b
        // is false.
        Assert.Equal( 5m, z.to_decimal_d( "1,5", '-', 5m, 0 ) );
        Assert.False( z.return_b );
    }

    [Fact]
    public void dates_are_17_digits_and_bad_dates_are_not_good()
    {
        // Year, month, day, hour, minute, second and three digits of milliseconds, with no
        // separators.
        Assert.Equal( "20260102030405006", z.date_time_s( new DateTime( 2026, 1, 2, 3, 4, 5, 6 ), 0 ) );
        Assert.Equal( 17, z.date_time_s( z.date_time_now_s(), 0 ).Length );
        Assert.Equal( "20240229", z.date_good_s( "20240229", 0 ) );
        // A leap day in a leap year comes back unchanged, while a day that does not exist, or a
        // string one digit short, comes back as something other than the input.
        Assert.NotEqual( "20230229", z.date_good_s( "20230229", 0 ) );
        Assert.NotEqual( "2023022", z.date_good_s( "2023022", 0 ) );

        Assert.Equal( "2026-01-02 03:04:05.006", z.date_time_edit_s( "20260102030405006", 2 ) );
        Assert.Equal( "2026-01-02", z.date_time_edit_s( "20260102", 1 ) );
        z.date_ymd_s = "D";
        z.date_sep_s = "/";
        // With date_ymd_s "D" and separator "/", the day comes first; a 12-digit input is shown to
        // the minute.
        Assert.Equal( "02/01/2026 03:04", z.date_time_edit_s( "202601020304", 1 ) );
        // One second before 000000 wraps around to 235959.
        Assert.Equal( "235959", z.before_one_sec_s( "000000" ) );
    }

    [Fact]
    public void split_and_csv_keep_quotes_and_commas()
    {
        Assert.Equal( new string[] { "a", "", " b" }, z.split_sx( "a,, b", ',' ) );

        ii_zz_l sep = new ii_zz_l();
        // csv_out_s quotes a field that holds the separator or a quote and doubles inner quotes;
        // it sets sep.s by file name, "," for .CSV and a tab for other files.
        Assert.Equal( "\"x,y\"", z.csv_out_s( sep, "x,y", "OUT.CSV" ) );
        Assert.Equal( ",", sep.s );
        Assert.Equal( "\"say \"\"hi\"\"\"", z.csv_out_s( sep, "say \"hi\"", "OUT.CSV" ) );
        Assert.Equal( "x,y", z.csv_out_s( sep, "x,y", "OUT.TXT" ) );     // other files are tab separated
        Assert.Equal( "\t", sep.s );

        ArrayList a = new ArrayList { "left over" };
        // csv_in_v empties the list before filling it; a trailing comma gives a last empty field,
        // and a doubled quote inside quotes becomes a single quote.
        z.csv_in_v( a, "\"x,y\",z,\"say \"\"hi\"\"\",", "IN.CSV" );
        Assert.Equal( new object[] { "x,y", "z", "say \"hi\"", "" }, a.ToArray() );
        z.csv_in_v( a, "p,q\tr", "IN.TXT" );
        Assert.Equal( new object[] { "p,q", "r" }, a.ToArray() );

        // split_comma_a splits only at commas outside parentheses and single quotes.
        Assert.Equal( new object[] { "A", "SUBSTR(B,1,2)", "'x,y'" }, z.split_comma_a( "A,SUBSTR(B,1,2),'x,y'" ).ToArray() );
    }
}
