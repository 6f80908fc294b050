/*
 * Drives the database-management form (数据库管理) and the flow-management form as an admin, then
 * checks schema changes through information_schema queries on the demo schema. Each test logs in
 * again and makes its own tables, either through DBCtrl.createDT and runSql or through the form.
 * It then sets the form's controls by name, presses buttons, and compares label texts with the
 * prompts that Host.Answer returns. OpenManager, Relogin, Column and NewTable are the shared
 * steps. NewTable logs in once more after creating a table, so the form lists the new table.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace dalvinor.tests
{
    /// <summary>
    /// New table names and captions carry a random suffix from fun_normal.radom, so repeated runs
    /// against the same demo schema do not collide; only s6_user is shared, and it is only read.
    /// </summary>
    public class AdminTests : HostTest
    {
        // Opens 数据库管理 on a table and a tab: 0 tables and columns, 1 create table, 2 column editor.
        static database_manger OpenManager(string table, int tab)
        {
            // The form is opened through its ribbon button, not constructed, so the test goes the
            // user's way. Host.Open then takes the opened instance, and Host.Pump runs before any
            // control is set.
            Host.Ribbon.db_set.PerformClick();
            database_manger form = Host.Open<database_manger>();
            Host.Pump(300);
            // With a null table the list keeps whatever the form selected itself; the create-table
            // tab needs no table.
            if (table != null) Host.Get<ListBox>(form, "table_list").SelectedValue = table;
            Host.Get<TabControl>(form, "tabControl1").SelectedIndex = tab;
            return form;
        }

        static void Relogin()
        {
            // Every test starts with this login rather than relying on the previous test's user,
            // because DataTests log in as user1 and xUnit fixes no order between tests.
            Host.Login("admin", "admin123");
        }

        static string Column(string table, string column, string what)
        {
            // The what argument is pasted into the SQL, while table and column are bound as @p0
            // and @p1 in argument order. If the column is missing, Rows[0] throws, so the test
            // fails with an exception rather than an assertion.
            return Host.Query("select " + what + " from information_schema.columns where table_schema = 'demo' and table_name = @p0 and column_name = @p1", table, column).Rows[0][0].ToString();
        }

        [Fact]
        public void Admin_creates_a_table_and_then_a_column()
        {
            Relogin();
            string table = "t_new_" + fun_normal.radom(4), caption = "新表" + fun_normal.radom(4);
            // No table is selected on tab 1, because the new table does not exist yet.
            database_manger form = OpenManager(null, 1);
            Host.Get<TextBox>(form, "tableName_en").Text = table;
            Host.Get<TextBox>(form, "tableName_cn").Text = caption;
            // Exactly one prompt is expected, the confirmation; any further message box would make
            // the arrays differ.
            Assert.Equal(new[] { "确定创建数据表吗？" }, Host.Answer(() => Host.Get<Button>(form, "createtable_btn").PerformClick()));
            Assert.Contains("成功", Host.Get<Label>(form, "msg_db").Text);
            // The caption must show up as a key of myClass.tablemapping. The check repeats through
            // WaitFor rather than being made once.
            Assert.True(Host.WaitFor(() => myClass.tablemapping.ContainsKey(caption)));
            form.Close();

            // The editor is reopened on the new table; table_en must show its English name.
            form = OpenManager(table, 2);
            Assert.Equal(table, Host.Get<Label>(form, "table_en").Text);
            Host.Get<TextBox>(form, "engcolumn").Text = "spec_code";
            Host.Get<TextBox>(form, "chncolumn").Text = "编码";
            Host.Get<ComboBox>(form, "colmnType").SelectedValue = "varchar";
            // Length 30 is checked against character_maximum_length at the end of the test.
            Host.Get<TextBox>(form, "columnlength").Text = "30";
            Host.Get<Button>(form, "createColumn").PerformClick();
            Assert.Equal("编码列操作完成，关闭本窗口重新打开查看！", Host.Get<Label>(form, "msg_db2").Text);
            // After a create the editor holds a blank column: index and delete act on nothing.
            Host.Get<Button>(form, "button2").PerformClick();
            // button2 is the index button, as the linking test shows. With a blank column loaded
            // it answers only with its reminder about ticking 唯一索引.
            Assert.Equal("如果是添加外键，也需要勾选唯一索引！", Host.Get<Label>(form, "msg_db2").Text);
            // The single delete prompt is answered No. The column queries below then show that
            // spec_code survived with its comment and length.
            Assert.Single(Host.Answer(() => Host.Get<Button>(form, "deletecol_btn").PerformClick(), DialogResult.No));
            form.Close();
            Assert.Equal("编码", Column(table, "spec_code", "column_comment"));
            Assert.Equal("30", Column(table, "spec_code", "character_maximum_length"));
            // The table's comment must equal the Chinese caption typed on tab 1.
            Assert.Equal(caption, Host.Query("select table_comment from information_schema.tables where table_schema = 'demo' and table_name = @p0", table).Rows[0][0]);
        }

        [Fact]
        public void Column_defaults_are_bare_for_numbers_and_quoted_for_text()
        {
            Relogin();
            string table = "t_def_" + fun_normal.radom(4);
            user u = myClass.userInfo;
            // The table is made directly and then a fresh login follows, so the form lists it.
            myClass.DBCtrl.createDT("demo", table, "默认" + fun_normal.radom(4), "admin", u.sqlStr, u.tokenuser, u.tokenStr);
            Relogin();
            // One number column and one text column. The apostrophe in O'Brien checks that a text
            // default is quoted and escaped, while 12 must go in bare for int.
            foreach (string[] c in new[] { new[] { "qty", "数量", "int", "12" }, new[] { "owner", "负责人", "varchar", "O'Brien" } })
            {
                // The form is reopened for each column, because after a create the editor holds a
                // blank column.
                database_manger form = OpenManager(table, 2);
                Host.Get<TextBox>(form, "engcolumn").Text = c[0];
                Host.Get<TextBox>(form, "chncolumn").Text = c[1];
                Host.Get<ComboBox>(form, "colmnType").SelectedValue = c[2];
                Host.Get<TextBox>(form, "def_value").Text = c[3];
                Host.Get<CheckBox>(form, "isNullablebox").Checked = true;
                Host.Get<Button>(form, "createColumn").PerformClick();
                Assert.Equal(c[1] + "列操作完成，关闭本窗口重新打开查看！", Host.Get<Label>(form, "msg_db2").Text);
                form.Close();
            }
            // Only name is given, so qty and owner must take their defaults. The expected
            // 12|O'Brien shows both came back as set.
            Host.Query("insert into " + table + " (name) values ('x')");
            Assert.Equal("12|O'Brien", string.Join("|", Host.Query("select qty, owner from " + table).Rows[0].ItemArray));
        }

        [Fact]
        public void Admin_links_a_column_to_another_tables_unique_column()
        {
            Relogin();
            string parent = "t_dep_" + fun_normal.radom(4), child = "t_emp_" + fun_normal.radom(4), link = "dep_" + fun_normal.radom(4);
            user u = myClass.userInfo;
            myClass.DBCtrl.createDT("demo", parent, "部门表" + fun_normal.radom(4), "admin", u.sqlStr, u.tokenuser, u.tokenStr);
            myClass.DBCtrl.createDT("demo", child, "员工表" + fun_normal.radom(4), "admin", u.sqlStr, u.tokenuser, u.tokenStr);
            // The parent's code column gets a unique index, since the link must point at a unique
            // column.
            myClass.DBCtrl.runSql("alter table demo." + parent + " add code varchar(20) null comment '部门编码', add unique index code(code)", u.sqlStr, u.tokenuser, u.tokenStr);
            // The child's link column exists before the form is opened; the form only adds the
            // index and the foreign key.
            myClass.DBCtrl.runSql("alter table demo." + child + " add " + link + " varchar(20) null comment '所属部门'", u.sqlStr, u.tokenuser, u.tokenStr);
            Relogin();

            database_manger form = OpenManager(child, 0);
            DataGridView grid = Host.Get<DataGridView>(form, "dataGridView1");
            // Single throws unless exactly one real row names the link column. The double-click
            // handler is then called directly to load that column into the editor.
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => !r.IsNewRow && r.Cells["itemvalue"].Value.ToString() == link).Cells["item"];
            Host.Call(form, "dataGridView1_CellMouseDoubleClick", grid, null);
            Host.Get<CheckBox>(form, "isuniquebox").Checked = true;
            Host.Get<ComboBox>(form, "guanliantable").SelectedValue = parent;
            Host.Get<ComboBox>(form, "guanliancolumn").SelectedValue = "code";
            // button2 runs the index step with the unique box ticked and the parent table and code
            // chosen.
            Host.Get<Button>(form, "button2").PerformClick();
            Assert.Equal("索引操作完成，关闭本窗口重新打开查看！", Host.Get<Label>(form, "msg_db2").Text);
            form.Close();
            DataRow fk = Host.Query("select constraint_name, referenced_table_name, referenced_column_name from information_schema.key_column_usage where table_schema = 'demo' and table_name = @p0 and column_name = @p1", child, link).Rows[0];
            // The foreign key is expected to be named after the column with _foreign appended, and
            // to reference parent.code.
            Assert.Equal(new object[] { link + "_foreign", parent, "code" }, fk.ItemArray);

            // The picker of the linked box: clicking its blank new row picks an empty value.
            if (db_fun.mysql == null) db_fun.mysql_fullstr();
            myClass.columnmapping = myClass.getColumnMapping(parent);
            db_foreigntable picker = new db_foreigntable(parent, "code", "x");
            picker.Show();
            DataGridView rows = Host.Get<DataGridView>(picker, "dataGridView1");
            rows.CurrentCell = rows.Rows[rows.Rows.Count - 1].Cells["code"];
            Assert.Equal("", picker.GetSelectedTableInfo());
            picker.Close();
        }

        [Fact]
        public void Column_checks_refuse_bad_names_duplicates_and_lengths()
        {
            Relogin();
            // s6_user already has a user_name column, which the duplicate case below relies on.
            database_manger form = OpenManager("s6_user", 2);
            // Check fills the four inputs and calls the form's checkcolumnstr through Host.Call.
            // It returns "ok" or the refusal text.
            string Check(string en, string cn, string type, string length)
            {
                Host.Get<TextBox>(form, "engcolumn").Text = en;
                Host.Get<TextBox>(form, "chncolumn").Text = cn;
                Host.Get<ComboBox>(form, "colmnType").SelectedValue = type;
                Host.Get<TextBox>(form, "columnlength").Text = length;
                return (string)Host.Call(form, "checkcolumnstr", 0, 0);
            }
            // Two letters is under the three-character minimum.
            Assert.Equal("英文列名仅支持英文字母、数字及下划线,长度在3个字符以上！", Check("ab", "名称二", "varchar", "20"));
            // A hyphen is outside letters, digits and underscore.
            Assert.Equal("英文列名仅支持英文字母、数字及下划线,长度在3个字符以上！", Check("a-b1", "名称二", "varchar", "20"));
            // A space counts as a special symbol in the Chinese name.
            Assert.Equal("中文列名不支持特殊符号，长度在两个字符及以上！", Check("abc1", "名 称", "varchar", "20"));
            // user_name already exists in s6_user.
            Assert.Equal("英文、中文列名不能重复！", Check("user_name", "名称二", "varchar", "20"));
            // For double the length must be digits, with several numbers separated by commas. So
            // "1.5" is refused while "10,2" passes.
            Assert.Equal("文本长度仅支持数字，多个数字以逗号分隔！", Check("abc1", "名称二", "double", "1.5"));
            Assert.Equal("ok", Check("abc1", "名称二", "double", "10,2"));
            form.Close();
        }

        [Fact]
        public void Flow_management_shows_a_flows_nodes_and_branches()
        {
            Relogin();
            Host.Ribbon.flow_set.PerformClick();
            flow_mange form = Host.Open<flow_mange>();
            ListBox flows = Host.Get<ListBox>(form, "flow_list");
            // The flow list fills after the form opens, so the test waits for it before reading
            // the selection.
            Assert.True(Host.WaitFor(() => flows.Items.Count > 0));
            // The first flow of the demo data must be selected on opening, with its nodes shown in
            // order and two branches.
            Assert.Equal("费用报销审批", flows.GetItemText(flows.SelectedItem));
            DataGridView nodes = Host.Get<DataGridView>(form, "grid_node");
            Assert.Equal(new[] { "部门审批", "财务审核", "总经理审批" }, nodes.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells["node_name"].Value.ToString()));
            Assert.Equal(2, Host.Get<DataGridView>(form, "grid_branches").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
            form.Close();
            // Once the form is closed the ribbon button must be enabled.
            Assert.True(Host.Ribbon.flow_set.Enabled);
        }

        /// <summary>
        /// The columns text is appended to "alter table demo.&lt;table&gt;", so it must begin with
        /// a space and an add clause. The login after creating the table lets the form see it.
        /// </summary>
        static string NewTable(string caption, string columns)
        {
            Relogin();
            string table = "t_" + fun_normal.radom(6);
            user u = myClass.userInfo;
            myClass.DBCtrl.createDT("demo", table, caption, "admin", u.sqlStr, u.tokenuser, u.tokenStr);
            myClass.DBCtrl.runSql("alter table demo." + table + columns, u.sqlStr, u.tokenuser, u.tokenStr);
            Relogin();
            return table;
        }

        [Fact]
        public void Excel_table_writes_the_tables_captions_into_a_new_sheet()
        {
            string caption = "货品" + fun_normal.radom(4);
            database_manger form = OpenManager(NewTable(caption, " add qty int null comment '数量'"), 1);
            Host.Get<Button>(form, "btn_exceltable").PerformClick();
            form.Close();
            Microsoft.Office.Interop.Excel.Worksheet sheet = Host.App.ActiveSheet;
            Assert.Equal(caption, sheet.Name);
            // Twelve header cells are read. Null values join as empty, so the eleven expected
            // captions plus an empty twelfth give "…,数量,", and TrimEnd removes that last comma. A
            // twelfth caption would make the strings differ.
            Assert.Equal("uid,创建人,修改人,创建时间,更新时间,名称,部门,备注,审批流,审批状态,数量", string.Join(",", Enumerable.Range(1, 12).Select(c => (string)sheet.Cells[1, c].Value)).TrimEnd(','));
        }

        [Fact]
        public void Admin_drops_a_column_and_then_the_table()
        {
            string table = NewTable("待删" + fun_normal.radom(4), " add qty int null comment '数量', add spec varchar(20) null comment '规格'");
            database_manger form = OpenManager(table, 0);
            DataGridView grid = Host.Get<DataGridView>(form, "dataGridView1");
            // The blank new row at the bottom is double-clicked first; then the qty row is loaded
            // into the editor.
            grid.CurrentCell = grid.Rows[grid.Rows.Count - 1].Cells["item"];
            Host.Call(form, "dataGridView1_CellMouseDoubleClick", grid, null);
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => !r.IsNewRow && r.Cells["itemvalue"].Value.ToString() == "qty").Cells["item"];
            Host.Call(form, "dataGridView1_CellMouseDoubleClick", grid, null);
            // The edited column is dropped from its own table, whatever the list shows by then.
            ListBox tables = Host.Get<ListBox>(form, "table_list");
            tables.SelectedValue = "s6_user";
            // One confirmation prompt, then the success text. The column query shows that only qty
            // went, and spec stayed.
            Assert.Single(Host.Answer(() => Host.Get<Button>(form, "deletecol_btn").PerformClick()));
            Assert.Equal("删除操作完成，关闭本窗口重新打开查看！", Host.Get<Label>(form, "msg_db2").Text);
            tables.SelectedValue = table;
            Assert.Equal(new[] { "spec" }, Host.Query("select column_name from information_schema.columns where table_schema = 'demo' and table_name = @p0 and column_name in ('qty', 'spec')", table).AsEnumerable().Select(r => r[0].ToString()));

            // Deleting qty a second time must fail, and the form reports the cause after 操作失败，原因：.
            // The prompts are not checked here.
            Host.Answer(() => Host.Get<Button>(form, "deletecol_btn").PerformClick());
            Assert.StartsWith("操作失败，原因：", Host.Get<Label>(form, "msg_db2").Text);
            Host.Get<TabControl>(form, "tabControl1").SelectedIndex = 1;
            // The table itself is dropped from tab 1 with one prompt; information_schema then has
            // no row for it.
            Assert.Single(Host.Answer(() => Host.Get<Button>(form, "deltable_btn").PerformClick()));
            Assert.Equal("删除操作完成，关闭本窗口重新打开查看！", Host.Get<Label>(form, "msg_db").Text);
            form.Close();
            Assert.Empty(Host.Query("select 1 from information_schema.tables where table_schema = 'demo' and table_name = @p0", table).Rows);
        }
    }
}
