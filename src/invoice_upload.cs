/*
 * Windows Forms dialog that runs invoice OCR on local files or on phone uploads and writes the
 * results as rows of an Excel worksheet. Local files are checked by count, size and type, given
 * storage names, and sent to recognition. They can also be uploaded to cloud storage at the same
 * time. Phone uploads are found through a random code built into a QR image at load. Recognition
 * for them runs from a one-shot timer. A second timer later reports upload totals and re-enables
 * the buttons. Shared dictionaries link local paths, storage names and OCR replies, and begin_btn
 * clears them before each batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.IO;
using QRCoder;
using System.Drawing;
using Image = System.Drawing.Image;
using Bitmap = System.Drawing.Bitmap;
using Newtonsoft.Json;

namespace dalvinor
{
    public class invoice_upload : Form
    {
        /// <summary>
        /// Counts OCR replies that start with "error" or contain "error_msg". It is subtracted from
        /// ocrResult.Count to report recognized invoices.
        /// </summary>
        private int ocrfaildcount = 0;
        private Microsoft.Office.Interop.Excel.Worksheet sheet;
        private System.ComponentModel.IContainer components = null;
        private TextBox textBox1;
        private CheckBox onePage;
        private Label label3;
        private Button orc_fapiaofolder;
        private Button onefapiao;
        private Button star_ocr;
        private PictureBox pictureBox1;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private System.Windows.Forms.Timer timer1;
        private CheckBox up_invoice;
        private TextBox textBox2;
        private Label label1;
        private System.Windows.Forms.Timer timer2;
        /// <summary>
        /// Random 9-character code made in Load. It goes into the QR text and is later passed to
        /// get_up_invoice_list to fetch that session's phone uploads.
        /// </summary>
        private string rdstr = "";
        /// <summary>
        /// Base width: data rows use col + 1 = 27 cells starting at column B, and the header uses
        /// col + 2 = 28 cells starting at column A.
        /// </summary>
        private int col = 26;
        /// <summary>
        /// Maps each accepted local full path to its generated storage name.
        /// </summary>
        private Dictionary<string, string> fileName = new Dictionary<string, string>();
        private Dictionary<string, string> ocrResult = new Dictionary<string, string>();
        /// <summary>
        /// Reverse lookup from storage name to the local file's short name, used in error lines and
        /// the upload report.
        /// </summary>
        private Dictionary<string, string> file_mapping = new Dictionary<string, string>();
        private List<string> fileType = new List<string> { ".pdf", ".jpg", ".jpeg", ".bmp", ".gif", ".png" };
        private List<string> file_list = new List<string>();

        public invoice_upload()
        {
            InitializeComponent();
        }


        private void star_ocr_Click(object sender, EventArgs e)
        {
            // The reply is a '№'-separated list of uploaded entries, or null when nothing was
            // uploaded.
            string list = myClass.bririrex_service.get_up_invoice_list(rdstr);
            if (list != null)
            {
                star_ocr.Enabled = false;
                // begin_btn clears file_list, so the split result must be assigned after it, not
                // before.
                begin_btn();
                file_list = list.Split('№').ToList();
                textBox1.Text = "检测到" + file_list.Count.ToString() + "份文件，开始识别,请勿关闭本窗口！";
                // Recognition itself runs in timer2_Tick 500 ms later, after this handler has
                // returned and the status text has been shown.
                timer2.Enabled = true;
            }
            else
            {
                textBox1.Text = "没有检测到上传文件，请上传文件后再试！";
            }
            star_ocr.Enabled = true;
        }

        /// <summary>
        /// Downloads the given entries and gets a dictionary keyed by those same entries. Each
        /// lookup assumes every input has a key. A reply beginning with "Error:" is passed over.
        /// </summary>
        public async Task downfile_getbase64(List<string> file_list)
        {
            cct_asydown cct = new cct_asydown();
            Dictionary<string, string> downfiledata = await cct.DownloadFilesAndConvertToBase64Async(file_list);
            foreach (string s in file_list)
            {
                if (downfiledata[s].StartsWith("Error:"))
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Resets the per-batch state and captures the active worksheet. That is normally the sheet
        /// set_sheet activated at load, so results land there only if the user has not switched
        /// sheets.
        /// </summary>
        private void begin_btn()
        {
            file_mapping.Clear();
            fileName.Clear();
            file_list.Clear();
            ocrfaildcount = 0;
            ocrResult.Clear();
            textBox1.Text = "发票文件识别开始，请勿关闭本窗口";
            this.sheet = (Microsoft.Office.Interop.Excel.Worksheet)myClass.ExcelApp.ActiveSheet;
        }


        private void onefapiao_Click(object sender, EventArgs e)
        {
            onefapiao.Enabled = false;
            begin_btn();
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = true;
            ofd.Title = "请选择文件";
            ofd.Filter = "影像文件|*.jpg;*.jpeg;*.png;*.gif;*.bmp;*.pdf";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                List<string> fileList = new List<string>();
                foreach (string str in ofd.FileNames)
                {
                    fileList.Add(str);
                }
                // The button stays disabled here; timer1_Tick re-enables it once startOcr has
                // scheduled that timer.
                startOcr(fileList);
            }
            else
            {
                onefapiao.Enabled = true;
            }
        }

        private void orc_fapiaofolder_Click(object sender, EventArgs e)
        {
            orc_fapiaofolder.Enabled = false;
            begin_btn();
            FolderBrowserDialog folder = new FolderBrowserDialog();
            folder.Description = "请选择文件路径";
            if (folder.ShowDialog() == DialogResult.OK)
            {
                DirectoryInfo dir = new DirectoryInfo(folder.SelectedPath);
                // Only the folder's top-level files are taken; startOcr filters out any with
                // unsupported extensions.
                FileInfo[] fils = dir.GetFiles();
                List<string> fileList = new List<string>();
                foreach (FileInfo fil in fils)
                {
                    fileList.Add(fil.FullName);
                }
                startOcr(fileList);
            }
            else
            {
                orc_fapiaofolder.Enabled = true;
            }
        }

        private void invoice_upload_Load(object sender, EventArgs e)
        {

            //获取token
            string reply = myClass.User.getqToken(myClass.userInfo.tokenuser, myClass.userInfo.tokenStr);

            // On success the reply is '№'-separated with at least five fields. The fourth and
            // fifth are parsed as long for the token. On failure the QR code and sheet setup are
            // skipped.
            if (!reply.StartsWith("error"))
            {
                string[] data = reply.Split('№');
                myClass.qToken = new qcloudToken(data[0], data[1], data[2], long.Parse(data[3]), long.Parse(data[4]));
            }
            else
            {
                MessageBox.Show(reply);
                return;
            }
            rdstr = fun_normal.radom(9);
            // 链接二维码
            string qrCodeText = "http://www.invoice-portal.example/app/upimg.aspx?type=" + myClass.userInfo.tokenuser.Split('.')[0] + rdstr;
            QRCodeGenerator qrGenerator = new QRCodeGenerator();
            QRCodeData qrCodeData = qrGenerator.CreateQrCode(qrCodeText, QRCodeGenerator.ECCLevel.H);
            QRCode qrCode = new QRCode(qrCodeData);
            pictureBox1.Image = qrCode.GetGraphic(6, Color.Black, Color.White, null, 18, 6, false);
            // Setting Checked here raises up_invoice_CheckedChanged when the value differs from
            // the designer default, which writes the same value back to the config.
            up_invoice.Checked = myClass.userInfo.up_invoice;
            set_sheet();
        }

        /// <summary>
        /// One-shot report after a local batch. It disables itself, summarizes uploads and OCR
        /// counts, and then clears the shared upload lists so the next batch starts from zero.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            textBox1.Text += "\r\n上传文件数量:" + myClass.qToken.upInfo.Count.ToString();
            textBox1.Text += "\r\n识别发票数量:" + (ocrResult.Count - ocrfaildcount).ToString();
            textBox1.Text += "\r\n非发票文件/识别错误数量:" + ocrfaildcount.ToString();
            if (up_invoice.Checked)
            {
                textBox2.Text = "共上传" + myClass.qToken.upInfo.Count.ToString() + "份文件：";
                foreach (string s in myClass.qToken.upInfo)
                {
                    try
                    {
                        // Each upload entry is split on '_'. Its second part is looked up in
                        // file_mapping to show the local file name, and a failed split or lookup
                        // prints the exception text instead.
                        textBox2.Text += "\r\n" + s.Split('_')[0] + "_" + file_mapping[s.Split('_')[1]];
                    }
                    catch (Exception ex)
                    {
                        textBox2.Text += "\r\n" + ex.ToString();
                    }
                }
                // Compares confirmed uploads with the number of files accepted in this batch.
                if (myClass.qToken.upInfo.Count != fileName.Count)
                {
                    MessageBox.Show("发票上传数量与文件数量不一致，请重试！");
                }
            }
            myClass.qToken.upInfo.Clear();
            myClass.qToken.errInfo.Clear();
            ocrfaildcount = 0;
            onefapiao.Enabled = true;
            orc_fapiaofolder.Enabled = true;
        }

        private void timer2_Tick(object sender, EventArgs e)
        {

            timer2.Enabled = false;
            // Replaces any earlier results. Keys here are the uploaded entries themselves, so
            // error lines print the key directly rather than going through file_mapping.
            ocrResult = ocr_fun.ocr_Task_http(file_list);
            if (ocrResult != null)
            {
                foreach (KeyValuePair<string, string> pairs in ocrResult)
                {
                    if (pairs.Value.StartsWith("error") || pairs.Value.Contains("error_msg"))
                    {
                        ocrfaildcount++;
                        textBox1.Text += "\r\n文件识别错误：" + pairs.Key;
                    }
                    else
                    {
                        getValue(sheet, pairs.Value, pairs.Key);
                    }
                }
                textBox1.Text += "\r\n识别发票数量:" + (ocrResult.Count - ocrfaildcount).ToString();
                textBox1.Text += "\r\n非发票文件/识别错误数量:" + ocrfaildcount.ToString();
            }
            else
            {
                textBox1.Text += "\r\n文件识别错误,无返回值,请重试！";
                ocrResult = new Dictionary<string, string>();
            }
        }

        private void up_invoice_CheckedChanged(object sender, EventArgs e)
        {
            user.setConfig("uploadinvoice", up_invoice.Checked.ToString());
            myClass.userInfo.up_invoice = up_invoice.Checked;
        }

        private void invoice_upload_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Either timer still enabled means a batch is pending or its report has not run, so
            // closing is refused.
            if (timer1.Enabled || timer2.Enabled)
            {
                MessageBox.Show("图片识别进行中，关闭将导致无法加载识别结果。请等待识别完成再关闭！");
                e.Cancel = true;
            }
        }

        private void startOcr(List<string> fileList)
        {
            // Accepts one to nine files.
            if (fileList.Count < 10 && fileList.Count > 0)
            {
                string filenamepre, filename;
                // Storage name prefix: first part of the token user, a slash, the database name,
                // the date as yyMMdd, and three random characters. With prefix P, a third accepted
                // file "a.PNG" becomes P2.png, because i only counts accepted files.
                filenamepre = myClass.userInfo.tokenuser.Split('.')[0] + "/" + myClass.userInfo.dbName + System.DateTime.Now.ToString("yyMMdd") + fun_normal.radom(3);

                int i = 0;
                foreach (string fl in fileList)
                {
                    FileInfo info = new FileInfo(fl);
                    string fileext = info.Extension.ToLower();
                    // 5242880 bytes is 5 × 1024 × 1024. One oversized file aborts the whole batch,
                    // and timer1 is still started so the buttons come back.
                    if (info.Length < 5242880)
                    {
                        if (fileType.Contains(fileext))
                        {
                            filename = filenamepre + i.ToString() + fileext;
                            this.fileName.Add(info.FullName, filename);
                            this.file_mapping.Add(filename, info.Name);
                            i += 1;
                        }
                        else
                        {
                            textBox1.Text += "\r\n文件类型识别错误，剔除:" + info.Name;
                        }
                    }
                    else
                    {
                        MessageBox.Show(info.Name + "的大小超过5M，退出！");
                        timer1.Enabled = true;
                        return;
                    }
                }
                // The balance check runs only after every file has been screened. Without enough
                // balance nothing is recognized or uploaded.
                if (myClass.User.enoughBalance(myClass.userInfo.dbName, 0.3))
                {
                    textBox1.Text += "\r\n共选择发票文件数量:" + fileName.Count.ToString();
                    getOcrResult(fileName);
                    if (up_invoice.Checked)
                    {
                        // Recognition in getOcrResult has already returned at this point;
                        // uploading happens after it.
                        qCloud.uploadList(fileName);
                    }
                    // Gives about one second per selected file plus one, e.g. 3 files give 4000 ms
                    // before timer1_Tick reports.
                    timer1.Interval = fileList.Count * 1000 + 1000;
                    textBox1.Text += "\r\n发票识别开始，请勿关闭本窗口！";
                    timer1.Enabled = true;
                }
                else
                {
                    MessageBox.Show("error:余额不足，无法进行发票识别！");
                    timer1.Enabled = true;
                    return;
                }
            }
            else
            {
                MessageBox.Show("选择文件的数量超过10个，退出！");
                timer1.Enabled = true;
                return;
            }
        }

        private void cheFileState(Dictionary<string, string> fileList)
        {
            // Shows a message for each file whose state string is exactly "False".
            Dictionary<string, string> state = qCloud.cheFileState(fileList);
            foreach (KeyValuePair<string, string> f in state)
            {
                if (f.Value == "False")
                {
                    MessageBox.Show("文件:" + f.Key + "上传失败，请删除对应记录，重新上传！");
                }
            }
        }

        /// <summary>
        /// Counts the pages to be billed and recognized, runs recognition, and writes each reply to
        /// the sheet or to the error log.
        /// </summary>
        private void getOcrResult(Dictionary<string, string> fileList)
        {
            int ocrCount = 0;
            foreach (KeyValuePair<string, string> f in fileList)
            {
                string fileext = Path.GetExtension(f.Key).ToLower();
                ocrCount += 1;
                if (fileext == ".pdf" && !onePage.Checked)
                {
                    try
                    {
                        iTextSharp.text.pdf.PdfReader pdfReader = new iTextSharp.text.pdf.PdfReader(f.Key);
                        // Each file first counts as 1, so a PDF adds its page count minus one.
                        // With two images and a 3-page PDF the total is 2 + 3 = 5.
                        ocrCount += pdfReader.NumberOfPages; ocrCount -= 1;
                        pdfReader.Close();
                    }
                    catch (Exception)
                    {
                        // A PDF that cannot be read counts as one page; its recognition reports the error.
                    }
                }
            }
            if (fileList.Count > 0)
            {
                if (onePage.Checked)
                {
                    // The third argument is 1 when only the first PDF page is recognized and 0
                    // otherwise.
                    ocrResult = VatInvoice.ocrTask(fileList, ocrCount, 1, 1);
                }
                else
                {
                    ocrResult = VatInvoice.ocrTask(fileList, ocrCount, 0, 1);
                }
            }
            if (ocrResult != null)
            {
                foreach (KeyValuePair<string, string> pairs in ocrResult)
                {
                    if (pairs.Value.StartsWith("error") || pairs.Value.Contains("error_msg"))
                    {
                        ocrfaildcount++;
                        // Result keys are storage names here, which is why file_mapping turns them
                        // back into local names.
                        textBox1.Text += "\r\n文件识别错误：" + file_mapping[pairs.Key];
                    }
                    else
                    {
                        getValue(sheet, pairs.Value, pairs.Key);
                    }
                }
            }
            else
            {
                textBox1.Text += "\r\n文件识别错误,无返回值,请重试！";
                ocrResult = new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Appends one invoice as the row below the last used row, filling columns B to AB. Column
        /// B holds the time written, and the last cell holds the bucket URL joined with the storage
        /// name.
        /// </summary>
        private void getValue(Microsoft.Office.Interop.Excel.Worksheet sheet, string str, string file_name)
        {
            invoiceOcr invoice;
            int x = 1;
            try
            {
                // getLastRowIndex is taken as the last used row. Offsetting B1 by x rows then
                // writes to row x + 1.
                x = myClass.getLastRowIndex(sheet);
                // Codes and numbers are prefixed with an apostrophe below so Excel stores them as
                // text and keeps leading zeros.
                invoice = JsonConvert.DeserializeObject<invoiceOcr>(str);
                sheet.get_Range("b1").get_Offset(x, 0).get_Resize(1, col + 1).set_Value(System.Reflection.Missing.Value, new string[]{
                System.DateTime.Now.ToString(),
                invoice.words_result.InvoiceType,
                invoice.words_result.InvoiceDate,
                invoice.words_result.PurchaserName,
                invoice.words_result.SellerName,
                invoice.words_result.AmountInFiguers,
                invoice.words_result.TotalAmount,
                invoice.words_result.TotalTax,
                invoice.words_result.Province,
                invoice.words_result.City,
                invoice.words_result.Payee,
                invoice.words_result.InvoiceTypeOrg,
                "'" + invoice.words_result.InvoiceCode,
                "'" + invoice.words_result.InvoiceNum,
                "'" + invoice.words_result.CheckCode,
                invoice.words_result.PurchaserRegisterNum,
                invoice.words_result.PurchaserAddress,
                invoice.words_result.PurchaserBank,
                invoice.words_result.SellerRegisterNum,
                invoice.words_result.SellerAddress,
                invoice.words_result.SellerBank,
                invoice.words_result.MachineNum,
                invoice.words_result.MachineCode,
                invoice.words_result.Checker,
                invoice.words_result.NoteDrawer,
                invoice.words_result.Remarks,
                    myClass.qcloud_bucket_url + file_name });


            }
            catch (Exception error)
            {
                // If the JSON does not parse or a field access fails, the exception text goes into
                // column A of the new row instead of a data row. x keeps the value from
                // getLastRowIndex if that call succeeded, and stays 1 otherwise.
                sheet.get_Range("a1").get_Offset(x, 0).get_Resize(1, 1).set_Value(System.Reflection.Missing.Value, error.ToString());
            }
        }

        /// <summary>
        /// Finds the invoice sheet by exact name or adds it, then activates it so begin_btn later
        /// captures it as the active sheet.
        /// </summary>
        private void set_sheet()
        {
            Microsoft.Office.Interop.Excel.Workbook book = myClass.ExcelApp.ActiveWorkbook;
            Microsoft.Office.Interop.Excel.Worksheet sheet = null;
            foreach (Microsoft.Office.Interop.Excel.Worksheet sst in book.Sheets)
            {
                if (sst.Name == "发票管理")
                {
                    sheet = sst; break;
                }
            }
            if (sheet == null)
            {
                sheet = book.Sheets.Add();
                sheet.Name = "发票管理";
            }
            sheet.Activate();
            // A last row index of 1 is taken to mean the sheet is empty, so the 28-column header
            // row is written once in A1:AB1.
            if (myClass.getLastRowIndex(sheet) == 1)
            {
                sheet.get_Range("a1").get_Resize(1, col + 2).set_Value(System.Reflection.Missing.Value, new string[] {"uid","日期", "发票种类", "开票日期", "购方名称", "销方名称", "价税合计","合计金额","合计税额","省", "市", "收款人", "发票名称", "发票代码", "发票号码","校验码", "购方纳税人识别号", "购方地址及电话", "购方开户行及账号", "销售方纳税人识别号", "销售方地址及电话", "销售方开户行及账号", "机打号码", "机器编号", "复核", "开票人", "备注","存储文件名" });
            }
        }

        /// <summary>
        /// Standard designer disposal: the container owns both timers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Both check boxes start checked, and the saved setting later overrides
        /// up_invoice in Load. timer1 and timer2 are created through the components container.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.textBox1 = new TextBox();
            this.onePage = new CheckBox();
            this.label3 = new Label();
            this.orc_fapiaofolder = new Button();
            this.onefapiao = new Button();
            this.star_ocr = new Button();
            this.pictureBox1 = new PictureBox();
            this.groupBox1 = new GroupBox();
            this.up_invoice = new CheckBox();
            this.groupBox2 = new GroupBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.textBox2 = new TextBox();
            this.label1 = new Label();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Location = new Point(20, 408);
            this.textBox1.Margin = new Padding(5, 4, 5, 4);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(776, 222);
            this.textBox1.TabIndex = 22;
            // 
            // onePage
            // 
            this.onePage.AutoSize = true;
            this.onePage.Checked = true;
            this.onePage.CheckState = CheckState.Checked;
            this.onePage.Location = new Point(38, 277);
            this.onePage.Margin = new Padding(5, 4, 5, 4);
            this.onePage.Name = "onePage";
            this.onePage.Size = new Size(302, 31);
            this.onePage.TabIndex = 21;
            this.onePage.Text = "PDF文件仅识别第一页";
            this.onePage.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = Color.Red;
            this.label3.Location = new Point(15, 646);
            this.label3.Margin = new Padding(5, 0, 5, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(755, 189);
            this.label3.TabIndex = 19;
            this.label3.Text = "1、使用本功能时excel不能处于编辑模式！！！\r\n\r\n2、一张图或PDF的每页仅能一张发票。单个文件小于5M！\r\n\r\n3、本地发票文件可多选，完成选择后即自动识别发票\r\n\r\n4、非发票文件识别失败也将扣费！请确保文件是有效的发票。";
            // 
            // orc_fapiaofolder
            // 
            this.orc_fapiaofolder.Location = new Point(38, 189);
            this.orc_fapiaofolder.Margin = new Padding(6);
            this.orc_fapiaofolder.Name = "orc_fapiaofolder";
            this.orc_fapiaofolder.Size = new Size(314, 51);
            this.orc_fapiaofolder.TabIndex = 16;
            this.orc_fapiaofolder.Text = "选择发票图片文件夹";
            this.orc_fapiaofolder.UseVisualStyleBackColor = true;
            this.orc_fapiaofolder.Click += new EventHandler(this.orc_fapiaofolder_Click);
            // 
            // onefapiao
            // 
            this.onefapiao.Location = new Point(38, 76);
            this.onefapiao.Margin = new Padding(6);
            this.onefapiao.Name = "onefapiao";
            this.onefapiao.Size = new Size(314, 51);
            this.onefapiao.TabIndex = 15;
            this.onefapiao.Text = "选择发票图片文件";
            this.onefapiao.UseVisualStyleBackColor = true;
            this.onefapiao.Click += new EventHandler(this.onefapiao_Click);
            // 
            // star_ocr
            // 
            this.star_ocr.Location = new Point(22, 316);
            this.star_ocr.Margin = new Padding(5, 3, 5, 3);
            this.star_ocr.Name = "star_ocr";
            this.star_ocr.Size = new Size(317, 52);
            this.star_ocr.TabIndex = 14;
            this.star_ocr.Text = "完成上传，开始识别";
            this.star_ocr.UseVisualStyleBackColor = true;
            this.star_ocr.Click += new EventHandler(this.star_ocr_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = "";
            this.pictureBox1.Location = new Point(53, 37);
            this.pictureBox1.Margin = new Padding(5, 3, 5, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(260, 260);
            this.pictureBox1.TabIndex = 13;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.up_invoice);
            this.groupBox1.Controls.Add(this.orc_fapiaofolder);
            this.groupBox1.Controls.Add(this.onefapiao);
            this.groupBox1.Controls.Add(this.onePage);
            this.groupBox1.Location = new Point(20, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(388, 399);
            this.groupBox1.TabIndex = 23;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "本地文件识别";
            // 
            // up_invoice
            // 
            this.up_invoice.AutoSize = true;
            this.up_invoice.Checked = true;
            this.up_invoice.CheckState = CheckState.Checked;
            this.up_invoice.Location = new Point(38, 337);
            this.up_invoice.Name = "up_invoice";
            this.up_invoice.Size = new Size(287, 31);
            this.up_invoice.TabIndex = 22;
            this.up_invoice.Text = "发票文件保存到云端";
            this.up_invoice.UseVisualStyleBackColor = true;
            this.up_invoice.CheckedChanged += new EventHandler(this.up_invoice_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.pictureBox1);
            this.groupBox2.Controls.Add(this.star_ocr);
            this.groupBox2.Location = new Point(430, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(366, 399);
            this.groupBox2.TabIndex = 24;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "手机扫码上传";
            // 
            // timer1
            // 
            this.timer1.Interval = 2000;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // textBox2
            // 
            this.textBox2.Location = new Point(812, 62);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new Size(450, 786);
            this.textBox2.TabIndex = 25;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(816, 12);
            this.label1.Name = "label1";
            this.label1.Size = new Size(174, 27);
            this.label1.TabIndex = 26;
            this.label1.Text = "文件上传结果";
            // 
            // timer2
            // 
            this.timer2.Interval = 500;
            this.timer2.Tick += new EventHandler(this.timer2_Tick);
            // 
            // invoice_upload
            // 
            this.AutoScaleDimensions = new SizeF(14F, 27F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1275, 861);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label3);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "invoice_upload";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "发票识别";
            this.FormClosing += new FormClosingEventHandler(this.invoice_upload_FormClosing);
            this.Load += new EventHandler(this.invoice_upload_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
