namespace dalvinor
{
    using System;
    using System.Windows.Forms;
    using Excel = Microsoft.Office.Interop.Excel;

    public partial class db_insert  : Form
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private PictureBox btn_selectrng;
        private Label label2;
        private Button submit;
        private Button nextBtn;
        private CheckBox addColor;
        private TextBox rangeAddress;
        private GroupBox groupBox1;
        private Panel panel1;
        private Button btn_selectrange;

        private Excel.Worksheet mysheet = null;
        Excel.Range myrange = null;
        int rowcount = 0;
        int colcount = 0;
        string sheetEnName = "";
        bool haveproject = false;
        bool typeok = true;
        private int thisindex = 1;
        private System.Collections.Generic.List<TextBox> txtlist = new System.Collections.Generic.List<TextBox>();
        DateTime dt;
        private System.Text.StringBuilder sqlstr = new System.Text.StringBuilder();
        private System.Collections.Generic.Dictionary<string, string> foreignkey = new System.Collections.Generic.Dictionary<string, string>();
        private System.Collections.Generic.Dictionary<string, string> foreigncolkey = new System.Collections.Generic.Dictionary<string, string>();
        private System.Collections.Generic.List<int> isSysCol = new System.Collections.Generic.List<int>();
        private System.Collections.Generic.List<string> colType = new System.Collections.Generic.List<string>();
        private bool first = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        public db_insert()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dalvinor.db_insert));
            this.btn_selectrng = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.submit = new System.Windows.Forms.Button();
            this.nextBtn = new System.Windows.Forms.Button();
            this.addColor = new System.Windows.Forms.CheckBox();
            this.rangeAddress = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btn_selectrange = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.btn_selectrng)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_selectrng
            // 
            this.btn_selectrng.Image = ((System.Drawing.Image)(resources.GetObject("btn_selectrng.Image")));
            this.btn_selectrng.Location = new System.Drawing.Point(379, 14);
            this.btn_selectrng.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btn_selectrng.Name = "btn_selectrng";
            this.btn_selectrng.Size = new System.Drawing.Size(23, 22);
            this.btn_selectrng.TabIndex = 24;
            this.btn_selectrng.TabStop = false;
            this.btn_selectrng.Click += new System.EventHandler(this.btn_selectrng_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 66);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0, 15);
            this.label2.TabIndex = 23;
            // 
            // submit
            // 
            this.submit.Location = new System.Drawing.Point(292, 449);
            this.submit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.submit.Name = "submit";
            this.submit.Size = new System.Drawing.Size(85, 25);
            this.submit.TabIndex = 22;
            this.submit.Text = "提交插入";
            this.submit.UseVisualStyleBackColor = true;
            this.submit.Click += new System.EventHandler(this.submit_Click);
            // 
            // nextBtn
            // 
            this.nextBtn.Location = new System.Drawing.Point(73, 449);
            this.nextBtn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.nextBtn.Name = "nextBtn";
            this.nextBtn.Size = new System.Drawing.Size(67, 25);
            this.nextBtn.TabIndex = 21;
            this.nextBtn.Text = "下一条";
            this.nextBtn.UseVisualStyleBackColor = true;
            this.nextBtn.Click += new System.EventHandler(this.nextBtn_Click);
            // 
            // addColor
            // 
            this.addColor.AutoSize = true;
            this.addColor.Location = new System.Drawing.Point(7, 43);
            this.addColor.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.addColor.Name = "addColor";
            this.addColor.Size = new System.Drawing.Size(209, 19);
            this.addColor.TabIndex = 20;
            this.addColor.Text = "为待增加的数据行增加底色";
            this.addColor.UseVisualStyleBackColor = true;
            this.addColor.CheckedChanged += new System.EventHandler(this.addColor_CheckedChanged);
            // 
            // rangeAddress
            // 
            this.rangeAddress.Location = new System.Drawing.Point(145, 14);
            this.rangeAddress.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.rangeAddress.Name = "rangeAddress";
            this.rangeAddress.Size = new System.Drawing.Size(258, 25);
            this.rangeAddress.TabIndex = 19;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Location = new System.Drawing.Point(4, 85);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(426, 359);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "待修改数据信息：";
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 21);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(420, 335);
            this.panel1.TabIndex = 0;
            // 
            // btn_selectrange
            // 
            this.btn_selectrange.Location = new System.Drawing.Point(7, 12);
            this.btn_selectrange.Name = "btn_selectrange";
            this.btn_selectrange.Size = new System.Drawing.Size(133, 23);
            this.btn_selectrange.TabIndex = 17;
            this.btn_selectrange.Text = "选择数据";
            this.btn_selectrange.UseVisualStyleBackColor = true;
            this.btn_selectrange.Click += new System.EventHandler(this.btn_selectrange_Click);
            // 
            // db_insert
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(437, 480);
            this.Controls.Add(this.btn_selectrng);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.submit);
            this.Controls.Add(this.nextBtn);
            this.Controls.Add(this.addColor);
            this.Controls.Add(this.rangeAddress);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_selectrange);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "db_insert";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "往数据库插入数据";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.db_insert_FormClosed);
            this.Load += new System.EventHandler(this.db_insert_Load);
            this.VisibleChanged += new System.EventHandler(this.db_insert_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.btn_selectrng)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
