/*
 * A docked list of the active workbook's sheet names. The list is rebuilt whenever the control's
 * visibility changes or the pointer enters it, and clicking a name activates that sheet.
 */
using System;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace dalvinor
{
    public class sheetNavigation : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private ListBox listBox1;

        public sheetNavigation()
        {
            InitializeComponent();
        }

        //显示或鼠标移入时重新读取当前工作簿的工作表
        private void fill_sheets(object sender, EventArgs e)
        {
            // Cleared first so that each refresh rebuilds the names instead of appending
            // duplicates.
            listBox1.Items.Clear();
            foreach (Excel.Worksheet sheet in myClass.ExcelApp.ActiveWorkbook.Sheets)
            {
                listBox1.Items.Add(sheet.Name);
            }
        }

        //点击工作表名切换到该表
        private void listBox1_Click(object sender, EventArgs e)
        {
            if (listBox1.SelectedItem != null)
            {
                // The item is a sheet name, so Sheets is indexed by name; a sheet renamed or
                // deleted since the last refresh is no longer found.
                myClass.ExcelApp.ActiveWorkbook.Sheets[listBox1.SelectedItem].Activate();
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
            this.listBox1.Click += new System.EventHandler(this.listBox1_Click);
            this.listBox1.MouseEnter += new System.EventHandler(this.fill_sheets);
            // 
            // sheetNavigation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listBox1);
            this.Name = "sheetNavigation";
            this.Size = new System.Drawing.Size(200, 500);
            this.VisibleChanged += new System.EventHandler(this.fill_sheets);
            this.ResumeLayout(false);
        }
    }
}
