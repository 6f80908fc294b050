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
            a.Range["A1:C3"].Value = "x";
            Host.Ribbon.tool_btn_directory.PerformClick();
            Excel.Worksheet dir = Host.App.ActiveWorkbook.Sheets["目录"];
            Assert.Equal(new object[] { "序号", "表名", "使用行数", "使用列数" }, Enumerable.Range(1, 4).Select(c => (object)dir.Cells[1, c].Value));
            int row = Enumerable.Range(2, 50).First(r => dir.Cells[r, 2].Value == a.Name);
            Assert.Equal("=HYPERLINK(\"#" + a.Name + "!A1\",\"" + a.Name + "\")", dir.Cells[row, 2].Formula);
            Assert.Equal("3", dir.Cells[row, 3].Value.ToString());
            Assert.Single(Globals.Factory.GetVstoObject(dir).Controls);

            Excel.Worksheet b = Host.Sheet("乙");
            Host.Ribbon.tool_btn_directory.PerformClick();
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
            Assert.NotEqual(16777215L, (long)sheet.Cells[5, 9].Interior.Color);
            Assert.NotEqual(16777215L, (long)sheet.Cells[2, 5].Interior.Color);
            Assert.Equal(16777215L, (long)sheet.Cells[5, 5].Interior.Color);

            sheet.Cells[8, 3].Select();
            Assert.Equal(16777215L, (long)sheet.Cells[5, 9].Interior.Color);
            Assert.NotEqual(16777215L, (long)sheet.Cells[8, 20].Interior.Color);

            Host.Ribbon.tool_btn_light.PerformClick();
            Assert.False(Host.Ribbon.tool_btn_light.Checked);
            Assert.Equal(16777215L, (long)sheet.Cells[8, 20].Interior.Color);
            Assert.Equal(16777215L, (long)sheet.Cells[1, 3].Interior.Color);
        }

        [Fact]
        public void Spotlight_colour_toggles_a_fill_and_removes_it_back_at_white()
        {
            Excel.Worksheet sheet = Host.Sheet("色");
            Excel.Range cell = sheet.Cells[2, 2];
            cell.Interior.Color = 255L;
            Host.Call(Host.Ribbon, "SetCellColor", cell, 3342336L);
            Assert.Equal(255L ^ 3342336L, (long)cell.Interior.Color);
            Host.Call(Host.Ribbon, "SetCellColor", cell, 3342336L);
            Assert.Equal(255L, (long)cell.Interior.Color);

            Excel.Range white = sheet.Cells[3, 3];
            Host.Call(Host.Ribbon, "SetCellColor", white, 3342336L);
            Host.Call(Host.Ribbon, "SetCellColor", white, 3342336L);
            Assert.Equal(16777215L, (long)white.Interior.Color);
        }
    }
}
