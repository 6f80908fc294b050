/*
 * Reads each listed local file, sends its bytes as Base64 to the recognition service, and collects
 * one reply or error text per stored file name.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace dalvinor
{
    public class VatInvoice
    {
        //识别本地发票文件：本地路径 -> 存储文件名，返回 存储文件名 -> 识别结果json
        public static Dictionary<string, string> ocrTask(Dictionary<string, string> fileList, int pageCount, int onePage, int retry)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> f in fileList)
            {
                try
                {
                    // If two local paths map to the same stored name, the later file's result
                    // overwrites the earlier one.
                    result[f.Value] = myClass.bririrex_service.vat_invoice(Convert.ToBase64String(File.ReadAllBytes(f.Key)));
                }
                catch (Exception ex)
                {
                    // A failure on one file, such as an unreadable path or a service exception, is
                    // recorded and the loop goes on, so callers tell errors apart by the "error:"
                    // prefix.
                    result[f.Value] = "error:" + ex.Message;
                }
            }
            return result;
        }
    }
}
