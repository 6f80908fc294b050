/*
 * Lets the user browse recognised invoices. On load it reads the 发票管理 sheet of the active workbook
 * from row 2 down, lists a few columns per row, and keeps each row's stored file address in urls
 * at the same index. Choosing a row downloads that address through cct_asydown and shows it as a
 * picture. If the content cannot be decoded as an image, it shows the error text instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace dalvinor
{
    public class invoice_view : Form
    {
        private System.ComponentModel.IContainer components = null;
        private ListBox listBox1;
        private PictureBox pictureBox1;
        private Label label1;
        //每行发票的存储文件地址
        private List<string> urls = new List<string>();

        public invoice_view()
        {
            InitializeComponent();
        }

        //列出发票管理表的开票日期、发票号码、价税合计和存储文件名
        private void invoice_view_Load(object sender, EventArgs e)
        {
            Excel.Worksheet sheet;
            try
            {
                // Indexing Sheets by a missing name throws, which is how the code detects that the
                // sheet is absent.
                sheet = myClass.ExcelApp.ActiveWorkbook.Sheets["发票管理"];
            }
            catch
            {
                MessageBox.Show("没有找到发票管理工作表，请先进行发票识别！");
                this.Close();
                return;
            }
            // Row 1 is the header; getLastRowIndex is evaluated again on each pass, and column 28
            // is both shown and kept as the file address.
            for (int r = 2; r <= myClass.getLastRowIndex(sheet); r++)
            {
                listBox1.Items.Add(sheet.Cells[r, 4].Value + "  " + sheet.Cells[r, 15].Value + "  " + sheet.Cells[r, 7].Value + "  " + sheet.Cells[r, 28].Value);
                // List items and urls are added in step, so a list index is also an index into
                // urls.
                urls.Add(Convert.ToString(sheet.Cells[r, 28].Value));
            }
            label1.Text = "共" + urls.Count + "张发票";
        }

        //下载选中行的发票文件并显示
        private async void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBox1.SelectedIndex < 0)
            {
                return;
            }
            string url = urls[listBox1.SelectedIndex];
            // Each selection downloads the file again; nothing is cached between clicks.
            Dictionary<string, string> file = await new cct_asydown().DownloadFilesAndConvertToBase64Async(new List<string> { url });
            try
            {
                // After a failed download the value is "Error: ..." text, which FromBase64String
                // rejects, so control goes to the catch; a file that is not an image fails in
                // Image.FromStream the same way.
                pictureBox1.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(file[url])));
                label1.Text = url;
            }
            catch
            {
                pictureBox1.Image = null;
                label1.Text = "无法显示该文件：" + file[url];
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
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.HorizontalScrollbar = true;
            this.listBox1.ItemHeight = 15;
            this.listBox1.Location = new System.Drawing.Point(12, 12);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(330, 454);
            this.listBox1.TabIndex = 0;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Location = new System.Drawing.Point(352, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(520, 454);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 476);
            this.label1.Name = "label1";
            this.label1.Text = "";
            // 
            // invoice_view
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 500);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "invoice_view";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "发票查询";
            this.Load += new System.EventHandler(this.invoice_view_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
