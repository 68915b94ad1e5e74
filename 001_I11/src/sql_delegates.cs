/*
 * Declares three internal delegate types; two share one void signature taking an int.
 */
using System;
using System.Collections;

internal delegate int sql(ArrayList data_ai, String command_si, String user_id_si, String passwd_si, String sql_si, String file_si, String add_si, String encode_si);
/// <summary>
/// Same signature as close_v, but a distinct type, so instances don't convert between them.
/// </summary>
internal delegate void transaction_v(int commit_ii);
internal delegate void close_v(int commit_ii);
