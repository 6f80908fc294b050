// Sign-in stand-in for the company's user web service: checks <db>.s6_user in MariaDB and issues
// tokens; also the cloud-storage credential calls (a local bucket folder) and a billing stand-in.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;
using dalvinor.cos_server;

namespace dalvinor.DBUser
{
    public class UserClass
    {
        public const string DefaultSqlStr = "server=127.0.0.1;port=3306;user id=dalvinor;password=dalvinor;charset=utf8mb4;";
        static readonly Dictionary<string, string> tokens = new Dictionary<string, string>();   // tokenStr -> tokenuser
        static readonly Dictionary<string, double> balances = new Dictionary<string, double>();

        /// <summary>The MariaDB connection string: DALVINOR_MYSQL, or the loopback default; ends with ';'.</summary>
        public static string SqlStr
        {
            get
            {
                string s = Environment.GetEnvironmentVariable("DALVINOR_MYSQL");
                if (string.IsNullOrWhiteSpace(s)) return DefaultSqlStr;
                s = s.Trim();
                return s.EndsWith(";") ? s : s + ";";
            }
        }

        /// <summary>tokenStr№tokenuser№isadmin№project№power№sqlStr, or "error:…".</summary>
        public string login(string userName, string password, string dbName)
        {
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password)) return "error:用户名或密码不能为空！";
            if (dbName == null || !Regex.IsMatch(dbName, "^[A-Za-z0-9_]+$")) return "error:数据库名称不正确！";
            string sqlStr = SqlStr;
            try
            {
                using (MySqlConnection conn = new MySqlConnection(sqlStr))
                {
                    conn.Open();
                    MySqlCommand cmd = new MySqlCommand("select company, is_admin, s_dep, power from " + dbName +
                        ".s6_user where user_name=@u and password=SHA2(@p,256) and ifnull(s_isdel,0)=0", conn);
                    cmd.Parameters.AddWithValue("@u", userName);
                    cmd.Parameters.AddWithValue("@p", password);
                    using (MySqlDataReader r = cmd.ExecuteReader())
                    {
                        if (!r.Read()) return "error:用户名或密码错误！";
                        string company = r.IsDBNull(0) ? dbName : r.GetString(0);
                        bool isadmin = !r.IsDBNull(1) && Convert.ToInt32(r.GetValue(1)) != 0;
                        string project = r.IsDBNull(2) ? "" : Convert.ToString(r.GetValue(2));
                        string power = r.IsDBNull(3) ? "" : r.GetString(3);
                        string tokenStr = Guid.NewGuid().ToString("N");
                        string tokenuser = company + "." + userName;
                        lock (tokens) tokens[tokenStr] = tokenuser;
                        return string.Join("№", tokenStr, tokenuser, isadmin ? "true" : "false", project, power, sqlStr);
                    }
                }
            }
            catch (Exception ex)
            {
                return "error:" + ex.Message;
            }
        }

        /// <summary>bucket№region№url (url = file URI of the bucket folder, ending in '/').</summary>
        public string qcloud_bucket()
        {
            string dir = CosStore.BucketDir(CosStore.Bucket);
            return CosStore.Bucket + "№" + CosStore.Region + "№" + new Uri(dir).AbsoluteUri + "/";
        }

        /// <summary>secretId№secretKey№token№startTime№expiredTime (unix seconds, 2 h) for a token issued at login.</summary>
        public string getqToken(string tokenuser, string tokenStr)
        {
            string owner;
            bool ok;
            lock (tokens) ok = tokenStr != null && tokens.TryGetValue(tokenStr, out owner) && owner == tokenuser;
            if (!ok) return "error:登录信息无效，请重新登录！";
            long start = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            long expire = start + 7200;
            string id = "AKID" + Guid.NewGuid().ToString("N"), key = Guid.NewGuid().ToString("N"), token = Guid.NewGuid().ToString("N");
            CosStore.Issue(id, key, token, expire);
            return string.Join("№", id, key, token, start.ToString(), expire.ToString());
        }

        /// <summary>Billing stand-in: false unless a test set a balance; then deducts price while it lasts.</summary>
        public bool enoughBalance(string dbName, double price)
        {
            lock (balances)
            {
                double b;
                if (dbName == null || !balances.TryGetValue(dbName, out b) || b < price) return false;
                balances[dbName] = b - price;
                return true;
            }
        }

        /// <summary>For tests only: sets the balance of a database.</summary>
        public static void setBalance(string dbName, double amount)
        {
            lock (balances) balances[dbName] = amount;
        }
    }
}
