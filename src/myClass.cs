/*
 * Holds the add-in's shared state as static fields, together with helpers that read that state to
 * decide access. Four loaders start background tasks. Each task calls a stored procedure through
 * DBCtrl with the logged-in user's credentials, turns the JSON reply into a DataSet and swaps its
 * tables into the static fields. check_function, checkRole and def_wherestr then query those
 * tables to decide what the user may see or do on a table. The loads are not awaited, so readers
 * see the previous tables, which start out empty, until a load finishes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Excel;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using dalvinor.DBContral;
using dalvinor.DBUser;
using dalvinor.bririrex_server;
using Excel = Microsoft.Office.Interop.Excel;


namespace dalvinor
{
    public class myClass
    {
        /// <summary>
        /// Session data for the logged-in user. Its connection string, database name, user name and
        /// token pair go into every stored-procedure call here, while isadmin, project and power
        /// steer the access helpers.
        /// </summary>
        public static user userInfo = new user();
        public static Dictionary<string, string> myconfig = new Dictionary<string, string>();
        public static UserClass User = new UserClass();
        public static DbClass DBCtrl = new DbClass();
        public static WebService bririrex_service = new WebService();
        public static string rangeAddress = "";
        public static string activeSheetName = "";
        public static string activeSelectSheetName = "";
        /// <summary>
        /// Read once, when myClass is first initialized, rather than looked up on each use.
        /// </summary>
        public static Excel.Application ExcelApp = Globals.ThisAddIn.Application;
        public static qcloudToken qToken;
        public static string qCloud_bucket;
        public static string qCloud_region;
        public static string qcloud_bucket_url;
        public static Excel.Range clean_myrange;
        public static bool isopen = true;

        /// <summary>
        /// Rows with TABLE_NAME, CONSTRAINT_NAME, COLUMN_CN and COLUMN_NAME, read by
        /// getColumnMapping.
        /// </summary>
        public static DataTable mapping = new DataTable();
        /// <summary>
        /// Rows pairing a table name (the roles column) with a roletype bit mask; only the
        /// non-admin load fills it.
        /// </summary>
        public static DataTable roles = new DataTable();

        /// <summary>
        /// Per-table access level rows (tablename, role), plus a defrole column that check_function
        /// reads from the first row.
        /// </summary>
        public static DataTable currentList = new DataTable();
        public static DataTable choiceset = new DataTable();
        /// <summary>
        /// Extra SQL condition per table, added by def_wherestr; only the non-admin load fills it.
        /// </summary>
        public static DataTable wherestr = new DataTable();
        public static DataTable col_show = new DataTable();

        /// <summary>
        /// Rebuilt from item/itemvalue pairs on each load and replaced as a whole, never merged.
        /// </summary>
        public static Dictionary<string, string> tablemapping= new Dictionary<string, string>();
        public static Dictionary<string, string> columnmapping = new Dictionary<string, string>();
        public static Dictionary<string, string> typemapping = new Dictionary<string, string>();

        //建表时 新列 对中文类型 做的映射
        public static Dictionary<string, string> columnTypeName = new Dictionary<string, string> { { "文本","varchar"},{"定长字符串","char"},{"小数","double" },{"整数","int"},{"日期","datetime" },
            {"时间戳","timestamp"},{"布尔值","tinyint"  } };
        //审批流配置相关
        public static DataTable flow_process = new DataTable();
        public static DataTable flow_node = new DataTable();
        public static DataTable flow_branches = new DataTable();
        /// <summary>
        /// Maps each flow_process s_sname to its s_uid; getflowinfo rebuilds it after the three
        /// flow tables.
        /// </summary>
        public static Dictionary<string, string> flow_processmapping = new Dictionary<string, string>();

        public static List<int> NumList = new List<int>();
        public static List<int> DateList = new List<int>();
        public static List<string> syscolList = new List<string> { "s_uid", "s_author", "s_modifier", "s_created_at", "s_updated_at", "s_flow", "s_isdel", "s_isapprove" };
        /// <summary>
        /// Builds a WHERE clause in parentheses for the sheet's table and appends a matching
        /// readable note for each condition to whereChn. The clause starts from s_isdel=0. Level 1
        /// adds the user's department, level 0 limits rows to the user as author, and level 2 adds
        /// nothing. Example: level 0 for user u1 gives " where (s_isdel=0  and s_author ='u1') ".
        /// </summary>
        public static StringBuilder def_wherestr(string sheet_name, ref StringBuilder whereChn)
        {
            StringBuilder whereView = new StringBuilder();
            int check_func = myClass.check_function(sheet_name);

            whereView.Append(" where (s_isdel=0 ");
            if (check_func == 1)
            {
                whereView.Append(" and s_dep=").Append(userInfo.project);
                whereChn.Append(",部门等于").Append(userInfo.project);
            }
            else if (check_func == 0)
            {
                // A null user name is escaped as an empty string.
                whereView.Append(" and s_author ='").Append(MySqlHelper.EscapeString(userInfo.userName ?? "")).Append("'");
                whereChn.Append(",录入人等于").Append(userInfo.userName);
            }
            //添加表名的角色条件
            if (wherestr.Rows.Count > 0)
            {
                // Only the first matching row is used, and its condition text is inserted as
                // stored.
                DataRow[] rows = wherestr.Select("tablename='" + sheet_name + "'");
                if (rows.Length > 0)
                {
                    whereView.Append(" and ").Append(rows[0]["wherestr"]);
                    whereChn.Append(",账号筛选：" ).Append(userInfo.userName);
                }
            }

            // The closing parenthesis keeps these conditions grouped apart from anything the
            // caller appends.
            whereView.Append(") ");
            return whereView;
        }
        //通过权限字符串确认权限
        public static bool havePower( int i)
        {
            // i is a 1-based position in userInfo.power, and only 'a' or 'A' at that position
            // grants the power. A null power string, an i below 1 or a position past the end
            // throws inside the try and yields false. Example: with power "xAz", i=2 reads "A" and
            // returns true, while i=4 returns false.
            try
            {
                if (userInfo.power.Substring((i - 1), 1).ToLower() == "a")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }



        /// <summary>
        /// Returns "ok" as soon as the task starts; the task's own "ok" or exception text is not
        /// seen by the caller. An exception stops the assignments where it occurs, so earlier
        /// tables may already be replaced while later ones keep their old contents.
        /// </summary>
        public static string getuserroleandmapping()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (myClass.userInfo.isadmin)
                    {
                        // Admins call getmapping and get five tables. roles and wherestr keep
                        // whatever they held before.
                        DataSet allused = JsonConvert.DeserializeObject<DataSet>(myClass.DBCtrl.getProcedure(userInfo.sqlStr, userInfo.dbName, userInfo.userName, "getmapping", userInfo.tokenuser,userInfo.tokenStr));
                        currentList = allused.Tables[0];
                        choiceset = allused.Tables[1];
                        mapping = allused.Tables[2];
                        // ToDictionary throws on a repeated item key, which skips col_show and, in
                        // the non-admin path, roles and wherestr.
                        tablemapping = allused.Tables[3].AsEnumerable().ToDictionary(p => Convert.ToString(p["item"]), p => Convert.ToString(p["itemvalue"]));
                        col_show = allused.Tables[4];
                    }
                    else
                    {
                        DataSet allused = JsonConvert.DeserializeObject<DataSet>(myClass.DBCtrl.getProcedure(userInfo.sqlStr, userInfo.dbName, userInfo.userName, "getrole", userInfo.tokenuser, userInfo.tokenStr));
                        currentList = allused.Tables[0];
                        choiceset = allused.Tables[1];
                        mapping = allused.Tables[2];
                        tablemapping = allused.Tables[3].AsEnumerable().ToDictionary(p => Convert.ToString(p["item"]), p => Convert.ToString(p["itemvalue"]));
                        col_show = allused.Tables[4];
                        roles = allused.Tables[5];
                        wherestr = allused.Tables[6];
                    }
                }
                catch (Exception ex) { return ex.ToString(); }
                return "ok";
            }) ;
            return "ok";

        }
        /// <summary>
        /// Same unawaited pattern: the caller gets "ok" before the flow tables are replaced.
        /// </summary>
        public static string getflowinfo()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    DataSet j_data= JsonConvert.DeserializeObject<DataSet>(myClass.DBCtrl.getProcedure(userInfo.sqlStr, userInfo.dbName, userInfo.userName, "getflow",userInfo.tokenuser, userInfo.tokenStr));
                    flow_process = j_data.Tables[0];
                    flow_node= j_data.Tables[1];
                    flow_branches= j_data.Tables[2];
                    // A repeated s_sname throws here after the three flow tables are already
                    // assigned.
                    flow_processmapping =  flow_process.AsEnumerable().ToDictionary(p => Convert.ToString(p["s_sname"]), p => Convert.ToString(p["s_uid"]));
                }
                catch (Exception ex) { return ex.ToString(); }
                return "ok";
            });
            return "ok";
        }
        /// <summary>
        /// Reloads only mapping and leaves every other table as it was.
        /// </summary>
        public static string getonlycolmapping()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    DataSet allused = JsonConvert.DeserializeObject<DataSet>(myClass.DBCtrl.getProcedure(userInfo.sqlStr, userInfo.dbName, userInfo.userName, "getonlycolmapping" ,userInfo.tokenuser, userInfo.tokenStr));
                    mapping = allused.Tables[0];
                }
                catch (Exception ex) { return ex.ToString(); }
                return "ok";
            });
            return "ok";
        }
        /// <summary>
        /// tablemapping is built before mapping is assigned, so a repeated item key leaves mapping
        /// unchanged.
        /// </summary>
        public static string getonlytablemapping()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    DataSet allused = JsonConvert.DeserializeObject<DataSet>(myClass.DBCtrl.getProcedure(userInfo.sqlStr, userInfo.dbName, userInfo.userName, "getonlytablemapping",userInfo.tokenuser, userInfo.tokenStr));
                    tablemapping = allused.Tables[0].AsEnumerable().ToDictionary(p => Convert.ToString(p["item"]), p => Convert.ToString(p["itemvalue"]));
                    mapping = allused.Tables[1];
                }
                catch (Exception ex) { return ex.ToString(); }
                return "ok";
            });
            return "ok";
        }

        //通过二进制数判断角色是否匹配
        public static bool checkRole(string tablename, byte role) 
        {
            // Admins pass for tables prefixed s6_. Otherwise the roletype values of every roles
            // row for the table are OR-ed and tested against the requested bits. Example: rows
            // with 1 and 4 give 5, so role 4 returns true and role 2 returns false. A table with
            // no rows gives 0 and returns false.
            if (userInfo.isadmin && tablename.StartsWith("s6_"))
            {
                return true;
            }
            int t_role = 0;
            DataRow[] rows = roles.Select($"roles='{tablename}'");
            foreach (DataRow i in rows)
            {
                // byte.Parse throws on a non-numeric roletype or one outside 0–255, and nothing
                // here catches it.
                t_role = (t_role | byte.Parse(i["roletype"].ToString()));
            }

            if ((t_role & role) > 0)
            {
                return true;
            }
            return false;
        }

        //检查表操作权限
        public static int check_function(String tablename)
        {
            // Yields the level that def_wherestr interprets: 2 for admins on s6_ tables, the role
            // column for a listed table, and otherwise the first row's defrole.
            if (userInfo.isadmin && tablename.StartsWith("s6_"))
            {
                return 2;
            }

            DataRow[] rows0 = currentList.Select($"tablename='{tablename}'");
            if (rows0.Length == 0)
            {
                // Without any role row (an empty list) only the user's own rows are allowed.
                return currentList.Rows.Count == 0 ? 0 : int.Parse(currentList.Rows[0]["defrole"].ToString());
            }
            //1部门检查 0录入人 2有权限
            return int.Parse(rows0[0]["role"].ToString());
        }

        public static Dictionary<string,string> getColumnMapping(string tableName) {
            // Keeps only rows with a non-empty CONSTRAINT_NAME and maps COLUMN_CN to COLUMN_NAME.
            // An unknown table yields an empty dictionary, and a repeated COLUMN_CN throws.
            return mapping.Select($"TABLE_NAME='{tableName}' and CONSTRAINT_NAME<>''").AsEnumerable()
                    .ToDictionary(p => Convert.ToString(p["COLUMN_CN"]), p => Convert.ToString(p["COLUMN_NAME"]));
        }
        
        //只能大小字符和下划线的正则匹配
        public static bool isMatchCharAndNumber(string reg)
        {
            // The + rejects an empty string, and a null argument makes Regex.IsMatch throw.
            string pattern = "^[a-zA-Z0-9_]+$";
            return Regex.IsMatch(reg, pattern);
        }
        public static bool isMatchNotSpecial(string reg)
        {
            // Adds the CJK range U+4E00 to U+9FA5 to the ASCII letters, digits and underscore.
            string pattern = "^[a-zA-Z0-9_一-龥]+$";
            return Regex.IsMatch(reg, pattern);
        }




        public static int getLastRowIndex(Excel.Worksheet sheet)
        {

            // The last cell is the bottom-right corner of the used area, which Excel may extend
            // for cells that are only formatted.
            return sheet.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell).Row;
        }

        public static int getLastColmunIndex(Excel.Worksheet sheet)
        {

            // Uses the same last cell as getLastRowIndex, so the same caveat about formatted cells
            // holds.
            return sheet.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell).Column;
        }







    }
}
