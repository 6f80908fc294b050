/*
 * A small dialog that applies the typed regular expression to every cell of the current Excel
 * selection and writes all matches, joined by commas, into the cell one column to the right. An
 * invalid pattern is reported, and nothing is written.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace dalvinor
{
    public class tool_regular : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Label label_result;
        private TextBox txt_pattern;
        private Button btn_run;

        public tool_regular()
        {
            InitializeComponent();
        }

        //选中的每个单元格：匹配结果用逗号连接，写入右边的单元格
        private void btn_run_Click(object sender, EventArgs e)
        {
            Regex reg;
            try
            {
                reg = new Regex(txt_pattern.Text);
            }
            catch (ArgumentException ex)
            {
                MessageBox.Show("正则表达式错误：" + ex.Message);
                return;
            }
            Excel.Range sel = myClass.ExcelApp.Selection;
            // Cells are taken by 1-based index in row-major order.
            for (int i = 1; i <= sel.Count; i++)
            {
                object value = sel[i].Value;
                // Empty cells are skipped, so their right-hand neighbour keeps its content. A cell
                // with no match writes an empty string. For example, "a12b3" with \d+ writes
                // "12,3".
                if (value != null)
                {
                    sel[i].Offset[0, 1].Value = string.Join(",", reg.Matches(value.ToString()).Cast<Match>().Select(m => m.Value));
                }
            }
            label_result.Text = "提取完成";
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
            this.label_result = new System.Windows.Forms.Label();
            this.txt_pattern = new System.Windows.Forms.TextBox();
            this.btn_run = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Name = "label1";
            this.label1.Text = "正则表达式：";
            // 
            // txt_pattern
            // 
            this.txt_pattern.Location = new System.Drawing.Point(110, 14);
            this.txt_pattern.Name = "txt_pattern";
            this.txt_pattern.Size = new System.Drawing.Size(220, 25);
            this.txt_pattern.TabIndex = 0;
            // 
            // btn_run
            // 
            this.btn_run.Location = new System.Drawing.Point(340, 12);
            this.btn_run.Name = "btn_run";
            this.btn_run.Size = new System.Drawing.Size(75, 28);
            this.btn_run.TabIndex = 1;
            this.btn_run.Text = "提取";
            this.btn_run.UseVisualStyleBackColor = true;
            this.btn_run.Click += new System.EventHandler(this.btn_run_Click);
            // 
            // label_result
            // 
            this.label_result.AutoSize = true;
            this.label_result.Location = new System.Drawing.Point(12, 52);
            this.label_result.Name = "label_result";
            this.label_result.Text = "匹配结果写入所选单元格右侧一列";
            // 
            // tool_regular
            // 
            this.AcceptButton = this.btn_run;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(430, 80);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txt_pattern);
            this.Controls.Add(this.btn_run);
            this.Controls.Add(this.label_result);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "tool_regular";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "正则提取";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
