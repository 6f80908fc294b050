namespace dalvinor {
    partial class db_update {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(db_update));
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
            this.btn_selectrng.Location = new System.Drawing.Point(377, 8);
            this.btn_selectrng.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btn_selectrng.Name = "btn_selectrng";
            this.btn_selectrng.Size = new System.Drawing.Size(23, 22);
            this.btn_selectrng.TabIndex = 32;
            this.btn_selectrng.TabStop = false;
            this.btn_selectrng.Click += new System.EventHandler(this.btn_selectrng_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0, 15);
            this.label2.TabIndex = 31;
            // 
            // submit
            // 
            this.submit.Location = new System.Drawing.Point(290, 447);
            this.submit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.submit.Name = "submit";
            this.submit.Size = new System.Drawing.Size(85, 25);
            this.submit.TabIndex = 30;
            this.submit.Text = "提交插入";
            this.submit.UseVisualStyleBackColor = true;
            this.submit.Click += new System.EventHandler(this.submit_Click);
            // 
            // nextBtn
            // 
            this.nextBtn.Location = new System.Drawing.Point(71, 447);
            this.nextBtn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.nextBtn.Name = "nextBtn";
            this.nextBtn.Size = new System.Drawing.Size(67, 25);
            this.nextBtn.TabIndex = 29;
            this.nextBtn.Text = "下一条";
            this.nextBtn.UseVisualStyleBackColor = true;
            this.nextBtn.Click += new System.EventHandler(this.nextBtn_Click);
            // 
            // addColor
            // 
            this.addColor.AutoSize = true;
            this.addColor.Location = new System.Drawing.Point(5, 36);
            this.addColor.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.addColor.Name = "addColor";
            this.addColor.Size = new System.Drawing.Size(209, 19);
            this.addColor.TabIndex = 28;
            this.addColor.Text = "为待增加的数据行增加底色";
            this.addColor.UseVisualStyleBackColor = true;
            this.addColor.CheckedChanged += new System.EventHandler(this.addColor_CheckedChanged);
            // 
            // rangeAddress
            // 
            this.rangeAddress.Location = new System.Drawing.Point(143, 8);
            this.rangeAddress.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.rangeAddress.Name = "rangeAddress";
            this.rangeAddress.Size = new System.Drawing.Size(258, 25);
            this.rangeAddress.TabIndex = 27;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Location = new System.Drawing.Point(2, 82);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(426, 360);
            this.groupBox1.TabIndex = 26;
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
            this.panel1.Size = new System.Drawing.Size(420, 336);
            this.panel1.TabIndex = 0;
            // 
            // btn_selectrange
            // 
            this.btn_selectrange.Location = new System.Drawing.Point(5, 6);
            this.btn_selectrange.Name = "btn_selectrange";
            this.btn_selectrange.Size = new System.Drawing.Size(133, 23);
            this.btn_selectrange.TabIndex = 25;
            this.btn_selectrange.Text = "选择数据";
            this.btn_selectrange.UseVisualStyleBackColor = true;
            this.btn_selectrange.Click += new System.EventHandler(this.btn_selectrange_Click);
            // 
            // db_update
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(431, 475);
            this.Controls.Add(this.btn_selectrng);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.submit);
            this.Controls.Add(this.nextBtn);
            this.Controls.Add(this.addColor);
            this.Controls.Add(this.rangeAddress);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_selectrange);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "db_update";
            this.Text = "更新数据";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.db_update_FormClosed);
            this.Load += new System.EventHandler(this.db_update_Load);
            this.VisibleChanged += new System.EventHandler(this.db_update_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.btn_selectrng)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.PictureBox btn_selectrng;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button submit;
        private System.Windows.Forms.Button nextBtn;
        private System.Windows.Forms.CheckBox addColor;
        private System.Windows.Forms.TextBox rangeAddress;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btn_selectrange;
    }
}
