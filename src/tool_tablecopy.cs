/*
 * A dialog that takes pasted tab-separated text and writes it as a grid from the top-left cell of
 * the selection. It then turns that area into a list object and closes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace dalvinor
{
    public class tool_tablecopy : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox textBox1;
        private Button btn_ok;

        public tool_tablecopy()
        {
            InitializeComponent();
        }

        //把粘贴的制表符分隔文本从选中区域左上角写入，并设为表格
        private void btn_ok_Click(object sender, EventArgs e)
        {
            if (textBox1.Text.Trim() == "")
            {
                MessageBox.Show("请先粘贴表格内容！");
                return;
            }
            // Trailing line breaks are dropped so that a final newline does not add an empty row;
            // both CRLF and LF end a row.
            string[] lines = textBox1.Text.TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            // The grid is as wide as the widest row, and shorter rows leave their last cells null.
            // For example, "a\tb" and "c" give a 2×2 array whose second row is "c", null.
            int cols = lines.Max(l => l.Split('\t').Length);
            object[,] arr = new object[lines.Length, cols];
            for (int r = 0; r < lines.Length; r++)
            {
                string[] cells = lines[r].Split('\t');
                for (int c = 0; c < cells.Length; c++)
                {
                    arr[r, c] = cells[c];
                }
            }
            Excel.Worksheet sheet = myClass.ExcelApp.ActiveSheet;
            // Resizing from the first selected cell makes the target exactly rows × cols, whatever
            // the size of the selection.
            Excel.Range range = myClass.ExcelApp.Selection.Cells[1, 1].Resize[lines.Length, cols];
            range.Value = arr;
            // The list object covers exactly the written area and is named "table" followed by the
            // result of fun_normal.radom(4).
            Globals.Factory.GetVstoObject(sheet).Controls.AddListObject(range, "table" + fun_normal.radom(4)).AutoSetDataBoundColumnHeaders = true;
            this.Close();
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
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btn_ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 10);
            this.label1.Name = "label1";
            this.label1.Text = "请粘贴表格内容（列之间用制表符分隔），将从选中单元格开始写入：";
            // 
            // textBox1
            // 
            this.textBox1.AcceptsTab = true;
            this.textBox1.Location = new System.Drawing.Point(12, 32);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Size = new System.Drawing.Size(520, 300);
            this.textBox1.TabIndex = 0;
            this.textBox1.WordWrap = false;
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new System.Drawing.Point(457, 340);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(75, 28);
            this.btn_ok.TabIndex = 1;
            this.btn_ok.Text = "确定";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // tool_tablecopy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(545, 378);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.btn_ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "tool_tablecopy";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "粘贴为表格";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
