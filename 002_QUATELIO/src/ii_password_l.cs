/// <summary>
/// Derives fixed-length printable strings by mixing input text with settings read from z_ni
/// (setup_s, server_name_s, system_s, lang_system_s, instance_s), and either returns them or checks
/// a candidate against them. pwd64_s and pwd32_s share one pattern: seed two running integers from
/// two key strings, then step them 64 or 32 times, making one character per step. With an empty
/// s_si they generate; otherwise they compare and return "OK" or "NG". pwd32check_b chains them,
/// passing the 64-character pwd64_s output in as the first key of pwd32_s. pwddb_s shifts
/// characters within a 95-character alphabet, where "IN" and "OUT" undo each other, and pwd_s and
/// pwd15_s build 16- and 15-character strings from three seeded arrays.
/// </summary>
internal class ii_password_l
{
	public static string pwd64_s( string s_si, ii_z_l z_ni ) // 鍵名称作成
	{
		// This overload only checks and never generates: empty input returns "NG", and any other
		// input reaches the four-argument form in compare mode.
		if ( z_ni.equal_b( s_si, "" ) ) return "NG";
		return pwd64_s( s_si, z_ni.setup_s, z_ni.server_name_s, z_ni );
	}
	public static string pwd64_s( string s_si, string compa_si, string compu_si, ii_z_l z_ni ) // 鍵名称作成
	{
		// Each key is wrapped in fixed text, so it stays non-empty even when a setting is empty,
		// and the modulo by its length below cannot divide by zero.
		string work1_s = compa_si + "keLVa" + compa_si + "rozamintE";
		string work2_s = compu_si + "quiNa" + compu_si + "velorEN";
		char c1_i;
		int i;
		int ai1_i = 8, ai2_i = 31, ai3_i, ai4_i;
		string out_s = "";
		for ( i = 0 ; z_ni.length( work1_s ) > i ; i++ )
			ai1_i += z_ni.get_c( work1_s, i ) * ( i + 8 + ai1_i );
		for ( i = 0 ; z_ni.length( work2_s ) > i ; i++ )
			ai2_i += z_ni.get_c( work2_s, i ) * ( i + 24 + ai2_i );
		long zero_l = 0;
		for ( i = 0 ; 64 > i ; i++ )
		{
			// Negative values are flipped so that the modulo below gives a usable index.
			if ( 0 > ai1_i ) ai1_i = (int)zero_l - ai1_i;
			if ( 0 > ai2_i ) ai2_i = (int)zero_l - ai2_i;

			// The seeds cross over: ai2_i indexes into work1_s and ai1_i into work2_s, so each key
			// steers how the other is read.
			ai3_i = ai2_i % z_ni.length( work1_s );
			ai4_i = ai1_i % z_ni.length( work2_s );
			ai2_i = z_ni.get_c( work1_s, ai3_i ) * ( ai2_i + 11 + i ) + ( i * 8 + ai3_i * 24 );
			ai1_i = z_ni.get_c( work2_s, ai4_i ) * ( ai1_i + 6 + i ) + ( i * 8 + ai4_i * 31 );

			// Masking with 4064 keeps bits 5 to 11, and the shift brings them down to 0..127. For
			// example, a masked value of 2080 gives 65, which is 'A'. Values under 33 are raised
			// by '0' (a value of 10 becomes ':'), and 127 becomes a space, so every character is
			// printable.
			c1_i = (char)( ( 4064 & ( 4 * ai1_i + i * 11 ) * ( 3 * ai2_i + i * 6 ) ) >> 5 );
			if ( 33 > c1_i ) c1_i += '0';
			if ( 127 == c1_i ) c1_i = ' ';
			if ( z_ni.equal_b( s_si, "" ) )
			{
				out_s += z_ni.to_string_s( c1_i );
			}
			else
			{
				// Compare mode stops at the first position that differs. Only the first 64
				// characters of s_si are examined.
				if ( c1_i != z_ni.get_c( s_si, i ) ) return "NG";
			}
		}
		// In compare mode out_s is never added to, so reaching this point with it empty means all
		// positions matched.
		if ( !z_ni.equal_b( s_si, "" ) && z_ni.equal_b( out_s, "" ) ) out_s = "OK";

		return out_s;
	}

	public static string pwd32set_s( string s_si, ii_z_l z_ni ) // パスワード作成
	{
		// The result passes pwd32check_b only when s_si equals the 64-character string pwd64_s
		// generates from setup_s and server_name_s, because that string is the first key the check
		// uses.
		return pwd32_s( "", s_si, z_ni.system_s + z_ni.lang_system_s + z_ni.instance_s, z_ni );
	}
	public static bool pwd32check_b( string s_si, ii_z_l z_ni ) // パスワード判定
	{
		if ( z_ni.equal_b( pwd32_s( s_si, pwd64_s( "", z_ni.setup_s, z_ni.server_name_s, z_ni ), z_ni.system_s + z_ni.lang_system_s + z_ni.instance_s, z_ni ), "OK" ) )
			return true;
		else
			return false;
	}
	/// <summary>
	/// Unlike pwd64_s, the keys get no fixed text added, so both must be non-empty: their lengths
	/// are used as modulo divisors. The seeds are weighted by position only.
	/// </summary>
	private static string pwd32_s( string s_si, string compa_si, string compu_si, ii_z_l z_ni ) // 鍵名称作成
	{
		string work1_s = compa_si;
		string work2_s = compu_si;
		char c1_i;
		int i;
		int ai1_i = 11, ai2_i = 6, ai3_i, ai4_i;
		string out_s = "";
		for ( i = 0 ; z_ni.length( work1_s ) > i ; i++ ) ai1_i += z_ni.get_c( work1_s, i ) * ( i + 4 );
		for ( i = 0 ; z_ni.length( work2_s ) > i ; i++ ) ai2_i += z_ni.get_c( work2_s, i ) * ( i + 3 );

		long zero_l = 0;
		for ( i = 0 ; 32 > i ; i++ )
		{
			if ( 0 > ai1_i ) ai1_i = (int)zero_l - ai1_i;
			if ( 0 > ai2_i ) ai2_i = (int)zero_l - ai2_i;

			ai3_i = ai2_i % z_ni.length( work1_s );
			ai4_i = ai1_i % z_ni.length( work2_s );
			ai2_i = z_ni.get_c( work1_s, ai3_i ) * ( i + ai2_i * 23 ) + ai3_i;
			ai1_i = z_ni.get_c( work2_s, ai4_i ) * ( i + ai1_i * 29 ) + ai4_i;

			c1_i = (char)( ( 4064 & ( 57 * ai1_i + i * 24 ) * ( 59 * ai2_i + i * 31 ) ) >> 5 );
			if ( 33 > c1_i ) c1_i += '0';
			if ( 127 == c1_i ) c1_i = ' ';
			if ( z_ni.equal_b( s_si, "" ) )
			{
				out_s += z_ni.to_string_s( c1_i );
			}
			else
			{
				if ( c1_i != z_ni.get_c( s_si, i ) ) return "NG";
			}
		}
		if ( !z_ni.equal_b( s_si, "" ) && z_ni.equal_b( out_s, "" ) ) out_s = "OK";
		return out_s;
	}

	private static string pwddb_s( string s_si, string s1_si, string s2_si, string s3_si, string out_si, ii_z_l z_ni ) // パスワード作成・確認
	{
		int i;
		int offset_i = 0;
		int ai1_i = 4, ai2_i = 3, ai3_i = 2, ai4_i, ai5_i, ai6_i;
		int c1_i, c2_i;
		string out_s = "";

		string psu_uc = "1234567890";
		string apha1_uc = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		string apha2_uc = "abcdefghijklmnopqrstuvwxyz";
		string sji_uc = " !\"#$%&'()=~|{`}*+_?><,./;:]@[-^\\";
		// The alphabet holds 33 symbols, 26 lowercase letters, 10 digits and 26 uppercase letters,
		// 95 in all, and max_nm_i is that count.
		string apsu_s = sji_uc + apha2_uc + psu_uc + apha1_uc;
		int max_nm_i = z_ni.length( apsu_s );

		long zero_l = 0;
		if ( z_ni.equal_b( out_si, "IN" ) )
		{
			// The text is padded to 15 characters and then rotated left by the sum of its
			// character codes modulo its length. A sum of 1507 over 15 characters starts the text
			// at index 7.
			s_si = z_ni.pad_end_s( s_si, 15 );
			offset_i = 0;
			for ( i = 0 ; z_ni.length( s_si ) > i ; i++ )
			{
				offset_i += (int)z_ni.get_c( s_si, i );
			}
			if ( 0 > offset_i ) offset_i = (int)zero_l - offset_i;
			offset_i = offset_i % z_ni.length( s_si );
			if ( 0 != offset_i ) s_si = z_ni.substring_s( s_si, offset_i ) + z_ni.substring_s( s_si, 0, offset_i );
		}

		for ( i = 0 ; z_ni.length( s1_si ) > i ; i++ )
			ai1_i += (int)z_ni.get_c( s1_si, i ) * ( i + 11 + ai1_i ) + 4;

		for ( i = 0 ; z_ni.length( s2_si ) > i ; i++ )
			ai2_i += (int)z_ni.get_c( s2_si, i ) * ( 2 * i + 6 + ai2_i ) + 3;

		for ( i = 0 ; z_ni.length( s3_si ) > i ; i++ )
			ai3_i += (int)z_ni.get_c( s3_si, i ) * ( 3 * i + ai3_i );

		// The per-position offset depends only on the three keys and on i, not on the text. IN and
		// OUT therefore see the same offset sequence, which lets OUT reverse IN.
		for ( i = 0 ; z_ni.length( s_si ) > i ; i++ )
		{
			if ( 0 > ai1_i ) ai1_i = (int)zero_l - ai1_i;
			if ( 0 > ai2_i ) ai2_i = (int)zero_l - ai2_i;
			if ( 0 > ai3_i ) ai3_i = (int)zero_l - ai3_i;
			ai4_i = ai2_i % z_ni.length( s1_si );
			ai5_i = ai3_i % z_ni.length( s2_si );
			ai6_i = ai1_i % z_ni.length( s3_si );
			ai1_i = z_ni.get_c( s2_si, ai5_i ) * ( i + ai1_i + 23 ) + i * 11 + ai5_i * 6;
			ai2_i = z_ni.get_c( s3_si, ai6_i ) * ( i + ai2_i + 29 ) + ( i * 4 + ai4_i * 3 );
			ai3_i = z_ni.get_c( s1_si, ai4_i ) * ( i + ai3_i + 14 ) + ( i * 11 + ai6_i );

			offset_i = 4 * ( ai1_i + 11 ) - 3 * ( ai2_i + 6 - ai3_i );
			if ( 0 > offset_i ) offset_i = (int)zero_l - offset_i;
			offset_i = offset_i % max_nm_i;
			c1_i = z_ni.index( apsu_s, z_ni.length( s_si ) > i ? z_ni.get_c( s_si, i ) : ' ' );

			if ( z_ni.equal_b( out_si, "IN" ) )
			{
				// The shift wraps around the alphabet. With c1_i 90 and an offset of 10, IN gives
				// 100 - 95 = 5, and OUT turns 5 back into -5 + 95 = 90.
				c2_i = c1_i + offset_i;
				if ( !(c2_i < max_nm_i) ) c2_i -= max_nm_i;
			}
			else
			{
				if ( z_ni.equal_b( out_si, "OUT" ) )
				{
					c2_i = c1_i - offset_i;
					if ( 0 > c2_i ) c2_i += max_nm_i;
				}
				else
				{
					// Any other mode ignores the input characters and emits the offset characters
					// themselves, giving a key-derived string as long as s_si.
					c2_i = offset_i;
				}
			}
			out_s += z_ni.to_string_s( z_ni.get_c( apsu_s, c2_i ) );
		}

		if ( z_ni.equal_b( out_si, "OUT" ) )
		{
			// Rotation keeps the same characters, so the decoded text has the same code sum as the
			// rotated text IN produced. The same offset is found again, and rotating right by it
			// restores the original order before the padding is trimmed.
			offset_i = 0;
			for ( i = 0 ; z_ni.length( out_s ) > i ; i++ )
			{
				offset_i += (int)z_ni.get_c( out_s, i );
			}
			if ( 0 > offset_i ) offset_i = (int)zero_l - offset_i;
			if ( 0 != z_ni.length( out_s ) ) offset_i = offset_i % z_ni.length( out_s );
			if ( 0 != offset_i ) out_s = z_ni.substring_s( out_s, z_ni.length( out_s ) - offset_i ) + z_ni.substring_s( out_s, 0, z_ni.length( out_s ) - offset_i );
			out_s = z_ni.trim_end_s( out_s );
		}
		return out_s;
	}

	public static string pwddb_s( string s_si, string s2_si, ii_z_l z_ni, string out_si ) // パスワード作成・確認
	{
		// Each named mode builds a different key triple from the same three settings; any other
		// name returns "".
		if ( z_ni.equal_b( s2_si, "_PASSWORD_REAL" ) ) return pwddb_s( s_si, z_ni.system_s + "Orvo", z_ni.server_name_s + "VEloren", z_ni.setup_s + "QUina" , out_si, z_ni );
		if ( z_ni.equal_b( s2_si, "_PASSWORD_TEST" ) ) return pwddb_s( s_si, z_ni.server_name_s + "JApan", z_ni.setup_s + "RozamintE", z_ni.system_s + "KeLVa", out_si, z_ni );
		if ( z_ni.equal_b( s2_si, "_PASSWORD_LINK" ) ) return pwddb_s( s_si, z_ni.setup_s + "DEsmar", z_ni.system_s + "FalirO", z_ni.server_name_s + "TUvo", out_si, z_ni );
		return "";
	}

	public static string pwd_s( string person_si, string setup_si, string s_si, ii_z_l z_ni ) // パスワード作成
	{
		int i, j;
		int[] work1_aii, work5_aii, work3_aii, work4_aii;
		int point_i, seisu_i, jyo_i;

		point_i = 4;
		seisu_i = 3;
		jyo_i = -1;

		work1_aii = new int[16];
		work5_aii = new int[16];
		work3_aii = new int[16];
		work4_aii = new int[16];
		char[] work_c = new char[16];
		// The suffixes make every string non-empty, so resetting j to 0 below always finds a
		// character.
		person_si = person_si + "veloren";
		s_si = s_si + "rozaminte";
		setup_si = setup_si + "quina";
		for ( i = 0, j = 0 ; 16 > i ; i++, j++ )
		{
			// Short strings are reused from the start: a 12-character s_si supplies positions
			// 0..11 and then 0..3.
			if ( z_ni.length( s_si ) <= j ) j = 0;
			work5_aii[ i ] = z_ni.get_c( s_si, j ) * ( i + 23 ) * ( j + 29 );
			point_i += work5_aii[ i ] * ( j + 11 );
		}
		for ( i = 0, j = 0 ; 16 > i ; i++, j++ )
		{
			if ( z_ni.length( person_si ) <= j ) j = 0;
			work1_aii[ i ] = z_ni.get_c( person_si, j ) * ( i + 11 ) * ( j + 4 );
			seisu_i += work1_aii[ i ] * ( j + 6 );
		}
		for ( i = 0, j = 0 ; 16 > i ; i++, j++ )
		{
			if ( z_ni.length( setup_si ) <= j ) j = 0;
			work3_aii[ i ] += z_ni.get_c( setup_si, j ) * ( i + 6 ) * ( j + 3 );
			jyo_i += work3_aii[ j ] - i - j;
		}
		for ( i = 0 ; 16 > i ; i++ )
		{
			for ( j = 0 ; 16 > j ; j++ )
			{
				// work4_aii[i] is overwritten on every j, so only the last pass (j = 15) remains.
				// The running totals changed on every pass still feed into that value.
				work4_aii[ i ] = work1_aii[ j ] * ( point_i + i ) / 8 - work5_aii[ j ] * ( seisu_i + j ) / 24 + work3_aii[ j ] * ( jyo_i + i + j ) / 31;
				point_i += work5_aii[ j ] * ( i + j + 1 );
				jyo_i += work3_aii[ j ] * ( -i + j + 2 );
				seisu_i += work1_aii[ j ] * ( i - j + 3 );
			}
		}
		for ( i = 0 ; 16 > i ; i++ )
		{
			// The low byte halved falls in 0..127. Values under 32 move up by 32, and 127 is
			// replaced by the previous character, or by '~' at position 0. For example, 0x1F3
			// gives 243, then 121, which is 'y'.
			work4_aii[ i ] = ( ( work4_aii[ i ] & 255 ) >> 1 );
			if ( 32 > work4_aii[ i ] ) work4_aii[ i ] = work4_aii[ i ] + 32;
			if ( 127 == work4_aii[ i ] ) work4_aii[ i ] = ( 0 < i ) ? work4_aii[ i - 1 ] : 126;
		}
		for ( i = 0 ; 16 > i ; i++ ) work_c[ i ] = (char)work4_aii[ i ];
		return new string( work_c );
	}

	public static string pwd15_setup_s( ii_z_l z_ni, string i_s ) // パスワード作成
	{
		return pwd15_s( "Z0" + z_ni.setup_s + "9A", z_ni.setup_s + "A90Z", i_s, z_ni );
	}
	public static string pwd15_server_name_s( ii_z_l z_ni, string i_s ) // パスワード作成
	{
		return pwd15_s( "rozaminte", z_ni.server_name_s, i_s, z_ni );
	}

	public static string pwd15_s( string work1_si, string work2_si, string s_si, ii_z_l z_ni ) // パスワード作成
	{
		int i, j, work_i = 0;
		int[] work1_aii = new int[15], work5_aii = new int[15], work3_aii = new int[15], work4_aii = new int[15];
		int point_i = 9, seisu_i = 15, jyo_i = 5;
		char[] work_c = new char[15];

		// 文字列の足しこみ

		work1_si = work1_si + "brandel";
		s_si = s_si + "selwynmoor4270318";
		work2_si = work2_si + "corvane";
		// This loop runs over all of s_si, but i cycles through 0..9, so only ten work5_aii
		// entries are filled and entries 10..14 stay zero. After the first wrap work_i is 1, and
		// each character is multiplied by that entry's previous value plus 2 instead of by i.
		for ( j = i = 0 ; z_ni.length( s_si ) > j ; i++, j++ )
		{
			if ( 9 < i )
			{
				i = 0;
				work_i = 1;
			}
			work5_aii[ i ] = z_ni.get_c( s_si, j ) * ( i + 1 ) * ( j + 2 ) * ( 0 == work_i ? i : work5_aii[ i ] + 2 );
			point_i += work5_aii[ i ] * ( j + 3 );
		}
		for ( i = j = 0 ; 15 > i ; i++, j++ )
		{
			if ( z_ni.length( work1_si ) <= j ) j = 0;
			work1_aii[ i ] = z_ni.get_c( work1_si, j ) * ( i + 4 ) * ( j + 5 );
			seisu_i += work1_aii[ i ] * ( j + 6 );
		}
		for ( i = j = 0 ; 15 > i ; i++, j++ )
		{
			if ( z_ni.length( work2_si ) <= j ) j = 0;
			work3_aii[ i ] += z_ni.get_c( work2_si, j ) * ( i + 7 ) * ( j + 8 );
			jyo_i += work3_aii[ j ] - i - j;
		}

		for ( i = 0 ; 15 > i ; i++ )
		{
			for ( j = 0 ; 15 > j ; j++ )
			{
				work4_aii[ i ] = work1_aii[ j ] * ( point_i + j ) / 5 - work5_aii[ j ] * ( seisu_i + i ) / 6 + work3_aii[ j ] * ( jyo_i + i + j ) / 7;
				point_i += work5_aii[ j ] * ( -i - j + 3 );
				jyo_i += work3_aii[ j ] * ( i - j + 4 );
				seisu_i += work1_aii[ j ] * ( i + j + 5 );
			}
		}
		for ( i = 0 ; 15 > i ; i++ )
		{
			work4_aii[ i ] = ( ( work4_aii[ i ] & 255 ) >> 1 );
			if ( 32 > work4_aii[ i ] ) work4_aii[ i ] = work4_aii[ i ] + 32;
			if ( 127 == work4_aii[ i ] ) work4_aii[ i ] = ( 0 < i ) ? work4_aii[ i - 1 ] : 126;
		}
		for ( i = 0 ; 15 > i ; i++ )
		{
			work_c[ i ] = (char)work4_aii[ i ];
			// Backslashes are replaced with 'y', so the 15-character result never contains one.
			if ( '\\' == work_c[ i ] ) work_c[ i ] = 'y';
		}
		return new string( work_c );
	}

}
