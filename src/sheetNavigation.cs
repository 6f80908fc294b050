using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace dalvinor
{
    public class sheetNavigation : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private ListBox listBox1;
        // 重新填充列表时不切换工作表
        private bool filling = false;

        public sheetNavigation()
        {
            InitializeComponent();
        }

        //读取当前工作簿的工作表名，名单有变化才重新填充，保留当前选中项
        private void fill_sheets()
        {
            List<string> names = new List<string>();
            string active = null;
            try
            {
                foreach (Excel.Worksheet sheet in myClass.ExcelApp.ActiveWorkbook.Sheets)
                {
                    names.Add(sheet.Name);
                }
                active = myClass.ExcelApp.ActiveSheet.Name;
            }
            catch
            {
            }

            bool same = names.Count == listBox1.Items.Count;
            for (int i = 0; same && i < names.Count; i++)
            {
                same = names[i] == (string)listBox1.Items[i];
            }
            if (same)
            {
                return;
            }

            string current = listBox1.SelectedItem as string;
            if (current == null || !names.Contains(current))
            {
                current = active;
            }
            filling = true;
            try
            {
                listBox1.BeginUpdate();
                listBox1.Items.Clear();
                listBox1.Items.AddRange(names.ToArray());
                listBox1.SelectedIndex = current == null ? -1 : names.IndexOf(current);
                listBox1.EndUpdate();
            }
            finally
            {
                filling = false;
            }
        }

        private void activate_sheet()
        {
            string name = listBox1.SelectedItem as string;
            if (filling || name == null)
            {
                return;
            }
            try
            {
                myClass.ExcelApp.ActiveWorkbook.Sheets[name].Activate();
            }
            catch
            {
                MessageBox.Show("没有找到工作表：" + name);
            }
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            activate_sheet();
        }

        private void listBox1_Click(object sender, EventArgs e)
        {
            // 已选中的项再次点击时也切换（工作表可能已在excel中切走）
            activate_sheet();
        }

        private void listBox1_MouseEnter(object sender, EventArgs e)
        {
            fill_sheets();
        }

        private void sheetNavigation_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                fill_sheets();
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
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.IntegralHeight = false;
            this.listBox1.ItemHeight = 15;
            this.listBox1.Location = new System.Drawing.Point(0, 0);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(200, 500);
            this.listBox1.TabIndex = 0;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            this.listBox1.Click += new System.EventHandler(this.listBox1_Click);
            this.listBox1.MouseEnter += new System.EventHandler(this.listBox1_MouseEnter);
            // 
            // sheetNavigation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listBox1);
            this.Name = "sheetNavigation";
            this.Size = new System.Drawing.Size(200, 500);
            this.VisibleChanged += new System.EventHandler(this.sheetNavigation_VisibleChanged);
            this.ResumeLayout(false);
        }
    }
}
