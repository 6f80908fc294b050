// Cloud object storage (COS) stand-in: a bucket is a local folder <DALVINOR_COS_DIR>/<bucket>;
// put/exists work only with credentials that UserClass.getqToken issued and that have not expired.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace dalvinor.cos_server
{
    /// <summary>Folder setting and issued credentials shared by UserClass, CosBucket and WebService.</summary>
    public static class CosStore
    {
        public const string Bucket = "invoice-demo";
        public const string Region = "local";
        static readonly Dictionary<string, string[]> issued = new Dictionary<string, string[]>();

        /// <summary>DALVINOR_COS_DIR, default %TEMP%/dalvinor-cos.</summary>
        public static string Root
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("DALVINOR_COS_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "dalvinor-cos");
                return Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar);
            }
        }

        /// <summary>The folder of a bucket (created); the name must be plain.</summary>
        public static string BucketDir(string bucket)
        {
            if (bucket == null || !Regex.IsMatch(bucket, "^[A-Za-z0-9_.-]+$") || bucket.Contains(".."))
                throw new ArgumentException("bucket名称不正确：" + bucket);
            string dir = Path.Combine(Root, bucket);
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Local path of a key ("a/b/c.png") inside a bucket folder; null for a bad key.</summary>
        public static string KeyPath(string bucketDir, string key)
        {
            if (string.IsNullOrEmpty(key)) return null;
            string[] parts = key.Replace('\\', '/').TrimStart('/').Split('/');
            foreach (string p in parts)
                if (p == "" || p == "." || p == ".." || p.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) return null;
            return Path.Combine(bucketDir, Path.Combine(parts));
        }

        internal static void Issue(string id, string key, string token, long expire)
        {
            lock (issued) issued[id] = new[] { key, token, expire.ToString() };
        }

        internal static bool IsValid(string id, string key, string token)
        {
            lock (issued)
            {
                string[] c;
                if (id == null || !issued.TryGetValue(id, out c)) return false;
                return c[0] == key && c[1] == token && long.Parse(c[2]) > DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            }
        }
    }

    public class CosBucket
    {
        readonly string bucket, secretId, secretKey, token;

        public CosBucket(string bucket, string region, string secretId, string secretKey, string token)
        {
            this.bucket = bucket;
            this.secretId = secretId;
            this.secretKey = secretKey;
            this.token = token;
        }

        /// <summary>Copies a local file to the key; "200" on success, otherwise an error text.</summary>
        public string put(string key, string localPath)
        {
            if (!CosStore.IsValid(secretId, secretKey, token)) return "error:临时密钥无效或已过期";
            try
            {
                string dest = CosStore.KeyPath(CosStore.BucketDir(bucket), key);
                if (dest == null) return "error:文件名不正确：" + key;
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
                File.Copy(localPath, dest, true);
                return "200";
            }
            catch (Exception ex)
            {
                return "error:" + ex.Message;
            }
        }

        /// <summary>Whether the key is stored (false for invalid credentials).</summary>
        public bool exists(string key)
        {
            if (!CosStore.IsValid(secretId, secretKey, token)) return false;
            try
            {
                string path = CosStore.KeyPath(CosStore.BucketDir(bucket), key);
                return path != null && File.Exists(path);
            }
            catch
            {
                return false;
            }
        }
    }
}
