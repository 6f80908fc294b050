/*
 * Login dialog. It requires both fields and calls myClass.User.login with the database name from
 * userInfo. On success it fills the session fields of myClass.userInfo from the reply, loads roles
 * and mappings, and closes.
 */
using System;
using System.Windows.Forms;

namespace dalvinor
{
    public class user_login : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Label label2;
        private TextBox txt_name;
        private TextBox txt_pwd;
        private Button btn_login;

        public user_login()
        {
            InitializeComponent();
        }

        //登录成功后填写userInfo，拉取角色和表映射后关闭窗口
        private void btn_login_Click(object sender, EventArgs e)
        {
            if (txt_name.Text == "" || txt_pwd.Text == "")
            {
                MessageBox.Show("用户名和密码不能为空！");
                return;
            }
            string result = myClass.User.login(txt_name.Text, txt_pwd.Text, myClass.userInfo.dbName);
            // A reply beginning with "error" is shown as is, and the dialog stays open for another
            // try.
            if (result.StartsWith("error"))
            {
                MessageBox.Show(result);
                return;
            }
            //tokenStr№tokenuser№isadmin№project№power№sqlStr
            string[] arr = result.Split('№');
            myClass.userInfo.tokenStr = arr[0];
            myClass.userInfo.tokenuser = arr[1];
            myClass.userInfo.isadmin = bool.Parse(arr[2]);
            myClass.userInfo.project = arr[3];
            myClass.userInfo.power = arr[4];
            myClass.userInfo.sqlStr = arr[5];
            // The user name is taken from the text box, not from the reply.
            myClass.userInfo.userName = txt_name.Text;
            // Runs only after every userInfo field above is set, so it sees the new token and
            // user.
            myClass.getuserroleandmapping();
            this.Close();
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
            this.label2 = new System.Windows.Forms.Label();
            this.txt_name = new System.Windows.Forms.TextBox();
            this.txt_pwd = new System.Windows.Forms.TextBox();
            this.btn_login = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(30, 28);
            this.label1.Name = "label1";
            this.label1.Text = "用户名：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(30, 68);
            this.label2.Name = "label2";
            this.label2.Text = "密  码：";
            // 
            // txt_name
            // 
            this.txt_name.Location = new System.Drawing.Point(100, 25);
            this.txt_name.Name = "txt_name";
            this.txt_name.Size = new System.Drawing.Size(180, 25);
            this.txt_name.TabIndex = 0;
            // 
            // txt_pwd
            // 
            this.txt_pwd.Location = new System.Drawing.Point(100, 65);
            this.txt_pwd.Name = "txt_pwd";
            this.txt_pwd.PasswordChar = '*';
            this.txt_pwd.Size = new System.Drawing.Size(180, 25);
            this.txt_pwd.TabIndex = 1;
            // 
            // btn_login
            // 
            this.btn_login.Location = new System.Drawing.Point(140, 108);
            this.btn_login.Name = "btn_login";
            this.btn_login.Size = new System.Drawing.Size(90, 30);
            this.btn_login.TabIndex = 2;
            this.btn_login.Text = "登录";
            this.btn_login.UseVisualStyleBackColor = true;
            this.btn_login.Click += new System.EventHandler(this.btn_login_Click);
            // 
            // user_login
            // 
            this.AcceptButton = this.btn_login;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 160);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txt_name);
            this.Controls.Add(this.txt_pwd);
            this.Controls.Add(this.btn_login);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "user_login";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "用户登录";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
