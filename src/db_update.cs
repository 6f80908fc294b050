/*
 * Builds one insert … on duplicate key update statement from the selected worksheet rows, for the
 * database table mapped to the active sheet. Load finds that table and loads its column-name, type
 * and foreign-key mappings. Choosing a range builds one label and text box per header column and
 * fills them from the first selected row. Each Next click checks the boxes, appends that row's
 * value tuple to sqlstr and loads the next row. Submit runs the remaining rows, adds the last
 * tuple and the update clause, and sends the text through db_fun.update_value. sqlstr, updateStr,
 * thisindex and typeok are shared by these handlers, so startedit must run before any tuple is
 * appended.
 */
using Excel = Microsoft.Office.Interop.Excel;using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;


namespace dalvinor
{
    public partial class db_update : Form
    {

        private Excel.Worksheet mysheet;
        private Excel.Range myrange;
        private int rowcount, colcount;
        string sheetEnName = "";
        /// <summary>
        /// 1-based position in rowNumbers of the row currently shown in the text boxes.
        /// </summary>
        int thisindex = 1;
        DateTime dt;
        /// <summary>
        /// Stays false until the first VisibleChanged, so the initial showing of the form does not
        /// re-read the selection.
        /// </summary>
        bool first;
        /// <summary>
        /// Once a row fails a check this stays false until startedit resets it, which blocks the
        /// final submit.
        /// </summary>
        bool typeok = true;
        List<TextBox> txtlist = new List<TextBox>();

        List<int> rowNumbers = new List<int>();
        StringBuilder sqlstr = new StringBuilder();
        StringBuilder updateStr = new StringBuilder();
        /// <summary>
        /// Keyed by database column name: the referenced table here, and the referenced column in
        /// foreigncolkey.
        /// </summary>
        Dictionary<string, string> foreignkey = new Dictionary<string, string>();
        Dictionary<string, string> foreigncolkey = new Dictionary<string, string>();

        public db_update()
        {
            InitializeComponent();
        }

        private void db_update_Load(object sender, EventArgs e)
        {
            // An empty stored address falls back to the address of the current Excel selection.
            rangeAddress.Text = myClass.rangeAddress == "" ? Globals.ThisAddIn.Application.Selection.Address : myClass.rangeAddress;
           
            try {
                addColor.Checked = myClass.userInfo.addColor;
                
                mysheet = myClass.ExcelApp.ActiveSheet;
                // A sheet name missing from tablemapping, or a repeated key in any ToDictionary
                // below, throws and ends in the catch that closes the form.
                sheetEnName = myClass.tablemapping[mysheet.Name];
                // Both maps are keyed by the header text shown in row 1, which startedit looks up
                // for each column.
                myClass.columnmapping = myClass.mapping.Select($"TABLE_NAME='{sheetEnName}'").AsEnumerable().ToDictionary(p => Convert.ToString(p["COLUMN_CN"]), p => Convert.ToString(p["COLUMN_NAME"]));
                myClass.typemapping = myClass.mapping.Select($"TABLE_NAME='{sheetEnName}'").AsEnumerable().ToDictionary(p => Convert.ToString(p["COLUMN_CN"]), p => Convert.ToString(p["DATA_TYPE"]));

                foreignkey = myClass.mapping.Select($"TABLE_NAME='{sheetEnName}' and referencetable is not null").AsEnumerable().ToDictionary(p => Convert.ToString(p["COLUMN_NAME"]), p => Convert.ToString(p["referencetable"]));
                foreigncolkey = myClass.mapping.Select($"TABLE_NAME='{sheetEnName}' and referencetable is not null").AsEnumerable().ToDictionary(p => Convert.ToString(p["COLUMN_NAME"]), p => Convert.ToString(p["referencecol"]));

            } catch(Exception) {
                MessageBox.Show("未登录或账户无插入、修改数据的权限，请联系管理员！");
                this.Close();
            }
        }//form load 结束

        #region 选择数据
        private void btn_selectrange_Click(object sender, EventArgs e)
        {
            myClass.rangeAddress = Globals.ThisAddIn.Application.Selection.Address;
            setSelectRow();
        }

        private void setSelectRow()
        {
            rangeAddress.Text = myClass.rangeAddress;

            // The sheet table resolved at load must match the sheet the selection belongs to;
            // otherwise submit is disabled until the form is reopened.
            if(sheetEnName == myClass.activeSelectSheetName) {
                myrange = mysheet.Application.Selection;
                colcount = myrange.Columns.Count;
                // rowNumbers holds worksheet row numbers, and rowcount counts them; nothing is
                // built when the selection yields no rows.
                rowNumbers = fun_normal.get_select_rowcount(myrange);
                rowcount = rowNumbers.Count;
                if (rowcount > 0) {
                    if (addColor.Checked) db_fun.addcolor(mysheet, myrange, true);
                    startedit();
                }
            } else {
                submit.Enabled = false;
                MessageBox.Show("打开插入数据界面后不能切换工作表，请关闭本界面重新点击打开！");
            }
        }

        #endregion 选择数据

        #region 生成编辑界面
        /// <summary>
        /// Rebuilds the editor from scratch. It clears the type lists, controls and both SQL
        /// builders, then writes the column-list head of the insert and the update clause in step.
        /// </summary>
        private void startedit()
        {
            try {
                // Headers are read from row 1 of every used column, so every header must exist in
                // columnmapping and typemapping, or the KeyNotFoundException handler below runs.
                int columnCount = mysheet.UsedRange.Columns.Count;
                string colName, colEnName;
                int txtWidth = this.Width - 180;
                myClass.NumList.Clear();
                myClass.DateList.Clear();
                txtlist.Clear();
                panel1.Controls.Clear();
                typeok = true;
                sqlstr.Clear();
                updateStr.Clear();
                sqlstr.Append("insert into ").Append(myClass.userInfo.dbName).Append(".").Append(myClass.tablemapping[mysheet.Name]).Append(" (s_modifier,");
                updateStr.Append("s_modifier=values(s_modifier),");
                for (int col = 1; col <= columnCount; col++) {
                    colName = mysheet.Cells[1, col].Value;
                    Label lbl = new Label();
                    // Controls are stacked 35 pixels apart by column number, inside the scrolling
                    // panel.
                    lbl.Location = new Point(10, col * 35);
                    lbl.Text = colName + ":";
                    lbl.Width = 100;
                    panel1.Controls.Add(lbl);
                    TextBox txt = new TextBox();
                    txt.Location = new Point(120, col * 35);
                    txt.Width = txtWidth;
                    // Tag keeps the database type for fun_normal.addsqlstr, and Name keeps the
                    // database column name.
                    txt.Tag = myClass.typemapping[colName];
                    txt.Name = myClass.columnmapping[colName];
                    colEnName = myClass.columnmapping[colName];
                    // System columns stay visible but disabled, and are left out of both the
                    // column list and the update clause.
                    if (myClass.syscolList.Contains(colEnName)) {
                        txt.Enabled = false;
                    } else {
                        sqlstr.Append(colEnName).Append(",");
                        updateStr.Append(colEnName).Append("=values(").Append(colEnName).Append("),");
                        if (foreignkey.ContainsKey(colEnName)) {
                            txt.AccessibleName = foreignkey[colEnName];
                            txt.AccessibleDescription = foreigncolkey[colEnName];
                            // The handler captures this iteration's own txt. The dialog's
                            // FormClosed fires before ShowDialog returns, so the text is set
                            // before Dispose.
                            txt.Click += (sender, e) => {
                                db_foreigntable tableChooserWindow = new db_foreigntable(txt.AccessibleName, txt.AccessibleDescription, txt.Text);
                                tableChooserWindow.FormClosed += (s, ev) => {
                                    txt.Text = tableChooserWindow.GetSelectedTableInfo();
                                };
                                tableChooserWindow.ShowDialog();
                                tableChooserWindow.Dispose();
                            };
                        }
                    }
                    // When s_uid is a disabled system column, this still puts it in the column
                    // list, matching addSqlStr, which emits s_uid whether or not it is enabled.
                    if (txt.Name == "s_uid") sqlstr.Append(colEnName).Append(",");
                    panel1.Controls.Add(txt);
                    txtlist.Add(txt);
                    // NumList and DateList were cleared above; checktyperight reads 1-based column
                    // numbers from them.
                    fun_normal.typechecklist(colName, col, colEnName);
                }
                // Drops the trailing comma, e.g. columns a and b give "insert into db.t
                // (s_modifier,a,b) values ".
                sqlstr.Remove(sqlstr.Length - 1, 1).Append(") values ");
                updateStr.Remove(updateStr.Length - 1, 1);
                thisindex = 1;
                editValue(thisindex);
                nextBtn.Enabled = rowcount > 1;
                submit.Enabled = true;
            } catch (KeyNotFoundException) {
                MessageBox.Show("检测到不在数据表里的列，请勿自行增加列、修改列名字！");
            } catch (Exception ex) {
                MessageBox.Show(ex.ToString());
            }
        }

        private void editValue(int rowsNum)
        {
            // The text boxes are filled in column order 1..n. If the selected row is row 1, the
            // header row, they are left unchanged.
            int rowNum = rowNumbers[rowsNum - 1];
            int col = 1;
            if (rowNum != 1) {
                foreach (TextBox txt in txtlist) {
                    // Value2 is tested for null, and the text comes from Value.
                    txt.Text = mysheet.Cells[rowNum, col].Value2 == null ? "" : mysheet.Cells[rowNum, col].Value.ToString();
                    col++;
                }
            }
        }
        #endregion 生成编辑界面

        #region 点击下一条，生成sql语句的value部分
        private void nextBtn_Click(object sender, EventArgs e)
        {
            nextInfo();
        }

        private void nextInfo()
        {
            // A failed check moves thisindex to rowcount or past it, which also ends the loop in
            // submit_Click.
            if (checktyperight()) {
                addSqlStr();
                // The comma separates this tuple from the next one. The last row's tuple is
                // appended by submit_Click without a comma.
                sqlstr.Append(",");
                if (thisindex < rowcount) {
                    thisindex += 1;
                    editValue(thisindex);
                    if (thisindex == rowcount) nextBtn.Enabled = false;
                }
            }
        }

        private void addSqlStr() {
            // The first value fills s_modifier, the first entry in the column list.
            sqlstr.Append("('").Append(myClass.userInfo.userName).Append("',");
            foreach (TextBox txt in txtlist) {
                if (txt.Enabled || txt.Name== "s_uid") {
                    string resstr = fun_normal.addsqlstr(txt.Tag.ToString(), txt.Text);
                    // A value starting with "error" is left out of the tuple and marks the whole
                    // batch as bad.
                    if (resstr.StartsWith("error")) { MessageBox.Show(resstr); typeok = false; }
                    else sqlstr.Append(resstr);
                }
            }
            // Removes the last character before closing the tuple; if no column emitted a value,
            // that is the comma after the user name.
            sqlstr.Remove(sqlstr.Length - 1, 1).Append(")");
        }

        #endregion 点击下一条，生成sql语句的value部分

        #region 点击提交sql

        private void submit_Click(object sender, EventArgs e)
        {
            // Stays disabled after sending; startedit enables it again.
            submit.Enabled = false;
            if (thisindex < rowcount) {
                // Appends every row before the last through nextInfo. For example, with 3 rows,
                // rows 1 and 2 go here and row 3 through addSqlStr below.
                while (thisindex < rowcount) {
                    nextInfo();
                }
            }

            addSqlStr();
            sqlstr.Append(" on duplicate key update ").Append(updateStr.ToString());

            if (thisindex >= rowcount && typeok) {
                // The finished statement is written to a file only while a debugger is attached.
                if(System.Diagnostics.Debugger.IsAttached) System.IO.File.WriteAllText(@"C:\txt\txtstr.txt", sqlstr.ToString());
                string result = db_fun.update_value(sqlstr.ToString());
                int affectedRows = -1;
                // TryParse sets affectedRows to 0 when the result is not a number, so an error
                // text from update_value goes to the else branch.
                int.TryParse(result, out affectedRows);
                if (affectedRows > 0) {
                    // MySQL counts 2 affected rows for each row changed by the update branch and 1
                    // for each insert. Halving gives the updated count when every key already
                    // existed, e.g. 3 updated rows report 6 and show 3.
                    label2.Text = "更新了" + (affectedRows / 2).ToString() + "条数据，请点击下载数据刷新数据。";
                } else {
                    label2.Text = "更新失败，详细信息见弹窗";
                    mymessagebox mmsg = new mymessagebox(result);
                    mmsg.Show();
                }
            }
        }
        #endregion 点击提交sql

        #region 检查数据合法性
        private bool checktyperight()
        {
            bool allok = true;
            // Checks the current row's boxes: the first failing numeric column and the first
            // failing date column each show a message. The break only leaves its own loop.
            foreach (int i in myClass.NumList)
            {
                if (!db_fun.IsNumeric(txtlist[i - 1].Text))
                {
                    allok = false;
                    MessageBox.Show("第" + thisindex.ToString() + "条选中信息的第" + i.ToString() + "列应该为数字！");
                    thisindex = rowcount;
                    break;
                }
            }
            foreach (int i in myClass.DateList)
            {
                if (!DateTime.TryParse(txtlist[i - 1].Text, out dt))
                {
                    allok = false;
                    MessageBox.Show("第" + thisindex.ToString() + "条选中信息的第" + i.ToString() + "列应该为日期！");
                    thisindex = rowcount + 1;
                    break;
                }
            }

            typeok = typeok && allok;
            return allok;
        }
        #endregion  检查数据合法性

        #region 底色
        private void addColor_CheckedChanged(object sender, EventArgs e)
        {
            // Reapplies or removes the fill colour to match the checkbox, and saves the choice in
            // the user config.
            db_fun.cleanColor(mysheet, cleanSelect: false, addColor.Checked);
            user.setConfig("addColor", addColor.Checked.ToString());
        }

        private void btn_selectrng_Click(object sender, EventArgs e)
        {
            showGetRangeAddress();
        }

        private void showGetRangeAddress() {
            // This form is hidden while db_selectrng is open. Showing it again triggers
            // VisibleChanged, which rebuilds the editor.
            this.Hide();
            // Placed at half the primary screen's width, 320 pixels from the top.
            var newWin = new db_selectrng("update") {
                Owner = this,
                StartPosition = FormStartPosition.Manual,
                Location = new Point(Screen.PrimaryScreen.Bounds.Width / 2, 320)
            };
            newWin.Show();
        }

        private void db_update_VisibleChanged(object sender, EventArgs e)
        {
            // Every later showing clears the status text and SQL, then re-reads the current
            // selection through setSelectRow.
            if(this.Visible && first) {
                label2.Text = "";
                sqlstr.Clear();
                setSelectRow();
                return;
            }
            first = true;
        }

        private void db_update_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clears colouring on closing, with cleanSelect set to true.
            db_fun.cleanColor(mysheet, cleanSelect: true, addColor: addColor.Checked);
        }

        #endregion 底色
    }
}
