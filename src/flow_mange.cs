/*
 * Shows approval flows: a list of processes from myClass.flow_process and, for the selected one,
 * its nodes and branches. The nodes and branches are filtered out of myClass.flow_node and
 * myClass.flow_branches by process_id. Binding happens one second after load, through a timer that
 * fires once.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace dalvinor
{
    public class flow_mange : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Label label2;
        private Label label3;
        private ListBox flow_list;
        private DataGridView grid_node;
        private DataGridView grid_branches;
        private Timer timer_load;

        public flow_mange()
        {
            InitializeComponent();
        }

        private void flow_mange_Load(object sender, EventArgs e)
        {
            //审批流在后台加载，计时器到点后再绑定
            timer_load.Enabled = true;
        }

        private void timer_load_Tick(object sender, EventArgs e)
        {
            // The timer is disabled first so the tick runs only once; DisplayMember and
            // ValueMember are set before DataSource, so the first SelectedIndexChanged already
            // sees s_uid as SelectedValue.
            timer_load.Enabled = false;
            flow_list.DisplayMember = "s_sname";
            flow_list.ValueMember = "s_uid";
            flow_list.DataSource = myClass.flow_process;
        }

        //显示所选流程的节点和分支
        private void flow_list_SelectedIndexChanged(object sender, EventArgs e)
        {
            string uid = Convert.ToString(flow_list.SelectedValue);
            // Convert.ToString gives empty text for null or DBNull, so a missing selection shows
            // nothing.
            if (uid == "")
            {
                return;
            }
            // The uid goes into the row filter unquoted, so it is compared as a number; e.g. uid
            // 12 gives process_id=12, with nodes sorted by node_order.
            grid_node.DataSource = new DataView(myClass.flow_node, "process_id=" + uid, "node_order", DataViewRowState.CurrentRows);
            grid_branches.DataSource = new DataView(myClass.flow_branches, "process_id=" + uid, "", DataViewRowState.CurrentRows);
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
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.flow_list = new System.Windows.Forms.ListBox();
            this.grid_node = new System.Windows.Forms.DataGridView();
            this.grid_branches = new System.Windows.Forms.DataGridView();
            this.timer_load = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grid_node)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid_branches)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 10);
            this.label1.Name = "label1";
            this.label1.Text = "流程";
            // 
            // flow_list
            // 
            this.flow_list.ItemHeight = 15;
            this.flow_list.Location = new System.Drawing.Point(12, 32);
            this.flow_list.Name = "flow_list";
            this.flow_list.Size = new System.Drawing.Size(180, 484);
            this.flow_list.TabIndex = 0;
            this.flow_list.SelectedIndexChanged += new System.EventHandler(this.flow_list_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(205, 10);
            this.label2.Name = "label2";
            this.label2.Text = "审批节点";
            // 
            // grid_node
            // 
            this.grid_node.AllowUserToAddRows = false;
            this.grid_node.AllowUserToDeleteRows = false;
            this.grid_node.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid_node.Location = new System.Drawing.Point(205, 32);
            this.grid_node.Name = "grid_node";
            this.grid_node.ReadOnly = true;
            this.grid_node.RowHeadersWidth = 30;
            this.grid_node.Size = new System.Drawing.Size(600, 230);
            this.grid_node.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(205, 268);
            this.label3.Name = "label3";
            this.label3.Text = "审批分支";
            // 
            // grid_branches
            // 
            this.grid_branches.AllowUserToAddRows = false;
            this.grid_branches.AllowUserToDeleteRows = false;
            this.grid_branches.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid_branches.Location = new System.Drawing.Point(205, 290);
            this.grid_branches.Name = "grid_branches";
            this.grid_branches.ReadOnly = true;
            this.grid_branches.RowHeadersWidth = 30;
            this.grid_branches.Size = new System.Drawing.Size(600, 226);
            this.grid_branches.TabIndex = 2;
            // 
            // timer_load
            // 
            this.timer_load.Interval = 1000;
            this.timer_load.Tick += new System.EventHandler(this.timer_load_Tick);
            // 
            // flow_mange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(820, 530);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.flow_list);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.grid_node);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.grid_branches);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "flow_mange";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "审批流管理";
            this.Load += new System.EventHandler(this.flow_mange_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grid_node)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid_branches)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
