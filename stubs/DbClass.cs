// Replacement for the company's database web service: runs the calls against MariaDB.
using System;
using System.Data;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;

namespace dalvinor.DBContral
{
    public class DbClass
    {
        static bool isName(string s)
        {
            return s != null && Regex.IsMatch(s, "^[A-Za-z0-9_]+$");
        }

        /// <summary>
        /// Runs call dbName.procName(userName) and returns all its result sets as DataSet JSON.
        /// Newtonsoft writes an empty table without its columns, so an empty result set is sent as
        /// one row of nulls: the columns survive (as strings) and a Select on them matches nothing.
        /// </summary>
        public string getProcedure(string sqlStr, string dbName, string userName, string procName, string tokenuser, string tokenStr)
        {
            if (!isName(dbName) || !isName(procName)) return "error:数据库或过程名称不正确！";
            try
            {
                DataSet ds = new DataSet();
                using (MySqlConnection conn = new MySqlConnection(sqlStr))
                {
                    MySqlCommand cmd = new MySqlCommand("call " + dbName + "." + procName + "(@u)", conn);
                    cmd.Parameters.AddWithValue("@u", userName ?? "");
                    new MySqlDataAdapter(cmd).Fill(ds);
                }
                foreach (DataTable t in ds.Tables)
                {
                    if (t.Rows.Count > 0) continue;
                    foreach (DataColumn c in t.Columns) c.AllowDBNull = true;
                    t.Rows.Add(t.NewRow());
                }
                return JsonConvert.SerializeObject(ds);
            }
            catch (Exception ex)
            {
                return "error:" + ex.Message;
            }
        }

        /// <summary>Executes the statement; the affected row count as text (0 for DDL), or the error text.</summary>
        public string runSql(string sql, string sqlStr, string tokenuser, string tokenStr)
        {
            try
            {
                using (MySqlConnection conn = new MySqlConnection(sqlStr))
                {
                    conn.Open();
                    return new MySqlCommand(sql, conn).ExecuteNonQuery().ToString();
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>Creates dbName.tableEn with the system columns and the comment tableCn.</summary>
        public string createDT(string dbName, string tableEn, string tableCn, string userName, string sqlStr, string tokenuser, string tokenStr)
        {
            if (!isName(dbName) || !isName(tableEn)) return "创建失败：表名仅支持英文字母、数字及下划线！";
            if (string.IsNullOrWhiteSpace(tableCn)) return "创建失败：中文表名不能为空！";
            string sql = "create table " + dbName + "." + tableEn + " (" +
                "s_uid int not null auto_increment primary key comment 'uid'," +
                "s_author varchar(50) null comment '创建人'," +
                "s_modifier varchar(50) null comment '修改人'," +
                "s_created_at datetime null default current_timestamp comment '创建时间'," +
                "s_updated_at datetime null default current_timestamp on update current_timestamp comment '更新时间'," +
                "name varchar(100) null comment '名称'," +
                "s_dep int null comment '部门'," +
                "remark varchar(255) null comment '备注'," +
                "s_isdel tinyint null default 0 comment '删除'," +
                "s_flow int null comment '审批流'," +
                "s_isapprove tinyint null default 0 comment '审批状态'" +
                ") engine=InnoDB default charset=utf8mb4 comment='" + MySqlHelper.EscapeString(tableCn) + "'";
            try
            {
                using (MySqlConnection conn = new MySqlConnection(sqlStr))
                {
                    conn.Open();
                    MySqlCommand check = new MySqlCommand("select count(*) from information_schema.TABLES where TABLE_SCHEMA=@db and TABLE_COMMENT=@cn", conn);
                    check.Parameters.AddWithValue("@db", dbName);
                    check.Parameters.AddWithValue("@cn", tableCn);
                    if (Convert.ToInt32(check.ExecuteScalar()) > 0) return "创建失败：中文表名" + tableCn + "已存在！";
                    new MySqlCommand(sql, conn).ExecuteNonQuery();
                }
                return "数据表" + tableCn + "(" + tableEn + ")创建成功！";
            }
            catch (Exception ex)
            {
                return "创建失败：" + ex.Message;
            }
        }
    }
}
