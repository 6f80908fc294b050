/*
 * Covers the ribbon's worksheet tools, each driven by its ribbon button on sheets made by
 * Host.Sheet. The tools are the 目录 directory sheet, the spotlight that tints the selected row and
 * column along with its SetCellColor helper, the sheet navigation task pane, pasting tab-separated
 * text as a list object, and regex extraction into the next column. Forms and pane controls are
 * reached by reflection through Host.Get and Host.Call, and all tests share the add-in's one Excel
 * application.
 */
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace dalvinor.tests
{
    public class ToolTests : HostTest
    {
        [Fact]
        public void Directory_lists_every_other_sheet_and_a_rebuild_refreshes_it()
        {
            Excel.Worksheet a = Host.Sheet("甲");
            // Filling A1:C3 gives the sheet three used rows, which the directory is expected to
            // report.
            a.Range["A1:C3"].Value = "x";
            Host.Ribbon.tool_btn_directory.PerformClick();
            Excel.Worksheet dir = Host.App.ActiveWorkbook.Sheets["目录"];
            Assert.Equal(new object[] { "序号", "表名", "使用行数", "使用列数" }, Enumerable.Range(1, 4).Select(c => (object)dir.Cells[1, c].Value));
            // Searches rows 2 to 51 for the sheet's name. First throws when the name is not found.
            int row = Enumerable.Range(2, 50).First(r => dir.Cells[r, 2].Value == a.Name);
            // Each entry is a HYPERLINK formula to A1 of the named sheet, with the name quoted.
            Assert.Equal("=HYPERLINK(\"#'" + a.Name + "'!A1\",\"" + a.Name + "\")", dir.Cells[row, 2].Formula);
            Assert.Equal("3", dir.Cells[row, 3].Value.ToString());
            Assert.Single(Globals.Factory.GetVstoObject(dir).Controls);

            Excel.Worksheet b = Host.Sheet("乙");
            Host.Ribbon.tool_btn_directory.PerformClick();
            // A second click activates the existing 目录 sheet and lists the new sheet, while the
            // sheet still holds a single control, so the directory is refreshed rather than built
            // twice.
            Assert.Same(dir, Host.App.ActiveSheet);
            Assert.Contains(Enumerable.Range(2, 50), r => dir.Cells[r, 2].Value == b.Name);
            Assert.Single(Globals.Factory.GetVstoObject(dir).Controls);
        }

        [Fact]
        public void Spotlight_tints_the_row_and_column_of_the_selection_and_clears_when_off()
        {
            Excel.Worksheet sheet = Host.Sheet("灯");
            sheet.Cells[5, 5].Select();
            Host.Ribbon.tool_btn_light.PerformClick();
            // 16777215 is the white colour value. Cells in the selected row (5,9) and column (2,5)
            // are tinted, while the selected cell itself stays white.
            Assert.NotEqual(16777215L, (long)sheet.Cells[5, 9].Interior.Color);
            Assert.NotEqual(16777215L, (long)sheet.Cells[2, 5].Interior.Color);
            Assert.Equal(16777215L, (long)sheet.Cells[5, 5].Interior.Color);

            sheet.Cells[8, 3].Select();
            // Moving the selection clears the old row's tint and tints row 8 out to at least
            // column 20.
            Assert.Equal(16777215L, (long)sheet.Cells[5, 9].Interior.Color);
            Assert.NotEqual(16777215L, (long)sheet.Cells[8, 20].Interior.Color);

            Host.Ribbon.tool_btn_light.PerformClick();
            // The second click turns the spotlight off and removes every tint.
            Assert.False(Host.Ribbon.tool_btn_light.Checked);
            Assert.Equal(16777215L, (long)sheet.Cells[8, 20].Interior.Color);
            Assert.Equal(16777215L, (long)sheet.Cells[1, 3].Interior.Color);

            // On again: selecting the whole sheet clears it, and a selection in another workbook
            // clears this sheet and leaves the other one untouched.
            Host.Ribbon.tool_btn_light.PerformClick();
            // Selecting the whole sheet leaves no tint.
            sheet.Cells.Select();
            Assert.Equal(16777215L, (long)sheet.Cells[8, 20].Interior.Color);
            sheet.Cells[8, 3].Select();
            // A selection in another workbook unchecks the button and clears this sheet, and the
            // other sheet stays white.
            Excel.Worksheet other = Host.App.Workbooks.Add().ActiveSheet;
            other.Cells[2, 2].Select();
            sheet.Activate();
            Assert.False(Host.Ribbon.tool_btn_light.Checked);
            Assert.Equal(16777215L, (long)sheet.Cells[8, 20].Interior.Color);
            Assert.Equal(16777215L, (long)other.Cells[8, 20].Interior.Color);
        }

        [Fact]
        public void Spotlight_colour_toggles_a_fill_and_removes_it_back_at_white()
        {
            Excel.Worksheet sheet = Host.Sheet("色");
            Excel.Range cell = sheet.Cells[2, 2];
            cell.Interior.Color = 255L;
            Host.Call(Host.Ribbon, "SetCellColor", cell, 3342336L);
            // The fill is XORed with the given colour, so a second call with the same colour
            // restores 255.
            Assert.Equal(255L ^ 3342336L, (long)cell.Interior.Color);
            Host.Call(Host.Ribbon, "SetCellColor", cell, 3342336L);
            Assert.Equal(255L, (long)cell.Interior.Color);

            Excel.Range white = sheet.Cells[3, 3];
            // On a white cell, two calls also end back at white.
            Host.Call(Host.Ribbon, "SetCellColor", white, 3342336L);
            Host.Call(Host.Ribbon, "SetCellColor", white, 3342336L);
            Assert.Equal(16777215L, (long)white.Interior.Color);
        }

        [Fact]
        public void Navigation_pane_lists_the_sheets_and_activates_the_clicked_one()
        {
            Excel.Worksheet target = Host.Sheet("导航");
            Host.Sheet("其他");
            Host.Ribbon.tool_btn_navigation.PerformClick();
            CustomTaskPane pane = Host.Panes.Cast<CustomTaskPane>().Single();
            Assert.True(pane.Visible);
            ListBox list = Host.Get<ListBox>(pane.Control, "listBox1");
            // Calls the pane's fill_sheets directly so the list holds every sheet name, in
            // workbook order.
            Host.Call(pane.Control, "fill_sheets", list, System.EventArgs.Empty);
            Assert.Equal(Host.App.ActiveWorkbook.Sheets.Cast<Excel.Worksheet>().Select(w => w.Name), list.Items.Cast<string>());
            list.SelectedItem = target.Name;
            // Clicking an item activates the sheet of that name.
            Host.Call(pane.Control, "listBox1_Click", list, System.EventArgs.Empty);
            Assert.Same(target, Host.App.ActiveSheet);

            pane.Visible = false;
            // Hiding the pane unchecks the button. Clicking again shows the same pane rather than
            // adding a second one.
            Assert.False(Host.Ribbon.tool_btn_navigation.Checked);
            Host.Ribbon.tool_btn_navigation.PerformClick();
            Assert.Same(pane, Host.Panes.Cast<CustomTaskPane>().Single());
            Assert.True(pane.Visible);
            pane.Visible = false;
        }

        [Fact]
        public void Pasted_lines_become_cells_and_a_list_object()
        {
            Excel.Worksheet sheet = Host.Sheet("粘贴");
            sheet.Range["B2"].Select();
            Host.Ribbon.tool_btn_tablecopy.PerformClick();
            tool_tablecopy form = Host.Open<tool_tablecopy>();
            Button ok = Host.Get<Button>(form, "btn_ok");
            // With the text box still empty, OK only shows a prompt.
            Assert.Equal(new[] { "请先粘贴表格内容！" }, Host.Answer(() => ok.PerformClick()));
            // Tab-separated lines land with the header at B2 and the data in rows 3 and 4. The
            // trailing line break adds no row, so the list object spans B2:C4.
            Host.Get<TextBox>(form, "textBox1").Text = "名称\t数量\r\n苹果\t3\r\n梨\t5\r\n";
            ok.PerformClick();
            Assert.Equal("苹果|3|梨|5", string.Join("|", sheet.Cells[3, 2].Value, sheet.Cells[3, 3].Value, sheet.Cells[4, 2].Value, sheet.Cells[4, 3].Value));
            Assert.Equal("$B$2:$C$4", Globals.Factory.GetVstoObject(sheet).Controls.Single().Range.Address);
        }

        [Fact]
        public void Regex_matches_go_into_the_cell_to_the_right_and_a_bad_pattern_is_reported()
        {
            Excel.Worksheet sheet = Host.Sheet("正则");
            sheet.Range["A1:A3"].Value = new object[,] { { "订单12和34" }, { "无数字" }, { "编号7" } };
            sheet.Range["A1:A3"].Select();
            Host.Ribbon.tool_btn_regular.PerformClick();
            tool_regular form = Host.Open<tool_regular>();
            Host.Get<TextBox>(form, "txt_pattern").Text = "(";
            // An invalid pattern is reported once, and nothing is written beside the cells.
            Assert.StartsWith("正则表达式错误：", Host.Answer(() => Host.Get<Button>(form, "btn_run").PerformClick()).Single());
            Assert.Null(sheet.Cells[1, 2].Value);
            Host.Get<TextBox>(form, "txt_pattern").Text = "\\d+";
            Host.Get<Button>(form, "btn_run").PerformClick();
            // Matches are joined with commas, and a cell with no match gets an empty string.
            Assert.Equal(new object[] { "12,34", "", "7" }, new object[] { sheet.Cells[1, 2].Value, sheet.Cells[2, 2].Value, sheet.Cells[3, 2].Value });
            form.Close();
        }
    }
}
