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
        // 每次选择加一，只显示最后一次选择的下载结果
        private int load_index = 0;

        //发票管理表的一行：开票日期(D)、发票号码(O)、价税合计(G)、存储文件名(AB)
        private class invoice_row
        {
            public int row;
            public string url;
            public string text;
            public override string ToString()
            {
                return text;
            }
        }

        public invoice_view()
        {
            InitializeComponent();
        }

        private static string cell_text(Excel.Worksheet sheet, int r, int c)
        {
            object v = sheet.Cells[r, c].Value;
            return v == null ? "" : v.ToString().Trim();
        }

        private static string file_name(string url)
        {
            return url.Substring(url.LastIndexOf('/') + 1);
        }

        private void invoice_view_Load(object sender, EventArgs e)
        {
            Excel.Worksheet sheet = null;
            foreach (Excel.Worksheet sst in myClass.ExcelApp.ActiveWorkbook.Sheets)
            {
                if (sst.Name == "发票管理")
                {
                    sheet = sst;
                    break;
                }
            }
            if (sheet == null)
            {
                MessageBox.Show("没有找到发票管理工作表，请先进行发票识别！");
                this.Close();
                return;
            }
            int last = myClass.getLastRowIndex(sheet);
            for (int r = 2; r <= last; r++)
            {
                string date = cell_text(sheet, r, 4);
                string num = cell_text(sheet, r, 15);
                string amount = cell_text(sheet, r, 7);
                string url = cell_text(sheet, r, 28);
                if (date == "" && num == "" && amount == "" && url == "")
                {
                    continue;
                }
                listBox1.Items.Add(new invoice_row { row = r, url = url, text = date + "  " + num + "  " + amount + "  " + file_name(url) });
            }
            label1.Text = "共" + listBox1.Items.Count + "张发票";
        }

        private async void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            invoice_row item = listBox1.SelectedItem as invoice_row;
            if (item == null)
            {
                return;
            }
            int index = ++load_index;
            set_image(null);
            if (item.url == "")
            {
                label1.Text = "第" + item.row + "行没有存储文件";
                return;
            }
            label1.Text = "正在下载：" + file_name(item.url);
            Dictionary<string, string> result;
            try
            {
                result = await new cct_asydown().DownloadFilesAndConvertToBase64Async(new List<string> { item.url });
            }
            catch (Exception ex)
            {
                result = new Dictionary<string, string> { { item.url, "Error: " + ex.Message } };
            }
            string b64;
            result.TryGetValue(item.url, out b64);
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => show_file(index, item, b64)));
            }
            else
            {
                show_file(index, item, b64);
            }
        }

        private void show_file(int index, invoice_row item, string b64)
        {
            if (IsDisposed || index != load_index)
            {
                return;
            }
            if (b64 == null || b64.StartsWith("Error"))
            {
                label1.Text = "下载失败：" + (b64 ?? item.url);
                return;
            }
            try
            {
                set_image(Image.FromStream(new MemoryStream(Convert.FromBase64String(b64))));
                label1.Text = file_name(item.url);
            }
            catch
            {
                label1.Text = "该文件不是图片（可能是PDF），无法预览：" + file_name(item.url);
            }
        }

        private void set_image(Image img)
        {
            Image old = pictureBox1.Image;
            pictureBox1.Image = img;
            if (old != null)
            {
                old.Dispose();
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
