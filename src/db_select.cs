using System;
using System.Collections.Generic;
using System.Data;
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
        // 表的列（不含s_isdel），按mapping中的顺序
        private List<string> col_names = new List<string>();
        private List<string> col_cns = new List<string>();
        private List<string> col_types = new List<string>();

        public db_select()
        {
            InitializeComponent();
        }

        private void db_select_Load(object sender, EventArgs e)
        {
            table_name = myClass.activeSelectSheetName;
            comboBox1.Items.Add("");
            foreach (DataRow row in myClass.mapping.Select("TABLE_NAME='" + table_name.Replace("'", "''") + "'"))
            {
                string col = Convert.ToString(row["COLUMN_NAME"]);
                if (col == "s_isdel")
                {
                    continue;
                }
                string cn = Convert.ToString(row["COLUMN_CN"]);
                col_names.Add(col);
                col_cns.Add(cn == "" ? col : cn);
                col_types.Add(Convert.ToString(row["DATA_TYPE"]));
                comboBox1.Items.Add(cn == "" ? col : cn);
            }
            comboBox1.SelectedIndex = 0;
            comboBox2.SelectedIndex = 0;
            try
            {
                StringBuilder whereChn = new StringBuilder();
                myClass.def_wherestr(table_name, ref whereChn);
                string chn = whereChn.ToString().TrimStart(',');
                label_scope.Text = "数据范围：" + (chn == "" ? "全部" : chn);
            }
            catch (Exception ex)
            {
                label_scope.Text = "数据范围：" + ex.Message;
            }
            if (col_names.Count == 0)
            {
                label_result.Text = "没有找到该表的列信息，请重新登录后再试！";
            }
        }

        private void btn_down_Click(object sender, EventArgs e)
        {
            if (col_names.Count == 0)
            {
                MessageBox.Show("没有找到该表的列信息，请重新登录后再试！");
                return;
            }
            DataTable dt;
            try
            {
                StringBuilder whereChn = new StringBuilder();
                StringBuilder where = myClass.def_wherestr(table_name, ref whereChn);
                int index = comboBox1.SelectedIndex;
                if (index > 0 && txt_selectvalue.Text != "")
                {
                    bool isok = true;
                    string con = db_fun.getcondition(comboBox2.SelectedItem.ToString(), col_types[index - 1], txt_selectvalue.Text, "", ref isok);
                    if (!isok)
                    {
                        MessageBox.Show(con);
                        return;
                    }
                    where.Append(" and (").Append(col_names[index - 1]).Append(con).Append(")");
                }
                string sql = "select `" + string.Join("`,`", col_names) + "` from " + myClass.userInfo.dbName + "." + table_name
                    + where.ToString() + " order by s_uid";
                dt = db_fun.get_table(sql);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            try
            {
                int rows = dt.Rows.Count;
                int cols = col_names.Count;
                object[,] arr = new object[rows + 1, cols];
                for (int c = 0; c < cols; c++)
                {
                    arr[0, c] = col_cns[c];
                }
                for (int r = 0; r < rows; r++)
                {
                    for (int c = 0; c < cols; c++)
                    {
                        object v = dt.Rows[r][c];
                        arr[r + 1, c] = v == DBNull.Value ? null : v;
                    }
                }
                Excel.Worksheet sheet = myClass.ExcelApp.ActiveSheet;
                sheet.Cells.Clear();
                sheet.Range["A1"].Resize[rows + 1, cols].Value = arr;
                label_result.Text = "下载了" + rows + "条数据";
            }
            catch (Exception ex)
            {
                MessageBox.Show("写入工作表失败：" + ex.Message);
            }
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
