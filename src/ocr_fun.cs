/*
 * Downloads the uploaded invoice files named by the given storage keys as Base64 in one batch,
 * then maps each key to the invoice service's recognition result or to an error marker when its
 * download failed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace dalvinor
{
    public class ocr_fun
    {
        //识别手机上传到云端的发票：存储文件名 -> 识别结果json
        public static Dictionary<string, string> ocr_Task_http(List<string> keys)
        {
            List<string> urls = keys.Select(k => myClass.qcloud_bucket_url + k).ToList();
            Dictionary<string, string> files = Task.Run(() => new cct_asydown().DownloadFilesAndConvertToBase64Async(urls)).Result;
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (string key in keys)
            {
                string data = files[myClass.qcloud_bucket_url + key];
                // A failed download becomes "error:" plus its "Error:…" text, and the invoice
                // service is called only for data without that prefix.
                result[key] = data.StartsWith("Error:") ? "error:" + data : myClass.bririrex_service.vat_invoice(data);
            }
            return result;
        }
    }
}
