/*
 * Checks signing in through the user_login form and the role helpers on myClass. The login tests
 * use Host.Login against the demo database and compare user fields, loaded table mappings and
 * ribbon buttons for a plain user and an admin. The last test replaces myClass.roles, currentList
 * and wherestr with hand-built tables and reads checkRole, check_function and def_wherestr from
 * them, switching isadmin on at the end.
 */
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace dalvinor.tests
{
    public class LoginTests : HostTest
    {
        [Fact]
        public void Plain_user_login_loads_the_mappings_of_business_tables_only()
        {
            // Clearing tokenStr leaves the add-in signed out, so the download click must show only
            // the login prompt.
            myClass.userInfo.tokenStr = null;
            Host.Sheet("未登录").Activate();
            Assert.Equal(new[] { "该功能需要登录方可使用，请先登录！" }, Host.Answer(() => Host.Ribbon.db_btn_down.PerformClick()));

            Assert.Empty(Host.Login("user1", "user123"));
            // The expected token user is the database name, a dot and the user name.
            Assert.Equal("demo.user1", myClass.userInfo.tokenuser);
            Assert.Equal("user1", myClass.userInfo.userName);
            Assert.Equal("2", myClass.userInfo.project);
            Assert.False(myClass.userInfo.isadmin);
            Assert.DoesNotContain(myClass.tablemapping.Values, t => t.StartsWith("s6_"));
            Assert.NotEmpty(myClass.mapping.Rows);
            Assert.True(Host.Ribbon.user_btn.Enabled);
        }

        [Fact]
        public void Admin_login_shows_the_admin_buttons_and_the_system_tables()
        {
            Assert.Empty(Host.Login("admin", "admin123"));
            Assert.True(myClass.userInfo.isadmin);
            Assert.Equal("s6_user", myClass.tablemapping["用户"]);
            Assert.True(Host.Ribbon.db_set.Visible);
            Assert.True(Host.Ribbon.flow_set.Visible);
        }

        [Fact]
        public void Login_refuses_a_wrong_password_and_empty_fields()
        {
            // A wrong password yields exactly one message starting with error. Login then skips
            // its wait for the mappings.
            Assert.StartsWith("error", Host.Login("user1", "wrong").Single());
            Assert.Equal(new[] { "用户名和密码不能为空！" }, Host.Login("user1", ""));
        }

        static DataTable Table(string columns, params object[][] rows)
        {
            // Columns.Add with only a name creates string columns, so numbers such as 8 are stored
            // as their text.
            DataTable dt = new DataTable();
            foreach (string c in columns.Split(',')) dt.Columns.Add(c);
            foreach (object[] r in rows) dt.Rows.Add(r);
            return dt;
        }

        [Fact]
        public void Rights_scopes_and_where_text_follow_the_role_rows()
        {
            myClass.userInfo.isadmin = false;
            myClass.userInfo.project = "2";
            myClass.userInfo.userName = "user1";
            myClass.roles = Table("roles,roletype", new object[] { "t_a", 8 }, new object[] { "t_a", 1 }, new object[] { "t_b", 4 });
            // t_a has rows for types 8 and 1, so 4 fails for t_a, while only t_b holds type 4.
            // s6_user has no row at all and fails while isadmin is false.
            Assert.True(myClass.checkRole("t_a", 8));
            Assert.True(myClass.checkRole("t_a", 1));
            Assert.False(myClass.checkRole("t_a", 4));
            Assert.False(myClass.checkRole("t_c", 8));
            Assert.False(myClass.checkRole("s6_user", 8));

            myClass.currentList = Table("tablename,role,defrole", new object[] { "t_a", 1, 0 }, new object[] { "t_b", 2, 0 });
            // check_function returns the role column of the matching tablename row, and 0 when no
            // row matches or the table is empty.
            Assert.Equal(1, myClass.check_function("t_a"));
            Assert.Equal(2, myClass.check_function("t_b"));
            Assert.Equal(0, myClass.check_function("t_c"));
            DataTable roleRows = myClass.currentList;
            myClass.currentList = Table("tablename,role,defrole");
            Assert.Equal(0, myClass.check_function("t_a"));
            myClass.currentList = roleRows;

            myClass.wherestr = Table("tablename,wherestr", new object[] { "t_b", "qty>1" });
            StringBuilder chn = new StringBuilder();
            // t_a has no wherestr row but a role of 1 and gets the project filter. t_b uses its
            // own wherestr row. t_c is in neither table and gets the author filter. chn is shared
            // by all three calls, so its expected text holds one fragment per call in call order.
            Assert.Equal(" where (s_isdel=0  and s_dep=2) ", myClass.def_wherestr("t_a", ref chn).ToString());
            Assert.Equal(" where (s_isdel=0  and qty>1) ", myClass.def_wherestr("t_b", ref chn).ToString());
            Assert.Equal(" where (s_isdel=0  and s_author ='user1') ", myClass.def_wherestr("t_c", ref chn).ToString());
            Assert.Equal(",部门等于2,账号筛选：user1,录入人等于user1", chn.ToString());

            myClass.userInfo.isadmin = true;
            // With isadmin on, s6_user passes checkRole and gets 2 from check_function although no
            // row names it.
            Assert.True(myClass.checkRole("s6_user", 8));
            Assert.Equal(2, myClass.check_function("s6_user"));
        }
    }
}
