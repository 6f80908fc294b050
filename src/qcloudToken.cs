/*
 * Carries temporary storage credentials and their time window, plus the upInfo and errInfo lists
 * that qCloud.uploadList appends one entry to per file.
 */
using System.Collections.Generic;

namespace dalvinor
{
    //云存储的临时密钥，以及本批文件的上传结果
    public class qcloudToken
    {
        public string secretId;
        public string secretKey;
        public string token;
        public long startTime;
        /// <summary>
        /// Nothing in this class compares these times with the clock.
        /// </summary>
        public long expiredTime;
        //上传成功的文件：状态_存储文件名
        public List<string> upInfo = new List<string>();
        /// <summary>
        /// Failed files, as storageName:status or storageName:exception message.
        /// </summary>
        public List<string> errInfo = new List<string>();

        public qcloudToken(string secretId, string secretKey, string token, long startTime, long expiredTime)
        {
            this.secretId = secretId;
            this.secretKey = secretKey;
            this.token = token;
            this.startTime = startTime;
            this.expiredTime = expiredTime;
        }
    }
}
