/*
 * Runs the ribbon's download, upload, update and delete actions as user1 on a sheet named after a
 * table's caption; the sheet name is what links the sheet to the table. Prepare runs once, on the
 * first test of the class, because the tables and the sheet are static and shared by all tests. It
 * makes two tables as admin and grants user1 rights through s6_user_table rows. Each test tags its
 * rows with a random spec value and filters on it, so rows left by other tests do not count.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace dalvinor.tests
{
    public class DataTests : HostTest
    {
        /// <summary>
        /// Static, so one pair of random table names and captions holds for every test in the
        /// class.
        /// </summary>
        static readonly string table = "t_goods_" + fun_normal.radom(4), caption = "商品" + fun_normal.radom(4);
        static readonly string readonlyTable = "t_view_" + fun_normal.radom(4), readonlyCaption = "只读" + fun_normal.radom(4);
        /// <summary>
        /// Also serves as the flag that Prepare has run.
        /// </summary>
        static Excel.Worksheet sheet;

        // Set up on first use, not in a static constructor: Mono would initialise myClass
        // before the add-in is loaded.
        public DataTests()
        {
            if (sheet == null) Prepare();
        }

        // An admin makes the tables and grants user1 all rights on one, download only on the other.
        static void Prepare()
        {
            Host.Login("admin", "admin123");
            user u = myClass.userInfo;
            foreach (string[] t in new[] { new[] { table, caption }, new[] { readonlyTable, readonlyCaption } })
            {
                // createDT reports success with a text containing 成功.
                Assert.Contains("成功", myClass.DBCtrl.createDT("demo", t[0], t[1], "admin", u.sqlStr, u.tokenuser, u.tokenStr));
            }
            // runSql answers "0" here. The four added columns get the captions 数量, 单价, 日期 and 规格,
            // which the forms show.
            Assert.Equal("0", myClass.DBCtrl.runSql("alter table demo." + table + " add qty int null comment '数量', add price double null comment '单价', add buy_date datetime null comment '日期', add spec varchar(50) null comment '规格'", u.sqlStr, u.tokenuser, u.tokenStr));
            Host.Query("insert into s6_user_table (s_author, user_name, tablename, role, defrole, roletype) values ('admin', 'user1', @p0, 1, 1, 15), ('admin', 'user1', @p1, 1, 1, 8)", table, readonlyTable);
            // The new sheet is named after the table's caption, so the ribbon acts on that table
            // when the sheet is active.
            sheet = Host.App.ActiveWorkbook.Sheets.Add();
            sheet.Name = caption;
        }

        static string Rows(string spec, int dep = 2)
        {
            // Inserts two rows owned by user1, 甲 and 乙, in department dep, both with the given
            // spec. The spec is returned so a call can be chained.
            Host.Query("insert into " + table + " (s_author, s_dep, name, qty, price, buy_date, spec) values ('user1', @p1, '甲', 1, 1.5, '2024-01-02', @p0), ('user1', @p1, '乙', 2, 2.5, '2024-01-03', @p0)", spec, dep);
            return spec;
        }

        static db_select Download(string spec)
        {
            // The ribbon acts on the active sheet, so the table's sheet is activated before the
            // download button is pressed.
            sheet.Activate();
            Host.Ribbon.db_btn_down.PerformClick();
            db_select form = Host.Open<db_select>();
            Host.Get<ComboBox>(form, "comboBox1").SelectedItem = "规格";
            Host.Get<ComboBox>(form, "comboBox2").SelectedItem = "等于";
            Host.Get<TextBox>(form, "txt_selectvalue").Text = spec;
            Host.Get<Button>(form, "btn_down").PerformClick();
            return form;
        }

        [Fact]
        public void Download_writes_the_captions_and_the_rows_in_the_users_scope()
        {
            Host.Login("user1", "user123");
            string spec = Rows("dl" + fun_normal.radom(4));
            // A second pair in department 1, outside user1's scope. With 乙 of department 2 marked
            // deleted next, only 甲 of department 2 is left: the one row expected.
            Rows(spec, 1);
            Host.Query("update " + table + " set s_isdel = 1 where spec = @p0 and name = '乙' and s_dep = 2", spec);
            db_select form = Download(spec);
            Assert.Equal("下载了1条数据", Host.Get<Label>(form, "label_result").Text);
            Assert.Equal(new object[] { "uid", "创建人", "修改人" }, new object[] { sheet.Cells[1, 1].Value, sheet.Cells[1, 2].Value, sheet.Cells[1, 3].Value });
            // Column 6 is 名称, after the five default columns uid, 创建人, 修改人, 创建时间 and 更新时间. Row 3
            // stays empty because only one row came down.
            Assert.Equal("甲", sheet.Cells[2, 6].Value);
            Assert.Null(sheet.Cells[3, 1].Value);
            form.Close();
            Assert.True(Host.Ribbon.db_btn_down.Enabled);
        }

        static db_insert OpenInsert(string range)
        {
            sheet.Activate();
            sheet.Range[range].Select();
            Host.Ribbon.db_btn_insert.PerformClick();
            db_insert form = Host.Open<db_insert>();
            // btn_selectrange makes the form take the range just selected.
            Host.Get<Button>(form, "btn_selectrange").PerformClick();
            return form;
        }

        [Fact]
        public void Upload_inserts_the_selected_rows_as_the_user()
        {
            Host.Login("user1", "user123");
            string spec = "up" + fun_normal.radom(4);
            sheet.Cells.Clear();
            // Row 1 holds the captions and is left out of the selection A2:E3. The apostrophe in
            // O'Neil must reach the database unchanged.
            sheet.Range["A1"].Resize[3, 5].Value = new object[,] { { "名称", "数量", "单价", "日期", "规格" }, { "甲", 3, 2.5, "2024-01-02", spec }, { "O'Neil", 4, 1, "2024-02-03", spec } };
            db_insert form = OpenInsert("A2:E3");
            Assert.Empty(Host.Answer(() => Host.Get<Button>(form, "submit").PerformClick()));
            Assert.Equal("更新了2条数据，请点击下载数据刷新数据。", Host.Get<Label>(form, "label2").Text);
            DataTable rows = Host.Query("select name, s_author, s_modifier, s_dep, qty from " + table + " where spec = @p0 order by s_uid", spec);
            // s_author, s_modifier and s_dep are not in the sheet; they come from the logged-in
            // user1, in department 2.
            Assert.Equal(new[] { "甲|user1|user1|2|3", "O'Neil|user1|user1|2|4" }, rows.AsEnumerable().Select(r => string.Join("|", r.ItemArray)));

            // A new one-row selection: next has nothing to step to, and submit inserts the row once.
            sheet.Range["A2:E2"].Select();
            Host.Get<Button>(form, "btn_selectrange").PerformClick();
            Host.Get<Button>(form, "nextBtn").PerformClick();
            Assert.Empty(Host.Answer(() => Host.Get<Button>(form, "submit").PerformClick()));
            Assert.Equal("更新了1条数据，请点击下载数据刷新数据。", Host.Get<Label>(form, "label2").Text);
            // Two rows from the first submit plus one from the second.
            Assert.Equal(3, Host.Query("select 1 from " + table + " where spec = @p0", spec).Rows.Count);
            form.Close();
        }

        [Fact]
        public void Upload_refuses_a_non_number_and_a_bad_date()
        {
            Host.Login("user1", "user123");
            string spec = "bad" + fun_normal.radom(4);
            sheet.Cells.Clear();
            // The first data row has 三 as a quantity, the second has 昨天 as a date, and the third
            // is valid.
            sheet.Range["A1"].Resize[4, 3].Value = new object[,] { { "数量", "日期", "规格" }, { "三", "2024-01-02", spec }, { 4, "昨天", spec }, { 5, "2024-01-03", spec } };
            db_insert form = OpenInsert("A2:C2");
            Assert.Equal(new[] { "第1条选中信息的第1列应该为数字！" }, Host.Answer(() => Host.Get<Button>(form, "submit").PerformClick()));
            // The refusal comes before any write, so the label never shows the failure text.
            Assert.NotEqual("更新失败，详细信息见弹窗", Host.Get<Label>(form, "label2").Text);
            form.Close();
            form = OpenInsert("A3:C4");
            Assert.Equal(new[] { "第3条选中信息的第2列应该为日期！" }, Host.Answer(() => Host.Get<Button>(form, "submit").PerformClick()));
            Assert.NotEqual("更新失败，详细信息见弹窗", Host.Get<Label>(form, "label2").Text);
            form.Close();
            // Nothing was inserted, not even the valid third row, because a refusal stops the
            // whole selection.
            Assert.Empty(Host.Query("select 1 from " + table + " where spec = @p0", spec).Rows);
        }

        [Fact]
        public void Update_writes_edited_rows_back_by_uid()
        {
            Host.Login("user1", "user123");
            string spec = Rows("ed" + fun_normal.radom(4));
            // Downloading first puts each row's uid in column A, which the update relies on.
            Download(spec).Close();
            // Column 11 is 数量: ten default columns come before it.
            sheet.Cells[2, 11].Value = 7;
            sheet.Cells[3, 11].Value = 8;
            // A to N covers the ten default columns and the four added ones.
            sheet.Range["A2:N3"].Select();
            Host.Ribbon.db_btn_update.PerformClick();
            db_update form = Host.Open<db_update>();
            Host.Get<Button>(form, "btn_selectrange").PerformClick();
            Assert.Empty(Host.Answer(() => Host.Get<Button>(form, "submit").PerformClick()));
            Assert.Equal("更新了2条数据，请点击下载数据刷新数据。", Host.Get<Label>(form, "label2").Text);
            Assert.Equal(new[] { "7|user1", "8|user1" }, Host.Query("select qty, s_modifier from " + table + " where spec = @p0 order by s_uid", spec).AsEnumerable().Select(r => string.Join("|", r.ItemArray)));

            // Selected again with a non-number in the first row: the boxes are rebuilt, and the
            // refused row stops the whole statement.
            sheet.Cells[2, 11].Value = "x";
            Host.Get<Button>(form, "btn_selectrange").PerformClick();
            // The panel holds two controls per entry of txtlist, so the first selection's boxes
            // were not kept beside the new ones.
            Assert.Equal(2 * Host.Get<System.Collections.Generic.List<TextBox>>(form, "txtlist").Count, Host.Get<Panel>(form, "panel1").Controls.Count);
            // The form's own check speaks first, then the statement's error for x; neither row is
            // written.
            Assert.Equal(new[] { "第1条选中信息的第11列应该为数字！", "error:x不是数字！" }, Host.Answer(() => Host.Get<Button>(form, "submit").PerformClick()));
            Assert.NotEqual("更新失败，详细信息见弹窗", Host.Get<Label>(form, "label2").Text);
            form.Close();
        }

        [Fact]
        public void Delete_marks_the_selected_rows_and_refuses_a_non_number_uid()
        {
            Host.Login("user1", "user123");
            string spec = Rows("del" + fun_normal.radom(4));
            Download(spec).Close();
            // Columns A and B are enough, since the uid in column A picks the rows.
            sheet.Range["A2:B3"].Select();
            Assert.Equal(new[] { "请仔细核对标有底色的行，确认是否删除？", "删除了2条数据，请点击下载数据刷新数据。" }, Host.Answer(() => Host.Ribbon.db_del.PerformClick()));
            // Deleted rows stay in the table with s_isdel set to 1.
            Assert.Equal(new[] { "1", "1" }, Host.Query("select s_isdel from " + table + " where spec = @p0", spec).AsEnumerable().Select(r => r[0].ToString()));

            // A text uid and an empty uid are both refused with the same message, before any
            // confirmation is asked.
            sheet.Cells[2, 1].Value = "abc";
            Assert.Equal(new[] { "uid列存在非数字的情况，请检查您的数据是否出错，或重新获取数据再尝试！" }, Host.Answer(() => Host.Ribbon.db_del.PerformClick()));
            sheet.Cells[2, 1].Value = null;
            Assert.Equal(new[] { "uid列存在非数字的情况，请检查您的数据是否出错，或重新获取数据再尝试！" }, Host.Answer(() => Host.Ribbon.db_del.PerformClick()));
        }

        [Fact]
        public void Ribbon_refuses_a_missing_right_and_a_sheet_without_table()
        {
            Host.Login("user1", "user123");
            // The new sheet becomes active and matches the download-only table, so insert is
            // refused.
            Excel.Worksheet view = Host.App.ActiveWorkbook.Sheets.Add();
            view.Name = readonlyCaption;
            Assert.Equal(new[] { "您没有该主体对应操作的权限，请联系管理员！" }, Host.Answer(() => Host.Ribbon.db_btn_insert.PerformClick()));
            // A sheet named 无表 matches no table caption.
            Host.Sheet("无表").Activate();
            Assert.Equal(new[] { "该sheet没有对应的数据库表，如果是新增的表格请重新登录拉取最新表信息！" }, Host.Answer(() => Host.Ribbon.db_btn_update.PerformClick()));
        }

        [Fact]
        public void Range_picker_follows_the_selection_and_hands_it_back_to_the_upload_form()
        {
            Host.Login("user1", "user123");
            sheet.Cells.Clear();
            sheet.Range["A1"].Resize[3, 2].Value = new object[,] { { "名称", "数量" }, { "甲", 1 }, { "乙", 2 } };
            sheet.Range["A2:B2"].Select();
            Host.Ribbon.db_btn_insert.PerformClick();
            db_insert form = Host.Open<db_insert>();
            // The handler is called directly. It hides the upload form while the picker is open.
            Host.Call(form, "btn_selectrng_Click", null, EventArgs.Empty);
            Assert.False(form.Visible);
            db_selectrng picker = Host.Open<db_selectrng>();
            // The picker follows each new selection and shows it as an absolute address.
            sheet.Range["A2:B3"].Select();
            Assert.Equal("$A$2:$B$3", Host.Get<TextBox>(picker, "txt_address").Text);
            // OK stores the address in myClass.rangeAddress, shows the upload form again and
            // refills its boxes, the first with 甲.
            Host.Get<Button>(picker, "btn_ok").PerformClick();
            Assert.Equal("$A$2:$B$3", myClass.rangeAddress);
            Assert.True(form.Visible);
            Assert.Equal("甲", Host.Get<Panel>(form, "panel1").Controls.OfType<TextBox>().First().Text);
            form.Close();
            // rangeAddress is static, so it is cleared to keep it out of later tests.
            myClass.rangeAddress = "";
        }
    }
}
