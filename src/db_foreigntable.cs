/*
 * A dialog for browsing one database table 40 rows at a time, filtering on one column and picking
 * a value from the column `col_name`. Load maps each column to its data type, builds the select
 * list and the table's default condition, then shows page 1. The filter button and the next-page
 * button rebuild the query through get_page, and the filter clause stays in where2 between pages.
 * Each selection change stores the chosen row's `col_name` cell in return_value, which
 * GetSelectedTableInfo hands back to the caller; it starts as the text passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace dalvinor
{
    public class db_foreigntable : Form
    {
        private DataTable dt; // 存储初始化的表格数据
        private string table_name;
        private string col_name;
        private string txtvalue;
        private string return_value;
        private System.Text.StringBuilder where = new System.Text.StringBuilder();
        private System.Text.StringBuilder where2 = new System.Text.StringBuilder();
        private string sql_where;
        private string sql_selectcol;
        private System.ComponentModel.IContainer components;
        private DataGridView dataGridView1;
        private ComboBox comboBox1;
        private Label label1;
        private Label label2;
        private TextBox txt_selectvalue;
        private Button button1;
        private int pageindex = 1;
        private Button next_page;
        private ComboBox comboBox2;
        bool isok = true;
        /// <summary>
        /// Maps column name to DATA_TYPE for this table; button1_Click looks up the selected
        /// column's type here before building the condition.
        /// </summary>
        Dictionary<string, string> typemapping = new Dictionary<string, string>();
        public db_foreigntable(string tablename,string col,string txt)
        {
            InitializeComponent();
            txtvalue = txt;
            table_name = tablename;
            col_name = col;
            return_value = txt;
        }

        private void db_foreigntable_Load(object sender, EventArgs e)
        {
            // ToDictionary throws if a column name appears twice for the table.
            typemapping = myClass.mapping.Select($"TABLE_NAME='{table_name}'").AsEnumerable().ToDictionary(p => Convert.ToString(p["COLUMN_NAME"]), p => Convert.ToString(p["DATA_TYPE"]));
            string columnshow = myClass.col_show
   .AsEnumerable()
   .Where(row => row.Field<string>("tablename") == table_name)
   .Select(row => row.Field<string>("column_value"))
   .FirstOrDefault();
            // When a column list is configured, `col_name` is appended if it is missing, so the
            // grid always has the cell that SelectionChanged reads. For example, list "a,b" with
            // `col_name` "c" gives "select a,b,c". With no list, every column is selected.
            if (columnshow != null)
            {
                if (columnshow.Split(',').Contains(col_name))
                {
                    sql_selectcol = "select " + columnshow;
                }
                else
                {
                    sql_selectcol = "select " + columnshow + "," + col_name;
                }
            }
            else
            {

                sql_selectcol = "select *";
            }
            var whereChn = new System.Text.StringBuilder();
            where = myClass.def_wherestr(table_name, ref whereChn);

            dataGridView1.DataSource = get_page(pageindex);
            comboBox1.DataSource = new BindingSource(myClass.columnmapping, null);
            comboBox1.ValueMember = "Value";
            comboBox1.DisplayMember = "Key";

            comboBox1.SelectedIndex = 0;
            comboBox2.SelectedIndex = 0;

        }
        private DataTable get_page(int pageindex,
            string wherestr = "")
        {
            // The offset is (pageindex-1)*40 with 40 rows per page, so page 3 gives "limit 80,40";
            // ordering by s_uid keeps the pages in a fixed order.
            string SQLvalues =
             $"{sql_selectcol} from {myClass.userInfo.dbName}.{table_name}" + where.ToString()+$"{wherestr} order by s_uid " +
             $" limit {(pageindex - 1) * 40},40";
            try
            {
                dt = db_fun.get_table(SQLvalues);
            }
            catch (Exception Emsg)
            {
                // If the query fails, the error is shown and null is returned, which empties the
                // grid.
                MessageBox.Show(Emsg.ToString());
                dt = null;
            }
            return dt;
        }
        private void button1_Click(object sender, EventArgs e)
        {
            // A new filter restarts at page 1 and replaces the previous clause.
            pageindex = 1;
            where2.Clear();
            isok = true;
            string con = comboBox2.SelectedItem.ToString();
            string type = typemapping[comboBox1.SelectedValue.ToString()];
            // isok is passed by ref. When it comes back false, sql_where holds a message instead
            // of a condition, and that message is shown below.
            sql_where = db_fun.getcondition(con, type, txt_selectvalue.Text, "",ref isok);

            if (isok)
            {
                where2.Append(" and (").Append(comboBox1.SelectedValue.ToString()).Append(sql_where).Append(")");
                dataGridView1.DataSource = get_page(pageindex, where2.ToString());
            }
            else
            {
                MessageBox.Show(sql_where);
            }
        }

        private void next_page_Click(object sender, EventArgs e)
        {
            pageindex++;
            // Passing where2 keeps paging inside the active filter.
            dataGridView1.DataSource = get_page(pageindex, where2.ToString());
        }

        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            if (dataGridView1.SelectedCells.Count > 0)
            {
                // 获取选中行的索引
                int selectedRowIndex = dataGridView1.SelectedCells[0].RowIndex;

                // 访问选中行的数据
                DataGridViewRow selectedRow = dataGridView1.Rows[selectedRowIndex];

                // Reads the `col_name` cell of the row that holds the first selected cell.
                return_value = Convert.ToString(selectedRow.Cells[col_name].Value);


            }
        }

        public string GetSelectedTableInfo()
        {
            // Returns the last recorded selection, or the constructor's txt if none was recorded.
            return return_value;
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
            dataGridView1 = new DataGridView();
            comboBox1 = new ComboBox();
            label1 = new Label();
            label2 = new Label();
            txt_selectvalue = new TextBox();
            button1 = new Button();
            next_page = new Button();
            comboBox2 = new ComboBox();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // 
            // dataGridView1
            // 
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Location = new System.Drawing.Point(3, 42);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersWidth = 51;
            dataGridView1.RowTemplate.Height = 27;
            dataGridView1.Size = new System.Drawing.Size(693, 359);
            dataGridView1.TabIndex = 0;
            dataGridView1.SelectionChanged += dataGridView1_SelectionChanged;
            // 
            // comboBox1
            // 
            comboBox1.FormattingEnabled = true;
            comboBox1.Location = new System.Drawing.Point(76, 12);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new System.Drawing.Size(123, 23);
            comboBox1.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 15);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(67, 15);
            label1.TabIndex = 2;
            label1.Text = "筛选列：";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(329, 15);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(67, 15);
            label2.TabIndex = 3;
            label2.Text = "筛选值：";
            // 
            // txt_selectvalue
            // 
            txt_selectvalue.Location = new System.Drawing.Point(402, 10);
            txt_selectvalue.Name = "txt_selectvalue";
            txt_selectvalue.Size = new System.Drawing.Size(121, 25);
            txt_selectvalue.TabIndex = 4;
            // 
            // button1
            // 
            button1.Location = new System.Drawing.Point(529, 10);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(75, 25);
            button1.TabIndex = 5;
            button1.Text = "筛选";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // next_page
            // 
            next_page.Location = new System.Drawing.Point(621, 10);
            next_page.Name = "next_page";
            next_page.Size = new System.Drawing.Size(75, 25);
            next_page.TabIndex = 6;
            next_page.Text = "下一页";
            next_page.UseVisualStyleBackColor = true;
            next_page.Click += next_page_Click;
            // 
            // comboBox2
            // 
            comboBox2.FormattingEnabled = true;
            comboBox2.Items.AddRange(new object[] { "等于", "包含", "大于", "小于" });
            comboBox2.Location = new System.Drawing.Point(224, 11);
            comboBox2.Margin = new Padding(3, 2, 3, 2);
            comboBox2.Name = "comboBox2";
            comboBox2.Size = new System.Drawing.Size(86, 23);
            comboBox2.TabIndex = 33;
            // 
            // db_foreigntable
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(699, 413);
            Controls.Add(comboBox2);
            Controls.Add(next_page);
            Controls.Add(button1);
            Controls.Add(txt_selectvalue);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(comboBox1);
            Controls.Add(dataGridView1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "db_foreigntable";
            Text = "内容选择";
            TopMost = true;
            Load += db_foreigntable_Load;
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
