/*
 * Keeps one shared MySQL connection and small helpers around it. It opens the connection from the
 * logged-in user's settings, fills tables from queries, and runs write statements that report
 * either a row count or an error message. It also turns a filter choice into a SQL condition
 * fragment, and its type lists decide whether values are quoted. It also marks the rows being
 * edited on the sheet with a fill colour and remembers that range in myClass.clean_myrange so the
 * colour can be removed later. The query helpers need mysql_fullstr to have opened the connection
 * first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using MySql.Data.MySqlClient;
using Excel = Microsoft.Office.Interop.Excel;

namespace dalvinor
{
    public class db_fun
    {
        /// <summary>
        /// Null until mysql_fullstr opens a connection, and set back to null when opening fails;
        /// every query in this class runs on this one shared connection.
        /// </summary>
        public static MySqlConnection mysql = null;
        /// <summary>
        /// Type names are compared exactly as listed, in lower case; a type in neither list is
        /// treated as text and quoted.
        /// </summary>
        public static List<string> numTypes = new List<string> { "int", "tinyint", "smallint", "mediumint", "bigint", "double", "float", "decimal" };
        public static List<string> dateTypes = new List<string> { "date", "datetime", "timestamp" };

        //用登录返回的连接串和数据库名建立连接，失败时mysql保持为null
        public static void mysql_fullstr()
        {
            try
            {
                // database=... is appended directly after the stored string, so that string needs
                // its own trailing separator.
                MySqlConnection con = new MySqlConnection(myClass.userInfo.sqlStr + "database=" + myClass.userInfo.dbName + ";");
                con.Open();
                mysql = con;
            }
            catch
            {
                mysql = null;
            }
        }

        public static DataTable get_table(string sql)
        {
            DataTable dt = new DataTable();
            // Nothing is caught here: query errors propagate to the caller, unlike in the write
            // helpers below.
            new MySqlDataAdapter(sql, mysql).Fill(dt);
            return dt;
        }

        //返回影响的行数，出错时返回错误信息
        private static string runsql(string sql)
        {
            try
            {
                // Success and failure share one string return: a count such as "3", or the
                // exception message.
                return new MySqlCommand(sql, mysql).ExecuteNonQuery().ToString();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public static string insert_value(string sql)
        {
            return runsql(sql);
        }

        public static string update_value(string sql)
        {
            return runsql(sql);
        }

        public static string del_value(string sql)
        {
            return runsql(sql);
        }

        public static bool IsNumeric(string str)
        {
            decimal d;
            // Uses the invariant culture with NumberStyles.Float: "1.5", "-2" and "1e3" pass,
            // while "1,000" and empty text fail.
            return decimal.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }

        //返回列名后面的条件，如 ='a'、 like '%a%'、>3
        public static string getcondition(string con, string type, string value, string value2, ref bool isok)
        {
            DateTime dt;
            bool isnum = numTypes.Contains(type);
            // Contains skips the type checks because its LIKE pattern is always quoted text, even
            // on numeric or date columns.
            if (con != "包含")
            {
                if (isnum && !IsNumeric(value))
                {
                    isok = false;
                    return "筛选值应该为数字！";
                }
                if (dateTypes.Contains(type) && !DateTime.TryParse(value, out dt))
                {
                    isok = false;
                    return "筛选值应该为日期！";
                }
            }
            // Numbers go in bare; everything else is quoted and escaped, e.g. a varchar value
            // O'Neil gives 'O\'Neil', so 等于 yields ='O\'Neil'.
            string sqlvalue = isnum ? value : "'" + MySqlHelper.EscapeString(value) + "'";
            switch (con)
            {
                case "等于":
                    return "=" + sqlvalue;
                case "包含":
                    return " like '%" + MySqlHelper.EscapeString(value) + "%'";
                case "大于":
                    return ">" + sqlvalue;
                case "小于":
                    return "<" + sqlvalue;
            }
            // Reached only when con matches none of the four options, e.g. an empty selection.
            isok = false;
            return "请选择筛选条件！";
        }

        //给选中的行加底色，记录在clean_myrange以便清除；修改、删除为橙色，新增为绿色
        public static void addcolor(Excel.Worksheet sheet, Excel.Range range, bool isedit)
        {
            // Clears any earlier marking first, so only one range is coloured at a time.
            cleanColor(sheet, true, false);
            // EntireRow widens a partial selection such as B3:C5 to whole rows 3 to 5.
            myClass.clean_myrange = range.EntireRow;
            myClass.clean_myrange.Interior.Color = isedit ? 49407L : 5296274L;
        }

        //关闭窗口或取消底色时去掉addcolor加的底色
        public static void cleanColor(Excel.Worksheet sheet, bool cleanSelect, bool addColor)
        {
            // Clears when cleanSelect is true or addColor is false; only cleanSelect false
            // together with addColor true keeps the colour.
            if (myClass.clean_myrange != null && (cleanSelect || !addColor))
            {
                myClass.clean_myrange.Interior.Pattern = Excel.XlPattern.xlPatternNone;
                myClass.clean_myrange = null;
            }
        }
    }
}
