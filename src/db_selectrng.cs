/*
 * A small topmost window that follows the user's cell selection while its owner is hidden. It
 * shows the current selection address and keeps it current through Excel's SheetSelectionChange
 * event. On confirm it stores that address in myClass.rangeAddress, and on closing it unhooks the
 * event and shows its owner again.
 */
using System;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace dalvinor
{
    public class db_selectrng : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox txt_address;
        private Button btn_ok;

        /// <summary>
        /// 选择范围：mode为"insert"或"update"，只影响标题
        /// </summary>
        public db_selectrng(string mode)
        {
            InitializeComponent();
            this.Text = mode == "update" ? "选择修改数据的范围" : "选择插入数据的范围";
        }

        private void db_selectrng_Load(object sender, EventArgs e)
        {
            txt_address.Text = myClass.ExcelApp.Selection.Address;
            // This subscription pairs with the unsubscribe in FormClosed; otherwise the handler
            // would keep firing after the form closes.
            myClass.ExcelApp.SheetSelectionChange += set_address;
        }

        //选中区域变化时更新地址
        private void set_address(object Sh, Excel.Range Target)
        {
            txt_address.Text = Target.Address;
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            myClass.rangeAddress = txt_address.Text;
            this.Close();
        }

        //隐藏的插入/修改窗口重新显示，它会重新读取选中区域
        private void db_selectrng_FormClosed(object sender, FormClosedEventArgs e)
        {
            myClass.ExcelApp.SheetSelectionChange -= set_address;
            // Owner must be set by whoever shows this form; closing from the title bar also lands
            // here and reshows the owner without updating rangeAddress.
            this.Owner.Show();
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
            this.txt_address = new System.Windows.Forms.TextBox();
            this.btn_ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 20);
            this.label1.Name = "label1";
            this.label1.Text = "选中范围：";
            // 
            // txt_address
            // 
            this.txt_address.Location = new System.Drawing.Point(95, 16);
            this.txt_address.Name = "txt_address";
            this.txt_address.ReadOnly = true;
            this.txt_address.Size = new System.Drawing.Size(180, 25);
            this.txt_address.TabIndex = 1;
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new System.Drawing.Point(285, 14);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(75, 28);
            this.btn_ok.TabIndex = 0;
            this.btn_ok.Text = "确定";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // db_selectrng
            // 
            this.AcceptButton = this.btn_ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(375, 58);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txt_address);
            this.Controls.Add(this.btn_ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "db_selectrng";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.db_selectrng_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.db_selectrng_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
