// Stand-in for the company's invoice web service: lists phone uploads in the local bucket folder,
// and answers the invoice OCR call from the QR code printed on the invoice (OCR is not rebuilt).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using dalvinor.cos_server;

namespace dalvinor.bririrex_server
{
    public class WebService
    {
        static readonly Dictionary<string, string> invoiceTypes = new Dictionary<string, string> {
            { "01", "专用发票" }, { "04", "普通发票" }, { "08", "电子专用发票" }, { "10", "电子普通发票" },
            { "11", "卷式普通发票" }, { "14", "通行费电子普票" }, { "31", "电子发票(增值税专用发票)" }, { "32", "电子发票(普通发票)" } };

        // The string fields of words_result the add-in reads; those not in the QR code stay "".
        static readonly string[] fields = { "InvoiceType", "InvoiceDate", "PurchaserName", "SellerName", "AmountInFiguers",
            "TotalAmount", "TotalTax", "Province", "City", "Payee", "InvoiceTypeOrg", "InvoiceCode", "InvoiceNum", "CheckCode",
            "PurchaserRegisterNum", "PurchaserAddress", "PurchaserBank", "SellerRegisterNum", "SellerAddress", "SellerBank",
            "MachineNum", "MachineCode", "Checker", "NoteDrawer", "Remarks" };

        /// <summary>Keys of the files stored under upload/&lt;code&gt;/ joined by №, null when none.</summary>
        public string get_up_invoice_list(string code)
        {
            if (code == null || !Regex.IsMatch(code, "^[A-Za-z0-9_-]+$")) return null;
            string dir = Path.Combine(CosStore.BucketDir(CosStore.Bucket), "upload", code);
            if (!Directory.Exists(dir)) return null;
            string[] keys = Directory.GetFiles(dir).Select(f => "upload/" + code + "/" + Path.GetFileName(f))
                .OrderBy(k => k, StringComparer.Ordinal).ToArray();
            return keys.Length == 0 ? null : string.Join("№", keys);
        }

        /// <summary>Baidu-style {"words_result":{…}} from the invoice's QR code, or {"error_msg":"…"}.</summary>
        public string vat_invoice(string fileBase64)
        {
            string text;
            try
            {
                byte[] data = Convert.FromBase64String(fileBase64 ?? "");
                using (MemoryStream ms = new MemoryStream(data))
                using (Bitmap bmp = new Bitmap(ms))
                {
                    ZXing.BarcodeReader reader = new ZXing.BarcodeReader();
                    reader.Options.TryHarder = true;
                    reader.Options.PossibleFormats = new List<ZXing.BarcodeFormat> { ZXing.BarcodeFormat.QR_CODE };
                    ZXing.Result res = reader.Decode(bmp);
                    text = res?.Text;
                }
            }
            catch (Exception)
            {
                return error("文件不是可识别的图片");
            }
            // Only the QR code is read, so an invoice image with clear printed text but no
            // decodable QR code gets this error, where an OCR service would read the printed
            // fields.
            if (text == null) return error("未识别到发票二维码");

            string[] p = text.Split(',');
            DateTime date;
            if (p.Length < 7 || p[0].Trim() != "01" || p[2].Trim() == "" || p[3].Trim() == "" ||
                !DateTime.TryParseExact(p[5].Trim(), "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out date))
                return error("二维码不是发票二维码");

            Dictionary<string, string> w = fields.ToDictionary(f => f, f => "");
            string type = p[1].Trim();
            w["InvoiceType"] = invoiceTypes.ContainsKey(type) ? invoiceTypes[type] : type;
            w["InvoiceCode"] = p[2].Trim();
            w["InvoiceNum"] = p[3].Trim();
            w["TotalAmount"] = p[4].Trim();
            w["AmountInFiguers"] = p[4].Trim();
            w["InvoiceDate"] = date.ToString("yyyy年MM月dd日");
            w["CheckCode"] = p[6].Trim();
            return JsonConvert.SerializeObject(new Dictionary<string, object> {
                { "log_id", DateTime.Now.Ticks }, { "words_result_num", w.Count }, { "words_result", w } });
        }

        static string error(string msg)
        {
            return JsonConvert.SerializeObject(new Dictionary<string, object> { { "error_code", 216201 }, { "error_msg", msg } });
        }
    }
}
