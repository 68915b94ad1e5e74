using System.Collections;
using System.Windows.Forms;
using System.Drawing;
/// <summary>
/// Edits one input field from keys. key_a holds the accepted value and w_a a working copy. Each
/// edit copies key_a into w_a, changes and checks w_a, and copies it back only when accepted.
/// </summary>
public class ii_keyboard_l {
    //============ 変数宣言
    ii_z_l z_n;              //【ii_z_l】共通処理
    ii_z_mt_l z_mt_n;                //【ii_z_mt_l】メニュー
    ii_data_l data_n;               //【ii_data_l】入力中の項目
    int form_old;                   //【int】カーソル位置の文字の画面上の幅
    string type_s;                  //【string】入力文字種
    decimal w_d;                    //【decimal】数値検査用
    double w_o;                     //【double】浮動小数検査用
    string w_s;                     //【string】検査用文字列
    //============================ 状態変数
    bool sw_insert_b=false;     //【true/false】Insertキー状態
    int line=0;                 //【int】行位置
    int column=0;               //【int】桁位置
    int form=0;                 //【int】画面上の桁位置
    int form_length=0;          //【int】画面上のデータ長
    int unicode=0;              //【int】データ長
    int key_copy_start=-1;      //【int】範囲指定時の先頭位置
    int key_copy_form=0;            //【int】範囲指定時の先頭の画面上の位置
    int sw_err=0;               //【int】エラー制御
    public int sw_surrogate=0;      //【int】サロゲート制御
    ArrayList key_a=new ArrayList();//【ArrayList/char】キーボードから入力開始時
    ArrayList w_a=new ArrayList();  //【ArrayList/char】編集中の値
    char[] today_c8=new char[8];    //【char[]/8】systimeの取得、今日の検査
    char surrogate_c=' ';       //【char】サロゲートペア配列内文字

    //============ 初期状態
    public ii_keyboard_l(ii_z_l z_ni,ii_z_mt_l z_mt_ni){
        z_n=z_ni;
        z_mt_n=z_mt_ni;
        w_a=new ArrayList(key_a);
    }

    //============ データベースの値を表示する
    void display_v()
    {
        //表示
        z_mt_n.program_n.paint_list_n.add_v(
            z_n.set_display_s(data_n.type2_c,z_n.to_string_s(key_a)),
            line,column,data_n.length0,
            data_n.font_s,data_n.Font_n,data_n.Brush_n,
            z_n,z_mt_n);
    }

    //============ 自動検査
    public void auto_v(int sw_ii,string s_si) {
        int i;
        char c;

        // With sw_ii 1 the field is cleared, s_si is replayed through key_press_v and the result
        // is committed. Otherwise s_si is typed at the caret.
        if(1==sw_ii){
            //============ 初期状態
            z_n.clear_v(w_a);
            key_a=new ArrayList(w_a);
            form=form_length=unicode=form_old=0;
        }
        if(z_n.equal_b(type_s,"J"))
            s_si=z_n.full_size_s(s_si);
        // Stops at the first character that does not return 2. Control characters arrive as '?'.
        for(i=0;i<z_n.length(s_si);i++){
            c=z_n.get_c(s_si,i);
            //制御文字は???に置換可能
            if(2 != key_press_v(c<' '?'?':c))
                break;
        }
        w_a=new ArrayList(key_a);

        if(1==sw_ii){
            keyboard_ok_v();
            //============ 終了処理
            form=form_length=unicode=form_old=0;
        }

        display_v();
    }

    //============ 文字種の修正の確認
    bool check_change_type_all_b() {    //O=修正
        int i;
        ii_zz_l c_n=new ii_zz_l();
        // Only per-position types need this. After a deletion shifts characters, each is rechecked
        // at its new position and may be rewritten.
        if(1<z_n.length(type_s))
            for(i=0;i<z_n.count(w_a);i++){
                c_n.c=(char)z_n.get_n(w_a,i);
                if(0!=check_key_i(
                    c_n,get_type_c(i),i,data_n))
                        return false;
                z_n.set_v(w_a,i,c_n.c);
            } 
        return true;
    }

    //============ 型,桁の確認
    bool check_length_b()
    {
        //型
        w_s=z_n.to_string_s(w_a);
        // A width over length0 fails for every type. For '-' and '+', fraction digits may not
        // exceed length2 and integer digits may not exceed length1 - length2. Example: with 5 and
        // 2, 123.45 passes but 1234 and 1.234 fail.
        if(z_n.form_length(w_s)>data_n.length0)
            return false;
        //桁
        if(z_n.equal_b(type_s,"-","+")){
            if(z_n.equal_b(w_s,""))
                return true;
            // A partial entry such as '12.' or '-' gets a trailing 0 so it parses.
            if(z_n.ends_with_b(w_s,".") || z_n.ends_with_b(w_s,"-"))
                w_s=w_s+"0";
            w_d=z_n.to_decimal_d(w_s,'-',z_n.decimal_d(0),0);
            if (!z_n.return_b)
                return false;
            w_s=z_n.to_string_s(w_d);
            int i=z_n.index(w_s,'.');
            if(0!=data_n.length2)
                if (-1!=i)
                    if(data_n.length2<z_n.length(w_s)-i-1)
                        return false;
            int i1;
            if(-1==i)
                i1=z_n.length(w_s);
            else
                i1=i;
            int i2;
            if(z_n.starts_with_b(w_s,"-")){
                i1--;
                i2=1;
            } else
                i2=0;
            if(i1>data_n.length1 - data_n.length2){
                // When no integer digits are allowed, only a 0 integer part passes, as in 0.25.
                if(0!=data_n.length1-data_n.length2)
                    return false;
                if(!z_n.equal_b(
                    z_n.substring_s(w_s,i2,i1),"0"))
                    return false;
            }
        } else
            if(z_n.length(w_s)>data_n.length1)
                return false;

        return true;
    }
    /// <summary>
    /// type_s gives one type character per position, and positions past its end reuse the last one.
    /// Example: with 'MN', position 0 is 'M' and every later position is 'N'.
    /// </summary>
    char get_type_c(int i_ii) {
        if(i_ii<z_n.length(type_s))
            return z_n.get_c(type_s,i_ii);
        else
            return z_n.get_c(type_s,z_n.length(type_s)-1);
    }
    //============ キー入力時の処理
    public int key_press_v(char c_ci){
        //============ 状態変数(内部)
        int pos_l=0;        //【int】置換位置
        // Feeds one typed character into the field. It returns 2 to keep typing, 0 when the field
        // filled and was committed, 1 when it filled under a '/' mark and waits for Return, and -1
        // when the key was rejected with a beep.
        int return_l=0;     //【int】キー入力の結果
        //----
        int unicode_0=unicode,form_0=form;

        if(1==sw_err){
            z_mt_n.program_n.display_msg_v(1);
            sw_err=0;
        }

        //============ 文字の種類
        int kind_l=z_n.kind_code(c_ci);
        return_l=2;
        // A leading surrogate is only stored. Nothing changes until its partner arrives as the
        // next key.
        if(0==sw_surrogate)
            if(z_n.SURROGATE==kind_l){
                surrogate_c=c_ci;
                sw_surrogate=1;
                return return_l;
            }

        // sw_2 values: 9 rejects, 5 accepts with the checks already done, 1 accepts a replacement
        // that may leave stray combining marks, and 0 accepts a plain edit.
        int sw_2=9;
        ii_zz_l c_n=new ii_zz_l();
        c_n.c=c_ci;
        for(;;){
            //============ 状態変数(内部)
            int j;            //【int】汎用変数

            // After a stored leading surrogate, anything but its partner is rejected.
            if(1==sw_surrogate)
                if(z_n.SURROGATE!=kind_l)
                    break;

            //============ 範囲指定解除
            if(-1!=key_copy_start){
                display_v();
                key_copy_start=-1;
            }

            //============ 検査
            if(0!=check_key_i(c_n,get_type_c(unicode_0),unicode_0,data_n))
                break;
            w_a=new ArrayList(key_a);
            // Insert mode applies only over an existing character. With the caret at the end
            // (form_old 0), the append path is used.
            if(sw_insert_b && 0!=form_old){
                //============ Insert ON
                z_n.insert_v(w_a,unicode_0,c_n.c);
                // Inserting at the same index afterwards puts the leading surrogate before its
                // partner.
                if(1==sw_surrogate)
                    z_n.insert_v(w_a,unicode_0,surrogate_c);
                if(!check_length_b())
                    break;
                form_0+=z_n.form_length(c_n.c);
                unicode_0++;
                if(1==sw_surrogate)
                    unicode_0++;
                sw_2=5;
            } else if(z_n.UNION==kind_l){
                //============ 合成文字(確定前)
                if(0==unicode_0)
                    break;
                // A combining mark cannot begin the field. Inside the value it is inserted at the
                // caret, and characters after it are dropped if the count would pass length0.
                if(unicode_0<z_n.count(w_a)){
                    //============ 1文字置換
                    z_n.insert_v(w_a,unicode_0,c_n.c);
                    if(z_n.count(w_a)>data_n.length0){
                        j=unicode_0+1;
                        if(z_n.SURROGATE==z_n.kind_code((char)z_n.get_n(w_a,j)))
                            z_n.remove_v(w_a,j++);
                        if(j<z_n.count(w_a))
                            z_n.remove_v(w_a,j++);
                        for(;j<z_n.count(w_a);j++)
                            if(z_n.UNION==z_n.kind_code((char)z_n.get_n(w_a,j)))
                                z_n.remove_v(w_a,j);
                            else
                                break;
                    }
                } else
                    z_n.add_v(w_a,c_n.c);
                //合成後の文字
                string x_l="";
                // Gathers the mark and any marks before it back to their base character.
                for(j=unicode_0;-1<j;j--){
                    x_l=(char)z_n.get_n(w_a,j)+x_l;
                    if(z_n.UNION!=z_n.kind_code((char)z_n.get_n(w_a,j)))
                        break;
                }
                // Marks on a surrogate pair are rejected. So is a mark that draws wider than
                // substring_s(x_l,1,1) alone, because it did not combine.
                if(z_n.SURROGATE==z_n.kind_code((char)z_n.get_n(w_a,j)))
                    break;
                //合成できない場合は表示幅が広がる
                if(z_mt_n.font_width(x_l)>z_mt_n.font_width(z_n.substring_s(x_l,1,1)))
                    break;
                sw_2=0;
            } else if(unicode_0>=z_n.count(w_a)){
                //============ 文字連結
                if(1==sw_surrogate)
                    z_n.add_v(w_a,surrogate_c);
                z_n.add_v(w_a,c_n.c);
                sw_2=0;
            } else {
                //============ 文字置換
                pos_l=unicode_0;
                // Combining marks and half-width kana take one column, so the replaced character
                // counts as half-width.
                int kind_old=z_n.kind_code((char)z_n.get_n(w_a,pos_l));
                //結果に基づいた動作
                if(z_n.equal_b(kind_old, z_n.UNION, z_n.KANA))
                    kind_old=z_n.HALF;
                //次の文字の文字種
                int kind_next=-1;
                //合成文字は削除
                for(;;){
                    // Combining marks on the replaced character are removed. kind_next ends as the
                    // kind of the next base character, or -1 at the end.
                    if(pos_l+1 < z_n.count(w_a)){
                        kind_next=z_n.kind_code((char)z_n.get_n(w_a,pos_l+1));
                        if(z_n.UNION==kind_next)
                            z_n.remove_v(w_a,pos_l+1);
                        else
                            break;
                    } else {
                        kind_next=-1;
                        break;
                    }
                }
                if(z_n.KANA==kind_next)
                    kind_next=z_n.HALF;
                //============ 置き換え
                z_n.set_v(w_a,pos_l++,
                    z_n.SURROGATE==kind_l?surrogate_c:c_n.c);
                // A replacement keeps the following characters in their screen columns.
                if(z_n.HALF==kind_l){
                    //============ 半角
                    if(z_n.HALF==kind_old){
                        //【{c}先:半/後:半】基本
                        sw_2=1;
                    } else if(z_n.FULL==kind_old){
                        //【{c}先:全/後:半】次に合わせる
                        if(-1==kind_next){
                            sw_2=1;
                        } else {
                            // A half-width character over a full-width one frees a column, and a
                            // space fills it. Example: typing 'a' over 'Ａ' in 'ＡＢ' gives 'a Ｂ'.
                            z_n.insert_v(w_a,pos_l++,' ');
                            sw_2=1;
                        }
                    } else {
                        //【{c}先:該当しない/後:半】該当閉じる
                        z_n.set_v(w_a,pos_l,' ');
                        sw_2=0;
                    }
                } else if(z_n.FULL==kind_l){
                    //============ 全角
                    if(z_n.HALF==kind_old){
                        //【{c}先:半/後:全】空白を入れる
                        if(-1==kind_next){
                            sw_2=1;
                        } else if(z_n.HALF==kind_next){
                            // A full-width character over a half-width one needs two columns, so
                            // the next half-width character is dropped. Example: 'Ａ' over 'a' in
                            // 'ab' gives 'Ａ'.
                            z_n.remove_v(w_a,pos_l);
                            sw_2=1;
                        } else {
                            z_n.set_v(w_a,pos_l++,' ');
                            if(z_n.FULL==kind_next){
                                sw_2=1;
                            } else {
                                //【{back|del}先:全/後:全】空白にして閉じる
                                z_n.remove_v(w_a,pos_l);
                                sw_2=0;
                            }
                        }
                    } else if(z_n.FULL==kind_old){
                        //【{c}先:全/後:全】
                        sw_2=1;
                    } else {
                        //【{back|del}先:該当しない/後:全】
                        z_n.remove_v(w_a,pos_l);
                        sw_2=0;
                    }
                } else {
                    //============ その他
                    if(z_n.HALF==kind_old){
                        //【{c}先:半】
                        if(-1==kind_next){
                            z_n.add_v(w_a,c_n.c);
                            sw_2=1;
                        } else {
                            z_n.set_v(w_a,pos_l++,c_n.c);
                            if(z_n.HALF==kind_next){
                                sw_2=1;
                            } else
                            if(z_n.FULL==kind_next){
                                if(pos_l==z_n.count(w_a)){
                                    //新規
                                    sw_2=1;
                                } else {
                                    z_n.insert_v(w_a,pos_l++,' ');
                                    sw_2=1;
                                }
                            } else {
                                //該当しない
                                z_n.set_v(w_a,pos_l,' ');
                                sw_2=0;
                            }
                        }
                    } else
                    if(z_n.FULL==kind_old){
                        //【{c}先:全】
                        if(-1==kind_next){
                            z_n.add_v(w_a,c_n.c);
                            sw_2=1;
                        } else {
                            z_n.insert_v(w_a,pos_l++,c_n.c);
                            sw_2=1;
                        }
                    } else {
                        //【{c}先:該当しない】既存を置き換える
                        z_n.set_v(w_a,pos_l,c_n.c);
                        sw_2=0;
                    }
                }
            }
            break;
        }
        //============ 不要合成文字の緩和
        if(1==sw_2){
            while(pos_l<z_n.count(w_a))
                if(z_n.UNION==z_n.kind_code((char)z_n.get_n(w_a,pos_l)))
                    z_n.remove_v(w_a,pos_l);
                else
                    break;
        }
        //============ 文字の判断
        if(1==sw_2||0==sw_2){
            // A key keeps the field open only while its width still ends before length0. The key
            // that reaches length0 ends the field.
            if(!check_length_b())
                sw_2=9;
            else if(form_0+z_n.form_length(c_n.c)<data_n.length0){
                //============ 継続
                unicode_0+=sw_surrogate+1;
                form_0+=z_n.form_length(c_n.c);
                return_l=2;
            } else {
                //途中での確認
                if(!fin_check_b(w_a))
                    sw_2=9;
                else if('/'==((ii_data_l)z_n.get_n(z_mt_n.program_n.now_a,
                            z_mt_n.program_n.now_cnt)).mark2_c &&
                        z_n.equal_b(z_mt_n.program_n.now_kind_s,"DATA","JUDGE","SET")){
                    // Under a '/' mark in DATA, JUDGE or SET, a full field stays uncommitted until
                    // Return.
                    return_l=1;
                    sw_2=5;
                } else {
                    keyboard_ok_v();
                    return_l=0;
                }
            }
        }

        if(!(9==sw_2)){
            // form_length changes by the new character's width minus the width that was under the
            // caret.
            form_length+=z_n.form_length(c_n.c)-form_old;
            key_a=new ArrayList(w_a);
            form=form_0;
            unicode=unicode_0;
            display_v();
            sw_surrogate=0;
            return return_l;
        } else {
            z_n.beep_v();
            display_err();
            sw_surrogate=0;
            return -1;
        }
    }

    //============ 8.エラー表示
    void display_err()
    {
        // Shows a generic message if none was set, then clears the error state. sw_err 1 makes the
        // next key clear the message.
        if(z_n.SW_OFF==z_mt_n.sw_err)
            z_mt_n.sw_err=z_n.SW_ERROR;
        if(z_n.equal_b(z_n.err_s,""))
            z_n.err_s="*(INPUT)*";
        if(z_n.SW_ERROR==z_mt_n.sw_err){
            z_mt_n.program_n.display_msg_v(1);
            z_mt_n.sw_err=z_n.SW_OFF;
            z_n.err_s="";
            sw_err=1;
        }
    }

    //============ 入力チェック
    public int check_key_i(ii_zz_l c_ni,char type_ci,int i_ii,ii_data_l data_ni) {
        // Checks one character against position type type_ci and returns 0 to accept or 1 to
        // reject. c_ni.c may be rewritten: folded between full-width and ASCII forms, or
        // upper-cased. The loop runs once, and a break leaves return_l at 9 (reject) unless it was
        // set to 0.
        int return_l=9;               //【int】リターンコード
        //============ 入力チェック
        for(;;){
            if('X'==data_ni.type2_c && z_n.equal_b(c_ni.c,'{','}'))
                break;
            if('I'==data_ni.type2_c &&
                z_n.equal_b(c_ni.c,'I','O','i','o'))
                break;

            //============ 入力文字種
            int kind_l=z_n.kind_code(c_ni.c);

            //============ 検査
            if('!'==type_ci){
                return_l=0;
                break;
            } else if(z_n.HALF==kind_l){
                if('J'==type_ci){
                    if('!'<=c_ni.c && '~'>=c_ni.c){
                        // Full-width forms sit 65248 (0xFEE0) above ASCII. For example, 'A' 0x41
                        // becomes 0xFF21. Space is outside '!'..'~' and is rejected.
                        c_ni.c=(char)(c_ni.c+(65248));
                        return_l=0;
                    }
                    break;
                }
            } else if(z_n.KANA==kind_l){
                // Half-width kana pass only when type2_c is 'K'.
                if('K'==data_ni.type2_c){
                    return_l=0;
                    break;
                }
                break;
            } else {
                if('J'==type_ci){
                    return_l=0;
                    break;
                }
                //EN指定以外は全角OK
                if(!z_n.equal_b(z_n.lang_s,"EN")){
                    if(z_n.find_char_b(type_ci,"*/")){
                        return_l=0;
                        break;
                    } else if(z_n.FULL==kind_l &&
                        z_n.find_char_b(type_ci,"N:")){
                        return_l=0;
                        break;
                    }
                }
                // Full-width ASCII forms are folded back and then judged by the ASCII rules below.
                // Other wide characters are rejected.
                if(0xFF01<=c_ni.c && 0xFF5E>=c_ni.c)
                    c_ni.c=(char)(c_ni.c-0xFF01+'!');
                else
                    break;
            }

            //記号(通常文字)
            if(':'==type_ci){
                // Rejects space, apostrophe and the characters Windows forbids in file names.
                if(z_n.find_char_b(c_ni.c," \\/:*?\"<>|'"))
                    break;
                return_l=0;
                break;
            }
            //数字
            if(z_n.is_digit_b(c_ni.c)){
                // M and N cannot start with a digit, and Z takes no digits. 9, D and T accept
                // nothing but digits.
                if(i_ii==0 && z_n.find_char_b(type_ci,"MN"))
                    break;
                if('Z'==type_ci){
                    break;
                }
                return_l=0;
                break;
            }
            //デフォルトで数字
            if(z_n.find_char_b(type_ci,"9DT"))
                break;
            //小数点
            if('.'==c_ni.c){
                // Signed types take a decimal point only when length2 allows decimals. F always
                // takes one.
                if(z_n.find_char_b(type_ci,"+-")){
                    if(0!=data_ni.length2){
                        return_l=0;
                        break;
                    }
                    break;
                } else if('F'==type_ci){
                    return_l=0;
                    break;
                }
            }
            //符号
            if('-'==c_ni.c){
                // A minus sign is allowed only as the first character for '-', never for '+', and
                // anywhere for F.
                if('-'==type_ci){
                    if(0==i_ii){
                        return_l=0;
                        break;
                    }
                    break;
                } else if('+'==type_ci){
                    break;
                } else if('F'==type_ci){
                    return_l=0;
                    break;
                }
            }
            //指数表現
            if('E'==z_n.to_upper_c(c_ni.c) || '+'==c_ni.c)
                if('F'==type_ci){
                    return_l=0;
                    break;
                }
            if(z_n.find_char_b(type_ci,"+-F"))
                break;

            //英字
            if(z_n.is_letter_b(c_ni.c)){
                // Lowercase stays as typed when type2_c is 'L'. The listed types take letters
                // upper-cased.
                if(z_n.is_lower_b(c_ni.c))
                    if(z_n.find_char_b(type_ci,"!") || 'L'==data_ni.type2_c){
                        return_l=0;
                        break;
                    }
                if(z_n.find_char_b(type_ci," ABCHIMNSUVZ/*#")){
                    c_ni.c=z_n.to_upper_c(c_ni.c);
                    return_l=0;
                    break;
                }
                break;
            }
            if(z_n.find_char_b(type_ci,"AZ"))
                break;

            //記号（JUDGMUNT
            if(z_n.find_char_b(type_ci," SU") &&
                z_n.find_char_b(c_ni.c,"]`~{}"))
                break;

            //記号（英数記号）
            if(z_n.find_char_b(type_ci,"MN")){
                // '_' is allowed in M and N except as the first character.
                if('_'==c_ni.c && 0!=i_ii){
                    return_l=0;
                    break;
                }
                break;
            }

            //記号(RIDA相当【CSV・TSV】)
            if('C'==type_ci){
                if('-'==c_ni.c){
                    return_l=0;
                    break;
                }
                break;
            }
            //記号(RIDA相当【BLANK】)
            if('B'==type_ci){
                if(z_n.find_char_b(c_ni.c,"-. $/+%")){
                    return_l=0;
                    break;
                }
                break;
            }
            //記号(通常文字)
            if('I'==type_ci && z_n.find_char_b(c_ni.c," \\/:*?\"<>|'")){
                break;
            }
            //漢字
            if(' '==c_ni.c && z_n.find_char_b(type_ci,"UV")){
                break;
            }
            return_l=0;
            break;
        }
        // An accepted character also runs the field's INPUT section with z_n.input_c set. The
        // section rejects it by leaving sw_err at SW_ERROR.
        if(0==return_l){
            //============ INPUT
            if(!z_n.equal_b(data_n.input_s,"")){
                z_n.input_c=c_ni.c;
                z_mt_n.program_n.section_n.
                    section("INPUT",data_n,0);
                if(z_n.SW_ERROR==z_mt_n.sw_err)
                    return 1;
                else
                    return 0;
            } else
                return 0;
        } else {
            // Only the first rejection after the flag was cleared sets the message.
            if(z_n.SW_OFF==z_mt_n.sw_err){
                z_mt_n.sw_err=z_n.SW_ERROR;
                z_n.err_s=z_n.to_string_s(c_ni.c)+" *(INPUT)*";
            }
            return 1;
        }
    }

    //============ キーダウンイベント動作
    public int key_down_v(Keys Keys_ni,bool shift_bi,bool control_bi) {
        //============ 状態変数(内部)
        int sw_2=0;         //【int】動作するかのスイッチ

        // A pending error message is cleared by the next key. The return value is 1 to stay in the
        // field and 0 after the value was committed.
        if(1==sw_err){
            z_mt_n.program_n.display_msg_v(1);
            sw_err=0;
        }

        //============ 範囲指定解除
        if(Keys.Right!=Keys_ni && Keys.Left!=Keys_ni && Keys.End!=Keys_ni ||
            !shift_bi)
            if(-1!=key_copy_start){
                // Any key other than Shift with Right, Left or End ends the range selection.
                display_v();
                key_copy_start=-1;
            }

        //============ 動作
        switch(Keys_ni) {
        case Keys.Back:
            //============ 1文字前を削除
            if(0==unicode){
                break;
            }
            if(!control_bi){
                // Back without Ctrl steps left over one character, records its width in form_old
                // and reuses Delete.
                unicode--;
                form-=form_old=z_n.form_length((char)z_n.get_n(key_a,unicode));
                if(z_n.is_surrogate_b((char)z_n.get_n(key_a,unicode)))
                    if(0<unicode)
                        unicode--;
                goto case Keys.Delete;
            }
            // Ctrl+Back deletes from the start to the caret. In M and N it is refused when a '_'
            // or digit would become first.
            if(z_n.find_char_b(get_type_c(unicode),"MN"))
                if('_'==(char)z_n.get_n(w_a,unicode)
                    || z_n.is_digit_b((char)z_n.get_n(w_a,unicode)))
                    break;
            //カレットまで削除（BS相当）
            w_a=new ArrayList(key_a);
            z_n.remove_range_v(w_a,0,unicode);
            if(!check_length_b())
                break;
            if(!check_change_type_all_b())
                break;
            key_a=new ArrayList(w_a);
            form_length=z_n.form_length(z_n.to_string_s(w_a));
            form=unicode=0;
            display_v();
            break;
        case Keys.Delete:
            // form_old 0 means the caret is past the end, so there is nothing to delete.
            if(0==form_old)
                break;
            // Deleting the first character of M or N must not bring up a '_' or digit.
            if(z_n.find_char_b(get_type_c(unicode),"MN"))
                if(unicode==0 && z_n.count(w_a)>1 && (
                        '_'==(char)z_n.get_n(w_a,1) ||
                        z_n.is_digit_b((char)z_n.get_n(w_a,1))))
                    break;
            if(!control_bi){
                w_a=new ArrayList(key_a);
                // A surrogate pair and its combining marks are removed as one unit.
                if(z_n.is_surrogate_b((char)z_n.get_n(w_a,unicode)))
                    z_n.remove_v(w_a,unicode);
                z_n.remove_v(w_a,unicode);
                while(true)
                    if(unicode<z_n.count(w_a) && z_n.UNION==
                        z_n.kind_code((char)z_n.get_n(w_a,unicode)))
                        z_n.remove_v(w_a,unicode);
                    else
                        break;
                form_length-=form_old;
            } else {
                //カーソルから最後まで削除（DEL相当）
                w_a=new ArrayList(key_a);
                z_n.remove_range_v(w_a,unicode,z_n.count(w_a)-unicode);
                form_length=z_n.form_length(z_n.to_string_s(w_a));
            }
            if(!check_length_b())
                break;
            if(!check_change_type_all_b())
                break;
            key_a=new ArrayList(w_a);
            display_v();
            break;
        case Keys.Left:
            //============ 左へ移動
            if(0==unicode){
                sw_2=1;
            } else {
                unicode--;
                // The caret steps over a surrogate pair and combining marks so it lands on a base
                // character.
                if(z_n.is_surrogate_b((char)z_n.get_n(key_a,unicode)))
                    if(0<unicode)
                        unicode--;
                while(true)
                    if(0<unicode && z_n.UNION==z_n.kind_code(
                            (char)z_n.get_n(key_a,unicode)))
                        unicode--;
                    else
                       break;
                form-=z_n.form_length((char)z_n.get_n(key_a,unicode));
                if(shift_bi)
                    key_copy_v(0);
            } break;
        // At the last column or past the end, Right leaves the field, or does nothing while Shift
        // is held.
        case Keys.Right:
            //============ 右へ移動
            if(form_old==0 || form+form_old >= data_n.length0)
                if(!shift_bi){
                    sw_2=1;
                } else {
                    break;
                }
            else {
                if(shift_bi)
                    if(-1==key_copy_start){
                        key_copy_start=unicode;
                        key_copy_form=form;
                    }
                if(z_n.is_surrogate_b((char)z_n.get_n(key_a,unicode)))
                    unicode++;
                form+=form_old;
                unicode++;
                while(true)
                    if(unicode<z_n.count(key_a) && z_n.UNION==z_n.kind_code(
                            (char)z_n.get_n(key_a,unicode)))
                        unicode++;
                    else
                       break;
                if(shift_bi)
                    key_copy_v(0);
            } break;
        case Keys.Insert:
            //============ 挿入設定
            if(!sw_insert_b)
                sw_insert_b=true;
            else
                sw_insert_b=false;
            break;
        case Keys.Next:
            break;
        case Keys.Prior:
            break;
        case Keys.Up:
            //============ 上へ移動
            sw_2=1;
            break;
        case Keys.Home:
            //============ 先頭へ移動
            if(z_n.equal_b(z_mt_n.program_n.now_kind_s,"START"))
                sw_2=1;
            else {
                if(z_n.count(key_a)==0 || 0==unicode){
                    break;
                }
                form=unicode=0;
            } break;
        case Keys.End:
            //============ 末尾へ移動
            if(z_n.equal_b(z_mt_n.program_n.now_kind_s,"START"))
                sw_2=1;
            else {
                if(0==z_n.count(key_a)){
                    break;
                } else {
                    if(shift_bi)
                        if(-1==key_copy_start){
                            key_copy_start=unicode;
                            key_copy_form=form;
                        }
                    unicode=z_n.count(key_a)-1;
                    form=z_n.form_length(z_n.to_string_s(key_a),unicode);
                    // The caret goes after the last character only if that still fits within
                    // length0. In a full field it stays on the last character, and key_copy_v(1)
                    // then includes it.
                    if(form+z_n.form_length((char)z_n.get_n(key_a,unicode))
                            < data_n.length0){
                        //合成文字の動作は、右へ移動と中途半端な文字の動作を合わせたもの
                        form+=z_n.form_length((char)z_n.get_n(key_a,unicode));
                        unicode++;
                    }
                    if(shift_bi)
                        key_copy_v(1);
                }
            } break;
        default:
            sw_2=1;
            break;
        }

        if(1!=sw_2)
            return 1;

        //============ 終了動作
        w_a=new ArrayList(key_a);
        bool check_b;       //【bool】終了時に確認するか
        switch(Keys_ni) {
        case Keys.Left:
        case Keys.Escape:
        case Keys.Up:
            check_b=false;
            break;
        default:
            // Left, Escape, Up and Shift+Tab leave without fin_check_b. Every other exit
            // validates.
            check_b=Keys.Tab!=Keys_ni || !shift_bi;
            break;
        }
        if(!check_b){
            // On an unvalidated exit, a date shown in date_ymd_s order is put back as YYYYMMDD,
            // the reverse of set_key_v. Example: with 'D', DDMMYYYY becomes YYYYMMDD.
            if(z_n.equal_b(type_s,"D","T","E")
                && !z_n.equal_b(z_n.date_ymd_s,"Y")
                && 7<z_n.count(key_a)){
                z_n.set_v(w_a,0,z_n.get_n(key_a,4));
                z_n.set_v(w_a,1,z_n.get_n(key_a,5));
                z_n.set_v(w_a,2,z_n.get_n(key_a,6));
                z_n.set_v(w_a,3,z_n.get_n(key_a,7));
                if(z_n.equal_b(z_n.date_ymd_s,"D")){
                    z_n.set_v(w_a,4,z_n.get_n(key_a,2));
                    z_n.set_v(w_a,5,z_n.get_n(key_a,3));
                    z_n.set_v(w_a,6,z_n.get_n(key_a,0));
                    z_n.set_v(w_a,7,z_n.get_n(key_a,1));
                } else {
                    z_n.set_v(w_a,4,z_n.get_n(key_a,0));
                    z_n.set_v(w_a,5,z_n.get_n(key_a,1));
                    z_n.set_v(w_a,6,z_n.get_n(key_a,2));
                    z_n.set_v(w_a,7,z_n.get_n(key_a,3));
                }
            }
            keyboard_ok_v();
            return 0;
        }

        //============ 終了確認
        if('/'==((ii_data_l)z_n.get_n(z_mt_n.program_n.now_a,
                    z_mt_n.program_n.now_cnt)).mark2_c &&
                z_n.equal_b(z_mt_n.program_n.now_kind_s,"DATA","JUDGE","SET") &&
                    Keys_ni!=Keys.Return){
            // Under a '/' mark in DATA, JUDGE or SET, only Return may finish the field.
            z_n.beep_v();
            display_err();
            return 1;
        } else if(fin_check_b(w_a)){
            //============ 終了
            keyboard_ok_v();
            return 0;
        } else {
            //============ 続行
            z_n.beep_v();
            display_err();
            return 1;
        }
    }

    //============ 編集の完了
    void keyboard_ok_v() {
        // Commits w_a, not key_a, so callers prepare w_a first.
        data_n.data_s=z_n.to_string_s(w_a);
        caret_v(0);
        z_mt_n.sw_keyboard=0;   //再表示しなくても画面が書き変わった
    }

    //============ データの確認
    bool fin_check_b(ArrayList a_ai)    //A=チェック対象
    {
        // 数値の正規化
        if(z_n.equal_b(type_s,"-","+"))
        {
            // Calculate integer part.
            int i=z_n.index(a_ai,'.');
            // Final check before commit. It also normalizes a_ai in place and returns false to
            // keep the field open. Here i becomes the index of the last integer digit.
            if (-1==i)
            i=z_n.count(a_ai);
            i--;
            int i_1=0;
            // Leading zeros are removed, keeping one digit before the point or the end. Example:
            // '-007.50' becomes '-7.5' and '000' becomes '0'.
            while(i>i_1){
                // From begin.
                if('-'==(char)z_n.get_n(a_ai,i_1))
                    // Skip '-'.
                    i_1++;
                else if('0'==(char)z_n.get_n(a_ai,i_1)){
                    // Remove '0'.
                    z_n.remove_v(a_ai,i_1);
                    i--;
                }
                else
                    break;
            }

            // Trailing zeros go only when there is a decimal point, so '100' stays and '10.0' ends
            // as '10'.
            if (-1!=z_n.index(a_ai,'.')){ // floating
                // remove tail zero
                int i_2=z_n.count(a_ai)-1;
                while (!(0>i_2)) {
                    if ('0'==(char)z_n.get_n(a_ai,i_2))
                        z_n.remove_v(a_ai, i_2);
                    else
                       break;

                    i_2--;
                }
            }

            if (0<z_n.count(a_ai))
                if ('.'==(char)z_n.get_n(a_ai,z_n.count(a_ai)-1))
                    z_n.remove_v(a_ai,z_n.count(a_ai)-1);
        }

        // To string after normalization
        int length_i=z_n.length(z_n.to_string_s(a_ai));

        //6・7・8・P1〜P3
        if(z_n.equal_b(type_s,"-") && 0<length_i && '-'==(char)z_n.get_n(a_ai,0)){
            // A negative value needs a nonzero digit, so '-0' and '-0.0' fail.
            bool sw_b=false;    //【bool】0以外の数字があるか
            for(int i=0;i<z_n.count(a_ai);i++){
                char c=(char)z_n.get_n(a_ai,i);
                if('1'<=c && '9'>=c){
                    sw_b=true;
                    break;
                }
            }
            if(!sw_b)
                return false;
        }
        if(z_n.equal_b(type_s,"+"))
            for(int i=0;i<z_n.count(a_ai);i++)
                if('-'==(char)z_n.get_n(a_ai,i))
                    return false;
        if(z_n.equal_b(type_s,"F")){
            string s=z_n.to_string_s(a_ai);
            if(z_n.equal_b(s,""))
                return true;
            // F is parsed as a double, and its formatted text must fit length0.
            w_o=z_n.to_double_o(s,0,0);
            if(!z_n.return_b)
                return false;
            s=z_n.to_string_s(w_o);
            if(z_n.length(s) > data_n.length0)
                return false;
            return true;
        }
        // For other types, length2 is a minimum length, so an empty value fails when length2 is
        // above 0.
        if(data_n.length2>length_i && !z_n.equal_b(type_s,"+","-","F"))
            return false;

        if(!z_n.equal_b(type_s,"D","T","E"))
            return true;
        // Dates accept 0, 2, 4 or 8 digits, and date-times also accept 12, 14 or 17.
        string v;
        today_c8=new char[8];
        // 日時を取得する
        if(z_n.equal_b(type_s,"D") ||
            17>data_n.length1 && z_n.equal_b(type_s,"E")){
            if(!z_n.equal_b(length_i,0,2,4,8))
                return false;
            v=z_mt_n.sql_n.sql_date_s();
        } else {
            if(!z_n.equal_b(length_i,0,2,4,8,12,14,17))
                return false;
            v=z_mt_n.sql_n.sql_time_s();
        }

        // A blank D or T with length2 0 stays blank. Any other blank reaching here takes the
        // database's current date or time.
        if(0==length_i){
            //============ 空欄
            if(z_n.equal_b(type_s,"D","T")){
                if(0==data_n.length2)
                    return true;
            }
            z_n.clear_v(a_ai);
            for(int i=0;i<z_n.length(v);i++)
                z_n.add_v(a_ai,z_n.get_c(v,i));
        } else {
            //============ 時計参照
            int k,l,i,j_2;
            k=l=i=j_2=-1;
            // Missing parts come from the current date. today_c8 holds year 0-3, month 4-5 and day
            // 6-7. k, l, i and j_2 are the typed offsets of day, month, low year and high year
            // digits. Example: 4 digits with 'D' read the day from 0 and the month from 2.
            for(int j_3=0;8>j_3;j_3=j_3+1) {
                today_c8[j_3]=z_n.get_c(v,j_3);
            }
            if(2==length_i)
                k=0;
            else
                if(4==length_i){
                    if(!z_n.equal_b(z_n.date_ymd_s,"D")){
                        l=0;
                        k=2;
                    } else {
                        k=0;
                        l=2;
                    }
                } else if(6==length_i){
                    if(z_n.equal_b(z_n.date_ymd_s,"Y")){
                        i=0;
                        l=2;
                        k=4;
                    } else if(z_n.equal_b(z_n.date_ymd_s,"M")){
                        l=0;
                        k=2;
                        i=4;
                    } else {
                        k=0;
                        l=2;
                        i=4;
                    }
                } else if(8<=length_i){
                    if(z_n.equal_b(z_n.date_ymd_s,"Y")){
                        j_2=0;
                        i=2;
                        l=4;
                        k=6;
                    } else if(z_n.equal_b(z_n.date_ymd_s,"M")){
                        l=0;
                        k=2;
                        j_2=4;
                        i=6;
                    } else {
                        k=0;
                        l=2;
                        j_2=4;
                        i=6;
                    }
                }
            // 年(上2桁)
            if(j_2!=-1){
                for(int j_3=0;2>j_3;j_3++){
                    today_c8[j_3]=(char)z_n.get_n(a_ai,j_2++);
                }
            }
            // 年(下2桁)
            if(i!=-1){
                for(int j_3=2;4>j_3;j_3++){
                    today_c8[j_3]=(char)z_n.get_n(a_ai,i++);
                }
            }
            // 月
            if(l!=-1){
                for(int j_3=4;6>j_3;j_3++){
                    today_c8[j_3]=(char)z_n.get_n(a_ai,l++);
                }
            }
            // 日
            if(k!=-1){
                for(int j_3=6;8>j_3;j_3=j_3+1){
                    today_c8[j_3]=(char)z_n.get_n(a_ai,k++);
                }
            }
            string str1=new string(today_c8);
            // The built date must come back from date_good_s unchanged, so an impossible date
            // fails.
            string str2=z_n.date_good_s(str1,0);
            if(!z_n.equal_b(str1,str2))
                return false;
            // Writes the date over the first 8 characters and keeps any time digits after them.
            for(int j_3=0;8>j_3;j_3++) {
                if(z_n.count(a_ai)>j_3)
                    z_n.set_v(a_ai,j_3,today_c8[j_3]);
                else
                    z_n.add_v(a_ai,today_c8[j_3]);
            }
        }
        // Time values are padded with '0' to 17 characters and must come back from
        // date_time_good_s unchanged.
        if(z_n.equal_b(type_s,"T") ||
            (16<data_n.length1 && z_n.equal_b(type_s,"E"))){
            // 時刻
            for(int j=z_n.count(a_ai);17>j;j++)
                z_n.add_v(a_ai,'0');
            string str1=z_n.to_string_s(a_ai);
            string str2=z_n.date_time_good_s(str1);
            if(!z_n.equal_b(str1,str2))
                return false;
        }
        return true;
    }

    //============ 位置指定
    public void caret_set_v() {
        // Sets sw_keyboard to 1 so later caret_v calls draw.
        if(z_mt_n.sw_keyboard!=0 || z_n.SW_OFF!=z_mt_n.sw_on_keyboard){
            caret_v();
            z_mt_n.sw_on_keyboard=z_n.SW_OFF;
            z_mt_n.sw_keyboard=1;   //強制的に再表示しなくても画面書き変わる
        }
    }
    // 入力可能状態であるか
    public void caret_v(){
        // The caret shows only with focus and an active keyboard.
        caret_v(z_n.FOCUS_OFF!=z_mt_n.sw_focus &&
                (z_n.SW_OFF!=z_mt_n.sw_on_keyboard ||
                    0!=z_mt_n.sw_keyboard)?z_n.SW_ON:z_n.SW_OFF);
    }

    /// <summary>
    /// Draws the character under the caret in caret colours when on_ii is 1, otherwise in the
    /// field's own colours. It also sets form_old to that character's width, or 0 past the end.
    /// Delete, Right and end_position_b read form_old, so this must run after every caret move.
    /// </summary>
    public void caret_v(int on_ii)
    {
        if (0==z_mt_n.sw_keyboard && z_n.SW_OFF==z_mt_n.sw_on_keyboard) {
            return;
        }
        ii_zz_l form_l=new ii_zz_l();           //【ii_zz_l】画面上の表示位置
        ii_zz_l line_l=new ii_zz_l();           //【ii_zz_l】画面上の表示行
        form_l.i=column+form;
        line_l.i=line;
        // Nothing is drawn when the caret position cannot be scrolled into view, and form_old then
        // keeps its previous value.
        if(!(z_mt_n.program_n.scroll_set_b(form_l,line_l))) {
            return;
        }
        string s;  //【string】表示している文字
        int i;              //【int】汎用変数
        // The unit under the caret is a surrogate pair, or a base character with its combining
        // marks. Its width comes from the first code unit only.
        if(z_n.count(key_a)>unicode){
            s="" + (char)z_n.get_n(key_a,unicode);
            // 前のコ―ドを見てその文字が何であるかを判定する
            if(z_n.is_surrogate_b((char)z_n.get_n(key_a,unicode)) && z_n.count(key_a)>unicode+1){
                s=s+(char)z_n.get_n(key_a,unicode+1);
            } else {
                i=unicode+1;
                while(true){
                    if(i<z_n.count(key_a) && z_n.UNION==z_n.kind_code((char)z_n.get_n(key_a,i)))
                        s=s+(char)z_n.get_n(key_a,i);
                    else
                        break;
                    i++;
                }
            }
            // 文字表示幅
            form_old=z_n.form_length(z_n.get_c(s, 0));
        } else {
            s=" ";
            form_old=0;
        }
        z_mt_n.text_renderer_b(z_n.Graphics_n,z_n.set_display_s(data_n.type2_c,s),
            form_l.i,line_l.i,data_n.Font_n,
            1==on_ii?Color.White:Color.Black,
            1==on_ii?z_n.Brush_nx[sw_insert_b?
                z_n.DARKGRAY:z_n.BLACK]:data_n.Brush_n,0f,0f,0);
    }
    //============ 入力中の文字列の次にキー入力があるか
    public bool end_position_b() {
        //============ 文字が一番右端の場合
        if(form+form_old >= data_n.length0 || 0==form_old)
            return true;
        else
            return false;
    }
    //============ 読み取り位置
    public int get_unicode() {
        return unicode;
    }
    public int caret_line() {
        return line;
    }
    public int caret_column() {
        return column;
    }
    public int caret_column_end() {
        return column+data_n.length0;
    }
    public int caret_column_form() {
        return column+form;
    }
    public int caret_length() {
        // Width of the character under the caret, or 1 past the end.
        return z_n.count(key_a)>unicode?
            z_n.form_length(z_n.to_string_s((char)z_n.get_n(key_a,unicode))):1;
    }

    //============ キーボード入力開始
    public void keyboard_v(ii_data_l data_ni,int line_ii,int column_ii,int unicode_ii
        ,int sw_caret_keep_ii,string kind_si) {
        key_copy_start=-1;
        line=line_ii+data_ni.line;
        column=column_ii+data_ni.column;
        data_n=data_ni;
        sw_insert_b=false;
        // A blank type1_s means 'S', or '/' for SET.
        type_s=z_n.equal_b(data_n.type1_s," ","")?
            (z_n.equal_b(kind_si,"SET")?"/":"S"):data_n.type1_s;
        set_key_v(data_n.data_s,0,sw_caret_keep_ii);
        if(z_n.equal_b(type_s,"+","-","D","T","E"))
            display_v();
        // IME is turned on only outside EN and when the first type character is '*' or 'J'.
        z_mt_n.sw_on_keyboard=z_n.SW_ON;
        caret_v();
        // IMEが使える場合はここでOn/Offを設定する
        //============ ローマ字かな変換制御
        if(!z_n.equal_b(z_n.lang_s,"EN") && z_n.find_char_b(z_n.get_c(type_s,0),"*J"))
            z_mt_n.on_ime_v();
        else
            z_mt_n.off_ime_v();
    }

    //============ キーボード仮確定
    public string key_s() {
        return z_n.to_string_s(key_a);
    }

    //============ key_aのセット
    public void set_key_v(string s_si,int unicode_ii,int sw_caret_keep_ii) {
        z_n.clear_v(key_a);
        int i;       //【int】汎用変数
        // Loads s_si into key_a, cut to length0 characters. A date of 8 or more characters is
        // shown in date_ymd_s order: 'M' gives MMDDYYYY, and other settings except 'Y' give
        // DDMMYYYY. Any time digits follow.
        if(!z_n.equal_b(type_s,"D","T","E") ||
            z_n.equal_b(z_n.date_ymd_s,"Y") || 8 > z_n.length(s_si)) {
            for(i=0;z_n.length(s_si)>i && data_n.length0>i;i++)
                z_n.add_v(key_a,z_n.get_c(s_si,i));
        } else {
            int j,k;
            if(z_n.equal_b(z_n.date_ymd_s,"M")){
                j=4;k=6;
            } else {
                j=6;k=4;
            }
            for(i=0;2>i;i++)
                z_n.add_v(key_a,z_n.get_c(s_si,j++));
            for(i=0;2>i;i++)
                z_n.add_v(key_a,z_n.get_c(s_si,k++));
            for(i=0;4>i;i++)
                z_n.add_v(key_a,z_n.get_c(s_si,i));
            if(z_n.equal_b(type_s,"T","E") && 8<z_n.length(s_si)){
                for(i=8;z_n.length(s_si)>i && data_n.length0>i;i++)
                    z_n.add_v(key_a,z_n.get_c(s_si,i));
            }
        }

        w_a=new ArrayList(key_a);

        // The caret and widths are reset only when sw_caret_keep_ii is SW_OFF.
        if(z_n.SW_OFF==sw_caret_keep_ii){
            form_length=z_n.form_length(s_si);
            unicode=unicode_ii;
            if(0==unicode)
                form=0;
            else
                form=z_n.form_length(s_si,unicode);
        }
    }
    //============ カットバッファへコピー
    public void key_copy_v(int i_ii) {
        // Copies from key_copy_start up to the caret, plus the character under it when i_ii is 1.
        // The selection is drawn highlighted first, and nothing is copied if drawing fails.
        if(-1==key_copy_start || key_copy_start>=unicode+i_ii)
            return;
        string text_l="";           //【string】コピーするテキスト
        int form_l;                 //【int】コピーする長さ(form)
        int i;                      //【int】汎用変数
        form_l=0;
        for(i=key_copy_start;i<unicode+i_ii && i<z_n.count(key_a);i++) {
            text_l=text_l+z_n.get_n(key_a,i);
            form_l+=z_n.form_length((char)z_n.get_n(key_a,i));
        }
        if (z_n.equal_b(text_l,""))
            return;
        if (!(z_mt_n.text_renderer_b(z_n.Graphics_n,text_l,
            column+key_copy_form,line,data_n.Font_n,Color.Black,
            z_n.Brush_n('D'),0f,0f,0))) {
            return;
        }
        z_n.set_clipboard_v(text_l);
    }
    //============ CTRL+C
    public void copy_all_v() {
        // Copies from the caret to the end of the value.
        string text_l="";           //【string】コピーするテキスト
        int form_l;                 //【int】コピーする長さ(form)
        int i;                      //【int】汎用変数
        form_l=0;
        for(i=unicode;i<z_n.count(key_a);i++) {
            text_l=text_l+z_n.get_n(key_a,i);
            form_l+=z_n.form_length((char)z_n.get_n(key_a,i));
        }
        z_n.set_clipboard_v(text_l);
    }
}
