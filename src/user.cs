/*
 * Holds the signed-in user's settings and session fields, and reads and writes the per-user
 * config.json in the roaming AppData folder. getConfig first copies the config.json that sits
 * beside the add-in assembly when the user file is missing. It then parses the file as a flat
 * string dictionary into myClass.myconfig. setConfig changes one key there and rewrites the whole
 * file, so getConfig must run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace dalvinor
{
    public class user
    {
        public string dbName;
        public bool admin;
        public bool addColor;
        public string publickey;
        public string publickey2;
        public bool up_invoice;
        public bool isadmin;
        //登录后才有值，未登录为null
        public string tokenStr = null;
        public string tokenuser;
        public string userName;
        public string sqlStr;
        public string project;
        public string power;

        //用户配置文件，首次使用时从插件目录的config.json复制
        public static string configPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "dalvinor", "config.json");

        public static void getConfig()
        {
            if (!File.Exists(configPath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(configPath));
                // The copy runs only when the user file is missing, so values saved by setConfig
                // are not replaced by the shipped file.
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(user).Assembly.Location), "config.json"), configPath);
            }
            myClass.myconfig = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(configPath));
        }

        public static void setConfig(string key, string value)
        {
            myClass.myconfig[key] = value;
            // Every entry of myconfig is written back, indented, not only the changed key.
            File.WriteAllText(configPath, JsonConvert.SerializeObject(myClass.myconfig, Formatting.Indented));
        }
    }
}
