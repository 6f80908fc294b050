/*
 * A download dialog for the table behind the active sheet. On load it lists that table's columns
 * by Chinese caption and shows the data scope taken from myClass.def_wherestr. Download rebuilds
 * that scope condition and may append one column filter built by db_fun.getcondition. It then
 * queries all listed columns ordered by s_uid and replaces the active sheet's contents with a
 * caption row followed by the result rows.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace dalvinor
{
    public class db_select : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Label label2;
        private Label label_scope;
        private Label label_result;
        private ComboBox comboBox1;
        private ComboBox comboBox2;
        private TextBox txt_selectvalue;
        private Button btn_down;
        private string table_name;
        //表的列（不含删除标记列），顺序即工作表的列顺序
        private DataRow[] columns;

        public db_select()
        {
            InitializeComponent();
        }

        private void db_select_Load(object sender, EventArgs e)
        {
            table_name = myClass.activeSelectSheetName;
            // Rows of myClass.mapping for this table, without s_isdel; the same array feeds the
            // combo box, the select list and the header row, so their positions line up.
            columns = myClass.mapping.Select("TABLE_NAME='" + table_name + "'").Where(c => c["COLUMN_NAME"].ToString() != "s_isdel").ToArray();
            // The blank first entry means no filter, which is why the click handler subtracts one
            // from SelectedIndex.
            comboBox1.Items.Add("");
            foreach (DataRow row in columns)
            {
                comboBox1.Items.Add(row["COLUMN_CN"]);
            }
            comboBox1.SelectedIndex = 0;
            comboBox2.SelectedIndex = 0;
            StringBuilder whereChn = new StringBuilder();
            myClass.def_wherestr(table_name, ref whereChn);
            // Only a leading comma is trimmed from the captions; an empty whereChn is shown as the
            // whole table.
            label_scope.Text = "数据范围：" + (whereChn.Length == 0 ? "全部" : whereChn.ToString().TrimStart(','));
        }

        //按数据范围和筛选条件下载，第一行写中文列名
        private void btn_down_Click(object sender, EventArgs e)
        {
            StringBuilder whereChn = new StringBuilder();
            StringBuilder where = myClass.def_wherestr(table_name, ref whereChn);
            // A filter applies only when a column is chosen and the value is not empty; otherwise
            // only the scope condition is used.
            if (comboBox1.SelectedIndex > 0 && txt_selectvalue.Text != "")
            {
                DataRow col = columns[comboBox1.SelectedIndex - 1];
                bool isok = true;
                string con = db_fun.getcondition(comboBox2.SelectedItem.ToString(), col["DATA_TYPE"].ToString(), txt_selectvalue.Text, "", ref isok);
                if (!isok)
                {
                    MessageBox.Show(con);
                    return;
                }
                where.Append(" and (").Append(col["COLUMN_NAME"]).Append(con).Append(")");
            }
            DataTable dt;
            try
            {
                // The select lists columns in the same order as the array, so dt.Rows[r][c] lines
                // up with caption c in the header.
                dt = db_fun.get_table("select " + string.Join(",", columns.Select(c => c["COLUMN_NAME"])) + " from " + myClass.userInfo.dbName + "." + table_name + where + " order by s_uid");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            // One extra row holds the captions; e.g. 5 result rows and 4 columns make a 6 by 4
            // array written to A1:D6, and 0 rows write only the captions.
            object[,] arr = new object[dt.Rows.Count + 1, columns.Length];
            for (int c = 0; c < columns.Length; c++)
            {
                arr[0, c] = columns[c]["COLUMN_CN"];
                for (int r = 0; r < dt.Rows.Count; r++)
                {
                    // DBNull is turned into null so that the cell is written as empty.
                    arr[r + 1, c] = dt.Rows[r][c] == DBNull.Value ? null : dt.Rows[r][c];
                }
            }
            Excel.Worksheet sheet = myClass.ExcelApp.ActiveSheet;
            // The whole sheet is cleared first, so rows left from a larger earlier download do not
            // remain.
            sheet.Cells.Clear();
            // A single block assignment writes the whole array in one call rather than cell by
            // cell.
            sheet.Range["A1"].Resize[dt.Rows.Count + 1, columns.Length].Value = arr;
            label_result.Text = "下载了" + dt.Rows.Count + "条数据";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label_scope = new System.Windows.Forms.Label();
            this.label_result = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.txt_selectvalue = new System.Windows.Forms.TextBox();
            this.btn_down = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Name = "label1";
            this.label1.Text = "筛选列：";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Location = new System.Drawing.Point(80, 14);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(130, 23);
            this.comboBox1.TabIndex = 0;
            // 
            // comboBox2
            // 
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.Items.AddRange(new object[] { "等于", "包含", "大于", "小于" });
            this.comboBox2.Location = new System.Drawing.Point(220, 14);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(80, 23);
            this.comboBox2.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(310, 18);
            this.label2.Name = "label2";
            this.label2.Text = "筛选值：";
            // 
            // txt_selectvalue
            // 
            this.txt_selectvalue.Location = new System.Drawing.Point(378, 14);
            this.txt_selectvalue.Name = "txt_selectvalue";
            this.txt_selectvalue.Size = new System.Drawing.Size(130, 25);
            this.txt_selectvalue.TabIndex = 2;
            // 
            // btn_down
            // 
            this.btn_down.Location = new System.Drawing.Point(520, 12);
            this.btn_down.Name = "btn_down";
            this.btn_down.Size = new System.Drawing.Size(75, 27);
            this.btn_down.TabIndex = 3;
            this.btn_down.Text = "下载";
            this.btn_down.UseVisualStyleBackColor = true;
            this.btn_down.Click += new System.EventHandler(this.btn_down_Click);
            // 
            // label_scope
            // 
            this.label_scope.AutoSize = true;
            this.label_scope.Location = new System.Drawing.Point(12, 52);
            this.label_scope.Name = "label_scope";
            this.label_scope.Text = "数据范围：";
            // 
            // label_result
            // 
            this.label_result.AutoSize = true;
            this.label_result.Location = new System.Drawing.Point(12, 78);
            this.label_result.Name = "label_result";
            this.label_result.Text = "";
            // 
            // db_select
            // 
            this.AcceptButton = this.btn_down;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(610, 105);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.comboBox2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txt_selectvalue);
            this.Controls.Add(this.btn_down);
            this.Controls.Add(this.label_scope);
            this.Controls.Add(this.label_result);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "db_select";
            this.Text = "下载数据";
            this.Load += new System.EventHandler(this.db_select_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
