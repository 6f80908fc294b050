/*
 * Runs the ribbon's load step and button clicks for the Excel add-in, mostly by opening WinForms
 * windows and sharing state through the static myClass (user info, config, sheet-to-table
 * mapping). Login-only and admin-only buttons check myClass.userInfo first, and the cloud-database
 * buttons go through check_role, which returns either "ok" or the message to show. Most windows
 * disable their button while open, and a FormClosed handler turns it back on. The navigation pane
 * is kept per Excel window in a dictionary. The spotlight uses the row, col, color_row, shn and
 * wbn fields it shares with the other part of this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Data;

using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Interop.Excel;
using System.Web.Script.Serialization;


namespace dalvinor
{
    public partial class main_form
    {


        private void main_form_Load(object sender, RibbonUIEventArgs e)
        {                                //读取信息
            // The keys are read in order, so if one throws (a missing key, or a Boolean.Parse on
            // text other than true/false), the keys after it are not assigned and the exception
            // text is shown instead.
            try
            {
                user.getConfig();
                myClass.userInfo.dbName = myClass.myconfig["database"];
                myClass.userInfo.admin = Boolean.Parse(myClass.myconfig["admin"]);
                myClass.userInfo.addColor = Boolean.Parse(myClass.myconfig["addColor"]);
                myClass.userInfo.publickey = myClass.myconfig["publickey"];
                myClass.userInfo.publickey2 = security.decode(myClass.myconfig["publickey2"]);
                myClass.userInfo.up_invoice = Boolean.Parse(myClass.myconfig["uploadinvoice"]);

            }
            catch (Exception ex) {
                MessageBox.Show(ex.ToString());
            }
            // Reset here whatever the config says; only a later login can turn it on, and that is
            // what shows the admin buttons.
            myClass.userInfo.isadmin = false;
            // Adds a process-wide TLS certificate check that accepts a server certificate only
            // when SslPolicyErrors is None. It is added again on each Load.
            System.Net.ServicePointManager.ServerCertificateValidationCallback += delegate (object sender1, System.Security.Cryptography.X509Certificates.X509Certificate cert, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };


        }
       
        /// <summary>
        /// Requires a login token. The button stays disabled while the upload window is open, so
        /// only one such window exists at a time.
        /// </summary>
        private void invoice_ocr_Click(object sender, RibbonControlEventArgs e)
        {
            if (myClass.userInfo.tokenStr != null)
            {
                try
                {
                    invoice_upload invoice_upload = new invoice_upload();
                    // Wired to FormClosed, not to a visibility change, so the button comes back
                    // only when the window is closed.
                    invoice_upload.FormClosed += new FormClosedEventHandler(invoice_upload_VisibleChanged);

                    this.invoice_ocr.Enabled = false;
                    invoice_upload.Show();
                        
                }
                catch
                {
                    MessageBox.Show("窗体创建失败，请退出excel重试！");
                }
            }
            else
            {
                MessageBox.Show("该功能需要登录方可使用，请先登录！");
            }
        }
            
          private void invoice_upload_VisibleChanged(object sender, EventArgs e)
        {
            this.invoice_ocr.Enabled = true;
        }

        /// <summary>
        /// Same pattern as invoice_ocr_Click, but for the invoice view window and the invoice_down
        /// button.
        /// </summary>
        private void invoice_down_Click(object sender, RibbonControlEventArgs e)
        {
            if (myClass.userInfo.tokenStr != null)
            {
                try
                {
                    invoice_view invoice_view = new invoice_view();
                    invoice_view.FormClosed += new FormClosedEventHandler(invoice_view_VisibleChanged);


                    this.invoice_down.Enabled = false;
                        invoice_view.Show();
                    
                }
                catch
                {
                    MessageBox.Show("窗体创建失败，请退出excel重试！");
                }
            }
            else
            {
                MessageBox.Show("该功能需要登录方可使用，请先登录！");
            }
            }

        private void invoice_view_VisibleChanged(object sender, EventArgs e)
        {
            this.invoice_down.Enabled = true;
            
        }

        /// <summary>
        /// No token check here, because this window is how the token is obtained.
        /// </summary>
        private void user_btn_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                user_login user_login = new user_login();

                user_login.FormClosed += new System.Windows.Forms.FormClosedEventHandler(myuser_VisibleChanged);


                this.user_btn.Enabled = false;
                user_login.Show();

            }
            catch
            {
                MessageBox.Show("窗体创建失败，请退出excel重试！");
            }
        }
        /// <summary>
        /// Runs when the login window closes. An admin login reveals db_set and flow_set; nothing
        /// shown here hides them again.
        /// </summary>
        private void myuser_VisibleChanged(object sender, EventArgs e)
        {
            this.user_btn.Enabled = true;
            if (myClass.userInfo.isadmin)
            {
                this.db_set.Visible = true;
                this.flow_set.Visible = true;
            }
        }


        /// <summary>
        /// Each cloud-database button passes its own index to check_role: 8 for download, 4 for
        /// upload, 1 for update and 2 for delete.
        /// </summary>
        private void db_btn_down_Click(object sender, RibbonControlEventArgs e)
        {
            string chr= check_role(8);
            if (chr == "ok")
            {
                db_select db_select = new db_select();
                db_select.FormClosed += new System.Windows.Forms.FormClosedEventHandler(db_btn_VisibleChanged);

                // Disables only the download, upload and update buttons. Closing any one of their
                // windows re-enables all three through db_btn_VisibleChanged.
                enable_false();

                db_select.StartPosition = FormStartPosition.CenterScreen;
                db_select.Show();
            }
            else
            {
                MessageBox.Show(chr);
            }
        }

        

        private void db_btn_insert_Click(object sender, RibbonControlEventArgs e)
        {
            string chr= check_role(4);
            if (chr == "ok")
            {
                db_insert db_insert = new db_insert();
                db_insert.FormClosed += new System.Windows.Forms.FormClosedEventHandler(db_btn_VisibleChanged);

                enable_false();

                db_insert.StartPosition = FormStartPosition.CenterScreen;
                db_insert.Show();
            }
            else
            {
                MessageBox.Show(chr);
            }
        }

        private void db_btn_update_Click(object sender, RibbonControlEventArgs e)
        {
            string chr= check_role(1);
            if (chr == "ok")
            {
                db_update db_update = new db_update();
                db_update.FormClosed += new System.Windows.Forms.FormClosedEventHandler(db_btn_VisibleChanged);

                enable_false();

                db_update.StartPosition = FormStartPosition.CenterScreen;
                db_update.Show();
            }
            else
            {
                MessageBox.Show(chr);
            }
        }


        /// <summary>
        /// Soft-deletes the selected rows. It sends one UPDATE that sets s_isdel=1 for their s_uid
        /// values and does not remove the rows from the sheet.
        /// </summary>
        private void db_del_Click(object sender, RibbonControlEventArgs e)
        {
            string chr = check_role(2);
            StringBuilder str = new StringBuilder();
            if (chr == "ok")
            {
                Excel.Worksheet wbt = myClass.ExcelApp.ActiveSheet as Excel.Worksheet;

                // Maps each Chinese column header (COLUMN_CN) to its database column (COLUMN_NAME)
                // for this sheet's table. check_role has already confirmed that the sheet name is
                // in tablemapping.
                myClass.columnmapping = myClass.mapping.Select($"TABLE_NAME='{myClass.tablemapping[wbt.Name]}'").AsEnumerable().ToDictionary(p => Convert.ToString(p["COLUMN_CN"]), p => Convert.ToString(p["COLUMN_NAME"]));
                Excel.Range selection = wbt.Application.Selection as Excel.Range;


                // Gives the worksheet row numbers covered by the selection; these rows are read
                // below through wbt.Cells[row, ...].
                List<int> rows = fun_normal.get_select_rowcount(selection);


                int colcount = selection.Columns.Count;


                int rowcount = rows.Count;

                // An empty row list skips everything, so no message is shown.
                if(rowcount > 0)
                {
                    // Called before the confirmation prompt, which asks the user to check the rows
                    // marked with a fill color.
                    db_fun.addcolor(wbt, selection, true);
                    string title;
                    int uid_column = 0;
                    // Looks for the uid header only in row 1, columns 1 to colcount, where
                    // colcount is the selection's column count. A header with no entry in
                    // columnmapping makes the indexer throw.
                    for (int i=1; i <= colcount; i++)
                    {
                        title = wbt.Cells[1, i].Value;
                        if (myClass.columnmapping[title] == "s_uid")
                        {
                            uid_column = i;
                            break;
                        }
                    }

                    if (uid_column > 0)
                    {
                        str.Append("update ").Append(myClass.userInfo.dbName).Append(".").Append(myClass.tablemapping[wbt.Name]).Append(" set s_isdel=1 where s_uid in (");

                        for (int i = 1; i <= rowcount; i++)
                        {
                            int row = rows[i - 1];
                            // Each uid must parse as an int. For example, 12, 15, "x" shows the
                            // message and returns before anything is sent, so a delete never goes
                            // out partly built.
                            if(int.TryParse(Convert.ToString(wbt.Cells[row, uid_column].Value2), out int _))
                            {
                                str.Append(wbt.Cells[row, uid_column].Value2).Append(",");
                            }
                            else
                            {
                                MessageBox.Show("uid列存在非数字的情况，请检查您的数据是否出错，或重新获取数据再尝试！");
                                return;
                            }
                        }
                        
                        // Drops the trailing comma left by the loop, e.g. "in (12,15," becomes "in
                        // (12,15)". At least one uid was appended, since rowcount > 0 and any
                        // non-numeric row has already returned.
                        str.Remove(str.Length - 1, 1).Append(")");
                        if (MessageBox.Show("请仔细核对标有底色的行，确认是否删除？", "删除", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // del_value returns text. A positive number is taken as the count of
                            // rows changed; anything else, including "0" or an error, is shown as
                            // it is.
                            string a= db_fun.del_value(str.ToString());
                            int rn = -1;
                            int.TryParse(a, out rn );
                            if(rn >0)
                            {
                                MessageBox.Show("删除了" + rn.ToString() + "条数据，请点击下载数据刷新数据。");
                            }
                            else
                            {
                                MessageBox.Show(a);
                            }
                        }
                            
                    }
                    else
                    {
                        MessageBox.Show("表里必须存在uid列，否则无法进行删除、修改等操作！");
                        return;
                    }
                }
                    
                
            }
            else
            {
                MessageBox.Show(chr);
            }
        }


        /// <summary>
        /// Checks in this order: login token, database connection, a mapped table for the active
        /// sheet, then myClass.checkRole. It returns "ok" or the first failing message.
        /// activeSelectSheetName is set before the role check, so it changes even when the role is
        /// denied.
        /// </summary>
        private string check_role(byte role_index)
        {
            if (myClass.userInfo.tokenStr != null)
            {
                
                if (check_sqlcon())
                {
                    if(myClass.tablemapping.ContainsKey(myClass.ExcelApp.ActiveSheet.Name))
                    {
                        try
                        {
                            myClass.activeSelectSheetName = myClass.tablemapping[myClass.ExcelApp.ActiveSheet.Name];

                            if (myClass.checkRole(myClass.activeSelectSheetName, role_index))
                            {
                                return "ok";
                            }
                            else
                            {
                                return "您没有该主体对应操作的权限，请联系管理员！";
                            }
                        }
                        catch(Exception e)
                        {
                            // Any exception from the lookup or the role check becomes a message
                            // that includes the exception text.
                            return "窗体创建失败，请退出excel重试，您可能以管理员身份查看普通表单，这是不允许的！" + e.ToString();
                        }
                    }
                    else
                    {
                        return "该sheet没有对应的数据库表，如果是新增的表格请重新登录拉取最新表信息！";
                    }

                }
                else
                {
                    return "暂时无法连接数据库！";
                }
            }
            else
            {
                return "该功能需要登录方可使用，请先登录！";
            }

        }


        private void enable_false()
        {
            this.db_btn_down.Enabled = false;
            this.db_btn_insert.Enabled = false;
            this.db_btn_update.Enabled = false;
        }

        private void db_btn_VisibleChanged(object sender, EventArgs e)
        {
            this.db_btn_down.Enabled = true;
            this.db_btn_insert.Enabled = true;
            this.db_btn_update.Enabled = true;
        }

        /// <summary>
        /// Tries to build db_fun.mysql once if it is null, then reports whether it exists. Later
        /// calls retry only while it stays null.
        /// </summary>
        private bool check_sqlcon()
        {
            if (db_fun.mysql == null)
            {
                db_fun.mysql_fullstr();
            }

            if (db_fun.mysql == null)
            {
           
                return false;
            }
            return true;


        }
        /// <summary>
        /// Two checks, token then isadmin, with the same message for both failures.
        /// </summary>
        private void db_set_Click(object sender, RibbonControlEventArgs e)
        {
            if (myClass.userInfo.tokenStr != null)
            {
                if (myClass.userInfo.isadmin)
                {
                    try
                    {
                        database_manger database_manger = new database_manger();

                        database_manger.FormClosed += new System.Windows.Forms.FormClosedEventHandler(database_manger_VisibleChanged);


                        this.db_set.Enabled = false;
                        database_manger.Show();

                    }
                    catch
                    {
                        MessageBox.Show("窗体创建失败，请退出excel重试！");
                    }
                }
                else
                {
                    MessageBox.Show("该功能需要以管理员身份登录，请先登录！");
                }
            }
            else
            {
                MessageBox.Show("该功能需要以管理员身份登录，请先登录！");
            }
        }
        private void database_manger_VisibleChanged(object sender, EventArgs e)
        {
            this.db_set.Enabled = true;
        }


        /// <summary>
        /// Loads the flow info before the window is built; a failure in either is caught and shows
        /// the same message.
        /// </summary>
        private void flow_set_Click(object sender, RibbonControlEventArgs e)
        {
            if (myClass.userInfo.tokenStr != null)
            {
                if (myClass.userInfo.isadmin)
                {
                    try
                    {
                        myClass.getflowinfo();

                        flow_mange flow_mange = new flow_mange();

                        flow_mange.FormClosed += new System.Windows.Forms.FormClosedEventHandler(flow_manger_VisibleChanged);

                        this.flow_set.Enabled = false;

                        flow_mange.Show();

                    }
                    catch
                    {
                        MessageBox.Show("窗体创建失败，请退出excel重试！");
                    }
                }
                else
                {
                    MessageBox.Show("该功能需要以管理员身份登录，请先登录！");
                }
            }
            else
            {
                MessageBox.Show("该功能需要以管理员身份登录，请先登录！");
            }
        }
        private void flow_manger_VisibleChanged(object sender, EventArgs e)
        {
            this.flow_set.Enabled = true;
        }

        /// <summary>
        /// One-shot: the designer starts this timer enabled with a 3000 ms interval, and it turns
        /// itself off before doing any work, so it runs once.
        /// </summary>
        private void timer_start_Tick(object sender, EventArgs e)
        {
            this.timer_start.Enabled = false;

            try
            {
                // Expects three parts split on '№': bucket, region, URL. They are assigned in
                // order, so with only two parts the bucket and region are set and the URL is not.
                // Errors are swallowed.
                string [] arr= myClass.User.qcloud_bucket().Split('№');
                myClass.qCloud_bucket = arr[0];
                myClass.qCloud_region = arr[1];
                myClass.qcloud_bucket_url = arr[2];
            }
            catch
            {

            }

            
        }

        /// <summary>
        /// The pane is picked by Excel window, and its visibility follows the toggle button's
        /// state.
        /// </summary>
        private void tool_btn_navigation_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // The window handle offset by 100000 is the key into HwndPaneDic.
                int hwnd_key = Globals.ThisAddIn.Application.Hwnd + 100000;
                RefreshRightPane(hwnd_key);
                RightPane.Visible = this.tool_btn_navigation.Checked;
            }
            catch
            {
                MessageBox.Show("窗体创建失败，请退出excel重试！");
            }
        }

        //每个excel窗口一个导航窗体
        private Microsoft.Office.Tools.CustomTaskPane RightPane;
        private Dictionary<int, Microsoft.Office.Tools.CustomTaskPane> HwndPaneDic = new Dictionary<int, Microsoft.Office.Tools.CustomTaskPane>();

        //关闭导航窗体时同步按钮状态
        private void CustomPane_VisibleChanged(object sender, EventArgs e)
        {
            // Keeps the toggle in step when the user closes the pane with its own close button.
            this.tool_btn_navigation.Checked = ((Microsoft.Office.Tools.CustomTaskPane)sender).Visible;
        }

        //按excel窗口取对应的右侧导航窗体，没有则新建
        private void RefreshRightPane(int HwndInt)
        {
            // Each key gets one pane, made on first use and reused after that. The new pane is
            // docked right and cannot be moved to another side.
            if (HwndPaneDic.ContainsKey(HwndInt))
            {
                RightPane = HwndPaneDic[HwndInt];
            }
            else
            {
                sheetNavigation navigation = new sheetNavigation();
                RightPane = Globals.ThisAddIn.CustomTaskPanes.Add(navigation, "导航窗体");
                RightPane.DockPosition = Microsoft.Office.Core.MsoCTPDockPosition.msoCTPDockPositionRight;
                RightPane.DockPositionRestrict = Microsoft.Office.Core.MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoChange;
                RightPane.VisibleChanged += new EventHandler(CustomPane_VisibleChanged);
                HwndPaneDic.Add(HwndInt, RightPane);
            }
        }

        /// <summary>
        /// Builds or refreshes a sheet named 目录 listing every other worksheet in the active
        /// workbook.
        /// </summary>
        private void tool_btn_directory_Click(object sender, RibbonControlEventArgs e)
        {
            bool new_sheet = false;
            try
            {
                Excel.Worksheet new_create;
                Excel.Workbook wt = myClass.ExcelApp.ActiveWorkbook;
                // Sheets["目录"] throws when no such sheet exists, and the catch then creates the
                // sheet. On an existing sheet only A2:D1000 is cleared, so the header row stays.
                try
                {
                    new_create = myClass.ExcelApp.ActiveWorkbook.Sheets["目录"];
                    new_create.Range["A2:D1000"].Clear();
                    new_create.Activate();
                }
                catch
                {
                    new_create = myClass.ExcelApp.ActiveWorkbook.Sheets.Add();
                    new_create.Visible = Excel.XlSheetVisibility.xlSheetVisible;
                    new_create.Name = "目录";

                    new_sheet = true;
                    new_create.Range["A1:d1"].Value = new string[] { "序号", "表名", "使用行数", "使用列数" };
                }

                // i is both the index shown and the row offset from row 1. The first sheet listed
                // goes to row 2.
                int i = 1;

                foreach (Excel.Worksheet wbt in wt.Worksheets)
                {
                    if (wbt.Name != "目录")
                    {
                        // One row per other sheet: index, a hyperlink to its A1, last used row and
                        // last used column. The sheet name is quoted in the link, so names with
                        // spaces or punctuation work too.
                        new_create.Range["A1:d1"].Offset[i, 0].Formula = new string[] { i.ToString(),
                            "=HYPERLINK(\"#'" + wbt.Name.Replace("'", "''") + "'!A1\",\"" + wbt.Name + "\")",
                            myClass.getLastRowIndex(wbt).ToString(),
                            myClass.getLastColmunIndex(wbt).ToString()
                        };
                        i++;
                    }
                }

                // The list object is added only when the sheet was just created. With two other
                // sheets i ends at 3, so the range is A1 resized to 3 rows by 4 columns, A1:D3.
                if (new_sheet)
                {
                    Microsoft.Office.Tools.Excel.Worksheet vsto_sheet = Globals.Factory.GetVstoObject(myClass.ExcelApp.ActiveSheet);
                    Excel.Range list_range = new_create.Range["A1"].Resize[i, 4];
                    vsto_sheet.Controls.AddListObject(list_range, "list1").AutoSetDataBoundColumnHeaders = true;
                }
            }
            catch
            {
                MessageBox.Show("出现错误，请退出excel重试！");
            }
        }

        //聚光灯：打开时记录工作簿和工作表，给选中单元格所在行列上色
        private void tool_btn_light_Click(object sender, RibbonControlEventArgs e)
        {
            // Turning the spotlight on records the workbook and sheet, so the selection handler
            // can turn it off when another workbook becomes active.
            if (this.tool_btn_light.Checked)
            {
                wbn = myClass.ExcelApp.ActiveWorkbook.Name;
                shn = myClass.ExcelApp.ActiveSheet;
                // 与无底色(16777215)异或后为浅黄色
                color_row = 3342336L;
                // Colors the cells within 36 rows and 36 columns of the selected cell by XOR with
                // color_row. A second XOR with the same value restores the old color.
                ChangeColors(myClass.ExcelApp.Selection);
            }
            else
            {
                close_light();
            }
        }

        /// <summary>
        /// color_row is cleared after ClearSpotlight, because ClearSpotlight still needs the old
        /// value to undo the last coloring. With 0, later XOR steps leave each color value
        /// unchanged.
        /// </summary>
        private void close_light()
        {
            ClearSpotlight();
            color_row = 0;
        }

        private void tool_btn_regular_Click(object sender, RibbonControlEventArgs e)
        {
            // This button is not disabled while the window is open, so each click opens another
            // window; the same holds for the tablecopy button.
            tool_regular tool_regular = new tool_regular();
            tool_regular.Show();
        }

        private void tool_btn_tablecopy_Click(object sender, RibbonControlEventArgs e)
        {
            tool_tablecopy tool_tablecopy = new tool_tablecopy();
            tool_tablecopy.Show();
        }
         
    }
}
