/*
 * Builds one multi-row MySQL INSERT statement from rows selected on the active Excel sheet, using
 * a per-table mapping of Chinese column headers to database column names and types. Load resolves
 * the sheet's table and its mappings. Choosing a range leads to setSelectRow and startedit, which
 * build one textbox per used sheet column and write the statement header into sqlstr. Next appends
 * the current textbox values as one tuple, and submit appends the remaining rows read straight
 * from the sheet before sending the statement. The handlers share sqlstr, thisindex, rowcount and
 * typeok, and txtlist, colType and isSysCol all line up with the sheet's 1-based column numbers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Excel = Microsoft.Office.Interop.Excel;

namespace dalvinor
{
    public partial class db_insert : Form
    {
        /// <summary>
        /// 窗口加载时执行的函数，初始化文本框等
        /// </summary>
        private void db_insert_Load(object sender, EventArgs e)
        {
            // With no stored address, the textbox shows the current Excel selection's address
            // instead.
            rangeAddress.Text = myClass.rangeAddress == "" ? Globals.ThisAddIn.Application.Selection.Address : myClass.rangeAddress;
            // Any failure in this block ends up in the catch below, which reports missing login or
            // permission and closes the form. This includes a sheet name absent from tablemapping
            // or a duplicate COLUMN_CN making ToDictionary throw.
            try
            {
                addColor.Checked = myClass.userInfo.addColor;
                mysheet = myClass.ExcelApp.ActiveSheet;
                sheetEnName = myClass.tablemapping[mysheet.Name];
                // Keys are the Chinese headers from row 1 of the sheet; columnmapping gives the
                // database column name and typemapping gives DATA_TYPE.
                myClass.columnmapping = myClass.mapping.Select("TABLE_NAME='" + sheetEnName + "'").AsEnumerable().ToDictionary(p => Convert.ToString(p["COLUMN_CN"]), p => Convert.ToString(p["COLUMN_NAME"]));
                myClass.typemapping = myClass.mapping.Select("TABLE_NAME='" + sheetEnName + "'").AsEnumerable().ToDictionary(p => Convert.ToString(p["COLUMN_CN"]), p => Convert.ToString(p["DATA_TYPE"]));
                // Only rows that have a referencetable are included; both dictionaries are keyed
                // by column name and drive the picker attached in startedit.
                foreignkey = myClass.mapping.Select("TABLE_NAME='" + sheetEnName + "' and referencetable is not null").AsEnumerable()
                .ToDictionary(p => Convert.ToString(p["COLUMN_NAME"]), p => Convert.ToString(p["referencetable"]));
                foreigncolkey = myClass.mapping.Select("TABLE_NAME='" + sheetEnName + "' and referencetable is not null").AsEnumerable()
                    .ToDictionary(p => Convert.ToString(p["COLUMN_NAME"]), p => Convert.ToString(p["referencecol"]));
            }
            catch (Exception)
            {
                MessageBox.Show("未登录或账户无插入、修改数据的权限，请联系管理员！");
                this.Close();
            }

        }

        /// <summary>
        /// 点击 选择范围 按钮弹出选择范围弹窗
        /// </summary>
        private void btn_selectrng_Click(object sender, EventArgs e)
        {
            showGetRangeAddress();
        }
        private void showGetRangeAddress()
        {

            // The form hides while db_selectrng is open; showing it again fires VisibleChanged,
            // which rebuilds the editor from the new selection.
            Hide();
            db_selectrng rangeWindow = new db_selectrng("insert");
            rangeWindow.Owner = this;
            rangeWindow.StartPosition = FormStartPosition.Manual;
            // The picker's left edge, not its centre, sits at the horizontal middle of the primary
            // screen.
            rangeWindow.Location = new System.Drawing.Point(Screen.PrimaryScreen.Bounds.Width / 2, 320);
            rangeWindow.Show();
        }

        /// <summary>
        /// 点击 选择数据 按钮从所选择的表格中获取地址存储到 myClass.rangeAddress 变量
        /// </summary>
        private void btn_selectrange_Click(object sender, EventArgs e)
        {
            myClass.rangeAddress = Globals.ThisAddIn.Application.Selection.Address;
            setSelectRow();

        }

        /// <summary>
        /// 设置选择的行数
        /// </summary>
        private void setSelectRow()
        {
            rangeAddress.Text = myClass.rangeAddress;
            // The editor is only built when the sheet recorded with the selection is the table
            // loaded at Load time; otherwise submit stays disabled.
            if (sheetEnName == myClass.activeSelectSheetName)
            {
                // The live Excel selection is used here, not the address shown in the textbox.
                myrange = mysheet.Application.Selection;
                colcount = myrange.Columns.Count;
                rowcount = myrange.Rows.Count;
                if (rowcount > 0)
                {
                    if (addColor.Checked)
                    {
                        db_fun.addcolor(mysheet, myrange, false);
                        myrange.EntireRow.Interior.TintAndShade = 0.5;
                    }
                    startedit();
                }
            }
            else
            {
                submit.Enabled = false;
                MessageBox.Show("打开插入数据界面后不能切换工作表，请关闭本界面重新点击打开！");
            }
        }

        /// <summary>
        /// 从所选的第一行获取变量，并且增加到窗体
        /// </summary>
        private void startedit()
        {
            // Flags are reset for each new selection so that an earlier failed check does not
            // block this one.
            haveproject = false;
            typeok = true;
            try
            {
                // Every used column gets a label and a textbox, m * 35 pixels down; the header
                // comes from row 1, so txtlist[m-1] matches sheet column m.
                int dataColumnCount = mysheet.UsedRange.Columns.Count;
                string chinesecolname;
                int textWidth = (this.Width - 180);
                myClass.NumList.Clear();
                myClass.DateList.Clear();
                txtlist.Clear();
                panel1.Controls.Clear();
                colType.Clear();
                isSysCol.Clear();
                sqlstr.Clear();
                // s_author and s_modifier lead the column list; both value builders fill them with
                // the current user name.
                sqlstr.Append("insert into ").Append(myClass.userInfo.dbName).Append(".").Append(myClass.tablemapping[mysheet.Name]).Append(" (s_author,s_modifier,");
                for (int m = 1; m <= dataColumnCount; m++)
                {
                    // An empty header cell has a null Value, so this call throws and the general
                    // catch shows the exception text.
                    chinesecolname = mysheet.Cells[1, m].Value.ToString();

                    Label label = new Label();
                    label.Location = new System.Drawing.Point(10, m * 35);
                    label.Text = chinesecolname + ":";
                    label.Width = 100;
                    panel1.Controls.Add(label);
                    TextBox txt = new TextBox();
                    txt.Location = new System.Drawing.Point(120, m * 35);
                    txt.Width = textWidth;
                    // Tag carries DATA_TYPE for addSqlStr. A header missing from typemapping
                    // throws KeyNotFoundException and produces the unknown-column message.
                    txt.Tag = myClass.typemapping[chinesecolname];

                    colType.Add(myClass.typemapping[chinesecolname]);
                    string englishcolname = myClass.columnmapping[chinesecolname];
                    // System columns are shown read-only and left out of the column list; their
                    // positions go into isSysCol so the sheet-reading path skips them as well.
                    if (myClass.syscolList.Contains(englishcolname))
                    {
                        txt.Enabled = false;
                        isSysCol.Add(m);
                    }
                    else
                    {
                        sqlstr.Append(englishcolname).Append(",");
                        // If s_dep is not among the user columns, it is appended at the end of the
                        // list and filled from the user's project.
                        if (englishcolname == "s_dep") { haveproject = true; }
                        if (foreignkey.ContainsKey(englishcolname))
                        {

                            // AccessibleName and AccessibleDescription carry the referenced table
                            // and column into the click handler.
                            txt.AccessibleName = foreignkey[englishcolname];
                            txt.AccessibleDescription = foreigncolkey[englishcolname];

                            // A click opens a modal chooser seeded with the current text; when it
                            // closes, the textbox takes the chooser's selected value.
                            txt.Click += (sender, e) =>
                            {

                                db_foreigntable tableChooserWindow = new db_foreigntable(txt.AccessibleName, txt.AccessibleDescription, txt.Text);
                                tableChooserWindow.FormClosed += (s, ev) =>
                                {
                                    txt.Text = tableChooserWindow.GetSelectedTableInfo();
                                };
                                tableChooserWindow.ShowDialog();
                                tableChooserWindow.Dispose();

                            };
                        }
                    }
                    panel1.Controls.Add(txt);
                    txtlist.Add(txt);
                    fun_normal.typechecklist(chinesecolname, m, englishcolname);
                }
                if (!haveproject) { sqlstr.Append("s_dep").Append(","); }
                // The trailing comma is swapped for the closing parenthesis. Example: user columns
                // name and age without s_dep give "insert into db.tbl
                // (s_author,s_modifier,name,age,s_dep) values ".
                sqlstr.Remove(sqlstr.Length - 1, 1).Append(") values ");
                thisindex = 1;
                editValue(thisindex);
                nextBtn.Enabled = rowcount > 1;
                submit.Enabled = true;
            }
            catch (KeyNotFoundException)
            {
                MessageBox.Show("检测到不在数据表里的列，请勿自行增加列、修改列名字！");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 给窗口传输数据
        /// </summary>
        private void editValue(int rowsNum)
        {
            // The single-index range indexer counts cells row by row, so rowsNum * colcount is the
            // last cell of selected row rowsNum. With 3 columns and rowsNum 2, item 6 is used, and
            // its sheet row is taken.
            int selectRow = myrange[rowsNum * colcount].Row;
            int index = 1;
            // Row 1 holds the headers, so it is never loaded as data. Boxes are filled from sheet
            // column 1 onward, whichever columns were selected.
            if (selectRow != 1)
            {
                foreach (System.Windows.Forms.TextBox txt in txtlist)
                {
                    txt.Text = mysheet.Cells[selectRow, index].Value2 == null ? "" : mysheet.Cells[selectRow, index].Value.ToString();
                    index++;
                }
            }
        }

        private void nextBtn_Click(object sender, EventArgs e)
        {
            nextInfo();
        }

        /// <summary>
        /// 编辑下一条数据
        /// </summary>
        private void nextInfo()
        {
            // The current boxes, including any hand edits, are committed before the next row is
            // loaded. The comma is appended even when the row failed its checks and added no
            // tuple.
            addSqlStr();
            sqlstr.Append(",");
            if (thisindex < rowcount)
            {
                thisindex++;
                editValue(thisindex);
                if (thisindex == rowcount)
                {
                    nextBtn.Enabled = false;
                }
            }
        }

        private static string sqlEscape(string value)
        {
            // MySqlHelper.EscapeString makes the value fit inside a quoted MySQL string literal;
            // null passes through unchanged.
            return value == null ? null : MySqlHelper.EscapeString(value);
        }

        private void addSqlStr()
        {
            if (checktyperight())
            {
                sqlstr.Append("('").Append(sqlEscape(myClass.userInfo.userName)).Append("','").Append(sqlEscape(myClass.userInfo.userName)).Append("',");
                foreach (System.Windows.Forms.TextBox txt in txtlist)
                {
                    if (!txt.Enabled)
                    {
                        continue;
                    }

                    // Each fragment is appended with its own trailing comma, which the Remove
                    // below strips from the last one.
                    string txtvalue = fun_normal.addsqlstr(txt.Tag.ToString(), txt.Text);
                    // A value whose result starts with "error" is reported and stops the insert.
                    if (txtvalue.StartsWith("error"))
                    {
                        MessageBox.Show(txtvalue);
                        typeok = false;
                    }
                    else
                    {
                        sqlstr.Append(txtvalue);
                    }
                }
                if (!haveproject)
                {
                    sqlstr.Append("'" + sqlEscape(myClass.userInfo.project) + "',");
                }
                sqlstr.Remove(sqlstr.Length - 1, 1).Append(")");
            }
        }

        private void addallSqlStr()
        {
            // This path reads values from the sheet, not from the textboxes, so edits to the row
            // currently shown are not used when submit takes this path.
            int selectRow = myrange[thisindex * colcount].Row;
            bool addstr = checktyperight(selectRow);
            string colvalue = "";
            if (addstr)
            {

                sqlstr.Append("('").Append(sqlEscape(myClass.userInfo.userName)).Append("','").Append(sqlEscape(myClass.userInfo.userName)).Append("',");
                for (int i = 1; i <= txtlist.Count; i++)
                {
                    colvalue = mysheet.Cells[selectRow, i].Value2 == null ? "" : mysheet.Cells[selectRow, i].Value.ToString();
                    // i is the sheet column number, matching the 1-based positions stored in
                    // isSysCol.
                    if (!isSysCol.Contains(i))
                    {
                        string txtvalue = fun_normal.addsqlstr(colType[i - 1], colvalue);
                        if (txtvalue.StartsWith("error"))
                        {
                            MessageBox.Show(txtvalue);
                            typeok = false;
                        }
                        else
                        {
                            sqlstr.Append(txtvalue);
                        }
                    }
                }
                if (!haveproject)
                {
                    sqlstr.Append("'" + sqlEscape(myClass.userInfo.project) + "',");
                }
                sqlstr.Remove(sqlstr.Length - 1, 1).Append(")");
            }
            // thisindex advances even for a rejected row, so the submit loop always terminates.
            thisindex++;
            label2.Text = "正在处理第" + thisindex + "行数据！";
            sqlstr.Append(",");
        }

        /// <summary>
        /// The columns listed in NumList and DateList, 1-based, are checked against the textboxes;
        /// the first failure in each list shows a message and stops that list.
        /// </summary>
        private bool checktyperight()
        {
            bool flag= true;
            foreach (int i in myClass.NumList)
            {
                if (!db_fun.IsNumeric(txtlist[i - 1].Text))
                {
                    flag = false;
                    MessageBox.Show("第" + thisindex + "条选中信息的第" + i + "列应该为数字！");
                    // Moving thisindex to the end of the rows stops the submit loop; typeok then
                    // stops the insert in submit_Click.
                    thisindex = rowcount;
                    break;
                }
            }
            foreach (int i in myClass.DateList)
            {
                if (!DateTime.TryParse(txtlist[i - 1].Text, out dt))
                {
                    flag = false;
                    MessageBox.Show("第" + thisindex + "条选中信息的第" + i + "列应该为日期！");
                    // rowcount + 1 (like rowcount above) ends the loop in submit_Click, because
                    // addallSqlStr increments thisindex past rowcount.
                    thisindex = rowcount + 1;
                    break;
                }
            }
            // typeok stays false once any check fails, until startedit resets it for a new
            // selection.
            typeok = typeok && flag;
            return flag;
        }

        /// <summary>
        /// The same checks run on sheet cells of the given sheet row, and the messages name the
        /// sheet row rather than the position within the selection.
        /// </summary>
        private bool checktyperight(int rowindex)
        {
            bool flag= true;
            string numstr;
            foreach (int i in myClass.NumList)
            {
                numstr = mysheet.Cells[rowindex, i].Value2 == null ? "" : mysheet.Cells[rowindex, i].Value.ToString();
                if (!db_fun.IsNumeric(numstr))
                {
                    flag = false;
                    MessageBox.Show("第" + rowindex + "条选中信息的第" + i + "列应该为数字！");
                    thisindex = rowcount;
                    break;
                }
            }
            foreach (int i in myClass.DateList)
            {
                string datestr = mysheet.Cells[rowindex, i].Value2 == null ? "" : mysheet.Cells[rowindex, i].Value.ToString();
                if (!DateTime.TryParse(datestr, out dt))
                {
                    flag = false;
                    MessageBox.Show("第" + rowindex + "条选中信息的第" + i + "列应该为日期！");
                    thisindex = rowcount + 1;
                    break;
                }
            }
            typeok = typeok && flag;
            return flag;
        }

        private void submit_Click(object sender, EventArgs e)
        {
            submit.Enabled = false;
            // Example: with 5 rows and one Next click, sqlstr holds tuple 1 and a comma; the loop
            // appends rows 2 to 5, leaving thisindex at 6. A single row, or reaching the last row,
            // takes the else path and commits the textboxes.
            if (thisindex < rowcount)
            {
                nextBtn.Enabled = false;
                while (thisindex <= rowcount)
                {
                    addallSqlStr();
                }
                sqlstr.Remove(sqlstr.Length - 1, 1);
            }
            else
            {
                addSqlStr();
            }
            // The insert only runs when the row counter reached the end and no row failed its
            // checks.
            if (thisindex >= rowcount && typeok)
            {
                // While a debugger is attached, the statement is also written to a local text file
                // before being sent.
                if (Debugger.IsAttached)
                {
                    System.IO.File.WriteAllText(@"C:\txt\txtstr.txt", sqlstr.ToString());
                }
                // The result is treated as an affected-row count. Text that does not parse leaves
                // number at 0, so it is shown in a message window as a failure.
                string result = db_fun.insert_value(sqlstr.ToString());
                int number = -1;
                int.TryParse(result, out number);
                if (number > 0)
                {
                    label2.Text = "更新了" + number + "条数据，请点击下载数据刷新数据。";
                }
                else
                {
                    label2.Text = "更新失败，详细信息见弹窗";
                    mymessagebox win = new mymessagebox(result);
                    win.Show();
                }
            }
        }

        private void db_insert_VisibleChanged(object sender, EventArgs e)
        {
            // The first visibility change only sets first. Later showings, after returning from
            // the range picker, discard the pending SQL and rebuild from the current selection.
            if (Visible && first)
            {
                label2.Text = "";
                sqlstr.Clear();
                setSelectRow();
            }
            else
            {
                first = true;
            }
        }

        private void addColor_CheckedChanged(object sender, EventArgs e)
        {
            db_fun.cleanColor(mysheet, false, addColor.Checked);
            // The checkbox state is also saved as the addColor setting, so Load restores it next
            // time.
            user.setConfig("addColor", addColor.Checked.ToString());
        }

        private void db_insert_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing calls cleanColor with true, unlike the toggle handler, which passes false.
            db_fun.cleanColor(mysheet, true, addColor.Checked);
        }
    }
}
