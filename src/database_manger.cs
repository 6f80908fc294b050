/*
 * Lets the user create and drop database tables, add, modify and drop columns, set or remove
 * unique indexes and foreign keys, and write a table's column captions into an Excel sheet. At
 * load, the table list and the association combo are bound to myClass.tablemapping, whose keys are
 * the Chinese table names and whose values are the English ones. The grid shows myClass.mapping,
 * filtered to the selected table through its DefaultView.RowFilter. Double-clicking a grid row
 * loads that column into mytype and the edit controls. createColumn_Click, button2_Click and
 * delete_Click then build ALTER TABLE text from mytype and send it through myClass.DBCtrl.runSql,
 * which counts an integer reply as success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
namespace dalvinor
{
    public partial class database_manger : Form
    {
        /// <summary>
        /// Gates the selection handlers. It stays false until Load has bound the table list, so the
        /// SelectedIndexChanged events raised while binding do nothing. The double-click handler
        /// clears it while it fills both association combos, so guanliantable's handler cannot
        /// rebind guanliancolumn and lose the chosen column.
        /// </summary>
        bool change = false;
        /// <summary>
        /// The column being edited. An empty tabelname here makes createColumn_Click add a new
        /// column to the selected table; a filled one makes it modify that column.
        /// </summary>
        columnTypeClass mytype = new columnTypeClass();
        public database_manger()
        {
            InitializeComponent();
        }

        private void database_manger_Load(object sender, EventArgs e)
        {          

            // Keys are shown and values are used, so SelectedValue gives the type string that goes
            // into the SQL, for example "varchar" or "joincolumn".
            colmnType.DataSource = new System.Windows.Forms.BindingSource(myClass.columnTypeName, null);
            colmnType.DisplayMember = "Key";
            colmnType.ValueMember = "Value";

            //进关联表combox

            guanliantable.DataSource = new System.Windows.Forms.BindingSource(myClass.tablemapping, null);
            guanliantable.DisplayMember = "Key";
            guanliantable.ValueMember = "Value";
            guanliantable.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            guanliantable.AutoCompleteSource = AutoCompleteSource.ListItems;
            // Starts with no association chosen, so button2_Click builds a plain unique index
            // unless the user picks a table.
            guanliantable.SelectedItem = null;

            
            //读取数据库列表
            table_list.DataSource = new System.Windows.Forms.BindingSource(myClass.tablemapping, null);
            table_list.DisplayMember = "Key";
            table_list.ValueMember = "Value";
            // Needs at least one entry in tablemapping; on an empty map, setting index 0 throws.
            table_list.SelectedIndex = 0;

            change = true;
            // The timer's first tick comes only after Load returns, and it applies the first
            // filter and binds the grid.
            timer_load.Enabled = true;
            
        }

        private void timer_load_Tick(object sender, EventArgs e)
        {
            // Disabled first, so the tick runs once.
            timer_load.Enabled = false;
            myClass.mapping.DefaultView.RowFilter = String.Format(@"TABLE_NAME = '{0}'", table_list.SelectedValue?.ToString());

            // A DataTable bound to a grid is shown through its DefaultView, so the RowFilter set
            // above limits the grid to the selected table.
            dataGridView1.DataSource = myClass.mapping;

            deltablename.Text = "数据表" + table_list.SelectedItem.ToString();

        }




        //切换表格数据
        private void table_list_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (change)
            {
                // SelectedValue is the English table name, which is the TABLE_NAME value kept in
                // myClass.mapping.
                myClass.mapping.DefaultView.RowFilter = String.Format(@"TABLE_NAME = '{0}'", table_list.SelectedValue?.ToString());

                table_en.Text = table_list.SelectedValue.ToString();
                deltablename.Text = "数据表:" + table_list.SelectedItem.ToString();

                label13.Text = "当前编辑"+deltablename.Text;
            }

          
        }
        //编辑datagridvuew的内容
        private void dataGridView1_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            tabControl1.SelectTab(tabPage3);//转到数据列管理;

            DataGridViewRow dr = dataGridView1.CurrentRow;
            // The blank row at the end of the grid holds no column.
            if (dr.IsNewRow) return;
            // Columns whose English name starts with "s_" are refused and none of the edit
            // controls change.
            if (!dr.Cells["itemvalue"].Value.ToString().StartsWith("s_"))
            {
                // A fresh instance is needed because isunique and nullable are only ever set to
                // true below, so flags from an earlier row would otherwise carry over.
                mytype = new columnTypeClass();

                mytype.tabelname = table_list.SelectedValue.ToString();
                mytype.engname = dr.Cells["itemvalue"].Value.ToString();
                mytype.chnname = dr.Cells["item"].Value.ToString();
                mytype.type = dr.Cells["type"].Value.ToString();
                mytype.length = dr.Cells["length"].Value.ToString();
                mytype.guanlian =dr.Cells["reference"].Value.ToString();
                // A constraint name longer than one character marks the column as already indexed;
                // an empty CONSTRAINT_NAME leaves isunique false.
                if (dr.Cells["suoyin"].Value.ToString().Length > 1)
                {
                    mytype.isunique =true;
                }

                if (dr.Cells["nullable"].Value.ToString() == "YES")
                {
                    mytype.nullable = true;
                }
                mytype.suoyin = dr.Cells["suoyin"].Value.ToString();
                mytype.defaultvalue = dr.Cells["defaultvalue"].Value.ToString();

                //赋值
                colmnType.SelectedValue = mytype.type;
                engcolumn.Text = mytype.engname;
                chncolumn.Text = mytype.chnname;
                colmnType.SelectedValue = mytype.type;
                columnlength.Text = mytype.length;
                isNullablebox.Checked = mytype.nullable;
                isuniquebox.Checked = mytype.isunique;
                def_value.Text = mytype.defaultvalue;

                // A reference longer than two characters is read as "table.column"; for example,
                // "dept.uid" gives associationtable "dept" and associationcolumn "uid".
                if (mytype.guanlian.Length > 2)
                {
                    //增加建立外键后需要显示特殊列
                    colmnType.SelectedValue = "joincolumn";
                    change = false;
                    mytype.associationtable = mytype.guanlian.Split('.')[0];
                    mytype.associationcolumn = mytype.guanlian.Split('.')[1];

                    // The column list is loaded straight from the referenced table before either
                    // combo is set, because the guard is off and guanliantable's handler will not
                    // do it.
                    guanliancolumn.DataSource = new System.Windows.Forms.BindingSource(myClass.getColumnMapping(mytype.associationtable), null);
                    guanliancolumn.DisplayMember = "Key";
                    guanliancolumn.ValueMember = "Value";

                    guanliancolumn.SelectedValue = mytype.associationcolumn;
                    guanliantable.SelectedValue = mytype.associationtable;
                    change = true;
                }
                else
                {
                    // Clears both association combos, so a reference from a previously loaded row
                    // is not kept.
                    guanliantable.SelectedValue = "";
                    guanliancolumn.SelectedValue = "";
                }

                // These labels show which column delete_Click will drop.
                lab_tablename.Text = "表名:" + mytype.tabelname;
                lab_cncol.Text = "中文列名:" + mytype.chnname;
                lab_encol.Text = "英文列名:" + mytype.engname;

            }
            else
            {
                MessageBox.Show("以s_开头的为系统字段，请勿修改！");
            }

        }
        //查询对应的guanlianingcolumn的值
        private void guanliantable_SelectedIndexChanged(object sender, EventArgs e)
        {


            if (change)
            {

                try { 
                // A null SelectedValue throws on ToString; the empty catch keeps the previous
                // column list in that case.
                guanliancolumn.DataSource = new System.Windows.Forms.BindingSource(myClass.getColumnMapping(guanliantable.SelectedValue.ToString()), null);
                guanliancolumn.DisplayMember = "Key";
                guanliancolumn.ValueMember = "Value";
                }
                catch
                {
                }
            }

        }
        //修改列是否允许空
        private void isNullablebox_CheckedChanged(object sender, EventArgs e)
        {
            if (mytype != null)
            {
                // Keeps mytype in step with the checkbox; createColumn_Click reads the checkbox
                // again before building its SQL.
                mytype.nullable = isNullablebox.Checked;
            }
        }


        private void button2_Click(object sender, EventArgs e)
        {
            // Acts only when the checkbox differs from the loaded state. Checked with no
            // association table gives a unique index named after the column. Checked with an
            // association table gives a foreign key; for example, column dept in table staff,
            // referencing department.uid, gives "alter table db.staff add CONSTRAINT dept_foreign
            // FOREIGN KEY (dept) REFERENCES department(uid)". Unchecked drops the constraint named
            // in suoyin, as an index when guanlian is empty and as a foreign key otherwise.
            if (isuniquebox.Checked != mytype.isunique)
            {
                string sqlStr;
                if (isuniquebox.Checked)
                {
                    if (guanliantable.SelectedValue == null)
                    {
                        sqlStr = String.Format("alter table {0}.{1} add unique index {2}({3})", myClass.userInfo.dbName, mytype.tabelname, mytype.engname, mytype.engname);

                    }
                    else
                    {
                        sqlStr = String.Format("alter table {0}.{1} add CONSTRAINT {2} FOREIGN KEY ({3}) REFERENCES {4}({5})", myClass.userInfo.dbName, mytype.tabelname,

                            mytype.engname+"_foreign", mytype.engname, guanliantable.SelectedValue, guanliancolumn.SelectedValue);

                    }
                }
                else
                {
                    if (mytype.guanlian == "")
                    {
                        sqlStr = String.Format("alter table {0}.{1} drop index {2}", myClass.userInfo.dbName, mytype.tabelname, mytype.suoyin);

                    }
                    else
                    {
                        sqlStr = String.Format("alter table {0}.{1} drop FOREIGN key {2}", myClass.userInfo.dbName, mytype.tabelname, mytype.suoyin);

                    }
                  


                }

                // runSql returns text: an integer means success, and anything else is shown as the
                // failure reason.
                String res = myClass.DBCtrl.runSql(sqlStr, myClass.userInfo.sqlStr, myClass.userInfo.tokenuser, myClass.userInfo.tokenStr);

                if (int.TryParse(res, out _))
                {
                    msg_db2.Text = "索引操作完成，关闭本窗口重新打开查看！";
                    // Reloads the shared column mapping; the grid shows the change only after the
                    // window is reopened, as the message says.
                    myClass.getonlycolmapping();
                }
                else
                {
                    msg_db2.Text = "操作失败，原因：" + res;

                }
            }
            else
            {
                msg_db2.Text = "如果是添加外键，也需要勾选唯一索引！";
            }
        }

        private void createColumn_Click(object sender, EventArgs e)
        {


            String re = "";
            int isEng = 0;
            int isChn = 0;

            StringBuilder sqlstr = new StringBuilder();
            if (mytype == null)
            {
                mytype = new columnTypeClass();  //新建列
                re = checkcolumnstr(0, 0);
            }
            else
            {
                // isEng and isChn are set to 1 when a name is unchanged. checkcolumnstr then
                // expects that one existing row, the column itself, carries that name, and not
                // zero.
                if (mytype.engname == engcolumn.Text)
                {
                    isEng = 1;
                }
                if (mytype.chnname == chncolumn.Text)
                {
                    isChn = 1;
                }
                re = checkcolumnstr(isEng, isChn);
            }

            if (re == "ok")
            {
                //增加或则修改，这里是
                mytype.engname = engcolumn.Text;
                mytype.chnname = chncolumn.Text;
                // Throws if no type is selected. A null or blank length, default or table name
                // would also break the string comparisons below.
                mytype.type = colmnType.SelectedValue.ToString();
                mytype.length = columnlength.Text;
                mytype.nullable = isNullablebox.Checked;
                mytype.defaultvalue = def_value.Text;

                sqlstr.Append("alter table ").Append(myClass.userInfo.dbName).Append(".");
                if (mytype.tabelname == "")
                {
                    mytype.tabelname = table_list.SelectedValue.ToString();
                    sqlstr.Append(mytype.tabelname).Append(" ADD COLUMN ");
                }
                else
                {
                    sqlstr.Append(mytype.tabelname).Append(" MODIFY COLUMN ");
                }

                // For example, price with type decimal, length "10,2", not nullable, default "0"
                // and caption Price gives "alter table db.t ADD COLUMN price decimal(10,2) not
                // null default 0 COMMENT 'Price'".
                sqlstr.Append(mytype.engname).Append(" ").Append(mytype.type);
                if (mytype.length != "")
                {
                    sqlstr.Append("(").Append(mytype.length).Append(")");
                }
                if (mytype.nullable)
                {
                    sqlstr.Append(" null");
                }
                else
                {
                    sqlstr.Append(" not null");
                }
                if (mytype.defaultvalue != "")
                {
                    sqlstr.Append(" default ");

                    // char and varchar defaults, and any default that is not plain, are quoted.
                    // Backslashes and single quotes are doubled, so O'Neil becomes 'O''Neil'.
                    if (mytype.type == "varchar" || mytype.type == "char" || !isPlainDefault(mytype.defaultvalue))
                    {
                        sqlstr.Append(" '").Append(mytype.defaultvalue.Replace("\\", "\\\\").Replace("'", "''")).Append("'");
                    }
                    else
                    {
                        sqlstr.Append(mytype.defaultvalue);
                    }
                }
                sqlstr.Append(" COMMENT '").Append(mytype.chnname).Append("'");


                String res = myClass.DBCtrl.runSql(sqlstr.ToString(), myClass.userInfo.sqlStr, myClass.userInfo.tokenuser, myClass.userInfo.tokenStr);

                if (int.TryParse(res, out _))
                {
                    msg_db2.Text = mytype.chnname+"列操作完成，关闭本窗口重新打开查看！";
                    // The edit state is reset to a blank column, so the next click on createColumn
                    // builds a new column instead of modifying this one.
                    mytype = new columnTypeClass();
                    myClass.getonlycolmapping();

                }
                else
                {
                    msg_db2.Text = "操作失败，原因：" + res;

                }

            }
            else
            {
                MessageBox.Show(re);
            }

        }

        /// <summary>
        /// Plain means either a number read in the invariant culture, so "1.5e3" and "-2" pass, or
        /// text that myClass.isMatchCharAndNumber accepts, which is the same check used for English
        /// column names.
        /// </summary>
        private static bool isPlainDefault(string s)
        {
            decimal d;
            return decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) || myClass.isMatchCharAndNumber(s);
        }

        /// <summary>
        /// Every comma-separated part must be unsigned digits after trimming. "10, 2" passes;
        /// "10.5", "-1" and "10," fail, the last because its second part is empty.
        /// </summary>
        private static bool isLengthSpec(string s)
        {
            foreach (string part in s.Split(','))
            {
                int n;
                if (!int.TryParse(part.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out n))
                {
                    return false;
                }
            }
            return true;
        }

        private string checkcolumnstr(int s1,int j1)
        {
            string ss;
            ss = colmnType.SelectedValue.ToString();

            // Also fails when the name is shorter than three characters.
            if (!myClass.isMatchCharAndNumber(engcolumn.Text) || engcolumn.Text.Length < 3)
            {
                return "英文列名仅支持英文字母、数字及下划线,长度在3个字符以上！";
            }
            if (!myClass.isMatchNotSpecial(chncolumn.Text) || chncolumn.Text.Length < 1)
            {
                return "中文列名不支持特殊符号，长度在两个字符及以上！";
            }
            int c = 0;
            int j = 0;
            // Only the selected table's rows are counted, because the DefaultView carries its
            // filter. Each count must equal its expected value: 0 for a new name and 1 for an
            // unchanged one.
            foreach (DataRowView dv in myClass.mapping.DefaultView)
            {
                if(engcolumn.Text == dv["COLUMN_NAME"].ToString())
                {
                    c++;
                }
                if (chncolumn.Text == dv["COLUMN_CN"].ToString())
                {
                    j++;
                }

            }
            if (c != s1 || j != j1)
            {
                return "英文、中文列名不能重复！";
            }
            // For char and varchar, any length that is not one integer becomes 20, so a blank
            // length or "10,2" is replaced before the length check below.
            if (ss == "char" || ss == "varchar")
            {
                if (!int.TryParse(columnlength.Text, out _))
                {
                    columnlength.Text = "20";
                }
            }
            if (columnlength.Text != "" && !isLengthSpec(columnlength.Text))
            {
                return "文本长度仅支持数字，多个数字以逗号分隔！";
            }
            // A joincolumn needs both an association table and an association column chosen.
            if (ss == "joincolumn")
            {
                if(guanliantable.SelectedItem==null || guanliancolumn.SelectedItem == null)
                {
                    return "当字段类型是关联表时，必须选择关联表和关联表列！";
                }
            }

            return "ok";
        }

        //删除表
        private void deltable_btn_Click(object sender, EventArgs e)
        {
            if(MessageBox.Show(String.Format("确定删除数据表{0}吗？", table_list.SelectedItem.ToString()), "删除", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {

                // Drops the table by its English name, which is the list's SelectedValue.
                String sqlStr = String.Format("drop table {0}.{1} ", myClass.userInfo.dbName, table_list.SelectedValue.ToString());

                String res = myClass.DBCtrl.runSql(sqlStr, myClass.userInfo.sqlStr, myClass.userInfo.tokenuser, myClass.userInfo.tokenStr);

                if (int.TryParse(res, out _))
                {
                    msg_db.Text = "删除操作完成，关闭本窗口重新打开查看！";
                    // Reloads the shared table mapping; the list refreshes only after the window
                    // is reopened.
                    myClass.getonlytablemapping();

                }
                else
                {
                    msg_db.Text = "操作失败，原因：" + res;

                }

            }

        }

        //删除列
        private void delete_Click(object sender, EventArgs e)
        {
            // Acts on the column last loaded by a double-click on the grid.
            if (MessageBox.Show(String.Format("确定删除数据表{0}的列{1}吗？", mytype.tabelname, mytype.chnname), "删除", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {

                String sqlStr = String.Format("alter table {0}.{1} DROP COLUMN {2}", myClass.userInfo.dbName, mytype.tabelname, mytype.engname);

                String res = myClass.DBCtrl.runSql(sqlStr, myClass.userInfo.sqlStr, myClass.userInfo.tokenuser, myClass.userInfo.tokenStr);

                if (int.TryParse(res, out _))
                {
                    msg_db2.Text = "删除操作完成，关闭本窗口重新打开查看！";
                    myClass.getonlycolmapping();

                }
                else
                {
                    msg_db2.Text = "操作失败，原因：" + res;

                }
            }
        }

        //创建数据表
        private void createtable_btn_Click(object sender, EventArgs e)
        {

            if (MessageBox.Show("确定创建数据表吗？", "删除", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Chinese names are checked against the map's keys and English names against its
                // values, so a clash on either one stops creation before any database call.
                if (myClass.tablemapping.ContainsKey(tableName_cn.Text) || myClass.tablemapping.ContainsValue(tableName_en.Text))
                {
                    MessageBox.Show("表名及中文表名必须唯一！");
                    return;
                }
                String res = myClass.DBCtrl.createDT(myClass.userInfo.dbName, tableName_en.Text,tableName_cn.Text, myClass.userInfo.userName, myClass.userInfo.sqlStr, myClass.userInfo.tokenuser, myClass.userInfo.tokenStr);
                // createDT's reply is shown whether or not it succeeded, and the table mapping is
                // reloaded either way.
                msg_db.Text = res;

                myClass.getonlytablemapping();
            }

        }

        private void btn_exceltable_Click(object sender, EventArgs e)
        {
            
           

            // The sheet is named after the displayed Chinese table name, not the English one.
            string sheetName = table_list.GetItemText(table_list.SelectedItem);

            
            Microsoft.Office.Interop.Excel.Workbook workBook = myClass.ExcelApp.ActiveWorkbook;
            Microsoft.Office.Interop.Excel.Worksheet workSheet = null;
            //从Excel中获得sheet
            foreach (Microsoft.Office.Interop.Excel.Worksheet sheet in workBook.Sheets)
            {
                if (sheet.Name == sheetName)
                {
                    workSheet = sheet;
                    // Activating the existing sheet brings it to the front before the message
                    // below says it already exists.
                    sheet.Activate();
                    break;
                }
            }
            if (workSheet == null)
            {
                
                Microsoft.Office.Interop.Excel.Worksheet activeSheet = workBook.Sheets.Add();  //新增sheet表;
                activeSheet.Name = sheetName;

                int d = myClass.mapping.DefaultView.Count;


                // The fixed captions come first. Each grid caption not already listed is added in
                // grid order, and the caption "删除" is then removed wherever it appeared.
                List<string> titles = new List<string>(){"uid","创建人","修改人","创建时间","更新时间","名称","部门","备注" };
                foreach (DataRowView dr in myClass.mapping.DefaultView)
                {
                    string s1 = dr["COLUMN_CN"].ToString();
                    if (!titles.Contains(s1))
                    {
                        titles.Add(s1);
                    }
                
                }
                titles.Remove("删除");
                

                // Writes the captions into row 1 starting at A1, across as many cells as the
                // filtered row count minus one.
                activeSheet.Range["a1"].Resize[1, d - 1].Value = titles.ToArray();

            }
            else
            {
                MessageBox.Show("该表在excel已经存在！");
            }


            
        }
    }


}
