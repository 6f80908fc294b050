/*
 * Helpers for turning a sheet selection into database rows. They give the row numbers a range
 * covers, the column positions that need number or date checks, and the SQL literal for one cell
 * value. They also build a random string of lower-case letters and digits. The type decisions rely
 * on db_fun's type lists and myClass.typemapping.
 */
using System;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using Excel = Microsoft.Office.Interop.Excel;

namespace dalvinor
{
    public class fun_normal
    {
        private static Random random = new Random();

        //选中区域包含的行号，升序
        public static List<int> get_select_rowcount(Excel.Range range)
        {
            List<int> rows = new List<int>();
            // Rows.Count and Row describe only the first area of a multi-area selection; e.g.
            // C3:C5 gives 3, 4, 5.
            for (int i = 0; i < range.Rows.Count; i++)
            {
                rows.Add(range.Row + i);
            }
            return rows;
        }

        //按列类型记录需要检查数字、日期的列序号，系统列不检查
        public static void typechecklist(string captionCn, int index, string columnEn)
        {
            if (myClass.syscolList.Contains(columnEn))
            {
                return;
            }
            // The caption must be a key in typemapping, or the indexer throws
            // KeyNotFoundException.
            string type = myClass.typemapping[captionCn];
            if (db_fun.numTypes.Contains(type))
            {
                myClass.NumList.Add(index);
            }
            else if (db_fun.dateTypes.Contains(type))
            {
                myClass.DateList.Add(index);
            }
        }

        //按列类型生成sql的值，后面带逗号；空值为null，错误值返回error开头的信息
        public static string addsqlstr(string type, string text)
        {
            DateTime dt;
            if (string.IsNullOrEmpty(text))
            {
                return "null,";
            }
            if (db_fun.numTypes.Contains(type))
            {
                // A number is passed through as typed, e.g. "12.5" gives 12.5, with a trailing
                // comma so that values can be concatenated into one row.
                return db_fun.IsNumeric(text) ? text + "," : "error:" + text + "不是数字！";
            }
            if (db_fun.dateTypes.Contains(type))
            {
                // Dates are parsed in the current culture and rewritten as yyyy-MM-dd HH:mm:ss, so
                // a date without a time gets 00:00:00.
                return DateTime.TryParse(text, out dt) ? "'" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "'," : "error:" + text + "不是日期！";
            }
            return "'" + MySqlHelper.EscapeString(text) + "',";
        }

        public static string radom(int n)
        {
            string chars = "abcdefghijklmnopqrstuvwxyz0123456789";
            char[] str = new char[n];
            for (int i = 0; i < n; i++)
            {
                // One shared Random serves all calls, so quick repeated calls do not restart the
                // same sequence; n of zero gives an empty string.
                str[i] = chars[random.Next(chars.Length)];
            }
            return new string(str);
        }
    }
}
