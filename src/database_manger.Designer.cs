namespace dalvinor
{
    partial class database_manger
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.timer_load = new System.Windows.Forms.Timer(this.components);
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.btn_exceltable = new System.Windows.Forms.Button();
            this.msg_db = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label20 = new System.Windows.Forms.Label();
            this.deltablename = new System.Windows.Forms.Label();
            this.deltable_btn = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tableName_cn = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tableName_en = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.createtable_btn = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.table_en = new System.Windows.Forms.Label();
            this.msg = new System.Windows.Forms.Label();
            this.table_list = new System.Windows.Forms.ListBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.tableName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.item = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.itemvalue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.length = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.reference = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nullable = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.suoyin = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.defaultvalue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label14 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.label13 = new System.Windows.Forms.Label();
            this.msg_db2 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lab_tablename = new System.Windows.Forms.Label();
            this.lab_encol = new System.Windows.Forms.Label();
            this.lab_cncol = new System.Windows.Forms.Label();
            this.deletecol_btn = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.button2 = new System.Windows.Forms.Button();
            this.isuniquebox = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.guanliantable = new System.Windows.Forms.ComboBox();
            this.guanliancolumn = new System.Windows.Forms.ComboBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.def_value = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.isNullablebox = new System.Windows.Forms.CheckBox();
            this.columnlength = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.colmnType = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.chncolumn = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.engcolumn = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.createColumn = new System.Windows.Forms.Button();
            this.tabPage1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer_load
            // 
            this.timer_load.Tick += new System.EventHandler(this.timer_load_Tick);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.White;
            this.tabPage1.Controls.Add(this.groupBox4);
            this.tabPage1.Controls.Add(this.msg_db);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabPage1.Size = new System.Drawing.Size(894, 444);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "数据表管理";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label12);
            this.groupBox4.Controls.Add(this.btn_exceltable);
            this.groupBox4.Location = new System.Drawing.Point(595, 5);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(279, 175);
            this.groupBox4.TabIndex = 20;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "excel创建表";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(18, 72);
            this.label12.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(242, 75);
            this.label12.TabIndex = 10;
            this.label12.Text = "在EXCEL里创建对应的表，创建后可\r\n\r\n根据需要删减及调整列顺序，uid列\r\n\r\n不可删除";
            // 
            // btn_exceltable
            // 
            this.btn_exceltable.Location = new System.Drawing.Point(21, 33);
            this.btn_exceltable.Margin = new System.Windows.Forms.Padding(2);
            this.btn_exceltable.Name = "btn_exceltable";
            this.btn_exceltable.Size = new System.Drawing.Size(239, 28);
            this.btn_exceltable.TabIndex = 9;
            this.btn_exceltable.Text = "在EXCEL创建表";
            this.btn_exceltable.UseVisualStyleBackColor = true;
            this.btn_exceltable.Click += new System.EventHandler(this.btn_exceltable_Click);
            // 
            // msg_db
            // 
            this.msg_db.AutoSize = true;
            this.msg_db.Location = new System.Drawing.Point(5, 419);
            this.msg_db.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.msg_db.Name = "msg_db";
            this.msg_db.Size = new System.Drawing.Size(0, 15);
            this.msg_db.TabIndex = 18;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label20);
            this.groupBox2.Controls.Add(this.deltablename);
            this.groupBox2.Controls.Add(this.deltable_btn);
            this.groupBox2.Location = new System.Drawing.Point(287, 4);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(303, 225);
            this.groupBox2.TabIndex = 15;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "删除表";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(18, 105);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(247, 105);
            this.label20.TabIndex = 13;
            this.label20.Text = "删除数据表后，里面的数据会一并\r\n\r\n删除且无法恢复！如果有其他表关\r\n\r\n联本表字段将返回错误，无法删除。\r\n\r\n表操作后，请关闭本界面再打开。";
            // 
            // deltablename
            // 
            this.deltablename.AutoSize = true;
            this.deltablename.Location = new System.Drawing.Point(7, 34);
            this.deltablename.Name = "deltablename";
            this.deltablename.Size = new System.Drawing.Size(60, 15);
            this.deltablename.TabIndex = 10;
            this.deltablename.Text = "数据表:";
            // 
            // deltable_btn
            // 
            this.deltable_btn.Location = new System.Drawing.Point(10, 63);
            this.deltable_btn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.deltable_btn.Name = "deltable_btn";
            this.deltable_btn.Size = new System.Drawing.Size(272, 25);
            this.deltable_btn.TabIndex = 12;
            this.deltable_btn.Text = "删除选定的数据表";
            this.deltable_btn.UseVisualStyleBackColor = true;
            this.deltable_btn.Click += new System.EventHandler(this.deltable_btn_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.tableName_cn);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tableName_en);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.createtable_btn);
            this.groupBox1.Location = new System.Drawing.Point(5, 4);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(278, 407);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "创建表";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 65);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(157, 15);
            this.label3.TabIndex = 6;
            this.label3.Text = "仅支持英文字符、数字";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 133);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(187, 15);
            this.label4.TabIndex = 7;
            this.label4.Text = "表对应的中文名称，需唯一";
            // 
            // tableName_cn
            // 
            this.tableName_cn.Location = new System.Drawing.Point(113, 92);
            this.tableName_cn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tableName_cn.Name = "tableName_cn";
            this.tableName_cn.Size = new System.Drawing.Size(155, 25);
            this.tableName_cn.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 98);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(98, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "表名(中文)：";
            // 
            // tableName_en
            // 
            this.tableName_en.Location = new System.Drawing.Point(113, 22);
            this.tableName_en.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tableName_en.Name = "tableName_en";
            this.tableName_en.Size = new System.Drawing.Size(155, 25);
            this.tableName_en.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 241);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(232, 75);
            this.label5.TabIndex = 8;
            this.label5.Text = "以上会在数据库创建一张数据表，\r\n\r\n英文表名、中文表名在系统里需\r\n\r\n唯一。否则会失败";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "表名(英文)：";
            // 
            // createtable_btn
            // 
            this.createtable_btn.Location = new System.Drawing.Point(10, 182);
            this.createtable_btn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.createtable_btn.Name = "createtable_btn";
            this.createtable_btn.Size = new System.Drawing.Size(261, 28);
            this.createtable_btn.TabIndex = 4;
            this.createtable_btn.Text = "创建数据表";
            this.createtable_btn.UseVisualStyleBackColor = true;
            this.createtable_btn.Click += new System.EventHandler(this.createtable_btn_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.White;
            this.tabPage2.Controls.Add(this.table_en);
            this.tabPage2.Controls.Add(this.msg);
            this.tabPage2.Controls.Add(this.table_list);
            this.tabPage2.Controls.Add(this.dataGridView1);
            this.tabPage2.Controls.Add(this.label14);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabPage2.Size = new System.Drawing.Size(894, 444);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "列字段管理";
            // 
            // table_en
            // 
            this.table_en.AutoSize = true;
            this.table_en.Location = new System.Drawing.Point(21, 425);
            this.table_en.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.table_en.Name = "table_en";
            this.table_en.Size = new System.Drawing.Size(0, 15);
            this.table_en.TabIndex = 39;
            // 
            // msg
            // 
            this.msg.AutoSize = true;
            this.msg.Location = new System.Drawing.Point(221, 424);
            this.msg.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.msg.Name = "msg";
            this.msg.Size = new System.Drawing.Size(337, 15);
            this.msg.TabIndex = 38;
            this.msg.Text = "双击行上任意单元格，可以对对应的表列进行编辑";
            // 
            // table_list
            // 
            this.table_list.ForeColor = System.Drawing.SystemColors.WindowText;
            this.table_list.FormattingEnabled = true;
            this.table_list.ItemHeight = 15;
            this.table_list.Location = new System.Drawing.Point(5, 36);
            this.table_list.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.table_list.Name = "table_list";
            this.table_list.Size = new System.Drawing.Size(129, 379);
            this.table_list.TabIndex = 37;
            this.table_list.SelectedIndexChanged += new System.EventHandler(this.table_list_SelectedIndexChanged);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.tableName,
            this.item,
            this.itemvalue,
            this.type,
            this.length,
            this.reference,
            this.nullable,
            this.suoyin,
            this.defaultvalue});
            this.dataGridView1.Location = new System.Drawing.Point(137, 2);
            this.dataGridView1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(5, 0, 5, 10);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.RowHeadersWidth = 30;
            this.dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridView1.RowTemplate.Height = 46;
            this.dataGridView1.Size = new System.Drawing.Size(755, 412);
            this.dataGridView1.TabIndex = 16;
            this.dataGridView1.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseDoubleClick);
            // 
            // tableName
            // 
            this.tableName.DataPropertyName = "TABLE_NAME";
            this.tableName.HeaderText = "表名称";
            this.tableName.MinimumWidth = 80;
            this.tableName.Name = "tableName";
            this.tableName.ReadOnly = true;
            this.tableName.Width = 81;
            // 
            // item
            // 
            this.item.DataPropertyName = "COLUMN_CN";
            this.item.HeaderText = "列名";
            this.item.MinimumWidth = 80;
            this.item.Name = "item";
            this.item.ReadOnly = true;
            this.item.Width = 80;
            // 
            // itemvalue
            // 
            this.itemvalue.DataPropertyName = "COLUMN_NAME";
            this.itemvalue.HeaderText = "英文列名";
            this.itemvalue.MinimumWidth = 80;
            this.itemvalue.Name = "itemvalue";
            this.itemvalue.ReadOnly = true;
            this.itemvalue.Width = 96;
            // 
            // type
            // 
            this.type.DataPropertyName = "DATA_TYPE";
            this.type.HeaderText = "字段类型";
            this.type.MinimumWidth = 80;
            this.type.Name = "type";
            this.type.ReadOnly = true;
            this.type.Width = 96;
            // 
            // length
            // 
            this.length.DataPropertyName = "length";
            this.length.HeaderText = "长度";
            this.length.MinimumWidth = 20;
            this.length.Name = "length";
            this.length.ReadOnly = true;
            this.length.Width = 66;
            // 
            // reference
            // 
            this.reference.DataPropertyName = "reference";
            this.reference.HeaderText = "关联字段";
            this.reference.MinimumWidth = 80;
            this.reference.Name = "reference";
            this.reference.ReadOnly = true;
            this.reference.Width = 96;
            // 
            // nullable
            // 
            this.nullable.DataPropertyName = "IS_NULLABLE";
            this.nullable.HeaderText = "可否空";
            this.nullable.MinimumWidth = 30;
            this.nullable.Name = "nullable";
            this.nullable.Width = 81;
            // 
            // suoyin
            // 
            this.suoyin.DataPropertyName = "CONSTRAINT_NAME";
            this.suoyin.HeaderText = "索引名";
            this.suoyin.MinimumWidth = 30;
            this.suoyin.Name = "suoyin";
            this.suoyin.Width = 81;
            // 
            // defaultvalue
            // 
            this.defaultvalue.DataPropertyName = "defaultvalue";
            this.defaultvalue.HeaderText = "默认值";
            this.defaultvalue.MinimumWidth = 11;
            this.defaultvalue.Name = "defaultvalue";
            this.defaultvalue.Width = 81;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(3, 8);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(67, 15);
            this.label14.TabIndex = 26;
            this.label14.Text = "数据表：";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Left;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(902, 473);
            this.tabControl1.TabIndex = 16;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.label13);
            this.tabPage3.Controls.Add(this.msg_db2);
            this.tabPage3.Controls.Add(this.groupBox3);
            this.tabPage3.Controls.Add(this.groupBox5);
            this.tabPage3.Controls.Add(this.groupBox6);
            this.tabPage3.Location = new System.Drawing.Point(4, 25);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(894, 444);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "数据列管理";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(14, 11);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(97, 15);
            this.label13.TabIndex = 24;
            this.label13.Text = "当前编辑表：";
            // 
            // msg_db2
            // 
            this.msg_db2.AutoSize = true;
            this.msg_db2.Location = new System.Drawing.Point(3, 424);
            this.msg_db2.Name = "msg_db2";
            this.msg_db2.Size = new System.Drawing.Size(0, 15);
            this.msg_db2.TabIndex = 23;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lab_tablename);
            this.groupBox3.Controls.Add(this.lab_encol);
            this.groupBox3.Controls.Add(this.lab_cncol);
            this.groupBox3.Controls.Add(this.deletecol_btn);
            this.groupBox3.Location = new System.Drawing.Point(580, 56);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox3.Size = new System.Drawing.Size(293, 157);
            this.groupBox3.TabIndex = 22;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "删除表列";
            // 
            // lab_tablename
            // 
            this.lab_tablename.AutoSize = true;
            this.lab_tablename.Location = new System.Drawing.Point(34, 29);
            this.lab_tablename.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lab_tablename.Name = "lab_tablename";
            this.lab_tablename.Size = new System.Drawing.Size(52, 15);
            this.lab_tablename.TabIndex = 62;
            this.lab_tablename.Text = "表名：";
            // 
            // lab_encol
            // 
            this.lab_encol.AutoSize = true;
            this.lab_encol.Location = new System.Drawing.Point(7, 89);
            this.lab_encol.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lab_encol.Name = "lab_encol";
            this.lab_encol.Size = new System.Drawing.Size(82, 15);
            this.lab_encol.TabIndex = 61;
            this.lab_encol.Text = "英文列名：";
            // 
            // lab_cncol
            // 
            this.lab_cncol.AutoSize = true;
            this.lab_cncol.Location = new System.Drawing.Point(7, 59);
            this.lab_cncol.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lab_cncol.Name = "lab_cncol";
            this.lab_cncol.Size = new System.Drawing.Size(82, 15);
            this.lab_cncol.TabIndex = 60;
            this.lab_cncol.Text = "中文列名：";
            // 
            // deletecol_btn
            // 
            this.deletecol_btn.Location = new System.Drawing.Point(10, 117);
            this.deletecol_btn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.deletecol_btn.Name = "deletecol_btn";
            this.deletecol_btn.Size = new System.Drawing.Size(249, 28);
            this.deletecol_btn.TabIndex = 59;
            this.deletecol_btn.Text = "删除数据表列";
            this.deletecol_btn.UseVisualStyleBackColor = true;
            this.deletecol_btn.Click += new System.EventHandler(this.delete_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.button2);
            this.groupBox5.Controls.Add(this.isuniquebox);
            this.groupBox5.Controls.Add(this.label15);
            this.groupBox5.Controls.Add(this.label8);
            this.groupBox5.Controls.Add(this.guanliantable);
            this.groupBox5.Controls.Add(this.guanliancolumn);
            this.groupBox5.Location = new System.Drawing.Point(298, 56);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox5.Size = new System.Drawing.Size(265, 156);
            this.groupBox5.TabIndex = 21;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "唯一索引/外键";
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(16, 114);
            this.button2.Margin = new System.Windows.Forms.Padding(2);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(227, 28);
            this.button2.TabIndex = 79;
            this.button2.Text = "设置唯一索引/外键";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // isuniquebox
            // 
            this.isuniquebox.AutoSize = true;
            this.isuniquebox.Location = new System.Drawing.Point(9, 88);
            this.isuniquebox.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.isuniquebox.Name = "isuniquebox";
            this.isuniquebox.Size = new System.Drawing.Size(255, 19);
            this.isuniquebox.TabIndex = 78;
            this.isuniquebox.Text = "唯一索引(关联其他表则创建外键)";
            this.isuniquebox.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(13, 28);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(60, 15);
            this.label15.TabIndex = 70;
            this.label15.Text = "关联表:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(-3, 60);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(75, 15);
            this.label8.TabIndex = 73;
            this.label8.Text = "关联表列:";
            // 
            // guanliantable
            // 
            this.guanliantable.FormattingEnabled = true;
            this.guanliantable.Location = new System.Drawing.Point(81, 21);
            this.guanliantable.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.guanliantable.Name = "guanliantable";
            this.guanliantable.Size = new System.Drawing.Size(162, 23);
            this.guanliantable.TabIndex = 71;
            this.guanliantable.SelectedIndexChanged += new System.EventHandler(this.guanliantable_SelectedIndexChanged);
            // 
            // guanliancolumn
            // 
            this.guanliancolumn.FormattingEnabled = true;
            this.guanliancolumn.Location = new System.Drawing.Point(81, 53);
            this.guanliancolumn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.guanliancolumn.Name = "guanliancolumn";
            this.guanliancolumn.Size = new System.Drawing.Size(162, 23);
            this.guanliancolumn.TabIndex = 72;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.def_value);
            this.groupBox6.Controls.Add(this.label7);
            this.groupBox6.Controls.Add(this.isNullablebox);
            this.groupBox6.Controls.Add(this.columnlength);
            this.groupBox6.Controls.Add(this.label11);
            this.groupBox6.Controls.Add(this.colmnType);
            this.groupBox6.Controls.Add(this.label10);
            this.groupBox6.Controls.Add(this.chncolumn);
            this.groupBox6.Controls.Add(this.label9);
            this.groupBox6.Controls.Add(this.engcolumn);
            this.groupBox6.Controls.Add(this.label6);
            this.groupBox6.Controls.Add(this.createColumn);
            this.groupBox6.Location = new System.Drawing.Point(8, 56);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(274, 325);
            this.groupBox6.TabIndex = 0;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "编辑列";
            // 
            // def_value
            // 
            this.def_value.Location = new System.Drawing.Point(95, 162);
            this.def_value.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.def_value.Name = "def_value";
            this.def_value.Size = new System.Drawing.Size(162, 25);
            this.def_value.TabIndex = 91;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(21, 168);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(67, 15);
            this.label7.TabIndex = 90;
            this.label7.Text = "默认值：";
            // 
            // isNullablebox
            // 
            this.isNullablebox.AutoSize = true;
            this.isNullablebox.Location = new System.Drawing.Point(9, 196);
            this.isNullablebox.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.isNullablebox.Name = "isNullablebox";
            this.isNullablebox.Size = new System.Drawing.Size(74, 19);
            this.isNullablebox.TabIndex = 89;
            this.isNullablebox.Text = "允许空";
            this.isNullablebox.UseVisualStyleBackColor = true;
            this.isNullablebox.CheckedChanged += new System.EventHandler(this.isNullablebox_CheckedChanged);
            // 
            // columnlength
            // 
            this.columnlength.Location = new System.Drawing.Point(95, 131);
            this.columnlength.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.columnlength.Name = "columnlength";
            this.columnlength.Size = new System.Drawing.Size(162, 25);
            this.columnlength.TabIndex = 88;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(6, 140);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(82, 15);
            this.label11.TabIndex = 87;
            this.label11.Text = "文本长度：";
            // 
            // colmnType
            // 
            this.colmnType.FormattingEnabled = true;
            this.colmnType.Location = new System.Drawing.Point(95, 99);
            this.colmnType.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.colmnType.Name = "colmnType";
            this.colmnType.Size = new System.Drawing.Size(162, 23);
            this.colmnType.TabIndex = 86;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 105);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(82, 15);
            this.label10.TabIndex = 85;
            this.label10.Text = "字段类型：";
            // 
            // chncolumn
            // 
            this.chncolumn.Location = new System.Drawing.Point(95, 64);
            this.chncolumn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.chncolumn.Name = "chncolumn";
            this.chncolumn.Size = new System.Drawing.Size(162, 25);
            this.chncolumn.TabIndex = 84;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 72);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(82, 15);
            this.label9.TabIndex = 83;
            this.label9.Text = "中文列名：";
            // 
            // engcolumn
            // 
            this.engcolumn.Location = new System.Drawing.Point(95, 27);
            this.engcolumn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.engcolumn.Name = "engcolumn";
            this.engcolumn.Size = new System.Drawing.Size(162, 25);
            this.engcolumn.TabIndex = 82;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 35);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(82, 15);
            this.label6.TabIndex = 81;
            this.label6.Text = "英文列名：";
            // 
            // createColumn
            // 
            this.createColumn.Location = new System.Drawing.Point(7, 217);
            this.createColumn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.createColumn.Name = "createColumn";
            this.createColumn.Size = new System.Drawing.Size(249, 28);
            this.createColumn.TabIndex = 80;
            this.createColumn.Text = "创建/修改数据表结构";
            this.createColumn.UseVisualStyleBackColor = true;
            this.createColumn.Click += new System.EventHandler(this.createColumn_Click);
            // 
            // database_manger
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(904, 473);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "database_manger";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "数据表管理";
            this.Load += new System.EventHandler(this.database_manger_Load);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Timer timer_load;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label deltablename;
        private System.Windows.Forms.Button deltable_btn;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tableName_cn;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tableName_en;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button createtable_btn;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label table_en;
        private System.Windows.Forms.Label msg;
        private System.Windows.Forms.ListBox table_list;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.Label msg_db;
        private System.Windows.Forms.DataGridViewTextBoxColumn tableName;
        private System.Windows.Forms.DataGridViewTextBoxColumn item;
        private System.Windows.Forms.DataGridViewTextBoxColumn itemvalue;
        private System.Windows.Forms.DataGridViewTextBoxColumn type;
        private System.Windows.Forms.DataGridViewTextBoxColumn length;
        private System.Windows.Forms.DataGridViewTextBoxColumn reference;
        private System.Windows.Forms.DataGridViewTextBoxColumn nullable;
        private System.Windows.Forms.DataGridViewTextBoxColumn suoyin;
        private System.Windows.Forms.DataGridViewTextBoxColumn defaultvalue;
        private System.Windows.Forms.Button btn_exceltable;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label lab_tablename;
        private System.Windows.Forms.Label lab_encol;
        private System.Windows.Forms.Label lab_cncol;
        private System.Windows.Forms.Button deletecol_btn;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.CheckBox isuniquebox;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox guanliantable;
        private System.Windows.Forms.ComboBox guanliancolumn;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.TextBox def_value;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox isNullablebox;
        private System.Windows.Forms.TextBox columnlength;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox colmnType;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox chncolumn;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox engcolumn;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button createColumn;
        private System.Windows.Forms.Label msg_db2;
        private System.Windows.Forms.Label label13;
    }
}
