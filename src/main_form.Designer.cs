using System;
using Excel = Microsoft.Office.Interop.Excel;

namespace dalvinor
{
    partial class main_form : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public main_form(): base(Globals.Factory.GetRibbonFactory()) {

            InitializeComponent();

            if (myClass.isopen)
            {
                myClass.isopen = false;

                Globals.ThisAddIn.Application.SheetSelectionChange += new Excel.AppEvents_SheetSelectionChangeEventHandler(Application_SheetSelectionChange);

                Globals.ThisAddIn.Application.SheetDeactivate += new Excel.AppEvents_SheetDeactivateEventHandler(Application_SheetDeactivate);
            }
        }

        internal Microsoft.Office.Tools.Ribbon.RibbonTab bririrex;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group1;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group2;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group4;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group3;
        private System.Windows.Forms.Timer timer_start;
        internal Microsoft.Office.Tools.Ribbon.RibbonToggleButton tool_btn_navigation;
        internal Microsoft.Office.Tools.Ribbon.RibbonToggleButton tool_btn_light;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton invoice_ocr;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton invoice_down;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton db_btn_down;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton db_btn_insert;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton db_btn_update;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton db_del;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton tool_btn_directory;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton tool_btn_tablecopy;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton tool_btn_regular;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton user_btn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton db_set;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton flow_set;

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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(main_form));
            this.bririrex = this.Factory.CreateRibbonTab();
            this.group1 = this.Factory.CreateRibbonGroup();
            this.invoice_ocr = this.Factory.CreateRibbonButton();
            this.invoice_down = this.Factory.CreateRibbonButton();
            this.group2 = this.Factory.CreateRibbonGroup();
            this.db_btn_down = this.Factory.CreateRibbonButton();
            this.db_btn_insert = this.Factory.CreateRibbonButton();
            this.db_btn_update = this.Factory.CreateRibbonButton();
            this.db_del = this.Factory.CreateRibbonButton();
            this.group4 = this.Factory.CreateRibbonGroup();
            this.tool_btn_navigation = this.Factory.CreateRibbonToggleButton();
            this.tool_btn_directory = this.Factory.CreateRibbonButton();
            this.tool_btn_tablecopy = this.Factory.CreateRibbonButton();
            this.tool_btn_regular = this.Factory.CreateRibbonButton();
            this.tool_btn_light = this.Factory.CreateRibbonToggleButton();
            this.group3 = this.Factory.CreateRibbonGroup();
            this.user_btn = this.Factory.CreateRibbonButton();
            this.db_set = this.Factory.CreateRibbonButton();
            this.flow_set = this.Factory.CreateRibbonButton();
            this.timer_start = new System.Windows.Forms.Timer(this.components);
            this.bririrex.SuspendLayout();
            this.group1.SuspendLayout();
            this.group2.SuspendLayout();
            this.group4.SuspendLayout();
            this.group3.SuspendLayout();
            this.SuspendLayout();
            // 
            // bririrex
            // 
            this.bririrex.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.bririrex.Groups.Add(this.group1);
            this.bririrex.Groups.Add(this.group2);
            this.bririrex.Groups.Add(this.group4);
            this.bririrex.Groups.Add(this.group3);
            this.bririrex.Label = "dravaza";
            this.bririrex.Name = "bririrex";
            // 
            // group1
            // 
            this.group1.Items.Add(this.invoice_ocr);
            this.group1.Items.Add(this.invoice_down);
            this.group1.Label = "发票管理";
            this.group1.Name = "group1";
            // 
            // invoice_ocr
            // 
            this.invoice_ocr.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.invoice_ocr.Image = ((System.Drawing.Image)(resources.GetObject("invoice_ocr.Image")));
            this.invoice_ocr.Label = "发票识别";
            this.invoice_ocr.Name = "invoice_ocr";
            this.invoice_ocr.ShowImage = true;
            this.invoice_ocr.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.invoice_ocr_Click);
            // 
            // invoice_down
            // 
            this.invoice_down.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.invoice_down.Image = ((System.Drawing.Image)(resources.GetObject("invoice_down.Image")));
            this.invoice_down.Label = "发票查询";
            this.invoice_down.Name = "invoice_down";
            this.invoice_down.ShowImage = true;
            this.invoice_down.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.invoice_down_Click);
            // 
            // group2
            // 
            this.group2.Items.Add(this.db_btn_down);
            this.group2.Items.Add(this.db_btn_insert);
            this.group2.Items.Add(this.db_btn_update);
            this.group2.Items.Add(this.db_del);
            this.group2.Label = "云数据库";
            this.group2.Name = "group2";
            // 
            // db_btn_down
            // 
            this.db_btn_down.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.db_btn_down.Image = ((System.Drawing.Image)(resources.GetObject("db_btn_down.Image")));
            this.db_btn_down.Label = "下载数据";
            this.db_btn_down.Name = "db_btn_down";
            this.db_btn_down.ShowImage = true;
            this.db_btn_down.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.db_btn_down_Click);
            // 
            // db_btn_insert
            // 
            this.db_btn_insert.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.db_btn_insert.Image = ((System.Drawing.Image)(resources.GetObject("db_btn_insert.Image")));
            this.db_btn_insert.Label = "上传数据";
            this.db_btn_insert.Name = "db_btn_insert";
            this.db_btn_insert.ShowImage = true;
            this.db_btn_insert.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.db_btn_insert_Click);
            // 
            // db_btn_update
            // 
            this.db_btn_update.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.db_btn_update.Image = ((System.Drawing.Image)(resources.GetObject("db_btn_update.Image")));
            this.db_btn_update.Label = "修改数据";
            this.db_btn_update.Name = "db_btn_update";
            this.db_btn_update.ShowImage = true;
            this.db_btn_update.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.db_btn_update_Click);
            // 
            // db_del
            // 
            this.db_del.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.db_del.Image = ((System.Drawing.Image)(resources.GetObject("db_del.Image")));
            this.db_del.Label = "删除数据";
            this.db_del.Name = "db_del";
            this.db_del.ShowImage = true;
            this.db_del.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.db_del_Click);
            // 
            // group4
            // 
            this.group4.Items.Add(this.tool_btn_navigation);
            this.group4.Items.Add(this.tool_btn_directory);
            this.group4.Items.Add(this.tool_btn_tablecopy);
            this.group4.Items.Add(this.tool_btn_regular);
            this.group4.Items.Add(this.tool_btn_light);
            this.group4.Label = "常用工具";
            this.group4.Name = "group4";
            // 
            // tool_btn_navigation
            // 
            this.tool_btn_navigation.Image = ((System.Drawing.Image)(resources.GetObject("tool_btn_navigation.Image")));
            this.tool_btn_navigation.Label = "工作表导航";
            this.tool_btn_navigation.Name = "tool_btn_navigation";
            this.tool_btn_navigation.ShowImage = true;
            this.tool_btn_navigation.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.tool_btn_navigation_Click);
            // 
            // tool_btn_directory
            // 
            this.tool_btn_directory.Image = ((System.Drawing.Image)(resources.GetObject("tool_btn_directory.Image")));
            this.tool_btn_directory.Label = "建立目录表";
            this.tool_btn_directory.Name = "tool_btn_directory";
            this.tool_btn_directory.ShowImage = true;
            this.tool_btn_directory.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.tool_btn_directory_Click);
            // 
            // tool_btn_tablecopy
            // 
            this.tool_btn_tablecopy.Image = ((System.Drawing.Image)(resources.GetObject("tool_btn_tablecopy.Image")));
            this.tool_btn_tablecopy.Label = "粘贴为表格";
            this.tool_btn_tablecopy.Name = "tool_btn_tablecopy";
            this.tool_btn_tablecopy.ShowImage = true;
            this.tool_btn_tablecopy.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.tool_btn_tablecopy_Click);
            // 
            // tool_btn_regular
            // 
            this.tool_btn_regular.Image = ((System.Drawing.Image)(resources.GetObject("tool_btn_regular.Image")));
            this.tool_btn_regular.Label = "正则提取";
            this.tool_btn_regular.Name = "tool_btn_regular";
            this.tool_btn_regular.ShowImage = true;
            this.tool_btn_regular.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.tool_btn_regular_Click);
            // 
            // tool_btn_light
            // 
            this.tool_btn_light.Image = ((System.Drawing.Image)(resources.GetObject("tool_btn_light.Image")));
            this.tool_btn_light.Label = "聚光灯";
            this.tool_btn_light.Name = "tool_btn_light";
            this.tool_btn_light.ShowImage = true;
            this.tool_btn_light.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.tool_btn_light_Click);
            // 
            // group3
            // 
            this.group3.Items.Add(this.user_btn);
            this.group3.Items.Add(this.db_set);
            this.group3.Items.Add(this.flow_set);
            this.group3.Label = "系统管理";
            this.group3.Name = "group3";
            // 
            // user_btn
            // 
            this.user_btn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.user_btn.Image = ((System.Drawing.Image)(resources.GetObject("user_btn.Image")));
            this.user_btn.Label = "用户登录";
            this.user_btn.Name = "user_btn";
            this.user_btn.ShowImage = true;
            this.user_btn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.user_btn_Click);
            // 
            // db_set
            // 
            this.db_set.Image = ((System.Drawing.Image)(resources.GetObject("db_set.Image")));
            this.db_set.Label = "数据库管理";
            this.db_set.Name = "db_set";
            this.db_set.ShowImage = true;
            this.db_set.Visible = false;
            this.db_set.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.db_set_Click);
            // 
            // flow_set
            // 
            this.flow_set.Image = ((System.Drawing.Image)(resources.GetObject("flow_set.Image")));
            this.flow_set.Label = "审批流管理";
            this.flow_set.Name = "flow_set";
            this.flow_set.ShowImage = true;
            this.flow_set.Visible = false;
            this.flow_set.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.flow_set_Click);
            // 
            // timer_start
            // 
            this.timer_start.Enabled = true;
            this.timer_start.Interval = 3000;
            this.timer_start.Tick += new System.EventHandler(this.timer_start_Tick);
            // 
            // main_form
            // 
            this.Name = "main_form";
            this.RibbonType = "Microsoft.Excel.Workbook";
            this.Tabs.Add(this.bririrex);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.main_form_Load);
            this.bririrex.ResumeLayout(false);
            this.bririrex.PerformLayout();
            this.group1.ResumeLayout(false);
            this.group1.PerformLayout();
            this.group2.ResumeLayout(false);
            this.group2.PerformLayout();
            this.group4.ResumeLayout(false);
            this.group4.PerformLayout();
            this.group3.ResumeLayout(false);
            this.group3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        //绑定事件
        private void Application_SheetSelectionChange(object Sh, Excel.Range Target)
        {
            // 换了工作表（或工作簿）时先在原表上恢复聚光
            if (shn != (Sh as Excel.Worksheet)) ClearSpotlight();
            shn = Sh as Excel.Worksheet;
            ChangeColors(Target);
            if (myClass.ExcelApp.ActiveWorkbook.Name != wbn)
            {
                tool_btn_light.Checked = false;
                close_light();
            }
        }
        private void Application_SheetDeactivate(Object Sh)
        {
            ClearSpotlight();
        }

        // 按位异或改变单元格底色，异或后为白色则去掉底纹
        private void SetCellColor(Excel.Range rg, long color)
        {
            long new_color = (long)rg.Interior.Color ^ color;
            if (new_color == 16777215L)
            {
                rg.Interior.Pattern = Excel.XlPattern.xlPatternNone;
            }
            else
            {
                rg.Interior.Color = new_color;
            }
        }

        // 恢复上次聚光的行和列
        private void ClearSpotlight()
        {
            if (row > 0)
            {
                long color = (long)shn.Cells[row, col].Interior.Color;
                if (color != color_pre)
                {
                    color ^= color_row;
                    shn.Cells[row, col].Interior.Color = color;
                }
                for (long r = row > 36 ? row - 36 : 1; r <= row + 36; r++)
                {
                    SetCellColor(shn.Cells[r, col], color_row);
                }
                for (long c = col > 36 ? col - 36 : 1; c <= col + 36; c++)
                {
                    SetCellColor(shn.Cells[row, c], color_row);
                }
                col = row = 0;
            }
        }

        // 给选中单元格所在的行和列上色
        private void ChangeColors(Excel.Range Target)
        {
            if (Target.CountLarge > 1)
            {
                ClearSpotlight();
            }
            else
            {
                ClearSpotlight();
                row = Target.Row;
                col = Target.Column;
                color_pre = (long)shn.Cells[row, col].Interior.Color;
                for (long r = row > 36 ? row - 36 : 1; r <= row + 36; r++)
                {
                    SetCellColor(shn.Cells[r, col], color_row);
                }
                for (long c = col > 36 ? col - 36 : 1; c <= col + 36; c++)
                {
                    SetCellColor(shn.Cells[row, c], color_row);
                }
            }
        }

        // row、col用于指定聚光光标位置
        private long row;
        private long col;
        // 保存改变颜色的行和列的颜色，便于恢复
        
        private long color_row;

        // 保存上次目标单元格底色，跳出循环重复操作
        private long color_pre;

        private Excel.Worksheet shn;
        private string wbn;
    }
}
