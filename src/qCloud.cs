/*
 * Uploads files to the object storage bucket and checks whether storage names already exist there.
 * Each call builds a new bucket from the myClass bucket settings and the temporary credentials in
 * myClass.qToken, so qToken must be set first. Upload outcomes are appended to qToken's lists
 * rather than returned.
 */
using System;
using System.Collections.Generic;
using dalvinor.cos_server;

namespace dalvinor
{
    public class qCloud
    {
        private static CosBucket getBucket()
        {
            return new CosBucket(myClass.qCloud_bucket, myClass.qCloud_region, myClass.qToken.secretId, myClass.qToken.secretKey, myClass.qToken.token);
        }

        //上传文件：本地路径 -> 存储文件名，结果记入qToken的upInfo、errInfo
        public static void uploadList(Dictionary<string, string> fileList)
        {
            CosBucket bucket = getBucket();
            foreach (KeyValuePair<string, string> f in fileList)
            {
                try
                {
                    string status = bucket.put(f.Value, f.Key);
                    // Only the exact text "200" counts as success; any other reply is logged with
                    // the storage name in errInfo.
                    if (status == "200")
                    {
                        myClass.qToken.upInfo.Add(status + "_" + f.Value);
                    }
                    else
                    {
                        myClass.qToken.errInfo.Add(f.Value + ":" + status);
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one file is logged and the loop goes on with the next file.
                    myClass.qToken.errInfo.Add(f.Value + ":" + ex.Message);
                }
            }
        }

        //检查文件是否已在云端：存储文件名 -> "True"/"False"
        public static Dictionary<string, string> cheFileState(Dictionary<string, string> fileList)
        {
            CosBucket bucket = getBucket();
            Dictionary<string, string> state = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> f in fileList)
            {
                // Keyed by storage name only, so entries sharing a value overwrite each other; the
                // local paths in the keys are not used here.
                state[f.Value] = bucket.exists(f.Value).ToString();
            }
            return state;
        }
    }
}
