/*
 * Downloads a list of addresses one after another and returns each one's content as Base64 text,
 * or as an error text, keyed by the address itself.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace dalvinor
{
    public class cct_asydown
    {
        //下载文件并转为Base64：地址 -> Base64，失败为 "Error: 原因"
        public async Task<Dictionary<string, string>> DownloadFilesAndConvertToBase64Async(List<string> urls)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (string url in urls)
            {
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        // Downloads are awaited in sequence, not in parallel; because of
                        // ConfigureAwait(false), the rest of the loop may continue off the calling
                        // thread, and it touches only the local dictionary.
                        byte[] data = await client.DownloadDataTaskAsync(new Uri(url)).ConfigureAwait(false);
                        result[url] = Convert.ToBase64String(data);
                    }
                }
                catch (Exception ex)
                {
                    // A malformed address rejected by the Uri constructor or a failed request
                    // lands here; an address listed twice is downloaded twice and keeps only its
                    // last outcome.
                    result[url] = "Error: " + ex.Message;
                }
            }
            return result;
        }
    }
}
