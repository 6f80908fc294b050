/*
 * Drives the invoice recognition form end to end with PNG invoices drawn at run time. Each test
 * signs in as user1, raises the ribbon's timer_start_Tick handler, opens invoice_upload from the
 * ribbon and passes files to startOcr, collecting every message box text shown. Finish waits for
 * both of the form's timers to stop, answering any dialog, then closes the form. The balance set
 * through UserClass.setBalance decides whether recognition runs. Results are read back from
 * columns of the 发票管理 sheet and from the form's report box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using dalvinor.DBUser;
using QRCoder;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace dalvinor.tests
{
    public class InvoiceTests : HostTest
    {
        /// <summary>
        /// A fixed folder under the temp path that holds every generated image and the broken PDF
        /// for these tests.
        /// </summary>
        static readonly string dir = Path.Combine(Path.GetTempPath(), "dalvinor-tests", "invoices");

        // An invoice image: some text and the QR code that tax invoices carry.
        static string Invoice(string name, string num, string amount)
        {
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            using (Bitmap page = new Bitmap(700, 500))
            using (Graphics g = Graphics.FromImage(page))
            {
                g.Clear(Color.White);
                // When num is null the title is drawn without a number and no QR code is drawn.
                // That page is the non-invoice file that the paid test counts as a failure.
                g.DrawString("增值税普通发票 " + num, new Font(FontFamily.GenericSansSerif, 16), Brushes.Black, 220, 30);
                if (num != null)
                {
                    // The num and amount arguments fill the fourth and fifth comma fields of the
                    // payload. For Invoice("a.png", "20000001", "120.50"), the paid test expects
                    // row last+1 to read '044031900111, '20000001, 120.50 and 2024年01月02日 in
                    // columns 14, 15, 8 and 4.
                    QRCodeData data = new QRCodeGenerator().CreateQrCode("01,04,044031900111," + num + "," + amount + ",20240102,12345678901234567890,", QRCodeGenerator.ECCLevel.H);
                    // The code is drawn into a 180 by 180 square near the top left of the 700 by
                    // 500 page. The query test checks that width of 700 to know the stored file
                    // came back.
                    g.DrawImage(new QRCode(data).GetGraphic(6, Color.Black, Color.White, null, 18, 6, false), 20, 20, 180, 180);
                }
                page.Save(path, ImageFormat.Png);
            }
            return path;
        }

        static invoice_upload Open()
        {
            Host.Login("user1", "user123");
            // Calls the ribbon's timer handler directly with a null sender, so its work has run
            // before invoice_ocr is clicked.
            Host.Call(Host.Ribbon, "timer_start_Tick", null, EventArgs.Empty);
            Host.Ribbon.invoice_ocr.PerformClick();
            return Host.Open<invoice_upload>();
        }

        // What 选择发票图片文件 does once the file dialog has answered.
        static List<string> StartOcr(invoice_upload form, params string[] files)
        {
            // begin_btn is invoked before startOcr, and only the startOcr call runs inside Answer,
            // so only its messages are returned.
            Host.Call(form, "begin_btn");
            return Host.Answer(() => Host.Call(form, "startOcr", files.ToList()));
        }

        static void Finish(invoice_upload form)
        {
            // The wait runs inside Answer so that any box shown while the timers run is answered
            // Yes. Those texts are discarded.
            Host.Answer(() => Host.WaitFor(() => !Host.Get<Timer>(form, "timer1").Enabled && !Host.Get<Timer>(form, "timer2").Enabled));
            form.Close();
            // Checks that the ribbon button is enabled again once the form has closed.
            Assert.True(Host.Ribbon.invoice_ocr.Enabled);
        }

        [Fact]
        public void Recognition_stops_at_the_balance_check_when_unpaid()
        {
            // With a zero balance, a batch of two files yields a single refusal, not one per file.
            UserClass.setBalance("demo", 0);
            invoice_upload form = Open();
            Assert.NotNull(Host.Get<PictureBox>(form, "pictureBox1").Image);
            Excel.Worksheet sheet = Host.App.ActiveSheet;
            Assert.Equal("发票管理", sheet.Name);
            // Opening the form activates 发票管理, whose header holds 存储文件名 in column 28, the column
            // the stored file URL is written to.
            Assert.Equal("存储文件名", sheet.Cells[1, 28].Value);
            Assert.Equal(new[] { "error:余额不足，无法进行发票识别！" }, StartOcr(form, Invoice("u1.png", "10000001", "10.00"), Invoice("u2.png", "10000002", "20.00")));
            Finish(form);
        }

        [Fact]
        public void Paid_recognition_writes_a_row_per_invoice_and_uploads_the_files()
        {
            UserClass.setBalance("demo", 10);
            invoice_upload form = Open();
            Excel.Worksheet sheet = Host.App.ActiveSheet;
            int last = myClass.getLastRowIndex(sheet);
            // Every page of a PDF counts; one that cannot be read is a failed file.
            Host.Get<CheckBox>(form, "onePage").Checked = false;
            string broken = Path.Combine(dir, "d.pdf");
            File.WriteAllText(broken, "not a pdf");
            // Of four files, only a.png and b.png carry a QR code. c.png has none and d.pdf cannot
            // be read, so two rows are written, no message appears, and the report counts two
            // failures.
            Assert.Empty(StartOcr(form, Invoice("a.png", "20000001", "120.50"), Invoice("b.png", "20000002", "99.00"), Invoice("c.png", null, null), broken));
            Assert.Equal(new[] { "'044031900111|'20000001|120.50|2024年01月02日", "'044031900111|'20000002|99.00|2024年01月02日" },
                new[] { last + 1, last + 2 }.Select(r => sheet.Cells[r, 14].Value + "|" + sheet.Cells[r, 15].Value + "|" + sheet.Cells[r, 8].Value + "|" + sheet.Cells[r, 4].Value));
            // Column 15 of the next row stays empty, so the failed files wrote no rows.
            Assert.Null(sheet.Cells[last + 3, 15].Value);
            string stored = sheet.Cells[last + 1, 28].Value;
            Assert.StartsWith(myClass.qcloud_bucket_url, stored);
            // The bucket URL in this setup is a file URI, so the upload is checked on disk through
            // LocalPath.
            Assert.True(File.Exists(new Uri(stored).LocalPath));
            Finish(form);
            TextBox report = Host.Get<TextBox>(form, "textBox1");
            Assert.Contains("识别发票数量:2", report.Text);
            Assert.Contains("非发票文件/识别错误数量:2", report.Text);

            // A reply that does not parse is reported in column A of a new row.
            Host.Call(form, "getValue", sheet, "{}", "x.png");
            // The error goes to the first empty row, last+3, because last+1 and last+2 already
            // hold invoices. Row last+2 keeps an empty column A.
            Assert.Null(sheet.Cells[last + 2, 1].Value);
            Assert.Contains("NullReferenceException", (string)sheet.Cells[last + 3, 1].Value);
        }

        [Fact]
        public void Phone_uploads_under_the_windows_code_are_recognised()
        {
            UserClass.setBalance("demo", 0);
            invoice_upload form = Open();
            Excel.Worksheet sheet = Host.App.ActiveSheet;
            // Before anything has been uploaded, the button only writes a notice to textBox1.
            Host.Get<Button>(form, "star_ocr").PerformClick();
            Assert.Equal("没有检测到上传文件，请上传文件后再试！", Host.Get<TextBox>(form, "textBox1").Text);

            // rdstr is the code under which files placed in upload/<code>/ of the bucket are
            // picked up by star_ocr.
            string code = Host.Get<string>(form, "rdstr");
            string folder = Path.Combine(new Uri(myClass.qcloud_bucket_url).LocalPath, "upload", code);
            Directory.CreateDirectory(folder);
            File.Copy(Invoice("p.png", "30000001", "8.00"), Path.Combine(folder, "p.png"));
            int last = myClass.getLastRowIndex(sheet);
            // The balance is still 0 here, yet the uploaded file is recognised, unlike in the
            // unpaid test.
            Host.Get<Button>(form, "star_ocr").PerformClick();
            Finish(form);
            Assert.Equal("'30000001", sheet.Cells[last + 1, 15].Value);
            // The stored link is the bucket URL followed by upload/, the code and the file name.
            Assert.Equal(myClass.qcloud_bucket_url + "upload/" + code + "/p.png", sheet.Cells[last + 1, 28].Value);
        }

        [Fact]
        public void Batches_of_ten_files_and_files_over_5MB_are_refused()
        {
            UserClass.setBalance("demo", 10);
            invoice_upload form = Open();
            string small = Invoice("s.png", "40000001", "1.00"), big = Path.Combine(dir, "big.png");
            // 5242880 is 5 × 1024 × 1024 bytes. A file of exactly that length is refused, and the
            // message names only that file, not the small one beside it.
            using (FileStream f = File.Create(big)) f.SetLength(5242880);
            Assert.Equal(new[] { "big.png的大小超过5M，退出！" }, StartOcr(form, small, big));
            Finish(form);
            // Finish closed the form, so it is opened again for the second batch.
            form = Open();
            // Exactly ten paths, even when all are the same file, are refused with one message.
            Assert.Equal(new[] { "选择文件的数量超过10个，退出！" }, StartOcr(form, Enumerable.Repeat(small, 10).ToArray()));
            Finish(form);
        }

        [Fact]
        public void Invoice_query_shows_the_stored_file_of_the_chosen_row()
        {
            Host.Login("user1", "user123");
            Host.Call(Host.Ribbon, "timer_start_Tick", null, EventArgs.Empty);
            // The key sits under demo/ with a random suffix, and the image is copied to the local
            // path that the bucket URL plus this key maps to.
            string key = "demo/view" + fun_normal.radom(4) + ".png";
            string path = new Uri(myClass.qcloud_bucket_url + key).LocalPath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Copy(Invoice("v.png", "50000001", "5.00"), path);
            Excel.Worksheet sheet;
            // Reuses an existing 发票管理 sheet. The indexer throws when the sheet is absent, and the
            // catch then creates it.
            try { sheet = Host.App.ActiveWorkbook.Sheets["发票管理"]; }
            catch { sheet = Host.App.ActiveWorkbook.Sheets.Add(); sheet.Name = "发票管理"; }
            int row = myClass.getLastRowIndex(sheet) + 1;
            // Only the invoice number and the stored link are filled. The list's last item is
            // expected to be this newest row.
            sheet.Cells[row, 15].Value = "50000001";
            sheet.Cells[row, 28].Value = myClass.qcloud_bucket_url + key;

            Host.Ribbon.invoice_down.PerformClick();
            invoice_view form = Host.Open<invoice_view>();
            ListBox list = Host.Get<ListBox>(form, "listBox1");
            list.SelectedIndex = list.Items.Count - 1;
            PictureBox picture = Host.Get<PictureBox>(form, "pictureBox1");
            // The picture is loaded after the selection changes, so the test polls for it. Width
            // 700 matches the page drawn by Invoice.
            Assert.True(Host.WaitFor(() => picture.Image != null));
            Assert.Equal(700, picture.Image.Width);
            form.Close();
            Assert.True(Host.Ribbon.invoice_down.Enabled);
        }
    }
}
