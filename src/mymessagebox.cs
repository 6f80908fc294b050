/*
 * Shows a given message in a fixed dialog titled as an error notice, inside a multiline text box
 * that fills the window so that long text can be read and copied.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace dalvinor
{
    public class mymessagebox : Form
    {
        private System.ComponentModel.IContainer components = null;

        private TextBox textBox1;

        public mymessagebox(string message)
        {
            InitializeComponent();
            this.textBox1.Text = message;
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
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(446, 202);
            this.textBox1.TabIndex = 0;
            // 
            // mymessagebox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(446, 202);
            this.Controls.Add(this.textBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "mymessagebox";
            this.Text = "错误提示";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
